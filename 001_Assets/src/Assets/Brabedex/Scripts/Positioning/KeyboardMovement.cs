/*
 * Moves the selection with the arrow keys. Awake makes one KeyRepeater per arrow key, and Update
 * ticks them every frame. A press calls Move, which scales the step while a long-move key is held,
 * opens a properties-change command on the first press and writes new X and Y values into that
 * same command afterwards. Selection changes, command-list changes and Ruller thumb changes clear
 * the command, so the next press starts a new one.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.Bindings.Commands;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.DragAndDrop;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.InputProcessing;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Positioning
{
    public class KeyboardMovement : BehaviourBase
    {
        /// <summary>
        /// Unit step for each arrow key; its keys also decide which repeaters Awake creates.
        /// </summary>
        private static readonly Dictionary<KeyCode, Vector2> Directions;
        private const float LongMoveMult = 10F;

        private readonly List<KeyRepeater> _repeaters = new List<KeyRepeater>();

        private IPropertiesChangeCommand _command;
        private Workspace _workspace;

        static KeyboardMovement()
        {
            Directions = new Dictionary<KeyCode, Vector2>();
            Directions.Add(KeyCode.LeftArrow, Vector2.left);
            Directions.Add(KeyCode.RightArrow, Vector2.right);
            Directions.Add(KeyCode.UpArrow, Vector2.up);
            Directions.Add(KeyCode.DownArrow, Vector2.down);
        }

        protected override void Awake()
        {
            base.Awake();

            // The Workspace must be on the same GameObject; Start subscribes to its events after
            // Awake has found it.
            _workspace = GetComponent<Workspace>();
            foreach (var direction in Directions)
            {
                var repeater = new KeyRepeater(direction.Key);
                _repeaters.Add(repeater);
                repeater.KeyPressed += OnKeyPressed;
            }
        }

        protected override void Start()
        {
            base.Start();
            _workspace.Selection.SelectionChangeEvent += ResetCommand;
            _workspace.CommandsChangeEvent += c => ResetCommand();
            _workspace.Bindings.Ruller.ThumbPositionChangeEvent += p => ResetCommand();

        }

        private void ResetCommand()
        {
            _command = null;
        }

        public void Update()
        {
            foreach (KeyRepeater repeater in _repeaters)
            {
                repeater.UpdateWithDeltaTime();
            }
        }

        private void OnKeyPressed(KeyCode keyCode)
        {
            // Presses are ignored while nothing is selected or while the selection blocks hotkeys.
            if (!_workspace.Selection.IsEmpty && !_workspace.Selection.IsHotkeysBlocked)
            {
                Vector2 offset = Directions[keyCode];

                Move(offset);
            }
        }
        
        private void Move(Vector2 offset)
        {
            if (ControlsConstants.LongMoveKeys.IsAnyKey())
            {
                offset *= LongMoveMult;
            }
            var selection = GetSelection();
            // If filtering leaves nothing, for example when every selected item is locked, no
            // command is created and SetNewPropertyValues has nothing to visit.
            if (_command == null && !selection.IsEmpty())
            {
                // The holders capture the positions from before this step is applied.
                var table = selection.Select(i => new ItemPositionHolder((Item) i).SaveNewValues());
                _command = _workspace.PropertiesChanger.ChangeProperties(table.ToArray(), true);
            }

            SetNewPropertyValues(offset);
        }

        private void SetNewPropertyValues(Vector2 offset)
        {
            foreach (Item i in GetSelection())
            {
                // The screen-space step is rotated by the negative of the parent's global rotation
                // before it is added to X and Y.
                Vector2 localOffset = offset.Rotate(-i.Parent.GlobalRotation().DegreesToRadians());
                // The new values are absolute, current X and Y plus the step, and are written into
                // the shared command.
                var x = new CommandPropertyValue(ItemProperty.X, null, i.X + localOffset.x);
                var y = new CommandPropertyValue(ItemProperty.Y, null, i.Y + localOffset.y);
                _command.SetNewValues(i, x, y);
            }
        }

        private List<ItemBase> GetSelection()
        {
            var selectedItems = _workspace.Selection.SelectedItems.ToList();
            var result = new List<ItemBase>();
            // Locked items are removed first, so a child of a locked selected parent still moves.
            selectedItems.Remove(s => s.Item.IsLocked);
            foreach (ISelectable item in selectedItems)
            {
                // Artboards are never moved here, and an item nested in another selected
                // non-artboard item is skipped, so only the outermost selected items receive the
                // step.
                if (item.Item is Artboard || IsNested(item.Item, selectedItems))
                {
                    continue;
                }
                result.Add(item.Item);
            }
            return result;
        }

        private bool IsNested(ItemBase item, List<ISelectable> items)
        {
            return items.Any(i => !(i.Item is Artboard) && item.IsNestedIn(i.Item));
        }
    }
}
