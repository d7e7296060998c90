// Stand-in for the game engine's UNet connections and messages (NetworkConnection, PlayerController,
// NetworkMessage, MessageBase, MsgType, NetworkError, LogFilter), written from the calls in src/.
// No socket: the only link is the in-process pair between the server and the local client of a
// host; a message sent on one end is serialized and handled at the other end on a later frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public enum NetworkError
    {
        Ok = 0, WrongHost = 1, WrongConnection = 2, WrongChannel = 3, NoResources = 4, BadMessage = 5,
        Timeout = 6, MessageToLong = 7, WrongOperation = 8, VersionMismatch = 9, CRCMismatch = 10,
        DNSFailure = 11, UsageError = 12
    }

    public class LogFilter
    {
        public enum FilterLevel { Developer = 0, Debug = 1, Info = 2, Warn = 3, Error = 4, Fatal = 5 }
        public static int currentLogLevel = (int)FilterLevel.Info;
        public static bool logDev { get { return currentLogLevel <= (int)FilterLevel.Developer; } }
        public static bool logDebug { get { return currentLogLevel <= (int)FilterLevel.Debug; } }
        public static bool logInfo { get { return currentLogLevel <= (int)FilterLevel.Info; } }
        public static bool logWarn { get { return currentLogLevel <= (int)FilterLevel.Warn; } }
        public static bool logError { get { return currentLogLevel <= (int)FilterLevel.Error; } }
        public static bool logFatal { get { return currentLogLevel <= (int)FilterLevel.Fatal; } }
    }

    public class MsgType
    {
        public const short Rpc = 2;
        public const short Command = 5;
        public const short Highest = 47;
    }

    public abstract class MessageBase
    {
        public virtual void Deserialize(NetworkReader reader) { }
        public virtual void Serialize(NetworkWriter writer) { }
    }

    public delegate void NetworkMessageDelegate(NetworkMessage netMsg);

    public class NetworkMessage
    {
        public short msgType;
        public NetworkConnection conn;
        public NetworkReader reader;
        public int channelId;

        public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new() { return reader.ReadMessage<TMsg>(); }
    }

    public class PlayerController
    {
        public const int MaxPlayersPerClient = 32;
        public short playerControllerId = -1;
        public NetworkIdentity unetView;
        public GameObject gameObject;

        public PlayerController() { }
        internal PlayerController(GameObject go, short playerControllerId)
        {
            gameObject = go;
            unetView = go.GetComponent<NetworkIdentity>();
            this.playerControllerId = playerControllerId;
        }

        public bool IsValid { get { return playerControllerId != -1; } }
    }

    public class NetworkConnection
    {
        readonly Dictionary<short, NetworkMessageDelegate> handlers = new Dictionary<short, NetworkMessageDelegate>();
        internal NetworkConnection peer;
        internal bool serverSide;
        internal NetworkClient owner;

        public int connectionId = -1;
        public string address;
        public bool isReady;
        public bool isConnected { get; internal set; }
        public NetworkError lastError { get; internal set; }
        public List<PlayerController> playerControllers { get; internal set; } = new List<PlayerController>();

        public void RegisterHandler(short msgType, NetworkMessageDelegate handler) { handlers[msgType] = handler; }

        public virtual bool Send(short msgType, MessageBase msg)
        {
            if (!isConnected || peer == null)
            {
                if (LogFilter.logError) Debug.LogError("NetworkConnection.Send: connection " + connectionId + " is not connected");
                return false;
            }
            var writer = new NetworkWriter();
            msg.Serialize(writer);
            byte[] body = writer.ToArray();
            NetworkConnection to = peer;
            NetworkLoop.Later(() => to.Handle(msgType, body));
            return true;
        }

        void Handle(short msgType, byte[] body)
        {
            if (!isConnected) return;
            if (!handlers.TryGetValue(msgType, out NetworkMessageDelegate handler))
                handler = serverSide ? NetworkServer.FindHandler(msgType) : owner?.FindHandler(msgType);
            if (handler == null)
            {
                if (LogFilter.logError) Debug.LogError("Unknown message ID " + msgType + " connId:" + connectionId);
                return;
            }
            handler(new NetworkMessage { msgType = msgType, conn = this, reader = new NetworkReader(body) });
        }

        // Closes both ends; the manager hears of it on a later frame, as from the transport.
        public void Disconnect()
        {
            if (!isConnected) return;
            NetworkConnection server = serverSide ? this : peer;
            NetworkConnection client = serverSide ? peer : this;
            Close();
            NetworkLoop.Later(() => NetworkManager.LinkClosed(server, client, true));
        }

        internal void Close()
        {
            isConnected = false;
            isReady = false;
            if (peer != null) { peer.isConnected = false; peer.isReady = false; }
        }

        public override string ToString() { return "connectionId: " + connectionId + " address: " + address + " isReady: " + isReady; }
    }
}
