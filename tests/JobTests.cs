/*
 * Plays each job of the app end to end through Harness. Each test starts the app, sends taps, key
 * presses, marker sightings, screen sizes, scroll values and time steps as text commands, then
 * checks scene names, UI state, files in the data folder, PlayerPrefs, log lines and transforms.
 * Menu and Launch first bring a test to the menu or into the reef scene. Some tests call Menu more
 * than once to replay a later app start over the cache the first run left. Other servers come from
 * CopyServer edits or the Offline path.
 */
using System.IO;
using System.Linq;
using Assets.Scripts;
using UIManaging;
using UnityEngine;
using UnityEngine.SceneManagement;
using Vuforia;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>One test for each job in JOBS.md, played through the example as the player does.</summary>
public class JobTests : Harness
{
    [Fact]
    public void StartAndIntro()
    {
        // Before any time has run, the first-run pref is already written and the intro sound is
        // the only clip played.
        Start();
        AspV_UI_Script ui = Get<AspV_UI_Script>("UICamera");
        Assert.Equal("no", PlayerPrefs.GetString("initial-app-run"));
        Assert.Equal("Title_Intro", ui.ui_AudioSource.played.Single().name);
        // Setup finishes between 3.9 and 4.1 seconds after start: it is not ready after the first
        // step and is ready after the second.
        Do("run 3.9");
        Assert.False(ui.bundleManager.appGalleries_SetupReady);
        Do("run 0.2");
        Assert.True(ui.bundleManager.appGalleries_SetupReady);

        // Four more seconds, about 8.1 in all, end the intro: its animation, blocker and
        // background are hidden, the logo has its menu place and size, the menu music is the
        // second clip and every gallery icon is fully opaque.
        Do("run 4");
        Assert.False(ui.ui_Aspect_IntroAnimation.gameObject.activeSelf);
        Assert.False(ui.ui_Aspect_EvteTo_Blocker.activeSelf);
        Assert.False(ui.ui_IntroBG.gameObject.activeSelf);
        Assert.Equal(new Vector3(0, 800, 0), ui.ui_AspectLogo.item.localPosition);
        Assert.Equal(new Vector2(600, 200), ui.ui_AspectLogo.item.sizeDelta);
        Assert.Equal("Title_Menu", ui.ui_AudioSource.played[1].name);
        Assert.All(ui.appGalleries, g => Assert.Equal(1f, g.image.color.a));
    }

    [Fact]
    public void GallerySyncAndMenu()
    {
        Menu();
        AspV_BundleManager_Script manager = Get<AspV_BundleManager_Script>("BundleManager");
        Assert.Equal("reef", manager.aspectInfo_FeaturedApp);
        // The gallery list is stored in server order, reef first, and each gallery's thumbnail,
        // window and description lands under the data folder.
        Assert.Equal(new[] { "reef-android.unity3d", "forest-android.unity3d" }, Galleries.LoadGalleriesFromDisk().Select(g => g.Name));
        foreach (string name in new[] { "reef", "forest" })
            foreach (string file in new[] { "Thumbnails/{0}-android-thumbnail.png", "Windows/{0}-android-window.png", "Descriptions/{0}-android-description.json" })
                Assert.True(File.Exists(Path.Combine(Data, string.Format(file, name))));
        // Both sides go through DateTime.ToString, so the check does not depend on the machine's
        // date format.
        Assert.Equal(System.DateTime.Parse("2026-11-02 10:00:00").ToString(), PlayerPrefs.GetString("reef_dateTime_Window"));

        Assert.Equal(2, Object.FindObjectsOfType(typeof(AspV_AppIcon_Script)).Length);
        // Icons are laid out left to right 332 units apart: the first at x -332 and the second at
        // x 0, both at y 300.
        Assert.Equal(new Vector2(-332, 300), manager.appGalleries[0].rectTransform.anchoredPosition);
        Assert.Equal(new Vector2(0, 300), manager.appGalleries[1].rectTransform.anchoredPosition);
        Assert.Equal(64, manager.appGalleries[0].image.sprite.texture.width);
        AppPopup featured = manager.ui_Controller.ui_Popup_Featured;
        // The featured popup shows reef, and Assert.Same proves it uses the very sprite object
        // loaded for the first gallery.
        Assert.Same(manager.appGalleries[0].window, featured.image.sprite);
        Assert.Equal("Coral Reef", featured.textTitle.text);

        // A later run finds every file unchanged and fetches none again.
        Menu();
        Assert.DoesNotContain(Debug.messages, m => m.Contains("/bundles/"));
        Assert.Equal(2, Get<AspV_BundleManager_Script>("BundleManager").appGalleries.Count);

        // Failed downloads (a newer reef window, a forest description missing here) keep the
        // cached file and its date, and the menu still shows.
        File.Delete(Path.Combine(Data, "Descriptions/forest-android-description.json"));
        // The cached forest description was removed just above, so that file is missing both in
        // the cache and on this server copy. The copy also loses reef's window file, and reef's
        // Window date in the list moves a month later.
        Menu(CopyServer(dir =>
        {
            File.Delete(Path.Combine(dir, "bundles/reef/reef-android-window.png"));
            File.Delete(Path.Combine(dir, "bundles/forest/forest-android-description.json"));
            string list = Path.Combine(dir, "galleries/Android");
            File.WriteAllText(list, File.ReadAllText(list).Replace("\"Window\": \"2026-11-02", "\"Window\": \"2026-12-02"));
        }));
        manager = Get<AspV_BundleManager_Script>("BundleManager");
        Assert.Equal(System.DateTime.Parse("2026-11-02 10:00:00").ToString(), PlayerPrefs.GetString("reef_dateTime_Window"));
        Assert.False(manager.ui_ContentLoadingPopup.activeSelf);
        Assert.Equal(2, Object.FindObjectsOfType(typeof(AspV_AppIcon_Script)).Length);
        // With the server unreachable, both icons are still built from the files cached by the
        // runs above.
        Menu(Offline);
        Assert.Equal(2, Object.FindObjectsOfType(typeof(AspV_AppIcon_Script)).Length);
    }

    [Fact]
    public void OfflineStart()
    {
        Menu(Offline);
        AspV_BundleManager_Script manager = Get<AspV_BundleManager_Script>("BundleManager");
        Assert.False(manager.internetAvailable);
        // With neither a cache nor a server, the featured name is not reef, the internet error
        // shows and no icon is built.
        Assert.Equal("mirabex2016", manager.aspectInfo_FeaturedApp);
        Assert.True(manager.ui_InitialInternetErrorMessage.activeSelf);
        Assert.Empty(Object.FindObjectsOfType(typeof(AspV_AppIcon_Script)));

        // After an online run, the menu is built from the cache.
        Menu();
        // The online Menu fills the cache, so the offline one after it shows the error and still
        // builds both icons, with the same places and texts as online.
        Menu(Offline);
        manager = Get<AspV_BundleManager_Script>("BundleManager");
        Assert.True(manager.ui_InitialInternetErrorMessage.activeSelf);
        Assert.Equal("reef", manager.aspectInfo_FeaturedApp);
        Assert.Equal(2, Object.FindObjectsOfType(typeof(AspV_AppIcon_Script)).Length);
        Assert.Equal(new Vector2(0, 300), manager.appGalleries[1].rectTransform.anchoredPosition);
        Assert.Equal("Coral Reef", manager.ui_Controller.ui_Popup_Featured.textTitle.text);
    }

    [Fact]
    public void BackToTheMenu()
    {
        Launch();
        // Cleared so that the final check sees only the log lines from the trip back to the menu.
        Debug.messages.Clear();
        // The handler is called directly with null event data; the overlay appears at once, and
        // the scene changes after one frame.
        Get<UI_Button_Script>("MenuButton").OnPointerDown(null);
        Assert.NotNull(Find("LoadingOverlay"));
        Engine.RunFrame();

        Assert.Equal("Menu_Scene", SceneManager.GetActiveScene().name);
        AspV_UI_Script ui = Get<AspV_UI_Script>("UICamera");
        // Returning is not a first run: the intro screen stays hidden, the logo starts at its menu
        // place, and only one LevelDetector exists after the reload.
        Assert.False(LevelDetector.initialRun);
        Assert.False(ui.ui_IntroScreen.activeSelf);
        Assert.Equal(new Vector3(0, 800, 0), ui.ui_AspectLogo.item.localPosition);
        Assert.Single(Object.FindObjectsOfType(typeof(LevelDetector)));
        // After 5.1 seconds the loading screen's images are fully transparent and the screen is
        // hidden; the menu is rebuilt without fetching any bundle file.
        Do("run 5.1");
        Assert.All(ui.ui_IntroLoading_Screen.GetComponentsInChildren<UnityEngine.UI.Image>(true), i => Assert.Equal(0, i.color.a));
        Assert.False(ui.ui_IntroLoading_Screen.gameObject.activeSelf);
        Assert.Equal(new Vector2(0, 300), ui.appGalleries[1].rectTransform.anchoredPosition);
        Assert.All(ui.appGalleries, g => Assert.Equal(1f, g.image.color.a));
        Assert.DoesNotContain(Debug.messages, m => m.Contains("/bundles/"));
    }

    [Fact]
    public void GalleryPopup()
    {
        Menu();
        // The trailing 2 picks the second object named AppIcon(Clone), which the checks below show
        // is the forest gallery.
        Do("tap AppIcon(Clone) 2");
        AspV_UI_Script ui = Get<AspV_UI_Script>("UICamera");
        AppPopup popup = ui.ui_Popup_Selected;
        // Opening the popup moves it to sibling index 3, and closing it puts it back at index 0.
        Assert.Equal(3, popup.rectTransform.GetSiblingIndex());
        Assert.Same(ui.appGalleries[1].window, popup.image.sprite);
        Assert.Equal("Night Forest", popup.textTitle.text);
        Assert.Equal("Owls and fireflies appear over the forest print.", popup.textDescription.text);
        Assert.Equal("forest", ui.bundleManager.bundleName);
        Do("tap WebsiteButton");
        Assert.Equal("https://forest.example/", Application.openedURLs.Last());

        // Featured switches the open popup to the reef gallery, and the markers button then opens
        // its own URL.
        Do("tap FeaturedButton", "tap MarkersButton");
        Assert.Equal("Coral Reef", popup.textTitle.text);
        Assert.Equal("reef", ui.bundleManager.bundleName);
        Assert.Equal("http://markers.example/", Application.openedURLs.Last());
        Do("tap CloseButton");
        Assert.Equal(0, popup.rectTransform.GetSiblingIndex());
    }

    [Fact]
    public void WindowButtons()
    {
        Menu();
        AspV_BundleManager_Script manager = Get<AspV_BundleManager_Script>("BundleManager");
        GameObject help = manager.ui_Controller.ui_HelpGuide;
        Do("tap HelpButton");
        Assert.True(help.activeSelf);
        Do("tap HelpClose");
        Assert.False(help.activeSelf);

        // Help is left open while the data warning is raised, so CloseAll has to shut both.
        Do("tap HelpButton", "tap AppIcon(Clone)", "tap StartButton");
        Assert.True(manager.ui_DataWarningPopup.gameObject.activeSelf);
        Do("tap CloseAll");
        Assert.False(help.activeSelf);
        Assert.False(manager.ui_DataWarningPopup.gameObject.activeSelf);
    }

    [Fact]
    public void LaunchAnExperience()
    {
        Menu();
        Do("tap AppIcon(Clone)", "tap StartButton");
        AspV_BundleManager_Script manager = Get<AspV_BundleManager_Script>("BundleManager");
        Assert.True(manager.ui_DataWarningPopup.gameObject.activeSelf);
        // The warning shows the gallery's size before anything downloads, and while it stays open
        // a second of time leaves the menu scene loaded.
        Assert.Equal("Gallery Size:  24.75mb", manager.ui_DataWarning_FilesSize.text);
        Do("run 1");
        Assert.Equal("Menu_Scene", SceneManager.GetActiveScene().name);

        // Accepting starts the download: the warning closes, the bar is part filled, and the
        // progress label has no amount yet.
        Do("tap AcceptButton");
        Assert.False(manager.ui_DataWarningPopup.gameObject.activeSelf);
        Assert.True(manager.ui_LoadingText_Downloading.activeSelf);
        Assert.Equal("Downloaded:  ", manager.bundleDownload_ProgressText.text);
        Assert.InRange(manager.ui_LoadingBar_Filler.fillAmount, 0.01f, 0.99f);
        Do("run 1");
        Assert.Equal("reef", SceneManager.GetActiveScene().name);
        // Once the scene is open, the dataset's xml and dat files sit in the data folder, which
        // ArDataset loads from.
        Assert.True(File.Exists(Path.Combine(Data, "reef.xml")));
        Assert.True(File.Exists(Path.Combine(Data, "reef.dat")));

        // A later run finds the bundle cached: no warning.
        Menu();
        Do("tap AppIcon(Clone)", "tap StartButton");
        Assert.False(Get<AspV_BundleManager_Script>("BundleManager").ui_DataWarningPopup.gameObject.activeSelf);
        Do("run 1");
        Assert.Equal("reef", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ArDataset()
    {
        Launch();
        ObjectTracker tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
        // The one active dataset is the reef xml, loaded from the data folder.
        Assert.Equal(Path.Combine(Data, "reef.xml"), tracker.GetActiveDataSets().Single().Path);
        Debug.messages.Clear();
        // Space makes the app log the number of active datasets and each target's type and name.
        Do("key Space");
        Assert.Contains("THE NUMBER OF ACTIVE DATA SETS IS:  1", Debug.messages);
        Assert.Contains("ImageTarget | reef_marker", Debug.messages);

        // Reloading the scene must not add the dataset again: the count stays at one.
        SceneManager.LoadScene("reef");
        Do("run 0.2");
        Assert.Single(tracker.GetActiveDataSets());
    }

    [Fact]
    public void MarkerFoundAndLost()
    {
        Launch();
        GameObject model = Find("Model");
        Interactable.Tween tween = model.GetComponent<Interactable.Tween>();
        // 0.3 seconds after the marker is seen, the model is shown and still rising in its arrival
        // tween. A second later the tween is done, with the model at its local origin and at scale
        // 2.
        Do("see reef_marker", "run 0.3");
        Assert.True(model.GetComponent<MeshRenderer>().enabled);
        Assert.True(model.GetComponent<BoxCollider>().enabled);
        Assert.True(Get<Canvas>("TargetCanvas").enabled);
        Assert.True(tween.isActive);
        Assert.True(model.transform.localPosition.y > 0.5f);
        Do("run 1");
        Assert.False(tween.isActive);
        Near(Vector3.zero, model.transform.localPosition);
        Near(new Vector3(2, 2, 2), model.transform.localScale);

        // Losing the marker turns off the renderer and the canvas and deactivates the model.
        Do("lose reef_marker");
        Assert.False(model.activeSelf);
        Assert.False(model.GetComponent<MeshRenderer>().enabled);
        Assert.False(Get<Canvas>("TargetCanvas").enabled);

        // With AR off the managers get nothing, so the model is not shown again.
        Get<ARMechanics_Script>("ARMechanics").arEnabled = false;
        Do("see reef_marker");
        Assert.True(model.GetComponent<MeshRenderer>().enabled);
        Assert.False(model.activeSelf);
    }

    [Fact]
    public void TapAnArObject()
    {
        Launch();
        // The 1.5 seconds let the arrival tween finish first, so the tap starts a new tween and
        // plays one of two sounds.
        Do("see reef_marker", "run 1.5", "tap Model");
        GameObject model = Find("Model");
        AudioSource audio = model.GetComponent<AudioSource>();
        Assert.Contains(audio.played.Single().name, new[] { "Splash", "Bubbles" });
        Assert.True(model.GetComponent<Interactable.Tween>().isActive);
        Engine.RunFrame();
        // One frame into the tap tween, the scale has already moved away from 2.
        Assert.NotEqual(new Vector3(2, 2, 2), model.transform.localScale);
        // A tap while the sound plays is ignored; after two seconds a tap plays again, which makes
        // two clips.
        Do("tap Model");
        Assert.Single(audio.played);
        Do("run 2", "tap Model", "run 2");
        Assert.Equal(2, audio.played.Count);
        // A marker lost while a sound still plays leaves the model free for taps once found again.
        Do("tap Model", "lose reef_marker", "see reef_marker", "run 2", "tap Model", "run 2");
        // Counting: two clips before, the tap before the loss plays a third and the tap after the
        // marker returns plays a fourth, with the model back at rest.
        Assert.Equal(4, audio.played.Count);
        Near(new Vector3(2, 2, 2), model.transform.localScale);
        Near(Vector3.zero, model.transform.localPosition);

        // The info popup fades in over a second, gets its collider and dims the share button to
        // half red; tapping the popup reverses all three.
        Do("tap InfoButton", "run 1");
        Assert.Equal(1, Get<SpriteRenderer>("InfoPopup").color.a);
        Assert.True(Get<PolygonCollider2D>("InfoPopup").enabled);
        Assert.Equal(0.5f, Get<SpriteRenderer>("ShareButton").color.r);
        Do("tap InfoPopup", "run 1");
        Assert.Equal(0, Get<SpriteRenderer>("InfoPopup").color.a);
        Assert.False(Get<PolygonCollider2D>("InfoPopup").enabled);
        Assert.Equal(1, Get<SpriteRenderer>("ShareButton").color.r);
    }

    [Fact]
    public void SceneButtons()
    {
        Launch();
        // Each toggle shows its own panels and hides the other's: Info shows InfoPanel, while Both
        // shows Help and Credits and removes Info.
        Do("tap InfoToggle");
        Assert.NotNull(Find("InfoPanel"));
        Do("tap InfoToggle", "tap BothToggle");
        Assert.Null(Find("InfoPanel"));
        Assert.NotNull(Find("HelpPanel"));
        Assert.NotNull(Find("CreditsPanel"));
        Do("tap InfoToggle");
        Assert.NotNull(Find("InfoPanel"));
        Assert.Null(Find("HelpPanel"));
        Assert.Null(Find("CreditsPanel"));

        // Paging wraps around: Previous from page 1 gives page 3, Next from page 3 gives page 1,
        // and only the current page exists.
        Do("tap PreviousButton");
        Assert.NotNull(Find("Page3"));
        Do("tap NextButton");
        Assert.NotNull(Find("Page1"));
        Do("tap NextButton");
        Assert.NotNull(Find("Page2"));
        Assert.Null(Find("Page1"));

        RectTransform attractor = (RectTransform)Find("NextButton").transform;
        // Seventy frames cover a full pulse of the next button's width, which swings between 100
        // and 125.
        float[] widths = Enumerable.Range(0, 70).Select(i => { Engine.RunFrame(); return attractor.sizeDelta.x; }).ToArray();
        Assert.InRange(widths.Max(), 124.5f, 125.01f);
        Assert.InRange(widths.Min(), 99.99f, 100.5f);
    }

    [Fact]
    public void ConstantMotion()
    {
        Launch();
        Transform spinner = Find("Spinner").transform;
        Quaternion before = spinner.localRotation;
        Engine.RunFrame();
        // Each frame composes a 2 degree turn about local y, then a -1 degree turn about local z,
        // onto the spinner's rotation.
        Near((before * Quaternion.Euler(0, 2, 0) * Quaternion.Euler(0, 0, -1)).eulerAngles, spinner.localEulerAngles);

        Transform floater = Find("Floater").transform, turner = Find("Turner").transform;
        float turn = turner.localEulerAngles.z;
        Vector3[] positions = new Vector3[250];
        float[] scales = new float[250], greens = new float[250], facing = new float[250];
        // The 250 frames sample the floater's position, scale, green and facing, and the turner's
        // total turn.
        for (int i = 0; i < positions.Length; i++)
        {
            Engine.RunFrame();
            positions[i] = floater.position;
            scales[i] = floater.localScale.x;
            greens[i] = floater.GetComponent<SpriteRenderer>().color.g;
            facing[i] = floater.forward.x;
        }
        // Along the first leg of its path, towards F1, it faces along the path.
        int[] firstLeg = Enumerable.Range(0, 250).Where(i => positions[i].y < 0.1f && positions[i].x > 1 && positions[i].x < 2).ToArray();
        Assert.NotEmpty(firstLeg);
        Assert.All(firstLeg, i => Assert.True(facing[i] > 0.9f));
        // The sampled path passes within 0.05 of every FloatPath point.
        foreach (Transform point in Find("FloatPath").transform)
            Assert.True(positions.Min(p => Vector3.Distance(p, point.position)) < 0.05f);
        // Over these frames the scale peaks at 1.25, green dips to 0.5 and the turner turns 140
        // degrees. Adding 360 before the modulo keeps a wrapped angle positive: 20 after 240 gives
        // (20 - 240 + 360) % 360 = 140.
        Assert.InRange(scales.Max(), 1.24f, 1.26f);
        Assert.InRange(greens.Min(), 0.49f, 0.51f);
        Assert.InRange((turner.localEulerAngles.z - turn + 360) % 360, 139f, 141f);
    }

    [Fact]
    public void LayoutByScreen()
    {
        Launch();
        UI_Manager manager = Get<UI_Manager>("UIManager");
        RectTransform left = (RectTransform)Find("WindowLeft").transform;
        // The first layout is 16:9 portrait with the left window at (-350, 600); a 1920 by 1080
        // screen moves it to (-700, 0) at scale 0.8.
        Assert.Equal("16:9", manager.aspectRatios_Current.id);
        Assert.Equal(new Vector2(-350, 600), left.anchoredPosition);
        Do("screen 1920 1080", "run 1");
        Assert.Equal(new Vector2(-700, 0), left.anchoredPosition);
        Assert.Equal(0.8f, left.localScale.x);
        // Going through portrait and back to a 1024 by 768 landscape picks the 4:3 layout, with
        // scale 0.64.
        Do("screen 768 1024", "run 1", "screen 1024 768", "run 1");
        Assert.Equal("4:3", manager.aspectRatios_Current.id);
        Assert.Equal(0.64f, left.localScale.x, 3);

        // Only a turn repositions: a moved window stays put.
        left.anchoredPosition = new Vector2(5, 5);
        Do("run 1");
        Assert.Equal(new Vector2(5, 5), left.anchoredPosition);
        // Calling the editor hook directly with portrait and the first ratio puts the window back
        // at its portrait place.
        left.GetComponent<UIItem>().OrientationChange_Editor(ScreenOrientation.Portrait, manager.aspectRatios[0]);
        Assert.Equal(new Vector2(-350, 600), left.anchoredPosition);
    }

    [Fact]
    public void Scroller()
    {
        Launch();
        RectTransform content = (RectTransform)Find("Content").transform;
        // Scrolling maps a value v to a content y of 100 + 800 * v: 0.25 gives 300, 1 gives 900
        // and 0 gives 100.
        Do("scroll Scrollbar 0.25");
        Assert.Equal(300, content.anchoredPosition.y);
        Do("scroll Scrollbar 1");
        Assert.Equal(900, content.anchoredPosition.y);
        Do("scroll Scrollbar 0");
        Assert.Equal(100, content.anchoredPosition.y);
    }

    [Fact]
    public void CameraFeed()
    {
        Launch();
        // The camera feed plays; once no camera device is available, a scene reload makes the app
        // ask to quit.
        Assert.True(((WebCamTexture)Get<UnityEngine.UI.RawImage>("CameraFeed").texture).isPlaying);
        WebCamTexture.deviceAvailable = false;
        SceneManager.LoadScene("reef");
        Do("run 0.1");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void CanvasLayer()
    {
        Launch();
        // The target canvas draws on the sorting layer named AR.
        Assert.Equal("AR", Get<Canvas>("TargetCanvas").sortingLayerName);
    }

    [Fact]
    public void VuforiaGlue()
    {
        Launch();
        // The static instance is the ARCamera's component, and each listed Vuforia behaviour type
        // has an object in the scene.
        Assert.Same(Get<DigitalEyewearBehaviour>("ARCamera"), DigitalEyewearBehaviour.Instance);
        foreach (System.Type type in new[] { typeof(BackgroundPlaneBehaviour), typeof(CloudRecoBehaviour), typeof(CylinderTargetBehaviour), typeof(DeviceTrackerBehaviour), typeof(HideExcessAreaBehaviour), typeof(ImageTargetBehaviour) })
            Assert.NotNull(Object.FindObjectOfType(type));
        Do("tap MenuButton");
        // This compares with == rather than Assert.Null, because UnityEngine.Object's == counts a
        // destroyed object as null and a plain reference check would not.
        Assert.True(DigitalEyewearBehaviour.Instance == null);
    }
}
