/*
 * Controls a highlight frame: Start caches the frame's Animator, Reset hides the frame, and
 * PlayHighlightAnim switches straight to FrameAnim with no transition time.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JJ1
{
public class HighLightJJ : MonoBehaviour
{
    public GameObject frame;

    Animator animator;

    public GameObject HighLightBG;
    public GameObject hitparticle;

    void Start()
    {
        animator = frame.GetComponent<Animator>();

    }

    public void Reset()
    {
        frame.SetActive(false);
    }

    /// <summary>
    /// Uses the Animator cached in Start, so it must not be called before Start runs.
    /// </summary>
    public void PlayHighlightAnim()
    {
        animator.enabled = true;
        animator.speed = 1;
        animator.CrossFade("FrameAnim", 0);


    }

    private void DisableBlast() {
        hitparticle.SetActive(false);
    }

}

}
