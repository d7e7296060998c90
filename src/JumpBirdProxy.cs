/*
 * Loads the bird game's per-level settings from JumpBird.xml at construction and writes the list
 * back on OnRemove. The 1-based NowLevel picks the current Board for LevelBoard and
 * GetNowLevelBoards, which return the same object. ListLevelBoard exposes the full list. Score and
 * result flags are round state kept only in memory.
 */
using System.IO;
using System.Collections.Generic;

using UnityEngine;
using Assets.Platform.Scripts.Platform.Utils;



public class JumpBirdProxy : Proxyx
{
	public JumpBirdProxy(string NAME) : base( NAME )
	{
		// The file is read before any property can be used, so every level lookup works on data
		// loaded here.
		ReadLocalData();
    }

    #region 关卡信息

    /// <summary>
    /// 关卡信息列表
    /// </summary>
    private List<Board> levelBoards;
    
    /// <summary>
    /// 获取当前关卡的数据
    /// </summary>
    public Board LevelBoard
    {
        // Example: NowLevel 2 returns index 1. A NowLevel of 0, or one larger than the number of
        // Board entries, throws.
        get { return levelBoards[nowLevel - 1]; }
    }
    
    /// <summary> 获取所有关卡信息 </summary>
    public List<Board> ListLevelBoard
    {
        // Returns the stored list itself, so changes made through it persist when OnRemove saves.
        get { return levelBoards; }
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
    public bool IsDefeat
    {
	    get { return isDefeat; }
	    set { isDefeat = value; }
    }
    private bool isTAS;
    public bool IsTAS
    {
	    get { return isTAS; }
	    set { isTAS = value; }
    }
    private int nowScore;
    public int NowScore
    {
	    get { return nowScore; }
	    set { nowScore = value; }
    }
    #endregion
    
    
    #region 本地XML读取 序列化与反序列化

    private void ReadLocalData()
    {
	    var path = Application.persistentDataPath + "/JumpBird.xml";

	    var strLocal = File.ReadAllText(path);
        // The file's Board order defines level numbering, since lookup is purely positional and
        // levelId is not consulted.
        levelBoards = DataUtil.DESerializer<List<Board>>(strLocal);
    }

    /// <summary> 获取当前关卡的数据 </summary>
    public Board GetNowLevelBoards
    {
        get { return levelBoards[nowLevel - 1]; }
    }
    /// <summary>
    /// 使用XML序列化方法将参数保存到本地
    /// </summary>
    private void SaveLocalData()
    {
        string str = DataUtil.XmlSerialize(levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/JumpBird.xml", str);
    }


    #endregion

    public override void OnRemove()
    {
        base.OnRemove();
        // Only the Board list is serialized; NowScore and the flags are not saved.
        SaveLocalData();
    }

    public class Board
    {
		public int      levelId;                    // 关卡ID
		public bool     isShowPoint;                // 是否显示点击引导点
		public bool     isShowGuild;                // 是否显示引导
		public int      isShowGuildPosition;        // 是否显示引导的位置
		public int      goalScore;                  // 通关分数
		public int      circleNum;                  // 奖励关圈数
		public int      cameraOrdinal;              // 相机视角序数
		public float    xSpeedPercent;              // x方向移动速度百分比       
		public float    ySpeedPercent;              // y方向移动速度百分比
		public float    forwardSpeedPercent;        // 前进速度百分百
        public float    upSpeedPercent;             // 上升速度百分百
		public float    smoothTime;                 // 相机滞后时间
		/// <summary>
		/// xSpeed pairs with xValue and ySpeed with yValue stage by stage, per their comments;
		/// nothing in this class checks that the paired arrays have equal length.
		/// </summary>
		public float[]  xSpeed;                     // x方向各阶段移动速度       
		public float[]  xValue;                     // x方向各阶段移动要求距离       
		public float[]  ySpeed;                     // y方向各阶段移动速度
		public float[]  yValue;                     // y方向各阶段移动要求距离
    }
}
