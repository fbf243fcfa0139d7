/*
 * Collects all GraphicColors under a parent so they can be selected or deselected together through
 * one flag.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Brabedex.Scripts.UI.Styles
{
	public class ColorsList
	{
		private readonly List<GraphicColors> _colors;
		private bool _isSelected;

		public ColorsList(Component parent)
		{
			// true includes inactive children, so hidden icons follow the selection too.
			_colors = parent.GetComponentsInChildren<GraphicColors>(true).ToList();
		}

		public void Remove(Component icon)
		{
			Remove(icon.GetComponent<GraphicColors>());
		}
		public void Remove(GraphicColors icon)
		{
			_colors.Remove(icon);
		}


		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				// Only a real change is passed on. Items removed from the list keep whatever state
				// they had.
				if (_isSelected != value)
				{
					_isSelected = value;
					foreach (var icon in _colors)
					{
						icon.IsSelected = value;
					}
				}
			}
		}

	}
}
