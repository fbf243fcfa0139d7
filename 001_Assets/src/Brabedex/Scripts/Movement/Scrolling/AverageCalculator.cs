/*
 * Keeps a sliding window of the most recent vectors, at most the count given to the constructor,
 * and returns their mean.
 */
using System.Collections.Generic;
using Assets.Telriren.UnityUtils.Extensions;
using UnityEngine;

namespace Brabedex.Scripts.Movement.Scrolling
{
	public class AverageCalculator
	{
		readonly int _count;

		readonly Queue<Vector2> _values = new Queue<Vector2>();

		public AverageCalculator(int count)
		{
			_count = count;
		}

		public bool IsEmpty => _values.IsEmpty();

		public void AddValue(Vector2 value)
		{
			_values.Enqueue(value);
			// The oldest value is dropped once the count is exceeded. With a count of 5, the sixth
			// value pushes out the first.
			if (_values.Count > _count)
			{
				_values.Dequeue();
			}
		}

		public Vector2 GetAverage()
		{
			if (_values.IsEmpty())
			{
				// An empty window returns zero instead of dividing by a count of zero.
				return Vector2.zero;
			}

			Vector2 sum = new Vector2();
			foreach (Vector2 value in _values)
			{
				sum += value;
			}

			return sum / _values.Count;
		}

		public void Clear()
		{
			_values.Clear();
		}
	}
}
