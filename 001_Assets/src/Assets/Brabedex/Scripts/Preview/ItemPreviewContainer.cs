/*
 * Preview container for Item objects. Awake adds ItemPreviewClicks and subscribes to the restore
 * events before base Awake runs. After actions are restored, it attaches and re-arms an
 * AutoActionDispatcher when the item has an Auto action. After children are restored, it runs the
 * OptimizeItem hook. The other hooks are empty for subclasses.
 */
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.Util;
using Brabedex.Scripts.Containers;

namespace Assets.Brabedex.Scripts.Preview
{
  public class ItemPreviewContainer : ItemBasePreviewContainer, IItemContainer, IRefreshContainer
  {
    protected Item Item { get; private set; }
    private AutoActionDispatcher _autoDispatcher;

    protected override void Awake()
    {
      // Item is set before base.Awake, because the base calls OnPropertiesRestored, which
      // subclasses can override.
      Item = GetComponent<Item>();
      Item.gameObject.AddComponent<ItemPreviewClicks>();
      Item.ChildrenRestoredEvent += OnChildrenRestored;
      Item.ActionsRestoredEvent += OnActionsRestored;
      base.Awake();
    }

    public virtual void PrepareTween()
    {}

    public virtual void Refresh()
    {}

    public virtual void ResetItem()
    {}

    protected virtual void OnActionsRestored(ItemBase obj)
    {
      // TryAdd gives null for items without an Auto action, and the conditional call then skips
      // Refresh.
      _autoDispatcher = AutoActionDispatcher.TryAdd(Item);
      _autoDispatcher?.Refresh();
    }

    protected virtual void OnChildrenRestored(ItemBase obj)
    {
      OptimizeItem();
    }

    protected virtual void OptimizeItem()
    {
    }

    public override void DestroyContainer()
    {}

    public override void OnAddTransition(ItemActionBase itemAction)
    {
    }

    public override void OnRemoveTransition(ItemActionBase itemAction)
    {
    }
  }
}
