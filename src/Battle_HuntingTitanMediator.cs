/*
 * Runs one level of a first-person battle in which the player's character, called the tank here,
 * fights waves of TitanMonster enemies and one boss. The constructor looks up the view and two
 * proxies, and InitPF then builds the scene. It finds scene objects by path, registers bullet and
 * effect templates with pools, places the controller at the level's birth point, and starts the
 * wave and boss coroutines. Input arrives either as PureMVC notifications handled in
 * HandleNotification or as view button callbacks. Both routes reach the same fire, movement,
 * weapon and scope methods, and movement is kept in xInput/yInput and applied in LateUpdate. The
 * isGame flag makes the win or lose outcome run once, and OnRemove tears the scene down.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Battle_HuntingTitanMediator : Mediatorx, PureMVC.Interfaces.IMediator
{
    /// <summary>
    /// Pool of floating damage labels cloned from the view's GetScore object; ShowScore takes a
    /// label from it and Recycle returns it.
    /// </summary>
    private BufferPool mBufferPool;
    readonly Battle_HuntingTitanView mView;

    /// <summary>
    /// Pool controller for the player bullet and the boss's stone projectile, parented under the
    /// scene's BulletPool node.
    /// </summary>
    private BufferPoolContorller mBufferPoolContorller;
    /// <summary>
    /// Pool controller holding the monster templates found under the scene's Monster node;
    /// MonsterAppear draws wave monsters from it.
    /// </summary>
    private BufferPoolContorller mMonsterBufferPoolContorller;

    readonly HallProxy mHallProxy;
    readonly HuntingTitanProxy mHuntingTitanProxy;

    #region private  field 私有变量
    private GameObject mTerrain;











    /// <summary>
    /// Local position of the label template, restored on every label before it goes back to
    /// mBufferPool so the next upward tween starts from the same place.
    /// </summary>
    private Vector3 mScoreVec;
    private Vector3 mGoldVec;

    private Transform mController;
    /// <summary>
    /// Candidate birth points for the controller, filled from the Tank birth node; the level's
    /// tankBirthPlace picks one.
    /// </summary>
    private Transform[] mControllerPar;

    /// <summary>
    /// Local copy of tank health that falls together with the proxy's TankBlood in AttackTank and
    /// drives the health bar and the defeat check.
    /// </summary>
    private float mTankBlood;

    private Transform mBulletPre;
    private GameObject mBullet;
    private Transform mBulletNewPosition;
    private GameObject mStoneBullet;

    private GameObject mShootBullet;
    private GameObject mRocketMissile;
    private GameObject mGrenade;
    private GameObject mShootBulletFloor;
    private GameObject mBloodEffect;

    private GameObject mNukeEffect;

    private Transform mainCamera;
    private GyroPlayerNewController mGryo;
    private FpsController motor;
    private Transform weaponManager;
    /// <summary>
    /// Set by StartGame and cleared when a victory or defeat is shown; the outcome branches of
    /// HandleNotification and the defeat check in AttackTank only act while it is true.
    /// </summary>
    private bool isGame;
    private FpsWeaponManager mFpsWeaponManager;
    private RockCircle mRocker;

    private CharacterController controller;

    #endregion

    //2017-1-7怪兽X轴方位
    private const float MONORIGIN = 0;
    /// <summary>
    /// Axis values written to yInput (MONUP, MONDOWN) and xInput (MONLEFT, MONRIGHT); MONORIGIN
    /// above resets an axis when its key is released.
    /// </summary>
    private const float MONUP = 1;
    private const float MONDOWN = -1;
    private const float MONLEFT = -1;
    private const float MONRIGHT = 1;
    //左前
    private const float LeftHalf = -0.7f;
    //右前
    private const float RightHalf = 0.7f;

    /// <summary>
    /// Monster templates indexed so that TitanMonster10001 is entry 0; the last entry is the
    /// template BossAppearTime copies for the boss.
    /// </summary>
    private GameObject[] mMonsterObj;
    private int mMonsterCount;
    Transform[] mBossPar = new Transform[2];
    Transform[] mBossStatePos = new Transform[2];
    /// <summary>
    /// Wave spawn points, filled by GetMonsterTra from Monster0/Monster0 through Monster3/Monster6;
    /// MonsterAppear picks a random cell of the 4 by 7 grid.
    /// </summary>
    Transform[,] mMonsterPar = new Transform[4, 7];
    private float jumpSpeed = 8.0f;
    private float roataSpeed = 40.0f;
    private float gravity = 20.0f;

    private Vector3 moveDirection = Vector3.zero;
    private Vector3 moveRotation = Vector3.zero;
    private float moveSpeed = 4;

    private Ray mRay = new Ray();
    private float disMax = 0.85f;

    /// <summary>
    /// Screen position of the last monster hit, used by ShootMonster to place its damage label.
    /// </summary>
    private UnityEngine.Vector2 screenPos = new Vector2(0, 0);

    /// <summary>
    /// Maps each spawned monster to the kind index it was created with; its Count limits how many
    /// monsters MonsterAppear lets exist at once, and it is passed to TitanMonster.SetBlood.
    /// </summary>
    private Dictionary<Transform, int> mMonsterDic = new Dictionary<Transform, int>();
    /// <summary>
    /// Monsters that ShootRangeMonster searches by distance; also passed to SetBlood with
    /// mMonsterDic.
    /// </summary>
    private List<Transform> monsterlist = new List<Transform>();
    /// <summary>
    /// Every spawned monster, the boss included, and also given to each monster through
    /// SetAttribute; DestroyAll calls OnDestroy on each entry when the mediator is removed.
    /// </summary>
    private List<Transform> monsterlistDead = new List<Transform>();
    private Transform mMonsterParent;

    Ticker _tick;
    /// <summary>
    /// Becomes true 0.85 s after a victory or defeat through ShowIsNotOpenStar; until then a
    /// trigger press on the result screen is ignored.
    /// </summary>
    private bool isNotOpen = false;
    /// <summary>
    /// Makes sure ShowIsNotOpenStar is started at most once per run.
    /// </summary>
    private bool isNotOpenStar = false;

    Vector3 directionVector;
    float directionLength;

    private float appearTime;
    /// <summary>
    /// Index of the next wave in LevelBoard.monsterNum; when it reaches that array's length,
    /// isCanVictory is set and SetBlood receives true from then on.
    /// </summary>
    private int waveNum = 0;
    private int waveMonsterRow;
    private int waveMonsterColumn;
    private int mosterNum;
    private bool isCanVictory = false;
    private int bossAppearPos;

    /// <summary>
    /// True while crouch is held, so Squat calls SetCrouch once per press and not again until
    /// release.
    /// </summary>
    private bool isCanSquat = false;
    /// <summary>
    /// Set by ShowGunIma to the weapon index and then advanced once per icon slot; RefreshGunNum,
    /// ChangeView and CloseView index allWeapons with the value it leaves.
    /// </summary>
    private int mIndex = 0;
    /// <summary>
    /// Scope state as tracked here; ChangeView toggles it, while CloseView and ChangeWeapon
    /// overwrite it.
    /// </summary>
    private bool isView = false;


    /// <summary>
    /// Movement axes in the range -1 to 1 set by key notifications; LateUpdate turns them into the
    /// motor's move direction.
    /// </summary>
    private float xInput;
    private float yInput;
    private RaycastHit[] hits;
    private float disTankFloor;
    /// <summary>
    /// The view and both proxies are resolved before InitPF, which uses all of them, so the proxies
    /// must already be registered with the facade.
    /// </summary>
    public Battle_HuntingTitanMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        mView = obj as Battle_HuntingTitanView;
        mHuntingTitanProxy = Facadex.Instance.RetrieveProxy("HUNTINGTITAN_PROXY") as HuntingTitanProxy;
        mHallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        InitPF();
    }
    //Pf初始化
    void InitPF()
    {
        // The proxy is shared through the facade, so result flags left by a previous run are
        // cleared before play starts.
        mHuntingTitanProxy.IsVictory = false;
        mHuntingTitanProxy.IsTAS = false;
        mHuntingTitanProxy.IsDefeat = false;
        mRocker = mView.Rocker.GetComponent<RockCircle>();
        // The on-screen joystick is shown only when the test virtual input mode is on; LateUpdate
        // reads it only when the key axes are zero.
        if (!ExternalConnectionScripts.Instance.GetIsOpenTestVirtual())
        {
            mView.Rocker.SetActive(false);
        }
        else
        {
            mView.Rocker.SetActive(true);
        }
        ARCameraController.Instance.SetWebCamActive(false);
        //播放音乐
        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("HUNTINGTITAN_BG"), true);

        mView.FirePointImage.SetActive(mHuntingTitanProxy.LevelBoard.isShowPoint);

        mView.LevelText = mHuntingTitanProxy.NowLevel;
        isGame = false;
        // Both the proxy and the local counter start at the level's full tankBlood, which
        // AttackTank also uses as the maximum for the bar fill.
        mHuntingTitanProxy.TankBlood = mHuntingTitanProxy.LevelBoard.tankBlood;
        mTankBlood = mHuntingTitanProxy.TankBlood;
        mBufferPool = new BufferPool(mView.GetScore.gameObject, mView.GetScore.transform.parent, 3);
        mScoreVec = mView.GetScore.transform.localPosition;
        RegisterModel();

        UIManager.Instance.ARCamera.gameObject.SetActive(false);

        mTerrain = SceneMgr.Instance.SceneNow;

        // The bullet and stone templates are hidden and registered with the bullet pool; the stone
        // is later handed to the boss through SetBossWeapon.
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

        // Weapon/ShootBullet is fetched again and, together with the rocket, grenade, floor impact
        // and blood effects, registered with the global pool controller, whose parent is set to
        // the scene's Pool node first.
        mShootBullet = mTerrain.transform.Find("Weapon/ShootBullet").gameObject;
        mRocketMissile = mTerrain.transform.Find("Weapon/RocketMissile").gameObject;
        mGrenade = mTerrain.transform.Find("Weapon/Grenade").gameObject;
        mShootBulletFloor = mTerrain.transform.Find("Weapon/Floor").gameObject;
        mBloodEffect = mTerrain.transform.Find("Weapon/Blood_Main").gameObject;
        GameMgr.Instance.GetPoolController().SetPoolParent(mTerrain.transform.Find("Pool"));
        GameMgr.Instance.GetPoolController().Register(mShootBullet, 0, false);
        GameMgr.Instance.GetPoolController().Register(mRocketMissile, 0, false);
        GameMgr.Instance.GetPoolController().Register(mGrenade, 0, false);
        GameMgr.Instance.GetPoolController().Register(mShootBulletFloor, 0, false);
        GameMgr.Instance.GetPoolController().Register(mBloodEffect, 0, false);
        string str = string.Empty;
        string parStr = "LawnScene/BirthPlace/Tank/BirthPlace";
        #region 坦克位置
        // Sized by the Tank node's child count and filled by the names BirthPlace0, BirthPlace1
        // and so on; Find returns null for a name that does not exist, so tankBirthPlace must
        // point at a found entry.
        mControllerPar = new Transform[mTerrain.transform.Find("LawnScene/BirthPlace/Tank").childCount];
        for (int i = 0; i < mControllerPar.Length; i++)
        {
            str = parStr + i.ToString();
            mControllerPar[i] = mTerrain.transform.Find(str);
        }
        #endregion
        mController = mTerrain.transform.Find("Controller");
        // SetParent with worldPositionStays false keeps the controller's local offset, so it lands
        // relative to the chosen birth point.
        mController.SetParent(mControllerPar[mHuntingTitanProxy.LevelBoard.tankBirthPlace], false);
        mController.gameObject.SetActive(true);
        mBossPar[0] = mTerrain.transform.Find("LawnScene/BirthPlace/Tank/BossBirth0");
        mBossPar[1] = mTerrain.transform.Find("LawnScene/BirthPlace/Tank/BossBirth1");
        mBossStatePos[0] = mTerrain.transform.Find("LawnScene/BirthPlace/Moster/BossState0");
        mBossStatePos[1] = mTerrain.transform.Find("LawnScene/BirthPlace/Moster/BossState1");
        // The character controller, motor, gyro controller, camera and weapon manager all hang off
        // the Controller object, which is why the Controller is found and placed first.
        controller = mController.GetComponent<CharacterController>();
        motor = controller.GetComponent<FpsController>();
        mainCamera = controller.transform.Find("MainCamera");
        weaponManager = controller.transform.Find("MainCamera/Camera/WeaponManager");
        mFpsWeaponManager = weaponManager.GetComponent<FpsWeaponManager>();
        mGryo = controller.GetComponent<GyroPlayerNewController>();
        // Limits for the gyro controller; LateUpdate copies its rotation into the camera's x angle
        // each frame.
        mGryo.SetPitch(-0.02f, 0.02f);
        mGryo.SetRotationPitch(-75, 75);
        // Order matters: GetMonsterTra fills the spawn grid and GetMonsterAnimation fills
        // mMonsterObj before its MonsterAppear coroutine runs, the boss coroutine reads the last
        // mMonsterObj entry, and SetWeaponNum sets ammunition before ShowGunIma reads counts.
        GetMonsterTra();
        GetMonsterAnimation();
        SetWeaponNum();
        BossAppear();
        ShowGunIma(weaponManager.GetComponent<FpsWeaponManager>().index);

        // With a guide to show, the crosshair is hidden and play waits for the Guild_CLOSE
        // notification; otherwise GuildClose starts play at once.
        if (mHuntingTitanProxy.LevelBoard.isShowGuild)
        {
            mFpsWeaponManager.isShowCrosshair = false;
            GuildProxy proxyGuild = Facadex.Instance.RetrieveProxy("GUILD_PROXY") as GuildProxy;
            proxyGuild.NowGame = mHuntingTitanProxy.LevelBoard.isShowGuildPosition;
            UIManager.Instance.ShowUI(UIViewID.GUILD_VIEW, null);
        }
        else
        {
            GuildClose();
        }
    }
    /// <summary>
    /// 游戏说明关闭
    /// </summary>
    void GuildClose()
    {
        // Common entry into play from InitPF or Guild_CLOSE; button listeners are added here, so
        // the view's buttons have no handlers while the guide is shown.
        mFpsWeaponManager.isShowCrosshair = true;
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, false);
        ButtonAddClik();
        StartGame();
    }

    public override IList<string> ListNotificationInterests()
    {
        // Only notifications named here reach HandleNotification, so a new case there needs its
        // name added to this list.
        IList<string> list = new List<string>();

        list.Add("SHOWTIPS");//显示TIP
        list.Add("TRIGGER_PRESSED");//发射方法
        list.Add("Guild_CLOSE");//游戏说明关闭
        list.Add("ON_UP");//上反应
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

    public override void HandleNotification(PureMVC.Interfaces.INotification notification)
    {

        switch (notification.Name)
        {
            //显示TIP
            case "SHOWTIPS":
                // The body carries the tip to show; victory and defeat change game state, and any
                // tip is then passed to the view.
                BOTips tips = (BOTips)notification.Body;
                if (tips == BOTips.VICTORY)
                {
                    // The outcome is applied once: isGame is cleared first, so a repeated SHOWTIPS
                    // only shows the tip again.
                    if (isGame)
                    {
                        isGame = false;

                        // Firing is stopped both through TRIGGER_PRESSED_UP, which this mediator
                        // also handles, and a direct Fire(false) message.
                        SendNotification("TRIGGER_PRESSED_UP");
                        mFpsWeaponManager.isShowCrosshair = false;
                        mHuntingTitanProxy.IsVictory = true;

                        weaponManager.SendMessage("Fire", false);
                        // Example: winning level 3 of 5 moves NowLevel to 4 and shows the victory
                        // image; winning level 5 of 5 keeps NowLevel, sets IsTAS and shows the
                        // clear image.
                        if (mHuntingTitanProxy.NowLevel < mHuntingTitanProxy.ListLevelBoard.Count)
                        {
                            mHuntingTitanProxy.NowLevel = mHuntingTitanProxy.NowLevel + 1;
                            if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                            {
                                mView.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG");
                            }
                            else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                            {
                                mView.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG_ENGLISH");
                            }
                        }
                        else
                        {
                            mHuntingTitanProxy.IsTAS = true;
                            if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                            {
                                mView.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
                            }
                            else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                            {
                                mView.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
                            }
                        }
                        // Progress is raised only when the new NowLevel exceeds the stored limit
                        // for this game type, then saved; e.g. stored 3 and level 3 won gives
                        // NowLevel 4, stored as 4.
                        if (mHuntingTitanProxy.NowLevel > mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType])
                        {
                            mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType] = mHuntingTitanProxy.NowLevel;
                            mHallProxy.RecordPlayerPrefs(mHallProxy.gameType);
                            mHallProxy.SavePlayerPrefs("HUNTINGTITAN_LU_LEVEL");
                        }
                        if (!isNotOpenStar)
                        {
                            isNotOpenStar = true;
                            GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                        }
                        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_VICTORY"));
                    }
                }
                else if (tips == BOTips.DEFRATED)
                {
                    if (isGame)
                    {
                        isGame = false;

                        SendNotification("TRIGGER_PRESSED_UP");
                        mFpsWeaponManager.isShowCrosshair = false;
                        mHuntingTitanProxy.IsDefeat = true;

                        weaponManager.SendMessage("Fire", false);
                        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_DEFEATED"));
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                            mView.TipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI");
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            mView.TipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI_ENGLISH");
                        }
                        if (!isNotOpenStar)
                        {
                            isNotOpenStar = true;
                            GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                        }
                    }
                }
                // Runs for every SHOWTIPS, including other tip values and repeats after the game
                // has ended.
                mView.ShowTips(tips);
                break;
            //发射方法
            case "TRIGGER_PRESSED":
                // After a result the trigger works as the result screen's button once isNotOpen is
                // set: victory or clear goes to VictoryGameOver, defeat returns to the hall;
                // during play it fires.
                if (mHuntingTitanProxy.IsTAS || mHuntingTitanProxy.IsVictory)
                {
                    if (isNotOpen)
                    {
                        VictoryGameOver();
                    }
                }
                else if (mHuntingTitanProxy.IsDefeat)
                {
                    if (isNotOpen)
                    {
                        SceneMgr.Instance.ChangeScene("Hall", null);
                    }
                }
                else
                {
                    OnFire();
                }
                break;
            //游戏说明关闭
            case "Guild_CLOSE":
                GuildClose();
                break;
            //上反应
            case "ON_UP":
                {
                    // A direction key press sets one axis; the matching _UP notification below
                    // resets that axis to MONORIGIN.
                    MoveUpYRocker(MONUP);
                    break;
                }
            case "ON_DOWN":
                {
                    MoveUpYRocker(MONDOWN);
                    break;
                }
            case "ON_LEFT":
                {
                    MoveUpXRocker(MONLEFT);
                    break;
                }
            case "ON_RIGHT":
                {
                    MoveUpXRocker(MONRIGHT);
                    break;
                }
            case "ON_JUMP":
                {
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("JUMPAUDIO"));
                    MoveJump(true);
                    break;
                }
            case "CHANGE_WEAPON":
                {
                    ChangeWeapon();
                    break;
                }
            case "ON_CHANGE_VIEW":
                {
                    ChangeView();
                    break;
                }
            case "ON_CHANGE_BULLET":
                {
                    ChangeBullet();
                    break;
                }
            case "TRIGGER_PRESSED_UP":
                {
                    // Releasing the trigger stops the weapon manager's fire, also used by the
                    // SHOWTIPS outcome.
                    weaponManager.SendMessage("Fire", false);
                    break;
                }
            case "ON_UP_UP":
                {
                    MoveUpYRocker(MONORIGIN);
                    break;
                }
            case "ON_DOWN_UP":
                {
                    MoveUpYRocker(MONORIGIN);
                    break;
                }
            case "ON_LEFT_UP":
                {
                    MoveUpXRocker(MONORIGIN);
                    break;
                }
            case "ON_RIGHT_UP":
                {
                    MoveUpXRocker(MONORIGIN);
                    break;
                }
            case "ON_JUMP_UP":
                {
                    MoveJump(false);
                    break;
                }
            case "ON_SQUAT":
                {
                    Squat(true);
                    break;
                }
            case "ON_SQUAT_UP":
                {
                    Squat(false);
                    break;
                }
            case "SHOOT_ON":
                {
                    // SHOOT_ON carries the object that was hit, while SHOOT_ON_FLOOR below carries
                    // the floor impact point.
                    ShootOnMonster((GameObject)notification.Body);
                    break;
                }
            case "SHOOT_ON_FLOOR":
                {
                    AttackFloor((Vector3)notification.Body);
                    break;
                }
            case "GUN_NUM":
                {
                    RefreshGunNum();
                    break;
                }
            case "ATTACK_TANK":
                {
                    AttackTank((float)notification.Body);
                    break;
                }
            case "CANEL_DIALOG":
                {
                    CanelDialog((bool)notification.Body);
                    break;
                }
            case "GUNBATTLCLOSEVIEW":
                {
                    CloseView((bool)notification.Body);
                    break;
                }
            case "ON_LEFT_UP_DOWN":
                {
                    // Diagonal keys set both axes, e.g. forward-left gives x -0.7 and y 0.7;
                    // LateUpdate normalizes this, so its length 0.99 becomes about 0.98, and any
                    // diagonal release clears both axes.
                    MoveLeftRightUpDown(LeftHalf, RightHalf);
                    break;
                }
            case "ON_LEFT_UP_UP":
                {
                    MoveLeftRightUpDown(MONORIGIN, MONORIGIN);
                    break;
                }
            case "ON_LEFT_UNDER_DOWN":
                {
                    MoveLeftRightUpDown(LeftHalf, LeftHalf);
                    break;
                }
            case "ON_LEFT_UNDER_UP":
                {
                    MoveLeftRightUpDown(MONORIGIN, MONORIGIN);
                    break;
                }
            case "ON_RIGHT_UP_DOWN":
                {
                    MoveLeftRightUpDown(RightHalf, RightHalf);
                    break;
                }
            case "ON_RIGHT_UP_UP":
                {
                    MoveLeftRightUpDown(MONORIGIN, MONORIGIN);
                    break;
                }
            case "ON_RIGHT_UNDER_DOWN":
                {
                    MoveLeftRightUpDown(RightHalf, LeftHalf);
                    break;
                }
            case "ON_RIGHT_UNDER_UP":
                {
                    MoveLeftRightUpDown(MONORIGIN, MONORIGIN);
                    break;
                }
        }
    }
    private void CanelDialog(bool iscanel)
    {
        // The notification body directly sets crosshair visibility; BackCancel sends true to
        // restore it.
        mFpsWeaponManager.isShowCrosshair = iscanel;
    }
    /// <summary>
    /// 对怪兽射击
    /// </summary>
    /// <param name="obj"></param>
    private void ShootOnMonster(GameObject obj)
    {
        // Weapons below index 3 damage only the monster owning the hit object (its parent);
        // indices 3 and above damage every monster within a radius of the hit point.
        if (mFpsWeaponManager.index < 3)
        {
            ShootMonster(obj.transform.parent.gameObject, false);
        }
        else
        {
            ShootRangeMonster(obj.transform.position, false);
        }
    }
    /// <summary>
    /// 对怪兽范围的怪兽
    /// </summary>
    /// <param name="vec"></param>
    /// <param name="isFloor"></param>
    private void ShootRangeMonster(Vector3 vec, bool isFloor)
    {
        // Radius comes from rpgRinge, entry 0 for weapon 3 and entry 1 for weapon 4; any other
        // index damages nothing. The check is inclusive, so with radius 5 a monster exactly 5 away
        // is hit.
        if (mFpsWeaponManager.index == 3)
        {
            for (int i = 0; i < monsterlist.Count; i++)
            {
                if (Vector3.Distance(vec, monsterlist[i].position) <= mHuntingTitanProxy.LevelBoard.rpgRinge[0])
                {
                    ShootMonster(monsterlist[i].gameObject, isFloor);
                }
            }
        }
        else if (mFpsWeaponManager.index == 4)
        {
            for (int i = 0; i < monsterlist.Count; i++)
            {
                if (Vector3.Distance(vec, monsterlist[i].position) <= mHuntingTitanProxy.LevelBoard.rpgRinge[1])
                {
                    ShootMonster(monsterlist[i].gameObject, isFloor);
                }
            }
        }
    }
    /// <summary>
    /// 对怪兽射击-具体
    /// </summary>
    private void ShootMonster(GameObject obj, bool isFloor)
    {
        // Objects not registered in mMonsterDic are ignored, e.g. a hit whose parent is not a
        // spawned monster.
        if (mMonsterDic.ContainsKey(obj.transform))
        {
            screenPos = mainCamera.GetComponent<Camera>().WorldToScreenPoint(obj.transform.position);
            // The label appears only while the monster still has health and shows the weapon power
            // negated, e.g. power 30 shows -30.
            if (obj.GetComponent<TitanMonster>().GetBlood() > 0)
            {
                ShowScore(-mHuntingTitanProxy.LevelBoard.weaponPower[mFpsWeaponManager.index], screenPos);
            }
            // Damage itself is applied by TitanMonster.SetBlood, which receives the monster
            // collections and whether all waves have spawned.
            obj.GetComponent<TitanMonster>().SetBlood(mHuntingTitanProxy.LevelBoard.weaponPower[mFpsWeaponManager.index], mMonsterDic, isCanVictory, monsterlist);
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("POLARBULLETTRIGGER"));
        }
    }
    /// <summary>
    /// 地板事件辐射
    /// </summary>
    /// <param name="pos"></param>
    private void AttackFloor(Vector3 pos)
    {
        // Floor impacts go through ShootRangeMonster, so they damage monsters only while weapon 3
        // or 4 is selected.
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("POLARBULLETTRIGGER"));
        ShootRangeMonster(pos, true);
    }

    IEnumerator ShowIsNotOpenStar()
    {
        // Delay before the result screen accepts the trigger, see isNotOpen.
        yield return new WaitForSeconds(0.85f);
        isNotOpen = true;
    }
    /// <summary>
    /// 按键事件
    /// </summary>
    void ButtonAddClik()
    {
        // These listeners reach the same methods as the matching notifications.
        mView.BackBtn.onClick.AddListener(BackHall);
        mView.ConfirmBtn.onClick.AddListener(BackConfirm);
        mView.CancelBtn.onClick.AddListener(BackCancel);
        mView.DefBtn.onClick.AddListener(delegate ()
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
        });
        mView.VicBtn.onClick.AddListener(VictoryGameOver);
        //上
        EventTriggerListener.Get(mView.Jump.gameObject).onDown = JumpDown;
        EventTriggerListener.Get(mView.Jump.gameObject).onUp = JumpUp;
        //下
        EventTriggerListener.Get(mView.Squat.gameObject).onDown = SquatDown;
        EventTriggerListener.Get(mView.Squat.gameObject).onUp = SquatUp;
        //按钮
        EventTriggerListener.Get(mView.Trigger.gameObject).onDown = TriggerDwon;
        EventTriggerListener.Get(mView.Trigger.gameObject).onUp = TriggerUp;
        mView.ChangeView.onClick.AddListener(ChangeView);
        mView.ChangeWeapon.onClick.AddListener(ChangeWeapon);
        mView.ChangeBullet.onClick.AddListener(ChangeBullet);

    }
    private void BackConfirm()
    {
        // Confirming the back dialog leaves for the hall without recording a result.
        SceneMgr.Instance.ChangeScene("Hall", null);
    }
    private void BackCancel()
    {
        // Hides the back dialog, restores the crosshair through CANEL_DIALOG, and re-enables the
        // external trigger only while no result is shown.
        mView.Hideback();
        SendNotification("CANEL_DIALOG", true);
        if (!mHuntingTitanProxy.IsVictory && !mHuntingTitanProxy.IsDefeat)
        {
            ExternalConnectionScripts.Instance.canTrigger = true;
        }
    }
    private void TriggerDwon()
    {
        SendNotification("TRIGGER_PRESSED");
    }
    private void TriggerUp()
    {
        SendNotification("TRIGGER_PRESSED_UP");
    }
    private void JumpDown()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("JUMPAUDIO"));
        MoveJump(true);
    }
    private void JumpUp()
    {
        MoveJump(false);
    }
    private void SquatDown()
    {
        Squat(true);
    }
    private void SquatUp()
    {
        Squat(false);
    }
    private void RegisterModel()
    {

    }
    void BackHall()
    {
        // After a result the back button leaves at once; during play it opens the confirm dialog
        // and disables the external trigger until BackCancel.
        if (mHuntingTitanProxy.IsVictory || mHuntingTitanProxy.IsDefeat || mHuntingTitanProxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
        }
        else
        {
            mFpsWeaponManager.isShowCrosshair = false;
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
            mView.ShowBack();
            ExternalConnectionScripts.Instance.canTrigger = false;
        }
    }
    void VictoryGameOver()
    {
        // Closes an open scope before leaving, as AttackTank also does.
        if (isView)
        {
            ChangeView();
            CloseView(false);
        }
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        // After the last level it returns to the hall and clears IsTAS; otherwise it reloads the
        // battle scene, whose new mediator plays the NowLevel already advanced in SHOWTIPS.
        if (mHuntingTitanProxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
            mHuntingTitanProxy.IsTAS = false;
        }
        else
        {
            SceneMgr.Instance.ChangeScene("Battle_HuntingTitan", null);
        }
    }


    private void StartGame()
    {
        // Marks play as running and starts a coroutine that waits 2 seconds before starting
        // CreateDart, which yields one frame.
        isGame = true;
        GameMgr.Instance.SetGameCoroutine(StartCreateDart());
    }
    IEnumerator StartCreateDart()
    {

        yield return new WaitForSeconds(2.0f);
        GameMgr.Instance.SetGameCoroutine(CreateDart());
    }

    IEnumerator CreateDart()
    {
        yield return null;
    }

    public override void LateUpdate()
    {
        base.LateUpdate();
        // The camera's pitch comes from the gyro controller every frame; yaw and roll keep their
        // current values.
        mainCamera.eulerAngles = new Vector3(mGryo.GetRotationY(), mainCamera.eulerAngles.y, mainCamera.eulerAngles.z);

        if (mRocker != null)
        {
            // Key axes take priority; the joystick is read only while both key axes are zero.
            if (xInput != 0 || yInput != 0)
            {
                directionVector = new Vector3(xInput, 0, yInput);
                if (directionVector != Vector3.zero)
                {
                    // Direction is normalized, its length clamped to 1 and squared, then
                    // reapplied; e.g. joystick (0.3, 0.4) has length 0.5, squared to 0.25, giving
                    // (0.15, 0, 0.2). The result is turned from controller space into world space.
                    directionLength = directionVector.magnitude;
                    directionVector = directionVector / directionLength;
                    directionLength = Mathf.Min(1f, directionLength);
                    directionLength = directionLength * directionLength;
                    directionVector = directionVector * directionLength;
                }
                motor.inputMoveDirection = controller.transform.rotation * directionVector;
            }
            else if (mRocker.GetOutput().x != 0 || mRocker.GetOutput().y != 0)
            {
                if (xInput == 0 && yInput == 0)
                {
                    Debug.Log("mRocker.x: " + mRocker.GetOutput().x + "  mRocker.y: " + mRocker.GetOutput().y);
                    directionVector = new Vector3(mRocker.GetOutput().x, 0, mRocker.GetOutput().y);
                    if (directionVector != Vector3.zero)
                    {
                        directionLength = directionVector.magnitude;
                        directionVector = directionVector / directionLength;
                        directionLength = Mathf.Min(1f, directionLength);
                        directionLength = directionLength * directionLength;
                        directionVector = directionVector * directionLength;
                    }
                    motor.inputMoveDirection = controller.transform.rotation * directionVector;
                }
            }
            else
            {
                // Reached only when key axes and joystick output are all zero, so the motor
                // receives a zero direction and the character stops.
                directionVector = new Vector3(xInput, 0, yInput);
                if (directionVector != Vector3.zero)
                {
                    directionLength = directionVector.magnitude;
                    directionVector = directionVector / directionLength;
                    directionLength = Mathf.Min(1f, directionLength);
                    directionLength = directionLength * directionLength;
                    directionVector = directionVector * directionLength;
                }
                motor.inputMoveDirection = controller.transform.rotation * directionVector;
            }
        }


    }

    public override void FixUpdate()
    {
        base.FixUpdate();
    }

    private void AddWeaponForce()
    {

    }
    #region
    //获得怪物的位置
    private void GetMonsterTra()
    {
        // Fills the grid from paths such as ".../Monster2/Monster5" for cell [2,5]; a missing node
        // leaves a null cell.
        string parentStr = "LawnScene/BirthPlace/Moster/Monster";
        string monsterPar = string.Empty;
        for (int i = 0; i < mMonsterPar.GetLength(0); i++)
        {
            for (int j = 0; j < mMonsterPar.GetLength(1); j++)
            {
                monsterPar = parentStr + i.ToString() + "/Monster" + j.ToString();
                mMonsterPar[i, j] = mTerrain.transform.Find(monsterPar);
            }
        }

    }
    //获得怪物目录
    private void GetMonsterAnimation()
    {
        // With n children it looks up TitanMonster10001 to TitanMonster1000n (10000 + i), so the
        // templates must carry those names.
        mMonsterCount = mTerrain.transform.Find("Monster").childCount;
        mMonsterObj = new GameObject[mMonsterCount];
        string parentStr = string.Empty;
        string parentStr1 = "Monster/TitanMonster";
        for (int i = 1; i <= mMonsterCount; i++)
        {
            parentStr = parentStr1 + (10000 + i);
            mMonsterObj[i - 1] = mTerrain.transform.Find(parentStr).gameObject;
            // Templates are registered without instantiating copies, then MonsterAppear is started
            // only after the array is filled.
            mMonsterBufferPoolContorller.RegisterNoInstantiate(mMonsterObj[i - 1], 0, false);
        }

        GameMgr.Instance.SetGameCoroutine(MonsterAppear());


    }
    //怪物出现
    IEnumerator MonsterAppear()
    {
        yield return new WaitForEndOfFrame();
        while (waveNum < mHuntingTitanProxy.LevelBoard.monsterNum.Length)
        {
            yield return new WaitForEndOfFrame();
            // A wave spawns only if existing monsters plus the wave's size stay below
            // monsterMaxNum; e.g. 6 existing, 4 new and max 10 gives 10 < 10, false, so the wave
            // waits.
            if (mMonsterDic.Count + mHuntingTitanProxy.LevelBoard.monsterNum[waveNum] < mHuntingTitanProxy.LevelBoard.monsterMaxNum)
            {
                //怪物数量控制
                for (int i = 0; i < mHuntingTitanProxy.LevelBoard.monsterNum[waveNum]; i++)
                {

                    //随机生成父节点ID
                    appearTime = Random.Range(0.01f, mHuntingTitanProxy.LevelBoard.monsterAppearTime);
                    // Integer Range excludes the upper bound: row 0 to 3, column 0 to 6.
                    waveMonsterRow = Random.Range(0, mMonsterPar.GetLength(0));
                    waveMonsterColumn = Random.Range(0, mMonsterPar.GetLength(1));
                    // mosterNum picks an entry of monsterKind; that entry selects the template,
                    // while mosterNum itself indexes monsterKindBlood, Power and Speed, so those
                    // arrays must line up with monsterKind.
                    mosterNum = Random.Range(0, mHuntingTitanProxy.LevelBoard.monsterKind.Length);
                    Transform titanMonster = mMonsterBufferPoolContorller.GetObject(mMonsterObj[mHuntingTitanProxy.LevelBoard.monsterKind[mosterNum]].name, false, false).transform;
                    // Local position is zeroed before SetParent with worldPositionStays false,
                    // placing the monster exactly on the spawn point.
                    titanMonster.transform.localPosition = Vector3.zero;
                    // The name is set back to the template name that GetObject was called with.
                    titanMonster.name = mMonsterObj[mHuntingTitanProxy.LevelBoard.monsterKind[mosterNum]].name;
                    titanMonster.SetParent(mMonsterPar[waveMonsterRow, waveMonsterColumn], false);
                    titanMonster.Find("BoxCollider").gameObject.SetActive(true);
                    titanMonster.gameObject.SetActive(true);
                    titanMonster.GetComponent<TitanMonster>().SetTarget(mController);
                    titanMonster.GetComponent<TitanMonster>().SetAttribute(mHuntingTitanProxy.LevelBoard.monsterDisTank,
                        mHuntingTitanProxy.LevelBoard.bossDisPlayer,
                        mHuntingTitanProxy.LevelBoard.tankDisTank,
                        mHuntingTitanProxy.LevelBoard.monsterKindBlood[mosterNum],
                        mHuntingTitanProxy.LevelBoard.monsterKindPower[mosterNum],
                        mTankBlood,
                        mHuntingTitanProxy.LevelBoard.monsterKindSpeed[mosterNum],
                        mHuntingTitanProxy,
                        mMonsterBufferPoolContorller, monsterlistDead);
                    titanMonster.GetComponent<TitanMonster>().FirstInState(mBossStatePos);
                    // Each monster is recorded in all three collections: the dictionary with its
                    // kind, the search list and the teardown list.
                    mMonsterDic[titanMonster] = mosterNum;
                    monsterlist.Add(titanMonster);
                    monsterlistDead.Add(titanMonster);
                    // One frame plus the random delay separates spawns within a wave.
                    yield return new WaitForEndOfFrame();
                    yield return new WaitForSeconds(appearTime);

                }
                // waveNum advances only after a wave has spawned.
                waveNum++;
            }
            // After the last wave isCanVictory is set and the loop ends; otherwise it waits
            // monsterWaveAppearTime, also when the cap blocked the wave, before trying again.
            if (waveNum == mHuntingTitanProxy.LevelBoard.monsterNum.Length)
            {
                isCanVictory = true;
            }
            else
            {
                yield return new WaitForSeconds(mHuntingTitanProxy.LevelBoard.monsterWaveAppearTime);
            }

        }
    }
    private void BossAppear()
    {
        GameMgr.Instance.SetGameCoroutine(BossAppearTime());
    }
    IEnumerator BossAppearTime()
    {
        // The boss is a fresh copy of the last template rather than a pooled object, placed at
        // boss birth point 0 or 1.
        yield return new WaitForSeconds(mHuntingTitanProxy.LevelBoard.bossAppearTime);
        bossAppearPos = Random.Range(0, 2);
        Transform titanMonster = GameObject.Instantiate(mMonsterObj[mMonsterObj.Length - 1].transform);
        titanMonster.name = mMonsterObj[mMonsterObj.Length - 1].name;
        titanMonster.SetParent(mBossPar[bossAppearPos], false);
        titanMonster.Find("BoxCollider").gameObject.SetActive(true);
        titanMonster.gameObject.SetActive(true);
        titanMonster.GetComponent<TitanMonster>().SetBossState(false, bossAppearPos);
        titanMonster.GetComponent<TitanMonster>().SetTarget(mController);
        // bossProperty is read as [2] blood, [0] power and [1] speed, in SetAttribute's parameter
        // order.
        titanMonster.GetComponent<TitanMonster>().SetAttribute(mHuntingTitanProxy.LevelBoard.monsterDisTank,
            mHuntingTitanProxy.LevelBoard.bossDisPlayer,
            mHuntingTitanProxy.LevelBoard.tankDisTank,
            mHuntingTitanProxy.LevelBoard.bossProperty[2],//monsterKindBlood
            mHuntingTitanProxy.LevelBoard.bossProperty[0],//monsterKindPower
            mTankBlood,
            mHuntingTitanProxy.LevelBoard.bossProperty[1],//monsterKindSpeed
            mHuntingTitanProxy,
            mMonsterBufferPoolContorller, monsterlistDead);
        titanMonster.GetComponent<TitanMonster>().FirstInState(mBossStatePos);
        // Only the boss receives the stone template and bullet pool, through SetBossWeapon.
        titanMonster.GetComponent<TitanMonster>().SetBossWeapon(mStoneBullet, mBufferPoolContorller);
        // Recorded with whatever kind index MonsterAppear last picked, 0 if no wave monster has
        // spawned yet.
        mMonsterDic[titanMonster] = mosterNum;
        monsterlist.Add(titanMonster);
        monsterlistDead.Add(titanMonster);
    }
    #endregion


    //玩家射击


    /// <summary>
    /// 射击
    /// </summary>
    private void OnFire()
    {

        // Direct fire call on the weapon manager; hits come back as SHOOT_ON or SHOOT_ON_FLOOR
        // notifications.
        mFpsWeaponManager.Fire(true);
    }
    /// <summary>
    /// 给坦克造成伤害
    /// </summary>
    private void AttackTank(float power)
    {
        // Damage applies only while the proxy's health is positive; both counters drop by the same
        // power.
        if (mHuntingTitanProxy.TankBlood > 0)
        {
            mHuntingTitanProxy.TankBlood = mHuntingTitanProxy.TankBlood - power;
            mTankBlood = mTankBlood - power;
            // Bar fill is remaining over full health, e.g. 100 full and 30 taken gives 0.7.
            mView.Blood.fillAmount = mTankBlood / mHuntingTitanProxy.LevelBoard.tankBlood;
            mView.ShowInsufficient();
            // Defeat fires once, only while playing: the scope is closed first, then SHOWTIPS
            // DEFRATED is sent to this mediator's own handler.
            if (mTankBlood <= 0 && !mHuntingTitanProxy.IsDefeat && isGame)
            {
                if (isView)
                {
                    ChangeView();
                    CloseView(false);
                }
                SendNotification("SHOWTIPS", BOTips.DEFRATED);
            }
        }
    }
    //显示分数
    void ShowScore(float score, Vector2 pos)
    {
        // The label is placed at the hit's screen position, then rises 180 local units over 1.3 s
        // before Recycle returns it.
        GameObject textObj = mBufferPool.GetObject();
        textObj.transform.position = pos;
        textObj.GetComponent<Text>().text = score.ToString();
        textObj.transform.DOLocalMoveY(textObj.transform.localPosition.y + 180, 1.3f).OnComplete(() => { Recycle(textObj); });
    }
    void Recycle(GameObject go)
    {
        go.transform.transform.localPosition = mScoreVec;
        mBufferPool.Recycle(go);
    }
    /// <summary>
    /// 跳跃
    /// </summary>
    private void MoveJump(bool isJump)
    {
        // The motor jumps from this flag, which stays true until release clears it.
        motor.inputJump = isJump;
    }

    /// <summary>
    /// 下蹲
    /// </summary>
    /// <param name="isSquat"></param>
    private void Squat(bool isSquat)
    {
        // Crouch triggers once per press; release only clears the flag so the next press can
        // crouch again.
        if (!isCanSquat && isSquat)
        {
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("CROUCHAUDIO"));
            isCanSquat = true;
            motor.SetCrouch();
        }
        else if (isCanSquat && !isSquat)
        {
            isCanSquat = false;
        }
    }






    /// <summary>
    /// 更换武器
    /// </summary>
    private void ChangeWeapon()
    {
        // Closes the scope, stops firing, asks the weapon manager to switch, then redraws the
        // icons from its new index and clears isView.
        CloseView(false);
        mFpsWeaponManager.Fire(false);
        weaponManager.SendMessage("ChangeWeapon");
        ShowGunIma(weaponManager.GetComponent<FpsWeaponManager>().index);
        isView = false;

    }
    /// <summary>
    /// 获得枪图片
    /// </summary>
    void ShowGunIma(int index)
    {
        // Slot i shows weapon index + i, wrapping after 4; e.g. 3 slots from index 3 show weapons
        // 3, 4, 0 and leave mIndex at 1.
        mIndex = index;

        for (int i = 0; i < mView.GunIma.Length; i++)
        {
            mView.GunIma[i].sprite = FilesManager.Instance.GetFile<Sprite[]>("GUN1")[mIndex];
            // Weapons 0 to 2 report machine-gun ammunition and 3 to 4 grenade-launcher ammunition.
            if (mIndex < 3)
            {
                mView.GunText[i].text = mFpsWeaponManager.allWeapons[mIndex].GetBulletNum(GunType.MACHINE_GUN).ToString();
            }
            else
            {
                mView.GunText[i].text = mFpsWeaponManager.allWeapons[mIndex].GetBulletNum(GunType.GRENADE_LAUNCHER).ToString();
            }
            mView.GunIma[i].SetNativeSize();
            mIndex++;
            if (mIndex > 4)
            {
                mIndex = 0;
            }

        }
    }
    void SetWeaponNum()
    {
        // Slot i gives weapon i its level count from weaponNum, so allWeapons and weaponNum need
        // at least as many entries as GunIma.
        for (int i = 0; i < mView.GunIma.Length; i++)
        {
            mFpsWeaponManager.allWeapons[i].SetWeaponNum(mHuntingTitanProxy.LevelBoard.weaponNum[i]);
            mView.GunText[i].text = mHuntingTitanProxy.LevelBoard.weaponNum[i].ToString();
        }
    }
    /// <summary>
    /// 刷新枪数目
    /// </summary>
    void RefreshGunNum()
    {
        if (mFpsWeaponManager.index < 3)
        {
            // Only slot 0 is refreshed; the ammunition type follows the manager's index while the
            // count is read from allWeapons[mIndex].
            mView.GunText[0].text = mFpsWeaponManager.allWeapons[mIndex].GetBulletNum(GunType.MACHINE_GUN).ToString();
        }
        else
        {
            mView.GunText[0].text = mFpsWeaponManager.allWeapons[mIndex].GetBulletNum(GunType.GRENADE_LAUNCHER).ToString();
        }
    }
    private void ChangeBullet()
    {
        // The bullet switch is done by the weapon manager; the scope overlay is closed afterwards.
        weaponManager.SendMessage("ChangeBullet");
        CloseView(false);
    }

    /// <summary>
    /// 开关镜头
    /// </summary>
    private void ChangeView()
    {
        // isView toggles only when the manager allows a view, and only weapons with an
        // FpsSniperScope show or hide the overlay; the ChangeView message is sent either way.
        if (mFpsWeaponManager.IsCanView())
        {
            isView = !isView;
            if (isView)
            {
                if (mFpsWeaponManager.allWeapons[mIndex].gameObject.GetComponent<FpsSniperScope>() != null)
                {
                    if (mFpsWeaponManager.IsCanView())
                    {
                        mView.OpenViewImg.SetActive(true);
                    }
                }
            }
            else
            {
                if (mFpsWeaponManager.allWeapons[mIndex].gameObject.GetComponent<FpsSniperScope>() != null)
                {
                    if (mFpsWeaponManager.IsCanView())
                    {
                        mView.OpenViewImg.SetActive(false);
                    }
                }
            }
        }

        weaponManager.SendMessage("ChangeView");
    }
    /// <summary>
    /// 镜头消失
    /// </summary>
    void CloseView(bool isViewOpen)
    {
        // Sets isView and hides the overlay without messaging the weapon manager, so callers that
        // need the manager's view closed call ChangeView first, as VictoryGameOver and AttackTank
        // do.
        isView = isViewOpen;
        if (mFpsWeaponManager.allWeapons[mIndex].gameObject.GetComponent<FpsSniperScope>() != null)
        {
            mView.OpenViewImg.SetActive(false);
        }
    }
    //左右roker
    private void MoveRocker(float x, float y)
    {
        // Sets both axes at once, like MoveLeftRightUpDown below.
        xInput = x;
        yInput = y;
    }
    private void MoveUpXRocker(float x)
    {
        xInput = x;
    }
    void MoveUpYRocker(float y)
    {
        yInput = y;
    }
    void MoveLeftRightUpDown(float x, float y)
    {
        xInput = x;
        yInput = y;
    }

    public override void Update()
    {
        base.Update();
    }
    void DestroyAll()
    {
        // Teardown for every monster ever spawned, the boss included, through each one's
        // OnDestroy.
        for (int i = 0; i < monsterlistDead.Count; i++)
        {
            monsterlistDead[i].GetComponent<TitanMonster>().OnDestroy();
        }
    }
    public override void OnRemove()
    {
        // Monsters are destroyed and tank health zeroed before the global pool is cleared and the
        // AR camera restored.
        DestroyAll();
        mHuntingTitanProxy.TankBlood = 0;

        GameMgr.Instance.GetPoolController().ClearPool();
        UIManager.Instance.ARCamera.gameObject.SetActive(true);
        GameMgr.Instance.StopGameCoroutine(StartCreateDart());
        GameMgr.Instance.StopGameCoroutine(CreateDart());
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        GameMgr.Instance.StopGameCoroutine(MonsterAppear());
        GameMgr.Instance.StopGameCoroutine(BossAppearTime());
        // The AR camera is reset and its controller re-enabled for the scenes that use it.
        ARCameraController.Instance.transform.position = Vector3.zero;
        ARCameraController.Instance.SetWebCamActive(false);
        UIManager.Instance.ARCamera.transform.GetComponent<ARCameraController>().enabled = true;
        // Base cleanup runs before the mediator is removed from the facade and its view destroyed.
        base.OnRemove();
        Facadex.Instance.RemoveMediator("HUNTINGTITAN_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.HUNTINGTITAN_VIEW);
    }

}
