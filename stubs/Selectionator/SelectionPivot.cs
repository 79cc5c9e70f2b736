// Stand-in for Selectionator's Selectionator.SelectionPivot: what the weights are measured against.
namespace Selectionator
{
	public enum SelectionPivot
	{
		Mean
	}
}
