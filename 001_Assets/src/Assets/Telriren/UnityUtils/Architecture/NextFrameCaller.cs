/*
 * Lets async code wait for a later frame. NextFrame stores the current frame number with a new
 * task source in a list that it shares with Update. Update completes every entry whose frame lies
 * in the past.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Assets.Telriren.UnityUtils.Architecture
{
    // NextFrame's task completes in the first Update of a later frame.
    public class NextFrameCaller : SelfCreatingSingleton<NextFrameCaller>
    {
        private readonly List<KeyValuePair<int, TaskCompletionSource<bool>>> _waiting =
            new List<KeyValuePair<int, TaskCompletionSource<bool>>>();

        public Task NextFrame()
        {
            var completionSource = new TaskCompletionSource<bool>();
            _waiting.Add(new KeyValuePair<int, TaskCompletionSource<bool>>(Time.frameCount, completionSource));
            return completionSource.Task;
        }

        private void Update()
        {
            // Uses strictly less: a request made in this frame waits for a later frame, even if
            // Update has not yet run in this frame.
            List<KeyValuePair<int, TaskCompletionSource<bool>>> ready =
                _waiting.FindAll(pair => pair.Key < Time.frameCount);
            // Ready entries are collected and removed before any task is completed. A continuation
            // that runs inside SetResult and calls NextFrame again only adds a new entry and does
            // not change the list being walked.
            _waiting.RemoveAll(pair => pair.Key < Time.frameCount);
            foreach (var pair in ready)
            {
                pair.Value.SetResult(true);
            }
        }
    }
}
