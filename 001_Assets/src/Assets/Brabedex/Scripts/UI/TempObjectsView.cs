/*
 * Destroys its own game object during Awake, so objects carrying this component are removed as
 * soon as they are created.
 */
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.UnityExtensions;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI
{
    public class TempObjectsView : BehaviourBase
    {
        protected override void Awake()
        {
            base.Awake();
            gameObject.Destroy();
        }
    }
}
