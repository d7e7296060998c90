/*
 * Holds the colour-matching level settings for a play session. The constructor loads every Board
 * from ColorMatching.xml in Application.persistentDataPath. Callers choose the active level by
 * setting BoardIndex and read it through LevelBoard, or they fetch any board by position with
 * GetLevelBoard. OnRemove writes the whole list back to the same file, so edits made to Board
 * objects while the proxy is registered are kept. The victory, defeat and IsTAS flags live only in
 * memory and are never written to disk.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using Assets.Platform.Scripts.Platform.Utils;

public class ColorMatchingProxy : Proxyx, IProxy
{

    private List<Board> levelBoards;

    /// <summary>
    /// One-based level number. LevelBoard reads levelBoards[nowLevel - 1], so the default of 1
    /// selects the first board in the file.
    /// </summary>
    private int nowLevel = 1;

    private bool isVictory;
    private bool isDefeat;
    private bool isTAS;

    public ColorMatchingProxy(string NAME)
        : base(NAME)
    {
        // File.ReadAllText throws when the file does not exist, so this proxy cannot be built
        // until ColorMatching.xml is present in persistentDataPath.
        ReadLocalData();
    }

    public Board LevelBoard
    {
        // No range check here. With 5 boards, BoardIndex 5 gives levelBoards[4], while BoardIndex
        // 0 or 6 makes the List indexer throw ArgumentOutOfRangeException.
        get { return levelBoards[nowLevel - 1]; }
    }

    public int BoardIndex 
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


    /// <summary>
    /// Upper bound for BoardIndex, because valid one-based values run from 1 to BoardNum.
    /// </summary>
    public int BoardNum
    {
        get { return levelBoards.Count; }
    }


    #region 公开方法
    /// <summary>
    /// 获得指定编号的关卡配置
    /// </summary>
    /// <param name="index">关卡编号</param>
    public Board GetLevelBoard(int index)
    {
        // Unlike LevelBoard, this takes a zero-based index. With 5 boards, GetLevelBoard(4)
        // returns the last board, and GetLevelBoard(5) logs and returns null, so callers must
        // check for null.
        if (0 <= index && index < levelBoards.Count)
        {
            return levelBoards[index];
        }
        else
        {
            Debug.Log("Over The Range!!");
            return null;
        }
    }
    #endregion


    #region 与本地存储交互
    private void ReadLocalData()
    {
        string XmlString = File.ReadAllText(Application.persistentDataPath + "/ColorMatching.xml");
        levelBoards = DataUtil.DESerializer<List<Board>>(XmlString);
        
    }

    private void SaveLocalData()
    {
        string XmlString = DataUtil.XmlSerialize(levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/ColorMatching.xml", XmlString);
    }
    public override void OnRemove()
    {
        base.OnRemove();
        // Saving after base.OnRemove overwrites the file read at construction with the current
        // in-memory list, including any changes made to its boards.
        SaveLocalData();
    }


    #endregion

    public class Board
    {
        /// <summary>
        /// 关卡编号
        /// </summary>
        public int boardIndex;

        /// <summary>
        /// 关卡时间
        /// </summary>
        public int time;

        /// <summary>
        /// 转盘半径
        /// </summary>
        public float innerRadius;

        /// <summary>
        /// 判定指定颜色圈的数量
        /// </summary>
        public int colorNum;

        /// <summary>
        /// 调试直角三角形的直角角度
        /// </summary>
        public float deltaAngle;

        public float innerCircleDiffer;

        public int cutOffScore;

        /// <summary>
        /// Empty public parameterless constructor. Every field keeps its type default (0 or 0f)
        /// until something assigns it.
        /// </summary>
        public Board()
        {

        }
    }

}
