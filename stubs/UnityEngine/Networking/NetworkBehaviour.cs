// Stand-in for the game engine's UNet object layer (NetworkBehaviour, NetworkIdentity,
// NetworkInstanceId, the SyncVar/Command/ClientRpc attributes, NetworkCRC), written from the calls
// in src/. Host mode in one process: a spawned object is both the server's and the local client's,
// SyncVars only mark dirty bits (no remote peer reads them), and commands and RPCs sent through
// SendCommandInternal/SendRPCInternal run their registered delegate here, at once.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SyncVarAttribute : Attribute { public string hook; }

    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute { public int channel = 0; }

    [AttributeUsage(AttributeTargets.Method)]
    public class ClientRpcAttribute : Attribute { public int channel = 0; }

    public class NetworkCRC
    {
        public static Dictionary<string, int> scripts { get; } = new Dictionary<string, int>();
        public static void RegisterBehaviour(string name, int channel) { scripts[name] = channel; }
    }

    [Serializable]
    public struct NetworkInstanceId : IEquatable<NetworkInstanceId>
    {
        readonly uint value;
        public NetworkInstanceId(uint value) { this.value = value; }
        public uint Value { get { return value; } }
        public bool IsEmpty() { return value == 0; }
        public static NetworkInstanceId Zero = new NetworkInstanceId(0);
        public static bool operator ==(NetworkInstanceId a, NetworkInstanceId b) { return a.value == b.value; }
        public static bool operator !=(NetworkInstanceId a, NetworkInstanceId b) { return a.value != b.value; }
        public bool Equals(NetworkInstanceId other) { return value == other.value; }
        public override bool Equals(object obj) { return obj is NetworkInstanceId o && o.value == value; }
        public override int GetHashCode() { return (int)value; }
        public override string ToString() { return value.ToString(); }
    }

    public sealed class NetworkIdentity : MonoBehaviour
    {
        [SerializeField] bool m_LocalPlayerAuthority;

        [NonSerialized] internal NetworkInstanceId id;
        [NonSerialized] internal bool spawned;
        [NonSerialized] internal bool sceneObject;
        [NonSerialized] internal bool localPlayer;
        [NonSerialized] internal short controllerId = -1;
        [NonSerialized] internal NetworkConnection toClient;
        [NonSerialized] internal NetworkConnection toServer;

        public NetworkInstanceId netId { get { return id; } }
        public bool localPlayerAuthority { get { return m_LocalPlayerAuthority; } set { m_LocalPlayerAuthority = value; } }
        public bool isServer { get { return spawned && NetworkServer.active; } }
        public bool isClient { get { return spawned && NetworkServer.localClientActive; } }
        public bool isLocalPlayer { get { return spawned && localPlayer && NetworkClient.active; } }
        public bool hasAuthority { get { return spawned && (m_LocalPlayerAuthority ? isLocalPlayer : isServer); } }
        public short playerControllerId { get { return controllerId; } }
        public NetworkConnection connectionToClient { get { return toClient; } }
        public NetworkConnection connectionToServer { get { return toServer; } }

        void OnDestroy() { NetworkServer.Forget(this); }

        internal void CallStartCallbacks()
        {
            NetworkBehaviour[] list = GetComponents<NetworkBehaviour>();
            if (isServer) foreach (NetworkBehaviour b in list) EngineRuntime.Guard(b.OnStartServer, b);
            if (isClient) foreach (NetworkBehaviour b in list) EngineRuntime.Guard(b.OnStartClient, b);
            if (hasAuthority) foreach (NetworkBehaviour b in list) EngineRuntime.Guard(b.OnStartAuthority, b);
            if (isLocalPlayer) foreach (NetworkBehaviour b in list) EngineRuntime.Guard(b.OnStartLocalPlayer, b);
        }

        internal void CallStartLocalPlayer()
        {
            foreach (NetworkBehaviour b in GetComponents<NetworkBehaviour>())
            {
                if (hasAuthority) EngineRuntime.Guard(b.OnStartAuthority, b);
                EngineRuntime.Guard(b.OnStartLocalPlayer, b);
            }
        }

        internal void CallNetworkDestroy()
        {
            foreach (NetworkBehaviour b in GetComponents<NetworkBehaviour>()) EngineRuntime.Guard(b.OnNetworkDestroy, b);
        }

        internal void Reset()
        {
            id = NetworkInstanceId.Zero;
            spawned = sceneObject = localPlayer = false;
            controllerId = -1;
            toClient = toServer = null;
        }
    }

    [RequireComponent(typeof(NetworkIdentity))]
    public class NetworkBehaviour : MonoBehaviour
    {
        public delegate void CmdDelegate(NetworkBehaviour obj, NetworkReader reader);

        static readonly Dictionary<int, (Type type, CmdDelegate func)> commands = new Dictionary<int, (Type, CmdDelegate)>();
        static readonly Dictionary<int, (Type type, CmdDelegate func)> rpcs = new Dictionary<int, (Type, CmdDelegate)>();

        [NonSerialized] uint dirtyBits;
        [NonSerialized] bool hookGuard;
        [NonSerialized] NetworkIdentity identity;

        NetworkIdentity View
        {
            get
            {
                if (identity == null) identity = GetComponent<NetworkIdentity>();
                return identity;
            }
        }

        public bool isServer { get { return View != null && View.isServer; } }
        public bool isClient { get { return View != null && View.isClient; } }
        public bool isLocalPlayer { get { return View != null && View.isLocalPlayer; } }
        public bool hasAuthority { get { return View != null && View.hasAuthority; } }
        public bool localPlayerAuthority { get { return View != null && View.localPlayerAuthority; } }
        public NetworkInstanceId netId { get { return View == null ? NetworkInstanceId.Zero : View.netId; } }
        public NetworkConnection connectionToClient { get { return View == null ? null : View.connectionToClient; } }
        public NetworkConnection connectionToServer { get { return View == null ? null : View.connectionToServer; } }
        public short playerControllerId { get { return View == null ? (short)-1 : View.playerControllerId; } }

        protected bool syncVarHookGuard { get { return hookGuard; } set { hookGuard = value; } }
        protected uint syncVarDirtyBits { get { return dirtyBits; } }
        public void SetDirtyBit(uint dirtyBit) { dirtyBits |= dirtyBit; }

        protected void SetSyncVar<T>(T value, ref T fieldValue, uint dirtyBit)
        {
            if (EqualityComparer<T>.Default.Equals(value, fieldValue)) return;
            SetDirtyBit(dirtyBit);
            fieldValue = value;
        }

        public virtual void OnStartServer() { }
        public virtual void OnStartClient() { }
        public virtual void OnStartLocalPlayer() { }
        public virtual void OnStartAuthority() { }
        public virtual void OnNetworkDestroy() { }
        public virtual bool OnSerialize(NetworkWriter writer, bool initialState) { return false; }
        public virtual void OnDeserialize(NetworkReader reader, bool initialState) { }
        public virtual int GetNetworkChannel() { return 0; }

        protected static void RegisterCommandDelegate(Type invokeClass, int cmdHash, CmdDelegate func) { commands[cmdHash] = (invokeClass, func); }
        protected static void RegisterRpcDelegate(Type invokeClass, int cmdHash, CmdDelegate func) { rpcs[cmdHash] = (invokeClass, func); }

        // The writer holds what the generated Call* methods write: a short (size), a short
        // (message type), the packed hash of the command or RPC, the netId, then the arguments.
        protected void SendCommandInternal(NetworkWriter writer, int channelId, string cmdName)
        {
            // Unlike UNet, which drops a command from an object that is neither the local player
            // nor under the client's authority and needs a ready client connection, this stub
            // checks only that a server runs in this process, and it ignores channelId where UNet
            // sends on that channel.
            if (!NetworkServer.active)
            {
                Debug.LogError("Command " + cmdName + " not sent: no server runs in this process");
                return;
            }
            RunLocally(writer, cmdName, commands);
        }

        protected void SendRPCInternal(NetworkWriter writer, int channelId, string rpcName)
        {
            if (!isServer)
            {
                Debug.LogWarning("ClientRpc " + rpcName + " called on un-spawned object: " + name);
                return;
            }
            // channelId is ignored here, while UNet sends the RPC on that channel to the object's
            // ready observers.
            if (NetworkServer.localClientActive) RunLocally(writer, rpcName, rpcs);
        }

        static void RunLocally(NetworkWriter writer, string callName, Dictionary<int, (Type type, CmdDelegate func)> table)
        {
            var reader = new NetworkReader(writer.ToArray());
            reader.ReadInt16();
            reader.ReadInt16();
            int hash = (int)reader.ReadPackedUInt32();
            NetworkInstanceId target = reader.ReadNetworkId();
            if (!table.TryGetValue(hash, out var invoker))
            {
                Debug.LogError("Found no receiver for " + callName + " [hash=" + hash + "]");
                return;
            }
            GameObject go = NetworkServer.FindLocalObject(target);
            if (go == null)
            {
                Debug.LogWarning("Instance not found when handling " + callName + " [netId=" + target + "]");
                return;
            }
            foreach (NetworkBehaviour b in go.GetComponents<NetworkBehaviour>())
            {
                if (!invoker.type.IsInstanceOfType(b)) continue;
                EngineRuntime.Guard(() => invoker.func(b, reader), b);
                return;
            }
            Debug.LogError("Found no behaviour for " + callName + " on " + go.name);
        }
    }
}
