/*
 * Manages turn-block level boards read from TurnBlock.xml at construction, the current-level
 * selection, result flags and a best-click table for six block counts. The boards go back to the
 * XML file in OnRemove. The best-click table is loaded from PlayerPrefs and saved to it one entry
 * at a time, each under its own key.
 */
using PureMVC.Patterns;
using System.Collections.Generic;
using Assets.Platform.Scripts.Platform.Utils;
using System.IO;
using UnityEngine;

public class TurnBlockProxy : Proxyx
{
    List<Board> levelBoards;
    int nowLevel = 1;
    private bool isVictory;
    private bool isDefeat;
    private bool isTAS;
    //记录最高通关数
    int nowHighClick;
    /// <summary>
    /// Keys 1 to 6 start at 0 so that lookups succeed before any score is stored; ReadLocalData
    /// replaces only the entries whose PlayerPrefs key exists.
    /// </summary>
    public Dictionary<int, int> BlockMaxClick = new Dictionary<int, int>
    {
        { 1, 0 },
        { 2, 0 },
        { 3, 0 },
        { 4, 0 },
        { 5, 0 },
        { 6, 0 }
    };
    /// <summary>
    /// NowHighClick is held only in memory; neither save method writes it.
    /// </summary>
    public int NowHighClick { get { return nowHighClick; } set { nowHighClick = value; } }
    public TurnBlockProxy(string NAME) : base(NAME)
    {
        ReadLocalData();
    }
    /// <summary>
    /// Uses the same 1-based mapping as NowLevel: level 3 reads index 2, and 0 or a level past the
    /// count throws.
    /// </summary>
    public Board LevelBoard { get { return levelBoards[nowLevel - 1]; } }
    public List<Board> ListLevelBoard { get { return levelBoards; } }
    public int NowLevel { get { return nowLevel; } set { nowLevel = value; } }
    public bool IsVictory { get { return isVictory; } set { isVictory = value; } }
    public bool IsDefeat { get { return isDefeat; } set { isDefeat = value; } }
    public bool IsTAS { get { return isTAS; } set { isTAS = value; } }

    void ReadLocalData()
    {
        string str = File.ReadAllText(Application.persistentDataPath + "/TurnBlock.xml");
        levelBoards = DataUtil.DESerializer<List<Board>>(str);
        // Runs after the XML load, so a missing XML file throws before any PlayerPrefs value is
        // read and the table keeps its zeros.
        if (PlayerPrefs.HasKey("TURNBLOCKONE"))
            BlockMaxClick[1] = PlayerPrefs.GetInt("TURNBLOCKONE");
        if (PlayerPrefs.HasKey("TURNBLOCKTWO"))
            BlockMaxClick[2] = PlayerPrefs.GetInt("TURNBLOCKTWO");
        if (PlayerPrefs.HasKey("TURNBLOCKTHREE"))
            BlockMaxClick[3] = PlayerPrefs.GetInt("TURNBLOCKTHREE");
        if (PlayerPrefs.HasKey("TURNBLOCKFOUR"))
            BlockMaxClick[4] = PlayerPrefs.GetInt("TURNBLOCKFOUR");
        if (PlayerPrefs.HasKey("TURNBLOCKFIVE"))
            BlockMaxClick[5] = PlayerPrefs.GetInt("TURNBLOCKFIVE");
        if (PlayerPrefs.HasKey("TURNBLOCKSIX"))
            BlockMaxClick[6] = PlayerPrefs.GetInt("TURNBLOCKSIX");
    }
    public Board GetNowLevelBoards
    {
        get { return levelBoards[nowLevel - 1]; }
    }
    private void SaveLocalData()
    {
        string str = DataUtil.XmlSerialize<List<Board>>(levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/TurnBlock.xml", str);
    }

    /// <summary>
    /// Writes the current BlockMaxClick value for blockNum 1 to 6 under the matching key. Any other
    /// number falls to default and stores nothing. The stored value is whatever the dictionary
    /// holds at the call, so the entry must be updated before calling.
    /// </summary>
    public void SavePlayerPrefs(int blockNum)
    {
        switch (blockNum)
        {
            case 1:
                PlayerPrefs.SetInt("TURNBLOCKONE", BlockMaxClick[blockNum]);
                break;
            case 2:
                PlayerPrefs.SetInt("TURNBLOCKTWO", BlockMaxClick[blockNum]);
                break;
            case 3:
                PlayerPrefs.SetInt("TURNBLOCKTHREE", BlockMaxClick[blockNum]);
                break;
            case 4:
                PlayerPrefs.SetInt("TURNBLOCKFOUR", BlockMaxClick[blockNum]);
                break;
            case 5:
                PlayerPrefs.SetInt("TURNBLOCKFIVE", BlockMaxClick[blockNum]);
                break;
            case 6:
                PlayerPrefs.SetInt("TURNBLOCKSIX", BlockMaxClick[blockNum]);
                break;
            default:
                break;
        }
    }

    public override void OnRemove()
    {
        base.OnRemove();
        // Only levelBoards is written here; best-click values persist only through
        // SavePlayerPrefs.
        SaveLocalData();
    }

    public class Board
    {
        /**关卡Id */
        public int levelId;
        /**是否显示点击次数 */
        public bool isShowPoint;
        /**是否显示引导 */
        public bool isShowGuild;
        /**引导显示的位置 */
        public int isShowGuildPosition;
        /**数字 */
        public int[] blockNum;
        /**最高多少次操作完成 */
        public int highClick;
    }
}
