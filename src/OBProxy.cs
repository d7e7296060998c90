/*
 * Loads per-level settings for the on-board shooting game from OnBoard.xml, then builds four-slot
 * weapon arrays from the current level's Board. Slots are ordered pistol, emmagee, mortar, missile
 * in every array. CalculateMaxScore and HistoryMaxScore both write into the current Board, so
 * those values are saved when OnRemove serializes the list. Player HP, ammunition counts, game
 * state and the score fields stay in memory only.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Assets.Platform.Scripts.Platform.Utils;


public class OBProxy : Proxyx
{
    public OBProxy(string NAME) : base(NAME)
    {
        // Order matters: InitWeapon reads GetNowLevelBoards, which needs levelBoards loaded.
        // Because nowLevel is still 1 here, the weapons start from the first level's values.
        ReadLocalData();
        InitWeapon();
    }

    /// <summary>
    /// Attack value per weapon slot, indexed like the ammunition arrays that InitWeapon fills.
    /// </summary>
    public float[] weaponAttackValue;
    string path = string.Empty;

    private bool isDefeated;

    public bool IsDefeated
    {
        get { return isDefeated; }
        set { isDefeated = value; }
    }
    

    #region 游戏中数据参数

    private int nowLevel = 1;
    private OnBoardGameState gameState;
    private int nowScore;

    /// <summary>
    /// 关卡信息列表
    /// </summary>
    private List<Board> levelBoards;

    /// <summary>
    /// 获取当前关卡的数据
    /// </summary>
    public Board GetNowLevelBoards
    {
        // Every weapon and score method reaches the Board through this 1-based lookup; a NowLevel
        // outside 1 to the list count throws.
        get { return levelBoards[nowLevel - 1]; }
    }

    //当前击中得分
    private int currentScore;

    public int CurrentScore
    {
        get { return currentScore; }
        set { currentScore = value; }
    }

    //是否为演示 
    private bool isTAS;

    public bool IsTAS
    {
        get { return isTAS; }
        set { isTAS = value; }
    }

    public int NowLevel
    {
        get { return nowLevel; }
        set { nowLevel = value; }
    }

    //玩家血量
    private float theplayerHP;

    public float PlayerHp
    {
        get { return theplayerHP; }
        set { theplayerHP = value;  }
    }

    //玩家默认血量
    private float playerMaxHP;

    public float PlayerMaxHp
    {
        get { return playerMaxHP; }
        set { playerMaxHP = value; }
    }


    /// <summary>
    /// This field is independent of Board.maxScore: CalculateMaxScore does not update it, and
    /// setting it does not touch the board.
    /// </summary>
    private int theMaxScore;                //本关最高分数

    public int MaxScore
    {
        get { return theMaxScore; }
        set { theMaxScore = value; }
    }

    public int HistoryMaxScore
    {
        // Write-only property that stores straight into the current level's Board, so the value
        // reaches OnBoard.xml when OnRemove saves.
        set { GetNowLevelBoards.historyMaxScore = value; }
    }

    #endregion
    /// <summary>
    /// Rounds left in each slot's current clip, starting from the board's per-clip count.
    /// </summary>
    private int[] currentAmmunitionClip;                                    //当前一班子弹
    public int[] CurrentAmmunitionClip
    {
        get { return currentAmmunitionClip; }
        set { currentAmmunitionClip = value; }
    }

    /// <summary>
    /// Total rounds per slot, starting from the board's ammunition sum.
    /// </summary>
    private int[] currentAmmunitionSum;                                   //当前武器总弹药
    public int[] CurrentAmmunitionSum
    {
        get { return currentAmmunitionSum; }
        set { currentAmmunitionSum = value; }
    }
    /// <summary>
    /// A second copy of each slot's per-clip count. It is kept in its own array so that
    /// decrementing currentAmmunitionClip leaves this value intact.
    /// </summary>
    int[] acquiescentAmmunitionClip;
    public int[] AcquiescentAmmunitionClip
    {
        get { return acquiescentAmmunitionClip; }
        set { acquiescentAmmunitionClip = value; }
    }
    bool endGameStateHandle;
    public bool EndGameStateHandle
    {
        get { return endGameStateHandle; }
        set { endGameStateHandle = value; }
    }
    public OnBoardGameState GameState
    {
        get { return gameState; }
        set { gameState = value; }
    }

    bool isVictory;
    public bool IsVictory
    {
        get { return isVictory; }
        set { isVictory = value; }
    }







    #region 本地XML数据读取 序列化与反序列化

    private void ReadLocalData()
    {
        var path = Application.persistentDataPath + "/OnBoard.xml";

        var strLocal = File.ReadAllText(path);
        levelBoards = DataUtil.DESerializer<List<Board>>(strLocal);
    }

    /// <summary>
    ///     使用XML序列化方法将参数保存到本地
    /// </summary>
    private void SaveLocalData()
    {
        var strLocal = DataUtil.XmlSerialize(levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/OnBoard.xml", strLocal);
    }


    #endregion

    public override void OnRemove()
    {
        base.OnRemove();
        // Saving the list also stores any maxScore or historyMaxScore written into the boards
        // during play.
        SaveLocalData();
    }

    public class Board
    {
        public int levelId;
        public float pistolAttckValue;//手枪的攻击力
        public int pistolAmmunitionClip;//手枪每个弹夹的子弹数量
        public int pistolAmmunitionSum;//手枪的子弹总数量

        public float mortarAttackValue; //迫击炮的攻击力
        public int mortarAmmunitionClip;//迫击炮每个弹夹的子弹数量
        public int mortarAmmunitionSum;//迫击炮的子弹总数量

        public float missileAttackValue;//导弹的攻击力
        public int missileAmmunitionClip;//导弹每个弹夹的子弹数量
        public int missileAmmunitionSum;//导弹的子弹总数量

        public float emmageeAttackValue;//手榴弹的攻击力
        public int emmageeAmmunitionClip;//手榴弹每个弹夹的子弹数量
        public int emmageeAmmunitionSum;//手榴弹的子弹总数量


        public int maxPanzerNum;//最大装甲车的数量
        public int maxPlaneNum;//最大飞机的数量
        public int maxTankNum;//最大坦克的数量

        public float enemySpeed;//敌人移动速度
        public float enemyrotateAngle;//进阶敌人移动的转向速度

        public float panzerSpeed;//装甲车移动速度
        public float planeSpeed;//飞机移动速度
        public float tankSpeed;//坦克的移动速度

        public float enemyHp;//进阶敌人血量
        public float panzerHP;//装甲车的血量
        public float planeHP;//飞机的血量
        public float tankHP;//坦克血量
        public float CrossingTime;//敌人出现、坦克出现的时间

        public int maxScore;//本关的最高分数
        public int panzer_LayDownEnemyAmount;        //一辆装甲车只展开自己携带敌人的总数量
        public float enemy_AttackValue;        //各类敌人对玩家的攻击力
        public float enemy_GrenadeAttackValue; // 炸药包的攻击力   
        public float tank_AttackValue;         //坦克的攻击力
        public float plane_AttckeValue;        //飞机的攻击力
        public float playerHP;//玩家血量

        public int panzerStopCount;//装甲车的剩余数量
        public int enemyManScore;//击中小兵的分数
        public int tankScore;//击中坦克的分数
        public int panzerScore;//击中装甲车的分数
        public int warcraftScore;//击中飞机的分数
        public int historyMaxScore;
    }



    /// <summary>
    /// 初始化武器数字
    /// </summary>
    public void InitWeapon()
    {
        // Slot order is pistol, emmagee, mortar, missile, which differs from the field order in
        // Board. Calling this again after changing NowLevel loads that level's values.
        weaponAttackValue = new float[4];
        weaponAttackValue[0] = GetNowLevelBoards.pistolAttckValue;
        weaponAttackValue[1] = GetNowLevelBoards.emmageeAttackValue;
        weaponAttackValue[2] = GetNowLevelBoards.mortarAttackValue;
        weaponAttackValue[3] = GetNowLevelBoards.missileAttackValue;

        // New arrays are created on each call, so arrays obtained earlier through the properties
        // keep their old values.
        currentAmmunitionClip = new int[4];
        currentAmmunitionClip[0] = GetNowLevelBoards.pistolAmmunitionClip;
        currentAmmunitionClip[1] = GetNowLevelBoards.emmageeAmmunitionClip;
        currentAmmunitionClip[2] = GetNowLevelBoards.mortarAmmunitionClip;
        currentAmmunitionClip[3] = GetNowLevelBoards.missileAmmunitionClip;

        currentAmmunitionSum = new int[4];
        CurrentAmmunitionSum[0] = GetNowLevelBoards.pistolAmmunitionSum;
        CurrentAmmunitionSum[1] = GetNowLevelBoards.emmageeAmmunitionSum;
        CurrentAmmunitionSum[2] = GetNowLevelBoards.mortarAmmunitionSum;
        CurrentAmmunitionSum[3] = GetNowLevelBoards.missileAmmunitionSum;

        acquiescentAmmunitionClip = new int[4];
        acquiescentAmmunitionClip[0] = GetNowLevelBoards.pistolAmmunitionClip;
        acquiescentAmmunitionClip[1] = GetNowLevelBoards.emmageeAmmunitionClip;
        acquiescentAmmunitionClip[2] = GetNowLevelBoards.mortarAmmunitionClip;
        acquiescentAmmunitionClip[3] = GetNowLevelBoards.missileAmmunitionClip;
    }

    /// <summary>
    /// 计算每关的最大分数
    /// </summary>
    public int CalculateMaxScore()
    {
        // Example: panzerStopCount 2, panzer_LayDownEnemyAmount 3, enemyManScore 10, maxPanzerNum
        // 4 gives 240. Planes 5×20 give 100, tanks 50×2 give 100, and panzers 30×4 give 120, for a
        // total of 560.
        Board board = GetNowLevelBoards;
        int panzerScore = board.panzerStopCount * board.panzer_LayDownEnemyAmount * board.enemyManScore * board.maxPanzerNum;
        int plainsScore = board.maxPlaneNum * board.warcraftScore;
        int tankScore = board.tankScore * board.maxTankNum;
        // maxPanzerNum is used twice: once for the soldiers each panzer releases and again for the
        // panzers themselves.
        int padanzerScore = board.panzerScore * board.maxPanzerNum;
        // The result is stored in the Board, so it is persisted by OnRemove as well as returned.
        board.maxScore = panzerScore + plainsScore + tankScore + padanzerScore;
        return board.maxScore;
    }
}
