/*
 * Holds the gold-shooting level list and the running score for a session. Boards are loaded from
 * DoubleGold.xml in persistentDataPath at construction and saved back in OnRemove. NowLevel
 * selects the one-based current Board. NowScore, TargetScore and the result flags are separate
 * in-memory values that are not written to the file.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using Assets.Platform.Scripts.Platform.Utils;

public class DoubleGoldProxy : Proxyx, IProxy
{
    private List<Board> levelBoards;

    /// <summary>
    /// One-based, so the default of 1 refers to levelBoards[0].
    /// </summary>
    private int nowLevel = 1;
    private int nowScore;
    /// <summary>
    /// Separate from Board.goalScore. The proxy never copies one into the other, so this stays 0
    /// until a caller sets TargetScore.
    /// </summary>
    private int targetScore;

    private bool isVictory;
    private bool isDefeat;
    private bool isTAS;

    public DoubleGoldProxy(string NAME)
        : base(NAME)
    {
        // File.ReadAllText throws if DoubleGold.xml is absent, so construction fails.
        ReadLocalData();
    }

    public Board LevelBoard
    {
        // The NowLevel setter does not validate. Values outside 1..Count throw here when
        // LevelBoard is read.
        get { return levelBoards[nowLevel - 1]; }
    }

    public int NowLevel
    {
        get { return nowLevel; }
        set { nowLevel = value; }
    }

    public int NowScore 
    {
        get { return nowScore; }
        set { nowScore = value; }
    }

    public int TargetScore
    {
        get { return targetScore; }
        set { targetScore = value; }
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



    #region 与本地存储交互
    private void ReadLocalData()
    {
        string XmlString = File.ReadAllText(Application.persistentDataPath + "/DoubleGold.xml");
        levelBoards = DataUtil.DESerializer<List<Board>>(XmlString);
        
    }

    private void SaveLocalData()
    {
        string XmlString = DataUtil.XmlSerialize(levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/DoubleGold.xml", XmlString);
    }
    public override void OnRemove()
    {
        base.OnRemove();
        // Persists the current boards, including their Gold and Box objects, by replacing the
        // file.
        SaveLocalData();
    }


    #endregion

    /// <summary>
    /// One level: its coin groups, optional box, firing cooldown, score goal and time limit.
    /// </summary>
    public class Board
    {

        /// <summary>
        /// 关卡Id
        /// </summary>
        public int levelId;

        /// <summary>
        /// 金币属性数组
        /// </summary>
        public Gold[] golds;

        /// <summary>
        /// 宝箱
        /// </summary>
        public Box box;

        /// <summary>
        /// 射击间隔时间
        /// </summary>
        public float shootCD;

        /// <summary>
        /// 目标分数
        /// </summary>
        public int goalScore;

        /// <summary>
        /// 关卡时间
        /// </summary>
        public int gameTime;
    }

    public class Box
    {
        /// <summary>
        /// 箱子数量
        /// </summary>
        private int num;

        /// <summary>
        /// 箱子运动速度
        /// </summary>
        private float value;

        /// <summary>
        /// 箱子包含的金币数量
        /// </summary>
        private int goldContain;
    }


    /// <summary>
    /// Stored values follow declaration order (Big 0, Middle 1, Small 2), so reordering members
    /// changes what those numbers mean.
    /// </summary>
    public enum GoldType
    {
        Big,
        Middle,
        Small,
    }

    /// <summary>
    /// One group of coins: num coins that share the same goldType, fallSpeed and value.
    /// </summary>
    public class Gold
    {
        /// <summary>
        /// 金币数量
        /// </summary>
        public int num;

        /// <summary>
        /// 金币类型
        /// </summary>
        public GoldType goldType;

        /// <summary>
        /// 金币下落速度
        /// </summary>
        public float fallSpeed;

        /// <summary>
        /// 金币对应的金额
        /// </summary>
        public int value;

    }
}
