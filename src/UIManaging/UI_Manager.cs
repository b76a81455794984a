/*
 * Picks a layout for the current aspect ratio and passes it to a list of UI items whenever the
 * screen orientation changes. Start records the orientation and applies the layout once. Update
 * checks Screen.orientation every frame and applies the layout again when it changes. Each apply
 * first sets aspectRatios_Current and then calls OrientationChange with it on every entry in
 * uiItems. AspectRatio and UIItem_Positioning are serializable data holders that are filled in the
 * inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using UIManaging;

namespace UIManaging
{
    public class UI_Manager : MonoBehaviour {

        public List<UIItem> uiItems = new List<UIItem>();
        public List<AspectRatio> aspectRatios = new List<AspectRatio>();

        ScreenOrientation screenOrientation;

        public AspectRatio aspectRatios_Current;

        // Use this for initialization
        void Start () {
            screenOrientation = Screen.orientation;

            UI_SwitchOrientation();
        }
        
        // Update is called once per frame
        void Update () {

            //Update UI elements when an orientation change is detected
            if (Screen.orientation != screenOrientation)
            {
                UI_SwitchOrientation();
            }

            // The orientation is stored after the check, so one change triggers only one reapply.
            screenOrientation = Screen.orientation;
        }

        void UI_SwitchOrientation()
        {
            //Detect the current aspect ratio
            DetectAspectRatio();

            //Call the positioning function on the current aspect
            foreach (UIItem uiItem in uiItems)
            {
                uiItem.OrientationChange(aspectRatios_Current);
            }
        }

        void DetectAspectRatio()
        {
            //Get and convert screen width and height values
            float screen_Width = Screen.width;
            float screen_Height = Screen.height;

            float value = 0;

            // On a square screen neither branch runs, so the previous aspectRatios_Current is
            // kept.
            if (screen_Height > screen_Width)
            {
                value = (screen_Height/screen_Width) * 10;
                value = Mathf.Round(value);
                value = value / 10;

                // In portrait this always takes the entry with id "16:9", whatever the ratio is.
                // List.Find returns null if no such entry exists.
                aspectRatios_Current = aspectRatios.Find(x => x.id == "16:9");
            }
            else if (screen_Width > screen_Height)
            {
                // The ratio is rounded to one decimal so it can equal a value set in the
                // inspector. For example, 1920 by 1080 gives 1.777, times 10 is 17.77, which
                // rounds to 18, giving 1.8.
                value = (screen_Width / screen_Height) * 10;
                value = Mathf.Round(value);
                value = value / 10;

                foreach (AspectRatio aspectRatio in aspectRatios)
                {
                    // This is an exact float comparison. If several entries match, the last one
                    // wins, and if none matches, the previous selection stays.
                    if (value == aspectRatio.aspectRatio)
                    {
                        aspectRatios_Current = aspectRatio;
                    }
                }
            }
        }
    }

    [System.Serializable]
    public class AspectRatio
    {
        public string id;
        public float aspectRatio;

        UIItem_Positioning windowLeftRep;

        public UIItem_Positioning windowLeft;
        public UIItem_Positioning windowRight;
        public UIItem_Positioning windowCentre;
    }

    [System.Serializable]
    public class UIItem_Positioning
    {
        public Vector2 portrait_Position;
        public Vector2 portrait_Scale;

        public Vector2 landscape_Position;
        public Vector2 landscape_Scale;

        float portrait_TweenSpeed = 0.24f;
        float landscape_TweenSpeed = 0.74f;
    }

}
