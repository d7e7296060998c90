/*
 * Keeps the agent task level definitions and the state of the round in play. The constructor
 * deserializes a List<Board> from AgentTask.xml in Application.persistentDataPath, and LevelBoard
 * maps the one-based NowLevel onto that list. OnRemove runs the base removal first and then writes
 * the list back to the same file, so edits made to a returned Board are saved.
 */
using System.IO;
using System.Collections.Generic;
using Assets.Platform.Scripts.Platform.Utils;
using PureMVC.Interfaces;
using System.Xml.Serialization;
using UnityEngine;

public class AgentTaskProxy : Proxyx, IProxy
{
    private List<Board> levelBoards;
    /// <summary>
    /// One-based, and LevelBoard subtracts one from it. NowLevel is not checked, so 0 or a value
    /// past the list count throws when LevelBoard is read.
    /// </summary>
    private int nowLevel = 1;
    private bool isVictory = false;
    private bool isDefeat = false;
    private bool isTAS = false;

    public AgentTaskProxy(string NAME) : base(NAME)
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

    private void ReadLocalData()
    {
        string strContent = File.ReadAllText(Application.persistentDataPath + "/AgentTask.xml");
        levelBoards = DataUtil.DESerializer<List<Board>>(strContent);
    }



    private void SaveLocalData()
    {
        string strContent = DataUtil.XmlSerialize(this.levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/AgentTask.xml", strContent);

    }

    public override void OnRemove()
    {
        base.OnRemove();
        SaveLocalData();
    }


    public class Board
    {
        public int levelId;     //关卡ID
        public float timeLimit;     //消灭时间
        public string killTarget;     //消灭类型
    }

}
