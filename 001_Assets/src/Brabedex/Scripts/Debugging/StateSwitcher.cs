/*
 * Each frame copies the public State onto every IButtonStates component on the same GameObject,
 * collected once in Awake, so a change to State reaches all of them on the next frame.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Brabedex.Scripts.UI.Controls.Styles;
using Assets.Telriren.UnityTools.Behaviour;

namespace Brabedex.Scripts.Debugging
{
    public class StateSwitcher : BehaviourBase
    {
        public ButtonState State;
        private List<IButtonStates> _stateObjects;

        protected override void Awake()
        {
            base.Awake();
            _stateObjects = GetComponents<IButtonStates>().ToList();
        }

        public void Update()
        {
            foreach (var item in _stateObjects)
                item.State = State;
        }
    }
}
