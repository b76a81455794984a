// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): downloads, the bundle
// cache, asset bundles and scene loading. A file:// URL is read from disk over a few frames; http(s)
// is fetched. The stand-in's bundle file is a text file naming its scene paths, one a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        const int FileFrames = 3;
        readonly int startFrame = Time.frameCount;
        readonly Task<byte[]> request;
        readonly string cachePath;
        byte[] data;
        string failure;
        bool finished;

        public WWW(string url) : this(url, null) { }

        WWW(string url, string cachePath)
        {
            this.cachePath = cachePath;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string path = new Uri(url).LocalPath;
                if (File.Exists(path)) data = File.ReadAllBytes(path);
                else failure = "Couldn't open file " + path;
            }
            else
            {
                request = new HttpClient().GetByteArrayAsync(url);
            }
        }

        public bool isDone
        {
            get
            {
                if (finished) return true;
                if (request != null)
                {
                    if (!request.IsCompleted) return false;
                    if (request.IsFaulted) failure = request.Exception.GetBaseException().Message;
                    else data = request.Result;
                }
                else if (Time.frameCount < startFrame + FileFrames) return false;
                finished = true;
                if (failure == null && cachePath != null)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(cachePath));
                    File.WriteAllBytes(cachePath, data);
                }
                return true;
            }
        }

        public float progress { get { return isDone ? 1 : request != null ? 0 : (Time.frameCount - startFrame) / (float)FileFrames; } }
        public string error { get { return isDone ? failure : null; } }
        public byte[] bytes { get { return isDone && failure == null ? data : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public Dictionary<string, string> responseHeaders
        {
            // Only CONTENT-LENGTH is given, taken from the data's length, where Unity's WWW
            // returns the headers the server sent.
            get { return isDone && failure == null ? new Dictionary<string, string> { { "CONTENT-LENGTH", data.Length.ToString() } } : new Dictionary<string, string>(); }
        }

        public AssetBundle assetBundle { get { return isDone && failure == null ? AssetBundle.FromBytes(data) : null; } }

        /// <summary>Reads the bundle from the cache when that version is there, else downloads and keeps it.</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            string cached = Caching.PathFor(url, version);
            return File.Exists(cached) ? new WWW(new Uri(cached).AbsoluteUri) : new WWW(url, cached);
        }

        /// <summary>
        /// This does nothing here, so an HTTP request that is still pending is not cancelled.
        /// </summary>
        public void Dispose() { }
    }

    /// <summary>Bundles kept in the data folder, per URL and version.</summary>
    public static class Caching
    {
        internal static string PathFor(string url, int version)
        {
            string key = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(url))).ToLowerInvariant();
            return Path.Combine(Application.persistentDataPath, "UnityCache", key, version.ToString());
        }

        public static bool IsVersionCached(string url, int version) { return File.Exists(PathFor(url, version)); }
    }

    public sealed class AssetBundle : Object
    {
        string[] scenePaths;

        internal static AssetBundle FromBytes(byte[] data)
        {
            string[] lines = Encoding.UTF8.GetString(data).Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
            return lines.Length == 0 ? null : new AssetBundle { scenePaths = lines };
        }

        public string[] GetAllScenePaths() { return scenePaths.ToArray(); }

        /// <summary>
        /// This always returns an empty array, whatever the name, while Unity's returns the named
        /// asset and its sub-assets.
        /// </summary>
        public Object[] LoadAssetWithSubAssets(string name) { return new Object[0]; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int frames;
        internal string sceneName;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    /// <summary>A scene loads at the start of the next frame; an async one over a few frames.</summary>
    public static class SceneManager
    {
        const int AsyncFrames = 4;
        internal static Scene activeScene;
        static string pendingScene;
        static AsyncOperation pendingLoad;
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return activeScene; }

        public static void LoadScene(string sceneName) { pendingScene = sceneName; }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            pendingScene = null;
            pendingLoad = new AsyncOperation { sceneName = sceneName };
            return pendingLoad;
        }

        internal static void Tick()
        {
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                Engine.LoadNow(name);
            }
            AsyncOperation op = pendingLoad;
            if (op == null) return;
            op.frames++;
            op.progress = Math.Min(0.9f, op.frames * 0.9f / AsyncFrames);
            if (op.frames <= AsyncFrames) return;
            pendingLoad = null;
            Engine.LoadNow(op.sceneName);
            op.progress = 1;
            op.isDone = true;
        }

        internal static void RaiseLoaded() { sceneLoaded?.Invoke(activeScene, LoadSceneMode.Single); }

        internal static void Reset() { activeScene = new Scene(); sceneLoaded = null; pendingScene = null; pendingLoad = null; }
    }
}
