using System;
using GameDataEditor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one charm (icon, name and description) and raises selectedCharm when it is pressed.
/// </summary>
public class CharmView : ViewComponent {
   public Image m_icon;
   public TextMeshProUGUI m_name;
   public TextMeshProUGUI m_description;
   public Button m_button;

   public event Action<CharmView> selectedCharm = (a) => {};

   private GDECharmData m_charmData;
   private CharmState m_charmState;

   public GDECharmData charmData {
      get {
         return m_charmData;
      }
   }

   public CharmState charmState {
      get {
         return m_charmState;
      }
   }

   public override void initialize() {
      base.initialize();

      // Owners initialize the view on every open; removing first keeps a single listener.
      m_button.onClick.RemoveListener(OnButton);
      m_button.onClick.AddListener(OnButton);
   }

   public void setCharm(GDECharmData p_data) {
      m_charmData = p_data;
      m_charmState = m_dataController.playerData.charmData.getCharmState(p_data.Key);

      m_icon.sprite = Utils.ToSprite(p_data.icon);
      m_name.text = p_data.name.ToUpper();
      m_description.text = CharmUtils.ToDescription(p_data, m_charmState);
   }

   private void OnButton() {
      selectedCharm(this);
   }
}
