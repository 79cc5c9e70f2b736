// Stand-in for Platformer PRO's PlatformerPro.GroundMovement_Digital: walks at a fixed speed in the input's direction.
namespace PlatformerPro
{
	public class GroundMovement_Digital : GroundMovement
	{
		public float speed = 5f;

		public override void DoMove()
		{
			int direction = InputDirection;
			if (direction != 0)
			{
				character.LastFacedDirection = direction;
			}
			character.SetVelocityX(direction * speed);
		}

		public override AnimationState AnimationState
		{
			get { return character != null && character.Velocity.x != 0 ? AnimationState.WALK : AnimationState.IDLE; }
		}
	}
}
