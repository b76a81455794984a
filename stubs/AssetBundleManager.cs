// Replaces AssetBundleManager, a small Unity helper that no package registry serves here: it keeps
// each downloaded asset bundle under its URL and version.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class AssetBundleManager
{
    static readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

    static string Key(string url, int version) { return url + "#" + version; }

    /// <summary>The bundle already downloaded for that URL and version, or null.</summary>
    public static AssetBundle getAssetBundle(string url, int version)
    {
        AssetBundle bundle;
        return bundles.TryGetValue(Key(url, version), out bundle) ? bundle : null;
    }

    /// <summary>Fetches the bundle through the cache, reporting progress in 0..100 each frame.</summary>
    public static IEnumerator downloadAssetBundle(string url, int version, Action<float> progress)
    {
        if (getAssetBundle(url, version) != null) yield break;

        using (WWW www = WWW.LoadFromCacheOrDownload(url, version))
        {
            while (!www.isDone)
            {
                progress(www.progress * 100);
                yield return null;
            }
            progress(100);

            if (!string.IsNullOrEmpty(www.error) || www.assetBundle == null)
            {
                Debug.LogError("AssetBundleManager: downloading '" + url + "' failed: " + www.error);
                yield break;
            }
            bundles[Key(url, version)] = www.assetBundle;
        }
    }

    internal static void Reset() { bundles.Clear(); }
}
