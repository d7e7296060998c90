/// <summary>
/// Notification constant.
/// </summary>
public class NotificationConstant
{
    /// <summary>
    /// Every constant in this class holds a string equal to its own field name, so writing the
    /// field or the same literal gives equal strings. Because these are const fields, C# copies
    /// their values into each referencing assembly at compile time, so changing a value means
    /// rebuilding those callers as well.
    /// </summary>
    public const string INIT_GAME = "INIT_GAME";
    public const string EXIT_GAME = "EXIT_GAME";
    public const string CANEL_DIALOG = "CANEL_DIALOG";

    /// <summary>
    /// CONNECT_DEVICES_SUCCESSFULLY_INTOGAME begins with the text of CONNECT_DEVICES_SUCCESSFULLY,
    /// so an exact equality check keeps the two keys apart while a prefix check would treat the
    /// longer one as matching the shorter.
    /// </summary>
    public const string CONNECT_DEVICES_SUCCESSFULLY = "CONNECT_DEVICES_SUCCESSFULLY";
    public const string NETWORK_SUCCESSFULLY = "NETWORK_SUCCESSFULLY";
    public const string NETWORK_FAIL = "NETWORK_FAIL";
    public const string CONNECT_DEVICES_SUCCESSFULLY_INTOGAME = "CONNECT_DEVICES_SUCCESSFULLY_INTOGAME";

    public const string CHOSE_GAME_HALL = "CHOSE_GAME_HALL";
    //飞机大战
    public const string CREATE_PLANE = "CREATE_PLANE";
    /// <summary>
    /// Follows the CREATE_/DESTROY_ naming used again below for flying saucers, leaves, idioms,
    /// balloons and moles; each name is a separate full string, so a create key never equals its
    /// destroy key.
    /// </summary>
    public const string DESTROY_PLANE = "DESTROY_PLANE";
    public const string MODIFY_LEVEL_TEXT = "MODIFY_LEVEL_TEXT";
    public const string MODIFY_HP_VALUE = "MODIFY_HP_VALUE";
    public const string MODIFY_SCORE_VALUE = "MODIFY_SCORE_VALUE";
    public const string SHOWTIPS = "SHOWTIPS";
    public const string SHOWENEMYPLANE_HP = "SHOWENEMYPLANE_HP";
    //飞碟游戏
    public const string CREATE_FLYINGSAUCER = "CREATE_FLYINGSAUCER";
    public const string DESTROY_FLYINGSAUCER = "DESTROY_FLYINGSAUCER";
    /// <summary>
    /// FSGAMEOVER and the GAMEOVER key declared later are different strings, so exact comparison
    /// never confuses them even though one ends with the other.
    /// </summary>
    public const string FSGAMEOVER = "FSGAMEOVER";
    public const string CHANGE_TARGET_NUM = "CHANGE_TARGET_NUM";
    public const string CHANGE_SURPLUS_NUM = "CHANGE_SURPLUS_NUM";
    public const string CHANGE_BULLET_NUM = "CHANGE_BULLET_NUM";
    public const string CHANGE_DOWN_NUM = "CHANGE_DOWN_NUM";
    public const string FSTIPS = "FSTIPS";

    //叶子飘落
    public const string LETTER_TIPS = "LETTER_TIPS";
    public const string DESTROY_LEAF = "DESTROY_LEAF";
    public const string CREATE_LEAF = "CREATE_LEAF";
    //成语阅兵
    public const string CREATE_IDIOM = "CREATE_IDIOM";
    public const string DESTROY_IDIOM = "DESTROY_IDIOM";
    public const string IDIOM_TIPS = "IDIOM_TIPS";


    //按键
    //开火键
    public const string TRIGGER_PRESSED = "TRIGGER_PRESSED";
    /// <summary>
    /// TRIGGER_UP and TRIGGER_PRESSED_UP, declared in the released-key block, are different
    /// strings, so code matching one does not match the other.
    /// </summary>
    public const string TRIGGER_UP = "TRIGGER_UP";
    //X 增加按 换弹
    public const string KEY_UP = "KEY_UP";

    //鼠标
    public const string ON_CHANGE_BULLET = "ON_CHANGE_BULLET";
    /// <summary>
    /// The released-key block further down holds an entry made by appending _UP to each of these
    /// names, for example ON_LEFT becomes ON_LEFT_UP.
    /// </summary>
    public const string ON_CHANGE_VIEW = "ON_CHANGE_VIEW";
    public const string ON_UP = "ON_UP";
    public const string ON_DOWN = "ON_DOWN";
    public const string ON_LEFT = "ON_LEFT";
    public const string ON_RIGHT = "ON_RIGHT";

    /// <summary>
    /// The released-key block spells the entries for this group as ON_UPB_UP, ON_DOWNB_UP and so
    /// on, so appending _UP to ON_UP_B would give a string that is not declared in this class.
    /// </summary>
    public const string ON_UP_B = "ON_UP_B";
    public const string ON_DOWN_B = "ON_DOWN_B";
    public const string ON_LEFT_B = "ON_LEFT_B";
    public const string ON_RIGHT_B = "ON_RIGHT_B";

    /// <summary>
    /// Each of these three keys has a released form with an _UP suffix, declared at the end of the
    /// released-key block.
    /// </summary>
    public const string ON_JUMP = "ON_JUMP";
    public const string ON_SQUAT = "ON_SQUAT";
    public const string CHANGE_WEAPON = "CHANGE_WEAPON";

    //已经松开的按键
    //开火键
    public const string TRIGGER_PRESSED_UP = "TRIGGER_PRESSED_UP";
    //X 增加按 换弹
    public const string ON_CHANGE_BULLET_UP = "ON_CHANGE_BULLET_UP";
    //鼠标
    public const string ON_CHANGE_VIEW_UP = "ON_CHANGE_VIEW_UP";
    /// <summary>
    /// ON_LEFT_UP in this block is the released form of ON_LEFT; it is a different string from
    /// ON_LEFT_UP_DOWN and ON_LEFT_UP_UP below, because equality compares whole strings and not
    /// shared text.
    /// </summary>
    public const string ON_UP_UP = "ON_UP_UP";
    public const string ON_DOWN_UP = "ON_DOWN_UP";
    public const string ON_LEFT_UP = "ON_LEFT_UP";
    public const string ON_RIGHT_UP = "ON_RIGHT_UP";

    public const string ON_UPB_UP = "ON_UPB_UP";
    public const string ON_DOWNB_UP = "ON_DOWNB_UP";
    public const string ON_LEFTB_UP = "ON_LEFTB_UP";
    public const string ON_RIGHTB_UP = "ON_RIGHTB_UP";

    public const string ON_JUMP_UP = "ON_JUMP_UP";
    public const string ON_SQUAT_UP = "ON_SQUAT_UP";
    public const string CHANGE_WEAPON_UP = "CHANGE_WEAPON_UP";


    /*召唤波次
    招唤终止
    小兵后撤
    小兵出现
    */
    public const string ON_LEFT_UP_DOWN = "ON_LEFT_UP_DOWN";
    /// <summary>
    /// The left-side keys come as _DOWN and _UP pairs for the upper and lower positions.
    /// ON_LEFT_UP_UP ends with the same text as ON_UP_UP but does not equal it.
    /// </summary>
    public const string ON_LEFT_UP_UP = "ON_LEFT_UP_UP";
    public const string ON_LEFT_UNDER_DOWN = "ON_LEFT_UNDER_DOWN";
    public const string ON_LEFT_UNDER_UP = "ON_LEFT_UNDER_UP";

    /// <summary>
    /// The right side follows the left, with the same four suffixes after ON_RIGHT.
    /// </summary>
    public const string ON_RIGHT_UP_DOWN = "ON_RIGHT_UP_DOWN";
    public const string ON_RIGHT_UP_UP = "ON_RIGHT_UP_UP";
    public const string ON_RIGHT_UNDER_DOWN = "ON_RIGHT_UNDER_DOWN";
    public const string ON_RIGHT_UNDER_UP = "ON_RIGHT_UNDER_UP";

    /// <summary>
    /// 移动平台相关
    /// </summary>
    public const string CREATENEMYMAN = "CREATENEMYMAN";
    public const string RESOURCEMANAGERPUSHOBJ = "RESOURCEMANAGERPUSHOBJ";
    public const string PLAYERGTEHURT = "PLAYERGTEHURT";
    public const string GETSCORE = "GETSCORE";
    //九版干筷子
    public const string BOTTLEFLOW = "BOTTLEFLOW"; //摄像头动画通知
    public const string DESTROY_BALLOON = "DESTROY_BALLOON";
    public const string CREATE_BALLOON = "CREATE_BALLOON";
    //下一回合
    public const string NEXT_ROUND = "NEXT_ROUND";
    public const string BASKETBALLCOMEIN = "BASKETBALLCOMEIN";
    public const string SPAWN_MOLE = "SPAWN_MOLE";
    public const string DESTROY_MOLE = "DESTROY_MOLE";
    public const string DESTROY_FRUIT = "DESTROY_FRUIT";
    public const string DESTROY_BULLET = "DESTROY_BULLET";
    public const string TURNBLOCK = "TURNBLOCK";
    //十版工会战：
    //升级
    public const string Guild_OK = "Guild_OK";
    /// <summary>
    /// These two keys mix cases, and the default C# string comparison is case-sensitive, so
    /// "GUILD_OK" would not match Guild_OK.
    /// </summary>
    public const string Guild_CLOSE = "Guild_CLOSE";
    //动画插针
    public const string PIN_STICK = "PIN_STICK";
    public const string PIN_PIN = "PIN_PIN";
    //消除金币
    public const string DESTROY_GOLD = "DESTROY_GOLD";
    public const string SPAWN_GOLD = "SPAWN_GOLD";
    //显示分数面板
    public const string SHOW_SCORE = "SHOW_SCORE";

    //九版套圈
    public const string RINGTOSS = "RINGTOSS";
    public const string RINGDISAPPEAR = "RINGDISAPPEAR";

    //加载完成
    public const string LOADINGCOMPELETE = "LOADINGCOMPELETE";

    //九版高尔夫
    public const string GOLFPLAYGETSCORE = "GOLFPLAYGETSCORE";
    public const string GOLFBALLDISAPPEAR = "GOLFBALLDISAPPEAR";
    public const string GOLFBALLFLYBOTTON = "GOLFBALLFLYBOTTON";

    //九版飞镖接飞镖
    public const string DART_KNOCK = "DART_KNOCK";
    public const string DART_DISAPPEAR = "DART_DISAPPEAR";

    /// <summary>
    /// TURN_CORRECT and DESTROY_ENEMY sit outside any commented group but are used the same way as
    /// the keys around them, as plain string constants.
    /// </summary>
    public const string TURN_CORRECT = "TURN_CORRECT";
    public const string DESTROY_ENEMY = "DESTROY_ENEMY";

    //小鸟引路：
    public const string BIRDFLOOR = "BIRDFLOOR";

    //无人机大战:
    public const string CROSSCIRCLE = "CROSSCIRCLE";

    //原神弓箭：
    public const string GHOSTARROW = "GHOSTARROW";

    //遥控坦克通知
    public const string BE_DEFEAT = "BE_DEFEAT";
    public const string BE_VICTORY = "BE_VICTORY";
    public const string CAMERA_TRACK = "CAMERA_TRACK";
    public const string KILL = "KILL";
    public const string SHOW_HP = "SHOW_HP";

    /// <summary>
    /// This group has no heading comment. Names such as SHOOT_ON and SHOOT_ON_FLOOR share a prefix,
    /// so only exact comparison tells them apart.
    /// </summary>
    public const string ADD_OBJECT = "ADD_OBJECT";
    public const string GET_END = "GET_END";
    public const string SHOOT_ON = "SHOOT_ON";
    public const string SHOOT_ON_FLOOR = "SHOOT_ON_FLOOR";
    public const string ATTACK_TANK = "ATTACK_TANK";
    public const string SHOP_TRIGGER = "SHOP_TRIGGER";
    public const string GOLD_EFFECT = "GOLD_EFFECT";
    public const string CALL_BACK = "CALL_BACK";
    public const string GUN_NUM = "GUN_NUM";
    public const string FIREPOINT = "FIREPOINT";


    public const string ON_GATEWAY = "ON_GATEWAY";
    public const string MINUS_BULLET = "MINUS_BULLET";
    public const string PLAYER_DEAD = "PLAYER_DEAD";
    public const string GET_KEY = "GET_KEY";
    public const string CONTENT_OVER = "CONTENT_OVER";
    public const string MEET_APPEAR = "MEET_APPEAR";
    public const string MEET_ON = "MEET_ON";
    public const string STRIKE = "STRIKE";
    public const string SHOW_BUFF = "SHOW_BUFF";
    //6版吃鸡枪战
    public const string CREATEROOM = "CREATEROOM";
    /// <summary>
    /// GAMEOVER here is not the same key as FSGAMEOVER in the flying-saucer group.
    /// </summary>
    public const string GAMEOVER = "GAMEOVER";
    public const string GUNBATTLEREFRESHTIME = "GUNBATTLEREFRESHTIME";
    public const string GUNBATTLEREFREPLAYERTIME = "GUNBATTLEREFREPLAYERTIME";
    public const string GUNCURRENTBLOOD = "GUNCURRENTBLOOD";
    public const string GUNSKILLPEOPLE = "GUNSKILLPEOPLE";
    public const string GUNSKILLPEOPLESTR = "GUNSKILLPEOPLESTR";

    public const string GUNLINEPEOPLE = "GUNLINEPEOPLE";
    public const string GUNBATTLCLOSEVIEW = "GUNBATTLCLOSEVIEW";
    //5
    public const string LEVEL_UP = "LEVEL_UP";
    public const string SHOW_EXP = "SHOW_EXP";
    public const string GET_EQUIPMENT = "GET_EQUIPMENT";
    public const string GET_GUN = "GET_GUN";

    //8
    public const string GET_STAR = "GET_STAR";
    public const string IN_EDGE = "IN_EDGE";
    public const string TRANSITION_OVER = "TRANSITION_OVER";

    //2版杜阿里求生
    //广播
    public const string DOARIMONSTER_DEAD = "DOARIMONSTER_DEAD";
    /// <summary>
    /// The lowercase r appears in both the field name and its value. A key typed with an uppercase
    /// R would not compare equal.
    /// </summary>
    public const string DOARIMONSTER_SHOOTrIGHT = "DOARIMONSTER_SHOOTrIGHT";

    //1版萌动记忆
    public const string REMEMBERWORDEFFECT = "REMEMBERWORDEFFECT";
    public const string ROB_DONE = "ROB_DONE";
    public const string ADD_RICHPASSER = "ADD_RICHPASSER";
    public const string ASK_ROB = "ASK_ROB";

    //7版坦克大战
    public const string TANKBATTLE_GETSCORE = "TANKBATTLE_GETSCORE";
    /// <summary>
    /// The TANKBATTLE_ prefix keeps TANKBATTLE_GETSCORE distinct from GETSCORE and
    /// GOLFPLAYGETSCORE, which would otherwise read alike.
    /// </summary>
    public const string TANKBATTLE_PLUSBLOOD = "TANKBATTLE_PLUSBLOOD";
    public const string TANKBATTLE_BLOODFLY = "TANKBATTLE_BLOODFLY";
    public const string TANKBATTLE_BACKOK = "TANKBATTLE_BACKOK";
    
    /// <summary>
    /// Declared last and outside any commented group, and follows the same rule that the value
    /// equals the name.
    /// </summary>
    public const string GUESSRIDDLERECYCLE = "GUESSRIDDLERECYCLE";
}
