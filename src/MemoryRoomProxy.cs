/*
 * Loads memory-room level data from MemoryRoom.xml when constructed and writes it back in
 * OnRemove. Each Board says how many blocks must be identified and which blocks to show. The
 * 1-based NowLevel selects the current Board, and ListLevelBoard exposes the whole list. The
 * victory, defeat and TAS flags are round state only.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Assets.Platform.Scripts.Platform.Utils;


public class MemoryRoomProxy : Proxyx
{
	public MemoryRoomProxy(string NAME) : base( NAME )
	{
		// Because loading happens here, a missing MemoryRoom.xml makes construction throw.
		ReadLocalData();
    }

    #region 关卡信息

    /// <summary>
    /// 关卡信息列表
    /// </summary>
    private List<Board> levelBoards;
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

    /// <summary>
    /// 获取当前关卡的数据
    /// </summary>
    public Board LevelBoard
    {
        // nowLevel is declared further down but already set to 1 by its initializer, so this
        // returns the first Board until NowLevel changes. Out-of-range levels throw.
        get { return levelBoards[nowLevel - 1]; }
    }
    public List<Board> ListLevelBoard
    {
        // Returns the live list, so edits to its entries are saved on removal.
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
    #endregion
    
    #region 本地XML数据读取 序列化与反序列化

    private void ReadLocalData()
    {
	    var path = Application.persistentDataPath + "/MemoryRoom.xml";

	    var strLocal = File.ReadAllText(path);
        levelBoards = DataUtil.DESerializer<List<Board>>(strLocal);
    }

    /// <summary>
    /// 使用XML序列化方法将参数保存到本地
    /// </summary>
    private void SaveLocalData()
    {
        string strLocal = DataUtil.XmlSerialize(levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/MemoryRoom.xml", strLocal);
    }
    #endregion

    public override void OnRemove()
    {
        base.OnRemove();
        // Only levelBoards is serialized; the flags and NowLevel are not stored.
        SaveLocalData();
    }

    public class Board
    {
		public int  levelId;//关卡编号

		public int correctBlockNum;//一关中想要识别出的块数量
		public int[] showBlockIndex;//从第几块开始到第几块结束显示
    }
}
