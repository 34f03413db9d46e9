using UnityEngine;
using System;

namespace GameUtil
{
    /// <summary>
    /// PayslipSlot 
    /// </summary>
    [System.Serializable]
    public class PayslipSlot
    {

        /// <summary>
        /// winPrize is an int here, unlike the double prize in Bets, so fractional prizes cannot be
        /// held.
        /// </summary>
        public string seat;
        public int chip;
        public int winPrize;

        public PayslipSlot(string seat, int chip, int winPrize)
        {
            this.winPrize = winPrize;
            this.chip = chip;
            this.seat = seat;
        }
    }
    /// <summary>
    /// Display labels per bet type. The odds exist only as text. These are static but not readonly,
    /// so any code can reassign them.
    /// </summary>
    public class ButtonSplits
    {
        public static string TopLine5 = "Topline With Odds 6:1";
        public static string Street3 = "Street With Odds 11:1";
        public static string Split12 = "Split With Odds 2:1";
        public static string Corner4 = "Corner With Odds 8:1";
        public static string Split2 = "Split With Odds 17:1";
        public static string Single1 = "Straight up With Odds 35:1";
        public static string Line6 = "Line With Odds 5:1";
        public static string Split18 = "Split With Odds 1:1";
    }
}
