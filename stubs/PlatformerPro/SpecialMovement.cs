// Stand-in for Platformer PRO's PlatformerPro.SpecialMovement: a movement that takes control whenever it wants to.
namespace PlatformerPro
{
	public class SpecialMovement : Movement
	{
		/// <summary>True while this movement wants control over the ground and air movements.</summary>
		public virtual bool WantsSpecialMove()
		{
			return false;
		}

		/// <summary>Holds the character still while the special move has control.</summary>
		public override void DoMove()
		{
			character.SetVelocityX(0);
		}
	}
}
