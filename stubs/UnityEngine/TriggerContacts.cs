// Stand-in only (no Unity counterpart): the part of Unity's 2D physics that the game uses. Once a frame,
// after the Updates, it finds the live box colliders that started or stopped overlapping (at least one of
// the two a trigger) and sends OnTriggerEnter2D / OnTriggerExit2D to the behaviours on both objects, each
// with the other collider. It also tells how far a box may move in x before it runs into a solid collider.
// Only box colliders take part, and not those of prefabs or of blank placeholder objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class TriggerContacts
	{
		private static readonly List<KeyValuePair<Collider2D, Collider2D>> s_contacts = new List<KeyValuePair<Collider2D, Collider2D>>();

		static TriggerContacts() { Engine.resetAction += () => s_contacts.Clear(); }

		/// <summary>Sends the trigger messages of the contacts that began or ended since the last frame.</summary>
		internal static void update()
		{
			List<BoxCollider2D> live = liveColliders();
			List<KeyValuePair<Collider2D, Collider2D>> now = new List<KeyValuePair<Collider2D, Collider2D>>();
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					BoxCollider2D a = live[i], b = live[j];
					if (ReferenceEquals(a.m_gameObject, b.m_gameObject) || (!a.isTrigger && !b.isTrigger)) continue;
					if (overlaps(a, b)) now.Add(new KeyValuePair<Collider2D, Collider2D>(a, b));
				}
			}
			List<KeyValuePair<Collider2D, Collider2D>> before = new List<KeyValuePair<Collider2D, Collider2D>>(s_contacts);
			s_contacts.Clear();
			s_contacts.AddRange(now);
			foreach (KeyValuePair<Collider2D, Collider2D> contact in before)
			{
				if (indexOf(now, contact) < 0) sendBoth(contact, "OnTriggerExit2D");
			}
			foreach (KeyValuePair<Collider2D, Collider2D> contact in now)
			{
				if (indexOf(before, contact) < 0) sendBoth(contact, "OnTriggerEnter2D");
			}
		}

		/// <summary>How far (p_dx or less) the box p_min..p_max can move in x before it runs into a live, non-trigger
		/// box collider outside p_self's hierarchy that it does not already overlap.</summary>
		internal static float moveX(Transform p_self, Vector2 p_min, Vector2 p_max, float p_dx)
		{
			foreach (BoxCollider2D solid in liveColliders())
			{
				if (solid.isTrigger || isPartOf(solid.transform, p_self)) continue;
				Vector2 min, max;
				solid.worldBox(out min, out max);
				Vector2 shift = new Vector2(p_dx, 0f);
				if (!overlaps(p_min + shift, p_max + shift, min, max) || overlaps(p_min, p_max, min, max)) continue;
				p_dx = p_dx > 0f ? Math.Max(0f, min.x - p_max.x) : Math.Min(0f, max.x - p_min.x);
			}
			return p_dx;
		}

		/// <summary>Whether a box collider of a live, active object takes part: enabled, and not on a prefab nor on a
		/// blank placeholder object, whose box nobody set (a scene would have given it its real size).</summary>
		private static bool takesPart(BoxCollider2D p_collider)
		{
			return p_collider.enabled && !p_collider.m_gameObject.m_asset && !p_collider.m_gameObject.m_placeholder;
		}

		private static List<BoxCollider2D> liveColliders()
		{
			return new List<BoxCollider2D>(Array.FindAll(Engine.findAll<BoxCollider2D>(), takesPart));
		}

		private static bool isPartOf(Transform p_part, Transform p_whole)
		{
			for (Transform t = p_part; !ReferenceEquals(t, null); t = t.m_parent)
			{
				if (ReferenceEquals(t, p_whole)) return true;
			}
			return false;
		}

		private static bool overlaps(BoxCollider2D p_a, BoxCollider2D p_b)
		{
			Vector2 aMin, aMax, bMin, bMax;
			p_a.worldBox(out aMin, out aMax);
			p_b.worldBox(out bMin, out bMax);
			return overlaps(aMin, aMax, bMin, bMax);
		}

		/// <summary>Boxes that only touch at an edge do not overlap.</summary>
		private static bool overlaps(Vector2 p_aMin, Vector2 p_aMax, Vector2 p_bMin, Vector2 p_bMax)
		{
			return p_aMin.x < p_bMax.x && p_bMin.x < p_aMax.x && p_aMin.y < p_bMax.y && p_bMin.y < p_aMax.y;
		}

		private static int indexOf(List<KeyValuePair<Collider2D, Collider2D>> p_list, KeyValuePair<Collider2D, Collider2D> p_contact)
		{
			return p_list.FindIndex(c => (ReferenceEquals(c.Key, p_contact.Key) && ReferenceEquals(c.Value, p_contact.Value))
				|| (ReferenceEquals(c.Key, p_contact.Value) && ReferenceEquals(c.Value, p_contact.Key)));
		}

		private static void sendBoth(KeyValuePair<Collider2D, Collider2D> p_contact, string p_message)
		{
			send(p_contact.Key.m_gameObject, p_message, p_contact.Value);
			send(p_contact.Value.m_gameObject, p_message, p_contact.Key);
		}

		/// <summary>Every behaviour on p_go (enabled or not, as Unity does), unless p_go is gone or inactive, gets
		/// p_message(p_other) when its class has that method.</summary>
		private static void send(GameObject p_go, string p_message, Collider2D p_other)
		{
			if (p_go.m_destroyed || !p_go.activeInHierarchy) return;
			foreach (Component c in p_go.m_components.ToArray())
			{
				if (!c.m_destroyed && c.m_awoken) Engine.send(c, p_message, typeof(Collider2D), p_other);
			}
		}
	}
}
