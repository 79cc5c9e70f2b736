// Stand-in for MaterialUI's MaterialUI.TabView: pages (the children of pagesContainer) and the page shown.
// No layout or animation: SetPage only changes the current page.
using System.Collections.Generic;
using UnityEngine;

namespace MaterialUI
{
	public class TabView : MonoBehaviour
	{
		[SerializeField]
		private RectTransform m_PagesContainer;

		private TabPage[] m_Pages = new TabPage[0];
		private int m_CurrentPage;

		public RectTransform pagesContainer
		{
			get { return m_PagesContainer; }
		}

		public TabPage[] pages
		{
			get { return m_Pages; }
		}

		public int currentPage
		{
			get { return m_CurrentPage; }
		}

		/// <summary>Shows the page at index, clamped to the pages there are.</summary>
		public void SetPage(int index, bool animate)
		{
			m_CurrentPage = m_Pages.Length > 0 ? System.Math.Clamp(index, 0, m_Pages.Length - 1) : 0;
		}

		/// <summary>Rebuilds the pages from the live children of pagesContainer (each gets a TabPage if it has none) and keeps the current page in range.</summary>
		public void resetTabs()
		{
			List<TabPage> pages = new List<TabPage>();
			if (m_PagesContainer != null)
			{
				for (int i = 0; i < m_PagesContainer.childCount; i++)
				{
					Transform child = m_PagesContainer.GetChild(i);
					if (child == null)
					{
						continue;
					}
					TabPage page = child.GetComponent<TabPage>();
					pages.Add(page != null ? page : child.gameObject.AddComponent<TabPage>());
				}
			}
			m_Pages = pages.ToArray();
			SetPage(m_CurrentPage, false);
		}
	}
}
