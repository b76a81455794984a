/*
 * Handles a pointer press on a UI element by acting on its inspector-chosen buttonType. Depending
 * on the type, it starts the bundle manager's DownloadAndLaunch coroutine, opens or closes the app
 * popup through the UI controller, opens a website, or shows or hides target windows. Start finds
 * the UI controller, audio source and bundle manager by object name, so those objects must exist
 * before any press. Only the two start types play the click sound.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AspV_UI_Button_Script : MonoBehaviour, IPointerDownHandler
{

    public enum buttonTypes
    {
        Start,
        AppPopup_Open,
        AppPopup_Close,
        AppPopup_Featured,
        Standard_Open,
        Standard_Close,
        AppPopup_Website,
        AppPopup_Markers,
        Multi_Close,
        Start_WithData
    }

    public AspV_BundleManager_Script bundleManager;
    public AspV_UI_Script uiController;

    public RectTransform rectTransform;

    public buttonTypes buttonType;
    public AudioSource audioSource;
    public AudioClip audioClip;

    // START //
    /// <summary>
    /// This is the variable/RectTransform that will be Enabled/Disabled when opening/closing ui windows.
    /// </summary>
    [Tooltip("This is the variable/RectTransform that will be Enabled/Disabled when opening/closing ui windows.")]
    public RectTransform ui_TargetWindow;

    /// <summary>
    /// List of variables for the multile windows that will be Enabled/Disabled when opening/closing ui windows.
    /// </summary>
    public RectTransform[] ui_MultiTargetWindows;
    // END //



    // Use this for initialization
    void Start()
    {
        // GameObject.Find returns null when no active object has that name, and calling
        // GetComponent on that null would then throw. The scene therefore needs a UICamera that
        // carries both AspV_UI_Script and an AudioSource.
        uiController = GameObject.Find("UICamera").GetComponent<AspV_UI_Script>();
        audioSource = GameObject.Find("UICamera").GetComponent<AudioSource>();

        bundleManager = GameObject.Find("BundleManager").GetComponent<AspV_BundleManager_Script>();
        // This is the key AppPopup_Open matches against each AppGallery.rectTransform, so the
        // lookup only succeeds when this component sits on the instantiated icon object itself.
        rectTransform = GetComponent<RectTransform>();
    }


    public void OnPointerDown(PointerEventData eventData)
    {

        switch (buttonType)
        {
            case buttonTypes.Start:
                audioSource.PlayOneShot(audioClip);
                // The coroutine is started by name on the bundle manager, so it runs on that
                // object, and a mismatched name is only noticed at run time.
                bundleManager.StartCoroutine("DownloadAndLaunch");
                break;

            case buttonTypes.Start_WithData:
                audioSource.PlayOneShot(audioClip);
                // The acceptance flag is set and ui_TargetWindow is hidden before the coroutine
                // starts, so this type needs ui_TargetWindow assigned.
                bundleManager.ui_DataWarning_Accepted = true;
                UI_EnableTargetWindow(false);
                bundleManager.StartCoroutine("DownloadAndLaunch");
                break;

            case buttonTypes.AppPopup_Open:
                // Passing this icon's RectTransform lets the controller find the matching gallery
                // entry. The featured variant ignores it and uses appGallery_Featured instead.
                uiController.AppPopup_Open(true, rectTransform, false);
                break;

            case buttonTypes.AppPopup_Close:
                // Closing needs no target: the controller only moves the selected popup to the
                // first sibling position.
                uiController.AppPopup_Open(false, null);
                break;

            case buttonTypes.AppPopup_Featured:
                uiController.AppPopup_Open(true, rectTransform, true);
                break;

            case buttonTypes.Standard_Open:
                UI_EnableTargetWindow(true);
                break;

            case buttonTypes.Standard_Close:
                UI_EnableTargetWindow(false);
                break;

            case buttonTypes.AppPopup_Website:
                uiController.AppPopup_OpenWebsite();
                break;

            case buttonTypes.AppPopup_Markers:
                uiController.AppPopup_OpenMarkersWebsite();
                break;

            case buttonTypes.Multi_Close:
                UI_EnableMultiTargetWindows(false);
                break;

        }

    }

    /// <summary>
    /// Used by Standard_Open, Standard_Close and Start_WithData; a missing ui_TargetWindow makes
    /// these presses throw.
    /// </summary>
    private void UI_EnableTargetWindow(bool state)
    {
        ui_TargetWindow.gameObject.SetActive(state);
    }

    private void UI_EnableMultiTargetWindows(bool state)
    {
        // Only Multi_Close calls this method, so this script only ever hides these windows; each
        // one is also logged.
        foreach (RectTransform item in ui_MultiTargetWindows)
        {
            item.gameObject.SetActive(state);
            Debug.Log(item);
        }

    }
    




}
