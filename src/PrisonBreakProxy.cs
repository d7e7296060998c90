/*
 * Stores the escape game's level list, with each level naming the enemies it creates, and tracks
 * the outcome flags of the current attempt. The boards come from PrisonBreak.xml in the persistent
 * data path when the proxy is constructed, and they are written back to that file when OnRemove
 * runs. LevelBoard returns the board for the 1-based NowLevel. LevelBoardsNum and LevelNum both
 * report the number of loaded levels, which gives the upper bound NowLevel must respect.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Platform.Scripts.Platform.Utils;
using UnityEngine;

public class PrisonBreakProxy : Proxyx
{
    /// <summary>
    /// Each public string constant holds exactly its own name as its value.
    /// </summary>
    public const string StandEnemy = "StandEnemy";
    public const string GuardEnemy = "GuardEnemy";
    public const string PatrolEnemy = "PatrolEnemy";

    public struct LevelProperty
    {
        public int level;
        public int exp;
        public int attackValue;
        public float attackRate;
    }

    public class Board
    {
        public int levelId;
        public int playerHp;
        public float bulletHurtValue;
        public float attackRate;
        /// <summary>
        /// A level's enemies are kept as a list of Enemy entries, each with its own combat values,
        /// instead of as flat fields on the board.
        /// </summary>
        public List<Enemy> enemyCreaters;
        public int additionalEnemyNum;
        public int deagleBulletNum;
        public float deagleBulletDamage;
        public int blaserBulletNum;
        public float blaserBulletDamage;
    }

    public class Enemy
    {
        public string enemyName;
        public int attackValue;
        public int hp;
        public float fireRate;
        public float chaseTime;
        public float attackDis;
    }

    private List<Board> levelBoards;
    /// <summary>
    /// Level 1 maps to index 0; the setter accepts any value, so callers should keep it within 1
    /// and LevelNum.
    /// </summary>
    private int nowLevel = 1;

    private bool isVictory;
    private bool isDefeat;
    private bool isTAS;

    public PrisonBreakProxy(string NAME)
        : base(NAME)
    {
        this.ReadLocalData(); //读取本地数据
    }

    public int LevelBoardsNum
    {
        get { return levelBoards.Count; }
    }

    public Board LevelBoard
    {
        get { return levelBoards[(nowLevel - 1)]; }
    }

    public int NowLevel
    {
        get { return this.nowLevel; }
        set { this.nowLevel = value; }
    }

    public bool IsVictory
    {
        get { return this.isVictory; }
        set { this.isVictory = value; }
    }

    public bool IsDefeat
    {
        get { return this.isDefeat; }
        set { this.isDefeat = value; }
    }

    public bool IsTAS
    {
        get { return this.isTAS; }
        set { this.isTAS = value; }
    }

    public int LevelNum
    {
        // Gives the same count as LevelBoardsNum; both read the list's Count directly.
        get { return this.levelBoards.Count; }
    }

    private void ReadLocalData() //读取本地数据
    {
        string readXml = File.ReadAllText(Application.persistentDataPath + "/PrisonBreak.xml"); //从本地data文件夹取出xml文件
        this.levelBoards = DataUtil.DESerializer<List<Board>>(readXml);//解析xml文件数据
    }

    private void SaveLocalData() //保存本地数据
    {
        string saveData = DataUtil.XmlSerialize(this.levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/PrisonBreak.xml", saveData); //将要保存的xml格式数据写到本地data文件夹下（名字与读取相同）会覆盖掉原文件
    }

    /// <summary>
    /// 删除时保存当前数据
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        // The base removal runs first, and then the current list, with any run-time edits,
        // replaces PrisonBreak.xml.
        SaveLocalData();
    }
}
