using UnityEngine;
using UnityEngine.Networking;

namespace UnityStandardAssets.Network
{
    /// <summary>
    /// The lobby's network manager: reports its state to the ui and stops on the back button.
    /// </summary>
    public class LNLobbyManager : NetworkManager
    {
        public BaseUI ui;

        public void SetServerInfo(BaseUI.LN_STATUS status, string host)
        {
            ui.setStatus(status);
            ui.displayHost(host, networkPort.ToString());
        }

        public void ShowGameSelectPanel()
        {
            ui.ShowHideGameSelectPanel(true);
        }

        public void StopHostClbk()
        {
            StopHost();
        }

        public void StopClientClbk()
        {
            StopClient();
        }

        public void StopServerClbk()
        {
            StopServer();
        }
    }
}
