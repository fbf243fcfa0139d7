/*
 * Enumeration reads _items directly, so a change in the middle of a walk would break the
 * enumerator. Callers therefore wrap the walk in Using(), and changes made meanwhile are kept in
 * _pending as closures. Scopes nest through the _usings counter, and the kept changes run in call
 * order only when the outermost scope is disposed. Outside any scope, changes take effect at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Mokus2D.Collections
{
    // A list that may be changed while it is walked: inside a Using() scope, adds, removes and clears
    // wait until the scope ends.
    public class ForEachList<T> : IEnumerable<T>
    {
        private readonly List<T> _items = new List<T>();
        private readonly List<Action> _pending = new List<Action>();
        /// <summary>
        /// This counts the open scopes, and changes are held back while it is above zero.
        /// </summary>
        private int _usings;

        public void Add(T item)
        {
            Change(() => _items.Add(item));
        }

        public void Remove(T item)
        {
            Change(() => _items.Remove(item));
        }

        public void Clear()
        {
            Change(() => _items.Clear());
        }

        public IDisposable Using()
        {
            _usings++;
            return new Scope(this);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void Change(Action change)
        {
            if (_usings > 0)
            {
                _pending.Add(change);
            }
            else
            {
                change();
            }
        }

        private void EndUsing()
        {
            _usings--;
            if (_usings == 0)
            {
                // The list is copied and emptied before the replay, so each change runs once; for
                // example, Add(a) then Remove(b) inside a scope run in that order when it ends.
                List<Action> pending = new List<Action>(_pending);
                _pending.Clear();
                foreach (Action change in pending)
                {
                    change();
                }
            }
        }

        private sealed class Scope : IDisposable
        {
            private ForEachList<T> _list;

            public Scope(ForEachList<T> list)
            {
                _list = list;
            }

            public void Dispose()
            {
                // A second Dispose finds _list null, so one scope can't lower the counter twice.
                _list?.EndUsing();
                _list = null;
            }
        }
    }
}
