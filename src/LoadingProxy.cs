using System.IO;
using System.Collections.Generic;
using Assets.Platform.Scripts.Platform.Utils;
using UnityEngine;

/// <summary>
/// Preload table from LoadingSyncRes.xml: for a scene and level, the ResourceManager ids that the
/// loading screen instantiates before the scene opens. Scenes and levels not listed preload
/// nothing.
/// </summary>
public class LoadingProxy : Proxyx
{
    private List<Board> levelBoards;

    public LoadingProxy(string NAME) : base(NAME)
    {
        ReadLocalData();
    }

    public List<Board> ListLevelBoard
    {
        get { return levelBoards; }
    }

    /// <summary>
    /// The ids of the first entry whose sceneName and level both match, or null when none does
    /// (ResourceManager then reports the loading as complete at once).
    /// </summary>
    public string[] GetSyncData(string sceneName, int level)
    {
        for (int i = 0; i < levelBoards.Count; i++)
        {
            if (levelBoards[i].sceneName == sceneName && levelBoards[i].level == level)
            {
                return levelBoards[i].resIds;
            }
        }
        return null;
    }

    private void ReadLocalData()
    {
        string strContent = File.ReadAllText(Application.persistentDataPath + "/LoadingSyncRes.xml");
        levelBoards = DataUtil.DESerializer<List<Board>>(strContent);
    }

    private void SaveLocalData()
    {
        string strContent = DataUtil.XmlSerialize(levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/LoadingSyncRes.xml", strContent);
    }

    public override void OnRemove()
    {
        base.OnRemove();
        SaveLocalData();
    }

    public class Board
    {
        public string sceneName;    //场景名
        public int level;           //关卡(从1开始)
        public string[] resIds;     //ResourceManager注册的预制件ID
    }
}
