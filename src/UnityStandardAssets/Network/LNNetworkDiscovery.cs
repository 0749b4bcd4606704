using UnityEngine;
using UnityEngine.Networking;

namespace UnityStandardAssets.Network
{
    /// <summary>
    /// Finds games broadcast on the local network and hands them to the ui.
    /// </summary>
    public class LNNetworkDiscovery : NetworkDiscovery
    {
        public BaseUI ui;

        public override void OnReceivedBroadcast(string fromAddress, string data)
        {
            ui.OnReceivedServerBroadcast(fromAddress, data);
        }
    }
}
