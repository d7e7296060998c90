/*
 * Runs one level of an AR archery practice. It reads the level's settings from the practice proxy
 * and binds the scene's fifteen numbered target slots. After an optional guide, it starts a
 * coroutine that spawns rounds of good and penalty targets at random. Trigger notifications fire a
 * raycast from the aim point that changes the score and the remaining-target count. Both the spawn
 * loop and the shot handler broadcast a victory or defeat tip once that count reaches zero.
 * Handling the tip sets flags on the proxy and unlocks the next level, and after a short delay the
 * next trigger press reloads the level or returns to the hall.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PureMVC.Interfaces;
using DG.Tweening;

public class Battle_ShootPracticeMediator : Mediatorx
{
    /// <summary>
    /// Pool of floating score labels cloned from the view's GetScore text; mScoreVec keeps that
    /// label's starting local position so recycled labels can be put back.
    /// </summary>
    private BufferPool mBufferPool;
    private Vector3 mScoreVec;
    //UI层
    private readonly Battle_ShootPracticeView mView;
    //数据层
    private readonly HallProxy mHallProxy;
    private readonly ShootPracticeProxy mShootPracticeProxy;
    private GameObject mTerrain;

    #region 射箭变量

    private Ray ray;
    private RaycastHit HitInfo;
    /// <summary>
    /// Must match the length of the two slot arrays and the fifteen PracticePoint children looked
    /// up in InitPF.
    /// </summary>
    private int MAX_PRACTICE = 15;//每关地图刷新点的最大数量
    private Transform[] mRightPractice = new Transform[15];
    private Transform[] mErrorPractice = new Transform[15];
    /// <summary>
    /// Slot indices of the good targets spawned in the current round; it starts empty so the first
    /// expiry sweep in AppearPractice does nothing.
    /// </summary>
    private int[] mRightPracticeNum = new int[0];
    /// <summary>
    /// Slot indices of the current round's penalty targets; it is only replaced in a round that
    /// rolls penalties.
    /// </summary>
    private int[] mErrorPracticeNum = new int[0];
    private int everyNum;//每轮刷新点的数量
    /// <summary>
    /// Stays false until the first round spawns, so shots fired before that earn no score.
    /// </summary>
    private bool mIsPractice = false;//是否刷新点
    private int mBlockRay = 0;

    /// <summary>
    /// Targets still to be resolved: each good target that is shot or left to expire takes one off,
    /// and the level ends when this reaches zero.
    /// </summary>
    private int mPracticeNumAll = 0;//总共出现的靶子数
    private int mPracticeScore = 0;//练习赛得分

    #endregion

    #region 构造

    public Battle_ShootPracticeMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        mView = obj as Battle_ShootPracticeView;
        mShootPracticeProxy = Facadex.Instance.RetrieveProxy("SHOOTPRACTICE_PROXY") as ShootPracticeProxy;
        mHallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;

        InitPF();
    }

    private void InitPF()
    {
        // The result flags live on the shared proxy, so clearing them here keeps a reloaded level
        // from starting as already won or lost.
        mShootPracticeProxy.IsVictory = false;
        mShootPracticeProxy.IsTAS = false;
        mShootPracticeProxy.IsDefeat = false;
        ARCameraController.Instance.SetWebCamActive(false);

        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("PRACTICE_BG"), true);
        mView.FirePointImage.SetActive(mShootPracticeProxy.LevelBoard.isShowPoint);
        mView.LevelText = mShootPracticeProxy.NowLevel;
        mPracticeNumAll = mShootPracticeProxy.LevelBoard.allPractice;
        mView.RestPracticeText.text = mPracticeNumAll.ToString();
        mView.GoalScoreText.text = mShootPracticeProxy.LevelBoard.goalScore.ToString();
        mPracticeScore = 0;
        mView.NowScoreText.text = mPracticeScore.ToString();
        mBufferPool = new BufferPool(mView.GetScore.gameObject, mView.GetScore.transform.parent, 3);
        mScoreVec = mView.GetScore.transform.localPosition;
        RegisterModel();

        mTerrain = SceneMgr.Instance.SceneNow;
        // Turns the terrain by the AR camera's yaw so the target layout lines up with the
        // direction the player is facing.
        mTerrain.transform.Rotate(0f, ARCameraController.Instance.transform.eulerAngles.y, 0);

        int index = 0;
        string path = string.Empty;
        string path2 = string.Empty;
        // Slot i is read from PracticePoint/(i+1). For example, i = 0 gives
        // PracticePoint/1/RightPreab and PracticePoint/1/ErrorPreab, so each slot holds one good
        // and one penalty target.
        for (int i = 0; i < MAX_PRACTICE; i++)
        {
            index = i + 1;
            path = "PracticePoint/" + index.ToString() + "/RightPreab";
            mRightPractice[i] = mTerrain.transform.Find(path);
            path2 = "PracticePoint/" + index.ToString() + "/ErrorPreab";
            mErrorPractice[i] = mTerrain.transform.Find(path2);
        }
        // With a guide, play starts only when the guide view sends Guild_CLOSE, which
        // HandleNotification routes to GuildClose; without one, play starts at once.
        if (mShootPracticeProxy.LevelBoard.isShowGuild)
        {
            GuildProxy guildProxy = Facadex.Instance.RetrieveProxy("GUILD_PROXY") as GuildProxy;
            guildProxy.NowGame = mShootPracticeProxy.LevelBoard.isShowGuildPosition;
            UIManager.Instance.ShowUI(UIViewID.GUILD_VIEW);
        }
        else
        {
            GuildClose();
        }
    }

    /// <summary>
    /// 引导完成 开始游戏
    /// </summary>
    private void GuildClose()
    {
        // Buttons are wired and the spawn coroutine is started only here, so neither happens while
        // the guide is showing.
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, true);
        ButtonAddClik();
        StartPractice();
    }

    #endregion

    public override IList<string> ListNotificationInterests()
    {
        IList<string> notificationInterests = new List<string>();
        notificationInterests.Add("SHOWTIPS");
        notificationInterests.Add("TRIGGER_PRESSED");
        notificationInterests.Add("Guild_CLOSE");
        return notificationInterests;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "SHOWTIPS":
                // On victory, the score goes to the tip and the level advances unless it is
                // already the last one, in which case IsTAS marks the whole set as cleared. For
                // example, level 3 of 5 becomes 4, while level 5 of 5 stays 5 with IsTAS set.
                if ((BOTips)notification.Body == BOTips.VICTORY)
                {
                    Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
                    mShootPracticeProxy.IsVictory = true;
                    mView.TipsVictoryNowkillEnemyNumValue = mPracticeScore;
                    if (mShootPracticeProxy.NowLevel < mShootPracticeProxy.ListLevelBoard.Count)
                    {
                        mShootPracticeProxy.NowLevel += 1;
                    }
                    else
                    {
                        mShootPracticeProxy.IsTAS = true;
                    }
                    // The unlocked level is raised and saved only when the new level passes the
                    // stored maximum for this game type. For example, a stored 3 and a new level
                    // of 4 saves 4, while replaying an earlier level leaves it alone.
                    if (mShootPracticeProxy.NowLevel > mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType])
                    {
                    
                        mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType] = mShootPracticeProxy.NowLevel;                         
                        mHallProxy.RecordPlayerPrefs(mHallProxy.gameType);

                        mHallProxy. SavePlayerPrefs("SHOOTPRACTICE_LU_LEVEL");
                    }
                    // isNotOpenStar makes sure the delay coroutine is started only once per level.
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
                    mView.TipsDefeatedNowkillEnemyNumValue = mPracticeScore;
                    mShootPracticeProxy.IsDefeat = true;
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_DEFEATED"));
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }
                }
                mView.ShowTips((BOTips)notification.Body);
                break;
            case "TRIGGER_PRESSED":
                // After a result, a trigger press is ignored until ShowIsNotOpenStar sets
                // isNotOpen; after that, a press leaves the level. Before any result, every press
                // is a shot.
                if (mShootPracticeProxy.IsTAS || mShootPracticeProxy.IsVictory)
                {
                    if (isNotOpen)
                        VictoryGameOver();
                }
                else if (mShootPracticeProxy.IsDefeat)
                {
                    if (isNotOpen)
                        SceneMgr.Instance.ChangeScene("Hall");
                }
                else
                    OnFire();
                break;
            case "Guild_CLOSE":
                GuildClose();
                break;
        }
    }

    /// <summary>
    /// 延迟0.65秒后才允许扳机触发结算操作
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }
    #region Mediator 接口方法实现

    /// <summary>
    /// Called from GuildClose. The defeat and victory buttons do the same thing a trigger press
    /// does after a result.
    /// </summary>
    private void ButtonAddClik()
    {
        mView.BackBtn.onClick.AddListener(BackHall);
        mView.ConfirmBtn.onClick.AddListener(BackConfirm);
        mView.CancelBtn.onClick.AddListener(BackCancel);
        mView.DefBtn.onClick.AddListener(() => { SceneMgr.Instance.ChangeScene("Hall"); });
        mView.VicBtn.onClick.AddListener(VictoryGameOver);
    }

    private void BackConfirm()
    {
        SceneMgr.Instance.ChangeScene("Hall");
    }
    /// <summary>
    /// Closing the back dialog turns the trigger back on only while the level is still running, so
    /// a result screen stays locked.
    /// </summary>
    private void BackCancel()
    {
        mView.Hideback();
        if (!mShootPracticeProxy.IsVictory && !mShootPracticeProxy.IsDefeat)
            ExternalConnectionScripts.Instance.canTrigger = true;
    }
    private void RegisterModel()
    {

    }
    /// <summary>
    /// After any result, Back leaves at once. Mid-level, it opens the confirm dialog and turns the
    /// trigger off until Confirm or Cancel is pressed.
    /// </summary>
    private void BackHall()
    {
        if (mShootPracticeProxy.IsVictory || mShootPracticeProxy.IsDefeat || mShootPracticeProxy.IsTAS)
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
    /// Loading Battle_ShootPractice again starts whatever level NowLevel now points to, since the
    /// victory handler has already advanced it. Only after the last level does it go to the hall
    /// and clear IsTAS.
    /// </summary>
    private void VictoryGameOver()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        if (mShootPracticeProxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall");
            mShootPracticeProxy.IsTAS = false;
        }
        else
        {
            SceneMgr.Instance.ChangeScene("Battle_ShootPractice");
        }
    }
    private void DestroyAll()
    {

    }
    #endregion

    #region 射箭练习

    private void StartPractice()
    {
        GameMgr.Instance.SetGameCoroutine(AppearPractice());
    }

    /// <summary>
    /// 刷新点
    /// </summary>
    /// <returns></returns>
    IEnumerator AppearPractice()
    {
        // Each pass first expires the previous round: good targets still showing count as spent,
        // and penalty targets just vanish. It then either reports the result or spawns a new round
        // and waits oncePracticeTime.
        while (mPracticeNumAll > 0)
        {
            // Yielding a frame on each pass keeps the loop from blocking while the result flags
            // hold it idle.
            yield return null;
            if (!mShootPracticeProxy.IsVictory && !mShootPracticeProxy.IsDefeat)
            {
                for (int i = 0; i < mRightPracticeNum.Length; i++)
                {
                    if (mRightPractice[mRightPracticeNum[i]].transform.gameObject.activeInHierarchy)
                    {
                        mRightPractice[mRightPracticeNum[i]].transform.gameObject.SetActive(false);
                        mPracticeNumAll--;
                    }
                }
                for (int i = 0; i < mErrorPracticeNum.Length; i++)
                {
                    if (mErrorPractice[mErrorPracticeNum[i]].transform.gameObject.activeInHierarchy)
                    {
                        mErrorPractice[mErrorPracticeNum[i]].transform.gameObject.SetActive(false);
                    }
                }

                if (mPracticeNumAll <= 0)
                {
                    if (mPracticeScore >= mShootPracticeProxy.LevelBoard.goalScore)
                    {
                        Facadex.Instance.SendNotification("SHOWTIPS", BOTips.VICTORY);
                    }
                    else if (mPracticeScore < mShootPracticeProxy.LevelBoard.goalScore)
                    {
                        Facadex.Instance.SendNotification("SHOWTIPS", BOTips.DEFRATED);
                    }
                }
                else
                {
                    // The starting slot is chosen so that a run of up to onceMaxPractice
                    // consecutive slots fits inside the fifteen. For example, onceMaxPractice 5
                    // gives a start from 0 to 9.
                    int ramMaxPracticePos = MAX_PRACTICE - (mShootPracticeProxy.LevelBoard.onceMaxPractice);
                    int ranMinPos = UnityEngine.Random.Range(0, ramMaxPracticePos);

                    // The int overload of Range excludes its upper bound, so a round has from
                    // onceMinPractice to onceMaxPractice - 1 targets, cut down to the number still
                    // remaining.
                    everyNum = UnityEngine.Random.Range(mShootPracticeProxy.LevelBoard.onceMinPractice, mShootPracticeProxy.LevelBoard.onceMaxPractice);
                    if (mPracticeNumAll < everyNum)
                    {
                        everyNum = mPracticeNumAll;
                    }
                    mView.RestPracticeText.text = mPracticeNumAll > 0 ? mPracticeNumAll.ToString() : "0";
                    mRightPracticeNum = new int[everyNum];
                    // oncePracticeProbability is the percent chance that this round includes
                    // penalty targets.
                    bool isRanError = UnityEngine.Random.Range(0, 100) < mShootPracticeProxy.LevelBoard.oncePracticeProbability ? true : false;
                    int ranErrorNum = 0;
                    int errorNum = 0;
                    int ranErrorPos = ranMinPos + everyNum;//默认位于本轮靶子范围之外，不出现错误靶子
                    if (isRanError)
                    {
                        // ranErrorNum ranges from 0 to onceErrorMaxPractice - 1 and is capped at
                        // the round size. ranErrorPos then places that block of penalty targets so
                        // it ends inside the round's run of slots.
                        ranErrorNum = UnityEngine.Random.Range(0, mShootPracticeProxy.LevelBoard.onceErrorMaxPractice);
                        errorNum = ranErrorNum > everyNum ? everyNum : ranErrorNum;
                        ranErrorPos = UnityEngine.Random.Range(ranMinPos, ranMinPos + everyNum - errorNum);
                        mErrorPracticeNum = new int[errorNum];
                    }
                    // Slots from ranErrorPos to ranErrorPos + errorNum - 1 get a penalty target
                    // and the rest get a good one. For example, ranMinPos 3, everyNum 4, errorNum
                    // 2 and ranErrorPos 4 show good targets at slots 3 and 6 and penalty targets
                    // at 4 and 5, giving mErrorPracticeNum {4, 5}.
                    for (int i = 0; i < everyNum; i++)
                    {
                        if (ranMinPos + i < ranErrorPos || ranMinPos + i > ranErrorPos + errorNum - 1)
                        {
                            mRightPractice[ranMinPos + i].transform.gameObject.SetActive(true);
                            mRightPracticeNum[i] = ranMinPos + i;
                        }
                        else
                        {
                            mErrorPractice[ranMinPos + i].transform.gameObject.SetActive(true);
                            mErrorPracticeNum[ranMinPos + i - ranErrorPos] = ranMinPos + i;
                        }
                    }
                    mIsPractice = true;
                    yield return new WaitForSeconds(mShootPracticeProxy.LevelBoard.oncePracticeTime);
                }
            }
        }
    }

    /// <summary>
    /// 射箭
    /// </summary>
    private void OnFire()
    {
        // The ray starts at the aim marker and points along its forward axis, so the shot goes
        // where the marker faces.
        ray = new Ray(mView.FirePointImage.transform.position, mView.FirePointImage.transform.forward * 500);

        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("FX_MFIRE"));
        if (Physics.Raycast(ray, out HitInfo))
        {
            GameObject game = HitInfo.collider.gameObject;
            // Only colliders tagged Practice count, and only after a round has spawned and before
            // victory.
            if (game.tag.Equals("Practice") && mIsPractice && !mShootPracticeProxy.IsVictory)
            {
                FxAudioSystem.Instance.Vibrate();
                // The collider's parent name tells good targets from penalty ones. A good hit
                // scores by ring, using the Innertarget or Outertarget child, and resolves one
                // target; because the target is then hidden, the expiry sweep will not count it a
                // second time.
                if (game.transform.parent.name == "RightPreab")
                {
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("RIGHT_PRACTICE_HIT"));
                    if (game.name == "Innertarget")
                    {
                        mPracticeScore += mShootPracticeProxy.LevelBoard.innerRingScore;
                        mView.NowScoreText.text = mPracticeScore.ToString();
                        ShowScore(mShootPracticeProxy.LevelBoard.innerRingScore);
                    }
                    else if (game.name == "Outertarget")
                    {
                        mPracticeScore += mShootPracticeProxy.LevelBoard.outerRingScore;
                        mView.NowScoreText.text = mPracticeScore.ToString();
                        ShowScore(mShootPracticeProxy.LevelBoard.outerRingScore);
                    }
                    mPracticeNumAll--;
                    game.transform.parent.gameObject.SetActive(false);

                }
                else if (game.transform.parent.name == "ErrorPreab")
                {
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("ERROR_PRACTICE_HIT"));
                    mPracticeScore -= mShootPracticeProxy.LevelBoard.badRingScore;
                    mView.NowScoreText.text = mPracticeScore.ToString();
                    ShowScore(-mShootPracticeProxy.LevelBoard.badRingScore);
                    game.transform.parent.gameObject.SetActive(false);
                }
                else if (game.transform.name == "Snowman")
                {
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("RIGHT_PRACTICE_HIT"));
                    mPracticeScore += mShootPracticeProxy.LevelBoard.snowManScore;
                    mView.NowScoreText.text = mPracticeScore.ToString();
                    ShowScore(mShootPracticeProxy.LevelBoard.snowManScore);
                }
                mView.RestPracticeText.text = mPracticeNumAll.ToString();
                // Same end check as in AppearPractice, so the result appears right after the last
                // target is shot rather than when the round timer runs out.
                if (mPracticeNumAll <= 0)
                {
                    if (mPracticeScore >= mShootPracticeProxy.LevelBoard.goalScore)
                    {
                        Facadex.Instance.SendNotification("SHOWTIPS", BOTips.VICTORY);
                    }
                    else if (mPracticeScore < mShootPracticeProxy.LevelBoard.goalScore)
                    {
                        Facadex.Instance.SendNotification("SHOWTIPS", BOTips.DEFRATED);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Takes a label from the pool, shows the signed points (for example -5 for a penalty) and
    /// floats it to local Y 150 over one second before returning it.
    /// </summary>
    private void ShowScore(int score)
    {
        GameObject textObj = mBufferPool.GetObject();
        textObj.GetComponent<Text>().text = score.ToString();
        textObj.transform.DOLocalMoveY(150, 1.0f).OnComplete(() =>
        {
            Recycle(textObj);
        });
    }

    private void Recycle(GameObject go)
    {
        // Puts the label back at its saved start so its next use floats up from the same place.
        go.transform.transform.localPosition = mScoreVec;
        mBufferPool.Recycle(go);
    }

    #endregion

    /// <summary>
    /// Set 0.65 seconds after a result; from then on, trigger presses leave the level.
    /// </summary>
    private bool isNotOpen;
    private bool isNotOpenStar = false;
    public override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Tears down the level: stops its coroutines, turns the webcam feed off, and removes this
    /// mediator and its view.
    /// </summary>
    public override void OnRemove()
    {
        GameMgr.Instance.StopGameCoroutine(AppearPractice());
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        ARCameraController.Instance.SetWebCamActive(false);
        base.OnRemove();
        Facadex.Instance.RemoveMediator("SHOOTPRACTICE_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.SHOOT_PRACTICE_VIEW);
        DestroyAll();
    }
}
