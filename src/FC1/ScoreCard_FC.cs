using System;
using System.Collections.Generic;
using UnityEngine;
using GameUtil;

namespace FC1
{
  /// <summary>
  /// Shows the last results of the 52-card wheel (codes are suit digit, then rank 0..12).
  /// </summary>
  public class ScoreCard_FC : MonoBehaviour
  {
    public void Reset ()
    {
      throw new NotImplementedException ("Game FC1 (\"52 CARDS TIMER\", room FC1) plays its rounds from the start");
    }

    public void ShowSpinHistory (Dictionary<int, SpinHistory> history)
    {
      throw new NotImplementedException ("Game FC1 (\"52 CARDS TIMER\", room FC1) plays its rounds from the start");
    }
  }
}
