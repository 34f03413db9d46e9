/*
 * Fetches each asset bundle from bundleURL plus its name and, when keep is set, stores the bytes
 * in bundles under that name, replacing any earlier copy. Instance finds the scene's loader on
 * first use. A failed download is only logged and leaves bundles unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloads the games' asset bundles, one request each, and keeps what arrived by bundle name.
/// </summary>
public class AssetLoader : MonoBehaviour
{
    public string bundleURL = "https://assets.gameserver.example/bundles/";
    public Dictionary<string, byte[]> bundles = new Dictionary<string, byte[]>();

    static AssetLoader assetLoader;

    public static AssetLoader Instance
    {
        get
        {
            if (assetLoader == null)
            {
                assetLoader = FindObjectOfType<AssetLoader>();
            }
            return assetLoader;
        }
    }

    /// <summary>
    /// Must run as a coroutine via StartCoroutine; assetName only appears in the failure log.
    /// </summary>
    public IEnumerator DownloadAsset(string bundleName, string assetName, bool keep)
    {
        WWW www = new WWW(bundleURL + bundleName);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("bundle " + bundleName + " (" + assetName + ") failed: " + www.error);
        }
        else if (keep)
        {
            bundles[bundleName] = www.bytes;
        }
    }
}
