using System;
using UnityEngine;

namespace FC1
{
  /// <summary>
  /// The card wheel of GameFC: spins to the lucky card, then calls GameFC.SpinComplete.
  /// </summary>
  public class WheelController_FC : MonoBehaviour
  {
    public Highlight_FC highlight;

    public void Reset ()
    {
      throw new NotImplementedException ("Game FC1 (\"52 CARDS TIMER\", room FC1) plays its rounds from the start");
    }

    public void ResetWheelComponents ()
    {
      throw new NotImplementedException ("Game FC1 (\"52 CARDS TIMER\", room FC1) plays its rounds from the start");
    }

    public void ThrowCoins ()
    {
      throw new NotImplementedException ("Game FC1 (\"52 CARDS TIMER\", room FC1) plays its rounds from the start");
    }

    public void ShowBonusOnReset ()
    {
      throw new NotImplementedException ("Game FC1 (\"52 CARDS TIMER\", room FC1) plays its rounds from the start");
    }

    public void StartSpin (string winNum, bool bonusSpin, int bonusValue)
    {
      throw new NotImplementedException ("Game FC1 (\"52 CARDS TIMER\", room FC1) plays its rounds from the start");
    }

    public void SetWinPos (string luckyNo)
    {
      throw new NotImplementedException ("Game FC1 (\"52 CARDS TIMER\", room FC1) plays its rounds from the start");
    }

    public void RemoveListeners ()
    {
      throw new NotImplementedException ("Game FC1 (\"52 CARDS TIMER\", room FC1) plays its rounds from the start");
    }
  }
}
