/*
 * Tests the bonus round built by Scenes.BuildRound: a player card dragged far enough upward is
 * opened, placed opposite the computer's draw card and pays coins into PlayerPrefs. A short drag
 * or a bare press only puts the card back. The last test checks the face and back sprites for
 * every card. The constructor builds the scene and runs one frame, so each test starts with the
 * hand dealt and the help hint showing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class BonusRoundTests : EngineTest
{
    readonly MagicHand magicHand;

    public BonusRoundTests()
    {
        magicHand = Scenes.BuildBonusRound();
        Scenes.Play(Scenes.FrameTime);
    }

    /// <summary>
    /// Collects the PlayerCard beside each DragLoginCardHandler in the scene, so a card drops out
    /// of this list once its handler is gone.
    /// </summary>
    PlayerCard[] PlayerCards()
    {
        return Object.FindObjectsOfType(typeof(DragLoginCardHandler)).Select(h => ((Component)h).GetComponent<PlayerCard>()).ToArray();
    }

    /// <summary>
    /// The cases cover a player card lower than the computer's (5 against 9), two equal low cards
    /// (5 and 5) and two equal high cards (12 and 12), each with its expected payout.
    /// </summary>
    [Theory]
    [InlineData(9, 5, 5)]
    [InlineData(5, 5, 10)]
    [InlineData(12, 12, 30)]
    public void ADragUpPlaysTheCardAgainstTheComputersAndPays(int computerNumber, int playerNumber, int coins)
    {
        PlayerCard against = magicHand.GetComputerDrawCard().GetComponent<PlayerCard>();
        against.card.number = computerNumber;
        PlayerCard card = PlayerCards()[2];
        card.card.number = playerNumber;
        // Before the drag the card is still covered and shows the shared back sprite.
        Assert.Same(magicHand.backSprite, card.GetComponent<SpriteRenderer>().sprite);
        Assert.True(magicHand.helpHint.activeSelf);
        PlayerPrefs.SetInt(Settings.KEY_COIN, 100);

        // A 100-unit drag is long enough to play the card, while the 20-unit drag in the next test
        // is not.
        Scenes.Drag(card.gameObject, 100);
        Scenes.Play(1f);
        Assert.Equal(Card.OPENED, card.card.coverState);
        Assert.Same(magicHand.CardSpriteResource(card.card), card.GetComponent<SpriteRenderer>().sprite);
        // The played card lands at the computer card's position mirrored across y = 0, so an enemy
        // card at y = 2 puts it at y = -2.
        Vector3 mirror = against.transform.position;
        mirror.y = -mirror.y;
        Assert.Equal(mirror, card.transform.position);
        // Once a card is played, it is the only card left with a drag handler.
        Assert.Equal(new[] { card }, PlayerCards());
        Assert.False(magicHand.helpHint.activeSelf);
        Assert.True(magicHand.coinDialog.activeSelf);
        Assert.Equal("+" + coins, magicHand.coinText.text);
        Assert.Equal(100 + coins, PlayerPrefs.GetInt(Settings.KEY_COIN));
    }

    [Fact]
    public void APressOrAShortDragPutsTheCardBackAndPaysNothing()
    {
        PlayerCard card = PlayerCards()[0];
        Vector3 home = card.transform.position;
        EventSystem.PointerDown(card.gameObject, new Vector3(640, 200, 0));
        // Pressing lifts the card by 0.75 units, and releasing drops it back to its exact home
        // position.
        Assert.Equal(home.y + 0.75f, card.transform.position.y, 3);
        EventSystem.PointerUp();
        Assert.Equal(home, card.transform.position);

        Scenes.Drag(card.gameObject, 20);
        Assert.Equal(home, card.transform.position);
        Scenes.Play(1f);
        Assert.Equal(home, card.transform.position);

        // With the computer's draw card destroyed, even a long drag plays nothing: all five cards
        // keep their handlers and the coin count stays at 0.
        Object.DestroyImmediate(magicHand.GetComputerDrawCard());
        Scenes.Drag(card.gameObject, 100);
        Assert.Equal(5, PlayerCards().Length);
        Assert.False(magicHand.coinDialog.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt(Settings.KEY_COIN));
        // The hand still takes input afterwards, since a fresh press puts another card into the
        // tap state.
        EventSystem.PointerDown(PlayerCards()[1].gameObject, new Vector3(640, 200, 0));
        Assert.Equal(PlayerCard.STATE_TAP_FROM_NORMAL, PlayerCards()[1].State);
    }

    [Fact]
    public void EveryCardShowsItsOwnFaceOnceOpenAndTheBackWhileCovered()
    {
        var deck = GlobalGameData.RunningGameRule.CreateDeck();
        deck.Add(new Card() { pattern = Card.PATTERN_JOKERS, number = Card.NUMBER_BLACK_JOKER });
        deck.Add(new Card() { pattern = Card.PATTERN_JOKERS, number = Card.NUMBER_COLOR_JOKER });
        Assert.All(deck, c => Assert.Same(magicHand.backSprite, magicHand.CardSpriteResource(c)));
        // Each card is opened before its sprite is looked up, and ToArray forces that lookup for
        // the whole deck.
        Sprite[] faces = deck.Select(c => { c.coverState = Card.OPENED; return magicHand.CardSpriteResource(c); }).ToArray();
        // 54 distinct faces means the rule's deck and the two added jokers each get a sprite of
        // their own.
        Assert.Equal(54, faces.Distinct().Count());
        Assert.DoesNotContain(magicHand.backSprite, faces);
    }
}
