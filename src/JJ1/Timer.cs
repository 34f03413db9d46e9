/*
 * Shows a 90-second countdown as an Image fill; Instance finds the scene's Timer on first use and
 * caches it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JJ1
{
public class Timer : MonoBehaviour
{
    private static Timer timer;

    public static Timer Instance
    {
        get
        {
            if (timer == null)
            {
                timer = FindObjectOfType<Timer>();
            }
            return timer;
        }
    }

    public void updateImageTimer(int timer)
    {
        // Example: timer 30 gives counter 60 and a fill of 60/90, about 0.67; 0 fills the image
        // fully and 90 empties it.
        float counter = 90 - timer;

        this.gameObject.GetComponent<Image>().fillAmount = counter / 90f;
    }
}

}
