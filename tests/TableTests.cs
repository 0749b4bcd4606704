/*
 * Drives a full two-player table round through simulated pointer input. Deal hosts a game under a
 * saved name, builds the table with a chosen hand-card handler type, presses the ready button and
 * waits for the deal. The tests then read the host's hand through its on-screen card objects. They
 * check playing cards by dragging upward, selecting by tapping, the turn rule and winning the pile
 * by clicking it first. Hand counts, the panels' child counts and the table's turnNetId are used
 * to confirm each outcome.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class TableTests : EngineTest
{
    /// <summary>
    /// A fixed screen point at which every simulated press starts.
    /// </summary>
    static readonly Vector3 pointer = new Vector3(640, 200, 0);
    Table table;

    /// <summary>
    /// Alice hosts, both players sit down, and the ready-start button deals the round.
    /// </summary>
    void Deal<THandCardHandler>() where THandCardHandler : Component
    {
        Lobby lobby = Scenes.BuildLobby();
        Scenes.Play(Scenes.FrameTime);
        lobby.ui.SavePlayerName("Alice");
        lobby.menu.OnClickHost();
        table = Scenes.BuildTable<THandCardHandler>();
        Scenes.Play(Scenes.FrameTime);
        table.canvas.GetReady2StartButton().onClick.Invoke();
        Scenes.Play(4f);
    }

    /// <summary>
    /// The local player's card objects from left to right.
    /// </summary>
    PlayerCard[] HandCards()
    {
        // Sorting by x gives the on-screen order, because child order under the panel need not
        // match it.
        return table.canvas.mainCardPanel.Cast<Transform>().Select(t => t.GetComponent<PlayerCard>())
            .OrderBy(c => c.transform.position.x).ToArray();
    }

    static void Tap(PlayerCard card)
    {
        EventSystem.PointerDown(card.gameObject, pointer);
        EventSystem.PointerUp();
    }

    [Fact]
    public void TheReadyButtonDealsTheDeckToBothPlayers()
    {
        Deal<DragHandler>();
        Assert.False(table.canvas.playerOrderingPanel.activeSelf);
        // The deck is split evenly, 26 to each player. The host's hand order matches the cards'
        // left-to-right order and ascends by number.
        Assert.Equal(26, table.host.hand.Count);
        Assert.Equal(26, table.guest.hand.Count);
        PlayerCard[] cards = HandCards();
        Assert.Equal(table.host.hand.Select(c => c.number), cards.Select(c => c.card.number));
        Assert.Equal(cards.Select(c => c.card.number).OrderBy(n => n), cards.Select(c => c.card.number));
        Assert.All(cards, c => Assert.Equal(c.homingPos, c.transform.position));
        Assert.Equal(26, cards.Select(c => c.transform.position.x).Distinct().Count());
        // After the deal, the deck is flattened to a y scale of 0.25 and hidden, and the host
        // holds the first turn.
        Assert.Equal(0.25f, table.deck.transform.localScale.y);
        Assert.False(table.deck.gameObject.activeSelf);
        Assert.Equal(table.host.netId, table.data.turnNetId);
    }

    [Fact]
    public void ADragUpPlaysOneCardOnTurnOnlyAndAShortOneSnapsBack()
    {
        Deal<DragHandler>();
        PlayerCard card = HandCards()[0];
        float home = card.transform.position.y;
        EventSystem.PointerDown(card.gameObject, pointer);
        Assert.Equal(home + 0.75f, card.transform.position.y, 3);
        Assert.True(card.outline.activeSelf);
        EventSystem.DragTo(pointer + new Vector3(0, 200, 0));
        EventSystem.PointerUp();
        Scenes.Play(Scenes.FrameTime);
        // A frame after the upward drag, the card object is destroyed, its card has left the hand
        // and moved to the submitted pile, and the turn has passed to the guest.
        Assert.True(card == null);
        Assert.False(table.host.hand.Exist(card.card));
        Assert.Equal(25, table.canvas.mainCardPanel.childCount);
        Assert.Equal(card.card.number, table.canvas.submittedCardPanel.GetChild(0).GetComponent<PlayerCard>().card.number);
        Assert.Equal(table.guest.netId, table.data.turnNetId);

        PlayerCard other = HandCards()[0];
        // Out of turn, even a long upward drag plays nothing: the card stays in its normal state,
        // unselected and still in the hand.
        Scenes.Drag(other.gameObject, 200);
        Assert.Equal(PlayerCard.STATE_NORMAL, other.State);
        Assert.False(other.outline.activeSelf);
        Assert.Empty(table.host.cards_selected);
        Assert.True(table.host.hand.Exist(other.card));

        Scenes.Play(1f);
        // A short 50-unit drag snaps the card straight back to its home height, and after a second
        // it has settled at homingPos.
        Scenes.Drag(other.gameObject, 50);
        Assert.Equal(home, other.transform.position.y, 3);
        Scenes.Play(1f);
        Assert.Equal(other.homingPos, other.transform.position);
        Assert.Equal(25, table.host.hand.Count);
    }

    [Fact]
    public void TapsSelectCardsAndADragUpPlaysThemAll()
    {
        Deal<DragSelectHandler>();
        PlayerCard[] cards = HandCards();
        float home = cards[0].transform.position.y;
        // Tapping the third card twice selects and then deselects it, so only the first two remain
        // selected, lifted and outlined.
        Tap(cards[0]);
        Tap(cards[1]);
        Tap(cards[2]);
        Tap(cards[2]);
        Scenes.Play(0.5f);
        Assert.Equal(new[] { cards[0].gameObject, cards[1].gameObject }, table.host.cards_selected);
        Assert.True(cards[1].outline.activeSelf);
        Assert.Equal(home + 0.75f, cards[1].transform.position.y, 3);
        Assert.False(cards[2].outline.activeSelf);
        Assert.Equal(home, cards[2].transform.position.y, 3);

        // Dragging any selected card upward plays the whole selection: two cards leave the hand,
        // leaving 24, and the turn passes.
        Scenes.Drag(cards[1].gameObject, 200);
        Scenes.Play(Scenes.FrameTime);
        Assert.True(cards[0] == null && cards[1] == null);
        Assert.Empty(table.host.cards_selected);
        Assert.Equal(24, table.host.hand.Count);
        Assert.Equal(2, table.canvas.submittedCardPanel.childCount);
        Assert.Equal(table.guest.netId, table.data.turnNetId);
    }

    [Fact]
    public void SelectedCardsStayOutOfTurnAndADragDownDeselectsThem()
    {
        Deal<DragSelectHandler>();
        // Handing the turn to the guest makes these moves out of turn.
        table.data.SetNextTurnDirect_S(table.guest.netId);
        PlayerCard[] cards = HandCards();
        float home = cards[0].transform.position.y;
        Tap(cards[0]);
        Tap(cards[1]);
        // Out of turn, an upward drag keeps the selection without playing it.
        Scenes.Drag(cards[0].gameObject, 200);
        Scenes.Play(0.5f);
        Assert.Equal(2, table.host.cards_selected.Count);
        Assert.All(cards.Take(2), c => Assert.Equal(PlayerCard.STATE_SELECTED, c.State));
        Assert.Equal(home + 0.75f, cards[0].transform.position.y, 3);
        Assert.Equal(26, table.host.hand.Count);

        // A downward drag clears the whole selection and lowers the cards back to their home
        // height.
        Scenes.Drag(cards[0].gameObject, -200);
        Scenes.Play(0.5f);
        Assert.Empty(table.host.cards_selected);
        Assert.All(cards.Take(2), c => Assert.Equal(PlayerCard.STATE_NORMAL, c.State));
        Assert.False(cards[0].outline.activeSelf);
        Assert.Equal(home, cards[0].transform.position.y, 3);
    }

    [Fact]
    public void TheFirstClickOnThePileWinsItAndCollectsIt()
    {
        Deal<DragHandler>();
        Card played = HandCards()[0].card;
        Scenes.Drag(HandCards()[0].gameObject, 200);
        Scenes.Play(0.5f);
        PlayerCard pile = table.canvas.submittedCardPanel.GetChild(0).GetComponent<PlayerCard>();
        // The outline shows only while the pile is pressed.
        EventSystem.PointerDown(pile.gameObject, pointer);
        Assert.True(pile.outline.activeSelf);
        EventSystem.PointerUp();
        Assert.False(pile.outline.activeSelf);
        Tap(pile);

        // Only one result board is created, because only the first click counts.
        var board = (ClickResultBoard)Assert.Single(Object.FindObjectsOfType(typeof(ClickResultBoard)));
        Assert.Equal("Alice:", board.uiNameText.text);
        // The time, in hundredths, is about the half second waited since the card was played.
        Assert.InRange(board.clickResult.timeElapse, 48, 50);
        Assert.Equal(board.clickResult.timeElapse / 100f + "s", board.uiTimeText.text);
        Assert.Equal(table.host.playerColor, board.GetComponent<UnityEngine.UI.Image>().color);

        // Once the board's animation ends, the clicker gets the turn, and the pile goes back into
        // their hand, leaving the submitted panel empty.
        board.EndAnimation();
        Scenes.Play(1f);
        Assert.Equal(table.host.netId, table.data.turnNetId);
        Assert.Equal(26, table.host.hand.Count);
        Assert.True(table.host.hand.Exist(played));
        Assert.Equal(26, table.canvas.mainCardPanel.childCount);
        Assert.Equal(0, table.canvas.submittedCardPanel.childCount);
    }
}
