// Stand-in for Selectionator's Selectionator.Selector: picks one item at random with probability
// proportional to its weight (SelectionRange.All: every item takes part; negative weights count as 0).
using System.Collections.Generic;

namespace Selectionator
{
	public class Selector
	{
		/// <summary>Mean over All (the only pivot and range there are here) is plain proportional selection.</summary>
		public Selector(SelectionPivot pivot, SelectionRange range)
		{
		}

		/// <summary>
		/// Picks one item by weight, using UnityEngine.Random. Each item's AdjustedSelectionWeight is set to
		/// its share of the total weight. When every weight is 0 each item is equally likely; an empty
		/// list gives default(T).
		/// </summary>
		public T Single<T>(IList<T> items) where T : ISelectable
		{
			if (items == null || items.Count == 0)
			{
				return default(T);
			}
			float[] weights = new float[items.Count];
			float total = 0;
			for (int i = 0; i < items.Count; i++)
			{
				weights[i] = System.Math.Max(0f, items[i].GetSelectionWeight());
				total += weights[i];
			}
			if (total <= 0)
			{
				for (int i = 0; i < weights.Length; i++)
				{
					weights[i] = 1f;
				}
				total = weights.Length;
			}
			for (int i = 0; i < items.Count; i++)
			{
				items[i].AdjustedSelectionWeight = weights[i] / total;
			}
			float roll = UnityEngine.Random.Range(0f, total);
			for (int i = 0; i < items.Count; i++)
			{
				if (weights[i] > 0 && roll < weights[i])
				{
					return items[i];
				}
				roll -= weights[i];
			}
			// roll == total (Range's upper bound is inclusive): the last item with a weight.
			for (int i = items.Count - 1; i >= 0; i--)
			{
				if (weights[i] > 0)
				{
					return items[i];
				}
			}
			return items[items.Count - 1];
		}
	}
}
