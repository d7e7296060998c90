/*
 * Keeps one networked player in step across the host and clients. A CallCmd method either runs the
 * command directly on a host or writes it into a command message for the server; the static
 * constructor registers a reader per command id, and that reader's argument order must match the
 * writer. On the server, commands set the Network properties, which mark the SyncVar's dirty bit
 * and, on a host, run its hook at once. The hooks refresh the name label, blood bar, body
 * animation and shown weapon. SetBlood reports a death once, and PlayerToLife undoes it.
 */
using System;
using System.Collections.Generic;
using Prototype.NetworkLobby;
using UnityEngine;
using UnityEngine.Networking;

public class PlayerNetworkController : NetworkBehaviour
{
    // Name, blood, body animation and weapon are set on the server (by the player's commands) and
    // shown on every copy; kills and deaths are counted on every copy by GameManager.RpcPlayerDead.
    [SyncVar(hook = "OnMyName")] public string myName = string.Empty;
    [SyncVar(hook = "OnCurrentBlood")] public float currentBlood;
    [SyncVar(hook = "OnAnimationName")] public string currentAnimation = string.Empty;
    [SyncVar] public string blendedAnimation = string.Empty;
    [SyncVar(hook = "OnWeaponName")] public string currentWeapon = string.Empty;

    public int killNum;
    public int beKillNum;
    public bool isConnect;
    // The colliders a shot can hit (tagged Boss on this device's own player, Enemy on the others).
    public List<GameObject> hitObject = new List<GameObject>();
    // The third-person body and weapons the other players see.
    public Animation bodyAnimation;
    public UnetCharacterAnimation characterAnimation;
    public List<UnetFpsThirdPersonWeapon> thirdPersonWeapons = new List<UnetFpsThirdPersonWeapon>();

    private GameManager gameManager;
    private float hasBlood;
    private bool isDead;

    /// <summary>
    /// Uses the manager passed to SetGameManager and otherwise falls back to
    /// GameManager.s_Instance. Each caller checks for null, so with neither set, the commands and
    /// the death report do nothing.
    /// </summary>
    private GameManager Manager { get { return gameManager != null ? gameManager : GameManager.s_Instance; } }

    public void SetGameManager(GameManager manager) { gameManager = manager; }

    // The local player takes the name typed in the lobby.
    public void SetName()
    {
        // Only the local player sends its name, and only when the lobby singleton exists. Other
        // copies get the name through the myName SyncVar and OnMyName.
        if (isLocalPlayer && ScpLobbyManager.s_Singleton != null) CallCmdSetName(ScpLobbyManager.s_Singleton.GetMyName());
    }

    // The full blood a player starts and comes back with.
    public void SetHasBlood(float blood) { hasBlood = blood; }

    // Server: a hit takes damage off the blood; at zero the player is dead until GameManager's
    // countdown brings it back.
    public void SetBlood(float damage)
    {
        // Once the player is dead, further hits are ignored until PlayerToLife clears the flag, so
        // each death is reported only once.
        if (isDead) return;
        // Blood is clamped at zero: blood 30 hit for 50 becomes 0, not -20. The setter marks the
        // new value for sending.
        NetworkcurrentBlood = Mathf.Max(0f, currentBlood - damage);
        if (currentBlood > 0f) return;
        // The flag is set before GameManager is told, so a hit arriving during that call is
        // already ignored.
        isDead = true;
        if (Manager != null) Manager.CallRpcPlayerComeBackLife(gameObject);
    }

    public bool GetIsDead() { return isDead; }

    public void PlayerToLife(Vector3 position)
    {
        transform.position = position;
        isDead = false;
        // The setup component keeps its own dead flag, which is cleared here too.
        GunBattlePlayerSetup setup = GetComponent<GunBattlePlayerSetup>();
        if (setup != null) setup.isDead = false;
        // Only the server writes the SyncVar. Clients get the full blood back through it and its
        // hook.
        if (isServer) NetworkcurrentBlood = hasBlood;
    }

    // Plays the hands pose of the weapon now held (the character animation sends it as a command).
    public void CharacterAnimationBlend()
    {
        if (characterAnimation != null) characterAnimation.ThirdPersonWeaponControl();
    }

    public UnetFpsThirdPersonWeapon GetCurrentActiveWeapon()
    {
        // List.Find gives null when no weapon's name matches currentWeapon, for example before any
        // weapon has been set.
        return thirdPersonWeapons.Find(w => w != null && w.weaponName == currentWeapon);
    }

    void OnMyName(string value)
    {
        GunBattlePlayerSetup setup = GetComponent<GunBattlePlayerSetup>();
        if (setup != null && setup.m_NameText != null) setup.m_NameText.text = value;
    }

    void OnCurrentBlood(float value)
    {
        GunBattleNetworkPlayerBlood bar = GetComponent<GunBattleNetworkPlayerBlood>();
        // The bar is only updated once its bloodValue is non-zero.
        if (bar != null && bar.bloodValue != 0) bar.SetBloodBox(value);
        // Only the owning device posts GUNCURRENTBLOOD with the new value.
        if (isLocalPlayer) Facadex.Instance.SendNotification("GUNCURRENTBLOOD", value);
    }

    void OnAnimationName(string value)
    {
        // The local player's own body is not cross-faded. On every other copy the body blends into
        // the new clip over 0.2 seconds.
        if (bodyAnimation != null && !isLocalPlayer) bodyAnimation.CrossFade(value, 0.2f);
    }

    void OnWeaponName(string value)
    {
        // Every weapon whose name equals the value is shown and the rest are hidden. A name with
        // no match hides them all.
        foreach (UnetFpsThirdPersonWeapon w in thirdPersonWeapons)
            if (w != null) w.gameObject.SetActive(w.weaponName == value);
    }

    [Command] void CmdSetName(string name) { NetworkmyName = name; }
    [Command] public void CmdPointOk() { if (Manager != null) Manager.RpcPointOk(); }
    [Command] public void CmdSetAnimationName(string name) { NetworkcurrentAnimation = name; }
    [Command] public void CmdSetBlendedAnimation(string name) { NetworkblendedAnimation = name; }
    [Command] public void CmdSetWeaponName(string name) { NetworkcurrentWeapon = name; }
    /// <summary>
    /// The server applies the damage through GameManager.ShootPlayerBlood, using the shooter and
    /// target objects that came with the command.
    /// </summary>
    [Command] public void CmdShootEmemy(GameObject my, GameObject enemy, int damage) { if (Manager != null) Manager.ShootPlayerBlood(my, enemy, damage); }

    // ---- what the engine's weaver generates for the SyncVars and commands above ----

    void UNetVersion() { }

    /// <summary>
    /// The hook runs only on a host (server with a local client). It runs before SetSyncVar stores
    /// the value, so it gets the new value as its argument while the field still holds the old one.
    /// The guard stops a hook that sets the same property from running hooks again.
    /// </summary>
    void SetSyncVarHook<T>(T value, ref T field, uint dirtyBit, Action<T> hook)
    {
        if (NetworkServer.localClientActive && !syncVarHookGuard)
        {
            syncVarHookGuard = true;
            hook(value);
            syncVarHookGuard = false;
        }
        SetSyncVar(value, ref field, dirtyBit);
    }

    /// <summary>
    /// Each SyncVar has its own dirty bit (1, 2, 4, 8, 16 in declaration order), which SetSyncVar
    /// uses to mark what changed. blendedAnimation's setter has no hook.
    /// </summary>
    public string NetworkmyName { get { return myName; } set { SetSyncVarHook(value, ref myName, 1u, OnMyName); } }
    public float NetworkcurrentBlood { get { return currentBlood; } set { SetSyncVarHook(value, ref currentBlood, 2u, OnCurrentBlood); } }
    public string NetworkcurrentAnimation { get { return currentAnimation; } set { SetSyncVarHook(value, ref currentAnimation, 4u, OnAnimationName); } }
    public string NetworkblendedAnimation { get { return blendedAnimation; } set { SetSyncVar(value, ref blendedAnimation, 8u); } }
    public string NetworkcurrentWeapon { get { return currentWeapon; } set { SetSyncVarHook(value, ref currentWeapon, 16u, OnWeaponName); } }

    /// <summary>
    /// Each command id must be the same in its CallCmd method and in the registration in the static
    /// constructor.
    /// </summary>
    private static int kCmdCmdSetName = 1134102034;
    private static int kCmdCmdPointOk = 1676969389;
    private static int kCmdCmdSetAnimationName = -1655197846;
    private static int kCmdCmdSetBlendedAnimation = -476280339;
    private static int kCmdCmdSetWeaponName = -383902794;
    private static int kCmdCmdShootEmemy = -1698543039;

    static PlayerNetworkController()
    {
        RegisterCommandDelegate(typeof(PlayerNetworkController), kCmdCmdSetName, (obj, reader) => ((PlayerNetworkController)obj).CmdSetName(reader.ReadString()));
        RegisterCommandDelegate(typeof(PlayerNetworkController), kCmdCmdPointOk, (obj, reader) => ((PlayerNetworkController)obj).CmdPointOk());
        RegisterCommandDelegate(typeof(PlayerNetworkController), kCmdCmdSetAnimationName, (obj, reader) => ((PlayerNetworkController)obj).CmdSetAnimationName(reader.ReadString()));
        RegisterCommandDelegate(typeof(PlayerNetworkController), kCmdCmdSetBlendedAnimation, (obj, reader) => ((PlayerNetworkController)obj).CmdSetBlendedAnimation(reader.ReadString()));
        RegisterCommandDelegate(typeof(PlayerNetworkController), kCmdCmdSetWeaponName, (obj, reader) => ((PlayerNetworkController)obj).CmdSetWeaponName(reader.ReadString()));
        // The reads follow the writes in CallCmdShootEmemy: shooter, target, then damage as a
        // packed uint cast back to int. Changing the order on only one side garbles the arguments.
        RegisterCommandDelegate(typeof(PlayerNetworkController), kCmdCmdShootEmemy, (obj, reader) => ((PlayerNetworkController)obj).CmdShootEmemy(reader.ReadGameObject(), reader.ReadGameObject(), (int)reader.ReadPackedUInt32()));
        NetworkCRC.RegisterBehaviour("PlayerNetworkController", 0);
    }

    // On the host the command runs at once; a client sends size, MsgType.Command, id, netId, args.
    NetworkWriter CommandWriter(int cmdHash)
    {
        NetworkWriter writer = new NetworkWriter();
        // Reserves the message's size field, which is filled in when the message is finished and
        // sent.
        writer.Write((short)0);
        writer.Write((short)5);
        writer.WritePackedUInt32((uint)cmdHash);
        // The netId lets the server find this object to run the command on it.
        writer.Write(GetComponent<NetworkIdentity>().netId);
        return writer;
    }

    static bool NoClient(string cmdName)
    {
        // A command needs an active client. With none, as on a dedicated server, the call is
        // logged as an error and dropped.
        if (NetworkClient.active) return false;
        Debug.LogError("Command function " + cmdName + " called on server.");
        return true;
    }

    void CallCmdSetName(string name)
    {
        if (NoClient("CmdSetName")) return;
        // On a host the command body runs directly, without sending a message.
        if (isServer) { CmdSetName(name); return; }
        NetworkWriter w = CommandWriter(kCmdCmdSetName); w.Write(name); SendCommandInternal(w, 0, "CmdSetName");
    }

    public void CallCmdPointOk()
    {
        if (NoClient("CmdPointOk")) return;
        if (isServer) { CmdPointOk(); return; }
        SendCommandInternal(CommandWriter(kCmdCmdPointOk), 0, "CmdPointOk");
    }

    public void CallCmdSetAnimationName(string name)
    {
        if (NoClient("CmdSetAnimationName")) return;
        if (isServer) { CmdSetAnimationName(name); return; }
        NetworkWriter w = CommandWriter(kCmdCmdSetAnimationName); w.Write(name); SendCommandInternal(w, 0, "CmdSetAnimationName");
    }

    public void CallCmdSetBlendedAnimation(string name)
    {
        if (NoClient("CmdSetBlendedAnimation")) return;
        if (isServer) { CmdSetBlendedAnimation(name); return; }
        NetworkWriter w = CommandWriter(kCmdCmdSetBlendedAnimation); w.Write(name); SendCommandInternal(w, 0, "CmdSetBlendedAnimation");
    }

    public void CallCmdSetWeaponName(string name)
    {
        if (NoClient("CmdSetWeaponName")) return;
        if (isServer) { CmdSetWeaponName(name); return; }
        NetworkWriter w = CommandWriter(kCmdCmdSetWeaponName); w.Write(name); SendCommandInternal(w, 0, "CmdSetWeaponName");
    }

    public void CallCmdShootEmemy(GameObject my, GameObject enemy, int damage)
    {
        if (NoClient("CmdShootEmemy")) return;
        if (isServer) { CmdShootEmemy(my, enemy, damage); return; }
        // Damage goes as a packed uint, so the reader's cast back to int restores the same value,
        // a negative one included.
        NetworkWriter w = CommandWriter(kCmdCmdShootEmemy); w.Write(my); w.Write(enemy); w.WritePackedUInt32((uint)damage);
        SendCommandInternal(w, 0, "CmdShootEmemy");
    }
}
