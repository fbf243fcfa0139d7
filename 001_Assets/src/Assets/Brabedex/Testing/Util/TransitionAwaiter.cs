/*
 * Waits for the preview artboard to report the end of a transition and exposes the outcome as a
 * task. When CheckArtboardsEquality is set, it also checks that the preview matches the target
 * artboard item by item. The constructor subscribes to the end event and starts a timer. Whichever
 * of the event or the timer settles the completion source first wins, and the other finds it
 * already settled. CheckArtboardsEquality is read only when the event fires, so it must be set
 * before the transition ends.
 */
using System;
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Exceptions;
using Assets.Brabedex.Scripts.Preview;
using Assets.Brabedex.Scripts.UI;
using global::Brabedex.Scripts.UI.ArtboardParts;
using UnityEngine;
using UnityEngine.Assertions;

namespace Assets.Brabedex.Testing.Util
{
    public class TransitionAwaiter
    {
        private readonly UnityTestTools.Mokus.MethodTest _test;
        private readonly Artboard _targetArtboard;
        /// <summary>
        /// Timeout in seconds, 3 by default.
        /// </summary>
        private readonly float _timeout;
        private readonly PreviewPanel _preview;
        private readonly TaskCompletionSource<bool> _completion;
        public bool CheckArtboardsEquality = true;
        
        public TransitionAwaiter(TestBehaviour test, Artboard targetArtboard, float timeout = 3)
        {
            _test = test.CurrentTest;
            _targetArtboard = targetArtboard;
            _timeout = timeout;
            _preview = _targetArtboard.Container().Workspace.Preview;
            _preview.Artboard.TransitionEndEvent += OnTrasitionEndEvent;
            _completion = new TaskCompletionSource<bool>();
            Task.Run(Timeout);
        }
        
        private async void Timeout()
        {
            await Task.Delay(TimeSpan.FromSeconds(_timeout));
            // TrySetException returns false if the transition already completed, and in that case
            // the handler has already unsubscribed itself.
            if (_completion.TrySetException(new TimeoutException()))
            {
                _preview.Artboard.TransitionEndEvent -= OnTrasitionEndEvent;
            }
        }

        public Task CompletionTask => _completion.Task;
        
        private void OnTrasitionEndEvent()
        {
            // Unsubscribes first so this handler acts only once, even if more transitions end
            // later.
            _preview.Artboard.TransitionEndEvent -= OnTrasitionEndEvent;

            if (CheckArtboardsEquality)
            {
                CheckEquality();   
            }
           
            _completion.TrySetResult(true);
        }

        private void CheckEquality()
        {
            var difference = TestItemsComparer.GetFirstDifference((Artboard) _preview.Artboard, _targetArtboard);
					
            if (difference != null)
            {
                Debug.LogError($"Item is different: {difference.Name}.{difference.PropertyName} {difference.FirstValue} != {difference.SecondValue}");
                // A mismatch is logged with the item name, property and both values. The test is
                // marked failed through FailDelayed, and the completion task below is still set to
                // success.
                _test.FailDelayed(new TestException("Preview artboard is not equal to target"));
            }
        }
    }
}
