using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bonus round's table: the computer's drawn card face up at the top, a row of the player's
/// face-down cards at the bottom; the player drags one up to play it against the computer's.
/// </summary>
public class MagicHand : MonoBehaviour
{
    public GameObject cardPrefab;
    public int playerCardCount = 5;
    public float cardSpacing = 1.5f;
    public GameObject helpHint;
    public GameObject coinDialog;
    public Text coinText;
    public Sprite backSprite;
    // Faces in the order of patterns 0 to 3, numbers 1 to 13 each, then the black and the color
    // joker.
    public Sprite[] faceSprites;

    private GameObject computerDrawCard;
    private List<GameObject> playerCards = new List<GameObject>();

    void Start()
    {
        List<Card> deck = SyncListCard.Randomize(GlobalGameData.RunningGameRule.CreateDeck());
        Card drawn = deck[0];
        drawn.coverState = Card.OPENED;
        computerDrawCard = CreateCard(drawn, new Vector3(0, 3, 0));
        Destroy(computerDrawCard.GetComponent<DragLoginCardHandler>());
        for (int i = 0; i < playerCardCount; i++)
        {
            playerCards.Add(CreateCard(deck[i + 1], new Vector3((i - (playerCardCount - 1) / 2f) * cardSpacing, -3, 0)));
        }
        helpHint.SetActive(true);
    }

    private GameObject CreateCard(Card card, Vector3 position)
    {
        GameObject cardObject = Instantiate(cardPrefab, position, Quaternion.identity);
        PlayerCard playerCard = cardObject.GetComponent<PlayerCard>();
        playerCard.card = card;
        playerCard.homingPos = position;
        cardObject.GetComponent<SpriteRenderer>().sprite = CardSpriteResource(card);
        return cardObject;
    }

    public void StopShowHelp()
    {
        helpHint.SetActive(false);
    }

    public GameObject GetComputerDrawCard()
    {
        return computerDrawCard;
    }

    public Sprite CardSpriteResource(Card card)
    {
        if (card.coverState == Card.COVERED)
        {
            return backSprite;
        }
        if (card.pattern == Card.PATTERN_JOKERS)
        {
            return faceSprites[52 - 1 - card.number];
        }
        return faceSprites[card.pattern * 13 + card.number - 1];
    }

    public void DeleteUnusedPlayerCards(GameObject kept)
    {
        foreach (GameObject cardObject in playerCards)
        {
            if (cardObject != kept)
            {
                Destroy(cardObject);
            }
        }
        playerCards = new List<GameObject> { kept };
    }

    public void ShowCoinGainDialog(int coin, int bonusCoin)
    {
        coinDialog.SetActive(true);
        coinText.text = "+" + coin;
    }
}
