using UnityEngine;
using UnityEngine.Networking;

namespace Prototype.NetworkLobby
{
    //Small Hook Example. use a component and derived from the LobbyHook class to be able to get the serverReady callback, and add player from lobby with correct information
    public abstract class ScpLobbyHook : MonoBehaviour
    {
        /// <summary>
        /// Empty by default. A subclass overrides it to copy lobby settings onto the spawned game
        /// player.
        /// </summary>
        public virtual void OnLobbyServerSceneLoadedForPlayer(NetworkManager manager, GameObject lobbyPlayer, GameObject gamePlayer) { }
    }

}
