/*
 * Singleton that passes each incoming packet to two sets of subscribers in turn: first the
 * serverbyteEvent event, then the serverbyteDelete delegate.
 */
using UnityEngine;
using System;


public class ScpNetworkDataHandler : MonoBehaviour {

    public static ScpNetworkDataHandler Instance;
    public String data = String.Empty;
    private byte[] byteData = new byte[1024];
    public delegate void VoidByteEvent(string ip, byte[] data);
    public event VoidByteEvent serverbyteEvent;
    public VoidByteEvent serverbyteDelete;

    void Awake() {
        // Set in Awake, so the last instance to wake becomes Instance.
        Instance = this;
    }

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Keeps the latest packet in byteData, then calls each subscriber with the sender IP and the
    /// bytes; the null checks skip a set with no subscribers.
    /// </summary>
    public void NetworkByteData(String ipAddress, byte[] byteData) {
        this.byteData = byteData;
        Debug.Log(byteData);

        if (serverbyteEvent != null) {
            serverbyteEvent(ipAddress, byteData);
        }
        if (serverbyteDelete != null) {
            serverbyteDelete(ipAddress, byteData);
        }
    }
    
}
