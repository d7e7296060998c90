/*
 * Loads per-level settings for the bottle game from PlayBottle.xml in Unity's persistent data path
 * when the proxy is constructed, and keeps them as a list of Board entries. LevelBoard and
 * GetNowLevelBoards both pick the same entry through the 1-based NowLevel. OnRemove writes the
 * whole list back to the same file. The victory, defeat and TAS flags and the ball and bottle
 * counters are per-round values that live only in memory and are never saved.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Assets.Platform.Scripts.Platform.Utils;



public class BoProxy : Proxyx
{
	public BoProxy(string NAME) : base( NAME )
	{
		// The file is read during construction, so a missing or unparsable PlayBottle.xml makes
		// creating the proxy fail, not a later lookup.
		ReadLocalData();
	}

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
	private int  nowBallNum;// 用于统计抛出弹球的个数
	public int NowBallNum
	{
		get{return nowBallNum;}
		set{nowBallNum = value;}
	}
	private int nowBottleNum;//用于统计抛出瓶子的个数
	public int NowBottleNum
	{
		get { return nowBottleNum; }
		set { nowBottleNum = value; }
	}
	#endregion
	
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
		// NowLevel is 1-based: level 1 maps to index 0, level 3 to index 2. A NowLevel of 0, or
		// one above the list count, throws on access.
		get { return levelBoards[nowLevel - 1]; }
	}
	/// <summary>
	/// 获取所有关卡信息
	/// </summary>
	public List<Board> ListLevelBoard
	{
		get { return levelBoards; }
	}

	#endregion
	
	#region 本地XML数据读取 序列化与反序列化

	private void ReadLocalData()
	{
		var path = Application.persistentDataPath + "/PlayBottle.xml";
		var strLocal = File.ReadAllText(path);

		// The deserialized list replaces any previous value; only the Board entries come from the
		// file, not the round counters above.
		levelBoards = DataUtil.DESerializer<List<Board>>(strLocal);
	}

	/// <summary>
	/// 获取当前关卡的数据
	/// </summary>
	public Board GetNowLevelBoards
	{
		get { return levelBoards[nowLevel - 1]; }
	}
	/// <summary>
	/// 使用XML序列化方法将参数保存到本地
	/// </summary>
	private void SaveLocalData()
	{
		string strLocal = DataUtil.XmlSerialize(levelBoards);
		File.WriteAllText(Application.persistentDataPath + "/PlayBottle.xml", strLocal);
	}


	#endregion

	public override void OnRemove()
	{
		base.OnRemove();
		// Saving runs after the base removal. Only levelBoards is serialized, so NowBallNum,
		// NowBottleNum and the result flags are discarded.
		SaveLocalData();
	}

	public class Board
	{
		public int  levelId;//关卡编号
		public bool isShowPoint;         //是否显示点击引导点
		public float ballYSpeedPercent;  //球y方向速度的百份比
		public float ballMinSpeed;       //球的最小速度
		public float ballMaxSpeed;       //球的最大速度 
		public float ballSpeedTime;      //球速度的变化时间
		public float CrossingTime;   //瓶子扔出的时间间隔
		public int[] bottleBirthPlace; //各帧时间瓶子的生成位置信息
	   public int ballNumber;//控制每关进入目标物的球的个数
		public int bottleNumber;//每记录瓶子的个数
		public int ballLessNumber;  //剩下多少个瓶子闪烁
		public int timeLessNumber;  //剩下多少时间闪烁
	}
}
