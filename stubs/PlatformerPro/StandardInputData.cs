// Stand-in for Platformer PRO's PlatformerPro.StandardInputData: saved key bindings (only the type is used).
namespace PlatformerPro
{
	[System.Serializable]
	public class StandardInputData
	{
	}
}
