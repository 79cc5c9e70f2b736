// Stand-in for Selectionator's Selectionator.ISelectable: an item a Selector can pick, with its weight.
namespace Selectionator
{
	public interface ISelectable
	{
		/// <summary>The item's weight; a larger weight is picked more often.</summary>
		float SelectionWeight { get; set; }

		float GetSelectionWeight();

		/// <summary>The weight as the selector used it in its last pick (the share of the total).</summary>
		float AdjustedSelectionWeight { get; set; }
	}
}
