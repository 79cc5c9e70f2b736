using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drop target over an equipped slot; a drop writes the dragged charm's key into the flashlight's
/// charm list at this container's sibling index.
/// </summary>
public class EquippedCharmDragContainer : CharmDragContainer {
   public CharmMenu m_charmMenu;
   public EquipCharmSlotContainer m_equipCharmSlotContainer;
   public CanvasGroup m_overlayCanvas;

   private Tweener m_overlayTween;

   public override void initialize() {
      base.initialize();

      m_overlayCanvas.gameObject.SetActive(false);
   }

   public override void activate(DraggableCharm p_draggableCharm) {
      base.activate(p_draggableCharm);

      if (m_overlayTween != null && m_overlayTween.IsActive()) {
         m_overlayTween.Kill(true);
      }

      // Alpha is reset before the looped fade so every activation pulses from transparent.
      m_overlayCanvas.alpha = 0f;
      m_overlayCanvas.gameObject.SetActive(true);
      m_overlayTween = m_overlayCanvas.DOFade(1f, 0.5f).SetLoops(-1, LoopType.Yoyo);
   }

   public override void deactivate() {
      base.deactivate();

      if (m_overlayTween != null && m_overlayTween.IsActive()) {
         m_overlayTween.Kill(true);
      }

      m_overlayCanvas.alpha = 0f;
      m_overlayCanvas.gameObject.SetActive(false);
   }

   public override void OnDrop(PointerEventData p_eventData) {

      if (m_draggableCharm) {

         FlashlightState flashlightState = m_equipCharmSlotContainer.flashlightState;

         // Add to equipped list
         int index = transform.GetSiblingIndex();

         if (flashlightState.charms.Count > index) {
            // if there's already a charm at the index, replace it.
            flashlightState.charms[index] = m_draggableCharm.m_charmSlot.charmData.Key;
         } else {
            // if we're doing actions on an equip container with a index that doesn't exist
            // in the charm list, just add it to the list (don't do insertions because we don't
            // have any empty "" in the list to represent a blank charm slot. So we'll assume that
            // the drop area is sequential. It should be.
            flashlightState.charms.Add(m_draggableCharm.m_charmSlot.charmData.Key);
         }

         // The floating icon is destroyed here, so the return tween started in OnEndDrag on that
         // icon no longer has an object to move.
         m_draggableCharm.destroyFloatingIcon();
         // The slot container is refreshed before the charm pages so both read the updated charm
         // list.
         m_equipCharmSlotContainer.refresh();
         m_charmMenu.refreshCharmPages(flashlightState);

         m_mainMenuHud.refresh();
         AudioController.Play("UI-EquipCharm");
      }
   }
}
