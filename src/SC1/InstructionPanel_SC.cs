using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SC1
{
    /// <summary>
    /// Shows the status message GameSC.UpdateStatusMsg writes; EnablePanel runs as its coroutine: the
    /// panel shows for three seconds, then hides (as GameTez shows its instruction panel). An empty
    /// message hides it at once.
    /// </summary>
    public class InstructionPanel_SC : MonoBehaviour
    {
        public Text msgTxt;
        public float showTime = 3f;

        public IEnumerator EnablePanel()
        {
            gameObject.SetActive(msgTxt.text.Length > 0);
            yield return new WaitForSeconds(showTime);
            gameObject.SetActive(false);
        }
    }
}
