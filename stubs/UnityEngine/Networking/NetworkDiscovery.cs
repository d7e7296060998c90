// Stand-in for the game engine's UNet NetworkDiscovery, written from the calls in src/. It keeps
// the broadcast settings and the running state; no socket is opened, so nothing is broadcast and
// OnReceivedBroadcast is never called.
namespace UnityEngine.Networking
{
    public class NetworkDiscovery : MonoBehaviour
    {
        public int broadcastPort = 47777;
        public int broadcastKey = 2222;
        public string broadcastData = "HELLO";

        public bool running { get; private set; }
        public bool isServer { get; private set; }
        public bool isClient { get; private set; }
        bool initialized;

        public bool Initialize()
        {
            if (broadcastData.Length >= 1024)
            {
                Debug.LogError("NetworkDiscovery Initialize - data too large. max is 1024");
                return false;
            }
            initialized = true;
            return true;
        }

        public bool StartAsServer() { return Begin(true); }
        public bool StartAsClient() { return Begin(false); }

        bool Begin(bool asServer)
        {
            if (!initialized)
            {
                Debug.LogError("NetworkDiscovery not initialized");
                return false;
            }
            if (running)
            {
                Debug.LogWarning("NetworkDiscovery already running");
                return false;
            }
            running = true;
            isServer = asServer;
            isClient = !asServer;
            return true;
        }

        public void StopBroadcast()
        {
            running = false;
            isServer = false;
            isClient = false;
        }

        public virtual void OnReceivedBroadcast(string fromAddress, string data) { }
    }
}
