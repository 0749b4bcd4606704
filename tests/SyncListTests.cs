/*
 * Tests SyncListCard and the debug sync lists without running the engine. They check shuffling,
 * matching and removal, sorted insertion, copying and the network round trip. Small hand-built
 * lists come from the helpers C and ListOf. The serialization tests write into a NetworkWriter and
 * read back from a NetworkReader over the same bytes, in the same order they were written.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Networking;
using Xunit;

public class SyncListTests
{
    /// <summary>
    /// pattern and deckidx default to 0, so C(5) is a pattern-0 five from deck index 0.
    /// </summary>
    static Card C(int number, int pattern = 0, int deckidx = 0)
    {
        return new Card() { number = number, pattern = pattern, deckidx = deckidx };
    }

    static SyncListCard ListOf(params Card[] cards)
    {
        var list = new SyncListCard();
        foreach (Card card in cards)
            list.Add(card);
        return list;
    }

    [Fact]
    public void RandomizeKeepsTheCards()
    {
        List<Card> deck = new GameRule().CreateDeck();
        SyncListCard list = ListOf(deck.ToArray());
        list.Randomize();
        // Sorting both sides by pattern * 13 + number compares them as collections, so the check
        // holds whatever order the shuffle produced.
        Assert.Equal(deck.OrderBy(c => c.pattern * 13 + c.number), list.OrderBy(c => c.pattern * 13 + c.number));

        List<Card> raw = new GameRule().CreateDeck();
        // The static Randomize shuffles the given list in place and returns that same list.
        Assert.Same(raw, SyncListCard.Randomize(raw));
        // deck kept its creation order, so this checks that the fresh deck's order changed.
        Assert.NotEqual(deck, raw);
        Assert.Equal(deck.Count, raw.Distinct().Count());
    }

    [Fact]
    public void ExistAndRemoveMatchBySameAndTakeOnlyTheFirst()
    {
        Card faceDown = C(5, 2, 1);
        Card faceUp = faceDown;
        faceUp.coverState = Card.OPENED;
        // Index 0 differs from the others only in deckidx, and the other two are the same card, to
        // test removal of duplicates.
        SyncListCard list = ListOf(C(5, 2, 0), faceDown, faceDown);

        Assert.True(list.Exist(faceUp));
        // A card with a different pattern is not found.
        Assert.False(list.Exist(C(5, 3, 1)));
        Assert.True(list.Remove(faceUp));
        Assert.Equal(2, list.Count);
        Assert.True(list.Exist(faceUp));
        Assert.True(list.Remove(faceUp));
        // Each Remove takes out one match: the two copies go one at a time, a third call fails,
        // and the deckidx-0 card is never touched.
        Assert.False(list.Remove(faceUp));
        Assert.Equal(0, list[0].deckidx);
    }

    [Fact]
    public void SortAddKeepsNumbersAscendingWithNewCardsFirst()
    {
        SyncListCard list = new SyncListCard();
        foreach (int number in new[] { 7, 3, 9, 1 })
            list.SortAdd(C(number));
        // Adding a second 7 puts it before the existing 7, which is why index 2 holds pattern 3.
        list.SortAdd(C(7, 3));
        Assert.Equal(new[] { 1, 3, 7, 7, 9 }, list.Select(c => c.number));
        Assert.Equal(3, list[2].pattern);

        // CopyNew returns a separate list, so clearing the copy leaves all five cards in place.
        List<Card> copy = list.CopyNew();
        copy.Clear();
        Assert.Equal(5, list.Count);
    }

    [Fact]
    public void SerializedCardsComeBackWhole()
    {
        // The joker sets every field, including coverState and cardtype, so a lost field would
        // fail the equality check.
        var joker = new Card() { number = Card.NUMBER_COLOR_JOKER, pattern = Card.PATTERN_JOKERS, deckidx = 1, coverState = Card.OPENED, cardtype = 300 };
        var list = new SyncListCard();
        var writer = new NetworkWriter();
        list.SerializeItem(writer, joker);
        list.SerializeItem(writer, C(13, 3));
        var reader = new NetworkReader(writer.ToArray());
        Assert.Equal(joker, list.DeserializeItem(reader));
        Assert.Equal(C(13, 3), list.DeserializeItem(reader));
    }

    [Fact]
    public void DebugListsReadBackWhatWasWrittenAndReplaceWhatTheyHeld()
    {
        var floats = new DebugSyncListFloat();
        var ints = new DebugSyncListInt();
        var uints = new DebugSyncListUInt();
        var writer = new NetworkWriter();
        // Each list is written as a ushort count followed by its items; floats are raw, while ints
        // and uints are packed UInt32, with -7 cast through uint.
        writer.Write((ushort)2);
        writer.Write(1.5f);
        writer.Write(-2.25f);
        writer.Write((ushort)3);
        foreach (int number in new[] { 7, -7, 300 })
            writer.WritePackedUInt32((uint)number);
        writer.Write((ushort)1);
        writer.WritePackedUInt32(uint.MaxValue);
        var reader = new NetworkReader(writer.ToArray());
        DebugSyncListFloat.ReadReference(reader, floats);
        DebugSyncListInt.ReadReference(reader, ints);
        DebugSyncListUInt.ReadReference(reader, uints);

        // Writing the lists back out and reading them into the same instances twice checks that
        // ReadReference replaces their contents rather than appending.
        for (int round = 0; round < 2; round++)
        {
            Assert.Equal(new[] { 1.5f, -2.25f }, floats);
            Assert.Equal(new[] { 7, -7, 300 }, ints);
            Assert.Equal(new[] { uint.MaxValue }, uints);
            writer = new NetworkWriter();
            DebugSyncListFloat.WriteInstance(writer, floats);
            DebugSyncListInt.WriteInstance(writer, ints);
            DebugSyncListUInt.WriteInstance(writer, uints);
            reader = new NetworkReader(writer.ToArray());
            DebugSyncListFloat.ReadReference(reader, floats);
            DebugSyncListInt.ReadReference(reader, ints);
            DebugSyncListUInt.ReadReference(reader, uints);
        }
    }
}
