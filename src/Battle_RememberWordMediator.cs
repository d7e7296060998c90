/*
 * Runs one word-memory bubble-shooting session as a PureMVC mediator. The constructor resets the
 * proxy's outcome flags, wires up the scene objects and pools, and then either shows the guide or
 * starts play straight away. GameStar spawns pooled bubbles along point lines from two birth
 * places. In a normal wave one bubble carries the correct answer to a randomly picked problem;
 * once enough correct answers pile up, a wave of reward bubbles comes instead. Trigger presses
 * come back as TRIGGER_PRESSED and fire a pooled bullet, and hits come back as SHOOT_ON, where
 * ShootOnBubble scores, removes stars and calls NewRound. A scaled timer, whose id is kept in
 * timerTickID, ends the session through TickTimeDwon and also drives the time bar in Update, while
 * isGame, newBubbleRound and the proxy's IsVictory, IsDefeat and IsTAS flags decide what each
 * notification may do.
 */
using UnityEngine;
using PureMVC.Interfaces;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using System.Linq;
using System;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 记忆房间
/// </summary>
public class Battle_RememberWordMediator : Mediatorx
{
    // 子弹缓冲池引用
    private BufferPool mBufferPool;
    // view对象
    private readonly Battle_RememberWordView view;
    /// <summary>
    /// Bullet pool, parented under the "Pool" transform. SetGunOnFire draws bullets from it by the
    /// template's name and hands the pool to each bullet's RememberWordShootBullet.
    /// </summary>
    private BufferPoolContorller mBufferPoolContorller;
    /// <summary>
    /// 泡泡预设
    /// </summary>
    private Transform bubbleBufferPoolPre;
    /// <summary>
    /// 控制器
    /// </summary>
    private BufferPoolContorller bubbleBufferPoolContorller;

    /// <summary>
    /// Holds both explosion templates, keyed by the names of boomEffectColor and
    /// boomEffectTransparent. Each effect gets this pool through BubbleBoomEffect.SetEffectUnable.
    /// </summary>
    private BufferPoolContorller effectPoolContorller;
    // 大厅系统
    private readonly HallProxy mHallProxy;
    // 记忆房间系统
    private readonly RememberWordProxy rememberWordProxy;
    // 保存场景引用
    private GameObject mTerrain;
    // 分数在画面中的位置
    private UnityEngine.Vector3 mScoreVec;
    /// <summary>
    /// 枪
    /// </summary>
    private GameObject mGun;
    /// <summary>
    /// 子弹出口位置
    /// </summary>
    private Transform mGunBulletPosition;
    /// <summary>
    /// Bullet template found under Weapon/Bullet; its name is the key used with
    /// mBufferPoolContorller.
    /// </summary>
    private Transform mBullet;
    /// <summary>
    /// The "Pool" transform, the shared parent for both the bullet pool and the effect pool.
    /// </summary>
    private Transform mBulletPre;
    /// <summary>
    /// 颜色气泡
    /// </summary>
    private Transform bubbleColor;
    /// <summary>
    /// 透明气泡
    /// </summary>
    private Transform bubbleTransparent;
    /// <summary>
    /// 泡泡出生点
    /// </summary>
    private Transform bubblePar;
    /// <summary>
    /// 泡泡出生点0
    /// </summary>
    private Transform bubbleBirth0;
    /// <summary>
    /// 泡泡出生点1
    /// </summary>
    private Transform bubbleBirth1;
    /// <summary>
    /// 用來儲存當前被實例化出來的泡泡
    /// </summary>
    private List<Transform> bubbleList = new List<Transform>();
    /// <summary>
    /// 點的集合
    /// </summary>
    private List<BubbleMoveLine> bubbleLineList = new List<BubbleMoveLine>();
    /// <summary>
    /// Overwritten with the real timer id in StartGame and BackCancel. Update and every CancelTimer
    /// call use this field.
    /// </summary>
    public int timerTickID = 15;
    private Transform[,] movePoint = new Transform[8, 4];
    /// <summary>
    /// 枪的动画
    /// </summary>
    private Animator mGunAmi;
    /// <summary>
    /// Muzzle flash, played in SetGunOnFire only after the 0.15 s shoot animation delay.
    /// </summary>
    private UnityEngine.ParticleSystem mGunParticle;
    /// <summary>
    /// 特效
    /// </summary>
    public UnityEngine.ParticleSystem boomEffectColor;
    /// <summary>
    /// Explosion template for transparent (question) bubbles; its name is the effect pool key
    /// chosen when IsColor is false.
    /// </summary>
    public UnityEngine.ParticleSystem boomEffectTransparent;
    /// <summary>
    /// 数值刷新时间
    /// </summary>
    private float updateTime = 1.0f;
    private UnityEngine.Vector3 mGoldVec;
    /// <summary>
    /// 主相机
    /// </summary>
    private Transform mainCamera;
    /// <summary>
    /// 是否运行中
    /// </summary>
    private bool isGame = false;
    /// <summary>
    /// 是否结束
    /// </summary>
    private bool _isGameOver;
    /// <summary>
    /// 单局时间
    /// </summary>
    private float time = 0;
    /// <summary>
    /// 单局结束方法
    /// </summary>
    private Ticker _tick;
    /// <summary>
    /// Seconds left on the session timer, saved by BackHall when the back dialog pauses play;
    /// BackCancel starts a fresh timer with this value. If BackHall finds no ticker, it keeps its
    /// previous value.
    /// </summary>
    private float _pausedTime;
    /// <summary>
    /// 怪物数组
    /// </summary>
    private GameObject[] mMonsterObj;
    private int[] _problemsArray;
    /// <summary>
    /// True while GameStar may still spawn question bubbles. A correct hit, an empty-list hit or
    /// the timer's end clears it, and the spawn loop then breaks before placing the rest of the
    /// wave.
    /// </summary>
    private bool newBubbleRound = true;
    /// <summary>
    /// 是否射击开启
    /// </summary>
    private bool isNotOpen = false;
    /// <summary>
    /// 星星是否开启
    /// </summary>
    private bool isNotOpenStar = false;
    /// <summary>
    /// 左右随机
    /// </summary>
    private int shootLeftOrRight;
    /// <summary>
    /// Random.Range with int bounds excludes the maximum, so Range(0, 2) gives 0 or 1: 0 picks
    /// bubbleBirth0 and 1 picks bubbleBirth1.
    /// </summary>
    private int shootRight = 2;
    private int shootLeft = 0;
    private int randomCo;
    /// <summary>
    /// 颜色泡泡
    /// </summary>
    private int randomColor = 0;
    /// <summary>
    /// 透明泡泡
    /// </summary>
    private int randomTransparent = 2;
    /// <summary>
    /// Index into bubbleLineList returned by GetRandomPos for the bubble being spawned.
    /// </summary>
    private int randomLine;
    /// <summary>
    /// 最小随机点
    /// </summary>
    private int randomLineMin = 0;
    /// <summary>
    /// 最大随机点
    /// </summary>
    private int randomLineMax = 5;
    /// <summary>
    /// 随机哪一道题
    /// </summary>
    private int randomAnswer;
    /// <summary>
    /// 上一次随机哪一道题
    /// </summary>
    private int lastRandomAnswer = -1;
    /// <summary>
    /// 奖励计数
    /// </summary>
    private int rewardNum = 0;
    /// <summary>
    /// 是否奖励场景
    /// </summary>
    private bool isReward = false;
    /// <summary>
    /// 随机正确的那一个
    /// </summary>
    private int randomRightAnswer;
    /// <summary>
    /// 怪物数量
    /// </summary>
    private int monsterNumNow;
    /// <summary>
    /// 随机产生的值
    /// </summary>
    private int waveMonsterColumn;
    /// <summary>
    /// 记录哪一行已经实例化过一次
    /// </summary>
    private List<int> monsterPosList = new List<int>();
    /// <summary>
    /// 进度条数值保存
    /// </summary>
    private float fillAmount = 1f;
    /// <summary>
    /// Full-bar value; TimeUpdate subtracts the timer fraction from it.
    /// </summary>
    private float fillAmountAll = 1f;
    /// <summary>
    /// 时间鱼的位移向量
    /// </summary>
    private UnityEngine.Vector3 _timeFishVec = new UnityEngine.Vector3(0f, 5.9f, 0f);
    /// <summary>
    /// The fish x position runs from -420 at fill 0 to -420 + 760 = 340 at fill 1.
    /// </summary>
    private const float _fishLeftPoi = -420f;
    private const float _fishAllPoi = 760f;
    /// <summary>
    /// 屏幕坐标
    /// </summary>
    private UnityEngine.Vector2 screenPos = new UnityEngine.Vector2(0, 0);
    /// <summary>
    /// 判断本次是否答题
    /// </summary>
    private bool _isShootAnswer = false;
    /// <summary>
    /// 分数
    /// </summary>
    private float score = 0;
    /// <summary>
    /// 星级
    /// </summary>
    private int _star = 3;
    /// <summary>
    /// 是否可开火
    /// </summary>
    private bool mIsCanFire = true;
    /// <summary>
    /// 射线
    /// </summary>
    private Ray mRay = new Ray();
    private UnityEngine.Vector3 directionVector;
    private float directionLength;
    /// <summary>
    /// The bullet most recently taken from the pool; each shot overwrites it.
    /// </summary>
    private GameObject mNewBullet;
    /// <summary>
    /// Built from the AR camera's position and forward. Unity's Ray normalizes its direction, so
    /// the factor 500 does not limit range, and Raycast without a distance argument is unbounded.
    /// </summary>
    private Ray ray;
    private RaycastHit HitInfo;
    private UnityEngine.RaycastHit[] hits;
    /// <summary>
    /// 引导
    /// </summary>
    private static Dictionary<string, int> dgw = null;
    private static UnityEngine.Events.UnityAction dgx = null;



    /// <summary>
    /// The as-casts give null when the view or a proxy is of another type, and InitPF uses all
    /// three at once. Both proxies must already be registered under these names.
    /// </summary>
    public Battle_RememberWordMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        view = obj as Battle_RememberWordView;
        rememberWordProxy = Facadex.Instance.RetrieveProxy("REMEMBERWORD_PROXY") as RememberWordProxy;
        mHallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        InitPF();
    }
    private void InitPF()
    {
        // The outcome flags are reset first because TRIGGER_PRESSED branches on them; stale values
        // from an earlier level would send the trigger to the end-screen paths instead of OnFire.
        rememberWordProxy.IsVictory = false;
        rememberWordProxy.IsTAS = false;
        rememberWordProxy.IsDefeat = false;
        ARCameraController.Instance.SetWebCamActive(false);
        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("REMEMBERWORD_BG"), true);
        view.FirePointImage.SetActive(rememberWordProxy.LevelBoard.isShowPoint);
        view.LevelText = rememberWordProxy.NowLevel;
        view.ArithmeticNumStr.text = "0";
        time = 0.0f;
        // Pushes the starting star count (3) into the proxy; LoseStar keeps it in step afterwards.
        rememberWordProxy.Star = _star;
        isGame = false;
        _isGameOver = false;
        view.LionImg.fillAmount = 0;
        // Must run before GuildClose, because StartGame → GameStar needs the pools, bubbleLineList
        // and birth points filled here.
        RegisterModel();
        //引导
        if (rememberWordProxy.LevelBoard.isShowGuild)
        {
            GuildProxy guildProxy = (Facadex.Instance.RetrieveProxy("GUILD_PROXY")) as GuildProxy;
            guildProxy.NowGame = rememberWordProxy.LevelBoard.isShowGuildPosition;
            UIManager.Instance.ShowUI(UIViewID.GUILD_VIEW);
        }
        else
        {
            GuildClose();
        }
    }

    /// <summary>
    /// 模型注入
    /// </summary>
    private void RegisterModel()
    {
        mTerrain = SceneMgr.Instance.SceneNow;
        // Turns the lawn by the camera's current yaw, so the play area faces the player's heading
        // at load time.
        mTerrain.transform.Find("LawnScene").Rotate(0, ARCameraController.Instance.transform.eulerAngles.y, 0);

        mGun = mTerrain.transform.Find("Weapon/Gun").gameObject;
        // worldPositionStays is false, so the gun keeps its local offset and now moves with the AR
        // camera. OnRemove destroys it explicitly because of this reparenting.
        mGun.transform.SetParent(ARCameraController.Instance.GetFlowARCameraObj(), false);

        mGun.SetActive(true);
        mGunBulletPosition = mGun.transform.Find("ShootPoint/Cube").transform;

        mGunAmi = mGun.GetComponent<Animator>();
        // Pool of floating score labels built from view.GetScore under the same parent; ShowScore
        // takes from it and Recycle returns to it.
        mBufferPool = new BufferPool(view.GetScore.gameObject, view.GetScore.transform.parent, 3);

        mGunParticle = mGun.transform.Find("ShootPoint/Cube/MuzzleFlash_Pistol_DoArithmetic").GetComponent<ParticleSystem>();
        boomEffectColor = mTerrain.transform.Find("Weapon/EffectColor").GetComponent<ParticleSystem>();
        boomEffectTransparent = mTerrain.transform.Find("Weapon/EffectTransparent").GetComponent<ParticleSystem>();
        mainCamera = ARCameraController.Instance.transform;
        mBullet = mTerrain.transform.Find("Weapon/Bullet");
        view.HighScoreStrNumStr.text = rememberWordProxy.LevelBoard.historyMaxScore.ToString();
        
        // Each child of LawnScene/Point is a BubbleMoveLine. SavePoint is called on it before it
        // joins bubbleLineList, and its index seeds monsterPosList, so line i and position i
        // match.
        for (int i = 0; i < mTerrain.transform.Find("LawnScene/Point").childCount; i++)
        {
            mTerrain.transform.Find("LawnScene/Point").GetChild(i).GetComponent<BubbleMoveLine>().SavePoint();
            bubbleLineList.Add(mTerrain.transform.Find("LawnScene/Point").GetChild(i).GetComponent<BubbleMoveLine>());
            monsterPosList.Add(i);
        }
        // randomLineMax now equals the number of lines, not the initializer value 5.
        randomLineMax = bubbleLineList.Count;
        bubbleBirth0 = mTerrain.transform.Find("LawnScene/LawnScene/Lion/Lion1/BirthPlace"); 
        bubbleBirth1 = mTerrain.transform.Find("LawnScene/LawnScene/Lion/Lion2/BirthPlace");
        mBulletPre = mTerrain.transform.Find("Pool");

        // Templates are registered as GameObjects but fetched later by name, so names must be
        // unique within each pool.
        mBufferPoolContorller = new BufferPoolContorller(mBulletPre);
        mBufferPoolContorller.Register(mBullet.gameObject, 0, false);

        effectPoolContorller = new BufferPoolContorller(mBulletPre);
        effectPoolContorller.Register(boomEffectColor.gameObject, 0, false);
        effectPoolContorller.Register(boomEffectTransparent.gameObject, 0, false);

        bubbleColor = mTerrain.transform.Find("Bubble/BubbleColor");
        bubbleTransparent = mTerrain.transform.Find("Bubble/BubbleTransparent");
        bubbleBufferPoolPre = mTerrain.transform.Find("BubblePool");
        bubbleBufferPoolContorller = new BufferPoolContorller(bubbleBufferPoolPre);
        bubbleBufferPoolContorller.Register(bubbleColor.gameObject, 0, false);
        bubbleBufferPoolContorller.Register(bubbleTransparent.gameObject, 0, false);
    }
    /// <summary>
    /// Reached from InitPF when no guide is shown, and from the Guild_CLOSE notification. Each call
    /// adds another set of button listeners and starts another timer and GameStar.
    /// </summary>
    private void GuildClose()
    {
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, false);
        ButtonAddClik();
        StartGame();
    }
    public override IList<string> ListNotificationInterests()
    {
        IList<string> tList = new List<string>();

        tList.Add("SHOWTIPS");
        tList.Add("TRIGGER_PRESSED");
        tList.Add("Guild_CLOSE");
        tList.Add("CANEL_DIALOG");
        tList.Add("DOARIMONSTER_DEAD");
        tList.Add("SHOOT_ON");
        tList.Add("REMEMBERWORDEFFECT");
        return tList;
    }
    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "Guild_CLOSE":
                GuildClose();
                break;
            case "SHOWTIPS":
                // Victory ends play: it cancels the timer, flips the flags so LoseStar and
                // ShootOnBubble stop acting, and stores the score as the new high score only when
                // it is strictly greater.
                if ((BOTips)notification.Body == BOTips.VICTORY)
                {
                    Timer.Instance.CancelTimer(timerTickID);
                    isGame = false;
                    _isGameOver = true;
                    rememberWordProxy.IsVictory = true;
                    if (score > rememberWordProxy.HistoryMaxScore)
                    {
                        rememberWordProxy.HistoryMaxScore = score;
                        rememberWordProxy.SaveLocalData();
                    }
                    view.NowScoreTipStr.text = GameMgr.Instance.GetLanguage("ScoreStr") + "<color=#FBFF00FF>" + score + "</color>";
                    view.HighScoreTipStr.text = GameMgr.Instance.GetLanguage("HighScoreStr") + "<color=#FBFF00FF>" + rememberWordProxy.HistoryMaxScore + "</color>";
                    // Example: with 10 level boards, NowLevel 4 becomes 5, while NowLevel 10 stays
                    // and sets IsTAS, which VictoryGameOver reads to return to the hall instead of
                    // replaying.
                    if (rememberWordProxy.NowLevel < rememberWordProxy.ListLevelBoard.Count)
                    {
                        rememberWordProxy.NowLevel++;
                    }
                    else
                    {
                        rememberWordProxy.IsTAS = true;
                    }
                    // Raises the hall's unlocked level for this game type only when the new level
                    // exceeds it, then records it and saves it.
                    if (rememberWordProxy.NowLevel > mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType])
                    {
                        mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType] = rememberWordProxy.NowLevel;
                        mHallProxy.RecordPlayerPrefs(mHallProxy.gameType);
                        mHallProxy.SavePlayerPrefs("REMEMBERWARD_LU_LEVEL");
                    }
                    // isNotOpenStar makes the 0.65 s delay start only once per session. Until
                    // ShowIsNotOpenStar sets isNotOpen, TRIGGER_PRESSED on the end screen does
                    // nothing.
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_VICTORY"));
                }
                else if ((BOTips)notification.Body == BOTips.DEFRATED)
                {
                    if (score > rememberWordProxy.HistoryMaxScore)
                    {
                        rememberWordProxy.HistoryMaxScore = score;
                        rememberWordProxy.SaveLocalData();
                    }
                    view.NowScoreTipStr.text = GameMgr.Instance.GetLanguage("ScoreStr") + "<color=#FBFF00FF>" + score + "</color>";
                    view.HighScoreTipStr.text = GameMgr.Instance.GetLanguage("HighScoreStr") +  "<color=#FBFF00FF>" + rememberWordProxy.HistoryMaxScore + "</color>";
                    Timer.Instance.CancelTimer(timerTickID);
                    isGame = false;
                    _isGameOver = true;
                    rememberWordProxy.IsDefeat = true;

                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_DEFEATED"));
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }
                }
                // Runs for any SHOWTIPS body, not just victory or defeat.
                view.ShowTips((BOTips)notification.Body);
                break;
            case "TRIGGER_PRESSED":
                // Routing after an outcome: victory or last level replays or leaves through
                // VictoryGameOver, and defeat returns to the hall, both only after the delay.
                // During play the trigger fires.
                if (rememberWordProxy.IsTAS || rememberWordProxy.IsVictory)
                {
                    if (isNotOpen)
                    {
                        VictoryGameOver();
                    }
                }
                else if (rememberWordProxy.IsDefeat)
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
            case "CANEL_DIALOG":
                CanelDialog((bool)notification.Body);
                return;
            case "DOARIMONSTER_DEAD":
                break;
            case "SHOOT_ON":
                // The body is the bubble GameObject that was hit.
                ShootOnBubble((GameObject)notification.Body);
                break;
            case "REMEMBERWORDEFFECT":
                // Only plays the explosion at that bubble; bubbleList and the bubble pool are left
                // alone.
                ShowEffectSelf((GameObject)notification.Body);
                break;
        }
    }
    /// <summary>
    /// 开始游戏
    /// </summary>
    private void StartGame()
    {
        // The timer callback ends the whole session through TickTimeDwon, not just one question,
        // so problemTime is the session length. Its Tid is stored for Update, BackHall and the
        // cancels.
        isGame = true;
        _isGameOver = false;

        GameMgr.instance.SetGameCoroutine(GameStar());
        //单局结束
        timerTickID = Timer.Instance.AddScaleTimer(0, 1, rememberWordProxy.LevelBoard.problemTime, (id) =>
        {
            TickTimeDwon();
        }).Tid;
    }
    /// <summary>
    /// 新的一轮
    /// </summary>
    private void NewRound()
    {
        //摧毀現有的泡泡
        for (int i = 0; i < bubbleList.Count; i++)
        {
            // Every live bubble is stopped, exploded with the effect matching its IsColor, and
            // returned to the pool before the list is cleared.
            bubbleList[i].GetComponent<BubbleMove>().StopMove();
            ShowEffect(bubbleList[i].GetComponent<BubbleMove>().IsColor, bubbleList[i].position, bubbleList[i].rotation);
            bubbleBufferPoolContorller.Recycle(bubbleList[i].gameObject);
        }
        bubbleList.Clear();
        _isShootAnswer = false;
        // No new wave once the stars are gone; LoseStar has already sent defeat.
        if (_star <= 0)
        {
            return;
        }
        GameMgr.instance.SetGameCoroutine(GameStar());
    }

    /// <summary>
    /// 游戏开始时的特性
    /// </summary>
    /// <returns></returns>
    private IEnumerator GameStar()
    {
        // Set before the frame wait, so a correct hit during the wait can still stop this wave's
        // spawning.
        newBubbleRound = true;
        yield return new WaitForEndOfFrame();
        // Clearing makes the first GetRandomPos call refill the list with every line index, so
        // within a wave lines are used without repeats until all have been used.
        monsterPosList.Clear();
        //可以奖励
        if (rewardNum >= rememberWordProxy.LevelBoard.rewardWord)
        {
            FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("REMEMBERWORDREWARD_BG"), true);
            isReward = true;
            // Int Range excludes the maximum and rewardMax / 3 is integer division. Example:
            // rewardMax 9 gives 3 to 8 reward bubbles.
            int ranRewardMax = UnityEngine.Random.Range(rememberWordProxy.LevelBoard.rewardMax / 3, rememberWordProxy.LevelBoard.rewardMax);
            view.WordStr.text = "<color=#FFCE00FF>" + GameMgr.instance.GetLanguage("RememberWordReawrdStr") + "</color>";
            for (int i = 0; i < ranRewardMax; i++)
            {
                shootLeftOrRight = UnityEngine.Random.Range(shootLeft, shootRight);
                randomLine = GetRandomPos();
                Transform obj = null;
                obj = bubbleBufferPoolContorller.GetObject(bubbleColor.name, false).transform;
                obj.name = bubbleColor.name;
                obj.transform.localPosition = Vector3.zero;
                if (shootLeftOrRight == shootLeft)
                {
                    obj.transform.position = bubbleBirth0.position;
                }
                else
                {
                    obj.transform.position = bubbleBirth1.position;
                }
                obj.gameObject.SetActive(true);
                bubbleList.Add(obj);

                // Reward bubbles rise at half the level's upSpeed, are never the answer, and are
                // marked as colour bubbles so ShootOnBubble scores them with rewardScore.
                obj.GetComponent<BubbleMove>().SetLineMove(bubbleLineList[randomLine], bubbleBufferPoolContorller, bubbleList, rememberWordProxy.LevelBoard.highLength, rememberWordProxy.LevelBoard.upSpeed / 2, true);
                obj.GetComponent<BubbleMove>().SetIsAnswer(false, string.Empty);
                obj.GetComponent<BubbleMove>().IsColor = true;
                yield return new WaitForSeconds(rememberWordProxy.LevelBoard.monsterAppearTime);
                
            }
        }
        //不可以奖励
        else
        {
            // Normal music is restored only when the previous wave was a reward wave.
            if (isReward)
            {
                FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("REMEMBERWORD_BG"), true);
            }
            isReward = false;
            // Picks a problem index, treating problems and answers as parallel arrays. On a repeat
            // of lastRandomAnswer the index moves toward the middle; with 6 problems, a repeated 4
            // becomes 3 and a repeated 1 becomes 2.
            randomAnswer = UnityEngine.Random.Range(randomLineMin, rememberWordProxy.LevelBoard.problems.Length);
            if (lastRandomAnswer == randomAnswer)
            {
                if (randomAnswer >= rememberWordProxy.LevelBoard.problems.Length / 2)
                {
                    randomAnswer--;
                }
                else
                {
                    randomAnswer++;
                }
                lastRandomAnswer = randomAnswer;
            }
            else if (lastRandomAnswer == -1)
            {
                // lastRandomAnswer is written on the first pick and whenever a repeat is shifted;
                // other picks leave it as it was.
                lastRandomAnswer = randomAnswer;
            }

            // Chooses which spawn slot carries the correct answer. With bubbleNum 4 this is 0 to
            // 3, and the bubble spawned when i matches it gets true in SetIsAnswer.
            randomRightAnswer = UnityEngine.Random.Range(randomLineMin, rememberWordProxy.LevelBoard.bubbleNum);
            view.WordStr.text = "<color=#FFFFFFFF>" + rememberWordProxy.LevelBoard.problems[randomAnswer] + "</color>";
            for (int i = 0; i < rememberWordProxy.LevelBoard.bubbleNum; i++)
            {
                // Checked before each spawn, so a correct hit or the timer's end mid-wave leaves
                // the remaining bubbles unspawned.
                if (newBubbleRound)
                {
                    shootLeftOrRight = UnityEngine.Random.Range(shootLeft, shootRight);
                    randomCo = UnityEngine.Random.Range(randomColor, randomTransparent);
                    randomLine = GetRandomPos();
                    Transform obj = null;
                    obj = bubbleBufferPoolContorller.GetObject(bubbleTransparent.name, false).transform;
                    obj.name = bubbleTransparent.name;
                    obj.transform.localPosition = Vector3.zero;
                    if (shootLeftOrRight == shootLeft)
                    {
                        obj.transform.position = bubbleBirth0.position;
                    }
                    else
                    {
                        obj.transform.position = bubbleBirth1.position;
                    }
                    obj.gameObject.SetActive(true);
                    bubbleList.Add(obj);

                    obj.GetComponent<BubbleMove>().SetLineMove(bubbleLineList[randomLine], bubbleBufferPoolContorller, bubbleList, rememberWordProxy.LevelBoard.highLength, rememberWordProxy.LevelBoard.upSpeed, true);
                    // Every bubble of the wave receives the same answer string; only the bool
                    // marks the correct one.
                    obj.GetComponent<BubbleMove>().SetIsAnswer(randomRightAnswer == i, rememberWordProxy.LevelBoard.answers[randomAnswer]);
                    obj.GetComponent<BubbleMove>().IsColor = false;
                    yield return new WaitForSeconds(rememberWordProxy.LevelBoard.monsterAppearTime);
                }
                else
                {
                    break;
                }
                
            }
        }
        // Reached after the loop ends or breaks, and also after a reward wave.
        newBubbleRound = false;
    }

    /// <summary>
    /// 获取没有实例的位置
    /// </summary>
    /// <returns></returns>
    private int GetRandomPos()
    {
        // Draws a line index without replacement, refilling from bubbleLineList when empty.
        // Example: with [0, 2, 5] and a draw of 1, it returns 2 and leaves [0, 5]. It needs at
        // least one line, or indexing the empty list throws.
        if (monsterPosList.Count <= 0)
        {
            for (int i = 0; i < bubbleLineList.Count; i++)
            {
                monsterPosList.Add(i);
            }
        }
        waveMonsterColumn = UnityEngine.Random.Range(0, monsterPosList.Count);
        monsterNumNow = monsterPosList[waveMonsterColumn];
        monsterPosList.Remove(monsterNumNow);
        return monsterNumNow;
    }
    private void TickTimeDwon()
    {
        // Cleared first so a GameStar still spawning stops adding bubbles after the session ends.
        newBubbleRound = false;
        //摧毀現有的泡泡
        for (int i = 0; i < bubbleList.Count; i++)
        {
            bubbleList[i].GetComponent<BubbleMove>().StopMove();
            ShowEffect(bubbleList[i].GetComponent<BubbleMove>().IsColor, bubbleList[i].position, bubbleList[i].rotation);
            bubbleBufferPoolContorller.Recycle(bubbleList[i].gameObject);
        }
        bubbleList.Clear();
        // The outcome depends only on stars: any star left when time runs out is a victory.
        if (_star > 0)
        {
            Facadex.Instance.SendNotification("SHOWTIPS", BOTips.VICTORY);
        }
        else
        {
            Facadex.Instance.SendNotification("SHOWTIPS", BOTips.DEFRATED);
        }
    }
    /// <summary>
    /// 更新时间
    /// </summary>
    /// <param name="time"></param>
    private void TimeUpdate(float time)
    {
        // Example: problemTime 60 and time 15 give fill 0.75, and the fish moves to x = 0.75 × 760
        // − 420 = 150.
        fillAmount = fillAmountAll - time / rememberWordProxy.LevelBoard.problemTime;
        view.TimeImg.fillAmount = fillAmount;

        _timeFishVec.x = fillAmount * _fishAllPoi + _fishLeftPoi;
        view.TimeFishImg.transform.localPosition = _timeFishVec;
    }

    private void NewArithmeticStart()
    {
        UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("DoArithmeticNewArith"));
    }
    /// <summary>
    /// 射击到气泡
    /// </summary>
    private void ShootOnBubble(GameObject obj)
    {
        // A hit arriving when no bubbles are live clears reward progress and costs a star, unless
        // this round was already answered or was a reward wave. _isShootAnswer is set before
        // NewRound, so a second such hit does not cost another star.
        if (bubbleList.Count == 0)
        {
            rewardNum = 0;
            view.LionImg.fillAmount = (float)rewardNum / rememberWordProxy.LevelBoard.rewardWord;
            if (!_isShootAnswer && !isReward)
            {
                LoseStar();
            }
            _isShootAnswer = true;
            newBubbleRound = false;
            NewRound();
            return;
        }
        // Only bubbles still in the current wave count, and only while isGame. Recycled or stale
        // bubbles and hits after the outcome are ignored.
        if (bubbleList.Contains(obj.transform) && isGame)
        {
            // Transparent bubbles are the question bubbles. A correct one scores rightScore and
            // advances the reward bar (rewardWord 5, rewardNum 3→4, fill 0.8), then clears the
            // whole wave through NewRound.
            if (obj.name == bubbleTransparent.name)
            {
                if (obj.GetComponent<BubbleMove>().GetIsAnswer())
                {
                    FxAudioSystem.Instance.Vibrate();
                    rewardNum++;
                    view.LionImg.fillAmount = (float)rewardNum / rememberWordProxy.LevelBoard.rewardWord;
                    score += rememberWordProxy.LevelBoard.rightScore;
                    screenPos = mainCamera.GetComponent<UnityEngine.Camera>().WorldToScreenPoint(obj.transform.position);
                    ShowScore(rememberWordProxy.LevelBoard.rightScore, screenPos);
                    view.ArithmeticNumStr.text = score.ToString();

                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("DOARITHWRIAT_GREAT"));
                    _isShootAnswer = true;
                    newBubbleRound = false;
                    UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("DoArithmeticRightArith"));
                    NewRound();
                }
                else
                {
                    // A wrong answer costs a star and removes only that bubble; the rest stay, so
                    // the player can keep trying until stars or time run out.
                    FxAudioSystem.Instance.Vibrate();
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("DOARITHWRIAT_WRONG"));
                    UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("DoArithmeticWrongArith"));
                    LoseStar();
                    bubbleList.Remove(obj.transform);
                    obj.GetComponent<BubbleMove>().StopMove();
                    ShowEffect(obj.GetComponent<BubbleMove>().IsColor, obj.transform.position, obj.transform.rotation);
                    bubbleBufferPoolContorller.Recycle(obj);
                }
            }
            else
            {
                // A colour bubble belongs to a reward wave and adds rewardScore. Popping the last
                // one resets rewardNum, so the next GameStar builds a normal question wave.
                FxAudioSystem.Instance.Vibrate();
                score += rememberWordProxy.LevelBoard.rewardScore;
                view.ArithmeticNumStr.text = score.ToString();
                screenPos = mainCamera.GetComponent<UnityEngine.Camera>().WorldToScreenPoint(obj.transform.position);
                ShowScore(rememberWordProxy.LevelBoard.rewardScore, screenPos);
                bubbleList.Remove(obj.transform);
                obj.GetComponent<BubbleMove>().StopMove();
                ShowEffect(obj.GetComponent<BubbleMove>().IsColor, obj.transform.position, obj.transform.rotation);
                bubbleBufferPoolContorller.Recycle(obj);
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("REWARD_EFFECT"));
                if (bubbleList.Count == 0)
                {
                    rewardNum = 0;
                    view.LionImg.fillAmount = (float)rewardNum / rememberWordProxy.LevelBoard.rewardWord;
                    newBubbleRound = false;
                    NewRound();
                }
            }
        }
    }

    /// <summary>
    /// 播放对应特效
    /// </summary>
    private void ShowEffect(bool isColor, Vector3 pos, Quaternion rot)
    {
        // GetObject is keyed by the template's name. The effect is given the pool through
        // BubbleBoomEffect.SetEffectUnable, and the component uses it with the effect afterwards.
        if (isColor)
        {
            var effect = effectPoolContorller.GetObject(boomEffectColor.name,false,true);
            effect.transform.position = pos;
            effect.transform.rotation = rot;
            effect.SetActive(true);
            effect.GetComponent<ParticleSystem>().Play();
            effect.gameObject.GetComponent<BubbleBoomEffect>().SetEffectUnable(effectPoolContorller);
        }
        else
        {
            var effect = effectPoolContorller.GetObject(boomEffectTransparent.name, false, true);
            effect.transform.position = pos;
            effect.transform.rotation = rot;
            effect.SetActive(true);
            effect.GetComponent<ParticleSystem>().Play();
            effect.gameObject.GetComponent<BubbleBoomEffect>().SetEffectUnable(effectPoolContorller);
        }
    }
    /// <summary>
    /// 播放对应特效
    /// </summary>
    /// <param name="obj"></param>
    private void ShowEffectSelf(GameObject obj)
    {
        // Same as ShowEffect, but the type, position and rotation are read from the given bubble.
        if (obj.GetComponent<BubbleMove>().IsColor)
        {
            var effect = effectPoolContorller.GetObject(boomEffectColor.name,false,true);
            effect.transform.position = obj.transform.position;
            effect.transform.rotation = obj.transform.rotation;
            effect.SetActive(true);
            effect.GetComponent<ParticleSystem>().Play();
            effect.gameObject.GetComponent<BubbleBoomEffect>().SetEffectUnable(effectPoolContorller);
        }
        else
        {
            var effect = effectPoolContorller.GetObject(boomEffectTransparent.name, false, true);
            effect.transform.position = obj.transform.position;
            effect.transform.rotation = obj.transform.rotation;
            effect.SetActive(true);
            effect.GetComponent<ParticleSystem>().Play();
            effect.gameObject.GetComponent<BubbleBoomEffect>().SetEffectUnable(effectPoolContorller);
        }
    }

    /// <summary>
    /// 掉星
    /// </summary>
    private void LoseStar()
    {
        // Works only while isGame, so after an outcome no star is lost. Each call hides the icon
        // at the new count (3→2 hides view.Star[2]), and reaching 0 sends defeat.
        if (_star >= 0&&isGame)
        {
            _star--;
            view.Star[_star].SetActive(false);
            rememberWordProxy.Star = _star;
            if (_star <= 0)
            {
                Facadex.Instance.SendNotification("SHOWTIPS", BOTips.DEFRATED);
            }
        }
    }
    /// <summary>
    /// LateUpdate在所有Update函数调用后被调用,以用于调整脚本执行顺序
    /// </summary>
    public override void LateUpdate()
    {
        base.LateUpdate();
    }
    public override void FixUpdate()
    {
        base.FixUpdate();
    }

    /// <summary>
    /// 开火
    /// </summary>
    private void OnFire()
    {
        // mIsCanFire blocks shots until SetGunIsFire restores it, and isGame blocks shots after
        // the outcome.
        if (mIsCanFire && !_isShootAnswer && isGame)
        {
            mIsCanFire = false;
            GameMgr.Instance.SetGameCoroutine(SetGunOnFire());
        }
    }
    private IEnumerator SetGunOnFire()
    {
        // The shot fires after a 0.15 s animation delay and the gun re-arms 0.15 s after that, so
        // shots are at least about 0.3 s apart. Nothing here scores; scoring happens only when
        // SHOOT_ON arrives.
        mGunAmi.Play("Weapon_Handgun_Shoot");
        yield return new WaitForSeconds(0.15f);

        mGunParticle.Play();
        ray = new Ray(ARCameraController.Instance.transform.position, ARCameraController.Instance.transform.forward * 500);
        if (UnityEngine.Physics.Raycast(ray, out HitInfo))
        {
            GameObject go = HitInfo.transform.gameObject;
            // For a Practice or Bottle target, the velocity points at the target's centre and
            // scales with distance: a target 2 units away gives a speed of 20.
            if (go.tag.Equals("Practice") || go.tag.Equals("Bottle"))
            {
                mNewBullet = mBufferPoolContorller.GetObject(mBullet.name, false, true);
                mNewBullet.transform.position = mGunBulletPosition.position;
                mNewBullet.transform.rotation = mGunBulletPosition.rotation;
                mNewBullet.SetActive(true);
                mNewBullet.GetComponent<Rigidbody>().velocity = (go.transform.position - mGunBulletPosition.transform.position) * 10;
                mNewBullet.GetComponent<RememberWordShootBullet>().SetShootBullet(mBufferPoolContorller);
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("POLARSHOOTBULLET"));

                GameMgr.Instance.SetGameCoroutine(SetGunIsFire());
            }
            else
            {
                // Any other hit, or no hit, sends the bullet straight along the muzzle's forward
                // at speed 50.
                mNewBullet = mBufferPoolContorller.GetObject(mBullet.name, false, true);
                mNewBullet.transform.position = mGunBulletPosition.position;
                mNewBullet.transform.rotation = mGunBulletPosition.rotation;
                mNewBullet.SetActive(true);
                mNewBullet.GetComponent<Rigidbody>().velocity = mGunBulletPosition.transform.forward * 50;
                mNewBullet.GetComponent<RememberWordShootBullet>().SetShootBullet(mBufferPoolContorller);
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("POLARSHOOTBULLET"));

                GameMgr.Instance.SetGameCoroutine(SetGunIsFire());
            }
        }
        else
        {
            mNewBullet = mBufferPoolContorller.GetObject(mBullet.name, false, true);
            mNewBullet.transform.position = mGunBulletPosition.position;
            mNewBullet.transform.rotation = mGunBulletPosition.rotation;
            mNewBullet.SetActive(true);
            mNewBullet.GetComponent<Rigidbody>().velocity = mGunBulletPosition.transform.forward * 50;
            mNewBullet.GetComponent<RememberWordShootBullet>().SetShootBullet(mBufferPoolContorller);
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("POLARSHOOTBULLET"));
            GameMgr.Instance.SetGameCoroutine(SetGunIsFire());
        }
    }

    /// <summary>
    /// 枪回复
    /// </summary>
    /// <returns></returns>
    private IEnumerator SetGunIsFire()
    {
        yield return new WaitForSeconds(0.15f);
        mIsCanFire = true;
    }
    /// <summary>
    /// 显示得分
    /// </summary>
    /// <param name="score"></param>
    private void ShowScore(float score, Vector2 pos)
    {
        // The label is placed at the bubble's screen position, rises 180 local units over 1.3 s
        // with DOTween, and is then recycled.
        var textObj = mBufferPool.GetObject();
        textObj.transform.position = pos;
        textObj.GetComponent<Text>().text = score.ToString();
        textObj.transform.DOLocalMoveY(textObj.transform.localPosition.y + 180.0f, 1.3f).OnComplete(() =>
        {
            Recycle(textObj);
        });
    }
    /// <summary>
    /// 回收
    /// </summary>
    /// <param name="go"></param>
    private void Recycle(GameObject go)
    {
        // Resets the label to mScoreVec before it goes back to the pool.
        go.transform.transform.localPosition = mScoreVec;
        mBufferPool.Recycle(go);
    }
    public override void Update()
    {
        base.Update();
        // The ticker is looked up lazily and cached. BackCancel sets _tick to null after creating
        // a new timer, so the new ticker is picked up here; until one exists, the time bar is not
        // updated.
        if (_tick == null)
        {
            _tick = Timer.Instance.GetTickerer(timerTickID);
        }
        if (_tick == null)
        {
            return;
        }
        TimeUpdate(_tick.CurrentRemainingTime);
    }
    private void CanelDialog(bool iscanel)
    {
    }
    /// <summary>
    /// 登陆地板
    /// </summary>
    private void AttackFloor(UnityEngine.Vector3 pos)
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("POLARBULLETTRIGGER"));
    }
    /// <summary>
    /// 星星开启
    /// </summary>
    /// <returns></returns>
    private IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }

    /// <summary>
    /// 添加点击事件
    /// </summary>
    private void ButtonAddClik()
    {
        // The buttons use AddListener, which accumulates if this runs again. The trigger's onDown
        // and onUp are assigned, which replaces any earlier handler.
        view.BackBtn.onClick.AddListener(BackHall);
        view.ConfirmBtn.onClick.AddListener(BackConfirm);
        view.CancelBtn.onClick.AddListener(BackCancel);
        view.DefBtn.onClick.AddListener(() => { SceneMgr.Instance.ChangeScene("Hall"); });
        view.VicBtn.onClick.AddListener(VictoryGameOver);
        EventTriggerListener.Get(view.Trigger.gameObject).onDown = TriggerDwon;
        EventTriggerListener.Get(view.Trigger.gameObject).onUp = TriggerUp;
    }

    /// <summary>
    /// 退出大厅
    /// </summary>
    private void BackConfirm()
    {
        // The timer is cancelled before the scene change, so TickTimeDwon cannot fire during the
        // switch.
        Timer.Instance.CancelTimer(timerTickID);
        SceneMgr.Instance.ChangeScene("Hall");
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
    /// 取消
    /// </summary>
    private void BackCancel()
    {
        view.Hideback();
        Facadex.Instance.SendNotification("CANEL_DIALOG", true);
        // Once an outcome exists, closing the dialog leaves the timer and the trigger as they are.
        if (rememberWordProxy.IsVictory || rememberWordProxy.IsDefeat)
        {
            return;
        }
        // BackHall paused the round timer; it goes on with the time that was left.
        if (Timer.Instance.GetTickerer(timerTickID) == null)
        {
            _tick = null;
            timerTickID = Timer.Instance.AddScaleTimer(0, 1, _pausedTime, (id) =>
            {
                TickTimeDwon();
            }).Tid;
        }
        // Re-enables triggers that BackHall disabled while the dialog was open.
        ExternalConnectionScripts.Instance.canTrigger = true;
    }

    /// <summary>
    /// 退出大厅
    /// </summary>
    private void BackHall()
    {
        // After an outcome, the back button goes straight to the hall without showing the confirm
        // dialog.
        if (rememberWordProxy.IsVictory || rememberWordProxy.IsDefeat||rememberWordProxy.IsTAS)
        {
            Timer.Instance.CancelTimer(timerTickID);
            SceneMgr.Instance.ChangeScene("Hall");
            return;
        }
        // Otherwise it pauses play: it saves the time left, cancels the timer, shows the dialog
        // and blocks triggers until BackCancel or BackConfirm.
        Ticker tick = Timer.Instance.GetTickerer(timerTickID);
        if (tick != null)
        {
            _pausedTime = tick.CurrentRemainingTime;
            Timer.Instance.CancelTimer(timerTickID);
        }
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        view.ShowBack();
        ExternalConnectionScripts.Instance.canTrigger = false;
    }
    private void VictoryGameOver()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        // On the last level it returns to the hall and clears IsTAS. Otherwise it reloads the
        // battle scene, with NowLevel already advanced by the VICTORY branch.
        if (rememberWordProxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall");
            rememberWordProxy.IsTAS = false;
        }
        else
        {
            SceneMgr.Instance.ChangeScene("Battle_RememberWord");
        }
    }
    /// <summary>
    /// 摧毀自己
    /// </summary>
    private void DestroyAll()
    {
        // mGun was moved under the AR camera object in RegisterModel, so it is destroyed
        // explicitly here.
        UnityEngine.Object.Destroy(mGun);
    }
    public override void OnRemove()
    {
        // The flags are cleared first so that later callbacks, such as LoseStar or ShootOnBubble,
        // do nothing during teardown.
        isGame = false;
        _isGameOver = true;
        DestroyAll();
        GameMgr.Instance.GetPoolController().ClearPool();
        UIManager.Instance.ARCamera.gameObject.SetActive(true);
        GameMgr.Instance.StopGameCoroutine(SetGunOnFire());
        GameMgr.Instance.StopGameCoroutine(SetGunIsFire());
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        GameMgr.instance.StopGameCoroutine(GameStar());
        // Puts the AR camera back at the origin and turns its controller and object back on for
        // the next scene.
        ARCameraController.Instance.transform.position = Vector3.zero;
        ARCameraController.Instance.SetWebCamActive(false);
        UIManager.Instance.ARCamera.transform.transform.GetComponent<ARCameraController>().enabled = true;
        UIManager.Instance.ARCamera.gameObject.SetActive(true);
        base.OnRemove();

        // After base.OnRemove, this removes the mediator registered as REMEMBERROOM_MEDIATOR and
        // destroys the view.
        Facadex.Instance.RemoveMediator("REMEMBERROOM_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.REMEMBERWORD_VIEW);
    }
}
