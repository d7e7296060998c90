/*
 * Holds the word game's level settings, including the problem and answer strings of each level,
 * along with score, star and outcome state. The constructor reads all boards from RememberWord.xml
 * in the persistent data path. HistoryMaxScore reads and writes the best score stored inside the
 * current level's Board, so a new record becomes part of the data that SaveLocalData writes.
 * Unlike the other members, SaveLocalData is public, so callers can persist at any time instead of
 * waiting for OnRemove.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Platform.Scripts.Platform.Utils;
using UnityEngine;

public class RememberWordProxy : Proxyx
{
    public class Board
    {
        public int levelId;
        public bool isShowPoint;
        public bool isShowGuild;
        public int isShowGuildPosition;
        public float monsterAppearTime;
        public int bubbleNum;
        public int problemTime;
        public int fireSpeed;
        public int upSpeed;
        public int highLength;
        public int rightScore;
        public int rewardWord;
        public int rewardTime;
        public int rewardMax;
        public int rewardScore;
        public float historyMaxScore;
        /// <summary>
        /// These problem and answer arrays are stored side by side, and nothing here checks that
        /// they have the same length.
        /// </summary>
        public string[] problems;
        public string[] answers;
    }

    private List<Board> levelBoards;
    private bool isVictory;
    private bool isDefeat;
    private bool isTAS;
    private int nowScore;
    /// <summary>
    /// Starts at 2 and changes only through Star; this value is not saved with the boards.
    /// </summary>
    private int _star = 2;                                      //星星
    private float mTankBlood;
    private int nowLevel = 1;

    public RememberWordProxy(string NAME)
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

    public int Star
    {
        set { this._star = value; }
        get { return this._star; }
    }

    private void ReadLocalData() //读取本地数据
    {
        string readXml = File.ReadAllText(Application.persistentDataPath + "/RememberWord.xml"); //从本地data文件夹取出xml文件
        this.levelBoards = DataUtil.DESerializer<List<Board>>(readXml);//解析xml文件数据
    }

    //历史最高环数（读取本地文件）
    public float HistoryMaxScore
    {
        get
        {
            // Delegates to the board of the current level, so after NowLevel changes, this
            // property reads another level's record.
            return GetNowLevelBoards.historyMaxScore;
        }
        set
        {
            // The new value is written into the shared Board object, and it reaches disk only when
            // SaveLocalData runs, either directly or through OnRemove.
            GetNowLevelBoards.historyMaxScore = value;
        }
    }

    public Board GetNowLevelBoards
    {
        // Uses the same 1-based indexing as LevelBoard: level 2 gives element 1.
        get { return this.levelBoards[this.nowLevel - 1]; }
    }

    public void SaveLocalData() //保存本地数据
    {
        string saveData = DataUtil.XmlSerialize(this.levelBoards);
        // This write overwrites the file that was read at construction, so the stored best scores
        // replace the earlier ones.
        File.WriteAllText(Application.persistentDataPath + "/RememberWord.xml", saveData); //将要保存的xml格式数据写到本地data文件夹下（名字与读取相同）会覆盖掉原文件
    }

    /// <summary>
    /// 删除时保存当前数据
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        SaveLocalData();
    }
}
