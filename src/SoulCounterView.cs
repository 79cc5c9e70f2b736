using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows a soul total, either this game's collected souls or the player's saved balance, and
/// animates reward gains toward it, like EctoplasmCounterView does for ectoplasm.
/// </summary>
public class SoulCounterView : ViewComponent
{
	public bool m_showsOnlyGameSoulsCollected = true;

	public TextMeshProUGUI m_soulValueLabel = null;
	public Transform m_hitPoint = null;
	public CurrencyParticle m_rewardPrefab = null;

	private int m_amount = 0;
	private bool m_update = false;
	private Tweener m_increaseAmountTween = null;
	private Tweener m_punchTween = null;
	private Vector2 m_originPosition = Vector2.zero;

	private void Start()
	{
		if (m_dataController == null) {
			initialize();
		}

		// While m_update is true, Update resyncs the shown amount to its source every frame.
		m_update = true;
		m_originPosition = transform.position;
		m_amount = getSourceAmount();
		refresh();
	}

	private void Update()
	{
		if (m_update) {
			int amount = getSourceAmount();
			if (m_amount != amount) {
				m_amount = amount;
				refresh();
			}
		}
	}

	/// <summary>
	/// Counts the label from p_from up to p_to while soul particles fly from p_startRect to the
	/// counter. With p_waitForParticles the count starts once the particles have about arrived.
	/// </summary>
	public void createRewardFlow(int p_from, int p_to, RectTransform p_startRect, bool p_waitForParticles)
	{
		if (m_dataController == null) {
			initialize();
		}

		if (m_increaseAmountTween != null && m_increaseAmountTween.IsActive()) {
			m_increaseAmountTween.Kill(false);
		}

		m_update = false;
		m_amount = p_from;
		refresh();

		m_increaseAmountTween = DOTween.To(() => m_amount, x => m_amount = x, p_to, 1f)
			.SetEase(Ease.Linear)
			.SetDelay(p_waitForParticles ? 1f : 0f)
			.OnUpdate(refresh)
			.OnComplete(()
				=>
				{
					refresh();
					m_update = true;
				}
			);

		// One particle per 5 souls gained, clamped to 1..5.
		int prefabsToSpawn = Mathf.FloorToInt(Mathf.Clamp((p_to - p_from) / 5f, 1f, 5f));
		StartCoroutine(animateRewardFlow(prefabsToSpawn, p_startRect.position));
	}

	private int getSourceAmount()
	{
		if (m_showsOnlyGameSoulsCollected) {
			GameState gameState = m_gameController.gameState;
			return gameState != null ? gameState.totalSoulsCollected : 0;
		}
		return m_dataController.playerData.souls;
	}

	private void refresh()
	{
		m_soulValueLabel.text = m_amount.ToString("N0");
	}

	private IEnumerator animateRewardFlow(int p_prefabsToSpawn, Vector2 p_startPoint)
	{
		for (int i = 0; i < p_prefabsToSpawn; ++i) {
			yield return new WaitForSeconds(Random.Range(0.01f, 0.1f));

			CurrencyParticle reward = Instantiate(m_rewardPrefab);
			reward.transform.SetParent(transform, false);
			reward.transform.position = p_startPoint;

			// Each particle scatters within one world unit of the start before flying to the hit
			// point.
			Vector2 randomPoint = p_startPoint + (Random.insideUnitCircle * 1f);
			reward.move(randomPoint, 0.5f, m_hitPoint.position, Random.Range(0.25f, 0.5f), ()
				=>
				{
					if (m_punchTween != null && m_punchTween.IsActive()) {
						m_punchTween.Kill(true);
					}
					transform.position = m_originPosition;
					m_punchTween = transform.DOPunchPosition(Vector2.right, 0.10f, 10, 1f, false);
					AudioController.Play("Tally-Soul");
				}
			);
		}
	}
}
