// Stand-in for Unity's UnityEngine.EventSystems.RaycastResult: one UI object under the pointer.
namespace UnityEngine.EventSystems
{
	public struct RaycastResult
	{
	}
}
