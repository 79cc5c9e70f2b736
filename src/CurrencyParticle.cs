using System;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Used for reward prefabs to show off
/// their moving behaviours.
/// </summary>
public class CurrencyParticle : ViewComponent {
   /// <summary>
   /// Moves out to p_p0, then on to p_p1, runs the callback and destroys itself; the callback must
   /// not be null.
   /// </summary>
   public void move(Vector2 p_p0, float p_p0Duration, Vector2 p_p1, float p_p1Duration, Action p_completeAction) {
      transform.DOMove(p_p0, p_p0Duration, false).SetEase(Ease.OutBack).OnComplete(()=> {
         transform.DOMove(p_p1, p_p1Duration, false).SetEase(Ease.InBack).OnComplete(()=> {
            p_completeAction.Invoke();
            Destroy(gameObject);
         });
      });
   }
}
