// Stand-in for the networking sample's TankShooting: the player's number, its synced id and the reset the round calls, written from the calls in src/.
using UnityEngine.Networking;

public class TankShooting : NetworkBehaviour
{
    public int m_PlayerNumber;

    [SyncVar]
    public int m_localID;

    public int Networkm_localID
    {
        get { return m_localID; }
        set { SetSyncVar(value, ref m_localID, 1u); }
    }

    // Nothing is charged or fired here, so there is nothing to reset.
    public void SetDefaults()
    {
    }
}
