/*
 * Loads zombie-encircling level boards from ZombieEncircling.xml in the persistent data folder
 * when constructed. It exposes the board for the 1-based NowLevel plus victory, defeat and IsTAS
 * flags, and writes the list back on removal. Each board carries a list of enemy creators, one per
 * batch of enemies.
 */
using PureMVC.Patterns;
using System.Collections.Generic;
using Assets.Platform.Scripts.Platform.Utils;
using System.IO;
using UnityEngine;

public class ZombieEncirclingProxy : Proxyx
{
    List<Board> levelBoards;
    int nowLevel = 1;
    private bool isVictory;
    private bool isDefeat;
    private bool isTAS;

    public ZombieEncirclingProxy(string NAME) : base(NAME)
    {
        ReadLocalData();
    }
    /// <summary>
    /// No list accessor exists in this proxy, so this is the only read path to the boards. NowLevel
    /// 1 maps to index 0, and out-of-range levels throw.
    /// </summary>
    public Board LevelBoard { get { return levelBoards[nowLevel - 1]; } }
    public int NowLevel { get { return nowLevel; } set { nowLevel = value; } }
    public bool IsVictory { get { return isVictory; } set { isVictory = value; } }
    public bool IsDefeat { get { return isDefeat; } set { isDefeat = value; } }
    public bool IsTAS { get { return isTAS; } set { isTAS = value; } }

    /// <summary>
    /// 读取本地关卡数据
    /// </summary>
    void ReadLocalData()
    {
        string str = File.ReadAllText(Application.persistentDataPath + "/ZombieEncircling.xml");
        levelBoards = DataUtil.DESerializer<List<Board>>(str);
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    private void SaveLocalData()
    {
        string str = DataUtil.XmlSerialize<List<Board>>(levelBoards);
        // The flags and NowLevel are not part of the saved data; only the board list is.
        File.WriteAllText(Application.persistentDataPath + "/ZombieEncircling.xml", str);
    }

    /// <summary>
    /// 移除时保存数据
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        SaveLocalData();
    }

    public class Board
    {
        /**关卡Id */
        public int levelId;
        /**显示开始状态计时 */
        public float timeLimit;
        /**玩家的血量 */
        public float playerHp;
        /**子弹的攻击力 */
        public float bulletHurtValue;
        /**怪物的生成器 */
        public List<EnemyCreater> enemyCreaters;
    }

    /// <summary>
    /// Nested in the proxy, so other code names it ZombieEncirclingProxy.EnemyCreater.
    /// </summary>
    public class EnemyCreater {
        /**敌的攻击力 */
        public int attackValue;
        /**敌的血量 */
        public int hp;
        /**一批怪的数量 */
        public int enemyNum;
        /**怪出现的时间间隔 */
        public float interval;
        /**这批怪出现完以后隔多长时间出现下一批怪 */
        public float roundInterval;
    }

}
