/*
 * Runs one level of the island hunting shooter as a PureMVC mediator. The constructor resolves the
 * view and two proxies. InitPF then finds scene objects, registers pools, parents the player
 * controller at its birth place and indexes monster templates, spawn points and walk stations.
 * Play starts in GuildClose, either at once or after the guide view sends Guild_CLOSE; this wires
 * the buttons and starts the MonsterAppear coroutine. HandleNotification turns input and gameplay
 * notifications into shared state such as xInput, yInput, isView and the proxy's result flags,
 * which LateUpdate turns into movement and FixUpdate into the round timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A round ends in victory when Meet has collected enough meat. It ends in defeat on timeout or
/// when tank blood reaches zero. Once the result is shown, a trigger press leaves the scene, and
/// OnRemove tears everything down.
/// </summary>
public class Battle_IslandHuntingMediator : Mediatorx, PureMVC.Interfaces.IMediator
{
    /// <summary>
    /// Pool of floating damage texts cloned from the view's GetScore object; ShowScore takes from
    /// it and Recycle returns to it.
    /// </summary>
    private BufferPool mBufferPool;

    private readonly Battle_IslandHuntingView mView;

    /// <summary>
    /// Three scene-level pools: player bullets under BulletPool, monster instances under
    /// MonsterPool, and monster health bars beside the view's BloodMonster template.
    /// </summary>
    private BufferPoolContorller mBufferPoolContorller;
    private BufferPoolContorller mMonsterBufferPoolContorller;
    private BufferPoolContorller mMonsterBloodBufferPoolContorller;
    private readonly HallProxy mHallProxy;//中转
    private readonly IslandHuntingProxy mIslandHuntingProxy;//中转
    //怪物
    private GameObject[] mMonsterObj;
    /// <summary>
    /// Number of monster templates under the scene's Monster node, which is also the length of
    /// mMonsterObj.
    /// </summary>
    private int mMonsterCount;
    /// <summary>
    /// Six spawn-point parents, filled by GetMonsterTra; the array length also sets the range of
    /// indices GetRandomPos hands out.
    /// </summary>
    private Transform[] mMonsterPar = new Transform[6];
    /// <summary>
    /// Maps each spawned monster's transform to the index it was drawn from monsterKind.
    /// ShootMonster only applies damage to monsters found here, and MonsterAppear only spawns while
    /// its count is below monsterSceneMaxNum.
    /// </summary>
    private Dictionary<Transform, int> mMonsterDic = new Dictionary<Transform, int>();
    /// <summary>
    /// Spawned monsters handed to IslandMonster.SetBlood together with mMonsterDic.
    /// </summary>
    private List<Transform> monsterlist = new List<Transform>();
    /// <summary>
    /// Spawn-point indices not yet used in the current cycle. GetRandomPos removes from it and
    /// refills it with 0 to 5 when it empties.
    /// </summary>
    private List<int> monsterPosList = new List<int>();
    /// <summary>
    /// Every monster spawned this round. It is passed to SetAttribute, and DestroyAll walks it on
    /// teardown.
    /// </summary>
    private List<Transform> monsterlistDead = new List<Transform>();
    private Transform mMonsterParent;

    /// <summary>
    /// Walk stations WalkStation0 to WalkStationN-1, given to each new monster's FirstInState.
    /// </summary>
    private Transform[] mMonsterWalkPos;
    /// <summary>
    /// Meat pieces collected this round, compared with LevelBoard.meetNum in Meet.
    /// </summary>
    private int mMeetNum;
    /// <summary>
    /// True from StartGame until a result or removal. It gates the FixUpdate timer and AttackTank.
    /// </summary>
    private bool isGame;
    /// <summary>
    /// Seconds elapsed in the round, accumulated in FixUpdate.
    /// </summary>
    private float time;
    /// <summary>
    /// Directional light intensity at level start; FixUpdate scales it down toward zero as time
    /// runs out.
    /// </summary>
    private float lightNum;
    private Vector2 screenPos = new Vector2(0, 0);


    #region 王者快跑

    private GameObject mTerrain;
    /// <summary>
    /// Resting local position of the score text, restored in Recycle before each pooled text goes
    /// back.
    /// </summary>
    private Vector3 mScoreVec;
    private Vector3 mGoldVec;
    private Transform mController;//控制器
    private Transform mControllerPar;//控制器父节点
    /// <summary>
    /// Local copy of tank blood decremented next to the proxy's value; it drives the health bar and
    /// the defeat check.
    /// </summary>
    private float mTankBlood;

    private Transform mBulletPre;
    private GameObject mBullet;
    private Transform mBulletNewPosition;

    //启动时实列化  开枪使用
    private GameObject mShootBullet;//普通子弹 z、y
    private GameObject mShootBulletFloor;//模型地板被击中
    private GameObject mBloodEffect;//产生血液
    private GameObject mMeet;//肉

	private Transform mainCamera;
	private GyroPlayerNewController mGryo;
	private FpsController motor;
	private Transform weaponManager;
    private FpsWeaponManager mFpsWeaponManager;
    private RockCircle mRocker;
    //输入参数
    private float xInput;
	private float yInput;

	private CharacterController controller;
    //跳跃间距
    private float jumpSpeed = 8f;
    //旋转速度
    private float roataSpeed = 40f;
    //重力
    private float gravity = 20f;

    private Vector3 moveDirection = Vector3.zero;
    private Vector3 moveRotation = Vector3.zero;

	/// <summary>
	/// Axis values for the movement notifications: 1 or -1 while a direction is held, 0 on release.
	/// </summary>
	private const float MONORIGIN = 0;//怪物走位常量
	private const float MONUP = 1;
	private const float MONDOWN = -1;
	private const float MONLEFT = -1;
	private const float MONRIGHT = 1;

	/// <summary>
	/// Diagonal axis magnitude. Both axes at 0.7 give a length of about 0.99, close to a single
	/// held direction.
	/// </summary>
	private const float LeftHalf = -0.7f;
	private const float RightHalf = 0.7f;

    private float moveSpeed = 4f;//移动速度

    #endregion

	private Light light;


	/// <summary>
	/// Index drawn into LevelBoard.monsterKind for the monster being spawned. The per-kind arrays
	/// in LevelBoard are indexed with it too, so they must be at least as long as monsterKind.
	/// </summary>
	private int mosterNum;
    
	private float appearTime;//怪物出来的时间
	/// <summary>
	/// Monsters spawned so far this round; MonsterAppear stops once it reaches
	/// LevelBoard.monsterMaxNum.
	/// </summary>
	private int monsterNum;//单波出现怪物数量
	private int waveMonsterRow;//出现怪物部位1
	private int waveMonsterColumn;//出现怪物部位2

	private int monsterNumNow;//怪物名字

	/// <summary>
	/// Keeps diagonal input from moving faster. For (1,1) the length 1.414 is clamped to 1 and
	/// squared, so the move vector has length 1.
	/// </summary>
	private Vector3 directionVector;//防止轴方向数枪使角色移动变快
	private float directionLength;

	private IslandMonsterBoxColloder islandMonsterBoxColloder;//击中怪物组件

	/// <summary>
	/// True while crouched, so a repeated crouch press does not replay the sound or call SetCrouch
	/// again.
	/// </summary>
	private bool isCanSquat;//是否可以蹲下

	private Ray mRay = new Ray();

	private RaycastHit[] hits;

	private float disMax = 0.85f;//射线球行进距离；

	/// <summary>
	/// Whether the scope view is on. ChangeView toggles it and CloseView forces it.
	/// </summary>
	private bool isView;

	private float disTankFloor;//射线距离
	private Ticker _tick;

	/// <summary>
	/// Set 0.65 s after a result. Until then trigger presses in the result state do nothing.
	/// </summary>
	private bool isNotOpen;
	/// <summary>
	/// Makes sure ShowIsNotOpenStar is started at most once, even if both victory and defeat are
	/// signalled.
	/// </summary>
	private bool isNotOpenStar;
	/// <summary>
	/// Set once all monsters for the round have been spawned, and passed into each SetBlood call.
	/// </summary>
	private bool isCanVictory;

	private Image ss;

	/// <summary>
	/// View and proxies are resolved before InitPF, because InitPF reads them immediately.
	/// </summary>
	public Battle_IslandHuntingMediator(string mediatorName, object obj ) : base(mediatorName, obj)
    {
	    mView = obj as Battle_IslandHuntingView;
        mIslandHuntingProxy = Facadex.Instance.RetrieveProxy("ISLANDHUNTING_PROXY") as IslandHuntingProxy;
        mHallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        InitPF();
    }
    #region 初始化
    private void InitPF()
    {
		// Result flags are cleared first, since they live on the shared proxy and may still hold
		// the previous round's outcome.
		mIslandHuntingProxy.IsVictory = false;
        mIslandHuntingProxy.IsTAS = false;
        mIslandHuntingProxy.IsDefeat = false;
        mRocker = mView.Rocker.GetComponent<RockCircle>();
	    // The on-screen joystick is only shown when the test virtual mode is on. mRocker is still
	    // read in LateUpdate.
	    if (!ExternalConnectionScripts.Instance.GetIsOpenTestVirtual())
	    {
		    mView.Rocker.SetActive(false);
	    }

        ARCameraController.Instance.SetWebCamActive(false);
        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("ISLANDHUNTING_BG"), true);
	    mView.FirePointImage.SetActive(mIslandHuntingProxy.LevelBoard.isShowPoint);
        mView.LevelText = mIslandHuntingProxy.NowLevel; //显示当前关卡
        time = 0;
        isGame = false;
        mIslandHuntingProxy.TankBlood = mIslandHuntingProxy.LevelBoard.tankBlood;
        mTankBlood = mIslandHuntingProxy.TankBlood;
        // The proxy's tank blood is reset to the level's maximum, so the bar starts full (ratio
        // 1).
        mView.Blood.fillAmount = mTankBlood / mIslandHuntingProxy.LevelBoard.tankBlood;
        //飘当前分数处理
        mBufferPool = new BufferPool(mView.GetScore.gameObject, mView.GetScore.transform.parent, 3);
        mScoreVec = mView.GetScore.transform.localPosition;

        RegisterModel();
        mMeetNum = 0;
        UIManager.Instance.ARCamera.gameObject.SetActive(false);
	    // All later Find calls use paths relative to the currently loaded scene root.
	    mTerrain = SceneMgr.Instance.SceneNow;
	    light = mTerrain.transform.Find("Directional light").GetComponent<Light>();
	    lightNum = light.intensity;
	    // The ShootBullet template is hidden and registered with the local bullet pool. It is
	    // registered again below with the global pool.
	    mBullet = mTerrain.transform.Find("Weapon/ShootBullet").gameObject;
	    mBullet.SetActive(false);
	    mBulletPre = mTerrain.transform.Find("BulletPool").transform;
	    mBufferPoolContorller = new BufferPoolContorller(mBulletPre);
        mBufferPoolContorller.Register(mBullet);
	    mMonsterParent = mTerrain.transform.Find("MonsterPool").transform;
	    mMonsterBufferPoolContorller = new BufferPoolContorller(mMonsterParent);
	    mMonsterBloodBufferPoolContorller = new BufferPoolContorller(mView.BloodMonster.transform.parent);
	    mMonsterBloodBufferPoolContorller.Register(mView.BloodMonster.gameObject);

        //注册buffer
        mShootBullet = mTerrain.transform.Find("Weapon/ShootBullet").gameObject;
        mShootBulletFloor = mTerrain.transform.Find("Weapon/Floor").gameObject;
        mBloodEffect = mTerrain.transform.Find("Weapon/Blood_Main").gameObject;
        mMeet = mTerrain.transform.Find("Weapon/Meat").gameObject;
        // Bullet, floor hit, blood and meat effects go into the global pool under the scene's Pool
        // node. MeetAppear draws meat from it, and OnRemove clears it.
        GameMgr.Instance.GetPoolController().SetPoolParent(mTerrain.transform.Find("Pool"));
        GameMgr.Instance.GetPoolController().Register(mShootBullet);
        GameMgr.Instance.GetPoolController().Register(mShootBulletFloor);
        GameMgr.Instance.GetPoolController().Register(mBloodEffect);
        GameMgr.Instance.GetPoolController().Register(mMeet);
	    mControllerPar = mTerrain.transform.Find("LawnScene/BirthPlace/Player/BirthPlace0");
	    mController = mTerrain.transform.Find("Controller");
	    // The controller is reparented with worldPositionStays false, so it takes its local
	    // transform under the birth place node.
	    mController.SetParent(mControllerPar, false);
	    mController.gameObject.SetActive(true);
	    controller = mController.GetComponent<CharacterController>();
	    motor = controller.GetComponent<FpsController>();
	    mainCamera = controller.transform.Find("MainCamera");
	    weaponManager = controller.transform.Find("MainCamera/Camera/WeaponManager");
	    mFpsWeaponManager = weaponManager.GetComponent<FpsWeaponManager>();
	    mGryo = controller.GetComponent<GyroPlayerNewController>();
		// Pitch limits passed to the gyro controller. LateUpdate later copies its RotationY into
		// the camera's x angle.
		mGryo.SetPitch (-0.002f, 0.002f);
		mGryo.SetRotationPitch (-75, 75);

		// Spawn points must be indexed here, before MonsterAppear runs, because GetRandomPos needs
		// monsterPosList non-empty.
		GetMonsterTra();
		GetMonsterWalkPos();
        GetMonsterAnimation();

		// When the level shows a guide, the crosshair stays hidden and the game does not start
		// until the guide sends Guild_CLOSE.
		if (mIslandHuntingProxy.LevelBoard.isShowGuild)
		{
		    mFpsWeaponManager.isShowCrosshair = false;
            GuildProxy guildPro = Facadex.Instance.RetrieveProxy("GUILD_PROXY") as GuildProxy;
            guildPro.NowGame = mIslandHuntingProxy.LevelBoard.isShowGuildPosition;
            UIManager.Instance.ShowUI(UIViewID.GUILD_VIEW, null);
		}
		else
		{
		    GuildClose();
        }
    }
    #endregion
    //引导页关闭
    private void GuildClose()
    {
	    // Restores the crosshair, turns off the test virtual mode, attaches button listeners and
	    // starts spawning. It runs once per start, directly or from Guild_CLOSE.
	    mFpsWeaponManager.isShowCrosshair = true;
		
		ExternalConnectionScripts.Instance.OpenTestVirtual(false, false);


		ButtonAddClik();
        StartGame();
    }
    
	/// <summary>
	/// Each name listed here must match a case in HandleNotification to have any effect.
	/// </summary>
	public override IList<string> ListNotificationInterests()
	{
		IList<string> notificationList = new List<string>();

		notificationList.Add("SHOWTIPS");
		notificationList.Add("TRIGGER_PRESSED");
		notificationList.Add("Guild_CLOSE");

		notificationList.Add("ON_UP");
		notificationList.Add("ON_DOWN");
		notificationList.Add("ON_LEFT");
		notificationList.Add("ON_RIGHT");
		notificationList.Add("ON_JUMP");
		notificationList.Add("TRIGGER_PRESSED_UP");
		notificationList.Add("ON_UP_UP");
		notificationList.Add("ON_DOWN_UP");
		notificationList.Add("ON_LEFT_UP");
		notificationList.Add("ON_RIGHT_UP");
		notificationList.Add("ON_JUMP_UP");
		notificationList.Add("ON_SQUAT");
		notificationList.Add("ON_SQUAT_UP");

		notificationList.Add("CHANGE_WEAPON");
		notificationList.Add("ON_CHANGE_VIEW");
		notificationList.Add("ON_CHANGE_BULLET");
		notificationList.Add("SHOOT_ON");
		notificationList.Add("ATTACK_TANK");
		notificationList.Add("SHOOT_ON_FLOOR");

		notificationList.Add("SHOP_TRIGGER");

		notificationList.Add("GOLD_EFFECT");
		notificationList.Add("GUN_NUM");
		notificationList.Add("MEET_ON");
		notificationList.Add("MEET_APPEAR");
	    notificationList.Add("CANEL_DIALOG");
	    notificationList.Add("GUNBATTLCLOSEVIEW");
	    
	    notificationList.Add("ON_LEFT_UP_DOWN");
	    notificationList.Add("ON_LEFT_UP_UP");
	    notificationList.Add("ON_LEFT_UNDER_DOWN");
	    notificationList.Add("ON_LEFT_UNDER_UP");
	    notificationList.Add("ON_RIGHT_UP_DOWN");
	    notificationList.Add("ON_RIGHT_UP_UP");
	    notificationList.Add("ON_RIGHT_UNDER_DOWN");
	    notificationList.Add("ON_RIGHT_UNDER_UP");
	    
	    return notificationList;
	}

	/// <summary>
	/// Bodies are cast directly, so a notification sent with a body of the wrong type throws.
	/// </summary>
	public override void HandleNotification(INotification notification)
	{
		switch (notification.Name)
		{
			//胜利失败控制
			case "SHOWTIPS":
				// Victory stops the round and firing. It then either advances the level or marks
				// the last level as cleared.
				if ((BOTips)notification.Body == BOTips.VICTORY)
				{
					isGame = false;
					mIslandHuntingProxy.IsVictory = true;
					weaponManager.SendMessage("Fire",false);
					mFpsWeaponManager.isShowCrosshair = false;
					// With 5 boards and NowLevel 3, NowLevel becomes 4 and the victory sprite is
					// shown. With NowLevel 5 the condition fails, so IsTAS is set and the clear
					// sprite is shown.
					if (mIslandHuntingProxy.NowLevel <mIslandHuntingProxy.ListLevelBoard.Count)
					{
						mIslandHuntingProxy.NowLevel += 1;
						if (GameMgr.Instance.GetLanguageInt()==GameMgr.CH)
						{
							mView.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG");
						}
						else if (GameMgr.Instance.GetLanguageInt()==GameMgr.EN)
						{
							mView.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG_ENGLISH");
						}

					}
					else
					{
						mIslandHuntingProxy.IsTAS = true;
						if (GameMgr.Instance.GetLanguageInt()==GameMgr.CH)
						{
							mView.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
						}
						else if (GameMgr.Instance.GetLanguageInt()==GameMgr.EN)
						{
							mView.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
						}
					}
					// Saves the highest level reached per game type. If the stored max is 3 and
					// NowLevel is now 4, it is raised to 4 and written to PlayerPrefs.
					if (mIslandHuntingProxy.NowLevel > mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType])
					{
						mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType] = mIslandHuntingProxy.NowLevel;
						mHallProxy.RecordPlayerPrefs(mHallProxy.gameType);
						mHallProxy.SavePlayerPrefs("ISLANDHUNTING_LU_LEVEL");

					}
				    // Starts the short delay that unlocks trigger input on the result screen.
				    if (!isNotOpenStar)
				    {
				        isNotOpenStar = true;
					    GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }


                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_VICTORY"));
				}
				else if ((BOTips)notification.Body == BOTips.DEFRATED)
				{
					isGame = false;
					mIslandHuntingProxy.IsDefeat = true;
					weaponManager.SendMessage("Fire",false);
					mFpsWeaponManager.isShowCrosshair = false;
					FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_DEFEATED"));

                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }
                }
				mView.ShowTips((BOTips)notification.Body);
				break;
			//枪开火射击
			case "TRIGGER_PRESSED":
				// The trigger has three meanings. After a win or clear it continues via
				// VictoryGameOver, after a defeat it returns to the Hall, and during play it
				// fires. In the result states it does nothing until isNotOpen is set.
				if (mIslandHuntingProxy.IsTAS || mIslandHuntingProxy.IsVictory)
				{
					if (isNotOpen)
					{
						VictoryGameOver();
					}
				}
				else if (mIslandHuntingProxy.IsDefeat)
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

            case "Guild_CLOSE":

                GuildClose();

                break;
            // Press sets one axis to ±1. The matching _UP case zeroes only that axis, so a held
            // perpendicular direction keeps working.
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
                //跳跃
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("JUMPAUDIO"));
                MoveJump(true);
                break;
		    case "ON_CHANGE_VIEW":
		        ChangeView();
		        break;
		    case "ON_CHANGE_BULLET":
		        ChangeBullet();
		        break;
		    case "TRIGGER_PRESSED_UP":
				weaponManager.SendMessage("Fire", false);
				break;
            // Releasing a direction zeroes only its own axis.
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
            //单击屏幕开枪
            case "SHOOT_ON":
                ShootOnMonster((GameObject) notification.Body);
                break;
            case "SHOOT_ON_FLOOR":
                AttackFloor((Vector3) notification.Body);
                break;
            case "ATTACK_TANK":
				AttackTank((float)notification.Body);
                break;
            case "MEET_ON":
                Meet();
                break;
            case "MEET_APPEAR":
                MeetAppear((Vector3)notification.Body);
                break;
	        case "CANEL_DIALOG":
		        CanelDialog((bool)notification.Body);
		        break;
	        case "GUNBATTLCLOSEVIEW":
		        CloseView((bool)notification.Body);
		        break;

	        // Diagonal buttons set both axes together, for example (-0.7, 0.7) for forward-left
	        // and (0.7, -0.7) for back-right. Any release zeroes both.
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
	/// Mirrors the dialog state onto the crosshair. BackCancel sends true to show it again.
	/// </summary>
	private void CanelDialog(bool iscanel)
	{
		mFpsWeaponManager.isShowCrosshair = iscanel;
	}
    /// <summary>
    /// Floor hits only play a sound; the position is not used.
    /// </summary>
    private void AttackFloor(Vector3 pos)
    {
       FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("POLARBULLETTRIGGER"));
    }

	/// <summary>
	/// Waits 0.65 s, then lets trigger presses act on the result screen.
	/// </summary>
	private IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }

    #region 关闭胜利和失败UI
    /// <summary>
    /// Uses AddListener, so each call adds another handler. It is called from GuildClose.
    /// </summary>
    private void ButtonAddClik()
	{
		//退出游戏
		mView.BackBtn.onClick.AddListener(BackHall);

        mView.ConfirmBtn.onClick.AddListener(BackConfirm);
         
        mView.CancelBtn.onClick.AddListener(BackCancel);
		mView.DefBtn.onClick.AddListener(() =>
		{
			SceneMgr.Instance.ChangeScene("Hall");
		});
		//胜利退出游戏
		mView.VicBtn.onClick.AddListener(VictoryGameOver);
		EventTriggerListener.Get(mView.Jump.gameObject).onDown = JumpDown;
		EventTriggerListener.Get(mView.Jump.gameObject).onUp = JumpUp;
		EventTriggerListener.Get(mView.Squat.gameObject).onDown = SquatDown;
		EventTriggerListener.Get(mView.Squat.gameObject).onUp = SquatUp;

	    EventTriggerListener.Get(mView.Trigger.gameObject).onDown = TriggerDwon;
	    EventTriggerListener.Get(mView.Trigger.gameObject).onUp = TriggerUp;

        mView.ChangeView.onClick.AddListener(ChangeView);
        mView.ChangeBullet.onClick.AddListener(ChangeBullet);
    }

    /// <summary>
    /// 确认返回
    /// </summary>
    private void BackConfirm()
    {
	    SceneMgr.Instance.ChangeScene("Hall");
	}

    /// <summary>
    /// Closes the back dialog and restores the crosshair. Trigger input is only re-enabled if the
    /// round has not ended.
    /// </summary>
    private void BackCancel()
    {
        mView.Hideback();
        Facadex.Instance.SendNotification("CANEL_DIALOG", true);
	    if (mIslandHuntingProxy.IsVictory || mIslandHuntingProxy.IsDefeat)
	    {
		    return;
	    }

	    ExternalConnectionScripts.Instance.canTrigger = true;

    }

    /// <summary>
    /// Screen trigger buttons raise the same notifications as an external trigger, so both paths go
    /// through HandleNotification.
    /// </summary>
    private void TriggerDwon()
    {
        Facadex.Instance.SendNotification("TRIGGER_PRESSED");
    }   
    
    private void TriggerUp()
    {
        Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
    }

    //虚拟摇杆操作按钮
    private void JumpDown()
    {
        //跳跃
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("JUMPAUDIO"));
        MoveJump(true);
    }

    /// <summary>
    /// Releasing the jump button clears the motor's jump input.
    /// </summary>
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
    #endregion

    /// <summary>
    /// Currently has no body.
    /// </summary>
    private void RegisterModel()
	{

	}

    #region 按钮点击离开
    /// <summary>
    /// 摇杆退出游戏
    /// </summary>
    private void BackHall()
	{
		// After any result, back leaves directly. During play it pauses trigger input and opens a
		// confirm dialog instead.
		if (mIslandHuntingProxy.IsVictory || mIslandHuntingProxy.IsDefeat || mIslandHuntingProxy.IsTAS)
		{
			SceneMgr.Instance.ChangeScene("Hall");
			return;
		}

	    mFpsWeaponManager.isShowCrosshair = false;
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        mView.ShowBack();

	    ExternalConnectionScripts.Instance.canTrigger = false;
	}

    /// <summary>
    /// 胜利结束退出游戏
    /// </summary>
    private void VictoryGameOver()
    {
        // The scope is turned off before leaving, the same way FixUpdate and AttackTank do before
        // showing defeat.
        if (isView)
        {
            ChangeView();
            CloseView(false);
        }
        //设置按钮音效
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
		// After the last level, the game returns to the Hall and clears IsTAS. Otherwise the
		// battle scene is reloaded with NowLevel already advanced by the victory branch.
		if (mIslandHuntingProxy.IsTAS)
		{
			SceneMgr.Instance.ChangeScene("Hall");
			mIslandHuntingProxy.IsTAS = false;
		}
		else
		{
			SceneMgr.Instance.ChangeScene("Battle_IslandHunting");
		}

	}
    #endregion
    /// <summary>
    /// 加载怪物的3d模型
    /// </summary>
    private void GetMonsterAnimation()
    {
        // Templates are found as Monster/IslandMonster10001, 10002 and so on. A monsterKind value
        // of 0 therefore selects IslandMonster10001, so the children must be numbered without
        // gaps.
        mMonsterCount = mTerrain.transform.Find("Monster").childCount;
        mMonsterObj = new GameObject[mMonsterCount];
        string s = "";
        string ss = "Monster/IslandMonster";

        for (int i = 1; i <= mMonsterCount; i++)
        {
            s = ss + (10000 + i).ToString();
            mMonsterObj[i - 1] = mTerrain.transform.Find(s).gameObject;
            mMonsterBufferPoolContorller.RegisterNoInstantiate(mMonsterObj[i - 1]);
        }
    }

	/// <summary>
	/// Marks the round running, which starts the FixUpdate timer, and starts the spawn coroutine.
	/// </summary>
	private void StartGame()
	{
		isGame = true;
		GameMgr.Instance.SetGameCoroutine(MonsterAppear());

	}

	/// <summary>
	/// Runs until monsterMaxNum monsters have spawned, checking each frame whether fewer than
	/// monsterSceneMaxNum are registered.
	/// </summary>
	private IEnumerator MonsterAppear()
	{
		yield return new WaitForEndOfFrame();
		while (monsterNum < mIslandHuntingProxy.LevelBoard.monsterMaxNum)
		{
			yield return new WaitForEndOfFrame();
			if (mMonsterDic.Count < mIslandHuntingProxy.LevelBoard.monsterSceneMaxNum)
			{
				// Random delay after this spawn, between 0.01 s and monsterAppearTime.
				appearTime = UnityEngine.Random.Range(0.01f, mIslandHuntingProxy.LevelBoard.monsterAppearTime);//出现怪物的时间
				waveMonsterRow = GetRandomPos();
				// Random.Range with ints excludes the upper bound, so the index always falls
				// inside monsterKind.
				mosterNum = UnityEngine.Random.Range(0, mIslandHuntingProxy.LevelBoard.monsterKind.Length);
				// The pooled instance is looked up by the template name, and the name is set again
				// below so later lookups still match.
				Transform obj = mMonsterBufferPoolContorller.GetObject(mMonsterObj[mIslandHuntingProxy.LevelBoard.monsterKind[mosterNum]].name, false).transform;

				obj.transform.localPosition = Vector3.zero;
				obj.name = mMonsterObj[mIslandHuntingProxy.LevelBoard.monsterKind[mosterNum]].name;
				//父物体
				obj.SetParent(mMonsterPar[waveMonsterRow], false);

				obj.gameObject.SetActive(true);

				//怪物注册主角Transform
				obj.GetComponent<IslandMonster>().
					SetTarget(mController);

				//怪物初始化
				obj.GetComponent<IslandMonster>().
					SetAttribute(mIslandHuntingProxy.LevelBoard.monsterPatrolDis[mosterNum],
					mIslandHuntingProxy.LevelBoard.monsterDisTank, mIslandHuntingProxy.LevelBoard.bossDisPlayer,
					mIslandHuntingProxy.LevelBoard.tankDisTank,
					mIslandHuntingProxy.LevelBoard.monsterAttackOrEvadeSpeed[mosterNum],
					mIslandHuntingProxy.LevelBoard.monsterAttackOrEvadeAniSpeed[mosterNum],
					mIslandHuntingProxy.LevelBoard.monsterKindBlood[mosterNum],
					mIslandHuntingProxy.LevelBoard.monsterKindPower[mosterNum],
					mTankBlood,
					mIslandHuntingProxy.LevelBoard.monsterKindSpeed[mosterNum],
					mIslandHuntingProxy, mMonsterBufferPoolContorller, monsterlistDead);

				obj.GetComponent<IslandMonster>().SetBloodImage(mView.BloodMonster.gameObject.name,mainCamera, mMonsterBloodBufferPoolContorller);

				obj.GetComponent<IslandMonster>().FirstInState(mMonsterWalkPos);//第一个方位站位

				// Registering in mMonsterDic makes the monster shootable and counts it toward the
				// on-screen cap.
				mMonsterDic[obj] = mosterNum;
				monsterlist.Add(obj);
				monsterlistDead.Add(obj);
				yield return new WaitForEndOfFrame();
				monsterNum++;
				yield return new WaitForSeconds(appearTime);
			}
			// Once the last monster has spawned, isCanVictory is set and the loop condition ends
			// the coroutine.
			if (monsterNum == mIslandHuntingProxy.LevelBoard.monsterMaxNum)
			{
				isCanVictory = true;
			}
		}
	}

	//随机获取6个点位出现方位
	//出现不重复方位
	private int GetRandomPos()
	{
		// Draws without repeats inside a cycle. From [0..5], drawing 3 leaves [0,1,2,4,5]. After
		// six draws the list is empty and is refilled, so the next cycle may start with the point
		// just used.
		waveMonsterColumn = UnityEngine.Random.Range(0, monsterPosList.Count);
		monsterNumNow = monsterPosList[waveMonsterColumn];
		monsterPosList.Remove(monsterNumNow);
		if (monsterPosList.Count <= 0)
		{
			for (int i = 0; i < mMonsterPar.Length; i++)
			{
				monsterPosList.Add(i);
			}
		}
		return monsterNumNow;

	}

	/// <summary>
	/// Applies gyro pitch to the camera, then feeds the motor a move vector in the controller's
	/// facing.
	/// </summary>
	public override void LateUpdate()
	{
		base.LateUpdate();
		//视角
		mainCamera.eulerAngles = new Vector3(mGryo.GetRotationY(), mainCamera.eulerAngles.y, mainCamera.eulerAngles.z);
		if (mRocker != null)
		{
			// Button axes take priority over the joystick.
			if (xInput != 0 || yInput != 0)
			{
				directionVector = new Vector3(xInput, 0, yInput);
				if (directionVector != Vector3.zero)
				{
					directionLength = directionVector.magnitude;
					directionVector = directionVector / directionLength;
					directionLength = Mathf.Min(1, directionLength);
					directionLength *= directionLength;
					directionVector *= directionLength;
				}
				motor.inputMoveDirection = controller.transform.rotation * directionVector;
			}
			else
			{
				// With no button input, a non-zero joystick output drives the motor.
				if (mRocker.GetOutput().x != 0 || mRocker.GetOutput().y != 0)
				{
					if (xInput == 0 && yInput == 0)
					{
						directionVector = new Vector3(mRocker.GetOutput().x, 0, mRocker.GetOutput().y);
						if (directionVector != Vector3.zero)
						{
							directionLength = directionVector.magnitude;
							directionVector = directionVector / directionLength;
							directionLength = Mathf.Min(1, directionLength);
							directionLength *= directionLength;
							directionVector *= directionLength;
						}
						motor.inputMoveDirection = controller.transform.rotation * directionVector;
						return;
					}
				}
				// Both axes are zero here, so the motor's move direction is set to zero and the
				// player stops.
				directionVector = new Vector3(xInput, 0, yInput);
				if (directionVector != Vector3.zero)
				{
					directionLength = directionVector.magnitude;
					directionVector = directionVector / directionLength;
					directionLength = Mathf.Min(1, directionLength);
					directionLength *= directionLength;
					directionVector *= directionLength;
				}
				motor.inputMoveDirection = controller.transform.rotation * directionVector;
			}
		}
	}
	/// <summary>
	/// Advances the round clock and shows progress. With gameTime 60 and time 15, the pointer sits
	/// at -90 degrees and the light at 0.75 of its start intensity.
	/// </summary>
	public override void FixUpdate()
	{
		base.FixUpdate();
		if (isGame)
		{
			time += Time.deltaTime;
			if (mIslandHuntingProxy.LevelBoard.gameTime > time)
			{
				mView.TimePointer.localEulerAngles = new Vector3(0, 0, ((time / mIslandHuntingProxy.LevelBoard.gameTime) * -360));
				light.intensity = (1 - time / mIslandHuntingProxy.LevelBoard.gameTime) * lightNum;
			}
			else
			{
				// On timeout the round stops, the scope is closed, and defeat is sent through
				// SHOWTIPS.
				isGame = false;
				if (isView)
				{
					ChangeView();
					CloseView(false);
				}
				Facadex.Instance.SendNotification("SHOWTIPS", BOTips.DEFRATED);

			}

		}
	}

	private void AddWeaponForce()
	{


	}

	//射击Monster
	private void ShootOnMonster(GameObject obj)
	{
		ShootMonster(obj, false);
	}

	/// <summary>
	/// Damage only applies to a monster still registered in mMonsterDic that has blood left. A head
	/// hit multiplies weaponPower by weaponHeadPower, so 10 and 2 give 20, shown as -20 at the
	/// monster's Blood anchor.
	/// </summary>
	private void ShootMonster(GameObject obj, bool isFloor)
	{
		if (mMonsterDic.ContainsKey(obj.GetComponent<IslandMonsterBoxColloder>().monster.transform))
		{
			islandMonsterBoxColloder = obj.GetComponent<IslandMonsterBoxColloder>();
			screenPos = mainCamera.GetComponent<Camera>().WorldToScreenPoint(islandMonsterBoxColloder.monster.transform.Find("Blood").position);
			if (islandMonsterBoxColloder.isHead)
			{
				if (islandMonsterBoxColloder.monster.GetComponent<IslandMonster>().GetBlood() > 0)
				{
					ShowScore(-mIslandHuntingProxy.LevelBoard.weaponPower * mIslandHuntingProxy.LevelBoard.weaponHeadPower, screenPos);

					islandMonsterBoxColloder.monster.GetComponent<IslandMonster>().SetBlood(mIslandHuntingProxy.LevelBoard.weaponPower * mIslandHuntingProxy.LevelBoard.weaponHeadPower,
					mMonsterDic, isCanVictory, monsterlist);
				}

			}
			else
			{
				if (islandMonsterBoxColloder.monster.GetComponent<IslandMonster>().GetBlood() > 0)
				{
					ShowScore(-mIslandHuntingProxy.LevelBoard.weaponPower, screenPos);

					islandMonsterBoxColloder.monster.GetComponent<IslandMonster>().SetBlood(mIslandHuntingProxy.LevelBoard.weaponPower,
					mMonsterDic, isCanVictory, monsterlist);
				}
			}
		    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("POLARBULLETTRIGGER"));
		}

	}
	//随机获取到Monster 一个坐标点,加载怪物位置
	private void GetMonsterTra()
	{
		// Spawn points are named Monster0 to Monster5. Each index also seeds monsterPosList.
		string tran = "LawnScene/BirthPlace/Moster/Monster";
		string tranSpace = string.Empty;
		for (int i = 0; i < mMonsterPar.Length; i++)
		{

			tranSpace = tran + i;
			monsterPosList.Add(i);
			mMonsterPar[i] = mTerrain.transform.Find(tranSpace);
		}

	}

	/// <summary>
	/// The array is sized from the child count, while stations are looked up by name. Unity's Find
	/// returns null for any index without a matching WalkStation name.
	/// </summary>
	private void GetMonsterWalkPos()
	{
		string tran = "LawnScene/BirthPlace/MonsterWalk/WalkStation";
		string tranParent = "LawnScene/BirthPlace/MonsterWalk";
		string tranSpace = string.Empty;

		mMonsterWalkPos = new Transform[mTerrain.transform.Find(tranParent).childCount];

		for (int i = 0; i < mMonsterWalkPos.Length; i++)
		{
			tranSpace = tran + i;
			mMonsterWalkPos[i] = mTerrain.transform.Find(tranSpace);
		}
	}
	//通知开枪
	private void OnFire()
	{
		mFpsWeaponManager.Fire(true);
	}
	//战车被攻击
	private void AttackTank(float power)
	{
		// Hits only count while the round is running and the proxy still has blood. With a maximum
		// of 100 and a power of 15, the bar drops to 0.85.
		if (mIslandHuntingProxy.TankBlood > 0 && isGame)
		{
			mIslandHuntingProxy.TankBlood -= power;
			mTankBlood -= power;
			mView.Blood.fillAmount = mTankBlood / mIslandHuntingProxy.LevelBoard.tankBlood;
			mView.ShowInsufficient();
			// Defeat is sent once. Handling SHOWTIPS sets isGame false, so later hits are ignored.
			if (mTankBlood <= 0 && !mIslandHuntingProxy.IsDefeat && isGame)
			{
				if (isView)
				{
					ChangeView();
					CloseView(false);
				}
				Facadex.Instance.SendNotification("SHOWTIPS", BOTips.DEFRATED);

			}
		}

	}
	//收集道具
	private void Meet()
	{
		// Meat picked up after a result is ignored. The float cast avoids integer division, so 3
		// of 5 fills 0.6. Reaching meetNum sends victory.
		if (mIslandHuntingProxy.IsVictory || mIslandHuntingProxy.IsDefeat)
		{
			return;
		}
		FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("GETMEET_BG"));
		mMeetNum++;
		mView.Meet.fillAmount = (float)mMeetNum / mIslandHuntingProxy.LevelBoard.meetNum;
		if (mMeetNum >= mIslandHuntingProxy.LevelBoard.meetNum)
		{
			Facadex.Instance.SendNotification("SHOWTIPS", BOTips.VICTORY);
		}
	}

	/// <summary>
	/// Takes a meat object from the global pool, places it at the given position, and starts its
	/// FirstMeet.
	/// </summary>
	private void MeetAppear(Vector3 pos)
	{
		GameObject meetObj = GameMgr.Instance.GetPoolController().GetObject(mMeet.name, false);
		meetObj.transform.position = pos;
		meetObj.SetActive(true);
		meetObj.GetComponent<IslandMeet>().FirstMeet();
	}


	#region 飘分处理
	/// <summary>
	/// Places a pooled text at a screen position, floats it 180 units up over 1.3 s with DOTween,
	/// then recycles it.
	/// </summary>
	private void ShowScore(float score, Vector2 pos)
	{
		GameObject textObj = mBufferPool.GetObject();
		textObj.transform.position = pos;
		textObj.GetComponent<Text>().text = score.ToString();
		textObj.transform.DOLocalMoveY(textObj.transform.localPosition.y + 180, 1.3f).OnComplete(() => Recycle(textObj));
	}

	/// <summary>
	/// Resets the text's position before returning it, so the next ShowScore starts from the
	/// resting spot.
	/// </summary>
	void Recycle(GameObject go)
	{
		go.transform.transform.localPosition = mScoreVec;
		mBufferPool.Recycle(go);
	}
	#endregion

	#region 摇杆操作方法

	private void MoveJump(bool isJump)
	{
		motor.inputJump = isJump;
	}

	/// <summary>
	/// Only the press that starts a crouch calls SetCrouch and plays the sound. Release just clears
	/// the flag.
	/// </summary>
	private void Squat(bool isSquat)
	{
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
    /// Switching bullets always drops the scope flag and overlay, without sending ChangeView to the
    /// weapon.
    /// </summary>
    private void ChangeBullet()
	{
        weaponManager.SendMessage("ChangeBullet");
        CloseView(false);
    }
    /// <summary>
    /// The flag toggles only when the weapon allows it. The overlay follows it only if the first
    /// weapon has a sniper scope. The ChangeView message is sent either way.
    /// </summary>
    private void ChangeView()
    {
        if (mFpsWeaponManager.IsCanView())
        {
            isView = !isView;
            if (isView)
            {
                if (mFpsWeaponManager.allWeapons[0].gameObject.GetComponent<FpsSniperScope>() != null)
                {
                    mView.OpenViewImg.SetActive(true);
                }
            }
            else
            {
                if (mFpsWeaponManager.allWeapons[0].gameObject.GetComponent<FpsSniperScope>() != null)
                {
                    mView.OpenViewImg.SetActive(false);
                }
            }
        }
        weaponManager.SendMessage("ChangeView");
    }

    /// <summary>
    /// Forces the flag and hides the scope overlay without messaging the weapon manager. Callers
    /// pair it with ChangeView to turn the weapon's view off too.
    /// </summary>
    private void CloseView(bool isViewOpen)
    {
        isView = isViewOpen;
        if (mFpsWeaponManager.allWeapons[0].gameObject.GetComponent<FpsSniperScope>() != null)
        {
            mView.OpenViewImg.SetActive(false);
        }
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
    /// Sets both axes at once, as the diagonal buttons require.
    /// </summary>
    private void MoveLeftRightUpDown(float x,float y)
    {
	    xInput = x;
	    yInput = y;
    }


	#endregion

	public override void Update()
	{
		base.Update();
	}
	#region 销毁方法


	/// <summary>
	/// Calls OnDestroy on every monster spawned this round, alive or dead.
	/// </summary>
	private void DestroyAll()
	{
		for (int i = 0; i < monsterlistDead.Count; i++)
		{
			monsterlistDead[i].GetComponent<IslandMonster>().OnDestroy();

		}
	}

	/// <summary>
	/// Ends the round, cleans up monsters and pools, and restores the AR camera. It then
	/// unregisters this mediator and destroys its view.
	/// </summary>
	public override  void OnRemove()
	{
		isGame = false;
		DestroyAll();
		mIslandHuntingProxy.TankBlood = 0;
		GameMgr.Instance.GetPoolController().ClearPool();

		UIManager.Instance.ARCamera.gameObject.SetActive(true);
	    GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        GameMgr.Instance.StopGameCoroutine(MonsterAppear());
		ARCameraController.Instance.transform.position =  Vector3.zero;
		ARCameraController.Instance.SetWebCamActive(false);
		UIManager.Instance.ARCamera.transform.GetComponent<ARCameraController>().enabled = true;
		UIManager.Instance.ARCamera.gameObject.SetActive(true);

		base.OnRemove();

		Facadex.Instance.RemoveMediator("ISLANDHUNTING_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.ISLANDHUNTING_VIEW);

    }
    #endregion
}
