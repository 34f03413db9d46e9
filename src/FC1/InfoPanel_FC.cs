using System;
using UnityEngine;

namespace FC1
{
  /// <summary>
  /// GameFC's own info panel (used when infoPanelType is UNIQUE): history, claims and cancels.
  /// </summary>
  public class InfoPanel_FC : MonoBehaviour
  {
    public GameObject gameHistoryCont;

    public void EnablePanel (bool enable)
    {
      throw new NotImplementedException ("Game FC1 (\"52 CARDS TIMER\", room FC1) plays its rounds from the start");
    }

    public void OnHistoryClicked (bool useData)
    {
      throw new NotImplementedException ("Game FC1 (\"52 CARDS TIMER\", room FC1) plays its rounds from the start");
    }
  }
}
