using GameDataEditor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small popup over the equipped charm slots describing the selected charm, with a pointer moved
/// under the slot it belongs to. Its owner shows and hides it.
/// </summary>
public class CharmQuickViewPopup : ViewComponent {
   public Image m_icon;
   public TextMeshProUGUI m_name;
   public TextMeshProUGUI m_description;
   public TextMeshProUGUI m_level;
   public TextMeshProUGUI m_cp;
   public RectTransform m_pointer;

   public void setCharm(GDECharmData p_data) {
      CharmState charmState = m_dataController.playerData.charmData.getCharmState(p_data.Key);

      m_icon.sprite = Utils.ToSprite(p_data.icon);
      m_name.text = p_data.name.ToUpper();
      m_description.text = CharmUtils.ToDescription(p_data, charmState);
      m_level.text = string.Format("LV {0}", charmState.level);
      m_cp.text = string.Format("{0} CP", p_data.cp);
   }

   /// <summary>
   /// Moves the pointer to the world x of the selected slot; only x changes.
   /// </summary>
   public void setPointerPosition(float p_x) {
      Vector3 position = m_pointer.position;
      m_pointer.position = new Vector3(p_x, position.y, position.z);
   }
}
