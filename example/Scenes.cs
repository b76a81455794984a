/*
 * Builds each scene's objects in code when it loads: Player hooks Build to scene loading, and
 * Build makes the menu for Menu_Scene and the AR experience for every other scene name. Small
 * helpers create UI objects, plain objects, labels, pictures, silent clips and buttons. Menu,
 * Experience, ScreenUi and Motion then wire the created objects into the scripts' inspector
 * fields. ServerUrl must be set before the menu is built, because the bundle manager's server
 * addresses are made from it.
 */
using System;
using System.Linq;
using Interactable;
using UIManaging;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;

/// <summary>
/// Builds each scene's objects with their inspector values when the scene loads, as the player
/// does from the scene files. Names are those the scripts Find.
/// </summary>
public static class Scenes
{
    /// <summary>The content server's address: a file:// URL ending in '/'.</summary>
    public static string ServerUrl;

    /// <summary>
    /// Any name other than Menu_Scene is built as an experience, and the load mode is not looked
    /// at.
    /// </summary>
    public static void Build(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "Menu_Scene") Menu(); else Experience(scene.name);
    }

    /// <summary>
    /// RectTransform goes first in the component list so the object is a UI element, and a null
    /// parent makes it a root. SetParent with false keeps the local values. The object is switched
    /// off only after its components exist, since new GameObjects start active.
    /// </summary>
    static GameObject Ui(string name, Transform parent, float x = 0, float y = 0, bool active = true, params Type[] components)
    {
        GameObject go = new GameObject(name, new[] { typeof(RectTransform) }.Concat(components).ToArray());
        go.transform.SetParent(parent, false);
        ((RectTransform)go.transform).anchoredPosition = new Vector2(x, y);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// A null parent makes a root, where the local position is also the world position.
    /// </summary>
    static GameObject Obj(string name, Transform parent, Vector3 position, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go;
    }

    static Text Label(string name, Transform parent, string text, float y = 0, bool active = true)
    {
        Text label = Ui(name, parent, 0, y, active, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(string name, Transform parent, float x, float y, Color color, bool active = true)
    {
        Image image = Ui(name, parent, x, y, active, typeof(Image)).GetComponent<Image>();
        image.color = color;
        return image;
    }

    /// <summary>
    /// The clip is mono at 44100 Hz, so the length in samples is seconds × 44100: 0.2 s gives 8820
    /// and 4 s gives 176400. No sample data is written.
    /// </summary>
    static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false); }

    static T Button<T>(string name, Transform parent, float x, float y, Action<T> set) where T : Component
    {
        // Each button gets an Image as its graphic before the button script. The callback fills
        // the script's inspector fields before the button is returned, and buttons are created
        // active.
        T button = Ui(name, parent, x, y, true, typeof(Image), typeof(T)).GetComponent<T>();
        set(button);
        return button;
    }

    static AspV_UI_Button_Script MenuButton(string name, Transform parent, AspV_UI_Button_Script.buttonTypes type, RectTransform target = null)
    {
        // Every menu button sits 500 units below its parent's origin, and each one gets its own
        // 0.2 s click clip. The target window is optional.
        return Button<AspV_UI_Button_Script>(name, parent, 0, -500, b => { b.buttonType = type; b.ui_TargetWindow = target; b.audioClip = Clip("Click", 0.2f); });
    }

    static AppPopup Popup(string name, Transform parent, float y)
    {
        // Builds an empty popup root at height y, holding a white window picture and three empty
        // labels at descending heights. AppPopup itself is a plain object that holds these
        // references.
        GameObject popup = Ui(name, parent, 0, y);
        return new AppPopup
        {
            name = name,
            rectTransform = (RectTransform)popup.transform,
            image = Picture("Window", popup.transform, 0, 100, Color.white),
            textTitle = Label("Title", popup.transform, string.Empty, -150),
            textDescription = Label("Description", popup.transform, string.Empty, -250),
            textWebsite = Label("Website", popup.transform, string.Empty, -350)
        };
    }

    #region Menu_Scene

    static void Menu()
    {
        // This AudioSource is the one handed to the UI script as ui_AudioSource further down.
        GameObject uiCamera = new GameObject("UICamera", typeof(AudioSource));
        AspV_UI_Script ui = uiCamera.AddComponent<AspV_UI_Script>();
        AspV_BundleManager_Script manager = new GameObject("BundleManager").AddComponent<AspV_BundleManager_Script>();
        new GameObject("LevelDetector", typeof(LevelDetector));
        Transform canvas = Ui("Canvas", null, 0, 0, true, typeof(Canvas)).transform;

        // The selected popup comes first, so that index 3 draws it above the icons, the featured
        // popup and the help guide, and first sibling puts it behind them.
        ui.ui_Popup_Selected = Popup("Popup_Selected", canvas, 0);
        ui.ui_AppIcons_Parent = Ui("AppIcons", canvas).transform;
        ui.ui_Popup_Featured = Popup("Popup_Featured", canvas, 600);
        GameObject help = Ui("HelpGuide", canvas, 0, 0, false);
        ui.ui_HelpGuide = help;

        // The Start, Close, Website and Markers buttons belong to the selected app's popup, and
        // Featured belongs to the featured popup.
        Transform selected = ui.ui_Popup_Selected.rectTransform;
        MenuButton("StartButton", selected, AspV_UI_Button_Script.buttonTypes.Start);
        MenuButton("CloseButton", selected, AspV_UI_Button_Script.buttonTypes.AppPopup_Close);
        MenuButton("WebsiteButton", selected, AspV_UI_Button_Script.buttonTypes.AppPopup_Website);
        MenuButton("MarkersButton", selected, AspV_UI_Button_Script.buttonTypes.AppPopup_Markers);
        MenuButton("FeaturedButton", ui.ui_Popup_Featured.rectTransform, AspV_UI_Button_Script.buttonTypes.AppPopup_Featured);
        // Both the open and close buttons target the help window. The closing one sits inside it,
        // so it is reachable only while help is shown.
        MenuButton("HelpButton", canvas, AspV_UI_Button_Script.buttonTypes.Standard_Open, (RectTransform)help.transform);
        MenuButton("HelpClose", help.transform, AspV_UI_Button_Script.buttonTypes.Standard_Close, (RectTransform)help.transform);

        // Intro
        GameObject intro = Ui("IntroScreen", canvas);
        ui.ui_IntroScreen = intro;
        ui.ui_IntroBG = Picture("IntroBG", intro.transform, 0, 0, new Color(0, 0, 0, 1));
        ui.ui_Aspect_IntroAnimation = Picture("IntroAnimation", intro.transform, 0, 0, Color.white);
        ui.ui_Aspect_EvteTo_Blocker = Ui("Blocker", intro.transform);
        // The logo starts hidden at its out position (0,1400). Its tween item holds an in pose of
        // (0,800) with 600×200 and an out pose of (0,1400) with 300×100.
        GameObject logo = Ui("Logo", canvas, 0, 1400, false);
        ui.ui_AspectLogo = new UI_TweenableItem { item = (RectTransform)logo.transform, posIn = new Vector2(0, 800), scaleIn = new Vector2(600, 200), posOut = new Vector2(0, 1400), scaleOut = new Vector2(300, 100) };
        GameObject introLoading = Ui("IntroLoadingScreen", canvas, 0, 0, false);
        ui.ui_IntroLoading_Screen = (RectTransform)introLoading.transform;
        Picture("LoadingBG", introLoading.transform, 0, 0, new Color(0, 0, 0, 1));
        Picture("LoadingLogo", introLoading.transform, 0, 200, Color.white);
        Label("LoadingText", introLoading.transform, "Loading galleries", -200);
        ui.ui_AudioSource = uiCamera.GetComponent<AudioSource>();
        // The intro title clip lasts 4 s and the menu title clip 2 s.
        ui.ui_Title_AudioClips = new[] { Clip("Title_Intro", 4), Clip("Title_Menu", 2) };
        ui.bundleManager = manager;

        // Icons
        ui.ui_AppIcons_InitialPos = (RectTransform)Ui("AppIcons_InitialPos", canvas, -332, 300).transform;
        GameObject icon = Engine.Prefab("AppIcon", typeof(Image), typeof(AudioSource), typeof(AspV_AppIcon_Script), typeof(AspV_UI_Button_Script));
        ((RectTransform)icon.transform).sizeDelta = new Vector2(260, 260);
        icon.GetComponent<AspV_AppIcon_Script>().audioClip = Clip("Click", 0.2f);
        icon.GetComponent<AspV_UI_Button_Script>().buttonType = AspV_UI_Button_Script.buttonTypes.AppPopup_Open;
        ui.ui_AppIcons_Prefab = (RectTransform)icon.transform;

        // Bundle manager
        manager.ui_Controller = ui;
        manager.infoServer = ServerUrl + "info.json";
        manager.galleryServer = ServerUrl + "galleries/";
        manager.bundleServer = ServerUrl + "bundles/";
        manager.datasetsServer = ServerUrl + "datasets/";
        // There are three gallery file kinds: PNG thumbnails, PNG windows and JSON descriptions,
        // each in its own folder.
        manager.appGalleries_FileTypes.Add(new AppGallery_FileType { filePath = "/Thumbnails/", extension = AppGallery_FileType.extensions.png, infoType = AppGallery_FileType.infoTypes.Thumbnail });
        manager.appGalleries_FileTypes.Add(new AppGallery_FileType { filePath = "/Windows/", extension = AppGallery_FileType.extensions.png, infoType = AppGallery_FileType.infoTypes.Window });
        manager.appGalleries_FileTypes.Add(new AppGallery_FileType { filePath = "/Descriptions/", extension = AppGallery_FileType.extensions.json, infoType = AppGallery_FileType.infoTypes.Description });

        GameObject loading = Ui("LoadingScreen", canvas, 0, 0, false);
        manager.ui_LoadingScreen = loading;
        manager.ui_LoadingBar_Filler = Picture("LoadingBar", loading.transform, 0, -300, Color.white);
        // Both progress bars start empty, at fillAmount 0.
        manager.ui_LoadingBar_Filler.fillAmount = 0;
        manager.bundleDownload_ProgressText = Label("ProgressText", loading.transform, string.Empty, -400);
        manager.bundleDownload_ProgressValue = Label("ProgressValue", loading.transform, string.Empty, -450);
        manager.ui_LoadingText_PercentageText = Label("PercentageText", loading.transform, string.Empty, -500);
        // The three status texts share one spot and start hidden.
        manager.ui_LoadingText_Downloading = Label("Downloading", loading.transform, "Downloading gallery", 0, false).gameObject;
        manager.ui_LoadingText_Configuring = Label("Configuring", loading.transform, "Configuring gallery", 0, false).gameObject;
        manager.ui_LoadingText_Loading = Label("Loading", loading.transform, "Loading gallery", 0, false).gameObject;

        GameObject contentLoading = Ui("ContentLoadingPopup", canvas, 0, 0, false);
        manager.ui_ContentLoadingPopup = contentLoading;
        manager.ui_ContentLoadingBar_Filler = Picture("ContentLoadingBar", contentLoading.transform, 0, 0, Color.white);
        manager.ui_ContentLoadingBar_Filler.fillAmount = 0;

        GameObject warning = Ui("DataWarningPopup", canvas, 0, 0, false);
        manager.ui_DataWarningPopup = (RectTransform)warning.transform;
        manager.ui_DataWarning_FilesSize = Label("SizeText", warning.transform, string.Empty);
        // Accepting starts the download that the data warning asks about, and declining only
        // closes the warning.
        MenuButton("AcceptButton", warning.transform, AspV_UI_Button_Script.buttonTypes.Start_WithData, (RectTransform)warning.transform);
        MenuButton("DeclineButton", warning.transform, AspV_UI_Button_Script.buttonTypes.Standard_Close, (RectTransform)warning.transform);

        GameObject notAvailable = Ui("GalleryNotAvailablePopup", canvas, 0, 0, false);
        manager.ui_GalleryNotAvailablePopup = notAvailable;
        Label("NotAvailableText", notAvailable.transform, "This gallery is not available");
        // CloseAll sits inside the help guide but closes three windows: help, the data warning and
        // the not-available popup.
        MenuButton("CloseAll", help.transform, AspV_UI_Button_Script.buttonTypes.Multi_Close).ui_MultiTargetWindows =
            new[] { (RectTransform)help.transform, (RectTransform)warning.transform, (RectTransform)notAvailable.transform };

        GameObject internetError = Ui("InternetErrorMessage", canvas, 0, 0, false);
        manager.ui_InitialInternetErrorMessage = internetError;
        Label("InternetErrorText", internetError.transform, "Please connect to the internet and try again");
    }

    #endregion

    #region Experience scenes

    static void Experience(string sceneName)
    {
        // Per ARMechanics_Script, arEnabled lets marker events through to the interactable
        // managers.
        new GameObject("ARMechanics").AddComponent<ARMechanics_Script>().arEnabled = true;
        GameObject arCamera = new GameObject("ARCamera", typeof(Camera), typeof(DigitalEyewearBehaviour), typeof(DeviceTrackerBehaviour), typeof(HideExcessAreaBehaviour));
        // The camera sits at z −10, so the background plane, 20 units ahead in camera space, lands
        // at world z 10, behind the marker at the origin.
        arCamera.transform.position = new Vector3(0, 0, -10);
        Obj("BackgroundPlane", arCamera.transform, new Vector3(0, 0, 20), typeof(BackgroundPlaneBehaviour));
        new GameObject("CloudRecognition", typeof(CloudRecoBehaviour));
        new GameObject("CylinderTarget", typeof(CylinderTargetBehaviour));

        // The marker, named after the image target in this experience's dataset
        GameObject target = new GameObject("ImageTarget", typeof(ImageTargetBehaviour));
        // A scene named Demo gets the target Demo_marker, which is the name the "see" and "lose"
        // commands must give.
        target.GetComponent<ImageTargetBehaviour>().SetTrackableName(sceneName + "_marker");
        new GameObject("DataSetLoader").AddComponent<DataSet_Loader_Script>().ar_ImageTargets = new[] { target.transform };

        // The three path points, (0,3,0), then (1.5,1.5,0), then the origin, are children of the
        // target, and the last one matches the model's place.
        Transform path = Obj("RecognitionPath", target.transform, Vector3.zero).transform;
        Obj("P1", path, new Vector3(0, 3, 0));
        Obj("P2", path, new Vector3(1.5f, 1.5f, 0));
        Obj("P3", path, Vector3.zero);

        // The model starts with its renderer and collider off, at twice its size.
        GameObject model = Obj("Model", target.transform, Vector3.zero, typeof(MeshRenderer), typeof(BoxCollider), typeof(Animator), typeof(Manager), typeof(Interactable.Tween), typeof(SFX), typeof(Anim));
        model.GetComponent<MeshRenderer>().enabled = false;
        model.GetComponent<BoxCollider>().enabled = false;
        model.transform.localScale = new Vector3(2, 2, 2);
        Interactable.Tween tween = model.GetComponent<Interactable.Tween>();
        tween.dt_Tween_Enabled = true;
        tween.ar_HasRecognitionPath = true;
        tween.ar_RecognitionPath_Parent = path;
        tween.ar_RecognitionPath_Time = 1;
        // The punches are 0.2 on x and y over 0.5 s for position, 15 on y over 0.8 s for rotation,
        // and 0.2 on all axes over 0.3 s for scale.
        tween.dt_PunchPosition = new TweenProperty { enabled = true, multiplier = 0.2f, tweenTime = 0.5f, axisGroup = new AxisGroup { x = true, y = true } };
        tween.dt_PunchRotation = new TweenProperty { enabled = true, multiplier = 15, tweenTime = 0.8f, axisGroup = new AxisGroup { y = true } };
        tween.dt_PunchScale = new TweenProperty { enabled = true, multiplier = 0.2f, tweenTime = 0.3f, axisGroup = new AxisGroup { x = true, y = true, z = true } };
        SFX sfx = model.GetComponent<SFX>();
        sfx.audio_SFX_Enabled = true;
        // The two effect clips last 1.5 s and 1 s.
        sfx.audio_SFX_Array = new[] { Clip("Splash", 1.5f), Clip("Bubbles", 1) };
        Anim anim = model.GetComponent<Anim>();
        anim.anim_Enabled = true;
        anim.anim_Animator = model.GetComponent<Animator>();

        // Sprite popups: a button that fades its popup in, and the popup, which closes itself
        GameObject infoButton = Obj("InfoButton", target.transform, new Vector3(2, -3, -1), typeof(SpriteRenderer), typeof(PolygonCollider2D), typeof(Manager), typeof(Interactable.UI));
        GameObject shareButton = Obj("ShareButton", target.transform, new Vector3(-2, -3, -1), typeof(SpriteRenderer));
        GameObject infoPopup = Obj("InfoPopup", target.transform, new Vector3(0, 3, -1), typeof(SpriteRenderer), typeof(PolygonCollider2D), typeof(Manager), typeof(Interactable.UI));
        infoPopup.transform.localScale = new Vector3(3, 2, 1);
        // The popup starts transparent with its collider off, so the 2D ray in ARMechanics_Script
        // cannot hit it while hidden.
        infoPopup.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        infoPopup.GetComponent<PolygonCollider2D>().enabled = false;
        // The open and close sides share one sprite list.
        SpriteRenderer[] related = { infoButton.GetComponent<SpriteRenderer>(), shareButton.GetComponent<SpriteRenderer>() };
        Interactable.UI popupButton = infoButton.GetComponent<Interactable.UI>();
        popupButton.ui_Enabled = true;
        popupButton.uiType = Interactable.UI.uiTypes.Popup;
        popupButton.ui_PopupWindow = infoPopup;
        popupButton.ui_RelatedPopups = new[] { infoPopup };
        popupButton.ui_RelatedSprites = related;
        Interactable.UI popupClose = infoPopup.GetComponent<Interactable.UI>();
        popupClose.ui_Enabled = true;
        popupClose.uiType = Interactable.UI.uiTypes.Close;
        popupClose.ui_CloseSelf = true;
        popupClose.ui_RelatedSprites = related;

        // The target's canvas starts disabled, and marker_HasCanvasChild tells the trackable
        // handler that the marker has it. It is drawn on the "AR" sorting layer.
        GameObject targetCanvas = Obj("TargetCanvas", target.transform, Vector3.zero, typeof(Canvas), typeof(UI_Canvas_Script));
        targetCanvas.GetComponent<Canvas>().enabled = false;
        UI_Canvas_Script canvasScript = targetCanvas.GetComponent<UI_Canvas_Script>();
        canvasScript.canvas = targetCanvas.GetComponent<Canvas>();
        canvasScript.changeSortinglayer = true;
        canvasScript.sortingLayer = "AR";

        DefaultTrackableEventHandler handler = target.AddComponent<DefaultTrackableEventHandler>();
        // The managers come from the model, the info button and the popup, in that order. The
        // share button has no Manager and is not listed.
        handler.interactable_Managers = new[] { model, infoButton, infoPopup }.Select(g => g.GetComponent<Manager>()).ToArray();
        handler.marker_HasCanvasChild = true;

        ScreenUi();
        Motion();
    }

    static UI_Button_Script SceneButton(string name, Transform parent, UI_Button_Script.buttonTypes type, float x, float y)
    {
        // Experience buttons use UI_Button_Script, and only their type is set here; the other
        // fields are set after the call.
        return Button<UI_Button_Script>(name, parent, x, y, b => b.buttonType = type);
    }

    static void ScreenUi()
    {
        // This second root canvas, also named "Canvas", exists only in experience scenes. The
        // overlay and the three panels start hidden.
        Transform canvas = Ui("Canvas", null, 0, 0, true, typeof(Canvas)).transform;
        GameObject overlay = Ui("LoadingOverlay", canvas, 0, 0, false);
        GameObject infoPanel = Ui("InfoPanel", canvas, 0, 200, false);
        GameObject helpPanel = Ui("HelpPanel", canvas, 0, 0, false);
        GameObject creditsPanel = Ui("CreditsPanel", canvas, 0, -200, false);
        // The menu button sits at the top left, (−400,900), and gets the overlay as its loading
        // screen.
        SceneButton("MenuButton", canvas, UI_Button_Script.buttonTypes.LoadMenu, -400, 900).ui_LoadingAspect = (RectTransform)overlay.transform;
        UI_Button_Script info = SceneButton("InfoToggle", canvas, UI_Button_Script.buttonTypes.Popup, 0, 900);
        info.ui_Popup = infoPanel;
        info.ui_ClosesOtherPopups = true;
        // The list of popups to close includes the info panel itself.
        info.ui_OtherPopups = new[] { infoPanel, helpPanel, creditsPanel };
        UI_Button_Script both = SceneButton("BothToggle", canvas, UI_Button_Script.buttonTypes.Popup, 400, 900);
        // BothToggle opens the help and credits panels together.
        both.ui_HasMultiplePopups = true;
        both.ui_Popup = helpPanel;
        both.ui_Popups = new[] { helpPanel, creditsPanel };

        Transform pages = Ui("Pages", canvas, 0, -600).transform;
        // Only Page1 starts active. Previous and Next each get the same three pages in the same
        // order.
        RectTransform[] pageList = { (RectTransform)Ui("Page1", pages).transform, (RectTransform)Ui("Page2", pages, 0, 0, false).transform, (RectTransform)Ui("Page3", pages, 0, 0, false).transform };
        SceneButton("PreviousButton", canvas, UI_Button_Script.buttonTypes.Previous, -400, -800).ui_pages.AddRange(pageList);
        UI_Button_Script next = SceneButton("NextButton", canvas, UI_Button_Script.buttonTypes.Next, 400, -800);
        next.ui_pages.AddRange(pageList);
        // Only the Next button has the attractor, and it is sized 100×40.
        next.ui_AttractorEnabled = true;
        ((RectTransform)next.transform).sizeDelta = new Vector2(100, 40);

        // Windows placed by screen shape
        UI_Manager uiManager = new GameObject("UIManager").AddComponent<UI_Manager>();
        foreach (uiItemTypes type in Enum.GetValues(typeof(uiItemTypes)))
        {
            // One item is made per enum value, named with its first letter capitalised: windowLeft
            // becomes "WindowLeft". The enum names match AspectRatio's fields, which UIItem looks
            // up by reflection.
            UIItem item = Ui(char.ToUpper(type.ToString()[0]) + type.ToString().Substring(1), canvas, 0, 0, true, typeof(UIItem)).GetComponent<UIItem>();
            item.item = (RectTransform)item.transform;
            item.ui_ItemType = type;
            uiManager.uiItems.Add(item);
        }
        // There are two layouts, at ratios 1.8 and 1.3, with item scales 1 and 0.8.
        uiManager.aspectRatios.Add(Layout("16:9", 1.8f, 1));
        uiManager.aspectRatios.Add(Layout("4:3", 1.3f, 0.8f));

        GameObject scrollView = Ui("ScrollView", canvas, 0, 0, true, typeof(UI_Scroller));
        UI_Scroller scroller = scrollView.GetComponent<UI_Scroller>();
        // The content starts at y 100, the bottom of its 100–900 range. The "scroll" command moves
        // it through this scrollbar.
        scroller.scrollingContent = (RectTransform)Ui("Content", scrollView.transform, 0, 100).transform;
        scroller.scrollBar = Ui("Scrollbar", scrollView.transform, 500, 0, true, typeof(Scrollbar)).GetComponent<Scrollbar>();
        scroller.scrollingContent_PosYMin = 100;
        scroller.scrollingContent_PosYMax = 900;

        GameObject feed = Ui("CameraFeed", canvas, 0, 0, true, typeof(RawImage), typeof(WebcamFeed_Script));
        // The feed's RawImage is the webcam image the script fills. The --no-camera argument marks
        // the device as unavailable.
        feed.GetComponent<WebcamFeed_Script>().ui_WebcamImage = feed.GetComponent<RawImage>();
    }

    static AspectRatio Layout(string id, float ratio, float scale)
    {
        // Portrait puts a window at half its x offset, raised to 600, at full scale. Landscape
        // uses the whole offset at y 0 with 0.8 of the scale. For "4:3", windowLeft is (−350,600)
        // at 0.8 in portrait and (−700,0) at 0.64 in landscape.
        Func<float, UIItem_Positioning> place = x => new UIItem_Positioning
        {
            portrait_Position = new Vector2(x / 2, 600), portrait_Scale = new Vector2(scale, scale),
            landscape_Position = new Vector2(x, 0), landscape_Scale = new Vector2(scale * 0.8f, scale * 0.8f)
        };
        return new AspectRatio { id = id, aspectRatio = ratio, windowLeft = place(-700), windowRight = place(700), windowCentre = place(0) };
    }

    static void Motion()
    {
        Constants.Transformer spinner = new GameObject("Spinner").AddComponent<Constants.Transformer>();
        // Y spins at speed 2 and Z at speed 1 in reverse, both in local space.
        spinner.axisY = new Constants.Transformer.AxisInfo { enabled = true, speed = 2, localSpace = true, axis = Vector3.up };
        spinner.axisZ = new Constants.Transformer.AxisInfo { enabled = true, speed = 1, inverted = true, localSpace = true, axis = Vector3.forward };

        GameObject floater = new GameObject("Floater", typeof(SpriteRenderer));
        // The floater follows (3,0,0), then (3,3,0), then the origin at speed 4, facing along the
        // path. FloatPath is a root at the origin, so these points are world positions.
        Transform floatPath = new GameObject("FloatPath").transform;
        Obj("F1", floatPath, new Vector3(3, 0, 0));
        Obj("F2", floatPath, new Vector3(3, 3, 0));
        Obj("F3", floatPath, Vector3.zero);
        Constants.Tweener tweener = floater.AddComponent<Constants.Tweener>();
        tweener.path_Enabled = true;
        tweener.path_Parent = floatPath;
        tweener.path_Speed = 4;
        tweener.path_LookAtPath = true;
        tweener.path_Alignment = Constants.Tweener.path_Alignments.Forward_Up;
        tweener.scale_Enabled = true;
        tweener.scale_Modifier = 4;
        tweener.scale_Speed = 1;
        tweener.colour_Enabled = true;
        // The colour tween acts on the floater's SpriteRenderer, which is why the floater is
        // created with one. It goes to (1,0.5,0.5) and back in yo-yo loops with InOutQuad easing.
        tweener.colour_UseSpriteRenderer = true;
        tweener.colour_To = new Color(1, 0.5f, 0.5f, 1);
        tweener.colour_Speed = 2;
        tweener.colour_Looptype = DG.Tweening.LoopType.Yoyo;
        tweener.colour_Easetype = DG.Tweening.Ease.InOutQuad;

        Constants.Tweener turner = new GameObject("Turner").AddComponent<Constants.Tweener>();
        turner.rotate_Enabled = true;
        turner.rotate_To = new Vector3(0, 0, 360);
        turner.rotate_Speed = 3;
        // DOTween's FastBeyond360 mode allows turns past 360 degrees, so a target of 360 on z
        // makes a full turn instead of none. The turn eases linearly.
        turner.rotate_RotateMode = DG.Tweening.RotateMode.FastBeyond360;
        turner.rotate_Easetype = DG.Tweening.Ease.Linear;
    }

    #endregion
}
