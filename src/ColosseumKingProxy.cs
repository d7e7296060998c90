/*
 * Holds the colosseum level list for a session. It is loaded from ColosseumKing.xml in
 * persistentDataPath when the proxy is built and saved back to the same file in OnRemove. NowLevel
 * picks the current Board by one-based number and LevelNum gives how many exist. Each Board nests
 * its Enemy and BuffType entries, so the whole tree is read and written as one document. The
 * victory, defeat and IsTAS flags are kept in memory only.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using Assets.Platform.Scripts.Platform.Utils;

public class ColosseumKingProxy : Proxyx, IProxy
{
    private List<Board> levelBoards;

    /// <summary>
    /// One-based, so the default of 1 maps to levelBoards[0] in LevelBoard.
    /// </summary>
    private int nowLevel = 1;
    private bool isVictory;
    private bool isDefeat;
    private bool isTAS;
    public ColosseumKingProxy(string NAME)
           : base(NAME)
    {
        // The proxy cannot be constructed without ColosseumKing.xml, because File.ReadAllText
        // throws when the file is absent.
        ReadLocalData();
    }

    public Board LevelBoard
    {
        // Valid NowLevel values run from 1 to LevelNum. The setter does not check, so 0 or
        // LevelNum + 1 only fails here, when the List indexer throws.
        get { return levelBoards[nowLevel - 1]; }
    }

    public int NowLevel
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


    public int LevelNum
    {
        get { return levelBoards.Count; }
    }
    #region 与本地存储交互
    private void ReadLocalData()
    {
        string XmlString = File.ReadAllText(Application.persistentDataPath + "/ColosseumKing.xml");
        levelBoards = DataUtil.DESerializer<List<Board>>(XmlString);
        
    }

    private void SaveLocalData()
    {
        string XmlString = DataUtil.XmlSerialize(levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/ColosseumKing.xml", XmlString);
    }
    public override void OnRemove()
    {
        base.OnRemove();
        // Writes the full level tree back, replacing the file, so edits to Board, Enemy or
        // BuffType objects made during the session are kept.
        SaveLocalData();
    }

    #endregion

    /// <summary>
    /// One level: the player's starting numbers plus two nested lists. Both lists belong to this
    /// Board and are saved with it.
    /// </summary>
    public class Board
    {
        /// <summary>
        /// 关卡Id
        /// </summary>
        public int levelId;

        /// <summary>
        /// 玩家的血量
        /// </summary>
        public int playerHp;

        /// <summary>
        /// 玩家攻击伤害
        /// </summary>
        public int attackValue;

        /// <summary>
        /// 怪物的波数
        /// </summary>
        public List<Enemy> enemyCreaters;

        /// <summary>
        /// buff列表
        /// </summary>
        public List<BuffType> buffCreaters;
    }


    /// <summary>
    /// One enemy definition. fireRate is seconds per bullet, so a larger value fires more slowly:
    /// 0.5 gives two shots a second and 2 gives one shot every two seconds.
    /// </summary>
    public class Enemy
    {
        /// <summary>
        /// 怪物名称
        /// </summary>;
        public string enemyName;

        /// <summary>
        /// 攻击力
        /// </summary>
        public int attackValue;

        /// <summary>
        /// 防御力
        /// </summary>
        public int defenseValue;

        /// <summary>
        /// 血量
        /// </summary>
        public int hp;

        /// <summary>
        /// 发射子弹频率，多少秒发射一颗子弹
        /// </summary>
        public float fireRate;

        /// <summary>
        /// 移动速度
        /// </summary>
        public float moveSpeed;
    }


    /// <summary>
    /// Plain data with no behaviour. Its timing values are kept exactly as read and are written
    /// back unchanged unless a caller edits them.
    /// </summary>
    public class BuffType
    {
        /// <summary>
        /// 攻击buff预制体名称
        /// </summary>
        public string buffName;

        /// <summary>
        /// 出生时间
        /// </summary>
        public float spawnTime;

        /// <summary>
        /// 相隔时间
        /// </summary>
        public float spawnInterval;

        /// <summary>
        /// buff存在时间
        /// </summary>
        public float lifeTime;
    }
}
