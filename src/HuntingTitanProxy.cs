/*
 * Holds the titan-hunting level list and per-session combat state. Boards are read from
 * HuntingTitan.xml in persistentDataPath when the proxy is built and written back in OnRemove.
 * NowLevel selects the one-based current Board through LevelBoard or GetNowLevelBoards.
 * ListLevelBoard hands out the live list. NowScore, TankBlood and the result flags are in-memory
 * values outside the boards, so they are not persisted.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using Assets.Platform.Scripts.Platform.Utils;

public class HuntingTitanProxy : Proxyx, IProxy
{
    private List<Board> levelBoards;
    /// <summary>
    /// One-based. The default of 1 selects levelBoards[0].
    /// </summary>
    private int nowLevel = 1;

    //胜利场景
    private bool isVictory;
    private bool isDefeat;
    private bool isTAS;

    private int nowScore;
    /// <summary>
    /// Separate from Board.tankBlood and never initialised from it, so TankBlood is 0 until a
    /// caller assigns it.
    /// </summary>
    private float mTankBlood;

    public HuntingTitanProxy(string NAME)
        : base(NAME)
    {
        // File.ReadAllText throws if HuntingTitan.xml is missing, so construction fails.
        ReadLocalData();
    }


    public Board LevelBoard
    {
        // Valid NowLevel values are 1 through ListLevelBoard.Count. With 4 boards, NowLevel 4
        // gives levelBoards[3], and 0 or 5 throws.
        get { return levelBoards[nowLevel - 1]; }
    }


    /// <summary>
    /// Live list, not a copy. Changes made through it are written to HuntingTitan.xml on OnRemove.
    /// </summary>
    public List<Board> ListLevelBoard
    {
        get { return levelBoards; }
    }

    public int NowLevel
    {
        get { return nowLevel; }
        set { nowLevel = value; }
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

    public int NowScore
    {
        get { return nowScore; }
        set { nowScore = value; }
    }

    /// <summary>
    /// Runtime health value. Changing it does not alter the configured Board.tankBlood that is
    /// saved to the file.
    /// </summary>
    public float TankBlood
    {
        get { return mTankBlood; }
        set { mTankBlood = value; }
    }

    #region 与本地存储交互
    private void ReadLocalData()
    {
        string XmlString = File.ReadAllText(Application.persistentDataPath + "/HuntingTitan.xml");
        levelBoards = DataUtil.DESerializer<List<Board>>(XmlString);
       
    }

    /// <summary>
    /// Returns the same board as LevelBoard.
    /// </summary>
    public HuntingTitanProxy.Board GetNowLevelBoards
    {
        get { return levelBoards[nowLevel - 1]; }
    }

    private void SaveLocalData()
    {
        string XmlString = DataUtil.XmlSerialize(levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/HuntingTitan.xml", XmlString);
    }
    public override void OnRemove()
    {
        base.OnRemove();
        // Replaces HuntingTitan.xml with the current boards. Score, TankBlood and the flags are
        // not written.
        SaveLocalData();
    }


    #endregion


    /// <summary>
    /// One level. The documented ranges (1–3 for camera position and birth point, 1–4 gun muzzles)
    /// are not checked here. min/max pairs and the per-kind arrays are used as read, with no length
    /// or ordering checks.
    /// </summary>
    public class Board
    {
        /// <summary>
        /// 设置的关卡编号
        /// </summary>
        public int levelId;

        public bool isShowPoint;

        public bool isShowGuild;

        public int isShowGuildPosition;

        /// <summary>
        /// 场景相机方位1下2中3上
        /// </summary>
        public int cameraOrdinal;

        /// <summary>
        /// 出生点，场景上的 1，2，3 点位
        /// </summary>
        public int tankBirthPlace;

        /// <summary>
        /// 玩家Tank速度
        /// </summary>
        public float tankSpeed;

        /// <summary>
        /// 玩家Tank速度变化百分比
        /// </summary>
        public float xSpeedPercent;

        /// <summary>
        /// 摄像机距离玩家的水平距离,玩家默认0、0、0点；
        /// </summary>
        public float mDistanceAway;

        /// <summary>
        /// 摄像机距离玩家的竖直距离，玩家默认0、0、0点；
        /// </summary>
        public float mDistanceUp;

        public float smooth;

        public float smoothTime;

        /// <summary>
        /// 过关时间
        /// </summary>
        public int timeLessNumber;

        /// <summary>
        /// 怪物距离玩家位置
        /// </summary>
        public float monsterDisTank;

        /// <summary>
        /// Boss出现时间s
        /// </summary>
        public float bossAppearTime;

        /// <summary>
        /// Boss距离玩家位置
        /// </summary>
        public float bossDisPlayer;

        /// <summary>
        /// 炮弹大于这个距离追踪玩家
        /// </summary>
        public float tankDisTank;

        /// <summary>
        /// 怪物出现时间s
        /// </summary>
        public float monsterAppearTime;

        /// <summary>
        /// 怪物波出现时间s
        /// </summary>
        public float monsterWaveAppearTime;

        /// <summary>
        /// 怪物同时存在最多数
        /// </summary>
        public int monsterMaxNum;

        /// <summary>
        /// tank炮弹子弹枪口最小数 1--4个枪口
        /// </summary>
        public int tankGunMin;

        /// <summary>
        /// tank炮弹子弹枪口最大数1--4个枪口
        /// </summary>
        public int tankGunMax;

        /// <summary>
        ///tank炮弹子弹威力
        /// </summary>
        public float tankBulletPower;

        /// <summary>
        ///tank炮弹子弹速度
        /// </summary>
        public float tankBulletSpeed;

        /// <summary>
        ///tank血量
        /// </summary>
        public float tankBlood;

        /// <summary>
        /// 怪物数量(1)
        /// </summary>
        public int[] monsterNum;

        /// <summary>
        /// 怪物种类对应小士兵和大士兵
        /// </summary>
        public int[] monsterKind;

        /// <summary>
        /// 怪物种类血量
        /// </summary>
        public int[] monsterKindBlood;

        /// <summary>
        /// 怪物种类炮弹威力
        /// </summary>
        public int[] monsterKindPower;

        /// <summary>
        /// 怪物种类速度
        /// </summary>
        public float[] monsterKindSpeed;

        /// <summary>
        /// 火箭炮弹范围比
        /// </summary>
        public float[] rpgRinge;

        /// <summary>
        /// 武器威力
        /// </summary>
        public float[] weaponPower;

        /// <summary>
        /// 武器数量
        /// </summary>
        public int[] weaponNum;

        /// <summary>
        /// Boss属性
        /// </summary>
        public float[] bossProperty;
    }



}
