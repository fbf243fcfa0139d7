// Stand-in for the Unity engine: UnityEngine.CanvasGroup. Changing a value tells
// the components of the group's object and its children (OnCanvasGroupChanged), as Unity does.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        private float _alpha = 1f;
        private bool _interactable = true;
        private bool _blocksRaycasts = true;
        private bool _ignoreParentGroups;

        public float alpha
        {
            get => _alpha;
            set => Set(ref _alpha, Mathf.Clamp01(value));
        }

        public bool interactable
        {
            get => _interactable;
            set => Set(ref _interactable, value);
        }

        public bool blocksRaycasts
        {
            get => _blocksRaycasts;
            set => Set(ref _blocksRaycasts, value);
        }

        public bool ignoreParentGroups
        {
            get => _ignoreParentGroups;
            set => Set(ref _ignoreParentGroups, value);
        }

        private void Set<T>(ref T field, T value)
        {
            if (Equals(field, value))
            {
                return;
            }
            field = value;
            if (OwnerObject != null)
            {
                transform.CallOnSelfAndChildren("OnCanvasGroupChanged");
            }
        }

        private void OnEnable()
        {
            transform.CallOnSelfAndChildren("OnCanvasGroupChanged");
        }

        private void OnDisable()
        {
            transform.CallOnSelfAndChildren("OnCanvasGroupChanged");
        }
    }
}
