using System;
using UnityEngine;

namespace FC1
{
  /// <summary>
  /// Marks the wheel's result: cleared before each spin, animated and lit on a win.
  /// </summary>
  public class Highlight_FC : MonoBehaviour
  {
    public GameObject HighLightBG;

    public void ResetResult ()
    {
      throw new NotImplementedException ("Game FC1 (\"52 CARDS TIMER\", room FC1) plays its rounds from the start");
    }

    public void PlayHighlightAnim ()
    {
      throw new NotImplementedException ("Game FC1 (\"52 CARDS TIMER\", room FC1) plays its rounds from the start");
    }
  }
}
