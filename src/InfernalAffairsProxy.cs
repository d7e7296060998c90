/*
 * Reads a list of Board settings from InfernalAffairs.xml at construction and also keeps the raw
 * XML text. That lets DataRefresh rebuild the list from the text without reading the file again.
 * LevelBoard always returns the first entry, whatever NowLevel holds. OnRemove serializes the
 * current list, including any changed highestScore, back over the file. The result flags and
 * NowLevel are in-memory values only.
 */
using System.IO;
using System.Collections.Generic;

using UnityEngine;
using Assets.Platform.Scripts.Platform.Utils;



public class InfernalAffairsProxy : Proxyx
{
	public InfernalAffairsProxy(string NAME) : base( NAME )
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
    /// Holds the text exactly as read at construction. SaveLocalData never updates it, so a refresh
    /// returns to the startup values, not the last saved ones.
    /// </summary>
    private string cacheXmlData;

    public Board LevelBoard
    {
        // Index 0 is fixed: NowLevel does not select a board here, and an empty list throws.
        get { return levelBoard[0]; }
    }

    #endregion

    #region 本地XML数据读取 序列化与反序列化

    private void ReadLocalData()
    {
	    cacheXmlData = File.ReadAllText(Application.persistentDataPath + "/InfernalAffairs.xml");
        levelBoard = DataUtil.DESerializer<List<Board>>(cacheXmlData);
    }

    /// <summary>
    ///     使用XML序列化方法将参数保存到本地
    /// </summary>
    private void SaveLocalData()
    {
        var str = DataUtil.XmlSerialize(levelBoard);
        File.WriteAllText(Application.persistentDataPath + "/InfernalAffairs.xml", str);
    }

    public void DataRefresh()
    {
	    // Clear empties the old list object before the field is replaced. Any caller still holding
	    // that list sees it become empty rather than keep the old entries.
	    levelBoard.Clear();
	    // Deserializing again builds new Board objects, so Board references taken before the
	    // refresh no longer match LevelBoard.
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
	    public float BallRotSpeed;              // 转盘上小球转动速度
	    public float BallRotIncrement;          // 转动速度增幅
	    public float BallRotMaxSpeed;           // 最大转动速度
	    public float MarkInterval;              // 转盘标记生成时间间隔
	    public float MarkIntervalDecrement;     // 间隔生成递减值
	    public float MarkMinInterval;           // 最小间隔生成时间间隔
	    public float ThiefRatio;                // 小偷出现概率 n/100
	    public int gameTime;                    // 游戏时间
	    public int timeIncrement;               // 成功获取标记时间奖励
	    public int errorTimeDecrement;          // 错误获取标记时间惩罚
	    public float gunCD;                     // 枪射击冷却
	    public float freshTime;                 // 时间刷新率
	    public int highestScore;                // 单局最高分
    }
}
