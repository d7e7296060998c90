/*
 * Loads tank-hunting level settings from IslandHunting.xml into a Board list when constructed, and
 * saves that list back over the file in OnRemove. The 1-based NowLevel selects the current entry
 * for both LevelBoard and GetNowLevelBoards, which return the same object. ListLevelBoard hands
 * out the list itself, so edits made through it are what gets saved. NowScore, TankBlood and the
 * result flags are per-round values that are never written to disk.
 */
using System.IO;
using System.Collections.Generic;

using UnityEngine;
using Assets.Platform.Scripts.Platform.Utils;



public class IslandHuntingProxy : Proxyx
{
    public IslandHuntingProxy(string NAME) : base( NAME )
    {
        // Reading happens in the constructor, so the XML file must exist before the proxy is
        // created, or construction throws.
        ReadLocalData();
    }

    #region 关卡信息

    /// <summary>
    /// 关卡信息列表
    /// </summary>
    private List<Board> levelBoards;

    public Board LevelBoard
    {
        // With the default nowLevel of 1 this yields the first entry. Values of 0 or past the end
        // of the list throw.
        get { return levelBoards[nowLevel - 1]; }
    }

    public List<Board> ListLevelBoard
    {
        // This is the live list, not a copy: adding, removing or editing entries changes what
        // OnRemove saves.
        get { return levelBoards; }
    }

    #endregion

    #region 游戏中数据参数

    private int nowLevel = 1;

    public int NowLevel
    {
        get { return nowLevel; }
        set { nowLevel = value; }
    }
    private bool isVictory;

    public bool IsVictory
    {
        get { return isVictory; }
        set { isVictory = value; }
    }

    private bool isDefeat;

    public bool IsDefeat
    {
        get { return isDefeat; }
        set { isDefeat = value; }
    }

    private bool isTAS;

    public bool IsTAS
    {
        get { return isTAS; }
        set { isTAS = value; }
    }

    private int nowScore;

    public int NowScore
    {
        get { return nowScore; }
        set { nowScore = value; }
    }
    
    /// <summary>
    /// Kept apart from Board.tankBlood, so changing TankBlood during play leaves the stored level
    /// value untouched.
    /// </summary>
    private float mTankBlood;

    public float TankBlood
    {
	    get { return mTankBlood; }
	    set { mTankBlood = value; }
    }

    #endregion

    #region 本地XML数据读取 序列化与反序列化

    private void ReadLocalData()
    {
        var path = Application.persistentDataPath + "/IslandHunting.xml";

        string strLocal = File.ReadAllText(path);
        levelBoards = DataUtil.DESerializer<List<Board>>(strLocal);
    }
    /// <summary>
    /// 获取当前关卡的数据
    /// </summary>
    public Board GetNowLevelBoards
    {
        get { return levelBoards[nowLevel - 1]; }
    }
    /// <summary>
    ///     使用XML序列化方法将参数保存到本地
    /// </summary>
    private void SaveLocalData()
    {
        string strLocal = DataUtil.XmlSerialize(levelBoards);
        File.WriteAllText(Application.persistentDataPath + "/IslandHunting.xml", strLocal);
    }


    #endregion

    public override void OnRemove()
    {
        base.OnRemove();
        // Any edits to Board objects reached through these properties are persisted here, after
        // base.OnRemove has run.
        SaveLocalData();
    }

    public class Board
    {
		
		public int  levelId;//关卡编号
		public bool isShowPoint;  //是否显示点击引导点
		public bool isShowGuild;//是否显示引导
		public  int  isShowGuildPosition;//是否显示引导的位置
		public  float   playerSpeed;//玩家移动速度
		public  float   smooth;//相机跟随速度
		public  float  gameTime;//游戏时间
		public  int  timeLessNumber;//时间减到剩余多少时闪烁
		public  float   monsterDisTank;//怪物生成于坦克的距离
		public  float   bossDisPlayer;//boss生成于坦克的距离
		public  float   tankDisTank;//坦克之间的间距
		public   float   monsterAppearTime;//怪物生成的时间间隔
		public  int  monsterMaxNum;//最大怪物数量
		public  int   monsterSceneMaxNum;//场景内的最大怪物数量
		public  float   tankBlood;//坦克血量
		public   float   weaponPower;//武器威力每次攻击减少力
		public   float  weaponHeadPower;//导弹的额外攻击力
		public   int  weaponNum;//武器数量
		public   int meetNum;//碰撞的次数
		
		
		/// <summary>
		/// The per-kind arrays below come only from the file; nothing in this class checks that
		/// their lengths agree.
		/// </summary>
		public  int[] monsterKind;//那些怪物被坦克打死增加计数器个数
		public  int[] monsterKindBlood;//不同种类怪物的血量
		public  int[] monsterKindPower;//不同种类怪物的攻击力
		public   float[] monsterKindSpeed;//不同种类怪物的移动速度
		
		public float[] monsterPatrolDis;//巡逻范围
		public float[] monsterAttackOrEvadeSpeed;//攻击/逃跑时移动速度
		public float[] monsterAttackOrEvadeAniSpeed;//攻击/逃跑时动画播放速度

		
    }
}
