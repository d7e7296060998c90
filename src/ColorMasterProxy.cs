/*
 * Holds the color master level table, where each Board pairs a level id with a doll name, along
 * with the flags of the current round. The constructor loads ColorMaster.xml from
 * Application.persistentDataPath into a List<Board>. LevelBoard uses NowLevel minus one as the
 * index, and LevelNum reports how many levels exist. OnRemove performs the base removal and then
 * writes the list back to ColorMaster.xml.
 */
using System.IO;
using System.Collections.Generic;
using Assets.Platform.Scripts.Platform.Utils;
using PureMVC.Interfaces;
using System.Xml.Serialization;
using UnityEngine;

public class ColorMasterProxy : Proxyx, IProxy
{
    private List<Board> levelBoards;
    /// <summary>
    /// One-based: with three levels loaded, NowLevel 1 to 3 maps to indexes 0 to 2, and 4 makes
    /// LevelBoard throw.
    /// </summary>
    private int nowLevel = 1;
    private bool isVictory = false;
    private bool isDefeat = false;
    private bool isTAS = false;
    private string[] allWords;

    public ColorMasterProxy(string NAME) : base(NAME)
    {
        // Reading happens in the constructor, so a missing ColorMaster.xml makes construction
        // fail.
        ReadLocalData();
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

    public Board LevelBoard
    {
        get
        {
            return levelBoards[nowLevel - 1];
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

    public string[] AllWords
    {
        get
        {
            return allWords;
        }
    }

    public int LevelNum
    {
        get
        {
            return levelBoards.Count;
        }
    }

    private void ReadLocalData()
    {
        string strContent = File.ReadAllText(Application.persistentDataPath + "/ColorMaster.xml");
        levelBoards = DataUtil.DESerializer<List<Board>>(strContent);
    }

    private void SaveLocalData()
    {
        string strContent = DataUtil.XmlSerialize(levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/ColorMaster.xml", strContent);

    }

    public override void OnRemove()
    {
        base.OnRemove();
        SaveLocalData();
    }


    public class Board
    {
        public int levelId;     //关卡ID
        public string dollName;     //娃娃名称

    }

   
}
