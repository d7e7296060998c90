/*
 * Runs a UNet lobby in which Unity's NetworkLobbyManager callbacks switch UI panels, choose which
 * stop routine the back button runs, and record each player as it reaches the game scene. ChangeTo
 * leaves at most one panel active by hiding currentPanel before showing the next one. Moving to
 * createRoomPanel while isStop is set stops the host and deletes the room through the main menu's
 * server object. Server callbacks refresh every filled lobby slot's join and remove buttons
 * against minPlayers, and once every filled slot is ready a coroutine changes to playScene. Game
 * players are kept as GunPlayerManager entries in m_Tanks, which the return methods clear after
 * stopping the session.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using UnityEngine.Networking.Types;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

namespace Prototype.NetworkLobby
{
    //Main menu, mainly only a bunch of callback called by the UI
    public class ScpLobbyManager : NetworkLobbyManager
    {
        /// <summary>
        /// Static access point assigned in Start; it stays null until Start has run.
        /// </summary>
        static public ScpLobbyManager s_Singleton;

        [Space]
        [Header("UI Reference")]
        public ScpLobbyTopPanel createPanel;
        public RectTransform createRoomPanel;
        public RectTransform selectMapPanel;
        public RectTransform createRoomSetPanel;
        public RectTransform choseRankPanel;
        public ScpLobbyInfoPanel infoPanel;
        public ScpLobbyMainMenu scpLobbyMainmenu;
        /// <summary>
        /// The panel ChangeTo hides on the next switch; it starts as createRoomPanel.
        /// </summary>
        protected RectTransform currentPanel;

        public Button backButton;
        public Text statusInfo;
        public Text hostInfo;
        /// <summary>
        /// Only written and read through SetRoomPlayerNum and GetRoomPlayerNum.
        /// </summary>
        private int roomPlayerNum = 0;

        //Client numPlayers from NetworkManager is always 0, so we count (throught connect/destroy in LobbyPlayer) the number
        //of players, so that even client know how many player there is.
        [HideInInspector]
        public int _playerNumber = 0;

        //used to disconnect a client properly when exiting the matchmaker
        [HideInInspector]
        public bool _isMatchmaking = false;

        /// <summary>
        /// Set by StopHostClbk when it asks for the match to be destroyed, so that OnDestroyMatch
        /// also stops the matchmaker and the host.
        /// </summary>
        protected bool _disconnectServer = false;

        /// <summary>
        /// Filled from matchInfo.networkId in OnMatchCreate and cast back to a NetworkID when
        /// StopHostClbk destroys the match.
        /// </summary>
        protected ulong _currentMatchID;

        protected ScpLobbyHook _lobbyHooks;
        /// <summary>
        /// True while a host or client session started from this UI is live.
        /// ChangeTo(createRoomPanel) and MyStopHost clear it before tearing down, so a second call
        /// does nothing.
        /// </summary>
        public bool isStop = false;

        [Header("Unity UI Lobby")]
        [Tooltip("Time in second between all players ready & match start")]
        public float prematchCountdown = 5.0f;

        /// <summary>
        /// One entry per call to AddTank; the two Return methods empty it.
        /// </summary>
        public List<GunPlayerManager> m_Tanks = new List<GunPlayerManager>();  

        /// <summary>
        /// DontDestroyOnLoad keeps the manager and its panel references alive across the change to
        /// playScene.
        /// </summary>
        void Start()
        {
            s_Singleton = this;
            _lobbyHooks = GetComponent<ScpLobbyHook>();
            currentPanel = createRoomPanel;

            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Runs on the client after a scene change and compares the first loaded scene with
        /// lobbyScene. If a game was in progress (createPanel.isInGame), the lobby opens on the map
        /// panel and the back action is chosen; otherwise it opens on the room panel. Leaving the
        /// lobby hides every panel instead.
        /// </summary>
        public override void OnLobbyClientSceneChanged(NetworkConnection conn)
        {
            Debug.Log("OnLobbyClientSceneChanged: " + SceneManager.GetSceneAt(0).name + "  " + lobbyScene);
            if (SceneManager.GetSceneAt(0).name == lobbyScene)
            {
                if (createPanel.isInGame == true)
                {
                    ChangeTo(selectMapPanel);

                    if (_isMatchmaking)
                    {
                        // In matchmaking the player whose view runs on the server is the host, so
                        // back stops the host; otherwise back only stops this client.
                        if (conn.playerControllers[0].unetView.isServer)
                        {
                            backDelegate = StopHostClbk;
                        }
                        else
                        {
                            backDelegate = StopClientClbk;
                        }
                    }
                    else
                    {
                        if (conn.playerControllers[0].unetView.isClient)
                        {
                            backDelegate = StopHostClbk;
                        }
                        else
                        {
                            backDelegate = StopClientClbk;
                        }
                    }


                }
                else
                {
                    ChangeTo(createRoomPanel);
                }
                // Both lobby branches reset isInGame, so a later lobby scene change with no game
                // in between lands on createRoomPanel.
                createPanel.ToggleVisibility(true);
                createPanel.isInGame = false;
            }
            else
            {
                ChangeTo(null);
                // Removes the instantiated main menu UI by its clone name once a non-lobby scene
                // has loaded.
                Destroy(GameObject.Find("MainMenuUI(Clone)"));

                Debug.Log("topPanel.ToggleVisibility(false): ");
                // Marks the game as running so the next return to lobbyScene takes the
                // selectMapPanel branch.
                createPanel.isInGame = true;
                createPanel.ToggleVisibility(false);
            }

        }

        public void ChangeTo(RectTransform newPanel)
        {
            // Hiding comes before showing, so ChangeTo(currentPanel) leaves that panel active, and
            // ChangeTo(null) leaves every panel hidden.
            if (currentPanel != null) currentPanel.gameObject.SetActive(false);

            if (newPanel != null) newPanel.gameObject.SetActive(true);

            // Switching to createRoomPanel counts as leaving the room. isStop is cleared before
            // StopHost so that re-entering this path does not stop the host or delete the room
            // twice.
            if (newPanel == createRoomPanel && isStop)
            {
                isStop = false;
                StopHost();
                scpLobbyMainmenu.mainmenuServer.DeleteRoom();
            }
            currentPanel = newPanel;

        }

        /// <summary>
        /// Same one-shot teardown as in ChangeTo, but it chooses StopHost or StopClient from
        /// scpLobbyMainmenu.isHost; it does nothing when isStop is false.
        /// </summary>
        public void MyStopHost()
        {
            if (isStop)
            {
                isStop = false;
                if (scpLobbyMainmenu.isHost)
                {
                    StopHost();
                }
                else
                {
                    StopClient();
                }
                 
                scpLobbyMainmenu.mainmenuServer.DeleteRoom();
            }
        }

        public void DisplayIsConnecting()
        {
            Debug.Log("DisplayIsConnecting");
            var _this = this;
            // The lambda reads backDelegate when Cancel is pressed, not when the dialog opens, so
            // it runs whichever stop callback was assigned most recently.
            infoPanel.Display("Connecting...", "Cancel", () => { _this.backDelegate(); });
        }

        public void SetServerInfo(string status, string host)
        {
            Debug.Log("SetServerInfo");
            statusInfo.text = status;
            hostInfo.text = host;
        }

        public delegate void BackButtonDelegate();
        /// <summary>
        /// Assigned in OnLobbyClientSceneChanged and OnClientConnect, and invoked by GoBackButton
        /// and the Connecting dialog.
        /// </summary>
        public BackButtonDelegate backDelegate;
        public void GoBackButton()
        {
            Debug.Log("GoBackButton");
            // Throws a NullReferenceException if no delegate has been assigned yet.
            backDelegate();
        }

        // ----------------- Server management

        public void AddLocalPlayer()
        {
            Debug.Log("AddLocalPlayer");
            TryToAddPlayer();
        }

        public void RemovePlayer(ScpLobbyPlayer player)
        {
            Debug.Log("RemovePlayer");
            player.RemovePlayer();
        }

        public void SimpleBackClbk()
        {
            Debug.Log("SimpleBackClbk");
            ChangeTo(createRoomPanel);
        }

        public void StopHostClbk()
        {
            Debug.Log("StopHostClbk");
            // Clears the stored map, room and player name before stopping, so the next room starts
            // from map 0 with empty names.
            mapNumManaget = 0;
            roomName = string.Empty;
            myName = string.Empty;
            if (_isMatchmaking)
            {
                // Destroying the match is asynchronous; the host is stopped later in
                // OnDestroyMatch, which checks the flag set on the next line.
                matchMaker.DestroyMatch((NetworkID)_currentMatchID, 0, OnDestroyMatch);
                _disconnectServer = true;
            }
            else
            {
                // Without matchmaking the host stops at once and the UI returns to the room
                // settings panel.
                StopHost();
                ChangeTo(createRoomSetPanel);
            }
        }

        public void StopClientClbk()
        {
            Debug.Log("StopClientClbk");
            StopClient();
            if (_isMatchmaking)
            {
                // The client is stopped first, then the matchmaker is shut down if the session
                // came from it.
                StopMatchMaker();
            }
            ChangeTo(createRoomPanel);
        }
        public void StopServerClbk()
        {
            Debug.Log("StopServerClbk");
            StopServer();
            ChangeTo(createRoomPanel);
        }

        class KickMsg : MessageBase { }
        /// <summary>
        /// Message id one above the highest built-in UNet type, so it cannot clash with system
        /// messages; clients register its handler in OnClientConnect.
        /// </summary>
        static short MsgKicked = MsgType.Highest + 1;
        public void KickPlayer(NetworkConnection conn)
        {
            Debug.Log("KickPlayer");
            // The server only sends an empty message; the kicked client shows a dialog and
            // disconnects itself in KickedMessageHandler.
            conn.Send(MsgKicked, new KickMsg());
        }

        public void KickedMessageHandler(NetworkMessage netMsg)
        {
            Debug.Log("KickedMessageHandler");
            infoPanel.Display("Kicked by Server", "Close", null);
            netMsg.conn.Disconnect();
        }

        //===================

        public override void OnStartHost()
        {
            Debug.Log("OnStartHost");
            base.OnStartHost();
            // Arms the one-shot teardown, so that a later ChangeTo(createRoomPanel) or MyStopHost
            // stops this host.
            isStop = true;
            ChangeTo(choseRankPanel);
        }

        public override void OnMatchCreate(bool success, string extendedInfo, MatchInfo matchInfo)
        {
            Debug.Log("OnMatchCreate");
            base.OnMatchCreate(success, extendedInfo, matchInfo);
            // Kept so that StopHostClbk can later destroy the same match.
            _currentMatchID = (System.UInt64)matchInfo.networkId;
        }

        public override void OnDestroyMatch(bool success, string extendedInfo)
        {
            Debug.Log("OnDestroyMatch");
            base.OnDestroyMatch(success, extendedInfo);
            // Acts only when StopHostClbk requested the destruction; any other match destruction
            // leaves the host running.
            if (_disconnectServer)
            {
                StopMatchMaker();
                StopHost();
            }
        }

        public void OnPlayersNumberModified(int count)
        {
            // count is a delta: -1 triggers a refresh for room deletion, and any other value a
            // normal room refresh. Example: _playerNumber 2 with count -1 becomes 1 and calls
            // OnRefreshDeleteRoom.
            _playerNumber += count;
            if(count!=-1)
                scpLobbyMainmenu.OnRefreshRoom();
            else
                scpLobbyMainmenu.OnRefreshDeleteRoom();
            Debug.Log("OnPlayersNumberModified:  count: " + count + "   _playerNumber: " + _playerNumber);

            int localPlayerCount = 0;
            foreach (var p in UnityEngine.Networking.ClientScene.localPlayers)
                localPlayerCount += (p == null || p.playerControllerId == -1) ? 0 : 1;
        }

        // ----------------- Server callbacks ------------------

        //we want to disable the button JOIN if we don't have enough player
        //But OnLobbyClientConnect isn't called on hosting player. So we override the lobbyPlayer creation
        public override GameObject OnLobbyServerCreateLobbyPlayer(NetworkConnection conn, short playerControllerId)
        {
            Debug.Log("OnLobbyServerCreateLobbyPlayer");
            // Creates the lobby player for a new connection and refreshes the join state of every
            // slot.
            GameObject obj = Instantiate(lobbyPlayerPrefab.gameObject);

            ScpLobbyPlayer newPlayer = obj.GetComponent<ScpLobbyPlayer>();
            Debug.Log("************ScpLobbyPlayer newPlayer: " + newPlayer.isLocalPlayer);

            // numPlayers does not yet include the player being created, hence the +1. Example:
            // numPlayers 1 and minPlayers 2 gives 2 >= 2, which enables join.
            newPlayer.ToggleJoinButton(numPlayers + 1 >= minPlayers);

            // Empty slots are skipped; each filled slot gets its remove button refreshed by RPC
            // and the same join state as the new player.
            for (int i = 0; i < lobbySlots.Length; ++i)
            {
                ScpLobbyPlayer p = lobbySlots[i] as ScpLobbyPlayer;

                if (p != null)
                {
                    p.CallRpcUpdateRemoveButton();
                    Debug.Log("numPlayers + 1: " + (numPlayers + 1) + "    minPlayers: " + minPlayers);
                    p.ToggleJoinButton(numPlayers + 1 >= minPlayers);
                }
            }

            return obj;
        }

        public override void OnLobbyServerPlayerRemoved(NetworkConnection conn, short playerControllerId)
        {
            Debug.Log("OnLobbyServerPlayerRemoved");
            // Refreshes the remaining filled slots after a lobby player is removed.
            for (int i = 0; i < lobbySlots.Length; ++i)
            {
                ScpLobbyPlayer p = lobbySlots[i] as ScpLobbyPlayer;

                if (p != null)
                {
                    p.CallRpcUpdateRemoveButton();
                    p.ToggleJoinButton(numPlayers + 1 >= minPlayers);
                }
            }
        }

        public override void OnLobbyServerDisconnect(NetworkConnection conn)
        {
            Debug.Log("OnLobbyServerDisconnect");
            for (int i = 0; i < lobbySlots.Length; ++i)
            {
                ScpLobbyPlayer p = lobbySlots[i] as ScpLobbyPlayer;

                if (p != null)
                {
                    p.CallRpcUpdateRemoveButton();
                    // Here the threshold is numPlayers itself: with numPlayers 1 and minPlayers 2,
                    // join is disabled.
                    p.ToggleJoinButton(numPlayers >= minPlayers);
                }
            }

        }

        //This is called on the server when it is told that a client has finished switching from the lobby scene to a game player scene.
        //Here we record the game player together with the data of its lobby player.
        public override bool OnLobbyServerSceneLoadedForPlayer(GameObject lobbyPlayer, GameObject gamePlayer)
        {
            Debug.Log("OnLobbyServerSceneLoadedForPlayer");
            // Player data is copied into m_Tanks only when a ScpLobbyHook component was found in
            // Start. The method returns true in every case, so the base lobby manager continues.
            if (_lobbyHooks)
            {
                if (lobbyPlayer != null)
                {
                    ScpLobbyPlayer pl = lobbyPlayer.GetComponent<ScpLobbyPlayer>();
                    if (pl != null)
                    {
                        Debug.Log("......: " + pl.slot + "  " + pl.playerColor + "  " + pl.playerNameStr.text + "  " + pl.playerControllerId);
                        Debug.Log("manager: ");
                        AddTank(gamePlayer, pl.slot, pl.playerColor, pl.playerNameStr.text,
                            pl.playerControllerId, pl.isLocalPlayer);
                    }

                }
            }
            else
            {
                Debug.Log("_lobbyHooks is null");
            }
            return true;
        }

        //Called on the server when all the players are ready (so when everyone is ready in the pregame
        //the server switch to the gameplay scene (using the ServerChangeScene scene)
        public override void OnLobbyServerPlayersReady()
        {
            Debug.Log("所有人：OnLobbyServerPlayersReady");
            bool allready = true;
            // Empty slots are skipped, and &= stays false once any filled slot is not ready.
            // Example: slots [ready, empty, not ready] give false, so no scene change starts.
            for (var i = 0; i < lobbySlots.Length; ++i)
            {
                if (lobbySlots[i] != null)
                    allready &= lobbySlots[i].readyToBegin;
            }

            if (allready)
            {
                Debug.Log("allready: " + allready + "  " + lobbySlots.Length);
                StartCoroutine(ServerCountdownCoroutine());
            }
        }
        // this is for the server to wait a frame and then change scene to start the match
        public IEnumerator ServerCountdownCoroutine()
        {
            Debug.Log("ServerCountdownCoroutine");
            // Waits until the end of the current frame before calling ServerChangeScene.
            yield return new WaitForEndOfFrame();

            Debug.Log("ServerChangeScene: " + playScene);
            ServerChangeScene(playScene);
        }

        // ----------------- Client callbacks ------------------

        public override void OnClientConnect(NetworkConnection conn)
        {
            Debug.Log("OnClientConnect");
            base.OnClientConnect(conn);

            // Registered on every connecting client, including the host's local client, so a kick
            // can be received.
            conn.RegisterHandler(MsgKicked, KickedMessageHandler);

            // NetworkServer.active is false only on a pure client; a host has already switched
            // panels in OnStartHost.
            if (!NetworkServer.active)
            {//only to do on pure client (not self hosting client)

                ChangeTo(choseRankPanel);
                backDelegate = StopClientClbk;
            }
        }
        public void GetOnClientConnect()
        {
            // Flags the PlayerNetworkController of each local player entry as connected.
            for (int i = 0; i < m_Tanks.Count; i++)
            {
                if (m_Tanks[i].m_IsLocalPlayer)
                {
                    m_Tanks[i].m_Instance.GetComponent<PlayerNetworkController>().isConnect = true;
                }
            }
        }

        //===========
        public override void OnClientDisconnect(NetworkConnection conn)
        {
            Debug.Log("OnClientDisconnect");
            for (int i = 0; i < m_Tanks.Count; i++)
            {
                if (m_Tanks[i].m_IsLocalPlayer)
                {
                    m_Tanks[i].m_Instance.GetComponent<PlayerNetworkController>().isConnect = true;
                }
            }
            if (conn.lastError != NetworkError.Ok)
            {
                if (LogFilter.logError) { Debug.Log("ServerDisconnected due to error: " + conn.lastError); }
            }
            // Returns to the room panel and replaces NET_SCP_VIEW with HALL_VIEW through
            // UIManager.
            ChangeTo(createRoomPanel);
            UIManager.Instance.DestroyUI(UIViewID.NET_SCP_VIEW);
            UIManager.Instance.ShowUI(UIViewID.HALL_VIEW, null);
        }

        public override void OnClientError(NetworkConnection conn, int errorCode)
        {
            Debug.Log("OnClientError");
            ChangeTo(createRoomPanel);

            // Error code 6 is shown as "timeout"; any other code is shown as its number.
            infoPanel.Display("Cient error : " + (errorCode == 6 ? "timeout" : errorCode.ToString()), "Close", null);
        }


        #region
        /// <summary>
        /// Map index for the current room, reset to 0 by StopHostClbk.
        /// </summary>
        private int mapNumManaget = 0;
        public void SetMap(int mapNum)
        {
            mapNumManaget = mapNum;
        }

        public int GetMap()
        {
            return mapNumManaget;
        }

        private string myName = string.Empty;
        public void SetMyName(string name)
        {
            myName = name;
        }

        public string GetMyName()
        {
            return myName;
        }

        private string roomName = string.Empty;
        public void SetRoomName(string name)
        {
            roomName = name;
        }

        public string GetRoomName()
        {
            return roomName;
        }

        public void SetRoomPlayerNum(int num)
        {
            roomPlayerNum = num;
        }

        public int GetRoomPlayerNum()
        {
            return roomPlayerNum;
        }

        // 保存等战斗玩家数据
        public void AddTank(GameObject tank, int playerNum, Color c, string name, int localID, bool isLocalPlayer)
        {
            // Each call appends a new GunPlayerManager built from the lobby player's slot, color,
            // name and controller id. There is no duplicate check, so repeated calls for the same
            // player add repeated entries.
            if(GameManager.s_Instance!=null)
                Debug.Log("AddTank..." + name);
            else
                Debug.Log("AddTank...GameManager.s_Instance");

            GunPlayerManager m_Tank = new GunPlayerManager();
            //1.玩家实体
            m_Tank.m_Instance = tank;
            //2.玩家玩家编号
            m_Tank.m_PlayerNumber = playerNum;
            //3.设定坦克的颜色
            m_Tank.m_PlayerColor = c;
            //4.设定坦克名 例如Tank1
            m_Tank.m_PlayerName = name;
            //5.玩家的本地ID
            m_Tank.m_LocalPlayerID = localID;
            m_Tank.m_IsLocalPlayer = isLocalPlayer;
            Debug.Log("Color: " + m_Tank.m_PlayerColor);
            m_Tanks.Add(m_Tank);
        }

        public void ReturnToServerScpView()
        {
            // Teardown order: destroy the room listing, show the room panel and top panel, stop
            // the host, then empty m_Tanks so the next game starts with no entries.
            scpLobbyMainmenu.DestroryRoom();
            ChangeTo(createRoomPanel);
            createPanel.ToggleVisibility(true);
            StopHost();
            m_Tanks.Clear();
        }

        public void ReturnToClientScpView()
        {
            scpLobbyMainmenu.DestroryRoom();
            ChangeTo(createRoomPanel);
            createPanel.ToggleVisibility(true);
            StopClient();
            m_Tanks.Clear();
        }

        public void IsGame()
        {
            // Marks the room as in game on the main menu's server object.
            scpLobbyMainmenu.mainmenuServer.SetIsGame(true);
        }
        public override void OnServerDisconnect(NetworkConnection conn)
        {
            Debug.Log("OnServerDisconnect: .....");
            // Removes the player objects owned by the disconnected connection before any error is
            // logged.
            NetworkServer.DestroyPlayersForConnection(conn);
            if (conn.lastError != NetworkError.Ok)
            {
                if (LogFilter.logError) { Debug.Log("ServerDisconnected due to error: " + conn.lastError); }
            }
        }
        #endregion
    }

}
