/*
 * Boots the app and keeps a few global services for it from a single Unity component. When Unity
 * calls Awake, it copies bundled XML configuration from Resources into
 * Application.persistentDataPath, registers the data proxies with Facadex, initializes the Timer,
 * ResourceManager and FilesManager singletons, registers every UI view ID with UIManager, picks
 * the frame rate from the hall proxy and builds the localized string table from the language
 * proxy; Start then registers a mediator and sends INIT_GAME. That order matters because SetFrame
 * and LanguageInit look up proxies by name, so RegisterProxy must already have added them. Each
 * frame it drives Timer and UIManager from the Update, FixedUpdate and LateUpdate callbacks. It
 * also offers a coroutine registry keyed by an enumerator's ToString text, a view factory and a
 * view-reset switch keyed by UIViewID, and it removes the proxies by name when destroyed.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Threading;
using PureMVC.Interfaces;
using SOLVONEX.OptimizeTools;

/// <summary>
/// Every Awake of a component of this type runs the full GameInit, so a second copy in a scene
/// would reassign instance and repeat every copy, registration and initialization step.
/// </summary>
public class GameMgr : MonoBehaviour
{
    /// <summary>
    /// Assigned to this component in GameInit during Awake; because it is public it can also be
    /// read or overwritten directly, bypassing the Instance getter.
    /// </summary>
    public static GameMgr instance = null;

    public List<Coroutine> mStartCoroutine = new List<Coroutine>();
    /// <summary>
    /// Running coroutines started through SetGameCoroutine, keyed by action.ToString(). For an
    /// enumerator whose type doesn't override ToString, Object.ToString returns the type's full
    /// name, so every enumerator produced by the same iterator method maps to one key and only the
    /// latest handle for that method is kept.
    /// </summary>
    private Dictionary<string, Coroutine> mCoroutine = new Dictionary<string, Coroutine>();
    /// <summary>
    /// Localized text table, filled once by InitLanguageDic: each key is a public field name of
    /// LanguageConfig, and each value is the element of that field's array chosen by
    /// systemLanguageInt. GetLanguage reads from it.
    /// </summary>
    private Dictionary<string, string> mLanguageDic = new Dictionary<string, string>();

    // 语言
    public const int CH = 0;
    /// <summary>
    /// These two values match what LanguageInit stores in systemLanguageInt and what GetLanguageInt
    /// returns, so callers can compare that result against CH and EN.
    /// </summary>
    public const int EN = 1;

    /// <summary>
    /// Set by LanguageInit from the LANGUAGE_PROXY entry and null until then; InitLanguageDic uses
    /// it without a null check.
    /// </summary>
    private LanguageProxy languageProxy = null;
    /// <summary>
    /// Index into each string[] field of LanguageConfig: 0 for any Chinese system language, 1 for
    /// English and for every other language. It stays 0 until LanguageInit runs.
    /// </summary>
    private int systemLanguageInt;

    /// <summary>
    /// Returns the component stored by GameInit. Only when Instance is read before any Awake has
    /// set the field does the getter build an object with new and cache it; Awake later overwrites
    /// the field with the scene component, so callers that read Instance that early hold a
    /// different object.
    /// </summary>
    public static GameMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameMgr();
            }
            return instance;
        }
    }

    //UI 初始化
    #region 各种界面定义
    private LoadingView mLoadingView = null;
    /// <summary>
    /// The view fields in this region are written only in RegisterUI, which stores each newly built
    /// view, and in DestoryUI, which sets the matching field back to null; no method of this class
    /// reads them.
    /// </summary>
    private DialogView mDialogView = null;
    private LoginView mLoginView = null;
    private HallView mHallView = null;

    private SCPView mSCPView = null;
    private NetSCPView mNetSCPView = null;
    private CGMView mCGMView = null;

    private Battle_PFView mBattle_PFView = null;
    private Battle_FSView mBattle_FSView = null;
    private Battle_OnboardView mBattle_OnboardView = null;
    private Battle_PlayBottleView mBattle_PlayBottleView = null;
    private Battle_ShootBalloonView mBattle_ShootBalloonView = null;
    private Battle_BasketballView mBattle_BasketballView = null;
    private Battle_MoleAttackView mBattle_MoleAttackView = null;
    private Battle_TurnBlockView mBattle_TurnBlockView = null;
    private Battle_FruitShootView mBattle_FruitShootView = null;
    private GuildView mGuildView = null;
    private Battle_ShootPracticeView mBattle_ShootPracticeView = null;
    private Battle_ShootMushroomView mBattle_ShootMushroomView = null;
    private Battle_SpaceShooterView mBattle_SpaceShooterView = null;
    private Battle_StickPinView mBattle_StickPinView = null;
    private Battle_RingTossView mBattle_RingTossView = null;
    private Battle_DoubleGoldView mBattle_DoubleGoldView = null;
    private Battle_GolfPlayView mBattle_GolfPlayView = null;
    private Battle_CastleBattleView mBattle_CastleBattleView = null;
    private Battle_SkiingAdventureView mBattle_SkiingAdventureView = null;
    private Battle_PlayDartView mBattle_PlayDartView = null;
    private Battle_JumpBirdView mBattle_JumpBirdView = null;
    private Battle_OutOfMazeView mBattle_OutOfMazeView = null;
    private Batttle_MemoryRoomView mBatttle_MemoryRoomView = null;
    private Battle_AgentTaskView mBattle_AgentTaskView = null;
    private Battle_PolarVehicleView mBattle_PolarVehicleView = null;
    private Battle_DangerousAmbushView mBattle_DangerousAmbushView = null;
    private Battle_ZombieEncirclingView mBattle_ZombieEncirclingView = null;
    private Battle_HuntingTitanView mBattle_HuntingTitanView = null;
    private Battle_IslandHuntingView mBattle_IslandHuntingView = null;
    private Battle_CityHunterView mBattle_CityHunterView = null;
    private Battle_ColosseumKingView mBattle_ColosseumKingView = null;
    private Battle_KillOrcsView mBattle_KillOrcsView = null;
    private Battle_GunBattleView mBattle_GunBattleView = null;
    private Battle_PrisonBreakView mBattle_PrisonBreakView = null;
    private Battle_AerialVehicleView mBattle_AerialVehicleView = null;
    private Battle_ColorMatchingView mBattle_ColorMatchingView = null;
    private Battle_BearRunView mBattle_BearRunView = null;
    private Battle_DoArithmeticView mBattle_DoArithmeticView = null;
    private Battle_ColorMasterView mBattle_ColorMasterView = null;
    private Battle_RememberWordView mBattle_RememberWordView = null;
    private Battle_ChristmasGiftView mBattle_ChristmasGiftView = null;
    private Battle_IdiomEliminateView mBattle_IdiomEliminateView = null;
    private Battle_OceanFishingView mBattle_OceanFishingView = null;
    private Battle_TankBattleView mBattle_TankBattleView = null;
    private Battle_GuessRiddleView mBattle_GuessRiddleView = null;
    private Battle_InfernalAffairsView mBattle_InfernalAffairsView = null;
    #endregion

    //for Loop
    private void Update()
    {
        // Scaled timers advance once per rendered frame, before UIManager.Update, so any UI work
        // in the same frame happens after the scaled timers have ticked.
        Timer.Instance.DoScaleTimer();
        UIManager.Instance.Update();
    }

    private void FixedUpdate()
    {
        // The unscaled timer is ticked from the fixed physics step rather than per frame, so its
        // call rate follows the fixed timestep: with a 0.02 s step that is 50 calls per second,
        // while Update at a 60 fps target runs about 60 times a second.
        Timer.Instance.DoUnScaleTimer();
        UIManager.Instance.FixedUpdate();
    }

    private void LateUpdate()
    {
        // Forwards the late-frame pass to UIManager, after all Update callbacks of the frame have
        // run.
        UIManager.Instance.LateUpdate();
    }

    private void Awake()
    {
        // Unity calls Awake before any Start, so by the time Start sends INIT_GAME, the proxies,
        // managers, UI registrations and the language table already exist.
        GameInit();
    }

    private void Start()
    {
        // The mediator is registered under GAMEMGR_MEDIATOR with a null view component, and this
        // happens before the notification goes out, so it is already registered when INIT_GAME is
        // broadcast.
        Facadex.Instance.RegisterMediator(new GameMgrMediator("GAMEMGR_MEDIATOR", null));
        // Sent once, from Start; which code reacts depends on what Facadex has registered for this
        // notification name.
        Facadex.Instance.SendNotification("INIT_GAME");
    }

    /// <summary>
    /// 游戏初始化       
    /// </summary>
    private void GameInit()
    {
        // Keeps the device screen from dimming or locking while the app runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Set before any other step, so code reached during the rest of GameInit that reads
        // GameMgr.Instance gets this component and does not make the getter construct one.
        instance = this;
        // Keeps this component's GameObject alive across scene loads, so OnDestroy, and the proxy
        // removal it triggers, happen only when the object is destroyed explicitly or the app
        // shuts down.
        DontDestroyOnLoad(this);
        // Runs first among the setup steps, so the XML files in persistentDataPath are written
        // before the proxies and managers below are created. Any Resources asset that can't be
        // found throws here, and the rest of GameInit is then skipped.
        CopyConfiguration();
        // Must come before SetFrame and LanguageInit, which look up HALL_PROXY and LANGUAGE_PROXY
        // by name.
        RegisterProxy();//注册数据代理
        Timer.Instance.Init();                      //Timer管理初始化
        ResourceManager.Instance.Init();            //资源管理
        FilesManager.Instance.Init();
        // Only registers view IDs and their types with UIManager; no view object is built at this
        // point apart from the one passed for NET_SCP_VIEW.
        RegisterUiView();
        // Reads HALL_PROXY once; no other method of this class recomputes the frame rate.
        SetFrame();
        //多语言适配
        LanguageInit();
    }

    /// <summary>
    /// Picks the language index from Application.systemLanguage, then builds the string table; it
    /// depends on RegisterProxy having run first.
    /// </summary>
    private void LanguageInit()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese:
                // All three Chinese variants share index 0, so Simplified and Traditional devices
                // get the same strings.
                systemLanguageInt = 0;
                break;
            case SystemLanguage.English:
                systemLanguageInt = 1;
                break;
            default:
                // Any language other than Chinese lands here and gets index 1; a device set to
                // German, for example, shows the English strings.
                systemLanguageInt = 1;
                break;
        }
        // The as cast gives null when the name is unregistered or holds another type;
        // InitLanguageDic would then fail on its first access to LevelBoard.
        languageProxy = Facadex.Instance.RetrieveProxy("LANGUAGE_PROXY") as LanguageProxy;
        InitLanguageDic();
    }

    /// <summary>
    /// Flattens every LanguageConfig entry into mLanguageDic. For each entry it reads each public
    /// field by reflection, treats the value as string[] and keeps the element at systemLanguageInt
    /// under the field's name. Example: a field Title holding { "A", "B" } with index 1 stores
    /// mLanguageDic["Title"] = "B".
    /// </summary>
    private void InitLanguageDic()
    {
        // Because the key is only the field name, every entry of languageConfig writes the same
        // set of keys, and the values from the last entry in the array overwrite those from
        // earlier entries.
        for (int i = 0; i < languageProxy.LevelBoard.languageConfig.Length; i++)
        {
            LanguageConfig config = languageProxy.LevelBoard.languageConfig[i];
            Type type = typeof(LanguageConfig);
            // GetFields() with no arguments returns only public fields, static and instance alike;
            // private fields of LanguageConfig never reach the table.
            System.Reflection.FieldInfo[] infos = type.GetFields();
            foreach (var info in infos)
            {
                // Every public field must be a string[] with more than systemLanguageInt elements:
                // a field of another type makes the as cast return null and the indexer throw
                // NullReferenceException, and a one-element array throws IndexOutOfRangeException
                // when the index is 1.
                string[] str = info.GetValue(config) as string[];
                // Indexer assignment rather than Add, so a repeated key overwrites the earlier
                // value instead of throwing.
                mLanguageDic[info.Name] = str[systemLanguageInt];
            }
        }
    }

    /// <summary>
    /// Returns the index chosen by LanguageInit, 0 (CH) or 1 (EN); before Awake has run it is still
    /// 0.
    /// </summary>
    public int GetLanguageInt()
    {
        return systemLanguageInt;
    }


    /// <summary>
    /// Looks up the localized text for a LanguageConfig field name. An unknown key returns null
    /// rather than throwing, so callers must handle null; a null key throws ArgumentNullException
    /// from ContainsKey.
    /// </summary>
    public string GetLanguage(string str)
    {
        if (mLanguageDic.ContainsKey(str))
        {
            return mLanguageDic[str];
        }
        return null;
    }

    /// <summary>
    /// Created along with the component and never replaced, so GetPoolController returns the same
    /// pool manager on every call.
    /// </summary>
    private PoolContorller poolController = new PoolContorller();
    /// <summary>
    /// 获取游戏物体池管理
    /// </summary>
    /// <returns></returns>
    public PoolContorller GetPoolController()
    {

        return poolController;
    }

    /// <summary>
    ///  开始游戏协程
    /// </summary>
    /// <param name="action"></param>
    public Coroutine SetGameCoroutine(IEnumerator action)
    {
        // The key is the enumerator's ToString text, so enumerators from the same iterator method
        // collide. A null action throws on ToString before anything starts.
        if (mCoroutine.ContainsKey(action.ToString()))
        {
            // When the key already exists, the new coroutine is started and its handle replaces
            // the stored one. The earlier coroutine is not stopped here and keeps running, but
            // StopGameCoroutine(IEnumerator) can no longer reach it. Example: calling
            // SetGameCoroutine(Wait()) twice leaves two Wait coroutines running, and only the
            // second one is tracked.
            mCoroutine[action.ToString()] = StartCoroutine(action);
        }
        else
        {
            // The first start for a key uses Add; the branch above has already handled existing
            // keys, so Add never meets a duplicate here.
            mCoroutine.Add(action.ToString(), StartCoroutine(action));
        }

        // Returns the handle just stored, the same object StartCoroutine gave back, so callers may
        // later stop it with either StopGameCoroutine overload.
        return mCoroutine[action.ToString()];
    }
    /// <summary>
    /// 关闭游戏协程
    /// </summary>
    /// <param name="coroutine"></param>
    public void StopGameCoroutine(Coroutine coroutine)
    {
        // Stops the coroutine only if the handle is one of the tracked values, found by a linear
        // scan; an untracked handle is ignored. The dictionary entry stays in place, so its key
        // still maps to this stopped handle until SetGameCoroutine replaces it or the IEnumerator
        // overload removes it.
        foreach (var item in mCoroutine.Values)
        {
            if (item == coroutine)
            {
                // StopCoroutine is called on this component, the same one that started the
                // coroutine in SetGameCoroutine, which is the pairing Unity requires.
                StopCoroutine(coroutine);
                // The scan ends at the first match, since one StopCoroutine call per handle is
                // enough.
                break;
            }
        }
    }

    /// <summary>
    /// 关闭游戏协程
    /// </summary>
    /// <param name="action"></param>
    public void StopGameCoroutine(IEnumerator action)
    {
        // Matches by ToString text, not by instance, so a freshly created enumerator from the same
        // iterator method stops the coroutine started from an earlier one. Example:
        // SetGameCoroutine(Wait()) followed by StopGameCoroutine(Wait()) stops the first Wait
        // coroutine.
        if (mCoroutine.ContainsKey(action.ToString()))
        {
            // The null check keeps StopCoroutine from receiving a stored null handle; the entry is
            // removed either way.
            if (mCoroutine[action.ToString()] != null)
            {
                StopCoroutine(mCoroutine[action.ToString()]);
            }
            // After removal, a later call with the same key finds nothing and does nothing, and
            // the next SetGameCoroutine adds a fresh entry.
            mCoroutine.Remove(action.ToString());
        }
    }

    /// <summary>
    /// 设置帧率
    /// </summary>
    private void SetFrame()
    {
        // HALL_PROXY has to be registered for HightFrameSwitch to be read; if the lookup returns
        // null, the method still works and falls to 30.
        HallProxy mHallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        if (mHallProxy != null && mHallProxy.HightFrameSwitch)
        {
            // 60 only when the proxy exists and its HightFrameSwitch is true; every other case,
            // including a missing proxy, gives 30. This is set once, during GameInit.
            Application.targetFrameRate = 60;
        }
        else
        {
            Application.targetFrameRate = 30;
        }
    }
    /// <summary>
    /// 将配置文本拷贝到沙箱内
    /// </summary>
    private void CopyConfiguration()
    {
        // Only the key's presence matters: HasKey below tests existence, so the value stored here
        // is never read in this class.
        string emptyStr = string.Empty;

        // Each pair loads Resources/Configuration/<name> as text and writes it to
        // persistentDataPath/<name>.xml. WriteAllText overwrites an existing file, so these copies
        // are refreshed on every launch and any change made to them on the device is replaced. If
        // Resources.Load returns null for a name, reading .text throws, and the remaining copies
        // and the rest of GameInit do not run.
        TextAsset mplanefighting = Resources.Load<TextAsset>("Configuration/" + "PlaneFighting");
        File.WriteAllText(Application.persistentDataPath + "/" + "PlaneFighting" + ".xml", mplanefighting.text);

        TextAsset monboard = Resources.Load<TextAsset>("Configuration/" + "OnBoard");
        File.WriteAllText(Application.persistentDataPath + "/" + "OnBoard" + ".xml", monboard.text);

        TextAsset mflyingsaucer = Resources.Load<TextAsset>("Configuration/" + "FlyingSaucer");
        File.WriteAllText(Application.persistentDataPath + "/" + "FlyingSaucer" + ".xml", mflyingsaucer.text);

        TextAsset mletterplay = Resources.Load<TextAsset>("Configuration/" + "LetterPlay");
        File.WriteAllText(Application.persistentDataPath + "/" + "LetterPlay" + ".xml", mletterplay.text);

        TextAsset midiomplay = Resources.Load<TextAsset>("Configuration/" + "IdiomPlay");
        File.WriteAllText(Application.persistentDataPath + "/" + "IdiomPlay" + ".xml", midiomplay.text);

        TextAsset mAllIdiom = Resources.Load<TextAsset>("Configuration/" + "AllIdiom");
        File.WriteAllText(Application.persistentDataPath + "/" + "AllIdiom" + ".xml", mAllIdiom.text);

        TextAsset mplaybottle = Resources.Load<TextAsset>("Configuration/" + "PlayBottle");
        File.WriteAllText(Application.persistentDataPath + "/" + "PlayBottle" + ".xml", mplaybottle.text);

        TextAsset mshootballoon = Resources.Load<TextAsset>("Configuration/" + "ShootBalloon");
        File.WriteAllText(Application.persistentDataPath + "/" + "ShootBalloon" + ".xml", mshootballoon.text);


        TextAsset mPlayBasket = Resources.Load<TextAsset>("Configuration/" + "PlayBasketball");
        File.WriteAllText(Application.persistentDataPath + "/" + "PlayBasketball" + ".xml", mPlayBasket.text);

        TextAsset mMoleAttack = Resources.Load<TextAsset>("Configuration/" + "MoleAttack");
        File.WriteAllText(Application.persistentDataPath + "/" + "MoleAttack" + ".xml", mMoleAttack.text);

        TextAsset mTurnBlock = Resources.Load<TextAsset>("Configuration/" + "TurnBlock");
        File.WriteAllText(Application.persistentDataPath + "/" + "TurnBlock" + ".xml", mTurnBlock.text);

        TextAsset mFruitShoot = Resources.Load<TextAsset>("Configuration/" + "FruitShoot");
        File.WriteAllText(Application.persistentDataPath + "/" + "FruitShoot" + ".xml", mFruitShoot.text);

        TextAsset mGuild = Resources.Load<TextAsset>("Configuration/" + "Guild");
        File.WriteAllText(Application.persistentDataPath + "/" + "Guild" + ".xml", mGuild.text);

        TextAsset mShootPractice = Resources.Load<TextAsset>("Configuration/" + "ShootPractice");
        File.WriteAllText(Application.persistentDataPath + "/" + "ShootPractice" + ".xml", mShootPractice.text);

        TextAsset mShootMushRoom = Resources.Load<TextAsset>("Configuration/" + "ShootMushroom");
        File.WriteAllText(Application.persistentDataPath + "/" + "ShootMushroom" + ".xml", mShootMushRoom.text);

        TextAsset mCatchZoon = Resources.Load<TextAsset>("Configuration/" + "CatchZoon");
        File.WriteAllText(Application.persistentDataPath + "/" + "CatchZoon" + ".xml", mCatchZoon.text);

        TextAsset mSpaceShooter = Resources.Load<TextAsset>("Configuration/" + "SpaceShooter");
        File.WriteAllText(Application.persistentDataPath + "/" + "SpaceShooter" + ".xml", mSpaceShooter.text);

        TextAsset mStickPin = Resources.Load<TextAsset>("Configuration/" + "StickPin");
        File.WriteAllText(Application.persistentDataPath + "/" + "StickPin" + ".xml", mStickPin.text);

        TextAsset mRingToss = Resources.Load<TextAsset>("Configuration/" + "RingToss");
        File.WriteAllText(Application.persistentDataPath + "/" + "RingToss" + ".xml", mRingToss.text);

        TextAsset mDoubleGold = Resources.Load<TextAsset>("Configuration/" + "DoubleGold");
        File.WriteAllText(Application.persistentDataPath + "/" + "DoubleGold" + ".xml", mDoubleGold.text);

        TextAsset mGolfPlay = Resources.Load<TextAsset>("Configuration/" + "GolfPlay");
        File.WriteAllText(Application.persistentDataPath + "/" + "GolfPlay" + ".xml", mGolfPlay.text);

        TextAsset mCastleBattle = Resources.Load<TextAsset>("Configuration/" + "CastleBattle");
        File.WriteAllText(Application.persistentDataPath + "/" + "CastleBattle" + ".xml", mCastleBattle.text);

        TextAsset mSkiingAdventure = Resources.Load<TextAsset>("Configuration/" + "SkiingAdventure");
        File.WriteAllText(Application.persistentDataPath + "/" + "SkiingAdventure" + ".xml", mSkiingAdventure.text);

        TextAsset mPlayDart = Resources.Load<TextAsset>("Configuration/" + "PlayDart");
        File.WriteAllText(Application.persistentDataPath + "/" + "PlayDart" + ".xml", mPlayDart.text);

        TextAsset mMemoryRoom = Resources.Load<TextAsset>("Configuration/" + "MemoryRoom");
        File.WriteAllText(Application.persistentDataPath + "/" + "MemoryRoom" + ".xml", mMemoryRoom.text);

        TextAsset mJumpBird = Resources.Load<TextAsset>("Configuration/" + "JumpBird");
        File.WriteAllText(Application.persistentDataPath + "/" + "JumpBird" + ".xml", mJumpBird.text);

        TextAsset mOutOfMaze = Resources.Load<TextAsset>("Configuration/" + "OutOfMaze");
        File.WriteAllText(Application.persistentDataPath + "/" + "OutOfMaze" + ".xml", mOutOfMaze.text);

        TextAsset mAgentTask = Resources.Load<TextAsset>("Configuration/" + "AgentTask");
        File.WriteAllText(Application.persistentDataPath + "/" + "AgentTask" + ".xml", mAgentTask.text);

        TextAsset mPolarVehicle = Resources.Load<TextAsset>("Configuration/" + "PolarVehicle");
        File.WriteAllText(Application.persistentDataPath + "/" + "PolarVehicle" + ".xml", mPolarVehicle.text);

        TextAsset mDangerousAmbush = Resources.Load<TextAsset>("Configuration/" + "DangerousAmbush");
        File.WriteAllText(Application.persistentDataPath + "/" + "DangerousAmbush" + ".xml", mDangerousAmbush.text);

        TextAsset mZombieEncircling = Resources.Load<TextAsset>("Configuration/" + "ZombieEncircling");
        File.WriteAllText(Application.persistentDataPath + "/" + "ZombieEncircling" + ".xml", mZombieEncircling.text);

        TextAsset mHuntingTitan = Resources.Load<TextAsset>("Configuration/" + "HuntingTitan");
        File.WriteAllText(Application.persistentDataPath + "/" + "HuntingTitan" + ".xml", mHuntingTitan.text);

        TextAsset mIslandHunting = Resources.Load<TextAsset>("Configuration/" + "IslandHunting");
        File.WriteAllText(Application.persistentDataPath + "/" + "IslandHunting" + ".xml", mIslandHunting.text);

        TextAsset mCityHunter = Resources.Load<TextAsset>("Configuration/" + "CityHunter");
        File.WriteAllText(Application.persistentDataPath + "/" + "CityHunter" + ".xml", mCityHunter.text);

        TextAsset mGunBattle = Resources.Load<TextAsset>("Configuration/" + "GunBattle");
        File.WriteAllText(Application.persistentDataPath + "/" + "GunBattle" + ".xml", mGunBattle.text);

        TextAsset mColosseumKing = Resources.Load<TextAsset>("Configuration/" + "ColosseumKing");
        File.WriteAllText(Application.persistentDataPath + "/" + "ColosseumKing" + ".xml", mColosseumKing.text);

        TextAsset mKillOrcs = Resources.Load<TextAsset>("Configuration/" + "KillOrcs");
        File.WriteAllText(Application.persistentDataPath + "/" + "KillOrcs" + ".xml", mKillOrcs.text);

        TextAsset mPrisonBreak = Resources.Load<TextAsset>("Configuration/" + "PrisonBreak");
        File.WriteAllText(Application.persistentDataPath + "/" + "PrisonBreak" + ".xml", mPrisonBreak.text);

        TextAsset mAerialVehicle = Resources.Load<TextAsset>("Configuration/" + "AerialVehicle");
        File.WriteAllText(Application.persistentDataPath + "/" + "AerialVehicle" + ".xml", mAerialVehicle.text);

        TextAsset mColorMatching = Resources.Load<TextAsset>("Configuration/" + "ColorMatching");
        File.WriteAllText(Application.persistentDataPath + "/" + "ColorMatching" + ".xml", mColorMatching.text);

        TextAsset mBearRun = Resources.Load<TextAsset>("Configuration/" + "BearRun");
        File.WriteAllText(Application.persistentDataPath + "/" + "BearRun" + ".xml", mBearRun.text);

        TextAsset mDoArithmetic = Resources.Load<TextAsset>("Configuration/" + "DoArithmetic");
        File.WriteAllText(Application.persistentDataPath + "/" + "DoArithmetic" + ".xml", mDoArithmetic.text);

        // EnglishWord is copied on every launch, unlike RememberWord, which SaveData writes only
        // on the first launch.
        TextAsset mEnglishWord = Resources.Load<TextAsset>("Configuration/" + "EnglishWord");
        File.WriteAllText(Application.persistentDataPath + "/" + "EnglishWord" + ".xml", mEnglishWord.text);

        TextAsset mColorMaster = Resources.Load<TextAsset>("Configuration/" + "ColorMaster");
        File.WriteAllText(Application.persistentDataPath + "/" + "ColorMaster" + ".xml", mColorMaster.text);

        TextAsset mChristmasGift = Resources.Load<TextAsset>("Configuration/" + "ChristmasGift");
        File.WriteAllText(Application.persistentDataPath + "/" + "ChristmasGift" + ".xml", mChristmasGift.text);

        TextAsset mIdiomEliminate = Resources.Load<TextAsset>("Configuration/" + "IdiomEliminate");
        File.WriteAllText(Application.persistentDataPath + "/" + "IdiomEliminate" + ".xml", mIdiomEliminate.text);

        TextAsset mOceanFishing = Resources.Load<TextAsset>("Configuration/" + "OceanFishing");
        File.WriteAllText(Application.persistentDataPath + "/" + "OceanFishing" + ".xml", mOceanFishing.text);

        TextAsset mTankBattle = Resources.Load<TextAsset>("Configuration/" + "TankBattle");
        File.WriteAllText(Application.persistentDataPath + "/" + "TankBattle" + ".xml", mTankBattle.text);

        TextAsset mGuessRiddle = Resources.Load<TextAsset>("Configuration/" + "GuessRiddle");
        File.WriteAllText(Application.persistentDataPath + "/" + "GuessRiddle" + ".xml", mGuessRiddle.text);

        TextAsset mInfernalAffairs = Resources.Load<TextAsset>("Configuration/" + "InfernalAffairs");
        File.WriteAllText(Application.persistentDataPath + "/" + "InfernalAffairs" + ".xml", mInfernalAffairs.text);

        TextAsset mLanguage = Resources.Load<TextAsset>("Configuration/" + "Language");
        File.WriteAllText(Application.persistentDataPath + "/" + "Language" + ".xml", mLanguage.text);

        TextAsset mLoadingSyncRes = Resources.Load<TextAsset>("Configuration/" + "LoadingSyncRes");
        File.WriteAllText(Application.persistentDataPath + "/" + "LoadingSyncRes" + ".xml", mLoadingSyncRes.text);

        TextAsset mHall = Resources.Load<TextAsset>("Configuration/" + "Hall");
        File.WriteAllText(Application.persistentDataPath + "/" + "Hall" + ".xml", mHall.text);

        // First-launch check. The key is created once and then persists in PlayerPrefs, so
        // SaveData runs only on the first launch after install or after PlayerPrefs is cleared.
        // RememberWord.xml is therefore not overwritten on later launches, unlike every file
        // copied above.
        if (!PlayerPrefs.HasKey("FIRSTLOADDATA"))
        {
            PlayerPrefs.SetString("FIRSTLOADDATA", emptyStr);
            // The flag is saved to disk before SaveData runs, so if SaveData throws, the flag is
            // already set and the copy is not retried on the next launch.
            PlayerPrefs.Save();
            SaveData();
        }
    }


    /// <summary>
    /// ContextMenu also lets SaveData be run from the component's context menu in the Unity Editor,
    /// re-copying RememberWord.xml by hand.
    /// </summary>
    [ContextMenu("SaveData")]
    void SaveData()
    {
        TextAsset mRememberWord = Resources.Load<TextAsset>("Configuration/" + "RememberWord");
        File.WriteAllText(Application.persistentDataPath + "/" + "RememberWord" + ".xml", mRememberWord.text);
    }

    private void RegisterUiView()
    {
        // Registers each view ID with UIManager together with its view type and UI layer. The same
        // pair of types is also written per ID in RegisterUI's OnRegisterType calls, so changing a
        // view's type or layer means editing both places.
        UIManager.Instance.RegisterUIViewID(UIViewID.LOADING_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        // DIALOG_WINDOW is the only ID registered as DialogUI; every other view here is NormalUI.
        UIManager.Instance.RegisterUIViewID(UIViewID.DIALOG_WINDOW, UIViewType.DialogUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.LOGIN_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.HALL_VIEW, UIViewType.NormalUI, UIType.UICameraUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.SCP_VIEW, UIViewType.NormalUI, UIType.UICameraUI);
        // NET_SCP_VIEW is the only registration that passes a view object as well; every other ID
        // is registered by its ID and types alone.
        UIManager.Instance.RegisterUIViewID(UIViewID.NET_SCP_VIEW, new NetSCPView(), UIViewType.NormalUI, UIType.UICameraUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.CGM_VIEW, UIViewType.NormalUI, UIType.UICameraUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.BATTLE_PFVIEW, UIViewType.NormalUI, UIType.OverlayUI);
        // Views registered with ARCameraUI differ from the OverlayUI and UICameraUI ones only in
        // this UIType argument; what each value selects is decided inside UIManager.
        UIManager.Instance.RegisterUIViewID(UIViewID.BATTLE_FSVIEW, UIViewType.NormalUI, UIType.ARCameraUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.ONBOARD_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.PLAY_BOTTLE_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.SHOOT_BALLOON_VIEW, UIViewType.NormalUI, UIType.ARCameraUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.BASKETBALL_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.MOLE_ATTACK_VIEW, UIViewType.NormalUI, UIType.ARCameraUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.TURNBLOCK_VIEW, UIViewType.NormalUI, UIType.ARCameraUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.FRUIT_SHOOT_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.GUILD_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.SHOOT_PRACTICE_VIEW, UIViewType.NormalUI, UIType.ARCameraUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.SHOOT_MUSHROOM_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.CATCH_ZOON_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.SPACE_SHOOTER_VIEW, UIViewType.NormalUI, UIType.ARCameraUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.STICK_PIN_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.RING_TOSS_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.DOUBLE_GOLD_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.GOLF_PLAY_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.CASTLE_BATTLE_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.SKIING_ADVENTURE_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.PLAY_DART_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.JUMPBIRD_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.OUTOFMAZE_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.MEMORYROOM_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.AGENTTASK_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.POLARVEHICLE_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.DANGEROUSAMBUSH_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.ZOMBIEENCIRCLING_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.HUNTINGTITAN_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.ISLANDHUNTING_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.CITYHUNTER_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.GUNBATTLE_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.COLOSSEUMKING_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.KILLORCS_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.PRISONBREAK_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.AERIALVEHICLE_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.COLORMATCHING_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.BEARRUN_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.DOARITHMETIC_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.REMEMBERWORD_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.COLORMASTER_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.CHRISTMASGIFT_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.IDIOMELIMINATE_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.TANKBATTLE_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.OCEANFISHING_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.GUESSRIDDLE_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
        UIManager.Instance.RegisterUIViewID(UIViewID.INFERNALAFFAIRS_VIEW, UIViewType.NormalUI, UIType.OverlayUI);
    }

    /// <summary>
    /// Clears the cached field for viewID and does nothing else; destroying or hiding the view
    /// itself happens elsewhere. IDs with no case below, such as CATCH_ZOON_VIEW, leave every field
    /// unchanged.
    /// </summary>
    public void DestoryUI(UIViewID viewID)
    {
        switch (viewID)
        {
            case UIViewID.LOADING_VIEW:
                mLoadingView = null;
                break;
            case UIViewID.DIALOG_WINDOW:
                mDialogView = null;
                break;
            case UIViewID.LOGIN_VIEW:
                mLoginView = null;
                break;
            case UIViewID.HALL_VIEW:
                mHallView = null;
                break;
            case UIViewID.SCP_VIEW:
                mSCPView = null;
                break;
            case UIViewID.NET_SCP_VIEW:
                mNetSCPView = null;
                break;
            case UIViewID.CGM_VIEW:
                mCGMView = null;
                break;
            case UIViewID.BATTLE_PFVIEW:
                mBattle_PFView = null;
                break;
            case UIViewID.FSCL_VIEW:
                mBattle_FSView = null;
                break;
            case UIViewID.ONBOARD_VIEW:
                mBattle_OnboardView = null;
                break;
            case UIViewID.PLAY_BOTTLE_VIEW:
                mBattle_PlayBottleView = null;
                break;
            case UIViewID.SHOOT_BALLOON_VIEW:
                mBattle_ShootBalloonView = null;
                break;
            case UIViewID.BASKETBALL_VIEW:
                mBattle_BasketballView = null;
                break;
            case UIViewID.MOLE_ATTACK_VIEW:
                mBattle_MoleAttackView = null;
                break;
            case UIViewID.TURNBLOCK_VIEW:
                mBattle_TurnBlockView = null;
                break;
            case UIViewID.FRUIT_SHOOT_VIEW:
                mBattle_FruitShootView = null;
                break;
            case UIViewID.GUILD_VIEW:
                mGuildView = null;
                break;
            case UIViewID.SHOOT_PRACTICE_VIEW:
                mBattle_ShootPracticeView = null;
                break;
            case UIViewID.SHOOT_MUSHROOM_VIEW:
                mBattle_ShootMushroomView = null;
                break;
            case UIViewID.SPACE_SHOOTER_VIEW:
                mBattle_SpaceShooterView = null;
                break;
            case UIViewID.STICK_PIN_VIEW:
                mBattle_StickPinView = null;
                break;
            case UIViewID.RING_TOSS_VIEW:
                mBattle_RingTossView = null;
                break;
            case UIViewID.DOUBLE_GOLD_VIEW:
                mBattle_DoubleGoldView = null;
                break;
            case UIViewID.GOLF_PLAY_VIEW:
                mBattle_GolfPlayView = null;
                break;
            case UIViewID.CASTLE_BATTLE_VIEW:
                mBattle_CastleBattleView = null;
                break;
            case UIViewID.SKIING_ADVENTURE_VIEW:
                mBattle_SkiingAdventureView = null;
                break;
            case UIViewID.PLAY_DART_VIEW:
                mBattle_PlayDartView = null;
                break;
            case UIViewID.JUMPBIRD_VIEW:
                mBattle_JumpBirdView = null;
                break;
            case UIViewID.OUTOFMAZE_VIEW:
                mBattle_OutOfMazeView = null;
                break;
            case UIViewID.MEMORYROOM_VIEW:
                mBatttle_MemoryRoomView = null;
                break;
            case UIViewID.AGENTTASK_VIEW:
                mBattle_AgentTaskView = null;
                break;
            case UIViewID.POLARVEHICLE_VIEW:
                mBattle_PolarVehicleView = null;
                break;
            case UIViewID.DANGEROUSAMBUSH_VIEW:
                mBattle_DangerousAmbushView = null;
                break;
            case UIViewID.ZOMBIEENCIRCLING_VIEW:
                mBattle_ZombieEncirclingView = null;
                break;
            case UIViewID.HUNTINGTITAN_VIEW:
                mBattle_HuntingTitanView = null;
                break;
            case UIViewID.ISLANDHUNTING_VIEW:
                mBattle_IslandHuntingView = null;
                break;
            case UIViewID.CITYHUNTER_VIEW:
                mBattle_CityHunterView = null;
                break;
            case UIViewID.COLOSSEUMKING_VIEW:
                mBattle_ColosseumKingView = null;
                break;
            case UIViewID.KILLORCS_VIEW:
                mBattle_KillOrcsView = null;
                break;
            case UIViewID.GUNBATTLE_VIEW:
                mBattle_GunBattleView = null;
                break;
            case UIViewID.PRISONBREAK_VIEW:
                mBattle_PrisonBreakView = null;
                break;
            case UIViewID.AERIALVEHICLE_VIEW:
                mBattle_AerialVehicleView = null;
                break;
            case UIViewID.COLORMATCHING_VIEW:
                mBattle_ColorMatchingView = null;
                break;
            case UIViewID.BEARRUN_VIEW:
                mBattle_BearRunView = null;
                break;
            case UIViewID.DOARITHMETIC_VIEW:
                mBattle_DoArithmeticView = null;
                break;
            case UIViewID.COLORMASTER_VIEW:
                mBattle_ColorMasterView = null;
                break;
            case UIViewID.REMEMBERWORD_VIEW:
                mBattle_RememberWordView = null;
                break;
            case UIViewID.CHRISTMASGIFT_VIEW:
                mBattle_ChristmasGiftView = null;
                break;
            case UIViewID.IDIOMELIMINATE_VIEW:
                mBattle_IdiomEliminateView = null;
                break;
            case UIViewID.OCEANFISHING_VIEW:
                mBattle_OceanFishingView = null;
                break;
            case UIViewID.TANKBATTLE_VIEW:
                mBattle_TankBattleView = null;
                break;
            case UIViewID.GUESSRIDDLE_VIEW:
                mBattle_GuessRiddleView = null;
                break;
            case UIViewID.INFERNALAFFAIRS_VIEW:
                mBattle_InfernalAffairsView = null;
                break;
            // Unlisted IDs fall through silently, so calling DestoryUI with them has no effect.
            default:
                break;
        }
    }

    /// <summary>
    /// Factory for views. Each call builds a new view for viewID, stores it in the matching field
    /// (replacing any earlier one), calls OnRegisterType with its view type and UI layer, and
    /// returns it. The cached field is never reused, so two calls for the same ID give two distinct
    /// views.
    /// </summary>
    public UIView RegisterUI(UIViewID viewID)
    {
        switch (viewID)
        {
            case UIViewID.LOADING_VIEW:
                mLoadingView = new LoadingView();
                mLoadingView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mLoadingView;
            case UIViewID.DIALOG_WINDOW:
                // The dialog is the only view built with DialogUI.
                mDialogView = new DialogView();
                mDialogView.OnRegisterType(UIViewType.DialogUI, UIType.OverlayUI);
                return mDialogView;
            case UIViewID.LOGIN_VIEW:
                mLoginView = new LoginView();
                mLoginView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mLoginView;
            case UIViewID.HALL_VIEW:
                mHallView = new HallView();
                mHallView.OnRegisterType(UIViewType.NormalUI, UIType.UICameraUI);
                return mHallView;
            case UIViewID.SCP_VIEW:
                mSCPView = new SCPView();
                mSCPView.OnRegisterType(UIViewType.NormalUI, UIType.UICameraUI);
                return mSCPView;
            case UIViewID.NET_SCP_VIEW:
                mNetSCPView = new NetSCPView();
                mNetSCPView.OnRegisterType(UIViewType.NormalUI, UIType.UICameraUI);
                return mNetSCPView;
            case UIViewID.CGM_VIEW:
                mCGMView = new CGMView();
                mCGMView.OnRegisterType(UIViewType.NormalUI, UIType.UICameraUI);
                return mCGMView;
            case UIViewID.BATTLE_PFVIEW:
                mBattle_PFView = new Battle_PFView();
                mBattle_PFView.OnRegisterType(UIViewType.NormalUI, UIType.ARCameraUI);
                return mBattle_PFView;
            case UIViewID.BATTLE_FSVIEW:
                mBattle_FSView = new Battle_FSView();
                mBattle_FSView.OnRegisterType(UIViewType.NormalUI, UIType.ARCameraUI);
                return mBattle_FSView;
            case UIViewID.ONBOARD_VIEW:
                mBattle_OnboardView = new Battle_OnboardView();
                mBattle_OnboardView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_OnboardView;
            case UIViewID.PLAY_BOTTLE_VIEW:
                mBattle_PlayBottleView = new Battle_PlayBottleView();
                mBattle_PlayBottleView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_PlayBottleView;
            case UIViewID.SHOOT_BALLOON_VIEW:
                mBattle_ShootBalloonView = new Battle_ShootBalloonView();
                mBattle_ShootBalloonView.OnRegisterType(UIViewType.NormalUI, UIType.ARCameraUI);
                return mBattle_ShootBalloonView;
            case UIViewID.BASKETBALL_VIEW:
                mBattle_BasketballView = new Battle_BasketballView();
                mBattle_BasketballView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_BasketballView;
            case UIViewID.MOLE_ATTACK_VIEW:
                mBattle_MoleAttackView = new Battle_MoleAttackView();
                mBattle_MoleAttackView.OnRegisterType(UIViewType.NormalUI, UIType.ARCameraUI);
                return mBattle_MoleAttackView;
            case UIViewID.TURNBLOCK_VIEW:
                mBattle_TurnBlockView = new Battle_TurnBlockView();
                mBattle_TurnBlockView.OnRegisterType(UIViewType.NormalUI, UIType.ARCameraUI);
                return mBattle_TurnBlockView;
            case UIViewID.FRUIT_SHOOT_VIEW:
                mBattle_FruitShootView = new Battle_FruitShootView();
                mBattle_FruitShootView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_FruitShootView;
            case UIViewID.GUILD_VIEW:
                mGuildView = new GuildView();
                mGuildView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mGuildView;
            case UIViewID.SHOOT_PRACTICE_VIEW:
                mBattle_ShootPracticeView = new Battle_ShootPracticeView();
                mBattle_ShootPracticeView.OnRegisterType(UIViewType.NormalUI, UIType.ARCameraUI);
                return mBattle_ShootPracticeView;
            case UIViewID.CATCH_ZOON_VIEW:
                // This view is kept only in a local variable, so there is no field for DestoryUI
                // to clear, and this class keeps no reference to the view it returns.
                Battle_CatchZoonView catchZoonView = new Battle_CatchZoonView();
                catchZoonView.OnRegisterType(UIViewType.NormalUI, UIType.ARCameraUI);
                return catchZoonView;
            case UIViewID.SHOOT_MUSHROOM_VIEW:
                mBattle_ShootMushroomView = new Battle_ShootMushroomView();
                mBattle_ShootMushroomView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_ShootMushroomView;
            case UIViewID.SPACE_SHOOTER_VIEW:
                mBattle_SpaceShooterView = new Battle_SpaceShooterView();
                mBattle_SpaceShooterView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_SpaceShooterView;
            case UIViewID.STICK_PIN_VIEW:
                mBattle_StickPinView = new Battle_StickPinView();
                mBattle_StickPinView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_StickPinView;
            case UIViewID.RING_TOSS_VIEW:
                mBattle_RingTossView = new Battle_RingTossView();
                mBattle_RingTossView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_RingTossView;
            case UIViewID.DOUBLE_GOLD_VIEW:
                mBattle_DoubleGoldView = new Battle_DoubleGoldView();
                mBattle_DoubleGoldView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_DoubleGoldView;
            case UIViewID.GOLF_PLAY_VIEW:
                mBattle_GolfPlayView = new Battle_GolfPlayView();
                mBattle_GolfPlayView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_GolfPlayView;
            case UIViewID.CASTLE_BATTLE_VIEW:
                mBattle_CastleBattleView = new Battle_CastleBattleView();
                mBattle_CastleBattleView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_CastleBattleView;
            case UIViewID.SKIING_ADVENTURE_VIEW:
                mBattle_SkiingAdventureView = new Battle_SkiingAdventureView();
                mBattle_SkiingAdventureView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_SkiingAdventureView;
            case UIViewID.PLAY_DART_VIEW:
                mBattle_PlayDartView = new Battle_PlayDartView();
                mBattle_PlayDartView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_PlayDartView;
            case UIViewID.JUMPBIRD_VIEW:
                mBattle_JumpBirdView = new Battle_JumpBirdView();
                mBattle_JumpBirdView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_JumpBirdView;
            case UIViewID.OUTOFMAZE_VIEW:
                mBattle_OutOfMazeView = new Battle_OutOfMazeView();
                mBattle_OutOfMazeView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_OutOfMazeView;
            case UIViewID.MEMORYROOM_VIEW:
                mBatttle_MemoryRoomView = new Batttle_MemoryRoomView();
                mBatttle_MemoryRoomView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBatttle_MemoryRoomView;
            case UIViewID.AGENTTASK_VIEW:
                mBattle_AgentTaskView = new Battle_AgentTaskView();
                mBattle_AgentTaskView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_AgentTaskView;
            case UIViewID.POLARVEHICLE_VIEW:
                mBattle_PolarVehicleView = new Battle_PolarVehicleView();
                mBattle_PolarVehicleView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_PolarVehicleView;
            case UIViewID.DANGEROUSAMBUSH_VIEW:
                mBattle_DangerousAmbushView = new Battle_DangerousAmbushView();
                mBattle_DangerousAmbushView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_DangerousAmbushView;
            case UIViewID.ZOMBIEENCIRCLING_VIEW:
                mBattle_ZombieEncirclingView = new Battle_ZombieEncirclingView();
                mBattle_ZombieEncirclingView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_ZombieEncirclingView;
            case UIViewID.HUNTINGTITAN_VIEW:
                mBattle_HuntingTitanView = new Battle_HuntingTitanView();
                mBattle_HuntingTitanView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_HuntingTitanView;
            case UIViewID.ISLANDHUNTING_VIEW:
                mBattle_IslandHuntingView = new Battle_IslandHuntingView();
                mBattle_IslandHuntingView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_IslandHuntingView;
            case UIViewID.CITYHUNTER_VIEW:
                mBattle_CityHunterView = new Battle_CityHunterView();
                mBattle_CityHunterView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_CityHunterView;
            case UIViewID.COLOSSEUMKING_VIEW:
                mBattle_ColosseumKingView = new Battle_ColosseumKingView();
                mBattle_ColosseumKingView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_ColosseumKingView;
            case UIViewID.KILLORCS_VIEW:
                mBattle_KillOrcsView = new Battle_KillOrcsView();
                mBattle_KillOrcsView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_KillOrcsView;
            case UIViewID.GUNBATTLE_VIEW:
                mBattle_GunBattleView = new Battle_GunBattleView();
                mBattle_GunBattleView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_GunBattleView;
            case UIViewID.PRISONBREAK_VIEW:
                mBattle_PrisonBreakView = new Battle_PrisonBreakView();
                mBattle_PrisonBreakView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_PrisonBreakView;
            case UIViewID.AERIALVEHICLE_VIEW:
                mBattle_AerialVehicleView = new Battle_AerialVehicleView();
                mBattle_AerialVehicleView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_AerialVehicleView;
            case UIViewID.COLORMATCHING_VIEW:
                mBattle_ColorMatchingView = new Battle_ColorMatchingView();
                mBattle_ColorMatchingView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_ColorMatchingView;
            case UIViewID.BEARRUN_VIEW:
                mBattle_BearRunView = new Battle_BearRunView();
                mBattle_BearRunView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_BearRunView;
            case UIViewID.DOARITHMETIC_VIEW:
                mBattle_DoArithmeticView = new Battle_DoArithmeticView();
                mBattle_DoArithmeticView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_DoArithmeticView;
            case UIViewID.COLORMASTER_VIEW:
                mBattle_ColorMasterView = new Battle_ColorMasterView();
                mBattle_ColorMasterView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_ColorMasterView;
            case UIViewID.REMEMBERWORD_VIEW:
                mBattle_RememberWordView = new Battle_RememberWordView();
                mBattle_RememberWordView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_RememberWordView;
            case UIViewID.CHRISTMASGIFT_VIEW:
                mBattle_ChristmasGiftView = new Battle_ChristmasGiftView();
                mBattle_ChristmasGiftView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_ChristmasGiftView;
            case UIViewID.IDIOMELIMINATE_VIEW:
                mBattle_IdiomEliminateView = new Battle_IdiomEliminateView();
                mBattle_IdiomEliminateView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_IdiomEliminateView;
            case UIViewID.OCEANFISHING_VIEW:
                mBattle_OceanFishingView = new Battle_OceanFishingView();
                mBattle_OceanFishingView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_OceanFishingView;
            case UIViewID.TANKBATTLE_VIEW:
                mBattle_TankBattleView = new Battle_TankBattleView();
                mBattle_TankBattleView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_TankBattleView;
            case UIViewID.GUESSRIDDLE_VIEW:
                mBattle_GuessRiddleView = new Battle_GuessRiddleView();
                mBattle_GuessRiddleView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_GuessRiddleView;
            case UIViewID.INFERNALAFFAIRS_VIEW:
                mBattle_InfernalAffairsView = new Battle_InfernalAffairsView();
                mBattle_InfernalAffairsView.OnRegisterType(UIViewType.NormalUI, UIType.OverlayUI);
                return mBattle_InfernalAffairsView;
            // An ID without a case returns null, so callers must check the result before using it.
            default:
                return null;
        }
    }


    /// <summary>
    /// 注册Proxy数据层
    /// </summary>
    private void RegisterProxy()
    {
        //Game
        Facadex.Instance.RegisterProxy(new PFProxy("PF_PROXY"));
        // Each proxy is registered under a literal name, and RetrieveProxy and RemoveProxy find it
        // only by that exact string. Any rename must be repeated in RemoveAllProxy and wherever
        // the name is looked up, such as SetFrame and LanguageInit.
        Facadex.Instance.RegisterProxy(new FSProxy("FS_PROXY"));
        Facadex.Instance.RegisterProxy(new OBProxy("OB_PROXY"));
        // The key here is the literal BoProxy, not the upper-case _PROXY form of the others;
        // RemoveAllProxy uses the same literal.
        Facadex.Instance.RegisterProxy(new BoProxy("BoProxy"));
        // SetFrame reads HALL_PROXY later in this same GameInit, so the registration has to stay
        // in this method.
        Facadex.Instance.RegisterProxy(new HallProxy("HALL_PROXY"));
        Facadex.Instance.RegisterProxy(new ShootBalloonProxy("SHOOTBALLOON_PROXY"));
        Facadex.Instance.RegisterProxy(new BasketballProxy("BASKETBALL_PROXY"));
        Facadex.Instance.RegisterProxy(new MoleAttackProxy("MOLEATTACK_PROXY"));
        Facadex.Instance.RegisterProxy(new TurnBlockProxy("TURNBLOCK_PROXY"));
        Facadex.Instance.RegisterProxy(new GuildProxy("GUILD_PROXY"));
        Facadex.Instance.RegisterProxy(new FruitShootProxy("FRUITSHOOT_PROXY"));
        Facadex.Instance.RegisterProxy(new ShootPracticeProxy("SHOOTPRACTICE_PROXY"));
        Facadex.Instance.RegisterProxy(new ShootMushroomProxy("SHOOTMUSHROOM_PROXY"));
        Facadex.Instance.RegisterProxy(new CatchZoonProxy("CATCHZOON_PROXY"));
        Facadex.Instance.RegisterProxy(new SpaceShooterProxy("SPACESHOOTER_PROXY"));
        Facadex.Instance.RegisterProxy(new StickPinProxy("STICKPIN_PROXY"));
        Facadex.Instance.RegisterProxy(new RingTossProxy("RINGTOSS_PROXY"));
        Facadex.Instance.RegisterProxy(new DoubleGoldProxy("DOUBLEGOLD_PROXY"));
        Facadex.Instance.RegisterProxy(new CastleBattleProxy("CASTLEBATTLE_PROXY"));
        Facadex.Instance.RegisterProxy(new GolfPlayProxy("GOLFPLAY_PROXY"));
        Facadex.Instance.RegisterProxy(new SkiingAdventureProxy("SKIINGADVENTURE_PROXY"));
        Facadex.Instance.RegisterProxy(new PlayDartProxy("PLAYDART_PROXY"));
        Facadex.Instance.RegisterProxy(new MemoryRoomProxy("MEMORYROOM_PROXY"));
        Facadex.Instance.RegisterProxy(new JumpBirdProxy("JUMPBIRD_PROXY"));
        Facadex.Instance.RegisterProxy(new OutOfMazeProxy("OUTOFMAZE_PROXY"));
        Facadex.Instance.RegisterProxy(new AgentTaskProxy("AGENTTASK_PROXY"));
        Facadex.Instance.RegisterProxy(new PolarVehicleProxy("POLARVEHICLE_PROXY"));
        Facadex.Instance.RegisterProxy(new DangerousAmbushProxy("DANGEROUSAMBUSH_PROXY"));
        Facadex.Instance.RegisterProxy(new ZombieEncirclingProxy("ZOMBIEENCIRCLING_PROXY"));
        Facadex.Instance.RegisterProxy(new HuntingTitanProxy("HUNTINGTITAN_PROXY"));
        Facadex.Instance.RegisterProxy(new CityHunterProxy("CITYHUNTER_PROXY"));
        Facadex.Instance.RegisterProxy(new IslandHuntingProxy("ISLANDHUNTING_PROXY"));
        Facadex.Instance.RegisterProxy(new ColosseumKingProxy("COLOSSEUMKING_PROXY"));
        Facadex.Instance.RegisterProxy(new KillOrcsProxy("KILLORCS_PROXY"));
        Facadex.Instance.RegisterProxy(new PrisonBreakProxy("PRISONBREAK_PROXY"));
        Facadex.Instance.RegisterProxy(new GunBattleProxy("GUNBATTLE_PROXY"));
        Facadex.Instance.RegisterProxy(new AerialVehicleProxy("AERIALVEHICLE_PROXY"));
        Facadex.Instance.RegisterProxy(new ColorMatchingProxy("COLORMATCHING_PROXY"));
        Facadex.Instance.RegisterProxy(new BearRunProxy("BEARRUN_PROXY"));
        Facadex.Instance.RegisterProxy(new DoArithmeticProxy("DOARITHMETIC_PROXY"));
        Facadex.Instance.RegisterProxy(new ColorMasterProxy("COLORMASTER_PROXY"));
        Facadex.Instance.RegisterProxy(new RememberWordProxy("REMEMBERWORD_PROXY"));
        Facadex.Instance.RegisterProxy(new ChristmasGiftProxy("CHRISTMASGIFT_PROXY"));
        Facadex.Instance.RegisterProxy(new IdiomEliminateProxy("IDIOMELIMINATE_PROXY"));
        Facadex.Instance.RegisterProxy(new TankBattleProxy("TANKBATTLE_PROXY"));
        Facadex.Instance.RegisterProxy(new OceanFishingProxy("OCEANFISHING_PROXY"));
        Facadex.Instance.RegisterProxy(new GuessRiddleProxy("GUESSRIDDLE_PROXY"));
        Facadex.Instance.RegisterProxy(new InfernalAffairsProxy("INFERNALAFFAIRS_PROXY"));

        //Common
        Facadex.Instance.RegisterProxy(new LanguageProxy("LANGUAGE_PROXY"));
        // LANGUAGE_PROXY, registered just above, is the proxy LanguageInit retrieves; both common
        // proxies are registered after all the game proxies.
        Facadex.Instance.RegisterProxy(new LoadingProxy("LOADING_PROXY"));
    }

    private void RemoveAllProxy()
    {
        // Removes proxies by the names used in RegisterProxy. A proxy added there is removed on
        // destroy only if its name is also added here.
        Facadex.Instance.RemoveProxy("PF_PROXY");
        Facadex.Instance.RemoveProxy("HALL_PROXY");
        Facadex.Instance.RemoveProxy("FS_PROXY");
        Facadex.Instance.RemoveProxy("ID_PROXY");
        Facadex.Instance.RemoveProxy("LETTER_PROXY");
        Facadex.Instance.RemoveProxy("OB_PROXY");
        Facadex.Instance.RemoveProxy("AI_PROXY");
        Facadex.Instance.RemoveProxy("BoProxy");

        Facadex.Instance.RemoveProxy("SHOOTBALLOON_PROXY");
        Facadex.Instance.RemoveProxy("BASKETBALL_PROXY");
        Facadex.Instance.RemoveProxy("MOLEATTACK_PROXY");
        Facadex.Instance.RemoveProxy("TURNBLOCK_PROXY");
        Facadex.Instance.RemoveProxy("FRUITSHOOT_PROXY");
        Facadex.Instance.RemoveProxy("GUILD_PROXY");
        Facadex.Instance.RemoveProxy("SHOOTPRACTICE_PROXY");
        Facadex.Instance.RemoveProxy("SHOOTMUSHROOM_PROXY");
        Facadex.Instance.RemoveProxy("CATCHZOON_PROXY");
        Facadex.Instance.RemoveProxy("SPACESHOOTER_PROXY");
        Facadex.Instance.RemoveProxy("STICKPIN_PROXY");
        Facadex.Instance.RemoveProxy("RINGTOSS_PROXY");
        Facadex.Instance.RemoveProxy("DOUBLEGOLD_PROXY");
        Facadex.Instance.RemoveProxy("GOLFPLAY_PROXY");
        Facadex.Instance.RemoveProxy("CASTLEBATTLE_PROXY");
        Facadex.Instance.RemoveProxy("SKIINGADVENTURE_PROXY");

        Facadex.Instance.RemoveProxy("PLAYDART_PROXY");
        Facadex.Instance.RemoveProxy("MEMORYROOM_PROXY");
        Facadex.Instance.RemoveProxy("JUMPBIRD_PROXY");
        Facadex.Instance.RemoveProxy("OUTOFMAZE_PROXY");
        Facadex.Instance.RemoveProxy("AGENTTASK_PROXY");
        Facadex.Instance.RemoveProxy("POLARVEHICLE_PROXY");
        Facadex.Instance.RemoveProxy("DANGEROUSAMBUSH_PROXY");
        Facadex.Instance.RemoveProxy("ZOMBIEENCIRCLING_PROXY");
        Facadex.Instance.RemoveProxy("HUNTINGTITAN_PROXY");
        Facadex.Instance.RemoveProxy("CITYHUNTER_PROXY");
        Facadex.Instance.RemoveProxy("ISLANDHUNTING_PROXY");
        Facadex.Instance.RemoveProxy("GUNBATTLE_PROXY");
        Facadex.Instance.RemoveProxy("COLOSSEUMKING_PROXY");
        Facadex.Instance.RemoveProxy("KILLORCS_PROXY");
        Facadex.Instance.RemoveProxy("PRISONBREAK_PROXY");
        Facadex.Instance.RemoveProxy("GUNBATTLE_PROXY");
        Facadex.Instance.RemoveProxy("AERIALVEHICLE_PROXY");
        Facadex.Instance.RemoveProxy("COLORMATCHING_PROXY");
        Facadex.Instance.RemoveProxy("BEARRUN_PROXY");
        Facadex.Instance.RemoveProxy("DOARITHMETIC_PROXY");

        Facadex.Instance.RemoveProxy("COLORMASTER_PROXY");
        Facadex.Instance.RemoveProxy("REMEMBERWORD_PROXY");
        Facadex.Instance.RemoveProxy("CHRISTMASGIFT_PROXY");
        Facadex.Instance.RemoveProxy("IDIOMELIMINATE_PROXY");
        Facadex.Instance.RemoveProxy("TANKBATTLE_PROXY");
        Facadex.Instance.RemoveProxy("OCEANFISHING_PROXY");
        Facadex.Instance.RemoveProxy("GUESSRIDDLE_PROXY");
        Facadex.Instance.RemoveProxy("INFERNALAFFAIRS_PROXY");

        // The two common proxies are removed last, matching their place at the end of
        // RegisterProxy.
        Facadex.Instance.RemoveProxy("LANGUAGE_PROXY");
        Facadex.Instance.RemoveProxy("LOADING_PROXY");
    }

    void OnDestroy()
    {
        // Runs when this object is destroyed; because of DontDestroyOnLoad, that means an explicit
        // Destroy or application shutdown, not a scene change.
        RemoveAllProxy();
    }
}
