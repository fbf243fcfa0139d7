using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Telriren.UnityUtils.UI.FixedComponents
{
    // Moves the selection from its selectable along the navigation with Tab: to the right one, or
    // to the left one with Shift held.
    [RequireComponent(typeof(Selectable))]
    public class TabSelectionChanger : MonoBehaviour
    {
        private static int _lastChangeFrame = -1;

        private Selectable _selectable;

        private void Awake()
        {
            _selectable = GetComponent<Selectable>();
        }

        private void Update()
        {
            if (!Input.GetKeyDown(KeyCode.Tab)
                || EventSystem.current == null
                || EventSystem.current.currentSelectedGameObject != gameObject
                || _lastChangeFrame == Time.frameCount)
            {
                return;
            }

            bool isBackward = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
            Selectable next = isBackward ? _selectable.navigation.selectOnLeft : _selectable.navigation.selectOnRight;
            if (next != null)
            {
                _lastChangeFrame = Time.frameCount;
                next.Select();
            }
        }
    }
}
