/*
 * Drives one round of a drone flight level. It sets the scene up, waits for a guide to be
 * dismissed, then spawns the level's route. While a countdown runs, it feeds stick and button
 * input into the drone on each physics step. Score rises on star and edge notifications. The round
 * ends on a SHOWTIPS victory or defeat, which freezes the drone, cancels the countdown, grades
 * stars on victory and records progress. Button notifications write the xInput/yInput fields, the
 * rocker sticks write the xRocker/yRocker fields, and FixUpdate picks one set; isNotOpen lets a
 * trigger press leave the result screen 0.65 s after a result.
 */
using UnityEngine;
using System.Collections;
using PureMVC.Interfaces;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using DroneControllerNew;
using DG.Tweening;
using UnityEngine.Events;

public class Battle_AerialVehicleMediator : Mediatorx
{
    /// <summary>
    /// Pool for the Perfect and Good score popups; ShowScore takes from it and Recycle returns to
    /// it.
    /// </summary>
    BufferPoolContorller mBufferPool;
    private readonly Battle_AerialVehicleView mView;
    private BufferPoolContorller mBufferPoolContorller;
    private readonly HallProxy mHallProxy;
    private readonly AerialVehicleProxy mAerialVehicleProxy;
    private Vector3 mScoreVec;
    private Vector3 mGoldVec;
    Transform mPlane;
    Transform mainCamera;
    GyroPlayerNewController mGryo;
    /// <summary>
    /// Counts stars and edge hits; on victory it is graded against the level board's star
    /// thresholds.
    /// </summary>
    int mScore;
    RockCircle mRocker;
    RockCircle mRockerR;
    /// <summary>
    /// Axis values: button presses write these, and every release resets its axis to MONORIGIN.
    /// </summary>
    const float MONORIGIN = 0f;
    const float MONUP = 1;
    const float MONDOWN = -1;
    const float MONLEFT = -1;
    const float MONRIGHT = 1;
    bool isGame = false;
    float time = 0;
    Ticker _tick;
    /// <summary>
    /// Set by Guild_OK; while true, a trigger press or a left mouse click in FixUpdate sends
    /// Guild_CLOSE, which starts the game.
    /// </summary>
    bool isGuildOn = false;
    private Color endColor;
    /// <summary>
    /// passTime is the countdown length and waringTime is the remaining time at which the life bar
    /// turns red; InitPF reads both from the level board.
    /// </summary>
    private float passTime, waringTime;
    private int timerTickID;
    /// <summary>
    /// isNotOpen lets trigger presses act on the result screen; isNotOpenStar makes sure the
    /// coroutine that sets isNotOpen is started only once.
    /// </summary>
    bool isNotOpen = false;
    bool isNotOpenStar = false;
    private Image ss;
    private Vector3 directionVector;
    private float directionLength;
    public GameObject box;

    public Battle_AerialVehicleMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        mView = obj as Battle_AerialVehicleView;
        mAerialVehicleProxy = Facadex.Instance.RetrieveProxy(Proxys.AERIALVEHICLE_PROXY) as AerialVehicleProxy;
        mHallProxy = Facadex.Instance.RetrieveProxy(Proxys.HALL_PROXY) as HallProxy;
        InitPF();
    }

    /// <summary>
    /// Clears the proxy's result flags so later checks see an unfinished round, keeps gravity off
    /// until WaitToStartGame, and registers the two popup objects in a pool parented under the
    /// popups' own parent. It ends by showing the guide, which holds back the start until
    /// Guild_CLOSE.
    /// </summary>
    private void InitPF()
    {
        mAerialVehicleProxy.IsVictory = false;
        mAerialVehicleProxy.IsTAS = false;
        mAerialVehicleProxy.IsDefeat = false;
        mRocker = mView.Rocker.GetComponent<RockCircle>();
        mRockerR = mView.RockerR.GetComponent<RockCircle>();
        ARCameraController.Instance.SetWebCamActive(false);
        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("BG_SEARCH_BLUETOOTH"), true);
        mPlane = GameObject.FindGameObjectWithTag("Player").transform;
        mPlane.GetComponent<Rigidbody>().useGravity = false;
        time = 0f;
        isGame = false;
        mBufferPool = new BufferPoolContorller(mView.Good.transform.parent);
        mBufferPool.Register(mView.Perfect.gameObject, 0, false);
        mBufferPool.Register(mView.Good.gameObject, 0, false);
        RegisterModel();
        UIManager.Instance.ARCamera.gameObject.SetActive(false);
        passTime = mAerialVehicleProxy.LevelBoard.passTime;
        waringTime = mAerialVehicleProxy.LevelBoard.timeLessNumber;
        ExternalConnectionScripts.Instance.Reset();
        endColor = new Color(1f, 1f, 1f, 0.8f);
        mView.ShowGuild(true);
    }

    /// <summary>
    /// Runs on Guild_CLOSE: it hides the guide, wires the view's buttons and spawns the route, so
    /// the buttons only respond after the guide closes.
    /// </summary>
    void GuildClose()
    {
        isGuildOn = false;
        mView.ShowGuild(false);
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, false);
        ButtonAddClik();
        StartGame();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> mylist = new List<string>();
        mylist.Add(NotificationConstant.SHOWTIPS);
        mylist.Add(NotificationConstant.TRIGGER_PRESSED);
        mylist.Add(NotificationConstant.Guild_OK);
        mylist.Add(NotificationConstant.Guild_CLOSE);
        mylist.Add(NotificationConstant.GET_STAR);
        mylist.Add(NotificationConstant.IN_EDGE);

        mylist.Add(NotificationConstant.ON_UP);
        mylist.Add(NotificationConstant.ON_DOWN);
        mylist.Add(NotificationConstant.ON_LEFT);
        mylist.Add(NotificationConstant.ON_RIGHT);
        mylist.Add(NotificationConstant.ON_UP_B);
        mylist.Add(NotificationConstant.ON_DOWN_B);
        mylist.Add(NotificationConstant.ON_LEFT_B);
        mylist.Add(NotificationConstant.ON_RIGHT_B);
        mylist.Add(NotificationConstant.ON_JUMP);

        mylist.Add(NotificationConstant.TRIGGER_PRESSED_UP);
        mylist.Add(NotificationConstant.ON_UP_UP);
        mylist.Add(NotificationConstant.ON_DOWN_UP);
        mylist.Add(NotificationConstant.ON_LEFT_UP);
        mylist.Add(NotificationConstant.ON_RIGHT_UP);
        mylist.Add(NotificationConstant.ON_UPB_UP);
        mylist.Add(NotificationConstant.ON_DOWNB_UP);
        mylist.Add(NotificationConstant.ON_LEFTB_UP);
        mylist.Add(NotificationConstant.ON_RIGHTB_UP);
        mylist.Add(NotificationConstant.ON_JUMP_UP);

        mylist.Add(NotificationConstant.ON_SQUAT);
        mylist.Add(NotificationConstant.ON_SQUAT_UP);
        mylist.Add(NotificationConstant.CHANGE_WEAPON);
        mylist.Add(NotificationConstant.CHANGE_WEAPON_UP);
        mylist.Add(NotificationConstant.ON_CHANGE_VIEW);
        mylist.Add(NotificationConstant.ON_CHANGE_VIEW_UP);
        mylist.Add(NotificationConstant.ON_CHANGE_BULLET);
        mylist.Add(NotificationConstant.ON_CHANGE_BULLET_UP);

        return mylist;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case NotificationConstant.SHOWTIPS:
                // The IsVictory check means a repeated victory tip does nothing beyond ShowTips,
                // so the level is not advanced twice.
                if ((CommonTips)notification.Body == CommonTips.VICTORY && !mAerialVehicleProxy.IsVictory)
                {
                    isGame = false;
                    DisableDroneController();
                    Timer.Instance.CancelTimer(timerTickID);
                    mAerialVehicleProxy.IsVictory = true;
                    //胜利分数
                    int star = 0;
                    if (mScore >= mAerialVehicleProxy.LevelBoard.oneStarScore)
                    {
                        if (mScore >= mAerialVehicleProxy.LevelBoard.twoStarScore)
                        {
                            if (mScore >= mAerialVehicleProxy.LevelBoard.threeStarScore)
                            {
                                star = 3;
                            }
                            else
                            {
                                star = 2;
                            }
                        }
                        else
                        {
                            star = 1;
                        }
                    }

                    mView.StarNum = star;
                    // StartGame loads route NowLevel - 1. Below the level count, the next level is
                    // unlocked. On the last level, IsTAS marks that all levels are done and
                    // NowLevel stays as it is.
                    if (mAerialVehicleProxy.NowLevel < mAerialVehicleProxy.ListLevelBoard.Count)
                    {
                        mAerialVehicleProxy.NowLevel = mAerialVehicleProxy.NowLevel + 1;
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {

                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                        }
                    }
                    else
                    {
                        mAerialVehicleProxy.IsTAS = true;
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                        }
                    }
                    // Raises and saves the highest unlocked level for the current game type, but
                    // only when the new level exceeds it.
                    if (mAerialVehicleProxy.NowLevel > mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType])
                    {
                        mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType] = mAerialVehicleProxy.NowLevel;
                        mHallProxy.RecordPlayerPrefs(mHallProxy.gameType);
                        mHallProxy.SavePlayerPrefs("AERIALVEHICLE_LU_LEVEL");
                    }
                    // Trigger presses on the result screen are ignored until ShowIsNotOpenStar
                    // sets isNotOpen 0.65 s later.
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }

                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_VICTORY"));
                }
                else if ((CommonTips)notification.Body == CommonTips.DEFEATED)
                {
                    // Defeat also arrives from the countdown callback in WaitToStartGame; it
                    // freezes the drone and cancels the countdown the same way victory does.
                    isGame = false;
                    DisableDroneController();
                    Timer.Instance.CancelTimer(timerTickID);
                    mAerialVehicleProxy.IsDefeat = true;
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_DEFEATED"));
                    if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                    {
                    }
                    else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                    {
                    }
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }
                }
                // Every SHOWTIPS body, not only victory and defeat, is passed to the view.
                mView.ShowTips((CommonTips)notification.Body);
                break;
            case NotificationConstant.TRIGGER_PRESSED:
                // IsTAS or IsVictory leads to VictoryGameOver and defeat goes back to the Hall
                // scene; both wait for isNotOpen. During play neither flag is set, so the press
                // only matters for closing the guide.
                if (mAerialVehicleProxy.IsTAS || mAerialVehicleProxy.IsVictory)
                {
                    if (isNotOpen)
                    {
                        VictoryGameOver();
                    }
                }
                else if (mAerialVehicleProxy.IsDefeat)
                {
                    if (isNotOpen)
                    {
                        SceneMgr.Instance.ChangeScene("Hall");
                    }
                }
                if (isGuildOn)
                {
                    Facadex.Instance.SendNotification(NotificationConstant.Guild_CLOSE);
                }
                break;
            case NotificationConstant.Guild_OK:
                isGuildOn = true;
                break;
            case NotificationConstant.Guild_CLOSE:
                GuildClose();
                break;
            case NotificationConstant.GET_STAR:
                // Both notifications add one point; they differ only in popup and sound.
                mScore++;
                ShowScore("Perfect");
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("JUMPBIRD_STAR"));
                break;
            case NotificationConstant.IN_EDGE:
                mScore++;
                ShowScore("Good");
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("BASKETBALL_HITFRAME"));
                break;
            // A button press sets a fixed axis value of ±1, and the matching _UP release sets it
            // back to 0. Right Y is negative for up (ON_UP_B, ON_JUMP) and positive for down
            // (ON_DOWN_B, ON_SQUAT), matching the sign flip on the right rocker in LateUpdate.
            case NotificationConstant.ON_UP:
                MoveRockerYL(MONUP);
                break;
            case NotificationConstant.ON_DOWN:
                MoveRockerYL(MONDOWN);
                break;
            case NotificationConstant.ON_LEFT:
                MoveRockerXL(MONLEFT);
                break;
            case NotificationConstant.ON_RIGHT:
                MoveRockerXL(MONRIGHT);
                break;
            case NotificationConstant.ON_UP_B:
                MoveRockerYR(-1);
                break;
            case NotificationConstant.ON_DOWN_B:
                MoveRockerYR(1);
                break;
            case NotificationConstant.ON_LEFT_B:
                MoveRockerXR(MONLEFT);
                break;
            case NotificationConstant.ON_RIGHT_B:
                MoveRockerXR(MONRIGHT);
                break;
            // View change and weapon change reuse the right stick's X axis as left and right.
            case NotificationConstant.ON_CHANGE_VIEW:
                MoveRockerXR(MONLEFT);
                break;
            case NotificationConstant.CHANGE_WEAPON:
                MoveRockerXR(MONRIGHT);
                break;
            case NotificationConstant.ON_CHANGE_VIEW_UP:
                MoveUpXRockerB(MONORIGIN);
                break;
            case NotificationConstant.CHANGE_WEAPON_UP:
                MoveUpXRockerB(MONORIGIN);
                break;
            case NotificationConstant.ON_JUMP:
                MoveRockerYR(-1);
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
            case NotificationConstant.ON_UPB_UP:
                MoveUpYRockerB(MONORIGIN);
                break;
            case NotificationConstant.ON_DOWNB_UP:
                MoveUpYRockerB(MONORIGIN);
                break;
            case NotificationConstant.ON_LEFTB_UP:
                MoveUpXRockerB(MONORIGIN);
                break;
            case NotificationConstant.ON_RIGHTB_UP:
                MoveUpXRockerB(MONORIGIN);
                break;
            case NotificationConstant.ON_JUMP_UP:
                MoveUpYRockerB(MONORIGIN);
                break;
            case NotificationConstant.ON_SQUAT:
                MoveRockerYR(1);
                break;
            case NotificationConstant.ON_SQUAT_UP:
                MoveUpYRockerB(MONORIGIN);
                break;
        }
    }

    /// <summary>
    /// Stops the drone's movement and propeller scripts and puts its rigidbody to sleep; it runs
    /// when the round ends either way.
    /// </summary>
    private void DisableDroneController()
    {
        mPlane.GetComponent<DroneMovementNew>().enabled = false;
        mPlane.GetComponent<DronePropelersNew>().enabled = false;
        mPlane.GetComponent<Rigidbody>().Sleep();
    }

    IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }

    void ButtonAddClik()
    {
        mView.BackBtn.onClick.AddListener(BackHall);
        mView.ConfirmBtn.onClick.AddListener(BackConfirm);
        mView.CancelBtn.onClick.AddListener(BackCancel);
        mView.TipsDefeatedBackBtn.onClick.AddListener(() =>
        {
            SceneMgr.Instance.ChangeScene("Hall");
        });
    }

    private void BackConfirm()
    {
        SceneMgr.Instance.ChangeScene("Hall");
    }

    /// <summary>
    /// Closes the leave-confirm panel, and hands trigger input back only while the round is still
    /// being played.
    /// </summary>
    private void BackCancel()
    {
        mView.Hideback();
        if (mAerialVehicleProxy.IsVictory || mAerialVehicleProxy.IsDefeat)
            return;
        ExternalConnectionScripts.Instance.canTrigger = true;
    }
    void TriggerDwon()
    {
        Facadex.Instance.SendNotification(NotificationConstant.TRIGGER_PRESSED);
    }
    void TriggerUp()
    {
        Facadex.Instance.SendNotification(NotificationConstant.TRIGGER_PRESSED_UP);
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

    void RegisterModel()
    {

    }

    /// <summary>
    /// After a result the back button leaves at once. During play it opens the confirm panel and
    /// blocks trigger input until BackConfirm or BackCancel.
    /// </summary>
    void BackHall()
    {
        if (mAerialVehicleProxy.IsVictory || mAerialVehicleProxy.IsDefeat || mAerialVehicleProxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall");
        }
        else
        {
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
            mView.ShowBack();
            ExternalConnectionScripts.Instance.canTrigger = false;
        }
    }

    /// <summary>
    /// Reloading Battle_AerialVehicle starts the next route, since NowLevel was already raised on
    /// victory. After the last level it returns to the Hall and clears IsTAS.
    /// </summary>
    private void VictoryGameOver()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        if (mAerialVehicleProxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall");
            mAerialVehicleProxy.IsTAS = false;
        }
        else
        {
            SceneMgr.Instance.ChangeScene("Battle_AerialVehicle");
        }

    }
    /// <summary>
    /// Loads the route prefab for the current level; for example, NowLevel 1 gives the path ending
    /// in Route00. It then places the drone 20 units behind the route's first point (the first
    /// child of its first child), facing that point.
    /// </summary>
    void StartGame()
    {
        var mTargets = GameObject.Find("RoutePoints").transform;
        var path = "Prefab/Model/AerialVehicle/Route0" + (mAerialVehicleProxy.NowLevel - 1);
        var go = GameObject.Instantiate(Resources.Load<GameObject>(path), mTargets);
        var point = go.transform.GetChild(0).GetChild(0);
        mPlane.position = point.position - point.forward * 20;
        mPlane.LookAt(point.position);
        GameMgr.Instance.SetGameCoroutine(WaitToStartGame());
    }
    /// <summary>
    /// After 0.4 s the start tip shows. 2.4 s later the drone is enabled, gravity is turned on and
    /// the countdown starts, and the countdown's callback reports defeat. timerTickID lets victory,
    /// defeat and OnRemove cancel it.
    /// </summary>
    IEnumerator WaitToStartGame()
    {
        yield return new WaitForSeconds(0.4f);
        mView.StartTip.gameObject.SetActive(true);
        yield return new WaitForSeconds(2.4f);
        mPlane.GetComponent<DroneMovementNew>().enabled = true;
        mPlane.GetComponent<DronePropelersNew>().enabled = true;
        mPlane.GetComponent<Rigidbody>().useGravity = true;
        isGame = true;
        _tick = Timer.Instance.AddScaleTimer(0, 1, passTime, (int id) =>
        {
            Facadex.Instance.SendNotification(NotificationConstant.SHOWTIPS, CommonTips.DEFEATED);
        });
        timerTickID = _tick.Tid;
    }
    /// <summary>
    /// Copies both rockers into the xRocker/yRocker fields with a 0.01 dead zone; for example,
    /// 0.006 becomes 0 while 0.02 is kept. The right Y is negated, so pushing it up to 0.5 gives
    /// -0.5. A hidden or missing rocker keeps its last values.
    /// </summary>
    public override void LateUpdate()
    {
        base.LateUpdate();
        if (mRocker != null && mRocker.gameObject.activeSelf)
        {
            xRockerL = mRocker.GetOutput().x;
            yRockerL = mRocker.GetOutput().y;
            if (Mathf.Abs(xRockerL) < 0.01f)
            {
                xRockerL = 0;
            }
            if (Mathf.Abs(yRockerL) < 0.01f)
            {
                yRockerL = 0;
            }
        }
        if (mRockerR != null && mRockerR.gameObject.activeSelf)
        {
            xRockerR = mRockerR.GetOutput().x;
            yRockerR = -mRockerR.GetOutput().y;
            if (Mathf.Abs(xRockerR) < 0.01f)
            {
                xRockerR = 0;
            }
            if (Mathf.Abs(yRockerR) < 0.01f)
            {
                yRockerR = 0;
            }
        }
    }
    /// <summary>
    /// Button axes, written by HandleNotification.
    /// </summary>
    float xInputL, yInputL, xInputR, yInputR;
    /// <summary>
    /// Rocker axes, written by LateUpdate.
    /// </summary>
    float xRockerL, yRockerL, xRockerR, yRockerR;


    float speed = 250f;
    float jumpSpeed = 8.0f;
    float roataSpeed = 40;
    float gravity = 20.0f;
    Vector3 moveDirection = Vector3.zero;
    Vector3 moveRotation = Vector3.zero;
    float moveSpeed = 4f;
    /// <summary>
    /// While playing, any nonzero button axis makes all four button axes replace the rockers: with
    /// only xInputL = 1, the drone gets (1, 0, 0, 0) even if a rocker is held. The shown height is
    /// the truncated y plus 120; for example, y = 5.7 shows 125.
    /// </summary>
    public override void FixUpdate()
    {
        base.FixUpdate();
        if (isGame)
        {
            if (xInputL != 0 || yInputL != 0 || xInputR != 0 || yInputR != 0)
            {
                mPlane.GetComponent<DroneMovementNew>().SetInputValue(xInputL, yInputL, xInputR, yInputR);
            }
            else
            {
                mPlane.GetComponent<DroneMovementNew>().SetInputValue(xRockerL, yRockerL, xRockerR, yRockerR);
            }
            mView.DroneHeight = (int)(mPlane.transform.position.y) + 120;
            mView.DroneSpeed = (int)(mPlane.GetComponent<Rigidbody>().velocity.magnitude);

            // Until WaitToStartGame sets _tick, the life bar is left untouched.
            if (_tick == null)
            {
                return;
            }
            // The bar turns red once the remaining time comes within 0.1 of waringTime, and
            // nothing here turns it back. The fill is remaining time over total time; for example,
            // 30 of 60 gives 0.5.
            if (Mathf.Abs(_tick.CurrentRemainingTime - waringTime) < 0.1f)
            {
                mView.LifeBar.color = Color.red;
            }
            mView.LifeBar.fillAmount = _tick.CurrentRemainingTime / passTime;
        }
        // Works even before the game starts, since the guide is shown before isGame is set.
        if (isGuildOn)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Facadex.Instance.SendNotification(NotificationConstant.Guild_CLOSE);
            }
        }
    }
    /// <summary>
    /// Places a pooled popup at a random point between 30% and 69% of the screen width and height
    /// (integer Random.Range excludes 70). It tilts the popup between -20 and 19 degrees, grows it
    /// to scale 2 over 1 s and fades it toward endColor over 0.6 s. The popup returns to the pool
    /// when the scale tween ends.
    /// </summary>
    private void ShowScore(string showName)
    {
        float rx = UnityEngine.Random.Range(30, 70);
        float ry = UnityEngine.Random.Range(30, 70);
        Vector2 screenPoint = new Vector2(Screen.width * (rx / 100f), Screen.height * (ry / 100f));

        var textObj = mBufferPool.GetObject(showName, false, true);
        textObj.transform.position = screenPoint;
        float rq = UnityEngine.Random.Range(-20, 20);
        textObj.transform.localEulerAngles = new Vector3(0, 0, rq);
        textObj.transform.DOScale(2, 1f).SetEase(Ease.InBounce).OnComplete(() =>
        {
            Recycle(textObj);
        });
        textObj.GetComponent<Image>().DOColor(endColor, 0.6f);
    }
    /// <summary>
    /// Resets the scale grown by ShowScore before the object goes back to the pool.
    /// </summary>
    private void Recycle(GameObject go)
    {
        go.transform.localScale = Vector3.one;
        mBufferPool.Recycle(go, false);
    }

    void MoveJump(bool isJump)
    {
    }

    void Squat(bool isSquat)
    {
    }

    void ChangeBullet()
    {
    }

    void ChangeView()
    {
    }
    /// <summary>
    /// Press handlers write axis values; the MoveUp* handlers are their release counterparts and
    /// write the same fields.
    /// </summary>
    void MoveRockerXL(float x)
    {
        xInputL = x;
    }
    void MoveRockerYL(float y)
    {
        yInputL = y;
    }
    void MoveRockerXR(float x)
    {
        xInputR = x;
    }
    void MoveRockerYR(float y)
    {
        yInputR = y;
    }
    void MoveUpXRocker(float x)
    {
        xInputL = x;
    }
    void MoveUpXRockerB(float x)
    {
        xInputR = x;
    }
    void MoveUpYRocker(float y)
    {
        yInputL = y;
    }
    void MoveUpYRockerB(float y)
    {
        yInputR = y;
    }


    public override void Update()
    {
        base.Update();
    }

    Transform Head;
    Transform LeftAirfoil;
    Transform RightArifoil, LeftTailAirfoil, RightTailAirfoil;
    Rigidbody rb;
    bool isCanSquat = false;
    float disTankFloor;
    private Ray mRay = new Ray();
    private float disMax = 0.85f;
    private RaycastHit[] hits;
    private void DestroyAll()
    {
    }

    /// <summary>
    /// Ends the round, reactivates the AR camera hidden in InitPF and enables its controller, and
    /// cancels the countdown. It then removes this mediator and destroys its view.
    /// </summary>
    public override void OnRemove()
    {
        isGame = false;
        DestroyAll();
        mAerialVehicleProxy.TankBlood = 0;
        GameMgr.Instance.GetPoolController().ClearPool();
        UIManager.Instance.ARCamera.gameObject.SetActive(true);
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        GameMgr.Instance.StopGameCoroutine(WaitToStartGame());
        ARCameraController.Instance.transform.position = Vector3.zero;
        ARCameraController.Instance.SetWebCamActive(false);
        UIManager.Instance.ARCamera.transform.GetComponent<ARCameraController>().enabled = true;
        Timer.Instance.CancelTimer(timerTickID);
        base.OnRemove();
        Facadex.Instance.RemoveMediator(MediatorModel.AERIALVEHICLE_MEDIATOR);
        UIManager.Instance.DestroyUI(UIViewID.AERIALVEHICLE_VIEW);
    }
}
