/*
 * Plays an artboard transition as a set of property tweens on the preview items. A transition
 * arrives either through the artboard's TransitionStartEvent or a direct Tween call. Either way,
 * any running transition is dropped, the new one is recorded, and the artboard is prepared for the
 * target. The tweener's speed is set, and one object tween is queued per item returned by
 * GetTransitionsForAnimation. The tweener advances only from Update. Its completion clears state
 * and raises TransitionEndEvent, and Awake requires an ArtboardPreview on the same GameObject.
 */
using System;
using System.Collections.Generic;
using Assets.Brabedex.Scripts.Tweens;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Extensions;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Preview
{
  public class ArtboardTweener : BehaviourBase
  {
    public event Action<ArtboardTransition> TransitionEndEvent;
    public event Action<ArtboardTransition> TransitionStartEvent;

    private readonly BrabedexTweener _tweener = new BrabedexTweener();
    private ArtboardTransition _currentTransition;
    private ArtboardPreview _artboard;

    protected override void Awake()
    {
      base.Awake();
      _tweener.CompleteEvent += FinishAction;
      _artboard = GetComponent<ArtboardPreview>();
      _artboard.TransitionStartEvent += OnTransitionStart;
    }

    public bool IsTweening => _tweener.IsExecuting;

    public void Update()
    {
      _tweener.Update();
    }

    private void FinishAction()
    {
      if (_currentTransition != null)
      {
        // The transition is copied before Clear nulls the field. Clearing before dispatch means a
        // handler that starts a new Tween is not wiped out afterwards.
        var t = _currentTransition;
        Clear();
        TransitionEndEvent.Dispatch(t);
      }
    }

    public void Clear()
    {
      _currentTransition = null;
      _tweener.Clear();
    }

    private void OnTransitionStart(ArtboardTransitionBase itemAction)
    {
      if (itemAction is ArtboardTransition t && t.IsValid)
      {
        Tween(t);
      }
    }

    public void Tween(ArtboardTransition transition)
    {
      // Clear resets _currentTransition before the tweener, so a replaced transition never reaches
      // TransitionEndEvent.
      Clear();
      _currentTransition = transition;
      TweenTo(transition);
    }

    private void TweenTo(ArtboardTransition itemAction)
    {
      TransitionStartEvent.Dispatch(itemAction);

      if (_artboard == null)
      {
        throw new NullReferenceException("_artboard is null");
      }
      _artboard.PrepareTween(itemAction.Target);

      if (_tweener == null)
      {
        throw new NullReferenceException("_tweener is null");
      }
      _tweener.Speed = itemAction.Speed;

      Dictionary<ItemBase, List<PropertyTransition>> transitions = itemAction.GetTransitionsForAnimation(_artboard);
      if (transitions == null)
      {
        throw new NullReferenceException("transitions is null");
      }

      foreach (var transition in transitions)
      {
        TweenItem(itemAction, transition);
      }

      // With nothing to animate, the timeout still gives the transition a length of
      // DefaultDuration before it finishes.
      if (transitions.IsEmpty())
      {
        _tweener.Tween(new TimeoutTweenData(itemAction.DefaultDuration));
      }

      _tweener.Start();
    }

    private void TweenItem(ArtboardTransition itemAction, KeyValuePair<ItemBase, List<PropertyTransition>> entry)
    {
      // The key is mapped to this artboard's own item, and the target artboard then supplies its
      // counterpart, so the tween drives the live item toward the target's values.
      ItemBase item = _artboard.GetCorrespondingItem(entry.Key);
      ItemBase correspondingItem = itemAction.Target.GetCorrespondingItem(item);

      TweenItem(item, correspondingItem, entry.Value);
    }

    public void TweenItem(ItemBase item, ItemBase correspondingItem, List<PropertyTransition> itemTransitions)
    {
      ObjectTweenData itemData = _tweener.TweenObject(item, correspondingItem);
      foreach (PropertyTransition transition in itemTransitions)
      {
        object targetValue = item.GetCorrespondingValue(correspondingItem, transition.PropertyName);
        // A property with no corresponding value on the target is skipped, not tweened.
        if (targetValue != null)
        {
          itemData.Tween(transition.PropertyName, transition.StartTime, transition.EndTime, targetValue,
              new BezierEasing(transition.EasingData.StartControlPosition, transition.EasingData.EndControlPosition));
        }
      }
    }
  }
}
