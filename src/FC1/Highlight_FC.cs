using UnityEngine;

namespace FC1
{
  /// <summary>
  /// Marks the wheel's result: cleared before each spin, animated and lit on a win.
  /// </summary>
  public class Highlight_FC : MonoBehaviour
  {
    public GameObject frame;
    public GameObject HighLightBG;

    public void ResetResult ()
    {
      gameObject.SetActive (false);
      HighLightBG.SetActive (false);
      frame.GetComponent<Animator> ().enabled = false;
    }

    /// <summary>
    /// Shows the highlight on the card the wheel stopped at.
    /// </summary>
    public void ShowResult ()
    {
      gameObject.SetActive (true);
    }

    /// <summary>
    /// A zero-length crossfade restarts the frame clip at once, even if it is already playing.
    /// </summary>
    public void PlayHighlightAnim ()
    {
      Animator animator = frame.GetComponent<Animator> ();
      animator.enabled = true;
      animator.speed = 1;
      animator.CrossFade ("FrameAnim", 0);
    }
  }
}
