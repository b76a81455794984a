/*
 * Drives the main menu. It builds a grid of app icons from an AppGallery list, fills the selected
 * and featured popups from the chosen entry, and hands the chosen name to the bundle manager as
 * bundleName. The intro coroutines play title sounds, fade the loading screen and then set
 * appGalleries_SetupReady on the bundle manager. DOTween animates the logo, the background and
 * each icon's alpha. UI_LoadAndInstantiate_AppIcons must run before AppPopup_Open or
 * UI_DisplayIcons, because both rely on appGalleries and on the rectTransform and image it assigns
 * to each entry.
 */
using System.Collections;
using System.Collections.Generic;
using DateTimeExtensionMethods;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AspV_UI_Script : MonoBehaviour
{

    public AspV_BundleManager_Script bundleManager;

    public void DeActivate_GameObject(GameObject gamOb)
    {
        gamOb.SetActive(false);
    }


    #region New Aspect 2.0 system
    
    public List<AppGallery> appGalleries = new List<AppGallery>();

    public RectTransform ui_IntroLoading_Screen;
    public GameObject ui_IntroScreen;
    public Image ui_Aspect_IntroAnimation;
    public GameObject ui_Aspect_EvteTo_Blocker;
    public UI_TweenableItem ui_AspectLogo;
    public Image ui_IntroBG;
    public AudioSource ui_AudioSource;
    public AudioClip[] ui_Title_AudioClips;
    public GameObject ui_HelpGuide;

    public bool ui_InitialAppRun;

    public Transform ui_AppIcons_Parent;
    public RectTransform ui_AppIcons_Prefab;
    public AppGallery appGallery_Current;
    public AppGallery appGallery_Featured;

    /// <summary>
    /// The same distance is used between neighbouring icons in a row and between rows.
    /// </summary>
    private float ui_AppIcons_Spacing = 332;
    private int ui_AppIcons_PerLine = 3;

    public RectTransform ui_AppIcons_InitialPos;

    public AppPopup ui_Popup_Selected;
    public AppPopup ui_Popup_Featured;




    void Start()
    {


        // GetString returns an empty string for a key never written, so only the first launch
        // stores the key and sets ui_InitialAppRun; later launches leave it false.
        if (PlayerPrefs.GetString("initial-app-run") == string.Empty)
        {
            PlayerPrefs.SetString("initial-app-run", "no");
            ui_InitialAppRun = true;
        }

        Screen.orientation = ScreenOrientation.AutoRotation;

    }


    void Update()
    {
    }






    IEnumerator UI_Intro()
    {
        
        // UI_Intro plays clip 0 and UI_DisplayMainMenu plays clip 1, so ui_Title_AudioClips needs
        // at least two entries.
        ui_AudioSource.PlayOneShot(ui_Title_AudioClips[0], 0.48f);

        yield return new WaitForSeconds(4f);

        bundleManager.appGalleries_SetupReady = true;
    }

    IEnumerator UI_Intro_Loading()
    {
        int fadeOutTime = 1;
        ui_IntroBG.gameObject.SetActive(false);
        ui_IntroLoading_Screen.gameObject.SetActive(true);

        yield return new WaitForSeconds(4f);

        DeActivate_GameObject(ui_IntroScreen.gameObject);

        // The fades run together, so one fadeOutTime covers them all.
        UI_FadeAllChildren(ui_IntroLoading_Screen, 0f, fadeOutTime);
        yield return new WaitForSeconds(fadeOutTime);

        bundleManager.appGalleries_SetupReady = true;

        // The screen is deactivated only after the wait, so the children's fade-out stays visible
        // to the end.
        ui_IntroLoading_Screen.gameObject.SetActive(false);
    }

    IEnumerator UI_DisplayMainMenu()
    {
        ui_Aspect_IntroAnimation.gameObject.SetActive(false);
        ui_Aspect_EvteTo_Blocker.gameObject.SetActive(false);
        ui_AspectLogo.item.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.18f);

        ui_AspectLogo.item.DOLocalMove(ui_AspectLogo.posIn, 0.62f).SetEase(Ease.InOutQuad);
        ui_AspectLogo.item.DOSizeDelta(ui_AspectLogo.scaleIn, 0.62f).SetEase(Ease.InOutQuad);

        ui_AudioSource.PlayOneShot(ui_Title_AudioClips[1], 0.46f);
        ui_IntroBG.DOFade(0f, 0.46f).OnComplete(() => DeActivate_GameObject(ui_IntroBG.gameObject));

        yield return new WaitForSeconds(0.38f);
  
        // Icons fade in 0.08 s apart; with six galleries, the last one starts 0.4 s after the
        // first.
        StartCoroutine("UI_DisplayIcons", 0.08f);
    }


    IEnumerator UI_DisplayIcons(float waitTime)
    {

        foreach (var appG in appGalleries)
        {
            // Keeps the icon's RGB and tweens only its alpha to 1 over 0.62 s.
            appG.image.DOColor(new Color(appG.image.color.r, appG.image.color.g, appG.image.color.b, 1f), 0.62f).SetEase(Ease.InOutQuad);
            yield return new WaitForSeconds(waitTime);
        }

    }

    public void SkipIntro()
    {
        // Puts the logo at its final position and size at once instead of tweening, then fades in
        // the icons with a zero wait between them.
        ui_AspectLogo.item.gameObject.SetActive(true);
        ui_AspectLogo.item.localPosition = ui_AspectLogo.posIn;
        ui_AspectLogo.item.sizeDelta = ui_AspectLogo.scaleIn;

        StartCoroutine("UI_DisplayIcons", 0f);
    }



    public void UI_LoadAndInstantiate_AppIcons(List<AppGallery> appGalleryList,string featuredAppName)
    {
        // Stores a reference to the caller's list rather than a copy, so changes to that list
        // later show up here too.
        appGalleries = appGalleryList;

        float posX = ui_AppIcons_InitialPos.anchoredPosition.x;
        float posY = ui_AppIcons_InitialPos.anchoredPosition.y;
        int count = 0;
        foreach (var appG in appGalleries)
        {
            // The position is given as world space on an unparented object, and SetParent with
            // worldPositionStays false keeps those values as the local position under
            // ui_AppIcons_Parent.
            appG.rectTransform = Instantiate(ui_AppIcons_Prefab, new Vector3(posX, posY, 0), Quaternion.identity);
            appG.image = appG.rectTransform.GetComponent<Image>();
            appG.image.sprite = appG.thumbnail;
            appG.rectTransform.SetParent(ui_AppIcons_Parent, false);
            appG.script = appG.rectTransform.GetComponent<AspV_AppIcon_Script>();
            appG.script.scene_Name = appG.name;
            appGallery_Current.title = appG.title;
            appGallery_Current.description = appG.description;
            appGallery_Current.website = appG.website;
            
            // With three icons per line, counts 1 and 2 move posX right by 332. At count 3, posX
            // resets and posY drops by 332, so the fourth icon starts a new row at the initial x.
            count++;
            if (count < ui_AppIcons_PerLine)
            {
                posX += ui_AppIcons_Spacing;
            }

            if (count == ui_AppIcons_PerLine)
            {
                posX = ui_AppIcons_InitialPos.anchoredPosition.x;
                posY -= ui_AppIcons_Spacing;
                count = 0;
            }
        }

        foreach (var item in appGalleries)
        {
            Debug.Log(item.name);
        }

        // Find returns null when no name matches featuredAppName, and the next line would then
        // throw, so the featured name must be in the list.
        appGallery_Current = appGalleries.Find(x => x.name == featuredAppName);
        appGallery_Featured = appGallery_Current;
        ui_Popup_Featured.image.sprite = appGallery_Featured.window;
        ui_Popup_Featured.textTitle.text = appGallery_Featured.title;


    }


    public void AppPopup_Open(bool enabled, RectTransform rectTrans, bool featured = false)
    {
        if (enabled)
        {
            if (featured)
            {
                appGallery_Current = appGallery_Featured;
            }
            else
            {
                // Matches the RectTransform sent by the pressed icon's button against the ones
                // assigned during instantiation.
                appGallery_Current = appGalleries.Find(x => x.rectTransform == rectTrans);
            }
            
            ui_Popup_Selected.image.sprite = appGallery_Current.window;
            // Later siblings draw on top, so index 3 puts the popup over the first three siblings,
            // while closing sends it back to index 0, behind them.
            ui_Popup_Selected.rectTransform.SetSiblingIndex(3);
            ui_Popup_Selected.textTitle.text = appGallery_Current.title;
            ui_Popup_Selected.textDescription.text = appGallery_Current.description;

            // Each open overwrites bundleName, so the last popup opened decides its value.
            bundleManager.bundleName = appGallery_Current.name;
        }
        else
        {
            ui_Popup_Selected.rectTransform.SetAsFirstSibling();
        }


    }

    public void AppPopup_OpenWebsite()
    {
        Application.OpenURL(appGallery_Current.website);
    }

    public void AppPopup_OpenMarkersWebsite()
    {
        Application.OpenURL("http://markers.example/");
    }






    #endregion


    /// <summary>
    /// Iterating a Transform visits only its direct children. Each child's Image, if it has one,
    /// fades toward value over time seconds, and the returned count includes children without an
    /// Image.
    /// </summary>
    private int UI_FadeAllChildren(RectTransform parent, float value, float time)
    {
        int count = 0;
        foreach (RectTransform child in parent)
        {
            Image image = child.GetComponent<Image>();
            if (image != null)
            {
                image.DOFade(value, time);
            }
            count++;
        }

        return count;
    }




}
