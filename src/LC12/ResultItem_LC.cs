using UnityEngine;
using UnityEngine.UI;

namespace LC12
{
    public class ResultItem_LC : MonoBehaviour
    {
        public Text drawTimeTxt, resultTxt;

        /// <summary>
        /// Copies the date and result strings as given.
        /// </summary>
        public void UpdateResutlt(GameUtil.ResultHistory result)
        {
            drawTimeTxt.text = result.date;
            resultTxt.text = result.result;
        }

    }
}
