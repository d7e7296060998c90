/*
 * Keeps the main menu's list of rooms and announces this player's own room over UDP. Start starts
 * UDP work with 5555 and 6666, subscribes handlers for ask, set and delete room messages, and
 * sends an ask. Set messages are stored by OnSetRoom in roomDic, keyed by sender IP, and shown
 * when this player is not hosting. CreateRoom, RefreshRoom and DeletePeople update the shared
 * roomItem and resend it. DeleteRoom clears the hosting flag and sends a delete message, which
 * OnDeleteRoom on a receiver uses to drop the entry. OnClosing, run from OnDestroy, removes the
 * listeners and sends that delete.
 */
using UnityEngine;
using Prototype.NetworkLobby;

using System.Collections.Generic;
using UnityEngine.Events;
using LanvoNor;
using UnityEngine.UI;
using System;

public class ScpMainMenuServer : MonoBehaviour {
    public ScpLobbyManager lobbyManager;
    private ScpLobbyMainMenu mainMenu;
    private bool isCreateRoom;//是否创建房间

    private bool isGame;//是否是游戏状态

    /// <summary>
    /// Rooms seen so far, keyed by sender IP; ShowItem passes the whole dictionary to the menu.
    /// </summary>
    private Dictionary<string, protocol.RoomItem> roomDic = new Dictionary<string, protocol.RoomItem>();
    private bool isShowitem;//是否展示Item
    /// <summary>
    /// Shared outgoing item. Start fills it with defaults, CreateRoom and the refresh methods
    /// overwrite it, and every ask or set message sends its current contents. IpStr carries a
    /// status text rather than an address.
    /// </summary>
    private protocol.RoomItem roomItem = new protocol.RoomItem();

    /// <summary>
    /// recelist holds known IPs in arrival order, and receiveDataIntUpdate holds a per-IP counter
    /// reset to 0 on each set message. Both gain an entry when roomDic does, and recelist also
    /// loses it on delete.
    /// </summary>
    private List<string> recelist = new List<string>();
    private Dictionary<string, int> receiveDataIntUpdate = new Dictionary<string, int>();

    // Use this for initialization
    void Start () {
        isGame = false;
        mainMenu = GetComponent<ScpLobbyMainMenu>();

        roomItem.IpStr = "ss";
        roomItem.RoomName = "hhhhhhhhh";
        roomItem.MapNum = 1;
        roomItem.PeopleNum = 2;
        roomItem.AllPeople = 3;

        ScpGameUdpManager.Instance.StartUdpWork(5555, 6666);
        ScpGameUdpManager.Instance.msgDist.AddListener((int)protocol.EnmCmdID.CS_ASK_ROOM, OnGetAskRoom);
        ScpGameUdpManager.Instance.msgDist.AddListener((int)protocol.EnmCmdID.CS_SET_ROOM, OnSetRoom);
        ScpGameUdpManager.Instance.msgDist.AddListener((int)protocol.EnmCmdID.CS_DELETE_ROOM, OnDeleteRoom);
        ScpGameUdpManager.Instance.SendByte((int)protocol.EnmCmdID.CS_ASK_ROOM, roomItem);
    }

    public void RefreshRoom() {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        ScpGameUdpManager.Instance.SendByte((int)protocol.EnmCmdID.CS_ASK_ROOM, roomItem);
    }
    // Update is called once per frame
    void Update () {
	
	}

    public void OnClosing() {
        ScpGameUdpManager.Instance.msgDist.DelListener((int)protocol.EnmCmdID.CS_ASK_ROOM, OnGetAskRoom);
        ScpGameUdpManager.Instance.msgDist.DelListener((int)protocol.EnmCmdID.CS_SET_ROOM, OnSetRoom);
        ScpGameUdpManager.Instance.msgDist.DelListener((int)protocol.EnmCmdID.CS_DELETE_ROOM, OnDeleteRoom);
        DeleteRoom();
    }

    /// <summary>
    /// Answers an ask only while hosting. IpStr is reset to "ss" in the lobby or "isGame" during
    /// play, and the current room is sent back as a set message; a player who is not hosting sends
    /// nothing.
    /// </summary>
    public void OnGetAskRoom(String ipAddress, Byte[] pbdata) {
        if (isCreateRoom&&!isGame) {
            roomItem.IpStr = "ss";
            ScpGameUdpManager.Instance.SendByte((int)protocol.EnmCmdID.CS_SET_ROOM, roomItem);
        } else if (isCreateRoom && isGame) {
            roomItem.IpStr = "isGame";
            ScpGameUdpManager.Instance.SendByte((int)protocol.EnmCmdID.CS_SET_ROOM, roomItem);
        }
    }

    /// <summary>
    /// A new IP is inserted. A known IP is replaced only when its status, name, player count, capacity or
    /// map differs, so identical resends keep the stored item.
    /// </summary>
    public void OnSetRoom(String ipAddress, Byte[] pbdata) {
        protocol.RoomItem DataItem = PackCodec.Deserialize<protocol.RoomItem>(pbdata);
        Debug.Log("Unity ScpMainMenuServer 1OnSetRoom: " + ipAddress + "  " +
                DataItem.IpStr + " " + DataItem.MapNum + " " + DataItem.PeopleNum + "  " + DataItem.RoomName);
        if (!roomDic.ContainsKey(ipAddress)) {
            Debug.Log("Unity ScpMainMenuServer 2OnSetRoom: " + ipAddress + "  " +
                DataItem.IpStr + " " + DataItem.MapNum + " " + DataItem.PeopleNum + "  " + DataItem.RoomName);
            roomDic[ipAddress] = DataItem;
            receiveDataIntUpdate[ipAddress] = 0;
            recelist.Add(ipAddress);
        } else if ((roomDic[ipAddress].RoomName != DataItem.RoomName)|| (roomDic[ipAddress].PeopleNum != DataItem.PeopleNum)
        || (roomDic[ipAddress].AllPeople != DataItem.AllPeople) || (roomDic[ipAddress].MapNum != DataItem.MapNum)
        || (roomDic[ipAddress].IpStr != DataItem.IpStr)) {
            Debug.Log("Unity ScpMainMenuServer 3OnSetRoom: " + ipAddress + "  " +
                DataItem.IpStr + " " + DataItem.MapNum + " " + DataItem.PeopleNum + "  " + DataItem.RoomName);
            roomDic[ipAddress] = DataItem;
        }
        // The counter is reset for new and known rooms alike, even when nothing changed.
        receiveDataIntUpdate[ipAddress] = 0;
        // A hosting player still records updates but does not redraw the list.
        if (!isCreateRoom) {
            ShowItem();
        }

    }

    /// <summary>
    /// Acts only on a payload whose IpStr is "deleteRoom" and that comes from a known IP. If that
    /// IP is the lobby's current network address and a game is running, the lobby's client-connect
    /// handling is called first. The room then leaves roomDic and recelist, and the menu removes
    /// it.
    /// </summary>
    public void OnDeleteRoom(String ipAddress, Byte[] pbdata) {
        protocol.RoomItem DataItem = PackCodec.Deserialize<protocol.RoomItem>(pbdata);
        Debug.Log("Unity ScpMainMenuServer DeleteRoom: " + ipAddress + "  " + DataItem.IpStr );
        if (DataItem.IpStr == "deleteRoom") {
            Debug.Log("Unity ScpMainMenuServer deleteRoom.IpStr: " + DataItem.IpStr);
            if (roomDic.ContainsKey(ipAddress)) {
                Debug.Log("Unity ScpMainMenuServer roomDic DeleteRoom: " + ipAddress);
                if(ScpLobbyManager.s_Singleton.networkAddress == ipAddress) {
                    if (GetIsGame()) {
                        ScpLobbyManager.s_Singleton.GetOnClientConnect();
                    }
                }
                roomDic.Remove(ipAddress);
                recelist.Remove(ipAddress);
                mainMenu.OnDeleteRoom(ipAddress);
            }
        }
        
    }

    /// <summary>
    /// Stops hosting first, so later ask messages get no reply, then sends the delete message. Only
    /// its IpStr is checked by OnDeleteRoom; the other fields repeat Start's defaults.
    /// </summary>
    public void DeleteRoom() {
        LeaveRoom();
        Debug.Log("Unity ScpMainMenuServer DeleteRoom" );
        protocol.RoomItem deleteRoom = new protocol.RoomItem();
        deleteRoom.IpStr = "deleteRoom";
        deleteRoom.RoomName = "hhhhhhhhh";
        deleteRoom.MapNum = 1;
        deleteRoom.PeopleNum = 2;
        deleteRoom.AllPeople = 3;
        ScpGameUdpManager.Instance.SendByte((int)protocol.EnmCmdID.CS_DELETE_ROOM, deleteRoom);
    }

    public bool GetIsGame() {
        return isGame;
    }

    public void SetIsGame(bool game) {
        isGame = game;
    }


    void LateUpdate() {
    }

    void ShowItem() {
        mainMenu.OnShowRoom(roomDic);
    }

    public void LeaveRoom() {
        isCreateRoom = false;
    }

    /// <summary>
    /// 创建房间
    /// </summary>
    public void CreateRoom(string roomName, int mapNum, int peopleNum, int allPeople) {
        roomItem.IpStr = "ss";
        roomItem.RoomName = roomName;
        roomItem.MapNum = mapNum;
        roomItem.PeopleNum = peopleNum;
        Debug.Log("Unity ScpMainMenuServer CreateRoom: roomName: "+roomName + "  mapNum: "+mapNum + " peopleNum: "+peopleNum + " allPeople: "+allPeople);

        roomItem.AllPeople = allPeople;
        isCreateRoom = true;
        isGame = false;
        
        ScpGameUdpManager.Instance.SendByte((int)protocol.EnmCmdID.CS_SET_ROOM, roomItem);
    }

    /// <summary>
    /// Resends the given settings only while hosting. Because IpStr changes from the earlier "ss"
    /// to "RefreshRoom" or "isGame", OnSetRoom on receivers replaces the stored item at least once,
    /// even when the other fields match.
    /// </summary>
    public void RefreshRoom(string roomName, int mapNum, int peopleNum, int allPeople) {
        Debug.Log("Unity ScpMainMenuServer RefreshRoom: roomName: " + roomName + "  mapNum: " + mapNum + " peopleNum: " + peopleNum + " allPeople: " + allPeople);
        if (isCreateRoom) {
            if (isGame) {
                roomItem.IpStr = "isGame";
            } else {
                roomItem.IpStr = "RefreshRoom";
            }
            roomItem.RoomName = roomName;
            roomItem.MapNum = mapNum;
            roomItem.PeopleNum = peopleNum;
            roomItem.AllPeople = allPeople;

            ScpGameUdpManager.Instance.SendByte((int)protocol.EnmCmdID.CS_SET_ROOM, roomItem);
        }
        
    }

    /// <summary>
    /// Sends the same set message as RefreshRoom with the given counts; nothing is sent unless this
    /// player is hosting.
    /// </summary>
    public void DeletePeople(string roomName, int mapNum, int peopleNum, int allPeople) {
        if (isCreateRoom) {
            Debug.Log("Unity ScpMainMenuServer ================DeletePeople peopleNum: " + peopleNum + " allPeople: " + allPeople);
            
            if (isGame) {
                roomItem.IpStr = "isGame";
            } else {
                roomItem.IpStr = "RefreshRoom";
            }
            roomItem.RoomName = roomName;
            roomItem.MapNum = mapNum;
            roomItem.PeopleNum = peopleNum;
            roomItem.AllPeople = allPeople;
            ScpGameUdpManager.Instance.SendByte((int)protocol.EnmCmdID.CS_SET_ROOM, roomItem);
        }

    }

    /// <summary>
    /// Reads a raw packet as a short length, an int command code and the remaining bytes. For an
    /// ask message, it puts the decoded IpStr into the menu's match name input.
    /// </summary>
    private void GetByte(String ipAddress, byte[] byteData) {
        Net.ByteBuffer packet = new Net.ByteBuffer(byteData);
        Int16 PacketLength = packet.ReadShort();
        int messagecode = packet.ReadInt();
        Byte[] realdata = packet.ReadBytes();
        if (messagecode == (int)protocol.EnmCmdID.CS_ASK_ROOM) {
            protocol.RoomItem DataItem = PackCodec.Deserialize<protocol.RoomItem>(realdata);
            mainMenu.matchNameInput.text = DataItem.IpStr;
        }
    }

    /// <summary>
    /// Uses the same packet layout as GetByte. For a set message, it inserts a new IP, or replaces
    /// a known one only when both name and player count differ, and then sets isShowitem.
    /// </summary>
    private void GetByteEvent(String ipAddress, byte[] byteData) {
        Net.ByteBuffer packet = new Net.ByteBuffer(byteData);
        Int16 PacketLength = packet.ReadShort();
        int messagecode = packet.ReadInt();
        Byte[] realdata = packet.ReadBytes();
        if (messagecode == (int)protocol.EnmCmdID.CS_SET_ROOM) {

            protocol.RoomItem DataItem = PackCodec.Deserialize<protocol.RoomItem>(realdata);
            if (!roomDic.ContainsKey(ipAddress)) {
                roomDic[ipAddress] = DataItem;
                receiveDataIntUpdate[ipAddress] = 0;
                recelist.Add(ipAddress);
                isShowitem = true;
            } else if ((roomDic[ipAddress].RoomName != DataItem.RoomName) && (roomDic[ipAddress].PeopleNum != DataItem.PeopleNum)) {
                roomDic[ipAddress] = DataItem;
                isShowitem = true;
            }
            receiveDataIntUpdate[ipAddress] = 0;
        }
    }

    void OnDestroy() {
        OnClosing();
    }

    void OnApplicationQuit() {
        // Quitting also sends the delete message so receivers drop this room.
        DeleteRoom();
    }

    /// <summary>
    /// On pause the room is withdrawn and the lobby returns to the create room panel. On resume an
    /// ask is sent, so hosts reply with their rooms.
    /// </summary>
    void OnApplicationPause(bool pause) {
        if (pause) {
            DeleteRoom();
            ScpLobbyManager.s_Singleton.ChangeTo(ScpLobbyManager.s_Singleton.createRoomPanel);
        } else {
            ScpGameUdpManager.Instance.SendByte((int)protocol.EnmCmdID.CS_ASK_ROOM, roomItem);
        }
    }

    void OnApplicationFocus(bool focus) {
    }

    
}
