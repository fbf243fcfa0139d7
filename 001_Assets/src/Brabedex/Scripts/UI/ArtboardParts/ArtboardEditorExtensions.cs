/*
 * Casts an artboard's Container to ArtboardEditContainer; gives null when the container is another
 * type.
 */
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.Containers;
using UnityEngine;

namespace Brabedex.Scripts.UI.ArtboardParts
{
	public static class ArtboardEditorExtensions
	{
		public static ArtboardEditContainer Container(this Artboard artboard)
		{
			return artboard.Container as ArtboardEditContainer;
		}
	}
}
