/*
 * Shared enums, delegate types and interfaces for the games: tip codes, game and view identifiers,
 * weapon, buff and asset kinds, and the contracts for states, periods, bubbles and UI views. Many
 * enums number their members implicitly from 0, so member order fixes each integer value, and
 * several tip enums give one value more than one name.
 */
using UnityEngine;
using UnityEngine.Events;

public enum AttackWeaponType
{
    PISTOL = 0,
    EMMAGEE = 1,
    MORTAR = 2,
    MISSILE = 3,
}
public enum BalloonType
{
    Correct=0,
    False=1,
}
public enum BOTips
{
    DEFRATED=0,
    VICTORY,
    STOCKLOW,
    TIMELESS,
    /// <summary>
    /// DEFEATED, DEFEAT, FAIL and TIMEUP all equal DEFRATED (0), so they compare equal and a switch
    /// can use only one of them as a case label.
    /// </summary>
    DEFEATED = DEFRATED,
    DEFEAT = DEFRATED,
    FAIL = DEFRATED,
    TIMEUP = DEFRATED,
}
public enum BUFFType
{
    Defend = 0,
    Accelerate,
    Move,
    Recover,
}
public enum CommonTips
{
    DEFEATED = 0,
    VICTORY,
    START,
    LOSETIME,
    LOSESCORE,
    TIMELESS,
    BINGO,
	/// <summary>
	/// BEGIN is 7 and NONE is 8; the three aliases below all equal DEFEATED (0).
	/// </summary>
	BEGIN,
	NONE,
    DEFEAT = DEFEATED,
    OVER = DEFEATED,
    GAMEOVER = DEFEATED,
}
public enum FileType
{
    AUDIO = 0,
    AUDIOS,
    AUDIODIR,
    SPRITE,
    SPRITES,
    SPRITEDIR,
    TEXTURE,
    TEXTURES,
    TEXTUREDIR,
}
/// <summary>
/// Predicate shape: returns whether one item matches.
/// </summary>
internal delegate bool FindHandler<T>(T t);
public enum FSTips
{
    DEFRATED = 0,
    VICTORY,
    DEFEATED = DEFRATED,
}
/// <summary>
/// Numbered by position, so SpaceShooter is 0 and CatchZoon is 45; inserting a member shifts every
/// later value and changes the meaning of any integer already stored.
/// </summary>
public enum GameType
{
    SpaceShooter=0,
    PlayBottle,
    ShootBalloon,
    Basketball,
    MoleAttack,
    TurnBlock,
    PlaneFighting,
    ShootPractice,
    ShootMushroom,
    StickPin,
    RingToss,
    DoubleGold,
    CastleBattle,
    UltimateFrisbee,
    GolfPlay,
    SkiingAdventure,
	PlayDart,
	QiangTanDengLu,
	MemoryRoom,
	JumpBird,
	AgentTask,
	OutOfMaze,
	PolarVehicle,
	DangerousAmbush,
    ZombieEncircling,
    HuntingTitan,
	CityHunter,
	IslandHunting,
	GunBattle,
	ColosseumKing,
	KillOrcs,
	PrisonBreak,
	AerialVehicle,
	ColorMatching,
	BearRun,
	DoArithmetic,
	ColorMaster,
	RememberWord,
	ChristmasGift,
	IdiomEliminate,
	TankBattle,
	OceanFishing,
	FruitShoot,
	GuessRiddle,
	InfernalAffairs,
	CatchZoon,
}
public enum GunBattleTips
{
	GameOver = 0,
	TIMELESS,
	None,
	Congratulations,
}
public enum GunType
{
	MACHINE_GUN = 0,
	GRENADE_LAUNCHER,
	SHOTGUN,
	KNIFE,
}

public interface IBubbleMove
{
    void MoveOk();
}
public enum IDTips
{
    DEFRATED = 0,
    VICTORY,
}
/// <summary>
/// Begin receives the target but Exit does not, so an implementation has to keep the target itself
/// if Exit needs it.
/// </summary>
public interface IPeriod
{
    void Begin(GameObject target);
    void Exit();
}
/// <summary>
/// OnEnter gets the owning machine, the state being left and two untyped parameters, OnLeave gets
/// the next state, and the three update hooks are named after Unity's per-frame callbacks.
/// </summary>
public interface IState
{
    uint GetStateID();
    void OnEnter(StateMachine machine, IState preState, object param1, object param2);
    void OnLeave(IState nextState, object param1, object param2);
    void OnUpdate();
    void OnFixedUpdate();
    void OnLateUpdate();
}
public interface IUIView
{
    void OnRegister(UIViewType viewType, UIType type);
    void OnInit();
    /// <summary>
    /// The callbacks default to null, so callers may omit them.
    /// </summary>
    void OnShow(UnityAction callBack = null);
    void OnHide(UnityAction callBack = null);
    void OnDestroy();
    void OnRemove();
    void Update();
    void FixedUpdate();
}
/// <summary>
/// No member has value 0, so default(LanguageType) names no member; English is an alias of EN.
/// </summary>
public enum LanguageType
{
    EN = 1,
    English = EN,
}
public enum Language_Type
{
    ENGLISH = 1,
}
public enum LetterTips
{
    DEFRATED = 0,
    VICTORY,
}
public enum MoleAttackTips
{
    DEFEATED = 0,
    VICTORY,
    START,
    LOSETIME,
    BINGO,
    TIMELESS,
}
public enum OBTips
{
    DEFRATED = 0,
    VICTORY,
    FAIL = DEFRATED,
}
public enum OnBoardGameState
{
    Playing = 0,
    Victory,
    Defeated,
}
public enum PlaneFightingTips
{
    ENEMY_COMING = 0,
    WARNING,
    DEFRATED,
    VICTORY,
    CLEAR,
    COUNTDOWN,
    BLOOD_INSUFFICIENT,
    SHOWENEMYPLANEHP
}
/// <summary>
/// Key-selector shape: maps one item to a key.
/// </summary>
internal delegate TKey SelectHandler<T, TKey>(T t);
public enum ShootBalloonTips
{
    DEFEATED = 0,
    VICTORY,
    START,
    GETSTAR,
    TIMELESS
}
public enum TankGameparent
{
	EFFECT = 0,
	TANKAI = 1,
	CANNON = 2,
}
public enum UIType
{
    ARCameraUI=0,
    UICameraUI,
    OverlayUI,
	SpaceUI
}
/// <summary>
/// Numbered by position in a different order from GameType, so casting between the two does not
/// pair games with views: PlayBottle is 1 but PLAY_BOTTLE_VIEW is 14.
/// </summary>
public enum UIViewID
{
    LOADSOURCE = 0,
	DIALOG_WINDOW ,
    LOGIN_VIEW,
    HALL_VIEW,
    SCP_VIEW,
    NET_SCP_VIEW,
    CGM_VIEW,
    FSCL_VIEW,
    BATTLE_PFVIEW,
    ONBOARD_VIEW,
    BATTLE_FSVIEW,
    BATTLE_LETTER_VIEW,
    BATTLE_IDVIEW,
    FIRST_SPACEWORLD_VIEW,
    PLAY_BOTTLE_VIEW,
    SHOOT_BALLOON_VIEW,
    BASKETBALL_VIEW,
    MOLE_ATTACK_VIEW,
    TURNBLOCK_VIEW,
    FRUIT_SHOOT_VIEW,
    LOADING_VIEW,
    GUILD_VIEW,
    SHOOT_PRACTICE_VIEW,
    SHOOT_MUSHROOM_VIEW,
    SPACE_SHOOTER_VIEW,
    CATCH_ZOON_VIEW,
    STICK_PIN_VIEW,
    RING_TOSS_VIEW,
    DOUBLE_GOLD_VIEW,
    CASTLE_BATTLE_VIEW,
    GOLF_PLAY_VIEW,
    SKIING_ADVENTURE_VIEW,
    PLAY_DART_VIEW,
	MEMORYROOM_VIEW,
	JUMPBIRD_VIEW,
	OUTOFMAZE_VIEW,
	AGENTTASK_VIEW,
	POLARVEHICLE_VIEW,
	DANGEROUSAMBUSH_VIEW,
    ZOMBIEENCIRCLING_VIEW,
    HUNTINGTITAN_VIEW,
	CITYHUNTER_VIEW,
	ISLANDHUNTING_VIEW,
	GUNBATTLE_VIEW,
	COLOSSEUMKING_VIEW,
	KILLORCS_VIEW,
	PRISONBREAK_VIEW,
	AERIALVEHICLE_VIEW,
	COLORMATCHING_VIEW,
	BEARRUN_VIEW,
	DOARITHMETIC_VIEW,
	COLORMASTER_VIEW,
	REMEMBERWORD_VIEW,
	CHRISTMASGIFT_VIEW,
	IDIOMELIMINATE_VIEW,
	OCEANFISHING_VIEW,
	TANKBATTLE_VIEW,
	GUESSRIDDLE_VIEW,
	INFERNALAFFAIRS_VIEW,
}
public enum UIViewType
{
    NormalUI=0,
    DialogUI
}
