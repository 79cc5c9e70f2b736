// Stand-in for Platformer PRO's PlatformerPro.Character: the hero's body. Each frame it hands control to
// one of its movements (a special movement that wants it, else the default ground movement), takes that
// movement's animation state and moves its transform by its velocity. It does not move in x into a solid
// (non-trigger) collider outside itself, such as a room's side wall: it stops where its box (its own box
// collider, else its position as a point) touches it, and its x velocity becomes 0. Its sprite faces the
// way it last faced. No other physics: no gravity, so the character is always grounded.
using UnityEngine;

namespace PlatformerPro
{
	public class Character : MonoBehaviour
	{
		private Input m_input;
		private Movement[] m_movements;
		private int m_defaultGroundMovementIndex = -1;
		private Vector2 m_velocity;
		private int m_lastFacedDirection = 1;
		private bool m_grounded = true;
		private AnimationState m_animationState = AnimationState.IDLE;

		/// <summary>The input the character reads (the first Input on it or its children).</summary>
		public Input Input
		{
			get
			{
				if (m_input == null)
				{
					m_input = GetComponentInChildren<Input>();
				}
				return m_input;
			}
		}

		/// <summary>The movements on the character and its children, each bound to it on first use.</summary>
		public Movement[] Movements
		{
			get
			{
				if (m_movements == null)
				{
					m_movements = GetComponentsInChildren<Movement>();
					foreach (Movement movement in m_movements)
					{
						movement.Init(this);
					}
				}
				return m_movements;
			}
		}

		/// <summary>Index in Movements of the ground movement in use (the first GroundMovement unless set).</summary>
		public int DefaultGroundMovementIndex
		{
			get
			{
				if (m_defaultGroundMovementIndex < 0)
				{
					m_defaultGroundMovementIndex = System.Array.FindIndex(Movements, m => m is GroundMovement);
				}
				return m_defaultGroundMovementIndex;
			}
			set { m_defaultGroundMovementIndex = value; }
		}

		public GroundMovement DefaultGroundMovement
		{
			get
			{
				int index = DefaultGroundMovementIndex;
				return index >= 0 && index < Movements.Length ? Movements[index] as GroundMovement : null;
			}
		}

		public Vector2 Velocity
		{
			get { return m_velocity; }
		}

		public void SetVelocityX(float x)
		{
			m_velocity.x = x;
		}

		/// <summary>1 when the character last faced right, -1 when left.</summary>
		public int LastFacedDirection
		{
			get { return m_lastFacedDirection; }
			internal set { m_lastFacedDirection = value; }
		}

		public bool Grounded
		{
			get { return m_grounded; }
		}

		public AnimationState AnimationState
		{
			get { return m_animationState; }
		}

		void Update()
		{
			Movement active = null;
			foreach (Movement movement in Movements)
			{
				SpecialMovement special = movement as SpecialMovement;
				if (special != null && special.enabled && special.WantsSpecialMove())
				{
					active = special;
					break;
				}
			}
			if (active == null)
			{
				active = DefaultGroundMovement;
			}
			if (active != null)
			{
				active.DoMove();
				m_animationState = active.AnimationState;
			}
			// Its sprite (the first below it) faces the way it last faced, as Platformer PRO's sprite does.
			SpriteRenderer sprite = GetComponentInChildren<SpriteRenderer>();
			if (sprite != null)
			{
				Vector3 scale = sprite.transform.localScale;
				sprite.transform.localScale = new Vector3(System.Math.Abs(scale.x) * m_lastFacedDirection, scale.y, scale.z);
			}
			if (m_velocity != Vector2.zero)
			{
				// Its body is its own box collider, else its position as a point.
				BoxCollider2D body = GetComponent<BoxCollider2D>();
				Vector2 min = transform.position, max = transform.position;
				if (body != null)
				{
					body.worldBox(out min, out max);
				}
				float dx = m_velocity.x * Time.deltaTime;
				float allowed = TriggerContacts.moveX(transform, min, max, dx);
				if (allowed != dx)
				{
					m_velocity.x = 0;
				}
				transform.position += new Vector3(allowed, m_velocity.y * Time.deltaTime, 0);
			}
		}
	}
}
