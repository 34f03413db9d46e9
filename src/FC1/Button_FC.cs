using System;
using UnityEngine;
using UnityEngine.UI;

namespace FC1
{
  /// <summary>
  /// One of the 52 seat buttons GameFC builds from its prefab; InitButton lists it in GameFC.betButtons.
  /// </summary>
  public class Button_FC : MonoBehaviour
  {
    public string seat;
    public Image suiteImg;
    public Text valueTxt;
    public GameObject valueChipG;

    public void DisableInputField ()
    {
      throw new NotImplementedException ("Game FC1 (\"52 CARDS TIMER\", room FC1) plays its rounds from the start");
    }

    public void InitButton ()
    {
      throw new NotImplementedException ("Game FC1 (\"52 CARDS TIMER\", room FC1) plays its rounds from the start");
    }

    public void ValueUpdates (int chipTotal, bool undo)
    {
      throw new NotImplementedException ("Game FC1 (\"52 CARDS TIMER\", room FC1) plays its rounds from the start");
    }

    public void OnUndo (int netChips)
    {
      throw new NotImplementedException ("Game FC1 (\"52 CARDS TIMER\", room FC1) plays its rounds from the start");
    }

    public void ClearPlay (bool enable)
    {
      throw new NotImplementedException ("Game FC1 (\"52 CARDS TIMER\", room FC1) plays its rounds from the start");
    }

    public void Clear ()
    {
      throw new NotImplementedException ("Game FC1 (\"52 CARDS TIMER\", room FC1) plays its rounds from the start");
    }
  }
}
