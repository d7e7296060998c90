/*
 * Maps string ids to Unity Resources paths and an asset kind, then loads each asset on its first
 * request and caches it. Init fills two registries through Register: one maps an id to its path
 * array, the other maps the same id to its FileType. Init also creates the cache, so it must run
 * once on an instance before any GetFile. GetFile checks the requested type, then returns the
 * cached object if the id was loaded before. Otherwise it chooses a Resources.Load or
 * Resources.LoadAll call from the registered FileType, stores the result under the id and casts it
 * to T. Callers normally reach one shared instance through Instance.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 游戏内资源文件的管理类
/// </summary>
public class FilesManager
{
    /// <summary>
    /// 已经加载过的文件
    /// </summary>
    private Dictionary<string, object> _fileDictionary;

    /// <summary>
    /// Registered paths per id, filled by Register during Init. A single-asset or folder entry
    /// holds one path, and only element 0 is read. A plural entry holds one path per slot, and the
    /// loaded array keeps that order. Paths are relative to a Resources folder and carry no file
    /// extension, as Resources.Load expects.
    /// </summary>
    private Dictionary<string, string[]> fileID_PathDict = new Dictionary<string, string[]>();
    /// <summary>
    /// Asset kind per id, keyed by the same ids as fileID_PathDict. Register adds to both
    /// dictionaries, so an id in one is also in the other. GetFile switches on this value to decide
    /// how the paths are loaded and which object type ends up in the cache.
    /// </summary>
    private Dictionary<string, FileType> fileID_Type = new Dictionary<string, FileType>();

    /// <summary>
    /// Backing field for Instance; it stays null until the getter first runs.
    /// </summary>
    private static FilesManager _instance;

    /// <summary>
    /// The constructor is public, so separate instances can also be built. Each one has its own
    /// registries and cache and needs its own Init call before GetFile.
    /// </summary>
    public FilesManager()
    {
    }

    /// <summary>
    /// Creates the shared instance on first read and returns that same object afterwards. Creating
    /// it does not call Init, so Instance.Init() has to run before the first GetFile on the shared
    /// instance.
    /// </summary>
    public static FilesManager Instance
    {
        // When _instance is null, the ?? branch stores a new object and returns it in the same
        // expression.
        get { return _instance ?? (_instance = new FilesManager()); }
    }

    /// <summary>
    /// Creates the cache and registers every id. The registries are created with the object, not
    /// here, and Register uses Dictionary.Add. A second Init on the same instance therefore
    /// replaces the cache with an empty one and then throws ArgumentException on the first id,
    /// "BG_PLANEFIGHTING". Init is meant to run once per instance.
    /// </summary>
    public void Init()
    {
        // The cache is created here rather than at its declaration. A GetFile call before Init
        // fails with NullReferenceException at the ContainsKey lookup.
        _fileDictionary = new Dictionary<string, object>();

        // AUDIODIR registers a folder. GetFile loads every AudioClip under it with
        // Resources.LoadAll, so callers must ask for AudioClip[], as in
        // GetFile<AudioClip[]>("BG_PLANEFIGHTING"). Asking for AudioClip passes the type check but
        // fails the final cast.
        Register("BG_PLANEFIGHTING", FileType.AUDIODIR, "Art/Audio/BG/PlaneFighting");
        // An AUDIO entry passes one path through Register's params array, which gives a
        // one-element array. GetFile<AudioClip> loads paths[0] and returns a single clip.
        Register("FX_BBOOM", FileType.AUDIO, "Art/Audio/Effects/Boom/BBoom");
        Register("OB_LIGHTWEAPONCHANGECLIP", FileType.AUDIO, "Art/Audio/Effects/Onboard/ChangeClipEffect/LightWeaponChangeClip");
        Register("OB_HEAVYWEAPONCHANGECLIP", FileType.AUDIO, "Art/Audio/Effects/Onboard/ChangeClipEffect/HeavyWeaponChangeClip");
        Register("FX_MFIRE", FileType.AUDIO, "Art/Audio/Effects/Fire/MFire");
        Register("STIC_FIRE", FileType.AUDIO, "Art/Audio/Effects/Fire/StickOn");
        Register("RINGFIRE_FIRE", FileType.AUDIO, "Art/Audio/Effects/Fire/RingTossFire");

        // Ids are matched with the dictionary's default string comparison, which is
        // case-sensitive. Callers must use exactly the spelling registered here.
        Register("BG_HALL", FileType.AUDIO, "Art/Audio/BG/Hall/HallBg");
        Register("OB_VIRTORY", FileType.AUDIO, "Art/Audio/Effects/Onboard/VirtoryOrDefeated/GameVictory");
        Register("OB_DEFEATED", FileType.AUDIO, "Art/Audio/Effects/Onboard/VirtoryOrDefeated/GameDefeated");
        Register("OB_MACHINESHOOT", FileType.AUDIO, "Art/Audio/Effects/Onboard/ShootEffect/02_MachineGunShoot");

        Register("UI_TOUCHBTN", FileType.AUDIO, "Art/Audio/UI/UI_TouchBtn");
        Register("UI_STARTGAMEBTN", FileType.AUDIO, "Art/Audio/UI/StartGameBtn");
        Register("BG_SEARCH_BLUETOOTH", FileType.AUDIO, "Art/Audio/BG/Hall/SearchBlue");
        Register("UI_BLUETOOTHSUCCLL", FileType.AUDIO, "Art/Audio/UI/BluetoothConnectSuccfully");
        Register("OB_CHANGEWEAPON", FileType.AUDIO, "Art/Audio/Effects/Onboard/ChangeGunEffect/ChangeWeapon");

        Register("FS_BG", FileType.AUDIO, "Art/Audio/BG/FlyingSaucer/FSBG");
        Register("FS_BOMB", FileType.AUDIO, "Art/Audio/Effects/Boom/FSBomb");
        Register("FS_FIRE", FileType.AUDIO, "Art/Audio/Effects/Fire/FSFire");
        Register("FS_SHOOT", FileType.AUDIO, "Art/Audio/Effects/Boom/FSShoot");

        // Each game's entries follow the same pattern: a background clip plus effect clips, all
        // single AUDIO entries requested as AudioClip.
        Register("LE_BG", FileType.AUDIO, "Art/Audio/BG/LetterPlay/LEBG1");
        Register("LE_BOMB", FileType.AUDIO, "Art/Audio/Effects/Boom/LEBomb");
        Register("LE_FIRE", FileType.AUDIO, "Art/Audio/Effects/Fire/LEFire");

        Register("ID_BG", FileType.AUDIO, "Art/Audio/BG/IdiomPlay/IDBG2");
        Register("ID_FIRE", FileType.AUDIO, "Art/Audio/Effects/Fire/IDFire");
        Register("ID_HIT", FileType.AUDIO, "Art/Audio/Effects/Fire/IDHit");
        Register("ID_RIGHT", FileType.AUDIO, "Art/Audio/Effects/Fire/IDRight");
        Register("ID_WRONG", FileType.AUDIO, "Art/Audio/Effects/Fire/IDWrong");

        // Three more folder entries. Each resolves to an AudioClip[] holding every AudioClip found
        // under that folder.
        Register("FX_PEOPLETALKING", FileType.AUDIODIR, "Art/Audio/Effects/PeopleTalking");
        Register("BG_ONBOARD", FileType.AUDIODIR, "Art/Audio/BG/Onboard");
        // "OB_WEAPONATTACK" points at the folder that also holds the clip registered as
        // "OB_MACHINESHOOT". The two ids are loaded and cached independently, so that clip can be
        // reached alone and as part of the folder array.
        Register("OB_WEAPONATTACK", FileType.AUDIODIR, "Art/Audio/Effects/Onboard/ShootEffect");

        Register("BASKETBALL_BG", FileType.AUDIO, "Art/Audio/BG/Basketball/Basketballbg");
        Register("BASKETBALL_HITBOARD", FileType.AUDIO, "Art/Audio/Effects/Basketball/hitboard");
        Register("BASKETBALL_HITFRAME", FileType.AUDIO, "Art/Audio/Effects/Basketball/hitframe");
        Register("BASKETBALL_HITFLOOR", FileType.AUDIO, "Art/Audio/Effects/Basketball/hitfloor");
        Register("BASKETBALL_NET", FileType.AUDIO, "Art/Audio/Effects/Basketball/net");

        Register("SHOOTBALLOON_BG", FileType.AUDIO, "Art/Audio/BG/ShootBalloon/shootballoon_bg");
        Register("BALLOON_BOOM", FileType.AUDIO, "Art/Audio/Effects/Boom/balloon_boom");

        Register("BG_PLAYBOTTLE", FileType.AUDIO, "Art/Audio/BG/PlayBottle/PlayBottle_bg");

        Register("TURNBLOCK_BG", FileType.AUDIO, "Art/Audio/BG/TurnBlock/turnblock_bg");
        Register("TURNBLOCK_HIT", FileType.AUDIO, "Art/Audio/Effects/Hit/TurnBlockHit");

        Register("PB_BALLTHROW", FileType.AUDIO, "Art/Audio/Effects/PlayBottle/ballThrowShot");
        Register("PB_BOTTLECRASH", FileType.AUDIO, "Art/Audio/Effects/PlayBottle/bottleCrash");
        Register("PB_BOTTLEFALL", FileType.AUDIO, "Art/Audio/Effects/PlayBottle/bottleFall");

        Register("TIP_VICTORY", FileType.AUDIO, "Art/Audio/UI/Common/victory");
        Register("TIP_DEFEATED", FileType.AUDIO, "Art/Audio/UI/Common/defeate");

        Register("MOLEATTACK_BG", FileType.AUDIO, "Art/Audio/BG/MoleAttack/MoleAttack_BG");
        Register("SLINGSHOT", FileType.AUDIO, "Art/Audio/Effects/MoleAttack/SlingShot");
        Register("CORRECT_HIT", FileType.AUDIO, "Art/Audio/Effects/MoleAttack/correctShot");
        Register("INCORRECT_HIT", FileType.AUDIO, "Art/Audio/Effects/MoleAttack/incorrectShot");

        Register("FRUITBOOM", FileType.AUDIO, "Art/Audio/Effects/FruitShoot/fruitBoom");
        Register("BOMBBOOM", FileType.AUDIO, "Art/Audio/Effects/FruitShoot/bombBoom");
        Register("FRUITSHOOT_BG", FileType.AUDIO, "Art/Audio/Effects/FruitShoot/fruitBG");
        Register("FRUITSHOOTQQTANG_BG", FileType.AUDIO, "Art/Audio/BG/FruitShoot/qqtang");

        Register("PRACTICE_BG", FileType.AUDIO, "Art/Audio/BG/ShootPractice/Practice_Bg");
        Register("RIGHT_PRACTICE_HIT", FileType.AUDIO, "Art/Audio/Effects/ShootPractice/right_hit");
        Register("ERROR_PRACTICE_HIT", FileType.AUDIO, "Art/Audio/Effects/ShootPractice/error_hit");

        Register("CS_HIT", FileType.AUDIO, "Art/Audio/Effects/ChristmasGift/cs_hit");
        Register("CS_FULL", FileType.AUDIO, "Art/Audio/Effects/ChristmasGift/cs_full");

        Register("SHOOTMUSHROOM_BG", FileType.AUDIO, "Art/Audio/BG/ShootMushroom/mushroom_bg");

        Register("STICKPIN_BG", FileType.AUDIO, "Art/Audio/BG/StickPin/StickPinBgMusic");
        Register("RINGTOSS_BG", FileType.AUDIO, "Art/Audio/BG/RingToss/RingTossBgMusic");
        Register("GOLFPLAY_BG", FileType.AUDIO, "Art/Audio/BG/GolfPlay/GolfPlayBgMusic");
        Register("PLAYDART_BG", FileType.AUDIO, "Art/Audio/BG/PlayDart/PlayDartBgMusic");
        Register("JUMPBIRD_BG", FileType.AUDIO, "Art/Audio/BG/JumpBird/JumpBirdBgMusic");
        Register("OUTOFMAZE_BG", FileType.AUDIO, "Art/Audio/BG/OutofMaze/OutofMazeBgMusic");
        Register("POLARVEHICLE_BG", FileType.AUDIO, "Art/Audio/BG/PolarVehicle/PolarVehicleBg");
        Register("HUNTINGTITAN_BG", FileType.AUDIO, "Art/Audio/BG/HuntingTitan/HuntTitanBg");
        Register("ISLANDHUNTING_BG", FileType.AUDIO, "Art/Audio/BG/IslandHunging/IslandHuntingMusicBG");
        Register("DOARITHMETIC_BG", FileType.AUDIO, "Art/Audio/BG/DoArithmetic/DoArithmeticBgMusic");
        Register("REMEMBERWORD_BG", FileType.AUDIO, "Art/Audio/BG/RememberWord/RememberWordBgMusic");
        Register("REMEMBERWORDREWARD_BG", FileType.AUDIO, "Art/Audio/BG/RememberWord/RememberWordRewardMusic");
        Register("CHRISTMASGIFT_BG", FileType.AUDIO, "Art/Audio/BG/ChristmasGift/christmasGiftBG");
        Register("OCEANFISHING_BG", FileType.AUDIO, "Art/Audio/BG/OceanFishing/oceanFishingBG");

        Register("GOLFPLAY_GO", FileType.AUDIO, "Art/Audio/Effects/GolfPlay/GolfPlayOn");
        Register("PLAYDART_GO", FileType.AUDIO, "Art/Audio/Effects/PlayDart/PlayDartGo");
        Register("PLAYDART_ON", FileType.AUDIO, "Art/Audio/Effects/PlayDart/PlayDartOn");
        Register("RINGTOSS_OK", FileType.AUDIO, "Art/Audio/Effects/RingToss/TossAppear");
        Register("JUMPBIRD_STAR", FileType.AUDIO, "Art/Audio/Effects/JumpBird/EatStar");
        Register("JUMPBIRD_CIRCLE", FileType.AUDIO, "Art/Audio/Effects/JumpBird/BirdCircle");
        Register("JUMPBIRD_JUMP", FileType.AUDIO, "Art/Audio/Effects/JumpBird/BirdJump");
        Register("GHOST_EFFECT", FileType.AUDIO, "Art/Audio/Effects/OutOfMaze/Ghost");
        Register("HUNTINGTHROWSTONE", FileType.AUDIO, "Art/Audio/Effects/HuntingTitan/ThrowStone");
        Register("JUMPAUDIO", FileType.AUDIO, "Art/Audio/Effects/HuntingTitan/JumpAudio");
        Register("CROUCHAUDIO", FileType.AUDIO, "Art/Audio/Effects/HuntingTitan/CrouchAudio");

        // Ids ending in _BG here are plain AUDIO entries like any other. Only the FileType affects
        // how an entry loads; the suffix means nothing to this class.
        Register("WALFDEAD_BG", FileType.AUDIO, "Art/Audio/Effects/IslandHunting/WalfDead");
        Register("ANIMALDEAD_BG", FileType.AUDIO, "Art/Audio/Effects/IslandHunting/AnimalDead");
        Register("GETMEET_BG", FileType.AUDIO, "Art/Audio/Effects/IslandHunting/GetMeet");
        Register("PLAYERHURT_BG", FileType.AUDIO, "Art/Audio/Effects/IslandHunting/PlayerHurt");
        Register("WALFATTACK_EFFECT", FileType.AUDIO, "Art/Audio/Effects/IslandHunting/WalfAttack");

        Register("ENEMYHURT", FileType.AUDIO, "Art/Audio/Effects/ColosseumKing/enemyHurt");
        Register("PLAYERHURT", FileType.AUDIO, "Art/Audio/Effects/ColosseumKing/playerHurt");
        Register("CK_SHOOT", FileType.AUDIO, "Art/Audio/Effects/ColosseumKing/shejian");
        Register("CK_MASI", FileType.AUDIO, "Art/Audio/Effects/ColosseumKing/masi");
        Register("CK_HUIDAO", FileType.AUDIO, "Art/Audio/Effects/ColosseumKing/huidao");
        Register("CK_GETBUFF", FileType.AUDIO, "Art/Audio/Effects/ColosseumKing/getBuff");

        Register("BUYPOLAR", FileType.AUDIO, "Art/Audio/Effects/PolarVehicle/Buy");
        Register("POLARBULLETTRIGGER", FileType.AUDIO, "Art/Audio/Effects/PolarVehicle/BulletTrigger");
        Register("POLAROPENSTORE", FileType.AUDIO, "Art/Audio/Effects/PolarVehicle/OpenStore");
        Register("POLARSHOOTBULLET", FileType.AUDIO, "Art/Audio/Effects/PolarVehicle/ShootBullet");
        Register("POLARGETGOLD", FileType.AUDIO, "Art/Audio/Effects/PolarVehicle/GetGold");
        Register("POLARSHOOTMONSTER", FileType.AUDIO, "Art/Audio/Effects/PolarVehicle/ShootMoster");

        Register("SPACESHOOTERBOSS_BG", FileType.AUDIO, "Art/Audio/BG/SpaceShooter/BossBg");
        Register("SPACESHOOTER_BG", FileType.AUDIO, "Art/Audio/BG/SpaceShooter/SpaceShooterBg");
        Register("COLORMASTER_BG", FileType.AUDIO, "Art/Audio/BG/ColorMaster/colorMasterBG");
        
        Register("SSBOSSBOMB", FileType.AUDIO, "Art/Audio/Effects/SpaceShooter/BossBomb");
        Register("SSCLEAR", FileType.AUDIO, "Art/Audio/Effects/SpaceShooter/Clear");
        Register("SSENEMYBOMB_BG", FileType.AUDIO, "Art/Audio/Effects/SpaceShooter/EnemyBomb");
        Register("SSENEMYSHOT", FileType.AUDIO, "Art/Audio/Effects/SpaceShooter/EnemyShot");
        Register("SSPLAYERSHOT", FileType.AUDIO, "Art/Audio/Effects/SpaceShooter/PlayerShoot");
        Register("SSPROTECTSHELD", FileType.AUDIO, "Art/Audio/Effects/SpaceShooter/ProtectSheld");

        Register("DOUBLEGOLDBG", FileType.AUDIO, "Art/Audio/BG/DoubleGold/DoubleGold_gb");
        Register("DBGOLDHIT", FileType.AUDIO, "Art/Audio/Effects/DoubleGold/goldHit");

        Register("CASTLEBATTLEBG", FileType.AUDIO, "Art/Audio/BG/CastleBattle/CastleBattleBG");
        Register("WEAPONHIT", FileType.AUDIO, "Art/Audio/Effects/CastleBattle/weaponHit");
        Register("WEAPONTHROW", FileType.AUDIO, "Art/Audio/Effects/CastleBattle/weaponThrow");
        Register("CHANGEWEAPON", FileType.AUDIO, "Art/Audio/Effects/CastleBattle/changeWeapon");

        Register("SKIING_SHOOT", FileType.AUDIO, "Art/Audio/Effects/SkiingAdventure/_shot");
        Register("SKIING_HITOBSTACLE", FileType.AUDIO, "Art/Audio/Effects/SkiingAdventure/_hitObtacle");
        Register("SKIING_SHOOTTREE", FileType.AUDIO, "Art/Audio/Effects/SkiingAdventure/_shootTree");
        Register("SKIING_SHOOTSNOWMAN", FileType.AUDIO, "Art/Audio/Effects/SkiingAdventure/_hitSnowman");

        Register("MEMORYROOM_BG", FileType.AUDIO, "Art/Audio/BG/MemoryRoom/party");

        Register("AGENTTASK_BG", FileType.AUDIO, "Art/Audio/BG/AgentTask/agentTask_BG");
        Register("DANGEROUSAMBUSH_BG", FileType.AUDIO, "Art/Audio/BG/DangerousAmbush/dangerousAmbushBg");
        Register("DANGEROUSAMBUSH_BOMB", FileType.AUDIO, "Art/Audio/Effects/DangerousAmbush/bomb00");
        Register("DANGEROUSAMBUSH_METALHIT", FileType.AUDIO, "Art/Audio/Effects/DangerousAmbush/metalHit");
        Register("SPACESHOOTER_METALHIT", FileType.AUDIO, "Art/Audio/Effects/SpaceShooter/Bash");

        Register("COLOSSEUMKING_BG", FileType.AUDIO, "Art/Audio/BG/ColosseumKing/roman");

        Register("BOSSROAR",FileType.AUDIO, "Art/Audio/Effects/KillOrcs/BossRoar");
        Register("LEVELUP", FileType.AUDIO, "Art/Audio/Effects/KillOrcs/levelUp");
        Register("ORCSCONVERSELY", FileType.AUDIO, "Art/Audio/Effects/KillOrcs/orcsConversely");
        Register("KILLORCS_BG", FileType.AUDIO, "Art/Audio/BG/KillOrcs/killOrcs-bg");

        Register("PRISONBREAK_BG", FileType.AUDIO, "Art/Audio/BG/PrisonBreak/prisonBreakBg");
        Register("PB_DOOROPEN", FileType.AUDIO, "Art/Audio/Effects/PrisonBreak/doorOpen1");
        Register("PB_GETEQUIPMENT", FileType.AUDIO, "Art/Audio/Effects/PrisonBreak/getEquipment");

        Register("COLORMATCHING_BG", FileType.AUDIO, "Art/Audio/BG/ColorMatching/colorMatchingBg");

        Register("DOARITHWRIAT_GREAT", FileType.AUDIO, "Art/Audio/Effects/DoArithmetic/Great");
        Register("DOARITHWRIAT_WRONG", FileType.AUDIO, "Art/Audio/Effects/DoArithmetic/Wrong");
        Register("DOARITHWRIAT_TIME", FileType.AUDIO, "Art/Audio/Effects/DoArithmetic/Time");

        Register("REWARD_EFFECT", FileType.AUDIO, "Art/Audio/Effects/RememberWord/Reward");

        Register("OF_COIN", FileType.AUDIO, "Art/Audio/Effects/OceanFishing/FX_coin");
        Register("OF_GETSCORE", FileType.AUDIO, "Art/Audio/Effects/OceanFishing/FX_getScore");
        Register("OF_SHOT", FileType.AUDIO, "Art/Audio/Effects/OceanFishing/FX_shot");
        Register("OF_OPENNET", FileType.AUDIO, "Art/Audio/Effects/OceanFishing/FX_openNet");

        Register("SUPER_PUNCH", FileType.AUDIO, "Art/Audio/Effects/ZombieEncircling/Sounds/Other/SuperPunch");

        // TEXTUREDIR loads all Texture2D assets under the folder with Resources.LoadAll, so
        // request it as Texture2D[]. The type name "Texture2D[]" starts with "Texture2D" and
        // passes the type check.
        Register("ONBOARDENEMYBEHAVIOURTEXTURES", FileType.TEXTUREDIR, "Art/UI/Battle/Onboard/EnemyTextures");

        // A SPRITES entry passes an explicit array, which becomes the registry value.
        // GetFile<Sprite[]>("SCP_TEX_PF") returns a two-element Sprite[]: index 0 comes from
        // ".../0new" and index 1 from ".../1new". Any slot whose path finds no sprite is null.
        Register("SCP_TEX_PF", FileType.SPRITES, new string[] { 
            "Art/UI/Hall/SCP/PF/0new",
            "Art/UI/Hall/SCP/PF/1new"
        });
        Register("SCP_TEX_FS", FileType.SPRITES, new string[] { 
            "Art/UI/Hall/SCP/FS/0new",
            "Art/UI/Hall/SCP/FS/1new"
        });
        Register("SCP_TEX_OB", FileType.SPRITES, new string[] { 
            "Art/UI/Hall/SCP/OB/0new",
            "Art/UI/Hall/SCP/OB/1new"
        });

        Register("SCP_TEX_SB", FileType.SPRITES, new string[] { 
            "Art/UI/Hall/SCP/SB/0new",
            "Art/UI/Hall/SCP/SB/1new"
        });
        Register("SCP_TEX_BB", FileType.SPRITES, new string[] { 
            "Art/UI/Hall/SCP/BB/0new",
            "Art/UI/Hall/SCP/BB/1new"
        });
        Register("SCP_TEX_PB", FileType.SPRITES, new string[] { 
            "Art/UI/Hall/SCP/PB/0new",
            "Art/UI/Hall/SCP/PB/1new"
        });
        Register("SCP_TEX_TB", FileType.SPRITES, new string[] { 
            "Art/UI/Hall/SCP/TB/0new",
            "Art/UI/Hall/SCP/TB/1new"
        });
        // This set and the ones after it use files named "0" and "1" instead of "0new" and "1new".
        // The array layout is the same, element 0 then element 1.
        Register("SCP_TEX_MA", FileType.SPRITES, new string[] { 
            "Art/UI/Hall/SCP/MA/0",
            "Art/UI/Hall/SCP/MA/1"
        });

        // A trailing comma after the last string is allowed in a C# array initializer and adds no
        // element, so this array still has length 2.
        Register("SCP_TEX_SHOOTPRACTICE", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/ShootPractice/0",
            "Art/UI/Hall/SCP/ShootPractice/1",
        });

        Register("SCP_TEX_FRUITSHOOT", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/FruitShoot/0",
            "Art/UI/Hall/SCP/FruitShoot/1",
        });

        Register("SCP_TEX_SHOOTMUSHROOM", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/ShootMushroom/0",
            "Art/UI/Hall/SCP/ShootMushroom/1",
        });

        Register("SCP_TEX_SPACESHOOTER", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/SpaceShooter/0",
            "Art/UI/Hall/SCP/SpaceShooter/1",
        });


        Register("SCP_TEX_STICKPIN", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/StickPin/0",
            "Art/UI/Hall/SCP/StickPin/1",
        });


        Register("SCP_TEX_RINGTOSS", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/RingToss/0",
            "Art/UI/Hall/SCP/RingToss/1",
        });


        Register("SCP_TEX_DOUBLEGOLD", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/DoubleGold/0",
            "Art/UI/Hall/SCP/DoubleGold/1",
        });

        Register("SCP_TEX_GLOFPLAY", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/GolfPlay/0",
            "Art/UI/Hall/SCP/GolfPlay/1"
        });
        Register("SCP_TEX_CASTLEBATTLE", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/CastleBattle/0",
            "Art/UI/Hall/SCP/CastleBattle/1"
        });

        Register("SCP_TEX_SKIINGADVENTURE", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/SkiingAdventure/0",
            "Art/UI/Hall/SCP/SkiingAdventure/1",
        });

        Register("SCP_TEX_PLAYDART", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/PlayDart/0",
            "Art/UI/Hall/SCP/PlayDart/1",
        });

        Register("SCP_TEX_MEMORYROOM", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/MemoryRoom/0",
            "Art/UI/Hall/SCP/MemoryRoom/1",
        });

        Register("SCP_TEX_JUMPBIRD", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/JumpBird/0",
            "Art/UI/Hall/SCP/JumpBird/1",
        });

        Register("SCP_TEX_AGENTTASK", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/AgentTask/0",
            "Art/UI/Hall/SCP/AgentTask/1"
        });

        Register("SCP_TEX_MAZE", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/OutOfMaze/0",
            "Art/UI/Hall/SCP/OutOfMaze/1"
        });
        Register("SCP_TEX_POLARVEHICLE", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/PolarVehicle/0",
            "Art/UI/Hall/SCP/PolarVehicle/1"
        });
        Register("SCP_TEX_ZOMBIEENCIRCLING", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/ZombieEncircling/0",
            "Art/UI/Hall/SCP/ZombieEncircling/1"
        });
        Register("SCP_TEX_HUNTINGTITAN", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/HuntingTitan/0",
            "Art/UI/Hall/SCP/HuntingTitan/1"
        });
        Register("SCP_TEX_DANGEROUSAMBUSH", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/DangerousAmbush/0",
            "Art/UI/Hall/SCP/DangerousAmbush/1"
        });

        Register("SCP_TEX_CITYHUNTER", FileType.SPRITES, new string[] { "Art/UI/Hall/SCP/CityHunter/0",
            "Art/UI/Hall/SCP/CityHunter/1"
        });
        Register("SCP_TEX_ISLANDHUNTING", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/IslandHunting/0",
            "Art/UI/Hall/SCP/IslandHunting/1"
        });
        Register("SCP_TEX_COLOSSEUMKING", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/ColosseumKing/0",
            "Art/UI/Hall/SCP/ColosseumKing/1"
        });

        Register("SCP_TEX_KILLORCS", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/KillOrcs/0",
            "Art/UI/Hall/SCP/KillOrcs/1"
        });
        Register("SCP_TEX_PRISONBREAK", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/PrisonBreak/0",
            "Art/UI/Hall/SCP/PrisonBreak/1"
        });
        
        Register("SCP_TEX_AERIALVEHICLE", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/AerialVehicle/0",
            "Art/UI/Hall/SCP/AerialVehicle/1"
        });

        Register("SCP_TEX_BEARRUN", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/BearRun/0",
            "Art/UI/Hall/SCP/BearRun/1"
        });

        Register("SCP_TEX_DOARITHMETIC", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/DoArithmetic/0",
            "Art/UI/Hall/SCP/DoArithmetic/1"
        });
        Register("SCP_TEX_COLORMASTER", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/ColorMaster/0",
            "Art/UI/Hall/SCP/ColorMaster/1"
        });
         Register("SCP_TEX_REMEMBERWORD", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/RememberWord/0",
            "Art/UI/Hall/SCP/RememberWord/1"
        });

        Register("SCP_TEX_IDIOMELIMINATE", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/IdiomEliminate/0",
            "Art/UI/Hall/SCP/IdiomEliminate/1"
        });

        Register("SCP_TEX_TANKBATTLE", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/TankBattle/0",
            "Art/UI/Hall/SCP/TankBattle/1"
        });

        Register("SCP_TEX_GUESSRIDDLE", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/GuessRiddle/0",
            "Art/UI/Hall/SCP/GuessRiddle/1"
        });

		Register("SCP_TEX_CHRISTMASGIFT", FileType.SPRITES, new string[]
        {
            "Art/UI/Hall/SCP/ChristmasGift/0",
            "Art/UI/Hall/SCP/ChristmasGift/1"
        });


        // A SPRITE entry loads one Sprite from paths[0] and is requested with GetFile<Sprite>. Ids
        // with an _ENGLISH suffix are separate entries with their own paths, and the caller
        // chooses between the pair.
        Register("TIP_CLEAR", FileType.SPRITE, "Art/UI/Hall/SCP/tongguan");
        Register("TIP_CLEAR_ENGLISH", FileType.SPRITE, "Art/UI/Common/tongguanY");
        Register("TIP_VICTORYIMG", FileType.SPRITE, "Art/UI/Hall/SCP/shengli");
        Register("TIP_VICTORYIMG_ENGLISH", FileType.SPRITE, "Art/UI/Common/shengliY");
        Register("TIP_DEFI", FileType.SPRITE, "Art/UI/Common/shibai");
        Register("TIP_DEFI_ENGLISH", FileType.SPRITE, "Art/UI/Common/shibaiY");

        Register("STRAIGHT_RIBBON_VICTORY", FileType.SPRITE, "Art/UI/Common/shenglidi1");
        Register("STRAIGHT_RIBBON_DEFEAT", FileType.SPRITE, "Art/UI/Common/shibaidi1");
        Register("STRAIGHT_RIBBON_DEFEAT2", FileType.SPRITE, "Art/UI/Common/shibaidi2");
        Register("CURVED_RIBBON_VICTORY", FileType.SPRITE, "Art/UI/Common/shenglidi");
        Register("CURVED_RIBBON_DEFEAT", FileType.SPRITE, "Art/UI/Common/shibaidi");

        // These dialog title images also use the single SPRITE kind. Each id maps to its own path
        // and its own cache slot.
        Register("DIALOG_TITLEIMG_DEFEAT", FileType.SPRITE, "Art/UI/Battle/SpaceShooter/shibaidi");
        Register("DIALOG_TITLEIMG_VICTORY", FileType.SPRITE, "Art/UI/Battle/SpaceShooter/shneglidi");
        Register("DIALOG_TITLETEXT_DEFEAT", FileType.SPRITE, "Art/UI/Battle/SpaceShooter/shibai0");
        Register("DIALOG_TITLETEXT_VICTORY", FileType.SPRITE, "Art/UI/Battle/SpaceShooter/shengli0");

        Register("KO_VICTORYIMG", FileType.SPRITE, "Art/UI/Battle/KillOrcs/shenglipaizi");
        Register("KO_VICTORYTEXTIMG", FileType.SPRITE, "Art/UI/Common/koshengli");
        Register("KO_VICTORYTEXTIMG_ENGLISH", FileType.SPRITE, "Art/UI/Common/kowin");
        Register("KO_DEFEATEIMG", FileType.SPRITE, "Art/UI/Battle/KillOrcs/shibaipaizi");
        Register("KO_DEFEATETEXTIMG", FileType.SPRITE, "Art/UI/Common/koshibai");
        Register("KO_DEFEATETEXTIMG_ENGLISH", FileType.SPRITE, "Art/UI/Common/kofail");

        Register("KO_RETURNIMG", FileType.SPRITE, "Art/UI/Battle/KillOrcs/return");
        Register("KO_NEXTIMG", FileType.SPRITE, "Art/UI/Battle/KillOrcs/next");

        Register("CM_RIGHT", FileType.SPRITE,"Art/UI/Battle/ColorMatching/right");
        Register("CM_WRONG", FileType.SPRITE, "Art/UI/Battle/ColorMatching/wrong");

        Register("TIP_BLOCK_ENGLISH1", FileType.SPRITE, "Art/UI/Battle/TurnBlock/E1");
        Register("TIP_BLOCK_ENGLISH2", FileType.SPRITE, "Art/UI/Battle/TurnBlock/E2");
        Register("TIP_BLOCK_ENGLISH3", FileType.SPRITE, "Art/UI/Battle/TurnBlock/E3");
        Register("TIP_BLOCK_ENGLISH4", FileType.SPRITE, "Art/UI/Battle/TurnBlock/E4");
        Register("TIP_BLOCK_ENGLISH5", FileType.SPRITE, "Art/UI/Battle/TurnBlock/E5");
        Register("TIP_BLOCK_ENGLISH6", FileType.SPRITE, "Art/UI/Battle/TurnBlock/E6");

        Register("DA_TAG_MAN", FileType.SPRITE, "Art/UI/Battle/DangerousAmbush/man");
        Register("DA_TAG_MINIBUS", FileType.SPRITE, "Art/UI/Battle/DangerousAmbush/minibus");
        Register("DA_TAG_MOTORBIKE", FileType.SPRITE, "Art/UI/Battle/DangerousAmbush/motorbike");

        // These keys use mixed case, unlike the upper-case ids above. Matching is case-sensitive,
        // so "HotImgChinese" and "HOTIMGCHINESE" would be different ids.
        Register("HotImgChinese", FileType.SPRITE, "Art/UI/Hall/HallPart/HotChinese");
        Register("HotImgEnglish", FileType.SPRITE, "Art/UI/Hall/HallPart/HotEnglish");
        Register("NetImgChinese", FileType.SPRITE, "Art/UI/Hall/HallPart/NetChinese");
        Register("NetImgEnglish", FileType.SPRITE, "Art/UI/Hall/HallPart/NetEnglish");

        // Hall images are keyed by plain game names. These keys differ from upper-case audio ids
        // such as "SPACESHOOTER_BG", so each game name here is its own entry.
        Register("SpaceShooter", FileType.SPRITE, "Art/UI/Hall/HallImg/SpaceShooter");
        Register("PlayBottle", FileType.SPRITE, "Art/UI/Hall/HallImg/PlayBottle");
        Register("ShootBalloon", FileType.SPRITE, "Art/UI/Hall/HallImg/ShootBalloon");
        Register("Basketball", FileType.SPRITE, "Art/UI/Hall/HallImg/Basketball");
        Register("MoleAttack", FileType.SPRITE, "Art/UI/Hall/HallImg/MoleAttack");
        Register("TurnBlock", FileType.SPRITE, "Art/UI/Hall/HallImg/TurnBlock");
        Register("PlaneFighting", FileType.SPRITE, "Art/UI/Hall/HallImg/PlaneFighting");

        Register("ShootPractice", FileType.SPRITE, "Art/UI/Hall/HallImg/ShootPractice");
        Register("ShootMushroom", FileType.SPRITE, "Art/UI/Hall/HallImg/ShootMushroom");
        Register("StickPin", FileType.SPRITE, "Art/UI/Hall/HallImg/StickPin");
        Register("RingToss", FileType.SPRITE, "Art/UI/Hall/HallImg/RingToss");
        Register("DoubleGold", FileType.SPRITE, "Art/UI/Hall/HallImg/DoubleGold");
        Register("CastleBattle", FileType.SPRITE, "Art/UI/Hall/HallImg/CastleBattle");
        Register("UltimateFrisbee", FileType.SPRITE, "Art/UI/Hall/HallImg/UltimateFrisbee");
        Register("GolfPlay", FileType.SPRITE, "Art/UI/Hall/HallImg/GolfPlay");
        Register("SkiingAdventure", FileType.SPRITE, "Art/UI/Hall/HallImg/SkiingAdventure");
        Register("PlayDart", FileType.SPRITE, "Art/UI/Hall/HallImg/PlayDart");
        Register("QiangTanDengLu", FileType.SPRITE, "Art/UI/Hall/HallImg/QiangTanDengLu");
        Register("MemoryRoom", FileType.SPRITE, "Art/UI/Hall/HallImg/MemoryRoom");
        Register("JumpBird", FileType.SPRITE, "Art/UI/Hall/HallImg/JumpBird");
        Register("AgentTask", FileType.SPRITE, "Art/UI/Hall/HallImg/AgentTask");
        Register("OutOfMaze", FileType.SPRITE, "Art/UI/Hall/HallImg/OutOfMaze");
        Register("PolarVehicle", FileType.SPRITE, "Art/UI/Hall/HallImg/PolarVehicle");
        Register("DangerousAmbush", FileType.SPRITE, "Art/UI/Hall/HallImg/DangerousAmbush");
        Register("ZombieEncircling", FileType.SPRITE, "Art/UI/Hall/HallImg/ZombieEncircling");
        Register("CatchZoon", FileType.SPRITE, "Art/UI/Hall/HallImg/CatchZoon");
        Register("DaChengYu", FileType.SPRITE, "Art/UI/Hall/HallImg/DaChengYu");
        Register("DaZiMu", FileType.SPRITE, "Art/UI/Hall/HallImg/DaZiMu");
        Register("FruitShoot", FileType.SPRITE, "Art/UI/Hall/HallImg/FruitShoot");
        Register("HuntingTitan", FileType.SPRITE, "Art/UI/Hall/HallImg/HuntingTitan");
        Register("CityHunter", FileType.SPRITE, "Art/UI/Hall/HallImg/CityHunter");
        Register("IslandHunting", FileType.SPRITE, "Art/UI/Hall/HallImg/IslandHunting");
        Register("GunBattle", FileType.SPRITE, "Art/UI/Hall/HallImg/GunBattle");
        Register("ColosseumKing", FileType.SPRITE, "Art/UI/Hall/HallImg/ColosseumKing");
        Register("KillOrcs", FileType.SPRITE, "Art/UI/Hall/HallImg/KillOrcs");
        Register("PrisonBreak", FileType.SPRITE, "Art/UI/Hall/HallImg/PrisonBreak");
        Register("AerialVehicle", FileType.SPRITE, "Art/UI/Hall/HallImg/AerialVehicle");
        Register("ColorMatching", FileType.SPRITE, "Art/UI/Hall/HallImg/ColorMatching");
        Register("BearRun", FileType.SPRITE, "Art/UI/Hall/HallImg/BearRun");
        Register("DoArithmetic", FileType.SPRITE, "Art/UI/Hall/HallImg/DoArithmetic");
        Register("ColorMaster", FileType.SPRITE, "Art/UI/Hall/HallImg/ColorMaster");
        Register("RememberWord", FileType.SPRITE, "Art/UI/Hall/HallImg/RememberWord");
		Register("ChristmasGift", FileType.SPRITE, "Art/UI/Hall/HallImg/ChristmasGift");
        Register("IdiomEliminate", FileType.SPRITE, "Art/UI/Hall/HallImg/IdiomEliminate");
        Register("TankBattle", FileType.SPRITE, "Art/UI/Hall/HallImg/TankBattle");
        Register("OceanFishing", FileType.SPRITE, "Art/UI/Hall/HallImg/OceanFishing");
        Register("GuessRiddle", FileType.SPRITE, "Art/UI/Hall/HallImg/GuessRiddle");
        Register("InfernalAffairs", FileType.SPRITE, "Art/UI/Hall/HallImg/InfernalAffairs");

        // Five sprites load into a Sprite[] in this listed order. GetFile<Sprite[]>("GUN1")[4]
        // comes from the last path, so any index a caller uses must match this listing.
        Register("GUN1", FileType.SPRITES, new string[] 
        {
            "Art/UI/Battle/HuntingTitan/shouqiang",
            "Art/UI/Battle/HuntingTitan/chonfengqiang",
            "Art/UI/Battle/HuntingTitan/buqiang",
            "Art/UI/Battle/HuntingTitan/huojiantong",
            "Art/UI/Battle/HuntingTitan/shoulei"
        });

		// A separate three-element list. "GUN" and "GUN1" are unrelated keys, each loaded and
		// cached on its own.
		Register("GUN",FileType.SPRITES, new string[]
        {
            "Art/UI/Battle/GunBattle/shouqiang",
            "Art/UI/Battle/GunBattle/chongfengqiang",
            "Art/UI/Battle/GunBattle/buqiang"
        });


        // Paths containing non-ASCII characters go to Resources.Load unchanged and must match the
        // asset file names exactly. Array indices 0 to 3 follow the listed order.
        Register("ONBOARDWEAPONICONS", FileType.SPRITES, new string[] { 
            "Art/UI/Battle/Onboard/WeaponsSprite/0_手枪",
            "Art/UI/Battle/Onboard/WeaponsSprite/1_机关枪",
            "Art/UI/Battle/Onboard/WeaponsSprite/2_炮筒",
            "Art/UI/Battle/Onboard/WeaponsSprite/3_导弹"
        });
        // A two-element Sprite[]: element 0 is loaded from the first path, element 1 from the
        // second.
        Register("LETTER_FACE", FileType.SPRITES, new string[] { 
            "Art/UI/Battle/LetterPlay/Smile",
            "Art/UI/Battle/LetterPlay/Cry",
        });

        // Dialog ids go into the same registries after everything above. A dialog id that repeats
        // an id already registered makes Add throw, and Init stops there with the earlier entries
        // in place.
        RegisterDialog();
    }

    /// <summary>
    /// Registers the dialog-view sprites. It is private and called only from Init, so it runs once
    /// for each Init that gets this far.
    /// </summary>
    private void RegisterDialog()
    {
        Register("DIALOG_CONFIRMBTN", FileType.SPRITE, "Art/UI/DialogView/confirm2");
        Register("DIALOG_CANCELBTN", FileType.SPRITE, "Art/UI/DialogView/cancel2");
        // Same path as "DIALOG_CONFIRMBTN" under a different id. Each id gets its own registry and
        // cache entry, so GetFile loads the path once per id.
        Register("DIALOG_IKNOWBTN", FileType.SPRITE, "Art/UI/DialogView/confirm2");
        Register("DIALOG_BG", FileType.SPRITE, "Art/UI/DialogView/dialogbg");
        Register("DIALOG_STR_BG", FileType.SPRITE, "Art/UI/DialogView/dialogStrBg");
        Register("DIALOG_OUT_FRAME1", FileType.SPRITE, "Art/UI/DialogView/dialogOutFrame1");
        Register("DIALOG_OUT_FRAME2", FileType.SPRITE, "Art/UI/DialogView/dialogOutFrame2");
    }


    /// <summary>
    /// params lets callers pass either one path or an array. The array is stored as given, so a
    /// caller that keeps a passed array and edits it later changes what GetFile loads. With no
    /// paths, an empty array is stored: single and DIR kinds then fail at paths[0] with
    /// IndexOutOfRangeException, and plural kinds load empty arrays.
    /// </summary>
    private void Register(string id, FileType fileType, params string[] paths)
    {
        // The path entry is added before the type entry. A duplicate or null id throws on this
        // line, so neither dictionary changes for that call and both keep the same keys.
        fileID_PathDict.Add(id, paths);
        fileID_Type.Add(id, fileType);
    }

    /// <summary>
    /// 获取特定的文件，如果从未被加载过，那么就会加载这个文件；
    /// 反之，为了节约开销直接返回之前文件
    /// </summary>
    /// <typeparam name="T">文件类型，仅支持UnityEngine.AudioClip、UnityEngine.Sprite和UnityEngine.Texture2D</typeparam>
    /// <param name="id">文件ID，需要事先注册</param>
    public T GetFile<T>(string id)
    {
        // The check compares type name prefixes, not exact types. typeof(Sprite[]).Name is
        // "Sprite[]", which starts with "Sprite", so the array results of plural and DIR kinds can
        // be requested. Namespace is ignored, so any type whose simple name starts with one of
        // these three prefixes passes.
        System.Type type = typeof(T);
        if (!type.Name.StartsWith("AudioClip") && !type.Name.StartsWith("Sprite") && !type.Name.StartsWith("Texture2D"))
        {
            // This runs before the cache lookup, so an unsupported T throws even for an id that is
            // already loaded.
            throw new System.ArgumentException(type.Name + "类型未受支持,请尝试换其他类型");
        }
        // Holds either the cached object or the newly loaded one, typed as object until the final
        // cast.
        object result = null;

        // A cache hit returns whatever the first load stored, without checking it against T. The
        // same id must always be requested with the same T.
        if (_fileDictionary.ContainsKey(id))
        {
            result = _fileDictionary[id];
        }
        else
        {
            // An id in the cache must already be registered, so this check runs only on cache
            // misses. An unregistered id throws ArgumentException with the id appended to the
            // message.
            if (!fileID_PathDict.ContainsKey(id) || !fileID_Type.ContainsKey(id))
            {
                throw new System.ArgumentException("该ID文件未正常执行注册流程,无法获取" + id);
            }

            FileType fileType = fileID_Type[id];
            string[] paths = fileID_PathDict[id];
            // Each kind maps to one loading strategy. Single kinds load paths[0]. Plural kinds
            // load each path into an array of the same length. DIR kinds load every asset of the
            // type under paths[0].
            switch (fileType)
            {
                case FileType.AUDIO:
                    // Resources.Load returns null when the path holds no asset of the type. That
                    // null is cached like any other result, so later calls for this id return null
                    // from the cache without trying to load again.
                    result = Resources.Load<AudioClip>(paths[0]);
                    break;
                case FileType.AUDIOS:
                    // The array length equals the number of registered paths. One load per path
                    // keeps element i tied to paths[i].
                    AudioClip[] audioClips = new AudioClip[paths.Length];
                    for (int i = 0; i < audioClips.Length; i++)
                    {
                        audioClips[i] = Resources.Load<AudioClip>(paths[i]);
                    }
                    result = audioClips;
                    break;
                case FileType.AUDIODIR:
                    // LoadAll takes the folder path and can return an empty array when nothing
                    // matches. An empty array is cached like any other result.
                    result = Resources.LoadAll<AudioClip>(paths[0]);
                    break;
                case FileType.SPRITE:
                    result = Resources.Load<Sprite>(paths[0]);
                    break;
                case FileType.SPRITES:
                    // Same per-path pattern as AUDIOS, producing a Sprite[]. For example, "GUN"
                    // has three paths and yields a length-3 array.
                    Sprite[] sprites=new Sprite[paths.Length];
                    for (int i = 0; i < sprites.Length; i++)
                    {
                        sprites[i] = Resources.Load<Sprite>(paths[i]);
                    }
                    result = sprites;
                    break;
                case FileType.SPRITEDIR:
                    // Returns every Sprite under the folder in paths[0]; request it as Sprite[].
                    result = Resources.LoadAll<Sprite>(paths[0]);
                    break;
                case FileType.TEXTURE:
                    // Single texture from paths[0]; request it as Texture2D.
                    result = Resources.Load<Texture2D>(paths[0]);
                    break;
                case FileType.TEXTURES:
                    // One Texture2D per registered path, in registration order; request it as
                    // Texture2D[].
                    Texture2D[] textures = new Texture2D[paths.Length];
                    for (int i = 0; i < textures.Length; i++)
                    {
                        textures[i] = Resources.Load<Texture2D>(paths[i]);
                    }
                    result = textures;
                    break;
                case FileType.TEXTUREDIR:
                    // Used by "ONBOARDENEMYBEHAVIOURTEXTURES": every Texture2D under that folder,
                    // returned as Texture2D[].
                    result = Resources.LoadAll<Texture2D>(paths[0]);
                    break;
                default:
                    // A FileType value with no case here throws. Adding a new kind needs a case
                    // here as well as its registrations.
                    throw new System.ArgumentOutOfRangeException();
            }
            // Uses the indexer rather than Add. The id is not yet in the cache, because this
            // branch runs only on a cache miss.
            _fileDictionary[id] = result;
        }
        // This cast only converts the reference, so T must match the stored object's runtime type.
        // GetFile<Sprite>("SCP_TEX_PF") stores a Sprite[] and then throws InvalidCastException
        // here, but the array stays cached. A null result casts to null.
        return (T)result;
    }
}
