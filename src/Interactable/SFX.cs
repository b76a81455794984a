/*
 * Plays a random clip from audio_SFX_Array on each interaction and stays busy for that clip's
 * length, which holds off Manager's next interaction. The AudioSource comes from the same object,
 * which RequireComponent guarantees.
 */
using System.Collections;
using UnityEngine;

namespace Interactable
{
    [RequireComponent(typeof(AudioSource))]
    public class SFX : MonoBehaviour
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
        public bool audio_SFX_Enabled;
        public AudioClip[] audio_SFX_Array;
        public AudioSource audio_Source;
        #endregion

        #region UnityEngine MonoBehaviour
        private void OnEnable()
        {
            // Runs on every enable, replacing any AudioSource set in the Inspector.
            audio_Source = transform.GetComponent<AudioSource>();
        }

        private void OnDisable()
        {
            // Deactivation stops UIE_WaitAndActivate, so the busy flag is cleared here.
            isActive = false;
        }
        #endregion
        #region UserInteractionEvent
        public void UserInteractionEvent_SFX()
        {
            if (audio_SFX_Enabled)
            {
                isActive = true;
                Play_SFX_General();
            }
        }
        public IEnumerator UIE_WaitAndActivate(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            isActive = false;
        }
        #endregion

        private void Play_SFX_General()
        {
            // The int overload of Random.Range excludes the maximum, so the index runs from 0 to
            // Length-1; an empty array gives 0, and indexing then throws.
            int randomClip = Random.Range(0, audio_SFX_Array.Length);
            audio_Source.PlayOneShot(audio_SFX_Array[randomClip]);
            // The wait is the clip length, so a 2.5-second clip keeps isActive true for 2.5
            // seconds.
            StartCoroutine("UIE_WaitAndActivate", audio_SFX_Array[randomClip].length);
        }

        #region AR Events
        public void AR_Event_MarkerFound()
        {
        }

        public void AR_Event_MarkerLost()
        {
        }
        #endregion
        private void Play_SFX_InitialRecognition()
        {

        }
    }
}
