/*
 * Keeps the ring-toss levels, each with timing, ring motion and per-target arrays, and tracks the
 * current level, score and result flags. All boards load from RingToss.xml in Unity's persistent
 * data path when the proxy is created, and the load throws if the file is absent. Both LevelBoard
 * and GetNowLevelBoards map the 1-based NowLevel to a list index. OnRemove serializes the full
 * list back over the same file.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Platform.Scripts.Platform.Utils;
using UnityEngine;
public class RingTossProxy : Proxyx
{
    public class Board
    {
        public int levelId;
        public bool isShowPoint;
        public bool isShowGuild;
        public int isShowGuildPosition;
        public int oneScore;
        public int goalScore;
        public int allTime;
        public int ringNum;
        public float ringDisappear;
        public float ringYSpeedPercent;
        public float ringMinSpeed;
        public float ringMaxSpeed;
        public float ringSpeedTime;
        public float tossAnimationSizeX;
        /// <summary>
        /// These per-target arrays are separate fields, and their lengths are whatever the file
        /// holds; nothing here keeps them aligned.
        /// </summary>
        public int[] tossSpeed;
        public int[] originalToss;
        public float[] tossSize;
        public int[] tossScore;
        public float[] tossAnimation;
        public int[] tossAnimationRow;
        public float[] tossAnimationRowTime;
    }

    private List<Board> levelBoards;
    /// <summary>
    /// This 1-based level is not validated on set, so a value of 0 or one past the board count
    /// causes an ArgumentOutOfRangeException on the next board read.
    /// </summary>
    private int nowLevel = 1;
    private bool isVictory;
    private bool isDefeat;
    private bool isTAS;
    private int nowScore;

    public RingTossProxy(string NAME)
        : base(NAME)
    {
        this.ReadLocalData(); //读取本地数据
    }

    public Board LevelBoard
    {
        // Level 4 reads levelBoards[3]; this getter returns the live object, so any changes to it
        // are saved later.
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
        string readXml = File.ReadAllText(Application.persistentDataPath + "/RingToss.xml"); //从本地data文件夹取出xml文件
        this.levelBoards = DataUtil.DESerializer<List<Board>>(readXml);//解析xml文件数据
    }

    public Board GetNowLevelBoards
    {
        get { return this.levelBoards[this.nowLevel - 1]; }
    }

    private void SaveLocalData() //保存本地数据
    {
        string saveData = DataUtil.XmlSerialize(this.levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/RingToss.xml", saveData); //将要保存的xml格式数据写到本地data文件夹下（名字与读取相同）会覆盖掉原文件
    }

    /// <summary>
    /// 删除时保存当前数据
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        // Saving happens after the base removal and replaces RingToss.xml with the in-memory
        // boards.
        SaveLocalData();
    }
}
