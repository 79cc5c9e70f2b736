/*
 * Fakes a spin about the vertical axis by swinging the x scale between 0 and 1 at m_rotateSpeed
 * per second. It starts at a random phase so that copies drift apart.
 */
using UnityEngine;
using UnityEngine.UI;

public class Rotate3DEffect : ViewComponent {
   public float m_rotateSpeed = 1f;

   private float m_rotation;
   private float m_rotationDirection;

   private void Start() {
      m_rotation= UnityEngine.Random.Range(0f, 1f);
      m_rotationDirection = 1f;
   }

   private void Update() {
      transform.localScale = new Vector3(m_rotation, 1f, 1f);
      m_rotation += Time.deltaTime * m_rotationDirection * m_rotateSpeed;
      if (m_rotation >= 1f) {
         m_rotationDirection = -1f;
      }
      if (m_rotation <= 0f) {
         m_rotationDirection = 1f;
      }
   }
}
