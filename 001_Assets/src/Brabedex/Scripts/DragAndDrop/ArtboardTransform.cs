/*
 * Registers an artboard's X, Y, Width and Height with the base property holder, then calls
 * SaveOldValues, so all four properties are added before that call.
 */
using Brabedex.Scripts.Constants;
using Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UndoRedo.Items;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;

namespace Brabedex.Scripts.DragAndDrop
{
    public class ArtboardTransform : ItemPropertiesHolderBase
    {
        public ArtboardTransform(Artboard item) : base(item)
        {
            AddProperties(ItemProperty.X, ItemProperty.Y, ItemProperty.Width, ItemProperty.Height);
            SaveOldValues();
        }
    }
}
