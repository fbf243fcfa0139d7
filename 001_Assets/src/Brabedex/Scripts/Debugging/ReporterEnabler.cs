/*
 * Deactivates its GameObject on Awake unless the reporter constant is enabled or the build is a
 * debug build.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Telriren.UnityTools.Behaviour;
using UnityEngine;

namespace Brabedex.Scripts.Debugging
{
    public class ReporterEnabler : BehaviourBase
    {
        protected override void Awake()
        {
            base.Awake();
            gameObject.SetActive(DebugConstants.IsReporterEnabled || Debug.isDebugBuild);
        }
    }
}
