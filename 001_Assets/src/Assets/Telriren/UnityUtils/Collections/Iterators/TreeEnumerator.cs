/*
 * Base class for breadth-first tree walks. Subclasses provide each item's children through
 * GetChildren and can filter items through ShouldEnqueue. MoveNext and Reset share a queue of
 * items still to visit. MoveNext takes the next item and queues that item's children, so each
 * level is finished before the next level starts.
 */
using System.Collections;
using System.Collections.Generic;

namespace Assets.Telriren.UnityUtils.Collections.Iterators
{
    // Walks a tree breadth first from the root, the root included.
    public abstract class TreeEnumerator<T> : IEnumerator<T>
    {
        private readonly T _root;

        protected readonly Queue<T> Queue = new Queue<T>();

        public T Current { get; private set; }

        object IEnumerator.Current => Current;

        protected TreeEnumerator(T root)
        {
            _root = root;
            // Reset calls the virtual ShouldEnqueue before a subclass's constructor body runs, so
            // an override cannot use fields that the subclass constructor assigns.
            Reset();
        }

        protected abstract IEnumerable GetChildren(T item);

        protected virtual bool ShouldEnqueue(T item)
        {
            return true;
        }

        protected virtual void EnqueueChildren(Queue<T> queue, T parent)
        {
            // GetChildren returns a non-generic IEnumerable, so foreach casts each child to T.
            foreach (T child in GetChildren(parent))
            {
                if (ShouldEnqueue(child))
                {
                    // A child refused by ShouldEnqueue is never queued, so its whole subtree is
                    // skipped.
                    queue.Enqueue(child);
                }
            }
        }

        public bool MoveNext()
        {
            if (Queue.Count == 0)
            {
                return false;
            }
            Current = Queue.Dequeue();
            EnqueueChildren(Queue, Current);
            return true;
        }

        public void Reset()
        {
            Queue.Clear();
            Current = default(T);
            // If the root is refused, the walk yields nothing.
            if (ShouldEnqueue(_root))
            {
                Queue.Enqueue(_root);
            }
        }

        /// <summary>
        /// Consumes this enumerator: items already passed by MoveNext are not repeated, and a
        /// second enumeration yields nothing until Reset is called.
        /// </summary>
        public IEnumerable<T> AsEnumerable()
        {
            while (MoveNext())
            {
                yield return Current;
            }
        }

        public void Dispose()
        {
        }
    }
}
