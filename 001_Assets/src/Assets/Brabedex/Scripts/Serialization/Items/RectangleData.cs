using System.Collections.Generic;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Brabedex.Scripts.Serialization.Bindings;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Geometry;
using Brabedex.Scripts.Serialization;

namespace Assets.Brabedex.Scripts.Serialization.Items
{
    /// <summary>
    /// A rectangle's saved state: its properties and children, and its scroll bindings, one for
    /// each axis. The bindings name items of the artboard, so they come back once the whole
    /// artboard is restored.
    /// </summary>
    [System.Serializable]
    [JsonTypeName("Rectangle")]
    public class RectangleData : ItemBaseData
    {
        public List<ItemBindingsData> Bindings = new List<ItemBindingsData>();

        public RectangleData(Item item, ISerializationConfig config) : base(item, config)
        {
            Bindings.Add(new ItemBindingsData(item.GetBindings(Axis.X)));
            Bindings.Add(new ItemBindingsData(item.GetBindings(Axis.Y)));
        }

        public RectangleData()
        {
        }

        public override ItemType ItemType
        {
            get { return ItemType.Rectangle; }
        }

        protected override ItemBase CreateItem(Symbol symbol)
        {
            return Rectangle.Instantiate(symbol.Workspace, null);
        }

        public override void RestoreItemsDependent(Symbol symbol, ItemBase item, DeserializationConfig config)
        {
            base.RestoreItemsDependent(symbol, item, config);
            var rectangle = (Item) item;
            for (var i = 0; i < Bindings.Count; i++)
            {
                rectangle.SetBindings(Bindings[i].Deserialize(symbol, rectangle), (Axis) i);
            }
        }
    }
}
