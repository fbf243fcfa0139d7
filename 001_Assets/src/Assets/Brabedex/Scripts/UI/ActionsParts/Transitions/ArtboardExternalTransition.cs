/*
 * Defines an artboard transition built from a source artboard only, with no second artboard. It
 * counts as valid only when the base rules hold and the source's parent symbol is not the root,
 * and it shows itself through its own view type.
 */
using Assets.Brabedex;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;


namespace Assets.Brabedex.Scripts.UI.ActionsParts.Transitions
{
	public class ArtboardExternalTransition : ArtboardTransitionBase
	{
		public override bool IsValid
		{
			get { return base.IsValid && !Source.ParentSymbol.IsRoot; }
		}

		public ArtboardExternalTransition(Artboard source) : base(source, null)
		{
		}

		public ArtboardExternalTransition()
		{
		}

		protected override TransitionViewBase DoCreateView(Workspace workspace)
		{
			return ArtboardExternalTransitionView.Instantiate(workspace, this);
		}
	}
}
