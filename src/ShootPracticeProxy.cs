/*
 * Keeps the shooting-practice levels, with scoring per ring type, goal and target-count limits,
 * and tracks the current level, score and result flags. Construction loads every Board from
 * ShootPractice.xml under Unity's persistent data path and throws if the file is missing.
 * LevelBoard and GetNowLevelBoards return the same element, chosen by the 1-based NowLevel.
 * OnRemove overwrites the file with the in-memory list.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Platform.Scripts.Platform.Utils;
using UnityEngine;
public class ShootPracticeProxy : Proxyx
{
    public class Board
    {
        public int levelId;
        public bool isShowPoint;
        public bool isShowGuild;
        public int isShowGuildPosition;
        /// <summary>
        /// These scoring values are plain integers per ring or target; nothing here combines them,
        /// so any total comes from the caller.
        /// </summary>
        public int innerRingScore;
        public int outerRingScore;
        public int badRingScore;
        public int snowManScore;
        public int goalScore;
        public int allPractice;
        public int onceMaxPractice;
        public int onceMinPractice;
        public int onceErrorMaxPractice;
        public int oncePracticeProbability;
        public int oncePracticeTime;
    }

    private List<Board> levelBoards;
    /// <summary>
    /// The level is 1-based: setting it to 5 makes the getters read levelBoards[4]. No range check
    /// is done.
    /// </summary>
    private int nowLevel = 1;
    private bool isVictory;
    private bool isDefeat;
    private bool isTAS;
    private int nowScore;

    public ShootPracticeProxy(string NAME)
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

    public int NowScore
    {
        get { return this.nowScore; }
        set { this.nowScore = value; }
    }

    private void ReadLocalData() //读取本地数据
    {
        string readXml = File.ReadAllText(Application.persistentDataPath + "/ShootPractice.xml"); //从本地data文件夹取出xml文件
        this.levelBoards = DataUtil.DESerializer<List<Board>>(readXml);//解析xml文件数据
    }

    public Board GetNowLevelBoards
    {
        // Returns the same board as LevelBoard, using the same index calculation.
        get { return this.levelBoards[this.nowLevel - 1]; }
    }

    private void SaveLocalData() //保存本地数据
    {
        string saveData = DataUtil.XmlSerialize(this.levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/ShootPractice.xml", saveData); //将要保存的xml格式数据写到本地data文件夹下（名字与读取相同）会覆盖掉原文件
    }

    /// <summary>
    /// 删除时保存当前数据
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        // Saves the boards to ShootPractice.xml after the base removal, replacing the file's
        // previous contents.
        SaveLocalData();
    }
}
