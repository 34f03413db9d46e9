/*
 * Displays one row of the ticket history list and hands its record back when the row is clicked.
 * UpdateHistory stores the GameUtil.GameHistory record, adds the caller's callback to
 * onHistoryClicked and fills the text cells. Start binds the row's Button so that a click passes
 * the stored record to that delegate. seatName turns the encoded lucky result into a card label
 * followed by its side.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ABC2;

namespace ABC2
{
    public class GameHistoryItemAB : MonoBehaviour
    {
        public Text sNoTxt;
        public Text gameIDTxt;
        public Text luckyTxt;
        public Text playTxt;
        public Text winTxt;
        public Text claimTimeTxt;

        private GameUtil.GameHistory gameHistoryData;

        /// <summary>
        /// Invoked directly by ButtonClick, so UpdateHistory must have added a subscriber before
        /// the first click; invoking the delegate with no subscriber throws a
        /// NullReferenceException.
        /// </summary>
        public Action<GameUtil.GameHistory> onHistoryClicked;

        // Use this for initialization
        void Start()
        {
            // Clearing first leaves this row's handler as the Button's only listener.
            GetComponent<Button>().onClick.RemoveAllListeners();
            GetComponent<Button>().onClick.AddListener(() =>
            {
                ButtonClick();
            });
        }


        void ButtonClick()
        {
            onHistoryClicked(this.gameHistoryData);
        }

        internal void UpdateHistory(int sNo, GameUtil.GameHistory gameData, Action<GameUtil.GameHistory> clickEvent, bool current)
        {
            onHistoryClicked += clickEvent;
            this.gameHistoryData = gameData;
            // The first column shows the record's ticket id.
            sNoTxt.text = gameData.ticketId.ToString();
            gameIDTxt.text = gameData.gameId;
            playTxt.text = gameData.playedChips.ToString();
            // The caller passes current as true when the record belongs to the spin still in
            // progress, so the lucky result, win and claim time cells are blanked instead of
            // filled.
            if (!current)
            {
                luckyTxt.text = seatName(gameData.luckyNo);
                winTxt.text = gameData.winChips.ToString();
            }
            else
            {
                luckyTxt.text = string.Empty;
                winTxt.text = string.Empty;
                claimTimeTxt.text = string.Empty;
            }
        }

        /// <summary>
        /// Reads lucky as a side digit, a suit digit and a one- or two-digit rank; strings of two
        /// characters or fewer come back unchanged. Example: "0112" gives side 0, suit 1 as S and
        /// rank 12 as K, so "SK Andar"; "123" gives suit D and rank 3+1, so "D4 Bahar".
        /// </summary>
        private string seatName(string lucky)
        {
            string seatName = lucky;
            // Also renames the row's GameObject to the raw lucky string.
            this.name = lucky;
            if (lucky != string.Empty && lucky.Length > 2)
            {
                string player = lucky.Substring(0, 1);
                string cardType = lucky.Substring(1, 1);
                string cardVal = lucky.Substring(2, 1);
                if (lucky.Length == 4)
                {
                    cardVal = lucky.Substring(2, 2);
                }

                string sym = string.Empty;
                string val = string.Empty;

                switch (cardType)
                {
                    case "0":
                        sym = "H";
                        break;
                    case "1":
                        sym = "S";
                        break;
                    case "2":
                        sym = "D";
                        break;
                    case "3":
                        sym = "C";
                        break;

                }
                switch (cardVal)
                {
                    case "0":
                        val = "A";
                        break;
                    case "10":
                        val = "J";
                        break;
                    case "11":
                        val = "Q";
                        break;
                    case "12":
                        val = "K";
                        break;
                    default:
                        // Other ranks show one more than their code; a non-numeric rank makes
                        // int.Parse throw a FormatException.
                        val = (int.Parse(cardVal) + 1).ToString();
                        break;
                }
                seatName = sym + val;
                seatName = seatName + " " + ((player == "0") ? "Andar" : "Bahar"); 
            }
            return seatName;

        }
    }
}
