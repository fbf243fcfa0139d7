/*
 * Base for transitions between two artboards: it holds both ends and takes its symbol from the
 * source artboard. Target has a protected setter, so subclasses can retarget while Source stays
 * fixed after construction.
 */
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Brabedex.Scripts.Serialization.Items;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views;
using Assets.Brabedex.Scripts.UI.Animations;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Containers;

namespace Assets.Brabedex.Scripts.UI.ActionsParts.Transitions
{
    public abstract class ArtboardTransitionBase : TransitionBase
    {
        public Artboard Source { get; private set; }
        public Artboard Target { get; protected set; }

        public ArtboardTransitionBase()
        {
        }

        public ArtboardTransitionBase(Artboard source, Artboard target)
        {
            Source = source;
            Target = target;
        }

        /// <summary>
        /// Source liveness is checked before the base rules run; a subclass adds the target check.
        /// </summary>
        public override bool IsValid => Source.IsAlive && base.IsValid;

        /// <summary>
        /// The symbol always comes from the source side, never from the target.
        /// </summary>
        public override Symbol Symbol => Source.ParentSymbol;
    }
}
