using System;
using System.Collections.Generic;
using Net;
using UnityEngine;

public class MsgDistribution
{
    // Datagrams queued by the socket thread (msgList, the sender in msgIpList at the same index)
    // are handed out in Update, on the main thread: each frame (ushort length, int type id, body)
    // goes to the listeners of its type id as (sender ip, body).
    public delegate void Delegate(string ip, byte[] data);

    // The socket thread only adds; Add and the reads in Update take the list's lock.
    public class LockedList<T> : List<T>
    {
        public new void Add(T item) { lock (this) base.Add(item); }
    }

    public LockedList<byte[]> msgList = new LockedList<byte[]>();
    public LockedList<string> msgIpList = new LockedList<string>();

    readonly Dictionary<int, Delegate> listeners = new Dictionary<int, Delegate>();
    readonly Dictionary<int, Delegate> onceListeners = new Dictionary<int, Delegate>();

    // Only the datagrams queued before this call are handled, so a reply sent from a handler
    // waits for the next frame.
    public void Update()
    {
        int count;
        lock (msgList) lock (msgIpList) count = Math.Min(msgList.Count, msgIpList.Count);
        for (int i = 0; i < count; i++)
        {
            byte[] data;
            string ip;
            lock (msgList) lock (msgIpList)
            {
                data = msgList[0];
                ip = msgIpList[0];
                msgList.RemoveAt(0);
                msgIpList.RemoveAt(0);
            }
            Dispatch(ip, data);
        }
    }

    void Dispatch(string ip, byte[] data)
    {
        int typeId;
        byte[] body;
        try
        {
            ByteBuffer buffer = new ByteBuffer(data);
            buffer.ReadShort();
            typeId = buffer.ReadInt();
            body = buffer.ReadBytes();
        }
        catch (Exception)
        {
            Debug.LogWarning("MsgDistribution: dropped a malformed datagram of " + data.Length + " bytes from " + ip);
            return;
        }
        if (onceListeners.TryGetValue(typeId, out Delegate once))
        {
            onceListeners.Remove(typeId);
            once(ip, body);
        }
        if (listeners.TryGetValue(typeId, out Delegate handlers) && handlers != null) handlers(ip, body);
    }

    public void AddListener(int typeId, Delegate cb)
    {
        listeners.TryGetValue(typeId, out Delegate d);
        listeners[typeId] = d + cb;
    }

    public void DelListener(int typeId, Delegate cb)
    {
        if (listeners.TryGetValue(typeId, out Delegate d)) listeners[typeId] = d - cb;
    }

    public void AddOnceListener(int typeId, Delegate cb)
    {
        onceListeners.TryGetValue(typeId, out Delegate d);
        onceListeners[typeId] = d + cb;
    }
}
