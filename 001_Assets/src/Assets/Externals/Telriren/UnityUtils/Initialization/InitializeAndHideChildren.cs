using Assets.Telriren.UnityTools.Behaviour;
using UnityEngine;

namespace Assets.Externals.Telriren.UnityUtils.Initialization
{
    // Wakes every child up (a child that starts inactive isn't initialized until it is shown), so that
    // they can be found and set up in Awake, and hides them all on Start.
    public class InitializeAndHideChildren : BehaviourBase
    {
        protected override void Awake()
        {
            base.Awake();
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(true);
            }
        }

        protected override void Start()
        {
            base.Start();
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(false);
            }
        }
    }
}
