/*
 * Networked player component that keeps a player's color, name, number, local ID, ready flag and
 * firing flag in step between server and clients, and relays shots. A client calls CallCmdFire or
 * CallCmdOnFire. On a host the command runs directly. A remote client instead writes the command
 * id and its netId and sends them, and the server dispatches through the handlers registered in
 * the static constructor. CmdOnFire writes the fire flag through its Network property, which flags
 * dirty bit 32 and, on a host, runs OnFireSync at once. OnSerialize and OnDeserialize then carry
 * each changed field, and OnFireSync applies the fire state to the owning player's weapon manager.
 */
using UnityEngine;
using UnityEngine.UI;


using System.Runtime.InteropServices;
using UnityEngine.Networking;

using UnityEngine.Networking.Match;

using Prototype.NetworkLobby;

public class GunBattlePlayerSetup : NetworkBehaviour {

    //Cached
	private Transform weaponManager;
    /// <summary>
    /// Found on the WeaponManager child in OnStartClient; OnFireSync starts firing through it, so
    /// it is unassigned until the client has started.
    /// </summary>
    private UnetFpsWeaponManager mFpsWeaponManager;
    public PlayerNetworkController playerNetworkController;

    /// <summary>
    /// While true, CmdFire drops shots and OnFireSync only sends the stop message.
    /// </summary>
    public bool isDead = false;

    /// <summary>
    /// Both ids are set and registered in the static constructor; CallCmdFire and CallCmdOnFire
    /// write them so the server can find the matching Invoke handler.
    /// </summary>
    private static int kCmdCmdFire;
    private static int kCmdCmdOnFire;

    public void Update()
    {
        
    }

    //Player setup
    [Header("UI")]
    public Text m_NameText;
    public GameObject m_Crown;

    [Space]
    [SyncVar][Header("Network")]
    public Color      m_Color;
    [SyncVar]
    public string     m_PlayerName;
    [SyncVar]
    public int        m_PlayerNumber;
    [SyncVar]
    public int        m_LocalID;
    [SyncVar]
    public bool       m_IsReady;
    /// <summary>
    /// The hook runs OnFireSync when a new value arrives from the server; the NetworkonFireBool
    /// setter also calls it directly on a host.
    /// </summary>
    [SyncVar(hook  = "OnFireSync")]
    public bool       onFireBool = false;
    //Is this the host?
    protected bool    m_isLeader;
    public override void OnStartClient()
    {
        base.OnStartClient();
        // The prefab must contain this exact child path: Find returns null when it is missing, and
        // the GetComponent call below then throws.
        weaponManager = transform.Find("LookObject/MainCamera/WeaponCamera/WeaponManager");
        mFpsWeaponManager = weaponManager.GetComponent<UnetFpsWeaponManager>();
        // Only a peer that is not the server registers the object with the lobby manager here; the
        // server instance skips this call.
        if (!isServer)
        {
            Debug.Log("!isServer");
            ScpLobbyManager.s_Singleton.AddTank(this.gameObject, m_PlayerNumber, m_Color, m_PlayerName, m_LocalID, isLocalPlayer);
        }
    }
    public override void OnNetworkDestroy()
    {
        // Removes this object from the game manager's list when its network object is destroyed on
        // this peer.
        GameManager.s_Instance.RemoveTank(this.gameObject);
    }

    /// <summary>
    /// Runs on the server. A dead player's shot is ignored; otherwise the game manager is asked to
    /// send the shot to clients.
    /// </summary>
    [Command]
    public void CmdFire(GameObject obj) {
        if (!isDead)
        {
            GameManager.s_Instance.CallRpcPlayerShoot(obj);
        }
    }

    [Command]
    public void CmdOnFire(bool onFire) {
        // Writing through the property rather than the field flags dirty bit 32, so the new value
        // is sent to clients and the host hook runs.
        NetworkonFireBool = onFire;
    }
    /// <summary>
    /// Only the local player's weapon reacts. True starts firing through the component, while
    /// false, or any value for a dead player, sends the stop message. On other players' copies the
    /// call only logs.
    /// </summary>
    void OnFireSync(bool onFire) {
        Debug.Log("onFire: " + onFire+" "+isLocalPlayer);
        if (isLocalPlayer && !isDead) {
            if (onFire) {
                mFpsWeaponManager.Fire(onFire);
            } else {
                weaponManager.SendMessage("Fire", false);
            }
        } else if (isLocalPlayer && isDead) {
            weaponManager.SendMessage("Fire", false);
        }
    }

    void UNetVersion(){}

    /// <summary>
    /// Each Network property pairs one SyncVar with one dirty bit: 1, 2, 4, 8, 16 and 32 in
    /// declaration order. Setting it through SetSyncVar flags that bit so OnSerialize writes the
    /// field on the next update.
    /// </summary>
    public Color Networkm_Color
    {
        get
        {
            return m_Color;
        }
        [param: In]
        set
        {
            SetSyncVar(value, ref m_Color, 1u);
        }
    }

    public string Networkm_PlayerName
    {
        get
        {
            return m_PlayerName;
        }
        [param: In]
        set
        {
            SetSyncVar(value, ref m_PlayerName, 2u);
        }
    }

    public int Networkm_PlayerNumber
    {
        get
        {
            return m_PlayerNumber;
        }
        [param: In]
        set
        {
            SetSyncVar(value, ref m_PlayerNumber, 4u);
        }
    }

    public int Networkm_LocalID
    {
        get
        {
            return m_LocalID;
        }
        [param: In]
        set
        {
            SetSyncVar(value, ref m_LocalID, 8u);
        }
    }

    public bool Networkm_IsReady
    {
        get
        {
            return m_IsReady;
        }
        [param: In]
        set
        {
            SetSyncVar(value, ref m_IsReady, 16u);
        }
    }

    public bool NetworkonFireBool
    {
        get
        {
            return onFireBool;
        }
        [param: In]
        set
        {
            bool flag = value;
            uint num = 32u;
            // On a host the hook is called here directly. The guard flag is held around the call
            // so that a hook writing this property again does not call itself.
            if (NetworkServer.localClientActive && !base.syncVarHookGuard)
            {
                base.syncVarHookGuard = true;
                OnFireSync(value);
                base.syncVarHookGuard = false;
            }
            this.SetSyncVar<bool>(flag, ref onFireBool, num);
        }
    }

    /// <summary>
    /// Server-side entry for a received CmdFire; it reads the GameObject argument in the order
    /// CallCmdFire wrote it. On a peer without an active server it only logs an error.
    /// </summary>
    protected static void InvokeCmdCmdFire(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdFire called on client.");
        }
        else
        {
            ((GunBattlePlayerSetup)obj).CmdFire(reader.ReadGameObject());
        }
    }

    protected static void InvokeCmdCmdOnFire(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdOnFire called on client.");
        }
        else
        {
            ((GunBattlePlayerSetup)obj).CmdOnFire(reader.ReadBoolean());
        }
    }

    /// <summary>
    /// A host calls CmdFire directly. A remote client writes the shorts 0 and 5, the command id,
    /// this object's netId and the argument, then sends them on channel 0.
    /// </summary>
    public void CallCmdFire(GameObject obj)
    {
        if (!NetworkClient.active)
        {
            UnityEngine.Debug.LogError("Command function CmdFire called on server.");
        }
        else if (isServer)
        {
            CmdFire(obj);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)GunBattlePlayerSetup.kCmdCmdFire);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(obj);
            this.SendCommandInternal(networkWriter, 0, "CmdFire");
        }
    }

    /// <summary>
    /// Works like CallCmdFire but carries a bool, which InvokeCmdCmdOnFire reads back with
    /// ReadBoolean.
    /// </summary>
    public void CallCmdOnFire(bool onFire)
    {
        if (!NetworkClient.active)
        {
            UnityEngine.Debug.LogError("Command function CmdOnFire called on server.");
        }
        else if (isServer)
        {
            CmdOnFire(onFire);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)GunBattlePlayerSetup.kCmdCmdOnFire);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(onFire);
            this.SendCommandInternal(networkWriter, 0, "CmdOnFire");
        }
    }

    /// <summary>
    /// Runs once before the type is first used. It stores each command id and maps it to its Invoke
    /// handler, so incoming commands for this behaviour can be dispatched.
    /// </summary>
    static GunBattlePlayerSetup() {
        GunBattlePlayerSetup.kCmdCmdFire = -1740442470;
        NetworkBehaviour.RegisterCommandDelegate(typeof(GunBattlePlayerSetup), GunBattlePlayerSetup.kCmdCmdFire, new NetworkBehaviour.CmdDelegate(GunBattlePlayerSetup.InvokeCmdCmdFire));

        GunBattlePlayerSetup.kCmdCmdOnFire = -1561958887;
        NetworkBehaviour.RegisterCommandDelegate(typeof(GunBattlePlayerSetup), GunBattlePlayerSetup.kCmdCmdOnFire, new NetworkBehaviour.CmdDelegate(GunBattlePlayerSetup.InvokeCmdCmdOnFire));

        NetworkCRC.RegisterBehaviour("GunBattlePlayerSetup", 0);
    }

    /// <summary>
    /// A full write sends all six fields in a fixed order and returns true. A delta write puts the
    /// dirty mask once, before the first changed field, then each changed field in bit order; for
    /// example, mask 6 writes the mask, the name, then the number. With nothing dirty, only the
    /// zero mask is written and false is returned.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        if (forceAll)
        {
            writer.Write(m_Color);
            writer.Write(m_PlayerName);
            writer.WritePackedUInt32((uint)m_PlayerNumber);
            writer.WritePackedUInt32((uint)m_LocalID);
            writer.Write(m_IsReady);
            writer.Write(onFireBool);
            return true;
        }
        bool flag = false;
        if ((base.syncVarDirtyBits & 1u) != 0u)
        {
            if (!flag)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                flag = true;
            }
            writer.Write(m_Color);
        }
        if ((base.syncVarDirtyBits & 2u) != 0u)
        {
            if (!flag)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                flag = true;
            }
            writer.Write(m_PlayerName);
        }
        if ((base.syncVarDirtyBits & 4u) != 0u)
        {
            if (!flag)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                flag = true;
            }
            writer.WritePackedUInt32((uint)m_PlayerNumber);
        }
        if ((base.syncVarDirtyBits & 8u) != 0u)
        {
            if (!flag)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                flag = true;
            }
            writer.WritePackedUInt32((uint)m_LocalID);
        }
        if ((base.syncVarDirtyBits & 16u) != 0u)
        {
            if (!flag)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                flag = true;
            }
            writer.Write(m_IsReady);
        }
        if ((base.syncVarDirtyBits & 32u) != 0u)
        {
            if (!flag)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                flag = true;
            }
            writer.Write(onFireBool);
        }
        if (!flag)
        {
            writer.WritePackedUInt32(base.syncVarDirtyBits);
        }
        return flag;
    }

    /// <summary>
    /// Must mirror OnSerialize. The initial state reads all six fields in the same order; an update
    /// reads the mask first, then only the fields whose bits are set, in the same bit order.
    /// </summary>
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        if (initialState)
        {
            m_Color = reader.ReadColor();
            m_PlayerName = reader.ReadString();
            m_PlayerNumber = (int)reader.ReadPackedUInt32();
            m_LocalID = (int)reader.ReadPackedUInt32();
            m_IsReady = reader.ReadBoolean();
            onFireBool = reader.ReadBoolean();
            return;
        }
        int num = (int)reader.ReadPackedUInt32();
        if ((num & 1) != 0)
        {
            m_Color = reader.ReadColor();
        }
        if ((num & 2) != 0)
        {
            m_PlayerName = reader.ReadString();
        }
        if ((num & 4) != 0)
        {
            m_PlayerNumber = (int)reader.ReadPackedUInt32();
        }
        if ((num & 8) != 0)
        {
            m_LocalID = (int)reader.ReadPackedUInt32();
        }
        if ((num & 16) != 0)
        {
            m_IsReady = reader.ReadBoolean();
        }
        if ((num & 32) != 0)
        {
            // The fire flag is handed to OnFireSync rather than stored in the field.
            OnFireSync(reader.ReadBoolean());
        }
    }
}
