/*
 * Loads the bear-run level table and a shared word list when the proxy is constructed. BearRun.xml
 * gives the List<Board>, which is indexed by the one-based NowLevel, and EnglishWord.xml supplies
 * the words that AllWords exposes. LevelNum gives the list count, which is the largest valid
 * NowLevel. On removal only the level table is written back to BearRun.xml, so the word file is
 * read but never changed.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Assets.Platform.Scripts.Platform.Utils;
using PureMVC.Interfaces;
using System.Xml.Serialization;
using UnityEngine;

public class BearRunProxy : Proxyx, IProxy
{
    private List<Board> levelBoards;
    private  English englishWord;
    private int nowLevel = 1;
    private bool isVictory = false;
    private bool isDefeat = false;
    private bool isTAS = false;

    private string[] allWords;

    public BearRunProxy(string NAME) : base(NAME)
    {
        ReadLocalData();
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

    public Board LevelBoard
    {
        get
        {
            return levelBoards[nowLevel - 1];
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

    public string[] AllWords
    {
        get
        {
            return allWords;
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
        string strContent = File.ReadAllText(Application.persistentDataPath + "/BearRun.xml");
        string strContent2 = File.ReadAllText(Application.persistentDataPath + "/EnglishWord.xml");
        levelBoards = DataUtil.DESerializer<List<Board>>(strContent);
        // Only the first English entry is used: its Word string is split on '>' into allWords. For
        // example, "cat>dog" yields {"cat", "dog"}, and "cat>>dog" yields an empty string between
        // the two words. An empty list in the file makes the [0] index throw.
        allWords = DataUtil.DESerializer<List<English>>(strContent2)[0].Word.Split(new char[] { '>' });
    }

    private void SaveLocalData()
    {
        string strContent = DataUtil.XmlSerialize(levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/BearRun.xml", strContent);

    }

    public override void OnRemove()
    {
        base.OnRemove();
        SaveLocalData();
    }


    public class Board
    {
        public int levelId;     //关卡ID
        public float chaseTime;
        public float chaseDistance;     //起始距离
        public float bearSpeed;     //熊的速度
        public int orcsNum;
        public string wordsSprite; //英文字母单词
    }

    public class English
    {
        public string Word;
    }


}
