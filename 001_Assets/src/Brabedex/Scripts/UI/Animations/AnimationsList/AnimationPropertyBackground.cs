/*
 * Shows, for one animated property row, either a plain line or a warning text, depending on the
 * row's AnimationType. A static table maps each warning type to its message text. The
 * AnimationType setter switches which of the two children is visible and fills in the text when a
 * warning is shown. Awake finds the child line image, the text and the enclosing AnimationsPanel,
 * whose transform becomes the Container.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.UI.Animations;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Scripts.UI.Animations.AnimationsList
{
	public class AnimationPropertyBackground : PropertyBackground
	{
		private static readonly Dictionary<AnimationType, string> Warnings;

		static AnimationPropertyBackground()
		{
			Warnings = new Dictionary<AnimationType, string>();
			Warnings[AnimationType.CorrespondingObjectHasDifferentType] = Messages.Animations.CorrespondingObjectHasDifferentType;
			Warnings[AnimationType.PropertiesIdentical] = Messages.Animations.AllPropertiesAreIdentical;
			Warnings[AnimationType.NoCorrespondingObject] = Messages.Animations.NoCorrespondingObject;
		}

		/// <summary>
		/// Starts at the cast value -1, so the first assignment of a different type passes the
		/// change check and sets up the children.
		/// </summary>
		private AnimationType _animationType = (AnimationType) (-1);
		private AnimationsPanel _animations;
		private Text _text;
		private Image _line;

		protected override void Awake()
		{
			_line = GetComponentInChildren<Image>("Line", true);
			_animations = GetComponentInParent<AnimationsPanel>();
			Container = _animations.transform;
			_text = GetComponentInChildren<Text>();
			base.Awake();
		}

		public AnimationType AnimationType
		{
			get { return _animationType; }
			set
			{
				if (_animationType != value)
				{
					_animationType = value;
					// Animate and DefaultDuration count as normal: the line shows and the text
					// hides. Any other type hides the line and shows that type's message from
					// Warnings.
					var isNormal = _animationType == AnimationType.Animate || _animationType == AnimationType.DefaultDuration;
					_line.gameObject.SetActive(isNormal);
					_text.gameObject.SetActive(!isNormal);
					if (!isNormal)
					{
						_text.text = Warnings[_animationType];
					}
				}
			}
		}
	}
}
