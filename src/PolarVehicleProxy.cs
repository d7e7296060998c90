/*
 * Keeps the per-level settings of the vehicle game together with the victory, defeat and score
 * state of the current run. Construction reads the full list of boards from PolarVehicle.xml in
 * Unity's persistent data path, and fails if the file is missing or cannot be parsed. Code
 * elsewhere selects a level through NowLevel and then reads its Board through LevelBoard or
 * GetNowLevelBoards. When the proxy is removed, the list is written back over the same file.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Platform.Scripts.Platform.Utils;
using UnityEngine;

public class PolarVehicleProxy : Proxyx
{
    public class Board
    {
        public int levelId;
        public bool isShowPoint;
        public bool isShowGuild;
        public int isShowGuildPosition;
        public int cameraOrdinal;
        public int tankBirthPlace;
        public float tankSpeed;
        public float xSpeedPercent;
        public float mDistanceAway;
        public float mDistanceUp;
        public float smooth;
        public float smoothTime;
        public float CrossingTime;
        public int timeLessNumber;
        public float monsterDisTank;
        public float tankDisTank;
        public float monsterAppearTime;
        public float monsterWaveAppearTime;
        public int monsterMaxNum;
        public int tankGunMin;
        public int tankGunMax;
        public float tankBulletPower;
        public float tankBulletSpeed;
        public float tankBlood;
        /// <summary>
        /// Nothing here checks that these arrays have matching lengths or that they are present at
        /// all; they hold whatever the file provides.
        /// </summary>
        public int[] monsterNum;
        public int[] monsterKind;
        public int[] monsterKindBlood;
        public int[] monsterKindPower;
        public float[] monsterKindSpeed;
        public int[] monsterKindGold;
        public int[] goldPrice;
        public float[] weaponValue;
    }

    private List<Board> levelBoards;
    /// <summary>
    /// Used as a 1-based position: a value of 2 selects levelBoards[1], and 0 or anything above the
    /// board count makes the getters throw.
    /// </summary>
    private int nowLevel = 1;
    private bool isVictory;
    private bool isDefeat;
    private bool isTAS;
    private int nowScore;

    //当前士兵剩余血量
    private float mTankBlood;

    public PolarVehicleProxy(string NAME)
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

    public float TankBlood //当前士兵剩余血量
    {
        get { return this.mTankBlood; }
        set { this.mTankBlood = value; }
    }

    private void ReadLocalData() //读取本地数据
    {
        string readXml = File.ReadAllText(Application.persistentDataPath + "/PolarVehicle.xml"); //从本地data文件夹取出xml文件
        this.levelBoards = DataUtil.DESerializer<List<Board>>(readXml);//解析xml文件数据
    }

    public Board GetNowLevelBoards
    {
        get { return this.levelBoards[this.nowLevel - 1]; }
    }

    private void SaveLocalData() //保存本地数据
    {
        string saveData = DataUtil.XmlSerialize(this.levelBoards);
        // This write replaces the whole file with the in-memory list, so any field changed on a
        // Board since loading is persisted.
        File.WriteAllText(Application.persistentDataPath + "/PolarVehicle.xml", saveData); //将要保存的xml格式数据写到本地data文件夹下（名字与读取相同）会覆盖掉原文件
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
