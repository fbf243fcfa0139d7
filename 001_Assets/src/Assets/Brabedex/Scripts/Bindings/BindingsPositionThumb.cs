/*
 * A draggable thumb inside the bindings ruller that shows PositionValue as an integer label and
 * keeps its drag target within the ruller rect widened by a margin.
 */
using System.Globalization;
using Assets.Brabedex.Scripts.UI.DragAndDrop;
using UnityEngine;
using UnityEngine.UI;
using Assets.Brabedex.Scripts;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.Bindings
{
	public class BindingsPositionThumb : PointerPressDragAndDropper
	{
		const float Margins = 100;

		private BindingsRuller _ruller;
		private float _positionValue;
		private Text _text;

		public float PositionValue
		{
			get { return _positionValue; }
			set
			{
				if (_positionValue != value)
				{
					_positionValue = value;
					RefreshText();
				}
			}
		}

		protected override void Awake()
		{
			base.Awake();
			_ruller = GetComponentInParent<BindingsRuller>();
			_text = GetComponentInChildren<Text>();
			RefreshText();
		}

		private void RefreshText()
		{
			// The cast truncates toward zero, so 2.7 shows as 2 and -2.7 as -2, using invariant
			// formatting.
			_text.text = ((int)_positionValue).ToString(CultureInfo.InvariantCulture);
		}

		protected override void SetTargetPosition(Vector2 position)
		{
			position = _ruller.RectTransform.rect.Expand(Margins).Clamp(position);
			base.SetTargetPosition(position);
		}
	}
}
