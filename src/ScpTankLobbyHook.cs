/*
 * When a game scene loads for a player, logs that lobby player's slot, colour, name text and
 * controller ID. A null lobbyPlayer, or one without ScpLobbyPlayer, is skipped.
 */
using UnityEngine;
using Prototype.NetworkLobby;
using UnityEngine.Networking;

public class ScpTankLobbyHook : ScpLobbyHook 
{
    public override void OnLobbyServerSceneLoadedForPlayer(NetworkManager manager, GameObject lobbyPlayer, GameObject gamePlayer)
    {
        if (lobbyPlayer == null)
        {
            return;
        }
        ScpLobbyPlayer lobby = lobbyPlayer.GetComponent<ScpLobbyPlayer>();
        if (lobby != null)
        {
            Debug.Log("......: " + lobby.slot + "  " + lobby.playerColor + "  " + lobby.playerNameStr.text + "  " + lobby.playerControllerId);

            Debug.Log("manager: ");
        }
    }
}
