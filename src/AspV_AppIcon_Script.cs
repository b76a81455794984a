/*
 * Gives a UI app icon a press handler and a tweened expand and collapse. Start finds the bundle
 * manager and UI controller by object name, caches the icon's audio source and RectTransform, and
 * records the icon's resting position and size. Pressing an unlocked, collapsed icon hands its
 * RectTransform to the UI controller's AppPopup_Open. UI_Maximise and UI_Minimise move and resize
 * the icon with parallel DOTween tweens and flip ui_Expanded.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

//https://answers.unity.com/questions/638303/how-to-check-if-a-ui-element-is-clicked.html

//Allocate as MonoBehaviour class to object to add UI Item functionality
public class AspV_AppIcon_Script : MonoBehaviour, IPointerDownHandler
{

    public AspV_BundleManager_Script bundleManager;
    public AspV_UI_Script uiController;

    AudioSource audioSource;
    public AudioClip audioClip;

    RectTransform rectTransform;

    public string scene_Name;

    bool ui_Locked = false;
    bool ui_Expanded = false;
    public List<Image> images_List = new List<Image>();

    /// <summary>
    /// Start overwrites this with the RectTransform's current sizeDelta, so the 130 by 130 value
    /// only holds before Start runs.
    /// </summary>
    Vector3 ui_Normal_Size = new Vector2(130, 130);
    Vector3 ui_Expanded_Size = new Vector2(250, 250);

    Vector2 ui_Normal_Position;
    Vector2 ui_Expanded_Position = new Vector2(0, 169);

    // Use this for initialization
    void Start ()
    {

    // GameObject.Find returns null when no active object has this name, and the GetComponent call
    // then throws a NullReferenceException.
    bundleManager = GameObject.Find("BundleManager").GetComponent<AspV_BundleManager_Script>();
    uiController = GameObject.Find("UICamera").GetComponent<AspV_UI_Script>();
    audioSource = this.transform.GetComponent<AudioSource>();

        rectTransform = this.transform.GetComponent<RectTransform>();

        ui_Normal_Position = rectTransform.anchoredPosition;

        ui_Normal_Size = rectTransform.sizeDelta;
	}

    public void OnPointerDown(PointerEventData eventData)
    {

        if (ui_Locked == false)
        {
            //Only executes when AppIcon is NOT already expanded
            if (ui_Expanded == false)
            {
                uiController.AppPopup_Open(true, rectTransform, false);       
            }

            //Only executes when AppIcon IS expanded
            else if (ui_Expanded == true)
            {
                
            }
        }
    }

    void UI_Minimise()
    {

        audioSource.PlayOneShot(audioClip, 0.62f);

        rectTransform.DOAnchorPos(ui_Normal_Position, 0.56f).SetEase(Ease.InOutSine);

        rectTransform.DOSizeDelta(ui_Normal_Size, 0.56f).SetEase(Ease.InOutSine);

        ui_Expanded = false;
    }

    void UI_Maximise()
    {

        bundleManager.bundleName = scene_Name;

        // Making the icon the last sibling makes Unity UI draw it above its siblings while it
        // grows.
        rectTransform.SetAsLastSibling();

        audioSource.PlayOneShot(audioClip, 0.62f);

        rectTransform.DOAnchorPos(ui_Expanded_Position, 0.56f).SetEase(Ease.InOutSine);

        rectTransform.DOSizeDelta(ui_Expanded_Size, 0.56f).SetEase(Ease.InOutSine);

        // This is set as soon as the tweens start, not when they finish.
        ui_Expanded = true;
    }
}
