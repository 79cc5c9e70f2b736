// Stand-in for Selectionator's Selectionator.SelectionRange: which items take part in a pick.
namespace Selectionator
{
	public enum SelectionRange
	{
		All
	}
}
