/*
 * Fires an item's Auto action once per arming. TryAdd attaches the component only to items that
 * have an Auto action, and Refresh re-arms it. Each frame, Update dispatches when the parent
 * ArtboardPreview has a panel, is not tweening and its panel allows auto transitions.
 */
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityTools.Util;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Preview
{
  public class AutoActionDispatcher : BehaviourBase
  {
    private readonly Flag _shouldDispatchAuto = new Flag(true);

    private ItemBase _item;

    public static AutoActionDispatcher TryAdd(ItemBase item)
    {
      return item.Actions.Contains(ActionType.Auto) ? item.gameObject.ForceComponent<AutoActionDispatcher>() : null;
    }

    protected override void Awake()
    {
      base.Awake();
      _item = GetComponent<ItemBase>();
    }

    public void Refresh()
    {
      _shouldDispatchAuto.SetOn();
    }

    public void Update()
    {
      TryDispatchAuto();
    }

    private void TryDispatchAuto()
    {
      ArtboardPreview artboard = (ArtboardPreview)_item.ParentArtboard;
      // The flag is checked last, so it is only consumed once every other condition holds. The
      // direct cast requires the parent artboard to be an ArtboardPreview.
      if (artboard != null && artboard.Panel != null && !artboard.IsTweening && artboard.Panel.IsAutoTransitionPlayable
        && _shouldDispatchAuto.Use())
      {
        _item.DispatchAction(ActionType.Auto);
      }
    }
  }
}
