/*
 * Plays a tutorial video on its own panel. PrepareVideo opens the panel with a loading overlay,
 * and the player's prepareCompleted event then calls PlayVideo, which hides the overlay and starts
 * playback. The close button and the end of the clip both stop playback and hide the panel.
 * PlayVideo also raises a persisted play count once per calendar day.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class TutorialManager : MonoBehaviour
{
    public VideoPlayer tutorialVideo;
    public Button closeButton;
    public GameObject loadingPanel;

    void Awake()
    {
        closeButton.onClick.AddListener(StopVideo);
        // The panel starts hidden; the event subscriptions below still stay in place for later
        // PrepareVideo calls.
        EnablePanel(false);

        tutorialVideo.loopPointReached += OnVideoComplete;

        tutorialVideo.prepareCompleted += PlayVideo;

    }


    public void EnablePanel(bool enable)
    {
        gameObject.SetActive(enable);
    }

    public void PrepareVideo()
    {
        EnablePanel(true);
        loadingPanel.SetActive(true);
        tutorialVideo.Prepare();
    }

    public void PlayVideo(VideoPlayer vp = null)
    {
        // Releases the render texture's current contents before playback starts again.
        tutorialVideo.targetTexture.Release();
        loadingPanel.SetActive(false);
        tutorialVideo.Play();

        // Keeps only year, month and day, so two plays at 09:00 and 14:00 on the same date compare
        // equal and count once.
        System.DateTime dt = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
        if (UIManager.Instance.currentDate != dt)
        {
            UIManager.Instance.currentDate = dt;
            UIManager.Instance.tutorialPlayed += 1;
            UIManager.Instance.SaveUser();
        }
    }

    public void StopVideo()
    {
        tutorialVideo.Stop();
        EnablePanel(false);
    }

    public void OnVideoComplete(VideoPlayer vp)
    {
        StopVideo();
        EnablePanel(false);
    }


}
