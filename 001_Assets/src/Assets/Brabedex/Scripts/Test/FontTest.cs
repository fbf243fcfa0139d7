/*
 * Assigns a font loaded from Resources to the CustomText label under Panel, while the Text label
 * keeps its own font.
 */
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Test
{
	public class FontTest : BehaviourBase
	{
		private Text _text;
		private Text _customText;

		protected override void Awake()
		{
			base.Awake();

			_text = this.GetComponent<Text>("Panel/Text");
			_customText = this.GetComponent<Text>("Panel/CustomText");

			// Resources.Load returns null when no Font asset exists at this path in a Resources
			// folder, and that null is then assigned as the font.
			Font tTFFile = Resources.Load<Font>("Fonts/roboto/Roboto-Regular");
			_customText.font = tTFFile;
		}
	}
}
