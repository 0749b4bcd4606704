using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The table's state, one in the scene: the players in join order, whose turn it is, the deck and
/// the played pile.
/// </summary>
public class GlobalGameData : NetworkBehaviour
{
    private static GlobalGameData _instance;
    public static GlobalGameData INSTANCE
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(GlobalGameData)) as GlobalGameData;
            }
            return _instance;
        }
    }

    public static GameRule RunningGameRule = new GameRule();

    public GameCanvas gameCanvas;
    public DeckAction deckAction;
    public GameObject handCardPrefab;
    public GameObject submittedCardPrefab;
    public GameObject clickResultBoardPrefab;
    public float dealInterval = 0.05f;

    public SyncListCard deck = new SyncListCard();
    public SyncListCard submittedCards = new SyncListCard();
    [SyncVar]
    public NetworkInstanceId turnNetId;
    [SyncVar]
    public bool pileClicked;
    // When this peer saw the played pile change, for the click race.
    public float pileChangedTime;
    private List<GamingPlayer> players = new List<GamingPlayer>();
    private static readonly Color[] playerColors = { Color.red, Color.blue, Color.green, Color.yellow };

    void Start()
    {
        if (isServer)
        {
            gameCanvas.GetReady2StartButton().onClick.AddListener(StartRound_S);
        }
    }

    public void RegisterPlayer(GamingPlayer player)
    {
        player.playerColor = playerColors[players.Count % playerColors.Length];
        players.Add(player);
    }

    public GamingPlayer GetLocalPlayer()
    {
        return players.Find(p => p.isLocalPlayer);
    }

    public GamingPlayer GetPlayer(NetworkInstanceId id)
    {
        return players.Find(p => p.netId == id);
    }

    public List<Card> GetDeckCardListLocalCopy()
    {
        return deck.CopyNew();
    }

    public bool IsTurn(GamingPlayer player)
    {
        return turnNetId == player.netId;
    }

    public void SetNextTurnDirect_S(NetworkInstanceId id)
    {
        turnNetId = id;
    }

    public void NextTurn_S()
    {
        int index = players.FindIndex(p => p.netId == turnNetId);
        turnNetId = players[(index + 1) % players.Count].netId;
    }

    /// <summary>
    /// The ready-start button, on the host: a shuffled deck is dealt to the players in turn, and
    /// the first player has the turn.
    /// </summary>
    public void StartRound_S()
    {
        gameCanvas.ShowPreGamePanel(false);
        deckAction.Reset();
        deck.Clear();
        foreach (Card card in RunningGameRule.CreateDeck())
        {
            deck.Add(card);
        }
        deck.Randomize();
        turnNetId = players[0].netId;
        StartCoroutine(Deal_S());
    }

    private IEnumerator Deal_S()
    {
        for (int i = 0; deck.Count > 0; i++)
        {
            if (i > 0)
            {
                yield return new WaitForSeconds(dealInterval);
            }
            Card card = deck[0];
            deck.RemoveAt(0);
            deckAction.SendClosedCard(players[i % players.Count], card);
        }
        deckAction.gameObject.SetActive(false);
    }
}
