/*
 * Loads whack-a-mole level settings from MoleAttack.xml at construction and writes them back in
 * OnRemove. The 1-based NowLevel picks the current Board, and LevelNums reports how many levels
 * the file holds. The kill counter and result flags are per-round values that are never saved.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Assets.Platform.Scripts.Platform.Utils;



public class MoleAttackProxy : Proxyx
{
    public MoleAttackProxy(string NAME) : base(NAME)
    {
        // The file is read once here; later changes to MoleAttack.xml are not seen by this
        // instance.
        ReadLocalData();
    }

    #region 关卡信息

    /// <summary>
    /// 关卡信息列表
    /// </summary>
    private List<Board> levelBoards;
    
    public Board LevelBoard
    {
        // Example: with three Board entries, NowLevel 1 to 3 are valid, and NowLevel 4 throws.
        get { return levelBoards[nowLevel - 1]; }
    }

    #endregion

    #region 游戏中数据参数

    private int nowLevel = 1;

    public int NowLevel
    {
        get { return nowLevel; }
        set { nowLevel = value; }
    }

    private bool isVictory;

    public bool IsVictory
    {
        get { return isVictory; }
        set { isVictory = value; }
    }

    private bool isDefeat;

    public bool IsDefeate
    {
        get { return isDefeat; }
        set { isDefeat = value; }
    }

    private bool isTAs;

    public bool IsTAs
    {
        get { return isTAs; }
        set { isTAs = value; }
    }

    /// <summary>
    /// A running kill count for the round, kept only in memory.
    /// </summary>
    private int nowKillMoles;

    public int NowKillMoles
    {
        get { return nowKillMoles; }
        set { nowKillMoles = value; }
    }

    /// <summary>
    /// 关卡数量
    /// </summary>
    public int LevelNums
    {
        // Gives the upper bound for NowLevel, since valid levels run from 1 to this count.
        get { return levelBoards.Count;}
    }

    #endregion

    #region 本地XML数据读取 序列化与反序列化

    private void ReadLocalData()
    {
        var path = Application.persistentDataPath + "/MoleAttack.xml";

        var strLocal = File.ReadAllText(path);
        levelBoards = DataUtil.DESerializer<List<Board>>(strLocal);
    }

    /// <summary>
    ///     使用XML序列化方法将参数保存到本地
    /// </summary>
    private void SaveLocalData()
    {
        var str = DataUtil.XmlSerialize(levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/MoleAttack.xml", str);
    }

   
    #endregion

    public override void OnRemove()
    {
        base.OnRemove();
        // Persisting after base.OnRemove writes back any in-memory edits to the Board entries.
        SaveLocalData();
    }

    public class Board
    {
        public int levelId;
        public float CrossingTime;          // 地鼠冒头时间
        public float attackValue;           // 一次攻击掉地鼠地鼠血量
        public float moleHp;                // 每个地鼠的生命值
        public int CustomsNumber;           //关卡数
        public float moleExistTime;         //地鼠的存在时间
        public int maxMoleNums;             //同屏幕上地鼠的最大数量
        public float loseTime;              // 游戏时间
        public int timeLessNumber;          //剩余多少时间闪烁
    }
}
