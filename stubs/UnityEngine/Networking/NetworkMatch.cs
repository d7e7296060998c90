// Stand-in for the game engine's UNet matchmaking (NetworkMatch, MatchInfo, MatchInfoSnapshot and
// the NetworkID/NodeID types), written from the calls in src/. The matchmaking service is never
// contacted: every request answers on the next frame with success = false.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking.Types;

namespace UnityEngine.Networking.Types
{
    public enum NetworkID : ulong { Invalid = ulong.MaxValue }
    public enum NodeID : ushort { Invalid = 0 }
}

namespace UnityEngine.Networking.Match
{
    public class MatchInfo
    {
        public string address { get; set; }
        public int port { get; set; }
        public NetworkID networkId { get; set; } = NetworkID.Invalid;
        public NodeID nodeId { get; set; } = NodeID.Invalid;
    }

    public class MatchInfoSnapshot
    {
        public NetworkID networkId { get; set; } = NetworkID.Invalid;
        public string name { get; set; }
        public int maxSize { get; set; }
        public int currentSize { get; set; }
    }

    public class NetworkMatch : MonoBehaviour
    {
        public delegate void BasicResponseDelegate(bool success, string extendedInfo);
        public delegate void DataResponseDelegate<T>(bool success, string extendedInfo, T responseData);

        const string Unavailable = "The matchmaking service is not reachable from this machine";

        public Coroutine CreateMatch(string matchName, uint matchSize, bool matchAdvertise, string matchPassword, string publicClientAddress,
            string privateClientAddress, int eloScoreForMatch, int requestDomain, DataResponseDelegate<MatchInfo> callback)
        {
            // All arguments are ignored, and the callback gets success false with a null
            // MatchInfo, so a handler such as OnMatchCreate never reaches its success branch. In
            // UNet, a reachable service answers with the created match.
            return Fail(() => callback?.Invoke(false, Unavailable, null));
        }

        public Coroutine ListMatches(int startPageNumber, int resultPageSize, string matchNameFilter, bool filterOutPrivateMatchesFromResults,
            int eloScoreTarget, int requestDomain, DataResponseDelegate<List<MatchInfoSnapshot>> callback)
        {
            return Fail(() => callback?.Invoke(false, Unavailable, null));
        }

        public Coroutine JoinMatch(NetworkID netId, string matchPassword, string publicClientAddress, string privateClientAddress,
            int eloScoreForClient, int requestDomain, DataResponseDelegate<MatchInfo> callback)
        {
            return Fail(() => callback?.Invoke(false, Unavailable, null));
        }

        public Coroutine DestroyMatch(NetworkID netId, int requestDomain, BasicResponseDelegate callback)
        {
            return Fail(() => callback?.Invoke(false, Unavailable));
        }

        public Coroutine DropConnection(NetworkID netId, NodeID dropNodeId, int requestDomain, BasicResponseDelegate callback)
        {
            return Fail(() => callback?.Invoke(false, Unavailable));
        }

        Coroutine Fail(Action answer) { return StartCoroutine(AnswerNextFrame(answer)); }

        IEnumerator AnswerNextFrame(Action answer)
        {
            yield return null;
            answer();
        }
    }
}
