// Stand-in for the game engine's UNet NetworkServer, NetworkClient and ClientScene, written from
// the calls in src/. Host mode in one process: the server's object table is also the local
// client's, the local client reaches the server through an in-process connection pair, and no
// socket is opened.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace UnityEngine.Networking
{
    // Runs network work on a later frame (after the frame's Update and coroutines).
    internal static class NetworkLoop
    {
        static readonly List<(int frame, Action action)> queue = new List<(int, Action)>();
        static bool hooked;

        internal static void Later(Action action)
        {
            if (!hooked)
            {
                hooked = true;
                EngineRuntime.AfterUpdate += Run;
            }
            queue.Add((Time.frameCount, action));
        }

        static void Run()
        {
            foreach (var item in queue.ToArray())
            {
                if (item.frame >= Time.frameCount) continue;
                queue.Remove(item);
                EngineRuntime.Guard(item.action, null);
            }
        }
    }

    public sealed class NetworkServer
    {
        static readonly List<NetworkConnection> conns = new List<NetworkConnection>();
        static readonly Dictionary<short, NetworkMessageDelegate> handlers = new Dictionary<short, NetworkMessageDelegate>();
        internal static readonly Dictionary<NetworkInstanceId, NetworkIdentity> spawned = new Dictionary<NetworkInstanceId, NetworkIdentity>();
        internal static NetworkConnection localConnection;
        static uint nextNetId = 1;

        public static bool active { get; private set; }
        public static bool localClientActive { get { return active && localConnection != null && localConnection.isConnected; } }
        public static ReadOnlyCollection<NetworkConnection> connections { get { return conns.AsReadOnly(); } }
        public static Dictionary<NetworkInstanceId, NetworkIdentity> objects { get { return spawned; } }

        /// <summary>
        /// Listen takes no port and only marks the server active, so no port is bound and nothing
        /// caps the number of connections. UNet's Listen binds a port and returns false when it
        /// cannot.
        /// </summary>
        internal static void Listen() { active = true; }

        internal static void AddLocalConnection(NetworkConnection conn)
        {
            localConnection = conn;
            conns.Add(conn);
        }

        internal static void RemoveConnection(NetworkConnection conn)
        {
            conns.Remove(conn);
            if (localConnection == conn) localConnection = null;
        }

        public static void RegisterHandler(short msgType, NetworkMessageDelegate handler) { handlers[msgType] = handler; }
        internal static NetworkMessageDelegate FindHandler(short msgType) { return handlers.TryGetValue(msgType, out NetworkMessageDelegate h) ? h : null; }

        public static bool SendToAll(short msgType, MessageBase msg)
        {
            bool ok = true;
            foreach (NetworkConnection c in conns.ToArray()) ok &= c.Send(msgType, msg);
            return ok;
        }

        public static GameObject FindLocalObject(NetworkInstanceId netId)
        {
            return spawned.TryGetValue(netId, out NetworkIdentity id) && id != null ? id.gameObject : null;
        }

        static NetworkIdentity Identity(GameObject obj, string caller)
        {
            NetworkIdentity id = obj == null ? null : obj.GetComponent<NetworkIdentity>();
            if (id == null) Debug.LogError(caller + ": " + (obj == null ? "null object" : obj.name + " has no NetworkIdentity"));
            return id;
        }

        static void Register(NetworkIdentity id, bool sceneObject)
        {
            id.id = new NetworkInstanceId(nextNetId++);
            id.spawned = true;
            id.sceneObject = sceneObject;
            spawned[id.id] = id;
        }

        public static void Spawn(GameObject obj)
        {
            if (!active)
            {
                Debug.LogError("SpawnObject for " + obj + ", NetworkServer is not active. Cannot spawn objects without an active server.");
                return;
            }
            NetworkIdentity id = Identity(obj, "Spawn");
            if (id == null || id.spawned) return;
            Register(id, false);
            id.CallStartCallbacks();
        }

        // Spawns the active scene objects that carry a NetworkIdentity (on start and scene change).
        public static bool SpawnObjects()
        {
            if (!active) return false;
            var found = new List<NetworkIdentity>();
            // Objects that are inactive in the hierarchy are skipped and stay unspawned. UNet's
            // SpawnObjects first activates disabled scene objects and then spawns them.
            foreach (Component c in EngineRuntime.AllComponents())
                if (c is NetworkIdentity id && !id.spawned && id.gameObject.activeInHierarchy) found.Add(id);
            foreach (NetworkIdentity id in found) Register(id, true);
            foreach (NetworkIdentity id in found) id.CallStartCallbacks();
            return true;
        }

        public static void Destroy(GameObject obj)
        {
            if (obj == null) return;
            NetworkIdentity id = obj.GetComponent<NetworkIdentity>();
            if (id != null && id.spawned)
            {
                id.CallNetworkDestroy();
                spawned.Remove(id.id);
                id.Reset();
            }
            Object.Destroy(obj);
        }

        internal static void Forget(NetworkIdentity id)
        {
            if (spawned.TryGetValue(id.id, out NetworkIdentity found) && ReferenceEquals(found, id)) spawned.Remove(id.id);
        }

        static void SetOwner(NetworkConnection conn, NetworkIdentity id, short playerControllerId)
        {
            bool wasLocal = id.spawned && id.localPlayer;
            id.controllerId = playerControllerId;
            id.toClient = conn;
            id.localPlayer = conn == localConnection;
            id.toServer = id.localPlayer ? conn.peer : null;
            if (!id.spawned)
            {
                Register(id, false);
                id.CallStartCallbacks();
            }
            else if (id.localPlayer && !wasLocal) id.CallStartLocalPlayer();
        }

        public static bool AddPlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            NetworkIdentity id = Identity(player, "AddPlayer");
            if (id == null) return false;
            if (conn.playerControllers.Exists(p => p.playerControllerId == playerControllerId && p.gameObject != null))
            {
                Debug.LogError("AddPlayer: player object already exists for playerControllerId of " + playerControllerId);
                return false;
            }
            conn.playerControllers.RemoveAll(p => p.playerControllerId == playerControllerId);
            conn.playerControllers.Add(new PlayerController(player, playerControllerId));
            SetOwner(conn, id, playerControllerId);
            return true;
        }

        // The old player object stays spawned and owned by the connection (as a lobby player does).
        public static bool ReplacePlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            NetworkIdentity id = Identity(player, "ReplacePlayer");
            if (id == null) return false;
            conn.playerControllers.RemoveAll(p => p.playerControllerId == playerControllerId);
            conn.playerControllers.Add(new PlayerController(player, playerControllerId));
            SetOwner(conn, id, playerControllerId);
            return true;
        }

        public static void DestroyPlayersForConnection(NetworkConnection conn)
        {
            foreach (PlayerController pc in conn.playerControllers.ToArray())
                if (pc.gameObject != null) Destroy(pc.gameObject);
            conn.playerControllers.Clear();
            foreach (NetworkIdentity id in spawned.Values.ToArray())
                if (id != null && id.toClient == conn) Destroy(id.gameObject);
        }

        /// <summary>
        /// Only the flag is set. UNet's SetClientReady also spawns the server's existing objects on
        /// that client; here the local client reads the server's table directly through
        /// ClientScene.objects.
        /// </summary>
        public static void SetClientReady(NetworkConnection conn) { conn.isReady = true; }

        public static void SetAllClientsNotReady()
        {
            foreach (NetworkConnection c in conns) c.isReady = false;
            if (localClientActive) ClientScene.ready = false;
        }

        // Network-destroys every spawned object: spawned prefabs go away, scene objects stay.
        public static void Shutdown()
        {
            foreach (NetworkIdentity id in spawned.Values.ToArray())
            {
                if (id == null) continue;
                id.CallNetworkDestroy();
                if (!id.sceneObject) Object.Destroy(id.gameObject);
                id.Reset();
            }
            spawned.Clear();
            foreach (NetworkConnection c in conns.ToArray()) c.Close();
            conns.Clear();
            localConnection = null;
            active = false;
        }
    }

    public class NetworkClient
    {
        static readonly List<NetworkClient> clients = new List<NetworkClient>();
        readonly Dictionary<short, NetworkMessageDelegate> handlers = new Dictionary<short, NetworkMessageDelegate>();

        public static bool active { get; private set; }
        public static List<NetworkClient> allClients { get { return clients; } }

        public NetworkConnection connection { get; internal set; }
        public bool isConnected { get { return connection != null && connection.isConnected; } }

        public NetworkClient()
        {
            clients.Add(this);
            active = true;
        }

        public void RegisterHandler(short msgType, NetworkMessageDelegate handler) { handlers[msgType] = handler; }
        internal NetworkMessageDelegate FindHandler(short msgType) { return handlers.TryGetValue(msgType, out NetworkMessageDelegate h) ? h : null; }

        public bool Send(short msgType, MessageBase msg)
        {
            if (connection == null) { Debug.LogError("NetworkClient Send with no connection"); return false; }
            return connection.Send(msgType, msg);
        }

        // A local client that leaves closes the link; the server hears of it on a later frame.
        public void Shutdown()
        {
            if (isConnected)
            {
                NetworkConnection server = connection.peer;
                connection.Close();
                NetworkLoop.Later(() => NetworkManager.LinkClosed(server, null, false));
            }
            clients.Remove(this);
            active = clients.Count > 0;
        }
    }

    public class ClientScene
    {
        static List<PlayerController> players = new List<PlayerController>();
        static readonly Dictionary<NetworkInstanceId, NetworkIdentity> none = new Dictionary<NetworkInstanceId, NetworkIdentity>();

        public static List<PlayerController> localPlayers { get { return players; } }
        public static bool ready { get; internal set; }
        public static NetworkConnection readyConnection { get; private set; }
        /// <summary>
        /// Without an active local link this gives an empty table, so a client with no server in
        /// this process sees no objects. A UNet client keeps its own table, filled by spawn
        /// messages.
        /// </summary>
        public static Dictionary<NetworkInstanceId, NetworkIdentity> objects { get { return NetworkServer.localClientActive ? NetworkServer.spawned : none; } }

        // The local client and the server share one player list, since they hold the same objects.
        internal static void Connected(NetworkConnection conn) { players = conn.playerControllers; }

        internal static void Clear()
        {
            players = new List<PlayerController>();
            ready = false;
            readyConnection = null;
        }

        public static GameObject FindLocalObject(NetworkInstanceId netId)
        {
            return objects.TryGetValue(netId, out NetworkIdentity id) && id != null ? id.gameObject : null;
        }

        public static bool Ready(NetworkConnection conn)
        {
            if (ready)
            {
                Debug.LogError("A connection has already been set as ready. There can only be one.");
                return false;
            }
            if (conn == null || !conn.isConnected)
            {
                Debug.LogError("Ready() called with invalid connection object: conn=" + conn);
                return false;
            }
            ready = true;
            readyConnection = conn;
            conn.isReady = true;
            NetworkManager.ServerReady(conn.peer);
            return true;
        }

        public static bool AddPlayer(short playerControllerId) { return AddPlayer(null, playerControllerId); }
        public static bool AddPlayer(NetworkConnection readyConn, short playerControllerId)
        {
            if (playerControllerId < 0 || playerControllerId >= PlayerController.MaxPlayersPerClient)
            {
                Debug.LogError("ClientScene::AddPlayer: playerControllerId of " + playerControllerId + " is out of range");
                return false;
            }
            if (!ready && (readyConn == null || !Ready(readyConn)))
            {
                Debug.LogError("Must call AddPlayer() with a connection the first time to become ready.");
                return false;
            }
            if (players.Exists(p => p.playerControllerId == playerControllerId && p.gameObject != null))
            {
                Debug.LogWarning("ClientScene::AddPlayer: playerControllerId of " + playerControllerId + " already in use.");
                return false;
            }
            NetworkManager.ServerAddPlayer(readyConnection.peer, playerControllerId);
            return true;
        }

        public static bool RemovePlayer(short playerControllerId)
        {
            PlayerController pc = players.Find(p => p.playerControllerId == playerControllerId && p.gameObject != null);
            if (pc == null || readyConnection == null)
            {
                Debug.LogError("Failed to find player ID " + playerControllerId);
                return false;
            }
            NetworkManager.ServerRemovePlayer(readyConnection.peer, pc);
            players.Remove(pc);
            return true;
        }
    }
}
