/*
 * Holds a list of per-game boards, each a game name with an array of strings. The list is loaded
 * from Guild.xml in Unity's persistent data folder when the proxy is constructed and written back
 * when it is removed. NowGame selects which board LevelBoard and GetNowLevelBoards return.
 */
using PureMVC.Patterns;
using System.Collections.Generic;
using Assets.Platform.Scripts.Platform.Utils;
using System.IO;
using UnityEngine;

public class GuildProxy : Proxyx
{
    List<Board> levelBoards;
    int nowGame = 1;

    public GuildProxy(string NAME) : base(NAME)
    {
        ReadLocalData();
    }
    /// <summary>
    /// NowGame is 1-based: 1 reads index 0, and 0 or a value past the list count throws.
    /// </summary>
    public Board LevelBoard { get { return levelBoards[nowGame-1]; } }
    public List<Board> ListLevelBoard { get { return levelBoards; } }
    public int NowGame { get { return nowGame; } set { nowGame = value; } }

    void ReadLocalData()
    {
        string str = File.ReadAllText(Application.persistentDataPath + "/Guild.xml");
        levelBoards = DataUtil.DESerializer<List<Board>>(str);
    }
    public Board GetNowLevelBoards
    {
        get { return levelBoards[nowGame-1]; }
    }
    private void SaveLocalData()
    {
        string str = DataUtil.XmlSerialize<List<Board>>(levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/Guild.xml", str);
    }

    public override void OnRemove()
    {
        base.OnRemove();
        SaveLocalData();
    }

    public class Board
    {
        public string gameName;
        public string[] guildStr;
    }
}
