/*
 * Binds one property of an item to its value at the scroll position captured by BindingCommand,
 * and remembers the replaced value for undo.
 */
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Geometry;

namespace Assets.Brabedex.Scripts.Bindings.Commands
{
	public class SetBindingCommand : BindingCommand, IPropertyChangeCommand
    {
	    private readonly ItemBase _item;
	    private readonly CommandPropertyValue _property;
	    private object _oldValue;
		
	    public SetBindingCommand(Workspace workspace, Rectangle scrollItem, Axis axis, ItemBase item, CommandPropertyValue property)
            : base(workspace, scrollItem, axis)
	    {
		    _item = item;
		    _property = property;
	    }

	    protected override void DoExecute()
	    {
		    SetBinding(_item, _property, out _oldValue);
			Workspace.Bindings.Refresh();
		}

		protected override void DoUndo()
		{
			UndoBinding(_item, _property, _oldValue);
			Workspace.Bindings.Refresh();
		}

	    /// <summary>
	    /// Lets a later value replace the one being bound without touching the saved old value, so
	    /// undo still returns to the state before the command. Unlike execute, it does not refresh
	    /// the bindings view.
	    /// </summary>
	    public void SetNewValue(object newValue)
	    {
		    _property.SetNewValue(newValue);
			SetBinding(_item, _property, out var _);
		}
    }
}
