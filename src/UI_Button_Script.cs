/*
 * Handles presses on a UI button, choosing the action from buttonType: loading the menu scene,
 * toggling one or several popups, or stepping through a list of pages with wraparound. A button
 * may also pulse in size forever as an attractor. Disabled matches no case, so its presses do
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using DG.Tweening;

public class UI_Button_Script : MonoBehaviour, IPointerDownHandler
{
    // HOLD ENUMS
    public enum buttonTypes { Disabled, LoadMenu, Popup, Previous, Next };

    // HOLD INT VALUES
    [SerializeField]
    public int scenes_IndexNo;

    // HOLD BOOL VALUES
    public bool ui_HasMultiplePopups;
    public bool ui_ClosesOtherPopups;
    public bool ui_AttractorEnabled;

    // HOLD GO VALUES
    public GameObject ui_Popup;
    public GameObject[] ui_Popups;
    public GameObject[] ui_OtherPopups;

    // HOLD RT VALUES
    public RectTransform ui_pageParent;
    public RectTransform ui_LoadingAspect;

    // HOLD ENUM TYPE VALUES
    public buttonTypes buttonType;

    // CACHE
    private RectTransform rectTransform;

    // HOLD COMPLEXED VALUES
    public List<RectTransform> ui_pages = new List<RectTransform>();

    // HOLD STRING VALUES
    public string sceneName;

    // Use this for initialization
    void Start()
    {
        // ASSIGN OBJECT'S NON-MONOBEHAVIOR COMPONENTS
        rectTransform = transform.GetComponent<RectTransform>();

        if (ui_AttractorEnabled)
        {
            // Grows the size by a quarter, e.g. 100 x 40 becomes 125 x 50, and yo-yos back and
            // forth every 0.52 s with no end.
            Vector2 attractSize = rectTransform.sizeDelta + (rectTransform.sizeDelta / 4);
            rectTransform.DOSizeDelta(attractSize, 0.52f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);
        }
    }

    #region "USER INPUT FUNCTIONS"

    public void OnPointerDown(PointerEventData eventData)
    {
        // DETERMINE FUNCTION BY VALUE TYPE
        switch (buttonType)
        {
            case buttonTypes.LoadMenu:
                // The loading overlay is shown before the scene load starts, using the fixed name
                // Menu_Scene.
                ui_LoadingAspect.gameObject.SetActive(true);
                Application.LoadLevel("Menu_Scene");
                break;

            case buttonTypes.Popup:
                // SHOW POPUP UI WINDOW
                if (!ui_HasMultiplePopups)
                {
                    ui_Popup.SetActive(!ui_Popup.activeSelf);
                }
                else if (ui_HasMultiplePopups)
                {
                    // Each popup is toggled on its own, so popups in mixed states each flip rather
                    // than all becoming shown.
                    foreach (GameObject popup in ui_Popups)
                    {
                        // SHOW POPUP
                        popup.SetActive(!popup.activeSelf);
                    }
                }

                // CLOSE OTHER POPUPS
                if (ui_ClosesOtherPopups)
                {
                    UI_CloseOtherPopups();
                }
                break;

            case buttonTypes.Previous:
            case buttonTypes.Next:
                UI_Popup_ChangePage();
                break;
        }
    }

    #endregion
    #region "UI FUNCTIONS"

    private void UI_CloseOtherPopups()
    {
        foreach (GameObject popup in ui_OtherPopups)
        {
            // Hides every listed popup except ui_Popup itself.
            if (popup != ui_Popup.gameObject)
            {
                popup.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hides every active page and remembers the index of the last one, then shows its neighbour
    /// with wraparound. With three pages, page 2 active and Next sets the index to -1 then 0, and
    /// page 0 with Previous sets it to 3 then 2. With no page active the index stays 0, so Next
    /// shows page 1 and Previous the last page. The list needs at least one page.
    /// </summary>
    private void UI_Popup_ChangePage()
    {
        // GET CURRENT PAGE INDEX VALUE
        int c_index = 0;
        for (int i = 0; i < ui_pages.Count; i++)
        {
            if (ui_pages[i].gameObject.activeSelf)
            {
                c_index = i;
                ui_pages[i].gameObject.SetActive(false);
            }
        }

        // SET NEXT INDEX VALUE
        int nextValue = 0;
        if (buttonType == buttonTypes.Previous)
        {
            nextValue = -1;
            if (c_index == 0)
            {
                c_index = ui_pages.Count;
            }
        }
        else if (buttonType == buttonTypes.Next)
        {
            nextValue = 1;
            if (c_index == ui_pages.Count - 1)
            {
                c_index = -1;
            }
        }
        c_index += nextValue;
        // SET PAGE VALUE
        ui_pages[c_index].gameObject.SetActive(true);
    }

    #endregion
}
