using UnityEngine;
using UnityEngine.UI;

namespace TC1
{
    /// <summary>
    /// The TC1 win highlight: the outer, mid and inner digit highlights and their frame. It also
    /// returns the centre wheel animator to its idle clip between spins.
    /// </summary>
    public class Highlight : MonoBehaviour
    {
        public GameObject outerHighlight;
        public GameObject midHighlight;
        public GameObject innerHighlight;
        public GameObject frame;

        Game gameS
        {
            get { return GetComponentInParent<Game>(); }
        }

        public void Reset()
        {
            outerHighlight.SetActive(false);
            outerHighlight.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
            midHighlight.SetActive(false);
            midHighlight.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
            innerHighlight.SetActive(false);
            innerHighlight.transform.GetChild(0).GetComponent<Text>().text = string.Empty;

            frame.SetActive(false);
            gameObject.SetActive(false);
        }

        public void StopHighlightAnim()
        {
            Wheel wheel = gameS.wheel.GetComponent<Wheel>();
            Animator animator = wheel.centerWheel.GetComponent<Animator>();
            animator.speed = 1;
            // Until the first bonus spin the centre wheel idles on the clip Wheel.Awake started.
            if (!wheel.firstRun)
                animator.CrossFade("wheelinneranimationidle", 0);
            else
                animator.CrossFade("TripleChanceTimer", 0);
        }
    }
}
