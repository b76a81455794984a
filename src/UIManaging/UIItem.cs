/*
 * Moves and scales a UI RectTransform between portrait and landscape layouts. The layout for this
 * item is fetched from an AspectRatio object by reflection. OrientationChange tweens to it
 * according to the current Screen.orientation, while OrientationChange_Editor sets it instantly
 * for an orientation passed in. Both record isPortrait.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace UIManaging
{
    public class UIItem : MonoBehaviour
    {
        // Use this for initialization
        public RectTransform item;

        // ASSIGN BOOL VALUE
        public bool isPortrait;

        // ASSIGN FLOAT VALUES
        private float portrait_TweenSpeed = 0.24f;
        /// <summary>
        /// Portrait moves take 0.24 s, landscape moves 0.74 s.
        /// </summary>
        private float landscape_TweenSpeed = 0.74f;

        // ASSIGN PORTRAIT VALUES
        public Vector2 portrait_Position;
        public Vector2 portrait_Scale;

        // ASSIGN LANDSCAPE VALUES
        public Vector2 landscape_Position;
        public Vector2 landscape_Scale;

        // ASSIGN UI ITEM VALUES
        public uiItemTypes ui_ItemType;

        void Start()
        {

        }

        /// <summary>
        /// Uses the name of ui_ItemType as the name of a public field on the AspectRatio instance,
        /// so each enum value needs a field of exactly that name holding a UIItem_Positioning;
        /// otherwise the lookup or the cast throws.
        /// </summary>
        void AssignOrientationInfo(AspectRatio aspectRatio)
        {
            // CAST FIELD FROM REFLECTION
            UIItem_Positioning positioning = (UIItem_Positioning)aspectRatio.GetType().GetField(ui_ItemType.ToString()).GetValue(aspectRatio);

            // ASSIGN VALUES
            portrait_Position = positioning.portrait_Position;
            portrait_Scale = positioning.portrait_Scale;
            landscape_Position = positioning.landscape_Position;
            landscape_Scale = positioning.landscape_Scale;
        }

        // RUNS WHEN THE SCREEN ORIENTATION CHANGES [STARTUP/SWITCH] FROM [LANDSCAPE/PORTRAIT]
        public void OrientationChange(AspectRatio aspectRatio)
        {
            // GET INFO
            AssignOrientationInfo(aspectRatio);

            // CHECK SCREEN ORIENTATION
            switch (Screen.orientation)
            {
                // Unknown, and the face-up and face-down orientations that have no case, leave the
                // item where it is, though the stored positions are still refreshed.
                case ScreenOrientation.Unknown:
                    break;
                case ScreenOrientation.Portrait:
                case ScreenOrientation.PortraitUpsideDown:
                    item.DOAnchorPos(portrait_Position, portrait_TweenSpeed);
                    item.DOScale(portrait_Scale, portrait_TweenSpeed);
                    isPortrait = true;
                    break;
                case ScreenOrientation.LandscapeLeft:
                case ScreenOrientation.LandscapeRight:
                    item.DOAnchorPos(landscape_Position, landscape_TweenSpeed);
                    item.DOScale(landscape_Scale, landscape_TweenSpeed);
                    isPortrait = false;
                    break;
            }
        }

        /// <summary>
        /// Fetches the RectTransform here instead of relying on the item field, and assigns values
        /// directly without tweens.
        /// </summary>
        public void OrientationChange_Editor(ScreenOrientation screenOrientation, AspectRatio aspectRatio)
        {
            // GET INFO
            AssignOrientationInfo(aspectRatio);

            // ASSIGN COMPONENT REFERENCE
            item = GetComponent<RectTransform>();

            // CHECK SCREEN ORIENTATION
            switch (screenOrientation)
            {
                case ScreenOrientation.Portrait:
                case ScreenOrientation.PortraitUpsideDown:
                    item.anchoredPosition = portrait_Position;
                    item.localScale = portrait_Scale;
                    isPortrait = true;
                    break;
                case ScreenOrientation.LandscapeLeft:
                case ScreenOrientation.LandscapeRight:
                    item.anchoredPosition = landscape_Position;
                    item.localScale = landscape_Scale;
                    isPortrait = false;
                    break;
            }
        }
    }
}
