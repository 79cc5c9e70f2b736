// Stand-in for Platformer PRO's PlatformerPro.AnimationState: the animation states a movement reports.
namespace PlatformerPro
{
	public enum AnimationState
	{
		IDLE,
		IDLE_ALT0,
		WALK,
		JUMP,
		AIRBORNE,
		FALL,
		SLIDE,
		SLIDE_DIR_CHANGE
	}
}
