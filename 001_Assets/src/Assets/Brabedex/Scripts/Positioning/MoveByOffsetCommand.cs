/*
 * Command that moves a set of items by one accumulated offset. The constructor wraps each item in
 * an ItemPositionHolder, hands the holders to the base command and applies the starting offset.
 * AddOffset adds to the running total, reapplies it to every holder and executes again.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.DragAndDrop;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Positioning
{
    public class MoveByOffsetCommand : ChangeItemsPropertiesCommand
    {
        public Vector2 Offset { get; private set; }
        private readonly List<ItemPositionHolder> _positions;

        public MoveByOffsetCommand(Workspace workspace, List<ItemBase> items, Vector2 offset) 
            : base(workspace, items.Select(i => new ItemPositionHolder(i)).ToArray())
        {
            Offset = offset;
            _positions = Properties.Cast<ItemPositionHolder>().ToList();
            
            ApplyOffset();
        }

        public void AddOffset(Vector2 offset)
        {
            Offset += offset;

            ApplyOffset();
            DoExecute();     
        }

        private void ApplyOffset()
        {
            foreach (ItemPositionHolder position in _positions)
            {
                // Each holder receives the total Offset, not the latest increment.
                position.ApplyOffset(Offset);
                position.SaveNewValues();
            }
        }
    }
}
