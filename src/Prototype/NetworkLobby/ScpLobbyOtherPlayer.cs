/*
 * Shows one row of the room list and joins that room when clicked. SetScpLobbyManager fills the
 * labels from a protocol.RoomItem and stores the manager, the rank panel and the item.
 * OnReadyClicked checks in turn for an empty player name, a room already in game, and a full room
 * before joining. A successful join stores the map, name and room on the manager, shows the rank
 * panel, takes networkAddress from this GameObject's name, arms isStop and starts the client. Both
 * the isGame flag and the IpStr value "isGame" block a second join from the same row.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking.Match;
using UnityEngine.Networking;
using UnityEngine.Networking.Types;

namespace Prototype.NetworkLobby
{
    public class ScpLobbyOtherPlayer : MonoBehaviour
    {
        public Button joinButton;
        public Text roomName;
        public Text mapName;
        public Text peopleNow;
        public Text peopleAll;

        public ScpLobbyMainMenu scpLobbyMainMenu;
        public Text joinRoomText;
        private ScpLobbyManager lobbyManager;
        private RectTransform choseRankPanel;
        /// <summary>
        /// OnReadyClicked writes IpStr on this item to mark the room as joined.
        /// </summary>
        private protocol.RoomItem itemProtoPlayer;
        // 是否在游戏中
        private bool isGame = false;

    public void OnReadyClicked()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        Debug.Log("OnReadyClicked: " + itemProtoPlayer.IpStr);
        if (scpLobbyMainMenu.matchNameInput.text == string.Empty)
        {
            UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("MatchNameInputIsNull"));
        }
        else if (itemProtoPlayer.IpStr == "isGame")
        {
            UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("NetMapIsGameStr"));
        }
        else if (itemProtoPlayer.PeopleNum >= itemProtoPlayer.AllPeople)
        {
            UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("NetGamePeopleMax"));
        }
        else
        {
            if (isGame==false)
            {
                isGame = true;
                GunBattleProxy myProxy = (Facadex.Instance.RetrieveProxy("GUNBATTLE_PROXY") as GunBattleProxy);
                myProxy.PlayerName = scpLobbyMainMenu.matchNameInput.text;
                Debug.Log("OnReadyClicked： " + myProxy.RoomName + "  " +isGame);
                // After this, further clicks hit the "isGame" branch above and only show a
                // message.
                itemProtoPlayer.IpStr = "isGame";

                scpLobbyMainMenu.SetPeople(itemProtoPlayer.AllPeople);

                lobbyManager.SetMap(itemProtoPlayer.MapNum);
                lobbyManager.SetMyName(scpLobbyMainMenu.matchNameInput.text);
                lobbyManager.SetRoomName(itemProtoPlayer.RoomName);
                lobbyManager.ChangeTo(choseRankPanel);
                // The host address is taken from this row's GameObject name.
                lobbyManager.networkAddress = gameObject.name;
                scpLobbyMainMenu.isHost = false;
                scpLobbyMainMenu.choseRankRoomNameStr.text = itemProtoPlayer.RoomName;
                // isStop is set before StartClient so that leaving through
                // ChangeTo(createRoomPanel) or MyStopHost stops this client.
                lobbyManager.isStop = true;
                lobbyManager.StartClient();
            }
            else if(isGame == true)
            {
                UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("NetMapIsGameStr"));
            }
        }
    }
    
        public void SetScpLobbyManager(ScpLobbyManager manager, RectTransform rankPanel, protocol.RoomItem itemProto)
        {
            joinRoomText.text = GameMgr.Instance.GetLanguage("NetGameCreateRoomJoinStr");
            lobbyManager = manager;
            choseRankPanel = rankPanel;
            itemProtoPlayer = itemProto;
            // A row built for a room already marked "isGame" starts out blocked.
            if (itemProtoPlayer.IpStr == "isGame")
                isGame = true;
            else
                isGame = false;
            Debug.Log("====================================================RoomName: " + itemProto.RoomName + "  " + itemProtoPlayer.IpStr);

            roomName.text = itemProto.RoomName;

            // Only MapNum 0 and 1 set the map label; any other value leaves its text unchanged.
            if (itemProto.MapNum == 0)
            {
                mapName.text = GameMgr.Instance.GetLanguage("NetMapOne");
            } else if (itemProto.MapNum == 1)
            {
                mapName.text = GameMgr.Instance.GetLanguage("NetMapTwo");
            }
            peopleNow.text = itemProto.PeopleNum.ToString();
            peopleAll.text = itemProto.AllPeople.ToString();
        }
    }
}
