/*
 * Shows a charm reward and updates that charm's saved state: whether the charm counts as new or as
 * a duplicate is decided from the obtained flag and the charm's hidden and purchased flags. A new
 * charm only gets a title. A duplicate is converted into ectoplasm: the charm icon slides aside,
 * the conversion panel fades in, and only when that animation ends does giveEctoplasm grant the
 * currency and start the counter's reward flow. initialize must run before setCharm because
 * setCharm drives m_charmView.
 */
using UnityEngine;
using GameDataEditor;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class CharmRewardPopup : ViewComponent
{
    public TextMeshProUGUI m_title;
    public CharmView m_charmView;
    public RectTransform m_charmIconView;
    public GameObject m_charmDescription;

    public CanvasGroup m_ectoplasmConvertContainer;
    public RectTransform m_ectoplasmRect;
    public GameObject m_ectoplasmWarning;
    public TextMeshProUGUI m_ectoplasmConverted;

    /// <summary>
    /// Amount computed in setCharm and read later by giveEctoplasm when the sequence reaches its
    /// callback.
    /// </summary>
    private int m_ectoplasmToGive;
    
    public override void initialize()
    {
        base.initialize();
        m_charmView.initialize();
    }

    public void setCharm(string p_charmKey, bool obtained = false)
    {
        bool isDuplicate = false;
        bool isNew = false;
        
        PlayerData playerData = m_dataController.playerData;
        CharmState charmState = playerData.charmData.getCharmState(p_charmKey);

        // An unobtained reward for a charm that is already visible is treated as a duplicate, as
        // is an obtained reward for a charm already purchased.
        if (!obtained && !charmState.hidden)
        {
            isDuplicate = true;
        }

        if (obtained && charmState.purchased)
        {
            isDuplicate = true;
        }

        if (charmState.hidden)
            isNew = true;

        if (!charmState.purchased && obtained)
            isNew = true;
        
        // These flags are read above before being overwritten here; reordering would make every
        // charm look already known.
        charmState.hidden = false;
        charmState.purchased = charmState.purchased || obtained;
        charmState.isNew = isNew;

        
        GameDataEditor.GDECharmData charmData = new GameDataEditor.GDECharmData(p_charmKey);
        m_charmView.setCharm(charmData);

        if (isNew)
        {
            m_title.text = GameSettings.NEW_CHARM_OBTAINED_TITLE;
        }
        
        // Checked after isNew so the duplicate title wins if both flags are set.
        if (isDuplicate)
        {
            m_title.text = GameSettings.DUPLICATE_CHARM_FOUND_TITLE;
            
            // Integer fifth of the price, raised to at least 100: a price of 1000 gives 200, a
            // price of 300 gives 60 which becomes 100.
            m_ectoplasmToGive = m_charmView.charmData.price / 5;

            if (m_ectoplasmToGive < 100)
            {
                m_ectoplasmToGive = 100;
            }
            
            m_charmDescription.SetActive(false);
            m_ectoplasmWarning.SetActive(true);
            m_ectoplasmConverted.text = string.Format("+{0}", m_ectoplasmToGive.ToString("N0"));
            
            Sequence seq = DOTween.Sequence();
            
            seq.Append(m_charmIconView.DOAnchorPosX(-28, 0.5f));
            seq.Append(m_ectoplasmConvertContainer.DOFade(1, 0.5f));
            seq.AppendCallback(giveEctoplasm);
        }
    }

    public void giveEctoplasm()
    {
        m_economyController.giveEctoplasmCurrency(m_ectoplasmToGive, GameSettings.DUPLICATE_CHARM_OBTAINED_ITEM_TYPE);
        EctoplasmCounterView ectoView = FindObjectOfType<EctoplasmCounterView>();
        ectoView.createRewardFlow(m_ectoplasmToGive, m_ectoplasmRect);
    }
}
