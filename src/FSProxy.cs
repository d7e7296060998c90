/*
 * Holds the flying-saucer level list and kill tracking for a session. Boards are loaded from
 * FlyingSaucer.xml in persistentDataPath at construction and written back in OnRemove. NowLevel
 * selects the one-based current Board. MaxKillNum writes straight into that board, so the value
 * goes to disk with the rest of the list. NowKillNums and the result flags are in-memory only.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using Assets.Platform.Scripts.Platform.Utils;

public class FSProxy : Proxyx, IProxy
{

    /// <summary>
    /// 关卡列表
    /// </summary>
    private List<Board> levelBoards;

    /// <summary>
    /// 默认为1
    /// </summary>
    private int nowLevel = 1;

    /// <summary>
    /// 记录一个子弹能击落的目标次数
    /// </summary>
    private int nowKillNums;

    /// <summary>
    /// 是否游戏失败
    /// </summary>
    private bool isDefeat;

    /// <summary>
    /// 是否游戏胜利
    /// </summary>
    private bool isVictory;
    private bool isTAS;

    public FSProxy(string NAME)
           : base(NAME)
    {
        // Throws through File.ReadAllText if FlyingSaucer.xml is not in persistentDataPath.
        ReadLocalData();
    }

    public bool IsDefeat
    {
        get { return isDefeat; }
        set { isDefeat = value; }
    }

    /// <summary>
    /// 最大能击落的数量
    /// </summary>
    public int MaxKillNum
    {
        // Write-only. It stores into the board that NowLevel selects at the moment of the call, so
        // setting it before changing NowLevel updates the previous level. The value is saved to
        // the file on OnRemove.
        set { LevelBoard.maxKillNums = value; }
    }

    /// <summary>
    /// 当前关卡的配置表
    /// </summary>
    public Board LevelBoard
    {
        // NowLevel must be between 1 and the number of boards, otherwise this indexer throws.
        get { return levelBoards[nowLevel - 1]; }
    }

    /// <summary>
    /// 当前关卡
    /// </summary>
    public int NowLevel
    {
        get { return nowLevel; }
        set { nowLevel = value; }
    }

    /// <summary>
    /// 击落目标的数量
    /// </summary>
    public int NowKillNums
    {
        get { return nowKillNums; }
        set { nowKillNums = value; }
    }


    public bool IsVictory
    {
        get { return isVictory; }
        set { isVictory = value; }
    }

    public bool IsTAS
    {
        get { return isTAS; }
        set { isTAS = value; }
    }

    #region 与本地交互
    private void ReadLocalData()
    {
        string XmlString = File.ReadAllText(Application.persistentDataPath + "/FlyingSaucer.xml");
        levelBoards = DataUtil.DESerializer<List<Board>>(XmlString);
        
    }

    private void SaveLocalData()
    {
        string XmlString = DataUtil.XmlSerialize(levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/FlyingSaucer.xml", XmlString);
    }
    public override void OnRemove()
    {
        base.OnRemove();
        // Overwrites FlyingSaucer.xml with the in-memory list, including any maxKillNums values
        // set through MaxKillNum.
        SaveLocalData();
    }

    #endregion



    //游戏关卡Board
    public class Board
    {
        public int levelId;
        public int SurplusNum;   //幸存者数量上限
        public int TargetNum;    //目标数量上下限
        public int BulletNum;    //子弹个数
        public float FSSpeed;    //飞碟速度
        /// <summary>
        /// The only Board field this proxy itself changes, through MaxKillNum.
        /// </summary>
        public int maxKillNums;  //最大杀死数量
    }
}
