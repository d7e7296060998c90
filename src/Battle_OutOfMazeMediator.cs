/*
 * Runs one maze level. The constructor resets the outcome flags, loads the level prefab, moves the
 * bear to the spawn point, swaps the AR camera for a follow camera and a mini-map camera, and
 * spawns ghosts and arrows. It also starts a countdown whose callback posts a defeat tip. Pedal
 * notifications set xInput/yInput, which FixUpdate turns into turning and Rigidbody velocity,
 * falling back to the on-screen rocker when both are zero. Play runs only while isGame is true:
 * from StartGame until a SHOWTIPS victory or defeat. OnRemove undoes the camera changes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using DG.Tweening;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Mediator for the maze view; all of its work is driven by PureMVC notifications and the
/// Update/FixUpdate/LateUpdate overrides called by its base.
/// </summary>
public class Battle_OutOfMazeMediator : Mediatorx, IMediator
{
    /// <summary>
    /// Created in InitPF by cloning the view's GetScore object; ShowScore takes bubbles from it and
    /// Recycle gives them back.
    /// </summary>
    private BufferPool mBufferPool;                              //小气泡对象池

    private readonly Battle_OutOfMazeView mView;                 //当前面View
    private readonly HallProxy mHallProxy;                       //当前模块大厅数据

    private readonly OutOfMazeProxy mOutOfMazeProxy;            //迷宫数据
    private GameObject mTerrain;        // 场景LawnScene

    /// <summary>
    /// Local start position of the score bubble, restored by Recycle so every reused bubble starts
    /// its rise from the same spot.
    /// </summary>
    private Vector3 mScoreVec;

    private Transform mBear;
    private Transform mBearHead;
    private Vector3 mCameraVec;
    /// <summary>
    /// Set in InitPF to the AR camera's forward direction scaled by 1000.
    /// </summary>
    private Vector3 mBirdOrientationsVec;          //小地图四面方位的世界坐标的干扰偏差

    /// <summary>
    /// Mini-map camera position from before this level moved it; OnRemove puts the camera back
    /// here.
    /// </summary>
    private Vector3 mMiniPositionVec;              //小地图Camera的世界坐标点
    private Transform PlayerCamera;             //玩家第一人称的相机

    private RockCircle mRocker;                         // 摇杆的数据;
    private CharacterController controller;              // 默认角色控制器
    private Rigidbody mBearRigi;


    /// <summary>
    /// Axis value for a released pedal; each release notification writes it to one axis or both.
    /// </summary>
    private const float MONORIGIN = 0;                 //模拟摇杆垂直水平的的垂直水平方向 物体 最开始的方向
    private const float MONUP = 1;                     //模拟摇杆垂直水平的的垂直水平方向  1-1*0物体最开始的方向 最大正向
    private const float MONDOWN = -1;                  //模拟摇杆垂直水平的的垂直水平方向   -1-1*0物体最开始的方向 最大反向
    private const float MONLEFT = -1;                  //模拟摇杆垂直水平的的垂直水平方向   最开始的方向 -1-1*0 最大反向
    private const float MONRIGHT = 1;                  //模拟摇杆垂直水平的的垂直水平方向    最开始的方向 1-1*0 最大正向
    /// <summary>
    /// Diagonal pedals use ±0.7 on both axes, so the combined tilt is about sqrt(0.49 + 0.49) ≈
    /// 0.99 and diagonal moves are as fast as straight ones.
    /// </summary>
    private const float LeftHalf = -0.7f;              //模拟摇杆半倾斜
    private const float RightHalf = 0.7f;             //模拟摇杆半倾斜

    /// <summary>
    /// Field of view written back to the mini-map camera in OnRemove, replacing the level's
    /// cameraOrdinal.
    /// </summary>
    private int mPlayerCameraFiew = 60;
    private Vector3 mPlayerLastPos = new Vector3(0, 0, 0); // 玩家上一个坐标
    private Transform mSceneBow;          // 当前关卡派生对象
    private Transform mScenePar;   // 当前场景地形派生地
    private Transform mGhost;  // 模板 鬼
    private Transform mArrow;   // 模板 弓

    private Transform mGhostPar;                            // 鬼家园 父级
    private Transform mArrowPar;                              // 弓 家园 父级
    /// <summary>
    /// Level prefab names indexed by NowLevel - 1, so level 1 loads MazeScene1; NowLevel must stay
    /// within 1..6.
    /// </summary>
    private string[] mSceneId = new string[6] { "MazeScene1", "MazeScene2", "MazeScene3", "MazeScene4", "MazeScene5", "MazeScene6" };
    /// <summary>
    /// Replaced in InitPF by the Tid of the countdown timer; the victory, defeat and confirm-back
    /// paths cancel it, and Update uses it to find the ticker.
    /// </summary>
    public int timerTickID = 15;
    /// <summary>
    /// Countdown ticker, fetched lazily in Update because the timer may not be available at
    /// construction.
    /// </summary>
    private Ticker _tick;
    //是否进入计数关卡
    private int timeLess;
    /// <summary>
    /// Last remaining time read in Update; truncated into the victory and defeat tips as the result
    /// value.
    /// </summary>
    private float timeLessNow;

    #region 游戏逻辑变量
    /// <summary>
    /// Becomes true 0.65 s after the first result. Until then TRIGGER_PRESSED on the result screen
    /// does nothing.
    /// </summary>
    private bool isNotOpen;
    /// <summary>
    /// Guards the 0.65 s coroutine so it starts only once, even if SHOWTIPS arrives again.
    /// </summary>
    private bool isNotOpenStar;
    /// <summary>
    /// False until StartGame and again after a result; FixUpdate, LateUpdate and AddWeaponForce
    /// return early while it is false.
    /// </summary>
    private bool isGame;    //游戏是否开始，死亡胜利后禁止操作
    #endregion

    #region 相机跟随

    public const float DISTANCE_DEAFULT = 1.5f;    //和主角的距离

    private float distance;
    public Transform mTarget;
    public Transform mTargetCamera;           // 处理移动时视角晃动专用
    public float target_offsety;
    private Vector3 payerTaget;      //玩家位置   暂不使用
    private bool mStart;             // 初始化相机位置 只执行一次
    private float timeDelta;
    public float smoothTime = 0.001f;

    private Vector3 cameraVelocity = Vector3.zero;     //相机了中心
    /// <summary>
    /// SmoothDamp velocity for the mini-map camera; it must persist between frames for the
    /// smoothing to work.
    /// </summary>
    private Vector3 miniCamera = Vector3.zero;        //小地图相机中心
    /// <summary>
    /// Reused target for the mini-map camera: the bear's x/z at the camera's current height.
    /// </summary>
    private Vector3 miniPosCamera = new Vector3(0, 0, 0);           // 小地图坐标上一次的位置

    private float time = 0.2f;                          // 延迟时间位置假如相机
    #endregion

    #region 玩家控制参数
    private float speed = 6.0f;    // 走路亿速度
    private float jumpSpeed = 8.0f;     //奔跑的速度
    private float roataSpeed = 40.0f;    //方向速度

    private float gravity = 20.0f;     //重力

    private Vector3 moveDirection = Vector3.zero;   // 方向向量
    private Vector3 moveRotation = Vector3.zero;   // 方向向量

    #endregion

    #region 模拟摇杆控制玩家操作
    private bool isMove;

    /// <summary>
    /// Pedal axis input in -1..1 (±0.7 on diagonals). A nonzero value on either axis takes priority
    /// over the rocker in FixUpdate.
    /// </summary>
    private float xInput;              // 玩家的 X. 方法
    private float yInput;              // 玩家的 Y. 方法
    private Ray mRay;                         // 射线碰撞检测.
    private RaycastHit[] hits;           // 射线碰撞体存贮器
    #endregion

    /// <summary>
    /// The view arrives as obj. Both proxies are fetched before InitPF because it reads LevelBoard
    /// and NowLevel from the maze proxy.
    /// </summary>
    public Battle_OutOfMazeMediator(string mediatorName, object obj)
        : base(mediatorName, obj)
    {
        mView = obj as Battle_OutOfMazeView;

        mOutOfMazeProxy = Facadex.Instance.RetrieveProxy("OUTOFMAZE_PROXY") as OutOfMazeProxy;
        mHallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;

        InitPF();
    }

    private void InitPF()
    {
        // Clears the outcome flags on the shared proxy. TRIGGER_PRESSED, BackHall and BackCancel
        // read these flags to decide whether the level is over.
        isGame = false;
        mOutOfMazeProxy.IsVictory = false;
        mOutOfMazeProxy.IsTAS = false;
        mOutOfMazeProxy.IsDefeat = false;

        //关闭AR相机
        ARCameraController.Instance.SetWebCamActive(false);
        // 设置游戏背景音乐
        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("OUTOFMAZE_BG"), true);

        mView.FirePointImage.SetActive(mOutOfMazeProxy.LevelBoard.isShowPoint);
        mView.LevelText = mOutOfMazeProxy.NowLevel;
        mRocker = mView.Rocker.GetComponent<RockCircle>();
        // Start value for the TIMELESS countdown threshold that Update compares with the timer.
        timeLess = mOutOfMazeProxy.LevelBoard.timeLessNumber;

        //没有这个则隐藏摇杆
        if (!ExternalConnectionScripts.Instance.GetIsOpenTestVirtual())
        {
            mView.Rocker.SetActive(false);
        }

        //先关闭踩手柄，然后在添加
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, true);
        //添加小气泡
        mBufferPool = new BufferPool(mView.GetScore.gameObject, mView.GetScore.transform.parent, 3);
        // Recorded before any bubble moves, so Recycle has the original position.
        mScoreVec = mView.GetScore.transform.localPosition;

        //添加Model数据
        RegisterModel();

        //得到场景，添加模板
        mTerrain = SceneMgr.Instance.SceneNow;
        mScenePar = mTerrain.transform.Find("LawnScene/LawnScene");
        // Level prefab chosen by NowLevel and parented with worldPositionStays false, so it keeps
        // its authored local layout under LawnScene.
        mSceneBow = ResourceManager.Instance.PopObjSync(mSceneId[mOutOfMazeProxy.NowLevel - 1]).transform;

        mSceneBow.SetParent(mScenePar, false);

        mGhost = mTerrain.transform.Find("LawnScene/Obstruct/Ghost");
        mArrow = mTerrain.transform.Find("LawnScene/Obstruct/Arrow");
        mBear = mTerrain.transform.Find("LawnScene/Bear/TeddyBear");
        // Parenting under the level's BirthPlace with its local pose kept puts the bear at the
        // spawn point. mPlayerLastPos is read after this, so it holds the spawn position.
        mBear.SetParent(mSceneBow.transform.Find("BirthPlace"), false);
        mBear.gameObject.SetActive(true);
        mBear.GetComponent<GyroPlayerNewController>().SetPitch(-1, 1);
        mPlayerLastPos = mBear.position;
        mBearHead = mBear.transform.Find("BearHear");
        mBearRigi = mBear.GetComponent<Rigidbody>();

        // The AR camera's direction is read before the camera is disabled. OnRemove re-enables
        // both the camera and its controller.
        mBirdOrientationsVec = new Vector3(UIManager.Instance.ARCamera.transform.forward.x * 1000, UIManager.Instance.ARCamera.transform.forward.y * 1000, UIManager.Instance.ARCamera.transform.forward.z * 1000);
        UIManager.Instance.ARCamera.transform.GetComponent<ARCameraController>().enabled = false;
        UIManager.Instance.ARCamera.gameObject.SetActive(false);

        mMiniPositionVec = UIManager.Instance.MiniMapCamera.transform.position;
        // Centers the mini-map camera over the bear at its existing height and applies the level's
        // field of view; LateUpdate keeps it following from then on.
        UIManager.Instance.MiniMapCamera.transform.position = new Vector3(mBear.position.x, UIManager.Instance.MiniMapCamera.transform.position.y, mBear.position.z);
        UIManager.Instance.MiniMapCamera.fieldOfView = mOutOfMazeProxy.LevelBoard.cameraOrdinal;

        PlayerCamera = UIManager.Instance.ARPlayerCamera.transform;
        PlayerCamera.gameObject.SetActive(true);
        // Follow camera component added for this level only; OnRemove destroys it and hides the
        // camera.
        PlayerCamera.gameObject.AddComponent<PersonCamera>().SetTarget(mBear, mBearHead, mOutOfMazeProxy.LevelBoard.distance);

        mCameraVec = new Vector3(0, 0, 0);

        // Needs mSceneBow and mBear set above, because the ghosts are parented into the level and
        // told to chase the bear.
        AddGhostArrow();
        // With the guide shown, play and button listeners wait for the Guild_CLOSE notification;
        // without it they start at once.
        if (mOutOfMazeProxy.LevelBoard.isShowGuild)
        {
            GuildProxy g = Facadex.Instance.RetrieveProxy("GUILD_PROXY") as GuildProxy;
            g.NowGame = mOutOfMazeProxy.LevelBoard.isShowGuildPosition;
            UIManager.Instance.ShowUI(UIViewID.GUILD_VIEW, null);

        }
        else
        {
            GuildClose();
        }

        // The callback posts a DEFRATED tip, the same path as being caught by a ghost. Its Tid is
        // kept so a result or confirmed exit can cancel it before it fires.
        timerTickID = Timer.Instance.AddScaleTimer(0, 1, mOutOfMazeProxy.LevelBoard.CrossingTime, (id) =>
          {
              Facadex.Instance.SendNotification("SHOWTIPS", BOTips.DEFRATED);
          }).Tid;
    }

    /// <summary>
    /// Hooks the view buttons and sets isGame; reached from InitPF or from Guild_CLOSE.
    /// </summary>
    private void GuildClose()
    {
        ButtonAddClik();
        StartGame();
    }

    public override IList<string> ListNotificationInterests()
    {
        // Everything this mediator reacts to: results, trigger, guide close, ghost/arrow events,
        // and pedal presses and releases for four directions and four diagonals.
        IList<string> notificationList = new List<string>();

        //迷宫胜利游戏
        notificationList.Add("SHOWTIPS");

        //炸弹射击触发射击
        notificationList.Add("TRIGGER_PRESSED");
        //游戏引导关闭
        notificationList.Add("Guild_CLOSE");
        //设置小鬼和弓箭的状态
        notificationList.Add("GHOSTARROW");

        //踩踏板上下左右
        notificationList.Add("ON_UP");   
        notificationList.Add("ON_DOWN");
        notificationList.Add("ON_LEFT");
        notificationList.Add("ON_RIGHT");

        //踩踏板B键触发
        notificationList.Add("TRIGGER_PRESSED_UP");

        //踩踏板抬起
        notificationList.Add("ON_UP_UP");
        notificationList.Add("ON_DOWN_UP");
        notificationList.Add("ON_LEFT_UP");
        notificationList.Add("ON_RIGHT_UP");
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

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "SHOWTIPS":
                // The body must be a BOTips value; the victory and defeat branches run below, and
                // every type then goes to mView.ShowTips.
                BOTips type = (BOTips)notification.Body;
                //胜利，1
                if (type == BOTips.VICTORY)
                {
                    // Stops movement, releases the trigger and cancels the countdown, so a win
                    // cannot be followed by a time-out defeat.
                    isGame = false;
                    Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
                    Timer.Instance.CancelTimer(timerTickID);
                    mOutOfMazeProxy.IsVictory = true;
                    mView.TipsVictoryNowkillEnemyNumValue = (int)timeLessNow;

                    // NowLevel is 1-based, so a level below the board count has a successor. With
                    // 6 boards, winning level 6 sets IsTAS instead of advancing.
                    if (mOutOfMazeProxy.NowLevel < mOutOfMazeProxy.ListLevelBoard.Count)
                    {
                        mOutOfMazeProxy.NowLevel++;
                        // Only the CH and EN languages set a sprite; any other language keeps the
                        // view's current image.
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
                        mOutOfMazeProxy.IsTAS = true;
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                            mView.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            mView.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
                        }
                    }
                    // NowLevel has already advanced here. Winning level 2 of 6 makes it 3, and if
                    // the saved maximum was 2 it becomes 3 and is stored in PlayerPrefs.
                    if (mOutOfMazeProxy.NowLevel > mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType])
                    {
                        mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType] = mOutOfMazeProxy.NowLevel;
                        mHallProxy.RecordPlayerPrefs(mHallProxy.gameType);
                        mHallProxy.SavePlayerPrefs("OUTOFMAZE_LU_LEVEL");
                    }
                    // The first result starts the 0.65 s delay that enables trigger input on the
                    // result screen.
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }

                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_VICTORY"));
                }
                //失败，0
                else if (type == BOTips.DEFRATED)
                {
                    isGame = false;
                    Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
                    Timer.Instance.CancelTimer(timerTickID);
                    mView.TipsDefeatedNowkillEnemyNumValue = (int)timeLessNow;
                    mOutOfMazeProxy.IsDefeat = true;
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
                mView.ShowTips(type);
                break;

            case "TRIGGER_PRESSED":
                //死亡或者通关了按键摁下是返回游戏主页
                if (mOutOfMazeProxy.IsTAS || mOutOfMazeProxy.IsVictory)
                {
                    if (isNotOpen)
                    {
                        VictoryGameOver();
                    }
                }
                else if (mOutOfMazeProxy.IsDefeat)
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

            case "GHOSTARROW":
                GhostArrow((int)notification.Body);
                break;

            //上下左右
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

            //按键事件
            case "TRIGGER_PRESSED_UP":
                // Listed in the interests and posted on every result, but nothing is done with it
                // here.
                break;

            //抬起事件
            case "ON_UP_UP":
                // A release zeroes only its own axis, so releasing up while still holding left
                // keeps the turn going.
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

            //斜角移动
            case "ON_LEFT_UP_DOWN":
                // Diagonals set both axes at once: left-up is (-0.7, 0.7), left-down (-0.7, -0.7),
                // right-up (0.7, 0.7), right-down (0.7, -0.7). Each release zeroes both axes.
                MoveLeftRightUpDown(LeftHalf, RightHalf);
                break;

            case "ON_LEFT_UP_UP":
                MoveLeftRightUpDown(MONORIGIN, MONORIGIN);
                break;

            case "ON_LEFT_UNDER_DOWN":
                MoveLeftRightUpDown(LeftHalf, LeftHalf);
                break;

            case "ON_LEFT_UNDER_UP":
                MoveLeftRightUpDown(MONORIGIN, MONORIGIN);
                break;

            case "ON_RIGHT_UP_DOWN":
                MoveLeftRightUpDown(RightHalf, RightHalf);
                break;

            case "ON_RIGHT_UP_UP":
                MoveLeftRightUpDown(MONORIGIN, MONORIGIN);
                break;

            case "ON_RIGHT_UNDER_DOWN":
                MoveLeftRightUpDown(RightHalf, LeftHalf);
                break;

            case "ON_RIGHT_UNDER_UP":
                MoveLeftRightUpDown(MONORIGIN, MONORIGIN);
                break;
        }
    }

    /// <summary>
    /// Waits 0.65 s after a result before isNotOpen lets the trigger leave the result screen.
    /// </summary>
    IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }

    private void ButtonAddClik()
    {
        mView.BackBtn.onClick.AddListener(BackHall);
        mView.ConfirmBtn.onClick.AddListener(BackConfirm);
        mView.CancelBtn.onClick.AddListener(BackCancel);
        // Defeat button always returns to the Hall.
        mView.DefBtn.onClick.AddListener(() => { SceneMgr.Instance.ChangeScene("Hall", null); });
        // Victory button does the same as the trigger after a win: next level, or the Hall after a
        // full clear.
        mView.VicBtn.onClick.AddListener(VictoryGameOver);
    }

    //返回主界面
    private void BackConfirm()
    {
        // The countdown is cancelled before leaving so its defeat callback cannot fire during the
        // scene change.
        Timer.Instance.CancelTimer(timerTickID);
        SceneMgr.Instance.ChangeScene("Hall", null);
    }

    //继续游戏
    private void BackCancel()
    {
        mView.Hideback();
        // BackHall disabled trigger input. It is re-enabled only if the level has not already
        // ended.
        if (mOutOfMazeProxy.IsVictory || mOutOfMazeProxy.IsDefeat)
        {
            return;
        }
        ExternalConnectionScripts.Instance.canTrigger = true;
    }

    //注册Model数据
    private void RegisterModel()
    {
    }

    //返回
    private void BackHall()
    {
        // Once the level is decided, Back leaves at once. During play it opens the confirm dialog
        // and blocks trigger input until Confirm or Cancel.
        if (mOutOfMazeProxy.IsVictory || mOutOfMazeProxy.IsDefeat || mOutOfMazeProxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
            return;
        }
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        mView.ShowBack();
        ExternalConnectionScripts.Instance.canTrigger = false;
    }

    //游戏结束载入其他
    private void VictoryGameOver()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        // A full clear returns to the Hall and clears IsTAS. Otherwise the maze scene reloads, and
        // because victory already advanced NowLevel, the reload plays the next level.
        if (mOutOfMazeProxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
            mOutOfMazeProxy.IsTAS = false;
        }
        else
        {
            SceneMgr.Instance.ChangeScene("Battle_OutOfMaze", null);
        }
    }

    // 添加小鬼和弓箭
    private void AddGhostArrow()
    {
        // One ghost per child of the level's ObstructGhost node, placed at that child's local
        // origin.
        mGhostPar = mSceneBow.Find("ObstructGhost");
        for (int i = 0; i < mGhostPar.childCount; ++i)
        {
            Transform g = GameObject.Instantiate(mGhost);
            g.SetParent(mGhostPar.GetChild(i), false);
            g.gameObject.SetActive(true);
            // LevelBoard sets the ghost's size, stopping distance and speed. The trigger radius is
            // monsterDiaBear + bearDiaBear, so 1 and 0.5 give 1.5.
            g.transform.localScale = new Vector3(mOutOfMazeProxy.LevelBoard.monsterBig, mOutOfMazeProxy.LevelBoard.monsterBig, mOutOfMazeProxy.LevelBoard.monsterBig);
            g.GetComponent<NavMeshAgent>().stoppingDistance = mOutOfMazeProxy.LevelBoard.monsterDiaBear;
            g.GetComponent<NavMeshAgent>().speed = mOutOfMazeProxy.LevelBoard.monsterSpeed;
            g.gameObject.AddComponent<MazeGhostNavigation>().SetBear(mBear, mOutOfMazeProxy.LevelBoard.ghostDiaBear, mOutOfMazeProxy.LevelBoard.bearDiaBear);
            g.Find("Ghost/GhostTrigger").GetComponent<OutOfMazeTrigger>().SetPlayer(mBear, mOutOfMazeProxy.LevelBoard.monsterDiaBear + mOutOfMazeProxy.LevelBoard.bearDiaBear);
        }

        // Arrows are only cloned and placed under each ObstructArrow child, with no level tuning.
        mArrowPar = mSceneBow.Find("ObstructArrow");
        for (int i = 0; i < mArrowPar.childCount; ++i)
        {
            Transform g = GameObject.Instantiate(mArrow);
            g.SetParent(mArrowPar.GetChild(i), false);
            g.gameObject.SetActive(true);
        }
    }

    private void StartGame()
    {
        isGame = true;
    }

    //摇竿控制角色的横向移动
    private void MoveUpXRocker(float x)
    {
        xInput = x;
    }

    private void MoveUpYRocker(float y)
    {
        yInput = y;
    }

    //按摇竿控制角色的八方移动
    private void MoveLeftRightUpDown(float x, float y)
    {
        xInput = x;
        yInput = y;
    }

    //小鬼和弓箭的事件
    private void GhostArrow(int type)
    {
        //失败
        if (type == 0)
        {
            Facadex.Instance.SendNotification("SHOWTIPS", BOTips.DEFRATED);
        }
        else if (type == 1)
        {
            Facadex.Instance.SendNotification("SHOWTIPS", BOTips.VICTORY);
        }
    }

    // 相机调节
    public override void LateUpdate()
    {
        base.LateUpdate();

        if (!isGame)
        {
            return;
        }

        miniPosCamera.x = mBear.position.x;
        miniPosCamera.y = UIManager.Instance.MiniMapCamera.transform.position.y;
        miniPosCamera.z = mBear.position.z;
        // Eases the mini-map camera toward the bear's x/z over LevelBoard.smoothTime while its
        // height stays fixed.
        UIManager.Instance.MiniMapCamera.transform.position = Vector3.SmoothDamp(UIManager.Instance.MiniMapCamera.transform.position, miniPosCamera, ref miniCamera, mOutOfMazeProxy.LevelBoard.smoothTime);
    }

    // 角色移动
    public override void FixUpdate()
    {
        base.FixUpdate();

        if (!isGame)
        {
            return;
        }

        //键盘控制----------------------
        if (xInput != 0 || yInput != 0)
        {
            //调节相机位置动作
            moveRotation = new Vector3(0, xInput, 0);

            //调节角色位置
            moveDirection = new Vector3(0, xInput, yInput);

            // Turns the bear by xInput * deltaTime * roataSpeed degrees around y; for example,
            // full left at 0.02 s per call turns it -0.8 degrees.
            mBear.localEulerAngles += moveRotation * Time.deltaTime * roataSpeed;

            moveDirection = mBear.TransformDirection(moveDirection);
            moveDirection *= mOutOfMazeProxy.LevelBoard.mBearSpeed;

            // Forward speed comes from yInput, sideways speed from half of xInput, both scaled by
            // mBearSpeed. With (0.7, 0.7) and speed 4 that is 2.8 forward and 1.4 right.
            mBearRigi.velocity = (yInput * mBear.forward + xInput * 0.5f * mBear.right) * mOutOfMazeProxy.LevelBoard.mBearSpeed;
            // Casts a ray straight up from the bear and deactivates every RingTossToss-tagged
            // object it passes through.
            mRay.origin = mBear.position;
            mRay.direction = mBear.up;
            hits = Physics.RaycastAll(mRay);
            if (hits.Length > 0)
            {
                foreach (RaycastHit hit in hits)
                {
                    //碰到标签为RingTossToss的物体则隐藏
                    if (hit.collider.gameObject.tag == "RingTossToss")
                    {
                        hit.collider.gameObject.SetActive(false);
                    }
                }
            }
        }
        //摇杆控制-------------
        else
        {
            // Rocker output under 0.001 on both axes counts as centered.
            if (Mathf.Abs(mRocker.GetOutput().x) >= 0.001f || Mathf.Abs(mRocker.GetOutput().y) >= 0.001f)
            {
                //调节相机位置动作
                if (xInput == 0 && yInput == 0)
                {
                    moveRotation = new Vector3(0, mRocker.GetOutput().x, 0);

                    //调节角色位置
                    moveDirection = new Vector3(0, mRocker.GetOutput().x, mRocker.GetOutput().y);

                    mBear.localEulerAngles += moveRotation * Time.deltaTime * roataSpeed;

                    moveDirection = mBear.TransformDirection(moveDirection);
                    moveDirection *= mOutOfMazeProxy.LevelBoard.mBearSpeed;

                    // Unlike the pedal path, the rocker's sideways input is not halved.
                    mBearRigi.velocity = (mRocker.GetOutput().y * mBear.forward + mRocker.GetOutput().x * mBear.right) * mOutOfMazeProxy.LevelBoard.mBearSpeed;
                    mRay.origin = mBear.position;
                    mRay.direction = mBear.up;
                    hits = Physics.RaycastAll(mRay);
                    if (hits.Length > 0)
                    {
                        foreach (RaycastHit hit in hits)
                        {
                            //碰到标签为RingTossToss的物体则隐藏
                            if (hit.collider.gameObject.tag == "RingTossToss")
                            {
                                hit.collider.gameObject.SetActive(false);
                            }
                        }
                    }
                }
            }
            else
            {
                //调节相机位置动作
                moveRotation = new Vector3(0, xInput, 0);

                //调节角色位置
                moveDirection = new Vector3(0, 0, yInput);

                mBear.localEulerAngles += moveRotation * Time.deltaTime * roataSpeed;

                moveDirection = mBear.TransformDirection(moveDirection);
                moveDirection *= mOutOfMazeProxy.LevelBoard.mBearSpeed;

                mBearRigi.velocity = new Vector3(0, 0, 0);
            }
        }
    }

    /// <summary>
    /// Same upward ray as in FixUpdate, but fired by the trigger and only during play.
    /// </summary>
    private void AddWeaponForce()
    {
        if (!isGame)
        {
            return;
        }
        mRay.origin = mBear.position;
        mRay.direction = mBear.up;

        hits = Physics.RaycastAll(mRay);
        if (hits.Length > 0)
        {
            foreach (RaycastHit hit in hits)
            {
                //碰到标签为RingTossToss的物体则隐藏
                if (hit.collider.gameObject.tag == "RingTossToss")
                {
                    hit.collider.gameObject.SetActive(false);
                }
            }
        }
    }

    //触摸触发事件
    private void OnFire()
    {
        AddWeaponForce();
    }

    //小气泡显示
    private void ShowScore(int score)
    {
        GameObject textObj = mBufferPool.GetObject();
        textObj.GetComponent<Text>().text = score.ToString();
        // The bubble rises to local y 180 over 1.3 s, then goes back to the pool.
        textObj.transform.DOLocalMoveY(180, 1.3f).OnComplete(() => { Recycle(textObj); });
    }

    // 回收气泡
    private void Recycle(GameObject go)
    {
        // Resets position before pooling so the next ShowScore starts from the recorded origin.
        go.transform.transform.localPosition = mScoreVec;
        mBufferPool.Recycle(go);
    }

    //单帧更新
    public override void Update()
    {
        base.Update();
        if (_tick == null)
        {
            // Retried every frame until the countdown's ticker can be found; nothing below runs
            // without it.
            _tick = Timer.Instance.GetTickerer(timerTickID);
        }
        //游戏结束停止更新
        if (_tick == null)
        {
            return;
        }
        // Fires once per threshold second. With timeLess 10, a remaining time of 10.05 shows the
        // tip and moves the threshold to 9.
        if (Mathf.Abs(_tick.CurrentRemainingTime - timeLess) < 0.1f)
        {
            timeLess--;
            mView.ShowTips(BOTips.TIMELESS);
        }
        timeLessNow = _tick.CurrentRemainingTime;
        // Remaining time is truncated for display, so 9.7 s shows as 9.
        mView.Text_Second.text = ((int)_tick.CurrentRemainingTime).ToString();
    }

    private void DestroyAll()
    {
    }

    public override void OnRemove()
    {
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        // Undoes InitPF: web cam off, the level's nav mesh data removed, follow camera removed,
        // and the mini-map and AR cameras set back to their earlier state.
        ARCameraController.Instance.transform.position = Vector3.zero;
        //设置摄像头关闭
        ARCameraController.Instance.SetWebCamActive(false);

        mSceneBow.GetComponent<SceneNav>().RemoveNavMeshData();

        //主相机摄像头设置还原
        Object.Destroy(PlayerCamera.gameObject.GetComponent<PersonCamera>());
        PlayerCamera.gameObject.SetActive(false);
        // Restores the default field of view of 60 and the position saved in InitPF.
        UIManager.Instance.MiniMapCamera.fieldOfView = mPlayerCameraFiew;
        UIManager.Instance.MiniMapCamera.transform.position = mMiniPositionVec;
        UIManager.Instance.ARCamera.transform.GetComponent<ARCameraController>().enabled = true;
        UIManager.Instance.ARCamera.gameObject.SetActive(true);
        base.OnRemove();

        // Removes the mediator registered as OUTOFMAZE_MEDIATOR and destroys the maze view.
        Facadex.Instance.RemoveMediator("OUTOFMAZE_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.OUTOFMAZE_VIEW);

        DestroyAll();
    }

}
