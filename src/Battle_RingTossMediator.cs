/*
 * Runs one ring-toss level as a PureMVC mediator. The constructor reads the current level board
 * from the ring-toss proxy, builds the scene and fills three rows of targets. After the optional
 * guide closes, it spawns the first ring. Each frame, Update swings the power slider between the
 * board's minimum and maximum speed, and LateUpdate keeps a held ring in front of the camera. A
 * TRIGGER_PRESSED notification launches the held ring at the slider's current speed, RINGTOSS adds
 * a hit target's score and RINGDISAPPEAR counts lost rings; both of the last two can raise
 * SHOWTIPS, whose handler records the result, unlocks progress and routes later trigger presses.
 */
using PureMVC.Interfaces;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Mediator over Battle_RingTossView. Its state lives in the fields below and is shared by the
/// notification handler, the frame callbacks and the coroutines run through GameMgr.
/// </summary>
public class Battle_RingTossMediator : Mediatorx, IMediator
{
    /// <summary>
    /// Pool of floating score labels cloned from the view's GetScore text, with three made up
    /// front.
    /// </summary>
    private BufferPool mBufferPool;
    /// <summary>
    /// Pool of ring objects parented under the scene's "Ring" node; thrown rings are handed to
    /// RingController together with this pool.
    /// </summary>
    private BufferPoolContorller mBufferPoolContorller;
    /// <summary>
    /// Pool of hit effects under "EffectPool"; each effect is given this pool through
    /// TossEffect.SetEffectUnable.
    /// </summary>
    private BufferPoolContorller mBufferPoolEffectContorller;
    /// <summary>
    /// Resting local position of the score label, restored in Recycle so every pooled label starts
    /// its rise from the same place.
    /// </summary>
    private Vector3 mScoreVec;
    //准备TOSS-预备
    private GameObject[] mTossPre = new GameObject[10];
    //准备TOSS-初始化后
    private Transform[] mTossNew = new Transform[9];
    private readonly Battle_RingTossView mView;
    private readonly HallProxy mHallProxy;
    private readonly RingTossProxy mRingTossProxy;
    //场景
    private GameObject mTerrain;
    /// <summary>
    /// Becomes true 0.65 s after a victory or defeat tip. Until then, trigger presses in a result
    /// state are ignored, so a press that ends the level does not also skip the result panel.
    /// </summary>
    private bool isNotOpen = false;
    /// <summary>
    /// Ensures the ShowIsNotOpenStar delay coroutine starts only once, even if more than one result
    /// tip arrives.
    /// </summary>
    private bool isNotOpenStar = false;
    //得分
    private int mRingScore = 0;
    //剩余个数
    private int mRingNum = 0;
    //用于失败判断的剩余个数
    private int mRingNumDeff = 0;
    //球预制
    private GameObject mRing;
    //球编辑器对象
    private Transform mNewRingTran;
    // 球实例化对象
    private GameObject mNewRing;
    private GameObject mTossEffect;
    private Transform mNewTossEffectTrans;
    /// <summary>
    /// With the next two flags this encodes the ring's phase: (true,false,false) means held and
    /// following the camera, (false,true,false) means fired but not yet pushed, and
    /// (false,true,true) means launched. Only CreateRing returns the flags to the held phase.
    /// </summary>
    private bool mIsRing = false;
    private bool mIsOnRing = false;
    private bool mIsOnRingOn = false;
    /// <summary>
    /// Ring tint per level, indexed by NowLevel - 1, so level 1 uses the first entry; the array has
    /// twelve entries.
    /// </summary>
    private Color[] mRingColor = new Color[]{
            new Color(68/255f, 101/255f, 244/255f, 255/255f),
            new Color(68/255f, 244/255f, 207/255f, 255/255f),
            new Color(78/255f, 246/255f, 72/255f, 255/255f),
            new Color(255/255f, 248/255f, 0/255f, 255/255f),
            new Color(244/255f, 113/255f, 13/255f, 255/255f),
            new Color(249/255f, 9/255f, 202/255f, 255/255f),
            new Color(68/255f, 101/255f, 244/255f, 255/255f),
            new Color(68/255f, 244/255f, 207/255f, 255/255f),
            new Color(78/255f, 246/255f, 72/255f, 255/255f),
            new Color(255/255f, 248/255f, 0/255f, 255/255f),
            new Color(244/255f, 113/255f, 13/255f, 255/255f),
            new Color(249/255f, 9/255f, 202/255f, 255/255f)
        };
    //控制加速变速带
    private bool mIsUp = true;
    /// <summary>
    /// One conveyer object per target row, active only when that row's targets move.
    /// </summary>
    private GameObject[] mConveyer = new GameObject[3];
    /// <summary>
    /// Zero-based target slot from the most recent RINGTOSS notification; OnShowEffect reads it
    /// after its 0.13 s wait, so it holds whichever hit arrived last.
    /// </summary>
    private int nameIndex = 0;
    /// <summary>
    /// Elapsed time along the power sweep, climbing from 0 to about ringSpeedTime and back.
    /// </summary>
    private float mPowerSlider = 0;
    /// <summary>
    /// Width of the speed range, ringMaxSpeed - ringMinSpeed, scaled by the sweep fraction in
    /// UpdatePowerSlider.
    /// </summary>
    private float mPowerSliderValue = 0;
    Transform fireTarget;
    // 距离 3.5 米处的 z 轴 1000 处
    float a = 3.5f, b = 1f, c = 1000f;
    public Battle_RingTossMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        // The cast yields null if the object passed in is not a Battle_RingTossView.
        mView = obj as Battle_RingTossView;
        mRingTossProxy = Facadex.Instance.RetrieveProxy("RINGTOSS_PROXY") as RingTossProxy;
        mHallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        InitPF();
    }
    /// <summary>
    /// The result flags are reset first so a reloaded scene starts in the playing state. The UI and
    /// pools are set up before the scene lookups, and the guide check comes last because it decides
    /// whether play starts now or on Guild_CLOSE.
    /// </summary>
    private void InitPF()
    {
        mRingTossProxy.IsVictory = false;
        mRingTossProxy.IsTAS = false;
        mRingTossProxy.IsDefeat = false;
        ARCameraController.Instance.SetWebCamActive(false);
        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("RINGTOSS_BG"), true);
        mView.FirePointImage.SetActive(mRingTossProxy.LevelBoard.isShowPoint);
        mView.LevelText = mRingTossProxy.NowLevel;
        mView.GoalScoreText.text = mRingTossProxy.LevelBoard.goalScore.ToString();
        mRingScore = 0;
        mView.NowScoreText.text = mRingScore.ToString();
        //剩余个数
        mRingNum = mRingTossProxy.LevelBoard.ringNum;
        // Separate counter for defeat. mRingNum falls as rings are thrown and limits spawning,
        // while this one falls only as rings disappear, so defeat waits until the last thrown ring
        // is gone.
        mRingNumDeff = mRingNum;
        mView.Text_RingNum.text = mRingNum.ToString();
        mBufferPool = new BufferPool(mView.GetScore.gameObject, mView.GetScore.transform.parent, 3);
        mScoreVec = mView.GetScore.transform.localPosition;
        mView.PowerSlider.minValue = mRingTossProxy.LevelBoard.ringMinSpeed;
        mView.PowerSlider.maxValue = mRingTossProxy.LevelBoard.ringMaxSpeed;
        // Starting at the minimum matches mPowerSlider = 0, the start of the rising sweep.
        mView.PowerSlider.value = mRingTossProxy.LevelBoard.ringMinSpeed;
        mPowerSliderValue = mRingTossProxy.LevelBoard.ringMaxSpeed - mRingTossProxy.LevelBoard.ringMinSpeed;
        RegisterModel();

        mTerrain = SceneMgr.Instance.SceneNow;
        // Turns the whole scene about the vertical axis to the camera's current yaw, so the
        // targets open in front of the player.
        mTerrain.transform.Rotate(0, ARCameraController.Instance.transform.eulerAngles.y, 0.0f);
        //球预制体
        mRing = mTerrain.transform.Find("RingObj/RingPre").gameObject;
        mRing.GetComponent<MeshRenderer>().material.color = mRingColor[mRingTossProxy.NowLevel - 1];
        // The prefab itself stays hidden; only pooled copies are shown.
        mRing.SetActive(false);
        mNewRingTran = mTerrain.transform.Find("Ring");
        mBufferPoolContorller = new BufferPoolContorller(mNewRingTran);
        mBufferPoolContorller.Register(mRing, 0, false);
        ARCameraController.Instance.SetPitchNew(-25, 25);
        //特效
        mNewTossEffectTrans = mTerrain.transform.Find("EffectPool");
        mBufferPoolEffectContorller = new BufferPoolContorller(mNewTossEffectTrans);
        mTossEffect = mTerrain.transform.Find("EffectPre/TossDisarrearEffect").gameObject;
        mBufferPoolEffectContorller.Register(mTossEffect, 0, false);
        //初识化Toss
        string tossPath = "Scene/RolePre/";
        string tossPathNow = string.Empty;
        // Loads target prefabs RolePre/1 to RolePre/10. A value v in originalToss selects
        // mTossPre[v - 1].
        for (int i = 1; i <= mTossPre.Length; i++)
        {
            tossPathNow = tossPath + i;
            mTossPre[i - 1] = mTerrain.transform.Find(tossPathNow).gameObject;
        }
        string rolePath = "Scene/Role/";
        string roleNow = string.Empty;
        // Nine slots, read as three rows of three: indices 0-2, 3-5 and 6-8. All start hidden and
        // are shown by the row loaders.
        for (int i = 1; i <= mTossNew.Length; i++)
        {
            roleNow = rolePath + i;
            mTossNew[i - 1] = mTerrain.transform.Find(roleNow);
            mTossNew[i - 1].gameObject.SetActive(false);
        }
        //输送带
        string coveyerPath = "Scene/Conveyer/";
        string coveyerNow = string.Empty;
        // All three conveyers start hidden; each row loader shows its own when that row moves.
        for (int i = 1; i <= mConveyer.Length; i++)
        {
            coveyerNow = coveyerPath + i;
            mConveyer[i - 1] = mTerrain.transform.Find(coveyerNow).gameObject;
            mConveyer[i - 1].gameObject.SetActive(false);
        }
        // With the guide on, GuildClose waits for the Guild_CLOSE notification; otherwise it runs
        // now. Either way it runs once per level, so the button listeners are added once.
        if (mRingTossProxy.LevelBoard.isShowGuild)
        {
            GuildProxy mGuildProxy = Facadex.Instance.RetrieveProxy("GUILD_PROXY") as GuildProxy;
            mGuildProxy.NowGame = mRingTossProxy.LevelBoard.isShowGuildPosition;
            UIManager.Instance.ShowUI(UIViewID.GUILD_VIEW);
        }
        else
        {
            GuildClose();
        }

        //设置炸出口在哪里
        fireTarget = UIManager.Instance.ARCamera.transform.Find("FirePoint");
    }
    private void GuildClose()
    {
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, true);
        //Event 判断
        ButtonAddClik();
        // Each row loads in its own coroutine, so the staggered waits of a moving row do not hold
        // up the other rows.
        GameMgr.Instance.SetGameCoroutine(LoadOne());
        GameMgr.Instance.SetGameCoroutine(LoadTwo());
        GameMgr.Instance.SetGameCoroutine(LoadThere());
        StartGame();
    }

    /// <summary>
    /// Fills row 0 (slots 0-2). When tossAnimationRow[0] is 0, the row stands still with targets at
    /// x = (i % 3 - 1) * tossAnimationSizeX; for example, a size of 2 gives -2, 0 and 2. Otherwise
    /// each target loops linearly from -2·size to +2·size every tossAnimationRowTime[0] seconds.
    /// </summary>
    IEnumerator LoadOne()
    {
        yield return null;
        if (mRingTossProxy.LevelBoard.tossAnimationRow[0] == 0)
        {
            mConveyer[0].SetActive(false);
        }
        else
        {
            mConveyer[0].SetActive(true);
        }

        for (int i = 0; i < 3; i++)
        {
            // A 0 in originalToss leaves that slot empty and hidden.
            if (mRingTossProxy.LevelBoard.originalToss[i] != 0)
            {
                GameObject tossPre = Object.Instantiate(mTossPre[mRingTossProxy.LevelBoard.originalToss[i] - 1]);
                tossPre.name = mTossPre[mRingTossProxy.LevelBoard.originalToss[i] - 1].name;
                tossPre.transform.SetParent(mTossNew[i], false);
                tossPre.SetActive(true);
                // Flips the paused state of the target's own DOTweenAnimation.
                tossPre.GetComponent<DOTweenAnimation>().DOTogglePause();
                if (mRingTossProxy.LevelBoard.tossAnimationRow[0] == 0)
                {
                    mTossNew[i].gameObject.SetActive(true);
                    mTossNew[i].transform.localPosition = new Vector3((i % 3 - 1) * mRingTossProxy.LevelBoard.tossAnimationSizeX, mTossNew[i].transform.localPosition.y, mTossNew[i].transform.localPosition.z);
                }
                else
                {
                    mTossNew[i].transform.localPosition = new Vector3(-2 * mRingTossProxy.LevelBoard.tossAnimationSizeX, mTossNew[i].transform.localPosition.y, mTossNew[i].transform.localPosition.z);
                    // Columns 1 and 2 each wait a third of the loop time before starting, one
                    // after the other. With a loop time of 6 they start 2 s and 4 s after column
                    // 0, so the three ride a third of a loop apart. An empty slot skips its wait.
                    if (i % 3 - 1 >= 0)
                    {
                        yield return new WaitForSeconds(mRingTossProxy.LevelBoard.tossAnimationRowTime[0] / 3);
                        mTossNew[i].gameObject.SetActive(true);
                        mTossNew[i].DOLocalMoveX(2 * mRingTossProxy.LevelBoard.tossAnimationSizeX, mRingTossProxy.LevelBoard.tossAnimationRowTime[0]).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
                    }
                    else
                    {
                        mTossNew[i].gameObject.SetActive(true);
                        mTossNew[i].DOLocalMoveX(2 * mRingTossProxy.LevelBoard.tossAnimationSizeX, mRingTossProxy.LevelBoard.tossAnimationRowTime[0]).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same steps as LoadOne for row 1 (slots 3-5), using tossAnimationRow[1] and
    /// tossAnimationRowTime[1]; i % 3 still yields columns 0 to 2.
    /// </summary>
    IEnumerator LoadTwo()
    {
        yield return null;
        if (mRingTossProxy.LevelBoard.tossAnimationRow[1] == 0)
        {
            mConveyer[1].SetActive(false);
        }
        else
        {
            mConveyer[1].SetActive(true);
        }

        for (int i = 3; i < 6; i++)
        {
            if (mRingTossProxy.LevelBoard.originalToss[i] != 0)
            {
                GameObject tossPre = Object.Instantiate(mTossPre[mRingTossProxy.LevelBoard.originalToss[i] - 1]);
                tossPre.name = mTossPre[mRingTossProxy.LevelBoard.originalToss[i] - 1].name;
                tossPre.transform.SetParent(mTossNew[i], false);
                tossPre.SetActive(true);
                tossPre.GetComponent<DOTweenAnimation>().DOTogglePause();
                if (mRingTossProxy.LevelBoard.tossAnimationRow[1] == 0)
                {
                    mTossNew[i].gameObject.SetActive(true);
                    mTossNew[i].transform.localPosition = new Vector3((i % 3 - 1) * mRingTossProxy.LevelBoard.tossAnimationSizeX, mTossNew[i].transform.localPosition.y, mTossNew[i].transform.localPosition.z);
                }
                else
                {
                    mTossNew[i].transform.localPosition = new Vector3(-2 * mRingTossProxy.LevelBoard.tossAnimationSizeX, mTossNew[i].transform.localPosition.y, mTossNew[i].transform.localPosition.z);
                    if (i % 3 - 1 >= 0)
                    {
                        yield return new WaitForSeconds(mRingTossProxy.LevelBoard.tossAnimationRowTime[1] / 3);
                        mTossNew[i].gameObject.SetActive(true);
                        mTossNew[i].DOLocalMoveX(2 * mRingTossProxy.LevelBoard.tossAnimationSizeX, mRingTossProxy.LevelBoard.tossAnimationRowTime[1]).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
                    }
                    else
                    {
                        mTossNew[i].gameObject.SetActive(true);
                        mTossNew[i].DOLocalMoveX(2 * mRingTossProxy.LevelBoard.tossAnimationSizeX, mRingTossProxy.LevelBoard.tossAnimationRowTime[1]).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same steps as LoadOne for row 2 (slots 6-8), using tossAnimationRow[2] and
    /// tossAnimationRowTime[2].
    /// </summary>
    IEnumerator LoadThere()
    {
        yield return null;
        if (mRingTossProxy.LevelBoard.tossAnimationRow[2] == 0)
        {
            mConveyer[2].SetActive(false);
        }
        else
        {
            mConveyer[2].SetActive(true);
        }

        for (int i = 6; i < 9; i++)
        {
            if (mRingTossProxy.LevelBoard.originalToss[i] != 0)
            {
                GameObject tossPre = Object.Instantiate(mTossPre[mRingTossProxy.LevelBoard.originalToss[i] - 1]);
                tossPre.name = mTossPre[mRingTossProxy.LevelBoard.originalToss[i] - 1].name;
                tossPre.transform.SetParent(mTossNew[i], false);
                tossPre.SetActive(true);
                tossPre.GetComponent<DOTweenAnimation>().DOTogglePause();
                if (mRingTossProxy.LevelBoard.tossAnimationRow[2] == 0)
                {
                    mTossNew[i].gameObject.SetActive(true);
                    mTossNew[i].transform.localPosition = new Vector3((i % 3 - 1) * mRingTossProxy.LevelBoard.tossAnimationSizeX, mTossNew[i].transform.localPosition.y, mTossNew[i].transform.localPosition.z);
                }
                else
                {
                    mTossNew[i].transform.localPosition = new Vector3(-2 * mRingTossProxy.LevelBoard.tossAnimationSizeX, mTossNew[i].transform.localPosition.y, mTossNew[i].transform.localPosition.z);
                    if (i % 3 - 1 >= 0)
                    {
                        yield return new WaitForSeconds(mRingTossProxy.LevelBoard.tossAnimationRowTime[2] / 3);
                        mTossNew[i].gameObject.SetActive(true);
                        mTossNew[i].DOLocalMoveX(2 * mRingTossProxy.LevelBoard.tossAnimationSizeX, mRingTossProxy.LevelBoard.tossAnimationRowTime[2]).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
                    }
                    else
                    {
                        mTossNew[i].gameObject.SetActive(true);
                        mTossNew[i].DOLocalMoveX(2 * mRingTossProxy.LevelBoard.tossAnimationSizeX, mRingTossProxy.LevelBoard.tossAnimationRowTime[2]).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Fills all nine slots at once with no row placement or motion, then spawns a ring.
    /// </summary>
    void LoadToss()
    {
        for (int i = 0; i < mTossNew.Length; i++)
        {
            if (mRingTossProxy.LevelBoard.originalToss[i] != 0)
            {
                GameObject tossPre = Object.Instantiate(mTossPre[mRingTossProxy.LevelBoard.originalToss[i] - 1]);
                tossPre.name = mTossPre[mRingTossProxy.LevelBoard.originalToss[i] - 1].name;
                tossPre.transform.SetParent(mTossNew[i], false);
                if (mRingTossProxy.LevelBoard.tossAnimation[i] == 0)
                {
                    tossPre.GetComponent<DOTweenAnimation>().DOTogglePause();
                }
                else
                {
                    tossPre.GetComponent<DOTweenAnimation>().DOTogglePause();
                }
                tossPre.SetActive(true);
            }
        }
        StartGame();
    }

    public override IList<string> ListNotificationInterests()
    {
        var res = new List<string>();
        res.Add("SHOWTIPS");
        res.Add("TRIGGER_PRESSED");
        res.Add("Guild_CLOSE");
        res.Add("RINGTOSS");
        res.Add("RINGDISAPPEAR");
        return res;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "SHOWTIPS":
                // On victory the trigger is released and victory is marked. NowLevel moves on only
                // when a further board exists; on the last level IsTAS is set instead. For
                // example, with 12 boards, winning level 12 leaves NowLevel at 12 and sets IsTAS.
                if ((BOTips)notification.Body == BOTips.VICTORY)
                {
                    //抬起
                    Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
                    mRingTossProxy.IsVictory = true;
                    mView.TipsVictoryNowkillEnemyNumValue = mRingScore;
                    if (mRingTossProxy.NowLevel < mRingTossProxy.ListLevelBoard.Count)
                    {
                        mRingTossProxy.NowLevel += 1;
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
                        mRingTossProxy.IsTAS = true;
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                            mView.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            mView.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
                        }
                    }
                    // Progress is saved only when NowLevel passes the stored maximum for this game
                    // type, so replaying an earlier level never rewrites it.
                    if (mRingTossProxy.NowLevel > mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType])
                    {
                        mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType] = mRingTossProxy.NowLevel;
                        mHallProxy.RecordPlayerPrefs(mHallProxy.gameType);
                        mHallProxy.SavePlayerPrefs("RINGTOSS_LU_LEVEL");
                    }
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_VICTORY"));
                }
                else if ((BOTips)notification.Body == BOTips.DEFRATED)
                {
                    //抬起
                    Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
                    mView.TipsDefeatedNowkillEnemyNumValue = mRingScore;
                    mRingTossProxy.IsDefeat = true;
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
                // Shows the tip panel for the body's BOTips value, including values other than the
                // two handled above.
                mView.ShowTips((BOTips)notification.Body);
                break;
            // The single trigger button has three roles: after victory it continues, after defeat
            // it returns to the hall (both only once isNotOpen is set), and during play it fires.
            case "TRIGGER_PRESSED":
                if (mRingTossProxy.IsTAS || mRingTossProxy.IsVictory)
                {
                    if (isNotOpen)
                    {
                        VictoryGameOver();
                    }
                }
                else if (mRingTossProxy.IsDefeat)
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
                break;
            case "Guild_CLOSE":
                GuildClose();
                break;
            case "RINGTOSS":
                // The body carries the hit target's 1-based slot number as text.
                OnRingTossEnter(notification.Body.ToString());
                break;
            case "RINGDISAPPEAR":
                OnRingDispear();
                break;
        }
    }
    IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }
    private void ButtonAddClik()
    {
        // The back, confirm and cancel buttons drive the leave-confirmation dialog; DefBtn and
        // VicBtn belong to the result panels.
        mView.BackBtn.onClick.AddListener(() => { BackHall(); });
        mView.ConfirmBtn.onClick.AddListener(() => { BackConfirm(); });
        mView.CancelBtn.onClick.AddListener(() => { BackCancel(); });
        mView.DefBtn.onClick.AddListener(delegate 
        {
            SceneMgr.Instance.ChangeScene("Hall");
        });
        mView.VicBtn.onClick.AddListener(VictoryGameOver);
    }
    private void BackConfirm()
    {
        SceneMgr.Instance.ChangeScene("Hall");
    }
    /// <summary>
    /// Closes the back dialog. Trigger input is re-enabled only while the level is still running,
    /// so cancelling does not reopen firing after a result.
    /// </summary>
    private void BackCancel()
    {
        mView.Hideback();
        if (mRingTossProxy.IsVictory || mRingTossProxy.IsDefeat)
        {
            return;
        }
        ExternalConnectionScripts.Instance.canTrigger = true;
    }

    private void RegisterModel() { }

    /// <summary>
    /// Once the level has ended, the back button leaves immediately. During play it opens a
    /// confirmation dialog and blocks the trigger until the dialog is answered.
    /// </summary>
    private void BackHall()
    {
        if (mRingTossProxy.IsVictory || mRingTossProxy.IsDefeat || mRingTossProxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall");
            return;
        }
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        mView.ShowBack();
        ExternalConnectionScripts.Instance.canTrigger = false;
    }
    /// <summary>
    /// After the last level, returns to the hall and clears IsTAS. Otherwise it reloads this scene,
    /// whose setup reads the NowLevel already raised by the victory handler.
    /// </summary>
    void VictoryGameOver()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        if (mRingTossProxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall");
            mRingTossProxy.IsTAS = false;
        }
        else
        {
            SceneMgr.Instance.ChangeScene("Battle_RingToss");
        }
    }

    private void DestroyAll()
    {

    }
    /// <summary>
    /// 进入小游戏 变速 和  铃铛 加分
    /// </summary>
    private void OnRingTossEnter(string name)
    {
        // A body of "3" gives nameIndex 2; int.Parse throws if the body is not an integer.
        nameIndex = int.Parse(name) - 1;
        GameMgr.Instance.SetGameCoroutine(OnShowEffect());
    }
    /// <summary>
    /// After 0.13 s, plays a pooled hit effect at the target, floats its score and adds
    /// tossScore[nameIndex]. With a score of 40, a tossScore of 20 and a goal of 50, the new 60 is
    /// at least 50 and raises victory. The IsVictory check stops later hits from sending more
    /// victory tips.
    /// </summary>
    IEnumerator OnShowEffect()
    {
        yield return new WaitForSeconds(0.13f);
        ParticleSystem effect = mBufferPoolEffectContorller.GetObject(mTossEffect.name, false, true).GetComponent<ParticleSystem>();
        effect.gameObject.SetActive(true);
        effect.transform.position = mTossNew[nameIndex].position;
        effect.Play();
        effect.gameObject.GetComponent<TossEffect>().SetEffectUnable(mBufferPoolEffectContorller);
        ShowScore(mRingTossProxy.LevelBoard.tossScore[nameIndex]);
        mRingScore += mRingTossProxy.LevelBoard.tossScore[nameIndex];
        mView.NowScoreText.text = mRingScore.ToString();
        if (mRingScore >= mRingTossProxy.LevelBoard.goalScore && !mRingTossProxy.IsVictory)
        {
            Facadex.Instance.SendNotification("SHOWTIPS", BOTips.VICTORY);
        }
    }
    /// <summary>
    /// 开始游戏 生成
    /// </summary>
    private void StartGame()
    {
        GameMgr.Instance.SetGameCoroutine(CreateRing());
    }
    /// <summary>
    /// 球出去后再次生成球
    /// </summary>
    IEnumerator NewRing()
    {
        yield return new WaitForSeconds(1.5f);
        GameMgr.Instance.SetGameCoroutine(CreateRing());
    }
    /// <summary>
    /// 生成RING
    /// </summary>
    IEnumerator CreateRing()
    {
        yield return null;
        mNewRing = null;
        mNewRing = mBufferPoolContorller.GetObject(mRing.name, false, true);
        mNewRing.transform.Find("RingOnTrigger").GetComponent<RingOnTrigger>().SetIsFirst(false);
        // The literal 1 here matches b, so the spawn point agrees with the point OnRingUpdate
        // uses.
        mNewRing.transform.position = new Vector3(UIManager.Instance.ARCamera.transform.forward.x * a, UIManager.Instance.ARCamera.transform.forward.y * a - 1, UIManager.Instance.ARCamera.transform.forward.z * a);
        mNewRing.transform.LookAt(new Vector3(UIManager.Instance.ARCamera.transform.forward.x * c, UIManager.Instance.ARCamera.transform.forward.y * c, UIManager.Instance.ARCamera.transform.forward.z * c));
        mNewRing.SetActive(true);
        mNewRing.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotationY;
        mNewRing.GetComponent<Rigidbody>().Sleep();
        mIsRing = true;
        mIsOnRing = false;
        mIsOnRingOn = false;
    }
    private void OnRingUpdate()
    {
        // Runs in LateUpdate, after the frame's camera movement, so the held ring keeps pace with
        // the view. It stops as soon as OnFire changes the flags.
        if (mIsRing && !mIsOnRing && !mIsOnRingOn)
        {
            //跟随相机更新球的位置和朝向
            mNewRing.transform.position = new Vector3(UIManager.Instance.ARCamera.transform.forward.x * a, UIManager.Instance.ARCamera.transform.forward.y * a - b, UIManager.Instance.ARCamera.transform.forward.z * a);
            mNewRing.transform.LookAt(new Vector3(UIManager.Instance.ARCamera.transform.forward.x * c, UIManager.Instance.ARCamera.transform.forward.y *c, UIManager.Instance.ARCamera.transform.forward.z*c));
        }
    }
    public override void LateUpdate()
    {
        OnRingUpdate();
    }
    public override void FixUpdate()
    {
    }
    /// <summary>
    /// 添加推力
    /// </summary>
    private void AddRingForce()
    {
        // Entered only right after OnFire sets the fired phase; setting mIsOnRingOn here makes a
        // second call do nothing, so each ring is launched once.
        if (!mIsRing && mIsOnRing && !mIsOnRingOn)
        {
            mIsOnRingOn = true;
            // Releases the frozen position and rotation so the throw velocity and gravity take
            // effect.
            mNewRing.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            if (mNewRing.GetComponent<Rigidbody>().IsSleeping())
            {
                mNewRing.GetComponent<Rigidbody>().WakeUp();
            }
            // Speed comes from the slider's current value along the camera's forward direction,
            // lifted by up * ringYSpeedPercent. With a percent of 0.5 and a slider value of 10,
            // the velocity is forward*10 + up*5; the sum is not normalized, so a larger percent
            // also makes the throw faster.
            mNewRing.GetComponent<Rigidbody>().velocity = (UIManager.Instance.ARCamera.transform.forward + UIManager.Instance.ARCamera.transform.up * mRingTossProxy.LevelBoard.ringYSpeedPercent) * mView.PowerSlider.value;
            // Hands the ring its disappear setting and the ring pool.
            mNewRing.GetComponent<RingController>().OnRingUnAble(mRingTossProxy.LevelBoard.ringDisappear,mBufferPoolContorller);
            mRingNum--;
            mView.Text_RingNum.text = mRingNum.ToString();
            // A new ring spawns 1.5 s later only while throws remain. After the last throw, the
            // level ends through a score victory or through RINGDISAPPEAR.
            if (mRingNum > 0)
            {
                GameMgr.Instance.SetGameCoroutine(NewRing());
            }
        }
    }
    private void OnRingDispear()
    {
        // Defeat is raised when every ring of the level has disappeared without a victory. With
        // ringNum 5, the fifth disappearance triggers it.
        mRingNumDeff--;
        if (mRingNumDeff <= 0 && !mRingTossProxy.IsVictory)
        {
            Facadex.Instance.SendNotification("SHOWTIPS", BOTips.DEFRATED);
        }
    }
    private void OnFire()
    {
        // Only a held ring can be fired, so trigger presses during the 1.5 s respawn gap do
        // nothing.
        if (mIsRing && !mIsOnRing && !mIsOnRingOn)
        {
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("RINGFIRE_FIRE"));
            mIsRing = false;
            mIsOnRing = true;
            AddRingForce();
        }
    }

    private void ShowScore(int score)
    {
        GameObject textObj = mBufferPool.GetObject();
        textObj.GetComponent<Text>().text = score.ToString();
        // Each label rises to local y 180 over 1.3 s, then is reset and returned to the pool.
        textObj.transform.DOLocalMoveY(180, 1.3f).OnComplete(() => Recycle(textObj));
    }
    private void Recycle(GameObject go)
    {
        go.transform.transform.localPosition = mScoreVec;
        mBufferPool.Recycle(go);
    }
    public override void Update()
    {
        base.Update();
        UpdatePowerSlider();
    }

    /// <summary>
    /// Produces a triangle wave: the value rises from min to max over ringSpeedTime, then falls
    /// back over the same time. With min 5, max 15 and a time of 2, after 1 s the value is 10 × (1
    /// / 2) + 5 = 10. The last step can pass the ends slightly.
    /// </summary>
    private void UpdatePowerSlider()
    {
        if (mIsUp)
        {
            if (mPowerSlider < mRingTossProxy.LevelBoard.ringSpeedTime)
            {
                mPowerSlider += Time.deltaTime;
                mView.PowerSlider.value = mPowerSliderValue * (mPowerSlider / mRingTossProxy.LevelBoard.ringSpeedTime) + mRingTossProxy.LevelBoard.ringMinSpeed;
            }
            else
            {
                mIsUp = false;
            }
        }
        else
        {
            if (mPowerSlider > 0f)
            {
                mPowerSlider -= Time.deltaTime;
                mView.PowerSlider.value = mPowerSliderValue * (mPowerSlider / mRingTossProxy.LevelBoard.ringSpeedTime) + mRingTossProxy.LevelBoard.ringMinSpeed;
            }
            else
            {
                mIsUp = true;
            }
        }
    }

    public override void OnRemove()
    {
        // Restores the camera's default pitch, stops this level's coroutines, turns the webcam
        // off, then unregisters the mediator and destroys the ring-toss UI.
        ARCameraController.Instance.SetDefaultPitch();
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        GameMgr.Instance.StopGameCoroutine(CreateRing());
        GameMgr.Instance.StopGameCoroutine(NewRing());
        GameMgr.Instance.StopGameCoroutine(LoadOne());
        GameMgr.Instance.StopGameCoroutine(LoadTwo());
        GameMgr.Instance.StopGameCoroutine(LoadThere());
        ARCameraController.Instance.SetWebCamActive(false);
        base.OnRemove();
        Facadex.Instance.RemoveMediator("RINGTOSS_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.RING_TOSS_VIEW);
        DestroyAll();
    }
}
