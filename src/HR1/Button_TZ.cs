using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GameUtil;

namespace HR1
{
    /// <summary>
    /// One horse seat of GameTez, named by its seat; InitButton lists it in GameTez.betButtons.
    /// A left click stakes the selected chip (with the mouse) or opens the seat's field for a typed
    /// stake (with the keyboard); a right click takes back the last stake.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class Button_TZ : MonoBehaviour, IPointerClickHandler
    {
        public string seat;
        public Text valueTxt;
        public InputField inputField;

        LinkedList<int> betHistory = new LinkedList<int>();
        int lastBet;

        GameTez gameS
        {
            get { return GetComponentInParent<GameTez>(); }
        }

        public void Reset()
        {
            betHistory.Clear();
            lastBet = 0;
            valueTxt.text = string.Empty;
            DisableInputField();
        }

        /// <summary>
        /// The object name is the seat. Listeners are cleared first, since this runs on every
        /// InitGame.
        /// </summary>
        public void InitButton()
        {
            seat = name;
            GameTez.betButtons.Add(this);
            GetComponent<Button>().onClick.RemoveAllListeners();
            GetComponent<Button>().onClick.AddListener(NumberSelection);
            inputField.onValueChanged.RemoveAllListeners();
            if (UIManager.Instance.inputType == UIManager.InputType.Keyboard)
            {
                inputField.onValueChanged.AddListener(SendBetRequest);
            }
        }

        void NumberSelection()
        {
            gameS.PlayMusic(Music.CHIPS);
            gameS.EnablePlayButton(ButtonType.REPEAT, false);
            if (UIManager.Instance.inputType == UIManager.InputType.Mouse)
            {
                gameS.SendBetRequest(seat, OnError);
            }
            else
            {
                gameS.DisableInputFields();
                inputField.gameObject.SetActive(true);
                inputField.Select();
            }
        }

        /// <summary>
        /// A typed stake replaces the seat's stake; an emptied field takes the seat's stake back.
        /// </summary>
        void SendBetRequest(string chipData)
        {
            if (!inputField.gameObject.activeSelf)
                return;
            if (chipData.Length <= 0)
            {
                if (gameS.seatBetDict.ContainsKey(seat))
                {
                    gameS.SendClearSingleBetRequest(gameS.seatBetDict[seat], seat);
                }
            }
            else
            {
                int amount;
                if (int.TryParse(chipData, out amount))
                    gameS.SendBetRequest(seat, amount, OnError);
            }
        }

        /// <summary>
        /// A refused typed stake drops its last character, then the game shows why.
        /// </summary>
        void OnError(Exception e)
        {
            if (inputField.text.Length > 1)
            {
                inputField.text = inputField.text.Substring(0, inputField.text.Length - 1);
            }
            gameS.OnError(e);
        }

        public void DisableInputField()
        {
            inputField.gameObject.SetActive(false);
        }

        /// <summary>
        /// chipTotal is the seat's whole stake. The history keeps increments (totals 10 then 25
        /// record 10 then 15) for the right-click undo; undo is true when OnUndo already took one.
        /// </summary>
        public void ValueUpdates(int chipTotal, bool undo)
        {
            if (chipTotal > 0)
            {
                valueTxt.text = chipTotal.ToString();
                gameS.EnablePlayButton(ButtonType.CLEAR, true);
                gameS.EnablePlayButton(ButtonType.DOUBLE, true);
                gameS.EnablePlayButton(ButtonType.BET, true);
                if (!undo)
                {
                    betHistory.AddLast(chipTotal - lastBet);
                    lastBet = chipTotal;
                }
            }
            else
            {
                Clear();
            }
        }

        public void OnUndo(int netChips)
        {
            lastBet -= betHistory.Last.Value;
            betHistory.RemoveLast();
            ValueUpdates(netChips, true);
            if (betHistory.Count <= 0)
            {
                Clear();
            }
        }

        /// <summary>
        /// Back to no stake, with an empty field (the seat is dropped first, so emptying the field
        /// takes nothing back). The play buttons go off once no seat holds a stake.
        /// </summary>
        public void Clear()
        {
            gameS.seatBetDict.Remove(seat);
            inputField.text = string.Empty;
            valueTxt.text = string.Empty;
            betHistory.Clear();
            lastBet = 0;
            if (gameS.seatBetDict.Count <= 0)
            {
                gameS.EnablePlayButton(ButtonType.CLEAR, false);
                gameS.EnablePlayButton(ButtonType.DOUBLE, false);
                gameS.EnablePlayButton(ButtonType.BET, false);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Right && betHistory.Count > 0)
            {
                gameS.PlayMusic(Music.UNDO);
                gameS.SendClearSingleBetRequest(betHistory.Last.Value, seat);
            }
        }
    }
}
