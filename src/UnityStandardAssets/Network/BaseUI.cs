using UnityEngine;
using UnityEngine.UI;

namespace UnityStandardAssets.Network
{
    /// <summary>
    /// Base class of other UI handling classes.
    /// </summary>
    /// <seealso cref="LobbyUI"/>
    /// <seealso cref="RoomSenderUI"/>
    /// <seealso cref="RoomReceiverUI"/>
    public abstract class BaseUI : MultiLangGui
    {
        /// <summary>
        /// What kind of screen it is. getUIType returns one of these.
        /// </summary>
        public enum UI_TYPE
        {
            LOBBY,
            GAME_ROOM01
        }

        /// <summary>
        /// Network states passed to setStatus.
        /// </summary>
        public enum LN_STATUS
        {
            HOSTING,
            STOPPED,
            JOINED,
            IDLE,
            JOINING,
            SERVER,
            MATCH_HOST
        }

        public AudioSource buttonClickSound; //< SE when hard or soft buttons are clicked.
        public AudioSource receiveBCSound; //< SE when a broadcast received.
        public AudioSource mildFalseSound; //< SE when a button is clicked and something is not going well. (e.g. timeout)

        //! Show an alert message box and put a SE. <<< for error dialolg.
        public abstract void errorAlert(string errorMsg);

        /// <summary>
        /// Logs a diagnostic message. An implementation may ignore it.
        /// </summary>
        public abstract void log(string msg);

        /// <summary>
        /// The port comes in as a string here, but GetSelectedPort returns an int.
        /// </summary>
        public abstract void displayHost(string ip, string port);

        public abstract void setStatus(LN_STATUS status);

        //! Get the selected IP address at the list.
        public abstract string GetSelectedIP();

        //! Get the selected port number at the list.
        public abstract int GetSelectedPort();

        public abstract UI_TYPE getUIType();

        //! Clear the display and all stuff.
        public abstract void clearUI();

        /// <summary>
        /// Called when a player object joins the session.
        /// </summary>
        public abstract void OnNetworkPlayerAdded(GameObject player);

        /// <summary>
        /// Called when a player object leaves the session.
        /// </summary>
        public abstract void OnNetworkPlayerRemoved(GameObject player);

        /// <summary>
        /// Called with the sender's address and payload of a server broadcast.
        /// </summary>
        public abstract void OnReceivedServerBroadcast(string fromAddress, string data);

        public abstract void OnClickServerBroadcastItem(GameObject clickedObj);

        //! to save and update the player's screen name
        public abstract void SavePlayerName(string newName);

        /// <summary>
        /// GameUI returns null here, so callers must handle a null panel.
        /// </summary>
        public abstract Transform GetServerListPanel();

        //! display a button to go back to the title scene, or hide
        public abstract void ShowHideBackTitlePanel(bool showIsTrue);

        //! display or hide the GameSelectPanel. must be set as transform field before use it.
        public abstract void ShowHideGameSelectPanel(bool showIsTrue);

        //! display or hide the GameStartingPanel. must be set as transform field before use it.
        public abstract void ShowHideGameStartingPanel(bool showIsTrue);

        //! load the title scene.
        public abstract void LoadTitleScene();

        //! register a callback for create game button when the button is clicked. this method is called from ManagerLN.
        public abstract void SetCreateGameButtonCallback(StdButtonDelegate callback);

        //! register a callback for join game button when the button is clicked. this method is called from ManagerLN.
        public abstract void SetJoinGameButtonCallback(StdButtonDelegate callback);

        //! register a callback for back button when the button is clicked. this method is called from ManagerLN.
        public abstract void SetBackButtonCallback(StdButtonDelegate callback);

        //! register and handle a callback what should be occur when clicking the game start button.
        public abstract void SetStartButtonCallback(StdButtonDelegate callback);

        //! register and handle a callback what should be occur when clicking the go button.
        public abstract void SetGoButtonCallback(StdButtonDelegate callback);

        /// <summary>
        /// A callback with no arguments, used by every Set*ButtonCallback method.
        /// </summary>
        public delegate void StdButtonDelegate();
    }
}
