/*
 * Responds to Manager's interaction and AR events. An interaction marks the component busy, then a
 * zero-second coroutine clears the flag, so the busy time is brief. Marker found and lost switch
 * the Animator's playback mode and show or hide the whole GameObject.
 */
using System.Collections;
using UnityEngine;

namespace Interactable
{
    public class Anim : MonoBehaviour
    {
        public bool isActive;

        #region Comment Entries

        [SerializeField]
        public bool ce_F000_Recognition;
        [SerializeField]
        public bool ce_F000_UIO;

        #endregion

        #region [AR] AR Variables
        private bool ar_InitialRecognition;
        public bool ar_HasInitialRecognitionEvent;
        #endregion

        #region Options
        public bool anim_Enabled;
        public Animator anim_Animator;
        #endregion

        #region UnityEngine MonoBehaviour
        private void Start()
        {

        }

        private void OnDisable()
        {
            // Deactivation stops UIE_WaitAndActivate, so the busy flag is cleared here.
            isActive = false;
        }
        #endregion

        #region UserInteractionEvent
        public void UserInteractionEvent_Anim()
        {
            UIE_UISort();
        }
        #endregion

        #region UIE - UIO
        public void UIE_UISort()
        {
            if (anim_Enabled)
            {
                isActive = true;
                // The coroutine is started by name, so the string must match UIE_WaitAndActivate
                // exactly; a wait of 0 clears isActive once the coroutine resumes.
                StartCoroutine("UIE_WaitAndActivate", 0);
            }
        }

        public IEnumerator UIE_WaitAndActivate(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            isActive = false;
        }
        #endregion
        public void UIE_ActivateAfterTween()
        {
            isActive = false;
        }

        #region AR Events

        public void AR_Event_MarkerFound()
        {
            if (anim_Enabled)
            {
                // StopPlayback leaves playback mode so the Animator runs normally again, and
                // StartPlayback puts it back in.
                anim_Animator.StopPlayback();
                gameObject.SetActive(true);
            }
        }

        public void AR_Event_MarkerLost()
        {
            if (anim_Enabled)
            {
                anim_Animator.StartPlayback();
                // Deactivating stops this object's coroutines; the OnDisable of SFX and Anim clear
                // their busy flags instead.
                gameObject.SetActive(false);
            }
        }

        #endregion
    }
}
