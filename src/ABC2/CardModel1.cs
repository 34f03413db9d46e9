/*
 * Declares card suits, card values numbered from ACE as 0 to KING as 12, and a two-value
 * RoundState enum for this namespace.
 */
using UnityEngine;
namespace ABC2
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

    public enum RoundState
    {
        ROUND1,
        ROUND2
    }
}
