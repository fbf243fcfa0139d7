/*
 * Writes BrabedexConstants.VersionString into the Text on the same GameObject when it awakes.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Telriren.UnityTools.Behaviour;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.Menu
{
    public class VersionText : BehaviourBase
    {
        private Text _text;

        protected override void Awake()
        {
            base.Awake();
            _text = GetComponent<Text>();
            _text.text = BrabedexConstants.VersionString;
        }
}
}
