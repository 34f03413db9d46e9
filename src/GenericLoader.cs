using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Generic Loader class
/// </summary>
public class GenericLoader : MonoBehaviour
{
    public Slider slider;
    public float progress;
    // Update is called once per frame

    void Update()
    {
        // The slider is copied from progress every frame, so SetProgress shows up on the next
        // frame. The Slider clamps values to its own min and max.
        slider.value = progress;
    }
    /// <summary>
    /// sets loader text
    /// </summary>
    /// <param name="text"> used to set loading text </param>
    public void SetLoadingTxt(string text)
    {
        // The loading text must be the second child, at index 1.
        transform.GetChild(1).GetComponent<Text>().text = text;
    }
    /// <summary>
    /// Sets Loader slider progress
    /// </summary>
    /// <param name="progress"> Takes setting value of slider </param>
    public void SetProgress(float progress)
    {
        this.progress = progress;
    }

}
