/*
 * Holds the space shooter's levels, where each Board lists the ships, a boss, pickups and weapons
 * that share a common Element base, along with the kill count and outcome flags. All boards are
 * read from SpaceShooter.xml under the persistent data path when the proxy is built. LevelBoard
 * returns the entry for the 1-based NowLevel, and OnRemove writes the full list back to the same
 * file.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Platform.Scripts.Platform.Utils;
using UnityEngine;

public class SpaceShooterProxy : Proxyx
{
    public class Board
    {
        public int levelId;
        public float playerHp;
        public float playerAttackValue;
        /// <summary>
        /// One level groups arrays of ships, pickups and weapons with a single boss object, and
        /// every one of them extends Element.
        /// </summary>
        public SpaceShip[] spaceShips;
        public Boss boss;
        public Gain[] gains;
        public Weapon[] weapons;
    }

    /// <summary>
    /// This base class gives each spawned thing an id and a count. The subclasses add the values
    /// specific to their kind.
    /// </summary>
    public class Element
    {
        public string id;
        public int num;
    }

    public class SpaceShip : Element
    {
        public float attackValue;
        public float ssHp;
        public float ssSpeed;
        public int no;
    }

    public class Boss : Element
    {
        public float bossAttackValue;
        public float bossHp;
    }

    public class Gain : Element
    {
        /// <summary>
        /// Both Gain and Weapon declare their own spawnIndex field; since Element does not hold it,
        /// code that only has an Element reference cannot read it.
        /// </summary>
        public int spawnIndex;
        public float gainHp;
    }

    public class Weapon : Element
    {
        public int spawnIndex;
        public float attackValue;
    }
    private List<Board> levelBoards;
    private List<SpaceShip> spaceShips;
    private List<Weapon> weapons;
    private List<Gain> gains;
    private Boss boss;
    private List<Element> allElement;
    /// <summary>
    /// 1-based level: a value of 2 selects levelBoards[1]. There is no range check.
    /// </summary>
    private int nowLevel = 1;
    /// <summary>
    /// This value is run-time only, changes through NowKillEnemyNums, and is not saved with the
    /// boards.
    /// </summary>
    private int nowKillEnemyNums;
    private bool isVictory;
    private bool isDefeat;
    private bool isTAS;
    public SpaceShooterProxy(string NAME)
        : base(NAME)
    {
        this.ReadLocalData(); //读取本地数据
    }

    public Board LevelBoard
    {
        get { return levelBoards[(nowLevel - 1)]; }
    }

    public List<Board> ListLevelBoard
    {
        get { return levelBoards; }
    }

    public int NowLevel
    {
        get { return this.nowLevel; }
        set { this.nowLevel = value; }
    }

    public int NowKillEnemyNums
    {
        get { return this.nowKillEnemyNums; }
        set { this.nowKillEnemyNums = value; }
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

    public List<SpaceShip> SpaceShips
    {
        get { return spaceShips; }
    }

    public List<Weapon> Weapons
    {
        get { return weapons; }
    }

    public List<Gain> Gains
    {
        get { return gains; }
    }

    public Boss PBoss
    {
        get { return boss; }
    }

    private void ReadLocalData() //读取本地数据
    {
        string readXml = File.ReadAllText(Application.persistentDataPath + "/SpaceShooter.xml"); //从本地data文件夹取出xml文件
        this.levelBoards = DataUtil.DESerializer<List<Board>>(readXml);//解析xml文件数据
    }

    private void SaveLocalData() //保存本地数据
    {
        string saveData = DataUtil.XmlSerialize(this.levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/SpaceShooter.xml", saveData); //将要保存的xml格式数据写到本地data文件夹下（名字与读取相同）会覆盖掉原文件
    }

    private void GetElements()
    {
        spaceShips.AddRange(levelBoards[nowLevel - 1].spaceShips);
        boss = levelBoards[nowLevel - 1].boss;
        gains.AddRange(levelBoards[nowLevel - 1].gains);
        weapons.AddRange(levelBoards[nowLevel - 1].weapons);
    }

    /// <summary>
    /// 删除时保存当前数据
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        // Saves the boards to SpaceShooter.xml after the base removal, overwriting what was there.
        SaveLocalData();
    }
}
