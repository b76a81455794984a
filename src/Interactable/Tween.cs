/*
 * Plays DOTween animations on this object's transform for two events. A user interaction runs up
 * to three punch tweens (position, rotation, scale) configured by TweenProperty entries. A marker
 * found either flies the object along a path built from child transforms while scaling it up from
 * zero, or bounces it. isActive is set true when an animation starts and false when it ends,
 * through a completion callback or a coroutine that waits for the longest punch. Start must run
 * before either event, since it builds the path, applies the shared time and records the resting
 * scale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

namespace Interactable
{
    public class Tween : MonoBehaviour
    {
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

        // APP-REFLECT VALUES
        public bool ar_HasInitialRecognitionEvent;
        public bool ar_HasRecognitionBounce;
        public bool ar_HasRecognitionPath;
        public Transform ar_RecognitionPath_Parent;
        /// <summary>
        /// Serialized points are kept; Start appends the world position of each direct child of
        /// ar_RecognitionPath_Parent after them, in hierarchy order, so the path runs through any
        /// preset points first.
        /// </summary>
        public List<Vector3> ar_RecognitionPath_Path = new List<Vector3>();
        public float ar_RecognitionPath_Time;
        /// <summary>
        /// Resting local scale captured in Start; the path entrance scales from zero back up to it.
        /// </summary>
        Vector3 ar_StartScale;

        // DOTWEEN
        public bool dt_Tween_Enabled;
        public bool dt_Tween_UseStandardTime ;
        public float dt_Tween_StandardTime;
        float dt_TweenTime_Longest;
        public TweenProperty dt_PunchPosition;
        public TweenProperty dt_PunchRotation;
        public TweenProperty dt_PunchScale;
        #endregion
        #region "UNITY FUNCTIONS"
        private void Start()
        {
            if (ar_HasRecognitionPath)
            {
                DOTween_CreatePath(ar_RecognitionPath_Parent, ar_RecognitionPath_Path);
            }

            // When on, the single standard time replaces the time of all three punch properties,
            // which also sets how long UIE_Tween waits before clearing isActive.
            if (dt_Tween_UseStandardTime)
            {
                dt_PunchPosition.tweenTime = dt_Tween_StandardTime;
                dt_PunchRotation.tweenTime = dt_Tween_StandardTime;
                dt_PunchScale.tweenTime = dt_Tween_StandardTime;
            }
            ar_StartScale = transform.localScale;
        }

        #endregion

        #region "CUSTOM FUNCTIONS"

        #region "SETUP TWEENS"
        private void DOTween_CreatePath(Transform pathParent, List<Vector3> path)
        {
            foreach (Transform pathPos in pathParent)
            {
                path.Add(pathPos.position);
            }
        }

        #endregion
        #region "USER INTERACTION EVENTS"
        public void UserInteractionEvent_Tween()
        {
            // THIS IS USED IN/CALLED FROM THE UIO TRACKING CLASS
            UIE_Tween();
        }
        public void UIE_Tween()
        {
            // CHECK IF APP-REFLECT TWEEN IS ENABLED
            if (dt_Tween_Enabled)
            {
                isActive = true;

                // CAPTURE LONGEST TWEEN TIME
                float dt_LongestTween = 0;

                // CHECK IF ANY TWEENS ARE ENABLED
                // AND PLAY THEM IF ENABLED
                if (dt_PunchPosition.enabled)
                {
                    // Punch with vibrato 10 and elasticity 1; the axis vector holds the multiplier
                    // on each chosen axis and zero elsewhere.
                    transform.DOPunchPosition(Tools_Convert_AxisGroupToVector3(dt_PunchPosition.axisGroup, dt_PunchPosition.multiplier, false), dt_PunchPosition.tweenTime, 10, 1f);
                    dt_LongestTween = Mathf.Max(dt_LongestTween, dt_PunchPosition.tweenTime);
                }
                if (dt_PunchRotation.enabled)
                {
                    transform.DOPunchRotation(Tools_Convert_AxisGroupToVector3(dt_PunchRotation.axisGroup, dt_PunchRotation.multiplier, false), dt_PunchRotation.tweenTime, 10, 1);
                    dt_LongestTween = Mathf.Max(dt_LongestTween, dt_PunchRotation.tweenTime);
                }
                if (dt_PunchScale.enabled)
                {
                    // Scale passes true so the punch size is relative to the current local scale
                    // rather than a fixed amount.
                    transform.DOPunchScale(Tools_Convert_AxisGroupToVector3(dt_PunchScale.axisGroup, dt_PunchScale.multiplier, true), dt_PunchScale.tweenTime, 10, 1);
                    dt_LongestTween = Mathf.Max(dt_LongestTween, dt_PunchScale.tweenTime);
                }
                // Example: position at 0.5 s and scale at 1.2 s enabled gives 1.2 s, the time
                // after which isActive is cleared.
                dt_TweenTime_Longest = dt_LongestTween;

                // WAIT FOR ANIMATION TO END ( <isActive> )
                if (dt_PunchPosition.enabled || dt_PunchRotation.enabled || dt_PunchScale.enabled)
                {
                    // The coroutine is started by name, so the string must match the method name
                    // exactly; a rename is not caught at compile time.
                    StartCoroutine("UIE_WaitAndActivate", dt_TweenTime_Longest);
                }
                else if (!dt_PunchPosition.enabled && !dt_PunchRotation.enabled && !dt_PunchScale.enabled)
                {
                    // With tweening on but no punch enabled nothing plays, so isActive is cleared
                    // at once.
                    isActive = false;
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
        public void UIE_ActivateAfterTween()
        {
            Debug.Log("ACTIVE 001:  " + isActive);
            isActive = false;
            Debug.Log("ACTIVE 002:  " + isActive);
        }
        public void AR_Event_MarkerFound()
        {
            // ACTIVATE AFTER MARKER RECOGNITION
            if (dt_Tween_Enabled)
            {
                // The path entrance takes priority over the bounce; only one of the two runs per
                // marker found.
                isActive = true;

                // BOUNCE/POP IN
                if (ar_HasRecognitionPath)
                {
                    // SEQUENCE SCALE/RIG TRANSFORM
                    // BOUNCE IN
                    transform.DOPath(ar_RecognitionPath_Path.ToArray(), ar_RecognitionPath_Time, PathType.CatmullRom, PathMode.Full3D, 10, Color.blue).OnComplete(UIE_ActivateAfterTween);

                    //SCALE IN
                    transform.localScale = Vector3.zero;
                    // The object snaps to zero scale and grows back to its resting scale over the
                    // same time as the path, so it appears to fly in; only the path tween's
                    // completion clears isActive.
                    transform.DOScale(ar_StartScale, ar_RecognitionPath_Time);
                }
                // BOUNCE/POP IN
                else if (ar_HasRecognitionBounce)
                {
                    // SEQUENCE SCALE/RIG TRANSFORM
                    // BOUNCE IN
                    transform.DOPunchScale((transform.localScale * 0.86f), 1, 10, 1);
                    // Both punches last 1 s, sized from the current scale (0.86 of it) and
                    // rotation (half of each Euler angle); only the rotation punch's completion
                    // clears isActive.
                    transform.DOPunchRotation((transform.localEulerAngles * 0.5f), 1, 10, 1).OnComplete(UIE_ActivateAfterTween);
                }
                else
                {
                    isActive = false;
                }
            }
        }
        public void AR_Event_MarkerLost()
        {
        }
        #endregion
        #region "CLASS FUNCTIONS"

        /// <summary>
        /// Builds the punch vector from the chosen axes. With returnValues false each chosen axis
        /// gets the multiplier, e.g. x and z with 2 give (2, 0, 2). With it true each chosen axis
        /// gets its local scale times the multiplier, e.g. scale (1, 2, 1), x and y, 0.5 give (0.5,
        /// 1, 0). Unchosen axes stay 0.
        /// </summary>
        private Vector3 Tools_Convert_AxisGroupToVector3(AxisGroup axisGroup, float multiplier, bool returnValues)
        {
            Vector3 returnVector = Vector3.zero;
            if (!returnValues)
            {
                returnVector = new Vector3(System.Convert.ToInt32(axisGroup.x), System.Convert.ToInt32(axisGroup.y), System.Convert.ToInt32(axisGroup.z));

                if (returnVector.x == 1)
                {
                    returnVector.x *= multiplier;
                }
                if (returnVector.y == 1)
                {
                    returnVector.y *= multiplier;
                }
                if (returnVector.z == 1)
                {
                    returnVector.z *= multiplier;
                }
            }
            if (returnValues)
            {
                if (axisGroup.x)
                {
                    returnVector.x = transform.localScale.x * multiplier;
                }
                if (axisGroup.y)
                {
                    returnVector.y = transform.localScale.y * multiplier;
                }
                if (axisGroup.z)
                {
                    returnVector.z = transform.localScale.z * multiplier;
                }
            }
            
            return returnVector;
        }

        #endregion
        #endregion
    }
    [System.Serializable]
    public class AxisGroup
    {
        public bool x;
        public bool y;
        public bool z;
    }
    [System.Serializable]
    public class TweenProperty
    {
        [Tooltip("Is this type of Tween enabled?")]
        [SerializeField]
        public bool enabled;

        [Tooltip("How much will this Tween tween?")]
        [SerializeField]
        public float multiplier;

        [Tooltip("Which axis should this Tween tween on?")]
        [SerializeField]
        public AxisGroup axisGroup;

        [Tooltip("How long should this Tween tween for?")]
        [SerializeField]
        public float tweenTime;
    }
}
