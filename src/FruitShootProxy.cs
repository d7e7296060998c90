using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using Assets.Platform.Scripts.Platform.Utils;

/// <summary>
/// Loads FruitShoot.xml at construction. Level, round, score and flags are kept only for the
/// running game.
/// </summary>
public class FruitShootProxy : Proxyx, IProxy
{
    private List<Board> levelBoards;

    #region 游戏属性
    /// <summary>
    /// 关卡Id（句柄）
    /// </summary>
    private int nowLevel = 1;

    /// <summary>
    /// 轮数Id（句柄）
    /// </summary>
    private int nowRound = 1;

    /// <summary>
    /// 当前分数
    /// </summary>
    private int nowScore;

    /// <summary>
    /// 是否胜利
    /// </summary>
    private bool isVictory;

    /// <summary>
    /// 是否失败
    /// </summary>
    private bool isDefeat;

    /// <summary>
    /// 是否即时
    /// </summary>
    private bool isTAS;

    #endregion

    public FruitShootProxy(string NAME)
        : base(NAME)
    {
        ReadLocalData();
    }

    #region 公开方法
    /// <summary>
    /// 当前关卡信息
    /// </summary>
    public int NowLevel
    {
        get { return nowLevel; }
        set { nowLevel = value; }
    }

    /// <summary>
    /// 当前轮数
    /// </summary>
    public int NowRound
    {
        // Starts at 1 like NowLevel. Nothing here checks it against LevelBoard.rounds.Length.
        get { return nowRound; }
        set { nowRound = value; }
    }

    /// <summary>
    /// 是否游戏胜利
    /// </summary>
    public bool IsVictory
    {
        get { return isVictory; }
        set { isVictory = value; }
    }


    /// <summary>
    /// 游戏失败
    /// </summary>
    public bool IsDefeate
    {
        get { return isDefeat; }
        set { isDefeat = value; }
    }
    /// <summary>
    /// 游戏重玩
    /// </summary>
    public bool IsTAs
    {
        get { return isTAS; }
        set { isTAS = value; }
    }

    /// <summary>
    /// 当前分数
    /// </summary>
    public int NowScore
    {
        get { return nowScore; }
        set { nowScore = value; }
    }

    /// <summary>
    /// 当前关卡Board
    /// </summary>
    public Board LevelBoard
    {
        // NowLevel is 1-based. A value of 0 or beyond the list length throws
        // ArgumentOutOfRangeException.
        get { return levelBoards[nowLevel - 1]; }
    }
    #endregion

    #region 与本地存储交互
    private void ReadLocalData()
    {
        string XmlString = File.ReadAllText(Application.persistentDataPath + "/FruitShoot.xml");
        levelBoards = DataUtil.DESerializer<List<Board>>(XmlString);
        
    }

    private void SaveLocalData()
    {
        string XmlString = DataUtil.XmlSerialize(levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/FruitShoot.xml", XmlString);
    }
    public override void OnRemove()
    {
        base.OnRemove();
        // Only levelBoards is written, so score and round are lost when the proxy is removed.
        SaveLocalData();
    }

    #endregion

    /// <summary>
    /// XmlSerializer fills rounds and fruits from nested elements named after these fields. An
    /// array missing from the file stays null.
    /// </summary>
    public class Board
    {
        /// <summary>
        /// 设置的关卡编号
        /// </summary>
        public int levelId;

        /// <summary>
        /// 每轮的配置
        /// </summary>
        public Round[] rounds;

        /// <summary>
        /// 通关总共得分
        /// </summary>
        public int CustomsScore;
    }

    public class Round
    {
        /// <summary>
        /// 当前轮时间
        /// </summary>
        public float roundTime;

        /// <summary>
        /// 水果的信息
        /// </summary>
        public Fruit[] fruits;

        /// <summary>
        /// 炸弹数
        /// </summary>
        public int bombNum;

        /// <summary>
        /// 当前轮炸弹扣除的分数
        /// </summary>
        public int MinusScore;
    }

    /// <summary>
    /// Field names, including the capitalised HitScore, are the exact XML element names.
    /// </summary>
    public class Fruit
    {
        /// <summary>
        /// 水果名称
        /// </summary>
        public string fruitName;

        /// <summary>
        /// 水果飞的速度
        /// </summary>
        public float flyVelocity;

        /// <summary>
        /// 打中水果加的分数
        /// </summary>
        public int HitScore;

        /// <summary>
        /// 水果数量
        /// </summary>
        public int fruitNum;
    }
}
