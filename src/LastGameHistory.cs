/*
 * Fills one row of last-game history texts and destroys the row when it is closed.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class LastGameHistory : MonoBehaviour
{
    public Text timeTxt;
    public Text betAmtTxt;
    public Text winAmtTxt;
    public Text spinTxt;

    public void SetData(string time, int betAmt, int winAmt, string spin)
    {
        // ParseExact needs time to match this pattern exactly, including the literal CEST, or it
        // throws FormatException; the zone text is read as plain letters, not applied as an
        // offset.
        string mydate = "ddd MMM dd HH:mm:ss CEST yyyy";
        timeTxt.text = DateTime.ParseExact(time, mydate, CultureInfo.InvariantCulture).ToString("MM/dd/yyyy HH:mm:ss");
        betAmtTxt.text = betAmt.ToString();
        winAmtTxt.text = winAmt.ToString();
        spinTxt.text = spin;
    }

    public void OnClose()
    {
        Destroy(gameObject);
    }
}
