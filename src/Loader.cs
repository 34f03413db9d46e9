/*
 * Checks the app version against the server before loading the "wheel" scene, and shows load
 * progress on a slider and a text. Start launches LoadALevel, which fetches version JSON and
 * parses it into VersionObject. It then either stops with an error message, opens the update
 * dialog when D differs from Application.version, or loads the scene asynchronously. Update reads
 * the shared async field, which is set only once scene loading begins, to drive the slider.
 * LoadAllGameAssets is a separate sequential download path that also ends by starting LoadALevel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class Loader : MonoBehaviour {

    private AsyncOperation async;

    public Slider slider;
    public GameObject initialLoaderBg;

    public Text progressText;

    [Space(5)]
    public UpdateDialog updatePanel;

    private void Awake()
    {
    }

    // Use this for initialization
    void Start () {
        initialLoaderBg.SetActive(true);
        StartCoroutine(LoadALevel("wheel"));

        updatePanel.gameObject.SetActive(false);

    }

    private void UpdateProgressText(String data)
    {
        progressText.text = data;
    }

    public IEnumerator LoadAllGameAssets()
    {
        yield return new WaitForSeconds(1);
        initialLoaderBg.SetActive(false);

        Debug.Log("downloading asset 1");

        slider.value = 0.1f;

        UpdateProgressText("LOADING 10 %");
        // Each download is awaited before the next one starts, so the assets arrive one at a time
        // in this fixed order and the slider advances by 0.1 per step.
        yield return StartCoroutine(AssetLoader.Instance.DownloadAsset("stw1", "GameS2W", true));

        Debug.Log("downloading asset 2");

        slider.value = 0.2f;

        UpdateProgressText("LOADING 20 %");
        yield return StartCoroutine(AssetLoader.Instance.DownloadAsset("tc1", "Game90", true));

        Debug.Log("downloading asset 3");

        slider.value = 0.3f;

        UpdateProgressText("LOADING 35 %");
        yield return StartCoroutine(AssetLoader.Instance.DownloadAsset("dc1", "GameDC", true));

        Debug.Log("downloading asset 4");

        slider.value = 0.4f;

        UpdateProgressText("LOADING 55 %");
        yield return StartCoroutine(AssetLoader.Instance.DownloadAsset("jj1", "GameJJ_PS", true));

        Debug.Log("downloading asset 5");

        slider.value = 0.5f;

        UpdateProgressText("LOADING 75 %");
        yield return StartCoroutine(AssetLoader.Instance.DownloadAsset("jj2", "GameJJ_16C", true));

        Debug.Log("downloading asset 6");

        slider.value = 0.6f;

        UpdateProgressText("LOADING 80 %");
        yield return StartCoroutine(AssetLoader.Instance.DownloadAsset("rt1", "GameR", true));

        slider.value = 0.7f;

        UpdateProgressText("LOADING 90 %");
        yield return StartCoroutine(AssetLoader.Instance.DownloadAsset("ab1", "GameAB", true));

        Debug.Log("downloading complete");

        StartCoroutine(LoadALevel("wheel"));
    }

    private string jsonData(WWW url)
    {
        // Returns the response body once the request has finished and the "not loaded" text
        // otherwise; it is only called after the wait loop has seen isDone.
        if (url.isDone)
        {
            return url.text;
        }
        else
        {
            return "not loaded";
        }
    }

    IEnumerator LoadALevel(string levelName)
    {
        String data = string.Empty;
        String versionUrl = "https://cp.gameserver.example/games/gameHistoryREST/getversion";

        WWW www = new WWW(versionUrl);

        // Yields one frame per loop until the request finishes, so the check below takes the
        // isDone branch unless the request reported an error.
        while (!www.isDone)
        {
            yield return null;
        }

        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            data = jsonData(www);
        }
        else
        {
            Debug.Log("Error Connecting to server");
        }
        www.Dispose();

        VersionObject v = null;
        try
        {
            v = SFSLitJson.JsonMapper.ToObject<VersionObject>(data);
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
        // A parse exception is caught above and leaves v null, which lands here and stops the
        // coroutine with the error shown in progressText, so the scene is never loaded.
        if (v == null)
        {
            UpdateProgressText("Error Connecting to server");
            yield break;
        }

        // The comparison is exact string equality, so any difference, even "1.2" against "1.2.0",
        // opens the update dialog and blocks the scene load.
        if (v.D != Application.version)
        {
            updatePanel.gameObject.SetActive(true);
            updatePanel.Upgrade();
            yield break;
        }

        Debug.Log("loading scene");
        yield return new WaitForSeconds(1);
        initialLoaderBg.SetActive(false);

        // Assigning async is what lets Update start moving the slider.
        async = SceneManager.LoadSceneAsync(levelName);
        yield return async;

    }

    // Update is called once per frame
    void Update()
    {
        if (async != null)
        {
            // Dividing by 0.9 stretches 0–0.9 onto 0–1, then the clamp keeps the bar between 0.7
            // and 1. For example, progress 0.45 gives 0.5, shown as 0.7, and 0.81 gives 0.9.
            float progress = Mathf.Clamp(async.progress / 0.9f, 0.7f, 1f);
            slider.value = progress;
        }

    }

}

/// <summary>
/// Target type for the version JSON. Of its properties, only D is read, and it is compared with
/// Application.version.
/// </summary>
public class VersionObject
{
    public String P { get; set; }
    public String D { get; set; }
    public String M { get; set; }
}
