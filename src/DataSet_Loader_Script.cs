using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vuforia;
using UnityEngine.SceneManagement;
using System.IO;

/// <summary>
/// Loads this scene's Vuforia dataset from persistent storage, one file per scene named after the
/// scene.
/// </summary>
public class DataSet_Loader_Script : MonoBehaviour
{
    // HOLD BOOL VALUES
    public bool ASPECT_ENABLED;

    // HOLD GAMEOBJECT VALUES
    private GameObject aspect_UILogo;

    // HOLD BOOL VALUES
    private bool dataSet_Loaded;

    // HOLD DATASET
    private DataSet dataSet;

    // HOLD GAMEOBJECT VALUES
    public Transform[] ar_ImageTargets;

    // HOLD OBJECTTRACKER VALUE
    ObjectTracker tracker;

    // HOLD STRING VALUES
    private string dataSetPath = string.Empty;

    // Use this for initialization
    void Start()
    {
        // LOAD DATASET(S) VIA COROUTINE
        StartCoroutine("Vuforia_LoadDataSet");
    }

    void Update()
    {
        // DEBUG
        if (Input.GetKeyDown(KeyCode.Space))
        {
            StartCoroutine("Vuforia_DebugInfo");
        }
    }

    /// <summary>
    /// Waits a frame at a time until Vuforia's tracker exists. The dataset is loaded only when no
    /// dataset is active yet, the file exists, Vuforia is enabled and it has not been loaded
    /// before.
    /// </summary>
    public IEnumerator Vuforia_LoadDataSet()
    {
        dataSetPath = Application.persistentDataPath + "/" + SceneManager.GetActiveScene().name + ".xml";
        Debug.Log("DSPath:  " + dataSetPath);

        while (TrackerManager.Instance.GetTracker<ObjectTracker>() == null)
            yield return new WaitForEndOfFrame();

        ObjectTracker tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();

        // CHCECK FOR ANY EXISTING ACTIVE DATA SETS
        List<DataSet> dataSetList = Vuforia_CheckActiveDataSets(tracker);

        // CHECK DATASET LIST
        // IF DATA SET ALREADY EXISTS, SKIP THE REST |==============================
        if (dataSetList.Count <= 0)
        {
            // MAKE SURE FILE EXISTS
            if (!File.Exists(dataSetPath))
            {
                Debug.LogError("DataSet Loader:  WARNING:  DataSet not found!  Check/Debug 'dataSetPath' variable!");
            }
            else if (File.Exists(dataSetPath) && VuforiaRuntimeUtilities.IsVuforiaEnabled() && !dataSet_Loaded)
            {
                // CREATE NEW DATASET
                if (dataSet == null)
                {
                    dataSet = tracker.CreateDataSet();
                }

                // LOAD DATA SET
                if (dataSet.Load(dataSetPath, Vuforia.VuforiaUnity.StorageType.STORAGE_ABSOLUTE))
                {
                    dataSet_Loaded = true;
                    tracker.ActivateDataSet(dataSet);
                }
                else
                {
                    Debug.LogError("DataSet Loader:  WARNING:  DataSet could not be loaded!  Check the file at 'dataSetPath'!");
                }
            }
        }
        //=======================================================|
    }
    /// <summary>
    /// Returns every active dataset and stores the tracker in the field. The error is logged
    /// whenever none of the active paths contains this scene's path, including on a first run
    /// before anything has been loaded.
    /// </summary>
    public List<DataSet> Vuforia_CheckActiveDataSets(ObjectTracker objTracker)
    {
        // BUILD A DATASET LIST
        List<DataSet> dataSetList = new List<DataSet>();

        // UPDATE OBJECTTRACKER VARIABLE W/ INCOMING VALUE
        bool dataSetExists = false;

        tracker = objTracker;

        //  GO OVER EACH ACTIVE DATA SET
        foreach (DataSet dSets in tracker.GetActiveDataSets())
        {
            // ADD ACTIVE DATASET
            dataSetList.Add(dSets);

            // CHECK FOR "ALREADY" ACTIVE DATASET IN DATASETLIST 
            if (dSets.Path.Contains(dataSetPath))
            {
                dataSetExists = true;
                Debug.Log("DataSet is active");
            }
        }

        // DEBUG ERROR
        if (!dataSetExists)
        {
            Debug.LogError("DataSet_Loader:  Failed to load dataset!");
        }

        StartCoroutine("Vuforia_DebugInfo");

        // RETURN FUNCTION
        return dataSetList;
    }

    public IEnumerator Vuforia_DebugInfo()
    {
        while (TrackerManager.Instance.GetTracker<ObjectTracker>() == null)
            yield return new WaitForEndOfFrame();

        tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();

        // DEBUG -->> ACTIVE DATASETS ->> //======================================
        int dataSetCount = 0;
        foreach (DataSet dS in tracker.GetActiveDataSets())
        {
            dataSetCount++;
        }

        Debug.Log("THE NUMBER OF ACTIVE DATA SETS IS:  " + dataSetCount);
        //=======================================================|

        // DEBUG -->> ACTIVE ImageTragets  ->> //======================================
        Vuforia.ImageTargetBehaviour[] imageTargetBehaviours = (Vuforia.ImageTargetBehaviour[])FindObjectsOfType(typeof(Vuforia.ImageTargetBehaviour));
        foreach (Vuforia.ImageTargetBehaviour imgTargBeh in imageTargetBehaviours)
        {
            Debug.Log(imgTargBeh.transform.name + " | " + imgTargBeh.TrackableName);
        }
        //=======================================================|
    }


    public void DebugText_AddLine(string debugText)
    {
    }
    public void DebugText_Clear()
    {
    }
}
