/*
 * Runs one basketball level in the AR scene. The constructor resets the proxy's result flags and
 * loads the level's ball and goal counts. It finds the hoop and spawn point in the current scene,
 * spawns the first ball and starts a countdown timer whose expiry sends a defeat. Each frame,
 * Update reads the remaining time from that timer, sweeps the power slider and slides the hoop
 * sideways. A trigger press throws the waiting ball with force scaled by the slider, and the next
 * ball appears a second later; scored goals count down until zero sends a victory.
 */
using PureMVC.Interfaces;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Battle_BasketballMediator : Mediatorx, IMediator
{
    private readonly Battle_BasketballView _view;
    private readonly HallProxy _hallProxy;
    private readonly BasketballProxy _baskstProxy;
    /// <summary>
    /// Ticker for the level countdown, looked up lazily in Update because the lookup can return
    /// null.
    /// </summary>
    private Ticker _tick;
    /// <summary>
    /// The initial value is replaced by the Tid returned in InitPF; the same id cancels the
    /// countdown on victory, defeat or confirmed exit.
    /// </summary>
    public int timerTickID = 15;

    private GameObject terrain;

    private Transform hoopTransform;

    private Transform ballTransform;
    private Transform[] bottleBirth = new Transform[4];
    private Vector3 hoopStartVector = new Vector3(0, 0, 0);
    /// <summary>
    /// True only while a spawned, kinematic ball waits at the spawn point; OnFire clears it, so
    /// presses before the next spawn do nothing.
    /// </summary>
    private bool mHasBall = false;
    private GameObject mBallOld;
    private GameObject mBallNew;
    /// <summary>
    /// Remaining second at which the next low-time tip fires; Update decrements it after each tip.
    /// </summary>
    private int timeLess;
    /// <summary>
    /// Ball count that shows the low-stock tip once, when a throw brings the count to exactly this
    /// value.
    /// </summary>
    private int basketballLess;

    /// <summary>
    /// Elapsed time inside the slider sweep, moving between 0 and basketballSpeedTime.
    /// </summary>
    private float mPowerSlider;
    /// <summary>
    /// Width of the speed range (max minus min), scaled by the sweep fraction in UpdatePowerSlider.
    /// </summary>
    private float mPowerSliderValue;
    /// <summary>
    /// Gate for trigger presses once a result is shown; set 0.65 seconds after the first result
    /// tip.
    /// </summary>
    private bool isNotOpen = false;
    /// <summary>
    /// Ensures the delay coroutine that sets isNotOpen starts only once.
    /// </summary>
    private bool isNotOpenStar = false;
    private int mBottleNumplus = 1;
    private float angles;
    private float speedX;
    private float speedY;
    /// <summary>
    /// Direction of the slider sweep: true while filling, false while draining.
    /// </summary>
    private bool mIsUp = true;
    private Vector3 mVecBallPos = new Vector3(0, 0, 0);
    private Vector3 mUpBall = new Vector3(0,-0.7f,0);
    private Vector3 mBallDistance = new Vector3(0,0,3);
    private Vector3 xzPosition = new Vector3(0, 0, 0);

    /// <summary>
    /// 横移初始时间
    /// </summary>
    private float mHoopTime = 0;
    /// <summary>
    /// 横移值
    /// </summary>
    private float mHoopValue = 0;
    /// <summary>
    /// 横移起始位置
    /// </summary>
    private float mHoopPositionX = 0;
    /// <summary>
    /// 左右运动
    /// </summary>
    private bool mHoopIsUp = true;
    /// <summary>
    /// 是否时间不足
    /// </summary>
    private bool mIsTimeLess = false;
    public Battle_BasketballMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        _view = obj as Battle_BasketballView;
        _baskstProxy = Facadex.Instance.RetrieveProxy("BASKETBALL_PROXY") as BasketballProxy;

        _hallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        InitPF();
    }

    /// <summary>
    /// Only these three names reach HandleNotification.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> iNotificationlist = new List<string>();

        iNotificationlist.Add("SHOWTIPS");
        iNotificationlist.Add("TRIGGER_PRESSED");
        iNotificationlist.Add("BASKETBALLCOMEIN");
        return iNotificationlist;
    }
    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "SHOWTIPS":
                if ((BOTips)notification.Body == BOTips.VICTORY)
                {
                    Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
                    // Cancelling the countdown here keeps its expiry from sending a defeat after
                    // the win.
                    Timer.Instance.CancelTimer(timerTickID);
                    _baskstProxy.IsVictory = true;
                    // Goals scored equals required minus remaining; for example, 5 required and 2
                    // remaining shows 3.
                    _view.TipsVictoryNowkillEnemyNumValue = _baskstProxy.GetNowLevelBoards.basketballGoalNumber - _baskstProxy.NowGoalNum;
                    // NowLevel advances only while it is below the number of level boards. On the
                    // last level, IsTAS marks the whole set as cleared, and VictoryGameOver then
                    // returns to the hall instead of reloading.
                    if (_baskstProxy.NowLevel < _baskstProxy.ListLevelBoard.Count)
                    {
                        _baskstProxy.NowLevel++;
                        // The sprite is chosen per language; any language other than CH or EN
                        // keeps the current sprite.
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                            _view.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG");
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            _view.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG_ENGLISH");
                        }
                    }
                    else
                    {
                            _baskstProxy.IsTAS = true;
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                            _view.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            _view.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
                        }

                    }
                    // The stored maximum for this game type is raised and persisted only when the
                    // newly reached level exceeds it.
                    if (_baskstProxy.NowLevel > _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType])
                    {
                        _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType] = _baskstProxy.NowLevel;
                        _hallProxy.RecordPlayerPrefs(_hallProxy.gameType);
                        _hallProxy.SavePlayerPrefs("BASKETBALL_LU_LEVEL");
                    }
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_VICTORY"));
                }
                else if ((BOTips)notification.Body == BOTips.DEFRATED)
                {
                    Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
                    Timer.Instance.CancelTimer(timerTickID);
                    _baskstProxy.IsDefeat = true;
                    _view.TipsDefeatedNowkillEnemyNumValue = _baskstProxy.GetNowLevelBoards.basketballGoalNumber - _baskstProxy.NowGoalNum;
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_DEFEATED"));
                    if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                    {
                        _view.TipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI");
                    }
                    else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                    {
                        _view.TipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI_ENGLISH");
                    }
                }
                
                // Every SHOWTIPS body is displayed, not just victory or defeat.
                _view.ShowTips((BOTips)notification.Body);
                // Trigger presses below are ignored until isNotOpen is set, so a press arriving as
                // the result appears does not immediately leave the screen.
                if (!isNotOpenStar)
                {
                    isNotOpenStar = true;
                    GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                }
                  break;
            case "TRIGGER_PRESSED":
                // After a result, a press only continues or leaves once the delay has passed;
                // before any result, a press throws.
                if (_baskstProxy.IsTAS || _baskstProxy.IsVictory)
                {
                    if (isNotOpen) VictoryGameOver();
                }
                else if (_baskstProxy.IsDefeat)
                {
                    if (isNotOpen)
                        SceneMgr.Instance.ChangeScene("Hall", null);
                }
                else
                   OnFire();
                break;

            case "BASKETBALLCOMEIN":
                // The body is the number of goals just scored.
                BasketComein((int)notification.Body);
                break;
            default:
                break;
        }

    }
    IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;

    }
    #region 初始化数据
    private void InitPF()
    {
        // The flags are reset first because the proxy is fetched from the facade and keeps values
        // across scene reloads.
        _baskstProxy.IsVictory = false;
        _baskstProxy.IsTAS = false;
        _baskstProxy.IsDefeat = false;
        ARCameraController.Instance.SetWebCamActive(false);
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, true);
        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("BASKETBALL_BG"), true);
        _baskstProxy.NowBasketBallNum = _baskstProxy.GetNowLevelBoards.basketballNumber;
        _baskstProxy.NowGoalNum = _baskstProxy.GetNowLevelBoards.basketballGoalNumber;
        timeLess = _baskstProxy.GetNowLevelBoards.timeLessNumber;
        basketballLess = _baskstProxy.GetNowLevelBoards.basketballLessNumber;
        _view.FirePointImage.SetActive(_baskstProxy.LevelBoard.isShowPoint);
        // The level is split into decimal digits; for example, level 12 gives 2 here and 1 on the
        // left.
        _view.LevelText = _baskstProxy.NowLevel % 10;
        _view.LevelTextLeft = _baskstProxy.NowLevel / 10;
        _view.Text_BallNum.text = _baskstProxy.NowBasketBallNum.ToString();
        _view.Text_BottleNum.text = _baskstProxy.NowGoalNum.ToString();
        _view.PowerSlider.minValue = _baskstProxy.LevelBoard.basketballMinSpeed;
        _view.PowerSlider.maxValue = _baskstProxy.LevelBoard.basketballMaxSpeed;
        // The slider starts at the minimum speed, matching mPowerSlider starting at 0.
        _view.PowerSlider.value = _baskstProxy.LevelBoard.basketballMinSpeed;
        mPowerSliderValue = _baskstProxy.LevelBoard.basketballMaxSpeed - _baskstProxy.LevelBoard.basketballMinSpeed;

        mHoopValue = _baskstProxy.LevelBoard.hoopXZLengh;

        RegisterModel();
        terrain = SceneMgr.Instance.SceneNow;

        // Rotating the terrain by the camera's yaw makes the court face the direction the camera
        // looks.
        terrain.transform.Rotate(0,ARCameraController.Instance.transform.eulerAngles.y,0);
        ballTransform = terrain.transform.Find("Parent/BasketBirthPlace");
        hoopTransform = terrain.transform.Find("Parent/Hoop01");
        hoopStartVector = terrain.transform.Find("Parent/Hoop01").transform.localPosition;
        mHoopPositionX = terrain.transform.Find("Parent/Hoop01").transform.localPosition.x;

        ButtonAddClik();

        BallBirth();
        // The callback sends a defeat when the countdown runs out; the returned Tid is kept for
        // cancelling and for the ticker lookup in Update.
        timerTickID = Timer.Instance.AddScaleTimer(0.0f, 1, _baskstProxy.LevelBoard.CrossingTime, (id) =>
        {
            Facadex.Instance.SendNotification("SHOWTIPS", BOTips.DEFRATED);
        }).Tid;

    }
    /// <summary>
    /// 按钮添加监听事件
    /// </summary>
    private void ButtonAddClik()
    {
        _view.BackBtn.onClick.AddListener(BackHall);
        _view.ConfirmBtn.onClick.AddListener(BackConfirm);
        _view.CancelBtn.onClick.AddListener(BackCancel);
        _view.DefBtn.onClick.AddListener(() => { SceneMgr.Instance.ChangeScene("Hall", null); });
        _view.VicBtn.onClick.AddListener(VictoryGameOver);

    }
    /// <summary>
    /// 确认返回大厅
    /// </summary>
    private void BackConfirm()
    {
        // The countdown is cancelled before leaving so it cannot fire a defeat during the scene
        // change.
        Timer.Instance.CancelTimer(timerTickID);
        SceneMgr.Instance.ChangeScene("Hall", null);
    }
    /// <summary>
    /// 取消暂停1
    /// </summary>
    private void BackCancel()
    {
        _view.Hideback();

        // After a result, cancelling only hides the dialog, and triggers stay disabled.
        if (_baskstProxy.IsVictory || _baskstProxy.IsDefeat) return;
        ExternalConnectionScripts.Instance.canTrigger = true;
     
    }

    private void RegisterModel()
    {
    }
    /// <summary>
    /// 返回大厅
    /// </summary>
    private void BackHall()
    {
        
        // Once the game has ended, Back leaves at once; otherwise it opens the confirmation dialog
        // and blocks triggers until cancel.
        if(_baskstProxy.IsVictory || _baskstProxy.IsDefeat || _baskstProxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
        }
        else
        {
            FxAudioSystem.Instance.PlayAudio( FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
            _view.ShowBack();
            ExternalConnectionScripts.Instance.canTrigger = false;
        }
     
    }

    private void VictoryGameOver()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        // When the whole set is cleared, the game returns to the hall and clears IsTAS. Otherwise
        // the scene reloads with NowLevel already advanced.
        if (_baskstProxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
            _baskstProxy.IsTAS = false;
        }
        else
        {
            SceneMgr.Instance.ChangeScene("Battle_Basketball", null);
        }


    }

    private void DestroyAll()
    {
    }
    #endregion
    #region 逻辑
    private void BallBirth()
    {


        // With no balls left, defeat follows after 1.5 seconds, which gives the last throw time to
        // score, unless a result has already been settled.
        if (_baskstProxy.NowBasketBallNum > 0)
        {
            // Balls come from the pool and are made kinematic so they hold still at the spawn
            // point until thrown.
            GameObject mBall = ResourceManager.Instance.Pop("BASKETBALLPREAB");
            mBall.transform.position = ballTransform.position;
            // Pooled balls may have been put to sleep in OnRemove, so they are woken before reuse.
            if (mBall.GetComponent<Rigidbody>().IsSleeping())
            {
                mBall.GetComponent<Rigidbody>().WakeUp();
            }
            mBall.GetComponent<Rigidbody>().isKinematic = true;
            mBallNew = mBall;
            mHasBall = true;
        }
        else
        {
            GameMgr.Instance.SetGameCoroutine(BallNull());
        }
    }
    IEnumerator BallNull()
    {
        yield return new WaitForSeconds(1.5f);
        if (_baskstProxy.IsVictory || _baskstProxy.IsDefeat) yield break;
         Facadex.Instance.SendNotification("SHOWTIPS", BOTips.DEFRATED);
    }
    /// <summary>
    /// The force is (forward * basketballXSpeed + up * basketballYSpeed) * slider value, with
    /// forward taken from the AR camera rotation. For example, XSpeed 2, YSpeed 1 and slider 5 give
    /// 10 forward and 5 up.
    /// </summary>
    private void OnFire()
    {
        if (mHasBall)
        {
            mHasBall = false;
            if (mBallNew != null)
            {
                mBallNew.GetComponent<Rigidbody>().isKinematic = false;
                mBallNew.transform.rotation= UIManager.Instance.ARCamera.transform.rotation;
                Rigidbody _rigidbody = mBallNew.GetComponent<Rigidbody>();

                _rigidbody.AddForce(  (mBallNew.transform.forward * _baskstProxy.LevelBoard.basketballXSpeed + mBallNew.transform.up * _baskstProxy.LevelBoard.basketballYSpeed)* _view.PowerSlider.value);
                mBallNew.GetComponent<BasketballTrigger>().OnFlay();
                _baskstProxy.NowBasketBallNum--;
         
                    // Matching the exact count shows the low-stock tip once, not on every later
                    // throw.
                    if (_baskstProxy.NowBasketBallNum == basketballLess)
                    {
                        _view.ShowTips(BOTips.STOCKLOW);
                    }
                    _baskstProxy.NowBasketBallNum = Mathf.Max(0, _baskstProxy.NowBasketBallNum);
                    _view.Text_BallNum.text = _baskstProxy.NowBasketBallNum.ToString();
                  // mHasBall stays false during this one-second wait, so no second throw is
                  // possible until the new ball exists.
                  GameMgr.Instance.SetGameCoroutine(SetBall());
            }

        }

    }

    IEnumerator SetBall()
    {
        yield return new WaitForSeconds(1f);
        BallBirth();

    }
    /// <summary>
    /// Goals arriving after a result are ignored. Clamping to zero lets an overshoot still win; for
    /// example, 1 remaining and 2 scored gives -1, then 0, then a victory.
    /// </summary>
    private void BasketComein(int num)
    {
        if (_baskstProxy.IsVictory || _baskstProxy.IsDefeat) return;
        _baskstProxy.NowGoalNum -= num;
        FxAudioSystem.Instance.Vibrate();
        _baskstProxy.NowGoalNum = Mathf.Max(0, _baskstProxy.NowGoalNum);
        _view.Text_BottleNum.text = _baskstProxy.NowGoalNum.ToString();
        if (_baskstProxy.NowGoalNum == 0)
        {
            Facadex.Instance.SendNotification("SHOWTIPS", BOTips.VICTORY);
        }
    }
    #endregion
    #region 更新数据

    public override void Update()
    {
        base.Update();

        // The lookup is retried every frame; until it succeeds, the slider and hoop do not move.
        if (_tick == null)
        {
            _tick = Timer.Instance.GetTickerer(timerTickID);
        }
        ////tick未取到则退出
        if (_tick == null)
        {
            return;
        }
        // A tip fires when the remaining time is within 0.1 of timeLess, then targets one second
        // lower. With timeLess 10, tips appear at about 10, 9, 8 and so on.
        if (Mathf.Abs(_tick.CurrentRemainingTime - timeLess) < 0.1f)
        {
            timeLess--;
            _view.ShowTips(BOTips.TIMELESS);

        }
        // The remaining time is truncated for display; for example, 7.9 shows as 7.
        _view.Text_Second.text = ((int)_tick.CurrentRemainingTime).ToString();
        UpdatePowerSlider();
        UpdateHoop();


    }
    //更新进度条
    private void UpdatePowerSlider()
    {
        // The value rises and falls as a triangle wave: min + range * t / basketballSpeedTime. For
        // example, min 2, max 6 and a time of 1 at t 0.5 give 4.
        if (mIsUp)
        {
            if (mPowerSlider < _baskstProxy.LevelBoard.basketballSpeedTime)
            {
                mPowerSlider += Time.deltaTime;
                _view.PowerSlider.value = mPowerSliderValue * (mPowerSlider / _baskstProxy.LevelBoard.basketballSpeedTime) + _baskstProxy.LevelBoard.basketballMinSpeed;
            }
            else
            {
                mIsUp = false;
            }

        }
        else
        {
            if (mPowerSlider > 0)
            {
                mPowerSlider -= Time.deltaTime;
                _view.PowerSlider.value = mPowerSliderValue * (mPowerSlider / _baskstProxy.LevelBoard.basketballSpeedTime) + _baskstProxy.LevelBoard.basketballMinSpeed;
            }
            else
            {
                mIsUp = true;
            }
        }

    }
    /// <summary>
    /// 控制横移
    /// </summary>
    private void UpdateHoop()
    {
        //左右方向上运动
        if (mHoopIsUp)
        {
            // mHoopTime swings between -hoopXZSpeed and +hoopXZSpeed, so x = startX + hoopXZLengh
            // * t / hoopXZSpeed moves the hoop hoopXZLengh to each side. With length 0.5, speed 2
            // and t -1, x is startX - 0.25; one full cycle takes 4 * speed seconds.
            if (mHoopTime < _baskstProxy.LevelBoard.hoopXZSpeed)
            {
                mHoopTime += Time.deltaTime;
                hoopTransform.localPosition = new Vector3(mHoopPositionX + mHoopValue * (mHoopTime / _baskstProxy.LevelBoard.hoopXZSpeed), hoopTransform.localPosition.y, hoopTransform.localPosition.z);
            }
            else
            {
                mHoopIsUp = false;
            }
        }
        else
        {
            if (mHoopTime > -_baskstProxy.LevelBoard.hoopXZSpeed)
            {
                mHoopTime -= Time.deltaTime;
                hoopTransform.localPosition = new Vector3(mHoopPositionX + mHoopValue * (mHoopTime / _baskstProxy.LevelBoard.hoopXZSpeed), hoopTransform.localPosition.y, hoopTransform.localPosition.z);
            }
            else
            {
                mHoopIsUp = true;
            }
        }
    }
    public override void OnRemove()
    {
        ARCameraController.Instance.SetWebCamActive(false);
        hoopTransform.position = hoopStartVector;
        GameMgr.Instance.StopGameCoroutine(SetBall());
        GameMgr.Instance.StopGameCoroutine(BallNull());
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        base.OnRemove();
        // The waiting ball is put to sleep and returned to the pool, where BallBirth's wake check
        // undoes the sleep on reuse.
        if (_baskstProxy.NowBasketBallNum > 0)
        {
            mBallNew.GetComponent<Rigidbody>().Sleep();
            ResourceManager.Instance.Push(mBallNew);
        }
        // The mediator is unregistered and its view destroyed, so a reloaded level builds a fresh
        // pair.
        Facadex.Instance.RemoveMediator("BASKETBALL_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.BASKETBALL_VIEW);
        DestroyAll();
    }
    #endregion
}
