// Plays once through lobby, table and bonus round, doing the engine's part, and prints what each shows.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Lobby lobby = Scenes.BuildLobby();
        // Play(FrameTime) runs exactly one frame: after it the running sum is 1/30, which is no
        // longer below 1/30 - 0.001.
        Scenes.Play(Scenes.FrameTime);
        // The host is the local player, and GamingPlayer.Start reads a local player's name from
        // the same Settings key printed below.
        lobby.ui.SavePlayerName("Alice");
        Console.WriteLine("name saved: " + Settings.GetString(Settings.KEY_NAME, ""));

        lobby.menu.OnClickHost();
        Console.WriteLine("host started: " + NetworkServer.active + ", broadcast: " + lobby.discovery.broadcastData);

        Table table = Scenes.BuildTable<DragHandler>();
        Scenes.Play(Scenes.FrameTime);
        table.canvas.GetReady2StartButton().onClick.Invoke();
        // Four seconds cover the deal: 52 cards alternate between the two players, 26 each, with
        // 51 waits of 0.05 seconds between them, plus the flight of the last card.
        Scenes.Play(4f);
        Console.WriteLine("round dealt: " + Hand(table.host) + "; " + Hand(table.guest) + "; turn: " + Turn(table));

        GameObject card = table.canvas.mainCardPanel.GetChild(0).gameObject;
        // Only the local player's cards get objects under mainCardPanel, so this is one of the
        // host's; its card is read now, before playing it takes it away.
        Card played = card.GetComponent<PlayerCard>().card;
        Scenes.Drag(card, 200);
        Scenes.Play(0.5f);
        Console.WriteLine("card dragged up and played: " + played.number + "; pile: " + table.data.submittedCards.Count
            + " card; " + Hand(table.host) + "; turn: " + Turn(table));

        EventSystem.PointerDown(table.canvas.submittedCardPanel.GetChild(0).gameObject, new Vector3(640, 360, 0));
        EventSystem.PointerUp();
        // The board is a fresh instance of clickResultBoardPrefab, so it is looked up by type
        // rather than through table.data.
        var board = (ClickResultBoard)UnityEngine.Object.FindObjectOfType(typeof(ClickResultBoard));
        Console.WriteLine("pile clicked: " + board.uiNameText.text + " " + board.uiTimeText.text);
        // The board's animation calls EndAnimation at its end.
        board.EndAnimation();
        // Collected cards travel as PassCard objects and join a hand only when they arrive, hence
        // a second of frames before printing.
        Scenes.Play(1f);
        Console.WriteLine("pile collected: " + Hand(table.host) + "; submitted panel holds "
            + table.canvas.submittedCardPanel.childCount + "; turn: " + Turn(table));

        Input.PressKey(KeyCode.Escape);
        Scenes.Play(Scenes.FrameTime);
        Console.WriteLine("escape: back-to-title panel shown: " + lobby.ui.backTitlePanel.gameObject.activeSelf);

        SceneManager.LoadSceneAsync("bonus");
        Scenes.Play(Scenes.FrameTime);
        MagicHand magicHand = Scenes.BuildBonusRound();
        // This frame runs MagicHand.Start, which deals the computer's face-up card and five player
        // cards; GetComputerDrawCard returns null until then.
        Scenes.Play(Scenes.FrameTime);
        PlayerCard against = magicHand.GetComputerDrawCard().GetComponent<PlayerCard>();
        // Start removes the DragLoginCardHandler from the computer's card, so the handler found by
        // type belongs to one of the player's five cards.
        PlayerCard bonusCard = ((DragLoginCardHandler)UnityEngine.Object.FindObjectOfType(typeof(DragLoginCardHandler))).GetComponent<PlayerCard>();
        Scenes.Drag(bonusCard.gameObject, 100);
        Scenes.Play(1f);
        // The coins are 5 when the computer's number is higher, otherwise 10, or 30 when the
        // player's card is a 12.
        Console.WriteLine("bonus round: " + bonusCard.card.number + " against the computer's " + against.card.number
            + ", coins paid " + magicHand.coinText.text + ", total " + PlayerPrefs.GetInt(Settings.KEY_COIN));
    }

    /// <summary>
    /// Lists the numbers in the hand's own order, for example "Guest holds 2: 3 9".
    /// </summary>
    static string Hand(GamingPlayer player)
    {
        string cards = "";
        foreach (Card card in player.hand)
            cards += " " + card.number;
        return player.playerName + " holds " + player.hand.Count + ":" + cards;
    }

    /// <summary>
    /// Names the player whose netId equals the synced turnNetId.
    /// </summary>
    static string Turn(Table table)
    {
        return table.data.GetPlayer(table.data.turnNetId).playerName;
    }
}
