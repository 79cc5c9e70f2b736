/*
 * Animates one heart spirit through its stages, driven in order by the effects sequence:
 * initialize resets it, setupToMove parks it below the screen, moveIntoPlace rises it and starts
 * bobbing, transformIntoSpirit shrinks it and reveals the missile, and fillHeartFragment flies it
 * into a fragment, lights that fragment and spawns an explosion. Update only moves it while m_bob
 * is set.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HeartPiece : ViewComponent
{
    public RectTransform m_heartSpiritRect;
    public Transform m_missile;
    public Transform m_explosion;
    
    private bool m_bob;
    private float m_delta;

    public override void initialize()
    {
        base.initialize();
        m_bob = false;
        m_heartSpiritRect.localScale = Vector3.one;
        m_missile.gameObject.SetActive(false);
    }

    public void setupToMove()
    {
        // Half the screen height plus half the sprite height puts it just out of view: a 1920 tall
        // screen and a 200 tall sprite give -960 - 100 = -1060.
        float startY = -m_viewController.targetScreenSize.y*0.5f + -m_heartSpiritRect.sizeDelta.y*0.5f;
        
        m_heartSpiritRect.anchoredPosition = new Vector2(0, startY);
    }
    
    public Tweener moveIntoPlace()
    {
        return m_heartSpiritRect.DOAnchorPosY(0, 1, false).SetEase(Ease.OutBack).OnComplete(startBobbing);
    }
    
    public void startBobbing()
    {
        m_bob = true;
        m_delta = 0;
    }

    public Tweener transformIntoSpirit()
    {
        return m_heartSpiritRect.DOScale(0, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
        {
            m_missile.gameObject.SetActive(true);
        });
    }

    public Tweener fillHeartFragment(HeartPieceFragment p_fragment)
    {
        return m_heartSpiritRect.DOMove(p_fragment.m_center.position, 1).SetEase(Ease.InBack).OnStart(() =>
        {
            // Bobbing stops when the flight starts, otherwise Update would overwrite the position
            // DOMove is animating.
            m_bob = false;
        }).OnComplete(() =>
        {
            m_missile.gameObject.SetActive(false);
            p_fragment.setActive(true);
            explode();
        });
    }

    public void explode()
    {
        Transform explosion = Instantiate(m_explosion);
        explosion.position = m_heartSpiritRect.position;
        // The explosion copy is removed after one second.
        Destroy(explosion.gameObject, 1.0f);
    }

    public void Update()
    {
        if (m_bob)
        {
            m_delta += Time.deltaTime;
            
            Vector2 anchoredPosition = m_heartSpiritRect.anchoredPosition;
            anchoredPosition.x = 0;
            // Bobs 5 units up and down; Sin(delta*3) repeats about every 2.1 seconds.
            anchoredPosition.y = Mathf.Sin(m_delta * 3)*5;
            m_heartSpiritRect.anchoredPosition = anchoredPosition;
        }
    }
}
