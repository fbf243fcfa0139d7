/*
 * Declares an empty RectTransformBehaviour subclass with no members of its own.
 */
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;
namespace Assets.Brabedex.Scripts.UI.ExternalEvents
{
	public class CreateExternalActionView : RectTransformBehaviour
	{
	}

}
