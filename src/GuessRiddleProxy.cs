/*
 * Holds the riddle level list plus score and star state for a session. Boards are read from
 * GuessRiddle.xml in persistentDataPath at construction. SaveLocalData is public, so callers can
 * write the list back at any time, and OnRemove saves it again. NowLevel selects the one-based
 * current Board through LevelBoard or GetNowLevelBoards. Score, star and result flags are
 * in-memory only.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using Assets.Platform.Scripts.Platform.Utils;

public class GuessRiddleProxy : Proxyx, IProxy
{
    private List<Board> levelBoards;
    /// <summary>
    /// One-based. The default of 1 selects levelBoards[0].
    /// </summary>
    private int nowLevel = 1;



    // 结算
    private bool isVictory;
    private bool isDefeat;
    private bool isTAS;
    private int nowScore;

    // 星星
    private int _star = 2;
    public GuessRiddleProxy(string NAME)
        : base(NAME)
    {
        // Throws through File.ReadAllText if GuessRiddle.xml is absent.
        ReadLocalData();
    }

    public Board LevelBoard
    {
        // NowLevel outside 1..ListLevelBoard.Count makes this indexer throw.
        get { return levelBoards[nowLevel - 1]; }
    }

    /// <summary>
    /// The live list that SaveLocalData serializes. Edits made through it are persisted.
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


    #region 与本地存储交互
    private void ReadLocalData()
    {
        string XmlString = File.ReadAllText(Application.persistentDataPath + "/GuessRiddle.xml");
        levelBoards = DataUtil.DESerializer<List<Board>>(XmlString);
        
    }

    /// <summary>
    /// Returns the same board as LevelBoard.
    /// </summary>
    public GuessRiddleProxy.Board GetNowLevelBoards
    {
        get { return levelBoards[nowLevel - 1]; }
    }

    /// <summary>
    /// Public, so it can be called mid-session. A later OnRemove writes the file again, and the
    /// result is the same if nothing changed in between.
    /// </summary>
    public void SaveLocalData()
    {
        string XmlString = DataUtil.XmlSerialize(levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/GuessRiddle.xml", XmlString);
    }
    public override void OnRemove()
    {
        base.OnRemove();
        SaveLocalData();
    }

    #endregion

    /// <summary>
    /// Starts at 2. It is not saved, so every new proxy starts from 2.
    /// </summary>
    public int Star
    {
        get { return _star; }
        set { _star = value; }
    }

    /// <summary>
    /// One level. The riddle, answer and English arrays are stored as read; nothing here checks
    /// that their lengths match.
    /// </summary>
    public class Board
    {
        /// <summary>
        /// 关卡Id
        /// </summary>
        public int levelId;
        public bool isShowGuild;
        public int isShowGuildPosition; // 1为鱼，2是枪口，3是枪 4闪电

        /// <summary>
        /// 子弹冷却时间
        /// </summary>
        public float weaponCD;

        /// <summary>
        /// 出题鱼的数量
        /// </summary>
        public int fishNum;

        /// <summary>
        /// 干扰鱼的数量
        /// </summary>
        public int otherFishNum;

        /// <summary>
        /// 鱼的最小速度（1秒时间的运动位移）
        /// </summary>
        public float fishMinSpeed;

        /// <summary>
        /// 鱼的最大速度（1秒时间的运动位移）
        /// </summary>
        public float fishMaxSpeed;

        /// <summary>
        /// 鱼被打死之后倍数
        /// </summary>
        public float fishMaxMultile;

        /// <summary>
        /// 干扰鱼名字数组
        /// </summary>
        public string[] otherFishNames;

        /// <summary>
        /// 鱼的名字数组
        /// </summary>
        public string[] fishNames;

        /// <summary>
        /// 题干数字数组
        /// </summary>
        public string[] riddle;

        /// <summary>
        /// 题干中文数字数组
        /// </summary>
        public string[] answer;

        /// <summary>
        /// 英文题干
        /// </summary>
        public string[] riddleEnglish;
        /// <summary>
        /// 英文答案
        /// </summary>
        public string[] answerEnglish;
    }
}
