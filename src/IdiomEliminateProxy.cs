/*
 * Holds the idiom-elimination level list plus score and star state for a session. Boards are read
 * from IdiomEliminate.xml in persistentDataPath at construction. SaveLocalData is public so
 * callers can persist at any time, and OnRemove saves again. NowLevel selects the one-based
 * current Board through LevelBoard or GetNowLevelBoards. Score, Star and the result flags are
 * in-memory only.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using Assets.Platform.Scripts.Platform.Utils;

public class IdiomEliminateProxy : Proxyx, IProxy
{

    private List<Board> levelBoards;
    /// <summary>
    /// One-based. The board getters subtract 1 before indexing.
    /// </summary>
    private int nowLevel = 1;

    //胜利场景
    private bool isVictory;
    private bool isDefeat;
    private bool isTAS;

    private int nowScore;
    private float mTankBlood;

    // 星星
    private int _star = 2;
    public IdiomEliminateProxy(string NAME)
        : base(NAME)
    {
        // Throws through File.ReadAllText when IdiomEliminate.xml is absent.
        ReadLocalData();
    }

    public Board LevelBoard
    {
        // NowLevel outside 1..ListLevelBoard.Count makes the List indexer throw.
        get { return levelBoards[nowLevel - 1]; }
    }


    /// <summary>
    /// The same list that SaveLocalData writes, so edits made through it persist.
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

    /// <summary>
    /// Starts at 2 and is not saved, so every new proxy begins at 2.
    /// </summary>
    public int Star
    {
        get { return _star; }
        set { _star = value; }
    }

    #region 与本地存储交互
    private void ReadLocalData()
    {
        string XmlString = File.ReadAllText(Application.persistentDataPath + "/IdiomEliminate.xml");
        levelBoards = DataUtil.DESerializer<List<Board>>(XmlString);
        
    }

    /// <summary>
    /// Same element as LevelBoard.
    /// </summary>
    public IdiomEliminateProxy.Board GetNowLevelBoards
    {
        get { return levelBoards[nowLevel - 1]; }
    }

    /// <summary>
    /// Public, so it can be called during play. OnRemove calls it again, and the second write is
    /// identical unless the boards changed in between.
    /// </summary>
    public void SaveLocalData()
    {
        string XmlString = DataUtil.XmlSerialize(levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/IdiomEliminate.xml", XmlString);
    }
    public override void OnRemove()
    {
        base.OnRemove();
        SaveLocalData();
    }

    #endregion

    /// <summary>
    /// One level. starTime is stored as read; nothing here checks its length or the order of its
    /// thresholds.
    /// </summary>
    public class Board
    {
        /// <summary>
        /// Scene 2. 关卡编号
        /// </summary>
        public int levelId;

        /// <summary>
        /// 设置关卡点位开关
        /// </summary>
        public bool isShowPoint;
        /// <summary>
        /// 开启指引开关
        /// </summary>
        public bool isShowGuild;
        /// <summary>
        /// 显示指引的位置
        /// </summary>
        public int isShowGuildPosition;
        /// <summary>
        /// 成语数量
        /// </summary>
        public int idiomNum;
        /// <summary>
        /// 问题时间
        /// </summary>
        public int problemTime;

        /// <summary>
        /// 可选择答对总时间
        /// </summary>
        public int rightTime;

        /// <summary>
        /// 3颗星，2颗星，1颗星时间
        /// </summary>
        public float[] starTime;

        /// <summary>
        /// 问题前，中文英文
        /// </summary>
        public string[] problems;
    }


}
