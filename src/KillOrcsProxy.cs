/*
 * Loads orc-fighting level data from KillOrcs.xml at construction and saves it back in OnRemove.
 * Each Board holds player stats, a list of Enemy spawner settings and a list of LevelProperty
 * rows. NowLevel, 1-based, selects the Board, and LevelNum gives the count of levels in the file.
 * Result flags are kept only in memory.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Assets.Platform.Scripts.Platform.Utils;



public class KillOrcsProxy : Proxyx
{
	public KillOrcsProxy(string NAME) : base( NAME )
	{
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
	#endregion

	#region 关卡信息
	
	/// <summary>
	/// 关卡信息列表
	/// </summary>
	private List<Board> levelBoards;
	/// <summary>
	/// 关卡数量
	/// </summary>
	public int LevelNum
	{
		// Valid NowLevel values therefore run from 1 to LevelNum inclusive.
		get { return levelBoards.Count; }
	}
	/// <summary>
	/// 获取当前关卡的数据
	/// </summary>
	public Board LevelBoard
	{
		// Lookup is positional: the second Board in the file is level 2, whatever its levelId
		// says.
		get { return levelBoards[nowLevel - 1]; }
	}
	/// <summary>
	/// LevelProperty is a struct, so reading an element from levelProList yields a copy. Changing
	/// that copy's fields does not alter the list unless the element is assigned back.
	/// </summary>
	public struct LevelProperty
	{
		public int level;
		public int exp;
		public int attackValue;
		public float attackRate;
	}
	
	#endregion

	#region 本地XML数据读取 序列化与反序列化

	private void ReadLocalData()
	{
		var path = Application.persistentDataPath + "/KillOrcs.xml";

		var strLocal = File.ReadAllText(path);
		levelBoards = DataUtil.DESerializer<List<Board>>(strLocal);
	}

	/// <summary>
	///     使用XML序列化方法将参数保存到本地
	/// </summary>
	private void SaveLocalData()
	{
		var str = DataUtil.XmlSerialize(levelBoards);
		File.WriteAllText(Application.persistentDataPath + "/KillOrcs.xml", str);
	}


	#endregion

	public override void OnRemove()
	{
		base.OnRemove();
		// Saving after base.OnRemove persists any edits made to the Board, Enemy or stored
		// LevelProperty values.
		SaveLocalData();
	}

	public class Board
	{
		public int  levelId;                        //关卡编号
		public int  playerHp;                  		//玩家的压力值

		public float arrowHurtValue;    			//箭对怪物的伤害值
		public float attackRate;					//player攻击率
		public List<Enemy> enemyCreaters;           //怪物生成器
		public List<LevelProperty> levelProList;		//人物等级组
	}

	public class Enemy
	{
		public string enemyName;		//怪物名  
		public int attackValue;     //怪物攻击力 
		public int hp;             	//怪物生命值 
		public float fireRate;      //怪物生成器生成怪物的时间间隔 	
		public float chaseDis;		//怪物看到玩家的距离	
		public float attackDis;		//怪物攻击玩家时与玩家的距离	
		public int  getExp;         //打死该怪可以获得的经验值
	}
}
