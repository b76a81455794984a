/*
 * Drives a sprite-based button that either opens a popup or closes one, using DOTween colour
 * fades. A Popup button fades its own window in, brightens its own sprite, and fades out and dims
 * the other popups and sprites in its related lists. A Close button fades out itself or its
 * assigned popup and brightens every related sprite. UIE_UISort sets isActive true when it starts,
 * and each fade's completion clears it.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

namespace Interactable
{
    public class UI : MonoBehaviour
    {
        #region "ENUMS"
        public enum uiTypes { Popup, Close }
        #endregion

        #region "PUBLIC VARIABLES"
        // CHECKING BOOL
        public bool isActive;

        // TRACKING ENABLED/DISABLED | CHECKERS
        [SerializeField]
        public bool ce_F000_Recognition;
        [SerializeField]
        public bool ce_F000_UIO;

        // APP-REFLECT - INITIAL RECOGNITION
        private bool ar_InitialRecognition;
        public bool ar_HasInitialRecognitionEvent;

        // UI
        public bool ui_Enabled;
        public uiTypes uiType;
        public SpriteRenderer uiSpriteRenderer;
        public SpriteRenderer[] ui_RelatedSprites;
        public GameObject ui_PopupWindow;
        public SpriteRenderer ui_PopupWindow_SpriteRenderer;
        public GameObject[] ui_RelatedPopups;
        public bool ui_CloseSelf;
        #endregion
        #region "UNITY FUNCTIONS"
        private void Start()
        {
            // ASSIGN THE POPUP W/ BUTTON
            if (ui_PopupWindow != null)
            {
                // Cached from the popup object; Start then also replaces any serialized
                // uiSpriteRenderer with the renderer on this object.
                ui_PopupWindow_SpriteRenderer = ui_PopupWindow.GetComponent<SpriteRenderer>();
            }

            // ASSIGN UI SPRITE RENDERER
            uiSpriteRenderer = GetComponent<SpriteRenderer>();
        }

        #endregion

        #region "CUSTOM FUNCTIONS"

        #region "USER INTERACTION EVENTS"
        public void UserInteractionEvent_UI()
        {
            // THIS IS USED IN/CALLED FROM THE UIO TRACKING CLASS
            UIE_UISort();
        }
        public void UIE_UISort()
        {
            // CHECK IF UI EVENT IS ENABLED
            if (ui_Enabled)
            {
                isActive = true;

                // CHECK UI TYPE
                switch (uiType)
                {
                    case uiTypes.Popup:
                        // FADE IN POPUP WINDOW | START
                        UI_EnablePopup(ui_PopupWindow, true);
                        UI_EnableSprite(uiSpriteRenderer, true);

                        // CHECK IF THERE ARE RELATED POPUPS
                        // CHECK IF THERE ARE RELATED SPRITES
                        foreach (GameObject relatedPopup in ui_RelatedPopups)
                        {
                            // Skips the window just faded in, so listing it among the related
                            // popups doesn't fade it straight back out.
                            if (relatedPopup != ui_PopupWindow)
                            {
                                UI_EnablePopup(relatedPopup, false);
                            }
                        }
                        foreach (SpriteRenderer relatedSprites in ui_RelatedSprites)
                        {
                            // Other related sprites are dimmed to grey, not hidden; the pressed
                            // button's own sprite stays white.
                            if (relatedSprites != uiSpriteRenderer)
                            {
                                UI_EnableSprite(relatedSprites, false);
                            }
                        }
                        break;
                    
                    case uiTypes.Close:
                        // CHECK CLOSE ACTIVATION TYPE
                        // IF CLOSE SELF
                        if (ui_CloseSelf)
                        {
                            // FADE OUT POPUP WINDOW
                            UI_EnablePopup(gameObject, false);
                        }
                        // IF CLOSE SELF IS OFF, FADE OUT THE ASSIGNED POPUP WINDOW
                        else if (!ui_CloseSelf)
                        {
                            // FADE OUT POPUP WINDOW
                            UI_EnablePopup(ui_PopupWindow, false);
                        }

                        // Every related sprite, including this one if listed, returns to full
                        // white so all buttons look available again.
                        foreach (SpriteRenderer relatedSprite in ui_RelatedSprites)
                        {
                            UI_EnableSprite(relatedSprite, true);
                        }

                        break;
                }
            }
        }
        public IEnumerator UIE_WaitAndActivate(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            isActive = false;
        }
        #endregion
        #region "APP-REFLECT EVENTS"
        /// <summary>
        /// Called by every fade completion; with several fades running, the first to finish (the
        /// 0.36 s sprite fades before the 0.74 s popup fades) clears isActive while the others
        /// still play.
        /// </summary>
        public void UIE_ActivateAfterTween()
        {
            isActive = false;
        }
        public void AR_Event_MarkerFound()
        {
            if (ui_Enabled)
            {

            }
        }
        public void AR_Event_MarkerLost()
        {
        }
        #endregion
        #region "CLASS FUNCTIONS"
        /// <summary>
        /// Expects the popup to carry both a SpriteRenderer and a PolygonCollider2D. The fade
        /// changes only alpha over 0.74 s and keeps the current RGB, while the collider switches at
        /// once, so a popup being hidden stops taking hits before it has faded out.
        /// </summary>
        public void UI_EnablePopup(GameObject popup, bool onOff)
        {
            SpriteRenderer sR = popup.GetComponent<SpriteRenderer>();
            PolygonCollider2D pC = popup.GetComponent<PolygonCollider2D>();

            if (onOff)
            {
                // FADE IN
                sR.DOColor(new Color(sR.color.r, sR.color.g, sR.color.b, 1), 0.74f).OnComplete(UIE_ActivateAfterTween);
            }
            else if (!onOff)
            {
                // FADE AWAY
                sR.DOColor(new Color(sR.color.r, sR.color.g, sR.color.b, 0), 0.74f).OnComplete(UIE_ActivateAfterTween);
            }
            pC.enabled = onOff;
        } 
        /// <summary>
        /// Fades to white when on and to mid grey at full alpha when off, over 0.36 s, so a dimmed
        /// sprite stays visible.
        /// </summary>
        public void UI_EnableSprite(SpriteRenderer sR, bool onOff)
        {
            if (onOff)
            {
                // FADE IN
                sR.DOColor(new Color(1, 1, 1, 1), 0.36f).OnComplete(UIE_ActivateAfterTween);
            }
            else if (!onOff)
            {
                // FADE AWAY
                sR.DOColor(new Color(0.5f, 0.5f, 0.5f, 1), 0.36f).OnComplete(UIE_ActivateAfterTween);
            }
        } 
        #endregion
        #endregion
    }
}
