/*
 * Holds the hall's settings, the highest unlocked level for each game, and a list of category
 * boards, and saves them in two places. On construction it first restores three switches and the
 * per-game levels from PlayerPrefs, then loads the board list from Hall.xml under
 * Application.persistentDataPath. Other code changes the public fields and the dictionary
 * directly, then calls SavePlayerPrefs(keyName) or RecordPlayerPrefs to write one value at once.
 * OnRemove writes every preference and rewrites Hall.xml. Each PlayerPrefs key string appears in
 * the read path, the bulk save and the single-key save, so renaming a key means changing all three
 * or the stored value is no longer read back.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Assets.Platform.Scripts.Platform;
using Assets.Platform.Scripts.Platform.Utils;
using UnityEngine;
using PureMVC.Interfaces;
using System.Collections.Generic;
using LitJson;
using System.Text;
using PureMVC.Patterns;

/// <summary>
/// State lives in public fields that other code reads and writes directly, with no validation on
/// those writes.
/// </summary>
public class HallProxy : Proxyx
{
    /// <summary>
    /// Board list loaded from Hall.xml. It is null until ReadLocalConfiguration runs in the
    /// constructor. ListLevelBoard hands out this same reference, so edits made through it are what
    /// SaveLocalData later writes.
    /// </summary>
    private List<Board> levelBoards;
    /// <summary>
    /// One-based index into levelBoards: LevelBoard and GetNowLevelBoards read element nowLevel -
    /// 1, so the starting value 1 selects element 0. The list must hold at least nowLevel boards,
    /// or the list indexer throws ArgumentOutOfRangeException.
    /// </summary>
    private int nowLevel = 1;
    /// <summary>
    /// Stored as the string "True" or "False" under VRBIATE_SWITCH; the default true applies only
    /// while that key has never been saved.
    /// </summary>
    public bool VibrateSwitch = true;//震动开关
    public bool VoiceSwitch = true;//音乐开关
    /// <summary>
    /// Defaults to false and, like the other two switches, is overwritten in ReadLocalData when
    /// HIGHT_FARME_SWITCH exists.
    /// </summary>
    public bool HightFrameSwitch = false;
    /// <summary>
    /// Not persisted in this class; until assigned it holds the enum's zero value.
    /// </summary>
    public GameType gameType;//类型
    /// <summary>
    /// Defaults to "Hot" and is not persisted here, so it starts over on every new instance.
    /// </summary>
    public string gameSort = "Hot";


    /// <summary>
    /// Highest unlocked level per game, with every entry starting at 1. ReadLocalData sets entries
    /// through the indexer, which adds or replaces. The save methods and RecordPlayerPrefs use the
    /// get indexer, which throws KeyNotFoundException for a GameType missing from this initializer.
    /// A new game must therefore be added here before any of those methods reference it.
    /// </summary>
    public Dictionary<GameType, int> GameMaxAllowableLevel = new Dictionary<GameType, int>()
    {
        {GameType.SpaceShooter, 1}, {GameType.PlayBottle, 1}, {GameType.ShootBalloon, 1},
        {GameType.Basketball, 1}, {GameType.MoleAttack, 1}, {GameType.TurnBlock, 1}, {GameType.PlaneFighting, 1},
        {GameType.FruitShoot, 1}, {GameType.ShootPractice, 1}, {GameType.ShootMushroom, 1}, {GameType.StickPin, 1},
        {GameType.RingToss, 1}, {GameType.DoubleGold, 1}, {GameType.CastleBattle, 1}, {GameType.UltimateFrisbee, 1},
        {GameType.GolfPlay, 1}, {GameType.SkiingAdventure, 1}, {GameType.PlayDart, 1}, {GameType.QiangTanDengLu, 1},
        {GameType.MemoryRoom, 1}, {GameType.JumpBird, 1}, {GameType.AgentTask, 1}, {GameType.OutOfMaze, 1},
        {GameType.PolarVehicle, 1}, {GameType.DangerousAmbush, 1}, {GameType.ZombieEncircling, 1},
        {GameType.HuntingTitan, 1}, {GameType.CityHunter, 1}, {GameType.IslandHunting, 1}, {GameType.GunBattle, 1},
        {GameType.ColosseumKing, 1}, {GameType.KillOrcs, 1}, {GameType.PrisonBreak, 1}, {GameType.ColorMatching, 1},
        {GameType.AerialVehicle, 1}, {GameType.BearRun, 1}, {GameType.DoArithmetic, 1}, {GameType.ColorMaster, 1},
        {GameType.RememberWord, 1}, {GameType.ChristmasGift, 1}, {GameType.IdiomEliminate, 1}, {GameType.TankBattle, 1},
       {GameType.OceanFishing,1},{GameType.GuessRiddle,1},{GameType.InfernalAffairs,1},{GameType.CatchZoon,1}
    };

    /// <summary>
    /// Fixed list of game names as plain strings, in the order given here. It is separate from
    /// GameMaxAllowableLevel, so adding a game to one does not add it to the other.
    /// </summary>
    public string[] HallMediatorAllName =
    {
        "SpaceShooter","PlayBottle","ShootBalloon","Basketball","MoleAttack","TurnBlock","PlaneFighting","ShootPractice","ShootMushroom","StickPin","RingToss","DoubleGold"
        ,"CastleBattle","UltimateFrisbee","GolfPlay","SkiingAdventure","PlayDart","QiangTanDengLu","MemoryRoom","JumpBird","AgentTask","OutOfMaze","PolarVehicle",
        "DangerousAmbush","ZombieEncircling","HuntingTitan","CityHunter","IslandHunting","GunBattle","ColosseumKing","KillOrcs","PrisonBreak","AerialVehicle","ColorMatching",
        "BearRun", "DoArithmetic", "ColorMaster", "RememberWord", "ChristmasGift", "IdiomEliminate", "TankBattle", "OceanFishing","GuessRiddle","InfernalAffairs"
    };
    //正序读取关卡数据
    public Board LevelBoard => levelBoards[nowLevel - 1];

    /// <summary>
    /// NAME is passed unchanged to the base constructor.
    /// </summary>
    public HallProxy(string NAME) : base(NAME)
    {
        // Runs first and touches only PlayerPrefs, so the switches and levels are restored before
        // the file read that follows.
        ReadLocalData();
        // File.ReadAllText throws if Hall.xml does not exist, so the file must be in place before
        // this proxy is created. The exception propagates out of the constructor.
        ReadLocalConfiguration();
    }

    /// <summary>
    /// Returns the live list, not a copy. Additions or edits made through it are written to
    /// Hall.xml by SaveLocalData when OnRemove runs.
    /// </summary>
    public List<Board> ListLevelBoard => levelBoards;

    private void ReadLocalConfiguration()
    {
        // The path is built by string concatenation with "/". It is the same string SaveLocalData
        // writes to, which keeps loading and saving on one file.
        string data = File.ReadAllText(Application.persistentDataPath + "/Hall.xml");
        // Whatever DataUtil.DESerializer returns replaces levelBoards as a whole, including any
        // list loaded earlier.
        levelBoards = DataUtil.DESerializer<List<Board>>(data);
    }

    private void SaveLocalData()
    {
        // Serialises the whole current list, so the file always holds the full board set rather
        // than only changes.
        String s = DataUtil.XmlSerialize(levelBoards);
        // File.WriteAllText creates Hall.xml or replaces its whole content. A failure here throws
        // out of OnRemove after SavePlayerPrefs has already run.
        File.WriteAllText(Application.persistentDataPath + "/Hall.xml", s);
    }

    /// <summary>
    /// Same lookup as LevelBoard, one-based through nowLevel, so both return the same element.
    /// </summary>
    public Board GetNowLevelBoards => levelBoards[nowLevel - 1];

    /// <summary>
    /// These flags are neither loaded nor saved here; they start false on each instance and are set
    /// by other code.
    /// </summary>
    public bool isShowScpView;
    public bool isOpenGame;
    public bool isOpenUpdate;
    public bool isOpenNewGame;
    public bool isOpenUpdateBtn;
    public bool isOpenNewGameBtn;

    //本地存储的玩家游戏数据
    private void ReadLocalData()
    {
        // Each setting is overwritten only when its key exists, so a first run keeps the field
        // initialisers. The switches are stored as strings rather than ints.
        if (PlayerPrefs.HasKey("VOICE_SWITCH"))
        {
            // Convert.ToBoolean accepts "True" or "False" in any letter case, which is what
            // bool.ToString writes in SavePlayerPrefs. Any other stored text throws
            // FormatException out of the constructor.
            VoiceSwitch = Convert.ToBoolean(PlayerPrefs.GetString("VOICE_SWITCH"));
        }

        if (PlayerPrefs.HasKey("VRBIATE_SWITCH"))
        {
            VibrateSwitch = Convert.ToBoolean(PlayerPrefs.GetString("VRBIATE_SWITCH"));
        }
        if (PlayerPrefs.HasKey("HIGHT_FARME_SWITCH"))
        {
            HightFrameSwitch = Convert.ToBoolean(PlayerPrefs.GetString("HIGHT_FARME_SWITCH"));
        }


        // Level keys follow no single pattern: a few end in _LEVEL and most in _LU_LEVEL. Each key
        // must match its writer in both SavePlayerPrefs overloads exactly. The stored int is used
        // as is, with no bound check, and replaces the default 1.
        if (PlayerPrefs.HasKey("PLANE_FIGHTING_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.PlaneFighting] = PlayerPrefs.GetInt("PLANE_FIGHTING_LEVEL");
        }

        if (PlayerPrefs.HasKey("ULTIMATE_FRISBEE_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.UltimateFrisbee] = PlayerPrefs.GetInt("ULTIMATE_FRISBEE_LEVEL");
        }

        if (PlayerPrefs.HasKey("QIANG_TAN_DENG_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.QiangTanDengLu] = PlayerPrefs.GetInt("QIANG_TAN_DENG_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("PLAY_BOTTLE_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.PlayBottle] = PlayerPrefs.GetInt("PLAY_BOTTLE_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("SHOOT_BALLOON_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.ShootBalloon] = PlayerPrefs.GetInt("SHOOT_BALLOON_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("BASKETBALL_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.Basketball] = PlayerPrefs.GetInt("BASKETBALL_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("MOLEATTACK_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.MoleAttack] = PlayerPrefs.GetInt("MOLEATTACK_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("TURNBLOCK_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.TurnBlock] = PlayerPrefs.GetInt("TURNBLOCK_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("FRUITSHOOT_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.FruitShoot] = PlayerPrefs.GetInt("FRUITSHOOT_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("SHOOTPRACTICE_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.ShootPractice] = PlayerPrefs.GetInt("SHOOTPRACTICE_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("CATCHZOON_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.CatchZoon] = PlayerPrefs.GetInt("CATCHZOON_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("SHOOTMUSHROOM_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.ShootMushroom] = PlayerPrefs.GetInt("SHOOTMUSHROOM_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("SPACESHOOTER_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.SpaceShooter] = PlayerPrefs.GetInt("SPACESHOOTER_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("STICKPIN_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.StickPin] = PlayerPrefs.GetInt("STICKPIN_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("RINGTOSS_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.RingToss] = PlayerPrefs.GetInt("RINGTOSS_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("GOLFPLAY_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.GolfPlay] = PlayerPrefs.GetInt("GOLFPLAY_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("CASTLEBATTLE_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.CastleBattle] = PlayerPrefs.GetInt("CASTLEBATTLE_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("SKIINGADVENTURE_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.SkiingAdventure] = PlayerPrefs.GetInt("SKIINGADVENTURE_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("PLAYDART_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.PlayDart] = PlayerPrefs.GetInt("PLAYDART_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("MEMORYROOM_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.MemoryRoom] = PlayerPrefs.GetInt("MEMORYROOM_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("JUMPBIRD_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.JumpBird] = PlayerPrefs.GetInt("JUMPBIRD_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("OUTOFMAZE_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.OutOfMaze] = PlayerPrefs.GetInt("OUTOFMAZE_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("AGENTTASK_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.AgentTask] = PlayerPrefs.GetInt("AGENTTASK_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("DANGEROUSAMBUSH_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.DangerousAmbush] = PlayerPrefs.GetInt("DANGEROUSAMBUSH_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("ZOMBIEENCIRCLING_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.ZombieEncircling] = PlayerPrefs.GetInt("ZOMBIEENCIRCLING_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("POLARVEHICLE_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.PolarVehicle] = PlayerPrefs.GetInt("POLARVEHICLE_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("HUNTINGTITAN_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.HuntingTitan] = PlayerPrefs.GetInt("HUNTINGTITAN_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("CITYHUNTER_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.CityHunter] = PlayerPrefs.GetInt("CITYHUNTER_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("ISLANDHUNTING_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.IslandHunting] = PlayerPrefs.GetInt("ISLANDHUNTING_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("GUNBATTLE_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.GunBattle] = PlayerPrefs.GetInt("GUNBATTLE_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("COLOSSEUMKING_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.ColosseumKing] = PlayerPrefs.GetInt("COLOSSEUMKING_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("KILLORCS_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.KillOrcs] = PlayerPrefs.GetInt("KILLORCS_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("PRISONBREAK_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.PrisonBreak] = PlayerPrefs.GetInt("PRISONBREAK_LU_LEVEL");
        }
        if (PlayerPrefs.HasKey("AERIALVEHICLE_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.AerialVehicle] = PlayerPrefs.GetInt("AERIALVEHICLE_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("AERIALVEHICLE_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.AerialVehicle] = PlayerPrefs.GetInt("AERIALVEHICLE_LU_LEVEL");
        }
        if (PlayerPrefs.HasKey("BEARRUN_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.BearRun] = PlayerPrefs.GetInt("BEARRUN_LU_LEVEL");
        }
        if (PlayerPrefs.HasKey("DOARITHMETIC_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.DoArithmetic] = PlayerPrefs.GetInt("DOARITHMETIC_LU_LEVEL");
        }
        // The key is spelled REMEMBERWARD here and in both save paths for RememberWord, and the
        // three spellings must stay identical.
        if (PlayerPrefs.HasKey("REMEMBERWARD_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.RememberWord] = PlayerPrefs.GetInt("REMEMBERWARD_LU_LEVEL");
        }
        if (PlayerPrefs.HasKey("COLORMASTER_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.ColorMaster] = PlayerPrefs.GetInt("COLORMASTER_LU_LEVEL");
        }
        if (PlayerPrefs.HasKey("DOUBLEGOLD_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.DoubleGold] = PlayerPrefs.GetInt("DOUBLEGOLD_LU_LEVEL");
        }
        if (PlayerPrefs.HasKey("CHRISTMASGIFT_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.ChristmasGift] = PlayerPrefs.GetInt("CHRISTMASGIFT_LU_LEVEL");
        }
        if (PlayerPrefs.HasKey("IDIOMELIMINATE_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.IdiomEliminate] = PlayerPrefs.GetInt("IDIOMELIMINATE_LU_LEVEL");
        }

        if (PlayerPrefs.HasKey("TANKBATTLE_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.TankBattle] = PlayerPrefs.GetInt("TANKBATTLE_LU_LEVEL");
        }  
        if (PlayerPrefs.HasKey("OCEANFISHING_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.OceanFishing] = PlayerPrefs.GetInt("OCEANFISHING_LU_LEVEL");
        }
        if (PlayerPrefs.HasKey("GUESSRIDDLE_LU_LEVEL"))
        {
            GameMaxAllowableLevel[GameType.GuessRiddle] = PlayerPrefs.GetInt("GUESSRIDDLE_LU_LEVEL");

        }
    }

    //本地存储的玩家游戏数据
    private void SavePlayerPrefs()
    {
        // Writes all three switches as "True" or "False" strings, the format ReadLocalData parses
        // back with Convert.ToBoolean.
        PlayerPrefs.SetString("VRBIATE_SWITCH", VibrateSwitch.ToString());
        PlayerPrefs.SetString("VOICE_SWITCH", VoiceSwitch.ToString());
        PlayerPrefs.SetString("HIGHT_FARME_SWITCH", HightFrameSwitch.ToString());

        // Each level is read with the dictionary's get indexer. Every GameType named below must
        // therefore exist in GameMaxAllowableLevel, or this throws KeyNotFoundException before
        // PlayerPrefs.Save is reached.
        PlayerPrefs.SetInt("PLANE_FIGHTING_LEVEL", GameMaxAllowableLevel[GameType.PlaneFighting]);
        PlayerPrefs.SetInt("ULTIMATE_FRISBEE_LEVEL", GameMaxAllowableLevel[GameType.UltimateFrisbee]);
        PlayerPrefs.SetInt("QIANG_TAN_DENG_LU_LEVEL", GameMaxAllowableLevel[GameType.QiangTanDengLu]);
        PlayerPrefs.SetInt("PLAY_BOTTLE_LU_LEVEL", GameMaxAllowableLevel[GameType.PlayBottle]);
        PlayerPrefs.SetInt("SHOOT_BALLOON_LU_LEVEL", GameMaxAllowableLevel[GameType.ShootBalloon]);
        PlayerPrefs.SetInt("BASKETBALL_LU_LEVEL", GameMaxAllowableLevel[GameType.Basketball]);
        PlayerPrefs.SetInt("MOLEATTACK_LU_LEVEL", GameMaxAllowableLevel[GameType.MoleAttack]);
        PlayerPrefs.SetInt("TURNBLOCK_LU_LEVEL", GameMaxAllowableLevel[GameType.TurnBlock]);
        PlayerPrefs.SetInt("FRUITSHOOT_LU_LEVEL", GameMaxAllowableLevel[GameType.FruitShoot]);
        PlayerPrefs.SetInt("SHOOTPRACTICE_LU_LEVEL", GameMaxAllowableLevel[GameType.ShootPractice]);
        PlayerPrefs.SetInt("CATCHZOON_LU_LEVEL", GameMaxAllowableLevel[GameType.CatchZoon]);
        PlayerPrefs.SetInt("SHOOTMUSHROOM_LU_LEVEL", GameMaxAllowableLevel[GameType.ShootMushroom]);
        PlayerPrefs.SetInt("SPACESHOOTER_LU_LEVEL", GameMaxAllowableLevel[GameType.SpaceShooter]);
        PlayerPrefs.SetInt("STICKPIN_LU_LEVEL", GameMaxAllowableLevel[GameType.StickPin]);
        PlayerPrefs.SetInt("RINGTOSS_LU_LEVEL", GameMaxAllowableLevel[GameType.RingToss]);
        PlayerPrefs.SetInt("DOUBLEGOLD_LU_LEVEL", GameMaxAllowableLevel[GameType.DoubleGold]);
        PlayerPrefs.SetInt("GOLFPLAY_LU_LEVEL", GameMaxAllowableLevel[GameType.GolfPlay]);
        PlayerPrefs.SetInt("CASTLEBATTLE_LU_LEVEL", GameMaxAllowableLevel[GameType.CastleBattle]);
        PlayerPrefs.SetInt("SKIINGADVENTURE_LU_LEVEL", GameMaxAllowableLevel[GameType.SkiingAdventure]);
        PlayerPrefs.SetInt("PLAYDART_LU_LEVEL", GameMaxAllowableLevel[GameType.PlayDart]);
        PlayerPrefs.SetInt("MEMORYROOM_LU_LEVEL", GameMaxAllowableLevel[GameType.MemoryRoom]);
        PlayerPrefs.SetInt("JUMPBIRD_LU_LEVEL", GameMaxAllowableLevel[GameType.JumpBird]);
        PlayerPrefs.SetInt("OUTOFMAZE_LU_LEVEL", GameMaxAllowableLevel[GameType.OutOfMaze]);
        PlayerPrefs.SetInt("AGENTTASK_LU_LEVEL", GameMaxAllowableLevel[GameType.AgentTask]);
        PlayerPrefs.SetInt("DANGEROUSAMBUSH_LU_LEVEL", GameMaxAllowableLevel[GameType.DangerousAmbush]);
        PlayerPrefs.SetInt("POLARVEHICLE_LU_LEVEL", GameMaxAllowableLevel[GameType.PolarVehicle]);
        PlayerPrefs.SetInt("ZOMBIEENCIRCLING_LU_LEVEL", GameMaxAllowableLevel[GameType.ZombieEncircling]);
        PlayerPrefs.SetInt("HUNTINGTITAN_LU_LEVEL", GameMaxAllowableLevel[GameType.HuntingTitan]);
        PlayerPrefs.SetInt("CITYHUNTER_LU_LEVEL", GameMaxAllowableLevel[GameType.CityHunter]);
        PlayerPrefs.SetInt("ISLANDHUNTING_LU_LEVEL", GameMaxAllowableLevel[GameType.IslandHunting]);
        PlayerPrefs.SetInt("DOARITHMETIC_LU_LEVEL", GameMaxAllowableLevel[GameType.DoArithmetic]);
        PlayerPrefs.SetInt("REMEMBERWARD_LU_LEVEL", GameMaxAllowableLevel[GameType.RememberWord]);
        PlayerPrefs.SetInt("GUNBATTLE_LU_LEVEL", GameMaxAllowableLevel[GameType.GunBattle]);
        PlayerPrefs.SetInt("COLOSSEUMKING_LU_LEVEL", GameMaxAllowableLevel[GameType.ColosseumKing]);
        PlayerPrefs.SetInt("KILLORCS_LU_LEVEL", GameMaxAllowableLevel[GameType.KillOrcs]);
        PlayerPrefs.SetInt("PRISONBREAK_LU_LEVEL", GameMaxAllowableLevel[GameType.PrisonBreak]);
        PlayerPrefs.SetInt("AERIALVEHICLE_LU_LEVEL", GameMaxAllowableLevel[GameType.AerialVehicle]);
        PlayerPrefs.SetInt("BEARRUN_LU_LEVEL", GameMaxAllowableLevel[GameType.BearRun]);
        PlayerPrefs.SetInt("COLORMASTER_LU_LEVEL", GameMaxAllowableLevel[GameType.ColorMaster]);
        PlayerPrefs.SetInt("CHRISTMASGIFT_LU_LEVEL", GameMaxAllowableLevel[GameType.ChristmasGift]);
        PlayerPrefs.SetInt("IDIOMELIMINATE_LU_LEVEL", GameMaxAllowableLevel[GameType.IdiomEliminate]);
        PlayerPrefs.SetInt("TANKBATTLE_LU_LEVEL", GameMaxAllowableLevel[GameType.TankBattle]);
        PlayerPrefs.SetInt("OCEANFISHING_LU_LEVEL", GameMaxAllowableLevel[GameType.OceanFishing]);
        PlayerPrefs.SetInt("GUESSRIDDLE_LU_LEVEL", GameMaxAllowableLevel[GameType.GuessRiddle]);

        // Flushes to disk once, after every key has been set.
        PlayerPrefs.Save();
    }

    //本地存储的玩家游戏数据
    public void SavePlayerPrefs(string keyName)
    {
        // Writes only the preference named by keyName, using the case label as the stored key. A
        // keyName with no matching case writes nothing, yet PlayerPrefs.Save below still runs. For
        // example, "BASKETBALL_LU_LEVEL" stores GameMaxAllowableLevel[GameType.Basketball], so
        // callers must update the dictionary entry before calling.
        switch (keyName)
        {
            // Switch cases store the field's current value as text, in the same format as the bulk
            // save.
            case "VRBIATE_SWITCH":
                PlayerPrefs.SetString("VRBIATE_SWITCH", VibrateSwitch.ToString());
                break;
            case "VOICE_SWITCH":
                PlayerPrefs.SetString("VOICE_SWITCH", VoiceSwitch.ToString());
                break;
            case "HIGHT_FARME_SWITCH":
                PlayerPrefs.SetString("HIGHT_FARME_SWITCH", HightFrameSwitch.ToString());
                break;
            case "PLANE_FIGHTING_LEVEL":
                PlayerPrefs.SetInt("PLANE_FIGHTING_LEVEL", GameMaxAllowableLevel[GameType.PlaneFighting]);
                break;
            case "ULTIMATE_FRISBEE_LEVEL":
                PlayerPrefs.SetInt("ULTIMATE_FRISBEE_LEVEL", GameMaxAllowableLevel[GameType.UltimateFrisbee]);
                break;
            case "QIANG_TAN_DENG_LU_LEVEL":
                PlayerPrefs.SetInt("QIANG_TAN_DENG_LU_LEVEL", GameMaxAllowableLevel[GameType.QiangTanDengLu]);
                break;
            case "PLAY_BOTTLE_LU_LEVEL":
                PlayerPrefs.SetInt("PLAY_BOTTLE_LU_LEVEL", GameMaxAllowableLevel[GameType.PlayBottle]);
                break;
            case "SHOOT_BALLOON_LU_LEVEL":
                PlayerPrefs.SetInt("SHOOT_BALLOON_LU_LEVEL", GameMaxAllowableLevel[GameType.ShootBalloon]);
                break;
            case "BASKETBALL_LU_LEVEL":
                PlayerPrefs.SetInt("BASKETBALL_LU_LEVEL", GameMaxAllowableLevel[GameType.Basketball]);
                break;
            case "MOLEATTACK_LU_LEVEL":
                PlayerPrefs.SetInt("MOLEATTACK_LU_LEVEL", GameMaxAllowableLevel[GameType.MoleAttack]);
                break;
            case "TURNBLOCK_LU_LEVEL":
                PlayerPrefs.SetInt("TURNBLOCK_LU_LEVEL", GameMaxAllowableLevel[GameType.TurnBlock]);
                break;
            case "FRUITSHOOT_LU_LEVEL":
                PlayerPrefs.SetInt("FRUITSHOOT_LU_LEVEL", GameMaxAllowableLevel[GameType.FruitShoot]);
                break;
            case "SHOOTPRACTICE_LU_LEVEL":
                PlayerPrefs.SetInt("SHOOTPRACTICE_LU_LEVEL", GameMaxAllowableLevel[GameType.ShootPractice]);
                break;
            case "CATCHZOON_LU_LEVEL":
                PlayerPrefs.SetInt("CATCHZOON_LU_LEVEL", GameMaxAllowableLevel[GameType.CatchZoon]);
                break;
            case "SHOOTMUSHROOM_LU_LEVEL":
                PlayerPrefs.SetInt("SHOOTMUSHROOM_LU_LEVEL", GameMaxAllowableLevel[GameType.ShootMushroom]);
                break;
            case "SPACESHOOTER_LU_LEVEL":
                PlayerPrefs.SetInt("SPACESHOOTER_LU_LEVEL", GameMaxAllowableLevel[GameType.SpaceShooter]);
                break;
            case "STICKPIN_LU_LEVEL":
                PlayerPrefs.SetInt("STICKPIN_LU_LEVEL", GameMaxAllowableLevel[GameType.StickPin]);
                break;
            case "RINGTOSS_LU_LEVEL":
                PlayerPrefs.SetInt("RINGTOSS_LU_LEVEL", GameMaxAllowableLevel[GameType.RingToss]);
                break;
            case "DOUBLEGOLD_LU_LEVEL":
                // Logs the level being saved, then writes it the same way as every other level
                // case.
                Debug.Log(GameMaxAllowableLevel[GameType.DoubleGold]);
                PlayerPrefs.SetInt("DOUBLEGOLD_LU_LEVEL", GameMaxAllowableLevel[GameType.DoubleGold]);
                break;
            case "GOLFPLAY_LU_LEVEL":
                PlayerPrefs.SetInt("GOLFPLAY_LU_LEVEL", GameMaxAllowableLevel[GameType.GolfPlay]);
                break;
            case "CASTLEBATTLE_LU_LEVEL":
                PlayerPrefs.SetInt("CASTLEBATTLE_LU_LEVEL", GameMaxAllowableLevel[GameType.CastleBattle]);
                break;
            case "SKIINGADVENTURE_LU_LEVEL":
                PlayerPrefs.SetInt("SKIINGADVENTURE_LU_LEVEL", GameMaxAllowableLevel[GameType.SkiingAdventure]);
                break;
            case "PLAYDART_LU_LEVEL":
                PlayerPrefs.SetInt("PLAYDART_LU_LEVEL", GameMaxAllowableLevel[GameType.PlayDart]);
                break;
            case "MEMORYROOM_LU_LEVEL":
                PlayerPrefs.SetInt("MEMORYROOM_LU_LEVEL", GameMaxAllowableLevel[GameType.MemoryRoom]);
                break;
            case "JUMPBIRD_LU_LEVEL":
                PlayerPrefs.SetInt("JUMPBIRD_LU_LEVEL", GameMaxAllowableLevel[GameType.JumpBird]);
                break;
            case "OUTOFMAZE_LU_LEVEL":
                PlayerPrefs.SetInt("OUTOFMAZE_LU_LEVEL", GameMaxAllowableLevel[GameType.OutOfMaze]);
                break;
            case "AGENTTASK_LU_LEVEL":
                PlayerPrefs.SetInt("AGENTTASK_LU_LEVEL", GameMaxAllowableLevel[GameType.AgentTask]);
                break;
            case "DANGEROUSAMBUSH_LU_LEVEL":
                PlayerPrefs.SetInt("DANGEROUSAMBUSH_LU_LEVEL", GameMaxAllowableLevel[GameType.DangerousAmbush]);
                break;
            case "ZOMBIEENCIRCLING_LU_LEVEL":
                PlayerPrefs.SetInt("ZOMBIEENCIRCLING_LU_LEVEL", GameMaxAllowableLevel[GameType.ZombieEncircling]);
                break;
            case "POLARVEHICLE_LU_LEVEL":
                PlayerPrefs.SetInt("POLARVEHICLE_LU_LEVEL", GameMaxAllowableLevel[GameType.PolarVehicle]);
                break;
            case "HUNTINGTITAN_LU_LEVEL":
                PlayerPrefs.SetInt("HUNTINGTITAN_LU_LEVEL", GameMaxAllowableLevel[GameType.HuntingTitan]);
                break;
            case "CITYHUNTER_LU_LEVEL":
                PlayerPrefs.SetInt("CITYHUNTER_LU_LEVEL", GameMaxAllowableLevel[GameType.CityHunter]);
                break;
            case "ISLANDHUNTING_LU_LEVEL":
                PlayerPrefs.SetInt("ISLANDHUNTING_LU_LEVEL", GameMaxAllowableLevel[GameType.IslandHunting]);
                break;
            case "GUNBATTLE_LU_LEVEL":
                PlayerPrefs.SetInt("GUNBATTLE_LU_LEVEL", GameMaxAllowableLevel[GameType.GunBattle]);
                break;
            case "COLOSSEUMKING_LU_LEVEL":
                PlayerPrefs.SetInt("COLOSSEUMKING_LU_LEVEL", GameMaxAllowableLevel[GameType.ColosseumKing]);
                break;
            case "KILLORCS_LU_LEVEL":
                PlayerPrefs.SetInt("KILLORCS_LU_LEVEL", GameMaxAllowableLevel[GameType.KillOrcs]);
                break;
            case "PRISONBREAK_LU_LEVEL":
                PlayerPrefs.SetInt("PRISONBREAK_LU_LEVEL", GameMaxAllowableLevel[GameType.PrisonBreak]);
                break;
            case "AERIALVEHICLE_LU_LEVEL":
                PlayerPrefs.SetInt("AERIALVEHICLE_LU_LEVEL", GameMaxAllowableLevel[GameType.AerialVehicle]);
                break;
            case "BEARRUN_LU_LEVEL":
                PlayerPrefs.SetInt("BEARRUN_LU_LEVEL", GameMaxAllowableLevel[GameType.BearRun]);
                break;
            case "DOARITHMETIC_LU_LEVEL":
                PlayerPrefs.SetInt("DOARITHMETIC_LU_LEVEL", GameMaxAllowableLevel[GameType.DoArithmetic]);
                break;
            case "REMEMBERWARD_LU_LEVEL":
                PlayerPrefs.SetInt("REMEMBERWARD_LU_LEVEL", GameMaxAllowableLevel[GameType.RememberWord]);
                break;
            case "COLORMASTER_LU_LEVEL":
                PlayerPrefs.SetInt("COLORMASTER_LU_LEVEL", GameMaxAllowableLevel[GameType.ColorMaster]);
                break;
            case "CHRISTMASGIFT_LU_LEVEL":
                PlayerPrefs.SetInt("CHRISTMASGIFT_LU_LEVEL", GameMaxAllowableLevel[GameType.ChristmasGift]);
                break;
            case "IDIOMELIMINATE_LU_LEVEL":
                PlayerPrefs.SetInt("IDIOMELIMINATE_LU_LEVEL", GameMaxAllowableLevel[GameType.IdiomEliminate]);
                break;
            case "TANKBATTLE_LU_LEVEL":
                PlayerPrefs.SetInt("TANKBATTLE_LU_LEVEL", GameMaxAllowableLevel[GameType.TankBattle]);
                break;
            case "OCEANFISHING_LU_LEVEL":
                PlayerPrefs.SetInt("OCEANFISHING_LU_LEVEL", GameMaxAllowableLevel[GameType.OceanFishing]);
                break;
            case "GUESSRIDDLE_LU_LEVEL":
                PlayerPrefs.SetInt("GUESSRIDDLE_LU_LEVEL", GameMaxAllowableLevel[GameType.GuessRiddle]);
                break;
        }

        // Runs on every call, whether or not a case matched.
        PlayerPrefs.Save();
    }

    // 记录最新的最高进度(选关接口)
    public void RecordPlayerPrefs(GameType selectGameType)
    {
        // The key is the enum name followed by "_LEVEL"; for example, GameType.Basketball gives
        // "Basketball_LEVEL". The value comes from the get indexer, which throws
        // KeyNotFoundException if that game is missing from GameMaxAllowableLevel.
        PlayerPrefs.SetInt($"{selectGameType}_LEVEL", GameMaxAllowableLevel[selectGameType]);
        // Flushed immediately, so the new level is on disk without waiting for OnRemove.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Base handling runs first; then every preference and the board file are written.
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        // Preferences are saved before the file write, so a failure writing Hall.xml cannot stop
        // them being flushed.
        SavePlayerPrefs();
        SaveLocalData();
    }

    /// <summary>
    /// Free is 0, so a GameMode field left unassigned, such as mGameMode, reads as Free.
    /// </summary>
    public enum GameMode
    {
        Free = 0,
        Level = 1
    }
    /// <summary>
    /// Ch is 0 and En is 1; this class declares no field of this type.
    /// </summary>
    public enum Language
    {
        Ch = 0,
        En = 1
    }

    /// <summary>
    /// Not persisted; starts as Free on every instance.
    /// </summary>
    public GameMode mGameMode;

    /// <summary>
    /// One category in the Hall.xml board list: a number, a name and the game names it contains.
    /// </summary>
    public class Board
    {
        public int Classify;
        public string ClassifyName;
        /// <summary>
        /// Names in this array are plain strings, not GameType values, so nothing here ties them to
        /// GameMaxAllowableLevel.
        /// </summary>
        public string[] GameName;
    }

}
