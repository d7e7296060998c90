// Stand-in for the game engine's UNet NetworkManager, written from the calls in src/. Host mode
// in one process: StartHost makes this instance the server and its local client through an
// in-process connection pair; StartClient reaches only a server running in this process (any other
// address fails with a timeout on a later frame); ServerChangeScene loads through SceneManager;
// matchmaking answers with failure. No socket is opened.
using System;
using System.Collections.Generic;
using UnityEngine.Networking.Match;
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking
{
    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;
        public static string networkSceneName = "";

        public bool dontDestroyOnLoad = true;
        public string networkAddress = "localhost";
        /// <summary>
        /// Nothing in this stub reads maxConnections, and networkPort shows up only in a log line;
        /// in UNet both configure the server that StartServer opens.
        /// </summary>
        public int networkPort = 7777;
        public int maxConnections = 4;
        public GameObject playerPrefab;
        public bool autoCreatePlayer = true;
        public List<GameObject> spawnPrefabs = new List<GameObject>();
        public string onlineScene = "";
        public string offlineScene = "";
        public bool isNetworkActive;
        [NonSerialized] public NetworkClient client;
        [NonSerialized] public NetworkMatch matchMaker;
        [NonSerialized] public MatchInfo matchInfo;

        [NonSerialized] string loadingScene;
        [NonSerialized] bool sceneHooked;

        public int numPlayers
        {
            get
            {
                int n = 0;
                foreach (NetworkConnection c in NetworkServer.connections)
                    foreach (PlayerController p in c.playerControllers)
                        if (p.IsValid && p.gameObject != null) n++;
                return n;
            }
        }

        /// <summary>
        /// Awake always makes this instance the singleton and replaces any earlier one. In UNet,
        /// when dontDestroyOnLoad is set and a singleton already exists, the old one is kept and
        /// the duplicate's GameObject is destroyed.
        /// </summary>
        void Awake()
        {
            singleton = this;
            if (dontDestroyOnLoad) DontDestroyOnLoad(gameObject);
        }

        // ---- start and stop ----

        public bool StartServer()
        {
            if (NetworkServer.active)
            {
                Debug.LogWarning("StartServer: the server is already running");
                return false;
            }
            singleton = this;
            // Listen cannot fail here, so StartServer returns false only when a server is already
            // running. In UNet, a Listen that cannot bind networkPort makes StartServer log an
            // error and return false.
            NetworkServer.Listen();
            isNetworkActive = true;
            OnStartServer();
            if (!string.IsNullOrEmpty(onlineScene) && onlineScene != offlineScene && onlineScene != SceneManager.GetActiveScene().name)
                ServerChangeScene(onlineScene);
            else NetworkServer.SpawnObjects();
            return true;
        }

        public virtual NetworkClient StartHost()
        {
            OnStartHost();
            if (!StartServer()) return null;
            client = new NetworkClient();
            ConnectLocal(client);
            return client;
        }

        public NetworkClient StartClient()
        {
            singleton = this;
            client = new NetworkClient();
            isNetworkActive = true;
            if (NetworkServer.active)
            {
                ConnectLocal(client);
                return client;
            }
            NetworkClient c = client;
            c.connection = new NetworkConnection { connectionId = 0, address = networkAddress, owner = c };
            OnStartClient(c);
            // The timeout is reported on the frame after the call, not after a connection timeout
            // has elapsed as it would be in UNet.
            NetworkLoop.Later(() =>
            {
                if (client != c) return;
                Debug.Log("No server at " + networkAddress + ":" + networkPort + " (only a server in this process is reachable)");
                c.connection.lastError = NetworkError.Timeout;
                OnClientDisconnect(c.connection);
            });
            return c;
        }

        // The in-process link between the server and its local client.
        void ConnectLocal(NetworkClient c)
        {
            var toClient = new NetworkConnection { connectionId = 0, address = "localClient", serverSide = true, isConnected = true };
            var toServer = new NetworkConnection { connectionId = 0, address = "localServer", owner = c, isConnected = true };
            toClient.peer = toServer;
            toServer.peer = toClient;
            toServer.playerControllers = toClient.playerControllers;
            c.connection = toServer;
            NetworkServer.AddLocalConnection(toClient);
            ClientScene.Connected(toServer);
            isNetworkActive = true;
            OnStartClient(c);
            OnServerConnect(toClient);
            NetworkLoop.Later(() =>
            {
                if (client == c && toServer.isConnected) OnClientConnect(toServer);
            });
        }

        public void StopHost()
        {
            OnStopHost();
            StopServer();
            StopClient();
        }

        public void StopServer()
        {
            if (!NetworkServer.active) return;
            OnStopServer();
            NetworkServer.Shutdown();
            isNetworkActive = client != null;
            LoadOfflineScene();
        }

        public void StopClient()
        {
            OnStopClient();
            if (client != null)
            {
                client.Shutdown();
                client = null;
            }
            ClientScene.Clear();
            isNetworkActive = NetworkServer.active;
            if (!NetworkServer.active) LoadOfflineScene();
        }

        void LoadOfflineScene()
        {
            if (!string.IsNullOrEmpty(offlineScene) && offlineScene != SceneManager.GetActiveScene().name)
                SceneManager.LoadScene(offlineScene);
        }

        public void StartMatchMaker()
        {
            if (matchMaker == null) matchMaker = gameObject.AddComponent<NetworkMatch>();
        }

        public void StopMatchMaker()
        {
            if (matchMaker != null) Destroy(matchMaker);
            matchMaker = null;
            matchInfo = null;
        }

        // ---- scenes ----

        // The scene loads at the start of the next frame; the server's and then the local client's
        // scene-changed callbacks follow as soon as its objects are awake.
        public virtual void ServerChangeScene(string newSceneName)
        {
            if (string.IsNullOrEmpty(newSceneName))
            {
                Debug.LogError("ServerChangeScene empty scene name");
                return;
            }
            networkSceneName = newSceneName;
            NetworkServer.SetAllClientsNotReady();
            SceneManager.LoadScene(newSceneName);
            loadingScene = newSceneName;
            if (!sceneHooked)
            {
                sceneHooked = true;
                SceneManager.sceneLoaded += SceneLoaded;
            }
        }

        void SceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (this == null)
            {
                SceneManager.sceneLoaded -= SceneLoaded;
                return;
            }
            if (loadingScene == null || scene.name != loadingScene) return;
            loadingScene = null;
            if (NetworkServer.active)
            {
                NetworkServer.SpawnObjects();
                EngineRuntime.Guard(() => OnServerSceneChanged(scene.name), this);
            }
            if (client != null && client.isConnected) EngineRuntime.Guard(() => OnClientSceneChanged(client.connection), this);
        }

        // ---- what the local client asks of the server ----

        internal static void ServerReady(NetworkConnection conn)
        {
            if (conn == null || !NetworkServer.active) return;
            if (singleton != null) singleton.OnServerReady(conn);
            else NetworkServer.SetClientReady(conn);
        }

        internal static void ServerAddPlayer(NetworkConnection conn, short playerControllerId)
        {
            if (conn == null || !NetworkServer.active) return;
            if (singleton != null) singleton.OnServerAddPlayer(conn, playerControllerId);
            else Debug.LogError("AddPlayer: no NetworkManager to create the player");
        }

        internal static void ServerRemovePlayer(NetworkConnection conn, PlayerController player)
        {
            if (conn == null || !NetworkServer.active) return;
            if (singleton != null) singleton.OnServerRemovePlayer(conn, player);
            conn.playerControllers.Remove(player);
        }

        internal static void LinkClosed(NetworkConnection server, NetworkConnection client, bool notifyClient)
        {
            NetworkManager m = singleton;
            if (server != null && NetworkServer.active && NetworkServer.connections.Contains(server))
            {
                NetworkServer.RemoveConnection(server);
                if (m != null) EngineRuntime.Guard(() => m.OnServerDisconnect(server), m);
                else NetworkServer.DestroyPlayersForConnection(server);
            }
            if (notifyClient && client != null && m != null && m.client != null && m.client.connection == client)
                EngineRuntime.Guard(() => m.OnClientDisconnect(client), m);
        }

        // ---- callbacks ----

        public virtual void OnStartHost() { }
        public virtual void OnStopHost() { }
        public virtual void OnStartServer() { }
        public virtual void OnStopServer() { }
        public virtual void OnStartClient(NetworkClient client) { }
        public virtual void OnStopClient() { }

        public virtual void OnServerConnect(NetworkConnection conn) { }
        public virtual void OnServerDisconnect(NetworkConnection conn)
        {
            NetworkServer.DestroyPlayersForConnection(conn);
            if (conn.lastError != NetworkError.Ok && LogFilter.logError) Debug.LogError("ServerDisconnected due to error: " + conn.lastError);
        }
        public virtual void OnServerReady(NetworkConnection conn) { NetworkServer.SetClientReady(conn); }
        public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
        {
            if (playerPrefab == null)
            {
                Debug.LogError("The PlayerPrefab is empty on the NetworkManager. Please setup a PlayerPrefab object.");
                return;
            }
            // Every player appears at the origin with no rotation. UNet's default picks a
            // registered NetworkStartPosition through GetStartPosition when one exists, and falls
            // back to the origin only otherwise.
            GameObject player = Instantiate(playerPrefab, Vector3.zero, Quaternion.identity);
            NetworkServer.AddPlayerForConnection(conn, player, playerControllerId);
        }
        public virtual void OnServerRemovePlayer(NetworkConnection conn, PlayerController player)
        {
            if (player.gameObject != null) NetworkServer.Destroy(player.gameObject);
        }
        public virtual void OnServerSceneChanged(string sceneName) { }

        // While a scene is loading, the client gets ready once it has loaded (OnClientSceneChanged).
        public virtual void OnClientConnect(NetworkConnection conn)
        {
            if (loadingScene != null) return;
            if (!ClientScene.ready) ClientScene.Ready(conn);
            if (autoCreatePlayer) ClientScene.AddPlayer(0);
        }
        public virtual void OnClientDisconnect(NetworkConnection conn)
        {
            StopClient();
            if (conn.lastError != NetworkError.Ok && LogFilter.logError) Debug.LogError("ClientDisconnected due to error: " + conn.lastError);
        }
        public virtual void OnClientError(NetworkConnection conn, int errorCode) { }
        public virtual void OnClientSceneChanged(NetworkConnection conn)
        {
            if (!ClientScene.ready) ClientScene.Ready(conn);
            if (autoCreatePlayer && !ClientScene.localPlayers.Exists(p => p.IsValid && p.gameObject != null)) ClientScene.AddPlayer(0);
        }

        public virtual void OnMatchCreate(bool success, string extendedInfo, MatchInfo matchInfo)
        {
            if (!success) return;
            this.matchInfo = matchInfo;
            StartHost();
        }
        public virtual void OnMatchList(bool success, string extendedInfo, List<MatchInfoSnapshot> matchList) { }
        public virtual void OnMatchJoined(bool success, string extendedInfo, MatchInfo matchInfo)
        {
            if (!success) return;
            this.matchInfo = matchInfo;
            StartClient();
        }
        public virtual void OnDestroyMatch(bool success, string extendedInfo) { }
    }
}
