/*
 * Sends user interaction and AR marker events to the Tween, SFX, UI and Anim components on the
 * same GameObject. Awake finds them, then finds the ARMechanics object, so both must exist before
 * any event arrives. An interaction is dropped while any component reports isActive. Marker events
 * pass on only while ar_Mechanics.arEnabled is true.
 */
using UnityEngine;

namespace Interactable
{
    public class Manager : MonoBehaviour
    {
        ARMechanics_Script ar_Mechanics;
        MonoBehaviour[] scripts;

        public Tween tween;
        public SFX sfx;
        public UI ui;
        public Anim anim;

        private void Awake()
        {
            scripts = transform.GetComponents<MonoBehaviour>();

            foreach (MonoBehaviour script in scripts)
            {
                // The test is an exact type match, so subclasses are not picked up; if a type
                // appears twice, the later one wins, and a field keeps its Inspector value when
                // none is found.
                if (script.GetType() == typeof(Tween))
                {

                    tween = (Tween)script;
                }
                else if (script.GetType() == typeof(SFX))
                {


                    sfx = (SFX)script;
                }
                else if (script.GetType() == typeof(UI))
                {


                    ui = (UI)script;
                }
                else if (script.GetType() == typeof(Anim))
                {


                    anim = (Anim)script;
                }
            }

            // GameObject.Find looks only at active objects named ARMechanics; if it finds none,
            // this line throws.
            ar_Mechanics = GameObject.Find("ARMechanics").GetComponent<ARMechanics_Script>();
        }

        public void UserInteractionEvent()
        {
            // A new interaction is ignored until every busy flag has cleared, so effects do not
            // overlap.
            if (!IsActive())
            {
                if (tween != null)
                    tween.UserInteractionEvent_Tween();
                if (sfx != null)
                    sfx.UserInteractionEvent_SFX();
                if (ui != null)
                    ui.UserInteractionEvent_UI();
                if (anim != null)
                    anim.UserInteractionEvent_Anim();
            }
        }

        private bool IsActive()
        {
            var result = false;

            // && binds tighter than ||, so each component is null-checked before its flag is read.
            if (tween != null && tween.isActive || sfx != null && sfx.isActive || ui != null && ui.isActive || anim != null && anim.isActive)
            {
                result = true;
            }

            return result;
        }

        #region AR
        public void AR_Event_MarkerFound()
        {
            if (ar_Mechanics.arEnabled)
            {
                if (tween != null)
                    tween.AR_Event_MarkerFound();
                if (sfx != null)
                    sfx.AR_Event_MarkerFound();
                if (ui != null)
                    ui.AR_Event_MarkerFound();
                if (anim != null)
                    anim.AR_Event_MarkerFound();
            }
        }

        public void AR_Event_MarkerLost()
        {
            if (ar_Mechanics.arEnabled)
            {
                if (tween != null)
                    tween.AR_Event_MarkerLost();
                if (sfx != null)
                    sfx.AR_Event_MarkerLost();
                if (ui != null)
                    ui.AR_Event_MarkerLost();
                if (anim != null)
                    anim.AR_Event_MarkerLost();
            }
        }
        #endregion
    }
}
