using UnityEngine;
using UnityEngine.UI;

namespace HR1
{
    /// <summary>
    /// The countdown text of GameTez.
    /// </summary>
    public class Timer_TZ : MonoBehaviour
    {
        public Text timerText;

        public void UpdateTimer(string text, bool hide)
        {
            timerText.text = text;
            timerText.gameObject.SetActive(!hide);
        }
    }
}
