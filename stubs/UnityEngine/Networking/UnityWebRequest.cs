// Stand-in for the game engine's UnityWebRequest, written from the calls in src/. No socket or HTTP
// connection is ever opened: a request is answered in-process by a responder the host registers in
// UnityWebRequest.Responders (keyed by URL prefix); with none for its URL it fails like an
// unreachable host. Either way it completes on a later frame.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public virtual void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandler : IDisposable
    {
        public virtual byte[] data { get { return null; } }
        public virtual string text { get { return null; } }
        internal virtual void Receive(byte[] body) { }
        public virtual void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        byte[] received;
        public override byte[] data { get { return received; } }
        public override string text { get { return received == null ? null : Encoding.UTF8.GetString(received); } }
        internal override void Receive(byte[] body) { received = body; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        // The in-process servers: the responder with the longest URL prefix that the request's URL
        // starts with answers it with a status code and a body. The host fills this.
        public static readonly Dictionary<string, Func<UnityWebRequest, (long code, string body)>> Responders =
            new Dictionary<string, Func<UnityWebRequest, (long code, string body)>>();

        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        UnityWebRequestAsyncOperation operation;
        bool disposed;

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isError { get { return isNetworkError; } }
        public bool isHttpError { get { return !isNetworkError && responseCode >= 400; } }
        public bool isDone { get { return operation != null && operation.isDone; } }

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public void SetRequestHeader(string name, string value) { headers[name] = value; }
        public string GetRequestHeader(string name) { return headers.TryGetValue(name, out string v) ? v : null; }

        public AsyncOperation Send() { return SendWebRequest(); }
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its method cannot be changed");
            operation = new UnityWebRequestAsyncOperation { webRequest = this };
            NetworkLoop.Later(Answer);
            return operation;
        }

        void Answer()
        {
            if (disposed) return;
            Func<UnityWebRequest, (long code, string body)> responder = FindResponder(url);
            if (responder == null)
            {
                isNetworkError = true;
                error = "Cannot resolve destination host";
            }
            else
            {
                (long code, string body) reply;
                // A responder that throws is logged and answered here as status 500 with an empty
                // body, a path Unity's request does not have, since its answer comes from a real
                // server.
                try { reply = responder(this); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    reply = (500, null);
                }
                responseCode = reply.code;
                // The error text here holds only the status code, without the reason phrase that
                // Unity's error string carries for an HTTP failure.
                if (reply.code >= 400) error = "HTTP/1.1 " + reply.code;
                downloadHandler?.Receive(reply.body == null ? new byte[0] : Encoding.UTF8.GetBytes(reply.body));
            }
            operation.Complete();
        }

        static Func<UnityWebRequest, (long code, string body)> FindResponder(string url)
        {
            string best = null;
            foreach (string prefix in Responders.Keys)
                if (url != null && url.StartsWith(prefix, StringComparison.Ordinal) && (best == null || prefix.Length > best.Length))
                    best = prefix;
            return best == null ? null : Responders[best];
        }

        // Disposing a request still in flight aborts it.
        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            if (operation != null && !operation.isDone)
            {
                isNetworkError = true;
                error = "Request aborted";
                operation.Complete();
            }
            uploadHandler?.Dispose();
            downloadHandler?.Dispose();
        }
    }
}
