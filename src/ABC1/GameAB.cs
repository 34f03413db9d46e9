/*
 * The main class of the ANDAR BAHAR timer (room ABC1, scene "GameABC"): the classic timer's GameAB
 * (ABC2/GameAB_C.cs) with this game's differences. ANDAR, BAHAR and the ranks "1".."13" are group
 * buttons (GroupButtonAB), listed in this class's own grpBetButtons; a group bet goes to the server
 * as group "AB_GRP" + its seat count ("AB_GRPP" for PERFECT) with its seat list, as InfoPanel
 * decodes tickets. Ranks count from 1 here (side digit, suit digit, rank 1..13) and from 0 in the
 * classic timer's card views, so the result, the history and the house card come in one rank down.
 */
using GameUtil; // at file level, so the global MaxLimitReachedException keeps precedence
namespace ABC1
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Aptitude;
    using Sfs2X.Entities.Data;

    public class GameAB : ABC2.GameAB, GameCentre
    {
        /// <summary>
        /// This game's group buttons; each adds itself in Start and leaves in OnDestroy.
        /// </summary>
        public static new List<GroupButtonAB> grpBetButtons = new List<GroupButtonAB>();

        private GameDeviceType device;

        public new void InitGame(string gID, GameDeviceType gdt)
        {
            device = gdt;
            base.InitGame(gID, gdt);
        }

        public new void UpdateInitResponse(float bal, int inplay, string roomID, int gTime, string rules, int singleBetLimit,
            int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue,
            List<SpinHistory> spinHistory, bool gameStarted, PreviousSpinDetails previousSD, string sID, string nextSpin, int totalGameT, string cardData)
        {
            base.UpdateInitResponse(bal, inplay, roomID, gTime, rules, singleBetLimit, doubleBetLimit, tripleBetLimit, powerSpinMode, powerSpinValue,
                RankFromZero(spinHistory), gameStarted, previousSD, sID, nextSpin, totalGameT, RankFromZero(cardData, 1));
        }

        public new void UpdateLuckyResponse(string luckyNumber, bool hasWin, float playAmount, float winAmount, TotalWinAmount totalWinValue,
            List<SpinHistory> spinHistory, float bal, string gID, bool powerSpinM, int powerSpinV)
        {
            base.UpdateLuckyResponse(RankFromZero(luckyNumber, 2), hasWin, playAmount, winAmount, totalWinValue, RankFromZero(spinHistory), bal, gID, powerSpinM, powerSpinV);
        }

        public new void UpdateResetResponse(ResetData rData, string sID)
        {
            rData.cardData = RankFromZero(rData.cardData, 1);
            base.UpdateResetResponse(rData, sID);
        }

        /// <summary>
        /// Every seat here is a group button, found among grpBetButtons by name.
        /// </summary>
        public override void UpdateChipsOnSeat(string seatNo, int chip, bool initBet = false)
        {
            if (!initBet)
            {
                winTxt.text = string.Empty;
                EnableWinLabel(false);
            }
            GroupButtonAB b = grpBetButtons.Find(g => g.name == seatNo);
            if (b != null)
            {
                b.valueUpdates(chip, false, initBet);
            }
        }

        public override void ClrAction()
        {
            foreach (GroupButtonAB b in grpBetButtons)
            {
                b.Clear();
            }
            base.ClrAction();
        }

        /// <summary>
        /// Sends every group bet with its group id, its seat list and its stake: "7" with seats
        /// 07, 17, 27 and 37 goes as "AB_GRP4". PRINT devices keep the bets for Repeat first, as
        /// the classic timer does.
        /// </summary>
        public override void SendAllBetRequest(bool printerBet = false)
        {
            ISFSArray betsArray = new SFSArray();
            foreach (KeyValuePair<string, int> entry in groupBetDict)
            {
                GroupButtonAB b = grpBetButtons.Find(g => g.name == entry.Key);
                ISFSArray seats = new SFSArray();
                foreach (string seatNo in b.connectButtons)
                {
                    ISFSObject seat = new SFSObject();
                    seat.PutText("seat", seatNo);
                    seats.AddSFSObject(seat);
                }
                ISFSObject bet = new SFSObject();
                bet.PutText("group_id", b._groupBetTypes == GroupButtonAB.GroupBetType.PERFECT ? "AB_GRPP" : "AB_GRP" + b.connectButtons.Length);
                bet.PutSFSArray("seats", seats);
                bet.PutInt("bet", entry.Value);
                betsArray.AddSFSObject(bet);
            }
            ISFSObject sfsObject = new SFSObject();
            sfsObject.PutSFSArray("bets", betsArray);
            sfsObject.PutUtfString("cmd", "bet");
            sfsObject.PutLong("game_id", Int64.Parse(GameController.Instance.spinID));
            switch (device)
            {
                case GameDeviceType.PRINT:
                    if (groupBetDict.Count > 0)
                    {
                        EnablePlayButton(ButtonType.REPEAT, true);
                        previousGroupBet.Clear();
                        foreach (KeyValuePair<string, int> entry in groupBetDict)
                        {
                            previousGroupBet.Add(entry.Key, entry.Value);
                        }
                    }
                    SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", sfsObject);
                    break;
                case GameDeviceType.NORMAL:
                    SFSConnect.Instance.SendExtensionRequest("bet", sfsObject);
                    break;
            }
        }

        /// <summary>
        /// The rank starts at rankAt and runs to the end: "0113" (rankAt 2) gives "0112", "07"
        /// (rankAt 1) gives "06". An empty code stays empty.
        /// </summary>
        static string RankFromZero(string code, int rankAt)
        {
            if (string.IsNullOrEmpty(code))
                return code;
            return code.Substring(0, rankAt) + (int.Parse(code.Substring(rankAt)) - 1);
        }

        static List<SpinHistory> RankFromZero(List<SpinHistory> spinHistory)
        {
            return spinHistory.Select(sh => new SpinHistory(RankFromZero(sh.luckyNo, 2), sh.bonusSpin, sh.drawTime)).ToList();
        }
    }
}
