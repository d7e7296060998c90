/// <summary>
/// Proxy定义
/// </summary>
public class Proxys
{
    /// <summary>
    /// 大厅Proxy
    /// </summary>
    public const string HALL_PROXY = "HALL_PROXY";

    /// <summary>
    /// PF战斗Proxy
    /// </summary>
    public const string PF_PROXY = "PF_PROXY";
    /// <summary>
    /// OB战斗Proxy
    /// </summary>
    public const string OB_PROXY = "OB_PROXY";
    /// <summary>
    /// FS战斗代理
    /// </summary>
    public const string FS_PROXY = "FS_PROXY";
    /// <summary>
    /// LE战斗代理
    /// </summary>
    public const string LETTER_PROXY = "LETTER_PROXY";
    /// <summary>
    /// ID成语Proxy
    /// </summary>
    public const string ID_PROXY = "ID_PROXY";
    /// <summary>
    /// FS战斗AI代理
    /// </summary>
    public const string AI_PROXY = "AI_PROXY";
    /// <summary>
    /// 联网战斗代理
    /// </summary>
    public const string BoProxy = "BoProxy";

    /// <summary>
    /// 飞碟大战飞机代理
    /// </summary>
    public const string SHOOTBALLOON_PROXY = "SHOOTBALLOON_PROXY";
    /// <summary>
    /// 跳起来投篮代理
    /// </summary>
    public const string BASKETBALL_PROXY = "BASKETBALL_PROXY";
    /// <summary>
    /// 森罗万象打地鼠代理
    /// </summary>
    public const string MOLEATTACK_PROXY = "MOLEATTACK_PROXY";
    /// <summary>
    /// 亓巆赱セnowman代理
    /// </summary>
    public const string TURNBLOCK_PROXY = "TURNBLOCK_PROXY";
    /// <summary>
    /// 小狙击手与勇敢的团子
    /// </summary>
    public const string FRUITSHOOT_PROXY = "FRUITSHOOT_PROXY";
    /// <summary>
    /// 联盟代理
    /// </summary>
    public const string GUILD_PROXY = "GUILD_PROXY";
    /// <summary>
    /// 神枪手训练
    /// </summary>
    public const string SHOOTPRACTICE_PROXY = "SHOOTPRACTICE_PROXY";
    /// <summary>
    /// 蘑菇堡垒战
    /// </summary>
    public const string SHOOTMUSHROOM_PROXY = "SHOOTMUSHROOM_PROXY";

    /// <summary>
    /// 飞碟大战飞机代理
    /// </summary>
    public const string SPACESHOOTER_PROXY = "SPACESHOOTER_PROXY";
    /// <summary>
    /// 啾咪抓宠物代理
    /// </summary>
    public const string CATCHZOON_PROXY = "CATCHZOON_PROXY";
    /// <summary>
    /// 寻踪觅宝代理
    /// </summary>
    public const string STICKPIN_PROXY = "STICKPIN_PROXY";
    /// <summary>
    /// 环环相套（套圈圈）
    /// </summary>
    public const string RINGTOSS_PROXY = "RINGTOSS_PROXY";
    /// <summary>
    /// 狙击双倍金币
    /// </summary>
    public const string DOUBLEGOLD_PROXY = "DOUBLEGOLD_PROXY";
    /// <summary>
    /// 高尔夫球场
    /// </summary>
    public const string GOLFPLAY_PROXY = "GOLFPLAY_PROXY";
    /// <summary>
    /// 与冰雪的滑雪之旅
    /// </summary>
    public const string SKIINGADVENTURE_PROXY = "SKIINGADVENTURE_PROXY";
    /// <summary>
    /// 与王子的城堡之战
    /// </summary>
    public const string CASTLEBATTLE_PROXY = "CASTLEBATTLE_PROXY";
    /// <summary>
    /// 娱乐飞镖城
    /// </summary>
    public const string PLAYDART_PROXY = "PLAYDART_PROXY";
    /// <summary>
    /// 愤怒的小鸟
    /// </summary>
    public const string JUMPBIRD_PROXY = "JUMPBIRD_PROXY";
    /// <summary>
    /// 宝藏库大作战
    /// </summary>
    public const string MEMORYROOM_PROXY = "MEMORYROOM_PROXY";
    /// <summary>
    /// 迷宫探险
    /// </summary>
    public const string OUTOFMAZE_PROXY = "OUTOFMAZE_PROXY";
    /// <summary>
    /// 特派员任务：守护南极
    /// </summary>
    public const string AGENTTASK_PROXY = "AGENTTASK_PROXY";
    /// <summary>
    /// 环保使者之极地挑战
    /// </summary>
    public const string POLARVEHICLE_PROXY = "POLARVEHICLE_PROXY";
    /// <summary>
    /// 危险的埋伏（河王国的博士）
    /// </summary>
    public const string DANGEROUSAMBUSH_PROXY = "DANGEROUSAMBUSH_PROXY";
    /// <summary>
    /// 警卫的清剿计划
    /// </summary>
    public const string ZOMBIEENCIRCLING_PROXY = "ZOMBIEENCIRCLING_PROXY";
    /// <summary>
    /// 与大壮战斗
    /// </summary>
    public const string HUNTINGTITAN_PROXY = "HUNTINGTITAN_PROXY";
    /// <summary>
    /// 城市猎杀者
    /// </summary>
    public const string CITYHUNTER_PROXY = "CITYHUNTER_PROXY";
    /// <summary>
    /// 疯王子的围剿
    /// </summary>
    public const string ISLANDHUNTING_PROXY = "ISLANDHUNTING_PROXY";
    /// <summary>
    /// 枪神的挑战
    /// </summary>
    public const string GUNBATTLE_PROXY = "GUNBATTLE_PROXY";
    /// <summary>
    /// 竞技场之王的考验
    /// </summary>
    public const string COLOSSEUMKING_PROXY = "COLOSSEUMKING_PROXY";
    /// <summary>
    /// 强化兽人之屠杀
    /// </summary>
    public const string KILLORCS_PROXY = "KILLORCS_PROXY";
    /// <summary>
    /// 契卡丽暗堡越狱
    /// </summary>
    public const string PRISONBREAK_PROXY = "PRISONBREAK_PROXY";
    /// <summary>
    /// 腐级联空战
    /// </summary>
    public const string AERIALVEHICLE_PROXY = "AERIALVEHICLE_PROXY";

    /// <summary>
    /// 水果摊的颜色统计
    /// </summary>
    public const string COLORMATCHING_PROXY = "COLORMATCHING_PROXY";

    /// <summary>
    /// 并肩作战
    /// </summary>
    public const string BEARRUN_PROXY = "BEARRUN_PROXY";

    /// <summary>
    /// 菜市场买货
    /// </summary>
    public const string DOARITHMETIC_PROXY = "DOARITHMETIC_PROXY";
    /// <summary>
    /// 颜色大师
    /// </summary>
    public const string COLORMASTER_PROXY = "COLORMASTER_PROXY";
    /// <summary>
    /// 单词记忆训练
    /// </summary>
    public const string REMEMBERWORD_PROXY = "REMEMBERWORD_PROXY";
    /// <summary>
    /// 小宝的圣诞之旅
    /// </summary>
    public const string CHRISTMASGIFT_PROXY = "CHRISTMASGIFT_PROXY";
    /// <summary>
    /// 成语消消
    /// </summary>
    public const string IDIOMELIMINATE_PROXY = "IDIOMELIMINATE_PROXY";
    /// <summary>
    /// 海岛钓鱼
    /// </summary>
    public const string OCEANFISHING_PROXY = "OCEANFISHING_PROXY";
    /// <summary>
    /// 坦克大战
    /// </summary>
    public const string TANKBATTLE_PROXY = "TANKBATTLE_PROXY";
    /// <summary>
    /// 灯谜营救
    /// </summary>
    public const string GUESSRIDDLE_PROXY = "GUESSRIDDLE_PROXY";

    /// <summary>
    /// 查办地狱案件
    /// </summary>
    public const string INFERNALAFFAIRS_PROXY = "INFERNALAFFAIRS_PROXY";//神秘老板

    /// <summary>
    /// 语言
    /// </summary>
    public const string LANGUAGE_PROXY = "LANGUAGE_PROXY";
    /// <summary>
    /// 加载
    /// </summary>
    public const string LOADING_PROXY = "LOADING_PROXY";
}
