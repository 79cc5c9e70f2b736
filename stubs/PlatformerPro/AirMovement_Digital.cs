// Stand-in for Platformer PRO's PlatformerPro.AirMovement_Digital: moves at a fixed speed in the input's
// direction while the character is airborne (there is no gravity here, so the character stays grounded).
namespace PlatformerPro
{
	public class AirMovement_Digital : Movement
	{
		public float airSpeed = 5f;

		public override void DoMove()
		{
			int direction = InputDirection;
			if (direction != 0)
			{
				character.LastFacedDirection = direction;
			}
			character.SetVelocityX(direction * airSpeed);
		}

		public override AnimationState AnimationState
		{
			get { return AnimationState.AIRBORNE; }
		}
	}
}
