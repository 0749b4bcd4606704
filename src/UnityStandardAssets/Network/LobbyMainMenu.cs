/*
 * Menu buttons start a host, client or dedicated server through the lobby manager and switch the
 * discovery component between listening and broadcasting. Each start path stores its matching
 * teardown in backDelegate, which GoBackButton later runs. Discovery starts listening as a client
 * in Start.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;


namespace UnityStandardAssets.Network
{
	public class LobbyMainMenu : MonoBehaviour 
	{
		public LNLobbyManager lobbyManager;
		public LNNetworkDiscovery netDiscover;

		public BaseUI ui;

		public delegate void BackButtonDelegate();

		public BackButtonDelegate backDelegate;

		public void GoBackButton()
		{
			// Runs the teardown stored by the most recent OnClickHost, OnClickJoin or
			// OnClickDedicated.
			backDelegate();
		}

		private void Start()
		{
			if (Settings.DEBUG)
				Debug.Log ("xvxvvxvxvvxvxv Start()");
			netDiscover.Initialize ();
			netDiscover.StartAsClient();
		}

		public void OnClickHost()
		{
			if (Settings.DEBUG)
				Debug.Log ("Start host:");
			lobbyManager.StartHost();
			// Announced as name:address:port, where the name is the saved setting or "Server" by
			// default.
			netDiscover.broadcastData = Settings.GetString (Settings.KEY_NAME, "Server")+":"+lobbyManager.networkAddress+":"+lobbyManager.networkPort;
			// Discovery has been listening as a client since Start, so it is stopped before being
			// restarted as a server.
			netDiscover.StopBroadcast ();
			netDiscover.StartAsServer();

			// Going back stops the host and returns discovery to client listening.
			backDelegate = () => 
			{
				lobbyManager.StopHostClbk();
				netDiscover.StopBroadcast();
				netDiscover.Initialize();
				netDiscover.StartAsClient();
			};
			lobbyManager.SetServerInfo(BaseUI.LN_STATUS.HOSTING, lobbyManager.networkAddress);
		}

		public void OnEnable()
		{

		}

		public void OnClickJoin()
		{
			// The address and port come from the UI's selection.
			lobbyManager.networkAddress = ui.GetSelectedIP();
			lobbyManager.networkPort = ui.GetSelectedPort();

			lobbyManager.StartClient();

			backDelegate = () => 
			{ 
				lobbyManager.StopClientClbk();
				if (Settings.DEBUG)
					Debug.Log("OnClickJoin");
				if (Settings.DEBUG)
					Debug.Log("OnClickJoin2"); 
				netDiscover.Initialize ();
				netDiscover.StartAsClient();
			};
			lobbyManager.SetServerInfo(BaseUI.LN_STATUS.JOINING, lobbyManager.networkAddress);
			netDiscover.StopBroadcast ();
		}
		
		public void OnClickStart()
		{
			netDiscover.StopBroadcast ();
			lobbyManager.ShowGameSelectPanel();
		}
		
		public void OnClickDedicated()
		{
			lobbyManager.StartServer ();
			// The dedicated server has no discovery to restore, so only the server stop is stored.
			backDelegate = lobbyManager.StopServerClbk;

			lobbyManager.SetServerInfo(BaseUI.LN_STATUS.SERVER, lobbyManager.networkAddress);
		}
		
		private void onEndEditIP(string text)
		{
		    // Joins only if Return was pressed this frame.
		    if (Input.GetKeyDown(KeyCode.Return))
			{
				OnClickJoin();
			}
		}
	}
}
