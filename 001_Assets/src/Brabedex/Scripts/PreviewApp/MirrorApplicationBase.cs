/*
 * Base for the mirror app. It holds the child MirrorWorkspace and checks for the exit input each
 * frame: a three-finger touch where the platform setting allows it, or the MirrorExit control. On
 * exit it clears the workspace and raises ExitEvent.
 */
using System;
using Assets.Brabedex.Scripts.Constants;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Brabedex.Scripts.PreviewApp {
    public class MirrorApplicationBase : RectTransformBehaviour {
        #region Constants

        private const int ExitTouchesCount = 3;

        #endregion

        #region Events

        public event Action ExitEvent;

        #endregion

        #region Properties

        public MirrorWorkspace Workspace { get; private set; }
        
        protected static bool IsExitPressed
        {
            get
            {
                // Exactly three touches count, not three or more: with four fingers down, only the
                // MirrorExit control can trigger exit.
                if (MirrorPlatformSettings.ExitOnThreeFingers && Input.touches.Length == ExitTouchesCount)
                {
                    return true;
                }

                return ControlsConstants.MirrorExit.IsDown();
            }
        }

        #endregion

        #region Protected Methods

        protected override void Awake()
        {
            base.Awake();

            Workspace = GetComponentInChildren<MirrorWorkspace>(true);
        }

        protected void Update()
        {
            if (IsExitPressed)
            {
                Exit();
            }
        }

        protected virtual void Exit()
        {
            Workspace.Clear();
            ExitEvent.Dispatch();
        }

        #endregion
    }
}
