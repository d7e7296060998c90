/*
 * Loads plane-fighting level settings from PlaneFighting.xml at construction and saves them back
 * in OnRemove. The 1-based NowLevel selects the current Board. MaxKillNum writes into that Board's
 * maxKillNums, so the value persists, while NowKillEnemyNums and the result flags are kept only in
 * memory.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Assets.Platform.Scripts.Platform.Utils;



public class PFProxy : Proxyx
{
	public PFProxy(string NAME) : base( NAME )
	{
		ReadLocalData();
    }

    #region 关卡信息

    /// <summary>
    /// 关卡信息列表
    /// </summary>
    private List<Board> levelBoards;
    /// <summary>
    /// Running kill count for the round; it is never written to the Board or the file.
    /// </summary>
    private int nowKillEnemyNums;

    public Board LevelBoard
    {
        // Out-of-range NowLevel values throw, including 0.
        get { return levelBoards[nowLevel - 1]; }
    }

    public int MaxKillNum
    {
	    // Writes into whichever Board NowLevel selects at the moment of the write. There is no
	    // getter, so reads go through LevelBoard.maxKillNums.
	    set { LevelBoard.maxKillNums = value; }
    }

    #endregion

    #region 游戏中数据参数
    private int nowLevel = 1;
    public int NowLevel
    {
	    get { return nowLevel; }
	    set { nowLevel = value; }
    }
    public int NowKillEnemyNums
    {
	    get { return nowKillEnemyNums; }
	    set { nowKillEnemyNums = value; }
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
    
    #region 本地XML数据读取 序列化与反序列化

    private void ReadLocalData()
    {
	    var path = Application.persistentDataPath + "/PlaneFighting.xml";

		var strLocal = File.ReadAllText(path);
        levelBoards = DataUtil.DESerializer<List<Board>>(strLocal);
    }

    /// <summary>
    ///     使用XML序列化方法将参数保存到本地
    /// </summary>
    private void SaveLocalData()
    {
        string strLocal = DataUtil.XmlSerialize(levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/PlaneFighting.xml", strLocal);
    }
    #endregion

    public override void OnRemove()
    {
        base.OnRemove();
        // Saving after base.OnRemove persists maxKillNums values set through MaxKillNum.
        SaveLocalData();
    }

    public class Board
    {
	    public int levelId;         //关卡编号
	    public string[] planeId;  //飞机编号
		public int maxPlaneNum;    //最大飞机数量
		public float attckValue;    //战机的伤害值
		public float enemyHp;   //敌机的血量
		public float enemySpeed;    //敌机的速度
		public int CustomsNumber;   //关卡数
		public float CrossingTime;      //敌机的出现时间
	    public int maxKillNums;    //最大的杀敌的数量
	    
    }
}
