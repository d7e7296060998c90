/*
 * Provides the per-level scoring and practice settings of the catch game, along with the score and
 * result flags of the round in play. The constructor deserializes CatchZoon.xml under
 * Application.persistentDataPath into a List<Board>. LevelBoard and GetNowLevelBoards return the
 * same element, chosen by NowLevel minus one, and ListLevelBoard hands out the list itself.
 * OnRemove writes the list back to CatchZoon.xml, while NowScore and the flags stay in memory
 * only.
 */
using System.IO;
using System.Collections.Generic;
using Assets.Platform.Scripts.Platform.Utils;
using PureMVC.Interfaces;
using System.Xml.Serialization;
using UnityEngine;

public class CatchZoonProxy : Proxyx, IProxy
{
    private List<Board> levelBoards;
    private int nowLevel = 1;
    private bool isVictory = false;
    private bool isDefeat = false;
    private bool isTAS = false;
    /// <summary>
    /// Starts at zero for each new proxy and changes only through NowScore. It is not saved with
    /// the level data.
    /// </summary>
    private int nowScore = 0;

    public CatchZoonProxy(string NAME) : base(NAME)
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
    /// Exposes the live list, so any edits to it are included when OnRemove saves.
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


    private void ReadLocalData()
    {
        string strContent = File.ReadAllText(Application.persistentDataPath + "/CatchZoon.xml");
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
        File.WriteAllText(Application.persistentDataPath + "/CatchZoon.xml", strContent);

    }

    public override void OnRemove()
    {
        base.OnRemove();
        // SaveLocalData is called only from here, so level changes are lost if the proxy is never
        // removed.
        SaveLocalData();
    }


    public class Board
    {
        public int levelId;     
        public bool isShowPoint;
        public bool isShowGuild;
        public int isShowGuildPosition;
        public int innerRingScore;
        public int outerRingScore;
        public int badRingScore;
        public int snowManScore;
        public int goalScore;
        public int allPractice;
        public int onceMaxPractice;
        public int onceMinPractice;
        public int onceErrorMaxPractice;
        public int oncePracticeProbability;
        public int oncePracticeTime;

    }

}
