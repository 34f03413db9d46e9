using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BulletinBoard : MonoBehaviour
{

    [HideInInspector]
    public Text text;
    [HideInInspector]
    public bool active;

    public string url;

    private static System.Action rn;

    void Start()
    {
    }

    IEnumerator Download()
    {
        WWW www = new WWW(URLAntiCacheRandomizer(url));

        yield return www;
        // On failure the previous text and alpha are kept and only a log line is written.
        if (www.error == null)
        {
            Processjson(www.text);
        }
        else
        {
            Debug.Log("ERROR: " + www.error);
        }

    }

    /// <summary>
    /// Every enable restarts the scroll and fetches the message again. The tween is cancelled first
    /// so loops do not stack.
    /// </summary>
    void OnEnable()
    {
        LeanTween.cancel(text.gameObject);
        Vector2 screen = new Vector2(Screen.width, Screen.height);
        // Starts just past the right edge. For example, width 1920 and text 600 give 960 + 300 =
        // 1260, moving to −960 − 600 = −1560 over 35 s in an endless loop.
        float position = screen.x / 2 + text.GetComponent<RectTransform>().sizeDelta.x / 2;
        text.gameObject.transform.localPosition = new Vector3(position, text.gameObject.transform.localPosition.y, text.gameObject.transform.localPosition.z);
        LeanTween.moveLocalX(text.gameObject, -screen.x / 2 - text.GetComponent<RectTransform>().sizeDelta.x, 35f).setOnComplete(() =>
        {
        }).setLoopClamp(-1).setLoopCount(-1);
        StartCoroutine(Download());
    }

    void OnDisable()
    {
        LeanTween.cancel(text.gameObject);
    }

    void Processjson(string jsonString)
    {
        Message msgObj = JsonUtility.FromJson<Message>(jsonString);
        string msg = msgObj.message;
        active = msgObj.active;
        text.text = msg;
        if (!active)
        {
            Enable(false);
        }
        else
        {
            Enable(true);
        }
    }

    /// <summary>
    /// Passing true shows the board only when the last fetched message was active. A CanvasGroup is
    /// required.
    /// </summary>
    public void Enable(bool enable)
    {
        if (enable)
        {
            if(active)
                GetComponent<CanvasGroup>().alpha = 1;
        }
        else
        {
            GetComponent<CanvasGroup>().alpha = 0;
        }
    }


    /// <summary>
    /// Appends "?p=" and two 7-digit numbers, each from 1000000 to 7999999, so caches see a new URL
    /// every time. This assumes url carries no query yet.
    /// </summary>
    public string URLAntiCacheRandomizer(string url)
    {
        string num = string.Empty;
        num += Random.Range(1000000, 8000000).ToString();
        num += Random.Range(1000000, 8000000).ToString();
        string StrUrl = url + "?p=" + num;
        return StrUrl;
    }
}

[System.Serializable]
public class Message
{
    public string message;
    public bool active;
}
