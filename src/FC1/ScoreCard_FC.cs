using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameUtil;

namespace FC1
{
  /// <summary>
  /// Shows the last results of the 52-card wheel (codes are suit digit, then rank 0..12), newest
  /// first: each slot's child 0 shows the suit (GameFC.CardSuiteI), child 1 the rank
  /// (GameFC.CardValueI) and child 2 the draw time.
  /// </summary>
  public class ScoreCard_FC : MonoBehaviour
  {
    public Transform[] gamehistoryObjs;

    GameFC gameS { get { return GetComponentInParent<GameFC> (); } }

    public void Reset ()
    {
      foreach (Transform t in gamehistoryObjs)
      {
        t.GetChild (0).gameObject.SetActive (false);
        t.GetChild (1).GetComponent<Text> ().text = string.Empty;
        t.GetChild (2).GetComponent<Text> ().text = string.Empty;
      }
    }

    /// <summary>
    /// Keys run 0..n-1 in the server's order; slots past the history stay as they are.
    /// </summary>
    public void ShowSpinHistory (Dictionary<int, SpinHistory> history)
    {
      for (int i = 0; i < gamehistoryObjs.Length && history.ContainsKey (i); i++)
      {
        string luckyNo = history [i].luckyNo;
        gamehistoryObjs [i].GetChild (0).gameObject.SetActive (true);
        gamehistoryObjs [i].GetChild (0).GetComponent<Image> ().sprite = gameS.CardSuiteI [int.Parse (luckyNo.Substring (0, 1))];
        gamehistoryObjs [i].GetChild (1).GetComponent<Text> ().text = gameS.CardValueI [int.Parse (luckyNo.Substring (1))];
        gamehistoryObjs [i].GetChild (2).GetComponent<Text> ().text = history [i].drawTime;
      }
    }
  }
}
