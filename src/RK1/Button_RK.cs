using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GameUtil;

namespace RK1
{
    /// <summary>
    /// One seat of the RK1 table, in GameRK.betButtonsList; its GameObject is named by its seat,
    /// which GameRK finds with GameObject.Find. A left click bets the selected chip (mouse) or opens
    /// the seat's amount field (keyboard); a right click takes back the last chip placed.
    /// </summary>
    public class Button_RK : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// This looks up the parent on every access rather than caching it.
        /// </summary>
        GameRK gameS { get { return GetComponentInParent<GameRK>(); } }

        public Text seatTxt;
        public Text valueTxt;
        public InputField inputField;
        public string seat { get; set; }
        public LinkedList<int> betHistory { get; set; }
        private int lastBet = 0;

        void Start()
        {
            // Registering here lets GameRK reach every seat button. OnDestroy removes the entry
            // again.
            GameRK.betButtons.Add(this);
        }

        void OnDestroy()
        {
            GameRK.betButtons.Remove(this);
        }

        /// <summary>
        /// Forgets the seat's stake and its history before GameRK numbers it.
        /// </summary>
        public void Reset()
        {
            betHistory = new LinkedList<int>();
            lastBet = 0;
            valueTxt.text = string.Empty;
            inputField.text = string.Empty;
        }

        /// <summary>
        /// Wires the click and the amount field once; listeners are cleared first so a second
        /// INITIATED does not stack them.
        /// </summary>
        public void InitButton()
        {
            GetComponent<Button>().onClick.RemoveAllListeners();
            GetComponent<Button>().onClick.AddListener(NumberSelection);
            // The object name is the seat, as GameRK finds it.
            seatTxt.text = name;
            inputField.onValueChanged.RemoveAllListeners();
            if (UIManager.Instance.inputType == UIManager.InputType.Keyboard)
            {
                inputField.onValueChanged.AddListener((data) => SendBetRequest(data));
            }
            DisableInputField();
        }

        void NumberSelection()
        {
            gameS.PlayMusic(Music.CHIPS);
            if (UIManager.Instance.inputType == UIManager.InputType.Mouse)
            {
                gameS.SendBetRequest(seat, OnError);
            }
            else
            {
                // In keyboard mode, only this seat's amount field stays open and takes focus.
                gameS.DisableInputFields();
                inputField.gameObject.SetActive(true);
                inputField.Select();
            }
        }

        /// <summary>
        /// A typed amount sets the seat to that amount; an emptied field takes the whole stake
        /// back.
        /// </summary>
        void SendBetRequest(string chipData)
        {
            if (!inputField.gameObject.activeSelf)
            {
                return;
            }
            if (chipData.Length <= 0)
            {
                if (gameS.seatBetDict.ContainsKey(seat))
                {
                    gameS.SendClearSingleBetRequest(gameS.seatBetDict[seat], seat);
                }
            }
            else
            {
                int chipVal;
                if (int.TryParse(chipData, out chipVal))
                {
                    gameS.SendBetRequest(seat, chipVal, OnError);
                }
            }
        }

        void OnError(Exception e)
        {
            gameS.OnError(e);
        }

        public void DisableInputField()
        {
            if (inputField)
            {
                inputField.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Shows the seat's new total. History stores the increment, not the total: totals of 10
        /// then 30 record 10 and then 20, which a right click takes back one at a time.
        /// </summary>
        public void ValueUpdates(int chip, bool undo)
        {
            if (chip <= 0)
            {
                Clear();
                return;
            }
            // The typed field is left as typed: writing the total back would raise its listener
            // and bet the total again when a double or an even/odd bet reaches this seat.
            valueTxt.text = chip.ToString();
            gameS.EnableGameButtons(ButtonType.CLEAR, true);
            gameS.EnableGameButtons(ButtonType.DOUBLE, true);
            gameS.EnableGameButtons(ButtonType.BET, true);
            if (!undo)
            {
                betHistory.AddLast(chip - lastBet);
                lastBet = chip;
            }
        }

        /// <summary>
        /// Redraws after an undo with what is left on the seat; a seat with nothing left is taken
        /// out of seatBetDict, so an empty table switches clear, double and bet off.
        /// </summary>
        public void OnUndo(int netChips)
        {
            if (betHistory.Count > 0)
            {
                lastBet -= betHistory.LastOrDefault();
                betHistory.RemoveLast();
            }
            ValueUpdates(netChips, true);
            if (netChips <= 0 || betHistory.Count <= 0)
            {
                gameS.seatBetDict.Remove(seat);
                Clear();
            }
        }

        public void Clear()
        {
            valueTxt.text = string.Empty;
            inputField.text = string.Empty;
            betHistory.Clear();
            lastBet = 0;
            if (gameS.seatBetDict.Count <= 0)
            {
                gameS.EnableGameButtons(ButtonType.CLEAR, false);
                gameS.EnableGameButtons(ButtonType.DOUBLE, false);
                gameS.EnableGameButtons(ButtonType.BET, false);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Right && betHistory.Count > 0)
            {
                gameS.PlayMusic(Music.UNDO);
                // Right-click takes back only the most recent increment; with a history of 10 and
                // 20 it sends 20 for this seat.
                gameS.SendClearSingleBetRequest(betHistory.LastOrDefault(), seat);
            }
        }
    }
}
