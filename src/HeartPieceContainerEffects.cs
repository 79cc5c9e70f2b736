/*
 * Plays pending heart spirits into the heart fragment slots, one batch at a time. Each batch takes
 * at most enough spirits to fill three slots, moves that many HeartPiece objects up, turns them
 * into spirits and flies each into an empty fragment on staggered timings. When the slots fill,
 * the sequence pauses while HeartPieceContainer.grantHeart plays, then resumes. If spirits remain
 * pending, the batch ends by calling fillHeartContainer again; otherwise the background fades out
 * and stops blocking input.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HeartPieceContainerEffects : ViewComponent
{
    public HeartContainer m_heartContainer;
    public HeartPieceContainer m_heartPieceContainer;
    
    public CanvasGroup m_background;
    public RectTransform m_heartSpiritLayout;

    private HeartPiece[] pieces;
    
    public override void initialize()
    {
        base.initialize();

        m_heartPieceContainer.initialize();

        pieces = m_heartSpiritLayout.GetComponentsInChildren<HeartPiece>(true);
        m_heartSpiritLayout.gameObject.SetActive(false);

        // Runs at start-up so spirits left pending from reward popups begin playing straight away.
        fillHeartContainer();
    }

    public void fillHeartContainer()
    {
        PlayerHeartData heartData = m_dataController.playerData.heartData;
        
        if (heartData.heartSpiritsToBeAdded > 0)
        {
            int addedHeartSpirits = 0;
            int newTotalHeartSpirits = heartData.heartSpirits + heartData.heartSpiritsToBeAdded;
            // Caps a batch at the room left in the slots: 2 spirits plus 3 pending makes 5, so 1
            // is added now and 2 stay pending.
            if (newTotalHeartSpirits > 3)
            {
                addedHeartSpirits = 3 - heartData.heartSpirits;
            }
            else
            {
                addedHeartSpirits = heartData.heartSpiritsToBeAdded;
            }
                
            heartData.heartSpiritsToBeAdded -= addedHeartSpirits;
            
            m_heartSpiritLayout.gameObject.SetActive(true);
            
            Sequence seq = DOTween.Sequence();

            m_background.blocksRaycasts = true;
            m_background.interactable = true;
            
            float startDelay = 0.5f;
            
            // The fade is skipped when the background is already visible, as it is on a follow-up
            // batch.
            if(m_background.alpha < 1)
                seq.Append(m_background.DOFade(1, 1));
            
            // Every piece is reset and hidden first; only the first addedHeartSpirits pieces, at
            // most three, are shown again below.
            for (int i = 0; i < pieces.Length; i++)
            {
                pieces[i].initialize();
                pieces[i].setupToMove();
                pieces[i].gameObject.SetActive(false);
            }

            float delay = 0.25f;
            for (int i = 0; i < addedHeartSpirits; i++)
            {
                pieces[i].gameObject.SetActive(true);
                // Insert uses absolute times, so pieces start at 0.75, 1.0 and 1.25 seconds,
                // overlapping any background fade appended above.
                seq.Insert(startDelay + (delay * (i + 1)), pieces[i].moveIntoPlace());
            }

            // Each stage starts one step later: spirit changes at 1.75, 2.0 and 2.25 seconds, and
            // fragment fills at 2.25, 2.5 and 2.75 seconds.
            startDelay += 1;

            for (int i = 0; i < addedHeartSpirits; i++)
            {
                pieces[i].gameObject.SetActive(true);
                seq.Insert(startDelay + (delay * (i + 1)), pieces[i].transformIntoSpirit());    
            }

            startDelay += 0.5f;
            
            HeartPieceFragment[] fragments = m_heartPieceContainer.getEmptyFragments(addedHeartSpirits);
            for (int i = 0; i < addedHeartSpirits; i++)
            {
                pieces[i].gameObject.SetActive(true);
                seq.Insert(startDelay + (delay * (i + 1)), pieces[i].fillHeartFragment(fragments[i]));    
            }
            
            // The data is updated at once, before the animation plays, so a call made while it
            // plays sees the new count.
            heartData.heartSpirits += addedHeartSpirits;
            
            if (heartData.heartSpirits >= 3)
            {
                // This sequence waits, paused, until the granted heart's own animation is done.
                seq.AppendCallback(() => {
                    seq.Pause();
                    m_heartPieceContainer.grantHeart(m_heartContainer).OnComplete(() => seq.Play());
                });
                seq.AppendInterval(1);
            }
            
            // Further batches are chained through this callback; each one runs after the previous
            // batch's animation and any heart grant.
            if (heartData.heartSpiritsToBeAdded > 0)
            {
                seq.AppendCallback(fillHeartContainer);
            }
            else
            {
                // Input is released when the fade starts, not when it ends.
                seq.Append(m_background.DOFade(0, 1).OnStart(() =>
                {
                    m_background.blocksRaycasts = false;
                    m_background.interactable = false;
                }));
            }
        }
    }
}
