/*
 * Lets the player drag an equipped charm's icon out of its slot and drop it on a drop container.
 * OnBeginDrag checks that the slot is active and purchased, lifts the icon into the drag area,
 * records where it came from, and activates the target containers. OnDrag moves the icon under the
 * mouse. OnEndDrag tweens it home and deactivates the same containers. setDragElements must be
 * called before any drag, because OnBeginDrag uses both the drag area and the container list.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class DraggableCharm : ViewComponent, IDragHandler, IBeginDragHandler, IEndDragHandler {
   public CharmSlot m_charmSlot;

   protected RectTransform m_dragArea;
   protected List<CharmDragContainer> m_dragContainers;

   protected int m_iconSiblingIndex;
   protected RectTransform m_currentCharm;
   protected Vector2 m_iconOriginPosition;
   protected Tween m_returnTween;

   public override void initialize() {
      base.initialize();
      m_charmSlot = GetComponent<CharmSlot>();
   }

   /// <summary>
   /// A drop container calls this once it has stored the charm's key, so the floating icon is
   /// removed instead of returning to its slot.
   /// </summary>
   public void destroyFloatingIcon() {
      Destroy(m_currentCharm.gameObject);
   }

   public void setDragElements(RectTransform p_dragArea, List<CharmDragContainer> p_dragContainers) {
      m_dragArea = p_dragArea;
      m_dragContainers = p_dragContainers;
   }

   public void OnBeginDrag(PointerEventData p_eventData) {

      // An icon grabbed again on its way back is put back in its slot first, so its origin and
      // sibling index are read there.
      if (m_returnTween != null && m_returnTween.IsActive()) {
         m_returnTween.Kill(true);
      }

      // Unpurchased or inactive charms never start a drag: m_currentCharm is cleared, so OnDrag
      // and OnEndDrag do nothing for them.
      if (m_charmSlot.active && m_charmSlot.charmState.purchased) {
         m_charmSlot.stopIconBobble();

         m_currentCharm = m_charmSlot.charmIconRect;
         m_iconOriginPosition = m_currentCharm.position;
         m_iconSiblingIndex = m_currentCharm.GetSiblingIndex();
         // Passing true keeps the icon's on-screen position while it leaves the slot's hierarchy.
         m_currentCharm.SetParent(m_dragArea, true);

         // Only containers with no slot, or with an unlocked slot, are activated; containers over
         // locked slots stay inert.
         for (int i = 0; i < m_dragContainers.Count; ++i) {
            if (m_dragContainers[i].m_charmSlot == null) {
               m_dragContainers[i].activate(this);
            } else {
               if (!m_dragContainers[i].m_charmSlot.locked) {
                  m_dragContainers[i].activate(this);
               }
            }
         }
         AudioController.Play("UI-ClickGrab");

      } else {
         m_currentCharm = null;
         m_charmSlot.startLockedJiggle();
      }
   }

   public void OnDrag(PointerEventData p_eventData) {

      if (m_currentCharm) {
         // The mouse position is in screen pixels, so the game screen camera converts it to world
         // space; the cast to Vector2 drops z.
         Vector2 position = m_gameScreen.cam.ScreenToWorldPoint(Input.mousePosition);
         m_currentCharm.position = position;
      }
   }

   public void OnEndDrag(PointerEventData p_eventData) {

      if (m_currentCharm) {
         // The tween is kept so that a drag starting mid-return can complete it at once.
         m_returnTween = m_currentCharm.DOMove(m_iconOriginPosition, 0.25f, false).OnComplete(()=> {
            m_currentCharm.SetParent(m_charmSlot.transform, true);
            // Restoring the sibling index puts the icon back in its original draw order inside the
            // slot.
            m_currentCharm.SetSiblingIndex(m_iconSiblingIndex);

            if (m_charmSlot.selectToggle.isOn) {
               m_charmSlot.startIconBobble();
            }
         });

         // The same filter as in OnBeginDrag, so exactly the containers that were activated are
         // deactivated.
         for (int i = 0; i < m_dragContainers.Count; ++i) {
            if (m_dragContainers[i].m_charmSlot == null) {
               m_dragContainers[i].deactivate();
            } else {
               if (!m_dragContainers[i].m_charmSlot.locked) {
                  m_dragContainers[i].deactivate();
               }
            }
         }

         AudioController.Play("UI-ClickDrop");
      }
   }
}
