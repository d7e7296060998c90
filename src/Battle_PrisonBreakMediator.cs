/*
 * Runs one level of the prison-break first-person shooter as a PureMVC mediator. The constructor
 * fetches the view and two proxies, then InitPF sets up the player, weapons, scene pickups, object
 * pools and enemies in a fixed order. Input arrives either as notifications or as on-screen button
 * events. It is stored in the shared xInput/yInput fields, motor flags or WeaponManager calls, and
 * LateUpdate turns the movement values into the FpsController's move direction every frame.
 * Enemies and dropped items come from the global pool and are tracked so DESTROY_ENEMY can recycle
 * them and drop loot. A SHOWTIPS victory or defeat ends play once, updates level progress, and
 * after a short delay lets the trigger or buttons leave the scene; OnRemove clears the pool and
 * restores the AR camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using PureMVC.Interfaces;
using DG.Tweening;
public class Battle_PrisonBreakMediator : Mediatorx
{
    BufferPool bufferPool;
    private PoolContorller mGlobalPool;
    /// <summary>
    /// Hides the base view field with the concrete view type, so the constructor's cast result is
    /// what every method here reads.
    /// </summary>
    private new Battle_PrisonBreakView _view;
    private HallProxy mHallProxy;
    private PrisonBreakProxy _proxy;

    private GameObject mTerrain;
    private Vector3 mScoreVec;
    private Transform mPlayer;
    private float mTankBlood;
    private Transform mainCamera;
    private GyroPlayerNewController mGryo;
    private FpsController motor;
    private Transform weaponManager;
    /// <summary>
    /// False until StartGame runs and again after the first victory or defeat tip, so the
    /// end-of-game branches in HandleNotification run at most once per level.
    /// </summary>
    private bool isGame;
    private WeaponManager mWeaponManager;
    private RockCircle mRocker;
    private CharacterController mController;

    Transform[,] mMonsterPar = new Transform[4, 7];
    /// <summary>
    /// Axis values written into xInput/yInput by the direction notifications. Diagonals use 0.7 on
    /// each axis so their length stays near 1: 0.7² + 0.7² = 0.98, about 0.99 after the square
    /// root.
    /// </summary>
    private const float MONORIGIN = 0;
    private const float MONUP = 1f;
    private const float MONDOWN = -1f;
    private const float MONLEFT = -1f;
    private const float MONRIGHT = 1f;
    private const float MONMIDDLE = .7f;
    private const float MONMINUSMIDDLE = -.7f;
    private GameObject[] mMonsterObj;
    private int mMonsterCount;
    private Transform mMonsterParent;
    private string[] mStandEnemyNames;
    private string mGuardEnemyName;
    private string[] mPatrolEnemyNames;

    /// <summary>
    /// Per-type enemy settings copied from LevelBoard.enemyCreaters in RegisterModel by matching
    /// enemyName; a type with no matching entry keeps its default value.
    /// </summary>
    private PrisonBreakProxy.Enemy mStandEnemyPro;
    private PrisonBreakProxy.Enemy mGuardEnemyPro;
    private PrisonBreakProxy.Enemy mPatrolEnemyPro;

    /// <summary>
    /// Children of the scene's "Routes" object, split by RegisterModel: names containing "Resident"
    /// get a fixed enemy each in SpawnEnemy, the rest are random picks for extra enemies.
    /// </summary>
    List<Transform> residentPoints = new List<Transform>();
    List<Transform> routePoints = new List<Transform>();

    /// <summary>
    /// Every enemy taken from the pool this level, boss included; DESTROY_ENEMY recycles only
    /// objects still in this list and removes them as it does.
    /// </summary>
    List<GameObject> spawnedEnemies = new List<GameObject>();

    private int weaponIndex;
    /// <summary>
    /// Weapons the player can cycle through, in cycle order; RegisterUI starts it with the knife
    /// and pickups append Deagle or Blaser R93.
    /// </summary>
    List<string> allWeaponName = new List<string>();
    /// <summary>
    /// Per-weapon lookups keyed by the WeaponManager weapon name: slot index in GunIma, that slot's
    /// sprite (used to find the slot again by sprite name), and whether the weapon is owned.
    /// </summary>
    Dictionary<string, int> WeaponNameToImgIndex = new Dictionary<string, int>();
    Dictionary<string, Sprite> WeaponNameToSprite = new Dictionary<string, Sprite>();
    Dictionary<string, bool> WeaponNameToBool = new Dictionary<string, bool>();

    Dictionary<Transform, int> mMonsterDic = new Dictionary<Transform, int>();
    List<Transform> monsterlist = new List<Transform>();
    List<Transform> monsterlistDead = new List<Transform>();

    private Ticker _tick;
    private float jumpSpeed = 8.0f;//角色跳跃速度
    private float roataSpeed = 40.0f;//角色转身速度
    private float gravity = 20.0f;//角色坠落速度
    private Vector3 moveDirection = Vector3.zero;//角色移动Vector
    private Vector3 moveRotation = Vector3.zero;//角色移动Vector

    private float moveSpeed = 4.0f;//角色移动速度
    private Transform mDoor;
    /// <summary>
    /// Set when the boss dies or an IDCard is picked up; the door component gets its own flag only
    /// in the boss case.
    /// </summary>
    bool hasKey = false;
    /// <summary>
    /// isNotOpenStar makes sure the end-of-game delay coroutine starts once; isNotOpen becomes true
    /// when it finishes and unlocks the trigger and confirm paths that leave the scene.
    /// </summary>
    bool isNotOpen = false;
    bool isNotOpenStar = false;

    Vector3 directionVector;
    float directionLength;

    float appearTime;
    private Ray mRay = new Ray();
    float disMax = 0.85f;

    int waveNum;
    int waveMonsterRow;
    int waveMonsterColumn;
    int mosterNum;
    bool isCanVictory;

    bool isCanSquat = false;//开始蹲下

    /// <summary>
    /// Movement from the direction notifications, in rocker units of -1 to 1; LateUpdate prefers
    /// these over the on-screen rocker whenever either is non-zero.
    /// </summary>
    float xInput;
    float yInput;

    RaycastHit[] hits;
    float disTankFloor;

    /// <summary>
    /// Looks up the view and both proxies before InitPF, which reads proxy level data and view
    /// widgets straight away.
    /// </summary>
    public Battle_PrisonBreakMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        _view = obj as Battle_PrisonBreakView;
        _proxy = Facadex.Instance.RetrieveProxy("PRISONBREAK_PROXY") as PrisonBreakProxy;
        mHallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        InitPF();
    }
    /// <summary>
    /// 参数初始化
    /// </summary>
    void InitPF()
    {
        // Clears the previous level's end flags, which NextBtn, BackHall and TRIGGER_PRESSED test
        // to decide whether play has ended.
        _proxy.IsVictory = false;
        _proxy.IsTAS = false;
        _proxy.IsDefeat = false;
        mRocker = _view.MRocker.GetComponent<RockCircle>();
        // The on-screen rocker stays visible only while the virtual test controls are enabled; the
        // component reference is kept either way and LateUpdate still polls it.
        if (!ExternalConnectionScripts.Instance.GetIsOpenTestVirtual())
        {
            _view.MRocker.SetActive(false);
        }

        // The AR webcam view is turned off for this level; OnRemove turns the AR camera object and
        // its controller back on.
        ARCameraController.Instance.SetWebCamActive(false);
        UIManager.Instance.ARCamera.gameObject.SetActive(false);


        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("PRISONBREAK_BG"), true);

        _view.LevelText = _proxy.NowLevel;

        isGame = false;
        mTerrain = SceneMgr.Instance.SceneNow;
        // The player is located by the scene object name "PrisonBreaker", and the camera and
        // weapon manager by child paths under it, so renaming any of these breaks setup.
        mPlayer = GameObject.Find("PrisonBreaker").transform;
        mPlayer.GetComponent<PB_PlayerController>().Hp = _proxy.LevelBoard.playerHp;
        mController = mPlayer.GetComponent<CharacterController>();
        motor = mController.GetComponent<FpsController>();
        mainCamera = mController.transform.Find("MainCamera");
        weaponManager = mController.transform.Find("MainCamera/WeaponManager");
        mWeaponManager = weaponManager.GetComponent<WeaponManager>();
        mGryo = mController.GetComponent<GyroPlayerNewController>();
        // Limits the gyro input: a small pitch range of ±0.02 and a camera pitch of ±75 degrees;
        // LateUpdate reads the resulting rotation each frame.
        mGryo.SetPitch(-0.02f, 0.02f);
        mGryo.SetRotationPitch(-75f, 75f);

        SetEquipment();

        // Order matters: RegisterUI needs mWeaponManager from above, and SpawnEnemy needs the
        // pool, spawn points and enemy settings that RegisterModel fills in.
        RegisterUI();
        RegisterModel();

        SpawnEnemy();

        // Finishes setup by showing the crosshair, attaching button listeners and setting isGame.
        GuildClose();
    }

    /// <summary>
    /// 关闭罗盘并开始游戏
    /// </summary>
    void GuildClose()
    {
        // Also reached from the Guild_CLOSE notification; each call adds the button listeners
        // again through ButtonAddClik.
        mWeaponManager.isShowCrosshair = true;
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, false);
        ButtonAddClik();

        StartGame();

    }

    void SetEquipment()
    {
    }

    void RegisterUI()
    {
        // Fills the weapon lookups for the three known weapons, ignoring any other weapon name.
        // Only BallistickKnife is marked owned and added to allWeaponName here, so the player
        // starts with the knife.
        foreach (var item in mWeaponManager.allWeapons)
        {
            switch (item.weaponName)
            {
                case "BallistickKnife":
                    WeaponNameToSprite.Add("BallistickKnife", _view.GunIma[0].sprite);
                    WeaponNameToImgIndex.Add("BallistickKnife", 0);
                    WeaponNameToBool.Add("BallistickKnife", true);
                    allWeaponName.Add("BallistickKnife");
                    break;
                case "Deagle":
                    WeaponNameToSprite.Add("Deagle", _view.GunIma[1].sprite);
                    WeaponNameToImgIndex.Add("Deagle", 1);
                    WeaponNameToBool.Add("Deagle", false);
                    break;
                case "Blaser R93":
                    WeaponNameToSprite.Add("Blaser R93", _view.GunIma[2].sprite);
                    WeaponNameToImgIndex.Add("Blaser R93", 2);
                    WeaponNameToBool.Add("Blaser R93", false);
                    break;
                default:
                    break;
            }
        }

        

    }

    /// <summary>
    /// Places one enemy per resident point, then additionalEnemyNum random extras on route points,
    /// then the boss. A point's names and child count choose the type, and each enemy gets its
    /// stats from the matching level settings before Alive is called.
    /// </summary>
    void SpawnEnemy()
    {
        //Spawn enemies according to spawn points
        foreach(Transform spawnPoint in residentPoints)
        {
            //Spawn enemies according to spawn points
            //spawn guard at the guard points
            if (spawnPoint.name.Contains("11") || spawnPoint.name.Contains("12") || spawnPoint.name.Contains("13"))
            {
                // Resident points whose names contain "11", "12" or "13" get a guard; an
                // unregistered prefab name skips the point instead of spawning.
                if (!mGlobalPool.IsRegister(mGuardEnemyName))
                {
                    continue;
                }

                GameObject guardEnemy = mGlobalPool.GetObject(mGuardEnemyName);
                spawnedEnemies.Add(guardEnemy);
                //set spawn position
                guardEnemy.transform.position = spawnPoint.GetChild(0).position;
                guardEnemy.transform.rotation = spawnPoint.GetChild(0).rotation;
                //set monster data
                PB_GuardEnemy enemyScript = guardEnemy.GetComponent<PB_GuardEnemy>();
                enemyScript.AttackDis = mGuardEnemyPro.attackDis;
                enemyScript.FireRate = mGuardEnemyPro.fireRate;
                enemyScript.Damage = mGuardEnemyPro.attackValue;
                enemyScript.Hp = mGuardEnemyPro.hp;
                // Guards use a fixed squat time of 3 seconds rather than a level setting.
                enemyScript.SquatTime = 3f;

                enemyScript.Alive();
            }
            else if(spawnPoint.childCount > 1)//spawn patrol at the patrol points
            {
                //create the patrol enemies
                string enemyName = GetRandomName(mPatrolEnemyNames);
                if (!mGlobalPool.IsRegister(enemyName))
                {
                    continue;
                }
                GameObject patrolEnemy = mGlobalPool.GetObject(enemyName);
                spawnedEnemies.Add(patrolEnemy);
                //set spawn position
                patrolEnemy.transform.position = spawnPoint.GetChild(0).position;
                patrolEnemy.transform.rotation = spawnPoint.GetChild(0).rotation;
                //set monster data
                PB_PatrolEnemy enemyScript = patrolEnemy.GetComponent<PB_PatrolEnemy>();
                enemyScript.AttackDis = mPatrolEnemyPro.attackDis;
                enemyScript.FireRate = mPatrolEnemyPro.fireRate;
                enemyScript.Damage = mPatrolEnemyPro.attackValue;
                enemyScript.ChaseTime = mPatrolEnemyPro.chaseTime;
                enemyScript.Hp = mPatrolEnemyPro.hp;
                // Adds every child of the point, including the start child, as a patrol stop.
                foreach (Transform point in spawnPoint)
                {
                    enemyScript.PatrolPoints.Add(point);
                }

                enemyScript.Alive();
            }
            else//spawn stand enemy
            {
                //create the stand enemies
                string enemyName = GetRandomName(mStandEnemyNames);
                if (!mGlobalPool.IsRegister(enemyName))
                {
                    continue;
                }
                GameObject standEnemy = mGlobalPool.GetObject(enemyName);
                spawnedEnemies.Add(standEnemy);
                //set spawn position
                standEnemy.transform.position = spawnPoint.GetChild(0).position;
                standEnemy.transform.rotation = spawnPoint.GetChild(0).rotation;
                //set monster data
                PB_StandEnemy enemyScript = standEnemy.GetComponent<PB_StandEnemy>();
                enemyScript.OriginPoint = spawnPoint.GetChild(0);
                enemyScript.AttackDis = mStandEnemyPro.attackDis;
                enemyScript.FireRate = mStandEnemyPro.fireRate;
                enemyScript.Damage = mStandEnemyPro.attackValue;
                enemyScript.ChaseTime = mStandEnemyPro.chaseTime;
                enemyScript.Hp = mStandEnemyPro.hp;
                // Only the stand enemy at "ResidentRoute04" carries the rifle; killing it drops a
                // Blaser pickup through DESTROY_ENEMY and SpawnEquipment.
                if(spawnPoint.name == "ResidentRoute04")
                {
                    enemyScript.extraEquipment = "Blaser R93";
                }

                enemyScript.Alive();
            }
        }

        //spawn additional enemies at the route points
        for (int i = 0; i < _proxy.LevelBoard.additionalEnemyNum; i++)
        {
            // The index is drawn independently each time, so one route point can receive several
            // extra enemies; for example, with 3 route points and additionalEnemyNum 4, at least
            // one point gets two.
            int index = Random.Range(0, routePoints.Count);
            //spawn patrol enemy
            if (routePoints[index].childCount > 1)
            {
                //create the patrol enemies
                string enemyName = GetRandomName(mPatrolEnemyNames);
                GameObject patrolEnemy = mGlobalPool.GetObject(enemyName);
                spawnedEnemies.Add(patrolEnemy);
                //set spawn position
                patrolEnemy.transform.position = routePoints[index].GetChild(0).position;
                patrolEnemy.transform.rotation = routePoints[index].GetChild(0).rotation;
                //set monster data
                PB_PatrolEnemy enemyScript = patrolEnemy.GetComponent<PB_PatrolEnemy>();
                enemyScript.AttackDis = mPatrolEnemyPro.attackDis;
                enemyScript.FireRate = mPatrolEnemyPro.fireRate;
                enemyScript.Damage = mPatrolEnemyPro.attackValue;
                enemyScript.ChaseTime = mPatrolEnemyPro.chaseTime;
                enemyScript.Hp = mPatrolEnemyPro.hp;
                foreach (Transform point in routePoints[index])
                {
                    enemyScript.PatrolPoints.Add(point);
                }

                enemyScript.Alive();
            }
            else//spawn stand enemy
            {
                string enemyName = GetRandomName(mStandEnemyNames);
                GameObject standEnemy = mGlobalPool.GetObject(enemyName);
                spawnedEnemies.Add(standEnemy);
                //set spawn position
                standEnemy.transform.position = routePoints[index].GetChild(0).position;
                standEnemy.transform.rotation = routePoints[index].GetChild(0).rotation;
                //set monster data
                PB_StandEnemy enemyScript = standEnemy.GetComponent<PB_StandEnemy>();
                enemyScript.OriginPoint = routePoints[index].GetChild(0);
                enemyScript.AttackDis = mStandEnemyPro.attackDis;
                enemyScript.FireRate = mStandEnemyPro.fireRate;
                enemyScript.Damage = mStandEnemyPro.attackValue;
                enemyScript.ChaseTime = mStandEnemyPro.chaseTime;
                enemyScript.Hp = mStandEnemyPro.hp;

                enemyScript.Alive();
            }
        }

        // The boss stands at the scene's "BossPoint" object and is a stand enemy with boosted
        // values: attack distance 15, fire rate 0.5, chase time 5, a 180-degree view range, and
        // five times the stand enemy's hp (hp 100 gives the boss 500).
        Transform bossPoint = GameObject.Find("BossPoint").transform;
        GameObject boss = mGlobalPool.GetObject("Boss");
        boss.transform.position = bossPoint.position;
        boss.transform.rotation = bossPoint.rotation;
        PB_StandEnemy bossScript = boss.GetComponent<PB_StandEnemy>();
        spawnedEnemies.Add(boss);
        bossScript.AttackDis = 15f;
        bossScript.FireRate = 0.5f;
        bossScript.Damage = mStandEnemyPro.attackValue;
        bossScript.ChaseTime = 5f;
        bossScript.Hp = mStandEnemyPro.hp * 5;
        bossScript.OriginPoint = bossPoint;
        bossScript.ViewRange = 180f;
        bossScript.Alive();
    }

    #region 前端UI事件
    /// <summary>
    /// PureMVC delivers to HandleNotification only the names listed here; the "_UP" variants are
    /// the release events of the matching press names.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        // base method
        list.Add("SHOWTIPS");
        // main
        list.Add("TRIGGER_PRESSED");
        list.Add("Guild_CLOSE");
        
        //U3d
        list.Add("ON_UP");
        list.Add("ON_DOWN");
        list.Add("ON_LEFT");
        list.Add("ON_RIGHT");

        list.Add("ON_LEFT_UP_DOWN");
        list.Add("ON_LEFT_UNDER_DOWN");
        list.Add("ON_RIGHT_UP_DOWN");
        list.Add("ON_RIGHT_UNDER_DOWN");

        list.Add("ON_JUMP");
        list.Add("TRIGGER_PRESSED_UP");
        //U3d
        list.Add("ON_UP_UP");
        list.Add("ON_DOWN_UP");
        list.Add("ON_LEFT_UP");
        list.Add("ON_RIGHT_UP");

        list.Add("ON_LEFT_UP_UP");
        list.Add("ON_LEFT_UNDER_UP");
        list.Add("ON_RIGHT_UP_UP");
        list.Add("ON_RIGHT_UNDER_UP");

        list.Add("ON_JUMP_UP");

        list.Add("ON_SQUAT");
        list.Add("ON_SQUAT_UP");

        list.Add("CHANGE_WEAPON");

        // 换弹
        list.Add("ON_CHANGE_BULLET");
        // 射击
        list.Add("SHOOT_ON");
        list.Add("SHOW_HP");
        list.Add("SHOOT_ON_FLOOR");
        // 显示商城
        list.Add("SHOP_TRIGGER");
        // 换枪
        list.Add("GUN_NUM");
        list.Add("CANEL_DIALOG");

        list.Add("DESTROY_ENEMY");
        list.Add("GET_EQUIPMENT");

        return list;
    }

    /// <summary>
    /// 消息处理
    /// </summary>
    public override void HandleNotification(INotification notification)
    {
        // Main dispatcher: end-of-game tips, trigger presses, movement presses and releases, enemy
        // deaths and pickups all go through this switch.
        switch (notification.Name)
        {
            case "SHOWTIPS":
                // Victory counts only while isGame is true. It stops firing, hides the crosshair,
                // marks the proxy and shows the end panel before updating progress.
                if ((CommonTips)notification.Body == CommonTips.VICTORY && isGame)//victory
                {
                    //禁用pad
                    isGame = false;
                    SendNotification("TRIGGER_PRESSED_UP");
                    mWeaponManager.isShowCrosshair = false;
                    _proxy.IsVictory = true;
                    weaponManager.SendMessage("Fire", false);
                    _view.TipsOverTextImg.transform.parent.gameObject.SetActive(true);

                    //解锁新关卡
                    if (_proxy.NowLevel < _proxy.LevelBoardsNum)
                    {
                        _proxy.NowLevel++;
                    }
                    else
                    {
                        _proxy.IsTAS = true;
                    }
                    // Stores the new level as the highest unlocked for this game type only when it
                    // is higher than the saved value, then saves it.
                    if(_proxy.NowLevel > mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType])
                    {
                        mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType] = _proxy.NowLevel;
                        mHallProxy.RecordPlayerPrefs(mHallProxy.gameType);
                        mHallProxy.SavePlayerPrefs("PRISONBREAK_LU_LEVEL");
                    }

                    //显示完成星级
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }

                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_VICTORY"));

                }
                else if ((CommonTips)notification.Body == CommonTips.OVER && isGame)//defeated
                {
                    //禁用pad
                    isGame = false;
                    SendNotification("TRIGGER_PRESSED_UP");
                    mWeaponManager.isShowCrosshair = false;
                    // On defeat the player's gyro, movement, controller scripts and collider are
                    // disabled, which freezes the body in place; victory leaves them enabled.
                    mPlayer.GetComponent<GyroPlayerNewController>().enabled = false;
                    mPlayer.GetComponent<FpsController>().enabled = false;
                    mPlayer.GetComponent<PB_PlayerController>().enabled = false;
                    mPlayer.GetComponent<Collider>().enabled = false;

                    _proxy.IsDefeat = true;
                    weaponManager.SendMessage("Fire", false);

                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_DEFEATED"));
                    _view.TipsOverTextImg.transform.parent.gameObject.SetActive(true);

                    if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                    {
                        
                    }
                    else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                    {
                        
                    }
                    //显示完成星级
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }
                }

                // The tip is shown for every SHOWTIPS body, including victory and over tips that
                // arrive after the game has already ended.
                _view.ShowTips((CommonTips)notification.Body);

                break;
            case "TRIGGER_PRESSED":
                
                // The trigger has three roles: after a win it continues to the next level or hall,
                // after a loss it leaves to Login or Hall, and during play it fires. The end paths
                // wait for isNotOpen.
                if (_proxy.IsTAS || _proxy.IsVictory)
                {
                    if (isNotOpen)
                        VictoryGameOver();
                }
                else if (_proxy.IsDefeat)
                {
                    if (isNotOpen)
                    {

                        if (ExternalConnectionScripts.Instance.isTouristModel)
                        {
                            SceneMgr.Instance.ChangeScene("Login");
                        }
                        else
                        {
                            SceneMgr.Instance.ChangeScene("Hall");
                        }


                    }
                }
                else
                {
                    // Fires the current weapon and refreshes the ammo counters in one step.
                    OnFire();
                }

                break;
            case "Guild_CLOSE":
                GuildClose();
                break;
            // Straight directions change only their own axis, so holding up and then right
            // combines into (1, 1), which LateUpdate scales back to length 1.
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
            // Diagonal buttons set both axes at once to ±0.7.
            case "ON_LEFT_UP_DOWN":
                MoveRocker(MONMINUSMIDDLE, MONMIDDLE);
                break;
            case "ON_LEFT_UNDER_DOWN":
                MoveRocker(MONMINUSMIDDLE, MONMINUSMIDDLE);
                break;
            case "ON_RIGHT_UP_DOWN":
                MoveRocker(MONMIDDLE, MONMIDDLE);
                break;
            case "ON_RIGHT_UNDER_DOWN":
                MoveRocker(MONMIDDLE, MONMINUSMIDDLE);
                break;
            // Jump sound plus the motor's jump flag; ON_JUMP_UP clears the flag.
            case "ON_JUMP":
                
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("JUMPAUDIO"));
                MoveJump(true);
                break;
            case "CHANGE_WEAPON":
                ChangeWeapon();
                break;
            case "TRIGGER_PRESSED_UP":
                weaponManager.SendMessage("Fire", false);

                break;
            // Releases reset only the axis or axes that the matching press set, leaving any other
            // held direction active.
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
            case "ON_LEFT_UP_UP":
                MoveRocker(MONORIGIN, MONORIGIN);
                break;
            case "ON_LEFT_UNDER_UP":
                MoveRocker(MONORIGIN, MONORIGIN);
                break;
            case "ON_RIGHT_UP_UP":
                MoveRocker(MONORIGIN, MONORIGIN);
                break;
            case "ON_RIGHT_UNDER_UP":
                MoveRocker(MONORIGIN, MONORIGIN);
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
            case "CANEL_DIALOG":

                // The body is a bool that becomes the crosshair visibility.
                CanelDialog((bool)notification.Body);

                break;

            case "DESTROY_ENEMY":
                //drop equipment after monster is destroy
                GameObject go = (GameObject)notification.Body;
                if(go.GetComponent<PB_Enemy>().extraEquipment != null)
                {
                    SpawnEquipment(go.GetComponent<PB_Enemy>().extraEquipment, go.transform.position);
                }
                // Killing the object named "Boss" grants the key both to this mediator and to the
                // door component found as "men" in RegisterModel.
                if(go.name == "Boss")
                {
                    hasKey = true;
                    mDoor.GetComponent<PB_Door>().hasKey = true;
                    UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("getKey"), 1.5f);
                }
                // The Contains check keeps the same enemy from being recycled twice if its death
                // is reported more than once.
                if (spawnedEnemies.Contains(go))
                {
                    spawnedEnemies.Remove(go);
                    mGlobalPool.Recycle(go);
                }
                break;
            case "GET_EQUIPMENT":

                GameObject equipment = (GameObject)notification.Body;
                // The body is the picked-up object, and its PB_Equipment name picks the effect;
                // unknown names do nothing except the refresh and cleanup below.
                switch (equipment.GetComponent<PB_Equipment>().EquipmentName)
                {
                    case "rifleBullet":
                        // Rifle ammo is split into a clip of 8 plus reserve, and the rifle's
                        // damage is set from the level settings; pistol ammo uses a clip of 12.
                        SetWeaponBulletNum("Blaser R93", equipment.GetComponent<PB_Equipment>().EquipmentNum,8);
                        SetWeaponDamage("Blaser R93", (int)_proxy.LevelBoard.blaserBulletDamage);
                        break;
                    case "pistolBullet":
                        SetWeaponBulletNum("Deagle", equipment.GetComponent<PB_Equipment>().EquipmentNum,12);
                        SetWeaponDamage("Deagle", (int)_proxy.LevelBoard.deagleBulletDamage);
                        break;
                    case "IDCard":
                        hasKey = true;
                        break;
                    case "medicalKit":
                        // Adds the kit's amount to the player's hp; RegisterModel sets the scene
                        // kit to 200.
                        mPlayer.GetComponent<PB_PlayerController>().Hp += equipment.GetComponent<PB_Equipment>().EquipmentNum;
                        break;

                    // Picking up a gun appends it to the weapon cycle and marks it owned, which
                    // turns its slot green on the next refresh.
                    case "Deagle":
                        
                        allWeaponName.Add("Deagle");
                        WeaponNameToBool["Deagle"] = true;
                        break;

                    case "Blaser R93":
                        allWeaponName.Add("Blaser R93");
                        WeaponNameToBool["Blaser R93"] = true;
                        break;
                    default:
                        break;
                }
                // Runs after every pickup so the counters and slot colours match the new ammo and
                // ownership.
                RefreshWeaponNum();
                // Pool-made pickups such as the dropped Blaser go back to the pool; scene objects
                // that were never registered are destroyed.
                if (mGlobalPool.IsRegister(equipment.name))
                {
                    mGlobalPool.Recycle(equipment);
                }
                else
                {
                    Object.Destroy(equipment);
                }

                break;
            case "GET_GUN":

                break;
            case "SHOW_HP":

                // The body is the hp fill amount as a float for the hp bar.
                _view.PlayerHp.fillAmount = (float)notification.Body;
                _view.ShowInsufficient();


                break;
            default:
                break;
        }
    }

    void CanelDialog(bool iscanel)
    {

        mWeaponManager.isShowCrosshair = iscanel;
            

    }

    /// <summary>
    /// Only the rifle has a drop; it is taken from the "Blaser" pool entry, placed 2 units above
    /// the death point and given an upward velocity of 2.
    /// </summary>
    void SpawnEquipment(string equipmentName, Vector3 spawnPoint)
    {
        if(equipmentName == "Blaser R93")
        {
            GameObject equipment = mGlobalPool.GetObject("Blaser");
            equipment.transform.position = new Vector3(spawnPoint.x, spawnPoint.y + 2f, spawnPoint.z);
            equipment.GetComponent<Rigidbody>().velocity = equipment.transform.up * 2f;
        }
    }

    /// <summary>
    /// Waits 0.85 seconds of scaled time, then allows the end-of-game trigger and confirm paths to
    /// run.
    /// </summary>
    IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.85f);
        isNotOpen = true;

    }
    /// <summary>
    /// 添加监听事件
    /// </summary>
    void ButtonAddClik()
    {
        // Back opens a confirm dialog during play; Confirm leaves to Login in tourist mode,
        // otherwise to Hall; Cancel restores the crosshair and trigger input and hides the dialog.
        _view.BackBtn.onClick.AddListener(BackHall);
        _view.ConfirmBtn.onClick.AddListener(() =>
        {
            if (ExternalConnectionScripts.Instance.isTouristModel)
            {
                SceneMgr.Instance.ChangeScene("Login");
            }
            else
            {
                SceneMgr.Instance.ChangeScene("Hall");
            }
        });
        _view.CancelBtn.onClick.AddListener(() =>
        {
            mWeaponManager.isShowCrosshair = true;
            ExternalConnectionScripts.Instance.canTrigger = true;

            _view.Hideback();
        });

        // On-screen jump, squat and trigger buttons use press and release events so held states
        // match the notification handlers; the trigger goes through notifications so it shares the
        // TRIGGER_PRESSED logic.
        EventTriggerListener.Get(_view.Jump.gameObject).onDown = JumpDown;
        EventTriggerListener.Get(_view.Jump.gameObject).onUp = JumpUp;
        EventTriggerListener.Get(_view.Squat.gameObject).onDown = SquatDown;
        EventTriggerListener.Get(_view.Squat.gameObject).onUp = SquatUp;
        EventTriggerListener.Get(_view.Trigger.gameObject).onDown = TriggerDwon;
        EventTriggerListener.Get(_view.Trigger.gameObject).onUp = TriggerUp;

        _view.ChangeWeapon.onClick.AddListener(ChangeWeapon);
        _view.NextBtn.onClick.AddListener(NextBtn);
    }

    void TriggerDwon()
    {
        SendNotification("TRIGGER_PRESSED");
    }
    void TriggerUp()
    {
        SendNotification("TRIGGER_PRESSED_UP");
    }
    void JumpDown()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("JUMPAUDIO"));
        MoveJump(true);
    }
    void JumpUp()
    {
        MoveJump(false);
    }
    void SquatDown()
    {
        Squat(true);
    }
    void SquatUp()
    {
        Squat(false);
    }
    /// <summary>
    /// Finds the door, sets up the three scene pickups, splits the spawn points, picks up enemy
    /// settings by name and registers every prefab SpawnEnemy and SpawnEquipment take from the
    /// pool.
    /// </summary>
    void RegisterModel()
    {
        mDoor = GameObject.Find("men").transform;

        // Pickup objects are found by name, and their name and amount are set here so
        // GET_EQUIPMENT can tell them apart.
        GameObject pistolBullet = GameObject.Find("pistolBullet");
        pistolBullet.GetComponent<PB_Equipment>().EquipmentName = "pistolBullet";
        pistolBullet.GetComponent<PB_Equipment>().EquipmentNum = _proxy.LevelBoard.deagleBulletNum;

        GameObject medicalKit = GameObject.Find("medicalKit");
        medicalKit.GetComponent<PB_Equipment>().EquipmentName = "medicalKit";
        medicalKit.GetComponent<PB_Equipment>().EquipmentNum = 200;

        GameObject rifleBullet = GameObject.Find("rifleBullet");
        rifleBullet.GetComponent<PB_Equipment>().EquipmentName = "rifleBullet";
        rifleBullet.GetComponent<PB_Equipment>().EquipmentNum = _proxy.LevelBoard.blaserBulletNum;

        // Classifies each direct child of "Routes" only by whether its name contains "Resident";
        // the split decides fixed versus random spawning.
        Transform routes = GameObject.Find("Routes").transform;
        foreach (Transform transform in routes)
        {
            if (transform.name.Contains("Resident"))
                residentPoints.Add(transform);
            else
                routePoints.Add(transform);
        }

        // If several entries share an enemyName, the last one wins.
        for (int i = 0; i < _proxy.LevelBoard.enemyCreaters.Count; i++)
        {
            switch (_proxy.LevelBoard.enemyCreaters[i].enemyName)
            {
                case "GuardEnemy":
                    mGuardEnemyPro = _proxy.LevelBoard.enemyCreaters[i];
                    break;
                case "StandEnemy":
                    mStandEnemyPro = _proxy.LevelBoard.enemyCreaters[i];
                    break;

                case "PatrolEnemy":
                    mPatrolEnemyPro = _proxy.LevelBoard.enemyCreaters[i];
                    break;
                default:
                    break;
            }
        }

        //create object pools
        mGlobalPool = GameMgr.Instance.GetPoolController();
        // Blaser and PB_EBullet are registered only when missing, with PB_EBullet passed 5; the
        // other prefabs below are registered without that check.
        if (!mGlobalPool.IsRegister("Blaser"))
        {
            mGlobalPool.Register(Resources.Load<GameObject>("Prefab/Model/PrisonBreak/Blaser"), 0);
        }

        if (!mGlobalPool.IsRegister("PB_EBullet"))
        {
            mGlobalPool.Register(Resources.Load<GameObject>("Prefab/Model/PrisonBreak/PB_EBullet"), 5);
        }
        // All prefabs load from Resources under this folder, with the pool key being the prefab's
        // name as SpawnEnemy passes it.
        string path = "Prefab/Model/PrisonBreak/";
        string gunBulletName = path + "rifleBullet";
        mGlobalPool.Register(Resources.Load<GameObject>(gunBulletName), 0);
        string bossName = path + "Boss";
        mGlobalPool.Register(Resources.Load<GameObject>(bossName), 0);

        // Enemy prefab names per type; SpawnEnemy picks patrol and stand names at random from
        // these arrays.
        mStandEnemyNames = new string[] { "TS_MilitiasUnderground01" };

        mGuardEnemyName = "TS_MilitiasJungle02";

        mPatrolEnemyNames = new string[] { "TS_DesertMilitias01", "TS_MilitiasJungle01", "TS_MilitiasUnderground",
                    "TS_MilitiasUnderground02", "TS_MilitiasUrban01" };


        // Registers each stand, guard and patrol prefab so that the IsRegister checks in
        // SpawnEnemy pass.
        for (int i = 0; i < mStandEnemyNames.Length; i++)
        {
            string enemyName = path + mStandEnemyNames[i];
            mGlobalPool.Register(Resources.Load<GameObject>(enemyName), 0);
        }
        string patrolEnemyName = path + mGuardEnemyName;
        mGlobalPool.Register(Resources.Load<GameObject>(patrolEnemyName), 0);
        for (int i = 0; i < mPatrolEnemyNames.Length; i++)
        {
            string enemyName = path + mPatrolEnemyNames[i];
            mGlobalPool.Register(Resources.Load<GameObject>(enemyName), 0);
        }
    }


    /// <summary>
    /// Uniform pick from the array, since Random.Range with ints excludes the upper bound: with 5
    /// names the index is 0 to 4.
    /// </summary>
    string GetRandomName(string[] names)
    {
        int index = Random.Range(0, names.Length);
        string enemyName = names[index];
        return enemyName;
    }

    //success game
    private void NextBtn()
    {
        // After a defeat or the last level the Next button leaves to Login or Hall; after any
        // other win it reloads this scene, which plays the already incremented NowLevel.
        if (_proxy.IsDefeat || _proxy.IsTAS)
        {
            if (ExternalConnectionScripts.Instance.isTouristModel)
            {
                SceneMgr.Instance.ChangeScene("Login");
            }
            else
            {
                SceneMgr.Instance.ChangeScene("Hall");
            }
        }
        else if (_proxy.IsVictory)
        {
            SceneMgr.Instance.ChangeScene("Battle_PrisonBreak");
        }
    }

    //返回大厅
    private void BackHall()
    {
        // Once the game has ended Back leaves at once; during play it opens the confirm dialog and
        // blocks trigger input until Cancel.
        if (_proxy.IsVictory || _proxy.IsDefeat || _proxy.IsTAS)
        {
            if (ExternalConnectionScripts.Instance.isTouristModel)
            {
                SceneMgr.Instance.ChangeScene("Login");
            }
            else
            {
                SceneMgr.Instance.ChangeScene("Hall");
            }
        }
        else
        {
            mWeaponManager.isShowCrosshair = false;
            //播放音频音频
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
            _view.ShowBack();
            ExternalConnectionScripts.Instance.canTrigger = false;
        }
    }

    /// <summary>
    /// Reached from the trigger after a win. The last level leaves the scene and clears IsTAS;
    /// otherwise the scene reloads for the next level.
    /// </summary>
    private void VictoryGameOver()
    {
        //播放音频音频
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        if (_proxy.IsTAS)
        {
            if (ExternalConnectionScripts.Instance.isTouristModel)
            {
                SceneMgr.Instance.ChangeScene("Login");
            }
            else
            {
                SceneMgr.Instance.ChangeScene("Hall");
            }
            _proxy.IsTAS = false;
        }
        else
        {
            SceneMgr.Instance.ChangeScene("Battle_PrisonBreak");
        }
    }

    void StartGame()
    {
        isGame = true;
    }

    #endregion
    #region Update

    /// <summary>
    /// Runs every frame: it copies the gyro pitch onto the camera, then feeds the motor a move
    /// direction rotated into the player's facing.
    /// </summary>
    public override void LateUpdate()
    {
        base.LateUpdate();
        // Only the camera's X angle comes from the gyro; the Y and Z angles are kept.
        mainCamera.eulerAngles = new Vector3(mGryo.GetRotationY(), mainCamera.eulerAngles.y, mainCamera.eulerAngles.z);

        if (mRocker != null)
        {
            // Notification input wins over the on-screen rocker whenever either axis is non-zero.
            if (xInput != 0 || yInput != 0)
            {
                directionVector = new Vector3(xInput, 0, yInput);
                if (directionVector != Vector3.zero)
                {
                    // Normalises, clamps the length to 1 and squares it, which softens small
                    // inputs: (0.7, 0.7) has length 0.99 and becomes about (0.693, 0.693), while
                    // (0.3, 0) becomes (0.09, 0).
                    directionLength = directionVector.magnitude;
                    directionVector = directionVector / directionLength;
                    directionLength = Mathf.Min(1, directionLength);
                    directionLength = directionLength * directionLength;
                    directionVector = directionVector * directionLength;
                }
                motor.inputMoveDirection = mController.transform.rotation * directionVector;
            }
            else
            {

                // The rocker is used only when it reports movement and both notification axes are
                // zero.
                if ((mRocker.GetOutput().x != 0 || mRocker.GetOutput().y != 0) && (xInput == 0 && yInput == 0))
                {
                    directionVector = new Vector3(mRocker.GetOutput().x, 0, mRocker.GetOutput().y);
                    if (directionVector != Vector3.zero)
                    {
                        directionLength = directionVector.magnitude;
                        directionVector = directionVector / directionLength;
                        directionLength = Mathf.Min(1, directionLength);
                        directionLength = directionLength * directionLength;
                        directionVector = directionVector * directionLength;
                    }
                    motor.inputMoveDirection = mController.transform.rotation * directionVector;
                }
                else
                {
                    // Both sources are idle here, so the zero vector is sent and the player stops.
                    directionVector = new Vector3(xInput, 0, yInput);
                    if (directionVector != Vector3.zero)
                    {
                        directionLength = directionVector.magnitude;
                        directionVector = directionVector / directionLength;
                        directionLength = Mathf.Min(1, directionLength);
                        directionLength = directionLength * directionLength;
                        directionVector = directionVector * directionLength;
                    }
                    motor.inputMoveDirection = mController.transform.rotation * directionVector;
                }
            }
        }
    }
    #endregion


    public override void FixUpdate()
    {
        base.FixUpdate();
    }
    #region PlayerContorller
    private void OnFire()
    {
        // Fire(true) is called once per trigger press; TRIGGER_PRESSED_UP sends Fire false to the
        // weapon manager to stop.
        mWeaponManager.Fire(true);

        RefreshWeaponNum();
    }

    /// <summary>
    /// 跳
    /// </summary>
    private void MoveJump(bool isJump)
    {
        // Only sets the motor's jump flag; the motor acts on it.
        motor.inputJump = isJump;
    }
    /// <summary>
    /// 蹲下
    /// </summary>
    private void Squat(bool isSquat)
    {
        // A press crouches only when not already latched, so repeated press events give one sound
        // and one SetCrouch; releasing only clears the latch.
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
    /// 切换武器
    /// </summary>
    void ChangeWeapon()
    {
        // Switches to the next weapon, then refreshes ammo text and colours.
        ChangeGunIma();
        RefreshWeaponNum();
    }

    void ChangeGunIma()
    {
        // The current weapon's position in allWeaponName picks the next one cyclically: with
        // [BallistickKnife, Deagle] and the Deagle held, (1 + 1) % 2 = 0 selects the knife.
        string currentWeaponName = mWeaponManager.GetCurrentWeapon();
        // With a single weapon a message is shown, and the cycle then selects the same weapon
        // again because (0 + 1) % 1 = 0.
        if (allWeaponName.Count == 1)
        {
            UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("notWeaponToChange"), 2f);
        }
        for (int i = 0; i < allWeaponName.Count; i++)
        {
            if (currentWeaponName == allWeaponName[i])
            {
                weaponIndex = i;
                mWeaponManager.SetWeapon(allWeaponName[(weaponIndex + 1) % allWeaponName.Count]);
                currentWeaponName = allWeaponName[(weaponIndex + 1) % allWeaponName.Count];
                break;
            }
        }
        // Shows the Bg2 highlight behind the selected owned weapon's slot and hides it behind the
        // other owned slots.
        for (int i = 0; i < allWeaponName.Count; i++)
        {

            if (WeaponNameToBool[allWeaponName[i]])
            {
                if (currentWeaponName == allWeaponName[i])
                {
                    _view.GunIma[WeaponNameToImgIndex[allWeaponName[i]]].transform.parent.Find("Bg2").gameObject.SetActive(true);
                }
                else
                {
                    _view.GunIma[WeaponNameToImgIndex[allWeaponName[i]]].transform.parent.Find("Bg2").gameObject.SetActive(false);
                }
                _view.GunIma[i].color = Color.green;
            }
            else
            {
                _view.GunIma[i].color = Color.white;
            }
        }
    }

    /// <summary>
    /// 刷新枪Num
    /// </summary>
    void RefreshWeaponNum()
    {
        // For each owned weapon, finds the GunIma slot whose sprite name matches that weapon's
        // sprite. It writes the ammo count there, or clears the text when GetWeaponBullet returns
        // -1, and colours the slot by ownership.
        for (int i = 0; i < allWeaponName.Count; i++)
        {
            for (int j = 0; j < _view.GunIma.Length; j++)
            {
                if (_view.GunIma[j].sprite.name == WeaponNameToSprite[allWeaponName[i]].name)
                {
                    if (mWeaponManager.GetWeaponBullet(allWeaponName[i]) != -1)
                        _view.GunText[j].text = mWeaponManager.GetWeaponBullet(allWeaponName[i]).ToString();
                    else
                        _view.GunText[j].text = null;
                    if (WeaponNameToBool[allWeaponName[i]])
                    {
                        _view.GunIma[j].color = Color.green;
                    }
                    else
                    {
                        _view.GunIma[j].color = Color.white;
                    }
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Finds the weapon by name and stops at the first match; a name not in allWeapons changes
    /// nothing.
    /// </summary>
    void SetWeaponBulletNum(string weaponName, int num, int numPerClip = 0)
    {
        for (int i = 0; i < mWeaponManager.allWeapons.Count; i++)
        {
            if (mWeaponManager.allWeapons[i].weaponName == weaponName)
            {
                if(numPerClip != 0)
                {
					mWeaponManager.allWeapons[i].SetWeaponNumPerClip(numPerClip);
                }
                // The amount passed to SetWeaponNum excludes one clip: a pickup of 20 rifle
                // bullets with a clip of 8 sends 12. With the default of 0, no clip size is set
                // and the full amount is sent.
                mWeaponManager.allWeapons[i].SetWeaponNum(num - numPerClip);
                return;
            }
        }
    }

    /// <summary>
    /// Sets the bullet damage of the first weapon with this name.
    /// </summary>
    void SetWeaponDamage(string weaponName, int damage)
    {
        for (int i = 0; i < mWeaponManager.allWeapons.Count; i++)
        {
            if (mWeaponManager.allWeapons[i].weaponName == weaponName)
            {
                mWeaponManager.allWeapons[i].bulletDamage = damage;
                return;
            }
        }
    }
    /// <summary>
    /// 换弹
    /// </summary>
    void ChangeBullet()
    {
        // Sent through SendMessage, so the call only has an effect if a component on the weapon
        // manager object has a method named ChangeBullet.
        weaponManager.SendMessage("ChangeBullet");
    }
    /// <summary>
    /// 第一视角
    /// </summary>
    void ChangeView()
    {
        weaponManager.SendMessage("ChangeView");
    }

    /// <summary>
    /// Input setters used by HandleNotification; LateUpdate reads the values on the next frame.
    /// </summary>
    void MoveRocker(float x, float y)
    {
        xInput = x;
        yInput = y;
    }
    void MoveUpXRocker(float x)
    {
        xInput = x;
    }
    void MoveUpYRocker(float y)
    {
        yInput = y;
    }

    #endregion
    public override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Returns every tracked enemy to the pool but leaves spawnedEnemies as it is.
    /// </summary>
    void DestroyAll()
    {
        for (int i = 0; i < spawnedEnemies.Count; i++)
        {
            mGlobalPool.Recycle(spawnedEnemies[i]);
        }

    }

    /// <summary>
    /// Clears the shared pool, turns the AR camera back on and resets its position and controller,
    /// then unregisters this mediator and destroys its UI.
    /// </summary>
    public override void OnRemove()
    {
        GameMgr.Instance.GetPoolController().ClearPool();
        UIManager.Instance.ARCamera.gameObject.SetActive(true);
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        ARCameraController.Instance.transform.position = Vector3.zero;
        ARCameraController.Instance.SetWebCamActive(false);
        UIManager.Instance.ARCamera.transform.GetComponent<ARCameraController>().enabled = true;

        base.OnRemove();

        // The mediator is removed under "PRISONBREAK_MEDIATOR", so it must have been registered
        // under that name.
        Facadex.Instance.RemoveMediator("PRISONBREAK_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.PRISONBREAK_VIEW);
    }
}
