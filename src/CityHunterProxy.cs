/*
 * Stores the city hunter level table along with the flags of the current round. Each Board names a
 * spawn point, sets player and bullet values and lists Enemy entries. The constructor deserializes
 * CityHunter.xml under Application.persistentDataPath into a List<Board>. LevelBoard returns
 * levelBoards[NowLevel - 1], LevelNum returns the count, and OnRemove calls the base removal and
 * then writes the list back to CityHunter.xml.
 */
using System.IO;
using System.Collections.Generic;
using Assets.Platform.Scripts.Platform.Utils;
using PureMVC.Interfaces;
using System.Xml.Serialization;
using UnityEngine;

public class CityHunterProxy : Proxyx, IProxy
{
    private List<Board> levelBoards;
    /// <summary>
    /// One-based and not range-checked. NowLevel must stay between 1 and LevelNum, or reading
    /// LevelBoard throws ArgumentOutOfRangeException.
    /// </summary>
    private int nowLevel = 1;
    private bool isVictory = false;
    private bool isDefeat = false;
    private bool isTAS = false;

    public CityHunterProxy(string NAME) : base(NAME)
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

    public int LevelNum
    {
        get
        {
            return levelBoards.Count;
        }
    }

    private void ReadLocalData()
    {
        string strContent = File.ReadAllText(Application.persistentDataPath + "/CityHunter.xml");
        levelBoards = DataUtil.DESerializer<List<Board>>(strContent);
    }

    private void SaveLocalData()
    {
        string strContent = DataUtil.XmlSerialize<List<Board>>(levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/CityHunter.xml", strContent);

    }

    public override void OnRemove()
    {
        base.OnRemove();
        SaveLocalData();
    }


    public class Board
    {
        public int levelId;     //关卡ID
        public string spawnPotName;     //节点名称
        public int playerHp;     //主角RP值
        public float bulletHurtValue;     //子弹伤害值
        /// <summary>
        /// Each Enemy entry is read and written as part of its Board, and nothing here checks the
        /// list.
        /// </summary>
        public List<Enemy> enemyCreaters;
    }
    public class Enemy
    {
        public string enemyName;     
        public string routeName;     
        public int routeType;     
        public int circleMark;    
        public int attackValue;     
        public int hp;     
        public float fireRate;     
        public float spawnTime;     
    }


}
