/*
 * Base preview container that keeps the item's raycast target equal to its Interactable value. The
 * value is applied in Awake, after every properties restore, and whenever an Interactable property
 * change is reported. Selection is always disabled. Subclasses supply the container hooks.
 */
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.Behaviour;
using Brabedex.Scripts.Containers;

namespace Assets.Brabedex.Scripts.Preview
{
  public abstract class ItemBasePreviewContainer : BehaviourBase, IItemContainer
  {
    public bool IsSelectionEnabled {
      get { return false; }
    }

    private ItemBase _item;

    protected override void Awake()
    {
      base.Awake();
      _item = GetComponent<ItemBase>();

      // Applying once before subscribing sets the right state even if no restore event ever
      // follows.
      OnPropertiesRestored(_item);
      _item.PropertiesRestoredEvent += OnPropertiesRestored;
      _item.PropertyChangeEvent += OnPropertyChange;
    }

    private void OnPropertyChange(ItemBase arg1, ItemPropertyData property)
    {
      // Changes are matched by name against the enum's string form; other properties are ignored.
      if (property.Name == ItemProperty.Interactable.ToString())
      {
        RefreshInteractable();
      }
    }

    protected virtual void OnPropertiesRestored(ItemBase item)
    {
      RefreshInteractable();
    }

    protected virtual void RefreshInteractable()
    {
      _item.RaycastContent.raycastTarget = _item.Interactable;
    }

    public abstract void DestroyContainer();

    public abstract void OnAddTransition(ItemActionBase itemAction);

    public abstract void OnRemoveTransition(ItemActionBase itemAction);
  }
}
