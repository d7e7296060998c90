// Stand-in for the networking sample's TankMovement: the player's number and id, its body, and the resets the round calls, written from the calls in src/.
using UnityEngine;
using UnityEngine.Networking;

public class TankMovement : NetworkBehaviour
{
    public int m_PlayerNumber;
    public int m_LocalID;
    public Rigidbody m_Rigidbody;

    void Awake()
    {
        if (m_Rigidbody == null) m_Rigidbody = (Rigidbody)gameObject.GetComponentNoCreate(typeof(Rigidbody));
    }

    // Stops the body.
    public void SetDefaults()
    {
        if (m_Rigidbody == null) return;
        m_Rigidbody.velocity = Vector3.zero;
        m_Rigidbody.angularVelocity = Vector3.zero;
    }

    // Restarts the tank's particle effects after it was moved.
    public void ReEnableParticles()
    {
        foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>()) particles.Play();
    }
}
