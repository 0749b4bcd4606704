// The engine's part, as a scene and a user would do it: the objects the scenes hold, with blank
// placeholder sprites, frames, and a user's pointer. No game logic of its own.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Network;

/// <summary>
/// The lobby's components, wired to each other by BuildLobby.
/// </summary>
public class Lobby
{
    public GlobalController global;
    public GameUI ui;
    public LNLobbyManager lobbyManager;
    public LNNetworkDiscovery discovery;
    public LobbyMainMenu menu;
}

/// <summary>
/// The table's components as BuildTable wires them, kept so the run can reach panels and players
/// directly.
/// </summary>
public class Table
{
    public GameCanvas canvas;
    public DeckAction deck;
    public GlobalGameData data;
    public GamingPlayer host;
    public GamingPlayer guest;
}

public static class Scenes
{
    /// <summary>
    /// Frames run at a fixed 30 per second, so timed waits in the code advance by whole frames of
    /// 1/30 second.
    /// </summary>
    public const float FrameTime = 1f / 30f;

    /// <summary>
    /// Runs whole frames until the time is covered, for example 120 frames for 4 seconds; the 0.001
    /// margin keeps rounding in the running sum from adding one frame too many.
    /// </summary>
    public static void Play(float seconds)
    {
        for (float played = 0f; played < seconds - 0.001f; played += FrameTime)
            Engine.Frame(FrameTime);
    }

    /// <summary>
    /// Presses the object at the bottom of the screen, drags the pointer up by the given pixels
    /// (down when negative) and lets go.
    /// </summary>
    public static void Drag(GameObject target, float pixelsUp)
    {
        EventSystem.PointerDown(target, new Vector3(640, 200, 0));
        EventSystem.DragTo(new Vector3(640, 200 + pixelsUp, 0));
        EventSystem.PointerUp();
    }

    /// <summary>
    /// Supplies by hand the references the lobby components read; lobby manager, discovery and menu
    /// all share the same GameUI.
    /// </summary>
    public static Lobby BuildLobby()
    {
        var lobby = new Lobby();
        lobby.global = Add<GlobalController>("GlobalController");
        lobby.global.bgMusic = lobby.global.gameObject.AddComponent<AudioSource>();
        lobby.ui = Add<GameUI>("GameUI");
        lobby.ui.buttonClickSound = Add<AudioSource>("ButtonClickSound");
        // Both panels start inactive, so a panel counts as shown only once something activates it.
        lobby.ui.backTitlePanel = Hidden("BackTitlePanel").transform;
        lobby.ui.errorPanel = Hidden("ErrorPanel").transform;
        lobby.ui.lblErrorMsg = Add<Text>("ErrorMessage");
        lobby.lobbyManager = Add<LNLobbyManager>("LobbyManager");
        lobby.lobbyManager.ui = lobby.ui;
        lobby.discovery = Add<LNNetworkDiscovery>("NetworkDiscovery");
        lobby.discovery.ui = lobby.ui;
        lobby.menu = Add<LobbyMainMenu>("LobbyMainMenu");
        lobby.menu.lobbyManager = lobby.lobbyManager;
        lobby.menu.netDiscover = lobby.discovery;
        lobby.menu.ui = lobby.ui;
        return lobby;
    }

    /// <summary>
    /// The table, once the lobby has started the game: the canvas and its panels, the deck, the
    /// game data with its prefabs, and two players, the host's own and one joined.
    /// </summary>
    public static Table BuildTable<THandCardHandler>() where THandCardHandler : Component
    {
        var table = new Table();
        Add<Camera>("Main Camera");
        GameCanvas canvas = table.canvas = Add<GameCanvas>("GameCanvas");
        canvas.scorePanel = Add<ScorePanel>("ScorePanel");
        canvas.pausePanel = Add<PausePanel>("PausePanel");
        // PausePanel drives an Animator on its own object, and it stays hidden until
        // PlayAnimationExpand activates it.
        canvas.pausePanel.gameObject.AddComponent<Animator>();
        canvas.pausePanel.gameObject.SetActive(false);
        canvas.winLosePanel = Add<WinLosePanel>("WinLosePanel");
        canvas.soundPlayer = Add<AudioSource>("SoundPlayer").gameObject;
        canvas.playerOrderingPanel = Hidden("PlayerOrderingPanel");
        canvas.gameStartingPanel = Hidden("GameStartingPanel");
        canvas.gameStartingTitle = Add<Text>("GameStartingTitle");
        canvas.jokePanel = Hidden("JokePanel");
        canvas.gameSelectPanel = Add<GameSelectPanel>("GameSelectPanel");
        canvas.buttonClickSound = Add<AudioSource>("ButtonClickSound");
        canvas.readyPanel = Add<ReadyPanel>("ReadyPanel");
        // Panels sit at y -3, -1.5 and 0.5, and the players at -4.5 and 4.5; a card object is
        // spawned at its player's position and homes to its panel, so a host card rises from -4.5
        // to -3.
        canvas.mainCardPanel = Add<Transform>("MainCardPanel", 0, -3);
        canvas.mainCardPanel.gameObject.tag = "onhandpanel";
        canvas.selectedCardPanel = Add<Transform>("SelectedCardPanel", 0, -1.5f);
        canvas.submittedCardPanel = Add<Transform>("SubmittedCardPanel", 0, 0.5f);
        canvas.readyStartButton = Add<Button>("ReadyStartButton");

        table.deck = Add<DeckAction>("Deck", -5, 0);
        // The flying card carries PassCard, which adds its card to the target player's hand on
        // arrival; GameRule passes this prefab when the pile is collected.
        table.deck.closedCard = GameObject.CreatePrefab("ClosedCard");
        table.deck.closedCard.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "back" };
        table.deck.closedCard.AddComponent<PassCard>();

        table.data = Add<GlobalGameData>("GlobalGameData");
        table.data.gameCanvas = canvas;
        table.data.deckAction = table.deck;
        // The type argument picks the handler placed on hand cards; submitted cards always get
        // ClickHandler.
        table.data.handCardPrefab = CardPrefab<THandCardHandler>("HandCard");
        table.data.submittedCardPrefab = CardPrefab<ClickHandler>("SubmittedCard");
        table.data.submittedCardPrefab.tag = "submitcard";
        // RpcShowClickResult instantiates this prefab and fills the two Text children with the
        // clicker's name and time.
        table.data.clickResultBoardPrefab = GameObject.CreatePrefab("ClickResultBoard");
        ClickResultBoard board = table.data.clickResultBoardPrefab.AddComponent<ClickResultBoard>();
        board.gameObject.AddComponent<Image>();
        board.gameObject.AddComponent<Animator>();
        board.uiNameText = Child<Text>(board.gameObject, "NameText");
        board.uiTimeText = Child<Text>(board.gameObject, "TimeText");

        table.host = Add<GamingPlayer>("HostPlayer", 0, -4.5f);
        // Only the local player gets card objects in AddCard and takes its name from Settings; the
        // guest keeps the fixed name "Guest".
        table.host.isLocalPlayer = true;
        table.guest = Add<GamingPlayer>("GuestPlayer", 0, 4.5f);
        table.guest.playerName = "Guest";
        return table;
    }

    public static MagicHand BuildBonusRound()
    {
        // DragLoginCardHandler converts the pointer through Camera.main, which needs a camera in
        // the scene.
        Add<Camera>("Main Camera");
        MagicHand magicHand = Add<MagicHand>("MagicHand");
        magicHand.cardPrefab = GameObject.CreatePrefab("BonusCard");
        magicHand.cardPrefab.AddComponent<SpriteRenderer>();
        // DragLoginCardHandler requires PlayerCard, so Unity adds PlayerCard here too, and
        // MagicHand.CreateCard relies on it.
        magicHand.cardPrefab.AddComponent<DragLoginCardHandler>();
        magicHand.helpHint = Hidden("HelpHint");
        magicHand.coinDialog = Hidden("CoinDialog");
        magicHand.coinText = Add<Text>("CoinText");
        magicHand.backSprite = new Sprite { name = "back" };
        // 52 faces indexed pattern * 13 + number - 1 (pattern 2, number 5 gives 30), then the two
        // jokers.
        magicHand.faceSprites = new Sprite[54];
        for (int i = 0; i < magicHand.faceSprites.Length; i++)
            magicHand.faceSprites[i] = new Sprite { name = "face" + i };
        return magicHand;
    }

    /// <summary>
    /// An object of the scene at the given place, with the component; a Transform is the one it
    /// has.
    /// </summary>
    static T Add<T>(string name, float x = 0, float y = 0) where T : Component
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        // Returns the component the object already has, if any, so Add<Transform> yields the
        // object's own Transform, placed at x, y.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    static GameObject Hidden(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// A new object under the parent, holding the component.
    /// </summary>
    static T Child<T>(GameObject parent, string name) where T : Component
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child.AddComponent<T>();
    }

    /// <summary>
    /// A card with its handler, a blank sprite and a hidden outline.
    /// </summary>
    static GameObject CardPrefab<THandler>(string name) where THandler : Component
    {
        GameObject prefab = GameObject.CreatePrefab(name);
        prefab.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "blank" };
        PlayerCard card = prefab.AddComponent<PlayerCard>();
        prefab.AddComponent<THandler>();
        // The outline starts hidden; PlayerCard.SetOutlineEffect switches it on and off.
        card.outline = new GameObject("Outline");
        card.outline.transform.SetParent(prefab.transform);
        card.outline.SetActive(false);
        return prefab;
    }
}
