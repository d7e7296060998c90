/*
 * Runs one level of an AR shooting game: the player shoots character tiles and clears an idiom by
 * picking the four tiles that spell it. The constructor fetches the proxies. InitPF then resets
 * level state, builds the scene and word grid, and either shows the guide or calls GuildClose,
 * which wires the buttons and starts the level timer. Notifications drive play: TRIGGER_PRESSED
 * fires or leaves a finished level, SHOOT_ON feeds the tile selection that IsIdiomOk checks, and
 * SHOWTIPS ends the level. Update polls the timer to fill the time bar, and BackHall and
 * BackCancel pause and resume it around the exit dialog.
 */
using DG.Tweening;
using PureMVC.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 单词消除关卡
/// </summary>
public class Battle_IdiomEliminateMediator : Mediatorx
{
    private const float _fishLeftPoi = -420;
    private const float _fishAllPoi = 760;
    private BufferPool mBufferPool;
    private Battle_IdiomEliminateView view;
    private BufferPoolContorller mBufferPoolContorller;
    private HallProxy mHallProxy;
    private IdiomEliminateProxy idiomEliminateProxy;
    private GameObject mTerrain;
    private Vector3 mScoreVec;
    private GameObject mGun;
    private Transform mGunBulletPosition;
    private Transform mBullet;
    private Transform mBulletPre;
    private Animator mGunAmi;
    private ParticleSystem mGunParticle;
    private Vector3 mGoldVec;
    private Transform mainCamera;
    private bool isGame = false;
    private bool _isGameOver = false;
    private float time = 0;
    /// <summary>
    /// Id of the current level timer in Timer. It is replaced each time a timer is created
    /// (StartGame, BackCancel), and every cancel and ticker lookup goes through it.
    /// </summary>
    public int timerTickID = 15;
    /// <summary>
    /// Ticker of the current level timer, fetched lazily in Update. BackCancel clears it so that
    /// the ticker of the resumed timer is fetched instead.
    /// </summary>
    private Ticker _tick;
    /// <summary>
    /// Remaining time saved by BackHall when it cancels the timer; BackCancel starts a new timer
    /// with this much time left.
    /// </summary>
    private float _pausedTime;
    /// <summary>
    /// Becomes true 0.65 s after a result is shown (ShowIsNotOpenStar). Until then TRIGGER_PRESSED
    /// on a finished level is ignored, so a press right at the end does not skip the result.
    /// </summary>
    private bool isNotOpen = false;
    /// <summary>
    /// Makes sure the ShowIsNotOpenStar coroutine is started only once per mediator, even if both
    /// kinds of result are sent.
    /// </summary>
    private bool isNotOpenStar = false;

    /// <summary>
    /// Idioms still available to draw from. GetIdiomModel fills it from the level's problems and
    /// removes each idiom it picks.
    /// </summary>
    private List<string> idiomAllList = new List<string>();
    /// <summary>
    /// Idioms chosen for this level; every character of each one is placed once on the grid.
    /// </summary>
    private List<string> idiomNowList = new List<string>();
    /// <summary>
    /// Grid of tile texts, with one row per chosen idiom and four columns, filled from scene
    /// children named "row/column" (1-based).
    /// </summary>
    private TextMesh[,] wordText;
    private Transform[,] wordTextTra;
    /// <summary>
    /// Tiles currently selected by hits, in hit order; once it holds four, IsIdiomOk runs.
    /// </summary>
    private List<GameObject> shootOnList = new List<GameObject>();
    private GameObject[] mMonsterObj;
    /// <summary>
    /// Codes idiom*4+char for characters not yet placed on the grid. With two idioms it starts as
    /// 0..7, and code 6 means idiom 1, character 2.
    /// </summary>
    private List<int> idiomNumAll = new List<int>();
    private int[] _problemsArray;
    private string[] wordArray;
    /// <summary>
    /// True while a four-tile selection is being checked. It blocks further selection and firing
    /// until IsIdiomOk clears it.
    /// </summary>
    private bool isOnPlus = false;
    private bool isFindAnswer = false;
    /// <summary>
    /// Number of distinct positions of the idiom under test that the selection covers; 4 means a
    /// full match.
    /// </summary>
    private int isFindInt = 0;
    /// <summary>
    /// Number of idioms cleared so far; reaching LevelBoard.idiomNum wins the level.
    /// </summary>
    private int hasFindInt = 0;
    /// <summary>
    /// Marks which of the four positions of the idiom under test are already covered, so each
    /// position counts only once.
    /// </summary>
    private int[] hasFindNum = new int[4];
    private string isIdionTextStr = string.Empty;
    private int strIndex = -1;
    private List<int> monsterPosList = new List<int>();
    private int monsterNumNow;
    private int waveMonsterColumn;
    private float fillAmount;
    private float fillAmountAll = 1f;
    private bool _isShootAnswer;
    private float score;
    private Vector3 _timeFishVec = new Vector3(0, 5.9f, 0);
    private Vector3 directionVector;
    private float directionLength = 0;
    private GameObject mNewBullet;
    private Ray ray;
    private RaycastHit HitInfo;
    private RaycastHit[] hits;
    private Vector2 screenPos = new Vector2(0f, 0f);
    /// <summary>
    /// Star rating for the result. OnIdiomSuccess sets it from the remaining time and LoseStar
    /// lowers it.
    /// </summary>
    private int _star = 3;

    public Battle_IdiomEliminateMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        // The proxies are fetched before InitPF because InitPF and the methods it calls read both
        // of them.
        view = obj as Battle_IdiomEliminateView;
        idiomEliminateProxy = Facadex.Instance.RetrieveProxy("IDIOMELIMINATE_PROXY") as IdiomEliminateProxy;
        mHallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        InitPF();
    }

    /// <summary>
    /// Cooldown flag for the gun: OnFire clears it and SetGunIsFire sets it again.
    /// </summary>
    private bool mIsCanFire = true;

    private Ray mRay = new Ray();
    /// <summary>
    /// 初始化
    /// </summary>
    private void InitPF()
    {
        // The result flags are cleared first, because HandleNotification and BackHall read them to
        // tell a running level from a finished one.
        idiomEliminateProxy.IsVictory = false;
        idiomEliminateProxy.IsTAS = false;
        idiomEliminateProxy.IsDefeat = false;

        ARCameraController.Instance.SetWebCamActive(false);

        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("REMEMBERWORD_BG"), true);

        view.FirePointImage.SetActive(idiomEliminateProxy.LevelBoard.isShowPoint);

        view.LevelText = idiomEliminateProxy.NowLevel;

        time = 0;

        idiomEliminateProxy.Star = 2;

        isGame = false;

        _isGameOver = false;

        RegisterModel();
        // When the guide is shown, the game does not start here. It starts when the "Guild_CLOSE"
        // notification reaches HandleNotification, which calls GuildClose.
        if (idiomEliminateProxy.LevelBoard.isShowGuild)
        {
            GuildProxy _guildProxy = Facadex.Instance.RetrieveProxy("GUILD_PROXY") as GuildProxy;
            _guildProxy.NowGame = idiomEliminateProxy.LevelBoard.isShowGuildPosition;
            UIManager.Instance.ShowUI(UIViewID.GUILD_VIEW);
        }
        else
        {
            GuildClose();
        }
    }

    /// <summary>
    /// 初始化场景模型
    /// </summary>
    private void RegisterModel()
    {
        mTerrain = SceneMgr.Instance.SceneNow;
        // Turns the lawn by the camera's current yaw, so the playfield is laid out around the
        // direction the player faces when the level loads.
        mTerrain.transform.Find("LawnScene").Rotate(0, ARCameraController.Instance.transform.eulerAngles.y, 0);
        mGun = mTerrain.transform.Find("Weapon/Gun").gameObject;
        // The gun is reparented under the AR camera object with worldPositionStays false, so it
        // keeps its local offset and follows the view. For this reason OnRemove destroys it
        // explicitly.
        mGun.transform.SetParent(ARCameraController.Instance.GetFlowARCameraObj(), false);
        mGun.SetActive(true);
        mGunBulletPosition = mGun.transform.Find("ShootPoint/Cube");
        mGunAmi = mGun.GetComponent<Animator>();
        // Pool of three score labels cloned from the view's GetScore text, used by ShowScore.
        mBufferPool = new BufferPool(view.GetScore.gameObject, view.GetScore.transform.parent, 3);
        mGunParticle = mGun.transform.Find("ShootPoint/Cube/MuzzleFlash_Pistol_DoArithmetic").GetComponent<ParticleSystem>();
        mainCamera = ARCameraController.Instance.transform;
        mBullet = mTerrain.transform.Find("Weapon/Bullet");
        mBulletPre = mTerrain.transform.Find("Pool");
        mBufferPoolContorller = new BufferPoolContorller(mBulletPre);
        // The scene's bullet object is registered under the "Pool" transform as the pooled
        // template; SetGunOnFire takes bullets by mBullet.name.
        mBufferPoolContorller.RegisterNoInstantiate(mBullet.gameObject, 0, false);

        GetIdiomModel();
    }

    private void GetIdiomModel()
    {
        for (int i = 0; i < idiomEliminateProxy.LevelBoard.problems.Length; i++)
        {
            idiomAllList.Add(idiomEliminateProxy.LevelBoard.problems[i]);
        }
        // Draws idiomNum distinct idioms at random without replacement, so problems must hold at
        // least idiomNum entries. For each drawn idiom it adds the four codes i*4+j to
        // idiomNumAll.
        for (int i = 0; i < idiomEliminateProxy.LevelBoard.idiomNum; i++)
        {
            int _num = UnityEngine.Random.Range(0, idiomAllList.Count);
            idiomNowList.Add(idiomAllList[_num]);
            idiomAllList.RemoveAt(_num);

            for (int j = 0; j < 4; j++)
            {
                idiomNumAll.Add(i * 4 + j);
            }
        }

        Transform _pos = mTerrain.transform.Find("LawnScene/LawnScene/IdiomEliminate");
        string _str = string.Empty;
        string _strTra = string.Empty;
        wordText = new TextMesh[idiomEliminateProxy.LevelBoard.idiomNum, 4];
        wordTextTra = new Transform[idiomEliminateProxy.LevelBoard.idiomNum, 4];
        // Fills each grid cell with a random unplaced code, so every character of every chosen
        // idiom appears exactly once, in shuffled order. For example, code 6 gives _idiomInt 1 and
        // _idiomIntChar 2, the third character of the second idiom. Each idiom is treated as four
        // characters long.
        for (int i = 1; i <= idiomEliminateProxy.LevelBoard.idiomNum; i++)
        {
            for (int j = 1; j <= 4; j++)
            {
                _str = i + "/" + j + "/WordStr";
                wordText[i - 1, j - 1] = _pos.Find(_str).GetComponent<TextMesh>();
                wordText[i - 1, j - 1].transform.parent.parent.gameObject.SetActive(true);
                _strTra = i + "/" + j;
                wordTextTra[i - 1, j - 1] = _pos.Find(_strTra).transform;
                int _num = UnityEngine.Random.Range(0, idiomNumAll.Count);
                int _idiomInt = idiomNumAll[_num] / 4;
                int _idiomIntChar = idiomNumAll[_num] % 4;
                wordText[i - 1, j - 1].text = idiomNowList[_idiomInt][_idiomIntChar] + "";
                // The tile's IdiomEliminateWord keeps its idiom index, character index and text;
                // IsIdiomOk reads only TextStr.
                wordTextTra[i - 1, j - 1].GetComponent<IdiomEliminateWord>().Rank = _idiomInt;
                wordTextTra[i - 1, j - 1].GetComponent<IdiomEliminateWord>().RankSelf = _idiomIntChar;
                wordTextTra[i - 1, j - 1].GetComponent<IdiomEliminateWord>().isFirstEnter = false;
                wordTextTra[i - 1, j - 1].GetComponent<IdiomEliminateWord>().TextStr =
                    wordText[i - 1, j - 1].text;

                // Removing each used code makes the grid a permutation of all the codes.
                idiomNumAll.RemoveAt(_num);
            }
        }
    }

    /// <summary>
    /// Tests the four selected tiles against each chosen idiom by character text, then either
    /// clears a matched idiom or releases the selection. Either way shootOnList ends empty and
    /// isOnPlus false, which reopens selection and firing.
    /// </summary>
    private void IsIdiomOk()
    {
        for (int i = 0; i < idiomNowList.Count; i++)
        {
            isFindInt = 0;
            hasFindNum = new int[4];
            for (int j = 0; j < shootOnList.Count; j++)
            {
                strIndex = -1;
                isIdionTextStr = shootOnList[j].GetComponent<IdiomEliminateWord>().TextStr;

                // Each selected character marks its first and last position in the idiom, and only
                // a newly marked position adds to isFindInt. For idiom "ABCA" with A, B, C, A
                // selected, A marks 0 and 3, B marks 1 and C marks 2, so isFindInt reaches 4 and
                // the idiom matches.
                if (idiomNowList[i].Contains(isIdionTextStr))
                {
                    if (idiomNowList[i].IndexOf(isIdionTextStr) > -1)
                    {
                        strIndex = idiomNowList[i].IndexOf(isIdionTextStr);
                        if (hasFindNum[strIndex] == 0)
                        {
                            hasFindNum[strIndex] = 1;
                            isFindInt += 1;
                        }
                    }
                    if (idiomNowList[i].LastIndexOf(isIdionTextStr) > -1)
                    {
                        strIndex = idiomNowList[i].LastIndexOf(isIdionTextStr);
                        if (hasFindNum[strIndex] == 0)
                        {
                            hasFindNum[strIndex] = 1;
                            isFindInt += 1;
                        }
                    }
                }
            }
            // A match hides the selected tiles and empties the list, so the recolouring loop below
            // does nothing. The break stops checking further idioms, and clearing the last idiom
            // calls OnIdiomSuccess.
            if (isFindInt >= 4)
            {
                for (int k = 0; k < shootOnList.Count; k++)
                {
                    shootOnList[k].SetActive(false);
                }

                shootOnList.Clear();
                hasFindInt++;
                if (hasFindInt >= idiomEliminateProxy.LevelBoard.idiomNum)
                    OnIdiomSuccess();
                break;
            }
        }

        // Without a match, the tiles get back their unselected colour, the same colour
        // ShootOnBubble uses when a tile is deselected.
        for (int i = 0; i < shootOnList.Count; i++)
        {
            shootOnList[i].GetComponent<MeshRenderer>().material.color = new Color(88f / 255, 194f / 255, 221f / 255);
        }

        shootOnList.Clear();
        isOnPlus = false;
    }

    /// <summary>
    /// Grades the win by the time left against LevelBoard.starTime: at least starTime[1] gives 3
    /// stars, at least starTime[0] gives 2, and any time above zero gives 1. With starTime {20,
    /// 40}, 45 left gives 3, 30 gives 2 and 10 gives 1. With no time left, _star keeps its current
    /// value. The rating is stored in the proxy before VICTORY is sent.
    /// </summary>
    private void OnIdiomSuccess()
    {
        if (_tick.CurrentRemainingTime >= idiomEliminateProxy.LevelBoard.starTime[1])
        {
            _star = 3;
        }
        else if (_tick.CurrentRemainingTime >= idiomEliminateProxy.LevelBoard.starTime[0] && _tick.CurrentRemainingTime < idiomEliminateProxy.LevelBoard.starTime[1])
        {
            _star = 2;
        }
        else if (_tick.CurrentRemainingTime > 0 && _tick.CurrentRemainingTime < idiomEliminateProxy.LevelBoard.starTime[0])
        {
            _star = 1;
        }

        idiomEliminateProxy.Star = _star;

        Facadex.Instance.SendNotification("SHOWTIPS", BOTips.VICTORY);
    }

    /// <summary>
    /// 引导关闭
    /// </summary>
    private void GuildClose()
    {
        // This is the single entry into play, reached from InitPF or from the Guild_CLOSE
        // notification. The buttons are wired before StartGame creates the level timer.
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, false);
        ButtonAddClik();
        StartGame();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add("SHOWTIPS");
        list.Add("TRIGGER_PRESSED");
        list.Add("Guild_CLOSE");
        list.Add("CANEL_DIALOG");
        list.Add("DOARIMONSTER_DEAD");
        list.Add("SHOOT_ON");
        list.Add("REMEMBERWORDEFFECT");
        return list;
    }

    /// <summary>
    /// 消息处理
    /// </summary>
    /// <param name="notification"></param>
    public override void HandleNotification(PureMVC.Interfaces.INotification notification)
    {
        switch (notification.Name)
        {
            case "SHOWTIPS":
                // Victory and defeat both cancel the level timer and set isGame false, which
                // OnFire and LoseStar check, before the tips view is shown.
                if ((BOTips)notification.Body == BOTips.VICTORY)
                {
                    Timer.Instance.CancelTimer(timerTickID);
                    isGame = false;
                    _isGameOver = true;
                    idiomEliminateProxy.IsVictory = true;
                    // Moves to the next level while one exists. After the last level IsTAS is set
                    // instead, which makes VictoryGameOver return to the hall rather than reload.
                    if (idiomEliminateProxy.NowLevel < idiomEliminateProxy.ListLevelBoard.Count)
                    {
                        idiomEliminateProxy.NowLevel++;
                    }
                    else
                    {
                        idiomEliminateProxy.IsTAS = true;
                    }

                    // When the new level is above the highest level unlocked for this game type,
                    // that value is raised and written to player prefs.
                    if (idiomEliminateProxy.NowLevel > mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType])
                    {
                        mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType] = idiomEliminateProxy.NowLevel;
                        mHallProxy.RecordPlayerPrefs(mHallProxy.gameType);
                        mHallProxy.SavePlayerPrefs("IDIOMELIMINATE_LU_LEVEL");
                    }

                    // Starts the 0.65 s delay that lets the trigger act on the result;
                    // isNotOpenStar limits it to one run.
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }

                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_VICTORY"));
                }
                else if ((BOTips)notification.Body == BOTips.DEFRATED)
                {
                    Timer.Instance.CancelTimer(timerTickID);
                    isGame = false;
                    _isGameOver = true;
                    idiomEliminateProxy.IsDefeat = true;

                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_DEFEATED"));

                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }
                }
                view.ShowTips((BOTips)notification.Body);
                break;
            case "TRIGGER_PRESSED":
                // Once a result is shown, the trigger navigates instead of firing: a win leads to
                // VictoryGameOver and a defeat leads to the hall, and neither happens until
                // isNotOpen is set.
                if (idiomEliminateProxy.IsTAS || idiomEliminateProxy.IsVictory)
                {
                    if (isNotOpen)
                        VictoryGameOver();
                }
                else if (idiomEliminateProxy.IsDefeat)
                {
                    if (isNotOpen)
                        SceneMgr.Instance.ChangeScene("Hall");
                }
                else
                {
                    OnFire();
                }
                break;
            case "Guild_CLOSE":
                GuildClose();
                break;
            case "CANEL_DIALOG":
                CanelDialog((bool)notification.Body);
                break;
            case "SHOOT_ON":
                ShootOnBubble((GameObject)notification.Body);
                break;
        }
    }

    private void StartGame()
    {
        isGame = true;
        _isGameOver = false;
        GameMgr.instance.SetGameCoroutine(GameStar());

        // Creates the level timer for LevelBoard.problemTime, whose callback reports defeat
        // through TickTimeDwon. The returned id replaces timerTickID, so Update, BackHall and the
        // result handlers act on this timer.
        timerTickID = Timer.Instance.AddScaleTimer(0, 1, idiomEliminateProxy.LevelBoard.problemTime, (id) =>
        {
            TickTimeDwon();
        }).Tid;
    }

    private void NewRound()
    {
    }

    private IEnumerator GameStar()
    {
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// 得到随机点
    /// </summary>
    private int GetRandomPos()
    {
        // Draws a random entry from monsterPosList and removes it, so repeated calls return each
        // entry once; the list must not be empty.
        waveMonsterColumn = UnityEngine.Random.Range(0, monsterPosList.Count);
        monsterNumNow = monsterPosList[waveMonsterColumn];
        monsterPosList.Remove(monsterNumNow);

        return monsterNumNow;
    }

    /// <summary>
    /// 时间到
    /// </summary>
    private void TickTimeDwon()
    {
        // Running out of time is reported as a defeat through the same SHOWTIPS path as any other
        // result.
        Facadex.Instance.SendNotification("SHOWTIPS", BOTips.DEFRATED);
    }

    /// <summary>
    /// 时间层
    /// </summary>
    /// <param name="time"></param>
    private void TimeUpdate(float time)
    {
        // Fraction of the full level time still left; 15 left out of 60 gives a fill of 0.25.
        // After a pause and resume the denominator stays problemTime, so the bar continues from
        // where it stopped.
        fillAmount = time / idiomEliminateProxy.LevelBoard.problemTime;
        view.TimeImg.fillAmount = fillAmount;
    }

    private void NewArithmeticStart()
    {
        UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("DoArithmeticNewArith"));
    }

    private void ShootOnBubble(GameObject obj)
    {
        // Hits are ignored while a four-tile check is running.
        if (!isOnPlus)
        {
            // Hitting a selected tile again deselects it and restores its colour; hitting a new
            // tile adds it and darkens it.
            if (shootOnList.Contains(obj))
            {
                obj.GetComponent<MeshRenderer>().material.color = new Color(88f / 255, 194f / 255, 221f / 255);
                shootOnList.Remove(obj);
            }
            else
            {
                shootOnList.Add(obj);
                obj.GetComponent<MeshRenderer>().material.color = new Color(59f / 255, 66f / 255, 71f / 255);
                // The fourth tile locks the selection and runs the check at once.
                if (shootOnList.Count >= 4)
                {
                    isOnPlus = true;
                    IsIdiomOk();
                }
            }
        }
    }

    private void ShowEffect(bool isColor)
    {
    }

    /// <summary>
    /// 星星减少
    /// </summary>
    private void LoseStar()
    {
        // Each call drops one star while the game runs, and reaching zero sends a defeat. Starting
        // from 3, the third call ends the level.
        if (_star >= 0 && isGame)
        {
            _star--;
            idiomEliminateProxy.Star = _star;

            if (_star <= 0)
            {
                Facadex.Instance.SendNotification("SHOWTIPS", BOTips.DEFRATED);
            }
        }
    }

    /// <summary>
    /// 晚更新
    /// </summary>
    public override void LateUpdate()
    {
        base.LateUpdate();
    }

    /// <summary>
    /// 物理更新
    /// </summary>
    public override void FixUpdate()
    {
        base.FixUpdate();
    }

    /// <summary>
    /// 发射
    /// </summary>
    private void OnFire()
    {
        // Fires only when the gun is re-armed, the game is running and no selection check is
        // pending. Clearing mIsCanFire first makes presses during the shot do nothing.
        if (mIsCanFire && !_isShootAnswer && isGame && !isOnPlus)
        {
            mIsCanFire = false;
            GameMgr.Instance.SetGameCoroutine(SetGunOnFire());
        }
    }

    /// <summary>
    /// 射击协程
    /// </summary>
    /// <returns></returns>
    private IEnumerator SetGunOnFire()
    {
        mGunAmi.Play("Weapon_Handgun_Shoot");
        // The shot follows the recoil animation after 0.15 s. Together with the 0.15 s in
        // SetGunIsFire, the gun can fire about every 0.3 s.
        yield return new WaitForSeconds(0.15f);
        mGunParticle.Play();

        // Aims along the camera's forward direction rather than the gun's, so the bullet goes
        // where the centre of the view points.
        ray = new Ray(ARCameraController.Instance.transform.position, ARCameraController.Instance.transform.forward * 10);

        if (Physics.Raycast(ray, out HitInfo))
        {
            GameObject go = HitInfo.transform.gameObject;
            // On a floor or word hit, the bullet flies from the muzzle toward the hit point with
            // ten times the offset as its velocity, so farther targets get faster bullets: a point
            // 2 units away gives speed 20.
            if (go.tag.Equals("Floor") || go.tag.Equals("Word"))
            {
                mNewBullet = mBufferPoolContorller.GetObject(mBullet.name, false, true);
                mNewBullet.transform.position = mGunBulletPosition.position;
                mNewBullet.transform.rotation = mGunBulletPosition.rotation;
                mNewBullet.SetActive(true);
                mNewBullet.GetComponent<Rigidbody>().velocity = (HitInfo.point - mGunBulletPosition.transform.position) * 10f;
                // The bullet receives the pool controller it was taken from.
                mNewBullet.GetComponent<IdiomEliminateShootBullet>().SetShootBullet(mBufferPoolContorller);

                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("POLARSHOOTBULLET"));

                GameMgr.Instance.SetGameCoroutine(SetGunIsFire());
            }
            else
            {
                // Any other hit, like no hit at all below, sends the bullet straight along the
                // muzzle's forward direction at speed 50.
                mNewBullet = mBufferPoolContorller.GetObject(mBullet.name, false, true);
                mNewBullet.transform.position = mGunBulletPosition.position;
                mNewBullet.transform.rotation = mGunBulletPosition.rotation;
                mNewBullet.SetActive(true);
                mNewBullet.GetComponent<Rigidbody>().velocity = mGunBulletPosition.transform.forward * 50f;
                mNewBullet.GetComponent<IdiomEliminateShootBullet>().SetShootBullet(mBufferPoolContorller);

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
            mNewBullet.GetComponent<Rigidbody>().velocity = mGunBulletPosition.transform.forward * 50f;
            mNewBullet.GetComponent<IdiomEliminateShootBullet>().SetShootBullet(mBufferPoolContorller);

            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("POLARSHOOTBULLET"));

            GameMgr.Instance.SetGameCoroutine(SetGunIsFire());
        }
    }

    private IEnumerator SetGunIsFire()
    {
        // Re-arms the gun 0.15 s after the shot.
        yield return new WaitForSeconds(0.15f);
        mIsCanFire = true;
    }

    /// <summary>
    /// 显示得分详情
    /// </summary>
    /// <param name="score">得分</param>
    /// <param name="pos">位置</param>
    private void ShowScore(float score, Vector2 pos)
    {
        // Takes a label from the score pool, shows the value at pos, floats it up 180 units over
        // 1.3 s and then hands it to Recycle.
        GameObject textObj = mBufferPool.GetObject();
        textObj.transform.position = pos;
        textObj.GetComponent<Text>().text = score.ToString();
        textObj.transform.DOLocalMoveY(textObj.transform.localPosition.y + 180f, 1.3f).OnComplete(() => { Recycle(textObj); });

    }

    private void Recycle(GameObject go)
    {
        // The label is reset to mScoreVec before it returns to the pool, so its next use starts
        // from that position.
        go.transform.transform.localPosition = mScoreVec;
        mBufferPool.Recycle(go);
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public override void Update()
    {
        base.Update();
        // The ticker is looked up lazily because the timer is created only when the game starts,
        // after any guide closes, and is replaced when BackCancel resumes. Until a ticker exists,
        // the time bar is not updated.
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

    /// <summary>
    /// 关闭对话框
    /// </summary>
    /// <param name="iscanel"></param>
    private void CanelDialog(bool iscanel)
    {
    }

    private void AttackFloor(Vector3 pos)
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("POLARBULLETTRIGGER"));
    }

    /// <summary>
    /// 显示
    /// </summary>
    /// <returns></returns>
    private IEnumerator ShowIsNotOpenStar()
    {
        // The delay keeps a trigger press made just as the level ends from also acting on the
        // result.
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }

    /// <summary>
    /// 添加按钮事件
    /// </summary>
    private void ButtonAddClik()
    {
        view.BackBtn.onClick.AddListener(BackHall);
        view.ConfirmBtn.onClick.AddListener(BackConfirm);
        view.CancelBtn.onClick.AddListener(BackCancel);
        view.DefBtn.onClick.AddListener(delegate ()
        {
            SceneMgr.Instance.ChangeScene("Hall");
        });
        view.VicBtn.onClick.AddListener(VictoryGameOver);
        // Trigger presses are turned into notifications, so HandleNotification decides from the
        // game state whether to fire or navigate.
        EventTriggerListener.Get(view.Trigger.gameObject).onDown = TriggerDwon;
        EventTriggerListener.Get(view.Trigger.gameObject).onUp = TriggerUp;
    }

    /// <summary>
    /// 确认按钮
    /// </summary>
    private void BackConfirm()
    {
        Timer.Instance.CancelTimer(timerTickID);
        SceneMgr.Instance.ChangeScene("Hall");
    }

    /// <summary>
    /// 扳机按下
    /// </summary>
    private void TriggerDwon()
    {
        Facadex.Instance.SendNotification("TRIGGER_PRESSED");
    }

    /// <summary>
    /// 扳机抬起
    /// </summary>
    private void TriggerUp()
    {
        Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
    }

    /// <summary>
    /// 取消按钮
    /// </summary>
    private void BackCancel()
    {
        // Closes the dialog and sends CANEL_DIALOG, which this mediator handles with the empty
        // CanelDialog.
        view.Hideback();
        Facadex.Instance.SendNotification("CANEL_DIALOG", true);
        // A level that is already won or lost has no timer to resume.
        if (idiomEliminateProxy.IsVictory || idiomEliminateProxy.IsDefeat)
        {
            return;
        }
        // BackHall paused the level timer; it goes on with the time that was left.
        if (Timer.Instance.GetTickerer(timerTickID) == null)
        {
            // _tick is cleared so Update picks up the new ticker instead of the cancelled one.
            // Because of the null check, a timer that still exists is left as it is.
            _tick = null;
            timerTickID = Timer.Instance.AddScaleTimer(0, 1, _pausedTime, (id) =>
            {
                TickTimeDwon();
            }).Tid;
        }
        // Re-enables the trigger that BackHall disabled.
        ExternalConnectionScripts.Instance.canTrigger = true;
    }

    /// <summary>
    /// 返回主场景
    /// </summary>
    private void BackHall()
    {
        // After a result, the back button leaves at once; during play it pauses the level and asks
        // for confirmation.
        if (idiomEliminateProxy.IsVictory || idiomEliminateProxy.IsDefeat || idiomEliminateProxy.IsTAS)
        {
            Timer.Instance.CancelTimer(timerTickID);
            SceneMgr.Instance.ChangeScene("Hall");
        }
        else
        {
            // The timer is paused before the confirm dialog shows, and the trigger is disabled
            // while it is open.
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
    }

    /// <summary>
    /// 重新开始或者回主场景 成功或失败调用
    /// </summary>
    private void VictoryGameOver()
    {
        // After the final level (IsTAS), it returns to the hall and clears the flag. Otherwise it
        // reloads this battle scene, with NowLevel already advanced by the victory handler.
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        if (idiomEliminateProxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall");
            idiomEliminateProxy.IsTAS = false;
        }
        else
        {
            SceneMgr.Instance.ChangeScene("Battle_IdiomEliminate");
        }
    }

    /// <summary>
    /// 摧毁场景 游戏对象
    /// </summary>
    private void DestroyAll()
    {
        GameObject.Destroy(mGun);
    }

    /// <summary>
    /// 移除销毁
    /// </summary>
    public override void OnRemove()
    {
        // Stops the game first, so LoseStar and OnFire do nothing afterwards. It then destroys the
        // gun kept under the AR camera, clears the shared pool, restores the AR camera and its
        // controller, and finally unregisters this mediator and destroys its view.
        isGame = false;
        _isGameOver = true;
        DestroyAll();
        GameMgr.Instance.GetPoolController().ClearPool();
        UIManager.Instance.ARCamera.gameObject.SetActive(true);
        GameMgr.Instance.StopGameCoroutine(SetGunOnFire());
        GameMgr.Instance.StopGameCoroutine(SetGunIsFire());
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        GameMgr.instance.StopGameCoroutine(GameStar());
        // Resets the shared AR camera to the origin and turns its webcam off.
        ARCameraController.Instance.transform.position = Vector3.zero;
        ARCameraController.Instance.SetWebCamActive(false);
        UIManager.Instance.ARCamera.gameObject.transform.GetComponent<ARCameraController>().enabled = true;
        UIManager.Instance.ARCamera.gameObject.SetActive(true);
        base.OnRemove();
        Facadex.Instance.RemoveMediator("IDIOMELIMINATE_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.IDIOMELIMINATE_VIEW);
    }
}
