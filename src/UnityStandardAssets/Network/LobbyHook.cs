/*
 * Abstract component whose per-player callback, given manager and both player objects, does
 * nothing until overridden.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace UnityStandardAssets.Network
{
    public abstract class LobbyHook : MonoBehaviour
    {
        public virtual void OnLobbyServerSceneLoadedForPlayer(NetworkManager manager, GameObject lobbyPlayer, GameObject gamePlayer)
        {
        }
    }
}
