/*
 * Draws min and max bound markers on the bindings ruller, plus page separator markers for
 * page-type movement, and repositions all of them whenever the ruller scrolls. Show gets the
 * item's bounds on the axis from BindingUtil, stores them in the two limits, refills the separator
 * pool or hides it, then refreshes every position. Separators are cloned from the MaxBound marker
 * through a OneTimePool, with a callback that sets IsVisible on each one.
 */
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Brabedex.Scripts.Movement;

namespace Assets.Brabedex.Scripts.Bindings
{
	public class BindingsLimits : BehaviourBase
	{
		private BindingsLimit _max;
		private BindingsLimit _min;
		private BindingsRuller _ruller;
		private OneTimePool<BindingsLimit> _pageSeparators;

		protected override void Awake()
		{
			base.Awake();
			_ruller = GetComponent<BindingsRuller>();
			
			_max = this.GetComponentInChildren<BindingsLimit>("MaxBound", true);
			_min = this.GetComponentInChildren<BindingsLimit>("MinBound", true);
			
			_pageSeparators = new OneTimePool<BindingsLimit>(_max, _max.transform.parent, s => s.IsVisible = true, null);

			_ruller.RullerPositionChangeEvent += OnRullerChange;
		}

		protected override void Start()
		{
			base.Start();
		}

		public void Show(Rectangle item, Axis axis)
		{
			var bounds = BindingUtil.GetBounds(item, axis);
			_min.PositionInRuller = bounds.Min;
			_max.PositionInRuller = bounds.Max;
			if (item.GetMovementType(axis) == MovementType.Page)
			{
				AddPageSeparators(item, axis);
			}
			else
			{
				_pageSeparators.HideRedundantItems();
			}

			RefreshPositions();
		}

		private void AddPageSeparators(Item item, Axis axis)
		{
			var size = item.SizeAbs;
			// Steps down from 0 by one page size while still above the min bound. For example,
			// size 100 and min -250 give separators at 0, -100 and -200.
			for (var position = 0f; position > _min.PositionInRuller; position -= size.Get(axis))
			{
				_pageSeparators.Get().PositionInRuller = position;
			}
			
			// Starts one page up because the loop above already placed 0. For example, size 100
			// and max 250 give 100 and 200.
			for(var position = size.Get(axis); position < _max.PositionInRuller; position += size.Get(axis))
			{
				_pageSeparators.Get().PositionInRuller = position;
			}

			_pageSeparators.HideRedundantItems();
			RefreshPages();
		}

		private void RefreshPages()
		{
			foreach (var pageSeparator in _pageSeparators)
			{
				pageSeparator.RefreshRuller(_ruller.RullerPositionPixels);
			}
		}

		private void OnRullerChange(BindingsRuller ruller)
		{
			RefreshPositions();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
		}

		private void RefreshPositions()
		{
			_min.RefreshRuller(_ruller.RullerPositionPixels);
			_max.RefreshRuller(_ruller.RullerPositionPixels);
			RefreshPages();
		}
	}
}
