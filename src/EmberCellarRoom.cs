/*
 * A NormalRoom that can show or hide an extra ember particle effect by toggling that effect's
 * GameObject.
 */
using UnityEngine;

public class EmberCellarRoom : NormalRoom {

  public ParticleSystem m_embersExtreme;
  public override void initialize() {
    base.initialize();
  }

  public void turnOnExtremeEmbers() {
    m_embersExtreme.gameObject.SetActive(true);
  }

  public void turnOffExtremeEmbers() {
    m_embersExtreme.gameObject.SetActive(false);
  }
}
