/*
 * Holds the arithmetic-game level list plus per-session score state. Boards are read from
 * DoArithmetic.xml in persistentDataPath when the proxy is built and saved back in OnRemove.
 * NowLevel picks the current Board by one-based number, exposed both as LevelBoard and
 * GetNowLevelBoards. ListLevelBoard gives the live list itself. NowScore, Star and the result
 * flags are in-memory values that are not part of the saved file.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using Assets.Platform.Scripts.Platform.Utils;

public class DoArithmeticProxy : Proxyx, IProxy
{


    private List<Board> levelBoards;
    /// <summary>
    /// One-based. LevelBoard and GetNowLevelBoards both read index nowLevel - 1.
    /// </summary>
    private int nowLevel = 1;

    //胜利场景
    private bool isVictory;
    private bool isDefeat;
    private bool isTAS;

    private int nowScore;
    private float mTankBlood;
    
    // 星星
    private int _star = 3;
    public DoArithmeticProxy(string NAME)
        : base(NAME)
    {
        // Fails with an exception from File.ReadAllText if DoArithmetic.xml is missing.
        ReadLocalData();
    }

    public Board LevelBoard
    {
        // NowLevel must lie between 1 and ListLevelBoard.Count, otherwise the List indexer throws.
        get { return levelBoards[nowLevel - 1]; }
    }


    /// <summary>
    /// Returns the same list that OnRemove serializes, not a copy, so adding, removing or editing
    /// boards through it changes what is saved.
    /// </summary>
    public List<Board> ListLevelBoard
    {
        get { return levelBoards; }
    }

    public int NowLevel
    {
        get { return nowLevel; }
        set { nowLevel = value; }
    }

    public bool IsVictory
    {
        get { return isVictory; }
        set { isVictory = value; }
    }

    public bool IsDefeat
    {
        get { return isDefeat; }
        set { isDefeat = value; }
    }

    public bool IsTAS
    {
        get { return isTAS; }
        set { isTAS = value; }
    }

    public int NowScore
    {
        get { return nowScore; }
        set { nowScore = value; }
    }



    private void ReadLocalData()
    {
        string XmlString = File.ReadAllText(Application.persistentDataPath + "/DoArithmetic.xml");
        levelBoards = DataUtil.DESerializer<List<Board>>(XmlString);
        
    }

    /// <summary>
    /// Identical to LevelBoard: both return levelBoards[nowLevel - 1].
    /// </summary>
    public DoArithmeticProxy.Board GetNowLevelBoards
    {
        get { return levelBoards[nowLevel - 1]; }
    }

    private void SaveLocalData()
    {
        string XmlString = DataUtil.XmlSerialize(levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/DoArithmetic.xml", XmlString);
    }
    public override void OnRemove()
    {
        base.OnRemove();
        // Overwrites DoArithmetic.xml with the in-memory boards after the base removal logic runs.
        SaveLocalData();
    }

    /// <summary>
    /// Starts at 3. Nothing here lowers it or saves it, so each new proxy begins at 3 again.
    /// </summary>
    public int Star
    {
        get { return _star; }
        set { _star = value; }
    }

    /// <summary>
    /// One level. The min/max pairs for monster count and random speed are stored as read; nothing
    /// here enforces min ≤ max.
    /// </summary>
    public class Board
    {
        /// <summary>
        /// 设置的关卡编号
        /// </summary>
        public int levelId;

        /// <summary>
        /// 是否点位(设置关卡)
        /// </summary>
        public bool isShowPoint;

        public bool isShowGuild;

        public int isShowGuildPosition;

        /// <summary>
        /// 出怪时间间隔
        /// </summary>
        public float monsterAppearTime;
        /// <summary>
        /// 怪物这个范围内移动（以中心点为基准）
        /// </summary>
        public float monsterDisPosition;

        /// <summary>
        /// 最小怪物数量
        /// </summary>
        public int monsterMinNum;

        /// <summary>
        /// 最大怪物数量
        /// </summary>
        public int monsterMaxNum;

        /// <summary>
        /// 出题时间
        /// </summary>
        public int problemTime;

        public int problemNum;

        /// <summary>
        /// 怪物原始速度
        /// </summary>
        public int speedOrigin;

        /// <summary>
        /// 怪物随机速度最小
        /// </summary>
        public int speedRandomMin;

        /// <summary>
        /// 怪物随机速度最大
        /// </summary>
        public int speedRandomMax;

        /// <summary>
        /// 出题后，速度
        /// </summary>
        public float speedUp;

        /// <summary>
        /// 公积速度持续时间
        /// </summary>
        public int speedUpTime;

        /// <summary>
        /// 题目数组
        /// </summary>
        public string[] problems;
        /// <summary>
        /// 题目答案
        /// </summary>
        public float[] answers;
    }

}
