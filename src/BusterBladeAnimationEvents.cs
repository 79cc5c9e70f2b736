/*
 * Connects the blade to the player's sprite animation and to its own animation events. While the
 * blade is not slashing, Update copies the run sprite that matches the player's current frame, or
 * moves the blade animator from run back to idle when the player idles. The two event handlers
 * forward to spawnSlashEffect and slashEnd. Nothing happens until initialize supplies both
 * references.
 */
using UnityEngine;
using System.Collections.Generic;

public class BusterBladeAnimationEvents : MonoBehaviour {

	public SpriteRenderer m_renderer;
	public Animator m_animator;

	public List<Sprite> m_busterBladeRunSprites;

	private SpriteAnimation m_playerAnimator;
	private BusterBlade9001 m_busterBlade;

	public void initialize(SpriteAnimation p_playerAnim, BusterBlade9001 p_busterBlade){
		m_playerAnimator = p_playerAnim;
		m_busterBlade = p_busterBlade;
	}

	public void Update(){
		if(m_busterBlade == null){
			return;
		}
		if(!m_busterBlade.slashing){
			if(m_playerAnimator.currentAnimationName.Equals(m_busterBlade.runAnimation)){
				// There must be one run sprite per frame of the player's run animation; a frame
				// index past the end of the list throws.
				m_renderer.sprite = m_busterBladeRunSprites[m_playerAnimator.CurrentFrame];
			}else if(m_playerAnimator.currentAnimationName.Equals("idle-wall") ){
				m_animator.enabled = true;
				AnimatorStateInfo animationState = m_animator.GetCurrentAnimatorStateInfo(0);
				// Only a run state is forced back to idle; any other state is left to play out.
				if(!animationState.IsName("idle")){
					if(animationState.IsName("run")){
						m_animator.Play("idle");
					}
				}
			}else if(m_playerAnimator.currentAnimationName.Equals("idle")){
				m_animator.enabled = true;
				AnimatorStateInfo animationState = m_animator.GetCurrentAnimatorStateInfo(0);
				if(!animationState.IsName("idle")){
					if(animationState.IsName("run")){
						m_animator.Play("idle");
					}
				}
			}
		}
	}

	/// <summary>
	/// Called from animation events. Before initialize sets m_busterBlade, these handlers throw.
	/// </summary>
	public void OnSpawnSlashEffect(){
		m_busterBlade.spawnSlashEffect();
	}

	public void OnSlashEnd(){
		m_busterBlade.slashEnd();
	}
}
