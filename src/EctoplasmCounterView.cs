/*
 * Displays an ectoplasm total on a label: the current game's collected total when the flag is set,
 * otherwise the player's saved ectoplasm. Each frame, Update polls that source and rewrites the
 * label only when the value changed. createRewardFlow pauses the polling and tweens the shown
 * number up to the player's ectoplasm. It also spawns particles that fly from a start rect to the
 * hit point, and each arrival shakes the counter and plays a sound.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class EctoplasmCounterView : ViewComponent {
   public bool m_showsOnlyGameEctoplasmCollected;

   public TextMeshProUGUI m_ectoplasmValueLabel;
   public Transform m_hitPoint;
   public Transform m_rewardPrefab;

   private int m_amount;
   private float m_timer;
   private float m_delay;
   private bool m_update;
   private Tweener m_increaseAmountTween;
   private Tweener m_punchTween;
   private Vector2 m_originPosition;

   private void Start() {
      initialize();

      m_timer = 0f;
      m_delay = 0.1f;
      m_update = true;
      // The resting position is stored so that each punch can start from it rather than from a
      // half-shaken spot.
      m_originPosition = rect.position;

      if (m_showsOnlyGameEctoplasmCollected) {
         GameState gameState = m_gameController.gameState;
         m_amount = gameState.totalEctoplasmCollected;
      } else {
         PlayerData playerData = m_dataController.playerData;
         m_amount = playerData.ectoplasm;
      }

      refresh();
   }

   public void Update() {
      //Double-Check Display Amount
      if (m_update) {
         if (m_showsOnlyGameEctoplasmCollected) {
            GameState gameState = m_gameController.gameState;
            setAmount(gameState.totalEctoplasmCollected);
         } else {
            PlayerData playerData = m_dataController.playerData;
            setAmount(playerData.ectoplasm);
         }
      }
   }

   private void setAmount(int p_target) {
      if (m_amount != p_target) {
         m_amount = p_target;
         refresh();
      }
   }

   private void refresh() {
      if (m_ectoplasmValueLabel) {
         // "N0" groups thousands with no decimals, e.g. 12345 becomes "12,345" under an English
         // culture.
         m_ectoplasmValueLabel.text = m_amount.ToString("N0");
      }
   }

   public void createRewardFlow(int p_amount, RectTransform p_startRect) {

      // A new count-up starts only when none is running; otherwise the running one is retargeted
      // below.
      if (m_increaseAmountTween == null || !m_increaseAmountTween.IsActive()) {

         m_update = false;

         PlayerData playerData = m_dataController.playerData;
         m_increaseAmountTween = DOTween.To(() => m_amount, x => m_amount = x, playerData.ectoplasm, 1f).SetEase(Ease.Linear).SetDelay(1f).OnUpdate(refresh).OnComplete(()=> {
            m_update = true;
         });
      } else {

         m_update = false;

         PlayerData playerData = m_dataController.playerData;
         // The tween restarts from the shown amount toward the new total, and its duration grows
         // by 0.5s on each overlapping reward: 1s, then 1.5s, then 2s.
         m_increaseAmountTween.ChangeValues(m_amount, playerData.ectoplasm, m_increaseAmountTween.Duration(true) + 0.5f);
      }

      // One prefab per 5 ectoplasm, clamped to between 1 and 5. For example, 3 gives 0.6, which
      // becomes 1; 12 gives 2.4, which floors to 2; 40 gives 8, which clamps to 5.
      int prefabsToSpawn = Mathf.FloorToInt(Mathf.Clamp(p_amount / 5f, 1f, 5f));
      StartCoroutine(animateRewardFlow(prefabsToSpawn, p_startRect.position));
   }

   private IEnumerator animateRewardFlow(int p_prefabsToSpawn, Vector2 p_startPoint) {

      float maxDistance = 1f;
      float randSeconds = 0f;

      List<Transform> rewards = new List<Transform>();
      for (int i = 0; i < p_prefabsToSpawn; ++i) {
         // A short random pause staggers the spawns so the particles don't move in lockstep.
         yield return new WaitForSeconds(Random.Range(0.01f, 0.1f));

         Transform reward = Instantiate(m_rewardPrefab);
         reward.SetParent(transform, false);
         reward.position= p_startPoint;

         // Each particle first bursts to a random spot within 1 unit of the start, then heads to
         // the hit point.
         Vector2 randomPoint = p_startPoint + (Random.insideUnitCircle * maxDistance);
         randSeconds = Random.Range(0.25f, 0.5f);

         CurrencyParticle currencyParticle = reward.GetComponent<CurrencyParticle>();
         currencyParticle.move(randomPoint, 0.5f, m_hitPoint.position, randSeconds, ()=> {
            if (m_punchTween != null && m_punchTween.IsActive()) {
               m_punchTween.Kill(true);
            }
            // Snapping back to the stored origin keeps repeated punches from drifting the counter.
            transform.position = m_originPosition;
            m_punchTween = transform.DOPunchPosition(Vector2.right, 0.10f, 10, 1f, false);
            AudioController.Play("Tally-Ecto");
         });
      }
   }
}
