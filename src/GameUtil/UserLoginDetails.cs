using UnityEngine;
using System;

/// <summary>
/// this class is used to save logged in user details.
/// </summary>
namespace GameUtil
{
    [System.Serializable]
    public class UserLoginDetails
    {
        //--------------------------------PUBLIC-------------
        public string userName, passWord;
        public bool rememberMe, printTicket, printClaimTicket, printCancelTicket, muteB, printGame;
        /// <summary>
        /// timerType defaults to 2 both here and in the parameterless constructor.
        /// </summary>
        public int timerType = 2, tutorailPlayed;
        public DateTime date;



        /// <summary>
        /// Constructor.
        /// </summary>
        public UserLoginDetails()
        {
            userName = string.Empty;
            passWord = string.Empty;
            // printClaimTicket, printCancelTicket and tutorailPlayed keep their defaults (false,
            // false, 0), and date keeps default(DateTime).
            rememberMe = false;
            printTicket = false;
            muteB = false;
            printGame = false;
            timerType = 2;

        }
        /// <summary>
        /// overriden Constructor.
        /// </summary>
        /// <param name="userN">User name.</param>
        /// <param name="password">password.</param>
        /// <param name="remember">remember.</param>
        public UserLoginDetails(string userN, string password, bool remember, bool printT, bool mute, bool pGame, int tType, bool pct, bool pclt, int tutorailPlayed, DateTime date)
        {
            userName = userN;
            passWord = password;
            rememberMe = remember;
            printTicket = printT;
            muteB = mute;
            printGame = pGame;
            timerType = tType;
            // pct fills the cancel flag and pclt the claim flag. Callers must pass them in that
            // order.
            printCancelTicket = pct;
            printClaimTicket = pclt;
            this.tutorailPlayed = tutorailPlayed;
            this.date = date;
        }

        /// <summary>
        /// Changes only the three print flags, in the order ticket, cancel, claim. Login fields and
        /// other preferences keep their values.
        /// </summary>
        public void UpdatePrintData(bool p, bool cp, bool clp)
        {
            printTicket = p;
            printCancelTicket = cp;
            printClaimTicket = clp;
        }
    }
}
