// Stand-in for Platformer PRO's PlatformerPro.GroundMovement_Physics: walks with acceleration (slides),
// up to maxSpeed in the input's direction.
using UnityEngine;

namespace PlatformerPro
{
	public class GroundMovement_Physics : GroundMovement
	{
		public float maxSpeed = 5f;

		/// <summary>Speed gained or lost per second, as a multiple of maxSpeed.</summary>
		private const float ACCELERATION = 2f;

		public override void DoMove()
		{
			int direction = InputDirection;
			if (direction != 0)
			{
				character.LastFacedDirection = direction;
			}
			float target = direction * maxSpeed;
			float step = ACCELERATION * maxSpeed * Time.deltaTime;
			float velocity = character.Velocity.x;
			velocity = System.Math.Abs(target - velocity) <= step ? target : velocity + System.Math.Sign(target - velocity) * step;
			character.SetVelocityX(velocity);
		}

		public override AnimationState AnimationState
		{
			get
			{
				float velocity = character != null ? character.Velocity.x : 0;
				if (velocity == 0)
				{
					return AnimationState.IDLE;
				}
				int direction = InputDirection;
				if (direction == 0)
				{
					return AnimationState.SLIDE;
				}
				return System.Math.Sign(velocity) != direction ? AnimationState.SLIDE_DIR_CHANGE : AnimationState.WALK;
			}
		}
	}
}
