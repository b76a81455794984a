// Stand-in for the Vuforia AR SDK (namespace Vuforia): the phone camera's tracking is a device and is
// not rebuilt. Datasets are read from their XML for the names of their image targets; the host plays
// the camera with TrackerManager.Instance.SetTargetSeen(name, seen).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

namespace Vuforia
{
    public static class VuforiaUnity
    {
        public enum StorageType { STORAGE_APP, STORAGE_APPRESOURCE, STORAGE_ABSOLUTE }
    }

    public static class VuforiaRuntimeUtilities
    {
        public static bool IsVuforiaEnabled() { return true; }
    }

    public class Tracker { }

    public class TrackerManager
    {
        static TrackerManager instance;
        readonly ObjectTracker objectTracker = new ObjectTracker();
        readonly HashSet<string> seen = new HashSet<string>();

        public static TrackerManager Instance { get { return instance ?? (instance = new TrackerManager()); } }

        public T GetTracker<T>() where T : Tracker { return objectTracker as T; }

        /// <summary>
        /// The camera sees or loses a target. Only the TrackableBehaviours of that name hear of it,
        /// and only when an active dataset holds that target.
        /// </summary>
        public void SetTargetSeen(string targetName, bool isSeen)
        {
            if (!objectTracker.GetActiveDataSets().Any(d => d.targets.Contains(targetName))) return;
            TrackableBehaviour.Status previous = seen.Contains(targetName) ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND;
            if (isSeen) seen.Add(targetName); else seen.Remove(targetName);
            TrackableBehaviour.Status status = isSeen ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND;
            foreach (TrackableBehaviour trackable in Object.FindObjectsOfType(typeof(TrackableBehaviour)).Cast<TrackableBehaviour>())
                if (trackable.TrackableName == targetName) trackable.ChangeStatus(previous, status);
        }

        internal static void Reset() { instance = null; }
    }

    public class ObjectTracker : Tracker
    {
        readonly List<DataSet> active = new List<DataSet>();

        public DataSet CreateDataSet() { return new DataSet(); }

        public bool ActivateDataSet(DataSet dataSet)
        {
            if (!active.Contains(dataSet)) active.Add(dataSet);
            return true;
        }

        public IEnumerable<DataSet> GetActiveDataSets() { return active.ToList(); }
    }

    public class DataSet
    {
        internal readonly List<string> targets = new List<string>();
        public string Path { get; private set; } = string.Empty;

        /// <summary>Reads the image targets named in the dataset XML; false when it can't.</summary>
        public bool Load(string path, VuforiaUnity.StorageType storageType)
        {
            try
            {
                XDocument xml = XDocument.Load(path);
                targets.Clear();
                targets.AddRange(xml.Descendants("ImageTarget").Select(e => (string)e.Attribute("name")));
                Path = path;
                return true;
            }
            catch (System.Exception e) when (e is IOException || e is System.Xml.XmlException)
            {
                return false;
            }
        }
    }

    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public abstract class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NOT_FOUND = -1, UNKNOWN, UNDEFINED, DETECTED, TRACKED, EXTENDED_TRACKED }

        [SerializeField]
        protected string mTrackableName = string.Empty;
        readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

        public string TrackableName { get { return mTrackableName; } }

        public void RegisterTrackableEventHandler(ITrackableEventHandler trackableEventHandler) { handlers.Add(trackableEventHandler); }

        internal void ChangeStatus(Status previous, Status status)
        {
            foreach (ITrackableEventHandler handler in handlers.ToList()) handler.OnTrackableStateChanged(previous, status);
        }
    }

    public abstract class ImageTargetAbstractBehaviour : TrackableBehaviour
    {
        /// <summary>What the scene's inspector sets: the name of the target in the dataset.</summary>
        public void SetTrackableName(string targetName) { mTrackableName = targetName; }
    }

    public abstract class CylinderTargetAbstractBehaviour : TrackableBehaviour { }
    public abstract class BackgroundPlaneAbstractBehaviour : MonoBehaviour { }
    public abstract class CloudRecoAbstractBehaviour : MonoBehaviour { }
    public abstract class HideExcessAreaAbstractBehaviour : MonoBehaviour { }
    public abstract class DeviceTrackerAbstractBehaviour : MonoBehaviour { }
    public abstract class DigitalEyewearAbstractBehaviour : MonoBehaviour { }
}
