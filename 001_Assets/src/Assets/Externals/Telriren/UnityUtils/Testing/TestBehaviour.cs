/*
 * Holds the per-run state, namely the loaded Scene and the current MethodTest, along with lookups,
 * asserts and static waits that count engine frames through Task.Yield. The start-up order
 * matters: the scene finishes loading and becomes active before Initialize runs, so lookups made
 * there see its objects. Tests then run strictly one after another. Lookups search only Scene and
 * return nothing while it is invalid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Testing.Exceptions;
using Assets.UnityTestTools.Mokus;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Assets.Externals.Telriren.UnityUtils.Testing
{
    // Base of the in-engine tests. On Start it loads the scene under test (SceneName) beside its own,
    // calls Initialize to look up the scene's objects, then runs each [TestMethod] in turn (Setup, then
    // the method) and logs what passed and what failed. Asserts throw TestException.
    public abstract class TestBehaviour : MonoBehaviour
    {
        private const float DefaultWaitTime = 0.1f;
        private const float LongerWaitTime = 0.3f;

        /// <summary>
        /// When this is left empty, nothing is loaded and Scene stays default, so Find yields
        /// nothing.
        /// </summary>
        public string SceneName { get; protected set; }

        public Scene Scene { get; protected set; }

        /// <summary>
        /// This is null outside RunTests. It is replaced before each test method runs.
        /// </summary>
        public MethodTest CurrentTest { get; private set; }

        protected virtual void Awake()
        {
        }

        /// <summary>
        /// Being async void, Start returns to the engine at the first await, and the rest continues
        /// on later frames with no caller to observe it.
        /// </summary>
        private async void Start()
        {
            if (!string.IsNullOrEmpty(SceneName))
            {
                await LoadScene();
            }
            Initialize();
            await RunTests();
        }

        private async Task LoadScene()
        {
            // The load is additive so the scene holding this behaviour stays loaded.
            AsyncOperation loading = SceneManager.LoadSceneAsync(SceneName, LoadSceneMode.Additive);
            // The load is polled once per frame until it is done.
            while (!loading.isDone)
            {
                await NextFrame();
            }
            Scene = SceneManager.GetSceneByName(SceneName);
            // Making the scene active places objects created during the tests into the scene under
            // test.
            SceneManager.SetActiveScene(Scene);
        }

        private async Task RunTests()
        {
            // Inherited public methods are included, and so are attributes inherited from
            // overridden declarations. The order is whatever reflection returns.
            List<MethodInfo> methods = GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.IsDefined(typeof(TestMethodAttribute), true))
                .ToList();
            var failed = 0;
            foreach (MethodInfo method in methods)
            {
                CurrentTest = new MethodTest(this, method);
                // Failure is read after Run completes, and the loop carries on to the next method.
                await CurrentTest.Run();
                if (CurrentTest.Failure == null)
                {
                    Debug.Log($"Test passed: {CurrentTest.Name}");
                }
                else
                {
                    failed++;
                    Debug.LogError($"Test failed: {CurrentTest.Name}: {CurrentTest.Failure}");
                }
            }
            CurrentTest = null;
            // For example, 5 methods with 2 failures logs "3 of 5 tests passed".
            Debug.Log($"{GetType().Name}: {methods.Count - failed} of {methods.Count} tests passed");
        }

        protected virtual void Initialize()
        {
        }

        public virtual Task Setup(MethodInfo testMethod)
        {
            return Task.CompletedTask;
        }

        public GameObject Get(string name)
        {
            // This searches every Transform, inactive ones included, and matches the name exactly.
            // With duplicate names, the first one found wins.
            return Find<Transform>(true).Select(t => t.gameObject).FirstOrDefault(o => o.name == name);
        }

        public T Get<T>(bool includeInactive = true)
        {
            return Find<T>(includeInactive).FirstOrDefault();
        }

        public T Get<T>(string name, bool includeInactive = true)
        {
            // T must be a Component, because the cast through object throws for any other type.
            return Find<T>(includeInactive).FirstOrDefault(c => ((Component)(object)c).name == name);
        }

        public T Get<T>(Func<T, bool> predicate, bool includeInactive = true)
        {
            return Find<T>(includeInactive).FirstOrDefault(predicate);
        }

        private IEnumerable<T> Find<T>(bool includeInactive)
        {
            if (!Scene.IsValid())
            {
                return Enumerable.Empty<T>();
            }
            // Results come in root order, and within each root in hierarchy order, with the root
            // itself included.
            return Scene.GetRootGameObjects().SelectMany(root => root.GetComponentsInChildren<T>(includeInactive));
        }

        public static async Task NextFrame()
        {
            // Yields repeat until the frame counter moves, however many that takes.
            int frame = Time.frameCount;
            while (Time.frameCount == frame)
            {
                await Task.Yield();
            }
        }

        public static async Task Wait(float seconds = DefaultWaitTime)
        {
            // The end is fixed before waiting, and at least one frame passes even for zero
            // seconds. Time.time is scaled, so the wait stretches with timeScale. At 60 frames a
            // second, 0.1 means about six frames.
            float end = Time.time + seconds;
            await NextFrame();
            while (Time.time < end)
            {
                await NextFrame();
            }
        }

        public static Task WaitLonger()
        {
            return Wait(LongerWaitTime);
        }

        public static Task WaitHalfSecond()
        {
            return Wait(0.5f);
        }

        public static Task WaitSecond()
        {
            return Wait(1f);
        }

        public void AssertTrue(bool condition, string message = null)
        {
            if (!condition)
            {
                // The default text applies only when no message is given.
                throw new TestException(message ?? "Condition should be true");
            }
        }

        public void AssertFalse(bool condition, string message = null)
        {
            AssertTrue(!condition, message ?? "Condition should be false");
        }

        public void AssertEquals<T>(T first, T second, string message = null)
        {
            // The message is always prefixed, so a null message gives something like ": 3 != 4".
            AssertTrue(EqualityComparer<T>.Default.Equals(first, second), $"{message}: {first} != {second}");
        }

        // Colours of the items compare through Color, which either colour type converts to.
        public void AssertEquals(Color first, Color second, string message = null)
        {
            // Unity's Color == compares through Vector4, which tolerates tiny float differences.
            AssertTrue(first == second, $"{message}: {first} != {second}");
        }

        public void AssertNotEquals<T>(T first, T second, string message = null)
        {
            AssertTrue(!EqualityComparer<T>.Default.Equals(first, second), $"{message}: {first} == {second}");
        }

        public void AssertNull(object value, string message = null)
        {
            AssertTrue(IsNull(value), message ?? $"{value} should be null");
        }

        public void AssertNotNull(object value, string message = null)
        {
            AssertTrue(!IsNull(value), message ?? "Value should not be null");
        }

        public void AssertVisible<T>(string message = null)
        {
            // Only components on active objects count, so one on an inactive object reads as not
            // visible.
            AssertNotNull(Get<T>(false), message);
        }

        public void AssertNotVisible<T>(string message = null)
        {
            AssertNull(Get<T>(false), message);
        }

        // A destroyed engine object compares equal to null, as in the engine.
        private static bool IsNull(object value)
        {
            // The cast brings in the engine's overloaded == for UnityEngine.Object, which a plain
            // object comparison skips.
            return value == null || value is Object unityObject && unityObject == null;
        }
    }
}
