/*
 * Routes property edits either into the bindings editor, while bindings are being edited, or into
 * undoable commands executed on the workspace. After either route it refreshes the animations
 * panel transition. Each method returns the command it created so callers can keep it.
 * RefreshProperty decides whether the bindings view or the main preview redraws a changed
 * property.
 */
using Assets.Brabedex.Scripts.Bindings.Commands;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Commands;

namespace Assets.Brabedex.Scripts.UI
{
    public class PropertiesChanger
    {
        private readonly Workspace _workspace;

        public PropertiesChanger(Workspace workspace)
        {
            _workspace = workspace;
        }

        public IPropertyChangeCommand ChangeProperty(ItemBase item, CommandPropertyValue property)
        {
            IPropertyChangeCommand command;
            if (_workspace.IsEditingBindings)
            {
                command = _workspace.Bindings.ChangeProperty(item, property);
            }
            else
            {
                command = new ChangePropertyCommand(_workspace, item, property);
                // The cast is needed because ExecuteCommand takes a Command; the bindings path is
                // not executed here.
                _workspace.ExecuteCommand((Command)command);
            }

            RefreshProperty(item, property.Name);
            _workspace.AnimationsPanel.RefreshTransition();
            return command;
        }

        public IPropertiesChangeCommand ChangeProperties(ItemPropertiesHolderBase[] properties, bool isBindable = true)
        {
            IPropertiesChangeCommand command;
            // With isBindable false, the change goes through a normal command even while bindings
            // are being edited.
            if (_workspace.IsEditingBindings && isBindable)
            {
                command = _workspace.Bindings.ChangeProperties(properties);
            }
            else
            {
                command = new ChangeItemsPropertiesCommand(_workspace, properties);
                _workspace.ExecuteCommand((Command)command);
            }

            _workspace.AnimationsPanel.RefreshTransition();
            return command;
        }

        public Command ChangeProperties(ItemBase item, params CommandPropertyValue[] properties)
        {
            Command command;

            if (_workspace.IsEditingBindings)
            {
                command = _workspace.Bindings.ChangeProperties(item, properties);
            }
            else
            {
                command = new ChangeItemPropertiesCommand(_workspace, item, properties);
                _workspace.ExecuteCommand(command);
            }

            _workspace.AnimationsPanel.RefreshTransition();
            return command;
        }

        public void RefreshProperty(ItemBase item, string name)
        {
            // In binding mode only the bound item itself refreshes through the main preview; every
            // other item refreshes through the bindings view.
            if (_workspace.IsEditingBindings && item != _workspace.Bindings.CurrentItem)
            {
                _workspace.Bindings.RefreshProperty(item, name);
            }
            else
            {
                _workspace.Preview.RefreshProperty(item, name);
            }
        }
    }
}
