// Stand-in for the Unity engine: UnityEngine.SceneManagement. There are no scene files: loading a scene
// makes an empty one (in Single mode the objects of the other scenes go, except DontDestroyOnLoad ones).
// LoadSceneAsync completes at the next EngineLoop.Step. Any name loads; a host that wants a scene's
// objects makes them in sceneLoaded, which is raised before the operation completes; the objects made
// then belong to the scene being loaded, additive or not, and their scripts wake once the handler
// returns, root by root in the order made, so that in Awake the whole scene stands, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly List<Scene> Loaded = new List<Scene>();
        private static Scene _active;
        private static Scene _loading;
        private static int _nextHandle = 1;

        // The scenes in the build, by build index.
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            if (!_active.IsValid())
            {
                _active = NewScene("Untitled");
                Loaded.Add(_active);
            }
            return _active;
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded)
            {
                return false;
            }
            _active = scene;
            return true;
        }

        public static Scene GetSceneByName(string name) => Loaded.FirstOrDefault(s => s.name == name);

        private static Scene NewScene(string name) => new Scene(_nextHandle++, name);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return new SceneOperation(() => Load(sceneName, mode));
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            return new SceneOperation(() => Unload(scene));
        }

        private static void Load(string sceneName, LoadSceneMode mode)
        {
            Scene scene = NewScene(sceneName);
            if (mode == LoadSceneMode.Single)
            {
                foreach (Scene old in Loaded.ToArray())
                {
                    Unload(old);
                }
            }
            Loaded.Add(scene);
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in GameObject.AllGameObjects.Where(g => g.transform.parent == null))
                {
                    go.scene = scene;
                }
                _active = scene;
            }
            _loading = scene;
            Lifecycle.Deferred = true;
            try
            {
                sceneLoaded?.Invoke(scene, mode);
            }
            finally
            {
                _loading = default;
                Lifecycle.Deferred = false;
            }
            foreach (GameObject root in scene.GetRootGameObjects())
            {
                Lifecycle.RefreshHierarchy(root);
            }
        }

        // The scene that a new GameObject belongs to.
        internal static Scene SceneOfNewObjects => _loading.IsValid() ? _loading : GetActiveScene();

        private static void Unload(Scene scene)
        {
            if (!Loaded.Remove(scene))
            {
                return;
            }
            foreach (GameObject go in GameObject.AllGameObjects.Where(g => g.transform.parent == null && g.scene == scene && !g.DontDestroyOnLoadFlag).ToArray())
            {
                Object.DestroyImmediate(go);
            }
        }

        private sealed class SceneOperation : AsyncOperation
        {
            private readonly Action _work;

            public SceneOperation(Action work)
                : base(() => true)
            {
                _work = work;
            }

            internal override void OnFinishing() => _work();
        }

        internal static bool IsLoaded(Scene scene) => Loaded.Contains(scene);
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene : IEquatable<Scene>
    {
        private readonly int _handle;
        private readonly string _name;
        internal Scene(int handle, string name)
        {
            _handle = handle;
            _name = name;
        }

        public int handle => _handle;

        public string name => _name;

        public bool isLoaded => SceneManager.IsLoaded(this);

        public bool IsValid() => _handle != 0;

        public GameObject[] GetRootGameObjects()
        {
            Scene self = this;
            return GameObject.AllGameObjects.Where(g => g.transform.parent == null && g.scene == self).ToArray();
        }

        public static bool operator ==(Scene lhs, Scene rhs) => lhs._handle == rhs._handle;

        public static bool operator !=(Scene lhs, Scene rhs) => lhs._handle != rhs._handle;

        public bool Equals(Scene other) => _handle == other._handle;

        public override bool Equals(object other) => other is Scene s && Equals(s);

        public override int GetHashCode() => _handle;
    }
}
