// Stand-in for the networking sample's TankHealth: the renderers object, the back reference to the player's manager, and the reset the round calls, written from the calls in src/.
using UnityEngine;
using UnityEngine.Networking;

public class TankHealth : NetworkBehaviour
{
    public GameObject m_TankRenderers;

    // The project's GunPlayerManager (src/) sets itself here; it is only kept.
    public object m_Manager;

    // Shows the tank again.
    public void SetDefaults()
    {
        if (m_TankRenderers != null) m_TankRenderers.SetActive(true);
    }
}
