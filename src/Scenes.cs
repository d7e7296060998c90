/// <summary>
/// 定义场景名
/// </summary>
public class Scenes
{
    /// <summary>
    /// 开始场景
    /// </summary>
    public const string START = "Start";
    /// <summary>
    /// 登录场景
    /// </summary>
    public const string LOGIN = "Login";
    /// <summary>
    /// 大厅场景
    /// </summary>
    public const string HALL = "Hall";

    /// <summary>
    /// PF战斗场景
    /// </summary>
    public const string BATTLE_PF = "Battle_PF";
    /// <summary>
    /// FS战斗场景
    /// </summary>
    public const string BATTLE_FS = "Battle_FS";
    /// <summary>
    /// OB战斗场景
    /// </summary>
    public const string BATTLE_OB = "BATTLE_OB";
    /// <summary>
    /// 打气球场景
    /// </summary>
    public const string BATTLE_PLAY_BOTTLE = "Battle_PlayBottle";
    /// <summary>
    /// The doc summary above belongs to BATTLE_PLAY_BOTTLE, so this constant has no summary of its
    /// own. Every value in this class is a scene name. When you add or change one, copy the exact
    /// string already in use; do not rebuild it from the constant name, because names and values do
    /// not follow one pattern. Most values are "Battle_" followed by camel case, as with
    /// "Battle_ShootBalloon". BATTLE_OB, BATTLE_LE, BATTLE_ID and BATTLE_GUNBATTLE instead hold
    /// fully upper-case strings equal to their own names. COLOR_MASTER has no BATTLE_ prefix in its
    /// name, yet its value is "Battle_ColorMaster". Because these are const fields, C# copies the
    /// string into every caller at compile time. Code built against an older copy keeps the old
    /// text until it is rebuilt. The strings are compared as written, so a one-letter or case
    /// change yields a different name rather than the same scene.
    /// </summary>
    public const string BATTLE_SHOOT_BALLOON = "Battle_ShootBalloon";
    /// <summary>
    /// 战斗LE场景
    /// </summary>
    public const string BATTLE_LE = "BATTLE_LE";
    /// <summary>
    /// ID成语接龙场景
    /// </summary>
    public const string BATTLE_ID = "BATTLE_ID";
    /// <summary>
    /// 跳起来投篮场景
    /// </summary>
    public const string BATTLE_BASKETBALL = "Battle_Basketball";
    /// <summary>
    /// 囧次元：森罗万象打地鼠
    /// </summary>
    public const string BATTLE_MOLEATTACK = "Battle_MoleAttack";
    /// <summary>
    /// 囧次元：亓巆赱セnowman
    /// </summary>
    public const string BATTLE_TURNBLOCK = "Battle_TurnBlock";
    /// <summary>
    /// 囧次元：小狙击手与勇敢的团子
    /// </summary>
    public const string BATTLE_FRUITSHOOT = "Battle_FruitShoot";
    /// <summary>
    /// 囧次元：神枪手训练
    /// </summary>
    public const string BATTLE_SHOOTPRACTICE = "Battle_ShootPractice";
    /// <summary>
    /// 囧次元：蘑菇堡垒战
    /// </summary>
    public const string BATTLE_SHOOTMUSHROOM = "Battle_ShootMushroom";
    /// <summary>
    /// 囧次元：啾咪抓宠物
    /// </summary>
    public const string BATTLE_CATCHZOON = "Battle_CatchZoon";
    /// <summary>
    /// 囧次元：飞碟大战飞机
    /// </summary>
    public const string BATTLE_SPACESHOOTER = "Battle_SpaceShooter";
    /// <summary>
    /// 囧次元：寻踪觅宝训练
    /// </summary>
    public const string BATTLE_STICKPIN = "Battle_StickPin";
    /// <summary>
    /// 囧次元：环环相套的挑战
    /// </summary>
    public const string BATTLE_RINGTOSS = "Battle_RingToss";//(套圈圈)
    /// <summary>
    /// 囧次元：狙击双倍金币
    /// </summary>
    public const string BATTLE_DOUBLEGOLD = "Battle_DoubleGold";
    /// <summary>
    /// 囧次元：高尔夫球场
    /// </summary>
    public const string BATTLE_GOLFPLAY = "Battle_GolfPlay";
    /// <summary>
    /// 囧次元：与王子的城堡之战
    /// </summary>
    public const string BATTLE_CASTLEBATTLE = "Battle_CastleBattle";
    /// <summary>
    /// 囧次元：与冰雪的滑雪之旅
    /// </summary>
    public const string BATTLE_SKIINGADVENTURE = "Battle_SkiingAdventure";
    /// <summary>
    /// 囧次元：娱乐飞镖城
    /// </summary>
    public const string BATTLE_PLAYDART = "Battle_PlayDart";
    /// <summary>
    /// 记忆力：宝藏库大作战
    /// </summary>
    public const string BATTLE_MEMORYROOM = "Battle_MemoryRoom";
    /// <summary>
    /// 囧次元：愤怒的小鸟
    /// </summary>
    public const string BATTLE_JUMPBIRD = "Battle_JumpBird";
    /// <summary>
    /// 囧次元：迷宫探险
    /// </summary>
    public const string BATTLE_OUTOFMAZE = "Battle_OutOfMaze";
    /// <summary>
    /// 囧次元：特派员任务：守护南极
    /// </summary>
    public const string BATTLE_AGENTTASK = "Battle_AgentTask";
    /// <summary>
    /// 囧次元：环保使者之极地挑战
    /// </summary>
    public const string BATTLE_POLARVEHICLE = "Battle_PolarVehicle";
    /// <summary>
    /// 观察力：危险的埋伏（河王国的博士）
    /// </summary>
    public const string BATTLE_DANGEROUSAMBUSH = "Battle_DangerousAmbush";
    /// <summary>
    /// 反应力：警卫的清剿计划
    /// </summary>
    public const string BATTLE_ZOMBIEENCIRCLING = "Battle_ZombieEncircling";
    /// <summary>
    /// 挑战：与大壮的战斗
    /// </summary>
    public const string BATTLE_HUNTINGTITAN = "Battle_HuntingTitan";
    /// <summary>
    /// 挑战：城市猎杀者
    /// </summary>
    public const string BATTLE_CITYHUNTER = "Battle_CityHunter";
    /// <summary>
    /// 囧次元：疯王子的围剿
    /// </summary>
    public const string BATTLE_ISLANDHUNTING = "Battle_IslandHunting";
    /// <summary>
    /// 囧次元：枪神的挑战
    /// </summary>
    public const string BATTLE_GUNBATTLE = "BATTLE_GUNBATTLE";
    /// <summary>
    /// 囧次元：竞技场之王的考验
    /// </summary>
    public const string BATTLE_COLOSSEUMKING = "Battle_ColosseumKing";
    /// <summary>
    /// 囧次元：强化兽人之屠杀
    /// </summary>
    public const string BATTLE_KILLORCS = "Battle_KillOrcs";
    /// <summary>
    /// 囧次元：契卡丽暗堡越狱
    /// </summary>
    public const string BATTLE_PRISONBREAK = "Battle_PrisonBreak";
    /// <summary>
    /// 囧次元：腐级联空战
    /// </summary>
    public const string BATTLE_AERIALVEHICLE = "Battle_AerialVehicle";
    /// <summary>
    /// 观察力：水果摊的颜色统计
    /// </summary>
    public const string BATTLE_COLORMATCHING = "Battle_ColorMatching";
    /// <summary>
    /// 注意力：并肩作战
    /// </summary>
    public const string BATTLE_BEARRUN = "Battle_BearRun";
    /// <summary>
    /// 计算力：菜市场买货
    /// </summary>
    public const string BATTLE_DOARITHMETIC = "Battle_DoArithmetic";
    /// <summary>
    /// 反应力：颜色大师
    /// </summary>
    public const string COLOR_MASTER = "Battle_ColorMaster";
    /// <summary>
    /// 记忆力：单词记忆训练
    /// </summary>
    public const string BATTLE_REMEMBERWORD = "Battle_RememberWord";
    /// <summary>
    /// 组词：成语消除
    /// </summary>
    public const string BATTLE_IDIOMELIMINATE = "Battle_IdiomEliminate";
    /// <summary>
    /// 囧次元：小宝的圣诞之旅
    /// </summary>
    public const string BATTLE_CHRISTMASGIFT = "Battle_ChristmasGift";
    /// <summary>
    /// 囧次元：坦克大战
    /// </summary>
    public const string BATTLE_TANKBATTLE = "Battle_TankBattle";
    /// <summary>
    /// 囧次元：海岛钓鱼
    /// </summary>
    public const string BATTLE_OCEANFISHING = "Battle_OceanFishing";
    /// <summary>
    /// 思维力：灯谜营救
    /// </summary>
    public const string BATTLE_GUESSRIDDLE = "Battle_GuessRiddle";

    /// <summary>
    /// 囧次元：查办地狱案件
    /// </summary>
    public const string BATTLE_INFERNALAFFAIRS = "Battle_InfernalAffairs";//神秘老板
}
