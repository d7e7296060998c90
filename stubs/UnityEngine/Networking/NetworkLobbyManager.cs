// Stand-in for the game engine's UNet lobby (NetworkLobbyManager, NetworkLobbyPlayer), written
// from the calls in src/. Host mode in one process: each player added in the lobby scene gets a
// lobby player in a free slot (kept across scene loads); when every occupied slot is ready and at
// least minPlayers are, OnLobbyServerPlayersReady runs; in the play scene each connection's lobby
// players are replaced by game players once the client is ready there; returning to the lobby puts
// the lobby players back, not ready.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking
{
    public class NetworkLobbyPlayer : NetworkBehaviour
    {
        [NonSerialized] byte slotIndex;
        [NonSerialized] bool ready;

        public byte slot { get { return slotIndex; } set { slotIndex = value; } }
        public bool readyToBegin { get { return ready; } set { ready = value; } }

        public void SendReadyToBeginMessage() { SendReady(true); }
        public void SendNotReadyToBeginMessage() { SendReady(false); }

        // The local client tells the server; both are this process.
        void SendReady(bool value)
        {
            var lobby = NetworkManager.singleton as NetworkLobbyManager;
            if (!isLocalPlayer || lobby == null || !NetworkServer.active)
            {
                Debug.LogWarning("NetworkLobbyPlayer " + name + ": ready state not sent (not the local player of a running lobby)");
                return;
            }
            readyToBegin = value;
            EngineRuntime.Guard(() => OnClientReady(value), this);
            if (value) lobby.CheckReadyToBegin();
        }

        public void RemovePlayer()
        {
            if (isLocalPlayer && !readyToBegin) ClientScene.RemovePlayer(playerControllerId);
        }

        public virtual void OnClientEnterLobby() { }
        public virtual void OnClientExitLobby() { }
        public virtual void OnClientReady(bool readyState) { }
    }

    public class NetworkLobbyManager : NetworkManager
    {
        public NetworkLobbyPlayer lobbyPlayerPrefab;
        public GameObject gamePlayerPrefab;
        public int minPlayers;
        public int maxPlayers = 4;
        public int maxPlayersPerConnection = 1;
        public string lobbyScene = "";
        public string playScene = "";
        [NonSerialized] public NetworkLobbyPlayer[] lobbySlots;

        // With no lobby scene named, the scene the lobby starts in counts as the lobby.
        bool InLobbyScene { get { return string.IsNullOrEmpty(lobbyScene) || SceneManager.GetActiveScene().name == lobbyScene; } }

        public void TryToAddPlayer()
        {
            if (!NetworkClient.active || client == null)
            {
                Debug.LogWarning("NetworkLobbyManager TryToAddPlayer: no client is running");
                return;
            }
            for (short id = 0; id < maxPlayersPerConnection; id++)
            {
                if (ClientScene.localPlayers.Exists(p => p.playerControllerId == id && p.gameObject != null)) continue;
                ClientScene.AddPlayer(client.connection, id);
                return;
            }
            Debug.LogWarning("NetworkLobbyManager no more players for this connection.");
        }

        public void CheckReadyToBegin()
        {
            if (!NetworkServer.active || !InLobbyScene || lobbySlots == null) return;
            int players = 0, ready = 0;
            foreach (NetworkLobbyPlayer p in lobbySlots)
            {
                if (p == null) continue;
                players++;
                if (p.readyToBegin) ready++;
            }
            if (players == 0 || ready < players || ready < minPlayers) return;
            OnLobbyServerPlayersReady();
        }

        /// <summary>
        /// UNet sends a return-to-lobby message from the client to the server. This stub calls
        /// ServerReturnToLobby at once, so with no server in this process it only logs a warning.
        /// </summary>
        public void SendReturnToLobby() { ServerReturnToLobby(); }

        public void ServerReturnToLobby()
        {
            if (!NetworkServer.active)
            {
                Debug.LogWarning("ServerReturnToLobby called on client");
                return;
            }
            ServerChangeScene(lobbyScene);
        }

        void SceneLoadedForPlayer(NetworkConnection conn, NetworkLobbyPlayer lobbyPlayer)
        {
            short id = lobbyPlayer.playerControllerId;
            GameObject gamePlayer = OnLobbyServerCreateGamePlayer(conn, id);
            if (gamePlayer == null)
            {
                if (gamePlayerPrefab == null)
                {
                    Debug.LogError("NetworkLobbyManager has no gamePlayerPrefab");
                    return;
                }
                gamePlayer = Instantiate(gamePlayerPrefab, Vector3.zero, Quaternion.identity);
            }
            if (!OnLobbyServerSceneLoadedForPlayer(lobbyPlayer.gameObject, gamePlayer)) return;
            NetworkServer.ReplacePlayerForConnection(conn, gamePlayer, id);
        }

        // ---- NetworkManager callbacks ----

        public override void OnStartHost() { OnLobbyStartHost(); }
        public override void OnStopHost() { OnLobbyStopHost(); }

        public override void OnStartServer()
        {
            // UNet's lobby logs an error and skips OnLobbyStartServer when lobbyScene or playScene
            // is empty. This stub accepts both empty and always builds the slots, so a negative
            // maxPlayers gives an empty array.
            lobbySlots = new NetworkLobbyPlayer[Math.Max(0, maxPlayers)];
            OnLobbyStartServer();
        }

        public override void OnServerConnect(NetworkConnection conn)
        {
            if (numPlayers >= maxPlayers || !InLobbyScene)
            {
                conn.Disconnect();
                return;
            }
            base.OnServerConnect(conn);
            OnLobbyServerConnect(conn);
        }

        public override void OnServerDisconnect(NetworkConnection conn)
        {
            base.OnServerDisconnect(conn);
            ClearSlots(conn);
            OnLobbyServerDisconnect(conn);
        }

        void ClearSlots(NetworkConnection conn)
        {
            if (lobbySlots == null) return;
            for (int i = 0; i < lobbySlots.Length; i++)
                if (lobbySlots[i] != null && lobbySlots[i].connectionToClient == conn) lobbySlots[i] = null;
        }

        public override void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
        {
            if (!InLobbyScene) return;
            if (conn.playerControllers.FindAll(p => p.IsValid && p.gameObject != null).Count >= maxPlayersPerConnection)
            {
                Debug.LogWarning("NetworkLobbyManager no more players for this connection.");
                if (conn == NetworkServer.localConnection) OnLobbyClientAddPlayerFailed();
                return;
            }
            int slot = lobbySlots == null ? -1 : Array.FindIndex(lobbySlots, p => p == null);
            if (slot < 0 || numPlayers >= maxPlayers)
            {
                Debug.LogWarning("NetworkLobbyManager no space for more players");
                if (conn == NetworkServer.localConnection) OnLobbyClientAddPlayerFailed();
                return;
            }
            GameObject obj = OnLobbyServerCreateLobbyPlayer(conn, playerControllerId);
            if (obj == null) obj = Instantiate(lobbyPlayerPrefab.gameObject, Vector3.zero, Quaternion.identity);
            NetworkLobbyPlayer player = obj.GetComponent<NetworkLobbyPlayer>();
            player.slot = (byte)slot;
            lobbySlots[slot] = player;
            DontDestroyOnLoad(obj);
            NetworkServer.AddPlayerForConnection(conn, obj, playerControllerId);
            if (NetworkServer.localClientActive) EngineRuntime.Guard(player.OnClientEnterLobby, player);
        }

        public override void OnServerRemovePlayer(NetworkConnection conn, PlayerController player)
        {
            short id = player.playerControllerId;
            if (lobbySlots != null)
                for (int i = 0; i < lobbySlots.Length; i++)
                    if (lobbySlots[i] != null && lobbySlots[i].gameObject == player.gameObject) lobbySlots[i] = null;
            OnLobbyServerPlayerRemoved(conn, id);
            base.OnServerRemovePlayer(conn, player);
        }

        public override void OnServerReady(NetworkConnection conn)
        {
            base.OnServerReady(conn);
            if (string.IsNullOrEmpty(playScene) || SceneManager.GetActiveScene().name != playScene || lobbySlots == null) return;
            foreach (NetworkLobbyPlayer p in lobbySlots)
                if (p != null && p.connectionToClient == conn) SceneLoadedForPlayer(conn, p);
        }

        public override void OnServerSceneChanged(string sceneName)
        {
            if (sceneName == lobbyScene && lobbySlots != null)
            {
                foreach (NetworkLobbyPlayer p in lobbySlots)
                {
                    if (p == null) continue;
                    p.readyToBegin = false;
                    if (p.connectionToClient != null) NetworkServer.ReplacePlayerForConnection(p.connectionToClient, p.gameObject, p.playerControllerId);
                }
            }
            OnLobbyServerSceneChanged(sceneName);
        }

        public override void OnStartClient(NetworkClient lobbyClient)
        {
            if (lobbySlots == null) lobbySlots = new NetworkLobbyPlayer[Math.Max(0, maxPlayers)];
            OnLobbyStartClient(lobbyClient);
        }

        public override void OnStopClient() { OnLobbyStopClient(); }

        public override void OnClientConnect(NetworkConnection conn)
        {
            OnLobbyClientConnect(conn);
            base.OnClientConnect(conn);
        }

        public override void OnClientDisconnect(NetworkConnection conn)
        {
            OnLobbyClientDisconnect(conn);
            base.OnClientDisconnect(conn);
        }

        public override void OnClientSceneChanged(NetworkConnection conn)
        {
            bool inLobby = SceneManager.GetActiveScene().name == lobbyScene;
            if (lobbySlots != null)
                foreach (NetworkLobbyPlayer p in lobbySlots)
                    if (p != null) EngineRuntime.Guard(inLobby ? (Action)p.OnClientEnterLobby : p.OnClientExitLobby, p);
            if (inLobby) OnLobbyClientEnter(); else OnLobbyClientExit();
            base.OnClientSceneChanged(conn);
            OnLobbyClientSceneChanged(conn);
        }

        // ---- lobby callbacks ----

        public virtual void OnLobbyStartHost() { }
        public virtual void OnLobbyStopHost() { }
        public virtual void OnLobbyStartServer() { }
        public virtual void OnLobbyServerConnect(NetworkConnection conn) { }
        public virtual void OnLobbyServerDisconnect(NetworkConnection conn) { }
        public virtual void OnLobbyServerSceneChanged(string sceneName) { }
        public virtual GameObject OnLobbyServerCreateLobbyPlayer(NetworkConnection conn, short playerControllerId) { return null; }
        public virtual GameObject OnLobbyServerCreateGamePlayer(NetworkConnection conn, short playerControllerId) { return null; }
        public virtual void OnLobbyServerPlayerRemoved(NetworkConnection conn, short playerControllerId) { }
        public virtual bool OnLobbyServerSceneLoadedForPlayer(GameObject lobbyPlayer, GameObject gamePlayer) { return true; }
        public virtual void OnLobbyServerPlayersReady() { ServerChangeScene(playScene); }
        public virtual void OnLobbyClientEnter() { }
        public virtual void OnLobbyClientExit() { }
        public virtual void OnLobbyClientConnect(NetworkConnection conn) { }
        public virtual void OnLobbyClientDisconnect(NetworkConnection conn) { }
        public virtual void OnLobbyStartClient(NetworkClient lobbyClient) { }
        public virtual void OnLobbyStopClient() { }
        public virtual void OnLobbyClientSceneChanged(NetworkConnection conn) { }
        public virtual void OnLobbyClientAddPlayerFailed() { }
    }
}
