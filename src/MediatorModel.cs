public class MediatorModel
{
    /// <summary>
    /// PlanFly模式界面Mediator
    /// </summary>
    public const string PLANE_FLY_MEDIATOR = "PLANE_FLY_MEDIATOR";

    /// <summary>
    /// 飞碟大战飞机
    /// </summary>
    public const string FLYING_SAUCER_MEDIATOR = "FLYING_SAUCER_MEDIATOR";
    /// <summary>
    /// 字母Paly
    /// LetterPlayMediator
    /// </summary>
    public const string LETTER_PLAY_MEDIATOR = "LETTER_PLAY_MEDIATOR";
    /// <summary>
    /// 成语Paly
    /// IdiomPlayMediator
    /// </summary>
    public const string IDIOM_PLAY_MEDIATOR = "IDIOM_PLAY_MEDIATOR";
    /// <summary>
    /// 打瓶子Paly
    /// </summary>
    public const string PLAY_BOTTLE_PLAY_MEDIATOR = "PLAY_BOTTLE_PLAY_MEDIATOR";

    /// <summary>
    /// 飞碟大战飞机Paly
    /// BooloonFlyMediator
    /// </summary>
    public const string BALLOON_FLY_MEDIATOR = "BALLOON_FLY_MEDIATOR";
    /// <summary>
    /// 跳起来打篮球
    /// </summary>
    public const string BASKETBALL_MEDIATOR = "BASKETBALL_MEDIATOR";
    /// <summary>
    /// 森罗万象打地鼠
    /// </summary>
    public const string MOLEATTACK_MEDIATOR = "MOLEATTACK_MEDIATOR";
    /// <summary>
    /// 森罗万象打地鼠-2 亓巆赱セnowman
    /// </summary>
    public const string TURNBLOCK_MEDIATOR = "TURNBLOCK_MEDIATOR";
    /// <summary>
    /// 小狙击手与勇敢的团子
    /// </summary>
    public const string FRUITSHOOT_MEDIATOR = "FRUITSHOOT_MEDIATOR";
    /// <summary>
    /// 神枪手训练
    /// </summary>
    public const string SHOOTPRACTICE_MEDIATOR = "SHOOTPRACTICE_MEDIATOR";
    /// <summary>
    /// 蘑菇堡垒战
    /// </summary>
    public const string SHOOTMUSHROOM_MEDIATOR = "SHOOTMUSHROOM_MEDIATOR";
    /// <summary>
    /// 飞碟大战飞机代理
    /// </summary>
    public const string SPACESHOOTTER_MEDIATOR = "SPACESHOOTER_MEDIATOR";
    /// <summary>
    /// 啾咪抓宠物
    /// </summary>
    public const string CATCHZOON_MEDIATOR = "CATCHZOON_MEDIATOR";
    /// <summary>
    /// 寻踪觅宝
    /// </summary>
    public const string STICKPIN_MEDIATOR = "STICKPIN_MEDIATOR";
    /// <summary>
    /// 环环相套（套圈圈）
    /// </summary>
    public const string RINGTOSS_MEDIATOR = "RINGTOSS_MEDIATOR";
    /// <summary>
    /// 狙击双倍金币
    /// </summary>
    public const string DOUBLEGOLD_MEDIATOR = "DOUBLEGOLD_MEDIATOR";
    /// <summary>
    /// 与王子的城堡之战
    /// </summary>
    public const string CASTLEBATTLE_MEDIATOR = "CASTLEBATTLE_MEDIATOR";
    /// <summary>
    /// 高尔夫球场
    /// </summary>
    public const string GOLFPLAY_MEDIATOR = "GOLFPLAY_MEDIATOR";
    /// <summary>
    /// 与冰雪的滑雪之旅
    /// </summary>
    public const string SKIINGADVENTURE_MEDIATOR = "SKIINGADVENTURE_MEDIATOR";
    /// <summary>
    /// 娱乐飞镖城
    /// </summary>
    public const string PLAYDART_MEDIATOR = "PLAYDART_MEDIATOR";
    /// <summary>
    /// 宝藏库大作战
    /// </summary>
    public const string MEMORYROOM_MEDIATOR = "MEMORYROOM_MEDIATOR";
    /// <summary>
    /// 愤怒的小鸟
    /// </summary>
    public const string JUMPBIRD_MEDIATOR = "JUMPBIRD_MEDIATOR";
    /// <summary>
    /// 迷宫探险
    /// </summary>
    public const string OUTOFMAZE_MEDIATOR = "OUTOFMAZE_MEDIATOR";
    /// <summary>
    /// 特派员任务：守护南极
    /// </summary>
    public const string AGENTTASK_MEDIATOR = "AGENTTASK_MEDIATOR";
    /// <summary>
    /// 环保使者之极地挑战
    /// </summary>
    public const string POLARVEHICLE_MEDIATOR = "POLARVEHICLE_MEDIATOR";
    /// <summary>
    /// 危险的埋伏（河王国的博士）
    /// </summary>
    public const string DANGEROUSAMBUSH_MEDIATOR = "DANGEROUSAMBUSH_MEDIATOR";
    /// <summary>
    /// 警卫的清剿计划
    /// </summary>
    public const string ZOMBIEENCIRCLING_MEDIATOR = "ZOMBIEENCIRCLING_MEDIATOR";
    /// <summary>
    /// 与大壮的战斗
    /// </summary>
    public const string HUNTINGTITAN_MEDIATOR = "HUNTINGTITAN_MEDIATOR";
    /// <summary>
    /// 城市猎杀者
    /// </summary>
    public const string CITYHUNTER_MEDIATOR = "CITYHUNTER_MEDIATOR";
    /// <summary>
    /// 疯王子的围剿
    /// </summary>
    public const string ISLANDHUNTING_MEDIATOR = "ISLANDHUNTING_MEDIATOR";
    /// <summary>
    /// 竞技场之王的考验
    /// </summary>
    public const string COLOSSEUMKING_MEDIATOR = "COLOSSEUMKING_MEDIATOR";
    /// <summary>
    /// 强化兽人之屠杀
    /// </summary>
    public const string KILLORCS_MEDIATOR = "KILLORCS_MEDIATOR";
    /// <summary>
    /// 枪神的挑战
    /// </summary>
    public const string GUNBATTLE_MEDIATOR = "GUNBATTLE_MEDIATOR";
    /// <summary>
    /// 腐级联空战
    /// </summary>
    public const string AERIALVEHICLE_MEDIATOR = "AERIALVEHICLE_MEDIATOR";
    /// <summary>
    /// 契卡丽暗堡越狱
    /// </summary>
    public const string PRISONBREAK_MEDIATOR = "PRISONBREAK_MEDIATOR";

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
    public const string DOARITHMETIC_MEDIATOR = "DOARITHMETIC_MEDIATOR";

    /// <summary>
    /// 颜色大师
    /// </summary>
    public const string COLORMASTER_MEDIATOR = "COLORMASTER_MEDIATOR";
    /// <summary>
    /// 单词记忆训练
    /// </summary>
    public const string REMEMBERROOM_MEDIATOR = "REMEMBERROOM_MEDIATOR";
    /// <summary>
    /// 成语消消
    /// </summary>
    public const string IDIOMELIMINATE_MEDIATOR = "IDIOMELIMINATE_MEDIATOR";
    /// <summary>
    /// 坦克大战
    /// </summary>
    public const string TANKBATTLE_MEDIATOR = "TANKBATTLE_MEDIATOR";

    /// <summary>
    /// 灯谜营救
    /// </summary>
    public const string GUESSRIDDLE_MEDIATOR = "GUESSRIDDLE_MEDIATOR";
}
