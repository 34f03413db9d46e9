using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Downloads an installer from url with the legacy WWW API, saves it to the TEMP folder as the
/// product name plus ".exe", then launches it and quits the app. Upgrade builds the path and starts
/// DownloadAndSave, which runs ShowProgress alongside it to update the slider and text while
/// waiting. Close stops both coroutines, disposes any unfinished request and hides the dialog.
/// </summary>
public class UpdateDialog : MonoBehaviour
{
    public string url;
    private string pathToDownload;
    public Text text;
    private WWW www;
    public Slider slider;
    // Start is called before the first frame update
    void Start()
    {
        // A 0 to 1 range matches both the WWW progress fraction and the written-bytes fraction
        // shown later.
        slider.minValue = 0;
        slider.maxValue = 1f;
    }
    public void Upgrade()
    {

        UnityEngine.Debug.Log("" + System.Environment.GetEnvironmentVariable("TEMP"));
        // With TEMP set to a folder T and product name Game, the file is written to T\Game.exe.
        pathToDownload = System.Environment.GetEnvironmentVariable("TEMP") +"\\"+Application.productName + ".exe";
        StartCoroutine(DownloadAndSave());
    }

    public void Close()
    {
        StopAllCoroutines();
        if (www != null && !www.isDone)
        {
            www.Dispose();
        }
        gameObject.SetActive(false);
    }

    private IEnumerator DownloadAndSave()
    {
        text.text = "Downloading...";
        www = new WWW(url);
        StartCoroutine(ShowProgress(www));
        // Suspends until the request finishes, succeeds or fails, while ShowProgress keeps polling
        // in parallel.
        yield return www;
        // On an error the message is shown and the coroutine ends, so nothing is written or
        // launched.
        if (!string.IsNullOrEmpty(www.error))
        {
            text.text = "Download failed\n" + www.error;
            yield break;
        }
        byte[] data = www.bytes;
        text.text = "Saving to disk...";
        WriteAllBytes(pathToDownload, data, 4096);
    }

    IEnumerator ShowProgress(WWW www)
    {
        while (!www.isDone)
        {
            // Progress is formatted to two decimals and parsed back, so the slider moves in 0.01
            // steps, e.g. 0.4567 becomes "0.46" and then 0.46.
            slider.value = Convert.ToSingle(www.progress.ToString("F"));
            text.text = "Downloading...\n" + string.Format("{0:P1}", www.progress);
            yield return new WaitForSeconds(0.1f);
        }
    }

    private void WriteAllBytes(string fileName, byte[] bytes, int chunkSizeDesired = 4096)
    {
        using (var memoryStream = new FileStream(fileName, FileMode.Create))
        using (var binaryStream = new BinaryWriter(memoryStream))
        {
            // cursor counts bytes still to write and length the offset already written; 10000
            // bytes in 4096-byte chunks are written as 4096, 4096 and 1808. An empty array skips
            // the loop.
            int cursor = bytes.Length;
            int length = 0;
            while (cursor > 0)
            {
                int chunk = Mathf.Min(chunkSizeDesired, cursor);
                binaryStream.Write(bytes, length, chunk);
                length = length + chunk;
                cursor = cursor - chunk;
                slider.value = (float)length / (float)bytes.Length;
                text.text = "Saving to disk...\n" + string.Format("{0:P1}", (float)length / (float)bytes.Length);
            }
            binaryStream.Close();
            memoryStream.Close();
        }
        text.text = "Saved in disk";
        // Launches the saved file, then quits so the running app is closed.
        Process.Start(fileName);
        Application.Quit();
    }
}
