// Stand-in for Platformer PRO's PlatformerPro.AirMovement_Digital: the movement while the character is airborne;
// there is no gravity here, so the character stays grounded and this movement only holds its speed.
namespace PlatformerPro
{
	public class AirMovement_Digital : Movement
	{
		public float airSpeed = 5f;
	}
}
