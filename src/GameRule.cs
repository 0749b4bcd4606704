using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The rule of the game running: one deck of 52, numbers 1 to 13 in patterns 0 to 3, no jokers.
/// </summary>
public class GameRule
{
    public int CardsInGameCount()
    {
        return CreateDeck().Count;
    }

    public List<Card> CreateDeck()
    {
        List<Card> deck = new List<Card>();
        for (int pattern = 0; pattern < 4; pattern++)
        {
            for (int number = 1; number <= 13; number++)
            {
                deck.Add(new Card() { number = number, pattern = pattern });
            }
        }
        return deck;
    }

    /// <summary>
    /// Every card of the played pile flies to the player and joins that hand on arrival; the pile
    /// and the submitted panel are emptied.
    /// </summary>
    public void AnimationGetCardFromSubmitPanel_SRPC(NetworkInstanceId playerNetId)
    {
        GlobalGameData data = GlobalGameData.INSTANCE;
        GamingPlayer player = data.GetPlayer(playerNetId);
        foreach (Card card in data.submittedCards)
        {
            DeckAction.SendCard(data.deckAction.closedCard, data.gameCanvas.submittedCardPanel.position, player, card);
        }
        data.submittedCards.Clear();
        data.pileClicked = false;
        data.gameCanvas.ClearAllSubmittedCards();
    }
}
