/*
 * Switches a symbol item to another artboard instead of interpolating: at initialization it asks
 * the symbol to reload for the target artboard reference, and once the start time is reached it
 * tells the symbol to tween to that artboard.
 */
using Assets.Telriren.UnityTools.Util;
using Brabedex.Scripts.Serialization.Items;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;

namespace Assets.Brabedex.Scripts.Tweens
{
    public class SelectedArtboardTweener : PropertyTweener
    {
        private readonly Flag _tweenStarted = new Flag(true);
        
        protected override TypeInterpolator GetInterpolator(object startValue)
        {
            // Returning null leaves the base class with no interpolator, which this class never
            // needs because its TweenValue does not interpolate.
            return null;
        }

        public override void Initialize(Brabedex.Scripts.WorkspaceItems.ItemBase item, Brabedex.Scripts.WorkspaceItems.ItemBase target, string propertyName, float startTime, float endTime, object endValue, IEasing easing)
        {
            base.Initialize(item, target, propertyName, startTime, endTime, endValue, easing);
            ((SymbolItem)item).ReloadIfFresh((ArtboardReference)EndValue);
        }

        protected override void TweenValue()
        {
            if (CurrentTime >= StartTime && _tweenStarted.Use())
            {
                ((SymbolItem)Item).TweenArtboard(((ArtboardReference)EndValue).Artboard);
            }
        }
    }
}
