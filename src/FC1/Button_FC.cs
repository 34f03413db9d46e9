using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GameUtil;

namespace FC1
{
  /// <summary>
  /// One of the 52 seat buttons GameFC builds from its prefab; InitButton lists it in GameFC.betButtons.
  /// A left click stakes the selected chip (with the mouse) or opens the seat's field for a typed
  /// stake (with the keyboard); a right click takes back the last stake. The stake shows on the chip
  /// overlay valueChipG, whose child 0 holds its text.
  /// </summary>
  [RequireComponent (typeof(Button))]
  public class Button_FC : MonoBehaviour, IPointerClickHandler
  {
    public string seat;
    public Image suiteImg;
    public Text valueTxt;
    public GameObject valueChipG;
    public InputField inputField;

    LinkedList<int> betHistory = new LinkedList<int> ();
    int lastBet;

    GameFC gameS {
      get { return GetComponentInParent<GameFC> (); }
    }

    public void DisableInputField ()
    {
      inputField.gameObject.SetActive (false);
    }

    /// <summary>
    /// Runs once for each button GameFC builds.
    /// </summary>
    public void InitButton ()
    {
      GameFC.betButtons.Add (this);
      GetComponent<Button> ().onClick.AddListener (NumberSelection);
      if (UIManager.Instance.inputType == UIManager.InputType.Keyboard)
      {
        inputField.onValueChanged.AddListener (SendBetRequest);
      }
    }

    void NumberSelection ()
    {
      gameS.PlayMusic (Music.CHIPS);
      if (UIManager.Instance.inputType == UIManager.InputType.Mouse)
      {
        gameS.SendBetRequest (seat, gameS.OnError);
      } else
      {
        gameS.DisableInputFields ();
        inputField.gameObject.SetActive (true);
        inputField.Select ();
      }
    }

    /// <summary>
    /// A typed stake replaces the seat's stake; an emptied field takes the seat's stake back.
    /// </summary>
    void SendBetRequest (string chipData)
    {
      if (!inputField.gameObject.activeSelf)
        return;
      if (chipData.Length <= 0)
      {
        if (gameS.seatBetDict.ContainsKey (seat))
        {
          gameS.SendClearSingleBetRequest (gameS.seatBetDict [seat], seat);
        }
      } else
      {
        gameS.SendBetRequest (seat, int.Parse (chipData), OnError);
      }
    }

    /// <summary>
    /// A refused typed stake drops its last character, then the game shows why.
    /// </summary>
    void OnError (Exception e)
    {
      if (inputField.text.Length > 1)
      {
        inputField.text = inputField.text.Substring (0, inputField.text.Length - 1);
      }
      gameS.OnError (e);
    }

    /// <summary>
    /// chipTotal is the seat's whole stake. The history keeps increments (totals 10 then 25 record
    /// 10 then 15) for the right-click undo; undo is true when OnUndo already took one.
    /// </summary>
    public void ValueUpdates (int chipTotal, bool undo)
    {
      if (chipTotal > 0)
      {
        valueChipG.SetActive (true);
        valueChipG.transform.GetChild (0).GetComponent<Text> ().text = chipTotal.ToString ();
        gameS.EnableGameButtons (ButtonType.CLEAR, true);
        gameS.EnableGameButtons (ButtonType.DOUBLE, true);
        gameS.EnableGameButtons (ButtonType.BET, true);
        if (!undo)
        {
          betHistory.AddLast (chipTotal - lastBet);
          lastBet = chipTotal;
        }
      } else
      {
        Clear ();
      }
    }

    public void OnUndo (int netChips)
    {
      lastBet -= betHistory.Last.Value;
      betHistory.RemoveLast ();
      ValueUpdates (netChips, true);
      if (betHistory.Count <= 0)
      {
        Clear ();
      }
    }

    /// <summary>
    /// At stop betting a seat with no stake shows no chip.
    /// </summary>
    public void ClearPlay (bool enable)
    {
      if (enable && lastBet <= 0)
      {
        valueChipG.SetActive (false);
      }
    }

    /// <summary>
    /// Back to no stake, and back to the normal background after a win. The play buttons go off
    /// once no seat holds a stake.
    /// </summary>
    public void Clear ()
    {
      gameS.seatBetDict.Remove (seat);
      inputField.text = string.Empty;
      valueChipG.SetActive (false);
      GetComponent<Image> ().sprite = gameS.normalButtonBg;
      betHistory.Clear ();
      lastBet = 0;
      if (gameS.seatBetDict.Count <= 0)
      {
        gameS.EnableGameButtons (ButtonType.CLEAR, false);
        gameS.EnableGameButtons (ButtonType.DOUBLE, false);
        gameS.EnableGameButtons (ButtonType.BET, false);
      }
    }

    public void OnPointerClick (PointerEventData eventData)
    {
      if (eventData.button == PointerEventData.InputButton.Right && betHistory.Count > 0)
      {
        gameS.PlayMusic (Music.UNDO);
        gameS.SendClearSingleBetRequest (betHistory.Last.Value, seat);
      }
    }
  }
}
