/*
 * Shows one history ticket as a block of receipt-style text and lets the player claim or cancel it
 * through SFSConnect extension requests. UpdateTicketData stores the ticket and game ids, decides
 * which of the claim and cancel buttons are usable, builds the text and switches to the data
 * panel; Init switches back to the empty panel. ClaimTicket and DeleteTicket, bound in Awake, send
 * the stored ticket id with a command name, and no reply is handled here.
 */
using Aptitude;
using ABC2;
using SFSLitJson;
using Sfs2X.Entities.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ABC2
{
    public class TicketDataAB : MonoBehaviour
    {
        public Text ticketDataTxt;
        public Button claimBtn, cancelBtn;
        public GameObject dataPanel, noDataPanel;
        /// <summary>
        /// Both stay 0 until UpdateTicketData runs; ClaimTicket treats a ticket id of 0 as no
        /// ticket selected.
        /// </summary>
        private int ticketID;
        private int spinId;

        GameAB gameS { get { return GetComponentInParent<GameAB>(); } }

        private void Awake()
        {
            // Listeners are removed first so each button keeps one handler.
            claimBtn.onClick.RemoveAllListeners();
            claimBtn.onClick.AddListener(ClaimTicket);

            cancelBtn.onClick.RemoveAllListeners();
            cancelBtn.onClick.AddListener(DeleteTicket);
        }

        public void DeleteTicket()
        {
            SFSObject so = new SFSObject();
            long ticketId = 0;
            // Only a ticket from the spin in progress can be cancelled; otherwise a failure
            // message is shown and no request is sent.
            if (this.spinId.ToString() == GameController.Instance.spinID)
            {
                // Parsing the int's text into a long always succeeds, so this widens the stored
                // id.
                long.TryParse(this.ticketID.ToString(), out ticketId);
            }
            else
            {
                gameS.UpdateStatusMsg(Constants.TICKET_CANCEL_FAILED);
                return;
            }
            so.PutLong("ticket_id", ticketId);
            so.PutUtfString("cmd", "delete");
            // send request.
            SFSConnect.Instance.SendExtensionRequest("PRINTER_DELETE", so);
        }

        /// <summary>
        /// Unlike DeleteTicket, this checks only that a ticket was selected; the spin and win
        /// conditions live in the enable rules of UpdateTicketData.
        /// </summary>
        public void ClaimTicket()
        {
            int ticketId = this.ticketID;

            if (ticketId != 0)
            {
                Debug.Log("Ticket claim request sent");
                SFSObject so = new SFSObject();
                // The int id widens implicitly to long for PutLong.
                so.PutLong("ticket_id", ticketId);

                // claim ticket
                so.PutUtfString("cmd", "claim_ticket");

                // send request.
                SFSConnect.Instance.SendExtensionRequest("PRINTER_CLAIM_TICKET", so);
            }
            else
            {
                gameS.UpdateStatusMsg(Constants.INVALID_CLAIM);
            }
        }

        internal void Init()
        {
            // Called by GameHistoryPanelAB before each history load, so a previously shown ticket
            // is hidden.
            SwitchState(false);
        }
        void SwitchState(bool hasData)
        {
            // Exactly one of the two panels is active after each call.
            if (hasData)
            {
                dataPanel.SetActive(true);
                noDataPanel.SetActive(false);
            }
            else
            {
                dataPanel.SetActive(false);
                noDataPanel.SetActive(true);
            }
        }

        /// <summary>
        /// gameId must be numeric text, or int.Parse throws; ids built by GameHistoryPanelAB come
        /// from integers.
        /// </summary>
        internal void UpdateTicketData(GameUtil.GameHistory gameHistory)
        {
            this.ticketID = gameHistory.ticketId;
            this.spinId = int.Parse(gameHistory.gameId);
            // Both buttons start disabled and at most one is re-enabled. Example: a live ticket
            // from the current spin gets cancel only; an older unclaimed ticket that won 50 gets
            // claim only; a cancelled ticket gets neither.
            this.claimBtn.interactable = false;
            this.cancelBtn.interactable = false;
            if (!gameHistory.cancelled)
            {
                if (this.spinId.ToString() == Aptitude.GameController.Instance.spinID)
                {
                    this.cancelBtn.interactable = true;
                }
                else
                {
                    if (!gameHistory.claimed && !gameHistory.cancelled && gameHistory.winChips > 0)
                    {
                        this.claimBtn.interactable = true;
                    }
                }
            }

            string line1 = string.Empty;
            string line2 = string.Empty;
            string line3 = string.Empty;
            string thankyou = string.Empty;
            var GS = Aptitude.GameController.Instance;
            string drawTime = gameHistory.DrawTime;
            string ticketTime = gameHistory.ticketTime;
            int ticketID = gameHistory.ticketId;
            string gameID = gameHistory.gameId;
            string betItems = string.Empty;
            string head = string.Empty;
            var AllBets = new List<GameUtil.Bets>();
            var Allgroups = new List<GameUtil.GroupBets>();
            double playedChips;playedChips = gameHistory.playedChips;
            double winChips; winChips = gameHistory.winChips;

            // Fixed title lines; the leading spaces place them within the text block.
            line1 = "            For Amusement Only\n";
            line2 = "             SPIN KING\n";
            // The game name comes from UIManager's current game type, not from the ticket.
            head = "GAME NAME : "+GameName()+"\nAgent : "+GS.userName+ "\nGame ID : "+gameID+"\nTicket ID: "+ticketID+"\n";
            // Bets are listed singles first, then doubles, then triples, each in the order
            // GameHistoryPanelAB sorted them.
            for (int i = 0; i < gameHistory.BetS.Count; i++)
            {
                AllBets.Add(gameHistory.BetS[i]);
            }
            for (int i = 0; i < gameHistory.BetD.Count; i++)
            {
                AllBets.Add(gameHistory.BetD[i]);
            }
            for (int i = 0; i < gameHistory.BetT.Count; i++)
            {
                AllBets.Add(gameHistory.BetT[i]);
            }
            for (int i = 0; i < gameHistory.GroupBs.Count; i++)
            {
                Allgroups.Add(gameHistory.GroupBs[i]);
            }

            // The bet list is framed by draw time, ticket time and total played points, with a
            // header row for item and point.
            betItems = "Draw Time : " + drawTime + "\nTicket Time : " + ticketTime + "\nTotal Point : " + playedChips + "\nItem                            point\n" + groupBetItemsABC(AllBets) + "\n";
            line3 = head + betItems;
            // The footer depends only on the cancelled flag.
            thankyou = gameHistory.cancelled ? "          **Ticket Cancelled**" : "         **Ticket not for sale**";

            // The finished text is the title lines, header, bet list and footer, in that order.
            var designedText = line1 + line2 + line3 + thankyou;

            ticketDataTxt.text = designedText;
            SwitchState(true);
        }
        /// <summary>
        /// Renders one line per bet: label, padding and chips. Example: seat "0" with 50 chips
        /// gives Andar, 29 spaces and 50; any other seat gives Bahar with the same padding.
        /// </summary>
        string groupBetItemsABC(List<GameUtil.Bets> groupBet)
        {
            string data = string.Empty;
            string rightAlignment = string.Empty;
            string total = string.Empty;

            // Bets beyond the first 200 are left off the ticket.
            int loopCount = groupBet.Count > 200 ? 200 : groupBet.Count;
            string tg = string.Empty;
            int strCount = 0;
            for (int i = 0; i < loopCount; i++)
            {
                tg = ABCResultProcess(groupBet[i].seatNo);
                strCount = groupBet[i].chips.ToString().Length;
                rightAlignment = ABCResultProcess(groupBet[i].seatNo) + groupBetSpacingRT(tg);
                total = groupBet[i].chips.ToString();
                data = data + rightAlignment + total + "\n";

            }
            return data;
        }





        /// <summary>
        /// Maps seat "0" to Andar and every other value, including empty or null, to Bahar.
        /// </summary>
        private static string ABCResultProcess(string data)
        {
            string result = string.Empty;
            if (data == "0")
            {
                result = "Andar";
            }
            else
            {
                result = "Bahar";
            }
            return result;
        }
        /// <summary>
        /// Returns true for the same array or both null, and false if only one is null or the
        /// lengths differ; otherwise it compares element by element with Equals, and a null element
        /// in s1 throws NullReferenceException.
        /// </summary>
        public static bool checkEquality(string[] s1, string[] s2)
        {
            if (s1 == s2) return true;
            if (s1 == null || s2 == null) return false;

            int length = s1.Length;
            if (length != s2.Length) return false;

            for (int i = 0; i < length; ++i)
            {
                if (!s1[i].Equals(s2[i])) return false;
            }
            return true;
        }

        /// <summary>
        /// Chooses padding so that chip values line up: a few fixed labels have their own widths,
        /// other labels are padded by length, and empty labels or ones longer than 17 characters
        /// get none. The labels produced in this file are five characters long, so they always get
        /// 29 spaces.
        /// </summary>
        private string groupBetSpacingRT(string data)
        {
            string space = string.Empty;
            switch (data)
                        {
                            case "Column":
                                space = new string(' ', 26);
                                return space;
                            case "Row":
                                space = new string(' ', 31);
                                return space;
                            case "1 - 18":
                                space = new string(' ', 29);
                                return space;
                            case "19 - 36":
                                space = new string(' ', 27);
                                return space;
                            case "Red":
                                space = new string(' ', 32);
                                return space;
                            case "Black":
                                space = new string(' ', 29);
                                return space;
                            case "Odd":
                                space = new string(' ', 31);
                                return space;
                            case "Even":
                                space = new string(' ', 30);
                                return space;
                        }

                        switch (data.Length)
                        {
                            case 1:
                                space = new string(' ', 37);
                                return space;
                            case 2:
                                space = new string(' ', 35);
                                return space;
                            case 3:
                                space = new string(' ', 33);
                                return space;
                            case 4:
                                space = new string(' ', 31);
                                return space;
                            case 5:
                                space = new string(' ', 29);
                                return space;
                            case 6:
                                space = new string(' ', 29);
                                return space;
                            case 7:
                                space = new string(' ', 27);
                                return space;
                            case 8:
                                space = new string(' ', 25);
                                return space;
                            case 9:
                                space = new string(' ', 24);
                                return space;
                            case 10:
                                space = new string(' ', 23);
                                return space;
                            case 11:
                                space = new string(' ', 20);
                                return space;
                            case 12:
                                space = new string(' ', 20);
                                return space;
                            case 13:
                                space = new string(' ', 18);
                                return space;
                            case 14:
                                space = new string(' ', 16);
                                return space;
                            case 15:
                                space = new string(' ', 15);
                                return space;
                            case 16:
                                space = new string(' ', 13);
                                return space;
                            case 17:
                                space = new string(' ', 11);
                                return space;
                            default:
                                return String.Empty;
                        }
        }
        /// <summary>
        /// Maps UIManager's game type to the title printed on the ticket; types not listed give an
        /// empty name.
        /// </summary>
        private static string GameName(){
            string gameName=string.Empty;
            switch(UIManager.Instance.gameType){

            case UIManager.GameType.TC1:
                        gameName="TRIPLE CHANCE";
                        break;
                    case UIManager.GameType.STW1:
                    case UIManager.GameType.STW2:
                        gameName="SPIN 2 WIN";
                        break;
                    case UIManager.GameType.DC1:
                        gameName="Double Chance Timer";
                        break;
                    case UIManager.GameType.JJ1:
                        gameName="Jeeto Joker";
                        break;
                    case UIManager.GameType.RT1:
                        gameName="Roulette";
                        break;
                    case UIManager.GameType.ABC1:
                        gameName="Andar Bahar";
                        break;
                    case UIManager.GameType.ABC2:
                        gameName="Andar Bahar";
                        break;
                    }
                    return gameName;
        }
    }

}
