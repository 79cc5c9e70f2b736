// Stand-in for Unity's UnityEngine.UI.LayoutGroup and GridLayoutGroup: layout markers; nothing is laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class LayoutGroup : UIBehaviour
	{
	}

	public class GridLayoutGroup : LayoutGroup
	{
	}
}
