using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace FC1
{
  /// <summary>
  /// The card wheel of GameFC: spins to the lucky card, then calls GameFC.SpinComplete. The wheel
  /// holds the 52 cards in the order of GameFC.section1Slots, one slot of 360/52 degrees each.
  /// </summary>
  public class WheelController_FC : MonoBehaviour
  {
    public Highlight_FC highlight;
    public Transform wheel;
    public Text resultTxt;
    public Text bonusTxt;
    public ParticleSystem coinPS;
    [Space]
    public int randomTime = 3;
    public float spinTime = 5f;
    bool prevBonusSpin;

    /// <summary>
    /// Looked up on every access; a GameFC must be on this object or an ancestor.
    /// </summary>
    GameFC gameS { get { return GetComponentInParent<GameFC> (); } }

    public void Reset ()
    {
      StopAllCoroutines ();
      wheel.eulerAngles = Vector3.zero;
      ResetWheelComponents ();
    }

    public void ResetWheelComponents ()
    {
      highlight.ResetResult ();
      resultTxt.text = string.Empty;
      resultTxt.gameObject.SetActive (false);
      bonusTxt.text = string.Empty;
      coinPS.gameObject.SetActive (false);
    }

    public void ThrowCoins ()
    {
      coinPS.gameObject.SetActive (true);
      coinPS.Play ();
      gameS.PlayMusic (GameUtil.Music.COIN_ANIMATION);
    }

    /// <summary>
    /// The bonus shown after the last spin goes once betting opens again.
    /// </summary>
    public void ShowBonusOnReset ()
    {
      if (prevBonusSpin)
      {
        bonusTxt.text = string.Empty;
      }
    }

    /// <summary>
    /// Turns randomTime full turns plus the lucky card's slot over spinTime seconds; the bonus
    /// (bonusValue times) shows only when the player has the bonus.
    /// </summary>
    public void StartSpin (string winNum, bool bonusSpin, int bonusValue)
    {
      ResetWheelComponents ();
      gameS.audioManager.StartWheelSpin ();
      prevBonusSpin = bonusSpin;
      if (bonusSpin && gameS.playerBonus)
      {
        bonusTxt.text = bonusValue + "X";
      }
      StartCoroutine (SpinTheWheel (spinTime, 360 * randomTime + SlotAngle (winNum), winNum));
    }

    /// <summary>
    /// Rests the wheel on luckyNo at once, with no spin and no result.
    /// </summary>
    public void SetWinPos (string luckyNo)
    {
      ResetWheelComponents ();
      wheel.eulerAngles = new Vector3 (0, 0, SlotAngle (luckyNo));
    }

    /// <summary>
    /// A spin that is still running no longer reaches the game.
    /// </summary>
    public void RemoveListeners ()
    {
      StopAllCoroutines ();
    }

    float SlotAngle (string luckyNo)
    {
      return gameS.section1Slots.IndexOf (luckyNo) * 360f / 52;
    }

    IEnumerator SpinTheWheel (float time, float maxAngle, string winNum)
    {
      float timer = 0f;
      while (timer < time)
      {
        float left = 1 - timer / time;
        wheel.eulerAngles = new Vector3 (0, 0, maxAngle * (1 - left * left));
        timer += Time.deltaTime;
        yield return null;
      }
      wheel.eulerAngles = new Vector3 (0, 0, maxAngle);
      OnSpinComplete (winNum);
    }

    /// <summary>
    /// Highlights the card and names it (suit letter, then rank: "012" is "HK"), then hands over to the game and stops the spin sound.
    /// </summary>
    void OnSpinComplete (string winNum)
    {
      highlight.ShowResult ();
      resultTxt.text = "HSDC" [int.Parse (winNum.Substring (0, 1))] + gameS.CardValueI [int.Parse (winNum.Substring (1))];
      resultTxt.gameObject.SetActive (true);
      gameS.SpinComplete ();
      gameS.audioManager.StopWheelSpin ();
    }
  }
}
