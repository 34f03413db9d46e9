/*
 * Shows the total win text and shows or hides the dialog; SetWinData writes only winChips into
 * winTxt and leaves the single, double and triple texts as they are.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JJ1
{
public class WinDialogJJ : MonoBehaviour
{
    public Text winTxt;
    public Text winSingleTxt;
    public Text winDoubleTxt;
    public Text winTripleTxt;

    public void SetWinData(string winChips, string singleWinChips, string doubleWinChips, string tripleWinChips)
    {
        winTxt.text = winChips;
    }

    /// <summary>
    /// Resets the scale to 1 on hiding, so the next time the dialog is shown it starts at normal
    /// size.
    /// </summary>
    public void DisableDia()
    {
        gameObject.SetActive(false);
        Resize();
    }

    public void EnableDialog(bool enable)
    {
        gameObject.SetActive(enable);
    }

    public void Resize()
    {
        gameObject.transform.localScale = new Vector3(1, 1, 1);
    }
}

}
