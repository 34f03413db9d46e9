using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameUtil;

namespace SC1
{
    /// <summary>
    /// One of the seat buttons of GameSC, named by its seat code; InitButton lists it in GameSC.betButtons.
    /// A left click bets the selected chip on the seat, a right click takes the last chip back. Child 1
    /// is the card (with BtnSpriteChange_SC); valueChipG, the chip overlay GameSC gives it, shows the
    /// stake or "Play".
    /// </summary>
    public class Button_SC : MonoBehaviour, IPointerClickHandler
    {
        public string seat;
        public GameObject valueChipG { get; set; }
        public int groupBetCount;
        public List<string> parentName = new List<string>();
        public bool lastbetGroup;
        public InputField inputField;

        /// <summary>
        /// The steps the stake was built of (each bet's increase), so a right click takes back the last.
        /// </summary>
        LinkedList<int> betHistory = new LinkedList<int>();
        int lastBet;

        GameSC gameS
        {
            get { return GetComponentInParent<GameSC>(); }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                gameS.PlayMusic(Music.BUTTON);
                gameS.EnableGameButtons(ButtonType.REPEAT, false);
                gameS.SendBetRequest(seat, gameS.OnError);
            }
            else if (eventData.button == PointerEventData.InputButton.Right)
            {
                gameS.PlayMusic(Music.UNDO);
                if (betHistory.Count > 0)
                {
                    gameS.SendClearSingleBetRequest(betHistory.Last(), seat);
                }
            }
        }

        /// <summary>
        /// Seats take chips by click; the typed-amount field stays hidden.
        /// </summary>
        public void DisableInputField()
        {
            if (inputField)
                inputField.gameObject.SetActive(false);
        }

        public void Reset()
        {
            betHistory.Clear();
            lastBet = 0;
            groupBetCount = 0;
            parentName.Clear();
            lastbetGroup = false;
        }

        /// <summary>
        /// GameSC clears its list at INITIATED and then sets up every seat, which lists itself again.
        /// </summary>
        public void InitButton()
        {
            seat = name;
            if (!GameSC.betButtons.Contains(this))
                GameSC.betButtons.Add(this);
            SetCardSprite(gameS.normalSprite);
        }

        /// <summary>
        /// Shows the seat's total; a total of 0 or less clears the seat. Unless undo is set, the increase
        /// over the last total is kept as a step.
        /// </summary>
        public void ValueUpdates(int chipTotal, bool undo)
        {
            if (chipTotal > 0)
            {
                valueChipG.transform.GetChild(0).GetComponent<Text>().text = chipTotal.ToString();
                valueChipG.GetComponent<Image>().enabled = true;
                ChipSprite(chipTotal);
                SetCardSprite(gameS.betSprite);
                if (!undo)
                {
                    betHistory.AddLast(chipTotal - lastBet);
                    lastBet = chipTotal;
                }
                gameS.EnableGameButtons(ButtonType.CLEAR, true);
                gameS.EnableGameButtons(ButtonType.DOUBLE, true);
                gameS.EnableGameButtons(ButtonType.BET, true);
            }
            else
            {
                Clear();
            }
        }

        /// <summary>
        /// netChips is what the seat keeps after the undo; once no step is left the seat leaves the board.
        /// </summary>
        public void OnUndo(int netChips)
        {
            if (betHistory.Count > 0)
            {
                lastBet -= betHistory.Last();
                betHistory.RemoveLast();
            }
            ValueUpdates(netChips, true);
            if (betHistory.Count <= 0 || netChips <= 0)
            {
                gameS.seatBetDict.Remove(seat);
                Clear();
            }
        }

        /// <summary>
        /// Blanks the idle "Play" label once betting has stopped; a stake stays shown.
        /// </summary>
        public void ClearPlay(bool enable)
        {
            Text label = valueChipG.transform.GetChild(0).GetComponent<Text>();
            if (enable && label.text == "Play")
            {
                label.text = string.Empty;
            }
        }

        /// <summary>
        /// Back to the unbet look. The bet button goes off on every clear (the board is sent whole), clear
        /// and double once no seat holds a bet.
        /// </summary>
        public void Clear()
        {
            Reset();
            if (valueChipG)
            {
                valueChipG.GetComponent<Image>().enabled = false;
                valueChipG.transform.GetChild(0).GetComponent<Text>().text = "Play";
            }
            SetCardSprite(gameS.normalSprite);
            if (gameS.seatBetDict.Count <= 0)
            {
                gameS.EnableGameButtons(ButtonType.CLEAR, false);
                gameS.EnableGameButtons(ButtonType.DOUBLE, false);
            }
            gameS.EnableGameButtons(ButtonType.BET, false);
        }

        void SetCardSprite(Sprite sprite)
        {
            transform.GetChild(1).GetComponent<Image>().sprite = sprite;
            transform.GetChild(1).GetComponent<BtnSpriteChange_SC>().currentSprite = sprite;
        }

        /// <summary>
        /// The overlay takes the picture of the largest chip the stake reaches (chips in rising order).
        /// </summary>
        void ChipSprite(int chipTotal)
        {
            foreach (HR1.BetChip_TZ chip in gameS.betChipsController.betChips)
            {
                if (chipTotal >= chip.chipValue)
                {
                    valueChipG.GetComponent<Image>().sprite = chip.GetComponent<Image>().sprite;
                }
            }
        }

        void OnDestroy()
        {
            GameSC.betButtons.Remove(this);
        }
    }
}
