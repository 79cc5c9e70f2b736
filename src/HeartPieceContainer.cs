/*
 * Holds the fragment slots of the current heart and keeps them in step with the player's
 * heartSpirits count. getEmptyFragments hands out unlit slots for the spirit animations to fill.
 * grantHeart turns the slots into a new heart: it updates the data at once, then returns a
 * sequence that grows a missile, fades all slots, refreshes the main menu HUD, and sends the
 * missile to the last heart in the given container before hiding it again.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class HeartPieceContainer : ViewComponent {

    public Transform m_missle;
    public Transform m_explosion;

    private HeartPieceFragment[] m_fragments;
    private Vector2 m_missleOrigin;
    
    public override void initialize()
    {
        base.initialize();

        // The start position is cached so grantHeart can put the missile back after moving it onto
        // a heart.
        m_missleOrigin = m_missle.position;
        m_missle.gameObject.SetActive(false);
        
        m_fragments = GetComponentsInChildren<HeartPieceFragment>();

        for (int i = 0; i < m_fragments.Length; i++)
        {
            m_fragments[i].initialize();
            m_fragments[i].setActive(false);
        }
        
        refresh();
    }

    public void refresh()
    {
        PlayerHeartData heartData = m_dataController.playerData.heartData;
        
        for (int i = 0; i < m_fragments.Length; i++)
        {
            // The first heartSpirits slots in child order are lit: with 2 spirits and 3 slots,
            // slots 0 and 1 show.
            m_fragments[i].setActive(i < heartData.heartSpirits);
        }
    }

    public HeartPieceFragment[] getEmptyFragments(int p_fragmentCount)
    {
        List<HeartPieceFragment> fragments = new List<HeartPieceFragment>();
        
        // Takes unlit slots in child order and stops once enough are found; with too few, it logs
        // an error and returns the shorter array.
        for (int i = 0; i < m_fragments.Length; i++)
        {
            if (!m_fragments[i].active)
                fragments.Add(m_fragments[i]);

            if (fragments.Count >= p_fragmentCount)
                break;
        }

        if (fragments.Count < p_fragmentCount)
        {
            Debug.LogError("Couldn't get enough fragments");
        }
        
        return fragments.ToArray();
    }

    private Tweener scaleMissile(float p_scale, float p_time)
    {
        // Children are given the same local scale on every update, so their effective scale is
        // compounded: at 0.5 a child appears at 0.25.
        return m_missle.DOScale(p_scale, p_time).OnUpdate(() =>
        {
            for(int i = 0; i < m_missle.childCount; i++)
                m_missle.GetChild(i).localScale = m_missle.localScale;
        });
    }

    private void scaleMissile(float p_scale)
    {
        m_missle.localScale = new Vector3(p_scale, p_scale, p_scale);
        for (int i = 0; i < m_missle.childCount; i++)
            m_missle.GetChild(i).localScale = m_missle.localScale;
    }
    
    public Sequence grantHeart(HeartContainer p_container)
    {
        // The data changes as soon as grantHeart is called, before any of the animation plays.
        PlayerHeartData heartData = m_dataController.playerData.heartData;
        heartData.hearts += 1;
        heartData.heartSpirits = 0;

        for (int i = 0; i < m_fragments.Length; i++)
        {
            // Only the flags are cleared here; the slots stay visible until the fade tweens below
            // run.
            m_fragments[i].active = false;
        }
        
        Sequence seq = DOTween.Sequence();

        // Starts the missile at scale 0 so its first tween can grow it from nothing once it is
        // activated.
        scaleMissile(0);
        
        seq.Append(scaleMissile(1, 1).SetEase(Ease.OutBack).OnStart(() =>
        {
            m_missle.gameObject.SetActive(true);
        }));
        
        for (int i = 0; i < m_fragments.Length; i++)
        {
            // The first fade is appended after the missile grows; the others are joined to it so
            // all slots fade together.
            if (i == 0)
                seq.Append(m_fragments[i].fade());
            else
                seq.Join(m_fragments[i].fade());
        }

        seq.Append(scaleMissile(0, 1).SetEase(Ease.InBack).OnComplete(() =>
        {
            m_viewController.getView<MainMenuHud>(ViewDefinition.MAIN_MENU_HUD).refresh();
        }));

        seq.AppendInterval(0.1f);
        
        seq.Append(scaleMissile(0.5f, 1).SetEase(Ease.OutBack).OnStart(() =>
        {
            // The last heart is looked up when this step starts, after the HUD refresh above has
            // run.
            Transform lastHeart = p_container.transform.GetChild(p_container.transform.childCount - 1);
            HeartView lastHeartView = lastHeart.GetComponent<HeartView>();
            Vector2 position = lastHeartView.rect.position;
            lastHeartView.rect.DOPunchScale(Vector3.one * 3, 0.5f, vibrato: 4);
            m_missle.position = position;
        }));

        seq.Append(scaleMissile(0, 1).SetEase(Ease.OutBack).OnComplete(() =>
        {
            // Resets position and scale so the next grantHeart starts from the same state.
            m_missle.position = m_missleOrigin;
            scaleMissile(1);
            
            m_missle.gameObject.SetActive(false);
        }));
        
        return seq;
    }
}
