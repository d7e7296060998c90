// What the missing scene and prefab files held for the LAN battle (GunBattle): the lobby view with
// its lobby object (UNet lobby manager, room menu, room announcer on loopback), the lobby and game
// player prefabs, the play scenes GunBattleScene1/2 and the battle view's game-over panel.
using System.Collections.Generic;
using LanvoNor;
using Prototype.NetworkLobby;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class LanScenes
{
    /// <summary>
    /// Resource paths under which the two player prefabs are registered in Register and later
    /// loaded by BuildLobbyView and BuildGamePlayer; BulletPath is only loaded here, not
    /// registered.
    /// </summary>
    public const string LobbyPlayerPath = "Prefab/GunBattle/LobbyPlayer";
    public const string GamePlayerPath = "Prefab/GunBattle/GunBattlePlayer";
    public const string BulletPath = "Prefab/GunBattle/ShootBullet";
    // The room announcer sends here (its default is the broadcast address): nothing leaves this machine.
    public const string AnnounceAddress = "127.0.0.1";

    /// <summary>
    /// Binds each resource path or scene name to the builder that fills it in; GunBattleScene1 and
    /// GunBattleScene2 share BuildPlayScene, so both scenes get the same layout with both maps.
    /// </summary>
    public static void Register()
    {
        Resources.RegisterPrefab("Prefab/UI/Hall/NetSCP/NetSCPView", BuildLobbyView);
        Resources.RegisterPrefab(LobbyPlayerPath, BuildLobbyPlayer);
        Resources.RegisterPrefab(GamePlayerPath, BuildGamePlayer);
        Resources.RegisterPrefab("Prefab/UI/Battle/GunBattle/GunBattleView", BuildBattleView);
        SceneManager.RegisterScene("GunBattleScene1", 60, BuildPlayScene);
        SceneManager.RegisterScene("GunBattleScene2", 61, BuildPlayScene);
    }

    // ---- the lobby view: room list, map, room settings, the room's players, and the lobby object ----

    static void BuildLobbyView(GameObject view)
    {
        // Child finds or makes each object along the path, so these lookups and the later Label
        // and Add calls on the same paths all reach the same objects; the room screens hang under
        // RoomScp, and the info panel and the lobby object sit directly under the view.
        GameObject room = Child(view, "RoomScp");
        GameObject create = Child(room, "CreateRoom");
        GameObject map = Child(room, "SelectMap");
        GameObject set = Child(room, "CreateRoomSet");
        GameObject rank = Child(room, "ChoseRank");
        GameObject info = Child(view, "InfoPanel");
        GameObject lobby = Child(view, "Lobby");

        InputField playerName = Add<InputField>(Child(create, "PlayerNameInput"));
        Text playerNameLabel = Label(create, "PlayerNameLabel");
        Button createBtn = Add<Button>(Child(create, "CreateBtn"));
        Text createBtnText = Label(create, "CreateBtn/Text");
        Button refreshBtn = Add<Button>(Child(create, "RefreshBtn"));
        Text refreshBtnText = Label(create, "RefreshBtn/Text");
        Add<Button>(Child(create, "LeaveRoomBtn"));
        Text leaveBtnText = Label(create, "LeaveRoomBtn/Text");
        GameObject roomList = Child(create, "RoomList");
        GameObject item = Child(create, "RoomItem");
        // The room row starts inactive and is handed to the main menu as roomListitem, with
        // RoomList as its parent; its ScpLobbyOtherPlayer gets the menu reference only at the end,
        // once the menu exists.
        item.SetActive(false);
        Button join = Add<Button>(Child(item, "JoinBtn"));
        var other = Add<ScpLobbyOtherPlayer>(item);
        other.joinButton = join;
        other.roomName = Label(item, "RoomName");
        other.mapName = Label(item, "MapName");
        other.peopleNow = Label(item, "PeopleNow");
        other.peopleAll = Label(item, "PeopleAll");
        other.joinRoomText = Label(item, "JoinBtn/Text");
        // A persistent listener names its method as a string, so a rename of OnReadyClicked on
        // ScpLobbyOtherPlayer must be mirrored here; the same holds for the four listeners at the
        // end.
        join.onClick.AddPersistentListener(other, "OnReadyClicked");

        // Two map toggles, Map1 and Map2, as many as the maps BuildPlayScene makes; Map1 starts
        // on.
        Toggle[] maps = Toggles(map, "Map", 2);
        Add<Button>(Child(map, "UpBg/BackButton"));
        Text mapTitle = Label(map, "UpBg/Title");
        Button sure = Add<Button>(Child(map, "SureBtn"));
        Text sureText = Label(map, "SureBtn/Text");

        InputField roomName = Add<InputField>(Child(set, "RoomNameInput"));
        Text roomNameLabel = Label(set, "RoomNameLabel");
        Text peopleLabel = Label(set, "PeopleLabel");
        // Player count has eight choices, time four and mode two; in each group the first toggle
        // starts on, and the Label children of Mode1 and Mode2 later become createRoomOrganizeStr
        // and createRoomOneStr.
        Toggle[] people = Toggles(set, "People", 8);
        Text timeLabel = Label(set, "TimeLabel");
        Toggle[] times = Toggles(set, "Time", 4);
        Text modeLabel = Label(set, "ModeLabel");
        Toggle[] modes = Toggles(set, "Mode", 2);
        Button createRoom = Add<Button>(Child(set, "CreateBtn"));
        Text createRoomText = Label(set, "CreateBtn/Text");
        Add<Button>(Child(set, "LeaveRoomBtn"));
        Text setLeaveText = Label(set, "LeaveRoomBtn/Text");

        Text rankRoomName = Label(rank, "RoomName");
        Add<Button>(Child(rank, "LeaveRoomBtn"));
        Text rankLeaveText = Label(rank, "LeaveRoomBtn/Text");
        Label(view, "Background/LocalNetwork");

        // Because Add and Label return a component already on the object, the info panel's fields
        // are wired once to fixed children, and the panel is then hidden.
        var infoPanel = Add<ScpLobbyInfoPanel>(info);
        infoPanel.infoText = Label(info, "InfoText");
        infoPanel.singleButton = Add<Button>(Child(info, "Button"));
        infoPanel.buttonText = Label(info, "Button/Text");
        info.SetActive(false);

        // Only the create screen stays active; map selection, room settings and the rank screen
        // start hidden.
        map.SetActive(false);
        set.SetActive(false);
        rank.SetActive(false);

        // The announcer comes last: on leaving, the room server's delete goes out before the
        // announcer closes its sockets.
        var top = Add<ScpLobbyTopPanel>(room);
        // The manager, hook, menu, room server and announcer all sit on the one Lobby object,
        // added in this order.
        var manager = Add<ScpLobbyManager>(lobby);
        Add<ScpTankLobbyHook>(lobby);
        var menu = Add<ScpLobbyMainMenu>(lobby);
        var server = Add<ScpMainMenuServer>(lobby);
        Add<ScpGameUdpManager>(lobby).sendAddress = AnnounceAddress;

        // The lobby and offline scenes are both Hall, and the play scene is fixed to
        // GunBattleScene1 here.
        manager.lobbyScene = "Hall";
        manager.playScene = "GunBattleScene1";
        manager.offlineScene = "Hall";
        // Loads the registered lobby player prefab and takes the ScpLobbyPlayer that
        // BuildLobbyPlayer adds to it; the game player prefab is passed as a whole object.
        manager.lobbyPlayerPrefab = Resources.Load<GameObject>(LobbyPlayerPath).GetComponent<ScpLobbyPlayer>();
        manager.gamePlayerPrefab = Resources.Load<GameObject>(GamePlayerPath);
        manager.createPanel = top;
        // The manager and the menu each hold RectTransforms of the same four panels; Rect requires
        // each panel's transform to be a RectTransform.
        manager.createRoomPanel = Rect(create);
        manager.selectMapPanel = Rect(map);
        manager.createRoomSetPanel = Rect(set);
        manager.choseRankPanel = Rect(rank);
        manager.infoPanel = infoPanel;
        manager.scpLobbyMainmenu = menu;

        menu.lobbyManager = manager;
        menu.mainmenuServer = server;
        menu.matchNameInput = playerName;
        menu.roomNameInput = roomName;
        menu.roomListitem = item.transform;
        menu.roomListitemParent = roomList.transform;
        menu.createPanel = Rect(create);
        menu.selectMapPanel = Rect(map);
        menu.createRoomSetPanel = Rect(set);
        menu.choseRankPanel = Rect(rank);
        menu.togMap = maps;
        menu.togPeopleNum = people;
        menu.togSelectTime = times;
        menu.togGameMode = modes;
        // Each time toggle's Label child already exists because Toggles makes all Name1/Label to
        // NameN/Label children first; ConvertAll keeps the order, so entry 0 is the Label of
        // Time1.
        menu.togSelectTimeLab = System.Array.ConvertAll(times, t => Label(t.gameObject, "Label"));
        menu.mapOneName = Label(maps[0].gameObject, "Label");
        menu.mapTwoName = Label(maps[1].gameObject, "Label");
        menu.selectMapName = mapTitle;
        menu.sureMapBtnStr = sureText;
        menu.timeSelectStr = timeLabel;
        menu.createRoomNameStr = roomNameLabel;
        menu.createRoomMaxPeopleStr = peopleLabel;
        menu.createRoomSelectModeStr = modeLabel;
        menu.createRoomOrganizeStr = Label(modes[0].gameObject, "Label");
        menu.createRoomOneStr = Label(modes[1].gameObject, "Label");
        menu.createRoomLeaveStr = setLeaveText;
        menu.createRoomCreateBtnStr = createRoomText;
        menu.createRoomRefreshBtnStr = refreshBtnText;
        menu.createRoomLeaveBtnStr = leaveBtnText;
        menu.createRoomCreateFirstBtnStr = createBtnText;
        menu.createRoomPlayerNameBtnStr = playerNameLabel;
        menu.choseRankLeaveBtnStr = rankLeaveText;
        menu.choseRankRoomNameStr = rankRoomName;
        // Set here rather than with the row's other fields because the menu is only created after
        // the row.
        other.scpLobbyMainMenu = menu;

        server.lobbyManager = manager;

        // Create and map-confirm go to the menu, refresh goes to the room server, and the settings
        // panel's create goes to OnClickCreateRoom; the leave and back buttons get no listener
        // here.
        createBtn.onClick.AddPersistentListener(menu, "OnClickCreate");
        refreshBtn.onClick.AddPersistentListener(server, "RefreshRoom");
        sure.onClick.AddPersistentListener(menu, "OnClickSelectmapOk");
        createRoom.onClick.AddPersistentListener(menu, "OnClickCreateRoom");
    }

    // Toggles Name1..NameN in one group, the first on.
    static Toggle[] Toggles(GameObject parent, string name, int count)
    {
        // All Label children are made before any Toggle is added; then each Toggle joins the
        // shared group and only index 0 is on. For Mode with count 2 this makes Mode1/Label,
        // Mode2/Label, ModeGroup, then Toggles on Mode1 (on) and Mode2 (off).
        var toggles = new Toggle[count];
        for (int i = 0; i < count; i++) Child(parent, name + (i + 1) + "/Label");
        ToggleGroup group = Add<ToggleGroup>(Child(parent, name + "Group"));
        for (int i = 0; i < count; i++)
        {
            toggles[i] = Add<Toggle>(Child(parent, name + (i + 1)));
            toggles[i].isOn = i == 0;
            toggles[i].group = group;
        }
        return toggles;
    }

    // ---- the player in the room: its name, ready and remove buttons ----

    static void BuildLobbyPlayer(GameObject go)
    {
        GameObject ready = Child(go, "ReadyButton");
        GameObject remove = Child(go, "RemoveButton");
        GameObject name = Child(go, "PlayerName");
        // ReadyButton/Text is made but given no component here.
        Child(go, "ReadyButton/Text");
        // localPlayerAuthority lets the owning client's copy of this player object act with local
        // authority under UNet.
        Add<NetworkIdentity>(go).localPlayerAuthority = true;
        var player = Add<ScpLobbyPlayer>(go);
        player.readyButton = Add<Button>(ready);
        player.removePlayerButton = Add<Button>(remove);
        player.playerNameStr = Add<Text>(name);
    }

    // ---- the player in the match: body, camera, three machine guns ----

    static readonly string[] weaponNames = { "AK47", "M4A1", "MP5" };

    static void BuildGamePlayer(GameObject go)
    {
        // Heights on the player: body centre at 1, head at 1.7 and the look point at 1.6; the
        // CharacterController centre below matches the body's height of 1.
        GameObject body = Child(go, "Body");
        GameObject head = Child(go, "Head");
        head.transform.localPosition = new Vector3(0f, 1.7f, 0f);
        body.transform.localPosition = new Vector3(0f, 1f, 0f);
        GameObject nameText = Child(go, "NameCanvas/NameText");
        GameObject blood = Child(go, "BloodBar");
        GameObject look = Child(go, "LookObject");
        look.transform.localPosition = new Vector3(0f, 1.6f, 0f);
        // The chain runs LookObject, MainCamera, WeaponCamera, WeaponManager, then one child per
        // weapon name, each with a FirePoint that the weapon script later finds by name.
        GameObject cam = Child(look, "MainCamera");
        // MainCamera is the tag Unity's Camera.main looks up.
        cam.tag = "MainCamera";
        GameObject weaponCam = Child(cam, "WeaponCamera");
        GameObject manager = Child(weaponCam, "WeaponManager");
        // Both loops index the same arrays, so weapons[i] and weaponNames[i] stay paired.
        var weapons = new GameObject[weaponNames.Length];
        for (int i = 0; i < weapons.Length; i++)
        {
            weapons[i] = Child(manager, weaponNames[i]);
            Child(weapons[i], "FirePoint");
        }

        go.tag = "Player";
        Add<NetworkIdentity>(go).localPlayerAuthority = true;
        Add<CharacterController>(go).center = new Vector3(0f, 1f, 0f);
        var network = Add<PlayerNetworkController>(go);
        // Body and head are the hit objects; their colliders are a 0.6 by 1.2 by 0.4 box on the
        // body and a sphere of radius 0.2 on the head.
        network.hitObject = new List<GameObject> { body, head };
        Add<BoxCollider>(body).size = new Vector3(0.6f, 1.2f, 0.4f);
        Add<SphereCollider>(head).radius = 0.2f;
        var setup = Add<GunBattlePlayerSetup>(go);
        setup.playerNetworkController = network;
        setup.m_NameText = Add<Text>(nameText);
        Add<FpsController>(go);
        Add<GyroPlayerNewController>(go);
        Add<MeshRenderer>(blood);
        Add<GunBattleNetworkPlayerBlood>(go).bloodBar = blood.transform;
        Add<Camera>(cam);
        Add<AudioListener>(cam);
        Add<Camera>(weaponCam);

        var weaponManager = Add<UnetFpsWeaponManager>(manager);
        Add<FpsWalkSway>(manager);
        Add<AudioSource>(manager);
        // The bullet prefab is loaded once and the same Transform goes to every weapon's machine
        // gun.
        Transform bullet = Resources.Load<GameObject>(BulletPath).transform;
        weaponManager.allWeapons = new List<UnetFpsWeaponScript>();
        for (int i = 0; i < weapons.Length; i++)
        {
            // Each weapon gets back references to the player and the manager object, a machine gun
            // script with its name and fire point, and its own Animation, animation script and
            // AudioSource; the scripts are listed in the manager in weaponNames order.
            var obj = Add<UnetFpsWeaponObject>(weapons[i]);
            obj.player = go;
            obj.managerObject = manager;
            var weapon = Add<UnetFpsWeaponScript>(weapons[i]);
            weapon.weaponName = weaponNames[i];
            weapon.gunType = GunType.MACHINE_GUN;
            weapon.firePoint = weapons[i].transform.Find("FirePoint");
            weapon.machineGun.bullet = bullet;
            Add<Animation>(weapons[i]);
            Add<UnetFpsWeaponAnimation>(weapons[i]);
            Add<AudioSource>(weapons[i]);
            weaponManager.allWeapons.Add(weapon);
        }
    }

    // ---- the play scene: Mgr, the GameManager with its spawn points, the bullets ----

    const int SpawnPoints = 4;

    /// <summary>
    /// Builds both maps under one scene object and four spawn spots; each spot is made twice at the
    /// same place, once under BirthPlace/Player and once under BirthPlace/Tank, and only the Tank
    /// ones go to the GameManager.
    /// </summary>
    static void BuildPlayScene()
    {
        GameObject scene = EngineRuntime.NewPlaceholder("GunBattleScene");
        GameObject mapOne = Child(scene, "LawnScene/Map1");
        GameObject mapTwo = Child(scene, "LawnScene/Map2");
        var points = new List<Transform>();
        for (int i = 0; i < SpawnPoints; i++)
        {
            // i % 2 picks x and i < 2 picks z: 0 gives (-8,0,-8), 1 gives (8,0,-8), 2 gives
            // (-8,0,8) and 3 gives (8,0,8), the corners of a 16 by 16 square.
            var at = new Vector3(i % 2 == 0 ? -8f : 8f, 0f, i < 2 ? -8f : 8f);
            Child(scene, "LawnScene/BirthPlace/Player/" + i).transform.localPosition = at;
            GameObject tank = Child(scene, "LawnScene/BirthPlace/Tank/BirthPlace" + i);
            tank.transform.localPosition = at;
            points.Add(tank.transform);
        }
        GameObject shoot = Child(scene, "Weapon/ShootBullet");
        GameObject remote = Child(scene, "Weapon/RemoteBullet");
        GameObject gm = Child(scene, "GameManager");

        // The shooting bullet holder gets both the bullet script and UnetFpsFire; the remote one
        // gets only the bullet script.
        Add<GunBattleShootBullet>(shoot);
        Add<UnetFpsFire>(shoot);
        Add<GunBattleShootBullet>(remote);
        Add<NetworkIdentity>(gm);
        var manager = Add<GameManager>(gm);
        manager.m_SpawnPoint = points;
        // m_SpawnScene lists Map1 first, then Map2.
        manager.m_SpawnScene = new[] { mapOne, mapTwo };

        // The battle manager object is separate from the scene object and receives a reference to
        // it.
        GameObject root = EngineRuntime.NewPlaceholder("Battle_GunBattle");
        Add<GuildMgr>(root);
        Add<Battle_GunBattleMgr>(root).scene = scene;
    }

    // ---- the battle view: the game-over panel and its ranking row start hidden ----

    static void BuildBattleView(GameObject view)
    {
        // Every row label is made before GunBattleGameOverPlayer is added, and the Label calls
        // then add or find Text on those same children.
        GameObject over = Child(view, "TipsPanle/GameOver");
        GameObject row = Child(over, "PlayerList/RoomListItem");
        Child(over, "PlayerList/ScrollView/Viewport/Content");
        Child(over, "BackRoomBtn/BackRoomBtnStr");
        string[] texts = { "Ranking", "PlayerName", "KillStr", "KillNumStr", "BeKillStr", "BeKillNumStr" };
        foreach (string t in texts) Child(row, t);
        var player = Add<GunBattleGameOverPlayer>(row);
        player.Ranking = Label(row, "Ranking");
        player.PlayerName = Label(row, "PlayerName");
        player.KillStr = Label(row, "KillStr");
        player.KillNumStr = Label(row, "KillNumStr");
        player.BeKillStr = Label(row, "BeKillStr");
        player.BeKillNumStr = Label(row, "BeKillNumStr");
        // Row and panel are hidden last, after all wiring.
        row.SetActive(false);
        over.SetActive(false);
    }

    // ---- helpers ----

    static GameObject Child(GameObject parent, string path) { return Prefabs.Child(parent, path); }

    /// <summary>
    /// Returns the first existing component of type T if there is one, so a second Add for the same
    /// type on the same object gives back that component instead of adding another; only when none
    /// exists is a new one added.
    /// </summary>
    static T Add<T>(GameObject go) where T : Component
    {
        foreach (T c in go.GetComponents<T>()) return c;
        return go.AddComponent<T>();
    }

    static Text Label(GameObject parent, string path) { return Add<Text>(Child(parent, path)); }

    /// <summary>
    /// The cast requires the object's transform to be a RectTransform and throws
    /// InvalidCastException otherwise.
    /// </summary>
    static RectTransform Rect(GameObject go) { return (RectTransform)go.transform; }
}
