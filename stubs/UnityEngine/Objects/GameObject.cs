// Stand-in for the Unity engine: UnityEngine.GameObject, an object in the scene holding components.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Each GameObject registers itself in AllGameObjects and always owns one Transform, which is
    /// promoted to a RectTransform when one is asked for. AddComponent adds required components
    /// first and hands new components to Lifecycle. Searches, Find and DestroyNow walk the
    /// hierarchy through the Transform's child list. Destruction disables every component of the
    /// subtree before tearing any of them down.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> AllGameObjects = new List<GameObject>();

        internal readonly List<Component> ComponentList = new List<Component>();
        internal bool DontDestroyOnLoadFlag;
        internal bool IsAsset;
        private bool _activeSelf = true;
        private string _tag = "Untagged";
        private Transform _transform;

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
            : this(name, Type.EmptyTypes)
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            scene = SceneManager.SceneOfNewObjects;
            bool rect = components.Any(t => typeof(RectTransform).IsAssignableFrom(t));
            _transform = rect ? new RectTransform() : new Transform();
            Attach(_transform);
            AllGameObjects.Add(this);
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform => _transform;

        public GameObject gameObject => this;

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf || WasDestroyed || IsAsset)
                {
                    return false;
                }
                Transform parent = _transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        [Obsolete("GameObject.active is obsolete. Use GameObject.SetActive(), GameObject.activeSelf or GameObject.activeInHierarchy.")]
        public bool active
        {
            get => activeInHierarchy;
            set => SetActive(value);
        }

        public string tag
        {
            get => _tag;
            // Any string is accepted here, unlike Unity, which throws for a tag that is not
            // defined in the project's tag list.
            set => _tag = value;
        }

        /// <summary>
        /// Any value is stored here, unlike Unity, which rejects a layer outside 0 to 31 with an
        /// error.
        /// </summary>
        public int layer { get; set; }

        public Scene scene { get; internal set; }

        public bool CompareTag(string tag) => _tag == tag;

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            _activeSelf = value;
            Lifecycle.RefreshHierarchy(this);
        }

        internal void SetActiveSilently(bool value)
        {
            _activeSelf = value;
        }

        // Resources.Add: the object and its children leave the scenes as a prefab asset, active as saved.
        internal void MakeAsset()
        {
            _transform.DetachFromParent();
            List<GameObject> subtree = new List<GameObject>();
            CollectSubtree(subtree);
            subtree.ForEach(go => AllGameObjects.Remove(go));
            IsAsset = true;
            _activeSelf = true;
        }

        private void Attach(Component component)
        {
            component.OwnerObject = this;
            ComponentList.Add(component);
        }

        // Swaps the plain Transform for a RectTransform, keeping parent, children and local values.
        private RectTransform PromoteToRectTransform()
        {
            Transform old = _transform;
            RectTransform rect = new RectTransform();
            rect.OwnerObject = this;
            old.MoveStateTo(rect);
            ComponentList[ComponentList.IndexOf(old)] = rect;
            _transform = rect;
            old.WasDestroyed = true;
            return rect;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (typeof(RectTransform).IsAssignableFrom(componentType))
            {
                return _transform as RectTransform ?? PromoteToRectTransform();
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return _transform;
            }
            if (componentType.IsAbstract || componentType.IsInterface)
            {
                Debug.LogError("Cannot add component of type '" + componentType.Name + "': it is abstract.");
                return null;
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (required != null && GetComponent(required) == null)
                    {
                        AddComponent(required);
                    }
                }
            }
            if (componentType.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(componentType) != null)
            {
                Debug.LogWarning("Can't add component '" + componentType.Name + "' because it is already on " + name + ".");
                return null;
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            Lifecycle.Added(component);
            return component;
        }

        internal Component AddClonedComponent(Component component)
        {
            Attach(component);
            return component;
        }

        private IEnumerable<Component> Alive => ComponentList.Where(c => c != null);

        public T GetComponent<T>()
        {
            foreach (Component c in Alive)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        public Component GetComponent(Type type) => Alive.FirstOrDefault(type.IsInstanceOfType);

        public T[] GetComponents<T>() => Alive.OfType<T>().ToArray();

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(Alive.OfType<T>());
        }

        private IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                yield break;
            }
            yield return this;
            foreach (Transform child in _transform.ChildList.ToArray())
            {
                foreach (GameObject go in child.gameObject.SelfAndDescendants(includeInactive))
                {
                    yield return go;
                }
            }
        }

        private IEnumerable<GameObject> SelfAndAncestors(bool includeInactive)
        {
            for (Transform t = _transform; t != null; t = t.parent)
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    yield return t.gameObject;
                }
            }
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return SelfAndDescendants(includeInactive).SelectMany(g => g.Alive).OfType<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return SelfAndDescendants(includeInactive).SelectMany(g => g.Alive).OfType<T>().ToArray();
        }

        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>(includeInactive));
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

        public T GetComponentInParent<T>(bool includeInactive)
        {
            return SelfAndAncestors(includeInactive).SelectMany(g => g.Alive).OfType<T>().FirstOrDefault();
        }

        // Calls the engine message (OnApplicationQuit, OnApplicationFocus ...) on the object's components.
        internal void SendEngineMessage(string methodName, object value)
        {
            foreach (Component component in Alive.ToArray())
            {
                Lifecycle.CallMessage(component, methodName, value);
            }
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string trimmed = name.TrimStart('/');
                int slash = trimmed.IndexOf('/');
                string rootName = slash < 0 ? trimmed : trimmed.Substring(0, slash);
                foreach (GameObject root in AllGameObjects.Where(g => g._transform.parent == null && g.activeInHierarchy && g.name == rootName))
                {
                    if (slash < 0)
                    {
                        return root;
                    }
                    Transform found = root._transform.Find(trimmed.Substring(slash + 1));
                    if (found != null && found.gameObject.activeInHierarchy)
                    {
                        return found.gameObject;
                    }
                }
                return null;
            }
            return AllGameObjects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }

        internal override void DestroyNow()
        {
            if (WasDestroyed)
            {
                return;
            }
            List<GameObject> subtree = new List<GameObject>();
            CollectSubtree(subtree);
            foreach (GameObject go in subtree)
            {
                foreach (Component component in go.ComponentList.ToArray())
                {
                    Lifecycle.Disable(component);
                }
            }
            foreach (GameObject go in subtree)
            {
                foreach (Component component in go.ComponentList.ToArray())
                {
                    Lifecycle.Teardown(component);
                }
            }
            _transform.DetachFromParent();
            foreach (GameObject go in subtree)
            {
                foreach (Component component in go.ComponentList)
                {
                    component.WasDestroyed = true;
                }
                go.WasDestroyed = true;
                AllGameObjects.Remove(go);
            }
        }

        private void CollectSubtree(List<GameObject> result)
        {
            result.Add(this);
            foreach (Transform child in _transform.ChildList)
            {
                child.gameObject.CollectSubtree(result);
            }
        }
    }
}
