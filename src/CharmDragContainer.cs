using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drop target for dragged charms. A drag activates the containers its charm may land on and
/// deactivates them when it ends; a drop on an active container raises dropAction with the dragged
/// charm. Subclasses handle the drop themselves.
/// </summary>
public class CharmDragContainer : ViewComponent, IDropHandler {
   /// <summary>
   /// The slot this container lies over, or null when it covers no slot; containers over locked
   /// slots are skipped by drags.
   /// </summary>
   public CharmSlot m_charmSlot;

   public event Action<DraggableCharm> dropAction = (a) => {};

   protected DraggableCharm m_draggableCharm;
   protected MainMenuHud m_mainMenuHud;

   public override void initialize() {
      base.initialize();

      m_draggableCharm = null;
   }

   public virtual void activate(DraggableCharm p_draggableCharm) {
      m_draggableCharm = p_draggableCharm;
      // Looked up on each drag, since the hud is opened after the flashlight screen's parts are
      // initialized.
      m_mainMenuHud = m_viewController.getView<MainMenuHud>(ViewDefinition.MAIN_MENU_HUD);
   }

   /// <summary>
   /// Drops are delivered before the drag ends, so m_draggableCharm is still set during OnDrop and
   /// only cleared here.
   /// </summary>
   public virtual void deactivate() {
      m_draggableCharm = null;
   }

   public virtual void OnDrop(PointerEventData p_eventData) {
      if (m_draggableCharm) {
         dropAction(m_draggableCharm);
      }
   }
}
