/*
 * Runs the player's side of a networked first-person gun battle as a PureMVC mediator over the
 * battle view. The constructor prepares the scene's pools, resets the battle flags and waits for
 * the GameManager to report the local player. PlayerSet then finds the player's camera, weapon,
 * gyro and network components, and the game starts after an optional guide and a short delay. From
 * then on, notifications and on-screen buttons become movement axes, jump, crouch, fire and
 * networked animation commands, and the HUD shows ammo, blood, kills and time. End-of-game states
 * send the player back to the lobby view, and OnRemove restores the camera, audio and pools.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The view object passed to the constructor must be a Battle_GunBattleView. Most input handlers
/// rely on components that PlayerSet fills in, so they must not run before the local player has
/// loaded.
/// </summary>
public class Battle_GunBattleMediator : Mediatorx, IMediator
{
    ///尘土
    private BufferPool mBufferPool;
    /// <summary>
    /// Cast from the constructor argument; a view of another type leaves it null, and InitPF would
    /// then fail on its first use.
    /// </summary>
    private readonly Battle_GunBattleView mView;
    private BufferPoolContorller mBufferPoolContorller;
    private BufferPoolContorller mMonsterBufferPoolContorller;
    private readonly HallProxy mHallProxy;
    private readonly GunBattleProxy mGunBattleProxy;

    private GameObject mTerrain;

    /// <summary>
    /// Local start position of the score text template. Recycle puts every pooled copy back here so
    /// the next rise starts from the same spot.
    /// </summary>
    private Vector3 mScoreVec;
    private Vector3 mGoldVec;

    //主角控制器：
    private Transform mController;
    private GameManager gameManager;
    //玩家位置
    private Transform[] mControllerPar;

    //主角的坦克：
    private float mTankBlood;

    /// <summary>
    /// 玩家子弹对象
    /// </summary>
    private Transform mBulletPre;
    private GameObject mBullet;
    private Transform mBulletNewPosition;
    private GameObject mStoneBullet;
    private GameObject mShootBullet;
    private GameObject mRemoteBullet;
    private GameObject mRocketMissile;
    private GameObject mGrenade;
    private GameObject mShootBulletFloor;
    //玩家的血的特效
    private GameObject mBloodEffect;

    //玩家死亡的特效
    private GameObject mNukeEffect;

    //怪物的位置
    private const float MONORIGIN = 0;
    /// <summary>
    /// Axis values passed to MoveUpXRocker and MoveUpYRocker. Those methods pick animations by
    /// exact comparison with 1, -1 and 0.
    /// </summary>
    private const float MONUP = 1f;
    private const float MONDOWN = -1f;
    private const float MONLEFT = -1f;
    private const float MONRIGHT = 1f;
    /// <summary>
    /// Diagonal axis value. A pair like (0.7, 0.7) has a length of about 0.99, so diagonal speed
    /// stays close to straight-line speed.
    /// </summary>
    private const float LeftHalf = -0.7f;
    private const float RightHalf = 0.7f;
    /// <summary>
    /// A 4 by 7 grid of transforms allocated up front.
    /// </summary>
    private Transform[,] mMonsterPar = new Transform[4, 7];

    private Transform mainCamera;//主摄像机
    private GyroPlayerNewController mGryo; //陀螺仪
    private FpsController motor; //fps控制器
    private Transform weaponManager; //武器管理
    private UnetFpsWeaponManager mFpsWeaponManager;
    private GunBattlePlayerSetup gunBattleScp;
    private PlayerNetworkController playerNetworkController;//玩家网络状态
    private RockCircle mRocker;
    private float jumpSpeed =8;
    private float roataSpeed = 40;
    private float gravity = 20;
    private CharacterController controller;//人物碰撞区域
    private Vector3 moveDirection =Vector3.zero;
    private Vector3 moveRotation =Vector3.zero;
    private float moveSpeed =4;
    private Ray mRay = new Ray ();//视线

    private GameObject[] mMonsterObj;
    private int mMonsterCount;
    private Transform mMonsterParent;

    private GameObject _Room;
    private float disMax =0.85f;

    private int mKillNum; //击杀的数量
    private int mDeadNum; //死亡的数量

    // 倒计时对象
    private Ticker _tick; // 方便玩家随时控制倒计时

    /// <summary>
    /// Guards input, despite its name: most handlers act only while this is true. RefreshPlayerTime
    /// clears it while a positive countdown is shown and sets it again when the countdown reaches
    /// zero.
    /// </summary>
    private bool isDead = true;//是否死亡
    /// <summary>
    /// Becomes true 0.65 seconds after the victory tip. Until then, trigger presses in an ended
    /// game are ignored, so the shot that wins cannot also leave the match.
    /// </summary>
    private bool isNotOpen; //是否能够打开结束界面
    /// <summary>
    /// Makes sure the victory delay coroutine is started only once, even if the victory tip arrives
    /// more than once.
    /// </summary>
    private bool isNotOpenStar;//是否播放结束特效
    /// <summary>
    /// Set by CreateDart and cleared on every exit path. It gates LateUpdate movement, the axis
    /// handlers and RefreshGunNum.
    /// </summary>
    private bool gameIsStart;//游戏是否开始
    private Vector3 directionVector;
    private float directionLength;
    /// <summary>
    /// Records whether the last animation sent from LateUpdate was a moving one. IsShowAni uses it
    /// so a network command goes out only on a change, not every frame.
    /// </summary>
    private bool isAni = false;
    /// <summary>
    /// Latch held while the squat button is down. It makes a held button toggle crouch only once.
    /// </summary>
    private bool isCanSquat;
    /// <summary>
    /// The crouched state that the toggle flips. It decides whether the standing or the Crouch_
    /// version of each animation is sent.
    /// </summary>
    private bool isCanSquatAni;
    /// <summary>
    /// Weapon index last shown by ShowGunIma. The ammo HUD and the scope checks read it.
    /// </summary>
    private int mIndex;//武器索引
    /// <summary>
    /// Whether the scope view is on. ChangeView flips it, while ChangeWeapon, ChangeBullet and
    /// CloseView reset it.
    /// </summary>
    private bool isView;
    /// <summary>
    /// Axis values set by the direction buttons. When either is nonzero, LateUpdate uses them and
    /// ignores the on-screen rocker.
    /// </summary>
    private float xInput, yInput;//调试的直接输入速度
    private RaycastHit[] hits;//检查武器距离坦克的距离
    private float disTankFloor;
    private float timeKillStr = 2f;//击杀时间
    private bool isShowKill;
    static Dictionary<string, int> bwo;
    /// <summary>
    /// The view and both proxies must be assigned before InitPF, because InitPF writes to all three
    /// at once.
    /// </summary>
    public Battle_GunBattleMediator(string mediatorName, object obj)
        : base(mediatorName, obj)
    {

        mView = obj as Battle_GunBattleView;
        mGunBattleProxy = Facadex.Instance.RetrieveProxy("GUNBATTLE_PROXY") as GunBattleProxy;
        mHallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        InitPF();

    }

    /// <summary>
    /// Resets the battle flags and HUD counters, sets the starting blood, builds the bullet and
    /// effect pools and finds scene nodes by fixed paths. It ends by subscribing to the
    /// GameManager's load event; the next step happens in PlayerPoadOk.
    /// </summary>
    private void InitPF()
    {
        ExternalConnectionScripts.Instance.canTrigger = true;
        mView.StartWaitObj.SetActive(true);
        mView.StartWait1Obj.SetActive(true);
        mGunBattleProxy.IsVictory = false;
        mGunBattleProxy.IsTAS = false;
        mGunBattleProxy.IsDefeat = false;

        mRocker = mView.Rocker.GetComponent<RockCircle>();
        // The rocker component is still kept when the rocker is hidden, so LateUpdate's null check
        // passes and rocker output simply stays near zero.
        if (!ExternalConnectionScripts.Instance.GetIsOpenTestVirtual())
        {
            mView.Rocker.SetActive(false);
        }

        ARCameraController.Instance.SetWebCamActive(false);
        // Turns background music down to near silence for the battle; OnRemove sets it back to 1.
        FxAudioSystem.Instance.BgAudiovolume = 0.0001f;
        mView.FirePointImage.SetActive(mGunBattleProxy.LevelBoard.isShowPoint);
        mView.LevelText = mGunBattleProxy.NowLevel;

        mKillNum = 0;
        mDeadNum = 0;
        mView.BeSkillPlayerStr.text = mDeadNum.ToString();
        mView.SkillPlayerStr.text = mKillNum.ToString();
        // The level's full blood value is both the starting blood and the divisor for the blood
        // bar's fill.
        mGunBattleProxy.TankBlood = mGunBattleProxy.LevelBoard.tankBlood;
        mTankBlood = mGunBattleProxy.TankBlood;

        // Pool of score labels cloned from the GetScore template, kept under the same parent so
        // that local positions line up with mScoreVec.
        mBufferPool =
            new BufferPool(mView.GetScore.gameObject, mView.GetScore.transform.parent, 3);// 对象池
        mScoreVec = mView.GetScore.transform.localPosition;

        RegisterModel();
        UIManager.Instance.ARCamera.gameObject.SetActive(false);
        mTerrain = SceneMgr.Instance.SceneNow;

        _Room = mTerrain.transform.Find("_Room").gameObject;
        // mBullet and mShootBullet (below) both point to the same Weapon/ShootBullet object. It is
        // registered with this local controller and also with the shared GameMgr pool.
        mBullet = mTerrain.transform.Find("Weapon/ShootBullet").gameObject;
        mBullet.SetActive(false);
        mStoneBullet = mTerrain.transform.Find("Weapon/Stone").gameObject;
        mStoneBullet.SetActive(false);
        mBulletPre = mTerrain.transform.Find("BulletPool").transform;
        mBufferPoolContorller = new BufferPoolContorller(mBulletPre);
        mBufferPoolContorller.Register(mBullet, 0, false);
        mBufferPoolContorller.Register(mStoneBullet, 0, false);
        mMonsterParent = mTerrain.transform.Find("MonsterPool").transform;
        mMonsterBufferPoolContorller = new BufferPoolContorller(mMonsterParent);
        //创建武器对象池
        mShootBullet = mTerrain.transform.Find("Weapon/ShootBullet").gameObject;
        mRocketMissile = mTerrain.transform.Find("Weapon/RocketMissile").gameObject;
        mGrenade = mTerrain.transform.Find("Weapon/Grenade").gameObject;
        mShootBulletFloor = mTerrain.transform.Find("Weapon/Floor").gameObject;
        mBloodEffect = mTerrain.transform.Find("Weapon/Blood_Main").gameObject;
        mRemoteBullet = mTerrain.transform.Find("Weapon/RemoteBullet").gameObject;
        // The shared pool's parent is set before anything is registered, so pooled instances are
        // placed under the scene's Pool node.
        GameMgr.Instance.GetPoolController().SetPoolParent(mTerrain.transform.Find("Pool"));
        GameMgr.Instance.GetPoolController().Register(mShootBullet, 0, false);
        GameMgr.Instance.GetPoolController().Register(mRemoteBullet, 0, false);
        GameMgr.Instance.GetPoolController().Register(mRocketMissile, 0, false);
        GameMgr.Instance.GetPoolController().Register(mGrenade, 0, false);
        GameMgr.Instance.GetPoolController().Register(mShootBulletFloor, 0, false);
        GameMgr.Instance.GetPoolController().Register(mBloodEffect, 0, false);

        string _str = string.Empty;
        string _s = "LawnScene/BirthPlace/Tank/BirthPlace";
        // The array size comes from the number of children under the Player node, but each slot is
        // found by name as Tank/BirthPlace0, BirthPlace1 and so on. Transform.Find returns null
        // for any name that does not exist.
        mControllerPar=new Transform[mTerrain.transform.Find("LawnScene/BirthPlace/Player").childCount];
        for (int i = 0; i < mControllerPar.Length; i++)
        {
            _str = _s + i;
            mControllerPar[i] = mTerrain.transform.Find(_str);
        }

        gameManager=mTerrain.transform.Find("GameManager").GetComponent<GameManager>();
        // Called when the GameManager reports that the players are loaded, which moves setup on to
        // PlayerPoadOk.
        gameManager.tankLoadOk += PlayerPoadOk;
    }
    /// <summary>
    /// Reached directly from PlayerSet when the level has no guide, or through the Guild_CLOSE
    /// notification once the guide closes. It shows the crosshair, wires the buttons and starts the
    /// game timer chain.
    /// </summary>
    private void GuildClose()
    {
        mFpsWeaponManager.isShowCrosshair = true;
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, false);
        ButtonAddClik();
        StartGame();
    }
    /// <summary>
    /// Takes the local player's transform and CharacterController. On the host, it also has the
    /// GameManager collect the tank transforms, then continues in a coroutine.
    /// </summary>
    public void PlayerPoadOk()
    {
        mController = gameManager.GetLocalPlayer().transform;
        controller = mController.GetComponent<CharacterController>();
        if (mController.GetComponent<PlayerNetworkController>().isServer)
        {
            gameManager.GetTankTranform();
        }
        GameMgr.Instance.SetGameCoroutine(PlayerSet());
    }

    /// <summary>
    /// Yields once per frame until the GameManager sets isPointOk, then looks up the player's
    /// components by fixed child paths. Handlers that use motor, playerNetworkController or
    /// mFpsWeaponManager depend on this having finished.
    /// </summary>
    IEnumerator PlayerSet()
    {
        while (!gameManager.isPointOk)
        {
            yield return null; 
        }
        motor=controller.GetComponent<FpsController>();
        //主摄像机
        mainCamera=controller.transform.Find("LookObject");
        weaponManager = controller.transform.Find("LookObject/MainCamera/WeaponCamera/WeaponManager");
        mFpsWeaponManager = weaponManager.GetComponent<UnetFpsWeaponManager>();
        gunBattleScp = controller.GetComponent<GunBattlePlayerSetup>();
        playerNetworkController = controller.GetComponent<PlayerNetworkController>();
        playerNetworkController.SetName();

            //主角陀螺仪控制器
        mGryo=controller.GetComponent<GyroPlayerNewController>();
        // Limits on the gyro controller's view pitch; the second pair clamps the rotation to -75
        // to 75 degrees.
        mGryo.SetPitch(-0.02f, 0.02f);//主摄像机视角偏移
        mGryo.SetRotationPitch(-75, 75);//主摄像机视角偏移

        // Loads the level's ammo counts into the first three weapons before ShowGunIma reads them
        // for the HUD.
        SetWeaponNum();

        ShowGunIma(weaponManager.GetComponent<UnetFpsWeaponManager>().index);
        gameManager.SetPlayerBlood(mGunBattleProxy.LevelBoard.tankBlood);
        LinePeople(gameManager.m_Tanks.Count);
        // If the level has a guide, the crosshair stays hidden and the guide view opens;
        // GuildClose runs later, when the guide sends Guild_CLOSE.
        if (mGunBattleProxy.LevelBoard.isShowGuild)
        {
            mFpsWeaponManager.isShowCrosshair = false;
            GuildProxy mGuildProxy = Facadex.Instance.RetrieveProxy("GUILD_PROXY") as GuildProxy;
            mGuildProxy.NowGame = mGunBattleProxy.LevelBoard.isShowGuildPosition;
            UIManager.Instance.ShowUI(UIViewID.GUILD_VIEW, null);
        }
        else
        {
            GuildClose();
        }
        // Every peer sets its match length from the lobby's chosen time; only the server then
        // sends the RPC that starts the game.
        gameManager.SetGameTime(Prototype.NetworkLobby.ScpLobbyManager.s_Singleton.scpLobbyMainmenu.GetSelectTime());
        if(gameManager.isServer)
            gameManager.CallRpcIsGame();
    }

    /// <summary>
    /// Each name listed here must also have a case in HandleNotification. GUNSKILLPEOPLESTR,
    /// SHOP_TRIGGER, GOLD_EFFECT and SHOOT_ON_FLOOR are also listed, but the switch below has no
    /// case for the last three.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add("SHOWTIPS");
        list.Add("TRIGGER_PRESSED");
        list.Add("Guild_CLOSE");
        list.Add("ON_UP");
        list.Add("ON_DOWN");
        list.Add("ON_LEFT");
        list.Add("ON_RIGHT");
        list.Add("ON_JUMP");
        list.Add("TRIGGER_PRESSED_UP");
        list.Add("ON_UP_UP");
        list.Add("ON_DOWN_UP");
        list.Add("ON_LEFT_UP");
        list.Add("ON_RIGHT_UP");
        list.Add("ON_JUMP_UP");
        list.Add("ON_SQUAT");
        list.Add("ON_SQUAT_UP");
        list.Add("CHANGE_WEAPON");
        list.Add("ON_CHANGE_VIEW");
        list.Add("ON_CHANGE_BULLET");
        list.Add("SHOOT_ON");
        list.Add("ATTACK_TANK");
        list.Add("SHOOT_ON_FLOOR");
        list.Add("SHOP_TRIGGER");
        list.Add("GOLD_EFFECT");
        list.Add("GUN_NUM");
        list.Add("CANEL_DIALOG");
        list.Add("CREATEROOM");
        list.Add("GAMEOVER");
        list.Add("GUNBATTLEREFRESHTIME");
        list.Add("GUNBATTLEREFREPLAYERTIME");
        list.Add("GUNCURRENTBLOOD");
        list.Add("GUNSKILLPEOPLE");
        list.Add("GUNSKILLPEOPLESTR");
        list.Add("GUNLINEPEOPLE");
        list.Add("GUNBATTLCLOSEVIEW");
        list.Add("ON_LEFT_UP_DOWN");
        list.Add("ON_LEFT_UP_UP");
        list.Add("ON_LEFT_UNDER_DOWN");
        list.Add("ON_LEFT_UNDER_UP");
        list.Add("ON_RIGHT_UP_DOWN");
        list.Add("ON_RIGHT_UP_UP");
        list.Add("ON_RIGHT_UNDER_DOWN");
        list.Add("ON_RIGHT_UNDER_UP");
        return list;

    }
    /// <summary>
    /// Sends each notification to its handler. Bodies are cast without checks, so each sender must
    /// pass the type its case expects: GunBattleTips, GameObject, float, int, bool or string.
    /// </summary>
    public override void HandleNotification (INotification notification)
    {
        switch (notification.Name)
        {
            case "SHOWTIPS":
                // On victory, the trigger is released first so that automatic fire stops. Then the
                // crosshair is hidden and the 0.65 second delay is started only once.
                if ((GunBattleTips)notification.Body == GunBattleTips.Congratulations)
                {
                    Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");

                    mFpsWeaponManager.isShowCrosshair = false;
                    mGunBattleProxy.IsVictory = true;
                    weaponManager.SendMessage("Fire", false);
                    if (!isNotOpenStar) {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine (ShowIsNotOpenStar ());
                    }
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_VICTORY"));
                }
                // Runs for every tip kind, not only for victory.
                mView.ShowTips((GunBattleTips)notification.Body, gameManager.m_Tanks);
                break;
            case "TRIGGER_PRESSED":
                // After the game ends, the trigger works as a confirm button that returns to the
                // lobby, but only once isNotOpen is set. During play it fires.
                if (mGunBattleProxy.IsTAS||mGunBattleProxy.IsVictory)
                {
                    if (isNotOpen)
                    {
                        VictoryGameOver();
                    }
                    
                }
                else if (mGunBattleProxy.IsDefeat)
                {
                    if (isNotOpen)
                    {
                        mHallProxy.isShowScpView = true;
                        gameIsStart = false;
                        if(playerNetworkController.isServer)
                            Prototype.NetworkLobby.ScpLobbyManager.s_Singleton.ReturnToServerScpView();
                        else
                        Prototype.NetworkLobby.ScpLobbyManager.s_Singleton.ReturnToClientScpView();
                    }
                }
                else
                {
                    OnFire();
                }
                break;
            case "Guild_CLOSE":
                GuildClose();
                break;
            case "ON_UP":
                MoveUpYRocker(MONUP);
                break;
            case "ON_DOWN":
                MoveUpYRocker(MONDOWN);
                break;
            case "ON_LEFT":
                MoveUpXRocker(MONLEFT);
                break;
            case "ON_RIGHT":
                MoveUpXRocker(MONRIGHT);
                break;
            case "ON_JUMP":
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("JUMPAUDIO"));
                MoveJump(true);
                break;
            case "CHANGE_WEAPON":
                ChangeWeapon();
                break;
            case "ON_CHANGE_VIEW":
                ChangeView();
                break;
            case "ON_CHANGE_BULLET":
                ChangeBullet();
                break;
            case "TRIGGER_PRESSED_UP":
                 // Ignores the release while the isDead guard blocks input, as the other input
                 // handlers do.
                 if(!isDead)
                    return;
                if(gunBattleScp!=null)
                    gunBattleScp.CallCmdOnFire(false);
                break;
            case "ON_UP_UP":
                MoveUpYRocker(MONORIGIN);
                break;
            case "ON_DOWN_UP":
                MoveUpYRocker(MONORIGIN);
                break;
            case "ON_LEFT_UP":
                MoveUpXRocker(MONORIGIN);
                break;
            case "ON_RIGHT_UP":
                MoveUpXRocker(MONORIGIN);
                break;
            case "ON_JUMP_UP":
                MoveJump(false);
                break;
            case "ON_SQUAT":
                Squat(true);
                break;
            case "ON_SQUAT_UP":
                Squat(false);
                break;
            case "SHOOT_ON":
                ShootOnEnemy((GameObject)notification.Body);
                break;
            case "GUN_NUM":
                RefreshGunNum();
                break;
            case "ATTACK_TANK":
                AttackTank((float)notification.Body);
                break;
            case "CANEL_DIALOG":
                CanelDialog((bool)notification.Body);
                break;
            case "CREATEROOM":
                CreateRoom();
                break;
            case "GAMEOVER":
                GameOver();
                break;
            case "GUNBATTLEREFRESHTIME":
                RefreshTime();
                break;
            case "GUNBATTLEREFREPLAYERTIME":
                RefreshPlayerTime((int)notification.Body);
                break;
            case "GUNCURRENTBLOOD":
                SetPlayerBlood((float)notification.Body);
                break;
            case "GUNSKILLPEOPLE":
                KillPlayer((int)notification.Body);
                break;
            case "GUNSKILLPEOPLESTR":
                WhoKillWho((string)notification.Body);
                break;
            case "GUNLINEPEOPLE":
                LinePeople((int)notification.Body);
                break;
            case "GUNBATTLCLOSEVIEW":
                CloseView((bool)notification.Body);
                break;
            // Diagonal buttons set both axes to ±0.7 at once. Releasing any of them sets both axes
            // back to 0.
            case "ON_LEFT_UP_DOWN":
                MoveLeftRightUpDown(LeftHalf, RightHalf);
                break;
            case "ON_LEFT_UP_UP":
                MoveLeftRightUpDown(0, 0);
                break;
            case "ON_LEFT_UNDER_DOWN":
                MoveLeftRightUpDown(LeftHalf, LeftHalf);
                break;
            case "ON_LEFT_UNDER_UP":
                MoveLeftRightUpDown(0, 0);
                break;
            case "ON_RIGHT_UP_DOWN":
                MoveLeftRightUpDown(RightHalf, RightHalf);
                break;
            case "ON_RIGHT_UP_UP":
                MoveLeftRightUpDown(0, 0);
                break;
            case "ON_RIGHT_UNDER_DOWN":
                MoveLeftRightUpDown(RightHalf, LeftHalf);
                break;
            case "ON_RIGHT_UNDER_UP":
                MoveLeftRightUpDown(0, 0);
                break;
        }
    }

    /// <summary>
    /// The bool body decides whether the crosshair is shown. BackCancel sends true when the exit
    /// dialog closes.
    /// </summary>
    private void CanelDialog(bool iscanel)
    {
        mFpsWeaponManager.isShowCrosshair=iscanel;
    }

    /// <summary>
    /// Delay that turns the trigger into the leave button after a win; it is only started from the
    /// victory tip.
    /// </summary>
    private IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }

    /// <summary>
    /// Adds listeners with AddListener, so each call adds another set. The hold buttons use
    /// EventTriggerListener press and release callbacks instead of clicks.
    /// </summary>
    private void ButtonAddClik()
    {
        mView.BackBtn.onClick.AddListener(BackHall);
        mView.GameOverBtn.onClick.AddListener(()=> 
            {
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
            mHallProxy.isShowScpView = true;
            gameIsStart = false;
            if (playerNetworkController.isServer)
                    Prototype.NetworkLobby.ScpLobbyManager.s_Singleton.ReturnToServerScpView();
                else
                    Prototype.NetworkLobby.ScpLobbyManager.s_Singleton.ReturnToClientScpView();
            });
        mView.CancelBtn.onClick.AddListener(BackCancel);
        mView.ConfirmBtn.onClick.AddListener(BackConfirm);
        EventTriggerListener.Get(mView.Jump.gameObject).onDown = JumpDown;
        EventTriggerListener.Get(mView.Jump.gameObject).onUp = JumpUp;
        EventTriggerListener.Get(mView.Squat.gameObject).onDown = SquatDown;
        EventTriggerListener.Get(mView.Squat.gameObject).onUp = SquatUp;
        EventTriggerListener.Get(mView.Trigger.gameObject).onDown = TriggerDwon;
        EventTriggerListener.Get(mView.Trigger.gameObject).onUp = TriggerUp;
        mView.ChangeView.onClick.AddListener(ChangeView);
        mView.ChangeWeapon.onClick.AddListener(ChangeWeapon);
        mView.ChangeBullet.onClick.AddListener(ChangeBullet);
    }

    /// <summary>
    /// Confirming the exit dialog hides the panel and returns to the lobby view, using the server
    /// or client path depending on this peer's role.
    /// </summary>
    private void BackConfirm()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        mHallProxy.isShowScpView = true;
        gameIsStart = false;
        mView.HidePanel(true);
        if (playerNetworkController.isServer)
            Prototype.NetworkLobby.ScpLobbyManager.s_Singleton.ReturnToServerScpView();
        else
            Prototype.NetworkLobby.ScpLobbyManager.s_Singleton.ReturnToClientScpView();
    }

    /// <summary>
    /// Closes the exit dialog and shows the crosshair again through CANEL_DIALOG. Triggering is
    /// only re-enabled while the game is neither won nor lost.
    /// </summary>
    private void BackCancel()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        mView.Hideback();
        Facadex.Instance.SendNotification("CANEL_DIALOG", true);
        if (mGunBattleProxy.IsVictory || mGunBattleProxy.IsDefeat)
        {
            return;
        }
        ExternalConnectionScripts.Instance.canTrigger = true;
    }

    /// <summary>
    /// Sends a notification instead of calling OnFire, so the on-screen trigger takes the same
    /// end-of-game and firing branches as the TRIGGER_PRESSED notification.
    /// </summary>
    private void TriggerDwon()
    {
        if(!isDead)
            return;
        Facadex.Instance.SendNotification("TRIGGER_PRESSED");
    }

    private void TriggerUp()
    {
        if(!isDead)
            return;
        Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
    }

    private void JumpDown() {
        if(!isDead)
            return;
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("JUMPAUDIO"));
        MoveJump (true);
    }

    private void JumpUp() {
        if(!isDead)
            return;
        MoveJump (false);
    }

    private void SquatDown() {
        if(!isDead)
            return;
        Squat (true);
    }

    private void SquatUp() {
        if(!isDead)
            return;
        Squat (false);
    }

    /// <summary>
    /// 注册组件
    /// </summary>
    private void RegisterModel()
    {

    }

    /// <summary>
    /// 返回大厅
    /// </summary>
    private void BackHall()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        // Once the game has ended, Back leaves to the lobby at once. During play it only opens the
        // confirmation dialog and turns off the trigger.
        if (mGunBattleProxy.IsVictory || mGunBattleProxy.IsDefeat || mGunBattleProxy.IsTAS)
        {
            mHallProxy.isShowScpView = true;
            gameIsStart = false;
            mView.HidePanel (true);
            if(playerNetworkController.isServer)
                Prototype.NetworkLobby.ScpLobbyManager.s_Singleton.ReturnToServerScpView ();
            else
                Prototype.NetworkLobby.ScpLobbyManager.s_Singleton.ReturnToClientScpView ();

        }
        else
        {
            mFpsWeaponManager.isShowCrosshair = false;
            mView.ShowBack();
            ExternalConnectionScripts.Instance.canTrigger = false;
        }
    }

    /// <summary>
    /// 胜利的退出
    /// </summary>
    private void VictoryGameOver() {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        // Clears the IsTAS flag before leaving, so that an end state left over does not affect the
        // next battle.
        if (mGunBattleProxy.IsTAS) {
            mGunBattleProxy.IsTAS = false;
        }
        mHallProxy.isShowScpView = true;
        gameIsStart = false;
        if(playerNetworkController.isServer)
            Prototype.NetworkLobby.ScpLobbyManager.s_Singleton.ReturnToServerScpView ();
        else
        Prototype.NetworkLobby.ScpLobbyManager.s_Singleton.ReturnToClientScpView ();
    }

    /// <summary>
    /// 开启协程
    /// </summary>
    private void StartGame()
    {
        // Starts the two-step delay: 0.9 seconds in StartCreateDart, then one more frame in
        // CreateDart, before movement and the HUD become active.
        GameMgr.Instance.SetGameCoroutine(StartCreateDart());
    }

    /// <summary>
    /// 启动协程
    /// </summary>
    /// <returns>The create dart.</returns>
    IEnumerator StartCreateDart()
    {
        yield return new WaitForSeconds(0.9f);
        GameMgr.Instance.SetGameCoroutine(CreateDart());

    }

    /// <summary>
    /// Marks the game as started, refreshes the ammo HUD through GUN_NUM and hides both waiting
    /// overlays.
    /// </summary>
    IEnumerator CreateDart()
    {
        yield return null;
        gameIsStart = true;
        Facadex.Instance.SendNotification("GUN_NUM");
        mView.StartWaitObj.SetActive(false);
        mView.StartWait1Obj.SetActive(false);
    }

    /// <summary>
    /// Runs each frame after the game starts while the input guard allows it. It sets the camera's
    /// pitch from the gyro and gives the motor a move direction turned into the player's facing.
    /// </summary>
    public override void LateUpdate()
    {
        base.LateUpdate();
        if(!gameIsStart)
            return;
        if (!isDead)
            return;
        //相机要计算摇杆状态
        //主摄像机根据陀螺仪进行旋转
        if (mainCamera != null)
        {
            // Only the x angle comes from the gyro; the yaw and roll already on the camera are
            // kept.
            mainCamera.eulerAngles = new Vector3(mGryo.GetRotationY(), mainCamera.eulerAngles.y, mainCamera.eulerAngles.z);
        }

        if (mRocker != null && controller != null)
        {
            // Button axes take priority. Their direction is normalized, its length is capped at 1
            // and then squared. For example, (0.7, 0.7) has length 0.99 and becomes about (0.69,
            // 0.69), while (1, 0) stays (1, 0).
            if (xInput != 0 || yInput != 0)//直接输入速度
            {
                directionVector = new Vector3(xInput, 0, yInput);
                if (directionVector != Vector3.zero)
                {
                    directionLength = directionVector.magnitude;
                    directionVector = directionVector / directionLength;
                    directionLength = Mathf.Min(1, directionLength);
                    directionLength = directionLength * directionLength;
                    directionVector = directionVector * directionLength;
                }

                motor.inputMoveDirection = controller.transform.rotation * directionVector;

             }
            else //摇杆输入速度
            {
                // Rocker output counts only past a 0.01 dead zone on either axis. Because of the
                // squaring, a half-tilt of (0.5, 0) moves at (0.25, 0).
                if (Mathf.Abs(mRocker.GetOutput().x) > 0.01 || Mathf.Abs(mRocker.GetOutput().y) > 0.01)
                {
                    if (xInput == 0 && yInput == 0)//摇杆与摇杆一起调试 优先摇杆 200
                    {
                        IsShowAni(mRocker.GetOutput().x, mRocker.GetOutput().y, true);
                        directionVector = new Vector3(mRocker.GetOutput().x, 0, mRocker.GetOutput().y);
                        if (directionVector != Vector3.zero)
                        {
                            directionLength = directionVector.magnitude;
                            directionVector = directionVector / directionLength;
                            directionLength = Mathf.Min(1, directionLength);
                            directionLength = directionLength * directionLength;
                            directionVector = directionVector * directionLength;
                        }

                            motor.inputMoveDirection = controller.transform.rotation * directionVector;
                        
                    }
                    else
                    {
                        IsShowAni(xInput, yInput, false);
                        directionVector = new Vector3(xInput, 0, yInput);
                        if (directionVector != Vector3.zero)
                        {
                            directionLength = directionVector.magnitude;
                            directionVector = directionVector / directionLength;
                            directionLength = Mathf.Min(1, directionLength);
                            directionLength = directionLength * directionLength;
                            directionVector = directionVector * directionLength;
                        }
                        motor.inputMoveDirection = controller.transform.rotation * directionVector;
                    }
                }else
                {
                    // With no input, IsShowAni(…, false) sends one idle animation if the player
                    // was moving, and the motor gets a zero direction.
                    IsShowAni (xInput, yInput, false);
                    directionVector = new Vector3 (xInput, 0, yInput);
                    if (directionVector != Vector3.zero) {
                        directionLength = directionVector.magnitude;
                        directionVector = directionVector / directionLength;
                        directionLength = Mathf.Min (1, directionLength);
                        directionLength = directionLength * directionLength;
                        directionVector = directionVector * directionLength;
                    }
                    motor.inputMoveDirection = controller.transform.rotation * directionVector;
                }
            }
        }
    }

    /// <summary>
    /// Sends a network animation command only when moving starts (isAnima true while isAni is
    /// false) or stops (the reverse). Frames with no change send nothing.
    /// </summary>
    private void IsShowAni(float x, float y, bool isAnima) {
        if (isAnima && !isAni)
        {
            isAni = isAnima;
            if (!isCanSquatAni)
            {
                // The dominant axis picks the animation. As coded, positive x sends
                // Walk_Run_FrontLeft and negative x sends Walk_Run_FrontRight; for (0.3, 0.8), y
                // wins and Walk_Run is sent.
                if (Mathf.Abs(x) >= Mathf.Abs(y))
                {
                    //Right
                    if (x > 0)
                    {
                        playerNetworkController.CallCmdSetAnimationName("Walk_Run_FrontLeft");
                    }
                        //left
                    else if (x < 0)
                    {
                        playerNetworkController.CallCmdSetAnimationName("Walk_Run_FrontRight");

                    }
                    else if (x == 0)
                    {
                        playerNetworkController.CallCmdSetAnimationName("Idle");
                    }
                }
                    //Up
                else if (y > 0)
                    playerNetworkController.CallCmdSetAnimationName("Walk_Run");
                    //Down
                else if (y < 0)
                    playerNetworkController.CallCmdSetAnimationName("WalkBack");
                else if (y == 0)
                {
                    playerNetworkController.CallCmdSetAnimationName("Idle");
                }
            }
            else
            {
                if (Mathf.Abs(x) >= Mathf.Abs(y))
                {
                    //Right
                    if (x > 0)
                    {
                        playerNetworkController.CallCmdSetAnimationName("Crouch_Walk_Front_Left");
                    }
                        //left
                    else if (x < 0)
                    {
                        playerNetworkController.CallCmdSetAnimationName("Crouch_Walk_Front_Right");

                    }
                    else if (x == 0)
                    {
                        playerNetworkController.CallCmdSetAnimationName("Crouch_Idle");
                    }
                }
                    //Up
                else if (y > 0)
                    playerNetworkController.CallCmdSetAnimationName("Crouch_Walk");
                    //Down
                else if (y < 0)
                    playerNetworkController.CallCmdSetAnimationName("Crouch_Walk");
                else if (y == 0)
                {
                    playerNetworkController.CallCmdSetAnimationName("Crouch_Idle");
                }
            }
        }
        else if (!isAnima && isAni)
        {
            isAni = isAnima;
            if (!isCanSquatAni)
            {
                playerNetworkController.CallCmdSetAnimationName("Idle");
            }
            else
            {
                playerNetworkController.CallCmdSetAnimationName("Crouch_Idle");
            }
        }
    }

    public override void FixUpdate()
    {
        base.FixUpdate();
    }


    /// <summary>
    /// 加武器的显示
    /// </summary>
    void AddWeaponForce() {
    }

    /// <summary>
    /// Asks the server through the player setup to start firing; TRIGGER_PRESSED_UP and
    /// KillPlayer(0) send false to stop it.
    /// </summary>
    void OnFire() {
        if (!isDead) return;
        if(gunBattleScp!=null)
            gunBattleScp.CallCmdOnFire(true);
    }

    /// <summary>
    /// Subtracts damage only while blood is positive. For example, with 100 full blood and 30
    /// power, blood becomes 70 and the bar fills to 0.7. At zero or below, the GameOver tip is sent
    /// unless the game is already lost.
    /// </summary>
    void AttackTank(float power)
    {
        if (mGunBattleProxy.TankBlood > 0)
        {
            mGunBattleProxy.TankBlood -= power;
            mTankBlood -= power;
            mView.Blood.fillAmount = mTankBlood / mGunBattleProxy.LevelBoard.tankBlood;
            if (mTankBlood < mGunBattleProxy.LevelBoard.tankBlood)
                mView.ShowInsufficient ();
            if (mTankBlood <= 0)
            {
               if(!mGunBattleProxy.IsDefeat)
                Facadex.Instance.SendNotification("SHOWTIPS", GunBattleTips.GameOver);
            }
        }
        
    }

    /// <summary>
    /// The damage value of 50 is passed to the server command with both the shooter and the target
    /// objects.
    /// </summary>
    void ShootOnEnemy(GameObject enemyObj) {
        playerNetworkController.CallCmdShootEmemy(playerNetworkController.gameObject, enemyObj, 50);
    }

    /// <summary>
    /// 显示分数
    /// </summary>
    void ShowScore(float score, Vector2 pos) {
        // A pooled label is placed at the screen point, shows the score and rises 180 units in
        // local y over 1.3 seconds, then goes back to the pool.
        var textObj = mBufferPool.GetObject();
        textObj.transform.position = pos;
        textObj.GetComponent<Text>().text = score.ToString();
        textObj.transform.DOLocalMoveY(textObj.transform.localPosition.y + 180, 1.3f).OnComplete(() => {
            Recycle(textObj);
        });
    }

    /// <summary>
    /// Resets the position before pooling, because the tween leaves the label 180 units higher.
    /// </summary>
    void Recycle(GameObject go) {
        go.transform.transform.localPosition = mScoreVec;
        mBufferPool.Recycle(go);
    }

    /// <summary>
    /// Pressing jump while crouched calls Squat(true) and then Squat(false). This flips the crouch
    /// toggle back to standing and releases the latch, so jumping always stands the player up.
    /// </summary>
    void MoveJump(bool isJump) {
        if(!isDead)
            return;
        motor.inputJump = isJump;
        if (isJump && !isCanSquat && isCanSquatAni)
        {
            Squat(isJump);
            Squat(!isJump);
        }
    }

    /// <summary>
    /// A press toggles the crouch animation state only once per hold: isCanSquat latches on press
    /// and is cleared on release. motor.SetCrouch is called on each accepted press.
    /// </summary>
    void Squat(bool isSquat) {
        if (!isCanSquat && isSquat)
        {
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("CROUCHAUDIO"));
            isCanSquat = true;
            motor.SetCrouch();
            if (!isCanSquatAni)
            {
                isCanSquatAni = true;
                playerNetworkController.CallCmdSetAnimationName("Crouch_Idle");
            }
            else
            {
                isCanSquatAni = false;
                playerNetworkController.CallCmdSetAnimationName("Idle");
            }
        }
        else if (isCanSquat && !isSquat) {
            isCanSquat = false;
        }
    }

    /// <summary>
    /// 换枪
    /// </summary>
    void ChangeWeapon() {
        // The scope is closed before the switch, and isView is cleared after it, so the new weapon
        // starts without a scope.
        if(!isDead)
            return;
        CloseView(false);
        weaponManager.SendMessage("ChangeWeapon");
        ShowGunIma(weaponManager.GetComponent<UnetFpsWeaponManager>().index);
        playerNetworkController.CallCmdSetWeaponName(weaponManager.GetComponent<UnetFpsWeaponManager>().allWeapons[weaponManager.GetComponent<UnetFpsWeaponManager>().index].weaponName);
        playerNetworkController.CharacterAnimationBlend();
        isView = false;
    }

    /// <summary>
    /// 显示当前武器图标
    /// </summary>
    void ShowGunIma(int index){
        // The icon comes from the GUN sprite array at this index. Indexes 0 to 2 show machine gun
        // ammo and the reserve count; higher indexes show grenade launcher ammo. The weapon name
        // is then sent to the network and the animation is blended.
        mIndex = index;
        mView.GunNewIma.sprite = FilesManager.Instance.GetFile<Sprite[]>("GUN")[mIndex];
        if (mIndex<3) {
           
            if (mFpsWeaponManager.allWeapons[mIndex].GetBulletNum(GunType.MACHINE_GUN) <= 0) {
                // An empty magazine is tinted magenta (1, 0.3, 1); RefreshGunNum sets the color
                // back to white once ammo returns.
                mView.GunNewText[0].color = new Color(1, 0.3f, 1, 1);
                mView.GunNewText[0].text = mFpsWeaponManager.allWeapons[mIndex].GetBulletNum(GunType.MACHINE_GUN).ToString();
            } else {
                mView.GunNewText[0].text = mFpsWeaponManager.allWeapons[mIndex].GetBulletNum(GunType.MACHINE_GUN).ToString();
            }
            mView.GunNewText[1].text = mGunBattleProxy.LevelBoard.weaponNum[mIndex].ToString();
            mView.GunLeftNumText.text = mFpsWeaponManager.allWeapons[mIndex].GetBulletLeftNum(GunType.MACHINE_GUN).ToString();
        } else {
            mView.GunNewText[0].text = mFpsWeaponManager.allWeapons[mIndex].GetBulletNum(GunType.GRENADE_LAUNCHER).ToString();
            mView.GunNewText[1].text = mGunBattleProxy.LevelBoard.weaponNum[mIndex].ToString();
        }
            playerNetworkController.CallCmdSetWeaponName(weaponManager.GetComponent<UnetFpsWeaponManager>().allWeapons[weaponManager.GetComponent<UnetFpsWeaponManager>().index].weaponName);
            playerNetworkController.CharacterAnimationBlend();
    }

    /// <summary>
    /// Only the first three weapons get ammo counts from the level board. Both HUD texts show the
    /// level count for mIndex, which is 0 when this first runs from PlayerSet.
    /// </summary>
    void SetWeaponNum(){
        for(int i=0;i<3;i++){
            mFpsWeaponManager.allWeapons[i].SetWeaponNum(mGunBattleProxy.LevelBoard.weaponNum[i]);
        }
        mView.GunNewText[0].text = mGunBattleProxy.LevelBoard.weaponNum[mIndex].ToString();
        mView.GunNewText[1].text = mGunBattleProxy.LevelBoard.weaponNum[mIndex].ToString();
        mView.GunLeftNumText.text = mFpsWeaponManager.allWeapons [mIndex].GetBulletLeftNum (GunType.MACHINE_GUN).ToString ();
    }

    /// <summary>
    /// 刷新枪支状态信息
    /// </summary>
    void RefreshGunNum() {
        // Runs for each GUN_NUM notification after the game starts. When the magazine is empty, a
        // no-ammo message appears on every refresh.
        if(!gameIsStart)
            return;
        // Checks the manager's live index but reads values through mIndex; the two match because
        // ShowGunIma sets mIndex from that index on each weapon change.
        if (mFpsWeaponManager.index < 3) {
            if (mFpsWeaponManager.allWeapons[mIndex].GetBulletNum(GunType.MACHINE_GUN) <= 0) {
                UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("NetGameGunNull"));
                mView.GunNewText[0].color = new Color(1, 0.3f, 1, 1);
                mView.GunNewText[0].text = mFpsWeaponManager.allWeapons[mIndex].GetBulletNum(GunType.MACHINE_GUN).ToString();
            } else {
                mView.GunNewText[0].color = new Color(1, 1, 1, 1);
                mView.GunNewText[0].text = mFpsWeaponManager.allWeapons[mIndex].GetBulletNum(GunType.MACHINE_GUN).ToString();
            }
            mView.GunLeftNumText.text = mFpsWeaponManager.allWeapons[mIndex].GetBulletLeftNum(GunType.MACHINE_GUN).ToString();
        } else {
            mView.GunNewText[0].text = mFpsWeaponManager.allWeapons[mIndex].GetBulletNum(GunType.GRENADE_LAUNCHER).ToString();
        }
        
    }

    void CreateRoom() {

    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    void GameOver() {
        // Closes an open scope before showing the final time and the GameOver tip, so that the
        // scope overlay does not cover the end screen.
        Debug.Log("游戏结束: isView "+isView);
        mView.OpenViewImg.SetActive(false);
        if(isView)
            ChangeView();
        mView.TextGameTimeStr.text = UpdateTime(gameManager.GetGameTime());
        Facadex.Instance.SendNotification("SHOWTIPS", GunBattleTips.GameOver);
    }

    /// <summary>
    /// The server sends the name RPC when the remaining time reaches exactly half and a quarter of
    /// the chosen length. With 300 seconds, these are 150 and 75, using integer division.
    /// </summary>
    void RefreshTime() {
         mView.TextGameTimeStr.text =UpdateTime(gameManager.GetGameTime());
         if (gameManager.GetGameTime()== Prototype.NetworkLobby.ScpLobbyManager.s_Singleton.scpLobbyMainmenu.GetSelectTime()/2&& gameManager.isServer)
         {
             gameManager.CallRpcSetName();
         }
         if (gameManager.GetGameTime() == Prototype.NetworkLobby.ScpLobbyManager.s_Singleton.scpLobbyMainmenu.GetSelectTime() / 4 && gameManager.isServer)
         {
             gameManager.CallRpcSetName();
         }
    }

    /// <summary>
    /// Formats seconds as MM:SS with zero padding. For example, 125 gives 2 minutes and 5 seconds,
    /// shown as "02:05"; 600 or more gives three digits of minutes.
    /// </summary>
    private string UpdateTime(int inputTime)
    {
        string tip;
        int minute, second;

        minute = inputTime / 60;

        second = inputTime % 60;
        string mString = minute < 10 ? "0" + minute : minute.ToString();
        string sString = second < 10 ? "0" + second : second.ToString();
        tip = mString + ":" + sString;

        
        return tip;
    }

    /// <summary>
    /// A positive countdown blocks input and shows time plus one, so 3 shows "4". At zero or below,
    /// the text is updated, then hidden, and input is allowed again.
    /// </summary>
    void RefreshPlayerTime(int time) {
        if (time > 0)
        {
            isDead = false;
            var player1time = time + 1;
            mView.TextGameTimePlayerObj.SetActive(true);
            mView.TextGameTimePlayerStr.text = player1time.ToString();
        }
        else if (time <= 0)
        {
            var player2time = time + 1;
            mView.TextGameTimePlayerObj.SetActive(true);
            mView.TextGameTimePlayerStr.text = player2time.ToString();
            mView.TextGameTimePlayerObj.SetActive(false);
            isDead = true;
        }
    }

    /// <summary>
    /// Takes the blood value from the network and stores it in both the local copy and the proxy.
    /// The bar and the low-blood warning are updated the same way as in AttackTank.
    /// </summary>
    void SetPlayerBlood(float blood)
    {
        mTankBlood =blood ;
        mGunBattleProxy.TankBlood = mTankBlood;
        mView.Blood.fillAmount =  mTankBlood/ mGunBattleProxy.LevelBoard.tankBlood;
        if (mTankBlood < mGunBattleProxy.LevelBoard.tankBlood)
        {
            mView.ShowInsufficient();
        }
    }

    /// <summary>
    /// 0 means the local player died: firing is stopped and the death count goes up. 1 means the
    /// player scored a kill. Any other value is ignored.
    /// </summary>
    void KillPlayer(int player) {
        if (player == 0)
        {
            if(gunBattleScp!=null)
                gunBattleScp.CallCmdOnFire(false);
            mDeadNum++;
            mView.BeSkillPlayerStr.text = mDeadNum.ToString();
        }
        else if (player == 1)
        {
            mKillNum++;
            mView.SkillPlayerStr.text = mKillNum.ToString();
        }
    }

    /// <summary>
    /// Changing the bullet type also clears isView, without hiding the scope overlay.
    /// </summary>
    void ChangeBullet() {
        weaponManager.SendMessage("ChangeBullet");
        isView = false;
    }

    /// <summary>
    /// Flips the scope state. The overlay image is only shown or hidden when the current weapon has
    /// a UnetFpsSniperScope, but the weapon manager gets ChangeView in every case.
    /// </summary>
    void ChangeView() {
        
        isView = !isView;
        if (isView)
        {
            if(mFpsWeaponManager.allWeapons[mIndex].gameObject.GetComponent<UnetFpsSniperScope>()!=null)
                mView.OpenViewImg.SetActive(true);
        }
        else
        {
            if(mFpsWeaponManager.allWeapons[mIndex].gameObject.GetComponent<UnetFpsSniperScope>()!=null)
                mView.OpenViewImg.SetActive(false);
        }

        weaponManager.SendMessage("ChangeView");
    }

    /// <summary>
    /// Sets the scope flag to the given value but only ever hides the overlay. Weapons without a
    /// sniper scope leave the overlay alone.
    /// </summary>
    void CloseView(bool isViewOpen){
        isView = isViewOpen;
            if(mFpsWeaponManager.allWeapons[mIndex].gameObject.GetComponent<UnetFpsSniperScope>()!=null)
                mView.OpenViewImg.SetActive(false);
    }

    /// <summary>
    /// Sets both axes directly, without the game-start or input guards the other axis setters use.
    /// </summary>
    void MoveRocker(float x, float y) {
        xInput = x;
        yInput = y;

      
    }

    /// <summary>
    /// Sets the x axis and sends the matching animation, but only for exactly 1, -1 or 0; any other
    /// value changes the axis without an animation.
    /// </summary>
    void MoveUpXRocker(float x){
        // 移动速度与摇杆方向及速度正相关
        if (!gameIsStart)
            return;
        if (!isDead)
            return;
        xInput = x;
        if (!isCanSquatAni)
        {
            if (x == 1)
            {
                playerNetworkController.CallCmdSetAnimationName("Walk_Run_FrontLeft");
            }
            else if (x == -1)
            {
                playerNetworkController.CallCmdSetAnimationName("Walk_Run_FrontRight");
            }
            else if (x == 0)
            {
                playerNetworkController.CallCmdSetAnimationName("Idle");
            }
        }
        else
        {

            if (x == 1)
            {
                playerNetworkController.CallCmdSetAnimationName("Crouch_Walk_Front_Left");
            }
            else if (x == -1)
            {
                playerNetworkController.CallCmdSetAnimationName("Crouch_Walk_Front_Right");
            }
            else if (x == 0)
            {
                playerNetworkController.CallCmdSetAnimationName("Crouch_Idle");
            }
        }
    }

    /// <summary>
    /// Matches the diagonal buttons by exact comparison with ±0.7 on either axis. (-0.7, 0.7) and
    /// (0.7, -0.7) both hit the first test and send the FrontLeft animation; (0.7, 0.7) sends
    /// FrontRight, and (0, 0) sends idle.
    /// </summary>
    void MoveLeftRightUpDown(float x,float y)
    {
        if(!gameIsStart)
            return;
        if(!isDead)
            return;
        xInput = x;
        yInput = y;
       
        if (!isCanSquatAni)
        {
            if (x == LeftHalf ||y==LeftHalf)
            {
                playerNetworkController.CallCmdSetAnimationName("Walk_Run_FrontLeft");
            }
            else if (x == RightHalf ||y==RightHalf)
            {
                playerNetworkController.CallCmdSetAnimationName("Walk_Run_FrontRight");
            }
            else 
            {
                playerNetworkController.CallCmdSetAnimationName("Idle");
            }
        }
        else
        {

            if (x == LeftHalf||y==LeftHalf)
            {
                playerNetworkController.CallCmdSetAnimationName("Crouch_Walk_Front_Left");
            }
            else if (x == RightHalf||y==RightHalf)
            {
                playerNetworkController.CallCmdSetAnimationName("Crouch_Walk_Front_Right");
            }
            else 
            {
                playerNetworkController.CallCmdSetAnimationName("Crouch_Idle");
            }
        }
    }

    /// <summary>
    /// Sets the y axis and sends the matching animation for exactly 1, -1 or 0. When crouched,
    /// forward and backward both send Crouch_Walk.
    /// </summary>
    void MoveUpYRocker(float y){
        // 移动速度与摇杆方向及速度正相关
        if (!gameIsStart)
            return;
        if (!isDead)
            return;
        {
            yInput = y;
            if (!isCanSquatAni)
            {
                if (y == 1)
                {
                    playerNetworkController.CallCmdSetAnimationName("Walk_Run");
                }
                else if (y == -1)
                {
                    playerNetworkController.CallCmdSetAnimationName("WalkBack");
                }
                else if (y == 0)
                {
                    playerNetworkController.CallCmdSetAnimationName("Idle");
                }
            }
            else
            {

                if (y == 1)
                {
                    playerNetworkController.CallCmdSetAnimationName("Crouch_Walk");
                }
                else if (y == -1)
                {
                    playerNetworkController.CallCmdSetAnimationName("Crouch_Walk");
                }
                else if (y == 0)
                {
                    playerNetworkController.CallCmdSetAnimationName("Crouch_Idle");
                }
            }
        }
    }

    public override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// 销毁对象
    /// </summary>
    private void DestroyAll() {
    }

    /// <summary>
    /// 谁杀死了谁
    /// </summary>
    void WhoKillWho(string kill) {
    }

    /// <summary>
    /// Shows the count passed in over the lobby's player count, and only if the lobby singleton
    /// exists.
    /// </summary>
    void LinePeople(int kill) {
        if(Prototype.NetworkLobby.ScpLobbyManager.s_Singleton!=null)
            mView.GoalScoreText.text = kill.ToString() +" / "+Prototype.NetworkLobby.ScpLobbyManager.s_Singleton._playerNumber;
    }

    /// <summary>
    /// Hides the kill message after timeKillStr seconds (2 by default) and clears the flag that
    /// marks it as shown.
    /// </summary>
    IEnumerator WhoKillWhoIenu() {
        yield return new WaitForSeconds(timeKillStr);
        mView.WhoSkillWhoStr.gameObject.SetActive(false);
        isShowKill = false;
    }

    /// <summary>
    /// Stops the game first, drops the rocker, empties the shared pool and turns the AR camera back
    /// on. The base removal runs before the mediator is removed and the battle view destroyed.
    /// </summary>
    public override void OnRemove()
    {
        FxAudioSystem.Instance.BgAudiovolume = 1f;
        gameIsStart = false;
        mRocker = null;
        DestroyAll();
        mGunBattleProxy.TankBlood = 0;
        GameMgr.Instance.GetPoolController().ClearPool();
        UIManager.Instance.ARCamera.gameObject.SetActive(true);
        // Each call passes a new enumerator from the method named.
        GameMgr.Instance.StopGameCoroutine(StartCreateDart());
        GameMgr.Instance.StopGameCoroutine(CreateDart());
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        ARCameraController.Instance.transform.position = Vector3.zero;
        ARCameraController.Instance.SetWebCamActive(false);
        UIManager.Instance.ARCamera.transform.GetComponent<ARCameraController>().enabled = true;

        UIManager.Instance.ARCamera.gameObject.SetActive(true);
        
        base.OnRemove();
        Facadex.Instance.RemoveMediator("GUNBATTLE_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.GUNBATTLE_VIEW);
    }
}
