/*
 * Acts as a single scene-wide MonoBehaviour that turns player input into PureMVC notifications
 * sent through Facadex, and drives a native Android connect-and-authenticate sequence with dialogs
 * and HTTP checks. Input comes from the keyboard in CheckInput, from the on-screen trigger and
 * weapon buttons wired in Test, and from dash-separated strings passed to OnKeyValue. Held inputs
 * set a flag, and Update re-sends their notification every 0.2 seconds until the matching release
 * clears the flag. canTrigger gates nearly all of this input. The native sequence calls activity
 * methods through the cached ajo, is gated by IsOpenViewBlue, and uses isInGame to choose between
 * a modal dialog and a short fly message when something fails. The POST requests fill HallProxy
 * flags and then send the notification that moves the flow on.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using DG.Tweening;
using PureMVC.Interfaces;
using LitJson;
using UnityEngine.Networking;
using System.Text;

/// <summary>
/// Test looks up children by fixed paths under this object's transform, so the component must sit
/// on a root that has "2DRoot/OverlayUI/VirtualButton" with "TriggerBg/Trigger" and
/// "ChangeWeponBg/ChangeWepon" below it.
/// </summary>
public class ExternalConnectionScripts : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is null until this component's Awake has run, and a second instance
    /// would overwrite it.
    /// </summary>
    public static ExternalConnectionScripts Instance = null;

    /// <summary>
    /// When true, IsTestModel asks the player first, and a yes skips the native permission and
    /// device steps.
    /// </summary>
    public bool isTestModel = false;
    [HideInInspector]
    public bool isTouristModel = false;//游客模式
    /// <summary>
    /// Set only by the two callbacks of the IsTestModel dialog, and read by OpenTestVirtual and
    /// GetIsOpenTestVirtual.
    /// </summary>
    private bool isChoiceTestModel = false;//是否是测试模式

    [HideInInspector]
    public bool canTrigger = true;//打开或者关闭点击事件

    [HideInInspector]
    public bool NetWorkIsOk = false;//网络是否正常

	/// <summary>
	/// Before this is true, Bluetooth failures open a modal retry-or-quit dialog. After it is true
	/// they only show a fly message. It is set by IntoGameWait, NetworkOpen, the decided branches
	/// of NetworkOpenSuccess and SetIsGame.
	/// </summary>
	private bool isInGame = false;//是否是游戏内
	private GameObject virtualButton;
	private Button triggerBtn;
    private Transform triggerBtnPar;
	private Button changeWeponBtn;
	/// <summary>
	/// Shared by OnStand (on-screen trigger held) and the K-key block in CheckInput, and both add
	/// deltaTime to it in a frame where both are active.
	/// </summary>
	private float attackTime;//点击屏幕持续开枪
    /// <summary>
    /// Local Y of the virtual button root, captured once in Test, which SetVirtualBtnPos(true)
    /// restores; mViroriMoveY is the alternative Y used for false.
    /// </summary>
    private float mViroriY;
    private float mViroriMoveY = 166;
    private bool isPointDown;//是否点击
    [HideInInspector]
    public bool IsOpenViewBlue = false;//是否是主导导航

    /// <summary>
    /// Each flag-and-timer pair below follows one pattern: the press handler zeroes the timer and
    /// sets the flag, the matching Update method adds deltaTime and re-sends the press every 0.2 s,
    /// and the release handler clears the flag.
    /// </summary>
    private float mUpAttackTime;
    private bool mIsUp = false;//是否九格导航上面按

    private float mDownAttackTime;
    private bool mIsDown = false;//是否九格导航下面按

    private float mLeftAttackTime;
    private bool mIsLeft = false;//是否九格导航左

    private float mRightAttackTime;
    private bool mIsRight = false;//是否九格导航右

    private float mLeftUpTime;
    private bool mIsLeftUp = false;

    private float mLeftDownTime;
    private bool mIsLeftDown = false;

    private float mRightUpTime;
    private bool mIsRightUp = false;

    private float mRightDownTime;
    private bool mIsRightDown = false;

    /// <summary>
    /// The B set of four directions is cleared by Reset and by its own release handlers, but not by
    /// OnKeyUp or BluetoothDisconnect.
    /// </summary>
    private float mUpAttackTimeB;
    private bool mIsUpB = false;//是否九格导航上面按

    private float mDownAttackTimeB;
    private bool mIsDownB = false;//是否九格导航下面按

    private float mLeftAttackTimeB;
    private bool mIsLeftB = false;//是否九格导航左

    private float mRightAttackTimeB;
    private bool mIsRightB = false;//是否九格导航右

    /// <summary>
    /// Assigned in IntoGameWait, NetworkOpenFirst and NetworkOpen; the methods that handle the
    /// new-game response and GetNewGameString dereference it, so one of those three must have run
    /// first.
    /// </summary>
    private HallProxy mHallProxy;

    /// <summary>
    /// Used as v in NetworkOpenSuccess and NetworkOpenSuccessFirst, where a server value equal to
    /// 2v-1 or 2v picks the branch.
    /// </summary>
    public int versionNum = 1;//当前版本号
    /// <summary>
    /// Seeded into PlayerPrefs on first run and compared with the server's "one" value to decide
    /// whether the update button shows.
    /// </summary>
    public int versionUpdateNum = 1;//当前升级版本号
    public string gameNameIos = "GunsOfHonor";//应用名称
    public string gameNameAndroid = "ZalsaRex";//应用名称
    /// <summary>
    /// Sent as "addr" in the version request body and replaced by BluetoothAddSuccessfully.
    /// </summary>
    public string addr = "addr";//蓝牙地址
    /// <summary>
    /// Seeded into PlayerPrefs on first run and compared with the server's "three" value to decide
    /// whether the new-game button shows.
    /// </summary>
    public int newGame = 1;//新游戏上架编号

    private float attackMouseTime;//鼠标按下效果
    /// <summary>
    /// Current Android activity, cached by whichever method last fetched it; SearchBluetoothDevices
    /// and BluetoothAuthentication call through it without fetching, so InitInterface or another
    /// fetching method must run before them.
    /// </summary>
    AndroidJavaObject ajo;

    /// <summary>
    /// Invoked by ImageSaved with the result string, so it must be assigned before ImageSaved is
    /// called.
    /// </summary>
    public ImageSave ImageSaveCallBack;

    public delegate void ImageSave(string saveResut);

    //鼠标表示符
    private bool isFireMouse;

    /// <summary>
    /// True while an authentication-failure dialog is open: it stops a second dialog from stacking
    /// and stops the timeout in AuthenticationTime from reporting, and only that dialog's confirm
    /// button clears it.
    /// </summary>
    private bool isShowTime;//计算蓝牙断连提示阻塞时间

    /// <summary>
    /// True only while AuthenticationTime is waiting out its 10 seconds; SetIsOpenViewBlue reads
    /// it.
    /// </summary>
    private bool isStopGameCor;//是否已经开启了阻塞时间

    /// <summary>
    /// Persisted numbers read from or seeded into PlayerPrefs by NetworkShowNewGame, compared with
    /// the server values to decide the popups.
    /// </summary>
    private int updateGameShow = 0;//记录本地更新显示是否弹出
    private int newGameShow = 0;//记录本地右下角新游戏上架显示是否弹出
    /// <summary>
    /// Last "one" and "three" values from the new-game response, exposed by the two getters; 0
    /// until a response arrives.
    /// </summary>
    private int updateGameShowNet = 0;//记录网络是否弹出游戏更新
    private int newGameShowNet = 0;//记录网络是否弹出新游戏上架

    /// <summary>
    /// Texts from the response's "two" and "four" fields, and the combined result built by
    /// GetNewGameString.
    /// </summary>
    private string showGameUpdate = string.Empty;//记录更新游戏的信息字符串
    private string showGameNew = string.Empty;//记录新游戏的信息字符串
    private string showGameStr = string.Empty;//记录所有游戏的信息字符串

    private void Awake()
    {
        // Runs before any Start, so other components can reach this through Instance from their
        // own Start.
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Test must run first because it caches the virtual button references that every other UI
        // method here uses.
        Test();
	    Verify();
    }

    private void Verify()
    {
    }

    // Update is called once per frame
    void Update()
    {
		CheckInput ();
        OnStand();
        OnUpUpdate();
        OnDownUpdate();
        OnLeftUpdate();
        OnRightUpdate();
        OnLeftUpUpdate();
        OnLeftDwonUpdate();
        OnRightUpUpdate();
        OnRightDwonUpdate();

        OnUpBUpdate();
        OnDownBUpdate();
        OnLeftBUpdate();
        OnRightBUpdate();
    }

    /// <summary>
    /// Clears only the B set; the main directions, diagonals and trigger keep their held state.
    /// </summary>
    public void Reset()
    {
        mUpAttackTimeB = 0;
        mIsUpB = false;
    
        mDownAttackTimeB = 0;
        mIsDownB = false;
    
        mLeftAttackTimeB = 0;
        mIsLeftB = false;
    
        mRightAttackTimeB = 0;
        mIsRightB = false;
    }

    /// <summary>
    /// With canTrigger on and isPointDown held at 60 fps (deltaTime about 0.0167), the timer
    /// reaches 0.2 after 12 frames and TRIGGER_PRESSED goes out about five times a second; any
    /// overshoot is dropped because the timer resets to 0 rather than subtracting 0.2.
    /// </summary>
    private void OnStand()
    {
        if (!canTrigger)
            return;

        if (isPointDown)
        {

            attackTime += Time.deltaTime;
            if (attackTime >= 0.2f)
            {
                attackTime = 0f;
                OnTriggerPressedUpdate();
            }
        }
    }
    /// <summary>
    /// Same repeat as OnStand, but it re-enters OnUpDown, so each repeat sends ON_UP again, passes
    /// the canTrigger check again and re-zeroes the timer.
    /// </summary>
    private void OnUpUpdate()
    {
        if (!canTrigger)
            return;

        if (mIsUp)
        {

            mUpAttackTime += Time.deltaTime;
            if (mUpAttackTime >= 0.2f)
            {
                mUpAttackTime = 0f;
                OnUpDown();
            }
        }
    }

    private void OnDownUpdate()
    {
        if (!canTrigger)
            return;

        if (mIsDown)
        {

            mDownAttackTime += Time.deltaTime;
            if (mDownAttackTime >= 0.2f)
            {
                mDownAttackTime = 0f;
                OnDownDown();
            }
        }
    }

    private void OnLeftUpdate()
    {
        if (!canTrigger)
            return;

        if (mIsLeft)
        {

            mLeftAttackTime += Time.deltaTime;
            if (mLeftAttackTime >= 0.2f)
            {
                mLeftAttackTime = 0f;
                OnLeftDown();
            }
        }
    }

    private void OnRightUpdate()
    {
        if (!canTrigger)
            return;

        if (mIsRight)
        {

            mRightAttackTime += Time.deltaTime;
            if (mRightAttackTime >= 0.2f)
            {
                mRightAttackTime = 0f;
                OnRightDown();
            }
        }
    }

    /// <summary>
    /// The four diagonal loops reuse the pattern, each re-entering its own press handler so the
    /// diagonal notification is re-sent every 0.2 s.
    /// </summary>
    private void OnLeftUpUpdate()
    {
        if (!canTrigger)
            return;

        if (mIsLeftUp)
        {

            mLeftUpTime += Time.deltaTime;
            if (mLeftUpTime >= 0.2f)
            {
                mLeftUpTime = 0f;
                OnLeftUpDown();
            }
        }
    }

    private void OnLeftDwonUpdate()
    {
        if (!canTrigger)
            return;

        if (mIsLeftDown)
        {

            mLeftDownTime += Time.deltaTime;
            if (mLeftDownTime >= 0.2f)
            {
                mLeftDownTime = 0f;
                OnLeftUnderDown();
            }
        }
    }

    private void OnRightUpUpdate()
    {
        if (!canTrigger)
            return;

        if (mIsRightUp)
        {

            mRightUpTime += Time.deltaTime;
            if (mRightUpTime >= 0.2f)
            {
                mRightUpTime = 0f;
                OnRightUpDown();
            }
        }
    }

    private void OnRightDwonUpdate()
    {
        if (!canTrigger)
            return;

        if (mIsRightDown)
        {

            mRightDownTime += Time.deltaTime;
            if (mRightDownTime >= 0.2f)
            {
                mRightDownTime = 0f;
                OnRightUnderDown();
            }
        }
    }

    /// <summary>
    /// The B loops repeat the same scheme for the second direction set driven by I, J, K and L.
    /// </summary>
    private void OnUpBUpdate()
    {
        if (!canTrigger)
            return;

        if (mIsUpB)
        {

            mUpAttackTimeB += Time.deltaTime;
            if (mUpAttackTimeB >= 0.2f)
            {
                mUpAttackTimeB = 0f;
                OnUpDownB();
            }
        }
    }

    private void OnDownBUpdate()
    {
        if (!canTrigger)
            return;

        if (mIsDownB)
        {

            mDownAttackTimeB += Time.deltaTime;
            if (mDownAttackTimeB >= 0.2f)
            {
                mDownAttackTimeB = 0f;
                OnDownDownB();
            }
        }
    }

    private void OnLeftBUpdate()
    {
        if (!canTrigger)
            return;

        if (mIsLeftB)
        {

            mLeftAttackTimeB += Time.deltaTime;
            if (mLeftAttackTimeB >= 0.2f)
            {
                mLeftAttackTimeB = 0f;
                OnLeftDownB();
            }
        }
    }

    private void OnRightBUpdate()
    {
        if (!canTrigger)
            return;

        if (mIsRightB)
        {

            mRightAttackTimeB += Time.deltaTime;
            if (mRightAttackTimeB >= 0.2f)
            {
                mRightAttackTimeB = 0f;
                OnRightDownB();
            }
        }
    }

    /// <summary>
    /// Transform.Find returns null for a missing path, so a renamed child throws when .gameObject
    /// or GetComponent is read on the result. Both button parents start hidden, and only
    /// OpenTestVirtual shows them again.
    /// </summary>
    private void Test()
    {
		virtualButton = transform.Find ("2DRoot/OverlayUI/VirtualButton").gameObject;
		mViroriY = virtualButton.transform.localPosition.y;

		triggerBtn = virtualButton.transform.Find ("TriggerBg/Trigger").GetComponent<Button> ();
        triggerBtn.transform.parent.gameObject.SetActive(false);
		changeWeponBtn = virtualButton.transform.Find ("ChangeWeponBg/ChangeWepon").GetComponent<Button>();
        changeWeponBtn.transform.parent.gameObject.SetActive(false);

		// The trigger uses separate down and up listeners so that holding it keeps isPointDown
		// true for OnStand, while the weapon button uses onClick and so only ever sends
		// CHANGE_WEAPON, never CHANGE_WEAPON_UP.
		EventTriggerListener.Get (triggerBtn.gameObject).onDown = OnTriggerPressedDown;
		EventTriggerListener.Get (triggerBtn.gameObject).onUp = OnTriggerPressedUp;

		changeWeponBtn.onClick.AddListener (OnChangeWeaponDown);

		virtualButton.gameObject.SetActive (true);
    }

    /// <summary>
    /// Changes only the local Y and keeps X and Z: true goes back to the Y captured in Test, false
    /// moves to mViroriMoveY (166).
    /// </summary>
    public void SetVirtualBtnPos(bool isOri)
    {
        if (isOri)
        {
            virtualButton.transform.localPosition = new Vector3(virtualButton.transform.localPosition.x, mViroriY, virtualButton.transform.localPosition.z);
        }
        else
        {
            virtualButton.transform.localPosition = new Vector3(virtualButton.transform.localPosition.x, mViroriMoveY, virtualButton.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Has no effect unless the player said yes in the IsTestModel dialog, so outside that mode the
    /// buttons stay hidden.
    /// </summary>
    public void OpenTestVirtual(bool changeWepon, bool trigger)
    {
        if (isChoiceTestModel)
        {
            changeWeponBtn.transform.parent.gameObject.SetActive(changeWepon);
            triggerBtn.transform.parent.gameObject.SetActive(trigger);
        }
    }

    public bool GetIsOpenTestVirtual()
    {
        return isChoiceTestModel;
    }

	//公共方法
	private void CheckInput ()
	{
       // On the first frame of a K press both GetKey and GetKeyDown are true, so attackTime grows
       // and TRIGGER_PRESSED is sent at once, then every 0.2 s while K is held. Releasing K sends
       // TRIGGER_PRESSED_UP.
       Editor();
        if (Input.GetKey(KeyCode.K))
        {
            attackTime += Time.deltaTime;
            if (attackTime >= 0.2f)
            {
                attackTime = 0f;
                OnTriggerPressedUpdate();
            }
        }
        if (Input.GetKeyDown(KeyCode.K))
        {
            OnTriggerPressedUpdate();
        }
        if (Input.GetKeyUp(KeyCode.K))
        {
            OnTriggerPressedUp();
        }

        if (Input.GetKeyDown(KeyCode.N))
        {
            OnChangeWeaponDown();
        }
        if (Input.GetKeyUp(KeyCode.N))
        {
            OnChangeWeaponUp();
        }

        // WASD drive the main directions, IJKL the B set, and Q, E, Z and C the four diagonals,
        // each press paired with its release handler below.
        if (Input.GetKeyDown(KeyCode.W))
        {
            OnUpDown();
        }
        if (Input.GetKeyDown(KeyCode.A))
        {
            OnLeftDown();
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            OnDownDown();
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            OnRightDown();
        }

        if (Input.GetKeyDown(KeyCode.I))
        {
            OnUpDownB();
        }
        if (Input.GetKeyDown(KeyCode.J))
        {
            OnLeftDownB();
        }
        // K is read a second time here, so the same key also presses and releases the B down
        // direction.
        if (Input.GetKeyDown(KeyCode.K))
        {
            OnDownDownB();
        }
        if (Input.GetKeyDown(KeyCode.L))
        {
            OnRightDownB();
        }



        if (Input.GetKeyUp(KeyCode.W))
        {
            OnUpUp();
        }
        if (Input.GetKeyUp(KeyCode.A))
        {
            OnLeftUp();
        }
        if (Input.GetKeyUp(KeyCode.S))
        {
            OnDownUp();
        }
        if (Input.GetKeyUp(KeyCode.D))
        {
            OnRightUp();
        }

        if (Input.GetKeyUp(KeyCode.I))
        {
            OnUpUpB();
        }
        if (Input.GetKeyUp(KeyCode.J))
        {
            OnLeftUpB();
        }
        if (Input.GetKeyUp(KeyCode.K))
        {
            OnDownUpB();
        }
        if (Input.GetKeyUp(KeyCode.L))
        {
            OnRightUpB();
        }



        if (Input.GetKeyDown(KeyCode.M))
        {
            OnChangeBulletDown();
        }
        if (Input.GetKeyUp(KeyCode.M))
        {
            OnChangeBulletUp();
        }

        if (Input.GetKeyDown(KeyCode.B))
        {
            OnChangeViewDown();
        }
        if (Input.GetKeyUp(KeyCode.B))
        {
            OnChangeViewUp();
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            OnJumpDown();
        }
        if (Input.GetKeyUp(KeyCode.Space))
        {
            OnJumpUp();
        }

        if (Input.GetKeyDown(KeyCode.V))
        {
            OnSquatDown();
        }
        if (Input.GetKeyUp(KeyCode.V))
        {
            OnSquatUp();
        }

        if (Input.GetKeyDown(KeyCode.Q))
        {
            OnLeftUpDown();
        }
        if (Input.GetKeyUp(KeyCode.Q))
        {
            OnLeftUpUp();
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            OnRightUpDown();
        }
        if (Input.GetKeyUp(KeyCode.E))
        {
            OnRightUpUp();
        }

        if (Input.GetKeyDown(KeyCode.Z))
        {
            OnLeftUnderDown();
        }
        if (Input.GetKeyUp(KeyCode.Z))
        {
            OnLeftUnderUp();
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            OnRightUnderDown();
        }
        if (Input.GetKeyUp(KeyCode.C))
        {
            OnRightUnderUp();
        }
    }

    /// <summary>
    /// Stores the flag that Editor reads each frame from CheckInput.
    /// </summary>
    public void SetMouseFire(bool isFireM)
    {
        isFireMouse = isFireM;
    }

    private void Editor()
    {
        if(isFireMouse)
        {
        }
        else { }
    }


    #region 外部调用判断权限方法

    /// <summary>
    /// Fetches the current activity through UnityPlayer, caches it in ajo and calls its
    /// OpenCameraAuthority method.
    /// </summary>
    public void OpenCameraAuthority()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        ajo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        ajo.Call("OpenCameraAuthority");
    }

#endregion



    /// <summary>
    /// Starts the native chain by calling the activity's Authority method; the chain goes on when
    /// AuthorityGetSuccessfully or AuthorityGetFailed is called. It also refreshes ajo for the
    /// later calls that do not fetch it.
    /// </summary>
    public void InitInterface()
    {
        if (!IsOpenViewBlue)
        {
            return;
        }

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        ajo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        ajo.Call("Authority");
    }

    /// <summary>
    /// Invoke finds the target by its string name, so renaming IntoGameWait would make this do
    /// nothing without any compile error.
    /// </summary>
    private void IntoGame()
    {
        Invoke("IntoGameWait", 2f);
    }

    /// <summary>
    /// Same steps as NetworkOpen, run two seconds after the test-mode confirm: fetch the proxy,
    /// allow the game, vibrate, send CONNECT_DEVICES_SUCCESSFULLY and mark the session as in game.
    /// </summary>
    private void IntoGameWait()
    {
        mHallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        mHallProxy.isOpenGame = true;

        FxAudioSystem.Instance.Vibrate();
        Facadex.Instance.SendNotification("CONNECT_DEVICES_SUCCESSFULLY");
        isInGame = true;
    }

    /// <summary>
    /// 判断是测试模式还是正常模式
    /// </summary>
    public void IsTestModel()
    {
        // With isTestModel set, confirm records the choice and enters the game after 2 s without
        // any native call, and cancel falls back to the normal InitInterface path.
        if (isTestModel)
        {
            DialogView mDialogView = UIManager.Instance.ShowUI(UIViewID.DIALOG_WINDOW) as DialogView;
            DialogVO dVO = new DialogVO
            {
                title = GameMgr.Instance.GetLanguage("title"),
                content = GameMgr.Instance.GetLanguage("isConectBlue"),
                dialogType = DialogVO.DialogType.CONFIRM,
                confirmBtnStr = GameMgr.Instance.GetLanguage("btnYesStr"),
                cancelBtnStr = GameMgr.Instance.GetLanguage("btnNoStr"),
                confirmCallBack = () =>
                {
                    isChoiceTestModel = true;
                    IntoGame();
                },
                cancelCallBack = () =>
                {
                    isChoiceTestModel = false;
                    InitInterface();
                }
            };
            mDialogView.VO = dVO;
        }
        else
        {
            InitInterface();
        }
    }

    //权限获取成功
    public void AuthorityGetSuccessfully(string str)
    {
        // The string argument is not read; success moves straight on to the device search.
        if (!IsOpenViewBlue)
        {
            return;
        }

        SearchBluetoothDevices();
    }

    //权限获取失败
    public void AuthorityGetFailed(string str)
    {
        if (!IsOpenViewBlue)
        {
            return;
        }

        // Confirm retries by failure kind: "location_fail" asks for the GPS permission, and any
        // other value repeats the whole Authority request. Cancel quits the application.
        DialogView mDialogView = UIManager.Instance.ShowUI(UIViewID.DIALOG_WINDOW) as DialogView;
        DialogVO dVO = new DialogVO
        {
            content = GameMgr.Instance.GetLanguage("authorityGetFailed"),
            dialogType = DialogVO.DialogType.CONFIRM,
            confirmCallBack = ()=> 
            {
                if(str == "location_fail")
                {
                    GpsAuthority();
                }
                else
                {
                    InitInterface();
                }
            },
            cancelCallBack = ()=> 
            {
                Application.Quit();
            }
        };
        mDialogView.VO = dVO;
    }

    //GPS权限查看
    public void GpsAuthority()
    {
        if (!IsOpenViewBlue)
        {
            return;
        }

        // Refetches the activity and calls its GpsAuthority method; a later success or failure
        // comes back through the authority callbacks.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        ajo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        ajo.Call("GpsAuthority");
    }

    //搜索蓝牙设备
    public void SearchBluetoothDevices()
    {
        if (!IsOpenViewBlue)
        {
            return;
        }

        // Uses the cached ajo rather than fetching it, so an earlier call such as InitInterface
        // must have set it or this throws.
        ajo.Call("ToSearchBluetoothDevices");
    }

    //已连接蓝牙设备
    public void BluetoothConnectSuccessfully()
    {
        if (!IsOpenViewBlue)
        {
            return;
        }

        // A completed connection goes straight on to authentication.
        BluetoothAuthentication();
    }

    //搜索蓝牙设备失败
    public void BluetoothSearchFailed(string str)
    {
        if (!IsOpenViewBlue)
        {
            return;
        }

        // Before entering the game the player must retry the search or quit. Once in game only a
        // fly message shows and no retry is started. The argument is not read.
        if (!isInGame)
        {
            DialogView mDialogView = UIManager.Instance.ShowUI(UIViewID.DIALOG_WINDOW) as DialogView;
            DialogVO dVO = new DialogVO
            {
                content = GameMgr.Instance.GetLanguage("bluetoothSearchFailed"),
                dialogType = DialogVO.DialogType.CONFIRM,
                confirmCallBack = () =>
                {
                    SearchBluetoothDevices();
                },
                cancelCallBack = () =>
                {
                    Application.Quit();
                }
            };
            mDialogView.VO = dVO;
        }
        else
        {
            UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("bluetoothSearchFailedInGame"));
        }
    }

    //连接蓝牙设备失败
    public void BluetoothConnectFailed(string str)
    {
        if (!IsOpenViewBlue)
        {
            return;
        }

        // Handled exactly like a failed search: before the game a retry-or-quit dialog that
        // searches again, in game only a fly message.
        if (!isInGame)
        {
            DialogView mDialogView = UIManager.Instance.ShowUI(UIViewID.DIALOG_WINDOW) as DialogView;
            DialogVO dVO = new DialogVO
            {
                content = GameMgr.Instance.GetLanguage("bluetoothConnectFailed"),
                dialogType = DialogVO.DialogType.CONFIRM,
                confirmCallBack = () =>
                {
                    SearchBluetoothDevices();
                },
                cancelCallBack = () =>
                {
                    Application.Quit();
                }
            };
            mDialogView.VO = dVO;
        }
        else
        {
            UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("bluetoothConnectFailedInGame"));
        }
    }

    //已连接蓝牙设备
    public void BluetoothAuthentication()
    {
        if (!IsOpenViewBlue)
        {
            return;
        }

        // Before the game it shows the success message and asks the activity to authenticate
        // through the cached ajo. In game it only shows the message and makes no native call.
        if (!isInGame)
        {
            UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("bluetoothSuccessfully"));
            ajo.Call("ToBluetoothAuthentication");
        }
        else
        {
            UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("bluetoothSuccessfully"));
        }
    }

    //超过十秒提示连接超时，弹窗关闭时暂停阻塞
    IEnumerator AuthenticationTime()
    {
        // Waits 10 seconds and reports "ble_Authentication_time_fail" only if the gate is still
        // open, the session is not in game and no failure dialog is showing.
        isStopGameCor = true;
        yield return new WaitForSeconds(10);
        if (IsOpenViewBlue && !isInGame && !isShowTime)
        {
            BluetoothAuthenticationFailed("ble_Authentication_time_fail");
        }
        isStopGameCor = false;
    }

    /// <summary>
    /// Closing the gate makes every native callback above a no-op. If the 10-second wait is
    /// pending, it also calls GameMgr.StopGameCoroutine with an AuthenticationTime enumerator.
    /// </summary>
    public void SetIsOpenViewBlue(bool isOpen)
    {
        IsOpenViewBlue = isOpen;
        if(!IsOpenViewBlue && isStopGameCor)
        {
            GameMgr.instance.StopGameCoroutine(AuthenticationTime());
        }
    }

    //鉴权成功
    public void BluetoothAuthenticationSuccessfully()
    {
        if (!IsOpenViewBlue)
        {
            return;
        }

        NetworkOpen();
    }

    public void BluetoothAddSuccessfully(string add)
    {
        // The address is stored before the gate check, so it reaches the "addr" field of later
        // version requests even while the gate is closed.
        this.addr = add;
        if (!IsOpenViewBlue)
        {
            return;
        }

        NetworkOpen();
    }

    /// <summary>
    /// 返回是否显示游戏更新
    /// </summary>
    /// <returns></returns>
    public int GetUpdateGameShowNet()
    {
        return updateGameShowNet;
    }

    /// <summary>
    /// 返回是否显示新游戏上架
    /// </summary>
    /// <returns></returns>
    public int GetNewGameShowNet()
    {
        return newGameShowNet;
    }

    /// <summary>
    /// 获取是否显示游戏更新和新游戏上架
    /// </summary>
    public void NetworkShowNewGame()
    {
        
        /********************************本地缓存操作******************************/
        if (PlayerPrefs.HasKey("UPDATESHOW"))
        {
            updateGameShow = PlayerPrefs.GetInt("UPDATESHOW");
        }
        else
        {
            updateGameShow = versionUpdateNum;
            PlayerPrefs.SetInt("UPDATESHOW", versionUpdateNum);
        }
        if (PlayerPrefs.HasKey("UPDATENEWGAME"))
        {
            newGameShow = PlayerPrefs.GetInt("UPDATENEWGAME");
        }
        else
        {
            newGameShow = newGame;
            PlayerPrefs.SetInt("UPDATENEWGAME", newGame);
        }

        /********************************网络获取操作******************************/
        StartCoroutine(GetNewGame());
    }

    /// <summary>
    /// Builds a JSON body with "plat" 0, the current language number and the Android game name,
    /// then POSTs it and waits for the reply.
    /// </summary>
    IEnumerator GetNewGame()
    {
        StringBuilder sb = new StringBuilder();
        //创建JsonWriter对象
        JsonWriter writer = new JsonWriter(sb);

        int language = GameMgr.instance.GetLanguageInt();

        writer.WriteObjectStart();
        writer.WritePropertyName("plat");
        writer.Write(0);
        writer.WritePropertyName("language");
        writer.Write(language);
        writer.WritePropertyName("name");
        writer.Write(gameNameAndroid);
        writer.WriteObjectEnd();

        UnityWebRequest www = new UnityWebRequest("https://service.example:6443/game/upgrade", UnityWebRequest.kHttpVerbPOST);
        byte[] bodyRaw = Encoding.UTF8.GetBytes(sb.ToString());
        www.uploadHandler = (UploadHandler)new UploadHandlerRaw(bodyRaw);
        www.downloadHandler = (DownloadHandler)new DownloadHandlerBuffer();
        www.SetRequestHeader("Content-Type", "application/json");
        // isError covers transport failures only; an HTTP error status still lands in the else
        // branch, where a body that is not JSON makes JsonMapper.ToObject throw, which ends the
        // coroutine before Dispose and before any notification.
        yield return www.Send();
        if (www.isError)
        {
            NetworkShowNewGameFail(www.error);
        }
        else
        {
            JsonData jd = JsonMapper.ToObject(www.downloadHandler.text);
            NetworkShowNewGameSuccess(jd);
        }
        www.Dispose();
    }

    /// <summary>
    /// 发送信息给服务器并且获取数据成功
    /// </summary>
    private void NetworkShowNewGameSuccess(JsonData jd)
    {
        int status = (int)jd["one"];
        updateGameShowNet = status;
        showGameUpdate = (string)jd["two"];
        int newStatus = (int)jd["three"];
        newGameShowNet = newStatus;
        showGameNew = (string)jd["four"];

        // If the server number is higher but the name list is empty, neither branch runs, so
        // isOpenNewGame keeps its earlier value; the same holds for isOpenNewGameBtn below.
        if (newGameShow < newStatus && showGameNew != string.Empty)
        {
            mHallProxy.isOpenNewGame = true;
        }
        else if (newGameShow >= newStatus)
        {
            mHallProxy.isOpenNewGame = false;
        }

        // Example: stored update number 1 and server "one" 2 give 1 < 2, so the update popup
        // opens; with versionUpdateNum also 1, the update button shows too.
        if(updateGameShow < status)
        {
            mHallProxy.isOpenUpdate = true;
        }
        else if(updateGameShow >= status)
        {
            mHallProxy.isOpenUpdate = false;
        }

        if (versionUpdateNum < status)
        {
            mHallProxy.isOpenUpdateBtn = true;
        }
        else if (versionUpdateNum >= status)
        {
            mHallProxy.isOpenUpdateBtn = false;
        }

        if (newGame < newStatus && showGameNew != string.Empty)
        {
            mHallProxy.isOpenNewGameBtn = true;
        }
        else if (newGame >= newStatus)
        {
            mHallProxy.isOpenNewGameBtn = false;
        }

        //发送通知进入游戏
        Facadex.Instance.SendNotification("CONNECT_DEVICES_SUCCESSFULLY_INTOGAME");
    }

    /// <summary>
    /// 发送信息给服务器并且获取数据失败
    /// </summary>
    private void NetworkShowNewGameFail(string xSt)
    {
        // The button flags are not touched, so they keep any values set by an earlier success.
        mHallProxy.isOpenUpdate = false;
        mHallProxy.isOpenNewGame = false;

        //发送通知进入游戏
        Facadex.Instance.SendNotification("CONNECT_DEVICES_SUCCESSFULLY_INTOGAME");
    }

    /// <summary>
    /// 返回游戏更新和新游戏上架的拼接字符串
    /// </summary>
    /// <returns></returns>
    public string GetNewGameString()
    {
        string str = string.Empty;

        // Example: "a--b" splits into "a", "", "b"; the empty piece is skipped and str becomes
        // ,"a","b" with a leading comma, which is appended right after the localized prefix text.
        if(showGameNew != null)
        {
            string[] num = showGameNew.Split(new char[1] { '-' });

            for (int i = 0; i < num.Length; i++)
            {
                if (num[i] != null && num[i] != string.Empty)
                {
                    str = str + ",\"" + num[i] + "\"";
                }
            }
        }

        // The result depends on the two button flags set by NetworkShowNewGameSuccess; when both
        // are false none of the branches runs and the previous showGameStr, empty at first, is
        // returned.
        if(mHallProxy.isOpenNewGameBtn && mHallProxy.isOpenUpdateBtn)
        {
            if(str != string.Empty)
            {
                showGameStr = showGameUpdate + GameMgr.instance.GetLanguage("UpdateNewGameShowStr") + str;
            }
            else
            {
                showGameStr = showGameUpdate;
            }
        }
        else if(mHallProxy.isOpenNewGameBtn && !mHallProxy.isOpenUpdateBtn)
        {
            if (str != string.Empty)
            {
                showGameStr = GameMgr.instance.GetLanguage("UpdateNewGameShowStr") + str;
            }
            else
            {
                showGameStr = string.Empty;
            }
        }
        else if(!mHallProxy.isOpenNewGameBtn && mHallProxy.isOpenUpdateBtn)
        {
            showGameStr = showGameUpdate;
        }

        return showGameStr;
    }

    /// <summary>
    /// 进入新游戏图标状态有用
    /// </summary>
    public void NetworkNewGameOk()
    {

    }

    //网络检测
    public void NetworkOpenFirst()
    {
        // Only fetches the hall proxy so that later methods can dereference mHallProxy.
        mHallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
    }

    IEnumerator GetVersionFirst()
    {
        // The body carries the stored address, a fixed "ver" of 1 rather than versionNum, and the
        // iOS game name; the reply goes to NetworkOpenSuccessFirst or NetworkOpenFailFirst.
        StringBuilder sb = new StringBuilder();
        //创建JsonWriter对象
        JsonWriter writer = new JsonWriter(sb);
        
        writer.WriteObjectStart();
        writer.WritePropertyName("addr");
        writer.Write(addr);
        writer.WritePropertyName("ver");
        writer.Write(1);
        writer.WritePropertyName("name");
        writer.Write(gameNameIos); 
        writer.WriteObjectEnd();

        StringBuilder stringJs = sb;
        UnityWebRequest www = new UnityWebRequest("https://service.example:6443/game/mac", UnityWebRequest.kHttpVerbPOST);
        byte[] bodyRaw = Encoding.UTF8.GetBytes(sb.ToString());
        www.uploadHandler = (UploadHandler)new UploadHandlerRaw(bodyRaw);
        www.downloadHandler = (DownloadHandler)new DownloadHandlerBuffer();
        www.SetRequestHeader("Content-Type", "application/json");
        yield return www.Send();
        if (www.isError)
        {
            NetworkOpenFailFirst(www.error);
        }
        else
        {
            byte[] responseData = www.downloadHandler.data;
            JsonData jd = JsonMapper.ToObject(www.downloadHandler.text);
            NetworkOpenSuccessFirst(jd);
        }
        www.Dispose();
    }

    /// <summary>
    /// 发送信息给服务器并且获取数据成功
    /// </summary>
    private void NetworkOpenSuccessFirst(JsonData jd)
    {
        // Marked as reachable as soon as a reply parses, before any field is read, so it stays
        // true even if a later cast throws.
        NetWorkIsOk = true;
        int status = (int)jd["one"];
        int aV = (int)jd["two"];
        int baV = (int)jd["three"];
        int version = versionNum;

        // "three" equal to 2 closes the game whatever the other fields say.
        if (baV == 2)
        {
            mHallProxy.isOpenGame = false;
            Facadex.Instance.SendNotification("NETWORK_SUCCESSFULLY");
        }
        else
        {
            if (status == 1 && baV != 2)
            {

                // Example with versionNum 1: "two" equal to 1 (2v-1) closes the game, while 2 (2v)
                // or any other value opens it.
                if (aV == version * 2 - 1)
                {
                    mHallProxy.isOpenGame = false;
                    Facadex.Instance.SendNotification("NETWORK_SUCCESSFULLY");
                }
                else if (aV == version * 2)
                {
                    mHallProxy.isOpenGame = true;
                    Facadex.Instance.SendNotification("NETWORK_SUCCESSFULLY");
                }
                else
                {
                    mHallProxy.isOpenGame = true;
                    Facadex.Instance.SendNotification("NETWORK_SUCCESSFULLY");
                }

            }
            else if (status == 2 && baV != 2)
            {
                mHallProxy.isOpenGame = false;
                Facadex.Instance.SendNotification("NETWORK_SUCCESSFULLY");
            }
        }
    }

    /// <summary>
    /// 发送信息给服务器并且获取数据失败
    /// </summary>
    private void NetworkOpenFailFirst(string xSt)
    {
        // Only the failure notification goes out; the proxy flags are left as they were.
        Facadex.Instance.SendNotification("NETWORK_FAIL");
        NetWorkIsOk = false;
    }

    //网络检测
    public void NetworkOpen()
    {
        // Opens the game without waiting for any server reply and marks the session as in game, so
        // later Bluetooth failures show only fly messages.
        mHallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        mHallProxy.isOpenGame = true;

        FxAudioSystem.Instance.Vibrate();
        Facadex.Instance.SendNotification("CONNECT_DEVICES_SUCCESSFULLY");
        isInGame = true;
    }

    IEnumerator GetVersion()
    {
        // Same request as GetVersionFirst, but its reply goes to NetworkOpenSuccess or
        // NetworkOpenFail, which drive the connected-device flow.
        StringBuilder sb = new StringBuilder();
        //创建JsonWriter对象
        JsonWriter writer = new JsonWriter(sb);
        
        writer.WriteObjectStart();
        writer.WritePropertyName("addr");
        writer.Write(addr);
        writer.WritePropertyName("ver");
        writer.Write(1);
        writer.WritePropertyName("name");
        writer.Write(gameNameIos);
        writer.WriteObjectEnd();

        StringBuilder stringJs = sb;
        UnityWebRequest www = new UnityWebRequest("https://service.example:6443/game/mac", UnityWebRequest.kHttpVerbPOST);
        byte[] bodyRaw = Encoding.UTF8.GetBytes(sb.ToString());
        www.uploadHandler = (UploadHandler)new UploadHandlerRaw(bodyRaw);
        www.downloadHandler = (DownloadHandler)new DownloadHandlerBuffer();
        www.SetRequestHeader("Content-Type", "application/json");
        yield return www.Send();
        if (www.isError)
        {
            NetworkOpenFail(www.error);
        }
        else
        {
            byte[] responseData = www.downloadHandler.data;
            JsonData jd = JsonMapper.ToObject(www.downloadHandler.text);
            NetworkOpenSuccess(jd);
        }
        www.Dispose();
    }

    /// <summary>
    /// 发送信息给服务器并且获取数据成功
    /// </summary>
    private void NetworkOpenSuccess(JsonData jd)
    {
        // Uses the same decision table as NetworkOpenSuccessFirst, but each decided branch also
        // vibrates, sends CONNECT_DEVICES_SUCCESSFULLY and sets isInGame. Like
        // NetworkShowNewGameSuccess, it relies on mHallProxy having been fetched earlier.
        int status = (int)jd["one"];
        int aV = (int)jd["two"];
        int baV = (int)jd["three"];
        int version = versionNum;

        if(baV == 2)
        {
            mHallProxy.isOpenGame = false;
            FxAudioSystem.Instance.Vibrate();
            Facadex.Instance.SendNotification("CONNECT_DEVICES_SUCCESSFULLY");
            isInGame = true;
        }
        else
        {
            if (status == 1 && baV != 2)
            {

                if (aV == version * 2 - 1)
                {
                    mHallProxy.isOpenGame = false;
                    FxAudioSystem.Instance.Vibrate();
                    Facadex.Instance.SendNotification("CONNECT_DEVICES_SUCCESSFULLY");
                    isInGame = true;
                }
                else if (aV == version * 2)
                {
                    mHallProxy.isOpenGame = true;
                    FxAudioSystem.Instance.Vibrate();
                    Facadex.Instance.SendNotification("CONNECT_DEVICES_SUCCESSFULLY");
                    isInGame = true;
                }
                else
                {
                    mHallProxy.isOpenGame = true;
                    FxAudioSystem.Instance.Vibrate();
                    Facadex.Instance.SendNotification("CONNECT_DEVICES_SUCCESSFULLY");
                    isInGame = true;
                }

            }
            else if (status == 2 && baV != 2)
            {
                mHallProxy.isOpenGame = false;
                FxAudioSystem.Instance.Vibrate();
                Facadex.Instance.SendNotification("CONNECT_DEVICES_SUCCESSFULLY");
                isInGame = true;
            }
        }
    }

    /// <summary>
    /// 发送信息给服务器并且获取数据失败
    /// </summary>
    private void NetworkOpenFail(string xSt)
    {
        string str = string.Empty;
        
        str = GameMgr.Instance.GetLanguage("blueNetworkFailed");

        // Confirm retries through BluetoothAuthenticationSuccessfully, which returns without doing
        // anything if the gate has closed since. Cancel quits.
        DialogView mDialogView = UIManager.Instance.ShowUI(UIViewID.DIALOG_WINDOW) as DialogView;
        DialogVO dVO = new DialogVO
        {
            content = str,
            dialogType = DialogVO.DialogType.CONFIRM,
            confirmCallBack = () =>
            {
                BluetoothAuthenticationSuccessfully();
            },
            cancelCallBack = () =>
            {
                Application.Quit();
            }
        };
        mDialogView.VO = dVO;
    }

    /// <summary>
    /// 鉴权失败
    /// </summary>
    public void BluetoothAuthenticationFailed(string str)
    {
        if (!IsOpenViewBlue)
        {
            return;
        }

        string addStr = string.Empty;
        // The dialog opens only before entering the game and when none is already showing. An
        // unknown code leaves the content empty, and its confirm then only clears isShowTime.
        if (!isInGame && !isShowTime)
        {
            isShowTime = true;
            DialogView mDialogView = UIManager.Instance.ShowUI(UIViewID.DIALOG_WINDOW) as DialogView;
            if (str == "ble_Authentication_fail")
            {
                addStr = GameMgr.Instance.GetLanguage("blueAuthenticationFailed");
            }
            else if (str == "ble_Authentication_network_fail")
            {
                addStr = GameMgr.Instance.GetLanguage("blueNetworkFailed");
            }
            else if (str == "ble_Authentication_time_fail")
            {
                addStr = GameMgr.Instance.GetLanguage("blueNetworkTimeFailed");
            }
            DialogVO dVO = new DialogVO
            {
                content = addStr,
                dialogType = DialogVO.DialogType.CONFIRM,
                confirmCallBack = () =>
                {
                    // Retry by code: a plain authentication failure or a timeout searches for
                    // devices again, while a network failure repeats only the authentication call.
                    if (str == "ble_Authentication_fail")
                    {
                        SearchBluetoothDevices();
                    }
                    else if (str == "ble_Authentication_network_fail")
                    {
                        BluetoothAuthentication();
                    }
                    else if (str == "ble_Authentication_time_fail")
                    {
                        SearchBluetoothDevices();
                    }
                    isShowTime = false;
                },
                cancelCallBack = () =>
                {
                    Application.Quit();
                }
            };
            mDialogView.VO = dVO;
        }
        else
        {
            // In game, or while a dialog is already open, a timeout code matches neither branch
            // and the fly message gets an empty string.
            if (str == "ble_Authentication_fail")
            {
                addStr = GameMgr.Instance.GetLanguage("blueAuthenticationFailed");
            }
            else if (str == "ble_Authentication_network_fail")
            {
                addStr = GameMgr.Instance.GetLanguage("blueNetworkFailed");
            }
            UIManager.Instance.AddFlyMsg(addStr);
        }
    }

    public void ImageSaved(string saveResult)
    {
        // Throws NullReferenceException if no callback has been assigned.
        ImageSaveCallBack(saveResult);
    }

    public void ScanSavedPhoto(string path)
    {
        // Refetches the activity and passes the path to its ScanFile method.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        ajo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        ajo.Call("ScanFile", path);
    }

    /// <summary>
    /// 蓝牙断连
    /// </summary>
    public void BluetoothDisconnect(string str)
    {
        if (!IsOpenViewBlue)
        {
            return;
        }

        // Clears the trigger, the four main directions and the four diagonals so their repeat
        // loops stop after the link drops.
        isPointDown = false;
        mIsUp = false;
        mIsDown = false;
        mIsLeft = false;
        mIsRight = false;
        mIsLeftUp = false;
        mIsLeftDown = false;
        mIsRightUp = false;
        mIsRightDown = false;
        // No release notifications are sent here, so listeners that track held state get only this
        // fly message.
        UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("BluetoothDisconnect"));
    }

    public void BackBlueQuit()
    {

    }

    /// <summary>
    /// IOS保存外部相机图片到相册
    /// </summary>
    public void SaveExterPhotoAlubm(string Path_save)
    {
    }

    public void SetIsGame(bool isGame)
    {
        // Lets other code switch failure reporting between modal dialogs and fly messages.
        isInGame = isGame;
    }

    /// <summary>
    /// 开启或关闭监听程序-用于进入回到界面
    /// </summary>
    /// <param name="isTrue"></param>
    public void BackHall(bool isTrue)
    {
        // Setting true marks the trigger and the four main directions as held, so while canTrigger
        // is on Update re-sends TRIGGER_PRESSED, ON_UP, ON_DOWN, ON_LEFT and ON_RIGHT every 0.2 s;
        // the timers keep their old values, so the first repeat may come sooner.
        isPointDown = isTrue;
        mIsUp = isTrue;
        mIsDown = isTrue;
        mIsLeft = isTrue;
        mIsRight = isTrue;
    }

    /// <summary>
    /// Sends one TRIGGER_PRESSED at once and starts the repeat. The flag is set even when
    /// canTrigger is off, so repeats begin as soon as input is turned back on.
    /// </summary>
    public void OnTriggerDown()
    {
        isPointDown = true;
        attackTime = 0f;
        OnTriggerPressedUpdate();
    }

    /// <summary>
    /// When input is off nothing changes here, unlike OnTriggerDown; the repeat path in OnStand
    /// sends the next press after 0.2 s.
    /// </summary>
    public void OnTriggerPressedDown()
    {
        if (!canTrigger)
            return;

        attackTime = 0f;
        isPointDown = true;
        Facadex.Instance.SendNotification("TRIGGER_PRESSED");

    }

    public void OnTriggerPressedUp()
    {
        if (!canTrigger)
            return;

        // Clearing the flag stops OnStand; the timer reset makes the next press start a full
        // interval from zero.
        isPointDown = false;
        attackTime = 0f;
        Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
    }

    /// <summary>
    /// Stops the trigger repeat without any notification and regardless of canTrigger.
    /// </summary>
    public void OnTriggerPressedLoadingUp()
    {
        isPointDown = false;
        attackTime = 0f;
    }

    /// <summary>
    /// A single press with no state change, shared by the repeat loops and the K key.
    /// </summary>
    public void OnTriggerPressedUpdate()
    {
        if (!canTrigger)
            return;

        Facadex.Instance.SendNotification("TRIGGER_PRESSED");
    }


    public void OnTriggerUp()
    {
        // Cleared before the canTrigger check so that the repeat stops even while input is off;
        // this release sends KEY_UP rather than TRIGGER_PRESSED_UP.
        isPointDown = false;

        if (!canTrigger)
            return;

        Facadex.Instance.SendNotification("KEY_UP");
    }

    /// <summary>
    /// 释放虚拟按钮
    /// </summary>
    public void OnKeyUp()
    {
        // Releases the trigger, the main directions and the diagonals before the gate, so every
        // repeat loop except the B set stops even when input is off.
        isPointDown = false;
        mIsUp = false;
        mIsDown = false;
        mIsLeft = false;
        mIsRight = false;
        mIsLeftUp = false;
        mIsLeftDown = false;
        mIsRightUp = false;
        mIsRightDown = false;

        if (!canTrigger)
            return;

        Facadex.Instance.SendNotification("KEY_UP");
    }

    /// <summary>
    /// Bullet, view, jump, squat and weapon handlers only send a press or release notification;
    /// they hold no state and never repeat.
    /// </summary>
    public void OnChangeBulletDown()
    {
        if (!canTrigger)
            return;

        Facadex.Instance.SendNotification("ON_CHANGE_BULLET");
    }

    public void OnChangeBulletUp()
    {
        if (!canTrigger)
            return;

        Facadex.Instance.SendNotification("ON_CHANGE_BULLET_UP");
    }

    public void OnChangeViewDown()
    {
        if (!canTrigger)
            return;

        Facadex.Instance.SendNotification("ON_CHANGE_VIEW");
    }

    public void OnChangeViewUp()
    {
        if (!canTrigger)
            return;

        Facadex.Instance.SendNotification("ON_CHANGE_VIEW_UP");
    }

    public void OnUpDown()
    {
        if (!canTrigger)
            return;

        // Zeroing the timer makes the first repeat come a full 0.2 s after this press rather than
        // after leftover time from an earlier hold.
        mUpAttackTime = 0f;
        mIsUp = true;
        Facadex.Instance.SendNotification("ON_UP");
    }

    public void OnUpUp()
    {
        // If input is off at release, the flag stays set and the repeat resumes once canTrigger
        // turns true again; the same holds for every release handler below.
        if (!canTrigger)
            return;

        mIsUp = false;
        Facadex.Instance.SendNotification("ON_UP_UP");
    }

    public void OnDownDown()
    {
        if (!canTrigger)
            return;

        mDownAttackTime = 0f;
        mIsDown = true;
        Facadex.Instance.SendNotification("ON_DOWN");
    }

    public void OnDownUp()
    {
        if (!canTrigger)
            return;

        mIsDown = false;
        Facadex.Instance.SendNotification("ON_DOWN_UP");
    }

    public void OnLeftDown()
    {
        if (!canTrigger)
            return;

        mLeftAttackTime = 0f;
        mIsLeft = true;
        Facadex.Instance.SendNotification("ON_LEFT");
    }

    public void OnLeftUp()
    {
        if (!canTrigger)
            return;

        mIsLeft = false;
        Facadex.Instance.SendNotification("ON_LEFT_UP");
    }

    public void OnRightDown()
    {
        if (!canTrigger)
            return;

        mRightAttackTime = 0f;
        mIsRight = true;
        Facadex.Instance.SendNotification("ON_RIGHT");
    }

    public void OnRightUp()
    {
        if (!canTrigger)
            return;

        mIsRight = false;
        Facadex.Instance.SendNotification("ON_RIGHT_UP");
    }

    /// <summary>
    /// The diagonal handlers send ON_LEFT_UP_DOWN, ON_LEFT_UNDER_DOWN, ON_RIGHT_UP_DOWN and
    /// ON_RIGHT_UNDER_DOWN, with matching _UP names on release.
    /// </summary>
    public void OnLeftUpDown()
    {
        if (!canTrigger)
            return;

        mLeftUpTime = 0f;
        mIsLeftUp = true;
        Facadex.Instance.SendNotification("ON_LEFT_UP_DOWN");
    }

    public void OnLeftUpUp()
    {
        if (!canTrigger)
            return;

        mIsLeftUp = false;
        Facadex.Instance.SendNotification("ON_LEFT_UP_UP");
    }

    public void OnLeftUnderDown()
    {
        if (!canTrigger)
            return;

        mLeftDownTime = 0f;
        mIsLeftDown = true;
        Facadex.Instance.SendNotification("ON_LEFT_UNDER_DOWN");
    }

    public void OnLeftUnderUp()
    {
        if (!canTrigger)
            return;

        mIsLeftDown = false;
        Facadex.Instance.SendNotification("ON_LEFT_UNDER_UP");
    }

    public void OnRightUpDown()
    {
        if (!canTrigger)
            return;

        mRightUpTime = 0f;
        mIsRightUp = true;
        Facadex.Instance.SendNotification("ON_RIGHT_UP_DOWN");
    }

    public void OnRightUpUp()
    {
        if (!canTrigger)
            return;

        mIsRightUp = false;
        Facadex.Instance.SendNotification("ON_RIGHT_UP_UP");
    }

    public void OnRightUnderDown()
    {
        if (!canTrigger)
            return;

        mRightDownTime = 0f;
        mIsRightDown = true;
        Facadex.Instance.SendNotification("ON_RIGHT_UNDER_DOWN");
    }

    public void OnRightUnderUp()
    {
        if (!canTrigger)
            return;

        mIsRightDown = false;
        Facadex.Instance.SendNotification("ON_RIGHT_UNDER_UP");
    }

    /// <summary>
    /// The B press names (ON_UP_B and so on) differ in form from their release names (ON_UPB_UP and
    /// so on), so listeners must use each string exactly as written here.
    /// </summary>
    public void OnUpDownB()
    {
        if (!canTrigger)
            return;

        mUpAttackTimeB = 0f;
        mIsUpB = true;
        Facadex.Instance.SendNotification("ON_UP_B");
    }

    public void OnUpUpB()
    {
        if (!canTrigger)
            return;

        mIsUpB = false;
        Facadex.Instance.SendNotification("ON_UPB_UP");
    }

    public void OnDownDownB()
    {
        if (!canTrigger)
            return;

        mDownAttackTimeB = 0f;
        mIsDownB = true;
        Facadex.Instance.SendNotification("ON_DOWN_B");
    }

    public void OnDownUpB()
    {
        if (!canTrigger)
            return;

        mIsDownB = false;
        Facadex.Instance.SendNotification("ON_DOWNB_UP");
    }

    public void OnLeftDownB()
    {
        if (!canTrigger)
            return;

        mLeftAttackTimeB = 0f;
        mIsLeftB = true;
        Facadex.Instance.SendNotification("ON_LEFT_B");
    }

    public void OnLeftUpB()
    {
        if (!canTrigger)
            return;

        mIsLeftB = false;
        Facadex.Instance.SendNotification("ON_LEFTB_UP");
    }

    public void OnRightDownB()
    {
        if (!canTrigger)
            return;

        mRightAttackTimeB = 0f;
        mIsRightB = true;
        Facadex.Instance.SendNotification("ON_RIGHT_B");
    }

    public void OnRightUpB()
    {
        if (!canTrigger)
            return;

        mIsRightB = false;
        Facadex.Instance.SendNotification("ON_RIGHTB_UP");
    }

    public void OnJumpDown()
    {
        if (!canTrigger)
            return;

        Facadex.Instance.SendNotification("ON_JUMP");
    }

    public void OnJumpUp()
    {
        if (!canTrigger)
            return;

        Facadex.Instance.SendNotification("ON_JUMP_UP");
    }

    public void OnSquatDown()
    {
        if (!canTrigger)
            return;

        Facadex.Instance.SendNotification("ON_SQUAT");
    }

    public void OnSquatUp()
    {
        if (!canTrigger)
            return;

        Facadex.Instance.SendNotification("ON_SQUAT_UP");
    }

#region 六维数据
    public void OnChangeWeaponDown()
    {
        if (!canTrigger)
            return;

        Facadex.Instance.SendNotification("CHANGE_WEAPON");
    }

    public void OnChangeWeaponUp()
    {
        if (!canTrigger)
            return;

        Facadex.Instance.SendNotification("CHANGE_WEAPON_UP");
    }

#endregion

    public void OnKeyValue(string value)
    {
        if (!canTrigger)
			return;
        // Only fields 0, 2, 3 and 4 are read, and extra fields are ignored. A null value throws on
        // Split, and fewer fields than needed throw IndexOutOfRangeException.
        string[] tips = value.Split(new char[1] { '-' });

        // Example: "fe-xx-01-0c-01" passes this test, selects case "0c" and calls OnLeftUpDown,
        // and the same string ending in "00" calls OnLeftUpUp. Matching is exact, so "0C" or "FE"
        // are ignored.
        if (tips[0] == "fe" && tips[2] == "01")
        {
            switch (tips[3])
            {
                
                // Field 3 values "0c", "0d", "0e" and "0f" select the four diagonals and "01"
                // selects the trigger; in field 4, "01" presses, "00" releases, and any other
                // value does nothing.
                case "0c":
                    if (tips[4] == "01")
                    {
                        OnLeftUpDown();
                    }
                    else if (tips[4]=="00")
                    {
                        OnLeftUpUp();
                    }
                    break;
                case "0d":
                    if (tips[4] == "01")
                    {
                        OnLeftUnderDown();
                    }
                    else if (tips[4] == "00")
                    {
                        OnLeftUnderUp();
                    }
                    break;
                case "0e":
                    if (tips[4] == "01")
                    {
                        OnRightUpDown();
                    }
                    else if (tips[4] == "00")
                    {
                        OnRightUpUp();
                    }
                    break;
                case "0f":
                    if (tips[4] == "01")
                    {
                        OnRightUnderDown();
                    }
                    else if (tips[4] == "00")
                    {
                        OnRightUnderUp();
                    }
                    break;
                case "01":
                    if (tips[4] == "01")
                    {
                        OnTriggerPressedDown();
                    }
                    else if (tips[4] == "00")
                    {
                        OnTriggerPressedUp();
                    }
                    break;

                // Unlisted values of field 3 are ignored without error.
                default:
                    break;
            }
        }
    }
}
