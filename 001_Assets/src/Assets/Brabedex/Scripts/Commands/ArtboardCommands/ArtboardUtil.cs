/*
 * Places new artboards to the right of the selected one. It then pushes an artboard rightward past
 * any artboards it would overlap, using the configured offset as spacing.
 */
using System.Linq;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.UI;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.UI.ArtboardParts;

namespace Assets.Brabedex.Scripts.Commands.ArtboardCommands
{
	public static class ArtboardUtil
	{
		private static float CreateArtboardOffset => ResourcesSingleton<BrabedexConfig>.Instance.CreateArtboardOffset;

		public static void SetNewArtboardPosition(Artboard artboard, Workspace workspace)
		{
			artboard.ArtboardPosition = workspace.SelectedArtboard.ArtboardPosition.Add(artboard.Width + CreateArtboardOffset, null);
			FixArtboardPosition(artboard, workspace);
		}

		public static void FixArtboardPosition(Artboard artboard, Workspace workspace)
		{
			var rect = artboard.ArtboardRect;
			rect = rect.Expand(CreateArtboardOffset);
			var artboards = workspace.Current.Root.Artboards
				.Where(a => a.X + a.Width > rect.x)
				.OrderBy(a => a.X);
			foreach (var other in artboards)
			{
				if (other != artboard)
				{
					if (other.ArtboardRect.Overlaps(rect))
					{
						// Artboards are visited in X order, so each overlap moves the probe rect
						// past that neighbour, and a chain of neighbours is cleared in one pass.
						rect.x = other.X + other.Width;
					}
				}
			}

			// For example, a neighbour ending at 500 with an offset of 50 puts the artboard at
			// 550.
			artboard.X = rect.x + CreateArtboardOffset;
			artboard.Container()?.ViewContainer.UpdatePosition();
		}
	}
}
