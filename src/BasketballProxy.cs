/*
 * Supplies per-level basketball settings and tracks counters for the round being played. The
 * constructor reads PlayBasketball.xml from Application.persistentDataPath into a List<Board>.
 * LevelBoard and GetNowLevelBoards both index that list with NowLevel minus one, and
 * ListLevelBoard exposes the whole list. OnRemove saves the list back to PlayBasketball.xml; the
 * flags and the basketball and goal counters are never written out.
 */
using System.IO;
using System.Collections.Generic;
using Assets.Platform.Scripts.Platform.Utils;
using PureMVC.Interfaces;
using System.Xml.Serialization;
using UnityEngine;

public class BasketballProxy : Proxyx, IProxy
{
    private List<Board> levelBoards;
    private int nowLevel = 1;
    private bool isVictory = false;
    private bool isDefeat = false;
    private bool isTAS = false;
    /// <summary>
    /// Round counters start at zero and change only through their setters. Nothing here resets them
    /// when NowLevel changes, so a new round keeps the previous values unless a caller sets them.
    /// </summary>
    private int nowBasketballNum = 0;
    private int nowGoalNum = 0;

    public BasketballProxy(string NAME) : base(NAME)
    {
        ReadLocalData();
    }

    public Board LevelBoard
    {
        get
        {
            return levelBoards[nowLevel - 1];
        }
    }

    /// <summary>
    /// Returns the live list rather than a copy, so changes to it or to its Board objects are
    /// written out by SaveLocalData on removal.
    /// </summary>
    public List<Board> ListLevelBoard
    {
        get
        {
            return levelBoards;
        }
    }

    public int NowLevel
    {
        get
        {
            return nowLevel;
        }
        set
        {
            nowLevel = value;
        }
    }

    public bool IsVictory
    {
        get
        {
            return isVictory;
        }
        set
        {
            isVictory = value;
        }
    }

    public bool IsDefeat
    {
        get
        {
            return isDefeat;
        }
        set
        {
            isDefeat = value;
        }
    }

    public bool IsTAS
    {
        get
        {
            return isTAS;
        }
        set
        {
            isTAS = value;
        }
    }

    public int NowBasketBallNum
    {
        get
        {
            return nowBasketballNum;
        }
        set
        {
            nowBasketballNum = value;
        }
    }

    public int NowGoalNum
    {
        get
        {
            return nowGoalNum;
        }
        set
        {
            nowGoalNum = value;
        }
    }


    private void ReadLocalData()
    {
        string strContent = File.ReadAllText(Application.persistentDataPath + "/PlayBasketball.xml");
        levelBoards = DataUtil.DESerializer<List<Board>>(strContent);
    }

    public Board GetNowLevelBoards
    {
        get
        {
            return levelBoards[nowLevel - 1];
        }
    }

    private void SaveLocalData()
    {
        string strContent = DataUtil.XmlSerialize(this.levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/PlayBasketball.xml", strContent);

    }

    /// <summary>
    /// The base removal runs before the save, so if the file write throws, the exception leaves
    /// OnRemove after the base work is already done.
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        SaveLocalData();
    }


    public class Board
    {
        public int levelId;     
        public bool isShowPoint;
        public float basketballXSpeed;
        public float basketballYSpeed;
        public float basketballMinSpeed;
        public float basketballMaxSpeed;
        public float basketballSpeedTime;
        public float hoopXZSpeed;
        public float hoopXZLengh;
        public float CrossingTime;
        public int[] basketHoopBirthPlace;
        public int basketballNumber;
        public int basketballGoalNumber;
        public int basketballLessNumber;
        public int timeLessNumber;
    }

}
