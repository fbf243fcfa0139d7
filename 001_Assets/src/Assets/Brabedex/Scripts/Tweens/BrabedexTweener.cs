/*
 * Drives a queue of ITweenData items: Tween and TweenObject add them, Start enables stepping, and
 * each Update advances every item by speed-scaled time, drops finished ones and, once none remain,
 * stops and raises CompleteEvent. Clear empties the queue, raising CompleteEvent only if the
 * tweener was running.
 */
using System;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Mokus2D.Collections;
using Mokus.Interfaces;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityTools.UnityExtensions;
using UnityEngine;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.Tweens
{
    public class BrabedexTweener : IUpdatable
    {
        /// <summary>
        /// The parameterless Update caps each step at one thirtieth of a second, so a long frame
        /// advances tweens by about 0.033 s at most.
        /// </summary>
        private const float MaxTime = 1f / 30f;

        public event Action CompleteEvent;
        public bool IsExecuting { get; private set; }
        
        public float Speed = 1f;

        private readonly ForEachList<ITweenData> _tweens = new ForEachList<ITweenData>();

        public void Start()
        {
            IsExecuting = true;
        }

        public void Tween(ITweenData data)
        {
            _tweens.Add(data);
        }

        public ObjectTweenData TweenObject(ItemBase item, ItemBase target)
        {
            ObjectTweenData tweenData = new ObjectTweenData(item, target);
            _tweens.Add(tweenData);
            return tweenData;
        }

        public void Clear()
        {
            if (IsExecuting)
            {
                IsExecuting = false;
                CompleteEvent.Dispatch();
            }
            _tweens.Clear();
        }

        public void Update(float time)
        {
            // Speed scales time before anything else, for example Speed 2 with a 0.02 s step
            // advances tweens by 0.04 s.
            time *= Speed;

            if (IsExecuting)
            {
                using (_tweens.Using())
                {
                    foreach (ITweenData tween in _tweens)
                    {
                        tween.Update(time);
                        if (tween.IsFinished)
                        {
                            _tweens.Remove(tween);
                        }
                    }
                }

                // Checked on every executing Update, so a tweener started with nothing queued
                // completes on its first Update.
                if (_tweens.IsEmpty())
                {
                    IsExecuting = false;
                    CompleteEvent.Dispatch();
                }
            }
        }

        public void Update()
        {
            float time = Time.deltaTime.Min(MaxTime);
            Update(time);
        }
    }
}
