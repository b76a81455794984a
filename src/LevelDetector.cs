/*
 * Keeps one LevelDetector alive across scene loads. The first instance is marked the initial run,
 * kept, and starts the UI intro. Any later instance, created when a scene holding it loads again,
 * skips the intro, marks gallery setup ready, starts the loading coroutine and destroys its own
 * object.
 */
using UnityEngine;
using Assets.Scripts;

public class LevelDetector : MonoBehaviour
{
    // HOLD BOOL VALUES
    public static bool initialRun;

    // HOLD SCRIPT REFERENCES
    public AspV_UI_Script ui_Controller;
    public AspV_BundleManager_Script bundleManager;

    // HOLD SELF REFERENCE
    public static LevelDetector Instance;

    // HOLD GALLERIES
    public static Gallery[] galleryArray;

    /// <summary>
    /// Looks up objects named exactly UICamera and BundleManager, which must exist in every scene
    /// holding this component, before the singleton check.
    /// </summary>
    void Awake()
    {
        // ASSIGN THE REFERECES
        ui_Controller = GameObject.Find("UICamera").GetComponent<AspV_UI_Script>();
        bundleManager = GameObject.Find("BundleManager").GetComponent<AspV_BundleManager_Script>();

        InstantiateController();
    }

    private void InstantiateController()
    {
        if (Instance == null)
        {
            initialRun = true;
            Instance = this;
            DontDestroyOnLoad(this);

            ui_Controller.StartCoroutine("UI_Intro");
        }
        else if (this != Instance)
        {
            initialRun = false;
            bundleManager.appGalleries_SetupReady = true;

            // TURN OFF INTRO LOGO/ANIMATION
            ui_Controller.SkipIntro();
            ui_Controller.ui_IntroScreen.SetActive(false);
            ui_Controller.StartCoroutine("UI_Intro_Loading");

            Destroy(gameObject);
        }
    }
}
