// Stand-in for Platformer PRO's PlatformerPro.GroundMovement: base of the movements used while grounded.
namespace PlatformerPro
{
	public class GroundMovement : Movement
	{
		/// <summary>Turns the character to face the given direction (1 right, -1 left).</summary>
		public virtual void resetFacingDirection(int d)
		{
			if (Owner != null && d != 0)
			{
				Owner.LastFacedDirection = d > 0 ? 1 : -1;
			}
		}
	}
}
