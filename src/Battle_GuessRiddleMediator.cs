/*
 * Runs one round of the riddle shooting game in an AR scene. The constructor resets state through
 * InitPF and RegisterModel, then either waits for the "Guild_CLOSE" notification or calls
 * GuildClose at once, which wires the buttons and calls StartGame to spawn fish and arm the gun.
 * "TRIGGER_PRESSED" fires the single pooled bullet, and "SHOOT_ON" hands the hit fish to
 * ShootOnBubble, which spends one of m_AnswerNum, takes a star on a wrong hit, replaces the fish
 * and re-arms the gun after an animation and the weaponCD delay. "SHOWTIPS" ends the round,
 * updates level progress in the proxies and, 0.65 s later, lets the trigger leave the scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using PureMVC.Interfaces;
using PureMVC.Patterns;

using UnityEngine;

using DG.Tweening;

using UnityEngine.UI;
using System.Collections;

/// <summary>
///   <para>PVM的Mediator</para>
/// </summary>
public class Battle_GuessRiddleMediator : Mediatorx
{
    /// <summary>
    ///   <para>获取View</para>
    /// </summary>
    private readonly Battle_GuessRiddleView m_View;
    /// <summary>
    /// Looked up by name in the constructor before InitPF runs; holds the highest level unlocked
    /// per game type, which a win can raise.
    /// </summary>
    private readonly HallProxy m_HallProxy;
    /// <summary>
    /// Shared round state: the current level and its LevelBoard settings, plus the IsVictory,
    /// IsDefeat and IsTAS flags that decide what trigger presses and the back button do.
    /// </summary>
    private readonly GuessRiddleProxy m_GuessRiddleProxy;

    //BufferPoolContorller
    private BufferPoolContorller m_BufferPoolContorller;
    /// <summary>
    /// Pool of score text objects cloned from the view's score label, three prepared; ShowScore
    /// takes from it and Recycle returns to it.
    /// </summary>
    private BufferPool m_BufferPool;
    /// <summary>
    /// Fish pool keyed by template name; Generate registers the templates under Prefab/Fish, every
    /// fish spawned comes from it, and a hit fish goes back to it.
    /// </summary>
    private BufferPoolContorller m_FishBufferPoolContorller;
    private Transform m_FishBufferPoolPre;
    /// <summary>
    ///   <para>发射子弹（弹珠）位置坐标</para>
    /// </summary>
    private Transform mGunBulletPosition;
    /// <summary>
    ///   <para>子弹预制</para>
    /// </summary>
    private Transform mBullet;
    /// <summary>
    /// Copied from the bullet template's pose in RegisterModel; the live bullet is instead placed
    /// at the gun each time it is armed or fired.
    /// </summary>
    private Vector3 m_BulletPos = new Vector3(0, 0, 0);
    private Quaternion m_BulletRotation = new Quaternion(0, 0, 0, 0);
    private Transform mBulletPre;
    private Transform mainCamera;
    private Transform m_FishPrefabParent;

    /// <summary>
    /// Root of the current scene, taken from SceneMgr.SceneNow; every object RegisterModel looks up
    /// is found under it.
    /// </summary>
    private GameObject m_Terrain;
    /// <summary>
    ///   <para>枪模型</para>
    /// </summary>
    private GameObject mGun;
    private Vector3 mScoreVec;
    private Vector3 mGoldVec;
    /// <summary>
    ///   <para>我的鱼</para>
    /// </summary>
    private List<RiddleFishController> m_RiddleFishController = new List<RiddleFishController>();
    /// <summary>
    /// Fish currently swimming, riddle fish and decoys alike; a hit fish is taken out before it
    /// goes back to the pool.
    /// </summary>
    private List<GameObject> m_RiddleFishObjList;
    /// <summary>
    /// Holds RemovalRecyclingRoad, the spline each newly spawned fish is given; ShootOnBubble sets
    /// it to the hit fish's spline so the replacement swims the same path.
    /// </summary>
    private RiddleFishSwimRoute fishSwimRoute;
    /// <summary>
    ///   <para>是否正在游戏中</para>
    /// </summary>
    private bool isGame = false;
    /// <summary>
    /// Set once a result is announced; ShootOnBubble checks it after LoseStar so a hit that ends in
    /// a loss does not also report a win.
    /// </summary>
    private bool _isGameOver = false;
    private float time = 0;
    //关卡结束NotOpenHintView
    private bool isNotOpen = false;
    /// <summary>
    /// Makes sure the ShowIsNotOpenStar delay starts once per round, whichever result arrives
    /// first.
    /// </summary>
    private bool isNotOpenStar = false;

    private int[] _problemsArray;

    /// <summary>
    /// Indices into fishNames still due to be asked, repeats allowed; Generate fills it to
    /// m_AnswerNum entries and every riddle chosen takes one out.
    /// </summary>
    List<int> m_AnswerList = new List<int>();
    private GameObject[] m_FishObj;
    /// <summary>
    /// Fish name that answers the current riddle; a hit counts as right when the hit object's name
    /// equals it.
    /// </summary>
    private string m_RightAnswerStr = string.Empty;
    private Vector2 screenPos = new Vector2(0, 0);
    private Vector3 normalScale = new Vector3(1f, 1f, 1f);
    /// <summary>
    /// Hits left in the round; right and wrong hits both subtract one, and reaching zero ends the
    /// round.
    /// </summary>
    private int m_AnswerNum = 0;
    /// <summary>
    /// Which pass of Generate's spawning loop sets the first riddle, from 0 to fishNum - 2.
    /// </summary>
    private int m_RightAnswerInt = 0;
    /// <summary>
    /// Stars left, starting at 3 to match the proxy's Star reset in InitPF.
    /// </summary>
    private int _star = 3;
    private bool _isShootAnswer = false;

    /// <summary>
    /// Slot in m_View.FishImg that SetFishImage last showed, hidden again by SetGunIsFireOn.
    /// </summary>
    private int m_RightImg;
    /// <summary>
    /// Index into fishNames of the riddle SupplyFish picked; SetGunIsFireOn shows its riddle and
    /// answer text.
    /// </summary>
    private int m_FishRight;

    private Vector3 directionVector;
    private float directionLength;
    private Ray ray;
    private RaycastHit HitInfo;
    private Ray mRay = new Ray();
    /// <summary>
    /// The one bullet taken from the pool by CreateGun; it stays hidden and asleep until OnFire
    /// launches it.
    /// </summary>
    private GameObject mNewBullet;
    /// <summary>
    /// True from CreateGun arming the bullet until OnFire launches it, so each arming allows
    /// exactly one shot.
    /// </summary>
    private bool mIsCanFire;
    RaycastHit[] hits;


    /// <summary>
    ///   <para>构造函数：初始化赋值</para>
    /// </summary>
    /// <param name="mediatorName">PVM名字</param>
    /// <param name="obj">player的UI</param>
    public Battle_GuessRiddleMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        // The view and both proxies must be set before InitPF, which reads all of them.
        this.m_View = obj as Battle_GuessRiddleView;
        m_GuessRiddleProxy = Facadex.Instance.RetrieveProxy("GUESSRIDDLE_PROXY") as GuessRiddleProxy;
        m_HallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        InitPF();
    }

    private void InitPF()
    {
        // Clearing the three result flags makes HandleNotification route trigger presses to OnFire
        // again.
        m_GuessRiddleProxy.IsVictory = false;
        m_GuessRiddleProxy.IsTAS = false;
        m_GuessRiddleProxy.IsDefeat = false;
        ARCameraController.Instance.SetWebCamActive(false);
        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("REMEMBERWORD_BG"), true);
        m_View.LevelText = m_GuessRiddleProxy.NowLevel;
        time = 0;
        m_GuessRiddleProxy.Star = 3;
        isGame = false;
        _isGameOver = false;
        // RegisterModel builds the pools and the swim route that Generate uses, so it must run
        // before either path can reach StartGame.
        RegisterModel();
        // With the guide shown, play waits until the guide sends "Guild_CLOSE", which
        // HandleNotification passes to GuildClose; otherwise play starts now.
        if (m_GuessRiddleProxy.LevelBoard.isShowGuild)
        {
            GuildProxy guildProxy = Facadex.Instance.RetrieveProxy("GUILD_PROXY") as GuildProxy;
            // Tells the guide which position to show, taken from the level's isShowGuildPosition.
            guildProxy.NowGame = m_GuessRiddleProxy.LevelBoard.isShowGuildPosition;
            UIManager.Instance.ShowUI(UIViewID.GUILD_VIEW, null);
        }
        else
        {
            GuildClose();
        }
    }
    /// <summary>
    ///   <para>将游戏中所有模型对象添加到Model中</para>
    /// </summary>
    private void RegisterModel()
    {
        // SceneNow must already hold this scene's root, which Battle_GuessRiddleMgr.Awake sets.
        m_Terrain = SceneMgr.Instance.SceneNow;
        // Turns the playfield about the vertical axis by the AR camera's current yaw so it lies in
        // the direction the camera faces.
        m_Terrain.transform.Find("GuessRiddleScene").Rotate(0, ARCameraController.Instance.transform.eulerAngles.y, 0);
        mGun = m_Terrain.transform.Find("Prefab/FirePoint").gameObject;
        // The fire point moves under the AR camera object keeping its local pose (false), so the
        // gun follows where the player looks; OnRemove destroys it.
        mGun.transform.SetParent(ARCameraController.Instance.GetFlowARCameraObj(), false);
        mGun.SetActive(true);
        mGunBulletPosition = mGun.transform;
        m_BufferPool = new BufferPool(this.m_View.GetScore.gameObject, this.m_View.GetScore.transform.parent, 3);

        // Remembers the answer image's scale so ShowImage can pulse from it and back.
        normalScale = m_View.FishImgTra.transform.localScale;

        mainCamera = ARCameraController.Instance.transform;
        m_FishPrefabParent = m_Terrain.transform.Find("Prefab/Fish");
        mBullet = m_Terrain.transform.Find("Prefab/Bullet");
        // The template's pose is saved, then the template is registered with the bullet pool,
        // which CreateGun draws from by mBullet.name.
        m_BulletPos = mBullet.position;
        m_BulletRotation = mBullet.rotation;
        mBulletPre = m_Terrain.transform.Find("BulletPool");
        m_BufferPoolContorller = new BufferPoolContorller(mBulletPre);
        m_BufferPoolContorller.Register(mBullet.gameObject, 0, false);

        // The fish pool starts empty here; Generate registers its templates.
        m_FishBufferPoolPre = m_Terrain.transform.Find("FishPool");
        m_FishBufferPoolContorller = new BufferPoolContorller(m_FishBufferPoolPre);
        fishSwimRoute = new RiddleFishSwimRoute(m_Terrain.transform.Find("SwimRoutePoint"));
    }
    /// <summary>
    ///   <para>Guild完成后，SRData的页面接的Mediotar，隐藏文本，开启测试的虚拟按钮，写整个Mediotar的点击事件</para>
    /// </summary>
    private void GuildClose()
    {
        // Turns off the test virtual buttons, then wires the view's buttons and starts play;
        // reached from InitPF or from "Guild_CLOSE".
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, false);
        ButtonAddClik();
        StartGame();
    }
    /// <summary>
    ///   <para>PVM关心的Notification在这里定义</para>
    /// </summary>
    /// <returns>PVM所关心的Notification,以数组的形式返回</returns>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add("SHOWTIPS");
        //UI
        list.Add("TRIGGER_PRESSED");
        list.Add("Guild_CLOSE");
        list.Add("CANEL_DIALOG");
        // "DOARIMONSTER_DEAD" and "REMEMBERWORDEFFECT" are listed, but HandleNotification has no
        // case for them, so they arrive and change nothing.
        list.Add("DOARIMONSTER_DEAD");
        list.Add("SHOOT_ON");
        list.Add("REMEMBERWORDEFFECT");
        list.Add("GUESSRIDDLERECYCLE");

        return list;

    }

    /// <summary>
    ///   <para>Notification处理器</para>
    /// </summary>
    /// <param name="notification">Notification</param>
    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            // Body is a BOTips value; VICTORY and DEFRATED end the round, and any other value is
            // only passed to the view.
            case "SHOWTIPS":
                if ((BOTips)notification.Body == BOTips.VICTORY)
                {
                    this.isGame = false;
                    _isGameOver = true;
                    m_GuessRiddleProxy.IsVictory = true;
                    // Advance while levels remain; on the last one set IsTAS instead. With 5
                    // levels and NowLevel 5, NowLevel stays 5 and IsTAS becomes true.
                    if (m_GuessRiddleProxy.NowLevel < m_GuessRiddleProxy.ListLevelBoard.Count)
                    {
                        m_GuessRiddleProxy.NowLevel = m_GuessRiddleProxy.NowLevel + 1;
                    }
                    else
                    {
                        m_GuessRiddleProxy.IsTAS = true;
                    }
                    //进入分数排行榜的关卡
                    if (m_GuessRiddleProxy.NowLevel > m_HallProxy.GameMaxAllowableLevel[m_HallProxy.gameType])
                    {
                        // Raises the highest allowed level for this game type to the new level and
                        // saves it.
                        m_HallProxy.GameMaxAllowableLevel[m_HallProxy.gameType] = m_GuessRiddleProxy.NowLevel;
                        m_HallProxy.RecordPlayerPrefs(m_HallProxy.gameType);
                        m_HallProxy.SavePlayerPrefs("GUESSRIDDLE_LU_LEVEL");
                    }
                    if (!isNotOpenStar)
                    {
                        // Both result branches start the same delay; the flag lets only the first
                        // result of the round start it.
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(this.ShowIsNotOpenStar());
                    }
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_VICTORY"));
                }
                else if ((BOTips)notification.Body == BOTips.DEFRATED)
                {
                    isGame = false;
                    _isGameOver = true;
                    m_GuessRiddleProxy.IsDefeat = true;
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_DEFEATED"));
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(this.ShowIsNotOpenStar());
                    }
                }
                m_View.ShowTips((BOTips)notification.Body);

                break;
            // During play a press fires. After a result presses do nothing until isNotOpen is set
            // 0.65 s later, then lead to VictoryGameOver on a win or back to the hall on a loss.
            case "TRIGGER_PRESSED":
                if (m_GuessRiddleProxy.IsTAS || m_GuessRiddleProxy.IsVictory)
                {
                    if ((isNotOpen))
                    {
                        VictoryGameOver();
                    }
                }
                else if (m_GuessRiddleProxy.IsDefeat)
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
            case "CANEL_DIALOG":
                CanelDialog((bool)notification.Body);
                break;
            case "SHOOT_ON":
                // Body is the fish GameObject the bullet hit.
                ShootOnBubble((GameObject)notification.Body);
                break;
            case "GUESSRIDDLERECYCLE":
                // Re-arms the gun after weaponCD; SetGunIsFireOn reaches the same method after a
                // hit.
                BulletRecycle();
                break;
        }
    }
    private void StartGame()
    {
        isGame = true;
        _isGameOver = false;
        // Fish are spawned by a coroutine at the end of the frame, while StartGun arms the gun
        // alongside it.
        GameMgr.instance.SetGameCoroutine(GameStar());
        StartGun();
    }
    private IEnumerator GameStar()
    {
        yield return new WaitForEndOfFrame();
        Generate();
    }
    private void Generate()
    {
        // Random.Range with ints excludes the upper bound, so this is 0 to fishNum - 2, the range
        // the spawning loop below walks, and exactly one pass sets the riddle. With fishNum 6 the
        // loop spawns 5 fish and one of passes 0 to 4 is picked.
        m_RightAnswerInt = UnityEngine.Random.Range(0, m_GuessRiddleProxy.LevelBoard.fishNum - 1);
        m_AnswerNum = m_GuessRiddleProxy.LevelBoard.fishNames.Length;
        // The hit budget is the name count times a random float from 1 to fishMaxMultile, rounded
        // up: 4 names and a factor of 1.6 give CeilToInt(6.4) = 7 hits.
        m_AnswerNum = Mathf.CeilToInt(m_AnswerNum * UnityEngine.Random.Range(1f, m_GuessRiddleProxy.LevelBoard.fishMaxMultile));
        m_RiddleFishObjList = new List<GameObject>();
        // Registers the children of Prefab/Fish as fish pool templates without copying them,
        // reading child 0 on each of num1 passes; GetObject later finds them by name.
        int num1 = m_FishPrefabParent.childCount;
        m_FishObj = new GameObject[num1];
        for (int j = 0; j < num1; j++)
        {
            m_FishObj[j] = m_FishPrefabParent.GetChild(0).gameObject;
            m_FishBufferPoolContorller.RegisterNoInstantiate(m_FishObj[j], 0, false);
        }
        // Each name index goes in once, then the list is padded by repeating entries from the
        // front until it holds m_AnswerNum items. With 4 names and m_AnswerNum 7 it becomes
        // 0,1,2,3,0,1,2.
        for (int i = 0; i < m_GuessRiddleProxy.LevelBoard.fishNames.Length; i++)
        {
            m_AnswerList.Add(i);
        }
        int num2 = m_AnswerList.Count;
        for (int i = 0; i < (m_AnswerNum - num2); i++)
        {
            m_AnswerList.Add(m_AnswerList[i]);
        }
        Debug.Log(m_AnswerNum + "  " + m_AnswerList.Count);
        // Spawns fishNum - 1 fish with names drawn at random from fishNames; names may repeat and
        // several fish may match the answer.
        for (int i = 0; i < m_GuessRiddleProxy.LevelBoard.fishNum - 1; i++)
        {
            int randomInt = UnityEngine.Random.Range(0, m_GuessRiddleProxy.LevelBoard.fishNames.Length);
            if (m_RightAnswerInt == i)
            {
                // This pass decides the first riddle: its fish name becomes the answer and the
                // first matching index leaves m_AnswerList.
                m_RightAnswerStr = m_GuessRiddleProxy.LevelBoard.fishNames[randomInt];
                m_AnswerList.Remove(randomInt);
                // Only the CH and EN language values write riddle text; any other value leaves the
                // labels unchanged.
                if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                {
                    m_View.RiddleStr.text = m_GuessRiddleProxy.LevelBoard.riddle[randomInt];
                    m_View.AnswerStr.text = m_GuessRiddleProxy.LevelBoard.answer[randomInt];
                }
                else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                {
                    m_View.RiddleStr.text = m_GuessRiddleProxy.LevelBoard.riddleEnglish[randomInt];
                    m_View.AnswerStr.text = m_GuessRiddleProxy.LevelBoard.answerEnglish[randomInt];
                }
                // The riddle shows while the answer text and image stay hidden until a hit.
                m_View.RiddleStr.gameObject.SetActive(true);
                m_View.AnswerStr.gameObject.SetActive(false);
                m_View.FishImgTra.gameObject.SetActive(false);
            }
            // Every fish starts on the route's current RemovalRecyclingRoad at a random speed
            // between fishMinSpeed and fishMaxSpeed.
            var itemobj = m_FishBufferPoolContorller.GetObject(m_GuessRiddleProxy.LevelBoard.fishNames[randomInt], false, true);
            m_RiddleFishObjList.Add(itemobj);
            RiddleFishController mRFC = itemobj.GetComponent<RiddleFishController>();
            mRFC.Spline = fishSwimRoute.RemovalRecyclingRoad;
            float num = UnityEngine.Random.Range(m_GuessRiddleProxy.LevelBoard.fishMinSpeed, m_GuessRiddleProxy.LevelBoard.fishMaxSpeed);
            mRFC.Speed = num;
            mRFC.Play();
        }
        // Decoys: otherFishNum - 1 fish from otherFishNames, never added to m_AnswerList; hitting
        // one counts as wrong unless its name equals m_RightAnswerStr.
        for (int i = 0; i < m_GuessRiddleProxy.LevelBoard.otherFishNum - 1; i++)
        {
            int randomInt = UnityEngine.Random.Range(0, m_GuessRiddleProxy.LevelBoard.otherFishNames.Length);
            var itemobj = m_FishBufferPoolContorller.GetObject(m_GuessRiddleProxy.LevelBoard.otherFishNames[randomInt], false, true);
            m_RiddleFishObjList.Add(itemobj);
            RiddleFishController mRFC = itemobj.GetComponent<RiddleFishController>();
            mRFC.Spline = fishSwimRoute.RemovalRecyclingRoad;
            float num = UnityEngine.Random.Range(m_GuessRiddleProxy.LevelBoard.fishMinSpeed, m_GuessRiddleProxy.LevelBoard.fishMaxSpeed);
            mRFC.Speed = num;
            mRFC.Play();
        }

    }

    /// <summary>
    ///   <para>问题消失，血量减少，弹出新题目等操作</para>
    /// </summary>
    private void NewArithmeticStart()
    {
        // Only shows a flying message from the "DoArithmeticNewArith" language key.
        UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("DoArithmeticNewArith"));
    }

    private void ShootOnBubble(GameObject obj)
    {
        // Right or wrong, each hit uses up one of m_AnswerNum and shows the answer card. The last
        // one ends the round as a win, wrong too while a star is left (as DoArithmetic's last
        // problem does).
        if (obj.name == m_RightAnswerStr)
        {
            // Right hit: praise sound and message, then the riddle text gives way to its answer
            // text and the matching fish image.
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("DOARITHWRIAT_GREAT"));
            UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("DoArithmeticRightArith"));
            m_AnswerNum--;
            Debug.Log("答对了obj: " + obj.name);
            m_View.RiddleStr.gameObject.SetActive(false);
            m_View.AnswerStr.gameObject.SetActive(true);
            m_View.FishImgTra.gameObject.SetActive(true);
            SetFishImage(m_RightAnswerStr);
            // The last hit of the budget wins and returns before any fish is replaced, so nothing
            // new spawns after the result.
            if (m_AnswerNum <= 0)
            {
                Facadex.Instance.SendNotification("SHOWTIPS", BOTips.VICTORY);
                return;
            }
        }
        else
        {
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("DOARITHWRIAT_WRONG"));
            UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("DoArithmeticWrongArith"));
            m_AnswerNum--;
            Debug.Log("答错了obj: " + obj.name);
            // When the last star goes, LoseStar sends DEFRATED and HandleNotification sets
            // _isGameOver for it; the checks below then send no win and return. With one star
            // left, a wrong hit ends the round as a loss here.
            LoseStar();
            m_View.RiddleStr.gameObject.SetActive(false);
            m_View.AnswerStr.gameObject.SetActive(true);
            m_View.FishImgTra.gameObject.SetActive(true);
            SetFishImage(m_RightAnswerStr);
            if (m_AnswerNum <= 0 && !_isGameOver)
                Facadex.Instance.SendNotification("SHOWTIPS", BOTips.VICTORY);
            // As after the win, nothing more spawns or fires after the result.
            if (_isGameOver)
            {
                return;
            }
        }

        // The replacement takes over the hit fish's spline, read before the fish goes back to the
        // pool.
        fishSwimRoute.RemovalRecyclingRoad = obj.GetComponent<RiddleFishController>().Spline;
        m_RiddleFishObjList.Remove(obj);
        m_FishBufferPoolContorller.Recycle(obj, false);

        // m_AnswerList keeps one entry fewer than m_AnswerNum, and each hit takes one from both.
        // So a hit that does not end the round always finds an entry here.
        SupplyFish(obj);
        // The answer image pulses; when that ends SetGunIsFireOn shows the next riddle and re-arms
        // the gun.
        ShowImage();
    }
    private void SetFishImage(string name)
    {
        // Maps each known fish name to its slot in m_View.FishImg and shows that image,
        // remembering the slot in m_RightImg for SetGunIsFireOn to hide. A name not listed shows
        // nothing and leaves m_RightImg as it was.
        switch (name)
        {
            case "denglongyu":
                m_RightImg = 0;
                m_View.FishImg[0].gameObject.SetActive(true);
                break;
            case "dianmanyu":
                m_RightImg = 1;
                m_View.FishImg[1].gameObject.SetActive(true);
                break;
            case "dinianyu":
                m_RightImg = 2;
                m_View.FishImg[2].gameObject.SetActive(true);
                break;
            case "haigui":
                m_RightImg = 3;
                m_View.FishImg[3].gameObject.SetActive(true);
                break;
            case "hetun":
                m_RightImg = 4;
                m_View.FishImg[4].gameObject.SetActive(true);
                break;
            case "jianyu":
                m_RightImg = 5;
                m_View.FishImg[5].gameObject.SetActive(true);
                break;
            case "shayu":
                m_RightImg = 6;
                m_View.FishImg[6].gameObject.SetActive(true);
                break;
            case "shiziyu":
                m_RightImg = 7;
                m_View.FishImg[7].gameObject.SetActive(true);
                break;
            case "tianshiyu":
                m_RightImg = 8;
                m_View.FishImg[8].gameObject.SetActive(true);
                break;
            case "xiaohuangyu":
                m_RightImg = 9;
                m_View.FishImg[9].gameObject.SetActive(true);
                break;
        }
    }
    private void ShowImage()
    {
        // Scales up to 1.2 times normal over 1 s, back over 0.85 s, then starts SetGunIsFireOn,
        // whose 0.6 s wait puts the next riddle up about 2.45 s after the hit.
        m_View.FishImgTra.transform.DOScale(normalScale * 1.2f, 1f).SetEase(Ease.Linear)
            .OnComplete(() =>
             {
                 m_View.FishImgTra.transform.DOScale(normalScale, 0.85f).SetEase(Ease.Linear)
                .OnComplete(() =>
                    {
                        GameMgr.Instance.SetGameCoroutine(SetGunIsFireOn());
                    });
             });
    }
    private IEnumerator SetGunIsFireOn()
    {
        yield return new WaitForSeconds(0.6f);
        // m_FishRight was already chosen by SupplyFish during the hit, so this shows the new
        // riddle, hides the answer and its image, and asks for the gun to be re-armed after
        // weaponCD.
        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
        {
            m_View.RiddleStr.text = m_GuessRiddleProxy.LevelBoard.riddle[m_FishRight];
            m_View.AnswerStr.text = m_GuessRiddleProxy.LevelBoard.answer[m_FishRight];
        }
        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
        {
            m_View.RiddleStr.text = m_GuessRiddleProxy.LevelBoard.riddleEnglish[m_FishRight];
            m_View.AnswerStr.text = m_GuessRiddleProxy.LevelBoard.answerEnglish[m_FishRight];
        }
        m_View.RiddleStr.gameObject.SetActive(true);
        m_View.AnswerStr.gameObject.SetActive(false);
        m_View.FishImg[m_RightImg].gameObject.SetActive(false);
        m_View.FishImgTra.gameObject.SetActive(false);
        BulletRecycle();
    }
    /// <summary>
    ///   <para>减少星星</para>
    /// </summary>
    private void LoseStar()
    {
        // Stars fall only while isGame is true, so none is lost after a result. Going from 3 to 2
        // hides Star[2]; reaching 0 hides Star[0] and sends DEFRATED.
        if (_star >= 0)
        {
            if (isGame)
            {
                _star--;
                m_View.Star[_star].SetActive(false);
                m_GuessRiddleProxy.Star = _star;
                if (_star <= 0)
                {
                    Facadex.Instance.SendNotification("SHOWTIPS", BOTips.DEFRATED);
                }
            }
        }
    }

    /// <summary>
    ///   <para>供应新的鱼</para>
    /// </summary>
    /// <param name="diedFish">Monster当前的路线保存起来</param>
    private void SupplyFish(GameObject diedFish)
    {
        // Picks any remaining entry at random, then removes the first entry with that value, so
        // repeated indices are used up one at a time.
        m_FishRight = m_AnswerList[UnityEngine.Random.Range(0, m_AnswerList.Count)];
        m_AnswerList.Remove(m_FishRight);
        // The new answer takes effect now, before its riddle text appears in SetGunIsFireOn.
        m_RightAnswerStr = m_GuessRiddleProxy.LevelBoard.fishNames[m_FishRight];
        var itemobj = m_FishBufferPoolContorller.GetObject(m_GuessRiddleProxy.LevelBoard.fishNames[m_FishRight], false, true);
        m_RiddleFishObjList.Add(itemobj);
        RiddleFishController mRFC = itemobj.GetComponent<RiddleFishController>();
        // The answer fish swims the spline saved in ShootOnBubble at a fresh random speed.
        mRFC.Spline = fishSwimRoute.RemovalRecyclingRoad;
        float num = UnityEngine.Random.Range(m_GuessRiddleProxy.LevelBoard.fishMinSpeed, m_GuessRiddleProxy.LevelBoard.fishMaxSpeed);
        mRFC.Speed = num;
        mRFC.Play();
    }

    private void BulletRecycle()
    {
        // Waits weaponCD seconds in SetGunIsFire, then StartGun arms a fresh bullet.
        GameMgr.Instance.SetGameCoroutine(SetGunIsFire());
    }


    public override void LateUpdate()
    {
        base.LateUpdate();
        if (mNewBullet != null)
        {
            if (mIsCanFire)
            {
            }
        }

    }


    public override void FixUpdate()
    {
        base.FixUpdate();
    }

    private void StartGun()
    {
        GameMgr.Instance.SetGameCoroutine(CreateGun());
    }
    private IEnumerator CreateGun()
    {
        // Waits one frame, takes a bullet from the pool, sets it at the fire point, puts its
        // Rigidbody to sleep and hides it; only then is a shot allowed.
        yield return null;
        mNewBullet = null;
        mNewBullet = m_BufferPoolContorller.GetObject(mBullet.name, false, true);
        mNewBullet.transform.position = mGunBulletPosition.position;
        mNewBullet.transform.rotation = mGunBulletPosition.rotation;
        mNewBullet.GetComponent<Rigidbody>().Sleep();
        mNewBullet.SetActive(false);
        mIsCanFire = true;
    }
    private void OnFire()
    {
        // One shot per arming: the flag is cleared at once and set again only by CreateGun, which
        // runs after a hit or a "GUESSRIDDLERECYCLE".
        if (mIsCanFire)
        {
            mIsCanFire = false;
            ray = new Ray(ARCameraController.Instance.transform.position, ARCameraController.Instance.transform.forward * 500);
            // Launches from the gun's current pose, which follows the AR camera, at 30 units per
            // second along the bullet's forward axis.
            mNewBullet.transform.position = mGun.transform.position;
            mNewBullet.transform.rotation = mGun.transform.rotation;
            mNewBullet.SetActive(true);
            mNewBullet.GetComponent<Rigidbody>().WakeUp();
            mNewBullet.GetComponent<Rigidbody>().velocity = mNewBullet.transform.forward * 30;
            // Gives the launched bullet the same pool controller it was taken from.
            mNewBullet.GetComponent<GuessRiddleShootBullet>().SetShootBullet(m_BufferPoolContorller);
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("POLARSHOOTBULLET"));
        }
    }

    private IEnumerator SetGunIsFire()
    {
        yield return new WaitForSeconds(m_GuessRiddleProxy.LevelBoard.weaponCD);
        StartGun();
    }
    private void ShowScore(float score, Vector2 pos)
    {
        // Takes a text from the score pool, writes the score, floats it 180 local units up over
        // 1.3 s, then resets and returns it through Recycle.
        GameObject textObj = m_BufferPool.GetObject();
        textObj.transform.position = pos;
        textObj.GetComponent<Text>().text = score.ToString();
        textObj.transform.DOLocalMoveY(textObj.transform.localPosition.y + 180, 1.3f).OnComplete(() =>
        {
            Recycle(textObj);
        });
    }
    private void Recycle(GameObject go)
    {
        go.transform.transform.localPosition = mScoreVec;
        m_BufferPool.Recycle(go);
    }
    /// <summary>
    ///   <para>更新</para>
    /// </summary>
    public override void Update()
    {
        base.Update();
    }
    private void CanelDialog(bool iscanel)
    {


    }

    private void AttackFloor(Vector3 pos)
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("POLARBULLETTRIGGER"));
    }
    /// <summary>
    ///   <para>关卡结束弹出领取星星按钮</para>
    /// </summary>
    private IEnumerator ShowIsNotOpenStar()
    {
        // The 0.65 s wait keeps trigger presses from leaving the result screen at once; after it,
        // isNotOpen lets HandleNotification act on them.
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }
    /// <summary>
    ///   <para>OnClick事件</para>
    /// </summary>
    private void ButtonAddClik()
    {
        // Listeners are added, not replaced, so each call adds another set; GuildClose is its
        // caller.
        m_View.BackBtn.onClick.AddListener(BackHall);
        m_View.ConfirmBtn.onClick.AddListener(this.BackConfirm);
        m_View.CancelBtn.onClick.AddListener(this.BackCancel);
        m_View.DefBtn.onClick.AddListener(delegate
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
        });
        m_View.VicBtn.onClick.AddListener(this.VictoryGameOver);
        // Pressing the trigger sends "TRIGGER_PRESSED", handled above; releasing it sends
        // "TRIGGER_PRESSED_UP", which this mediator does not list among its interests.
        EventTriggerListener.Get(m_View.Trigger.gameObject).onDown = this.TriggerDwon;
        EventTriggerListener.Get(m_View.Trigger.gameObject).onUp = this.TriggerUp;
    }
    private void BackConfirm()
    {
        SceneMgr.Instance.ChangeScene("Hall", null);
    }
    private void TriggerDwon()
    {
        Facadex.Instance.SendNotification("TRIGGER_PRESSED");
    }
    private void TriggerUp()
    {
        Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
    }
    private void BackCancel()
    {
        // Closes the back dialog, and re-enables trigger input that BackHall disabled only while
        // no result has been reached.
        m_View.Hideback();
        Facadex.Instance.SendNotification("CANEL_DIALOG", true);
        if (m_GuessRiddleProxy.IsVictory || m_GuessRiddleProxy.IsDefeat)
        {
            return;
        }
        ExternalConnectionScripts.Instance.canTrigger = true;
    }
    private void BackHall()
    {
        // After any result the back button leaves at once; during play it opens a confirm dialog
        // and blocks trigger input until BackConfirm or BackCancel.
        if (m_GuessRiddleProxy.IsVictory || m_GuessRiddleProxy.IsDefeat || m_GuessRiddleProxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall", null);

            return;
        }
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        m_View.ShowBack();
        ExternalConnectionScripts.Instance.canTrigger = false;
    }
    private void VictoryGameOver()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        // After the last level IsTAS is cleared and the player goes to the hall; otherwise the
        // riddle scene reloads, and its new mediator reads the NowLevel already advanced in
        // HandleNotification.
        if (m_GuessRiddleProxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
            m_GuessRiddleProxy.IsTAS = false;
            return;
        }
        SceneMgr.Instance.ChangeScene("Battle_GuessRiddle", null);
    }
    /// <summary>
    ///   <para>销毁移除</para>
    /// </summary>
    private void DestroyAll()
    {
        UnityEngine.Object.Destroy(mGun);
    }

    public override void OnRemove()
    {
        //游戏退出的时候，将游戏内游戏参数重置
        isGame = false;
        _isGameOver = true;
        // The gun has sat under the AR camera object since RegisterModel, so it is destroyed
        // explicitly here.
        DestroyAll();
        GameMgr.Instance.GetPoolController().ClearPool();
        UIManager.Instance.ARCamera.gameObject.SetActive(true);
        GameMgr.Instance.StopGameCoroutine(SetGunIsFire());
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        GameMgr.instance.StopGameCoroutine(GameStar());
        GameMgr.instance.StopGameCoroutine(SetGunIsFireOn());
        // Puts the AR camera back at the origin with its webcam off and its controller enabled for
        // the next scene.
        ARCameraController.Instance.transform.position = Vector3.zero;
        ARCameraController.Instance.SetWebCamActive(false);
        UIManager.Instance.ARCamera.transform.GetComponent<ARCameraController>().enabled = true;
        UIManager.Instance.ARCamera.gameObject.SetActive(true);
        base.OnRemove();
        // Removes this mediator by name, then destroys its view.
        Facadex.Instance.RemoveMediator("GUESSRIDDLE_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.GUESSRIDDLE_VIEW);
    }

}
