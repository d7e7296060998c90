/*
 * Holds the skiing game's per-level values, such as obstacle counts, hit points, damage and speed,
 * along with victory and defeat flags. The boards are read from SkiingAdventure.xml in the
 * persistent data path when the proxy is constructed. LevelBoard returns the entry for the 1-based
 * NowLevel. OnRemove writes the list back over the same file.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Platform.Scripts.Platform.Utils;
using UnityEngine;

public class SkiingAdventureProxy : Proxyx
{
    public class Board
    {
        public int levelId;
        public int SnowManNum;
        public int SnowManHp;
        public int TreeNum;
        public int TreeHp;
        public int SnowDamage;
        public float MoveSpeed;
        public float Prob;
    }

    private List<Board> levelBoards;
    /// <summary>
    /// Level 1 corresponds to index 0; the setter accepts any value.
    /// </summary>
    private int nowLevel = 1;
    private bool isVictory;
    private bool isDefeat;
    private bool isTAS;

    public SkiingAdventureProxy(string NAME)
        : base(NAME)
    {
        this.ReadLocalData(); //读取本地数据
    }

    public bool IsVictory
    {
        get { return this.isVictory; }
        set { this.isVictory = value; }
    }

    public bool IsDefeat
    {
        get { return this.isDefeat; }
        set { this.isDefeat = value; }
    }

    public bool IsTAS
    {
        get { return this.isTAS; }
        set { this.isTAS = value; }
    }

    public int NowLevel
    {
        get { return this.nowLevel; }
        set { this.nowLevel = value; }
    }

    public Board LevelBoard
    {
        // This getter throws when NowLevel is below 1 or above the number of loaded boards.
        get { return levelBoards[(nowLevel - 1)]; }
    }

    private void ReadLocalData() //读取本地数据
    {
        string readXml = File.ReadAllText(Application.persistentDataPath + "/SkiingAdventure.xml"); //从本地data文件夹取出xml文件
        this.levelBoards = DataUtil.DESerializer<List<Board>>(readXml);//解析xml文件数据
    }

    private void SaveLocalData() //保存本地数据
    {
        string saveData = DataUtil.XmlSerialize(this.levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/SkiingAdventure.xml", saveData); //将要保存的xml格式数据写到本地data文件夹下（名字与读取相同）会覆盖掉原文件
    }

    /// <summary>
    /// 删除时保存当前数据
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        // The base removal runs first, and then the boards overwrite SkiingAdventure.xml.
        SaveLocalData();
    }
}
