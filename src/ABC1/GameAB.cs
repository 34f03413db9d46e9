/*
 * The main class of the ANDAR BAHAR timer (room ABC1, scene "GameABC"). UIManager drives it
 * through GameCentre, and the group buttons (GroupButtonAB) bet through it. Ranks count from 1
 * ("1".."13"), and ANDAR and BAHAR are group buttons.
 */
using GameUtil; // at file level, so the global MaxLimitReachedException keeps precedence
namespace ABC1
{
    using UnityEngine;
    using System;
    using System.Collections.Generic;
    using Sfs2X.Entities.Data;

    public class GameAB : MonoBehaviour, GameCentre
    {
        public static List<GroupButtonAB> grpBetButtons = new List<GroupButtonAB>();
        public Dictionary<string, int> seatBetDict = new Dictionary<string, int>();
        public Dictionary<string, int> groupBetDict = new Dictionary<string, int>();
        public int inPlay { get; set; }
        public float balance { get; set; }
        public int gameTimeR { get; set; }
        public string gameNameR { get; set; }

        public void StopGame()
        {
            throw new NotImplementedException("Game ABC1 (\"ANDAR BAHAR TIMER\", room ABC1) plays its rounds from the start");
        }

        public void UpdateGameTimer(int v, bool hideTimer)
        {
            throw new NotImplementedException("Game ABC1 (\"ANDAR BAHAR TIMER\", room ABC1) plays its rounds from the start");
        }

        public void ClearGame()
        {
            throw new NotImplementedException("Game ABC1 (\"ANDAR BAHAR TIMER\", room ABC1) plays its rounds from the start");
        }

        public void InitGame(string gameID, GameDeviceType gType)
        {
            throw new NotImplementedException("Game ABC1 (\"ANDAR BAHAR TIMER\", room ABC1) plays its rounds from the start");
        }

        public void UpdateStatusMsg(string data)
        {
            throw new NotImplementedException("Game ABC1 (\"ANDAR BAHAR TIMER\", room ABC1) plays its rounds from the start");
        }

        public void UpdateInitResponse(float balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit,
            bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, PreviousSpinDetails previousSD, String spinID, String nextSpin, int totalGTime, string cardData)
        {
            throw new NotImplementedException("Game ABC1 (\"ANDAR BAHAR TIMER\", room ABC1) plays its rounds from the start");
        }

        public void UpdateCurrentTimeResponse(int sec)
        {
            throw new NotImplementedException("Game ABC1 (\"ANDAR BAHAR TIMER\", room ABC1) plays its rounds from the start");
        }

        public void UpdateLuckyResponse(string luckyNumber, bool hasWin, float betAmount, float winAmount, TotalWinAmount TWA,
            List<SpinHistory> spinHistory, float bal, string gID, bool powerSpinM, int powerSpinV)
        {
            throw new NotImplementedException("Game ABC1 (\"ANDAR BAHAR TIMER\", room ABC1) plays its rounds from the start");
        }

        public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
        {
            throw new NotImplementedException("Game ABC1 (\"ANDAR BAHAR TIMER\", room ABC1) plays its rounds from the start");
        }

        public void UpdateStopResponse(string cmd, SFSObject obj)
        {
            throw new NotImplementedException("Game ABC1 (\"ANDAR BAHAR TIMER\", room ABC1) plays its rounds from the start");
        }

        public void UpdateBonusResponse(bool powerMode, int powerValue)
        {
            throw new NotImplementedException("Game ABC1 (\"ANDAR BAHAR TIMER\", room ABC1) plays its rounds from the start");
        }

        public void UpdateResetResponse(ResetData rData, string spinID)
        {
            throw new NotImplementedException("Game ABC1 (\"ANDAR BAHAR TIMER\", room ABC1) plays its rounds from the start");
        }

        public void UpdateBetSavedResponse(GameHistory ticketData, float balance, string ticketID, string nextSpinHis)
        {
            throw new NotImplementedException("Game ABC1 (\"ANDAR BAHAR TIMER\", room ABC1) plays its rounds from the start");
        }

        public void UpdateClaimTicketResponse(string ticketID, float bal)
        {
            throw new NotImplementedException("Game ABC1 (\"ANDAR BAHAR TIMER\", room ABC1) plays its rounds from the start");
        }

        public void UpdateAutoClaimResponse(bool autoC)
        {
            throw new NotImplementedException("Game ABC1 (\"ANDAR BAHAR TIMER\", room ABC1) plays its rounds from the start");
        }

        public void UpdateClaimTodayTicketResponse(float bal)
        {
            throw new NotImplementedException("Game ABC1 (\"ANDAR BAHAR TIMER\", room ABC1) plays its rounds from the start");
        }

        public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
        {
            throw new NotImplementedException("Game ABC1 (\"ANDAR BAHAR TIMER\", room ABC1) plays its rounds from the start");
        }

        public void UpdateDeleteResponse(string tid, float balance)
        {
            throw new NotImplementedException("Game ABC1 (\"ANDAR BAHAR TIMER\", room ABC1) plays its rounds from the start");
        }

        public void UpdateBetResponse(float bal, int betInplay)
        {
            throw new NotImplementedException("Game ABC1 (\"ANDAR BAHAR TIMER\", room ABC1) plays its rounds from the start");
        }

        public void UpdateBetErrorResponse()
        {
            throw new NotImplementedException("Game ABC1 (\"ANDAR BAHAR TIMER\", room ABC1) plays its rounds from the start");
        }

        public void UpdateStopBettingResponse()
        {
            throw new NotImplementedException("Game ABC1 (\"ANDAR BAHAR TIMER\", room ABC1) plays its rounds from the start");
        }

        public void UpdateBetNotSavedResponse(float bal)
        {
            throw new NotImplementedException("Game ABC1 (\"ANDAR BAHAR TIMER\", room ABC1) plays its rounds from the start");
        }

        public void UpdateClearResponse(float bal, int betInplay)
        {
            throw new NotImplementedException("Game ABC1 (\"ANDAR BAHAR TIMER\", room ABC1) plays its rounds from the start");
        }

        public void UpdateBettingResponse(ISFSObject dt, float bal, int betInplay)
        {
            throw new NotImplementedException("Game ABC1 (\"ANDAR BAHAR TIMER\", room ABC1) plays its rounds from the start");
        }

        public void UpdateDoubleResponse(float bal, int betInplay, ISFSArray seatsChipsDoubeArr)
        {
            throw new NotImplementedException("Game ABC1 (\"ANDAR BAHAR TIMER\", room ABC1) plays its rounds from the start");
        }

        public void UpdateTransferPointResponse(float tPoint)
        {
            throw new NotImplementedException("Game ABC1 (\"ANDAR BAHAR TIMER\", room ABC1) plays its rounds from the start");
        }

        public void UpdateAdjustPointResponse(float aPoint)
        {
            throw new NotImplementedException("Game ABC1 (\"ANDAR BAHAR TIMER\", room ABC1) plays its rounds from the start");
        }

        public void SendGroupBetRequest(string seat, string groupName, Action<Exception> onError)
        {
            throw new NotImplementedException("Game ABC1 (\"ANDAR BAHAR TIMER\", room ABC1) plays its rounds from the start");
        }

        public void EnablePlayButton(ButtonType buttonType, bool enable)
        {
            throw new NotImplementedException("Game ABC1 (\"ANDAR BAHAR TIMER\", room ABC1) plays its rounds from the start");
        }

        public void UpdateBalance(float bal)
        {
            throw new NotImplementedException("Game ABC1 (\"ANDAR BAHAR TIMER\", room ABC1) plays its rounds from the start");
        }

        public void UpdateInPlayChips(int inp)
        {
            throw new NotImplementedException("Game ABC1 (\"ANDAR BAHAR TIMER\", room ABC1) plays its rounds from the start");
        }
    }
}
