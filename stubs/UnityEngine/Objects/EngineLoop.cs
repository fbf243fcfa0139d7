// Stand-in for the Unity engine: the player loop. There is no engine here to drive frames, so a host calls
//     UnityEngine.EngineLoop.Step(float deltaTime)
// once per frame, on the main thread. A step: advances Time; runs work posted to the main thread's
// SynchronizationContext (installed, as Unity does for async/await, by the first step or by
// EngineLoop.Initialize, which a host calls before it starts scripts); completes finished AsyncOperations;
// runs Start once for each new script, then Update, the coroutines (null, nested IEnumerator/Coroutine,
// AsyncOperation), LateUpdate, renders the enabled cameras; then destroys the Objects passed to Destroy
// and ends the input frame. The frame count goes up at the end of a step: what a host or test does between
// steps (a simulated click, say) happens at the start of the frame that follows, as the engine's input does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<Tuple<Object, float>> PendingDestroys = new List<Tuple<Object, float>>();
        private static readonly List<AsyncOperation> Operations = new List<AsyncOperation>();
        private static readonly EngineSynchronizationContext Context = new EngineSynchronizationContext();

        // Per-frame hooks for engine parts (canvases, event handling) that the player loop drives.
        internal static event Action BeforeUpdate;
        internal static event Action AfterLateUpdate;

        // Makes the calling thread the main thread and installs its SynchronizationContext there (Step does
        // it too). From then on, await continuations on that thread run only inside later steps.
        public static void Initialize()
        {
            Context.MainThread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(Context);
        }

        public static void Step(float deltaTime)
        {
            if (SynchronizationContext.Current != Context)
            {
                Initialize();
            }
            Time.Advance(deltaTime);
            Context.RunPending();
            foreach (AsyncOperation operation in Operations.ToArray())
            {
                if (operation.TryComplete())
                {
                    Operations.Remove(operation);
                }
            }
            RunStarts();
            BeforeUpdate?.Invoke();
            ForEachLive(b => b.Started, "Update");
            RunCoroutines();
            ForEachLive(b => b.Started, "LateUpdate");
            AfterLateUpdate?.Invoke();
            foreach (Camera camera in Camera.Cameras.ToArray())
            {
                if (camera != null && camera.isActiveAndEnabled)
                {
                    camera.Render();
                }
            }
            ProcessDestroys();
            Input.EndFrame();
            Time.frameCount++;
        }

        // Steps frames of the given length until the condition holds or the frame budget runs out.
        public static bool StepUntil(Func<bool> condition, float deltaTime, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition())
                {
                    return true;
                }
                Step(deltaTime);
            }
            return condition();
        }

        internal static void Register(MonoBehaviour behaviour)
        {
            Behaviours.Add(behaviour);
        }

        internal static void Unregister(MonoBehaviour behaviour)
        {
            Behaviours.Remove(behaviour);
            StopCoroutines(behaviour);
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                MonoBehaviour[] pending = Behaviours.Where(b => !b.Started && b.LiveEnabled && !b.WasDestroyed).ToArray();
                if (pending.Length == 0)
                {
                    return;
                }
                foreach (MonoBehaviour behaviour in pending)
                {
                    if (!behaviour.Started && behaviour.LiveEnabled && !behaviour.WasDestroyed)
                    {
                        behaviour.Started = true;
                        Lifecycle.RunStart(behaviour);
                    }
                }
            }
        }

        private static void ForEachLive(Func<MonoBehaviour, bool> filter, string methodName)
        {
            foreach (MonoBehaviour behaviour in Behaviours.ToArray())
            {
                if (!behaviour.WasDestroyed && behaviour.LiveEnabled && filter(behaviour) && Lifecycle.HasMethod(behaviour, methodName))
                {
                    Lifecycle.Call(behaviour, methodName);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            PendingDestroys.Add(Tuple.Create(obj, Time.time + delay));
        }

        private static void ProcessDestroys()
        {
            foreach (Tuple<Object, float> entry in PendingDestroys.ToArray())
            {
                if (entry.Item2 <= Time.time)
                {
                    PendingDestroys.Remove(entry);
                    if (!entry.Item1.WasDestroyed)
                    {
                        entry.Item1.DestroyNow();
                    }
                }
            }
        }

        internal static void Track(AsyncOperation operation)
        {
            Operations.Add(operation);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(owner, routine);
            Coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        // Runs the coroutine until its next wait.
        private static void Advance(Coroutine coroutine)
        {
            coroutine.Waiting = null;
            while (!coroutine.Done)
            {
                IEnumerator top = coroutine.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, coroutine.Owner);
                    Finish(coroutine);
                    return;
                }
                if (coroutine.Done)
                {
                    return;
                }
                if (!moved)
                {
                    coroutine.Stack.Pop();
                    if (coroutine.Stack.Count == 0)
                    {
                        Finish(coroutine);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    coroutine.Stack.Push(nested);
                    continue;
                }
                coroutine.Waiting = current;
                coroutine.WaitFrame = Time.frameCount;
                return;
            }
        }

        private static void Finish(Coroutine coroutine)
        {
            coroutine.Done = true;
            coroutine.Stack.Clear();
            Coroutines.Remove(coroutine);
        }

        private static bool IsReady(Coroutine coroutine)
        {
            object waiting = coroutine.Waiting;
            switch (waiting)
            {
                case Coroutine other:
                    return other.Done;
                case AsyncOperation operation:
                    return operation.isDone;
                default:
                    return Time.frameCount > coroutine.WaitFrame;
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine coroutine in Coroutines.ToArray())
            {
                if (coroutine.Done || coroutine.Owner.WasDestroyed)
                {
                    continue;
                }
                if (IsReady(coroutine))
                {
                    Advance(coroutine);
                }
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in Coroutines.Where(c => ReferenceEquals(c.Owner, owner)).ToArray())
            {
                Finish(coroutine);
            }
        }
    }
}
