/*
 * Defines a playing-card value type whose identity, used by the networked card list, is pattern,
 * number and deck index; jokers use negative markers.
 */
using UnityEngine;
using UnityEngine.Networking;

public struct Card
{
    static public  readonly int COVERED;
    static public readonly int OPENED = 1;
    public int number;
    public int pattern;
    public int deckidx;
    public int coverState;
    public int cardtype; 
    public static int PATTERN_JOKERS = -1;
    public static int NUMBER_BLACK_JOKER = -1;
    public static int NUMBER_COLOR_JOKER = -2;
    /// <summary>
    /// Ignores coverState and cardtype, so one card covered and opened compares equal.
    /// </summary>
    public bool Same(Card other)
    {
        return (pattern == other.pattern && number == other.number && deckidx == other.deckidx);
    }
}
