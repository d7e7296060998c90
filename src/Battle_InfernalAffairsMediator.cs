/*
 * Runs a timed target-shooting minigame on top of PureMVC notifications. Trigger presses come in
 * as notifications, and during play a press fires one Shoot at whatever the per-physics-step
 * raycast last hit. Shoot sends GETSCORE, and its handler adjusts the score, the combo count and
 * the countdown timer. GameStart arms two timers and builds a nested TagController, which spins a
 * ball and spawns good and bad marks on it. When the countdown ends, the score is compared with
 * the stored high score, a victory or defeat result is shown, and a later press and release leaves
 * for the Hall scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using DG.Tweening;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using PlayerPrefs = UnityEngine.PlayerPrefs;
using Random = UnityEngine.Random;
using Transform = UnityEngine.Transform;

public class Battle_InfernalAffairsMediator : Mediatorx
{
    private readonly Battle_InfernalAffairsView _view;

    private readonly HallProxy _hallProxy;
    private readonly InfernalAffairsProxy _proxy;
    /// <summary>
    /// isNotOpen becomes true 0.65 s after a result is shown, and until then the trigger cannot
    /// dismiss the result screen; isNotOpenStar makes sure that delay coroutine starts only once
    /// per result.
    /// </summary>
    private bool isNotOpen = false, isNotOpenStar = false;

    private bool notBack = false;
    /// <summary>
    /// True from GameStart until the countdown ends or the player quits; while it is set, trigger
    /// presses shoot instead of paging the guide.
    /// </summary>
    private bool isGaming = false;

    private float xInput, yInput;

    private const float MONORIGIN = 0;
    private const float MONUP = 1;
    private const float MONDOWN = -1;
    private const float MONLEFT = -1;
    private const float MONRIGHT = 1;

    private bool isGo = false;
    private BufferPool mBufferPool;
    private BufferPool parBufferPool;
    private float heartOffset;

    private bool isGuildOpen = false;
    /// <summary>
    /// Tracks whether the trigger has been released since the last press, so a press that began
    /// earlier is not counted twice.
    /// </summary>
    private bool isTriggerUp = true;
    /// <summary>
    /// One-based index of the guide page on screen; Init shows page 1 on level 1, and each accepted
    /// press moves to the next page.
    /// </summary>
    private int guildIndex = 1;

    /// <summary>
    /// Resolves the view and both proxies before Init runs, because Init reads level data from
    /// _proxy and wires buttons on _view.
    /// </summary>
    public Battle_InfernalAffairsMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        _view = obj as Battle_InfernalAffairsView;
        _proxy = Facadex.Instance.RetrieveProxy("INFERNALAFFAIRS_PROXY") as InfernalAffairsProxy;
        _hallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        Init();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> lst = new List<string>();
        lst.Add("SHOWTIPS");
        lst.Add("TRIGGER_PRESSED");
        lst.Add("TRIGGER_PRESSED_UP");
        lst.Add("DESTROY_ENEMY");
        lst.Add("Guild_OK");
        lst.Add("KEY_UP");
        lst.Add("TRANSITION_OVER");
        lst.Add("GETSCORE");
        lst.Add("SHOW_HP");
        lst.Add("NEXT_ROUND");
        return lst;
    }

    int _timerID;

    /// <summary>
    /// Dispatches every notification this mediator registered for; several cases share the
    /// trigger-state fields, so their order of arrival matters.
    /// </summary>
    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "SHOWTIPS":
                if ((CommonTips) notification.Body == CommonTips.VICTORY)
                {
                    _proxy.IsVictory = true;

                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;

                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }

                    // GameStop sends VICTORY only after it has saved this score as the new high
                    // score, so both labels show the same value.
                    _view.CurrentScore.text = curentScore.ToString();
                    _view.HighestScore.text = curentScore.ToString();

                    _view.ShowTips((CommonTips) notification.Body);
                }
                else if ((CommonTips) notification.Body == CommonTips.DEFEATED)
                {
                    _proxy.IsDefeat = true;

                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;

                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }

                    _view.CurrentScore.text = curentScore.ToString();

                    // On defeat the stored best is still the high score, so it is read back from
                    // PlayerPrefs rather than taken from this run.
                    _view.HighestScore.text = PlayerPrefs.GetInt("INFERNALAFFAIRS_HIGHTSCORE").ToString();

                    _view.ShowTips((CommonTips) notification.Body);
                }


                break;
            case "Guild_OK":
                isGuildOpen = (bool) notification.Body;
                break;
            case "TRIGGER_PRESSED":
                // While a result (or the TAS state) is showing, a press only arms isGo, and the
                // actual exit waits for the release.
                if (_proxy.IsTAS || _proxy.IsVictory || _proxy.IsDefeat)
                {
                    // The press must start after a release and after the 0.65 s delay, so a
                    // trigger already held during play cannot dismiss the result at once.
                    if (isTriggerUp && isNotOpen)
                    {
                        isGo = true;
                    }
                }
                else if (isGaming)
                {
                    TriggerOn();
                }
                else if (isGuildOpen)
                {
                    // Each accepted press advances the guide, and isGuildOpen stays false until a
                    // Guild_OK notification with true re-enables paging. Example with 3 guide
                    // images: presses move the index to 2 and then 3, each shown; the next press
                    // makes it 4, which is not below 4, so the guide closes and the game starts.
                    guildIndex++;

                    if (guildIndex < (_view.GuildImages.childCount + 1))
                    {
                        isGuildOpen = false;

                        _view.ShowGuild(guildIndex);
                    }
                    else
                    {
                        _view.ShowGuild(0);

                        isGuildOpen = false;

                        isGaming = true;
                        GameStart();
                    }
                }
                // Cleared here on every press and set again only by TRIGGER_PRESSED_UP.
                if (isTriggerUp)
                {
                    isTriggerUp = false;
                }

                break;
            case "TRIGGER_PRESSED_UP":
                isTriggerUp = true;
                // Re-arms Shoot, which fires at most once per press.
                isShooted = false;

                if (_proxy.IsTAS || _proxy.IsVictory)
                {
                    if (isNotOpen)
                    {
                        if (isGo)
                        {
                            GameOver();
                        }
                    }
                }
                else if (_proxy.IsDefeat)
                {
                    if (isNotOpen)
                    {
                        if (isGo)
                        {
                            // A defeat leaves straight for the Hall, while victory goes through
                            // GameOver, which also plays the button sound.
                            SceneMgr.Instance.ChangeSceneNotShowScp("Hall", null);
                        }
                    }
                }
                else if (isGaming)
                {
                    TriggerRelease();
                }


                break;
            case "DESTROY_ENEMY":
                GameObject go = (GameObject) notification.Body;
                // Hands the object back to the tag controller's pool and drops it from its list of
                // live marks.
                tagController.Recycle(go);
                break;
            case "GETSCORE":
                // Score codes from Shoot: -1 is a wrong hit, 0 is a time-bonus mark, 1 is a normal
                // hit.
                int score = (int) notification.Body;
                //检测是否有结算连击
                if (score < 0)
                {
                    //负分，扣时间
                    float remainTime = Timer.Instance.GetTickerer(_timerID).CurrentRemainingTime;
                    Timer.Instance.CancelTimer(_timerID);
                    // The running timer cannot be shortened in place, so it is cancelled and
                    // replaced. Example: with 23.4 s left and errorTimeDecrement 5, a new 18.4 s
                    // timer starts; if the result is 0 or less, SetTimer ends the game at once.
                    SetTimer(remainTime - _proxy.LevelBoard.errorTimeDecrement);
                    // The penalty costs time only, so the total score never goes down.
                    score = 0;
                    _view.ShowTime(-_proxy.LevelBoard.errorTimeDecrement);
                    // Clearing the cached ticker makes LateUpdate fetch the ticker of the new
                    // _timerID.
                    _tick = null;
                    //断连击
                    comboNum = 0;
                }
                else if (score == 0)
                {
                    //时间奖励
                    float remainTime = Timer.Instance.GetTickerer(_timerID).CurrentRemainingTime;
                    Timer.Instance.CancelTimer(_timerID);
                    // The bonus leaves comboNum as it is, so a time pickup does not break a
                    // streak.
                    SetTimer(remainTime+10);
                    _view.ShowTime(10);
                    _tick = null;
                }
                else if (score > 0)
                {
                    _view.ShowScore(1);
                    //连击
                    comboNum++;
                }
                
                // Shown only from the second hit in a row; after a penalty comboNum is 0, so
                // nothing is shown.
                if (comboNum >= 2)
                {
                    _view.ShowCombo(comboNum);
                }

                // Example: the score is 7, then a hit adds 1 for 8, then a wrong hit adds 0 and it
                // stays 8.
                curentScore += score;
                _view.CurentScore = curentScore;
                break;
        }
    }

    /// <summary>
    /// Guards again, because this can also be reached after the countdown has ended.
    /// </summary>
    private void TriggerOn()
    {
        if (!isGaming)
        {
            return;
        }

        Shoot();
    }

    private void TriggerRelease()
    {
    }

    /// <summary>
    /// The wait is clamped to 0–10 s, so a negative time runs the action on the next frame and any
    /// longer wait is cut to 10 s.
    /// </summary>
    IEnumerator WaitToRun(float time, UnityAction action)
    {
        yield return new WaitForSeconds(Mathf.Clamp(time, 0, 10));
        action.Invoke();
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
    /// Gives the result panel 0.65 s before the trigger can close it.
    /// </summary>
    IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }

    private void Init()
    {
        // Turns off the AR camera feed for this scene; OnRemove turns its object back on.
        ARCameraController.Instance.SetWebCamActive(false);
        ARCameraController.Instance.gameObject.SetActive(false);
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, true);

        _proxy.IsVictory = false;
        _proxy.IsTAS = false;
        _proxy.IsDefeat = false;

        // The on-screen trigger is hidden unless virtual test input is active.
        if (!ExternalConnectionScripts.Instance.GetIsOpenTestVirtual())
        {
            _view.Trigger.transform.parent.gameObject.SetActive(false);
        }

        ExternalConnectionScripts.Instance.canTrigger = true;

        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("COLORMATCHING_BG"), true);

        ButtonAddClick();

        mainCamera = GameObject.FindWithTag("MainCamera").transform;

        // Level 1 first pages through the guide, and the game starts only after the last page;
        // other levels start after 0.5 s.
        if (_proxy.NowLevel == 1)
        {
            _view.ShowGuild(guildIndex);
        }
        else
        {
            GameMgr.Instance.SetGameCoroutine(delay());
        }

        firePoint = Battle_InfernalAffairsMgr.Instance.transform.Find("FirePoint");
        rayOriginal = Battle_InfernalAffairsMgr.Instance.transform.Find("RayOriginal");

        // This pool holds the splash effect used by PlayParticle, under the key SplashFlatYellow.
        mBufferPool = new BufferPool(
            Resources.Load<GameObject>("Prefab/Model/InfernalAffairs/TagBad"),
            Battle_InfernalAffairsMgr.Instance.transform, 1);
        mBufferPool.Register(Resources.Load<GameObject>("Prefab/Model/InfernalAffairs/TagGood"));
        mBufferPool.Register(Resources.Load<GameObject>("Prefab/Effects/SplashFlatYellow"));

        _view.TimeText.text = _proxy.LevelBoard.gameTime.ToString();
    }

    IEnumerator delay()
    {
        yield return new WaitForSeconds(0.5f);
        GameStart();
    }

    /// <summary>
    /// Each channel is drawn uniformly from 0 to 1, and alpha is fixed at 1, so the colour is
    /// always opaque.
    /// </summary>
    private Color RandomColor()
    {
        float r = Random.Range(0, 1f);
        float g = Random.Range(0, 1f);
        float b = Random.Range(0, 1f);
        Color col = new Color(r, g, b, 1f);
        return col;
    }

    private void ButtonAddClick()
    {
        _view.BackBtn.onClick.AddListener(BackHall);
        _view.NextBtn.onClick.AddListener(GameOver);
        _view.CancelBtn.onClick.AddListener(BackCancel);
        _view.ConfirmBtn.onClick.AddListener(BackConfirm);

        // The on-screen trigger sends the same notifications as the hardware trigger, so both
        // input paths share the logic in HandleNotification.
        EventTriggerListener.Get(_view.Trigger.gameObject).onDown = TriggerDwon;
        EventTriggerListener.Get(_view.Trigger.gameObject).onUp = TriggerUp;
    }

    private void BackConfirm()
    {
        GameQuit();
        SceneMgr.Instance.ChangeSceneNotShowScp("Hall", null);
    }

    /// <summary>
    /// Cancels both timers so that neither TimeOut nor Fresh fires after the scene changes.
    /// </summary>
    private void GameQuit()
    {
        isGaming = false;
        Timer.Instance.CancelTimer(_roundTimerID);
        Timer.Instance.CancelTimer(_timerID);
    }

    /// <summary>
    /// Trigger input is turned back on only while the game is running; once a result is shown, it
    /// is left as it was.
    /// </summary>
    private void BackCancel()
    {
        _view.Hideback();

        if (_proxy.IsVictory || _proxy.IsDefeat)
        {
            return;
        }

        ExternalConnectionScripts.Instance.canTrigger = true;
    }

    private void TriggerDwon()
    {
        Facadex.Instance.SendNotification("TRIGGER_PRESSED");
    }

    private void TriggerUp()
    {
        Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
    }

    /// <summary>
    /// Fires at most once per press; isShooted is cleared on trigger release.
    /// </summary>
    private void Shoot()
    {
        if (isShooted)
        {
            return;
        }

        // isCast and rayCastTransform come from the latest FixUpdate raycast, so a shot hits
        // whatever the aim ray touched on the last physics step.
        if (isCast)
        {
            if (rayCastTransform.CompareTag("Enemy"))
            {
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("SUPER_PUNCH"));

                // Marks spawned from the TagBadAddTime prefab are tagged Enemy too, and they are
                // told apart only by name, giving time instead of score.
                if ((rayCastTransform.name).Contains("TagBadAddTime"))
                {
                    Facadex.Instance.SendNotification("GETSCORE", 0);
                }
                else
                {
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("OF_GETSCORE"));
                    Facadex.Instance.SendNotification("GETSCORE", 1);
                }
            }
            else if (rayCastTransform.CompareTag("Finish"))
            {
                Facadex.Instance.SendNotification("GETSCORE", -1);
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("INCORRECT_HIT"));
            }

            // Any hit object, good or bad, starts its fall animation.
            rayCastTransform.GetComponent<MarkController>().FallTween();
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance
                .GetFile<AudioClip>("FX_MFIRE"));
        }

        isShooted = true;
    }

    /// <summary>
    /// Takes a pooled splash, colours it and places it; when it finishes, its recycleEvent returns
    /// it through RecycleParticle.
    /// </summary>
    private void PlayParticle(Vector3 pos, Color bombColor)
    {
        GameObject par = mBufferPool.GetObject("SplashFlatYellow");

        ParticleController parCon = par.GetComponent<ParticleController>();
        parCon.StartColor = bombColor;

        par.transform.position = pos;
        parCon.recycleEvent = RecycleParticle;
    }

    /// <summary>
    /// The callback is cleared after recycling so that the next user of the pooled object sets its
    /// own.
    /// </summary>
    private void RecycleParticle(GameObject par)
    {
        mBufferPool.Recycle(par);
        par.GetComponent<ParticleController>().recycleEvent = null;
    }

    private void RecycleBullet(GameObject bullet)
    {
        bullet.GetComponent<Rigidbody>().velocity = Vector3.zero;
        bullet.AddComponent<Bullet>().RecycleEvent = null;

        mBufferPool.Recycle(bullet);
    }

    #region FunBoard

    IEnumerator ShowTips()
    {
        yield return new WaitForSeconds(0.8f);
        GameStart();
    }

    void Clear()
    {
    }

    IEnumerator delayToDo(float delayTime, UnityAction action)
    {
        yield return new WaitForSeconds(delayTime);
        action.Invoke();
    }

    /// <summary>
    /// Order matters: both timers are armed before Generate creates tagController, which works only
    /// because the Fresh lambda reads the field when it fires, not when it is created.
    /// </summary>
    private void GameStart()
    {
        isGaming = true;
        SetTimer(_proxy.LevelBoard.gameTime);
        // The callback of this repeating round timer calls Fresh, which makes the ball spin faster
        // and the marks spawn closer together.
        _roundTimerID = Timer.Instance.AddScaleTimer(_proxy.LevelBoard.freshTime, 30,
            _proxy.LevelBoard.freshTime, id => { tagController.Fresh(); }).Tid;
        Generate();
    }

    /// <summary>
    /// A remaining time of zero or less ends the game now instead of arming a timer.
    /// </summary>
    void SetTimer(float time)
    {
        if (time <= 0)
        {
            _view.TimeText.text = "0";
            TimeOut();
            return;
        }

        // Overwrites _timerID, so callers must cancel the old timer first, as the GETSCORE handler
        // does.
        _timerID = Timer.Instance.AddScaleTimer(0f, 1, time, id => { TimeOut(); }).Tid;
    }

    /// <summary>
    /// Stops both timers, then decides the result against the saved best.
    /// </summary>
    private void GameStop()
    {
        isGaming = false;
        Timer.Instance.CancelTimer(_roundTimerID);
        Timer.Instance.CancelTimer(_timerID);
        int number;
        // When no best is stored yet, this score is saved and used as the best, so the strict
        // comparison below sends DEFEATED.
        if (PlayerPrefs.HasKey("INFERNALAFFAIRS_HIGHTSCORE"))
        {
            number = PlayerPrefs.GetInt("INFERNALAFFAIRS_HIGHTSCORE");
        }

        else
        {
            PlayerPrefs.SetInt("INFERNALAFFAIRS_HIGHTSCORE", curentScore);
            number = curentScore;
        }

        // Only a strictly higher score counts as victory; a tie with the best gives DEFEATED.
        if (curentScore > number)
        {
            Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.VICTORY);
            PlayerPrefs.SetInt("INFERNALAFFAIRS_HIGHTSCORE", curentScore);
        }
        else
        {
            Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.DEFEATED);
        }
    }

    private void Victory()
    {
        isGaming = false;
    }

        /// <summary>
        /// Reached from the countdown callback or from SetTimer when a penalty drains the remaining
        /// time; it stops mark spawning before scoring.
        /// </summary>
        void TimeOut()
    {
        tagController.Stop();

        GameStop();
    }

    #endregion

    #region Button/Trigger

    /// <summary>
    /// notBack, when set, blocks the back button entirely.
    /// </summary>
    private void BackHall()
    {
        if (notBack)
        {
            return;
        }

        // Once a result is up, back leaves at once without a confirm dialog.
        if (_proxy.IsVictory || _proxy.IsDefeat || _proxy.IsTAS)
        {
            isGaming = false;

            SceneMgr.Instance.ChangeSceneNotShowScp("Hall", null);
            return;
        }

        FxAudioSystem.Instance
            .PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));

        // Trigger input is off while the confirm dialog is open; BackCancel or BackConfirm closes
        // it.
        _view.ShowBack();

        ExternalConnectionScripts.Instance.canTrigger = false;
    }

    private void GameOver()
    {
        FxAudioSystem.Instance
            .PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));

        // The defeat flag is cleared after the scene change is requested.
        if (_proxy.IsDefeat)
        {
            isGaming = false;
            SceneMgr.Instance.ChangeSceneNotShowScp("Hall", null);
            _proxy.IsDefeat = false;
        }
        else
        {
            isGaming = false;
            SceneMgr.Instance.ChangeSceneNotShowScp("Hall", null);
        }
    }

    #endregion

    #region Update

    /// <summary>
    /// Updates the countdown label every frame from the timer's ticker, fetching it again after
    /// _tick is cleared.
    /// </summary>
    public override void LateUpdate()
    {
        base.LateUpdate();
        if (_tick == null){
            _tick = Timer.Instance.GetTickerer(_timerID);
        }

        if (_tick == null) return;
        if(!isGaming) return;
        // Cast to int drops the fraction, so 12.8 s shows as 12.
        int remain = (int)_tick.CurrentRemainingTime;
        _view.TimeText.text = remain.ToString();
    }

    RaycastHit info;
    Ticker _tick;
    int _roundTimerID;

    /// <summary>
    /// Casts the aim ray every physics step and records the first object it hits for Shoot.
    /// </summary>
    public override void FixUpdate()
    {
        base.FixUpdate();

        if (Physics.Raycast(rayOriginal.position, rayOriginal.forward, out info))
        {
            // The hit and the red aim colour are updated only when the ray moves to a different
            // object.
            if (info.transform != rayCastTransform)
            {
                rayCastTransform = info.transform;
                isCast = true;
                _view.Aim.color = Color.red;
            }
        }
        else
        {
            // On a miss the aim turns white and the target is cleared, so a press fires at
            // nothing.
            if (_view.Aim.color == Color.red)
            {
                _view.Aim.color = Color.white;
            }

            isCast = false;
            rayCastTransform = null;
        }
    }

    #endregion

    UnityEngine.Transform mainCamera;
    private float gunCd;
    private bool cdDone;
    private float nextTime;

    private int roundTargetScore;
    private int curentScore;
    private Coroutine delayCor;
    private Transform firePoint;

    #region TagControll

    /// <summary>
    /// Rotates the ball about its X axis every frame and drops a new mark in front of it each time
    /// the ball has turned one spacing angle; Fresh is called repeatedly to tighten both values.
    /// </summary>
    public class TagController : MonoBehaviour
    {
        private const float ballRadius = 5;

        Quaternion _rotation;
        private float rotInterval;
        private Transform ball;
        private Vector3 ballPos;
        private Vector3 bornPos;
        private Vector3 rotVec;
        private float ballRotMaxSpeed;
        private float ballRad;

        private float ballRotSpeed;
        private float ballRotIncrement;

        private float markInterval;
        private float markMinInterval;
        private float markIntervalDecrement;

        private float thiefRatio;
        private float curRatio;
        private float ratioDif;

        /// <summary>
        /// Works like Init but registers only two prefabs and does not store the ball; Generate
        /// uses AddComponent and then Init.
        /// </summary>
        public TagController(Transform ball)
        {
            _rotation = ball.localRotation;
            ballPos = ball.position;
            marks = ball.Find("Marks");
            bornPos = new Vector3(ballPos.x, ballPos.y, ballPos.z + ballRadius);
            _pool = new BufferPool(
                Resources.Load<GameObject>("Prefab/Model/InfernalAffairs/TagBad"),
                Battle_InfernalAffairsMgr.Instance.transform, 1);
            _pool.Register(Resources.Load<GameObject>("Prefab/Model/InfernalAffairs/TagGood"));
            allMarks = new List<GameObject>();
            waitRecycleMarks = new List<GameObject>();
        }

        public Vector3 BallPos
        {
            get { return ballPos; }
            set { ballPos = value; }
        }

        public float BallRad
        {
            get { return ballRad; }
            set { ballRad = value; }
        }


        /// <summary>
        /// The setter also rebuilds rotVec, so the spin changes only when speed is set through this
        /// property.
        /// </summary>
        public float BallRotSpeed
        {
            get { return ballRotSpeed; }
            set
            {
                ballRotSpeed = value;
                rotVec = new Vector3(-ballRotSpeed, 0, 0);
            }
        }

        public float BallRotIncrement
        {
            get { return ballRotIncrement; }
            set { ballRotIncrement = value; }
        }

        public float BallRotMaxSpeed
        {
            get { return ballRotMaxSpeed; }
            set { ballRotMaxSpeed = value; }
        }

        /// <summary>
        /// Converts the arc spacing into degrees of ball rotation. Example: interval 2 on radius 5
        /// gives 360 × 2 / 31.42 ≈ 22.9°.
        /// </summary>
        public float MarkInterval
        {
            get { return markInterval; }
            set
            {
                markInterval = value;
                rotInterval = 360 * (markInterval / (2 * Mathf.PI * ballRadius));
            }
        }

        public float MarkMinInterval
        {
            get { return markMinInterval; }
            set { markMinInterval = value; }
        }

        public float MarkIntervalDecrement
        {
            get { return markIntervalDecrement; }
            set { markIntervalDecrement = value; }
        }

        public float ThiefRatio
        {
            get { return thiefRatio; }
            set { thiefRatio = value; }
        }

        public Transform Ball
        {
            get => ball;
            set => ball = value;
        }

        /// <summary>
        /// Must run before Play: it stores the ball, takes its current rotation as the spawn
        /// reference, and builds the mark pool with all three mark prefabs.
        /// </summary>
        public void Init(Transform ball)
        {
            this.ball = ball;
            _rotation = ball.localRotation;
            ballPos = ball.position;
            marks = ball.Find("Marks");
            bornPos = new Vector3(ballPos.x, ballPos.y, ballPos.z + ballRadius);
            _pool = new BufferPool(
                Resources.Load<GameObject>("Prefab/Model/InfernalAffairs/TagBad"),
                Battle_InfernalAffairsMgr.Instance.transform, 1);
            _pool.Register(Resources.Load<GameObject>("Prefab/Model/InfernalAffairs/TagGood"));
            _pool.Register(Resources.Load<GameObject>("Prefab/Model/InfernalAffairs/TagBadAddTime"));
            allMarks = new List<GameObject>();
            waitRecycleMarks = new List<GameObject>();
        }

        private Coroutine update;

        /// <summary>
        /// ThiefRatio must be set before this, because curRatio is copied from it here.
        /// </summary>
        public void Play()
        {
            curRatio = thiefRatio;
            update = StartCoroutine(mUpdate());
        }

        public void Stop()
        {
            StopCoroutine(update);
        }

        /// <summary>
        /// Runs every frame until Stop: it turns the ball by speed × deltaTime degrees about -X,
        /// then checks whether a new mark is due.
        /// </summary>
        IEnumerator mUpdate()
        {
            while (true)
            {
                ball.Rotate(rotVec * Time.deltaTime);
                Arrange();
                yield return null;
            }
        }

        private void Arrange()
        {
            // The angle is measured from the rotation at the last spawn, so at most one mark is
            // spawned per frame, even after a long frame.
            float _dif = Quaternion.Angle(ball.localRotation, _rotation);
            if (_dif >= rotInterval)
            {
                GameObject mark = GetMark();
                mark.transform.position = bornPos;
                mark.transform.rotation = GetMarkRot();
                mark.transform.SetParent(marks);
                // Resetting the reference starts the next spacing count from this spawn.
                _rotation = ball.localRotation;
                allMarks.Add(mark);
                mark.GetComponent<MarkController>().Activate();
            }
        }

        private GameObject GetMark()
        {
            GameObject mark = null;
            int r = Random.Range(0, 100);
            string key;
            // r is 0–99. Example with curRatio 0.4: r below 40 gives a bad mark, and r below 2 (2%
            // of all draws) makes it the time-bonus kind; the other 60% are good marks.
            if (r < 100 * curRatio)
            {
                //负
                if (r < 100 * curRatio * 0.05f)
                {
                    key = "TagBadAddTime";
                }
                else
                {
                    key = "TagBad";
                }
            }
            else
            {
                //正
                key = "TagGood";
            }

            mark = _pool.GetObject(key);
            return mark;
        }

        /// <summary>
        /// Every mark spawns with the same fixed orientation; the parent ball's rotation then
        /// carries it around.
        /// </summary>
        private Quaternion GetMarkRot()
        {
            return Quaternion.LookRotation(Vector3.up, Vector3.forward);
        }

        List<GameObject> allMarks;
        List<GameObject> waitRecycleMarks;

        /// <summary>
        /// Walks marks from the oldest and collects those whose up vector points past 90° from
        /// forward and partly downward. It stops at the first mark that does not, so it relies on
        /// allMarks being in spawn order.
        /// </summary>
        private void RecycleDetector()
        {
            if (allMarks.Count == 0)
            {
                return;
            }

            for (int i = 0; i < allMarks.Count; i++)
            {
                float _dotValue = Vector3.Angle(Vector3.forward, allMarks[i].transform.up);
                float _dot2 = Vector3.Dot(Vector3.down, allMarks[i].transform.up);
                if (_dotValue > 90 && _dot2 > 0)
                {
                    waitRecycleMarks.Add(allMarks[i]);
                }
                else
                {
                    break;
                }
            }

            // Removes from index 0 each time, so a count taken first is needed because the list
            // shrinks during the loop.
            int _count = waitRecycleMarks.Count;
            for (int i = 0; i < _count; i++)
            {
                _pool.Recycle(waitRecycleMarks[0]);
                allMarks.Remove(waitRecycleMarks[0]);
                waitRecycleMarks.RemoveAt(0);
            }
        }

        private BufferPool _pool;
        Vector3 cachePos;
        Vector3 cacheRot;
        private Transform marks;

        /// <summary>
        /// Used when a mark is destroyed from outside, so that the live list and the pool stay in
        /// sync.
        /// </summary>
        public void Recycle(GameObject mark)
        {
            _pool.Recycle(mark);
            allMarks.Remove(mark);
        }

        /// <summary>
        /// Speed is raised and clamped to 0–BallRotMaxSpeed, using the property so rotVec updates.
        /// Example: speed 30, increment 5, max 32 gives 32.
        /// </summary>
        public void Fresh()
        {
            BallRotSpeed += ballRotIncrement;
            BallRotSpeed = Mathf.Clamp(BallRotSpeed, 0, ballRotMaxSpeed);
            Debug.Log("更新 ：" + BallRotSpeed);
            markInterval -= markIntervalDecrement;
            // The spacing is clamped between markMinInterval and the ball radius of 5, and the
            // property recalculates rotInterval.
            MarkInterval = Mathf.Clamp(markInterval, markMinInterval, ballRadius);
        }
    }

    #endregion

    private UnityEngine.Transform rayCastTransform;
    private bool isCast = false;
    private UnityEngine.Transform rayOriginal;

    private void Generate()
    {
        string assetPath = "Prefab/Model/InfernalAffairs/Shit";

        mBufferPool.Register(Resources.Load<GameObject>(assetPath));

        // The ball is the scene object named "1"; the controller is added to it and then Init is
        // given its transform.
        tagController = GameObject.Find("1").AddComponent<TagController>();

        firePoint = Battle_InfernalAffairsMgr.Instance.transform.Find("FirePoint");

        tagController.Init(GameObject.Find("1").transform);

        tagController.BallRotIncrement = _proxy.LevelBoard.BallRotIncrement;
        tagController.BallRotMaxSpeed = _proxy.LevelBoard.BallRotMaxSpeed;
        tagController.MarkInterval = _proxy.LevelBoard.MarkInterval;
        tagController.MarkIntervalDecrement = _proxy.LevelBoard.MarkIntervalDecrement;
        tagController.MarkMinInterval = _proxy.LevelBoard.MarkMinInterval;
        tagController.ThiefRatio = _proxy.LevelBoard.ThiefRatio;
        // Set last, so that rotVec is built before Play starts rotating.
        tagController.BallRotSpeed = _proxy.LevelBoard.BallRotSpeed;
        tagController.Play();
    }

    private float timeIncrement;
    private float timeDecrement;

    TagController tagController;
    private bool isShooted = false;
    private int comboNum = 0;

    /// <summary>
    /// Restores the AR camera object turned off in Init and destroys this minigame's UI.
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        GameMgr.Instance.StopGameCoroutine(ShowTips());

        ARCameraController.Instance.gameObject.SetActive(true);
        UIManager.Instance.DestroyUI(UIViewID.INFERNALAFFAIRS_VIEW);
    }
}
