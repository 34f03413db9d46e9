/*
 * Enumerates 28 sound cues; PLACE_BETS is pinned to 0, so each later entry takes the next integer,
 * e.g. WIN is 3 and AFTER_SPIN is 27.
 */
using UnityEngine;

namespace GameUtil
{
    public enum Music
    {
        PLACE_BETS = 0,
        WHEEL_SPIN,
        FINAL_CHANCE,
        WIN,
        COIN_ANIMATION,
        NO_MORE_BET,
        CHIPS,
        BUTTON,
        UNDO,
        WHEEL_STOP,
        INFO_BTN,
        RED,
        BLACK,
        GREEN,
        NO_WIN,
        FINAL_NUMBER,
        BET,
        ODD,
        EVEN,
        SEC30,
        PLAY_PLEASE,
        NO_MORE_BET_2,
        COUNTDOWN,
        INFO,
        HOUSE_CARD,
        ANDAR,
        BAHAR,
        AFTER_SPIN
    }
}
