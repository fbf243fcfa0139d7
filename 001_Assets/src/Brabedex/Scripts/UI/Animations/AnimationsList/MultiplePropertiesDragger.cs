/*
 * Moves every affected transition by the same time offset while keeping each duration. Call
 * StartDrag once, then Drag for each pointer update, then EndDrag, which issues one command for
 * the whole gesture.
 */
using Assets.Brabedex.Scripts.UI.Animations;
using Assets.Brabedex.Scripts.UI.Animations.AnimationsList;
using UnityEngine;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Brabedex.Scripts.UI.Animations.AnimationsList
{
    public class MultiplePropertiesDragger : MultiplePropertiesChangerBase
    {
        private PropertyTransitionHandle _dragHandle;
        private float _startTime;
        private float _offset;

        public MultiplePropertiesDragger(AnimationsPanel animationsPanel) : base(animationsPanel)
        {
        }

        public void StartDrag(PropertyTransitionHandle handle)
        {
            _dragHandle = handle;
            _startTime = handle.Data.ProtpertyTransition.StartTime;
            SaveOldData(handle.Data);
        }

        public void Drag(float position)
        {
            // Each row is recomputed from its snapshot, so repeated Drag calls do not accumulate.
            // Example: handle start 2, position 3.5 gives offset 1.5, and a row that started at
            // 0.5 moves to 2.0. Position 1 gives offset −1, and that row's −0.5 is clamped to 0.
            _offset = position - _startTime;
            for (int i = 0; i < SelectedData.Count; i++)
            {
                var data = SelectedData[i];
                var oldTransition = OldTransitions[i];

                data.ProtpertyTransition.StartTime = (oldTransition.StartTime + _offset).Max(0);
                // Duration is restored from the snapshot after the start moves, so each row keeps
                // its original length.
                data.ProtpertyTransition.Duration = oldTransition.Duration;
                data.DispatchChange();
            }
        }

        public void EndDrag()
        {
            // An offset within 0.0001 of zero counts as no movement, and no command is run.
            if (_offset.FuzzyEqualsZero(0.0001f))
            {
                return;
            }

            RunChangeCommand();
        }
    }
}
