/*
 * Defines the four card suits and thirteen card values, with ACE numbered 0 through KING numbered
 * 12.
 */
using UnityEngine;

namespace ABC1
{
    public enum CardSuite
    {
        Spade,
        Heart,
        Club,
        Diamond
    }

    public enum CardValue
    {
        ACE,
        TWO,
        THREE,
        FOUR,
        FIVE,
        SIX,
        SEVEN,
        EIGHT,
        NINE,
        TEN,
        JACK,
        QUEEN,
        KING
    }
}
