/*
 * Declares an interface of game-screen methods, most taking balances, bet counts, history lists or
 * SmartFoxServer data objects, plus enums for game state, spin state, buttons, timers, info
 * panels, device mode, time format and random betting. The interface holds no logic; any
 * implementer supplies the behaviour of each method and the two read-only properties.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace GameUtil
{
    /// <summary>
    /// Without an access modifier this top-level interface is internal, so only code in the same
    /// assembly can implement or reference it.
    /// </summary>
    interface GameCentre
    {
        void StopGame();
        void UpdateGameTimer(int v, bool hideTimer);
        void ClearGame();
        void InitGame(string gameID, GameDeviceType gType);
        void UpdateStatusMsg(string data);

        /// <summary>
        /// Carries the whole starting state in one call, from balance and bet limits to power-spin
        /// mode, spin history, previous spin and card data, so an implementer can build the screen
        /// from this call alone.
        /// </summary>
        void UpdateInitResponse(float balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit,
            bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, PreviousSpinDetails previousSD, String spinID, String nextSpin, int totalGTime, string cardData);
        void UpdateCurrentTimeResponse(int sec);
        /// <summary>
        /// Read-only to callers; each implementer decides where the game time and game name come
        /// from.
        /// </summary>
        int gameTimeR { get; }
        string gameNameR { get; }
        void UpdateLuckyResponse(string luckyNumber, bool hasWin, float betAmount, float winAmount, TotalWinAmount TWA,
            List<SpinHistory> spinHistory, float bal, string gID, bool powerSpinM, int powerSpinV);

        /// <summary>
        /// These handlers receive the command name and the SFSObject as they are, leaving any
        /// parsing to the implementer.
        /// </summary>
        void UpdateCheckNetworkResponse(string cmd, SFSObject obj);
        void UpdateStopResponse(string cmd, SFSObject obj);
        void UpdateBonusResponse(bool powerMode, int powerValue);
        void UpdateResetResponse(ResetData rData, string spinID);
        void UpdateBetSavedResponse(GameHistory ticketData, float balance, string ticketID, string nextSpinHis);
        void UpdateClaimTicketResponse(string ticketID, float bal);
        void UpdateAutoClaimResponse(bool autoC);
        void UpdateClaimTodayTicketResponse(float bal);
        void UpdateNotClaimedResponse(string cmd, SFSObject obj);
        void UpdateDeleteResponse(string tid, float balance);
        void UpdateBetResponse(float bal, int betInplay);
        void UpdateBetErrorResponse();
        void UpdateStopBettingResponse();
        void UpdateBetNotSavedResponse(float bal);
        void UpdateClearResponse(float bal, int betInplay);
        /// <summary>
        /// Takes the ISFSObject interface type, unlike the handlers above that take the concrete
        /// SFSObject.
        /// </summary>
        void UpdateBettingResponse(ISFSObject dt, float bal, int betInplay);
        /// <summary>
        /// Receives the doubled seat data as an ISFSArray alongside the new balance and in-play bet
        /// count.
        /// </summary>
        void UpdateDoubleResponse(float bal, int betInplay, ISFSArray seatsChipsDoubeArr);
        void UpdateTransferPointResponse(float tPoint);
        void UpdateAdjustPointResponse(float aPoint);
    }

    public enum GameState
    {
        INITIATED,
        COUNTDOWN,
        WAITING_TO_END_TIME,
        SPINNING,
        SHOWING_RESULT,
        STOP_BETTING,
        STOP_COUNTDOWN
    }

    public enum GameSpinState
    {
        SESSION,
        SPINNING
    }

    public enum ButtonType
    {
        CLEAR,
        REPEAT,
        DOUBLE,
        INFO,
        ODD,
        EVEN,
        TRIPLE,
        EXIT,
        TAKE,
        BET,
        CANCELSPECIFIC,
        REMOVE,
        EVENS,
        ODDS
    }

    public enum GameTimerType
    {
        TIMER,
        SPIN
    }

    public enum InfoPanelType
    {
        COMMON,
        UNIQUE
    }

    public enum GameDeviceType
    {
        PRINT,
        NORMAL
    }

    public enum TimeFormat
    {
        SEC,
        MIN_SEC
    }
    public enum RandomBet
    {
        FULL,
        PARTIAL,
        NONE
    }
}
