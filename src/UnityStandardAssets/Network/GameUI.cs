/*
 * A BaseUI for a scene where most network callbacks and button-callback setters have no effect.
 * Settings is initialized in Awake. The Escape key toggles the back-to-title panel. Error messages
 * are shown in a panel that hides itself after a delay, with a new error restarting the timer. The
 * player name is stored through Settings, and LoadTitleScene loads the "login" scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

namespace UnityStandardAssets.Network
{
    public class GameUI : BaseUI
    {
        public Transform backTitlePanel;
        public Text selectedGameVal;
        public Toggle twoDeckTog;
        public Text lblErrorMsg;
        public Transform errorPanel;
        public Transform errorBack;

        private string selectedAddress;
        private int selectedPort;

        void Awake()
        {
            // Awake runs before Start, so Settings is ready before RefreshLang and clearUI run and
            // before any other method of this class reads it.
            Settings.Initialize();
        }

        // Use this for initialization
        void Start()
        {
            RefreshLang();
            clearUI();
        }

        // Update is called once per frame
        void Update()
        {
            // Escape flips the back-to-title panel, closing it if it is open and opening it if it
            // is closed. Unlike ShowHideBackTitlePanel, this plays no click sound.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (backTitlePanel.gameObject.activeSelf)
                    backTitlePanel.gameObject.SetActive(false);
                else
                    backTitlePanel.gameObject.SetActive(true);
            }
        }

        public override void errorAlert(string errorMsg)
        {
            lblErrorMsg.text = errorMsg;
            errorPanel.gameObject.SetActive(true);
            // A new error stops the earlier timer, so each message stays up for its full time.
            StopAllCoroutines();
            StartCoroutine(HideErrorPanel());
        }

        private IEnumerator HideErrorPanel()
        {
            // The panel stays up for 4.6 s after this call.
            yield return new WaitForSeconds(4.6f);
            errorPanel.gameObject.SetActive(false);
        }

        public override void setStatus(LN_STATUS status)
        {
            
        }

        public override void log(string msg)
        {
        }

        public override void displayHost(string ip, string port)
        {
        }

        public override string GetSelectedIP()
        {
            return selectedAddress;
        }

        public override int GetSelectedPort()
        {
            return selectedPort;
        }

        public override UI_TYPE getUIType()
        {
            // Reports LOBBY rather than GAME_ROOM01, so any caller that branches on the UI type
            // treats this UI as the lobby.
            return UI_TYPE.LOBBY;
        }

        public override void clearUI()
        {
           
        }

        public override void OnNetworkPlayerAdded(GameObject player)
        {
            // This only writes a trace when Settings.DEBUG is set; nothing else happens when a
            // player joins, leaves or a broadcast arrives.
            if (Settings.DEBUG)
                Debug.Log("OnNetworkPlayerConnected called");
        }

        public override void OnNetworkPlayerRemoved(GameObject player)
        {
            if (Settings.DEBUG)
                Debug.Log("OnNetworkPlayerRemoved called");
        }

        public override void OnReceivedServerBroadcast(string fromAddress, string data)
        {
            if (Settings.DEBUG)
                Debug.Log("OnReceivedServerBroadcast called");
        }

        public override void OnClickServerBroadcastItem(GameObject clickedObj)
        {
            
        }

        public override void RefreshLang()
        {
        }

        public override void SavePlayerName(string newName)
        {
            if (Settings.DEBUG)
                Debug.Log("saved callled" + newName);
            Settings.SetString(Settings.KEY_NAME, newName);
            Settings.Save();
        }

        public override Transform GetServerListPanel()
        {
            // Returns null, so callers must check the result before using it as a panel.
            return null;
        }

        public override void ShowHideBackTitlePanel(bool showIsTrue)
        {
            // The click sound plays before the visibility change, for both show and hide.
            Settings.PlaySFX(buttonClickSound);
            backTitlePanel.gameObject.SetActive(showIsTrue);
        }

        public override void ShowHideGameStartingPanel(bool showIsTrue)
        {
        }

        public override void ShowHideGameSelectPanel(bool showIsTrue)
        {
        }

        public override void LoadTitleScene()
        {
            // LoadSceneAsync returns at once and code after it still runs in the current scene;
            // the click sound is started before the load begins.
            Settings.PlaySFX(buttonClickSound);

            // ロビーシーンを読み込む
            SceneManager.LoadSceneAsync("login");
        }

        /// <summary>
        /// Each of these callback setters ignores the delegate it receives, so buttons wired
        /// through them do nothing in this UI.
        /// </summary>
        public override void SetCreateGameButtonCallback(StdButtonDelegate callback)
        {
        }

        public override void SetJoinGameButtonCallback(StdButtonDelegate callback)
        {
        }

        public override void SetBackButtonCallback(StdButtonDelegate callback)
        {
        }

        public override void SetStartButtonCallback(StdButtonDelegate callback)
        {
        }

        public override void SetGoButtonCallback(StdButtonDelegate callback)
        {
        }
    }
}
