using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts; // for accessing Gallery_Description.cs, which has the getter / setter methods for our AssetBundle descriptors (AKA LastModified, MD5hash info)

using UnityEngine;
using UnityEngine.UI;  // for accessing Unity Canvas/UI engine.  Video overlays and UI stuff probably will use this
using UnityEngine.SceneManagement;

// for Vuforia SDK integration
using Vuforia;

public partial class AspV_BundleManager_Script : MonoBehaviour {

    public bool testing;

    #region AppGallery_Classes and Structs

    public List<AppGallery> appGalleries = new List<AppGallery>();  // our list of appGalleries.
    public List<AppGallery_FileType> appGalleries_FileTypes = new List<AppGallery_FileType>();  // our list of the filetypes assigned to an AppGallery
    public IList<Gallery> galleryList = new List<Gallery>();  // our list of Gallery descriptors from the Gallery server

    #endregion  (ends AppGallery_Classes and Structs region)

    #region InformationURL


    // Our information server
    // We'll be downloading our per-client json file from here
    public string infoServer;

    // Our Gallery server
    // By calling our client's unique Gallery number from our server, we'll know what
    // our client's AssetBundle prefixes are, and if they've been modified since the previous build.
    public string galleryServer;

    // The client's AssetBundle server
    // We'll be downloading all necessary client AssetBundles from here.
    public string bundleServer;

    // The client's Vuforia Datasets server
    // We'll be downloading all necessary client Datasets (XML & DAT files) from here.
    public string datasetsServer;


    #endregion (ends InformationURL region)

    #region AssetBundle Information


    // AKA a prefix to the app's AssetBundle name.
    // For reference Should match the value of the 'assetBundleName' string from the 'CreateAssetBundle_Script.cs' inside the Editor folder (located in the Assets folder).
    // Assign this in the Scene_AspV_BundleManager/AspV_BundleManager_Script inspector
    public string bundleName = string.Empty;
    private const string bundleDownload_Progress = "{0}% Complete";
    private const string bundleFormat = "{0}-{1}.unity3d";

    public Text bundleDownload_ProgressText;
    public Text bundleDownload_ProgressValue;

    private string assetBundleUrl;
    private int assetBundleVersion;
    private AssetBundle assetBundle;
    private bool bundleIsCached;


    #endregion (ends AssetBundle Information region)

    #region UI Information


    //  UI Stuffs
    public AspV_UI_Script ui_Controller;

    public GameObject ui_LoadingScreen;
    public Image ui_LoadingBar_Filler;
    public float ui_LoadingBar_Progress;
    public Text ui_LoadingText_PercentageText;
    public GameObject ui_LoadingText_Downloading;
    public GameObject ui_LoadingText_Configuring;
    public GameObject ui_LoadingText_Loading;

    public GameObject ui_ContentLoadingPopup;
    public Image ui_ContentLoadingBar_Filler;

    public List<Sprite> ui_AppIcons_Sprites = new List<Sprite>();

    public GameObject ui_InitialInternetErrorMessage;
    public bool internetAvailable;

    public bool ui_DataWarning_Accepted;
    public RectTransform ui_DataWarningPopup;
    public Text ui_DataWarning_FilesSize;

    public GameObject ui_GalleryNotAvailablePopup;


    #region AspectInfo File Information

    // AppIcon Full BG/Pattern on Startup //
    public bool appGalleries_SetupReady;  // bool used to check if galleris have been setup or not
    public string aspectInfo_FeaturedApp; // the app named by the 'featured' json string value.
    string aspectInfo_FilePath;

    #endregion


    #endregion  (ends UI region)




    #region Gallery Loading Method

    void Start()
    {
        print(Application.persistentDataPath);
        aspectInfo_FilePath = Application.persistentDataPath + "/info.json";

        StartCoroutine(LoadGalleries());
    }

    /// <summary>
    /// Start-up sequence: the connection check must finish first, because Download_AspectInfo and
    /// the branch below both read internetAvailable. The gallery setup coroutines are started but
    /// not awaited, so this coroutine ends before the menu is built.
    /// </summary>
    IEnumerator LoadGalleries()
    {

        // 1) Check the internet connection
        yield return StartCoroutine(CheckConnection((bool value) => {
            internetAvailable = value;
        }));

        Debug.Log("INTERNET AVAILABILITY:  " + internetAvailable);

        // 2) If internet is available, download the info.json fileData
        yield return StartCoroutine("Download_AspectInfo");

        // We load any Galleries previously saved to disk
        Gallery[] existing = Galleries.LoadGalleriesFromDisk();

        // On the first run with a connection, UpdateFromServer handles the galleries. Every other
        // case reads or downloads through Galleries_DownloadAndSetup with wiFi set to false, so
        // the cached files are read rather than checked for updates.
        if (LevelDetector.initialRun && internetAvailable == true)
        {
            StartCoroutine(UpdateFromServer(existing));
        }
        else if (LevelDetector.initialRun && internetAvailable == false || !LevelDetector.initialRun)
        {

            // Download (/or) Cache AppGallery Files    
            StartCoroutine(Galleries_DownloadAndSetup(existing, false));

        }

        yield return null;
    }




    #region  Initialize with '_info.json' file setup
    /// <summary>
    /// Sets aspectInfo_FeaturedApp from info.json. Online, a good response is written to disk
    /// before it is parsed, so a later offline run can read it back. Offline with no saved file, it
    /// falls back to the built-in featured name.
    /// </summary>
    IEnumerator Download_AspectInfo()
    {

        if (internetAvailable == true)
        {
            using (WWW www = new WWW(infoServer))
            {

                // Unlike DownloadFile, this wait has no timeout, so a stalled request holds up
                // LoadGalleries until WWW finishes or fails.
                while (!www.isDone)
                {
                    yield return null;
                }

                if (string.IsNullOrEmpty(www.error) && !string.IsNullOrEmpty(www.text))
                {

                    File.WriteAllText(aspectInfo_FilePath, www.text);
                    JSONObject appInfo = new JSONObject(www.text);

                    if (appInfo.HasField(string.Empty) == true)
                    {
                        aspectInfo_FeaturedApp = appInfo.GetField("featured").str;
                    }


                    if (appInfo.HasField("featured") == true)
                    {
                        aspectInfo_FeaturedApp = appInfo.GetField("featured").str;
                    }
                    else if (appInfo.HasField("featured") != true)
                    {
                        Debug.LogError("ERROR:  JSON does not contain a field for 'featured'.  Check the 'Download_AspectInfo' function of the 'AspV_BundleManager_Script' for debugging.");
                    }

                    // After a successful download, this leaves before the offline branch below. A
                    // failed download while online falls through, but that branch only runs when
                    // internetAvailable is false, so a failure leaves aspectInfo_FeaturedApp as it
                    // was.
                    yield break;
                }
                else
                {
                    if (!string.IsNullOrEmpty(www.error))
                    {
                        Debug.LogError("An error occured when downloading '" + (infoServer) + "'.  The error message was:  '" + www.error);
                    }
                    if (!string.IsNullOrEmpty(www.text))
                    {
                        Debug.Log("Downloading '" + (infoServer) + "' failed.  Received response was:  " + www.text);
                    }
                }
            }

        }



        // The cached info.json is read only when the connection check failed.
        if (internetAvailable == false)
        {

            if (File.Exists(aspectInfo_FilePath) == false)
            {
                aspectInfo_FeaturedApp = "mirabex2016";
            }

            if (File.Exists(aspectInfo_FilePath))
            {
                JSONObject appInfo = new JSONObject(File.ReadAllText(aspectInfo_FilePath));

                if (appInfo.HasField("featured") == true)
                {
                    aspectInfo_FeaturedApp = appInfo.GetField("featured").str;
                }
                else if (appInfo.HasField("featured") != true)
                {
                    Debug.LogError("ERROR:  JSON does not contain a field for 'featured'.  Check the 'Download_AspectInfo' function of the 'AspV_BundleManager_Script' for debugging.");

                }

            }

            yield break;
        }

    }
    #endregion (Initialize with '_info.json' file setup)




    #region  Check for Gallery Patterns Update Method

    #region Check File Date Existence

    /// <summary>
    /// Returns true when the server date differs from the date stored in PlayerPrefs under
    /// "&lt;name&gt;_dateTime_&lt;infoType&gt;", or when the local file is missing. With writePrefs
    /// true, the new date is stored straight away, before any download takes place.
    /// </summary>
    bool CheckFileDateExistence(string dateToParse, string name, string filePath, string infoType, bool writePrefs)
    {

        bool fileDateIsDifferent = false;
        // DateTime.Parse throws on a malformed date string. It uses the current culture, as do the
        // ToString calls that write the stored value.
        DateTime parsedNewDate = DateTime.Parse(dateToParse);

        // We check the Date from PlayerPrefs
        string prefsDateString = PlayerPrefs.GetString(name + "_dateTime_" + infoType);
        // A default DateTime is 0001-01-01 and never equals a real server date, so a missing pref
        // always counts as different.
        DateTime prefsDate = new DateTime();


        if (prefsDateString != string.Empty)
        {
            prefsDate = DateTime.Parse(prefsDateString);
        }

        // If PlayerPrefs DateTime is set and the Date values don't match OR  the file name doesn't exist,
        //  then we proceed with the AssetBundle download.
        // NOTE!!!!:  When the date matches AND the file EXISTS, we treat it as a CACHING instance (i.e. already cached)
        if ((prefsDate.ToString() != string.Empty && parsedNewDate != prefsDate) || (prefsDate.ToString() == string.Empty || File.Exists(filePath) == false))
        {

            // for our Check Files Exist and ReDownload() if not exists OR does exist but not DateTime match with Server
            fileDateIsDifferent = true;

            if (writePrefs == true)
            {
                PlayerPrefs.SetString(name + "_dateTime_" + infoType, parsedNewDate.ToString());
            }

            Debug.Log("<b><color=#6EDAFFC1> ALERT:  DateTime for </color><color=white>" + name + "'s " + infoType + "</color><color=#6EDAFFC1> file is out of date.  Updating..</color></b>");

        }
        else if (prefsDate.ToString() != string.Empty && parsedNewDate == prefsDate && File.Exists(filePath) == true)
        {
            fileDateIsDifferent = false;
        }

        return fileDateIsDifferent;

    }

    #endregion

    #region  Download File (returns bytes)
    /// <summary>
    /// Sends the response bytes to result, or null on an error or an empty body. Waiting stops
    /// after about 10 seconds of frame time; a request still running is then judged by whatever
    /// error and text it has so far.
    /// </summary>
    IEnumerator DownloadFile(string url, string filePath, System.Action<byte[]> result)
    {

        Debug.Log("URL:  " + url);

        using (WWW www = new WWW(url))
        {

            float elapsedTime = 0;

            while (!www.isDone)
            {

                elapsedTime += Time.deltaTime;

                // Time.deltaTime adds up frame time, so a paused or very slow frame rate lengthens
                // the real wait.
                if (elapsedTime >= 10f)
                {
                    break;
                }

                yield return null;
            }

            if (string.IsNullOrEmpty(www.error) && !string.IsNullOrEmpty(www.text))
            {

                result(www.bytes);
                yield break;

            }
            else
            {

                if (!string.IsNullOrEmpty(www.error))
                {
                    Debug.LogError("An error occured when downloading '" + (url) + "'.  The error message was:  '" + www.error);
                }
                if (!string.IsNullOrEmpty(www.text))
                {
                    Debug.Log("Downloading '" + (url) + "' failed.  Received response was:  " + www.text);
                }
                result(null);
            }

        }
    }

    #endregion

    #region  Check for Updates (for Galleries)

    /// <summary>
    /// Makes sure the cache folder exists, downloads one gallery file when it is new or missing,
    /// then sends its local path through result. The path is sent even when the download failed.
    /// </summary>
    IEnumerator CheckForUpdate(AppGallery_FileType aGFT, AppGallery appGallery, Gallery galleryDescriptor, System.Action<string> result, bool forceReadData = false)
    {

        // It's easier to create a result here, than to pass.  Cleans things up, and easier to pass the 'appGallery' to the functions rather than all of the separate ones.

        // Our empty path, that we pass in 'result', and our client's logo' file path is returned.
        string filePathComplete = string.Empty;

        // Let's check confirm our folder exists, and if not, create one
        if (Directory.Exists(Application.persistentDataPath + aGFT.filePath) == false)
        {
            Directory.CreateDirectory(Application.persistentDataPath + aGFT.filePath);
        }

        string bundleURL = bundleServer + appGallery.name + "/";  // the bundle URL, under which our gallery's files reside
        // Example: a gallery named foo, on the platform Android, with infoType Thumbnail and
        // extension png gives "foo-android-thumbnail.png", all lowercased.
        string suffix = (appGallery.name + "-" + GetPlatformString() + "-" + aGFT.infoType + "." + aGFT.extension).ToLower(); // This should be our file suffix, which reads e.g.:  name-android-thumbnail.json
        string filePath = Application.persistentDataPath + aGFT.filePath + suffix; // This is our local file path, made of our data folder, the file type folder and our suffix
        // Reflection expects Gallery to have a property named "<infoType>_LastModified" for every
        // infoTypes value, such as Thumbnail_LastModified. A missing one makes GetProperty return
        // null and this line throw.
        string lastModified = galleryDescriptor.GetType().GetProperty(aGFT.infoType + "_LastModified").GetValue(galleryDescriptor, null).ToString();  // We parse through our Gallery bundles and return the correct content type and modified date


        // For checking if we've already downloaded our latest content, and have cached it locally
        bool hasNewDate_DoesntExist = CheckFileDateExistence(lastModified, appGallery.name, filePath, aGFT.infoType.ToString(), false);

        // Only downloads when our content is new or missing, and we're not forced to read the cached data
        if (hasNewDate_DoesntExist == true && forceReadData == false)
        {

            ui_ContentLoadingPopup.SetActive(true);
            byte[] wwwBytes = new byte[0];


            // DownloadFile sets wwwBytes to null on failure; the cached file and its stored date
            // are then left as they were, so a later run tries again.
            yield return StartCoroutine(DownloadFile(bundleURL + suffix.ToLower(), filePath, (byte[] value) =>
            {
                wwwBytes = value;
            }));

            // Our Icon is cached and known to our client's device.  Tell us it's there, by passing it back through 'result'.
            if (wwwBytes != null)
            {
                File.WriteAllBytes(filePath, wwwBytes);
                PlayerPrefs.SetString(appGallery.name + "_dateTime_" + aGFT.infoType, DateTime.Parse(lastModified).ToString());
            }
        }
        else if (hasNewDate_DoesntExist == false || forceReadData == true)
        {
            // The result is thrown away; the read only throws if the cached file is missing.
            File.ReadAllText(filePath);
        }

        // This rebuilds the same path as filePath, lowercasing each part separately; aGFT.filePath
        // is not lowercased in either version.
        result(Application.persistentDataPath + aGFT.filePath + appGallery.name.ToLower() + "-" + GetPlatformString().ToLower() + "-" + aGFT.infoType.ToString().ToLower() + "." + aGFT.extension);
    }

    #endregion

    #region cashed content version checker method
    /// <summary>
    /// Checks without side effects whether a file needs updating. writePrefs is false, so the
    /// stored date is left alone for the later CheckForUpdate call to save.
    /// </summary>
    bool CheckForModified(AppGallery_FileType aGFT, string name, Gallery galleryDescriptor)
    {

        //Our boolean state, on whether or not our last modified date version has been modified
        //This is a check to see if we only need to read our file data, or update our data.
        bool hasLocalContentModified = false;

        string suffix = (name + "-" + GetPlatformString() + "-" + aGFT.infoType + "." + aGFT.extension).ToLower();
        string filePath = Application.persistentDataPath + aGFT.filePath + suffix;  // This is our local file path, made of our data folder, the file type folder and our suffix
        string lastModified = galleryDescriptor.GetType().GetProperty(aGFT.infoType + "_LastModified").GetValue(galleryDescriptor, null).ToString();  // We parse through our Gallery bundles and return the correct content type and modified date

        bool hasNewDate_DoesntExist = CheckFileDateExistence(lastModified, name, filePath, aGFT.infoType.ToString(), false);

        //Below is our if-Statement for checking if we only need to read our data, or update our data
        if (hasNewDate_DoesntExist == true)
        {

            hasLocalContentModified = true;
        }
        else if (hasNewDate_DoesntExist == false)
        {
            hasLocalContentModified = false;
        }

        return hasLocalContentModified;

    }

    #endregion


    #region cashed content reader method
    /// <summary>
    /// Builds the cached path without any date check. A file that was never downloaded is not
    /// read; the description is then left empty and the image blank.
    /// </summary>
    string ReadFileData(AppGallery_FileType aGFT, AppGallery appGallery)
    {

        string suffix = (appGallery.name + "-" + GetPlatformString() + "-" + aGFT.infoType.ToString() + "." + aGFT.extension).ToLower();
        string filePath = Application.persistentDataPath + aGFT.filePath + suffix;

        // Verify if our thing works.
        if (File.Exists(filePath))
        {
            File.ReadAllText(filePath);
        }

        return Application.persistentDataPath + aGFT.filePath + suffix;
    }
    #endregion

    #region  Download and setup Galleries

    /// <summary>
    /// Builds an AppGallery for each descriptor whose Name contains the lowercased platform string.
    /// Each file type is either fetched with CheckForUpdate (first run with wiFi) or read from
    /// cache, and the finished list is passed to the UI.
    /// </summary>
    IEnumerator Galleries_DownloadAndSetup(Gallery[] galleries, bool wiFi)
    {

        // Check the internet connection, display a warning to the user if the internet isn't available.

        // This Method downloads GALLERY CONTENT, AND NOT the .unity3d

        if (internetAvailable == false)
        {
            Debug.LogError("ERROR:  Cannot reach server and galleries have not been downloaded previously.  Please connect to the internet and try again.");
            ui_InitialInternetErrorMessage.SetActive(true);
            // This does not stop the coroutine; yield return false only waits one frame.
            yield return false;
        }
        {

            // We wait until we're sure that galleries have been setup
            // before proceeding.
            // Blocks until something else sets appGalleries_SetupReady; if that never happens,
            // this coroutine never continues.
            while (appGalleries_SetupReady == false)
            {
                yield return null;
            }


            //Our variables for managing UI and cache
            float filesModifiedCount = 0;

            //Our for loop is checking to see which files have been modified, and which ones haven't
            if (wiFi == true)
            {

                foreach (Gallery galleryDescriptor in galleries)
                {

                    //Here we're checking if our Gallery descriptor has the name of the opertaing system name in it.  If it does, it's either the iOS or Android Gallery.  It doesn't matter which, so we continue.
                    if (galleryDescriptor.Name.Contains(GetPlatformString().ToLower()) == true)
                    {

                        //'aGFT' == 'AppGalleryFileType'
                        //  We parse through our appGallery FileTypes and pull out the data we need:  json | png
                        //  This is all setup inside the Inspector in the "MANAGER" Wrapper-GameObject > "AspV_BundleManager" Object.  It's for easy adding/removing and no script data changes needed to be made.
                        foreach (AppGallery_FileType aGFT in appGalleries_FileTypes)
                        {

                            //The '.'+' join' line below searches an array of strings at every hyphen within our 'name' string.  It returns an array we can then use to pull out the parts we need.
                            string name = galleryDescriptor.Name.Split(new string[] { "-", GetPlatformString(), ".unity3d" }, StringSplitOptions.RemoveEmptyEntries)[0];


                            if (CheckForModified(aGFT, name, galleryDescriptor) == true)
                            {

                                filesModifiedCount += 1;

                            }

                        }
                    }
                }


                //Here, we want to know if our filesModifiedCount is 1 or greater.
                //If it is less than 1, we can just read the files and not update.
                //If it is 1 or greater, we need to update.
                if (filesModifiedCount > 0)
                {
                    ui_ContentLoadingPopup.SetActive(true);
                }

            }

            // With wiFi false, or nothing modified, filesModifiedCount is 0, so this is float
            // infinity and the fill amount below becomes infinity. Fill Amount for a UI Image is
            // meant to be in 0..1. With 2 modified files each step adds 0.5, but the loop steps
            // once per file of every gallery, so the bar can go past 1.
            float contentToDownloadMultiplier = (1 / filesModifiedCount);
            float contentDownloadedFillAmount = 0;


            //Our second for loop, which parses through our filesModifiedCount parameters.
            //This does the actual parsing, and depending on the 'wiFi' bool will either download a new cache version or read cached data.


            foreach (Gallery galleryDescriptor in galleries)
            {

                string filePath;

                //Here we're checking if our Gallery descriptor has the name of the opertaing system name in it.  If it does, it's either the iOS or Android Gallery.  It doesn't matter which, so we continue.
                if (galleryDescriptor.Name.Contains(GetPlatformString().ToLower()) == true)
                {

                    AppGallery appGallery = new AppGallery();

                    //The '.'+' join' line below searches an array of strings at every hyphen within our 'name' string.  It returns an array we can then use to pull out the parts we need.
                    appGallery.name = galleryDescriptor.Name.Split(new string[] { "-", GetPlatformString(), ".unity3d" }, StringSplitOptions.RemoveEmptyEntries)[0];

                    appGallery.size = galleryDescriptor.SizeMB;

                    //'aGFT' == 'AppGalleryFileType'
                    //  We parse through our appGallery FileTypes and pull out the data we need:  json | png
                    //  This is all setup inside the Inspector in the "MANAGER" Wrapper-GameObject > "AspV_BundleManager" Object.  It's for easy adding/removing and no script data changes needed to be made.
                    foreach (AppGallery_FileType aGFT in appGalleries_FileTypes.ToArray())
                    {

                        filePath = string.Empty;

                        // For first run of app
                        // OR if internet is available and app is loading
                        if (LevelDetector.initialRun == true && wiFi == true)
                        {

                            yield return StartCoroutine(CheckForUpdate(aGFT, appGallery, galleryDescriptor, (string value) =>
                            {
                                filePath = value;
                            }));


                            // If app is not initial run (i.e. meaning we know cached data should be on devic)
                            // OR wiFi == false (i.e. Gallery exists cached)
                        }
                        else if ((LevelDetector.initialRun == false) || (LevelDetector.initialRun == true && wiFi == false))
                        {

                            filePath = ReadFileData(aGFT, appGallery);
                        }

                        // If gallery file extension is: json
                        //  We assume it's our text file
                        // otherwise, we assume it is png formatted.
                        if (aGFT.extension == AppGallery_FileType.extensions.json)
                        {

                            // The json file type fills title, description and website; png file
                            // types are set by reflection below.
                            AppGallery_GetDescription(filePath, appGallery);

                        }
                        else if (aGFT.extension == AppGallery_FileType.extensions.png)
                        {

                            // Expects AppGallery to have a writable Sprite property named after
                            // the lowercased infoType, such as "thumbnail"; a missing one makes
                            // GetProperty return null and this throw.
                            appGallery.GetType().GetProperty(aGFT.infoType.ToString().ToLower()).SetValue(appGallery, LoadPNG_AsSprite(filePath), null);
                        }

                        contentDownloadedFillAmount += contentToDownloadMultiplier;
                        ui_ContentLoadingBar_Filler.fillAmount = contentDownloadedFillAmount;

                    } // End our FileType parser



                    // Add to our AppGallery GameObjects
                    appGalleries.Add(appGallery);

                }
            }

            Debug.Log("app Gallery Count:  " + appGalleries.Count + " | Internet Available:  " + internetAvailable);

            if (appGalleries.Count <= 0 && internetAvailable == false)
            {
                Debug.LogError("ERROR:  Cannot reach server and galleries have not been downloaded previously.  Please connect to the internet and try again.");
                ui_InitialInternetErrorMessage.SetActive(true);
            }


            if (appGalleries.Count > 0)
            {

                ui_ContentLoadingPopup.SetActive(false);


                // Initial run is only to be done once per new-Gallery Installation.
                if (LevelDetector.initialRun == true)
                {
                    // We're sure that all our galleries *are* configured and setup at this point.  So we can display the menu.
                    ui_Controller.StartCoroutine("UI_DisplayMainMenu");
                }

                // Check if we've set a new appIconFeatured
                // i.e. the value is not the same as it is currently
                // pulled from our PlayerPrefs / AspectInfo_FilePath
                if (aspectInfo_FeaturedApp == string.Empty)
                {
                    aspectInfo_FeaturedApp = PlayerPrefs.GetString("featured-app");

                    if (aspectInfo_FeaturedApp == string.Empty)
                    {
                        aspectInfo_FeaturedApp = "mirabex2016";
                    }
                }
                else if (aspectInfo_FeaturedApp != string.Empty)
                {
                    PlayerPrefs.SetString("featured-app", aspectInfo_FeaturedApp);
                }

                ui_Controller.UI_LoadAndInstantiate_AppIcons(appGalleries, aspectInfo_FeaturedApp);
            }

            yield return null;
        }
    }

    #endregion

    #region  Get AppGallery descriptors from JSON string

    /// <summary>
    /// Expects a "text" array and uses only its first entry. A missing field or an empty list
    /// throws.
    /// </summary>
    void AppGallery_GetDescription(string path, AppGallery appGallery)
    {
        // A description that failed to download leaves the title, description and website empty.
        if (File.Exists(path) == false)
        {
            return;
        }

        JSONObject our_JSON = new JSONObject(File.ReadAllText(path));
        List<JSONObject> get_info = our_JSON.GetField("text").list;

        appGallery.title = get_info.Select(x => x["title"].str).ToList()[0];
        appGallery.description = get_info.Select(x => x["description"].str).ToList()[0];
        appGallery.website = get_info.Select(x => x["website"].str).ToList()[0];
    }

    #endregion

    #region AppGallery image converter, JSON to Texture2D to Sprite

    /// <summary>
    /// Returns a Sprite even when the file is missing: a blank 200x200 texture with its pivot at
    /// the bottom-left and 100 pixels per unit.
    /// </summary>
    public static Sprite LoadPNG_AsSprite(string filePath)
    {
        Texture2D textureMain = new Texture2D(200, 200);

        if (File.Exists(filePath))
        {
            byte[] image_PNG = File.ReadAllBytes(filePath);
            textureMain.LoadImage(image_PNG);
            // LoadImage resizes the first texture to the PNG's size. The second texture is created
            // at that size in RGBA32 with no mipmaps, the first is destroyed, and the image is
            // decoded again into the second.
            Texture2D textureSized = textureMain;
            textureMain = new Texture2D(textureSized.width, textureSized.height, TextureFormat.RGBA32, false);  // re-create the texture at the loaded size, so it's formatted correctly.
            Destroy(textureSized);
            textureMain.LoadImage(image_PNG);
        }

        return Sprite.Create(textureMain, new Rect(0.0f, 0.0f, textureMain.width, textureMain.height), new Vector2(0, 0), 100.0f, 0, SpriteMeshType.FullRect);

    }

    #endregion

    #endregion (Check for Gallery Patterns Update Method region)

    #region  Setup, Display and Initialize UI stuff

    public void UI_LoadingScreen_Enable(bool onOff)
    {
        ui_LoadingScreen.gameObject.SetActive(onOff);
    }


    #endregion (Setup, Display and Initialize UI stuff region)

    #region  Platform Detect / Version detection

    /// <summary>
    /// Returns the RuntimePlatform enum name, for example "Android" or "IPhonePlayer", in its
    /// original case. Callers lowercase it when they need to match file and bundle names.
    /// </summary>
    string GetPlatformString()
    {

        return System.Enum.GetName(typeof(RuntimePlatform), Application.platform);
    }

    #endregion

    private IEnumerator LogContentLength(string url)
    {

        WWW www = new WWW(url);

        yield return www;

        // CONTENT-LENGTH is looked up in uppercase, and float.Parse throws if it is not a number;
        // a header dictionary without that exact key throws as well.
        if (www.responseHeaders.Count != 0)
        {

            float contentLength = float.Parse(www.responseHeaders["CONTENT-LENGTH"]);
            Debug.Log(contentLength);
        }
    }

    #endregion

    #region  Asset Bundle Downloaders, Datasets/Bundle Checkers

    // THIS ITERATION OF 'DownloadAndLaunch' DOES NOT GET DESCRIPTOR INFORMATION,
    // ONLY THE .UNITY3D BUNDLE AND VUFORIA DATASET ETC
    public IEnumerator DownloadAndLaunch()
    {

        UI_LoadingScreen_Enable(true);

        // This URL has no "<bundleName>/" folder, unlike the one in DownloadAB. A first lookup
        // that misses leads to DownloadAB, which sets assetBundleUrl to the folder form, and the
        // second lookup uses that.
        string url = bundleServer + GetPlatformBundleName(bundleName);

        assetBundleUrl = url.ToLower();

        Debug.Log("Checking for asset bundle.");
        // assetBundleVersion is still whatever the last DownloadAB call set, or 0 before any call.
        assetBundle = AssetBundleManager.getAssetBundle(assetBundleUrl, assetBundleVersion);

        if (!assetBundle)
        {
            yield return StartCoroutine(DownloadAB(bundleName));
            // The datasets are fetched only when the bundle was not already held by
            // AssetBundleManager.
            yield return StartCoroutine("Download_VuforiaDataSet", bundleName);
        }

        assetBundle = AssetBundleManager.getAssetBundle(assetBundleUrl, assetBundleVersion);

        if (!assetBundle)
        {
            ui_GalleryNotAvailablePopup.SetActive(true);
            yield return null;
        }
        else if (assetBundle)
        {



            if (bundleIsCached)
            {
                ui_LoadingText_Loading.SetActive(true);
            }

            string[] scenes = assetBundle.GetAllScenePaths();

            // Only the first scene path is used, so a bundle without scenes throws here.
            assetBundle.LoadAssetWithSubAssets(scenes[0]);

            ui_LoadingText_Configuring.SetActive(false);
            ui_LoadingText_Loading.SetActive(true);


            // LoadSceneAsync is called with bundleName, so the scene in the bundle has to have the
            // same name.
            AsyncOperation asyncOp = SceneManager.LoadSceneAsync(bundleName);

            while (!asyncOp.isDone)
            {

                bundleDownload_ProgressText.text = "Loaded:  ";
                bundleDownload_ProgressValue.text = Mathf.RoundToInt(asyncOp.progress * 100) + "%";
                ui_LoadingBar_Filler.fillAmount = asyncOp.progress;
                // progress stays at most 0.9 while scene activation is pending, so the bar stays
                // short of 100% until the load completes.
                yield return new WaitForEndOfFrame();

            }

            yield return asyncOp;
        }
    }


    //Nested Coroutine from DownloadAndLaunch
    public IEnumerator Download_VuforiaDataSet(string sceneName)
    {

        //This is our XML file download
        string url = datasetsServer + sceneName + "/" + sceneName + ".xml";

        ui_LoadingText_Downloading.SetActive(false);
        ui_LoadingText_Configuring.SetActive(true);
        bundleDownload_ProgressText.text = "Configuring:  ";



        Debug.Log("Dataset URL:  " + url);

        using (WWW www = new WWW(url))
        {

            while (!www.isDone)
            {
                bundleDownload_ProgressValue.text = Mathf.RoundToInt(www.progress * 100) + "%";
                ui_LoadingBar_Filler.fillAmount = www.progress;
                yield return null;
            }

            if (string.IsNullOrEmpty(www.error) && !string.IsNullOrEmpty(www.text))
            {

                File.WriteAllBytes(Application.persistentDataPath + "/" + sceneName + ".xml", www.bytes);
                yield return null;

            }
            else
            {
                if (!string.IsNullOrEmpty(www.error))
                {
                    Debug.LogError("An error occured when downloading Vuforia Dataset '" + sceneName + "'.  The error message was:  '" + www.error);
                }
                if (!string.IsNullOrEmpty(www.text))
                {
                    Debug.Log("Downloading Vuforia Dataset '" + sceneName + "' failed.  Received response was:  " + www.text);
                }
            }
        }




        //This is our DAT file download
        url = datasetsServer + sceneName + "/" + sceneName + ".dat";

        Debug.Log("Dataset URL:  " + url);

        using (WWW www = new WWW(url))
        {

            while (!www.isDone)
            {
                yield return null;
            }

            if (string.IsNullOrEmpty(www.error) && !string.IsNullOrEmpty(www.text))
            {

                File.WriteAllBytes(Application.persistentDataPath + "/" + sceneName + ".dat", www.bytes);
                yield return null;

            }
            else
            {
                if (!string.IsNullOrEmpty(www.error))
                {
                    Debug.LogError(www.error);
                }
                if (!string.IsNullOrEmpty(www.text))
                {
                    Debug.Log("Updating Gallery Info failed. Received response was " + www.text);
                }
            }
        }

    }



    //Nested Coroutine for 'DownloadAndLaunch()'
    public IEnumerator DownloadAB(string bundleName)
    {


        //We set our bundleIsCached to false at startup..
        //of course at the very first run of the app, there shouldn't be cache to check against.. so we set to false.
        bundleIsCached = false;

        string url = bundleServer + bundleName + "/" + GetPlatformBundleName(bundleName);

        assetBundleUrl = url.ToLower();
        // GetVersionNumber raises the stored version when the server date is newer, so Caching
        // misses the old copy and the bundle downloads again.
        assetBundleVersion = GetVersionNumber(bundleName);

        Debug.Log("Checking for new assets");

        if (Caching.IsVersionCached(assetBundleUrl, assetBundleVersion))
        {
            bundleIsCached = true;
            // A cached bundle needs no download, so the data warning counts as accepted for the
            // rest of the session.
            ui_DataWarning_Accepted = true;
        }

        if (bundleIsCached == false)
        {

            if (ui_DataWarning_Accepted == false)
            {
                Debug.Log("ASSET BUNDLE NOT CACHED");
                ui_DataWarningPopup.gameObject.SetActive(true);
                // Find returns null for a name that is not in appGalleries, and reading size from
                // null throws. The size is rounded to two decimals, so 12.345 shows as 12.35mb.
                ui_DataWarning_FilesSize.text = "Gallery Size:  " + (Mathf.Round((appGalleries.Find(x => x.name == bundleName).size) * 100) / 100) + "mb";

                // StopCoroutine with a string only stops coroutines that were started with that
                // same string name.
                StopCoroutine("DownloadAndLaunch");
                yield return false;
                yield break;
            }
            else if (ui_DataWarning_Accepted == true)
            {
                ui_LoadingText_Downloading.SetActive(true);
            }
        }

        // If there is no connection and the bundle is not cached, there is no download, and
        // getAssetBundle below leaves assetBundle empty, which makes the caller show the
        // unavailable popup.
        if (internetAvailable == true || bundleIsCached == true)
        {

            yield return StartCoroutine(
                AssetBundleManager.downloadAssetBundle(assetBundleUrl, assetBundleVersion, SetProgress)
            );

            Debug.Log("New assets downloaded");

        }

        assetBundle = AssetBundleManager.getAssetBundle(assetBundleUrl, assetBundleVersion);
    }

    #endregion

    #region Connectivity and downloader Methods
    // test for internet connection
    IEnumerator CheckConnection(System.Action<bool> result)
    {

        string url = galleryServer + GetPlatformString();

        using (WWW www = new WWW(url))
        {

            while (!www.isDone)
            {
                yield return null;
            }

            if (string.IsNullOrEmpty(www.error) && !string.IsNullOrEmpty(www.text))
            {
                internetAvailable = true;
                yield return null;
            }
            else
            {
                internetAvailable = false;
                if (!string.IsNullOrEmpty(www.error))
                {
                    Debug.LogError("An error occured whilst checking internet connection:  '" + www.error);
                }
                if (!string.IsNullOrEmpty(www.text))
                {
                    Debug.Log("An error occured whilst checking internet connection:  " + www.text);
                }
            }
        }

        result(internetAvailable);

    }

    #endregion

    #region  Asset Bundle Obtainers

    // Returns the platform-specific bundle name
    string GetPlatformBundleName(string sceneName)
    {
        // Example: sceneName foo on Android gives "foo-android.unity3d".
        return String.Format(bundleFormat, sceneName, GetPlatformString().ToLower());
    }

    // METHOD IS USED TO COMPARE LOCAL AND SERVER VERSION NUMBERS
    // CALLED INSIDE -> IEnumerator DownloadAB()
    int GetVersionNumber(string sceneName)
    {

        int version = PlayerPrefs.GetInt(sceneName + "_version");

        DateTime cachedBundleDate = new DateTime();

        // get the Date value from Playerprefs.
        // if doesn't exist, we don't want to do a comparison (hence the if() statement below)
        if (PlayerPrefs.GetString(sceneName + "_date") != string.Empty)
        {
            // Convert.ToDateTime throws on a stored string that cannot be parsed in the current
            // culture.
            cachedBundleDate = Convert.ToDateTime(PlayerPrefs.GetString(sceneName + "_date"));
        }


        // Find the Scene bundle currently on the server that matches
        // the name of the scene passed into our function.
        Gallery bundleInfo = galleryList.FirstOrDefault(x => x.Name.ToLower() == GetPlatformBundleName(sceneName).ToLower());

        // If bundleInfo returns null, then no download and cache was done.

        // If bundleInfo has an actual value the scenBuild name) is listed in our Gallery_Descriptions.
        if (bundleInfo != null)
        {
            // If the Parsed Date version from server is greater than the cached prefs version,
            // then we increment the version number by 1.
            if (DateTimeExtensionMethods.DateTimeExtension.TrimMilliseconds(bundleInfo.LastModified) > DateTimeExtensionMethods.DateTimeExtension.TrimMilliseconds(cachedBundleDate))
            {

                version = version + 1;

                PlayerPrefs.SetString(sceneName + "_date", bundleInfo.LastModified.ToString());

                PlayerPrefs.SetInt(sceneName + "_version", version);

            }
        }

        return version;
    }

    #endregion

    #region  Setting and obtaining PlayerPrefs

    /// <summary>
    /// percentage is expected in 0..100: 45 shows "45%" and fills the bar to 0.45.
    /// </summary>
    void SetProgress(float percentage)
    {
        bundleDownload_ProgressText.text = "Downloaded:  ";
        bundleDownload_ProgressValue.text = Mathf.Round(percentage) + "%";
        ui_LoadingBar_Filler.fillAmount = percentage * 0.01f;
    }

    #endregion
}
