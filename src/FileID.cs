/// <summary>
/// Collects string keys for textures, games and images, each const value spelled exactly as its
/// identifier. Upper-case keys prefixed SCP_TEX_ sit beside tip, ribbon, dialog-title and result
/// images, hide-and-seek target tags and gun keys, followed by mixed-case project names and Chinese
/// and English image pairs. Identifiers in one class are unique and each value repeats its
/// identifier, so no two constants here hold the same string. Being const, the values are copied
/// into every use at compile time and can serve as switch case labels.
/// </summary>
public class FileID
{
	//打靶类
	public const string SCP_TEX_PF = "SCP_TEX_PF";
	/// <summary>
	/// These eight keys differ only in their two-letter suffix. Using the constants instead of
	/// literals means a misspelt suffix fails to build, whereas a wrong literal still compiles.
	/// </summary>
	public const string SCP_TEX_FS = "SCP_TEX_FS";
	public const string SCP_TEX_OB = "SCP_TEX_OB";
	public const string SCP_TEX_SB = "SCP_TEX_SB";
	public const string SCP_TEX_PB = "SCP_TEX_PB";
	public const string SCP_TEX_BB = "SCP_TEX_BB";
	public const string SCP_TEX_MA = "SCP_TEX_MA";
	public const string SCP_TEX_TB = "SCP_TEX_TB";
	//沙盘纹理
	public const string SCP_TEX_SHOOTPRACTICE = "SCP_TEX_SHOOTPRACTICE";
	/// <summary>
	/// Each sandbox key is SCP_TEX_ plus upper-case words. For example, SCP_TEX_FRUITSHOOT and the
	/// FruitShoot project key share words but are different strings.
	/// </summary>
	public const string SCP_TEX_FRUITSHOOT = "SCP_TEX_FRUITSHOOT";
	public const string SCP_TEX_SHOOTMUSHROOM = "SCP_TEX_SHOOTMUSHROOM";
	public const string SCP_TEX_SPACESHOOTER = "SCP_TEX_SPACESHOOTER";
	public const string SCP_TEX_STICKPIN = "SCP_TEX_STICKPIN";
	public const string SCP_TEX_RINGTOSS = "SCP_TEX_RINGTOSS";
	public const string SCP_TEX_DOUBLEGOLD = "SCP_TEX_DOUBLEGOLD";
	public const string SCP_TEX_GLOFPLAY = "SCP_TEX_GLOFPLAY";
	public const string SCP_TEX_CASTLEBATTLE = "SCP_TEX_CASTLEBATTLE";
	public const string SCP_TEX_SKIINGADVENTURE = "SCP_TEX_SKIINGADVENTURE";
	public const string SCP_TEX_PLAYDART = "SCP_TEX_PLAYDART";
	public const string SCP_TEX_MEMORYROOM = "SCP_TEX_MEMORYROOM";
	public const string SCP_TEX_JUMPBIRD = "SCP_TEX_JUMPBIRD";
	public const string SCP_TEX_AGENTTASK = "SCP_TEX_AGENTTASK";
	public const string SCP_TEX_MAZE = "SCP_TEX_MAZE";
	public const string SCP_TEX_POLARVEHICLE = "SCP_TEX_POLARVEHICLE";
	public const string SCP_TEX_ZOMBIEENCIRCLING = "SCP_TEX_ZOMBIEENCIRCLING";
	public const string SCP_TEX_HUNTINGTITAN = "SCP_TEX_HUNTINGTITAN";
	public const string SCP_TEX_DANGEROUSAMBUSH = "SCP_TEX_DANGEROUSAMBUSH";
	public const string SCP_TEX_CITYHUNTER = "SCP_TEX_CITYHUNTER";
	public const string SCP_TEX_ISLANDHUNTING = "SCP_TEX_ISLANDHUNTING";
	public const string SCP_TEX_COLOSSEUMKING = "SCP_TEX_COLOSSEUMKING";
	public const string SCP_TEX_KILLORCS = "SCP_TEX_KILLORCS";
    /// <summary>
    /// From here to SCP_TEX_GUESSRIDDLE, every key has a project constant below with the same words
    /// in mixed case, such as SCP_TEX_BEARRUN and BearRun.
    /// </summary>
    public const string SCP_TEX_PRISONBREAK = "SCP_TEX_PRISONBREAK";
    public const string SCP_TEX_AERIALVEHICLE = "SCP_TEX_AERIALVEHICLE";
    public const string SCP_TEX_BEARRUN = "SCP_TEX_BEARRUN";
    public const string SCP_TEX_COLORMASTER = "SCP_TEX_COLORMASTER";
    public const string SCP_TEX_DOARITHMETIC = "SCP_TEX_DOARITHMETIC";
    public const string SCP_TEX_REMEMBERWORD = "SCP_TEX_REMEMBERWORD";
    public const string SCP_TEX_CHRISTMASGIFT = "SCP_TEX_CHRISTMASGIFT";
    public const string SCP_TEX_IDIOMELIMINATE = "SCP_TEX_IDIOMELIMINATE";
    public const string SCP_TEX_TANKBATTLE = "SCP_TEX_TANKBATTLE";
    public const string SCP_TEX_GUESSRIDDLE = "SCP_TEX_GUESSRIDDLE";

	public const string LETTER_FACE = "LETTER_FACE";
	//引导纹理
	public const string ONBOARDWEAPONICONS = "ONBOARDWEAPONICONS";
	public const string ONBOARDENEMYBEHAVIOURTEXTURES = "ONBOARDENEMYBEHAVIOURTEXTURES";

	//staticUI纹理
	public const string TIP_DEFI = "TIP_DEFI";
	/// <summary>
	/// Appending "_ENGLISH" to a plain value gives its twin exactly: TIP_DEFI becomes
	/// TIP_DEFI_ENGLISH. The same holds for TIP_VICTORYIMG, TIP_CLEAR and both KO text images.
	/// </summary>
	public const string TIP_DEFI_ENGLISH = "TIP_DEFI_ENGLISH";
	public const string TIP_VICTORYIMG = "TIP_VICTORYIMG";
	public const string TIP_VICTORYIMG_ENGLISH = "TIP_VICTORYIMG_ENGLISH";
	//对话框背景纹理
	public const string STRAIGHT_RIBBON_VICTORY = "STRAIGHT_RIBBON_VICTORY";
	public const string STRAIGHT_RIBBON_DEFEAT = "STRAIGHT_RIBBON_DEFEAT";
    /// <summary>
    /// Only the straight defeat ribbon has a numbered second key; the victory ribbons and curved
    /// ribbons have one key each.
    /// </summary>
    public const string STRAIGHT_RIBBON_DEFEAT2 = "STRAIGHT_RIBBON_DEFEAT2";
    public const string CURVED_RIBBON_VICTORY = "CURVED_RIBBON_VICTORY";
	public const string CURVED_RIBBON_DEFEAT = "CURVED_RIBBON_DEFEAT";
	/// <summary>
	/// Title image and title text each have a victory key and a defeat key, and the outcome is the
	/// only part of the value that varies.
	/// </summary>
	public const string DIALOG_TITLEIMG_VICTORY = "DIALOG_TITLEIMG_VICTORY";
	public const string DIALOG_TITLEIMG_DEFEAT = "DIALOG_TITLEIMG_DEFEAT";
	public const string DIALOG_TITLETEXT_VICTORY = "DIALOG_TITLETEXT_VICTORY";
	public const string DIALOG_TITLETEXT_DEFEAT = "DIALOG_TITLETEXT_DEFEAT";
	//Result窗口管理纹理
	public const string KO_VICTORYIMG = "KO_VICTORYIMG";
	public const string KO_VICTORYTEXTIMG = "KO_VICTORYTEXTIMG";
	public const string KO_VICTORYTEXTIMG_ENGLISH = "KO_VICTORYTEXTIMG_ENGLISH";
	public const string KO_DEFEATEIMG = "KO_DEFEATEIMG";
	public const string KO_DEFEATETEXTIMG = "KO_DEFEATETEXTIMG";
	public const string KO_DEFEATETEXTIMG_ENGLISH = "KO_DEFEATETEXTIMG_ENGLISH";
	public const string CM_WRONG = "CM_WRONG";
	public const string CM_RIGHT = "CM_RIGHT";
	public const string KO_RETURNIMG = "KO_RETURNIMG";
	public const string KO_NEXTIMG = "KO_NEXTIMG";
	public const string TIP_CLEAR = "TIP_CLEAR";
	public const string TIP_CLEAR_ENGLISH = "TIP_CLEAR_ENGLISH";
	/// <summary>
	/// Block tips exist only with the _ENGLISH suffix, numbered 1 to 6, so there is no plain form
	/// to append the suffix to.
	/// </summary>
	public const string TIP_BLOCK_ENGLISH1 = "TIP_BLOCK_ENGLISH1";
	public const string TIP_BLOCK_ENGLISH2 = "TIP_BLOCK_ENGLISH2";
	public const string TIP_BLOCK_ENGLISH3 = "TIP_BLOCK_ENGLISH3";
	public const string TIP_BLOCK_ENGLISH4 = "TIP_BLOCK_ENGLISH4";
	public const string TIP_BLOCK_ENGLISH5 = "TIP_BLOCK_ENGLISH5";
	public const string TIP_BLOCK_ENGLISH6 = "TIP_BLOCK_ENGLISH6";
	//捉迷藏需要标记的目标
	public const string DA_TAG_MAN = "DA_TAG_MAN";
	public const string DA_TAG_MINIBUS = "DA_TAG_MINIBUS";
	public const string DA_TAG_MOTORBIKE = "DA_TAG_MOTORBIKE";
    /// <summary>
    /// GUN1 to GUN5 sit beside the bare GUN key. "GUN" + n matches a constant for n from 1 to 5,
    /// and n = 6 matches none.
    /// </summary>
    public const string GUN1 = "GUN1";
    public const string GUN2 = "GUN2";
    public const string GUN3 = "GUN3";
    public const string GUN4 = "GUN4";
    public const string GUN5 = "GUN5";
    public const string GUN = "GUN";
    //projects
    public const string SpaceShooter = "SpaceShooter";
	/// <summary>
	/// Project keys are mixed case, unlike the texture keys above. C# string equality is
	/// case-sensitive by default, so ShootPractice never equals SHOOTPRACTICE.
	/// </summary>
	public const string PlayBottle = "PlayBottle";
	public const string ShootBalloon = "ShootBalloon";
	public const string Basketball = "Basketball";
	public const string MoleAttack = "MoleAttack";
	public const string TurnBlock = "TurnBlock";
	public const string PlaneFighting = "PlaneFighting";
	public const string ShootPractice = "ShootPractice";
	public const string ShootMushroom = "ShootMushroom";
	public const string StickPin = "StickPin";
	public const string RingToss = "RingToss";
	public const string DoubleGold = "DoubleGold";
	public const string CastleBattle = "CastleBattle";
	public const string UltimateFrisbee = "UltimateFrisbee";
	public const string GolfPlay = "GolfPlay";
	public const string SkiingAdventure = "SkiingAdventure";
	public const string PlayDart = "PlayDart";
	public const string QiangTanDengLu = "QiangTanDengLu";
	public const string MemoryRoom = "MemoryRoom";
	public const string JumpBird = "JumpBird";
	public const string AgentTask = "AgentTask";
	public const string OutOfMaze = "OutOfMaze";
	public const string PolarVehicle = "PolarVehicle";
	public const string DangerousAmbush = "DangerousAmbush";
	public const string ZombieEncircling = "ZombieEncircling";
	public const string CatchZoon = "CatchZoon";
	public const string DaChengYu = "DaChengYu";
	public const string DaZiMu = "DaZiMu";
	public const string FruitShoot = "FruitShoot";
	public const string HuntingTitan = "HuntingTitan";
	public const string CityHunter = "CityHunter";
	public const string IslandHunting = "IslandHunting";
	public const string GunBattle = "GunBattle";
	public const string ColosseumKing = "ColosseumKing";
	public const string KillOrcs = "KillOrcs";
    public const string PrisonBreak = "PrisonBreak";
    public const string AerialVehicle = "AerialVehicle";
    /// <summary>
    /// ColorMatching and ColorMaster are two separate project keys, and only ColorMaster has a
    /// SCP_TEX_ texture key above.
    /// </summary>
    public const string ColorMatching = "ColorMatching";
    public const string BearRun = "BearRun";
    public const string DoArithmetic = "DoArithmetic";
    public const string ColorMaster = "ColorMaster";
    public const string RememberWord = "RememberWord";
    public const string ChristmasGift = "ChristmasGift";
    public const string IdiomEliminate = "IdiomEliminate";
    public const string TankBattle = "TankBattle";
    public const string OceanFishing = "OceanFishing";
    public const string GuessRiddle = "GuessRiddle";
    public const string InfernalAffairs = "InfernalAffairs";

    /// <summary>
    /// Hot and net images each have a Chinese key and an English key, so switching language changes
    /// only the final word of the value.
    /// </summary>
    public const string HotImgChinese = "HotImgChinese";
    public const string HotImgEnglish = "HotImgEnglish";
    public const string NetImgChinese = "NetImgChinese";
    public const string NetImgEnglish = "NetImgEnglish";
}
