/*
 * Shared base for gestures that edit several animation property transitions at once. At gesture
 * start, SaveOldData picks the affected rows and stores clones of their transitions. A subclass
 * then edits the live transitions in place. RunChangeCommand executes a ChangeTransitionsCommand
 * built from the stored clones and fresh clones of the edited state. SelectedData and
 * OldTransitions are parallel lists matched by index.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Extensions;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.Animations;
using Assets.Brabedex.Scripts.UI.Animations.AnimationsList;
using Brabedex.Scripts.Commands.Transitions;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Brabedex.Scripts.UI.Animations.AnimationsList
{
    public abstract class MultiplePropertiesChangerBase
    {
        protected readonly AnimationsPanel AnimationsPanel;
        protected List<AnimationPropertyListData> SelectedData { get; private set; }
        protected List<PropertyTransition> OldTransitions { get; private set; }

        public MultiplePropertiesChangerBase(AnimationsPanel animationsPanel)
        {
            AnimationsPanel = animationsPanel;
        }

        protected void SaveOldData(AnimationPropertyListData selectedData)
        {
            // If the grabbed row is part of the selection, every selected row that has a property
            // name is affected; otherwise only the grabbed row is, even when other rows are
            // selected.
            if (selectedData.IsSelected)
            {
                SelectedData = AnimationsPanel.Data.Where(d => d.IsSelected && d.PropertyName != null).ToList();
            }
            else
            {
                SelectedData = selectedData.ToOneItemList();
            }

            // The clones keep the starting values intact while subclasses modify the live
            // transitions in place.
            OldTransitions = CloneTransitions();
        }

        private List<PropertyTransition> CloneTransitions()
        {
            return SelectedData.Select(d => d.ProtpertyTransition.Clone()).ToList();
        }

        protected ChangeTransitionsCommand RunChangeCommand()
        {
            // The second CloneTransitions captures the edited values as they are when the command
            // is built.
            var changeCommand = new ChangeTransitionsCommand(AnimationsPanel.Workspace, AnimationsPanel.CurrentTransition, OldTransitions, CloneTransitions());
            AnimationsPanel.Workspace.ExecuteCommand(changeCommand);
            return changeCommand;
        }
    }
}
