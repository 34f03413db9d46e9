/*
 * Provides a Unity UI bet button for one seat of a spin game. A click either asks the parent
 * GameSpin to place a bet (mouse input) or opens the seat's own input field so an amount can be
 * typed (keyboard input). The public valueUpdates, OnUndo and clear methods redraw the seat's
 * amount and switch the shared play buttons. Each button adds itself to the static
 * GameSpin.betButtons list in Start and removes itself in OnDestroy. A history of bet increments
 * lets undo and right-click take back the latest step.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using FrameWork.Util;
using Aptitude;
using GameUtil;

namespace STW1
{
    public class ButtonSTW : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// Looked up with GetComponentInParent on every access, so each use searches the parent
        /// hierarchy again.
        /// </summary>
        private GameSpin gameS { get { return GetComponentInParent<GameSpin>(); } }

        public bool redBtn;
        Animator animator;
        /// <summary>
        /// Holds increments, not totals: totals of 10 and then 25 are stored as 10 and then 15.
        /// </summary>
        public LinkedList<int> betHistory { get; set; }
        [HideInInspector]
        public string seat;
        [HideInInspector]
        public int chipValue { get; set; }

        private GameController gameController;
        bool onMouseOver;
        /// <summary>
        /// The running total last written to betHistory, from which the next increment is derived.
        /// </summary>
        private int lastBet = 0;
        InputField inputField;

        void Start()
        {
            gameController = GameController.Instance;
            GameSpin.betButtons.Add(this);
            GetComponent<Button>().onClick.AddListener(numberSelection);
            // The GameObject name doubles as the key into gameS.seatBetDict.
            seat = name;
            betHistory = new LinkedList<int>();
        }
        void OnEnable()
        {
            if (animator != null)
            {
                animator.gameObject.SetActive(false);
            }

            // Expects the InputField on child index 3; Unity runs OnEnable before Start, so the
            // field is set before any click can reach numberSelection.
            inputField = transform.GetChild(3).GetComponent<InputField>();
            // Clearing first keeps repeated enables from stacking duplicate handlers; only
            // keyboard mode sends a bet on every edit.
            inputField.onValueChanged.RemoveAllListeners();
            if (UIManager.Instance.inputType == UIManager.InputType.Keyboard)
            {
                inputField.onValueChanged.AddListener((data) => SendBetRequest(data));
            }
        }

        void OnDisable()
        {
            if (animator != null)
            {
                animator.gameObject.SetActive(false);
            }
        }
        void OnDestroy()
        {
            if (betHistory != null)
            {
                betHistory.Clear();
            }

            GameSpin.betButtons.Remove(this);
        }
        void SendBetRequest(string chipData)
        {
            if (inputField.gameObject.activeSelf)
            {
                // An emptied field clears the seat's stored bet through GameSpin if one exists,
                // otherwise only resets the display.
                if (chipData.Length <= 0)
                {
                    if (gameS.seatBetDict.ContainsKey(seat))
                    {
                        gameS.SendClearSingleBetRequest(gameS.seatBetDict[seat], seat);
                    }
                    else
                    {

                        clear();
                    }
                }
                else
                {

                    int chipVal;
                    // Text that is not an integer is ignored without any message.
                    if (!int.TryParse(chipData, out chipVal))
                    {
                        return;
                    }
                    gameS.SendBetRequest(gameObject.name, chipVal, OnError);
                }
            }
        }

        public void numberSelection()
        {
            AudioManager.Instance.PlayEffects(AudioManager.Effects.BET_STW);
            gameS.EnablePlayButton(GameUtil.ButtonType.REPEAT, false);

            if (UIManager.Instance.inputType == UIManager.InputType.Mouse)
            {
                // Mouse mode uses the overload without an amount, so GameSpin decides the value.
                gameS.SendBetRequest(gameObject.name, OnError);
            }
            else
            {
                // Hides every other seat's field so only this one is active for typing.
                gameS.DisableInputFields();
                inputField.gameObject.SetActive(true);
                inputField.Select();
            }
        }

        public void DisableInputField()
        {
            if (inputField)
            {
                inputField.gameObject.SetActive(false);
            }
        }

        public void OnError(Exception e)
        {
            // Drops the last typed character so the keystroke that produced a rejected amount is
            // undone, e.g. "505" becomes "50"; a single character is left as is.
            if (inputField != null && inputField.text.Length > 1)
            {
                inputField.text = inputField.text.Substring(0, inputField.text.Length - 1);
            }
            if (e is NotEnoughCoinsException)
            {
                UIManager.Instance.UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            }
            else if (e is MaxLimitReachedException)
            {
                UIManager.Instance.UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            }
        }

        public void valueUpdates(int chip, bool undo = false)
        {
            // Child 1 shows the seat name; the first child of child 2 shows the amount in green.
            gameObject.transform.GetChild(1).GetComponent<Text>().text = name;
            string number = chip.ToString();
            gameObject.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = number;
            gameObject.transform.GetChild(2).GetChild(0).GetComponent<Text>().color = new Color32(2, 116, 20, 255);
            chipValue = chip;

            if (chip > 0)
            {
                if (UIManager.Instance.inputType == UIManager.InputType.Keyboard)
                {
                    inputField.text = chip.ToString();
                }
                gameS.EnablePlayButton(GameUtil.ButtonType.DOUBLE, true);
                gameS.EnablePlayButton(GameUtil.ButtonType.CLEAR, true);
                gameS.EnablePlayButton(GameUtil.ButtonType.REMOVE, true);
                gameS.EnablePlayButton(GameUtil.ButtonType.BET, true);
                gameS.SwitchDoubleBtn(true);

                // Undo passes true so a replayed total is not recorded again. Example: lastBet 10,
                // chip 25 adds 15 to the history and lastBet becomes 25.
                if (!undo)
                {
                    int chipV = chip - lastBet;
                    betHistory.AddLast(chipV);
                    lastBet = chip;
                }
            }
            else
            {
                // A total of zero or less resets the seat completely.
                clear();
            }
        }

        public void clear()
        {
            inputField.text = string.Empty;
            gameObject.transform.GetChild(1).GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
            gameObject.transform.GetChild(1).GetComponent<Text>().text = name;
            gameObject.transform.GetChild(1).GetComponent<Text>().color = Color.black;
            gameObject.transform.GetChild(1).GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            gameObject.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = string.Empty;
            chipValue = 0;
            // Removes the seat from the shared dictionary; once no seat holds a bet, the play
            // buttons are disabled.
            gameS.seatBetDict.Remove(seat);
            betHistory.Clear();
            lastBet = 0;

            if (gameS.seatBetDict.Count <= 0)
            {
                gameS.EnablePlayButton(GameUtil.ButtonType.REMOVE, false);
                gameS.EnablePlayButton(GameUtil.ButtonType.CLEAR, false);
                gameS.EnablePlayButton(GameUtil.ButtonType.DOUBLE, false);
                gameS.EnablePlayButton(GameUtil.ButtonType.BET, false);
                gameS.SwitchDoubleBtn(false);
            }
                
        }
        public void OnUndo(int chip)
        {
            // Example: history [10, 15], lastBet 25, chip 10 pops 15, leaves lastBet 10 and
            // redraws 10 without recording a new step.
            int curBet = betHistory.LastOrDefault();
            betHistory.RemoveLast();
            Debug.Log("OnUndo curBet: " + curBet);
            lastBet -= curBet;
            valueUpdates(chip, true);
            // Popping the last step leaves no history, so the seat is reset.
            if(betHistory.Count <= 0)
            { 
                clear();
                gameS.seatBetDict.Remove(seat);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            switch (eventData.button)
            {
                // Left clicks are already handled by the Button listener added in Start.
                case PointerEventData.InputButton.Left:
                    break;
                case PointerEventData.InputButton.Right:
                    AudioManager.Instance.PlayEffects(AudioManager.Effects.BET_STW);
                    // This local hides the field of the same name; it holds the latest increment
                    // sent for removal, and the field itself is not changed here.
                    int lastBet = 0;
                    if (betHistory.Count > 0)
                    {
                        lastBet = betHistory.LastOrDefault();
                        gameS.SendClearSingleBetRequest(lastBet, seat);
                    }
                    break;
                case PointerEventData.InputButton.Middle:
                    break;
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
        }

        public void OnPointerExit(PointerEventData eventData)
        {
        }
    }
}
