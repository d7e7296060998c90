/*
 * Runs one round of an AR whack-a-mole game with a slingshot. The constructor builds the object
 * pools, the slingshot and the free-hole list. It then starts a coroutine that, after a countdown,
 * sends START, starts spawning moles, loads a bullet and starts the round timer, whose expiry
 * sends DEFEATED. Notifications drive the rest: SHOWTIPS settles victory, defeat, time penalties
 * and hits; TRIGGER_PRESSED either fires or leaves the end dialog; DESTROY_MOLE sinks a mole and
 * spawns a replacement; DESTROY_BULLET recycles a bullet. Holes and mole model IDs are taken from
 * the shared lists holeNums and moleIDs when a mole spawns and are added back when it is
 * destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using PureMVC.Interfaces;
using DG.Tweening;

/// <summary>
/// 打地鼠中介
/// </summary>
public class Battle_MoleAttackMediator : Mediatorx
{
    private readonly Battle_MoleAttackView _view;
    private readonly HallProxy _hallProxy;
    private readonly MoleAttackProxy _moleAttackProxy;

    #region MOLE
    /// <summary>
    /// 地洞相关
    /// </summary>
    private GameObject moleBoard;
    /// <summary>
    /// Indexes of the children of moleBoard that are free for a new mole; GetRandomHoleNum takes
    /// one out and DestroyMole adds it back.
    /// </summary>
    private List<int> holeNums = new List<int>();
    /// <summary>
    /// Distance along the AR camera's forward direction at which LateUpdate places the slingshot.
    /// </summary>
    private float vDistance = 1.5f;
    /// <summary>
    /// 地鼠模型相关
    /// </summary>
    private List<string> moleIDs = new List<string>();
    /// <summary>
    /// Moles currently taken from the pools; MoleStop and DestroyAll recycle every entry and then
    /// clear the list.
    /// </summary>
    private List<GameObject> InstantiaedMoles = new List<GameObject>();

    #endregion
    #region SLINGSHOT
    /// <summary>
    /// 弹弓 [投掷物] 控制
    /// </summary>
    private GameObject slingShot;
    private GameObject slingShot01;
    private GameObject slingShot02;
    /// <summary>
    /// The loaded bullet, kept inactive and pinned to bulletSpawn until OnFire launches it; it is
    /// null between a shot and the reload that PopBullet makes 0.4 s later.
    /// </summary>
    private GameObject nutBullet;
    private Transform bulletSpawn;
    private bool isReadyShot = false;
    private Transform dangong;
    /// <summary>
    /// Fired bullets, so that DestroyAll can cancel their lifetime timers and recycle them.
    /// </summary>
    private List<GameObject> InstantiaedBullets = new List<GameObject>();

    #endregion
    #region BOARDS
    /// <summary>
    /// Hits counted from BINGO tips; the round is won when this equals LevelBoard.CustomsNumber.
    /// </summary>
    private int currentKillNum = 0;
    /// <summary>
    /// Gates spawning, the sink animation in DestroyMole, the rise callback and firing; ShowTips
    /// sets it true and every end-of-round path sets it false.
    /// </summary>
    private bool isGameing = false;
    private int timeLess;

    #endregion
    #region OBJFACTORY
    /// <summary>
    /// One pool per mole prefab: pool N serves ID "MoleModel0N" in PopMole and objects named
    /// "Mole0N…" in PushMole.
    /// </summary>
    private BufferPool mole01Pool;
    private BufferPool mole02Pool;
    private BufferPool mole03Pool;
    private BufferPool mole04Pool;
    private BufferPool mole05Pool;
    private BufferPool mole06Pool;
    private BufferPool mole07Pool;
    private BufferPool mole08Pool;
    private BufferPool bulletPool;
    #endregion
    /// <summary>
    /// 场景物体
    /// </summary>
    private GameObject objParent;
    private GameObject terrain;
    private bool mIsTimeLess = false;
    /// <summary>
    /// 时间: 计时器
    /// </summary>
    private Ticker _tick;
    /// <summary>
    /// Id of the round countdown; the LOSETIME branch replaces it with a shorter timer.
    /// </summary>
    private int timerTickID;

    #region OTHERS
    /// <summary>
    /// Becomes true 0.65 s after the end dialog is shown; until then trigger presses on the dialog
    /// are ignored.
    /// </summary>
    private bool isNotOpen = false;
    /// <summary>
    /// Ensures the coroutine that sets isNotOpen is started only once per mediator.
    /// </summary>
    private bool isNotOpenStar;


    #endregion
    public Battle_MoleAttackMediator(string mediatorName, object obj)
        : base(mediatorName, obj)
    {
        _view = obj as Battle_MoleAttackView;
        
        // The proxies are fetched before MoleInit runs, because MoleInit reads LevelBoard and
        // NowLevel from the mole proxy.
        _moleAttackProxy = Facadex.Instance.RetrieveProxy("MOLEATTACK_PROXY") as MoleAttackProxy;

        _hallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;

        MoleInit();
    }

    void Start()
    {
        
    }
    /// <summary>
    /// SHOWTIPS, TRIGGER_PRESSED, DESTROY_MOLE and DESTROY_BULLET have branches in
    /// HandleNotification.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> notificationLists = new List<string>();
        notificationLists.Add("SHOWTIPS");
        notificationLists.Add("TRIGGER_PRESSED");
        notificationLists.Add("DESTROY_MOLE");
        notificationLists.Add("SPAWN_MOLE");
        notificationLists.Add("DESTROY_BULLET");
        return notificationLists;
    }
    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            //游戏提示语相关操作
            case "SHOWTIPS":
                //游戏胜利
                if ((MoleAttackTips)notification.Body == MoleAttackTips.VICTORY)
                {
                    // Victory: releases the trigger, hides the crosshair, stops play and the
                    // timer, and advances the level, up to 12; clearing level 11 moves to 12 with
                    // the victory image, while clearing 12 keeps 12 and sets IsTAs with the clear
                    // image.
                    Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
                    _view.CrossHair.gameObject.SetActive(false);
                    isGameing = false;
                    Timer.Instance.CancelTimer(timerTickID);
                    _moleAttackProxy.IsVictory = true;
                    slingShot.SetActive(false);
                    if (_moleAttackProxy.NowLevel < 12)
                    {
                        _moleAttackProxy.NowLevel++;

                        // A sprite is set only for the CH and EN languages; for any other language
                        // the dialog keeps its current image.
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                            _view.DialogDefeatOrVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG");
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            _view.DialogDefeatOrVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG_ENGLISH");
                        }
                    }
                    else
                    {
                        _moleAttackProxy.IsTAs = true;
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                            _view.DialogDefeatOrVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            _view.DialogDefeatOrVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
                        }
                    }


                    // NowLevel has already been advanced, so the stored maximum becomes the next
                    // level; clearing level 3 with a stored maximum of 3 records and saves 4.
                    if (_moleAttackProxy.NowLevel > _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType])
                    {
                        _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType] = _moleAttackProxy.NowLevel;
                        _hallProxy.RecordPlayerPrefs(_hallProxy.gameType);
                        _hallProxy.SavePlayerPrefs("MOLEATTACK_LU_LEVEL");
                    }

                    // Live moles and bullets are recycled before the dialog appears, so nothing
                    // stays active behind it.
                    DestroyAll();

                    _view.ShowTips((MoleAttackTips)notification.Body);

                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }

                }
                else if ((MoleAttackTips)notification.Body == MoleAttackTips.DEFEATED)
                {
                    // Defeat follows the victory steps but leaves the level alone; MoleStop
                    // recycles the live moles first, then DestroyAll releases the remaining
                    // coroutines, bullets and the slingshot.
                    Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
                    _view.CrossHair.gameObject.SetActive(false);
                    isGameing = false;
                    Timer.Instance.CancelTimer(timerTickID);

                    _moleAttackProxy.IsDefeate = true;

                    if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                    {
                        _view.DialogDefeatOrVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI");
                    }
                    else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                    {
                        _view.DialogDefeatOrVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI_ENGLISH");
                    }
                    slingShot.SetActive(false);

                    MoleStop();

                    DestroyAll();

                    _view.ShowTips((MoleAttackTips)notification.Body);
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }
                }
                else if ((MoleAttackTips)notification.Body == MoleAttackTips.START)
                {
                    // Cancels any earlier countdown; ShowTips creates the real round timer 0.6 s
                    // after sending START.
                    Timer.Instance.CancelTimer(timerTickID);

                    _view.ShowTips((MoleAttackTips)notification.Body);
                }
                else if ((MoleAttackTips)notification.Body == MoleAttackTips.LOSETIME)
                {
                    // Time penalty: the countdown is rebuilt with loseTime fewer seconds, so 20.4
                    // s left with loseTime 5 gives a new 15.4 s timer that still ends in DEFEATED;
                    // if nothing would remain, defeat is sent at once.
                    if ((Timer.Instance.GetTickerer(timerTickID).CurrentRemainingTime - _moleAttackProxy.LevelBoard.loseTime) > 0)
                    {
                        float rmTime = Timer.Instance.GetTickerer(timerTickID).CurrentRemainingTime - _moleAttackProxy.LevelBoard.loseTime;
                        Timer.Instance.CancelTimer(timerTickID);
                        timerTickID = Timer.Instance.AddScaleTimer(0, 1, rmTime, (id)=> {
                            Facadex.Instance.SendNotification("SHOWTIPS", MoleAttackTips.DEFEATED);
                        }).Tid;

                        // Clearing the cached ticker makes Update fetch the ticker of the new
                        // timer id on the next frame.
                        _tick = null;
                    }
                    else
                    {
                        Facadex.Instance.SendNotification("SHOWTIPS", MoleAttackTips.DEFEATED);
                    }
                    _view.ShowTips((MoleAttackTips)notification.Body);

                }
                else if ((MoleAttackTips)notification.Body == MoleAttackTips.BINGO)
                {
                    // A hit raises the counter shown on screen; reaching the exact target stops
                    // moles and the timer and sends VICTORY, which this same method handles.
                    currentKillNum++;
                    _view.CurrentKillNum.text = currentKillNum.ToString();
                    if (currentKillNum == _moleAttackProxy.LevelBoard.CustomsNumber)
                    {
                        Timer.Instance.CancelTimer(timerTickID);
                        isGameing = false;
                        MoleStop();
                        Facadex.Instance.SendNotification("SHOWTIPS", MoleAttackTips.VICTORY);
                        return;
                    }

                }

                break;
            case "TRIGGER_PRESSED":
                // Once the round has ended, a press acts only while the result dialog is visible
                // and after the 0.65 s delay: victory goes to VictoryGameOver, defeat to the Hall
                // scene. During play a press fires.
                if (_moleAttackProxy.IsTAs || _moleAttackProxy.IsVictory)
                {
                    if (_view.DialogDefeatOrVictory.gameObject.activeSelf)
                    {
                        if (isNotOpen)
                        {
                            VictoryGameOver();
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                else if (_moleAttackProxy.IsDefeate)
                {
                    if (_view.DialogDefeatOrVictory.gameObject.activeSelf)
                    {
                        if (isNotOpen)
                        {
                            SceneMgr.Instance.ChangeScene("Hall", null);
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                else
                {
                    OnFire();
                }
                break;
            case "DESTROY_MOLE":
                // The body is the mole GameObject that was hit.
                DestroyMole(notification.Body as GameObject);
                break;
            case "DESTROY_BULLET":
                // The body is the bullet GameObject to return to its pool.
                PushBullet(notification.Body as GameObject);
                break;

        }
    }

    IEnumerator ShowIsNotOpenStar()
    {
        // Delay before trigger presses may close the result dialog.
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }
    /// <summary>
    /// 停止所有生成的地鼠
    /// </summary>
    public void MoleStop()
    {
        // Each mole that still exists and has a MoleController is killed and recycled; the list is
        // cleared in every case, and the holes and IDs of these moles are not added back.
        if (InstantiaedMoles.Count > 0)
        {
            foreach (GameObject m in InstantiaedMoles)
            {
                if (m)
                {
                    if (m.GetComponent<MoleController>())
                    {
                        m.GetComponent<MoleController>().Death();
                        PushMole(m);
                    }


                }
            }
        }

        InstantiaedMoles.Clear();
    }
    public override void Update()
    {
        base.Update();
        // The ticker is fetched lazily because the timer is created only after the start countdown
        // and is replaced on a time penalty.
        if (_tick == null)
        {
            _tick = Timer.Instance.GetTickerer(timerTickID);
        }
        if (_tick != null)
        {
            // Remaining time is truncated for display, so 9.7 s shows as "9".
            int timer = (int)(_tick.CurrentRemainingTime);
            _view.TimeText.text = timer.ToString();
        }
    }
    public override void LateUpdate()
    {
        base.LateUpdate();
        //定位弹弓
        Vector3 arForward = new Vector3(UIManager.Instance.ARCamera.transform.forward.x, UIManager.Instance.ARCamera.transform.forward.y, UIManager.Instance.ARCamera.transform.forward.z);
        // The position is the normalized camera forward vector times vDistance, measured from the
        // world origin, and the slingshot then faces that same point.
        slingShot.transform.position = arForward.normalized * vDistance;
        slingShot.transform.LookAt(arForward);

        if (nutBullet)
        {
            // Keeps the loaded bullet on the slingshot's pocket while it moves with the camera.
            nutBullet.transform.position = bulletSpawn.position;
        }
    }



    /// <summary>
    /// 初始化使用的参数
    /// </summary>
    void MoleInit()
    {
        // Sets up everything the round needs and ends by starting the delayed game start through
        // LoadParameters.
        ARCameraController.Instance.SetWebCamActive(false);
        ExternalConnectionScripts.Instance.OpenTestVirtual(false,true);
        // The manager's ObjectPool object is the parent of every pooled mole and bullet.
        objParent = Battle_MoleAttackMgr.Instance.ObjPool;

        if (moleIDs.Count > 0)
        {
            moleIDs.Clear();
        }
        moleIDs.Add("MoleModel01");
        moleIDs.Add("MoleModel02");
        moleIDs.Add("MoleModel03");
        moleIDs.Add("MoleModel04");
        moleIDs.Add("MoleModel05");
        moleIDs.Add("MoleModel06");
        moleIDs.Add("MoleModel07");
        moleIDs.Add("MoleModel08");

        mole01Pool = new BufferPool(Resources.Load<GameObject>("Prefab/Model/MoleAttack/Mole01"), objParent.transform, 1);
        mole02Pool = new BufferPool(Resources.Load<GameObject>("Prefab/Model/MoleAttack/Mole02"), objParent.transform, 1);
        mole03Pool = new BufferPool(Resources.Load<GameObject>("Prefab/Model/MoleAttack/Mole03"), objParent.transform, 1);
        mole04Pool = new BufferPool(Resources.Load<GameObject>("Prefab/Model/MoleAttack/Mole04"), objParent.transform, 1);
        mole05Pool = new BufferPool(Resources.Load<GameObject>("Prefab/Model/MoleAttack/Mole05"), objParent.transform, 1);
        mole06Pool = new BufferPool(Resources.Load<GameObject>("Prefab/Model/MoleAttack/Mole06"), objParent.transform, 1);
        mole07Pool = new BufferPool(Resources.Load<GameObject>("Prefab/Model/MoleAttack/Mole07"), objParent.transform, 1);
        mole08Pool = new BufferPool(Resources.Load<GameObject>("Prefab/Model/MoleAttack/Mole08"), objParent.transform, 1);
        bulletPool = new BufferPool(Resources.Load<GameObject>("Prefab/Model/Bullet/Pine"), objParent.transform, 1);
        terrain = SceneMgr.Instance.SceneNow;
        // Turns the scene about the vertical axis by the AR camera controller's yaw.
        terrain.transform.Rotate(0, ARCameraController.Instance.transform.eulerAngles.y, 0);

        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("MOLEATTACK_BG"), true);
        // Clears the outcome flags left by an earlier round, since the proxy outlives this
        // mediator.
        timeLess = _moleAttackProxy.LevelBoard.timeLessNumber;
        _moleAttackProxy.IsVictory = false;
        _moleAttackProxy.IsDefeate = false;
        _moleAttackProxy.IsTAs = false;

        _view.CustomKillNum.text = _moleAttackProxy.LevelBoard.CustomsNumber.ToString();
        _view.LevelText.text = _moleAttackProxy.NowLevel.ToString();
        _view.TimeText.text = _moleAttackProxy.LevelBoard.CrossingTime.ToString();
        // The slingshot is hidden until ShowTips starts the round and is parented under 3DRoot
        // with its local transform kept.
        slingShot = ResourceManager.Instance.Pop("SlingShot");
        slingShot.SetActive(false);
        slingShot.transform.SetParent(GameMgr.Instance.transform.Find("3DRoot"),false);
        slingShot.transform.eulerAngles = new Vector3(-90, 180, 0);
        slingShot01 = slingShot.transform.Find("SlingShot01").gameObject;
        slingShot02 = slingShot.transform.Find("SlingShot02").gameObject;
        // The loaded model stays hidden until PopBullet swaps it in for slingShot01.
        slingShot02.SetActive(false);
        // Bullets are placed and pinned at this child of the loaded model.
        bulletSpawn = slingShot02.transform.GetChild(0).Find("PinePot");
        moleBoard = GameObject.Find("MoleHoles");
        vDistance = 1.5f;
        Vector3 arForward = new Vector3(UIManager.Instance.ARCamera.transform.forward.x, UIManager.Instance.ARCamera.transform.forward.y, UIManager.Instance.ARCamera.transform.forward.z);
        slingShot.transform.localPosition = arForward.normalized * vDistance;


        // Every hole starts free: a board with 9 children gives indexes 0 to 8.
        for (int i = 0; i < moleBoard.transform.childCount; i++)
        {
            holeNums.Add(i);
        }
        if (_moleAttackProxy.NowKillMoles > 0)
        {
            _moleAttackProxy.NowKillMoles = 0;
        }
        // Lets the trigger device send presses again.
        ExternalConnectionScripts.Instance.canTrigger = true;
        LoadParameters();
    }

    /// <summary>
    /// Listeners are added only here, which ShowTips calls once the round has started.
    /// </summary>
    void ButtonAddClick()
    {
        _view.BackBtn.onClick.AddListener(BackMole);

        _view.DialogDefeatedOrVictoryBack.onClick.AddListener(() =>
        {
            if (_moleAttackProxy.IsDefeate)
            {
                SceneMgr.Instance.ChangeScene("Hall", null);
            }
            else if (_moleAttackProxy.IsVictory)
            {
                VictoryGameOver();

            }
        });
        //返回取消
        _view.CancelBtn.onClick.AddListener(BackCancel);
        //返回确认
        _view.ConfirmBtn.onClick.AddListener(BackConfirm);
    }
    //返回确认
    void BackConfirm()
    {
        // Stopping the timer first keeps its DEFEATED callback from firing during the scene
        // change.
        Timer.Instance.CancelTimer(timerTickID);
        isGameing = false;
        SceneMgr.Instance.ChangeScene("Hall", null);

    }
    //返回取消
    void BackCancel()
    {
        // Play resumes (slingshot shown, trigger enabled) only if the round has not already ended.
        _view.Hideback();
        if (_moleAttackProxy.IsVictory ||
            _moleAttackProxy.IsDefeate)
        {

        }
        else
        {
            slingShot.SetActive(true);
            ExternalConnectionScripts.Instance.canTrigger = true;
        }

    }
    void BackMole()
    {
        // After the round has ended the back button leaves at once; otherwise it pauses input and
        // asks for confirmation.
        if (_moleAttackProxy.IsVictory ||
            _moleAttackProxy.IsDefeate)
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
        }
        else
        {
            _view.ShowBack();
            ExternalConnectionScripts.Instance.canTrigger = false;
            slingShot.SetActive(false);

        }
    }

    void VictoryGameOver()
    {
        // IsTAs means the last level was cleared, so the player returns to the Hall; otherwise the
        // battle scene reloads to play NowLevel, which the victory branch has already advanced.
        if (_moleAttackProxy.IsTAs)
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
            _moleAttackProxy.IsTAs = false;
        }
        else
        {
            SceneMgr.Instance.ChangeScene("Battle_MoleAttack", null);
        }

    }



    /// <summary>
    /// 延时后开始游戏
    /// </summary>
    IEnumerator ShowTips()
    {
        // Timeline: 1 s wait, START tip, 0.6 s wait, then spawning, slingshot, first bullet, timer
        // and finally isGameing.
        yield return new WaitForSeconds(1f);
        Facadex.Instance.SendNotification("SHOWTIPS", MoleAttackTips.START);
        yield return new WaitForSeconds(0.6f);
        // The spawner yields before its first spawn, so isGameing is already true when SpawnMole
        // first runs.
        GameMgr.Instance.StartCoroutine(MoleSpawner(_moleAttackProxy.LevelBoard.maxMoleNums));
        slingShot.SetActive(true);
        GameMgr.Instance.SetGameCoroutine(PopBullet());
        // The round countdown lasts CrossingTime seconds and sends DEFEATED when it expires.
        timerTickID = Timer.Instance.AddScaleTimer(0, 1, _moleAttackProxy.LevelBoard.CrossingTime, (id)=> {
            Facadex.Instance.SendNotification("SHOWTIPS", MoleAttackTips.DEFEATED);
        }).Tid;
        isGameing = true;
        // Attaches the button listeners; this is the only call to ButtonAddClick.
        ButtonAddClick();
    }


    /// <summary>
    ///  随机数量地鼠生成
    /// </summary>
    /// <param name="moleNumber">地鼠的数量</param>
    /// <returns></returns>
    IEnumerator MoleSpawner(int moleNumber)
    {
        // Spawns moleNumber moles, the first with no delay and each later one after a random 0 to
        // 0.8 s gap; after that, new moles come only from DestroyMole spawning a replacement for
        // each one removed.
        for (int i = 0; i < moleNumber; i++)
        {
            yield return new WaitForSeconds(i==0?0:Random.Range(0f,0.8f));
            SpawnMole(1);
        }
    }

    /// <summary>
    /// 生成地鼠
    /// </summary>
    /// <param name="count">数量</param>
    void SpawnMole(int count)
    {
        // Each mole gets a random model ID and hole, is placed 2 units below the hole, faces the
        // camera and rises 5 units in 0.6 s before it becomes hittable.
        if (isGameing)
        {
            for (int i = 0; i < count; i++)
            {
                string currentID = GetRandomMoleId();//获取随机的ID
                int htNum = GetRandomHoleNum();//获取某个地洞的Index
                GameObject currentMole = PopMole(currentID);//获取使用的物体
                // A pooled object can come back more than once, so it is added to the list only if
                // it is not already there.
                if (!InstantiaedMoles.Contains(currentMole)) InstantiaedMoles.Add(currentMole);

                currentMole.GetComponent<MoleController>().MoleIndex = htNum;
                currentMole.GetComponent<MoleController>().moleID = currentID;

                // Only model 06 is marked as IsBad here.
                if (currentID == "MoleModel06") currentMole.GetComponent<MoleController>().IsBad = true;

                Transform holeTra = moleBoard.transform.GetChild(htNum);//获取物体对应的Index
                currentMole.transform.position = new Vector3(holeTra.position.x, holeTra.position.y - 2, holeTra.position.z);

                currentMole.transform.localScale = Vector3.one * 1.5f;

                // The target uses the mole's own height, so the mole turns only around the
                // vertical axis.
                currentMole.transform.LookAt(new Vector3(ARCameraController.Instance.transform.position.x,
                    currentMole.transform.position.y, ARCameraController.Instance.transform.position.z));

                currentMole.GetComponent<MoleController>().ExistTime = _moleAttackProxy.LevelBoard.moleExistTime;

                currentMole.transform.DOMove(new Vector3(currentMole.transform.position.x, currentMole.transform.position.y + 5, currentMole.transform.position.z)
                    , 0.6f).OnComplete(()=> {
                        // The round may end during the 0.6 s rise; in that case the mole stays
                        // inactive and its collider is left unchanged.
                        if (isGameing)
                        {
                            currentMole.GetComponent<MoleController>().Alive();
                            currentMole.GetComponent<Collider>().isTrigger = false;
                        }
                    });
            }


        }



    }

    /// <summary>
    /// 删除地鼠
    /// </summary>
    /// <param name="destroyMole"></param>
    void DestroyMole(GameObject destroyMole)
    {
        // A hit mole is killed, its collider becomes a trigger, and it sinks 4 units in 0.6 s
        // before it is recycled.
        if (isGameing)
        {
            destroyMole.GetComponent<MoleController>().Death();//播放击中特效锁定地鼠
            destroyMole.GetComponent<Collider>().isTrigger = true;

            destroyMole.transform.DOMove(destroyMole.transform.position + new Vector3(0, -4, 0), 0.6f).OnComplete(() => {
                // If MoleStop or DestroyAll cleared the mole during the sink, it is not recycled a
                // second time and no replacement is spawned.
                if (InstantiaedMoles.Contains(destroyMole))
                {
                    InstantiaedMoles.Remove(destroyMole);
                    destroyMole.GetComponent<MoleController>().PlayParticle(false);//播放特效
                    // Returns the hole and the model ID to their lists before SpawnMole draws
                    // again.
                    holeNums.Add(destroyMole.GetComponent<MoleController>().MoleIndex);
                    moleIDs.Add(destroyMole.GetComponent<MoleController>().moleID);
                    PushMole(destroyMole);
                    SpawnMole(1);

                }
            });

        }

    }




    #region BulletTools
    /// <summary>
    /// 效果: 对弹弓物体的Model显示工具
    /// </summary>
    private GameObject PopBulletObj()
    {
        return bulletPool.GetObject();
    }
    void PushBullet(GameObject obj)
    {
        // Stops the bullet's scale tween so that a reused bullet does not keep growing.
        obj.transform.DOKill();
        bulletPool.Recycle(obj);
    }
    #endregion

    #region MoleToolsFunc
    /// <summary>
    /// 效果: 对地鼠物体的池操作
    /// </summary>
    /// <param name="moleID">地鼠的ID</param>
    private GameObject PopMole(string moleID)
    {
        GameObject obj;
        // Maps a model ID to its pool; an unknown ID logs a message and returns null.
        switch (moleID)
        {
            case "MoleModel01":
                obj = mole01Pool.GetObject();
                break;
            case "MoleModel02":
                obj = mole02Pool.GetObject();
                break;
            case "MoleModel03":
                obj = mole03Pool.GetObject();
                break;
            case "MoleModel04":
                obj = mole04Pool.GetObject();
                break;
            case "MoleModel05":
                obj = mole05Pool.GetObject();
                break;
            case "MoleModel06":
                obj = mole06Pool.GetObject();
                break;
            case "MoleModel07":
                obj = mole07Pool.GetObject();
                break;
            case "MoleModel08":
                obj = mole08Pool.GetObject();
                break;
            default:
                Debug.Log("无法获取该ID对应的预制体");
                obj = null;
                break;

        }
        return obj;
    }

    void PushMole(GameObject obj)
    {
        int nameID = "(clone)".Length;
        // Strips the last seven characters of the instance name to find the prefab, so
        // "Mole05(Clone)" becomes "Mole05"; an unknown name logs a message and the object is not
        // recycled.
        switch (obj.name.Remove(obj.name.Length - nameID, nameID))
        {
            case "Mole01":
                mole01Pool.Recycle(obj);
                break;
            case "Mole02":
                mole02Pool.Recycle(obj);
                break;
            case "Mole03":
                mole03Pool.Recycle(obj);
                break;
            case "Mole04":
                mole04Pool.Recycle(obj);
                break;
            case "Mole05":
                mole05Pool.Recycle(obj);
                break;
            case "Mole06":
                mole06Pool.Recycle(obj);
                break;
            case "Mole07":
                mole07Pool.Recycle(obj);
                break;
            case "Mole08":
                mole08Pool.Recycle(obj);
                break;
            default:
                Debug.Log("无法回收该ID对应的预制体");
                obj = null;
                break;

        }

    }
    /// <summary>
    /// 销毁所有协程，地鼠，投掷物
    /// </summary>
    void DestroyAll()
    {
        // Stops the start and reload coroutines, recycles every tracked mole and bullet, clears
        // both lists and returns the slingshot to ResourceManager.
        GameMgr.Instance.StopGameCoroutine(ShowTips());
        
        GameMgr.Instance.StopGameCoroutine(PopBullet());
        foreach (GameObject m in InstantiaedMoles)
        {
            if (InstantiaedMoles.Contains(m))
            {
                m.GetComponent<MoleController>().Death();
                PushMole(m);
            }
        }

        foreach (GameObject b in InstantiaedBullets)
        {
            if (InstantiaedBullets.Contains(b))
            {
                // Finishes any bullet tween and cancels the bullet's lifetime timer before
                // recycling, so that timer cannot recycle it again later.
                b.transform.DOKill(true);
                Timer.Instance.CancelTimer(b.GetComponent<NutBulletTrigger>().tickId);
                PushBullet(b);
            }

        }

        InstantiaedBullets.Clear();
        InstantiaedMoles.Clear();

        if (slingShot)
        {
            ResourceManager.Instance.Push(slingShot);
        }
    }
    #endregion
    #region ChangeMolePosFunc
    /// <summary>
    /// 获取当前可用地洞
    /// </summary>
    /// <returns></returns>
    int GetRandomHoleNum()
    {
        // Expects at least one free hole; with a single entry it is returned without being
        // removed, so the last hole can be used again.
        if (holeNums.Count == 1)
        {
            return holeNums[0];
        }
        else
        {
            // Random.Range with int arguments excludes the maximum, so with 4 holes rmNum is 1 to
            // 4 and the index is 0 to 3.
            int rmNum = Random.Range(1, holeNums.Count + 1);
            int rmHole = holeNums[rmNum - 1];
            holeNums.RemoveAt(rmNum - 1);
            return rmHole;
        }
    }

    /// <summary>
    /// 获取随机地鼠ID
    /// </summary>
    /// <returns></returns>
    string GetRandomMoleId()
    {
        // Same draw as GetRandomHoleNum, on the model IDs: it removes the chosen ID unless only
        // one is left.
        if (moleIDs.Count == 1)
        {
            return moleIDs[0];
        }
        else
        {
            int rmNum = Random.Range(1, moleIDs.Count + 1);
            string rmId = moleIDs[rmNum - 1];
            moleIDs.RemoveAt(rmNum - 1);
            return rmId;
        }
    }
    #endregion

    #region ShopManagerFunc

    IEnumerator PopBullet()
    {
        // Reload after 0.4 s: the loaded model is shown, and a pooled bullet is shrunk to 0.15
        // scale, placed at the pocket and kept inactive as nutBullet.
        yield return new WaitForSeconds(0.4f);
        slingShot02.SetActive(true);
        slingShot01.SetActive(false);

        GameObject bullet = PopBulletObj();
        // Completes any tween left on the reused bullet before it is resized.
        bullet.transform.DOKill(true);

        bullet.transform.localScale = Vector3.one * 0.15f;

        bullet.transform.position = bulletSpawn.position;
        bullet.transform.rotation = bulletSpawn.rotation;

        nutBullet = bullet;
        nutBullet.SetActive(false);
    }

    /// <summary>
    /// 射击
    /// </summary>
    void OnFire()
    {
        // Needs a running round and a loaded bullet; clearing nutBullet stops LateUpdate from
        // pinning it and ignores further presses until PopBullet reloads.
        if (isGameing&&nutBullet!=null)
        {
            GameObject bullet = nutBullet;
            bullet.SetActive(true);
            nutBullet = null;
            bullet.transform.LookAt(_view.FireTarget);
            Rigidbody rig = bullet.GetComponent<Rigidbody>();
            rig.WakeUp();
            // Velocity is the aim target's world position times 1.6, so a target at (0, 0, 10)
            // gives (0, 0, 16).
            rig.velocity = _view.FireTarget.position * 1.6f;
            // After 1.5 s the bullet is stopped and returned to the pool; the timer id is stored
            // on the bullet so that DestroyAll can cancel it.
            bullet.GetComponent<NutBulletTrigger>().tickId = Timer.Instance.AddScaleTimer(0, 1, 1.5f, (id) => {
                rig.velocity = Vector3.zero;
                rig.angularVelocity = Vector3.zero;
                PushBullet(bullet);
            }).Tid;
            InstantiaedBullets.Add(bullet);
            // The bullet grows from 0.15 to 1.5 scale over one second of flight.
            bullet.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 1);

            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("SLINGSHOT"));

            // Schedules the next reload right after each shot.
            GameMgr.Instance.SetGameCoroutine(PopBullet());
        }

    }

    #endregion

    void LoadParameters()
    {
        //协程启动地鼠生成，时间轴启动定时器，定时器结束后启动游戏结束事件
        GameMgr.Instance.SetGameCoroutine(ShowTips());
    }

    public override void OnRemove()
    {
        base.OnRemove();
        // Releases the pooled objects and the slingshot, then the timer and the dialog-delay
        // coroutine, before removing the mediator and its view.
        DestroyAll();
        Timer.Instance.CancelTimer(timerTickID);
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        Facadex.Instance.RemoveMediator("MOLEATTACK_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.MOLE_ATTACK_VIEW);
        ARCameraController.Instance.SetWebCamActive(false);
    }
}
