/*
 * Checks the rules and failure paths these jobs depend on, one scenario per test: the file-date
 * check, version bumps from a newer server listing, icon grid layout, aspect-ratio choice, loading
 * the galleries file, missing bundles and datasets, and the recognition bounce. Each test starts
 * the app with Menu or Launch from Harness, drives it with Do scripts of taps, runs, screen sizes
 * and marker events, and reads the results through Get, Find and Call. CopyServer edits a copy of
 * the server files before Menu uses it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts;
using UIManaging;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : Harness
{
    [Fact]
    public void FileDateCheck()
    {
        Menu();
        AspV_BundleManager_Script manager = Get<AspV_BundleManager_Script>("BundleManager");
        string file = Path.Combine(Data, "Windows", "reef-android-window.png");
        // Calls CheckFileDateExistence by name for gallery "reef" and the Window file, so only the
        // date and the write flag vary.
        System.Func<string, bool, bool> check = (date, write) => (bool)Call(manager, "CheckFileDateExistence", date, "reef", file, "Window", write);

        // The stored date starts at the older value, so the same date gives false and a later one
        // gives true; a call with write false leaves the stored date as it was.
        Assert.False(check("2026-11-02 10:00:00", false));
        Assert.True(check("2026-12-01 08:00:00", false));
        Assert.False(check("2026-11-02 10:00:00", false));
        // With write true the later date is recorded, so asking again with that same date gives
        // false.
        Assert.True(check("2026-12-01 08:00:00", true));
        Assert.False(check("2026-12-01 08:00:00", false));
        // Once the file is gone the check gives true again, even though the date is already
        // recorded.
        File.Delete(file);
        Assert.True(check("2026-12-01 08:00:00", false));
    }

    [Fact]
    public void NewerBundleRaisesTheVersionOnce()
    {
        Launch();
        Assert.Equal(1, PlayerPrefs.GetInt("reef_version"));
        string newer = CopyServer(dir =>
        {
            string list = Path.Combine(dir, "galleries", "Android");
            // Moves LastModified in the Android gallery list to a later date, so the server offers
            // a newer bundle.
            File.WriteAllText(list, File.ReadAllText(list).Replace("\"LastModified\": \"2026-11-02 10:00:00\"", "\"LastModified\": \"2026-12-01 08:00:00\""));
        });
        Menu(newer);
        Do("tap AppIcon(Clone)", "tap StartButton");
        AspV_BundleManager_Script manager = Get<AspV_BundleManager_Script>("BundleManager");
        Assert.True(manager.ui_DataWarningPopup.gameObject.activeSelf);
        // The version goes from 1 to 2 exactly once, and GetVersionNumber reads back the same
        // value.
        Assert.Equal(2, PlayerPrefs.GetInt("reef_version"));
        Assert.Equal(2, (int)Call(manager, "GetVersionNumber", "reef"));
        Do("tap AcceptButton", "run 1");
        Assert.Equal("reef", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FourthIconStartsTheSecondRow()
    {
        Menu();
        List<AppGallery> galleries = "abcd".Select(c => new AppGallery { name = c.ToString() }).ToList();
        Get<AspV_UI_Script>("UICamera").UI_LoadAndInstantiate_AppIcons(galleries, "a");
        // The third icon sits at x 332 and the fourth starts a new row back at x -332, with y
        // dropping by 332, from 300 to -32.
        Assert.Equal(new Vector2(332, 300), galleries[2].rectTransform.anchoredPosition);
        Assert.Equal(new Vector2(-332, -32), galleries[3].rectTransform.anchoredPosition);
        Assert.Equal("d", galleries[3].script.scene_Name);
    }

    [Fact]
    public void AspectRatioChoice()
    {
        Launch();
        UI_Manager manager = Get<UI_Manager>("UIManager");
        // Any portrait screen takes "16:9", whatever its own ratio.
        Do("screen 1024 768", "run 0.5", "screen 1080 2400", "run 0.5");
        Assert.Equal("16:9", manager.aspectRatios_Current.id);
        // WindowLeft takes the anchored position that belongs to the 16:9 layout.
        Assert.Equal(new Vector2(-350, 600), ((RectTransform)Find("WindowLeft").transform).anchoredPosition);
    }

    [Fact]
    public void EmptyOrMissingGalleriesFile()
    {
        // With no galleries file yet, a null overwrite, "{}" or an empty file, each load still
        // gives an empty list.
        Assert.Empty(Galleries.LoadGalleriesFromDisk());
        Galleries.OverwriteGalleries(null);
        Assert.Empty(Galleries.LoadGalleriesFromDisk());
        string path = Path.Combine(Data, "Galleries", "galleries.json");
        File.WriteAllText(path, "{}");
        Assert.Empty(Galleries.LoadGalleriesFromDisk());
        File.WriteAllText(path, string.Empty);
        Assert.Empty(Galleries.LoadGalleriesFromDisk());
    }

    [Fact]
    public void MissingBundleAndDataset()
    {
        string server = CopyServer(dir =>
        {
            File.Delete(Path.Combine(dir, "bundles", "forest", "forest-android.unity3d"));
            File.Delete(Path.Combine(dir, "datasets", "reef", "reef.xml"));
        });
        Menu(server);
        // The second icon's bundle is missing, so the not-available popup opens and the menu scene
        // stays active.
        Do("tap AppIcon(Clone) 2", "tap StartButton", "tap AcceptButton", "run 1");
        Assert.True(Get<AspV_BundleManager_Script>("BundleManager").ui_GalleryNotAvailablePopup.activeSelf);
        Assert.Equal("Menu_Scene", SceneManager.GetActiveScene().name);

        // The reef scene still loads without its dataset; it logs the failure and leaves no
        // dataset active.
        Do("tap AppIcon(Clone) 1", "tap StartButton", "run 1");
        Assert.Equal("reef", SceneManager.GetActiveScene().name);
        Assert.Contains(Debug.messages, m => m.Contains("DataSet not found"));
        Assert.Empty(Vuforia.TrackerManager.Instance.GetTracker<Vuforia.ObjectTracker>().GetActiveDataSets());
    }

    [Fact]
    public void RecognitionBounceOrNothing()
    {
        Launch();
        Interactable.Tween tween = Get<Interactable.Tween>("Model");
        // Bounce is on and the path is off, so only the bounce runs when the marker is seen.
        tween.ar_HasRecognitionPath = false;
        tween.ar_HasRecognitionBounce = true;
        Do("see reef_marker", "run 0.2");
        Assert.True(tween.isActive);
        // Partway through, the scale has not reached (2,2,2); after another second it settles
        // there.
        Assert.NotEqual(new Vector3(2, 2, 2), tween.transform.localScale);
        Do("run 1");
        Assert.False(tween.isActive);
        Near(new Vector3(2, 2, 2), tween.transform.localScale);

        tween.ar_HasRecognitionBounce = false;
        // With bounce off, seeing the marker again starts no tween.
        Do("lose reef_marker", "see reef_marker");
        Assert.False(tween.isActive);
    }
}
