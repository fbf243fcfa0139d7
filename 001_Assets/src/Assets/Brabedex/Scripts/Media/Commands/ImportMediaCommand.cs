/*
 * Command that only wraps a single resource action; its own execute and undo steps add nothing to
 * what the base Command does with that action.
 */
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.Commands;
using Brabedex.Scripts.Commands.Assets;
using Brabedex.Scripts.Serialization.Media;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Media.Commands
{
    public class ImportMediaCommand : Command
    {
        public ImportMediaCommand(Workspace workspace,ResourceAction action):base(workspace)
        {
            AddAction(action);
        }

        protected override void DoExecute()
        {
        }

        protected override void DoUndo()
        {
        }
    }
}
