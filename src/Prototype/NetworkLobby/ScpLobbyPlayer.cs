/*
 * Each lobby player counts itself into the lobby manager once, moves into its rank panel and shows
 * its synchronised name and colour. The server picks the colour from the slot, and the local
 * player sends its name to the server by command. The server writes the name through
 * NetworkplayerName, which marks dirty bit 1 so clients get the change and their OnMyName hook
 * updates the label. The local player's buttons are wired when both lobby entry and local-player
 * start have happened, in either order. Destruction takes the player back out of the count.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Prototype.NetworkLobby
{
    // A player in the room (the chose-rank panel): its name, its colour, and for the local player
    // the ready button that starts the match once every player is ready, and the remove button.
    public class ScpLobbyPlayer : NetworkLobbyPlayer
    {
        /// <summary>
        /// Indexed by slot modulo 8: slot 9 gets 9 % 8 = 1, red; slot 3 gets blue.
        /// </summary>
        static readonly Color[] Colors = { Color.magenta, Color.red, Color.cyan, Color.blue, Color.green, Color.yellow, Color.white, Color.gray };

        public Button readyButton;
        public Button removePlayerButton;
        public Text playerNameStr;

        [SyncVar(hook = "OnMyName")] public string playerName = string.Empty;
        [SyncVar] public Color playerColor = Color.white;

        /// <summary>
        /// Set by the first counted entry only; OnDestroy decrements only when it is set, so the
        /// manager's count stays balanced even if OnClientEnterLobby runs again.
        /// </summary>
        bool counted;

        public override void OnClientEnterLobby()
        {
            base.OnClientEnterLobby();
            if (!counted && ScpLobbyManager.s_Singleton != null)
            {
                counted = true;
                ScpLobbyManager.s_Singleton.OnPlayersNumberModified(1);
                transform.SetParent(ScpLobbyManager.s_Singleton.choseRankPanel, false);
            }
            // Only the server writes the colour; clients receive it through the synchronised
            // field.
            if (isServer) NetworkplayerColor = Colors[slot % Colors.Length];
            // Called directly so the label shows the name already held, not only later changes.
            OnMyName(playerName);
            if (isLocalPlayer) SetupLocalPlayer();
            // Other players' ready buttons stay disabled on this device.
            if (readyButton != null) readyButton.interactable = isLocalPlayer;
        }

        public override void OnStartLocalPlayer()
        {
            base.OnStartLocalPlayer();
            // If lobby entry has not happened yet, OnClientEnterLobby runs the setup later
            // instead.
            if (counted) SetupLocalPlayer();
        }

        void SetupLocalPlayer()
        {
            CallCmdNameChanged(ScpLobbyManager.s_Singleton.GetMyName());
            if (readyButton != null)
            {
                readyButton.interactable = true;
                // Setup can run from both entry points, so old listeners are cleared to keep one
                // handler per click.
                readyButton.onClick.RemoveAllListeners();
                readyButton.onClick.AddListener(OnReadyClicked);
            }
            if (removePlayerButton != null)
            {
                removePlayerButton.onClick.RemoveAllListeners();
                removePlayerButton.onClick.AddListener(OnRemovePlayerClick);
            }
            CheckRemoveButton();
        }

        public override void OnClientReady(bool readyState)
        {
            // Once ready, the local button locks; becoming unready unlocks it again.
            if (readyButton != null) readyButton.interactable = !readyState && isLocalPlayer;
        }

        // The join (ready) button is offered once the room holds enough players.
        public void ToggleJoinButton(bool enabled)
        {
            if (readyButton != null) readyButton.gameObject.SetActive(enabled);
        }

        public void OnReadyClicked()
        {
            if (!readyToBegin) SendReadyToBeginMessage();
        }

        public void OnRemovePlayerClick()
        {
            // The server side kicks the owning connection of a player that is not local here.
            if (isLocalPlayer) RemovePlayer();
            else if (isServer) ScpLobbyManager.s_Singleton.KickPlayer(connectionToClient);
        }

        // A connection's only player can't be removed (it leaves the room instead).
        void CheckRemoveButton()
        {
            if (!isLocalPlayer || removePlayerButton == null) return;
            int localPlayerCount = 0;
            // Entries that are null or carry id -1 are skipped, so two valid local players make
            // the button interactable and one does not.
            foreach (PlayerController p in ClientScene.localPlayers)
                localPlayerCount += (p == null || p.playerControllerId == -1) ? 0 : 1;
            removePlayerButton.interactable = localPlayerCount > 1;
        }

        void OnMyName(string value)
        {
            if (playerNameStr != null) playerNameStr.text = value;
        }

        void OnDestroy()
        {
            if (counted && ScpLobbyManager.s_Singleton != null) ScpLobbyManager.s_Singleton.OnPlayersNumberModified(-1);
        }

        /// <summary>
        /// Runs on the server; setting the property synchronises the name to clients.
        /// </summary>
        [Command] void CmdNameChanged(string name) { NetworkplayerName = name; }

        [ClientRpc] public void RpcUpdateRemoveButton() { CheckRemoveButton(); }

        // ---- what the engine's weaver generates for the members above ----

        void UNetVersion() { }

        public string NetworkplayerName
        {
            get { return playerName; }
            set
            {
                // With a local client on the host, the hook is called here directly; the guard
                // stops re-entry if the hook sets the name again.
                if (NetworkServer.localClientActive && !syncVarHookGuard)
                {
                    syncVarHookGuard = true;
                    OnMyName(value);
                    syncVarHookGuard = false;
                }
                // Bit 1 marks the name dirty, bit 2 the colour.
                SetSyncVar(value, ref playerName, 1u);
            }
        }

        public Color NetworkplayerColor { get { return playerColor; } set { SetSyncVar(value, ref playerColor, 2u); } }

        private static int kCmdCmdNameChanged = -1516938172;
        private static int kRpcRpcUpdateRemoveButton = -744906663;

        static ScpLobbyPlayer()
        {
            // Maps the command and RPC ids to handlers, so incoming messages reach CmdNameChanged
            // and RpcUpdateRemoveButton.
            RegisterCommandDelegate(typeof(ScpLobbyPlayer), kCmdCmdNameChanged, (obj, reader) => ((ScpLobbyPlayer)obj).CmdNameChanged(reader.ReadString()));
            RegisterRpcDelegate(typeof(ScpLobbyPlayer), kRpcRpcUpdateRemoveButton, (obj, reader) => ((ScpLobbyPlayer)obj).RpcUpdateRemoveButton());
            NetworkCRC.RegisterBehaviour("ScpLobbyPlayer", 0);
        }

        // On the host the command runs at once; a client sends size, MsgType.Command, id, netId, args.
        void CallCmdNameChanged(string name)
        {
            if (!NetworkClient.active) { Debug.LogError("Command function CmdNameChanged called on server."); return; }
            // A host runs the command directly instead of sending it.
            if (isServer) { CmdNameChanged(name); return; }
            NetworkWriter writer = new NetworkWriter();
            writer.Write((short)0);
            writer.Write((short)5);
            writer.WritePackedUInt32((uint)kCmdCmdNameChanged);
            writer.Write(GetComponent<NetworkIdentity>().netId);
            writer.Write(name);
            SendCommandInternal(writer, 0, "CmdNameChanged");
        }

        // The server sends size, MsgType.Rpc, id, netId; every client runs the RPC on its copy.
        public void CallRpcUpdateRemoveButton()
        {
            // Only the server may send it; elsewhere it logs and returns.
            if (!NetworkServer.active) { Debug.LogError("RPC Function RpcUpdateRemoveButton called on client."); return; }
            NetworkWriter writer = new NetworkWriter();
            writer.Write((short)0);
            writer.Write((short)2);
            writer.WritePackedUInt32((uint)kRpcRpcUpdateRemoveButton);
            writer.Write(GetComponent<NetworkIdentity>().netId);
            SendRPCInternal(writer, 0, "RpcUpdateRemoveButton");
        }
    }
}
