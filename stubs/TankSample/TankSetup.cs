// Stand-in for the networking sample's TankSetup: the player's synced colour, name, number, id and ready flag, and the leader mark, written from the calls in src/.
using UnityEngine;
using UnityEngine.Networking;

public class TankSetup : NetworkBehaviour
{
    [SyncVar]
    public Color m_Color;
    [SyncVar]
    public string m_PlayerName;
    [SyncVar]
    public int m_PlayerNumber;
    [SyncVar]
    public int m_LocalID;
    [SyncVar]
    public bool m_IsReady;

    public bool IsLeader { get; private set; }

    public Color Networkm_Color
    {
        get { return m_Color; }
        set { SetSyncVar(value, ref m_Color, 1u); }
    }

    public string Networkm_PlayerName
    {
        get { return m_PlayerName; }
        set { SetSyncVar(value, ref m_PlayerName, 2u); }
    }

    public int Networkm_PlayerNumber
    {
        get { return m_PlayerNumber; }
        set { SetSyncVar(value, ref m_PlayerNumber, 4u); }
    }

    public int Networkm_LocalID
    {
        get { return m_LocalID; }
        set { SetSyncVar(value, ref m_LocalID, 8u); }
    }

    public void SetLeader(bool leader)
    {
        IsLeader = leader;
    }
}
