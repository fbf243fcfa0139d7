/*
 * Colours a Graphic on the same object by selection state. The selected and default colours are
 * virtual, so subclasses can swap them.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Scripts.UI.Styles
{
	public class GraphicColors : RectTransformBehaviour
	{
		private bool _isSelected;
		private Graphic _graphic;

		public virtual Color SelectedColor => GraphicsConstants.ElementSelected;
		public virtual Color DefaultColor => GraphicsConstants.Element;
		public virtual Color HoverColor => GraphicsConstants.ElementHover;

		protected override void Awake()
		{
			base.Awake();
			_graphic = GetComponent<Graphic>();
		}

		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				// The colour is applied only when the state changes. Until the first change, the
				// graphic keeps the colour it was given in the scene.
				if (_isSelected != value)
				{
					_isSelected = value;
					RefreshColor();
				}
			}
		}

		private void RefreshColor()
		{
			if (IsSelected)
			{
				_graphic.color = SelectedColor;
			}
			else
			{
				_graphic.color = DefaultColor;
			}
		}
	}
}
