/*
 * Runs one level of a tank battle. The constructor reads the level data from the proxy and finds
 * the tank, bullet, spawn points and effect templates in the current scene. It then swaps the AR
 * camera for a camera that follows the gun, and either shows the guide or starts the game. Input
 * arrives as PureMVC notifications that set xInput and yInput, and FixUpdate passes those to the
 * CarController on every physics step. Trigger presses fire pooled bullets with a cooldown, while
 * MonsterAppear spawns waves of pooled monsters that the hit, gold and area-damage handlers look
 * up. Gold from kills buys three one-time skills, and OnRemove restores the cameras it changed.
 */
using UnityEngine;
using System.Collections;
using PureMVC.Interfaces;
using System.Collections.Generic;
using PureMVC.Patterns;
using System;
using DG.Tweening;
using UnityStandardAssets.Vehicles.Car;
using UnityEngine.Events;
using UnityEngine.UI;

public class Battle_PolarVehicleMediator : Mediatorx
{
    /// <summary>
    /// Pool of floating damage labels cloned from the view's score label; ShowScore takes from it
    /// and Recycle returns to it.
    /// </summary>
    private BufferPool mBufferPool;
    public const float DISTANCE_DEAFULT = 1.5f;
    private float distance;
    private readonly Battle_PolarVehicleView mView;

    /// <summary>
    /// Bullet pool under the scene's "Bullet" node, with the hidden TankBullet object registered as
    /// its template.
    /// </summary>
    private BufferPoolContorller mBufferPoolContorller;

    /// <summary>
    /// Effect pool holding both the boom and the gold particle templates, looked up by template
    /// name.
    /// </summary>
    private BufferPoolContorller mBufferPoolEffectContorller;

    private BufferPoolContorller mGoldBufferPoolContorller;
    /// <summary>
    /// Monster pool whose templates are the scene's existing Monster children, registered without
    /// cloning in GetMonsterAnimation.
    /// </summary>
    private BufferPoolContorller mMonsterBufferPoolContorller;

    private readonly HallProxy mHallProxy;

    private readonly PolarVehicleProxy mPolarVehicleProxy;



    private GameObject mTerrain;

    /// <summary>
    /// Resting local positions of the score and gold labels; the rise tween moves a label up, so
    /// these are restored before it goes back to its pool.
    /// </summary>
    private Vector3 mScoreVec;
    private Vector3 mGoldVec;
    private Transform mTank;
    /// <summary>
    /// One spawn anchor per child of BirthPlace/Tank; the level's tankBirthPlace picks the one the
    /// tank is parented to.
    /// </summary>
    private Transform[] mTankPar;

    /// <summary>
    /// Local copy of tank health, lowered together with the proxy's TankBlood in AttackTank and
    /// handed to each monster at spawn.
    /// </summary>
    private float mTankBlood;	
    private Transform mTankHead;

    private Transform mTankBody;

    private Transform mTankHeadGun;
    /// <summary>
    /// One ring per skill, indexed like goldPrice and weaponValue; a ring is shown when its skill
    /// is bought.
    /// </summary>
    private Transform[] mTankHeadGunRing = new Transform[3];
   
    private Transform mTankBulletPre;
    private GameObject mTankBullet;
    private Ray mRay = new Ray();
    private Transform mTankBulletNewPosition;
    private GameObject mNewBullet;
    /// <summary>
    /// Fire gate: cleared when a bullet is fired and set again by CanBullet after the cooldown.
    /// </summary>
    private bool mCanBullet;

    private Vector3 mCameraVec;
    private Vector3 mBirdOrientationsVec;

    /// <summary>
    /// Minimap camera position saved at start so OnRemove can put it back.
    /// </summary>
    private Vector3 mMiniPositionVec;

    /// <summary>
    /// Field of view that OnRemove gives back to the minimap camera.
    /// </summary>
    private int mPlayerCameraFiew = 60;

    private Vector3 mPlayerLastPos = new Vector3(0, 0, 0);

    private Transform PlayerCamera;
    private GyroPlayerNewController gyroCon;

    private Animator mMonsterAnimator;
    private float mTankSpeed;

    private Transform[] mMonster;

    /// <summary>
    /// Spawn point grid of 4 groups by 7 points, filled by GetMonsterTra; MonsterAppear picks a
    /// random cell for each monster.
    /// </summary>
    private Transform[,] mMonsterPar = new Transform[4,7];
    private GameObject[] mMonsterObj;
    private int mMonsterCount;

    private int mGoldNum;

    private Transform mMonsterParent;

    private RockCircle mRocker;

    private CharacterController controller;

    /// <summary>
    /// Axis values used by the direction notifications: pressing sets plus or minus 1, releasing
    /// sets 0.
    /// </summary>
    private const float MONORIGIN = 0;

    private const float MONUP = 1f;

    private const float MONDOWN = -1f;

    private const float MONLEFT = -1f;

    private const float MONRIGHT = 1f;

    /// <summary>
    /// Magnitude used for both axes on diagonal input; the sign chooses the direction.
    /// </summary>
    private const float LeftHalf = -0.7f;
    private const float RightHalf = 0.7f;

    private CarController m_Car;

    /// <summary>
    /// Each skill can be bought once per level; nothing in this mediator clears these flags after
    /// purchase.
    /// </summary>
    private bool mHasSkillOne;
    private bool mHasSkillTwo;
    private bool mHasSkillThree;

    /// <summary>
    /// Multiplier on the bullet cooldown: 1 until skill one is bought, then the level's
    /// weaponValue[0].
    /// </summary>
    private float mPerCentSkillOne = 1f;
    /// <summary>
    /// Local Y targets for the skill panel tween: moveDisMin when closed, moveDisMax when open.
    /// </summary>
    private float moveDisMin = -578;
    private float moveDisMax = -370;

    /// <summary>
    /// Set false while the skill panel tween runs and back to true by OpenStore when the tween
    /// completes.
    /// </summary>
    private bool isCanMove = true;

    private ParticleSystem tankSkillEffect;

    /// <summary>
    /// Maps each spawned monster's transform to its monsterKind slot, which indexes
    /// monsterKindBlood, Power, Speed and Gold; hit and gold handlers act only on keys found here.
    /// </summary>
    private Dictionary<Transform, int> mMonsterDic = new Dictionary<Transform, int>();

    private GameObject mEffect;

    private GameObject mGoldEffect;

    private Transform mNewEffectTrans;


    private Ticker _tick;
    /// <summary>
    /// isNotOpen turns true 0.65 s after victory or defeat, so a trigger press right at game end
    /// does not leave the scene; isNotOpenStar makes sure that delay starts only once.
    /// </summary>
    private bool isNotOpen = false;
    private bool isNotOpenStar = false;

    /// <summary>
    /// True while the skill panel is open; MoveSkill uses it so it does not tween to where the
    /// panel already is.
    /// </summary>
    private bool isUpDown;

    private float appearTime;
    private int waveNum = 0;
    private int waveMonsterRow;
    private int waveMonsterColumn;
    private int mosterNum;

    /// <summary>
    /// Set once the last wave has spawned and passed to Monster.SetBlood with every hit.
    /// </summary>
    private bool isCanVictory = false;
    private int m;
    private int n;

    public Transform mTarget;   //引用目标
    public Transform mTargetCamera;   //引用目标
    public float target_offsety;  //Y轴的高度
    private Vector3 payerTaget;

    private bool mStart;
    private float timeDelta;
    public float smoothTime = 0.001f;
    private Vector3 cameraVelocity = Vector3.zero;
    /// <summary>
    /// Velocity state that SmoothDamp carries between frames for the minimap camera.
    /// </summary>
    private Vector3 miniCamera = Vector3.zero;

    private bool isMove;
    private float timeDeltaaa;

    private Vector3 miniPosCamera = new Vector3(0,0,0);

    float time = 0.2f;
    private ParticleSystem effect;
    private ParticleSystem glodEffect;
    private Vector2 screenPos = new Vector2(0, 0);

    /// <summary>
    /// Every monster spawned this level, in spawn order; the area attack scans it by distance.
    /// </summary>
    private List<Transform> monsterlist = new List<Transform>();

    /// <summary>
    /// Set only when a bullet is actually fired, so each shot starts exactly one CanBullet
    /// cooldown.
    /// </summary>
    private bool isStartcor;
    private Vector2 screenPosGold = new Vector2(0, 0);

    private float speed = 6.0f;

    private float jumpSpeed = 8.0f;

    private float roataSpeed = 40;

    private float gravity = 20.0f;

    private Vector3 moveDirection = Vector3.zero;

    private Vector3 moveRotation = Vector3.zero;

    /// <summary>
    /// Latest directional button input, written by the notification handlers and read by FixUpdate.
    /// </summary>
    private float xInput, yInput;

    private float disMax = 0.85f;
    private RaycastHit[] hits;
    private float disTankFloor;

    /// <summary>
    /// The proxies must be fetched before InitPF, because InitPF reads level data and flags from
    /// them.
    /// </summary>
    public Battle_PolarVehicleMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        mView = obj as Battle_PolarVehicleView;
        mPolarVehicleProxy = Facadex.Instance.RetrieveProxy("POLARVEHICLE_PROXY") as PolarVehicleProxy;
        mHallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        InitPF();
    }

    private void InitPF()
    {
        // Clears the outcome flags, since VictoryGameOver reloads this battle scene and the proxy
        // keeps its values.
        mPolarVehicleProxy.IsVictory = false;
        mPolarVehicleProxy.IsTAS = false;
        mPolarVehicleProxy.IsDefeat = false;
        mRocker = mView.Rocker.GetComponent<RockCircle>();
        // The rocker is still looked up when hidden, so FixUpdate can read it whether or not it is
        // shown.
        if (!ExternalConnectionScripts.Instance.GetIsOpenTestVirtual())
        {
            mView.Rocker.SetActive(false);
        }
        ARCameraController.Instance.SetWebCamActive(false);
        ExternalConnectionScripts.Instance.SetVirtualBtnPos(false);
        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("POLARVEHICLE_BG"));
        mView.FirePointImage.SetActive(mPolarVehicleProxy.LevelBoard.isShowPoint);
        mView.LevelText = mPolarVehicleProxy.NowLevel;
        // Tank health is reset from the level data on every start, and the local copy follows it.
        mPolarVehicleProxy.TankBlood = mPolarVehicleProxy.LevelBoard.tankBlood;
        mTankBlood = mPolarVehicleProxy.TankBlood;
        mTankSpeed = mPolarVehicleProxy.LevelBoard.tankSpeed;

        mBufferPool = new BufferPool(mView.GetScore.gameObject, mView.GetScore.transform.parent, 3);

        mGoldBufferPoolContorller = new BufferPoolContorller(mView.GetGold.transform.parent);
        mGoldBufferPoolContorller.Register(mView.GetGold.gameObject);

        mScoreVec = mView.GetScore.transform.localPosition;
        mGoldVec = mView.GetGold.transform.localPosition;      

        RegisterModel();

        // Every Find below is relative to the current scene root; a path that is not there gives
        // null and the next use throws.
        mTerrain = SceneMgr.Instance.SceneNow;

        mTankBullet = mTerrain.transform.Find("Bullet/TankBullet").gameObject;

        // The template bullet stays hidden; shots are clones taken from the pool.
        mTankBullet.SetActive(false);

        mTankBulletPre = mTerrain.transform.Find("Bullet");
        mBufferPoolContorller = new BufferPoolContorller(mTankBulletPre);
        mBufferPoolContorller.Register(mTankBullet);

        mMonsterParent = mTerrain.transform.Find("MonsterPool");
        mMonsterBufferPoolContorller = new BufferPoolContorller(mMonsterParent);

        mTank = mTerrain.transform.Find("LawnScene/Tank/tank");
        mTankBody = mTank.Find("tankBody");
        mTankHead = mTank.Find("tankHead");
        mTankHeadGun = mTank.Find("tankHead/tankGun");
        mTankBulletNewPosition = mTank.Find("tankHead/tankGun/tankBulletPos");
        tankSkillEffect = mTank.Find("tankEffect").GetComponent<ParticleSystem>();

        mTankHeadGunRing[0] = mTank.Find("tankHead/tankGun/tankRing/tankRing1");
        mTankHeadGunRing[1] = mTank.Find("tankHead/tankGun/tankRing/tankRing2");
        mTankHeadGunRing[2] = mTank.Find("tankHead/tankGun/tankRing/tankRing3");
        mGoldNum = 0;
        mView.GoalStr.text = mGoldNum.ToString();
        mPerCentSkillOne = 1;

        mView.SkillOnePrice.text = mPolarVehicleProxy.LevelBoard.goldPrice[0].ToString();
        mView.SkillTwoPrice.text = mPolarVehicleProxy.LevelBoard.goldPrice[1].ToString();
        mView.SkillThreePrice.text = mPolarVehicleProxy.LevelBoard.goldPrice[2].ToString();

        string name = string.Empty;
        string tempname = "LawnScene/BirthPlace/Tank/BirthPlace";
        // Sized by the child count and filled by name, so children must be named BirthPlace0 to
        // BirthPlaceN-1; with 3 children the names are BirthPlace0, BirthPlace1 and BirthPlace2.
        mTankPar = new Transform[mTerrain.transform.Find("LawnScene/BirthPlace/Tank").childCount];
        for (int i = 0; i < mTankPar.Length; i++)
        {
            name = tempname + i ;
            mTankPar[i] = mTerrain.transform.Find(name);
        }
        // worldPositionStays is false, so the tank keeps its local pose relative to the chosen
        // spawn anchor.
        mTank.SetParent(mTankPar[mPolarVehicleProxy.LevelBoard.tankBirthPlace], false);

     
        m_Car = mTank.GetComponent<CarController>();
        // The level's tankSpeed becomes the CarController's top speed.
        m_Car.MaxSpeed = mTankSpeed;
        mTank.gameObject.SetActive(true);

        mPlayerLastPos = mTank.position;



        gyroCon = mTankHead.GetComponent<GyroPlayerNewController>();
        // Gun pitch limits come from the level; LateUpdate applies the gyro's Y rotation to the
        // gun each frame.
        gyroCon.SetPitch(-0.5f, 0.5f);
        gyroCon.SetRotationPitch(mPolarVehicleProxy.LevelBoard.tankGunMin, mPolarVehicleProxy.LevelBoard.tankGunMax);
        mView.Patch.text = gyroCon.GetHeadingStart().ToString() + "  " + gyroCon.GetPitchStart().ToString();

        // Head and body start facing the gyro's start heading and pitch, so the tank body and
        // turret line up.
        mTankHead.localRotation = gyroCon.GetQuaternionFromHeadingPitchRollStart(gyroCon.GetHeadingStart(), gyroCon.GetPitchStart(), 0);
        mTankBody.localRotation = mTankHead.localRotation;

        mBirdOrientationsVec = new Vector3(
                 (UIManager.Instance.ARCamera.transform.forward.x) * 1000,
                 (UIManager.Instance.ARCamera.transform.forward.y) * 1000,
                 (UIManager.Instance.ARCamera.transform.forward.z) * 1000);




        // The AR camera is switched off for the battle; OnRemove enables it again.
        UIManager.Instance.ARCamera.transform.GetComponent<ARCameraController>().enabled = false;

        UIManager.Instance.ARCamera.gameObject.SetActive(false);

        mMiniPositionVec = UIManager.Instance.MiniMapCamera.transform.position;

        // Places the minimap camera above the tank at the camera's own height, and LateUpdate
        // keeps it following.
        UIManager.Instance.MiniMapCamera.transform.position = new Vector3(mTank.position.x, UIManager.Instance.MiniMapCamera.transform.position.y, mTank.position.z);
        UIManager.Instance.MiniMapCamera.fieldOfView = mPolarVehicleProxy.LevelBoard.cameraOrdinal;


        PlayerCamera = UIManager.Instance.ARPlayerCamera.transform;
        UIManager.Instance.ARPlayerCamera.gameObject.SetActive(true);
        // Follow camera attached to the gun with the level's distance, height and smoothing;
        // OnRemove destroys this component.
        PlayerCamera.gameObject.AddComponent<CameraFollowFixUpdate>().SetTarget(mTankHeadGun, mPolarVehicleProxy.LevelBoard.mDistanceAway, mPolarVehicleProxy.LevelBoard.mDistanceUp, mPolarVehicleProxy.LevelBoard.smooth);


        mNewEffectTrans = mTerrain.transform.Find("EffectPool");
        mBufferPoolEffectContorller = new BufferPoolContorller(mNewEffectTrans);
        mEffect = mTerrain.transform.Find("EffectPre/BoomEffect").gameObject;
        mGoldEffect = mTerrain.transform.Find("EffectPre/GoldEffect").gameObject;
        mBufferPoolEffectContorller.Register(mEffect);
        mBufferPoolEffectContorller.Register(mGoldEffect);

  

        // The spawn grid must be filled before GetMonsterAnimation starts MonsterAppear, which
        // reads it.
        GetMonsterTra();


        GetMonsterAnimation();

        mCameraVec = new Vector3(0, 0, 0);
        mCanBullet = true;

        // With the guide shown, the game starts later when Guild_CLOSE arrives and calls
        // GuildClose; otherwise it starts now.
        if (mPolarVehicleProxy.LevelBoard.isShowGuild)
        {
            GuildProxy guildProxy = Facadex.Instance.RetrieveProxy("GUILD_PROXY") as GuildProxy;
            guildProxy.NowGame = mPolarVehicleProxy.LevelBoard.isShowGuildPosition;
            UIManager.Instance.ShowUI(UIViewID.GUILD_VIEW);
        }
        else
        {
            GuildClose();
        }
    }

    /// <summary>
    /// The single entry into play: it wires the buttons and starts the spawn timer, reached either
    /// directly from InitPF or after the guide closes.
    /// </summary>
    private void GuildClose()
    {
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, true);

        ButtonAddClik();
        StartGame();
    }


    /// <summary>
    /// PureMVC delivers only these names to HandleNotification, so a new case in the switch needs
    /// its name added here too.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add(NotificationConstant.SHOWTIPS);
        list.Add(NotificationConstant.TRIGGER_PRESSED);
        list.Add(NotificationConstant.Guild_CLOSE);
        list.Add(NotificationConstant.ON_UP);
        list.Add(NotificationConstant.ON_DOWN);
        list.Add(NotificationConstant.ON_LEFT);
        list.Add(NotificationConstant.ON_RIGHT);
        list.Add(NotificationConstant.TRIGGER_PRESSED_UP);
        list.Add(NotificationConstant.ON_UP_UP);
        list.Add(NotificationConstant.ON_DOWN_UP);
        list.Add(NotificationConstant.ON_LEFT_UP);
        list.Add(NotificationConstant.ON_RIGHT_UP);
        list.Add(NotificationConstant.SHOOT_ON);
        list.Add(NotificationConstant.ATTACK_TANK);
        list.Add(NotificationConstant.SHOOT_ON_FLOOR);
        list.Add(NotificationConstant.SHOP_TRIGGER);
        list.Add(NotificationConstant.GOLD_EFFECT);
        list.Add(NotificationConstant.ON_LEFT_UP_DOWN);
        list.Add(NotificationConstant.ON_LEFT_UP_UP);
        list.Add(NotificationConstant.ON_LEFT_UNDER_DOWN);
        list.Add(NotificationConstant.ON_LEFT_UNDER_UP);
        list.Add(NotificationConstant.ON_RIGHT_UP_DOWN);
        list.Add(NotificationConstant.ON_RIGHT_UP_UP);
        list.Add(NotificationConstant.ON_RIGHT_UNDER_DOWN);
        list.Add(NotificationConstant.ON_RIGHT_UNDER_UP);
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case NotificationConstant.SHOWTIPS:
                // On victory, the level advances while more levels remain. With 5 boards and
                // NowLevel 5, IsTAS is set instead, marking the last level cleared.
                if ((BOTips)notification.Body == BOTips.VICTORY)
                {
                    Facadex.Instance.SendNotification(NotificationConstant.TRIGGER_PRESSED_UP);

                    mPolarVehicleProxy.IsVictory = true;
                    if (mPolarVehicleProxy.NowLevel < mPolarVehicleProxy.ListLevelBoard.Count)
                    {
                        mPolarVehicleProxy.NowLevel++;
                    }
                    else { mPolarVehicleProxy.IsTAS = true; }
                    // The unlock record only grows: it is raised and saved only when the new level
                    // is above the stored maximum for this game type.
                    if (mPolarVehicleProxy.NowLevel > mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType])
                    {
                        mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType] = mPolarVehicleProxy.NowLevel;
                        mHallProxy.RecordPlayerPrefs(mHallProxy.gameType);
                        mHallProxy.SavePlayerPrefs("POLARVEHICLE_LU_LEVEL");
                    }

                    // Starts the 0.65 s delay before trigger presses may leave the scene; the flag
                    // keeps a second result from starting it again.
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_VICTORY"));
                }
                else if ((BOTips)notification.Body == BOTips.DEFRATED)
                {
                    Facadex.Instance.SendNotification(NotificationConstant.TRIGGER_PRESSED_UP);

                    mPolarVehicleProxy.IsDefeat = true;

                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_DEFEATED"));

                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }
                }
                // The tip is shown for every body value, including ones other than victory or
                // defeat.
                mView.ShowTips((BOTips)notification.Body);
                break;
            case NotificationConstant.TRIGGER_PRESSED:
                {
                    // The trigger fires only while the game is running. After a result it leaves
                    // the scene, but only once isNotOpen has been set by the delay.
                    if (mPolarVehicleProxy.IsTAS || mPolarVehicleProxy.IsVictory)
                    {
                        if (isNotOpen)
                        {
                            VictoryGameOver();
                        }
                    }
                    else if (mPolarVehicleProxy.IsDefeat)
                    {
                        if (isNotOpen)
                        {
                            SceneMgr.Instance.ChangeScene("Hall");
                        }
                    }
                    else
                    {
                        OnFire();
                    }
                }
                break;
            case NotificationConstant.Guild_CLOSE:
                GuildClose();
                break;
            // A held direction button sets one axis; its release resets that axis to 0 and leaves
            // the other axis as it is.
            case NotificationConstant.ON_UP:
                MoveUpYRocker(MONUP);
                break;
            case NotificationConstant.ON_DOWN:
                MoveUpYRocker(MONDOWN);
                break;
            case NotificationConstant.ON_LEFT:
                MoveUpXRocker(MONLEFT);
                break;
            case NotificationConstant.ON_RIGHT:
                MoveUpXRocker(MONRIGHT);
                break;
            case NotificationConstant.TRIGGER_PRESSED_UP:
                break;
            case NotificationConstant.ON_UP_UP:
                MoveUpYRocker(MONORIGIN);
                break;
            case NotificationConstant.ON_DOWN_UP:
                MoveUpYRocker(MONORIGIN);
                break;
            case NotificationConstant.ON_LEFT_UP:
                MoveUpXRocker(MONORIGIN);
                break;
            case NotificationConstant.ON_RIGHT_UP:
                MoveUpXRocker(MONORIGIN);
                break;
            case NotificationConstant.SHOOT_ON:
                ShootOnMonster((GameObject)notification.Body);
                break;
            case NotificationConstant.ATTACK_TANK:
                AttackTank((float)notification.Body);
                break;
            case NotificationConstant.SHOOT_ON_FLOOR:
                AttackFloor((Vector3)notification.Body);
                break;
            case NotificationConstant.SHOP_TRIGGER:
                MoveSkill((bool)notification.Body);
                break;
            case NotificationConstant.GOLD_EFFECT:
                GoldEffect((GameObject)notification.Body);
                break;
            // Diagonal buttons set both axes at once. For example, left-up gives x -0.7 and y 0.7,
            // and left-under gives -0.7 on both; any diagonal release zeroes both.
            case NotificationConstant.ON_LEFT_UP_DOWN:
                MoveLeftRightUpDown(LeftHalf, RightHalf);
                break;
            case NotificationConstant.ON_LEFT_UP_UP:
                MoveLeftRightUpDown(0,0);
                break;
            case NotificationConstant.ON_LEFT_UNDER_DOWN:
                MoveLeftRightUpDown(LeftHalf, LeftHalf);
                break;
            case NotificationConstant.ON_LEFT_UNDER_UP:
                MoveLeftRightUpDown(0, 0);
                break;
            case NotificationConstant.ON_RIGHT_UP_DOWN:
                MoveLeftRightUpDown(RightHalf, RightHalf);
                break;
            case NotificationConstant.ON_RIGHT_UP_UP:
                MoveLeftRightUpDown(0, 0);
                break;
            case NotificationConstant.ON_RIGHT_UNDER_DOWN:
                MoveLeftRightUpDown(RightHalf, LeftHalf);
                break;
            case NotificationConstant.ON_RIGHT_UNDER_UP:
                MoveLeftRightUpDown(0, 0);
                break; 
        }
    }

    /// <summary>
    /// Called only through HandleNotification when a result is shown, so isNotOpen stays false
    /// during play.
    /// </summary>
    private IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }

    private void ButtonAddClik()
    {
        mView.BackBtn.onClick.AddListener(BackHall);
        mView.ConfirmBtn.onClick.AddListener(BackConfirm);
        mView.CancelBtn.onClick.AddListener(BackCancel);
        mView.DefBtn.onClick.AddListener(delegate ()
        {
            SceneMgr.Instance.ChangeScene("Hall");
        });
        mView.VicBtn.onClick.AddListener(VictoryGameOver);
        mView.SkillOneBtn.onClick.AddListener(SkillOne);
        mView.SkillTwoBtn.onClick.AddListener(SkillTwo);
        mView.SkillThreeBtn.onClick.AddListener(SkillThree);
    }
    private void BackConfirm()
    {
        SceneMgr.Instance.ChangeScene("Hall");

    }

    /// <summary>
    /// Closes the back dialog, and lets the trigger work again only if the game has not ended.
    /// </summary>
    private void BackCancel()
    {
        mView.Hideback();
        if (mPolarVehicleProxy.IsVictory || mPolarVehicleProxy.IsDefeat)
        {
            return;
        }
        ExternalConnectionScripts.Instance.canTrigger = true;

    }
    /// <summary>
    /// Buys skill one once: 120 gold at price 100 leaves 20, and the cooldown becomes
    /// tankBulletSpeed times weaponValue[0]. Low gold or a repeat purchase only shows a message.
    /// </summary>
    private void SkillOne()
    {
        if (!mHasSkillOne)
        {
            if (mGoldNum >= mPolarVehicleProxy.LevelBoard.goldPrice[0])
            {
                mGoldNum = mGoldNum - mPolarVehicleProxy.LevelBoard.goldPrice[0];
                mView.GoalStr.text = mGoldNum.ToString();
                mHasSkillOne = true;
                tankSkillEffect.Play();
                mPerCentSkillOne = mPolarVehicleProxy.LevelBoard.weaponValue[0];
                mTankHeadGunRing[0].gameObject.SetActive(true);
            }
            else
            {
                UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("PolarSkillBuyNoEnough"));
            }
        }
        else
        {
            UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("PolarSkillBuy"));
        }

    }
    /// <summary>
    /// Skill two makes every later hit in ShootMonster also slow the monster by weaponValue[1].
    /// </summary>
    private void SkillTwo()
    {
        if (!mHasSkillTwo)
        {
            if (mGoldNum >= mPolarVehicleProxy.LevelBoard.goldPrice[1])
            {
                mGoldNum = mGoldNum - mPolarVehicleProxy.LevelBoard.goldPrice[1];
                mView.GoalStr.text = mGoldNum.ToString();
                mHasSkillTwo = true;
                tankSkillEffect.Play();
                mTankHeadGunRing[1].gameObject.SetActive(true);
            }
            else
            {
                UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("PolarSkillBuyNoEnough"));
            }
        }
        else
        {
            UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("PolarSkillBuy"));
        }

    }
    /// <summary>
    /// Skill three turns bullet and floor hits into area damage of radius weaponValue[2] through
    /// ShootRangeMonster.
    /// </summary>
    private void SkillThree()
    {
        if (!mHasSkillThree)
        {
            if (mGoldNum >= mPolarVehicleProxy.LevelBoard.goldPrice[2])
            {
                mGoldNum = mGoldNum - mPolarVehicleProxy.LevelBoard.goldPrice[2];
                mView.GoalStr.text = mGoldNum.ToString();
                mHasSkillThree = true;
                tankSkillEffect.Play();
                mTankHeadGunRing[2].gameObject.SetActive(true);
            }
            else
            {
                UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("PolarSkillBuyNoEnough"));
            }
        }
        else
        {
            UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("PolarSkillBuy"));
        }
    }
    private void RegisterModel()
    {
    }
    /// <summary>
    /// After any result the button leaves at once; during play it opens a confirm dialog and blocks
    /// the trigger until the dialog is cancelled.
    /// </summary>
    private void BackHall()
    {
        if (mPolarVehicleProxy.IsVictory || mPolarVehicleProxy.IsDefeat || mPolarVehicleProxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall");
            return;
        }
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        mView.ShowBack();
        ExternalConnectionScripts.Instance.canTrigger = false;
    }

    /// <summary>
    /// After the final level it returns to the hall and clears IsTAS. Otherwise it reloads the
    /// battle scene, and NowLevel was already advanced when victory was handled.
    /// </summary>
    private void VictoryGameOver()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        if (mPolarVehicleProxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall");
            mPolarVehicleProxy.IsTAS = false;
        }
        else
        {
            SceneMgr.Instance.ChangeScene("Battle_PolarVehicle");
        }
    }

    /// <summary>
    /// Waits 2 s, then starts CreateDart through GameMgr.
    /// </summary>
    private void StartGame()
    {
        GameMgr.Instance.SetGameCoroutine(StartCreateDart());
    }
    private IEnumerator StartCreateDart()
    {
        yield return new WaitForSeconds(2);
        GameMgr.Instance.SetGameCoroutine(CreateDart());
    }

    private IEnumerator CreateDart()
    {
        yield return null;
    }

    /// <summary>
    /// Builds paths such as LawnScene/BirthPlace/Moster/Monster2/Monster5 for i = 2 and j = 5; a
    /// missing point leaves a null cell.
    /// </summary>
    private void GetMonsterTra()
    {
        string name = "LawnScene/BirthPlace/Moster/Monster";
        string namezuhe = string.Empty;
        for (int i = 0; i < mMonsterPar.GetLength(0); i++)
        {
            for (int j = 0; j < mMonsterPar.GetLength(1); j++)
            {
                namezuhe = name + i + "/"+ "Monster" + j;
                mMonsterPar[i, j] = mTerrain.transform.Find(namezuhe);
            }
        }
    }

    /// <summary>
    /// Opening happens only when the panel is closed and at least one skill is still unbought;
    /// closing happens only when it is open. Either way, the 1.3 s tween blocks isCanMove until it
    /// completes.
    /// </summary>
    private void MoveSkill(bool isUp)
    {
        if (isUp)
        {
            if (!mHasSkillOne || !mHasSkillTwo || !mHasSkillThree)
            {
                if (!isUpDown)
                {
                    isCanMove = false;
                    isUpDown = true;
                    mView.SkillTra.DOLocalMoveY(moveDisMax, 1.3f).OnComplete(delegate ()
                    {
                        OpenStore(true);
                    }); 
                }
            }
        }
        else if (isUpDown)
        {
            isCanMove = false;
            isUpDown = false;
            mView.SkillTra.DOLocalMoveY(moveDisMin, 1.3f).OnComplete(delegate ()
            {
                OpenStore(true);
            });    
        }    
    }

    private void OpenStore(bool isOpen)
    {
        isCanMove = isOpen;
    }


    /// <summary>
    /// Templates are found by plain concatenation: i = 1 gives Monster/Monster0001 and i = 12 gives
    /// Monster/Monster00012. Template i is stored at index i-1, which monsterKind values point
    /// into.
    /// </summary>
    private void GetMonsterAnimation()
    {
        mMonsterCount =  mTerrain.transform.Find("Monster").childCount;
        mMonsterObj = new GameObject[mMonsterCount];
        string name = string.Empty;
        string tempname = "Monster/Monster000";
        for (int i = 1; i <= mMonsterCount; i++)
        {  
            name = tempname + i;
            mMonsterObj[i - 1] = mTerrain.transform.Find(name).gameObject;
            mMonsterBufferPoolContorller.RegisterNoInstantiate(mMonsterObj[i - 1]);
        }
        GameMgr.Instance.SetGameCoroutine(MonsterAppear());
    }



    private IEnumerator MonsterAppear()
    {
        yield return new WaitForEndOfFrame();
        // Runs one pass per wave until every entry of monsterNum has been spawned.
        while (waveNum < mPolarVehicleProxy.LevelBoard.monsterNum.Length)
        {
            yield return new WaitForEndOfFrame();
            // A wave spawns only if the mMonsterDic count plus the wave size stays strictly below
            // monsterMaxNum. With 6 entries, a wave of 4 and a max of 10, it does not spawn, and
            // the loop waits monsterWaveAppearTime before trying the same wave again.
            if (mMonsterDic.Count + mPolarVehicleProxy.LevelBoard.monsterNum[waveNum] < mPolarVehicleProxy.LevelBoard.monsterMaxNum)
            {
                for (int i = 0; i < mPolarVehicleProxy.LevelBoard.monsterNum[waveNum]; i++)
                {
                    // Each monster gets a random delay from 0.01 to monsterAppearTime seconds,
                    // plus a random grid cell and kind slot; the integer Range calls exclude their
                    // upper bound.
                    appearTime = UnityEngine.Random.Range(0.01f, mPolarVehicleProxy.LevelBoard.monsterAppearTime);
                    waveMonsterRow = UnityEngine.Random.Range(0, mMonsterPar.GetLength(0));
                    waveMonsterColumn = UnityEngine.Random.Range(0, mMonsterPar.GetLength(1));
                    mosterNum = UnityEngine.Random.Range(0, mPolarVehicleProxy.LevelBoard.monsterKind.Length);
                    // The pool object is reset to the spawn point's origin and renamed to its
                    // template name, so the pool can find it by that name again.
                    Transform monsterTra = mMonsterBufferPoolContorller.GetObject(mMonsterObj[mPolarVehicleProxy.LevelBoard.monsterKind[mosterNum]].name, false, false).transform;
                    monsterTra.transform.localPosition = Vector3.zero;
                    monsterTra.name = mMonsterObj[mPolarVehicleProxy.LevelBoard.monsterKind[mosterNum]].name;
                    monsterTra.SetParent(mMonsterPar[waveMonsterRow, waveMonsterColumn],false);
                    monsterTra.gameObject.SetActive(true);
                    monsterTra.GetComponent<Monster>().SetTarget(mTank);
                    monsterTra.GetComponent<Monster>().SetAttribute(mPolarVehicleProxy.LevelBoard.monsterDisTank, mPolarVehicleProxy.LevelBoard.tankDisTank,
                        mPolarVehicleProxy.LevelBoard.monsterKindBlood[mosterNum], mPolarVehicleProxy.LevelBoard.monsterKindPower[mosterNum], mTankBlood,
                        mPolarVehicleProxy.LevelBoard.monsterKindSpeed[mosterNum], mPolarVehicleProxy, mMonsterBufferPoolContorller);
                    monsterTra.GetComponent<Monster>().ComeState(0);
                    // Registers the monster for hit and gold lookups and for the area scan; the
                    // dictionary is also handed to Monster.SetBlood on every hit.
                    mMonsterDic[monsterTra] = mosterNum;
                    monsterlist.Add(monsterTra);
                    yield return new WaitForEndOfFrame();
                    yield return new WaitForSeconds(appearTime);
                }
                waveNum++;
            }
            if (waveNum != mPolarVehicleProxy.LevelBoard.monsterNum.Length)
            {
                yield return new WaitForSeconds(mPolarVehicleProxy.LevelBoard.monsterWaveAppearTime);
            }
            else
            {  
                // Once the last wave has spawned, this flag is set and the loop ends because
                // waveNum equals the wave count.
                isCanVictory = true;
            }  
            
        }   
    }


    public override void LateUpdate()
    {
        base.LateUpdate();
        // The minimap target keeps the camera's own height and follows only the tank's X and Z.
        miniPosCamera.x = mTank.position.x;
        miniPosCamera.y = UIManager.Instance.MiniMapCamera.transform.position.y;
        miniPosCamera.z = mTank.position.z;
        UIManager.Instance.MiniMapCamera.transform.position = Vector3.SmoothDamp(UIManager.Instance.MiniMapCamera.transform.position, miniPosCamera ,ref miniCamera, mPolarVehicleProxy.LevelBoard.smoothTime);
        mTankHeadGun.localEulerAngles = new Vector3(gyroCon.GetRotationY(), 0, 0);
    }


    public override  void FixUpdate()
    {
        base.FixUpdate();
        if (mRocker != null)
        {
            // Button input takes priority over the rocker. Steering alone adds a small throttle of
            // |x|/10, so x = 1 calls Move(1, 0.1, 0.1, 0) and the tank creeps while it turns.
            if ((xInput != 0) || (yInput != 0))
            {
                if (yInput == 0)
                {
                    m_Car.Move(xInput, Mathf.Abs(xInput / 10f), Mathf.Abs(xInput / 10f), 0f);
                }
                else
                {
                    m_Car.Move(xInput, yInput, yInput, 0f);
                }
            }
            else if ((mRocker.GetOutput().x >= 0.001) || (mRocker.GetOutput().y >= 0.001))
            {
                if ((xInput == 0) && (yInput == 0))
                {
                    m_Car.Move(mRocker.GetOutput().x, mRocker.GetOutput().y, mRocker.GetOutput().y, 0f);
                }
                else
                {
                    m_Car.Move(xInput, yInput, yInput, 0f);
                }
            }
            else
            {
                m_Car.Move(xInput, yInput, yInput, 0f);
            }

        }
    }

    private void AddWeaponForce()
    {
      
    }
    private void OnFire()
    {
        InstanceBullet();
    }

    /// <summary>
    /// The hit object is a child collider, and its parent is the monster root used as the
    /// dictionary key. With skill three, the hit point becomes the centre of area damage instead of
    /// hitting one monster.
    /// </summary>
    private void ShootOnMonster(GameObject obj)
    {
        ShowEffect(obj.transform.parent.gameObject);
        if (!mHasSkillThree)
        {
            ShootMonster(obj.transform.parent.gameObject, false);
        }
        else
        {
            ShootRangeMonster(obj.transform.position, false);
        }
    }

    /// <summary>
    /// Every monster in monsterlist within weaponValue[2] of the point is hit; ShootMonster ignores
    /// any whose transform is no longer in mMonsterDic.
    /// </summary>
    private void ShootRangeMonster(Vector3 vec, bool isFloor)
    {
        for (int i = 0; i < monsterlist.Count; i++)
        {
            if (Vector3.Distance(vec, monsterlist[i].position) <= mPolarVehicleProxy.LevelBoard.weaponValue[2])
            {
                ShootMonster(monsterlist[i].gameObject, isFloor);
            }
        }
    }

    /// <summary>
    /// The boom effect is raised 0.4 above monsters whose Monster component reports isAnimator and
    /// 0.8 above the rest. SetEffectUnable hands it the pool to return to.
    /// </summary>
    private void ShowEffect(GameObject obj)
    {
        if (mMonsterDic.ContainsKey(obj.transform))
        {        
            effect = mBufferPoolEffectContorller.GetObject(mEffect.name, false, true).GetComponent<ParticleSystem>();
            effect.gameObject.SetActive(true);
            if (obj.GetComponent<Monster>().isAnimator)
            {
                    effect.transform.position = obj.transform.position + new Vector3(0, 0.4f, 0);
            }
            else
            {
                effect.transform.position = obj.transform.position + new Vector3(0, 0.8f, 0);
            }
            effect.Play();
            effect.gameObject.GetComponent<BulletBoomEffect>().SetEffectUnable(mBufferPoolEffectContorller);
        }
    }

    /// <summary>
    /// The monster's screen position is taken before damage is applied. The label shows the negated
    /// bullet power, so a power of 20 shows "-20".
    /// </summary>
    private void ShootMonster(GameObject obj, bool isFloor)
    {
        if (mMonsterDic.ContainsKey(obj.transform))
        {
            screenPos = PlayerCamera.GetComponent<Camera>().WorldToScreenPoint(obj.transform.position);
            obj.GetComponent<Monster>().SetBlood(mPolarVehicleProxy.LevelBoard.tankBulletPower, mMonsterDic, isCanVictory, monsterlist);
            if (mHasSkillTwo)
            {
                obj.GetComponent<Monster>().SetSlow(true, mPolarVehicleProxy.LevelBoard.weaponValue[1]);
            }
            ShowScore(-mPolarVehicleProxy.LevelBoard.tankBulletPower, screenPos);
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("POLARBULLETTRIGGER"));
        }
    }

    /// <summary>
    /// Gold is added only for a monster still in mMonsterDic, in the amount monsterKindGold gives
    /// for its slot. The sound and particle play in every case.
    /// </summary>
    private void GoldEffect(GameObject obj)
    {
        if (mMonsterDic.ContainsKey(obj.transform))
        {
            screenPosGold = PlayerCamera.GetComponent<Camera>().WorldToScreenPoint(obj.transform.position);
            ShowGold(mPolarVehicleProxy.LevelBoard.monsterKindGold[mMonsterDic[obj.transform]], screenPosGold);
            mGoldNum += mPolarVehicleProxy.LevelBoard.monsterKindGold[mMonsterDic[obj.transform]];
            mView.GoalStr.text = mGoldNum.ToString();
        }
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("POLARGETGOLD"));
        glodEffect = mBufferPoolEffectContorller.GetObject(mGoldEffect.name, false, true).GetComponent<ParticleSystem>();
        glodEffect.gameObject.SetActive(true);
        glodEffect.transform.position = obj.transform.position;
        glodEffect.Play();
        glodEffect.gameObject.GetComponent<BulletBoomEffect>().SetEffectUnable(mBufferPoolEffectContorller);
    }

    /// <summary>
    /// A floor hit always plays a boom 0.8 above the impact; with skill three, it also damages
    /// monsters around that point.
    /// </summary>
    private void AttackFloor(Vector3 pos)
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("POLARBULLETTRIGGER"));
        effect = mBufferPoolEffectContorller.GetObject(mEffect.name, false, true).GetComponent<ParticleSystem>();
        effect.gameObject.SetActive(true);
        effect.transform.position = pos + new Vector3(0, 0.8f, 0);
        effect.Play();
        effect.gameObject.GetComponent<BulletBoomEffect>().SetEffectUnable(mBufferPoolEffectContorller);
        if (mHasSkillThree)
        {
            ShootRangeMonster(pos, true);
        }
    }

    /// <summary>
    /// Damage is taken only while the proxy still has health. The bar shows local health over the
    /// level maximum, so 100 max after one hit of 25 gives 0.75.
    /// </summary>
    private void AttackTank(float power)
    {
        if (mPolarVehicleProxy.TankBlood > 0)
        {     
            mPolarVehicleProxy.TankBlood -= power;           
            mTankBlood -= power;
            mView.Blood.fillAmount = mTankBlood / mPolarVehicleProxy.LevelBoard.tankBlood;
            mView.ShowInsufficient();
            // Defeat is announced once, when health reaches zero or less; IsDefeat, set by that
            // notification, blocks repeats.
            if (mTankBlood <= 0)
            {
                if (!mPolarVehicleProxy.IsDefeat)
                Facadex.Instance.SendNotification(NotificationConstant.SHOWTIPS, BOTips.DEFRATED);
            }
        }
    }
    /// <summary>
    /// 创建子弹
    /// </summary>
    private void InstanceBullet()
    {
        // A bullet is fired only when the gate is open. It starts at the gun's bullet point with a
        // velocity of 10 along the gun's forward axis, and carries its pool so it can return
        // itself.
        if (mCanBullet)
        {
            mCanBullet = false;
            isStartcor = true;
            mNewBullet = mBufferPoolContorller.GetObject(mTankBullet.name, false, true);
            mNewBullet.transform.position = mTankBulletNewPosition.transform.position;
            mNewBullet.SetActive(true);
            mNewBullet.GetComponent<Rigidbody>().velocity = mTankHeadGun.transform.forward * 10;
            mNewBullet.GetComponent<TankBulletController>().OnBullet(mBufferPoolContorller);
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("POLARSHOOTBULLET"));
        }
        if (isStartcor)
        {
            isStartcor = false;
            GameMgr.Instance.SetGameCoroutine(CanBullet());
        }
    }

    /// <summary>
    /// The cooldown is tankBulletSpeed times the skill one multiplier; for example, 0.5 times 0.6
    /// reopens the gate after 0.3 s.
    /// </summary>
    private IEnumerator CanBullet()
    {
        yield return new WaitForSeconds(mPolarVehicleProxy.LevelBoard.tankBulletSpeed * mPerCentSkillOne);
        mCanBullet = true;
    }


    /// <summary>
    /// The label is placed at the given screen point, rises 180 local units over 1.3 s, and goes
    /// back to its pool when the tween completes.
    /// </summary>
    private void ShowScore(float score, Vector2 pos)
    {
        GameObject textObj = mBufferPool.GetObject();
        textObj.transform.position = pos;
        Text txt = textObj.GetComponent<Text>();
        txt.text = score.ToString();
        textObj.transform.DOLocalMoveY(textObj.transform.localPosition.y + 180, 1.3f).OnComplete(() => { Recycle(textObj); });
    }

    /// <summary>
    /// Resets the label's local position before pooling, so it does not come back out of the pool
    /// already raised.
    /// </summary>
    private void Recycle(GameObject go)
    {
        go.transform.transform.localPosition = mScoreVec;
        mBufferPool.Recycle(go);
    }

    /// <summary>
    /// Same flow as ShowScore, but using the gold pool and a faster, higher rise of 230 units over
    /// 0.8 s.
    /// </summary>
    private void ShowGold(float score, Vector2 pos)
    {
        GameObject textObj = mGoldBufferPoolContorller.GetObject(mView.GetGold.gameObject.name, false, true);
        textObj.transform.position = pos;
        Text txt = textObj.GetComponent<Text>();
        txt.text = score.ToString();
        textObj.transform.DOLocalMoveY(textObj.transform.localPosition.y + 230,0.8f).OnComplete(() => { RecycleGold(textObj); });
    }

    private void RecycleGold(GameObject go)
    {
        go.transform.transform.localPosition = mGoldVec;
        mGoldBufferPoolContorller.Recycle(go);
    }

    private void MoveRocker(float x, float y)
    {
        xInput = x;
        yInput = y;
    }

    private void MoveUpXRocker(float x)
    {
        xInput = x;
    }

    private void MoveUpYRocker(float y)
    {
        yInput = y;
    }

    /// <summary>
    /// Sets both axes together, so a diagonal press or release never leaves one axis behind.
    /// </summary>
    private void MoveLeftRightUpDown(float x, float y)
    {
        xInput = x;
        yInput =  y;
    }

    public override void Update()
    {
        base.Update();
        if (mRocker != null)
        {
        }
    }

    private void DestroyAll()
    {

    }
    public override void OnRemove()
    {
       DestroyAll();
        // Clears the proxy's tank health and puts the virtual buttons back for the screens that
        // follow.
        mPolarVehicleProxy.TankBlood = 0;
        ExternalConnectionScripts.Instance.SetVirtualBtnPos(true);
        GameMgr.Instance.StopGameCoroutine(StartCreateDart());
        GameMgr.Instance.StopGameCoroutine(CreateDart());
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        GameMgr.Instance.StopGameCoroutine(MonsterAppear());
        GameMgr.Instance.StopGameCoroutine(CanBullet());
        ARCameraController.Instance.transform.position = Vector3.zero;
        ARCameraController.Instance.SetWebCamActive(false);

        // Undoes what InitPF changed: removes the follow component, hides the player camera,
        // restores the minimap's field of view and position, and brings the AR camera back.
        GameObject.Destroy(PlayerCamera.gameObject.GetComponent<CameraFollowFixUpdate>());
        PlayerCamera.gameObject.SetActive(false);
        UIManager.Instance.MiniMapCamera.fieldOfView = mPlayerCameraFiew;
        UIManager.Instance.MiniMapCamera.transform.position = mMiniPositionVec;
        UIManager.Instance.ARCamera.transform.GetComponent<ARCameraController>().enabled = true;
        UIManager.Instance.ARCamera.gameObject.SetActive(true);
        base.OnRemove();
        // Removes this mediator from the facade and then destroys its view.
        Facadex.Instance.RemoveMediator("POLARVEHICLE_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.POLARVEHICLE_VIEW);
    }

}
