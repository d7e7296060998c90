/*
 * Runs one level of a target-shooting mini-game as a PureMVC mediator over Battle_CatchZoonView.
 * Construction reads the level settings from CatchZoonProxy, finds fifteen pairs of right and
 * error target slots under the scene root, and either shows the guide view or starts play at once;
 * closing the guide sends Guild_CLOSE, which also starts play. A coroutine then shows timed waves
 * of targets, while each trigger press casts a ray from the fire point and scores what it hits.
 * Both paths share the remaining-target count and the score, and whichever brings the count to
 * zero sends SHOWTIPS with victory or defeat. That result records level progress and enables
 * leaving after a short delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using DG.Tweening;
using System.Linq;
using PureMVC.Interfaces;

public class Battle_CatchZoonMediator : Mediatorx, IMediator
{
    /// <summary>
    /// Pool of floating score labels cloned from the view's GetScore object; each label returns to
    /// it when its tween ends.
    /// </summary>
    private BufferPool mBufferPool;
    /// <summary>
    /// Starting local position of the score label; each recycled label is put back here before it
    /// is reused.
    /// </summary>
    private Vector3 mScoreVec;
    private readonly Battle_CatchZoonView mView;

    private readonly HallProxy mHallProxy;
    private readonly CatchZoonProxy mCatchZoonProxy;

    private GameObject mTerrain;
    private Ray ray;
    private RaycastHit HitInfo;
    /// <summary>
    /// Size of the current wave, picked at random for each wave and capped by the remaining count.
    /// </summary>
    private int everyNum = 0;
    /// <summary>
    /// Set once the first wave is placed; OnFire ignores hits until then.
    /// </summary>
    private bool mIsPractice = false;
    /// <summary>
    /// Number of target slots; matches the array lengths and the PracticePoint/1 to
    /// PracticePoint/15 paths looked up in InitPF.
    /// </summary>
    private int MAX_PRACTICE = 15;
    private int mBlockRay;

    private Transform[] mRightPractice = new Transform[15];
    private Transform[] mErrorPractice = new Transform[15];

    /// <summary>
    /// Slot indices of the current wave's right targets, checked and hidden when the next wave
    /// starts; it starts empty, so the first pass hides nothing.
    /// </summary>
    private int[] mRightPracticeNum = new int[0];
    /// <summary>
    /// Slot indices of the current wave's error targets, hidden without counting when the next wave
    /// starts.
    /// </summary>
    private int[] mErrorPracticeNum = new int[0];
    /// <summary>
    /// Right targets still to be used: starts at the level's allPractice and drops when a right
    /// target is hit or expires; error targets and the snowman never change it.
    /// </summary>
    private int mPracticeNumAll = 0;

    private int mPracticeScore = 0;

    /// <summary>
    /// Set 0.65 s after a result appears; until then trigger presses on the result screen do
    /// nothing.
    /// </summary>
    bool isNotOpen = false;
    /// <summary>
    /// Makes the delay coroutine start only once per result.
    /// </summary>
    bool isNotOpenStar = false;
    public Battle_CatchZoonMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        this.mView = obj as Battle_CatchZoonView;

        mCatchZoonProxy = Facadex.Instance.RetrieveProxy("CATCHZOON_PROXY") as CatchZoonProxy;
        mHallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        InitPF();
    }

    /// <summary>
    ///     初始化界面
    /// </summary>
    void InitPF()
    {
        // A fresh level starts with no result, so HandleNotification routes trigger presses to
        // OnFire.
        mCatchZoonProxy.IsVictory = false;
        mCatchZoonProxy.IsTAS = false;
        mCatchZoonProxy.IsDefeat = false;

        ARCameraController.Instance.SetWebCamActive(false);
        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("PRACTICE_BG"), true);
        mView.FirePointImage.SetActive(mCatchZoonProxy.LevelBoard.isShowPoint);
        mView.LevelText = mCatchZoonProxy.NowLevel;

        mPracticeNumAll = mCatchZoonProxy.LevelBoard.allPractice;
        mView.RestPracticeText.text = mPracticeNumAll.ToString();
        mView.GoalScoreText.text = mCatchZoonProxy.LevelBoard.goalScore.ToString();

        mPracticeScore = 0;
        mView.NowScoreText.text = mPracticeScore.ToString();

        // 创建节点池
        mBufferPool = new BufferPool(mView.GetScore.gameObject, mView.GetScore.transform.parent, 3);
        mScoreVec = mView.GetScore.transform.localPosition;

        //注册model事件
        RegisterModel();
       
        mTerrain = SceneMgr.Instance.SceneNow;
        // Turns the scene root by the AR camera's current yaw, so the target layout shares the
        // camera's heading.
        mTerrain.transform.Rotate(0, ARCameraController.Instance.transform.eulerAngles.y, 0);

        int j = 0;
        string rPracticeDirStr = string.Empty;
        string ePracticeDirStr = string.Empty;
        // Slot i holds the RightPreab and ErrorPreab under PracticePoint/(i+1); for example, slot
        // 0 uses PracticePoint/1.
        for (int i = 0; i < MAX_PRACTICE; i++)
        {
            j = i + 1;
            rPracticeDirStr = "PracticePoint/" + j.ToString() + "/RightPreab";
            mRightPractice[i] = mTerrain.transform.Find(rPracticeDirStr);
            ePracticeDirStr = "PracticePoint/" + j.ToString() + "/ErrorPreab";
            mErrorPractice[i] = mTerrain.transform.Find(ePracticeDirStr);
        }
        // With the guide shown, play waits for its Guild_CLOSE notification; otherwise play starts
        // here.
        if (mCatchZoonProxy.LevelBoard.isShowGuild)
        {
            GuildProxy gProxy = Facadex.Instance.RetrieveProxy("GUILD_PROXY") as GuildProxy;
            gProxy.NowGame = mCatchZoonProxy.LevelBoard.isShowGuildPosition;
            UIManager.Instance.ShowUI(UIViewID.GUILD_VIEW, null);
        }
        else
        {
            GuildClose();
        }
    }

    void GuildClose()
    {
        // Hooks the buttons and launches the wave coroutine; reached either directly from InitPF
        // or from Guild_CLOSE.
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, true);
        ButtonAddClik();
        StartPractice();
    }

    /// <summary>
    ///注册事件
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();

        list.Add("SHOWTIPS");
        list.Add("TRIGGER_PRESSED");
        list.Add("Guild_CLOSE");
        return list;
    }

    /// <summary>
    ///接受消息
    /// </summary>
    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "SHOWTIPS":
                // On victory, advance the level if one remains, otherwise mark the whole game
                // cleared (IsTAS), then pick the banner sprite for the current language.
                if ((BOTips)notification.Body == BOTips.VICTORY)
                {
                    mCatchZoonProxy.IsVictory = true;
                    mView.TipsVictoryNowkillEnemyNumValue = mPracticeScore;

                    // Example with 5 levels: NowLevel 3 becomes 4, so the next load plays level 4;
                    // NowLevel 5 stays as it is and sets IsTAS.
                    if (mCatchZoonProxy.NowLevel < mCatchZoonProxy.ListLevelBoard.Count)
                    {
                        mCatchZoonProxy.NowLevel++;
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
                        mCatchZoonProxy.IsTAS = true;
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                            mView.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            mView.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
                        }
                    }

                    // Stores the highest unlocked level for this game type only when the new level
                    // exceeds it, then persists it.
                    if (mCatchZoonProxy.NowLevel > mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType])
                    {
                        mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType] = mCatchZoonProxy.NowLevel;
                        mHallProxy.RecordPlayerPrefs(mHallProxy.gameType);
                        mHallProxy.SavePlayerPrefs("CATCHZOON_LU_LEVEL");
                    }
                    // Both result branches start the same one-shot delay that sets isNotOpen.
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }

                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_VICTORY"));
                }
                else if ((BOTips)notification.Body == BOTips.DEFRATED)
                {
                    mView.TipsDefeatedNowkillEnemyNumValue = mPracticeScore;
                    mCatchZoonProxy.IsDefeat = true;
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
                // Called for every SHOWTIPS value, including ones that match neither branch above.
                mView.ShowTips((BOTips)notification.Body);
                break;
            case "TRIGGER_PRESSED":
                // After a result, once the delay has passed, the trigger leaves the level: victory
                // goes to the next level or the hall, defeat goes to the hall. During play it
                // fires.
                if (mCatchZoonProxy.IsTAS || mCatchZoonProxy.IsVictory)
                {
                    if (isNotOpen)
                    {
                        VictoryGameOver();
                    }
                }
                else if (mCatchZoonProxy.IsDefeat)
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
        }
    }
    /// <summary>
    /// Blocks trigger input on the result screen for 0.65 s, then enables it.
    /// </summary>
    IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }
    /// <summary>
    ///按钮事件注册
    /// </summary>
    void ButtonAddClik()
    {
        mView.BackBtn.onClick.AddListener(BackHall);
        mView.TipsDefeatedBackBtn.onClick.AddListener(() =>
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
        });
        mView.TipsVictoryBackBtn.onClick.AddListener(VictoryGameOver);
    }

    /// <summary>
    ///实例化Model对象
    /// </summary>
    void RegisterModel()
    {
    }

    /// <summary>
    ///返回大厅
    /// </summary>
    void BackHall()
    {
        // After a result, the back button leaves at once without asking.
        if (mCatchZoonProxy.IsVictory || mCatchZoonProxy.IsDefeat || mCatchZoonProxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
            return;
        }
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        DialogView dialogView = UIManager.Instance.ShowUI(UIViewID.DIALOG_WINDOW, null) as DialogView;

        DialogVO diablog = new DialogVO
        {
            content = GameMgr.Instance.GetLanguage("startGameExitContent"),
            dialogType = DialogVO.DialogType.CONFIRM,
            dialogGameType = DialogVO.DialogGameType.ShootPractice,
            confirmCallBack = () =>
            {
                SceneMgr.Instance.ChangeScene("Hall", null);

            },
            cancelCallBack = () =>
            {
                // Cancel gives the trigger back only if no result appeared while the dialog was
                // open.
                if (mCatchZoonProxy.IsVictory || mCatchZoonProxy.IsDefeat)
                    return;
                ExternalConnectionScripts.Instance.canTrigger = true;
            }
        };

        if (dialogView != null)
        {
            dialogView.VO = diablog;
        }
        // Trigger input is blocked while the confirm dialog is up; confirming changes the scene
        // instead.
        ExternalConnectionScripts.Instance.canTrigger = false;
    }

    void VictoryGameOver()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        // IsTAS means the last level was cleared, so there is no next level to load; the flag is
        // cleared on the way out.
        if (mCatchZoonProxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
            mCatchZoonProxy.IsTAS = false;
        }
        else
        {
            // NowLevel was already advanced in HandleNotification, so reloading this scene plays
            // the next level.
            SceneMgr.Instance.ChangeScene("Battle_CatchZoon", null);
        }
    }
    /// <summary>
    ///清理
    /// </summary>
    void DestroyAll()
    {

    }

    void StartPractice()
    {
        GameMgr.Instance.SetGameCoroutine(AppearPractice());
    }

    /// <summary>
    /// Loops one frame at a time while right targets remain. Each pass first hides what the
    /// previous wave left: leftover right targets count as used, and leftover error targets just
    /// vanish. It then ends the level if nothing remains, or places a new wave and waits
    /// oncePracticeTime.
    /// </summary>
    private IEnumerator AppearPractice()
    {
        while (mPracticeNumAll > 0)
        {
            yield return null;
            // While a result is showing, the loop keeps idling frame by frame without placing
            // targets.
            if (mCatchZoonProxy.IsVictory || mCatchZoonProxy.IsDefeat)
            {
                continue;
            }
            for (int i = 0; i < mRightPracticeNum.Length; i++)
            {
                if (mRightPractice[mRightPracticeNum[i]].transform.gameObject.activeInHierarchy)
                {
                    mRightPractice[mRightPracticeNum[i]].transform.gameObject.SetActive(false);
                    --mPracticeNumAll;
                }

            }
            for (int i = 0; i < mErrorPracticeNum.Length; i++)
            {
                if (mErrorPractice[mErrorPracticeNum[i]].transform.gameObject.activeInHierarchy)
                {
                    mErrorPractice[mErrorPracticeNum[i]].transform.gameObject.SetActive(false);
                }
            }

            // Reached when expired or shot targets have used up the count; the score against
            // goalScore decides the result, and the while condition then ends the coroutine.
            if (mPracticeNumAll <= 0)
            {
                if (mPracticeScore >= mCatchZoonProxy.LevelBoard.goalScore)
                {
                    Facadex.Instance.SendNotification("SHOWTIPS", BOTips.VICTORY);
                }
                else if (mPracticeScore < mCatchZoonProxy.LevelBoard.goalScore)
                {
                    Facadex.Instance.SendNotification("SHOWTIPS", BOTips.DEFRATED);
                }
            }
            else
            {
                // The wave starts at a random slot low enough for onceMaxPractice slots to fit: 15
                // - 5 gives ranMinPos 0 to 9, since integer Random.Range excludes its upper bound.
                int ramMaxPracticePos = MAX_PRACTICE - mCatchZoonProxy.LevelBoard.onceMaxPractice;
                int ranMinPos = UnityEngine.Random.Range(0, ramMaxPracticePos);
                // For the same reason, a wave holds onceMinPractice to onceMaxPractice - 1 targets
                // before the cap below.
                everyNum = UnityEngine.Random.Range(mCatchZoonProxy.LevelBoard.onceMinPractice, mCatchZoonProxy.LevelBoard.onceMaxPractice);

                if (mPracticeNumAll < everyNum)
                {
                    //判断每次生成的数量大于剩余的数量
                    everyNum = mPracticeNumAll;
                }

                mView.RestPracticeText.text = mPracticeNumAll > 0 ? mPracticeNumAll.ToString() : "0";
                mRightPracticeNum = new int[everyNum];

                // oncePracticeProbability is a percent chance that this wave contains error
                // targets.
                bool isRanError = UnityEngine.Random.Range(0, 100) < mCatchZoonProxy.LevelBoard.oncePracticeProbability ? true : false;
                int ranErrorNum = 0;
                int errorNum = 0;
                // Without errors, the error run starts past the wave's end and is empty, so every
                // slot gets a right target.
                int ranErrorPos = ranMinPos + everyNum;
                if (isRanError)
                {
                    // The error count is 0 to onceErrorMaxPractice - 1, capped at the wave size,
                    // and forms one contiguous run that starts at ranErrorPos inside the wave.
                    ranErrorNum = UnityEngine.Random.Range(0, mCatchZoonProxy.LevelBoard.onceErrorMaxPractice);

                    errorNum = ranErrorNum > everyNum ? everyNum : ranErrorNum;
                    ranErrorPos = UnityEngine.Random.Range(ranMinPos, ranMinPos + everyNum - errorNum);
                    mErrorPracticeNum = new int[errorNum];

                }
                for (int i = 0; i < everyNum; i++)
                {
                    // Example: ranMinPos 6, everyNum 4, errorNum 2, ranErrorPos 7 puts right
                    // targets in slots 6 and 9, and error targets in slots 7 and 8, stored at
                    // mErrorPracticeNum[0] and [1].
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
                // From now on OnFire accepts hits.
                mIsPractice = true;
                yield return new WaitForSeconds(mCatchZoonProxy.LevelBoard.oncePracticeTime);
            }
        }
    }

    void OnFire()
    {
        // Casts from the fire point along its forward axis; Raycast gets no distance limit, so any
        // collider ahead can be hit.
        ray = new Ray(mView.FirePointImage.transform.position, mView.FirePointImage.transform.forward * 500);
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("FX_MFIRE"));
        if (Physics.Raycast(ray, out HitInfo))
        {           
            GameObject obj = HitInfo.collider.gameObject;

            // Hits count only on objects tagged Practice, only after the first wave, and not once
            // victory is set.
            if (obj.tag.Equals("Practice") && mIsPractice && !mCatchZoonProxy.IsVictory)
            {
                FxAudioSystem.Instance.Vibrate();
                // The parent's name tells right targets from error targets; the inner and outer
                // rings of a right target give different scores.
                if (obj.transform.parent.name == "RightPreab")
                {
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("RIGHT_PRACTICE_HIT"));
                    if (obj.name == "Innertarget")
                    {
                        mPracticeScore += mCatchZoonProxy.LevelBoard.innerRingScore;
                        mView.NowScoreText.text = mPracticeScore.ToString();
                        ShowScore(mCatchZoonProxy.LevelBoard.innerRingScore);
                    }
                    else if (obj.name == "Outertarget")
                    {
                        mPracticeScore += mCatchZoonProxy.LevelBoard.outerRingScore;
                        mView.NowScoreText.text = mPracticeScore.ToString();
                        ShowScore(mCatchZoonProxy.LevelBoard.outerRingScore);
                    }

                    // A hit on either ring of a right target uses one target and hides the whole
                    // target.
                    --mPracticeNumAll;
                    obj.transform.parent.gameObject.SetActive(false);
                }
                else if (obj.transform.parent.name == "ErrorPreab")
                {
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("ERROR_PRACTICE_HIT"));
                    // Error hits subtract badRingScore, so the score can drop below zero, and they
                    // leave the remaining count unchanged.
                    mPracticeScore -= mCatchZoonProxy.LevelBoard.badRingScore;
                    mView.NowScoreText.text = mPracticeScore.ToString();
                    ShowScore(-mCatchZoonProxy.LevelBoard.badRingScore);
                    obj.transform.parent.gameObject.SetActive(false);
                }
                else if (obj.transform.name == "Snowman")
                {
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("RIGHT_PRACTICE_HIT"));
                    mPracticeScore += mCatchZoonProxy.LevelBoard.snowManScore;
                    mView.NowScoreText.text = mPracticeScore.ToString();
                    ShowScore(mCatchZoonProxy.LevelBoard.snowManScore);
                }
                mView.RestPracticeText.text = mPracticeNumAll.ToString();
                // Same end check as the wave coroutine, so shooting the last right target ends the
                // level without waiting for the wave timer.
                if (mPracticeNumAll <= 0)
                {
                    if (mPracticeScore >= mCatchZoonProxy.LevelBoard.goalScore)
                    {
                        Facadex.Instance.SendNotification("SHOWTIPS", BOTips.VICTORY);
                    }
                    else if (mPracticeScore < mCatchZoonProxy.LevelBoard.goalScore)
                    {
                        Facadex.Instance.SendNotification("SHOWTIPS", BOTips.DEFRATED);
                    }

                }
            }
        }
    }

    /// <summary>
    /// Takes a pooled label, shows the signed score on it, slides it to local Y 150 over one
    /// second, then returns it to the pool.
    /// </summary>
    private void ShowScore(int score)
    {
        GameObject textObj = mBufferPool.GetObject();
        textObj.GetComponent<Text>().text = score.ToString();
        textObj.transform.DOLocalMoveY(150, 1f, false).OnComplete(() =>
        {
            Recycle(textObj);
        });
    }

    private void Recycle(GameObject go)
    {
        // The tween moves to an absolute Y, so the label goes back to its start position before it
        // is reused.
        go.transform.transform.localPosition = mScoreVec;
        mBufferPool.Recycle(go);
    }
    /// <summary>
    ///刷新
    /// </summary>
    public override void Update()
    {
        base.Update();
    }
    public override void OnRemove()
    {
        GameMgr.Instance.StopGameCoroutine(AppearPractice());
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        // Teardown turns off the webcam, removes the mediator and destroys this level's UI view.
        ARCameraController.Instance.SetWebCamActive(false);
        base.OnRemove();


        Facadex.Instance.RemoveMediator("SHOOTPRACTICE_MEDIATOR");

        UIManager.Instance.DestroyUI(UIViewID.CATCH_ZOON_VIEW);
        DestroyAll();
    }
}
