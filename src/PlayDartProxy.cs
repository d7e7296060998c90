/*
 * Holds the per-level settings of the dart game and the state of the round being played. The
 * constructor loads every level's Board from PlayDart.xml under Unity's persistent data path, so
 * the file must exist and parse before the proxy can be built, since File.ReadAllText throws when
 * it is missing. LevelBoard and GetNowLevelBoards both return the board for the 1-based NowLevel.
 * OnRemove writes the whole list back to the same file, so changes made to Board objects in
 * between are kept.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Platform.Scripts.Platform.Utils;
using UnityEngine;

public class PlayDartProxy : Proxyx
{
    /// <summary>
    /// One level's tuning values; one instance exists per entry in the loaded list, and these same
    /// objects are serialized again on save.
    /// </summary>
    public class Board
    {
        public int levelId;
        public bool isShowPoint;
        public bool isShowGuild;
        public int isShowGuildPosition;
        public int goalScore;
        public int weaponNum;
        public int weaponOrdinal;
        public int weaponDisppearNum;
        public int birthPlace;
        public float ySpeedPercent;
        public float minSpeed;
        public float maxSpeed;
        public float speedTime;
        public float dartXZSpeed;
        public float dartXZLengh;
        public int dartInPracticeMaxNum;
        public float dartDisappear;
        public float dartPosition;
        public float dartYPosition;
    }

    private List<Board> levelBoards;
    /// <summary>
    /// The level number is 1-based and the setter does no range check, so it must stay between 1
    /// and the board count or the board getters throw.
    /// </summary>
    private int nowLevel = 1;
    private bool isVictory;
    private bool isDefeat;
    private bool isTAS;
    private int nowScore;

    public PlayDartProxy(string NAME)
        : base(NAME)
    {
        this.ReadLocalData(); //读取本地数据
    }

    public Board LevelBoard
    {
        // Converts the 1-based level to a list index: level 1 reads element 0, and level 3 reads
        // element 2.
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
        string readXml = File.ReadAllText(Application.persistentDataPath + "/PlayDart.xml"); //从本地data文件夹取出xml文件
        this.levelBoards = DataUtil.DESerializer<List<Board>>(readXml);//解析xml文件数据
    }

    public Board GetNowLevelBoards
    {
        get { return this.levelBoards[this.nowLevel - 1]; }
    }

    private void SaveLocalData() //保存本地数据
    {
        string saveData = DataUtil.XmlSerialize(this.levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/PlayDart.xml", saveData); //将要保存的xml格式数据写到本地data文件夹下（名字与读取相同）会覆盖掉原文件
    }

    /// <summary>
    /// 删除时保存当前数据
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        // Runs after the base removal and overwrites PlayDart.xml with the current boards,
        // including any values changed at run time.
        SaveLocalData();
    }
}
