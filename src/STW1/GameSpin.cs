using System;
using System.Collections.Generic;
using GameUtil;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;

namespace STW1
{
    /// <summary>
    /// Stands in for the missing main class of STW1: it sits on the game root, above its ButtonSTW
    /// seats ("0".."9") and its WheelSTW, and takes the server's events from UIManager.
    /// </summary>
    public class GameSpin : MonoBehaviour, GameUtil.GameCentre
    {
        public Text result;

        public static List<ButtonSTW> betButtons = new List<ButtonSTW>();
        public Dictionary<string, int> seatBetDict { get; set; }
        public int gameTimeR { get; set; }
        public string gameNameR { get; set; }
        public bool powerSpinMode { get; set; }
        public int powerSpinValue { get; set; }

        public void SendBetRequest(string seat, Action<Exception> onError)
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void SendBetRequest(string seat, int amount, Action<Exception> onError)
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void SendClearSingleBetRequest(int lastBet, string seat)
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void EnablePlayButton(ButtonType type, bool enable)
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void SwitchDoubleBtn(bool showDouble)
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void DisableInputFields()
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void StopGame()
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void UpdateGameTimer(int v, bool hideTimer)
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void ClearGame()
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void InitGame(string gameID, GameDeviceType gType)
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void UpdateStatusMsg(string data)
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void UpdateInitResponse(float balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit,
            bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, PreviousSpinDetails previousSD, String spinID, String nextSpin, int totalGTime, string cardData)
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void UpdateCurrentTimeResponse(int sec)
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void UpdateLuckyResponse(string luckyNumber, bool hasWin, float betAmount, float winAmount, TotalWinAmount TWA,
            List<SpinHistory> spinHistory, float bal, string gID, bool powerSpinM, int powerSpinV)
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void UpdateStopResponse(string cmd, SFSObject obj)
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void UpdateBonusResponse(bool powerMode, int powerValue)
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void UpdateResetResponse(ResetData rData, string spinID)
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void UpdateBetSavedResponse(GameHistory ticketData, float balance, string ticketID, string nextSpinHis)
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void UpdateClaimTicketResponse(string ticketID, float bal)
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void UpdateAutoClaimResponse(bool autoC)
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void UpdateClaimTodayTicketResponse(float bal)
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void UpdateDeleteResponse(string tid, float balance)
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void UpdateBetResponse(float bal, int betInplay)
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void UpdateBetErrorResponse()
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void UpdateStopBettingResponse()
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void UpdateBetNotSavedResponse(float bal)
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void UpdateClearResponse(float bal, int betInplay)
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void UpdateBettingResponse(ISFSObject dt, float bal, int betInplay)
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void UpdateDoubleResponse(float bal, int betInplay, ISFSArray seatsChipsDoubeArr)
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void UpdateTransferPointResponse(float tPoint)
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }

        public void UpdateAdjustPointResponse(float aPoint)
        {
            throw new System.NotImplementedException("Game STW1 (\"SPIN2WIN TIMER\", room STW1) plays its rounds from the start");
        }
    }
}
