// Stand-in for Unity's UnityEngine.Collider2D: a 2D collider that is a trigger or not, with an offset. Only
// box colliders have a shape here; the engine stand-in reports their touches (TriggerContacts).
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		[SerializeField] private bool m_isTrigger;
		[SerializeField] private Vector2 m_offset;

		public bool isTrigger { get { return m_isTrigger; } set { m_isTrigger = value; } }

		public Vector2 offset { get { return m_offset; } set { m_offset = value; } }
	}
}
