using UnityEngine;

/// <summary>
/// Plays a footstep while the player walks: one as the walk starts, then one every m_stepInterval
/// seconds of game time.
/// </summary>
public class StepSounds : MonoBehaviour
{
	public string m_stepSound = "Step";
	public float m_stepInterval = 0.25f;

	private Player m_player;
	private float m_timer;

	public void initialize(Player p_player)
	{
		m_player = p_player;
		m_timer = m_stepInterval;
	}

	public void update(float p_delta)
	{
		PlatformerPro.Character character = m_player == null ? null : m_player.character;
		if (!character || character.AnimationState != PlatformerPro.AnimationState.WALK)
		{
			// The next walk starts with a step.
			m_timer = m_stepInterval;
			return;
		}

		m_timer += p_delta;
		if (m_timer >= m_stepInterval)
		{
			m_timer = 0f;
			AudioController.Play(m_stepSound);
		}
	}
}
