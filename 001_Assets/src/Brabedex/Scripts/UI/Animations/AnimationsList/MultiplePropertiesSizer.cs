/*
 * Stretches or shrinks every affected transition from one edge, following the handle's duration.
 * Call StartSizing with a direction sign, then Resize as the handle changes, then End, which
 * records one command. A negative direction moves start times; any other value moves end times.
 */
using Assets.Brabedex.Scripts.UI.Animations;
using Assets.Brabedex.Scripts.UI.Animations.AnimationsList;
using UnityEngine;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Brabedex.Scripts.UI.Animations.AnimationsList
{
    public class MultiplePropertiesSizer : MultiplePropertiesChangerBase
    {
        private PropertyTransitionHandle _dragHandle;
        private float _direction;
        private float _startDuration;
        private float _difference;

        public MultiplePropertiesSizer(AnimationsPanel animationsPanel) : base(animationsPanel)
        {
        }

        public void StartSizing(PropertyTransitionHandle handle, float direction)
        {
            _direction = direction;
            _dragHandle = handle;
            _startDuration = handle.Duration;
            // Resetting the difference means End without any Resize issues no command.
            _difference = 0;
            SaveOldData(handle.Data);
        }

        public void Resize()
        {

            // Example: the handle went from 2 to 2.5, so the difference is 0.5. Every row changes
            // by that same amount, measured from its own snapshot.
            _difference = _dragHandle.Duration - _startDuration;
            for (int i = 0; i < SelectedData.Count; i++)
            {
                var data = SelectedData[i];
                var oldTransition = OldTransitions[i];

                // Left edge: with difference 0.5, a row starting at 1 now starts at 0.5; starts
                // are clamped at 0. Right edge: the end moves out by the difference.
                if (_direction < 0)
                {
                    data.ProtpertyTransition.StartTime = (oldTransition.StartTime - _difference).Max(0);
                }
                else
                {
                    data.ProtpertyTransition.EndTime = oldTransition.EndTime + _difference;
                }

                data.DispatchChange();
            }
        }

        public void End()
        {
            // Differences within 0.0001 of zero are treated as no change, and no command is
            // executed.
            if (_difference.FuzzyEqualsZero(0.0001f))
            {
                return;
            }

            RunChangeCommand();
        }
    }
}
