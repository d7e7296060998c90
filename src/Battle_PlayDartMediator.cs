/*
 * Runs one level of a dart-throwing game. It reads the level's settings from the dart proxy, turns
 * the scene to face the camera, and keeps pools of dart objects and floating score labels. Each
 * dart goes through four stages: spawn, hover in front of the camera, throw, then stick or
 * disappear. Every frame, Update sweeps the power slider, keeps the waiting dart in front of the
 * camera and slides the target from side to side. Trigger presses and dart hits or misses arrive
 * as notifications. Win or loss is sent back to this same mediator as SHOWTIPS, which saves
 * progress and shows the result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using UnityEngine.UI;

public class Battle_PlayDartMediator : Mediatorx, IMediator
{
    /// <summary>
    /// Pool of floating score labels; the view's GetScore label is the template, and new labels go
    /// under that label's parent.
    /// </summary>
    BufferPoolContorller mBufferPoolScore;
    /// <summary>
    /// Pool of dart instances, all parented under DartPool; the level's dart prefab is the
    /// template.
    /// </summary>
    BufferPoolContorller mBufferPoolContorller;
    /// <summary>
    /// Darts stuck in the target since the last recycle; RecycleDart empties it.
    /// </summary>
    List<GameObject> mNewWeaponList = new List<GameObject>();
    private readonly Battle_PlayDartView mView;
    private readonly HallProxy mHallProxy;
    private readonly PlayDartProxy mPlayDartProxy;
    private GameObject mTerrain;
    private Transform mLawnScene;
    private Transform mBirthplace;
    private GameObject mTarget;
    private GameObject mTree;
    private Vector3 mScoreVec;
    private GameObject mDart;
    private GameObject mNewWeapon;
    private GameObject mDartPar;
    private GameObject mDartTargetPar;
    private GameObject mDartSet;
    /// <summary>
    /// Indexed by NowLevel - 1, so level 1 uses entry 0 and level 7 uses entry 6, the same name as
    /// level 1.
    /// </summary>
    private string[] mDartStr = { "DartOne", "DartTwo", "DartThree", "DartFour", "DartFive", "DartSix", "DartOne", "DartTwo", "DartThree", "DartFour", "DartFive", "DartSix" };
    private int mDartScore;
    /// <summary>
    /// Darts left to throw; only AddWeaponForce lowers it, once per throw.
    /// </summary>
    private int mDartNumNow;
    /// <summary>
    /// Direction of the power slider sweep: true while rising toward maxSpeed.
    /// </summary>
    private bool mIsUp = true;
    /// <summary>
    /// mIsPlay, mIsOnPlay and mIsOnPlayOn form the dart state: ready is (true, false, false), and a
    /// throw ends in (false, true, true) until CreateDart resets them.
    /// </summary>
    private bool mIsPlay = false;
    private bool mIsOnPlay = false;
    private bool mIsOnPlayOn = false;
    /// <summary>
    /// Darts stuck since the last recycle; when it reaches dartInPracticeMaxNum the stuck darts go
    /// back to the pool.
    /// </summary>
    private int mIsInDart = 0;
    /// <summary>
    /// Elapsed slider sweep time, moving between 0 and speedTime.
    /// </summary>
    private float mPowerSlider;
    /// <summary>
    /// Slider span maxSpeed - minSpeed, scaled by the sweep fraction.
    /// </summary>
    private float mPowerSliderValue;
    /// <summary>
    /// Target sweep time, moving between -dartXZSpeed and +dartXZSpeed.
    /// </summary>
    private float mHoopTime;
    private bool mHoopIsUp = true;
    private float mDartValue;
    /// <summary>
    /// Center X of the target sweep, added to the offset in UpdateDartPosition.
    /// </summary>
    private float mHoopPositionX;
    private Transform dartTransform;
    /// <summary>
    /// Set 0.65 s after a result appears; until then, trigger presses on the result screen are
    /// ignored.
    /// </summary>
    private bool isNotOpen = false;
    /// <summary>
    /// Makes sure the delay coroutine for isNotOpen starts only once per round.
    /// </summary>
    private bool isNotOpenStar = false;

    /// <summary>
    /// Looks up the view and both proxies before InitPF, because InitPF reads all three.
    /// </summary>
    public Battle_PlayDartMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        mView = obj as Battle_PlayDartView;
        mPlayDartProxy = Facadex.Instance.RetrieveProxy("PLAYDART_PROXY") as PlayDartProxy;
        mHallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        InitPF();
    }

    void InitPF()
    {
        // Clears the result flags left on the proxy; Update, BackHall and the trigger handler all
        // branch on them.
        mPlayDartProxy.IsVictory = false;
        mPlayDartProxy.IsTAS = false;
        mPlayDartProxy.IsDefeat = false;
        ARCameraController.Instance.SetWebCamActive(false);

        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("PLAYDART_BG"), true);
        mView.FirePointImage.SetActive(mPlayDartProxy.LevelBoard.isShowPoint);

        mView.LevelText = mPlayDartProxy.NowLevel;
        // The slider range is the throw force range; the slider value is later passed to AddForce.
        mView.PowerSlider.minValue = mPlayDartProxy.LevelBoard.minSpeed;
        mView.PowerSlider.maxValue = mPlayDartProxy.LevelBoard.maxSpeed;
        mView.PowerSlider.value = mPlayDartProxy.LevelBoard.minSpeed;

        mDartNumNow = mPlayDartProxy.LevelBoard.weaponNum;
        mView.Text_WeaponNum.text = mDartNumNow.ToString();
        mDartScore = 0;
        mView.NowScoreText.text = mDartScore.ToString();
        mView.GoalScoreText.text = mPlayDartProxy.LevelBoard.goalScore.ToString();

        // For example, minSpeed 200 and maxSpeed 800 give a span of 600.
        mPowerSliderValue = mPlayDartProxy.LevelBoard.maxSpeed - mPlayDartProxy.LevelBoard.minSpeed;
        mDartValue = mPlayDartProxy.LevelBoard.dartXZLengh;

        mBufferPoolScore = new BufferPoolContorller(mView.GetScore.transform.parent);
        mBufferPoolScore.Register(mView.GetScore.gameObject, 0, false);
        // Start position of a score label; Recycle puts each label back here after its rise.
        mScoreVec = mView.GetScore.transform.position;

        RegisterModel();

        mTerrain = SceneMgr.Instance.SceneNow;
        // Turns the terrain by the camera's yaw so the scene starts out facing the player.
        mTerrain.transform.Rotate(new Vector3(0.0f, ARCameraController.Instance.transform.eulerAngles.y, 0.0f));
        mBirthplace = mTerrain.transform.Find("LawnScene/birthplace/birthplace1");
        mLawnScene = mTerrain.transform.Find("LawnScene/LawnScene");
        // Each birthPlace step is a quarter turn; birthPlace 2 gives -180 degrees.
        mLawnScene.localEulerAngles = new Vector3(0.0f, mPlayDartProxy.LevelBoard.birthPlace * -90, 0.0f);
        // Despite the name, this is the moving target that UpdateDartPosition slides along local
        // X.
        dartTransform = mTerrain.transform.Find("LawnScene/birthplace/birthplace1/DartTarget");
        mDartPar = mTerrain.transform.Find("LawnScene/DartPool").gameObject;
        mDartTargetPar = mTerrain.transform.Find("LawnScene/birthplace/birthplace1/DartTarget/DartTargetPool").gameObject;
        mDartSet = mTerrain.transform.Find("LawnScene/Dart").gameObject;

        // Loads this level's dart, hides it, and registers it as the pool template so later darts
        // are copies of it.
        mDart = ResourceManager.Instance.PopObjSync(mDartStr[mPlayDartProxy.NowLevel - 1]);
        mDart.SetActive(false);
        mDart.transform.SetParent(mDartPar.transform);
        mBufferPoolContorller = new BufferPoolContorller(mDartPar.transform);
        mBufferPoolContorller.Register(mDart, 0, false);

        // With the guide shown, play starts only when Guild_CLOSE arrives and calls GuildClose;
        // otherwise it starts at once.
        if (mPlayDartProxy.LevelBoard.isShowGuild)
        {
            GuildProxy mGuildProxy = Facadex.Instance.RetrieveProxy("GUILD_PROXY") as GuildProxy;
            mGuildProxy.NowGame = mPlayDartProxy.LevelBoard.isShowGuildPosition;
            UIManager.Instance.ShowUI(UIViewID.GUILD_VIEW);
        }
        else
        {
            GuildClose();
        }
    }

    /// <summary>
    /// Wires the buttons and schedules the first dart; reached directly from InitPF or later from
    /// the Guild_CLOSE notification.
    /// </summary>
    void GuildClose()
    {
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, true);
        ButtonAddClik();
        StartGame();
    }

    #region 
    /// <summary>
    /// Every name listed here is routed to HandleNotification.
    /// </summary>
    public override IList<string> ListNotificationInterests()// 讯息推送
    {
        IList<string> list = new List<string>();
        list.Add("SHOWTIPS");
        list.Add("TRIGGER_PRESSED");
        list.Add("Guild_CLOSE");
        list.Add("DART_KNOCK");
        list.Add("DART_DISAPPEAR");
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            // DartTrigger and DartDisappear send SHOWTIPS to this same mediator to end the round.
            case "SHOWTIPS":
                if ((BOTips)notification.Body == BOTips.VICTORY)
                {
                    Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
                    mPlayDartProxy.IsVictory = true;
                    mView.TipsVictoryNowkillEnemyNumValue = mDartScore;
                    // Moves to the next level if there is one; otherwise IsTAS marks the last
                    // level cleared. With 5 levels, winning level 5 sets IsTAS and leaves NowLevel
                    // at 5.
                    if (mPlayDartProxy.NowLevel < mPlayDartProxy.ListLevelBoard.Count)
                    {
                        mPlayDartProxy.NowLevel++;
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
                        mPlayDartProxy.IsTAS = true;
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                            mView.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            mView.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
                        }
                    }
                    // NowLevel now points at the unlocked level, so the stored maximum is raised
                    // and saved only when this level is new.
                    if (mPlayDartProxy.NowLevel > mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType])
                    {
                        mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType] = mPlayDartProxy.NowLevel;
                        mHallProxy.RecordPlayerPrefs(mHallProxy.gameType);
                        mHallProxy.SavePlayerPrefs("PLAYDART_LU_LEVEL");
                    }
                    // The same one-time delay runs for a win or a loss.
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }

                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_VICTORY"));

                }
                else if ((BOTips)notification.Body == BOTips.DEFRATED)
                {
                    Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
                    mView.TipsDefeatedNowkillEnemyNumValue = mDartScore;
                    mPlayDartProxy.IsDefeat = true;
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
                // The view is shown for every tip value, including values that match neither
                // branch above.
                mView.ShowTips((BOTips)notification.Body);
                break;
            case "TRIGGER_PRESSED":
                // Once a result is showing, the trigger acts as the continue button, but only
                // after the isNotOpen delay.
                if (mPlayDartProxy.IsTAS || mPlayDartProxy.IsVictory)
                {
                    if (isNotOpen)
                        VictoryGameOver();
                }
                else if (mPlayDartProxy.IsDefeat)
                {
                    if (isNotOpen)
                        SceneMgr.Instance.ChangeScene("Hall");
                }
                else
                {
                    // With no result yet, a press throws the dart; OnFire does nothing unless a
                    // dart is ready.
                    OnFire();
                }
                break;
            case "Guild_CLOSE":
                GuildClose();
                break;
            case "DART_KNOCK":
                DartTrigger((int)notification.Body);
                break;
            case "DART_DISAPPEAR":
                DartDisappear();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Keeps the result screen from reacting to a press made in the same moment it appears.
    /// </summary>
    IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }

    void ButtonAddClik()
    {
        mView.BackBtn.onClick.AddListener(new UnityEngine.Events.UnityAction(BackHall));
        mView.ConfirmBtn.onClick.AddListener(new UnityEngine.Events.UnityAction(BackConfirm));
        mView.CancelBtn.onClick.AddListener(new UnityEngine.Events.UnityAction(BackCancel));

        // The defeat and victory buttons do the same as a trigger press on the result screen.
        mView.DefBtn.onClick.AddListener(delegate ()
        {
            SceneMgr.Instance.ChangeScene("Hall");
        });
        mView.VicBtn.onClick.AddListener(new UnityEngine.Events.UnityAction(VictoryGameOver));
    }

    private void BackConfirm()
    {
        SceneMgr.Instance.ChangeScene("Hall");
    }

    /// <summary>
    /// Closes the quit dialog and turns the trigger back on, but only if the round has not ended.
    /// </summary>
    private void BackCancel()
    {

        mView.Hideback();
        if (mPlayDartProxy.IsVictory || mPlayDartProxy.IsDefeat)
        {
            return;
        }
        ExternalConnectionScripts.Instance.canTrigger = true;
    }

    private void RegisterModel()
    {

    }


    /// <summary>
    /// If the round has ended, leaves at once; during play it opens the quit dialog and turns the
    /// trigger off until Confirm or Cancel.
    /// </summary>
    private void BackHall()
    {

        if (mPlayDartProxy.IsVictory || mPlayDartProxy.IsDefeat || mPlayDartProxy.IsTAS)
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
    /// After a win, NowLevel was already raised, so reloading Battle_PlayDart starts the next
    /// level; after the last level it goes back to the Hall and clears IsTAS.
    /// </summary>
    private void VictoryGameOver()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));

        if (mPlayDartProxy.IsTAS)
        {

            SceneMgr.Instance.ChangeScene("Hall");
            mPlayDartProxy.IsTAS = false;
        }
        else
        {

            SceneMgr.Instance.ChangeScene("Battle_PlayDart");

        }
    }

#endregion

    #region 操作飞镖

    private void StartGame()
    {
        GameMgr.Instance.SetGameCoroutine(StartCreateDart());
    }

    /// <summary>
    /// Waits 0.3 s before the first dart; later darts come straight from CreateDart.
    /// </summary>
    IEnumerator StartCreateDart()
    {
        yield return new WaitForSeconds(0.3f);
        GameMgr.Instance.SetGameCoroutine(CreateDart());
    }

    /// <summary>
    /// Waits one frame, then takes a pooled dart and puts it dartPosition units along the camera's
    /// forward, raised by dartYPosition. Forward (0,0,1), dartPosition 2 and dartYPosition -0.3
    /// give (0,-0.3,2). It freezes and sleeps the rigidbody so the dart hovers, then sets the ready
    /// state.
    /// </summary>
    IEnumerator CreateDart()
    {
        yield return null;
        mNewWeapon = null;
        mNewWeapon = mBufferPoolContorller.GetObject(mDart.name, false, true);
        mNewWeapon.transform.position = new Vector3(UIManager.Instance.ARCamera.transform.forward.x * mPlayDartProxy.LevelBoard.dartPosition,
                                                    UIManager.Instance.ARCamera.transform.forward.y * mPlayDartProxy.LevelBoard.dartPosition + mPlayDartProxy.LevelBoard.dartYPosition,
                                                    UIManager.Instance.ARCamera.transform.forward.z * mPlayDartProxy.LevelBoard.dartPosition);
        mNewWeapon.transform.LookAt(new Vector3(UIManager.Instance.ARCamera.transform.forward.x * 1000,
                                                 UIManager.Instance.ARCamera.transform.forward.y * 1000,
                                                 UIManager.Instance.ARCamera.transform.forward.z * 1000));
        mNewWeapon.SetActive(true);
        mNewWeapon.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ|RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
        mNewWeapon.GetComponent<Rigidbody>().Sleep();
        mNewWeapon.transform.GetComponent<DartTrigger>().SetIsFirst(false);
        mIsPlay = true;
        mIsOnPlay = false;
        mIsOnPlayOn = false;
    }

    /// <summary>
    /// num is the hit value from DART_KNOCK. A hit that would pass the goal shows a message and
    /// adds nothing: with goal 50 and score 45, a 10 is skipped, but a 5 reaches 50 and wins.
    /// </summary>
    void DartTrigger(int num)
    {

        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("PLAYDART_ON"));
        if (mDartScore + num > mPlayDartProxy.LevelBoard.goalScore)
        {
            UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("DartGoalIsToBig"));
        }
        else
        {
            mDartScore += num;
            ShowScore(num);
        }
        // Each hit counts toward recycling, whether or not it scored.
        mIsInDart++;
        // The dart is added to the list before any recycle, so RecycleDart also returns this dart.
        mNewWeapon.transform.SetParent(mDartTargetPar.transform);
        mNewWeaponList.Add(mNewWeapon);
        if (mIsInDart >= mPlayDartProxy.LevelBoard.dartInPracticeMaxNum)
        {
            RecycleDart();
        }
        mView.NowScoreText.text = mDartScore.ToString();
        // Reaching the goal wins; otherwise another dart spawns while any are left, and running
        // out short of the goal loses.
        if (mDartScore == mPlayDartProxy.LevelBoard.goalScore)
        {
            Facadex.Instance.SendNotification("SHOWTIPS", BOTips.VICTORY);
        }
        else if (mDartNumNow > 0 && mDartScore < mPlayDartProxy.LevelBoard.goalScore)
        {
            GameMgr.Instance.SetGameCoroutine(CreateDart());
        }
        else if (mDartNumNow > 0 && mDartScore > mPlayDartProxy.LevelBoard.goalScore)
        {
            GameMgr.Instance.SetGameCoroutine(CreateDart());
        }
        else if (mDartNumNow <= 0 && mDartScore != mPlayDartProxy.LevelBoard.goalScore)
        {
            Facadex.Instance.SendNotification("SHOWTIPS", BOTips.DEFRATED);
        }
    }

    /// <summary>
    /// A dart that missed scores nothing; the round goes on while darts remain and is lost when
    /// none are left short of the goal.
    /// </summary>
    void DartDisappear()
    {
        if (mDartScore < mPlayDartProxy.LevelBoard.goalScore && mDartNumNow > 0)
        {
            GameMgr.Instance.SetGameCoroutine(CreateDart());
        }
        else if (mDartScore < mPlayDartProxy.LevelBoard.goalScore && mDartNumNow <= 0)
        {
            Facadex.Instance.SendNotification("SHOWTIPS", BOTips.DEFRATED);
        }
    }

    /// <summary>
    /// Puts every stuck dart back under DartPool and returns it to the pool, then resets the stuck
    /// count.
    /// </summary>
    void RecycleDart()
    {
        mIsInDart = 0;
        for (int i = 0; i < mNewWeaponList.Count; i++)
        {
            mNewWeaponList[i].transform.SetParent(mDartPar.transform);
            mBufferPoolContorller.Recycle(mNewWeaponList[i], true);
        }
        mNewWeaponList.Clear();
        UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("RecycleDart"));
    }
    //开启始位
    void OnWeaponUpdate()
    {
        // Only a ready dart follows the camera; once thrown, physics moves it.
        if (mIsPlay && !mIsOnPlay && !mIsOnPlayOn)
        {
            mNewWeapon.transform.position = new Vector3(UIManager.Instance.ARCamera.transform.forward.x * mPlayDartProxy.LevelBoard.dartPosition,
                                                     UIManager.Instance.ARCamera.transform.forward.y * mPlayDartProxy.LevelBoard.dartPosition + mPlayDartProxy.LevelBoard.dartYPosition,
                                                     UIManager.Instance.ARCamera.transform.forward.z * mPlayDartProxy.LevelBoard.dartPosition);
            mNewWeapon.transform.LookAt(new Vector3(UIManager.Instance.ARCamera.transform.forward.x * 1000, UIManager.Instance.ARCamera.transform.forward.y * 1000, UIManager.Instance.ARCamera.transform.forward.z * 1000));
        }
    }

    //发射
    void AddWeaponForce()
    {
        // Runs only in the state OnFire has just set, so a dart gets force once. The force points
        // along the dart's facing and scales with the slider value at that moment.
        if (!mIsPlay && mIsOnPlay && !mIsOnPlayOn)
        {
            mIsOnPlayOn = true;
            mNewWeapon.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            if (mNewWeapon.GetComponent<Rigidbody>().IsSleeping())
            {
                mNewWeapon.GetComponent<Rigidbody>().WakeUp();
            }
            mNewWeapon.GetComponent<Rigidbody>().AddForce(mNewWeapon.transform.forward * mView.PowerSlider.value);
            // Passes the dart's disappear time and the dart pool to the dart's own DartTrigger
            // component.
            mNewWeapon.GetComponent<DartTrigger>().OnDartUnAble(mPlayDartProxy.LevelBoard.dartDisappear, mBufferPoolContorller);
            mDartNumNow--;
            mView.Text_WeaponNum.text = mDartNumNow.ToString();
        }
    }

    void OnFire()
    {
        // Only a ready dart can be thrown; the flag change blocks more presses until CreateDart
        // makes the next dart ready.
        if (mIsPlay && !mIsOnPlay && !mIsOnPlayOn)
        {
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("PLAYDART_GO"));

            mIsPlay = false;
            mIsOnPlay = true;
            AddWeaponForce();
        }
    }
    /// <summary>
    /// Takes a label from the pool, shows the hit value, moves it up 180 units over 1.3 s, then
    /// returns it to the pool.
    /// </summary>
    void ShowScore(int score)
    {
        GameObject textObj = mBufferPoolScore.GetObject(mView.GetScore.name, false, true);
        textObj.GetComponent<Text>().text = score.ToString();

        textObj.transform.DOMoveY(mScoreVec.y + 180, 1.3f).OnComplete(() =>
        {
            Recycle(textObj);
        });
    }
    void Recycle(GameObject go)
    {
        // Puts the label back at its start so its next use rises from the same place.
        go.transform.transform.position = mScoreVec;
        mBufferPoolScore.Recycle(go, false);
    }
    #endregion

    public override void Update()
    {
        base.Update();

        // Once any result flag is set, the slider, the hovering dart and the target all stop.
        if (!mPlayDartProxy.IsDefeat && !mPlayDartProxy.IsVictory && !mPlayDartProxy.IsTAS)
        {

            UpdatePowerSlider();

            OnWeaponUpdate();

            UpdateDartPosition();

        }
    }

    /// <summary>
    /// Moves the slider up and down in a triangle wave. With speedTime 2, minSpeed 200 and span
    /// 600, the value is 350 after 0.5 s, peaks at 800 at 2 s, then falls back to 200.
    /// </summary>
    void UpdatePowerSlider()
    {
        if (mIsUp)
        {
            if (mPowerSlider < mPlayDartProxy.LevelBoard.speedTime)
            {
                mPowerSlider += Time.deltaTime;
                mView.PowerSlider.value = mPowerSliderValue * (mPowerSlider / mPlayDartProxy.LevelBoard.speedTime) + mPlayDartProxy.LevelBoard.minSpeed;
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
                mView.PowerSlider.value = mPowerSliderValue * (mPowerSlider / mPlayDartProxy.LevelBoard.speedTime) + mPlayDartProxy.LevelBoard.minSpeed;
            }
            else
            {
                mIsUp = true;
            }
        }
    }
    /// <summary>
    /// Slides the target along local X, between mHoopPositionX - dartXZLengh and mHoopPositionX +
    /// dartXZLengh. Starting from time 0, it reaches the + edge after dartXZSpeed seconds, then
    /// takes twice that long for each full swing after.
    /// </summary>
    void UpdateDartPosition()
    {
        if (mHoopIsUp)
        {
            if (mHoopTime < mPlayDartProxy.LevelBoard.dartXZSpeed)
            {
                mHoopTime += Time.deltaTime;
                dartTransform.localPosition = new Vector3(mHoopPositionX + mDartValue * (mHoopTime / mPlayDartProxy.LevelBoard.dartXZSpeed),
                                                        dartTransform.localPosition.y, dartTransform.localPosition.z);
            }
            else
            {
                mHoopIsUp = false;
            }
        }
        else
        {
            if (mHoopTime > -mPlayDartProxy.LevelBoard.dartXZSpeed)
            {
                mHoopTime -= Time.deltaTime;

                dartTransform.localPosition = new Vector3(mHoopPositionX + mDartValue * (mHoopTime / mPlayDartProxy.LevelBoard.dartXZSpeed),
                                                        dartTransform.localPosition.y, dartTransform.localPosition.z);
            }
            else
            {
                mHoopIsUp = true;
            }
        }
    }

    void DestroyAll()
    {
    }
    /// <summary>
    /// Stops the round's coroutines, resets the AR camera, and removes this mediator and the dart
    /// view.
    /// </summary>
    public override void OnRemove()
    {
        GameMgr.Instance.StopGameCoroutine(CreateDart());
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        ARCameraController.Instance.transform.position = Vector3.zero;
        ARCameraController.Instance.SetWebCamActive(false);

        base.OnRemove();
        Facadex.Instance.RemoveMediator("PLAYDART_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.PLAY_DART_VIEW);
        DestroyAll();
        
    }
}
