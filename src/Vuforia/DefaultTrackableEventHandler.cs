/*
 * Shows or hides the content under a Vuforia target as tracking changes and forwards each change
 * to a set of Interactable managers. Start registers this handler with the TrackableBehaviour on
 * the same object. Each later status change enables or disables every child renderer and collider,
 * plus child canvases when marker_HasCanvasChild is set. It then calls marker found or marker lost
 * on each manager in interactable_Managers.
 */
using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom handler that implements the ITrackableEventHandler interface.
    /// </summary>
    public class DefaultTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
    {
        #region PRIVATE_MEMBER_VARIABLES

        private TrackableBehaviour mTrackableBehaviour;

        // DISABLE/ENABLE SCRIPT REFERENCE
        public Interactable.Manager[] interactable_Managers;

        // CHECK IF THE MARKER CAN INTERACT WITH (ENABLE/DISABLE) CHILD CANVAS
        public bool marker_HasCanvasChild;

        #endregion
        #region "UNITY FUNCTIONS"
        void Start()
        {
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            // Without a TrackableBehaviour on this object the handler is never registered, so no
            // status change reaches it.
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }
        }
        #endregion
        #region "CUSTOM FUNCTIONS"
        #region "AR EVENTS" 

        void AR_RecognitionEvent()
        {
            foreach (Interactable.Manager manager in interactable_Managers)
            {
                manager.AR_Event_MarkerFound();
            }
        }
        void AR_LostEvent()
        {
            foreach (Interactable.Manager manager in interactable_Managers)
            {
                manager.AR_Event_MarkerLost();
            }
        }

        #endregion
        #region "VUFORIA FUNCTIONS"

        /// <summary>
        /// Implementation of the ITrackableEventHandler function called when the
        /// tracking state changes.  
        /// </summary>
        public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
        {
            // Only the new status is checked, so a change between two found statuses, such as
            // DETECTED to TRACKED, runs the found path and the managers' marker found again.
            if (newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.TRACKED ||
                newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
            {
                // Visibility is set before the managers are told, so they act on content that is
                // already shown.
                OnTrackingFound();
                // ACTIVATE "<=== UI ELEMENTS ===>" AFTER MARKER RECOGNITION EVENT
                AR_RecognitionEvent();
            }
            else
            {
                // Any other status counts as lost.
                OnTrackingLost();
                // DEACTIVATE "<=== UI ELEMENTS ===>" AFTER MARKER LOST EVENT
                AR_LostEvent();
            }
        }
        #endregion

        private void OnTrackingFound()
        {
            UnityEngine.Debug.Log("AspV:  Marker Found:  " + mTrackableBehaviour.TrackableName);

            // Passing true includes components on inactive children, so their enabled state is set
            // too and holds once their objects are activated.
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
            Canvas[] canvas = GetComponentsInChildren<Canvas>(true);

            // Enable rendering:
            foreach (Renderer component in rendererComponents)
            {
                component.enabled = true;
            }

            // Enable colliders:
            foreach (Collider component in colliderComponents)
            {
                component.enabled = true;
            }

            // CHECK IF OBJECT HAS CANVAS CHILD
            if (marker_HasCanvasChild)
            {
                // Enable canvas':
                foreach (Canvas component in canvas)
                {
                    // Canvases are switched only when marker_HasCanvasChild is set; otherwise they
                    // keep their current state on both found and lost.
                    component.enabled = true;
                }
            }
        }

        private void OnTrackingLost()
        {
            // Mirrors OnTrackingFound with every switch set to false.
            UnityEngine.Debug.Log("AspV:  Marker Lost:  " + mTrackableBehaviour.TrackableName);

            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
            Canvas[] canvas = GetComponentsInChildren<Canvas>(true);

            // Disable rendering:
            foreach (Renderer component in rendererComponents)
            {
                component.enabled = false;
            }

            // Disable colliders:
            foreach (Collider component in colliderComponents)
            {
                component.enabled = false;
            }

            // CHECK IF OBJECT HAS CANVAS CHILD
            if (marker_HasCanvasChild)
            {
                // Disable canvas':
                foreach (Canvas component in canvas)
                {
                    component.enabled = false;
                }
            }
        }
        #endregion
    }
}
