/*
 * Loads the UI text table once, when the proxy is built. All of Language.xml under the app's
 * persistent data folder is read and turned into one Board by the XML helper, and LevelBoard hands
 * out that same object. When the proxy is removed, the Board is serialized again and overwrites
 * the file, including any edits made through LevelBoard in the meantime. LanguageConfig only gives
 * that XML its shape: each public string array field maps to one element of the same name, so the
 * field names and the file's element names must stay in step.
 */
using System.IO;
using Assets.Platform.Scripts.Platform.Utils;
using UnityEngine;

/// <summary>
/// Texts of the UI from Language.xml, read at construction and written back on removal.
/// GameMgr reads every public field of each LanguageConfig by reflection.
/// </summary>
public class LanguageProxy : Proxyx
{
    /// <summary>
    /// The only copy of the table. It is null until ReadLocalData succeeds, and it is exactly what
    /// SaveLocalData writes back.
    /// </summary>
    private Board levelBoard;

    /// <summary>
    /// Reading happens inside the constructor, so a missing or malformed Language.xml makes
    /// File.ReadAllText or the XmlSerializer throw here, and the proxy is never built.
    /// </summary>
    public LanguageProxy(string NAME) : base(NAME)
    {
        ReadLocalData();
    }

    /// <summary>
    /// The property is read-only, but it returns the live Board, so changes made to its arrays are
    /// kept and saved by OnRemove.
    /// </summary>
    public Board LevelBoard
    {
        get { return levelBoard; }
    }

    /// <summary>
    /// XmlSerializer expects a root element named after the type, Board, holding a languageConfig
    /// element whose items are LanguageConfig elements. An element absent from the file leaves its
    /// field null rather than failing the read.
    /// </summary>
    private void ReadLocalData()
    {
        string strContent = File.ReadAllText(Application.persistentDataPath + "/Language.xml");
        levelBoard = DataUtil.DESerializer<Board>(strContent);
    }

    /// <summary>
    /// The helper writes UTF-8 without a byte order mark, indented, and WriteAllText replaces the
    /// whole file. Fields that are null are left out of the written XML.
    /// </summary>
    private void SaveLocalData()
    {
        string strContent = DataUtil.XmlSerialize(levelBoard);
        File.WriteAllText(Application.persistentDataPath + "/Language.xml", strContent);
    }

    /// <summary>
    /// The base removal runs first and the save after it, so if writing the file throws, the base
    /// class's OnRemove has already run.
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        SaveLocalData();
    }

    /// <summary>
    /// Must stay public with a parameterless constructor (here the implicit one) so that
    /// XmlSerializer can create it.
    /// </summary>
    public class Board
    {
        /// <summary>
        /// Each entry is one full set of texts, and the serializer fills the array in file order,
        /// so an index into it picks a set by its position in Language.xml.
        /// </summary>
        public LanguageConfig[] languageConfig;
    }
}

/// <summary>
/// One set of UI texts: every public field is a language key, holding {Chinese, English}
/// (index 0 and 1, the value of GameMgr.GetLanguageInt()).
/// </summary>
public class LanguageConfig
{
    /// <summary>
    /// Like every field below, this is read from an element named title that holds one string
    /// element per language, so two such items give a two-item array. An array with fewer than two
    /// items has no text at index 1, the English one in the order given above.
    /// </summary>
    public string[] title;
    public string[] dialogContent;
    public string[] btnYesStr;
    public string[] btnNoStr;
    public string[] btnKnowStr;
    public string[] btnConfirmStr;
    public string[] btnCancelStr;
    public string[] closeDialogStr;
    public string[] exitGame;
    public string[] exitGameContent;
    public string[] gyrContent;
    public string[] goExperience;
    public string[] startGameExitContent;
    public string[] startGameGunBattleExitContent;
    public string[] victoryContent;
    public string[] defeatedContent;
    public string[] clearContent;
    public string[] openStr;
    public string[] closeStr;
    public string[] vibrateStr;
    public string[] voiceStr;
    public string[] hightFrameStr;
    public string[] helpTitle;
    public string[] helpContent;
    /// <summary>
    /// XML element names are case sensitive, so this capitalised key needs an element spelled
    /// HelpStr exactly. An element named helpStr would leave the field null.
    /// </summary>
    public string[] HelpStr;
    public string[] UseStr;
    public string[] HallGuideStr;
    public string[] StartGameStr;
    public string[] UpdateNewGameShowStr;
    /// <summary>
    /// These are six separate keys, not one array. Adding a seventh text means a new field here and
    /// a new element in the file, not a longer array.
    /// </summary>
    public string[] firstInGameStrOne;
    public string[] firstInGameStrTwo;
    public string[] firstInGameStrThree;
    public string[] firstInGameStrFour;
    public string[] firstInGameStrFive;
    public string[] firstInGameStrSix;
    public string[] scpTitle;
    public string[] startBtnStr;
    public string[] freeMode;
    public string[] levelMode;
    public string[] LoginBlueStartStr;
    public string[] LoginBlueStr;
    public string[] LoginBlueTouristStr;
    public string[] isConectBlue;
    public string[] authorityGetFailed;
    public string[] bluetoothSearchFailed;
    public string[] bluetoothSearchFailedInGame;
    public string[] bluetoothConnectFailed;
    public string[] bluetoothConnectFailedInGame;
    public string[] bluetoothSuccessfully;
    public string[] BluetoothDisconnect;
    public string[] blueAuthenticationFailed;
    public string[] blueNetworkFailed;
    public string[] blueNetworkTimeFailed;
    public string[] youNeedConnectBluetooth;
    public string[] bottleTitleLeftStr;
    public string[] bottleTitleRightStr;
    public string[] bottleTimeStr;
    public string[] bottleGoalStr;
    public string[] bottleGetScore;
    public string[] basketballTitleLeftStr;
    public string[] blockGoalScoreNum;
    public string[] blockNowScoreNum;
    public string[] blockNowNum;
    public string[] blockIsNotOpenScore;
    public string[] blockRestPracticeNum;
    public string[] hasTime;
    public string[] timeLess;
    public string[] remaining;
    public string[] ScoreStr;
    public string[] HighScoreStr;
    public string[] cutoffScore;
    public string[] Bullet;
    public string[] fsTargetNum;
    public string[] fsDownNum;
    public string[] fsSurplus;
    public string[] fsTipsVictoryAllStr;
    public string[] pfSurplus;
    public string[] enemyName;
    public string[] enemy;
    public string[] enemyCome;
    public string[] enemyWaring;
    public string[] zombieComing;
    public string[] castleBattleBegin;
    public string[] castleBattleGuild;
    public string[] dangerousAmbushBegin;
    public string[] adventureBegin;
    public string[] goldFall;
    public string[] tipGreat;
    public string[] tipError;
    public string[] DartVictory;
    public string[] DartGoalIsToBig;
    public string[] RecycleDart;
    public string[] GolfBallFlyAway;
    public string[] HasTimePoint;
    public string[] JumpBirdStarStr;
    public string[] JumpBirdCrossWrong;
    public string[] DoArithmeticGameStartStr;
    public string[] DoArithmeticNewArith;
    public string[] DoArithmeticRightArith;
    public string[] DoArithmeticWrongArith;
    public string[] RememberWordReawrdStr;
    public string[] needToPassPreviousTest;
    public string[] getKey;
    public string[] youNeedGetKey;
    public string[] notWeaponToChange;
    public string[] PolarSkillOne;
    public string[] PolarSkillTwo;
    public string[] PolarSkillThree;
    public string[] PolarSkillBuy;
    public string[] PolarSkillBuyNoEnough;
    public string[] aerialVehicleGuild;
    public string[] colorMatchingGuild;
    public string[] colorMatchingGuild2;
    public string[] infernalAffairsGuild;
    public string[] oceanFishingGuild;
    /// <summary>
    /// This numbering starts at 0, while most other numbered keys here start at 1. Only the exact
    /// field name links a key to its element, so the number is part of the name.
    /// </summary>
    public string[] christmasGiftGuild0;
    public string[] christmasGiftGuild1;
    public string[] christmasGiftGuild2;
    public string[] christmasGiftGuild3;
    public string[] bearRunGuild0;
    public string[] bearRunGuild1;
    public string[] bearRunGuild2;
    public string[] NetGameLocalNetwork;
    public string[] NetSelectMapName;
    public string[] NetMapOne;
    public string[] NetMapTwo;
    public string[] NetMapSureBtnStr;
    public string[] NetMapChoseRankLeaveBtnStr;
    public string[] NetMapCreateRoomTimeStr;
    public string[] NetMapCreateRoomTimeSecondStr;
    public string[] NetMapCreateRoomNameStr;
    public string[] NetMapCreateRoomMaxPeopleStr;
    public string[] NetMapCreateRoomSelectModeStr;
    public string[] NetMapCreateRoomOrganizeStr;
    public string[] NetMapCreateRoomOneStr;
    public string[] NetMapCreateRoomLeaveStr;
    public string[] NetMapCreateRoomCreateBtnStr;
    public string[] NetGameCreateRoomRefresh;
    public string[] NetGameCreateRoomPlayerName;
    public string[] NetGameCreateRoomJoinStr;
    public string[] NetGameLeaveRoomTipStr;
    public string[] NetMapIsGameStr;
    public string[] NetGamePeopleMax;
    public string[] RoomNameInputIsNull;
    public string[] MatchNameInputIsNull;
    public string[] NetMapWhoKillWhoStr;
    public string[] NetSkillPlayer;
    public string[] NetBeSkillPlayer;
    public string[] NetGameAllPeople;
    public string[] NetGameGunNull;
    public string[] NetGameOverTitle;
    public string[] NetGameOverBackBtnStr;
    public string[] Hot;
    public string[] Shooting;
    public string[] Sports;
    public string[] Adventure;
    public string[] Puzzle;
    public string[] SpaceShooterHall;
    public string[] PlayBottleHall;
    public string[] ShootBalloonHall;
    public string[] BasketballHall;
    public string[] MoleAttackHall;
    public string[] TurnBlockHall;
    public string[] PlaneFightingHall;
    public string[] ShootPracticeHall;
    public string[] ShootMushroomHall;
    public string[] StickPinHall;
    public string[] RingTossHall;
    public string[] DoubleGoldHall;
    public string[] CastleBattleHall;
    public string[] UltimateFrisbeeHall;
    public string[] GolfPlayHall;
    public string[] SkiingAdventureHall;
    public string[] PlayDartHall;
    public string[] QiangTanDengLuHall;
    public string[] MemoryRoomHall;
    public string[] JumpBirdHall;
    public string[] AgentTaskHall;
    public string[] OutOfMazeHall;
    public string[] PolarVehicleHall;
    public string[] DangerousAmbushHall;
    public string[] ZombieEncirclingHall;
    public string[] HuntingTitanHall;
    public string[] CityHunterHall;
    public string[] IslandHuntingHall;
    public string[] GunBattleHall;
    public string[] ColosseumKingHall;
    public string[] KillOrcsHall;
    public string[] PrisonBreakHall;
    public string[] AerialVehicleHall;
    public string[] ColorMatchingHall;
    public string[] BearRunHall;
    public string[] DoArithmeticHall;
    public string[] ColorMasterHall;
    public string[] RememberWordHall;
    public string[] ChristmasGiftHall;
    public string[] IdiomEliminateHall;
    public string[] TankBattleHall;
    public string[] OceanFishingHall;
    public string[] FruitShootHall;
    public string[] GuessRiddleHall;
    public string[] InfernalAffairsHall;
    public string[] CatchZoonHall;
    public string[] turnBlockGuild1;
    public string[] turnBlockGuild2;
    public string[] dangerousAmbushGuild1;
    public string[] dangerousAmbushGuild2;
    public string[] dangerousAmbushGuild3;
    public string[] shootPracticeGuild1;
    public string[] shootPracticeGuild2;
    public string[] stickPinGuild1;
    public string[] stickPinGuild2;
    public string[] ringTossGuild1;
    public string[] ringTossGuild2;
    public string[] zombieGuild1;
    public string[] zombieGuild2;
    public string[] cityHunterTalk1;
    public string[] cityHunterTalk2;
    public string[] cityHunterTalk3;
    public string[] cityHunterTalk4;
    public string[] cityHunterTalk5;
    public string[] cityHunterTalk6;
    public string[] golfGuild1;
    public string[] golfGuild2;
    public string[] dartGuild1;
    public string[] dartGuild2;
    public string[] jumpBirdGuild1;
    public string[] jumpBirdGuild2;
    public string[] mazeGuild1;
    public string[] mazeGuild2;
    public string[] polarGuild1;
    public string[] polarGuild2;
    public string[] titanGuild1;
    public string[] titanGuild2;
    public string[] islandGuild1;
    public string[] islandGuild2;
    public string[] gunBattleGuild1;
    public string[] gunBattleGuild2;
    public string[] arithmeticGuild1;
    public string[] arithmeticGuild2;
    public string[] rememberWordGuild1;
    public string[] rememberWordGuild2;
    public string[] idiomGuild1;
    public string[] idiomGuild2;
    public string[] tankGuild1;
    public string[] tankGuild2;
    public string[] riddleGuild1;
    public string[] riddleGuild2;
    public string[] catchZoonGuild1;
    /// <summary>
    /// A field added after this one is also read by the reflection over public fields. It stays
    /// null unless Language.xml gains an element with the same name.
    /// </summary>
    public string[] catchZoonGuild2;
}
