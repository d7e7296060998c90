/*
 * Keeps tank-battle level boards loaded from TankBattle.xml in the persistent data folder at
 * construction. It also holds run state (victory, defeat, IsTAS, score and tank blood) that
 * callers read and set. The board list is serialized back to the same file in OnRemove, while the
 * run-state fields live only in memory.
 */
using PureMVC.Patterns;
using System.Collections.Generic;
using Assets.Platform.Scripts.Platform.Utils;
using System.IO;
using UnityEngine;

public class TankBattleProxy : Proxyx
{
    List<Board> levelBoards;
    int nowLevel = 1;
    private bool isVictory;
    private bool isDefeat;
    private bool isTAS;
    private int nowScore;
    float mTankBlood;
    public TankBattleProxy(string NAME) : base(NAME)
    {
        ReadLocalData();
    }
    /// <summary>
    /// NowLevel is 1-based, so level 1 is index 0. LevelBoard and GetNowLevelBoards return the same
    /// element and throw when NowLevel is 0 or above the list count.
    /// </summary>
    public Board LevelBoard { get { return levelBoards[nowLevel - 1]; } }
    public List<Board> ListLevelBoard { get { return levelBoards; } }
    public int NowLevel { get { return nowLevel; } set { nowLevel = value; } }
    public bool IsVictory { get { return isVictory; } set { isVictory = value; } }
    public bool IsDefeat { get { return isDefeat; } set { isDefeat = value; } }
    public bool IsTAS { get { return isTAS; } set { isTAS = value; } }
    public int NowScore { get { return nowScore; } set { nowScore = value; } }
    public float TankBlood { get { return mTankBlood; } set { mTankBlood = value; } }

    void ReadLocalData()
    {
        // File.ReadAllText throws if the file is missing, so the constructor fails before any
        // board list exists.
        string str = File.ReadAllText(Application.persistentDataPath + "/TankBattle.xml");
        levelBoards = DataUtil.DESerializer<List<Board>>(str);
    }
    public Board GetNowLevelBoards
    {
        get { return levelBoards[nowLevel - 1]; }
    }
    private void SaveLocalData()
    {
        string str = DataUtil.XmlSerialize<List<Board>>(levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/TankBattle.xml", str);
    }

    public override void OnRemove()
    {
        base.OnRemove();
        // Saving after base.OnRemove writes the in-memory list, including any edits made to its
        // boards, over the file.
        SaveLocalData();
    }

    public class Board
    {
        public int levelId;
        public bool isShowPoint;
        public bool isShowGuild;
        public int isShowGuildPosition;
        public int tankBirthPlace;
        public float tankSpeed;
        public int tankGunMin;
        public int tankGunMax;
        public float minBulletPower;
        public float maxBulletPower;
        public float tankBlood;
        public int tankHasNum;        //剩余坦克数量
        public int tankMaxNum;        //一局中坦克数量
    }
}
