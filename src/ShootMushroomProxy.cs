/*
 * Holds the mushroom game's levels as nested data, where each Board holds Rounds and each Round
 * holds Fruits, together with the current level, round, score and outcome flags. The whole
 * structure is read from ShootMushroom.xml in the persistent data path at construction and written
 * back to it in OnRemove. LevelBoard selects a level by its 1-based number. NowRound is kept here
 * alongside it, but nothing in this class uses it to index rounds.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Platform.Scripts.Platform.Utils;
using UnityEngine;

public class ShootMushroomProxy : Proxyx
{
    public class Board
    {
        public int levelId;
        /// <summary>
        /// Rounds are stored per level, and every round carries its own fruit list, bomb count and
        /// penalty.
        /// </summary>
        public Round[] rounds;
        public int CustomsScore;
    }

    public class Round
    {
        public float roundTime;
        public Fruit[] fruits;
        public int bombNum;
        public int MinusScore;
    }

    public class Fruit
    {
        public string fruitName;
        public float flyVelocity;
        public int HitScore;
        public int fruitNum;
    }

    private List<Board> levelBoards;
    private int nowLevel = 1;
    /// <summary>
    /// This value starts at 1 like the level number, but nothing in this class reads it except the
    /// NowRound property.
    /// </summary>
    private int nowRound = 1;

    private int nowScore;
    private bool isVictory;
    private bool isDefeat;
    private bool isTAS;

    public ShootMushroomProxy(string NAME)
        : base(NAME)
    {
        this.ReadLocalData(); //读取本地数据
    }

    public int NowLevel
    {
        get { return this.nowLevel; }
        set { this.nowLevel = value; }
    }

    public int NowRound
    {
        get { return this.nowRound; }
        set { this.nowRound = value; }
    }

    public bool IsVictory
    {
        get { return this.isVictory; }
        set { this.isVictory = value; }
    }

    public bool IsDefeate
    {
        get { return this.isDefeat; }
        set { this.isDefeat = value; }
    }

    public bool IsTAs
    {
        get { return this.isTAS; }
        set { this.isTAS = value; }
    }

    public int NowScore
    {
        get { return this.nowScore; }
        set { this.nowScore = value; }
    }

    public Board LevelBoard
    {
        // Level 1 reads element 0; a NowLevel outside 1 to the board count throws here.
        get { return levelBoards[(nowLevel - 1)]; }
    }

    private void ReadLocalData() //读取本地数据
    {
        string readXml = File.ReadAllText(Application.persistentDataPath + "/ShootMushroom.xml"); //从本地data文件夹取出xml文件
        this.levelBoards = DataUtil.DESerializer<List<Board>>(readXml); //解析xml文件数据
    }

    private void SaveLocalData() //保存本地数据
    {
        string saveData = DataUtil.XmlSerialize(this.levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/ShootMushroom.xml", saveData); //将要保存的xml格式数据写到本地data文件夹下（名字与读取相同）会覆盖掉原文件
    }

    /// <summary>
    /// 删除时保存当前数据
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        // Writes the nested boards, rounds and fruits back to ShootMushroom.xml after the base
        // removal.
        SaveLocalData();
    }
}
