/*
 * A vine that starts with its particle children hidden and an idle animation. spawnParticles
 * reveals all of them. playExitEffect spawns a separate effect object that removes itself later.
 * destroy delays the base teardown by 4 seconds through DOTween.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class Vine : Entity {

	public Collider2D m_collider;
	public List<Transform> m_particles;
	public GameObject m_exitEffect;

	public override void initialize ()
	{
		base.initialize ();
		//hide particles
		for(int i = 0; i < m_particles.Count; i++){
			m_particles[i].gameObject.SetActive(false);
		}
		m_animator.Play("idle");
	}

	public void spawnParticles(){
		for(int i = 0; i < m_particles.Count; i++){
			m_particles[i].gameObject.SetActive(true);
		}
	}
		

	public void playExitEffect(Vector2 p_position, float p_scaleX){
		GameObject effectClone = Instantiate(m_exitEffect);
		effectClone.transform.position = p_position;
		effectClone.transform.localScale = new Vector3(p_scaleX, 1, 1);
		// The effect object is removed after 14 × 3 = 42 seconds.
		Destroy(effectClone, 14 * 3f);
	}

	protected override void createShadow ()
	{
	}

	public override void destroy ()
	{
		DOVirtual.DelayedCall(4, base.destroy);
	}
}
