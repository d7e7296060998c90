/*
 * Holds the castle battle level table, where each Board carries enemy settings and a list of
 * Weapon entries, along with the flags of the current round. The constructor reads
 * CastleBattle.xml from Application.persistentDataPath into a List<Board>. LevelBoard returns the
 * entry at NowLevel minus one, and OnRemove saves the list back after the base removal.
 */
using System.IO;
using System.Collections.Generic;
using Assets.Platform.Scripts.Platform.Utils;
using PureMVC.Interfaces;
using System.Xml.Serialization;
using UnityEngine;

public class CastleBattleProxy : Proxyx, IProxy
{
    private List<Board> levelBoards;
    /// <summary>
    /// One-based and unchecked: NowLevel 3 reads levelBoards[2], and 0 or anything above the count
    /// throws when LevelBoard is read.
    /// </summary>
    private int nowLevel = 1;
    private bool isVictory = false;
    private bool isDefeat = false;
    private bool isTAS = false;

    public CastleBattleProxy(string NAME) : base(NAME)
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
        string strContent = File.ReadAllText(Application.persistentDataPath + "/CastleBattle.xml");
        levelBoards = DataUtil.DESerializer<List<Board>>(strContent);
    }



    private void SaveLocalData()
    {
        string strContent = DataUtil.XmlSerialize(this.levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/CastleBattle.xml", strContent);

    }

    public override void OnRemove()
    {
        base.OnRemove();
        SaveLocalData();
    }


    public class Board
    {
        public int levelId;     //关卡ID
        public int enemyHp;     //怪物HP
        public int enemyNum;     //怪物数量
        public float enemySpeed;     //怪物速度
        public float enemyStay;     //怪物停留时间
        /// <summary>
        /// Filled from the XML together with its Board and saved back with it. No code here checks
        /// that it is non-empty.
        /// </summary>
        public List<Weapon> weapons;
    }

    public class Weapon
    {
        public string weaponName;     
        public int attackValue;     
        public int weaponNum;     
    }
}
