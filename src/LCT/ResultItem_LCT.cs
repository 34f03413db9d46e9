/*
 * Shows one draw result row by copying the date and result strings of a GameUtil.ResultHistory
 * into two labels.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LCT
{
    public class ResultItem_LCT : MonoBehaviour
    {
        public Text drawTimeTxt;
        public Text resultTxt;

        public void UpdateResutlt(GameUtil.ResultHistory result)
        {
            drawTimeTxt.text = result.date;
            resultTxt.text = result.result;
        }
    }
}
