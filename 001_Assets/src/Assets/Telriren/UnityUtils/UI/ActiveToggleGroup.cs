/*
 * In Awake, collects all child toggles, including inactive ones, and listens to each. Turning one
 * on turns the others off, and turning the only one off turns it back on.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Telriren.UnityUtils.UI
{
    // Keeps exactly one of the child toggles on: the active toggle.
    public class ActiveToggleGroup : MonoBehaviour
    {
        private Toggle[] _toggles;

        public Toggle ActiveToggle => _toggles.FirstOrDefault(toggle => toggle.isOn);

        private void Awake()
        {
            _toggles = GetComponentsInChildren<Toggle>(true);
            foreach (Toggle toggle in _toggles)
            {
                toggle.onValueChanged.AddListener(isOn => OnToggleChange(toggle, isOn));
            }
        }

        public void RefreshActiveToggle()
        {
            // Keeps the first toggle that is on, or turns on the first toggle if none is on. If
            // two are on, the later one is turned off.
            SetActiveToggle(ActiveToggle ?? _toggles.FirstOrDefault());
        }

        private void OnToggleChange(Toggle toggle, bool isOn)
        {
            if (isOn)
            {
                SetActiveToggle(toggle);
            }
            else if (ActiveToggle == null)
            {
                toggle.isOn = true;
            }
        }

        private void SetActiveToggle(Toggle active)
        {
            foreach (Toggle toggle in _toggles)
            {
                toggle.isOn = toggle == active;
            }
        }
    }
}
