/*
 * Reads ocean-fishing settings from OceanFishing.xml at construction, keeping both the parsed
 * Board list and the raw text. LevelBoard always returns the first entry, and DataRefresh rebuilds
 * the list from the cached text, discarding in-memory changes. NowLevel and the result flags are
 * plain per-round values that do not select or alter any Board.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Assets.Platform.Scripts.Platform.Utils;


public class OceanFishingProxy : Proxyx
{
	public OceanFishingProxy(string NAME) : base( NAME )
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
    private List<Board> levelBoard;
    /// <summary>
    /// Text as read at construction, which DataRefresh deserializes again instead of reading the
    /// file.
    /// </summary>
    private string cacheXmlData;
    
    /// <summary>
    /// 获取当前关卡的数据
    /// </summary>
    public Board LevelBoard
    {
        // Index 0 is fixed: NowLevel has no effect on which Board is returned, and an empty list
        // throws.
        get { return levelBoard[0]; }
    }

    #endregion
    
    #region 本地XML数据读取 序列化与反序列化

    private void ReadLocalData()
    {
        cacheXmlData = File.ReadAllText(Application.persistentDataPath + "/OceanFishing.xml");
        levelBoard = DataUtil.DESerializer<List<Board>>(cacheXmlData);
    }

    private void SaveLocalData()
    {
    }
    
    /// <summary>
    /// 重新加载一次数据
    /// </summary>
    public void DataRefresh()
    {
	    // Clearing empties the old list object itself, so anyone still holding it sees no entries.
	    // The new list then holds freshly built Board and Fish objects.
	    levelBoard.Clear();
	    levelBoard = DataUtil.DESerializer<List<Board>>(cacheXmlData);
    }

    #endregion
    
    public override void OnRemove()
    {
        base.OnRemove();
        SaveLocalData();
    }
    
    public class Board
    {
	    public int      scoreIncrement;     // 分数递增量
	    public int      scoreGrowth;        // 分数成长度
	    public float    weaponCD;           // 武器CD
	    public float    weaponCDDecrement;  // 武器CD减少    
	    public float    minWeaponCD;        // 武器CD最低值
	    public float    hurtRange;          // 伤害范围
	    public float    hurtRangeIncrement; // 伤害范围增加度
	    public float    maxHurtRang;        // 伤害范围最大值
	    public int      hurtValue;          // 伤害值  
	    public int      roundTime;          // 回合制游戏时间
	    public float    bossBornTime;       // Boss出现时间
	    
	    /// <summary>
	    /// Each Board carries its own Fish list. In each Fish entry, names lists the object kinds
	    /// that share that entry's award, count, HP and speed values.
	    /// </summary>
	    public List<Fish> fishs;            // 不同的鱼
    }

    public class Fish
    {
	    public List<string> names;          // 物体种类
	    public int award;                   // 奖励
	    public int fishNum;                 // 生成数目

	    public float Hp;                    // 生命值
	    public float HpIncrement;           // 生命值增长
	    public float maxHp;                 // 最大生命值
	    
	    public float speed;                 // 速度
	    public float speedIncrement;        // 速度增量  
	    public float maxSpeed;              // 最高速度
    }
}
