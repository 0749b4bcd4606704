/*
 * Holds the in-game UI panels, card containers and audio sources, and offers game code small
 * helpers to show, clear and play them. Awake looks up the scene's LNLobbyManager. Start opens the
 * pre-game panel that matches the host or client role and applies the current language. Reset
 * clears submitted and on-hand cards, then resets the win-lose and score panels.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityStandardAssets.Network;

public class GameCanvas : MultiLangGui
{
    public ScorePanel scorePanel;
    public PausePanel pausePanel;
    public WinLosePanel winLosePanel;

    public GameObject soundPlayer;
    //player order panel
    public Transform playersContainerPanel;
    public GameObject playerOrderingPanel;
    //pre game panel
    public GameObject gameStartingPanel;
    public Text gameStartingTitle;//pre game panel title
    public GameObject jokePanel;
    public GameSelectPanel gameSelectPanel;//mini game select panel
    //btn play sound aduio source;
    public AudioSource buttonClickSound;
    public ReadyPanel readyPanel;
    public Transform mainCardPanel;//include player card sprites
    public Transform selectedCardPanel;
    public Transform submittedCardPanel;

    public Button readyStartButton;

    private LNLobbyManager netMan;

    void Awake()
    {
        // Takes the first LNLobbyManager found; if there is none, it logs an error and netMan
        // stays null.
        UnityEngine.Object[] objs = FindObjectsOfType(typeof(LNLobbyManager));
        if (objs.Length == 0)
        {
            Debug.LogError("LNLobbyManager missing");
            netMan = null;
        }else
            netMan = (LNLobbyManager)objs[0];
    }

    void Start()
    {
        ShowPreGamePanel(true);
        RefreshLang();
    }

    void Update()
    {
    }

    public void PauseGameClicked()
    {
        if (pausePanel.gameObject.activeSelf)
        {
            pausePanel.PlayAnimationShrink();
        }
        else
        {
            pausePanel.PlayAnimationExpand();
        }
    }

    /// <summary>
    /// playSFX and playBGMusic share one AudioSource, so starting either replaces whatever clip the
    /// other was playing. Each is skipped when its Settings value is 0 or less.
    /// </summary>
    public void playSFX(AudioClip ac)
    {
        if (Settings.SFX > 0)
        {
            AudioSource soundPlayerAS = soundPlayer.gameObject.GetComponent<AudioSource>();
            soundPlayerAS.clip = ac;
            soundPlayerAS.Play();
        }
    }

    public void playBGMusic(AudioClip ac)
    {
        if (Settings.MUSIC > 0)
        {
            AudioSource soundPlayerAS = soundPlayer.gameObject.GetComponent<AudioSource>();
            soundPlayerAS.clip = ac;
            soundPlayerAS.Play();
        }
    }

	public void playButtonSound(){
		Settings.PlaySFX(buttonClickSound);
	}
	
    public void ClearAllSubmittedCards()
    {
        // Finds submitted cards by tag across the whole scene, not only under submittedCardPanel.
        GameObject[] objs = GameObject.FindGameObjectsWithTag("submitcard");
        foreach (GameObject go in objs)
        {
            Destroy(go);
        }
    }

    public void ClearAllOnHandCards()
    {
        // Destroy takes effect at the end of the frame, so removing children while iterating the
        // transform does not disturb the loop.
        foreach (Transform child in mainCardPanel.transform)
        {
            Destroy(child.gameObject);
        }
    }

    public void Reset()
    {
        ClearAllSubmittedCards();
        ClearAllOnHandCards();
        winLosePanel.Reset();
        scorePanel.Reset();
    }
    public ReadyPanel GetReadyPanel()
    {
        return readyPanel;
    }

    public Button GetReady2StartButton()
    {
        return readyStartButton;
    }

    public void ShowJokeAnimation()
    {
        jokePanel.SetActive(true);
    }

    public void ShowWinLoseAnimation()
    {
        winLosePanel.gameObject.SetActive(true);
    }

    public void ShowPreGamePanel(bool trueIsShow)
    {
        if (trueIsShow)
        {
            // On the host, where the server is active, the player ordering panel is shown; clients
            // see the game starting panel instead.
            if (NetworkServer.active)
            {
                playerOrderingPanel.SetActive(true);
                gameStartingPanel.SetActive(false);
            }
            else
            {
                playerOrderingPanel.SetActive(false);
                gameStartingPanel.SetActive(true);
            }
        }else
        {
            playerOrderingPanel.SetActive(false);
            gameStartingPanel.SetActive(false);
        }
    }
    /// <summary>
    /// Re-reads the pre-game title from Settings' translation for the current language.
    /// </summary>
    public override void RefreshLang()
    {
        gameStartingTitle.text = Settings.TransWord("gamestarting");
    }
}
