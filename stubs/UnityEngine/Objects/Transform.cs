// Stand-in for the Unity engine: UnityEngine.Transform (hierarchy, sibling order, local and world
// position, rotation and scale).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps local position, rotation and scale, a parent link and an ordered child list, and
    /// recomputes world values and matrices from the parent chain on every read. SetParent can keep
    /// the world pose; it then sends the parent-change messages to awake components of active
    /// objects and refreshes the hierarchy when activeness changes.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> ChildList = new List<Transform>();
        private Transform _parent;
        private Vector3 _localPosition;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;

        internal Transform()
        {
        }

        public bool hasChanged { get; set; }

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t._parent != null)
                {
                    t = t._parent;
                }
                return t;
            }
        }

        public int childCount => ChildList.Count;

        public virtual Vector3 localPosition
        {
            get => _localPosition;
            set
            {
                _localPosition = value;
                hasChanged = true;
            }
        }

        public Quaternion localRotation
        {
            get => _localRotation;
            set
            {
                _localRotation = value;
                hasChanged = true;
            }
        }

        public Vector3 localScale
        {
            get => _localScale;
            set
            {
                _localScale = value;
                hasChanged = true;
            }
        }

        public Vector3 localEulerAngles
        {
            get => _localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.localToWorldMatrix.MultiplyPoint3x4(localPosition);
            set => localPosition = _parent == null ? value : _parent.worldToLocalMatrix.MultiplyPoint3x4(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 lossyScale => _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);

        public Vector3 right => rotation * Vector3.right;

        public Vector3 up => rotation * Vector3.up;

        public Vector3 forward => rotation * Vector3.forward;

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(localPosition, _localRotation, _localScale);
                return _parent == null ? local : _parent.localToWorldMatrix * local;
            }
        }

        public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == _parent)
            {
                return;
            }
            for (Transform t = parent; t != null; t = t._parent)
            {
                if (t == this)
                {
                    Debug.LogError("Can't set the parent of " + name + ": the new parent is its child.");
                    return;
                }
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            CallOnSelfAndChildren("OnBeforeTransformParentChanged");
            Transform oldParent = _parent;
            DetachFromParent();
            if (parent != null)
            {
                _parent = parent;
                parent.ChildList.Add(this);
                gameObject.scene = parent.gameObject.scene;
            }
            if (worldPositionStays)
            {
                rotation = worldRotation;
                Vector3 parentScale = _parent == null ? Vector3.one : _parent.lossyScale;
                _localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
                position = worldPosition;
            }
            hasChanged = true;
            CallOnSelfAndChildren("OnTransformParentChanged");
            oldParent?.CallOnSelf("OnTransformChildrenChanged");
            parent?.CallOnSelf("OnTransformChildrenChanged");
            if (wasActive != gameObject.activeInHierarchy)
            {
                Lifecycle.RefreshHierarchy(gameObject);
            }
        }

        private static float Divide(float value, float by) => by == 0f ? value : value / by;

        internal void CallOnSelf(string methodName)
        {
            if (WasDestroyed || !gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in gameObject.ComponentList.ToArray())
            {
                if (component.Awoken && Lifecycle.HasMethod(component, methodName))
                {
                    Lifecycle.Call(component, methodName);
                }
            }
        }

        internal void CallOnSelfAndChildren(string methodName)
        {
            CallOnSelf(methodName);
            foreach (Transform child in ChildList.ToArray())
            {
                child.CallOnSelfAndChildren(methodName);
            }
        }

        internal void DetachFromParent()
        {
            _parent?.ChildList.Remove(this);
            _parent = null;
        }

        internal void AttachSilently(Transform parent)
        {
            _parent = parent;
            parent.ChildList.Add(this);
        }

        internal virtual void CopyLocalStateTo(Transform target)
        {
            target._localRotation = _localRotation;
            target._localScale = _localScale;
            target._localPosition = _localPosition;
        }

        // Moves hierarchy and local values to the transform that replaces this one on its GameObject.
        internal virtual void MoveStateTo(Transform target)
        {
            target._parent = _parent;
            if (_parent != null)
            {
                _parent.ChildList[_parent.ChildList.IndexOf(this)] = target;
            }
            target.ChildList.AddRange(ChildList);
            foreach (Transform child in ChildList)
            {
                child._parent = target;
            }
            ChildList.Clear();
            _parent = null;
            target._localRotation = _localRotation;
            target._localScale = _localScale;
            target.localPosition = _localPosition;
        }

        internal Vector3 StoredLocalPosition
        {
            get => _localPosition;
            set => _localPosition = value;
        }

        public Transform GetChild(int index) => ChildList[index];

        public int GetSiblingIndex() => _parent == null ? GameObject.AllGameObjects.Where(g => g.transform.parent == null).ToList().IndexOf(gameObject) : _parent.ChildList.IndexOf(this);

        /// <summary>
        /// For a root transform this stub returns without any change, whereas Unity reorders root
        /// objects within their scene; SetAsFirstSibling and SetAsLastSibling go through here, so
        /// on a root they do nothing as well.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            if (_parent == null)
            {
                return;
            }
            List<Transform> siblings = _parent.ChildList;
            siblings.Remove(this);
            index = Mathf.Clamp(index, 0, siblings.Count);
            siblings.Insert(index, this);
            _parent.CallOnSelf("OnTransformChildrenChanged");
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public void SetAsLastSibling() => SetSiblingIndex(_parent == null ? 0 : _parent.ChildList.Count);

        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                if (part == "..")
                {
                    current = current._parent;
                }
                else
                {
                    current = current.ChildList.FirstOrDefault(c => c.name == part);
                }
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t._parent)
            {
                if (t == parent)
                {
                    return true;
                }
            }
            return false;
        }

        public Vector3 TransformPoint(Vector3 position) => localToWorldMatrix.MultiplyPoint3x4(position);

        public Vector3 InverseTransformPoint(Vector3 position) => worldToLocalMatrix.MultiplyPoint3x4(position);

        public Vector3 TransformVector(Vector3 vector) => localToWorldMatrix.MultiplyVector(vector);

        public Vector3 InverseTransformVector(Vector3 vector) => worldToLocalMatrix.MultiplyVector(vector);

        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion delta = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
            {
                localRotation = _localRotation * delta;
            }
            else
            {
                rotation = delta * rotation;
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));

        /// <summary>
        /// Enumerates a copy of the child list, so children added, removed or reordered during a
        /// foreach leave the loop unchanged, unlike Unity's enumerator, which reads the live
        /// children by index.
        /// </summary>
        public IEnumerator GetEnumerator() => ChildList.ToArray().GetEnumerator();
    }

    public enum Space
    {
        World,
        Self
    }
}
