/*
 * Binds one player's settings to a spawned instance and controls that instance between rounds.
 * Setup must run first, once m_Instance is assigned. It caches the TankMovement, TankShooting,
 * TankHealth and TankSetup components that every other method uses, and pushes the player number,
 * local ID, colour and name onto them. SetupPlayer then treats local and remote copies
 * differently, and the enable, disable and Reset calls drive the cached components.
 */
using System;
using UnityEngine;

[Serializable]
public class GunPlayerManager
{
    public Color m_PlayerColor; 
    public Transform m_SpawnPoint;            
    [HideInInspector] public int m_PlayerNumber;              
    [HideInInspector] public GameObject m_Instance;           
    [HideInInspector] public GameObject m_TankRenderers;                    
    [HideInInspector] public int m_Wins;
    [HideInInspector] public string m_PlayerName;
    [HideInInspector] public int m_LocalPlayerID;
    [HideInInspector] public bool m_IsLocalPlayer;

    public TankMovement m_Movement;                      
    public TankShooting m_Shooting;                      
    public TankHealth m_Health;

    public TankSetup m_Setup;

    public void Setup()
    {
        m_Movement = m_Instance.GetComponent<TankMovement>();
        m_Shooting = m_Instance.GetComponent<TankShooting>();
        m_Health = m_Instance.GetComponent<TankHealth>();
        m_Setup = m_Instance.GetComponent<TankSetup>();

        m_TankRenderers = m_Health.m_TankRenderers;
        // Gives TankHealth a back-reference to this manager, so health code can reach the player's
        // settings.
        m_Health.m_Manager = this;

        m_Movement.m_PlayerNumber = m_PlayerNumber;
        m_Movement.m_LocalID = m_LocalPlayerID; 

        m_Shooting.m_PlayerNumber = m_PlayerNumber;
        m_Shooting.Networkm_localID = m_LocalPlayerID;

        m_Setup.Networkm_Color = m_PlayerColor;
        m_Setup.Networkm_PlayerName = m_PlayerName;
        m_Setup.Networkm_PlayerNumber = m_PlayerNumber;
        m_Setup.Networkm_LocalID = m_LocalPlayerID;
    }

    public void SetupPlayer()
    {
        Debug.Log("-------------------------GunPlayerManager SetupPlayer: " + m_IsLocalPlayer);
        if (m_IsLocalPlayer)
        {
            // The local copy keeps its camera under LookObject and hides its own soldier model.
            m_Instance.transform.Find("ExampleSoldier(fbx)").gameObject.SetActive(false);
        }
        else
        {
            m_Instance.transform.Find("ExampleSoldier(fbx)").gameObject.SetActive(true);
            // Remote copies lose their camera's AudioListener, their camera object and their input
            // controllers, so only the local copy hears and steers. Find must locate each named
            // child, or the chained call throws.
            GameObject.Destroy(m_Instance.transform.Find("LookObject/MainCamera").GetComponent<AudioListener>());
            m_Instance.transform.Find("LookObject").gameObject.SetActive(false);
            m_Instance.GetComponent<GyroPlayerNewController>().enabled = false;
            m_Instance.GetComponent<FpsController>().enabled = false;
        }
    }

    public void DisableControl()
    {
        m_Movement.enabled = false;
        m_Shooting.enabled = false;
    }

    public void EnableControl()
    {
        m_Movement.enabled = true;
        m_Shooting.enabled = true;
        
        m_Movement.ReEnableParticles();
    }

    public string GetName()
    {
        // Reads the name from TankSetup, not from m_PlayerName.
        return m_Setup.m_PlayerName;
    }

    public void SetLeader(bool leader)
    {
        m_Setup.SetLeader(leader);
    }

    public bool IsReady()
    {
        return m_Setup.m_IsReady;
    }

    public void Reset()
    {
        m_Movement.SetDefaults();
        m_Shooting.SetDefaults();
        m_Health.SetDefaults();

        // Only the side with authority over the movement component moves the rigidbody back to the
        // spawn point.
        if (m_Movement.hasAuthority)
        {
            m_Movement.m_Rigidbody.position = m_SpawnPoint.position;
            m_Movement.m_Rigidbody.rotation = m_SpawnPoint.rotation;
        }
    }
}
