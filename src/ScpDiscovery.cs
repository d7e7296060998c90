/*
 * Tracks rooms announced over Unity's NetworkDiscovery broadcasts. Each broadcast stores its
 * latest data under the sender address and resets that address's frame counter. LateUpdate ages
 * every counter and forgets an address after more than 50 frames without a broadcast.
 * ScpStartServer and ScpStartClient call Initialize before starting as server or client.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;

using Prototype.NetworkLobby;

public class ScpDiscovery : NetworkDiscovery
{
    ScpLobbyMainMenu mainMenu;

    Dictionary<string, string> receiveData = new Dictionary<string, string>();
    Dictionary<string, int> receiveDataIntUpdate = new Dictionary<string, int>();

    List<string> recelist = new List<string>();

    // Use this for initialization
    void Start()
    {
        mainMenu = GetComponent<ScpLobbyMainMenu>();
    }

    public override void OnReceivedBroadcast(string fromAddress, string data)
    {
        Debug.Log("NetworkDiscoveryCustom: " + fromAddress + "  " + data);
        if (!receiveData.ContainsKey(fromAddress))
        {
            receiveData[fromAddress] = data;
            receiveDataIntUpdate[fromAddress] = 0;
            recelist.Add(fromAddress);
        }
        else
        {
            if (receiveData[fromAddress] != data)
            {
                receiveData[fromAddress] = data;
            }
        }
        // Runs for new and known senders alike, so any broadcast restarts the 50-frame window.
        receiveDataIntUpdate[fromAddress] = 0;
    }

    void LateUpdate()
    {
        for(int i = 0; i < recelist.Count; i++)
        {
            receiveDataIntUpdate[recelist[i]]++;
            Debug.Log("aa:  " + receiveDataIntUpdate[recelist[i]]);
            // An address heard only once is dropped on the frame its counter reaches 51.
            if (receiveDataIntUpdate[recelist[i]] > 50)
            {
                receiveData.Remove(recelist[i]);
                receiveDataIntUpdate.Remove(recelist[i]);

                recelist.Remove(recelist[i]);
            }
        }
    }

    public void ScpStartServer()
    {
        Initialize();
        // Any running broadcast is stopped before starting as server.
        StopBroadcast();
        StartAsServer();
    }

    public void SetName(string nameOne, string nameTwo)
    {
        // Only nameTwo becomes the broadcast payload; nameOne is not used.
        broadcastData = nameTwo;
    }   

    public void ScpSetBroadcastData()
    {
        broadcastData = "hahahahah";
    }

    public void StartManagerClient()
    {
        
    }

    public void ScpStartClient()
    {
        Initialize();
        StartAsClient();
    }

    public void ScpStopClient()
    {
        StopBroadcast();
    }
}
