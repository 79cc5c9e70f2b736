using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The row of tabs under the flashlight pages, one per page, with the selected page's tab marked.
/// </summary>
public class FlashlightPageTabs : ViewComponent
{
    public RectTransform m_tabHolder;
    public Image m_tabPrefab;
    public Sprite m_tabSprite;
    public Sprite m_selectedTabSprite;

    private List<Image> m_tabs = new List<Image>();

    /// <summary>
    /// Removes the tabs of an earlier open.
    /// </summary>
    public void init()
    {
        for (int i = 0; i < m_tabs.Count; i++)
        {
            if (m_tabs[i])
            {
                Destroy(m_tabs[i].gameObject);
            }
        }
        m_tabs.Clear();
    }

    public void createTab(string p_flashlightKey)
    {
        Image tab = Instantiate(m_tabPrefab);
        tab.transform.SetParent(m_tabHolder, false);
        tab.gameObject.SetActive(true);
        tab.sprite = m_tabSprite;
        m_tabs.Add(tab);
    }

    public void selectTab(int p_index)
    {
        for (int i = 0; i < m_tabs.Count; i++)
        {
            m_tabs[i].sprite = i == p_index ? m_selectedTabSprite : m_tabSprite;
        }
    }
}
