/*
 * Holds the ambush level list for a session. It is read from DangerousAmbush.xml in
 * persistentDataPath at construction and written back in OnRemove. NowLevel selects the current
 * Board by one-based number through LevelBoard. Each Board owns its Target list and conversation
 * strings, which are saved with it. The victory, defeat and IsTAS flags are in-memory only.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using Assets.Platform.Scripts.Platform.Utils;

public class DangerousAmbushProxy : Proxyx, IProxy
{
    private List<Board> levelBoards;
    /// <summary>
    /// One-based. The default of 1 makes LevelBoard return levelBoards[0].
    /// </summary>
    private int nowLevel = 1;

    private bool isVictory;
    private bool isDefeat;
    private bool isTAS;
    public DangerousAmbushProxy(string NAME)
        : base(NAME)
    {
        // Throws through File.ReadAllText if DangerousAmbush.xml has not been placed in
        // persistentDataPath.
        ReadLocalData();
    }
    public Board LevelBoard
    {
        // The NowLevel setter accepts any int. A value of 0, or one above the number of boards,
        // makes this indexer throw.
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


    #region 与本地存储交互
    private void ReadLocalData()
    {
        string XmlString = File.ReadAllText(Application.persistentDataPath + "/DangerousAmbush.xml");
        levelBoards = DataUtil.DESerializer<List<Board>>(XmlString);
        
    }

    private void SaveLocalData()
    {
        string XmlString = DataUtil.XmlSerialize(levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/DangerousAmbush.xml", XmlString);
    }
    public override void OnRemove()
    {
        base.OnRemove();
        // Replaces the file with the current list, so changes made to boards, targets or
        // conversations during the session persist.
        SaveLocalData();
    }
    #endregion

    /// <summary>
    /// One level. clipNum and bulletDamage set the player's ammunition, and the two lists are owned
    /// by this board and serialized with it.
    /// </summary>
    public class Board
    {
        /// <summary>
        /// 关卡Id
        /// </summary>
        public int levelId;

        /// <summary>
        /// 子弹夹数量
        /// </summary>
        public int clipNum;

        /// <summary>
        /// 命中子弹的伤害
        /// </summary>
        public float bulletDamage;

        /// <summary>
        /// 目标列表
        /// </summary>
        public List<Target> targets;

        /// <summary>
        /// 对话列表
        /// </summary>
        public List<string> conversations;


    }
    public enum TargetType
    {
        Minibus,        //面包车
        Motorbike,      //摩托车
        Man,             //人
    }

    /// <summary>
    /// One spawned target. hp, speed and birthTime are used as read from the file; nothing in this
    /// proxy rejects zero or negative values.
    /// </summary>
    public class Target
    {
        /// <summary>
        /// 预制体名称
        /// </summary>
        public string prefabName;

        /// <summary>
        /// 血量
        /// </summary>
        public float hp;

        /// <summary>
        /// 速度
        /// </summary>
        public float speed;

        /// <summary>
        /// 出生时间
        /// </summary>
        public float birthTime;

        /// <summary>
        /// 路径名称
        /// </summary>
        public string routeName;

    }
}
