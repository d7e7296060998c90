/*
 * Drives the lobby menu for creating and listing rooms. Start fetches GunBattleProxy, prefills any
 * player and room names it remembers, localises the labels and wires each toggle to a handler that
 * stores the map, player count, time or mode in a field. The create flow moves from createPanel to
 * selectMapPanel to createRoomSetPanel through lobbyManager.ChangeTo. OnClickCreateRoom then
 * announces the room through mainmenuServer and starts hosting. OnShowRoom and OnDeleteRoom keep
 * one list item per room address in step with roomDic.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Networking.Match;
using UnityEngine.Networking;

using protocol;

namespace Prototype.NetworkLobby
{
    public class ScpLobbyMainMenu : MonoBehaviour
    {
        public ScpLobbyManager lobbyManager;
        public ScpDiscovery discovery;
        public ScpMainMenuServer mainmenuServer;

        public InputField matchNameInput;
        public InputField roomNameInput;

        /// <summary>
        /// Template cloned for each room row; each clone is named after its room address so rows
        /// can be matched back to keys.
        /// </summary>
        public Transform roomListitem;
        public Transform roomListitemParent;

        public RectTransform createPanel;
        public RectTransform selectMapPanel;
        public RectTransform createRoomSetPanel;
        public RectTransform choseRankPanel;

        public Text mapOneName;
        public Text mapTwoName;
        public Text selectMapName;
        public Text sureMapBtnStr;
        public Text timeSelectStr;
        public Text createRoomNameStr;
        public Text createRoomMaxPeopleStr;
        public Text createRoomSelectModeStr;
        public Text createRoomOrganizeStr;
        public Text createRoomOneStr;
        public Text createRoomLeaveStr;
        public Text createRoomCreateBtnStr;
        public Text createRoomRefreshBtnStr;
        public Text createRoomLeaveBtnStr;
        public Text createRoomCreateFirstBtnStr;
        public Text createRoomPlayerNameBtnStr;
        public Text choseRankLeaveBtnStr;
        public Text choseRankRoomNameStr;

        private int mapNum = 0;
        private int gameMode = 0;
        private int timeSelect = 0;

        private GunBattleProxy gunProxy;

        public bool isHost = false;

        /// <summary>
        /// Maps each room address to the row shown for it; OnShowRoom and OnDeleteRoom update it
        /// together with the rows.
        /// </summary>
        public Dictionary<string, GameObject> roomDic = new Dictionary<string, GameObject>();

        public Toggle[] togMap = new Toggle[2];
        public Toggle[] togPeopleNum = new Toggle[8];
        public Toggle[] togSelectTime = new Toggle[4];  
        public Text[] togSelectTimeLab = new Text[4];
        public Toggle[] togGameMode = new Toggle[2];

        /// <summary>
        /// Start overrides this initial 2 with 1 through OnValuePeopleDefault.
        /// </summary>
        private int peopleNum = 2;

        public void OnEnable()
        {
            // RemoveAllListeners clears runtime listeners, so each enable adds one handler instead
            // of stacking another.
            matchNameInput.onEndEdit.RemoveAllListeners();
            matchNameInput.onEndEdit.AddListener(onEndEditGameName);

            roomNameInput.onEndEdit.RemoveAllListeners();
            roomNameInput.onEndEdit.AddListener(onEndEditRoomName);
        }

        private void Start()
        {
            gunProxy = Facadex.Instance.RetrieveProxy("GUNBATTLE_PROXY") as GunBattleProxy; 

            // Names are prefilled only when the proxy kept one from an earlier OnClickCreate or
            // OnClickCreateRoom.
            if (gunProxy.PlayerName != null)
            {
                matchNameInput.text = gunProxy.PlayerName;
            }
            if (gunProxy.RoomName != null)
            {
                roomNameInput.text = gunProxy.RoomName;
            }
            

            mapOneName.text = GameMgr.Instance.GetLanguage("NetMapOne");
            mapTwoName.text = GameMgr.Instance.GetLanguage("NetMapTwo");
            selectMapName.text = GameMgr.Instance.GetLanguage("NetSelectMapName");
            sureMapBtnStr.text = GameMgr.Instance.GetLanguage("NetMapSureBtnStr");
            timeSelectStr.text = GameMgr.Instance.GetLanguage("NetMapCreateRoomTimeStr");
            createRoomNameStr.text = GameMgr.Instance.GetLanguage("NetMapCreateRoomNameStr");
            createRoomMaxPeopleStr.text = GameMgr.Instance.GetLanguage("NetMapCreateRoomMaxPeopleStr");
            createRoomSelectModeStr.text = GameMgr.Instance.GetLanguage("NetMapCreateRoomSelectModeStr");
            createRoomOrganizeStr.text = GameMgr.Instance.GetLanguage("NetMapCreateRoomOrganizeStr");
            createRoomOneStr.text = GameMgr.Instance.GetLanguage("NetMapCreateRoomOneStr");
            createRoomLeaveStr.text = GameMgr.Instance.GetLanguage("NetMapCreateRoomLeaveStr");
            createRoomCreateBtnStr.text = GameMgr.Instance.GetLanguage("NetMapCreateRoomCreateBtnStr");
            createRoomRefreshBtnStr.text = GameMgr.Instance.GetLanguage("NetGameCreateRoomRefresh");
            choseRankLeaveBtnStr.text = GameMgr.Instance.GetLanguage("NetMapChoseRankLeaveBtnStr");
            createRoomCreateFirstBtnStr.text = GameMgr.Instance.GetLanguage("NetMapCreateRoomCreateBtnStr");
            createRoomLeaveBtnStr.text = GameMgr.Instance.GetLanguage("NetMapCreateRoomLeaveStr");
            createRoomPlayerNameBtnStr.text = GameMgr.Instance.GetLanguage("NetGameCreateRoomPlayerName");
            // Label i shows the digit 2, 4, 6 or 8, while the matching handler stores 60 times
            // that digit: 120, 240, 360 or 480.
            togSelectTimeLab[0].text = "2" + GameMgr.Instance.GetLanguage("NetMapCreateRoomTimeSecondStr");
            togSelectTimeLab[1].text = "4" + GameMgr.Instance.GetLanguage("NetMapCreateRoomTimeSecondStr");
            togSelectTimeLab[2].text = "6" + GameMgr.Instance.GetLanguage("NetMapCreateRoomTimeSecondStr");
            togSelectTimeLab[3].text = "8" + GameMgr.Instance.GetLanguage("NetMapCreateRoomTimeSecondStr");

            togMap[0].onValueChanged.AddListener(OnValueMapOne);
            togMap[1].onValueChanged.AddListener(OnValueMapTwo);

            // Toggle k (0-based) sets a count of k+1 players.
            togPeopleNum[0].onValueChanged.AddListener(OnValuePeopleNumOne);
            togPeopleNum[1].onValueChanged.AddListener(OnValuePeopleNumTwo);
            togPeopleNum[2].onValueChanged.AddListener(OnValuePeopleNumThree);
            togPeopleNum[3].onValueChanged.AddListener(OnValuePeopleNumFour);
            togPeopleNum[4].onValueChanged.AddListener(OnValuePeopleNumFive);
            togPeopleNum[5].onValueChanged.AddListener(OnValuePeopleNumSix);
            togPeopleNum[6].onValueChanged.AddListener(OnValuePeopleNumSeven);
            togPeopleNum[7].onValueChanged.AddListener(OnValuePeopleNumEight);

            togSelectTime[0].onValueChanged.AddListener(OnValueTimeOne);
            togSelectTime[1].onValueChanged.AddListener(OnValueTimeTwo);
            togSelectTime[2].onValueChanged.AddListener(OnValueTimeThree);
            togSelectTime[3].onValueChanged.AddListener(OnValueTimeFour);

            togGameMode[0].onValueChanged.AddListener(OnValueGameModeOne);
            togGameMode[1].onValueChanged.AddListener(OnValueGameModeTwo);

            // Without any click, the room is set for one player and timeSelect is 120.
            OnValuePeopleDefault();
            OnDefaultTimeOne();
        }

        private void PlayButtonAudio()
        {
            // Played by the toggle handlers and the create-flow buttons.
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        }

        /// <summary>
        /// check is not read, so the handler stores its value both when the toggle turns on and
        /// when it turns off.
        /// </summary>
        private void OnValueMapOne(bool check)
        {
            PlayButtonAudio();
            mapNum = 0;
        }

        private void OnValueMapTwo(bool check)
        {
            PlayButtonAudio();
            mapNum = 1;
        }

        private void OnValuePeopleDefault()
        {
            SetPeople(1);
        }

        private void OnValuePeopleNumOne(bool check)
        {
            PlayButtonAudio();
            
            SetPeople(1);
        }

        private void OnValuePeopleNumTwo(bool check)
        {
            PlayButtonAudio();
            
            SetPeople(2);
        }

        private void OnValuePeopleNumThree(bool check)
        {
            PlayButtonAudio();
            
            SetPeople(3);
        }

        private void OnValuePeopleNumFour(bool check)
        {
            PlayButtonAudio();
            
            SetPeople(4);
        }

        private void OnValuePeopleNumFive(bool check)
        {
            PlayButtonAudio();
           
            SetPeople(5);
        }

        private void OnValuePeopleNumSix(bool check)
        {
            PlayButtonAudio();
            
            SetPeople(6);
        }

        private void OnValuePeopleNumSeven(bool check)
        {
            PlayButtonAudio();
          
            SetPeople(7);
        }

        private void OnValuePeopleNumEight(bool check)
        {
            PlayButtonAudio();
           
            SetPeople(8);
        }

        public void SetPeople(int num)
        {
            peopleNum = num;
            // One count sets lobbyManager's maximum, per-connection maximum and minimum alike. For
            // example, 4 makes four players both the cap and the minimum.
            lobbyManager.SetRoomPlayerNum(peopleNum);

            lobbyManager.maxPlayers = num;
            lobbyManager.maxPlayersPerConnection = num;
            lobbyManager.minPlayers = num;
        }

        void OnDefaultTimeOne()
        {
            timeSelect = 120;
        }

        void OnValueTimeOne(bool check)
        {
            PlayButtonAudio();
            timeSelect = 120;
        }

        void OnValueTimeTwo(bool check)
        {
            PlayButtonAudio();
            
            timeSelect = 240;
        }

        void OnValueTimeThree(bool check)
        {
            PlayButtonAudio();
            
            timeSelect = 360;
        }

        void OnValueTimeFour(bool check)
        {
            PlayButtonAudio();
            
            timeSelect = 480;
        }

        /// <summary>
        /// Returns 0 before Start runs, and 120 after it until a time toggle changes the value.
        /// </summary>
        public int GetSelectTime()
        {
            return timeSelect;
        }

        void OnValueGameModeOne(bool check)
        {
            PlayButtonAudio();
            
            gameMode = 0;
        }

        void OnValueGameModeTwo(bool check)
        {
            PlayButtonAudio();
            
            gameMode = 1;
        }

        public void OnShowRoom(Dictionary<string, RoomItem> dir)
        {
            // The first pass drops rows whose address is missing from dir and refreshes the rest.
            // Destroy is deferred to the end of the frame, so childCount and the indices stay
            // stable during the loop.
            for (int i = 0; i < roomListitemParent.childCount; ++i)
            {
                if (!dir.ContainsKey(roomListitemParent.GetChild(i).name))
                {
                    roomDic.Remove(roomListitemParent.GetChild(i).name);
                    Destroy(roomListitemParent.GetChild(i).gameObject);
                }
                else
                {
                    // Existing rows get the latest RoomItem for their address, so changed room
                    // details show without recreating the row.
                    roomListitemParent.GetChild(i).GetComponent<ScpLobbyOtherPlayer>().SetScpLobbyManager(lobbyManager, choseRankPanel,
                        dir[roomListitemParent.GetChild(i).name]);
                }
            }

            // The second pass creates rows for addresses not yet in roomDic. Example: rows A and C
            // with dir {A, B} leave A refreshed, C destroyed and B created.
            foreach (string address in dir.Keys)
            {
                if (!roomDic.ContainsKey(address))
                {
                    GameObject listItem = GameObject.Instantiate(roomListitem.gameObject);
                    // The name is what the first pass compares against dir's keys.
                    listItem.name = address;
                    listItem.transform.SetParent(roomListitemParent, false);
                    listItem.SetActive(true);
                    listItem.GetComponent<ScpLobbyOtherPlayer>().SetScpLobbyManager(lobbyManager, choseRankPanel,
                        dir[address]);

                    roomDic[address] = listItem;
                }
            }
        }

        public void OnDeleteRoom(string dir)
        {
            // Removes every row named dir; the delayed Destroy keeps the loop's indices valid.
            for(int i = 0; i < roomListitemParent.childCount; ++i)
            {
                if(dir == roomListitemParent.GetChild(i).name)
                {
                    roomDic.Remove(roomListitemParent.GetChild(i).name);
                    Destroy(roomListitemParent.GetChild(i).gameObject);
                }
            }
        }

        public void OnClickHost()
        {
            lobbyManager.StartHost();
        }

        private void onEndEditGameName(string text)
        {
            Debug.Log("onEndEditGameName: " + text);
            lobbyManager.SetMyName(matchNameInput.text);
        }

        private void onEndEditRoomName(string text)
        {
            Debug.Log("onEndEditRoomName: " + text);
            lobbyManager.SetRoomName(roomNameInput.text);
        }

        public void OnClickCreate()
        {
            PlayButtonAudio();
            // Only an empty name is refused; a name made of spaces passes.
            if (matchNameInput.text == string.Empty)
            {
                Debug.Log("matchNameInput.text is null: " + matchNameInput.text);
                UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("MatchNameInputIsNull"));
                return;
            }

            // Stored on the proxy so Start can prefill it next time.
            gunProxy.PlayerName = matchNameInput.text;

            lobbyManager.SetMyName(matchNameInput.text);
            lobbyManager.ChangeTo(selectMapPanel);
        }

        /// <summary>
        /// Returns from the map screen to the name screen.
        /// </summary>
        public void OnClickBackCreate()
        {
            PlayButtonAudio();
            Debug.Log("OnClickBackCreate");
            lobbyManager.ChangeTo(createPanel);
        }

        public void OnClickSelectmapOk()
        {
            PlayButtonAudio();
            // mapNum is 0 or 1 from the map toggles, and stays 0 if neither was touched.
            lobbyManager.SetMap(mapNum);
            lobbyManager.ChangeTo(createRoomSetPanel);
        }

        public void OnClickCreateRoom()
        {
            PlayButtonAudio();
            Debug.Log("OnClickCreateRoom()");
            // Same empty-only check as for the player name.
            if (roomNameInput.text == string.Empty)
            {
                Debug.Log("roomNameInput.text is null: " + roomNameInput.text);
                UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("RoomNameInputIsNull"));
                return;
            }

            gunProxy.RoomName = roomNameInput.text;

            lobbyManager.SetRoomName(roomNameInput.text);
            // A _playerNumber of 0 is announced as 1, so creation announces at least one player.
            if(lobbyManager._playerNumber == 0)
            {
                mainmenuServer.CreateRoom(lobbyManager.GetRoomName(),
                    lobbyManager.GetMap(), 1, peopleNum);
            }
            else
            {
                mainmenuServer.CreateRoom(lobbyManager.GetRoomName(),
                    lobbyManager.GetMap(), lobbyManager._playerNumber, peopleNum);
            }

            // The room is announced before StartHost, and isHost marks this menu as the room's
            // creator.
            isHost = true;
            lobbyManager.StartHost();

            choseRankRoomNameStr.text = gunProxy.RoomName;
            
        }

        public void OnRefreshRoom()
        {
            // Re-announces the room with the current _playerNumber as it is, without the 0-to-1
            // rule of OnClickCreateRoom.
            mainmenuServer.RefreshRoom(lobbyManager.GetRoomName(),
                    lobbyManager.GetMap(), lobbyManager._playerNumber, peopleNum);
        }

        public void OnRefreshDeleteRoom()
        {
            // Passes the same four values as OnRefreshRoom, but through DeletePeople.
            mainmenuServer.DeletePeople(lobbyManager.GetRoomName(),
                    lobbyManager.GetMap(), lobbyManager._playerNumber, peopleNum);
        }

        public void DestroryRoom()
        {
            mainmenuServer.DeleteRoom();
        }

        private void OnDestroy()
        {
            
        }
    }
}
