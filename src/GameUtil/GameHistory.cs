using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// these classes are used to save game history details.
/// </summary>
namespace GameUtil
{
    //-----------------------------------------------------------
    [System.Serializable]
    public class ResetData
    {
        // -------------------------PUBLIC ---------------------
        public string spinNo;
        public int gameTime;
        public string gameID;
        public bool hasData;
        public string nextSpin, cardData;
        //------------------------------------------------------
        // CONSTRUCTOR
        //------------------------------------------------------
        public ResetData(string sN, int gTime, string gID, string nS, string cData)
        {
            // The constructor leaves hasData false.
            spinNo = sN;
            gameTime = gTime;
            gameID = gID;
            nextSpin = nS;
            cardData = cData;
        }
    }
    /// <summary>
    /// One ticket in the history. Each constructor fills a different subset. Fields not passed keep
    /// their defaults: BetS, BetD and BetT are empty lists, GroupBs is null, numbers are 0 and
    /// strings are null.
    /// </summary>
    [System.Serializable]
    public class GameHistory
    {
        //---------------------------PUBLIC-------------
        public float playedChips;
        public double winChips;
        public int ticketId;
        public string gameId;
        public string luckyNo;
        public List<Bets> BetS = new List<Bets>();
        public List<Bets> BetD = new List<Bets>();
        public List<Bets> BetT = new List<Bets>();
        public int bonusSpinVal;
        /// <summary>
        /// Has no initializer, so it stays null unless a constructor that takes groupB is used.
        /// </summary>
        public List<GroupBets> GroupBs;

        public string DrawTime;
        public string ticketTime;
        public bool cancelled;
        public double comm;
        public bool hasBonus;
        public double startChip, endChip, resultingChip;
        public bool claimed;
        public string deviceType;
        public int timerType;
        public string gameName;

        //---------------------------CONSTRUCTORS---------
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="gameId"></param>
        /// <param name="bet"></param>
        /// <param name="win"></param>
        /// <param name="lucky"></param>
        public GameHistory(string gameId, float bet, float win, string lucky)
        {
            // Sets only the ID, played amount, win and lucky number. The float win widens to
            // double.
            this.gameId = gameId;
            playedChips = bet;
            winChips = win;
            luckyNo = lucky;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="played"></param>
        /// <param name="winChips"></param>
        /// <param name="gameID"></param>
        /// <param name="bonus"></param>
        /// <param name="lucky"></param>
        public GameHistory(float played, double winChips, string gameID, int bonus, string lucky, List<Bets> betS, List<Bets> betD, List<Bets> betT, List<GroupBets> groupB)
        {
            playedChips = played;
            this.winChips = winChips;
            gameId = gameID;
            bonusSpinVal = bonus;
            luckyNo = lucky;
            // All lists are stored by reference, not copied.
            BetS = betS;
            BetD = betD;
            BetT = betT;
            GroupBs = groupB;
        }
        //------------------------------------------------------
        // CONSTRUCTOR
        //------------------------------------------------------
        public GameHistory(float played, double winChips, string gameID, int bonus, string lucky)
        {
            // Bet lists stay as empty lists and GroupBs stays null.
            playedChips = played;
            this.winChips = winChips;
            gameId = gameID;
            bonusSpinVal = bonus;
            luckyNo = lucky;

        }
        //------------------------------------------------------
        // CONSTRUCTOR
        //------------------------------------------------------
        public GameHistory(float played, double winChips, string gameID, int bonus, string lucky, List<Bets> betS, List<Bets> betD, List<Bets> betT, List<GroupBets> groupB, double sP, double eP)
        {
            playedChips = played;
            this.winChips = winChips;
            gameId = gameID;
            bonusSpinVal = bonus;
            luckyNo = lucky;
            BetS = betS;
            BetD = betD;
            BetT = betT;
            GroupBs = groupB;
            // No constructor sets resultingChip, so it stays 0.
            startChip = sP;
            endChip = eP;

        }
        //------------------------------------------------------
        // CONSTRUCTOR
        //------------------------------------------------------
        public GameHistory(float played, double winChips, string gameID, int bonus, string lucky, List<Bets> betS, List<Bets> betD, List<Bets> betT, List<GroupBets> groupB, double sP, double eP, string drawTime, string ticketTime, int ticketID)
        {
            playedChips = played;
            this.winChips = winChips;
            gameId = gameID;
            bonusSpinVal = bonus;
            luckyNo = lucky;
            BetS = betS;
            BetD = betD;
            BetT = betT;
            GroupBs = groupB;
            startChip = sP;
            endChip = eP;
            DrawTime = drawTime;
            this.ticketTime = ticketTime;
            this.ticketId = ticketID;
        }
        public GameHistory(string gId, float playerChip, double winChips, bool claim, int ticketID, List<Bets> betS, List<Bets> betD, List<Bets> betT, string LNum, int powerS, string drawTime, string tickTime, bool cancelledd, double commision, List<GroupBets> groupB, bool hasBonuss, double sP, double eP)
        {
            // deviceType, timerType and gameName stay at their defaults here, so timerType is 0,
            // not the 2 that UserLoginDetails defaults to.
            startChip = sP;
            endChip = eP;
            hasBonus = hasBonuss;
            GroupBs = groupB;
            comm = commision;
            cancelled = cancelledd;
            ticketTime = tickTime;
            gameId = gId;
            playedChips = playerChip;
            this.winChips = winChips;
            claimed = claim;
            ticketId = ticketID;
            BetS = betS;
            BetD = betD;
            BetT = betT;
            luckyNo = LNum;
            bonusSpinVal = powerS;
            DrawTime = drawTime;
        }

        public GameHistory(string gId, float playerChip, double winChips, bool claim, int ticketID, List<Bets> betS, List<Bets> betD, List<Bets> betT, string LNum, int powerS, string drawTime, string tickTime, bool cancelledd, double commision, List<GroupBets> groupB, bool hasBonuss, double sP, double eP,string dType,int tType,string gName)
        {
            // Same as the previous overload plus device type, timer type and game name. sP and eP
            // are both doubles next to each other, so swapping them still compiles.
            deviceType = dType;
            timerType = tType;
            gameName = gName;
            startChip = sP;
            endChip = eP;
            hasBonus = hasBonuss;
            GroupBs = groupB;
            comm = commision;
            cancelled = cancelledd;
            ticketTime = tickTime;
            gameId = gId;
            playedChips = playerChip;
            this.winChips = winChips;
            claimed = claim;
            ticketId = ticketID;
            BetS = betS;
            BetD = betD;
            BetT = betT;
            luckyNo = LNum;
            bonusSpinVal = powerS;
            DrawTime = drawTime;
        }
    }
    /// <summary>
    /// One draw result row. lucky is an int here, while other history types keep the lucky number
    /// as a string.
    /// </summary>
    [System.Serializable]
    public class ResultHistory
    {
        public string date, result;
        public int lucky;
        public ResultHistory(string datee, string resultt, int luck)
        {
            date = datee;
            result = resultt;
            lucky = luck;
        }
    }
    /// <summary>
    /// Chips placed on one seat and the prize it paid.
    /// </summary>
    [System.Serializable]
    public class Bets
    {
        public string seatNo;
        public int chips;
        public double prize;

        public Bets(string seatN, int chips, double pri)
        {
            seatNo = seatN;
            this.chips = chips;
            prize = pri;
        }
    }
    /// <summary>
    /// Same as Bets, plus the group the bet belongs to.
    /// </summary>
    [System.Serializable]

    public class GroupBets
    {
        public string groupID;
        public string seatNo;
        public int chips;
        public double prize;

        public GroupBets(string grpID, string seatN, int chips, double pri)
        {
            groupID = grpID;
            seatNo = seatN;
            this.chips = chips;
            prize = pri;
        }
    }
}
