/*
 * A single bet spot keyed by seat. A left click plays the button sound and asks the parent GameAB
 * to place the current chip there. A right click asks GameAB to clear only the spot's latest
 * increment. GameAB reports back through valueUpdates with the running total, which the spot shows
 * as a chip image and number and logs as increments in betHistory for OnUndo. Clear removes the
 * seat from seatBetDict and turns off the table buttons once no seat bets remain.
 */
using GameUtil; // at file level, so the global MaxLimitReachedException keeps precedence
namespace ABC2
{
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;
    using System;

    public class BetButtonAB : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler {

		public string seat;

        /// <summary>
        /// The total seen at the last normal update; the next total minus this gives the increment
        /// stored in betHistory.
        /// </summary>
        int lastBet = 0;

        public Image glow;

        GameAB gameS
        {
            get
            {
                return GetComponentInParent<GameAB>();
            }
        }

        public LinkedList<int> betHistory { get; set; }

        [HideInInspector]
         public int chipValue { get; set; }

        void Awake()
        {
        }

		/// <summary>
		/// betHistory exists only after Start, so OnDestroy checks it for null.
		/// </summary>
		void Start(){
            betHistory = new LinkedList<int>();
        }

        void OnEnable()
        {
        }
        void OnDisable()
        {
        }

        void OnDestroy()
        {
            if (betHistory != null) betHistory.Clear();
        }

        public void numberSelection()
		{
            gameS.PlayMusic(GameUtil.Music.BUTTON);
            gameS.SendBetRequest(seat, OnError);
        }

        public void DisableInputField()
		{
		}


        public void OnError(Exception e)
        {
            if (e is NotEnoughCoinsException)
            {
                gameS.UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            }
            else if (e is MaxLimitReachedException)
            {
                gameS.UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            }
        }

        #region BetProcess
        /// <summary>
        /// Order matters: chipValue is set before betButtonChipUpdate, which reads it to pick the
        /// sprite. With lastBet 10 and chip 30, a normal update logs 20 and sets lastBet to 30,
        /// while undo updates leave the history to OnUndo.
        /// </summary>
        public void valueUpdates(int chip, bool undo = false, bool initBet = false)
        {
            string message = chip.ToString();
            gameObject.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            gameObject.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = message;
            chipValue = chip;
            if (chip > 0)
            {
                if (!initBet)
                {
                    gameS.EnablePlayButton(GameUtil.ButtonType.TRIPLE, true);
                    gameS.EnablePlayButton(GameUtil.ButtonType.DOUBLE, true);
                    gameS.EnablePlayButton(GameUtil.ButtonType.CLEAR, true);
                    gameS.EnablePlayButton(GameUtil.ButtonType.BET, true);
                }
                if (!undo)
                {
                    int val = chip - lastBet;
                    betHistory.AddLast(val);
                    lastBet = chip;
                }
                betButtonChipUpdate();
            }
            else
            {
                Clear();
            }
        }

        /// <summary>
        /// Walks every selectable chip and keeps the sprite of the last one the total reaches. With
        /// chips 10, 50 and 100 in that order and a total of 75, index 1 wins. A total below every
        /// chip keeps the previous sprite.
        /// </summary>
        void betButtonChipUpdate()
        {
            int chip = chipValue;
            for (int i = 0; i < gameS.selectedChip.Length; i++)
            {
                if (chip >= gameS.selectedChip[i].GetComponent<BetChipAB>().chips)
                {
                    transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = gameS.selectedChipSprites[i];
                }
            }
        }

        public void Clear()
        {
            gameObject.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            gameObject.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = string.Empty;
            chipValue = 0;
            gameS.seatBetDict.Remove(seat);
            betHistory.Clear();
            lastBet = 0;
            if (gameS.seatBetDict.Count <= 0)
            {
                gameS.EnablePlayButton(GameUtil.ButtonType.CLEAR, false);
                gameS.EnablePlayButton(GameUtil.ButtonType.DOUBLE, false);
                gameS.EnablePlayButton(GameUtil.ButtonType.TRIPLE, false);
                gameS.EnablePlayButton(GameUtil.ButtonType.BET, false);
            }
        }

        /// <summary>
        /// betHistory must hold an entry, as LinkedList.RemoveLast throws when it is empty.
        /// Removing 20 from history 10, 20 drops lastBet from 30 to 10 before chip is shown.
        /// </summary>
        public void OnUndo(int chip)
        {
            int lastValue = betHistory.LastOrDefault();
            betHistory.RemoveLast();
            lastBet -= lastValue;
            valueUpdates(chip, true);
            if (betHistory.Count <= 0)
            {
                Clear();
                gameS.seatBetDict.Remove(seat);
            }
        }
        #endregion

        #region pointer Event
        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                numberSelection();
            }
            else if(eventData.button == PointerEventData.InputButton.Middle) {

            }
            else if (eventData.button == PointerEventData.InputButton.Right)
            {
                // The request carries the latest increment, not the total, so only the last step
                // is removed; nothing is sent when the spot has no history.
                gameS.PlayMusic(GameUtil.Music.UNDO);
                int value = 0;
                if (betHistory.Count > 0)
                {
                    value = betHistory.LastOrDefault();
                   
                    gameS.SendClearSingleBetRequest(value, seat, false);
                }
            }
        }

        /// <summary>
        /// The pulse repeats until disabled, which deactivates the glow and cancels the tween on
        /// its RectTransform.
        /// </summary>
        public void EnableGlowAnimation(bool enable)
        {
            if (enable)
            {

                glow.gameObject.SetActive(true);
                glow.color = new Color(255, 255, 255, 0);
                LeanTween.alpha(glow.GetComponent<RectTransform>(), 2f, .5f).setLoopPingPong(int.MaxValue);
            }
            else
            {
               
                glow.gameObject.SetActive(false);
                LeanTween.cancel(glow.GetComponent<RectTransform>());
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if(betHistory.Count == 0)
            {
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
        }
        #endregion
    }
}
