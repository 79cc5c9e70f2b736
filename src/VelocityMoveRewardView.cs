/*
 * Pulls a Rigidbody2D toward a first point and then a second point, applying each frame a force
 * proportional to the remaining offset. The object is destroyed once it comes within 0.1 units of
 * the second point. initialize must run before Update so that the body exists, and move starts the
 * first leg.
 */
using UnityEngine;
using DG.Tweening;

public class VelocityMoveRewardView : ViewComponent {
   public float m_speed;

   private Rigidbody2D m_body;

   private bool m_update;
   private Vector2 m_p0;
   private Vector2 m_p1;
   private bool m_moveP0;
   private bool m_moveP1;
   private bool m_finished;

   public bool finished {
      get {
         return m_finished;
      }
   }

   public override void initialize() {
      base.initialize();

      m_moveP0 = false;
      m_moveP1 = false;
      m_finished = false;

      m_body = GetComponent<Rigidbody2D>();
   }

   public void move(Vector2 p_pos0, Vector2 p_pos1) {

      m_moveP0 = true;
      m_moveP1 = false;
      m_finished = false;

      m_p0 = p_pos0;
      m_p1 = p_pos1;
   }

   public void Update() {
      if (m_moveP0) {

         Vector2 p0 = m_p0 - (Vector2)transform.position;
         // The force scales with distance; for example, a 2-unit offset with speed 100 at 0.02s
         // per frame gives a force of 4.
         m_body.AddForce(p0 * m_speed * Time.deltaTime);

         if (Vector2.Distance(m_p0, transform.position) < 0.1f) {
            m_moveP0 = false;
            m_moveP1 = true;
         }
      }

      // This is a separate check rather than an else, so the second leg gets force in the same
      // frame the first leg ends.
      if (m_moveP1) {

         Vector2 p1 = m_p1 - (Vector2)transform.position;
         m_body.AddForce(p1 * m_speed * Time.deltaTime);

         if (Vector2.Distance(m_p1, transform.position) < 0.1f) {
            m_moveP0 = false;
            m_moveP1 = false;

            m_finished = true;
         }
      }

      if (m_finished) {
         Destroy(gameObject);
      }
   }
}
