/*
 * Discrete keyframes whose value is a reference to one of a symbol item's artboards. Reaching such
 * a keyframe tweens the symbol to that artboard.
 */
using Brabedex.Scripts.Serialization.Items;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Assets.Brabedex.Scripts.Bindings.Data.Discrete
{
    public class SelectedArtboardKeyframe : BindingKeyframe
    {
        protected SelectedArtboardKeyframe(PropertyKeyframesBase parent, int scrollValue, object bindedValue)
            : base(parent, scrollValue, bindedValue)
        {}

        public SelectedArtboardKeyframe(PropertyKeyframesBase parent)
            : base (parent)
        {}

        public SelectedArtboardKeyframe()
        {}

        public override global::Brabedex.Scripts.Bindings.Keyframes.KeyframeType Type => global::Brabedex.Scripts.Bindings.Keyframes.KeyframeType.Discrete;

        public ArtboardReference SelectedArtboard => (ArtboardReference)BindedValue;

        /// <summary>
        /// DiscreteKeyframes skips a keyframe whose artboard is no longer alive instead of applying
        /// it.
        /// </summary>
        public override bool IsValid => SelectedArtboard.IsAlive;

        public override object BindedValue {
            get => base.BindedValue;
            // Every assigned value is cast to ArtboardReference and restored against the parent's
            // item, as a SymbolItem, before it is stored.
            set => base.BindedValue = ((ArtboardReference)value).Restore(Parent.Item as SymbolItem);
        }

        public override void Apply() =>
            (Parent.Item as SymbolItem).TweenArtboard(SelectedArtboard.Artboard);
    }

    public class SelectedArtboardKeyframes : DiscreteKeyframes
    {
        public SelectedArtboardKeyframes(ItemBindings bindings, ItemBase item, string propertyName)
            : base(bindings, item, propertyName)
        {}

        /// <summary>
        /// Every keyframe this list creates is an artboard keyframe.
        /// </summary>
        public override BindingKeyframe CreateKeyframe() =>
            new SelectedArtboardKeyframe(this);
    }
}
