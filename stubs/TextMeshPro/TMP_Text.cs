// Stand-in for TextMesh Pro's TMPro.TMP_Text: a UI text holding its string and auto-size setting; nothing is drawn.
using UnityEngine.UI;

namespace TMPro
{
	public abstract class TMP_Text : MaskableGraphic
	{
		private string m_text = "";
		private bool m_enableAutoSizing;

		public virtual string text { get { return m_text; } set { m_text = value ?? ""; } }
		public bool enableAutoSizing { get { return m_enableAutoSizing; } set { m_enableAutoSizing = value; } }
	}
}
