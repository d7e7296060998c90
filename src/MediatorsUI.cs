/// <summary>
/// UI的Mediator定义
/// </summary>
public class MediatorsUI
{
    /// <summary>
    /// 游戏管理器Mediator
    /// </summary>
    public const string GAMEMGR_MEDIATOR = "GAMEMGR_MEDIATOR";
    /// <summary>
    /// 加载界面Mediator
    /// </summary>
    public const string LOADING_MEDIATOR = "LOADING_MEDIATOR";
    /// <summary>
    /// 登录界面Mediator
    /// </summary>
    public const string LOGIN_MEDIATOR = "LOGIN_MEDIATOR";
    /// <summary>
    /// 大厅Mediator
    /// </summary>
    public const string HALL_MEDIATOR = "HALL_MEDIATOR";
    /// <summary>
    /// 选座Mediator
    /// </summary>
    public const string SCP_MEDIATOR = "SCP_MEDIATOR";
    /// <summary>
    /// 网络选座Mediator
    /// </summary>
    public const string NET_SCP_MEDIATOR = "NET_SCP_MEDIATOR";
    /// <summary>
    /// 联网战斗Mediator
    /// </summary>
    public const string CGM_MEDIATOR = "CGM_MEDIATOR";
    /// <summary>
    /// 联网战斗结算界面
    /// </summary>
    public const string FSCL_MEDIATOR = "FSCL_MEDIATOR";

    /// <summary>
    /// PF战斗界面
    /// </summary>
    public const string BATTLE_PF_MEDIATOR = "BATTLE_PF_MEDIATOR";
    /// <summary>
    /// OB界面
    /// </summary>
    public const string BATTLE_OB_MEDIATOR = "BATTLE_OB_MEDIATOR";
    /// <summary>
    /// 打气球界面
    /// </summary>
    public const string BATTLE_PLAY_BOTTLE_MEDIATOR = "BATTLE_PLAY_BOTTLE_MEDIATOR";
    /// <summary>
    /// FS界面
    /// </summary>
    public const string BATTLE_FS_MEDIATOR = "BATTLE_FS_MEDIATOR";
    /// <summary>
    /// LE战斗Mediator
    /// </summary>
    public const string BATTLE_LETTER_MEDIATOR = "BATTLE_LETTER_MEDIATOR";
    /// <summary>
    /// ID 成语Mediator
    /// </summary>
    public const string BATTLE_ID_MEDIATOR = "BATTLE_ID_MEDIATOR";

    /// <summary>
    /// 太空城堡
    /// </summary>
    public const string SPACEWORLD_MADIATOR = "SPACEWORLD_MADIATOR";
    /// <summary>
    /// 飞碟大战飞机界面
    /// </summary>
    public const string BATTLE_SHOOTBALLOON_MEDIATOR = "BATTLE_SHOOTBALLOON_MEDIATOR";
    /// <summary>
    /// 跳起来投篮界面
    /// </summary>
    public const string BASKETBALL_MEDIATOR = "BASKETBALL_MEDIATOR";
    /// <summary>
    /// 森罗万象打地鼠界面
    /// </summary>
    public const string MOLEATTACK_MEDIATOR = "MOLEATTACK_MEDIATOR";
    /// <summary>
    /// 亓巆赱セnowman界面
    /// </summary>
    public const string TURNBLOCK_MEDIATOR = "TURNBLOCK_MEDIATOR";
    /// <summary>
    /// 联盟界面
    /// </summary>
    public const string GUILD_MEDIATOR = "GUILD_MEDIATOR";
    /// <summary>
    /// 小狙击手与勇敢的团子
    /// </summary>
    public const string FRUITSHOOT_MEDIATOR = "FRUITSHOOT_MEDIATOR";
    /// <summary>
    /// 神枪手训练
    /// </summary>
    public const string SHOOT_PRACTICE_MEDIATOR = "SHOOT_PRACTICE_MEDIATOR";
    /// <summary>
    /// 蘑菇堡垒战
    /// </summary>
    public const string SHOOTMUSHROOM_MEDIATOR = "SHOOTMUSHROOM_MEDIATOR";
    /// <summary>
    /// 飞碟大战飞机
    /// </summary>
    public const string SPACESHOOTER_MEDIATOR = "SPACESHOOTER_MEDIATOR";
    /// <summary>
    /// 啾咪抓宠物
    /// </summary>
    public const string CATCH_ZOON_MEDIATOR = "CATCH_ZOON_MEDIATOR";
    /// <summary>
    /// 寻踪觅宝
    /// </summary>
    public const string STICK_PIN_MEDIATOR = "STICK_PIN_MEDIATOR";
    /// <summary>
    /// 环环相套（套圈圈）
    /// </summary>
    public const string RING_TOSS_MEDIATOR = "RING_TOSS_MEDIATOR";
    /// <summary>
    /// 狙击双倍金币
    /// </summary>
    public const string DOUBLE_GOLD_MEDIATOR = "DOUBLE_GOLD_MEDIATOR";
    /// <summary>
    /// 战斗界面：与王子的城堡之战
    /// </summary>
    public const string CASTLE_BATTLE_MEDIATOR = "CASTLE_BATTLE_MEDIATOR";
    /// <summary>
    /// 战斗界面：高尔夫球场
    /// </summary>
    public const string GOLF_PLAY_MEDIATOR = "GOLF_PLAY_MEDIATOR";
    /// <summary>
    /// 战斗界面：与冰雪的滑雪之旅
    /// </summary>
    public const string SKIING_ADVENTURE_MEDIATOR = "SKIING_ADVENTURE_MEDIATOR";
    /// <summary>
    /// 娱乐飞镖城
    /// </summary>
    public const string BATTLE_PLAY_DART_MEDIATOR = "BATTLE_PLAY_DART_MEDIATOR";
    /// <summary>
    /// 宝藏大作战
    /// </summary>
    public const string MEMORY_ROOM_MEDIATOR = "MEMORY_ROOM_MEDIATOR";
    /// <summary>
    /// 战斗界面：愤怒的小鸟
    /// </summary>
    public const string BATTLE_JUMP_BIRD_MEDIATOR = "BATTLE_JUMP_BIRD_MEDIATOR";
    /// <summary>
    /// 战斗界面：迷宫探险
    /// </summary>
    public const string BATTLE_OUT_OF_MAZE_MEDIATOR = "BATTLE_OUT_OF_MAZE_MEDIATOR";
    /// <summary>
    /// 战斗界面：特派员任务：守护南极
    /// </summary>
    public const string BATTLE_AGENT_TASK_MEDIATOR = "BATTLE_AGENT_TASK_MEDIATOR";
    /// <summary>
    /// 战斗界面：环保使者之极地挑战
    /// </summary>
    public const string POLAR_VEHICLE_MEDIATOR = "POLAR_VEHICLE_MEDIATOR";
    /// <summary>
    /// 战斗界面：危险的埋伏（河王国的博士）
    /// </summary>
    public const string DANGEROUS_AMBUSH_MEDIATOR = "DANGEROUS_AMBUSH_MEDIATOR";
    /// <summary>
    /// 战斗界面：警卫的清剿计划
    /// </summary>
    public const string ZOMBIE_ENCIRCLING_MEDIATOR = "ZOMBIE_ENCIRCLING_MEDIATOR";
    /// <summary>
    /// 挑战界面：与大壮的战斗
    /// </summary>
    public const string HUNTING_TITAN_MEDIATOR = "HUNTING_TITAN_MEDIATOR";
    /// <summary>
    /// 挑战界面：城市猎杀者
    /// </summary>
    public const string CITY_HUNTER_MEDIATOR = "CITY_HUNTER_MEDIATOR";
    /// <summary>
    /// 囧次元界面：疯王子的围剿
    /// </summary>
    public const string ISLAND_HUNTING_MEDIATOR = "ISLAND_HUNTING_MEDIATOR";
    /// <summary>
    /// 挑战界面1（外）
    /// </summary>
    public const string KILL_ORCS_MEDIATOR = "KILL_ORCS_MEDIATOR";
    /// <summary>
    /// 挑战界面2（外）
    /// </summary>
    public const string GUN_BATTLE_MEDIATOR = "GUN_BATTLE_MEDIATOR";
    /// <summary>
    /// 竞技场之王的考验
    /// </summary>
    public const string COLOSSEUM_KING_MEDIATOR = "COLOSSEUM_KING_MEDIATOR";
    /// <summary>
    /// 挑战界面3（外）
    /// </summary>
    public const string PRISON_BREAK_MEDIATOR = "PRISON_BREAK_MEDIATOR";
    /// <summary>
    /// 空中战斗
    /// </summary>
    public const string AERIALVEHICLE_MEDIATOR = "AERIALVEHICLE_MEDIATORS";

    /// <summary>
    /// 水果摊的颜色统计
    /// </summary>
    public const string COLORMATCHING_MEDIATOR = "COLORMATCHING_MEDIATOR";

    /// <summary>
    /// 并肩作战
    /// </summary>
    public const string BEARRUN_MEDIATOR = "BEARRUN_MEDIATOR";

    /// <summary>
    /// 菜市场买货
    /// </summary>
    public const string DO_ARITHMETIC_MEDIATOR = "DO_ARITHMETIC_MEDIATOR";

    /// <summary>
    /// 颜色大师
    /// </summary>
    public const string COLORMASTER_MEDIATOR = "COLORMASTER_MEDIATOR";
    /// <summary>
    /// 单词记忆训练
    /// </summary>
    public const string REMEMBERWORD_MEDIATOR = "REMEMBERWORD_MEDIATOR";
    /// <summary>
    /// 小宝的圣诞之旅
    /// </summary>
    public const string CHRISTMASGIFT_MEDIATOR = "CHRISTMASGIFT_MEDIATOR";
    /// <summary>
    /// 成语消消看
    /// </summary>
    public const string IDIOMELIMINATE_MEDIATOR = "IDIOMELIMINATE_MEDIATOR";

    /// <summary>
    /// 海岛钓鱼
    /// </summary>
    public const string OCEANFISHING_MEDIATOR = "OCEANFISHING_MEDIATOR";

    /// <summary>
    /// 坦克大战
    /// </summary>
    public const string TANK_BATTLE_MEDIATOR = "TANK_BATTLE_MEDIATOR";

    /// <summary>
    /// 灯谜营救
    /// </summary>
    public const string GUESSRIDDLE_MEDIATOR = "GUESSRIDDLE_MEDIATOR";

    /// <summary>
    /// 查办地狱案件
    /// </summary>
    public const string INFERNALAFFAIRS_MEDIATOR = "INFERNALAFFAIRS_MEDIATOR";
}
