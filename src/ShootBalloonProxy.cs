/*
 * Loads the balloon game's level settings and builds a lookup from balloon colour names to Unity
 * colours. The constructor first reads all boards from ShootBalloon.xml and then, while NowLevel
 * is still 1, fills StringToColor from that level's balloonId entries through GetColor. That order
 * matters: LevelBoard needs levelBoards, which is null until ReadLocalData has run. The map is not
 * rebuilt when NowLevel changes later. On removal, the boards are written back to the same file.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Platform.Scripts.Platform.Utils;
using UnityEngine;

public class ShootBalloonProxy : Proxyx
{
    public class Board
    {
        public int levelId;
        public string[] balloonId;
        public int maxBalloonNum;
        public float balloonSpeed;
        public float CrossingTime;
        public float attackValue;
        public float balloonHp;
        public int timeLessNumber;
    }

    private List<Board> levelBoards;
    private int nowLevel = 1;

    private int nowShootBalloons;
    private bool isVictory;
    private bool isDefeat;
    private bool isTAs;

    /// <summary>
    /// This map is filled only once, from the first level's names; any ids that appear only in
    /// other levels are absent from it.
    /// </summary>
    public Dictionary<string, Color> StringToColor = new Dictionary<string, Color>();

    public ShootBalloonProxy(string NAME)
        : base(NAME)
    {
        this.ReadLocalData(); //读取本地数据

        // The constructor runs with nowLevel still at 1, so this loop reads levelBoards[0].
        // Dictionary.Add throws on a repeated key, which means each name may appear only once in
        // that array.
        foreach (var color in LevelBoard.balloonId)
        {
            Color tempColor = GetColor(color);
            StringToColor.Add(color, tempColor);
        }
    }

    public Board LevelBoard
    {
        get { return levelBoards[(nowLevel - 1)]; }
    }

    public List<Board> ListLevelBoard
    {
        get { return levelBoards; }
    }

    public int NowLevel
    {
        get { return this.nowLevel; }
        set { this.nowLevel = value; }
    }

    public bool IsVictory
    {
        get { return this.isVictory; }
        set { this.isVictory = value; }
    }

    public bool IsDefeate
    {
        get { return this.isDefeat; }
        set { this.isDefeat = value; }
    }

    public bool IsTAs
    {
        get { return this.isTAs; }
        set { this.isTAs = value; }
    }

    public int NowShootBalloons
    {
        get { return this.nowShootBalloons; }
        set
        {
            this.nowShootBalloons = value;
        }
    }

    /// <summary>
    /// The match is exact and case-sensitive. For example, "Red" returns Color.red, while "red",
    /// "Gray" or any other name not listed falls through to white.
    /// </summary>
    public Color GetColor(string colorName)
    {
        Color color;

        // Unity's Grey is used for the "Grey" name. The default branch also returns white, the
        // same colour as the "White" case.
        switch (colorName)
        {
            case "White":
                color = Color.white;
                break;
            case "Red":
                color = Color.red;
                break;
            case "Blue":
                color = Color.blue;
                break;

            case "Green":
                color = Color.green;
                break;

            case "Yellow":
                color = Color.yellow;
                break;

            case "Grey":
                color = Color.grey;
                break;

            case "Cyan":
                color = Color.cyan;
                break;

            case "Magenta":
                color = Color.magenta;
                break;

            default:
                color = Color.white;
                break;
        }

        return color;
    }

    private void ReadLocalData() //读取本地数据
    {
        string readXml = File.ReadAllText(Application.persistentDataPath + "/ShootBalloon.xml"); //从本地data文件夹取出xml文件
        this.levelBoards = DataUtil.DESerializer<List<Board>>(readXml); //解析xml文件数据
    }

    private void SaveLocalData() //保存本地数据
    {
        string saveData = DataUtil.XmlSerialize(this.levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/ShootBalloon.xml", saveData); //将要保存的xml格式数据写到本地data文件夹下（名字与读取相同）会覆盖掉原文件
    }

    /// <summary>
    /// 删除时保存当前数据
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        // The base removal runs first, and then the boards overwrite ShootBalloon.xml.
        SaveLocalData();
    }
}
