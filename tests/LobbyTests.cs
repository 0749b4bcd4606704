/*
 * Tests the lobby's networking flows: hosting with a discovery broadcast, joining a chosen game,
 * and running a dedicated server. After hosting or joining, the back button returns discovery to
 * listening as a client. A RecordingUI put in place of the lobby's GameUI captures the status and
 * host address the lobby reports. It also serves a fixed choice of game, localhost:7778. A
 * Listener on a separate object receives what the host broadcasts.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityStandardAssets.Network;
using Xunit;

public class LobbyTests : EngineTest
{
    /// <summary>
    /// GameUI, recording what the lobby hands it, with a game chosen in its list.
    /// </summary>
    class RecordingUI : GameUI
    {
        /// <summary>
        /// The status, host text and panel flag hold whatever the lobby last passed in, for the
        /// tests to assert against.
        /// </summary>
        public LN_STATUS status = LN_STATUS.IDLE;
        public string host;
        public bool gameSelectShown;

        public override void setStatus(LN_STATUS status) { this.status = status; }
        public override void displayHost(string ip, string port) { host = ip + ":" + port; }
        /// <summary>
        /// The selected IP and port are fixed, so a join must aim the lobby manager at
        /// localhost:7778.
        /// </summary>
        public override string GetSelectedIP() { return "localhost"; }
        public override int GetSelectedPort() { return 7778; }
        public override void ShowHideGameSelectPanel(bool showIsTrue) { gameSelectShown = showIsTrue; }
    }

    class Listener : NetworkDiscovery
    {
        public string received;

        /// <summary>
        /// Keeps only the latest broadcast payload and ignores the sender's address.
        /// </summary>
        public override void OnReceivedBroadcast(string fromAddress, string data) { received = data; }
    }

    readonly Lobby lobby;
    readonly RecordingUI ui;

    public LobbyTests()
    {
        lobby = Scenes.BuildLobby();
        ui = lobby.ui.gameObject.AddComponent<RecordingUI>();
        // All three lobby parts are pointed at the same recorder, so any of them can report
        // status.
        lobby.lobbyManager.ui = lobby.discovery.ui = lobby.menu.ui = ui;
        Scenes.Play(Scenes.FrameTime);
    }

    [Theory]
    [InlineData("Alice", "Alice")]
    [InlineData(null, "Server")]
    public void HostBroadcastsItsGameAndBackListensAgain(string savedName, string shownName)
    {
        // After the first frame, discovery is already listening as a client.
        Assert.True(lobby.discovery.isClient);
        Listener listener = new GameObject("OtherLobby").AddComponent<Listener>();
        listener.StartAsClient();
        // A null case leaves no name saved, and the broadcast then falls back to "Server".
        if (savedName != null)
            Settings.SetString(Settings.KEY_NAME, savedName);
        lobby.menu.OnClickHost();
        Assert.True(NetworkServer.active);
        Assert.True(lobby.discovery.isServer);
        Assert.False(lobby.discovery.isClient);
        // The broadcast carries the name, address and port joined by colons; a host listens on
        // 7777, apart from the 7778 used for joining.
        Assert.Equal(shownName + ":localhost:7777", listener.received);
        Assert.Equal(BaseUI.LN_STATUS.HOSTING, ui.status);
        Assert.Equal("localhost:7777", ui.host);

        lobby.menu.GoBackButton();
        Assert.False(NetworkServer.active);
        Assert.False(lobby.discovery.isServer);
        Assert.True(lobby.discovery.isClient);
    }

    [Fact]
    public void JoinStartsAClientTowardTheChosenGameAndBackListensAgain()
    {
        lobby.menu.OnClickJoin();
        Assert.True(NetworkClient.active);
        Assert.Equal("localhost", lobby.lobbyManager.networkAddress);
        Assert.Equal(7778, lobby.lobbyManager.networkPort);
        Assert.Equal(BaseUI.LN_STATUS.JOINING, ui.status);
        // Joining stops discovery entirely rather than leaving it listening.
        Assert.False(lobby.discovery.running);

        lobby.menu.GoBackButton();
        Assert.False(NetworkClient.active);
        Assert.True(lobby.discovery.isClient);
    }

    [Fact]
    public void DedicatedServerStartsAndStopsAndStartAsksForTheGameSelectPanel()
    {
        lobby.menu.OnClickDedicated();
        Assert.True(NetworkServer.active);
        Assert.Equal(BaseUI.LN_STATUS.SERVER, ui.status);
        lobby.menu.GoBackButton();
        Assert.False(NetworkServer.active);

        // Start does not open a connection: it stops discovery and asks the UI to show the
        // game-select panel.
        lobby.menu.OnClickStart();
        Assert.False(lobby.discovery.running);
        Assert.True(ui.gameSelectShown);
    }
}
