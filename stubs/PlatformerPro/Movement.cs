// Stand-in for Platformer PRO's PlatformerPro.Movement: one way a Character moves; the Character gives
// control to one movement each frame and shows that movement's animation state.
using UnityEngine;

namespace PlatformerPro
{
	public class Movement : MonoBehaviour
	{
		protected Character character;

		/// <summary>Binds the movement to its character; called once by the character.</summary>
		public virtual Movement Init(Character character)
		{
			this.character = character;
			return this;
		}

		/// <summary>The animation the character shows while this movement has control.</summary>
		public virtual AnimationState AnimationState
		{
			get { return AnimationState.IDLE; }
		}

		/// <summary>Runs one frame of the movement while it has control.</summary>
		public virtual void DoMove()
		{
		}

		/// <summary>The character this movement belongs to, found in the parents if Init has not run yet.</summary>
		protected Character Owner
		{
			get
			{
				if (character == null)
				{
					character = GetComponentInParent<Character>();
				}
				return character;
			}
		}

		/// <summary>The input's digital horizontal direction (-1, 0 or 1).</summary>
		protected int InputDirection
		{
			get { return Owner != null && Owner.Input != null ? Owner.Input.HorizontalAxisDigital : 0; }
		}
	}
}
