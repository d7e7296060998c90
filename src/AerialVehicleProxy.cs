/*
 * Holds the level table for the aerial vehicle game together with the state of the current round.
 * The constructor loads every Board from AerialVehicle.xml under Application.persistentDataPath.
 * Callers pick a level through NowLevel and read its Board, and OnRemove writes the list back to
 * the same file. Only the Board list is saved; the level number, win and loss flags, score and
 * TankBlood live in memory and start from their field defaults each time the proxy is built.
 */
using System.IO;
using System.Collections.Generic;
using Assets.Platform.Scripts.Platform.Utils;
using PureMVC.Interfaces;
using System.Xml.Serialization;
using UnityEngine;

public class AerialVehicleProxy : Proxyx, IProxy
{
    private List<Board> levelBoards;
    /// <summary>
    /// One-based level number, so 1 selects levelBoards[0]. The setter does no range check, so a
    /// value outside 1 to the list count makes LevelBoard and GetNowLevelBoards throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    private int nowLevel = 1;
    private bool isVictory = false;
    private bool isDefeat = false;
    private bool isTAS = false;
    private int nowScore = 0;
    private float mTankBlood = 0.0f;

    public AerialVehicleProxy(string NAME) : base(NAME)
    {
        // Loading runs inside the constructor, so a missing or unreadable file makes construction
        // fail through File.ReadAllText.
        ReadLocalData();
    }

    public Board LevelBoard
    {
        get
        {
            return levelBoards[nowLevel - 1];
        }
    }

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

    public int NowScore
    {
        get
        {
            return nowScore;
        }
        set
        {
            nowScore = value;
        }
    }

    public float TankBlood
    {
        get
        {
            return mTankBlood;
        }
        set
        {
            mTankBlood = value;
        }
    }


    private void ReadLocalData()
    {
        string strContent = File.ReadAllText(Application.persistentDataPath + "/AerialVehicle.xml");
        levelBoards = DataUtil.DESerializer<List<Board>>(strContent);
    }

    /// <summary>
    /// Returns the same element as LevelBoard, by the same one-based index.
    /// </summary>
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
        File.WriteAllText(Application.persistentDataPath + "/AerialVehicle.xml", strContent);

    }

    public override void OnRemove()
    {
        base.OnRemove();
        SaveLocalData();
    }


    public class Board
    {
        public int levelId;
        public float passTime;
        public int timeLessNumber;     //允许失败次数
        public int oneStarScore;//一星分数
        public int twoStarScore;//二星分数
        public int threeStarScore;//三星分数
    }

}
