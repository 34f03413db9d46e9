using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// this class Class to hold spin history.
/// </summary>
namespace GameUtil
{
    /// <summary>
    /// One draw in the history: the lucky number as text, the bonus spin value and the draw time.
    /// </summary>
    [System.Serializable]
    public class SpinHistory
    {
        //---------------------------PUBLIC-------------
        public string luckyNo;
        public int bonusSpin;
        public string drawTime;
        public bool isBahar;

        /// <summary>
        /// Constructor for spin history.
        /// </summary>
        /// <param name="lNo">lucky no.</param>
        /// <param name="bonus">bonus spin value.</param>
        /// <param name="drawT">draw time.</param>
        public SpinHistory(string lNo, int bonus, string drawT)
        {
            // This overload leaves isBahar false.
            drawTime = drawT;
            luckyNo = lNo;
            bonusSpin = bonus;
        }
        /// <summary>
        /// Constructor for spin history.
        /// </summary>
        /// <param name="lNo">lucky no.</param>
        /// <param name="bonus">bonus spin value.</param>
        /// <param name="dTime">draw time.</param>
        /// <param name="bahar">bahar result.</param>
        public SpinHistory(string lNo, int bonus, string dTime, bool bahar)
        {
            drawTime = dTime;
            luckyNo = lNo;
            bonusSpin = bonus;
            isBahar = bahar;
        }
    }
    /// <summary>
    /// Outcome of the last round: whether the bet was claimed, the amount still unclaimed, the bets
    /// placed, and the current and last game IDs.
    /// </summary>
    [System.Serializable]
    public class PreviousSpinDetails
    {

        public bool betClaimed;
        public int unClaimedAmount;
        public long currentGameID;
        public long lastGameID;
        public List<BetDetails> lastbetArray = new List<BetDetails>();


        public PreviousSpinDetails(bool isClaimed, int unclaimedA, List<BetDetails> betDetails, long cGID, long lGID)
        {
            betClaimed = isClaimed;
            unClaimedAmount = unclaimedA;
            // The list is kept by reference, so later changes made by the caller show up here.
            lastbetArray = betDetails;
            currentGameID = cGID;
            lastGameID = lGID;
        }
    }
    /// <summary>
    /// Amount placed on one seat, optionally tagged with a group.
    /// </summary>
    [System.Serializable]
    public class BetDetails
    {

        public string groupID, seatName;
        public int betAmount;


        public BetDetails(string sName, int bet)
        {

            // This overload leaves groupID null.
            seatName = sName;
            betAmount = bet;
        }
        public BetDetails(string gID, string sName, int bet)
        {
            groupID = gID;
            seatName = sName;
            betAmount = bet;
        }
    }
}
