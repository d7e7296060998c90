/*
 * Keeps the Christmas gift levels and the flags of the current round; each Board holds game limits
 * and a list of Spawner entries. The constructor reads ChristmasGift.xml from
 * Application.persistentDataPath into a List<Board>. LevelBoard selects levelBoards[NowLevel - 1]
 * and LevelNum reports the count, so valid levels run from 1 to LevelNum. OnRemove runs the base
 * removal and then serializes the list back to the same file.
 */
using System.IO;
using System.Collections.Generic;
using Assets.Platform.Scripts.Platform.Utils;
using PureMVC.Interfaces;
using System.Xml.Serialization;
using UnityEngine;

public class ChristmasGiftProxy : Proxyx, IProxy
{
    private List<Board> levelBoards;
    /// <summary>
    /// One-based, so NowLevel 1 reads the first Board.
    /// </summary>
    private int nowLevel = 1;
    private bool isVictory = false;
    private bool isDefeat = false;
    private bool isTAS = false;

    public ChristmasGiftProxy(string NAME) : base(NAME)
    {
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

    public int LevelNum
    {
        get
        {
            return levelBoards.Count;
        }
    }

    private void ReadLocalData()
    {
        string strContent = File.ReadAllText(Application.persistentDataPath + "/ChristmasGift.xml");
        levelBoards = DataUtil.DESerializer<List<Board>>(strContent);
    }

    private void SaveLocalData()
    {
        // The explicit type argument is the list's own type, so this serializes the same type that
        // ReadLocalData deserializes.
        string strContent = DataUtil.XmlSerialize<List<ChristmasGiftProxy.Board>>(levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/ChristmasGift.xml", strContent);

    }

    public override void OnRemove()
    {
        base.OnRemove();
        SaveLocalData();
    }


    public class Board
    {
        public int levelId;     
        public int passerbyNum;     
        public int passerGiftTarget;     
        public float passTime;
        public float passSpeed;
        public int heartTarget;
        public int gameTime;
        public int playerHP;
        /// <summary>
        /// Spawner entries are nested inside each Board and are saved back with it on removal.
        /// </summary>
        public List<Spawner> spawners; 
    }

    public class Spawner
    {
        public string spawnName;
        public int spawnNum;
        public float spawnInterval;
        public float spawnTime;
        public float moveSpeed;
        public int giftTarget;
    }
}
