/*
 * At startup, shows the latest release notes once per new build, records the running version, and
 * then runs the base class's update check. When an update is offered through UpdateApplication, it
 * asks the user and opens the download URL if they accept.
 */
using System;
using System.Threading.Tasks;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.UI;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.Extensions;
using Externals.Brabedex.Common.Scripts.Updates;
using Externals.Mokus.UnityUtils.Utils;
using UnityEngine;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Brabedex.Scripts.Database.Updates
{
    public class UpdatesBehaviour : UpdatesBehaviourBase
    {
        Workspace _workspace;
        /// <summary>
        /// Tolerance for comparing float versions. It is much smaller than the 0.001 steps between
        /// listed versions.
        /// </summary>
        const float MinVersionDiff = 0.0001f;

        public static UpdatesBehaviour Instance => SelfCreatingSingleton<UpdatesBehaviour>.Instance;

        protected override void Awake()
        {
            base.Awake();
        }

        protected override string UpdateId { get { return UpdatesUtil.CurrentSystem.ToString(); } }

        public async Task ProcessUpdates(Workspace workspace)
        {
            _workspace = workspace;

            // A stored version of 0 with no recent files counts as a first run, so no notes are
            // shown. The debug flag forces the dialog either way.
            if ((!MathExtensions.FuzzyEquals(BrabedexData.Instance.Version, BrabedexConstants.Version,
                        MinVersionDiff) &&
                 (BrabedexData.Instance.Version != 0 || !BrabedexData.Instance.RecentFiles.IsEmpty()))
                || DebugConstants.TestUpdateDialog)
            {
                await _workspace.Dialogs.UpdateInstalled.ShowLast();
            }
            // Saved only after the dialog is dismissed, so the notes appear once per build.
            BrabedexData.Instance.Version = BrabedexConstants.Version;
            BrabedexData.Instance.Save();

            await CheckForUpdates();
        }

        protected override async void UpdateApplication(UpdateConfig data)
        {
            // Choosing "remind later" gives false, and nothing happens.
            var result = await _workspace.Dialogs.YesNoDialog.Show(Messages.Updates.NewVersionIsAvailable,
                Messages.Updates.Update, Messages.Updates.RemindLater);
            if (result)
            {
                print("Opening url: " + data.Url);
                ProcessUtil.Run(data.Url, string.Empty, true);
            }
        }

    }
}
