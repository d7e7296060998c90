/*
 * Holds the golf level list and the session score. Boards are read from GolfPlay.xml in
 * persistentDataPath when the proxy is built and saved back in OnRemove. NowLevel selects the
 * one-based current Board, exposed as both LevelBoard and GetNowLevelBoards. ListLevelBoard hands
 * out the live list. NowScore and the victory, defeat and IsTAS flags stay in memory and are not
 * saved.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using Assets.Platform.Scripts.Platform.Utils;

public class GolfPlayProxy : Proxyx, IProxy
{
    private List<Board> levelBoards;
    /// <summary>
    /// One-based. Both board getters subtract 1 before indexing.
    /// </summary>
    private int nowLevel = 1;

    private bool isVictory;
    private bool isDefeat;
    private bool isTAS;

    private int nowScore;

    public GolfPlayProxy(string NAME)
        : base(NAME)
    {
        // Construction throws if GolfPlay.xml is missing, because File.ReadAllText does.
        ReadLocalData();
    }


    public Board LevelBoard
    {
        // Valid NowLevel values are 1 through ListLevelBoard.Count. Anything else throws when this
        // is read.
        get { return levelBoards[nowLevel - 1]; }
    }


    /// <summary>
    /// Returns the list that OnRemove saves, not a copy, so changes made through it are written to
    /// GolfPlay.xml.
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
        string XmlString = File.ReadAllText(Application.persistentDataPath + "/GolfPlay.xml");
        levelBoards = DataUtil.DESerializer<List<Board>>(XmlString);
        
    }

    /// <summary>
    /// Same element as LevelBoard.
    /// </summary>
    public GolfPlayProxy.Board GetNowLevelBoards
    {
        get { return levelBoards[nowLevel - 1]; }
    }

    private void SaveLocalData()
    {
        string XmlString = DataUtil.XmlSerialize(levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/GolfPlay.xml", XmlString);
    }
    public override void OnRemove()
    {
        base.OnRemove();
        // Replaces GolfPlay.xml with the current in-memory boards.
        SaveLocalData();
    }

    #endregion

    /// <summary>
    /// One level. minSpeed and maxSpeed are kept as read; nothing here checks that minSpeed ≤
    /// maxSpeed or that ballNum is positive.
    /// </summary>
    public class Board
    {
        /// <summary>
        /// 设置的关卡编号
        /// </summary>
        public int levelId;

        public bool isShowPoint;

        public bool isShowGuild;

        public int isShowGuildPosition;

        /// <summary>
        /// 单个分数(基础分数)
        /// </summary>
        public int oneScore;

        /// <summary>
        /// 目标分数
        /// </summary>
        public int goalScore;

        /// <summary>
        /// 一轮循环球的个数
        /// </summary>
        public int ballNum;

        /// <summary>
        /// 球与摄像机的距离
        /// </summary>
        public float ballCameraDistance;

        /// <summary>
        /// 球与摄像机的高度
        /// </summary>
        public float ballCameraHeight;

        /// <summary>
        /// 球消失的时间
        /// </summary>
        public float ballDisappearTime;

        /// <summary>
        /// 滚轮Y方向速度
        /// </summary>
        public float ringYSpeedPercent;

        /// <summary>
        /// 最小可调整的速度
        /// </summary>
        public float minSpeed;

        /// <summary>
        /// 最大可调整的速度
        /// </summary>
        public float maxSpeed;

        /// <summary>
        /// 调整速度的时间
        /// </summary>
        public float speedTime;
    }

}
