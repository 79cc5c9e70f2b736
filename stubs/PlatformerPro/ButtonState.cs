// Stand-in for Platformer PRO's PlatformerPro.ButtonState: the state of an input button or axis.
namespace PlatformerPro
{
	public enum ButtonState
	{
		NONE,
		DOWN,
		HELD,
		UP
	}
}
