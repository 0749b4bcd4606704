using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// A player at the table: the hand, the cards selected to play, and the plays and clicks sent to
/// the server.
/// </summary>
public class GamingPlayer : NetworkBehaviour
{
    public List<GameObject> cards_selected = new List<GameObject>();
    public SyncListCard hand = new SyncListCard();
    [SyncVar]
    public string playerName = "Player";
    [SyncVar]
    public Color playerColor;
    public float cardSpacing = 0.4f;
    // The local player's card objects under GameCanvas.mainCardPanel.
    private List<GameObject> card_objects = new List<GameObject>();

    void Start()
    {
        if (isLocalPlayer)
        {
            playerName = Settings.GetString(Settings.KEY_NAME, playerName);
        }
        GlobalGameData.INSTANCE.RegisterPlayer(this);
    }

    /// <summary>
    /// A card joins the hand in number order; the local player also gets its card object.
    /// </summary>
    public void AddCard(Card card)
    {
        hand.SortAdd(card);
        if (!isLocalPlayer)
        {
            return;
        }
        GlobalGameData data = GlobalGameData.INSTANCE;
        card_objects.Add(ShowCard(data.handCardPrefab, data.gameCanvas.mainCardPanel, card));
        LayoutHand();
    }

    /// <summary>
    /// A card object under the panel, coming from this player toward the panel.
    /// </summary>
    private GameObject ShowCard(GameObject prefab, Transform panel, Card card)
    {
        GameObject cardObject = Instantiate(prefab, transform.position, Quaternion.identity);
        cardObject.transform.SetParent(panel);
        PlayerCard playerCard = cardObject.GetComponent<PlayerCard>();
        playerCard.card = card;
        playerCard.player = this;
        playerCard.homingPos = panel.position;
        return cardObject;
    }

    /// <summary>
    /// Spreads the card objects along the panel in the order of the hand.
    /// </summary>
    private void LayoutHand()
    {
        Vector3 center = GlobalGameData.INSTANCE.gameCanvas.mainCardPanel.position;
        foreach (GameObject cardObject in card_objects)
        {
            PlayerCard playerCard = cardObject.GetComponent<PlayerCard>();
            int i = 0;
            while (!hand[i].Same(playerCard.card))
            {
                i++;
            }
            playerCard.homingPos.x = center.x + (i - (hand.Count - 1) / 2f) * cardSpacing;
        }
    }

    public bool SubmitCardsFromSelectedPanel(GameObject draggedCard)
    {
        return SubmitCards(draggedCard);
    }

    /// <summary>
    /// Plays the selected cards; refused when it is not this player's turn.
    /// </summary>
    public bool SubmitCards(GameObject draggedCard)
    {
        if (!GlobalGameData.INSTANCE.IsTurn(this))
        {
            return false;
        }
        List<Card> cards = new List<Card>();
        foreach (GameObject go in cards_selected)
        {
            cards.Add(go.GetComponent<PlayerCard>().card);
        }
        CmdSubmitCards(cards.ToArray());
        return true;
    }

    [Command]
    private void CmdSubmitCards(Card[] cards)
    {
        GlobalGameData data = GlobalGameData.INSTANCE;
        foreach (Card card in cards)
        {
            hand.Remove(card);
            data.submittedCards.Add(card);
        }
        data.NextTurn_S();
        RpcShowSubmittedCards(cards);
    }

    [ClientRpc]
    private void RpcShowSubmittedCards(Card[] cards)
    {
        GlobalGameData data = GlobalGameData.INSTANCE;
        foreach (Card card in cards)
        {
            Card faceUp = card;
            faceUp.coverState = Card.OPENED;
            ShowCard(data.submittedCardPrefab, data.gameCanvas.submittedCardPanel, faceUp);
        }
        data.pileChangedTime = Time.time;
    }

    public void RemoveCard(GameObject cardObject)
    {
        RemoveCards(new List<GameObject> { cardObject });
    }

    /// <summary>
    /// The list may be cards_selected itself.
    /// </summary>
    public void RemoveCards(List<GameObject> cardObjects)
    {
        foreach (GameObject cardObject in cardObjects.ToArray())
        {
            cards_selected.Remove(cardObject);
            card_objects.Remove(cardObject);
            Destroy(cardObject);
        }
        LayoutHand();
    }

    /// <summary>
    /// Sends the local player's reaction time since the pile last changed, in hundredths of a
    /// second.
    /// </summary>
    public void ClickSubmittedCard(GameObject submittedCard)
    {
        CmdClickSubmittedCard((int)((Time.time - GlobalGameData.INSTANCE.pileChangedTime) * 100));
    }

    /// <summary>
    /// The first click on a pile wins; later ones are ignored until the pile is collected.
    /// </summary>
    [Command]
    private void CmdClickSubmittedCard(int timeElapse)
    {
        GlobalGameData data = GlobalGameData.INSTANCE;
        if (data.pileClicked)
        {
            return;
        }
        data.pileClicked = true;
        RpcShowClickResult(new ClickResult() { playerName = playerName, timeElapse = timeElapse, playerColor = playerColor, clickerNetId = netId });
    }

    [ClientRpc]
    private void RpcShowClickResult(ClickResult result)
    {
        ClickResultBoard board = Instantiate(GlobalGameData.INSTANCE.clickResultBoardPrefab).GetComponent<ClickResultBoard>();
        board.Initialize(result);
        board.PlayAnimation();
    }
}
