// Stand-in for Unity's UnityEngine.Rigidbody2D: holds velocity and mass; forces change the velocity, but
// nothing is simulated, so the body does not move by itself.
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		private const float FIXED_DELTA = 0.02f;

		private Vector2 m_velocity;
		private float m_mass = 1f;

		public Vector2 velocity { get { return m_velocity; } set { m_velocity = value; } }
		public float mass { get { return m_mass; } set { m_mass = value; } }

		/// <summary>A force applied for one physics step changes the velocity by force / mass * step.</summary>
		public void AddForce(Vector2 force)
		{
			float k = FIXED_DELTA / (m_mass > 0f ? m_mass : 1f);
			m_velocity = new Vector2(m_velocity.x + force.x * k, m_velocity.y + force.y * k);
		}
	}
}
