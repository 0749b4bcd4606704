/*
 * Tests the screen-level components: the persistent GlobalController singleton, the GameUI, the
 * GameCanvas, the DrawInfoPanel and the ClickResultBoard. Most tests build the lobby scene first
 * and run a frame so Awake and Start have finished. The table scene's behaviour then depends on
 * whether a lobby manager exists. Timed behaviour is checked by advancing the engine clock with
 * Scenes.Play and sampling state on either side of a deadline.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Network;
using Xunit;

public class ScreenTests : EngineTest
{
    [Fact]
    public void GlobalControllerKeepsTheFirstCopyAndFollowsTheMusicSetting()
    {
        // Building the lobby sets MUSIC back to 1 even though it was 0 just before.
        Settings.MUSIC = 0;
        Lobby lobby = Scenes.BuildLobby();
        Assert.Equal(1, Settings.MUSIC);
        // A second GlobalController is destroyed as soon as it is added, so Unity's overloaded ==
        // reports it as null.
        Assert.True(new GameObject("copy").AddComponent<GlobalController>() == null);
        Scenes.Play(Scenes.FrameTime);
        Assert.True(lobby.global.bgMusic.isPlaying);

        // Loading the table scene destroys the lobby UI, but the global controller survives and
        // stays the registered instance.
        SceneManager.LoadSceneAsync("table");
        Scenes.Play(Scenes.FrameTime);
        Assert.True(lobby.ui == null);
        Assert.Same(lobby.global, GlobalController.INSTANCE);
        // Refresh re-reads the music setting, so with MUSIC at 0 the background music stops.
        Settings.MUSIC = 0;
        GlobalController.INSTANCE.Refresh();
        Assert.False(lobby.global.bgMusic.isPlaying);
    }

    class ReadsGlobalControllerOnAwake : MonoBehaviour
    {
        public GlobalController found;

        /// <summary>
        /// Runs alongside the controller's own Awake when both are activated together.
        /// </summary>
        void Awake()
        {
            found = GlobalController.INSTANCE;
        }
    }

    [Fact]
    public void GlobalControllerStaysWhenAnotherAwakeReadsItFirst()
    {
        // The object starts inactive, so both components wake together when it is activated.
        var go = new GameObject("GlobalController");
        go.SetActive(false);
        ReadsGlobalControllerOnAwake reader = go.AddComponent<ReadsGlobalControllerOnAwake>();
        GlobalController global = go.AddComponent<GlobalController>();
        go.SetActive(true);
        // The early reader sees this controller, and the controller survives as the instance.
        Assert.Same(global, reader.found);
        Assert.True(global != null);
        Assert.Same(global, GlobalController.INSTANCE);
    }

    [Fact]
    public void GameUIShowsErrorsSavesTheNameAndLeaves()
    {
        GameUI ui = Scenes.BuildLobby().ui;
        Scenes.Play(Scenes.FrameTime);
        ui.errorAlert("lost");
        Assert.Equal("lost", ui.lblErrorMsg.text);
        // The error panel is still open at 4.5 seconds and has closed by 4.7 seconds.
        Scenes.Play(4.5f);
        Assert.True(ui.errorPanel.gameObject.activeSelf);
        Scenes.Play(0.2f);
        Assert.False(ui.errorPanel.gameObject.activeSelf);

        ui.SavePlayerName("Alice");
        Assert.Equal("Alice", Settings.GetString(Settings.KEY_NAME, ""));

        // Escape toggles the back-title panel open and then closed without playing the click
        // sound, whereas opening it through ShowHideBackTitlePanel does play it.
        Input.PressKey(KeyCode.Escape);
        Scenes.Play(Scenes.FrameTime);
        Assert.True(ui.backTitlePanel.gameObject.activeSelf);
        Input.PressKey(KeyCode.Escape);
        Scenes.Play(Scenes.FrameTime);
        Assert.False(ui.backTitlePanel.gameObject.activeSelf);
        Assert.False(ui.buttonClickSound.isPlaying);
        ui.ShowHideBackTitlePanel(true);
        Assert.True(ui.backTitlePanel.gameObject.activeSelf);
        Assert.True(ui.buttonClickSound.isPlaying);

        ui.buttonClickSound.Stop();
        // With SFX at 0, leaving for the title plays no click, and after one frame the active
        // scene is "login".
        Settings.SFX = 0;
        ui.LoadTitleScene();
        Assert.False(ui.buttonClickSound.isPlaying);
        Scenes.Play(Scenes.FrameTime);
        Assert.Equal("login", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Language 0 gives the English title and language 1 the Japanese one. A host sees the
    /// player-ordering panel, while a client sees the game-starting panel.
    /// </summary>
    [Theory]
    [InlineData(true, 0, "Game starting")]
    [InlineData(false, 1, "ゲーム開始")]
    public void GameCanvasShowsTheHostOrTheClientPanelInTheLanguageSet(bool host, int language, string title)
    {
        PlayerPrefs.SetInt(Settings.KEY_LANGUAGE, language);
        Lobby lobby = Scenes.BuildLobby();
        if (host)
            lobby.lobbyManager.StartHost();
        GameCanvas canvas = Scenes.BuildTable<DragHandler>().canvas;
        Scenes.Play(Scenes.FrameTime);
        Assert.Equal(host, canvas.playerOrderingPanel.activeSelf);
        Assert.Equal(!host, canvas.gameStartingPanel.activeSelf);
        Assert.Equal(title, canvas.gameStartingTitle.text);
    }

    [Fact]
    public void GameCanvasPausesPlaysSoundsAndClearsTheTable()
    {
        Scenes.BuildLobby();
        GameCanvas canvas = Scenes.BuildTable<DragHandler>().canvas;
        Scenes.Play(Scenes.FrameTime);
        canvas.PauseGameClicked();
        Assert.True(canvas.pausePanel.gameObject.activeSelf);
        // The pause panel's Animator parameter itemState follows the panel: 1 while shown and 0
        // once hidden.
        Assert.Equal(1, canvas.pausePanel.GetComponent<Animator>().GetInteger("itemState"));
        canvas.PauseGameClicked();
        Assert.False(canvas.pausePanel.gameObject.activeSelf);
        Assert.Equal(0, canvas.pausePanel.GetComponent<Animator>().GetInteger("itemState"));

        var clip = new AudioClip();
        AudioSource player = canvas.soundPlayer.GetComponent<AudioSource>();
        // SFX at 0 silences playSFX but not playBGMusic, which still loads and plays the clip.
        Settings.SFX = 0;
        canvas.playSFX(clip);
        Assert.False(player.isPlaying);
        canvas.playBGMusic(clip);
        Assert.Same(clip, player.clip);
        Assert.True(player.isPlaying);

        // Of two objects tagged "submitcard", only the active one should be removed by Reset; the
        // inactive one survives.
        var submitted = new GameObject("submitted") { tag = "submitcard" };
        var hidden = new GameObject("hidden") { tag = "submitcard" };
        hidden.SetActive(false);
        new GameObject("card").transform.SetParent(canvas.mainCardPanel);
        new GameObject("card").transform.SetParent(canvas.mainCardPanel);
        canvas.ShowJokeAnimation();
        canvas.ShowWinLoseAnimation();
        Assert.True(canvas.jokePanel.activeSelf);
        Assert.True(canvas.winLosePanel.gameObject.activeSelf);
        canvas.Reset();
        // The checks run a frame after Reset, so removals deferred to the end of the frame have
        // already happened.
        Scenes.Play(Scenes.FrameTime);
        Assert.True(submitted == null);
        Assert.False(hidden == null);
        Assert.Equal(0, canvas.mainCardPanel.childCount);
        Assert.False(canvas.winLosePanel.gameObject.activeSelf);
        Assert.False(canvas.scorePanel.gameObject.activeSelf);
    }

    [Fact]
    public void GameCanvasLogsAnErrorOnlyWithoutALobbyManager()
    {
        // Standard error is captured, and the finally block restores it even if an assertion
        // inside the try fails.
        TextWriter standardError = Console.Error;
        var errors = new StringWriter();
        Console.SetError(errors);
        try
        {
            Scenes.BuildLobby();
            Scenes.BuildTable<DragHandler>();
            Assert.Equal("", errors.ToString());
            // The reset clears the lobby, so the second table is built without a lobby manager and
            // logs the error.
            Engine.Reset();
            Scenes.BuildTable<DragHandler>();
        }
        finally
        {
            Console.SetError(standardError);
        }
        Assert.Contains("LNLobbyManager missing", errors.ToString());
    }

    [Fact]
    public void DrawInfoPanelRestartsOnlyWhenItsHintIsNotPlaying()
    {
        var panel = new GameObject("DrawInfoPanel").AddComponent<DrawInfoPanel>();
        Animator animator = panel.gameObject.AddComponent<Animator>();
        panel.leftText = new GameObject("left").AddComponent<Text>();
        panel.rightText = new GameObject("right").AddComponent<Text>();
        panel.drawInfoSound = new GameObject("sound").AddComponent<AudioSource>();
        // The panel starts inactive so that PlayAnimation's activation can be checked;
        // Settings.Initialize sets the sound settings the call reads.
        panel.gameObject.SetActive(false);
        Settings.Initialize();
        panel.PlayAnimation("Alice", "Bob");
        Assert.Equal("Alice", panel.leftText.text);
        Assert.Equal("Bob", panel.rightText.text);
        Assert.True(panel.gameObject.activeSelf);
        Assert.True(panel.drawInfoSound.isPlaying);

        panel.drawInfoSound.Stop();
        // While the animator is in the draw_Card_hints state, a new call still updates both texts
        // but does not restart the sound.
        animator.Play("draw_Card_hints");
        panel.PlayAnimation("Bob", "Alice");
        Assert.Equal("Bob", panel.leftText.text);
        Assert.Equal("Alice", panel.rightText.text);
        Assert.False(panel.drawInfoSound.isPlaying);
    }

    [Fact]
    public void ClickResultBoardShowsTheResultAndSlidesHome()
    {
        GameObject prefab = Scenes.BuildTable<DragHandler>().data.clickResultBoardPrefab;
        ClickResultBoard board = UnityEngine.Object.Instantiate(prefab).GetComponent<ClickResultBoard>();
        // timeElapse counts hundredths of a second: 250 is shown as "2.5s", and the name gets a
        // trailing colon.
        board.Initialize(new ClickResult() { playerName = "Alice", timeElapse = 250, playerColor = Color.blue });
        Assert.Equal("Alice:", board.uiNameText.text);
        Assert.Equal("2.5s", board.uiTimeText.text);
        Assert.Equal(Color.blue, board.GetComponent<Image>().color);
        board.homingPos = new Vector3(3, 0, 0);
        // The board slides toward homingPos: halfway (x = 1.5 of 3) after 0.1 seconds, and arrived
        // after 0.3 seconds.
        Scenes.Play(0.1f);
        Assert.Equal(1.5f, board.transform.position.x, 3);
        Scenes.Play(0.2f);
        Assert.Equal(3f, board.transform.position.x, 3);
    }
}
