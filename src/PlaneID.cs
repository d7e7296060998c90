/*
 * Holds the string IDs for models, effects, bullets, sounds and prefabs, grouped into classes of
 * const fields, with one class per game or per kind of asset. Nothing in it runs: each const is a
 * compile-time literal that C# copies into every place that uses it, so callers end up comparing
 * or looking up these exact strings. Most values repeat their field name, but several do not, and
 * a few strings appear in more than one class. Changing a value changes the key callers use once
 * they are recompiled, while renaming only a field leaves the stored string as it was.
 */
using DG.Tweening;
using UnityEngine;

//飞机模型ID
public class PlaneID
{
    //1级
    public const string PLANE0 = "PLANE0";
    //2级
    public const string PLANE1 = "PLANE1";
    //3级
    public const string PLANE2 = "PLANE2";
    //4级
    public const string PLANE3 = "PLANE3";
    //5级
    public const string PLANE4 = "PLANE4";
    //6级
    public const string PLANE5 = "PLANE5";
}
//飞碟模型ID
public class FlyingSaucerID
{
    /// <summary>
    /// The only key in its class, and its value is the same text as the field name.
    /// </summary>
    public const string FSModel = "FSModel";
}
//气球模型ID
public class ShootBalloonID
{
    /// <summary>
    /// This balloon model key and the collider key below are separate strings that share one class,
    /// so each must be passed on its own.
    /// </summary>
    public const string BalloonModel = "BalloonModel";
    public const string UpCollider = "UpCollider";
}
//地鼠模型ID
public class MoleAttackID
{
    /// <summary>
    /// Eight model keys, numbered 01 to 08, with the two-digit suffix as part of the string, so any
    /// code that forms one from an index must zero-pad it: 3 becomes MoleModel03, not MoleModel3.
    /// </summary>
    public const string MoleModel01 = "MoleModel01";
    public const string MoleModel02 = "MoleModel02";
    public const string MoleModel03 = "MoleModel03";
    public const string MoleModel04 = "MoleModel04";
    public const string MoleModel05 = "MoleModel05";
    public const string MoleModel06 = "MoleModel06";
    public const string MoleModel07 = "MoleModel07";
    public const string MoleModel08 = "MoleModel08";
    /// <summary>
    /// The board and slingshot keys share the class with the numbered moles but fall outside the 01
    /// to 08 range, so a loop over the numbered keys never reaches them.
    /// </summary>
    public const string MoleBoard = "MoleBoard";
    public const string SlingShot = "SlingShot";
}
//水果射击——模型ID
public class FruitShootID
{
    /// <summary>
    /// Field names and values match exactly for Apple, Pear, Banana and Bomb, but not for the two
    /// multi-word fruits below.
    /// </summary>
    public const string Apple = "Apple";
    public const string Pear = "Pear";
    /// <summary>
    /// The value is Pineapple with a lowercase a, while the field is PineApple; C# string equality
    /// and the default Dictionary comparer are case-sensitive, so only the value's spelling
    /// matches.
    /// </summary>
    public const string PineApple = "Pineapple";
    /// <summary>
    /// Same pattern as above: the field is WaterMelon, but the value is Watermelon.
    /// </summary>
    public const string WaterMelon = "Watermelon";
    public const string Banana = "Banana";
    /// <summary>
    /// The one non-fruit key in the set, and the same string as Bomb in the mushroom class below.
    /// </summary>
    public const string Bomb = "Bomb";
}
//蘑菇射击——模型ID
public class ShootMushroomID
{
    /// <summary>
    /// Every value in this class equals the one with the same field in FruitShootID, six in all, so
    /// a string read at run time cannot show which of the two classes it came from; code that must
    /// tell the games apart has to keep them in separate lookups.
    /// </summary>
    public const string Apple = "Apple";
    public const string Pear = "Pear";
    /// <summary>
    /// Spelled as in FruitShootID: the values are Pineapple and Watermelon, while the field names
    /// are cased differently.
    /// </summary>
    public const string PineApple = "Pineapple";
    public const string WaterMelon = "Watermelon";
    public const string Banana = "Banana";
    public const string Bomb = "Bomb";
}
//太空大战——模型ID
public class SpaceShipID
{
    /// <summary>
    /// None of these values repeats its field name, and callers match the value text, so SHIP01
    /// must be looked up as FEIJI1.
    /// </summary>
    public const string SHIP01 = "FEIJI1";
    public const string SHIP02 = "FEIJI2";
    public const string SHIP03 = "FEIJI3";
    /// <summary>
    /// The four numbered ships keep their digit in both field and value, with SHIP04 holding
    /// FEIJI4, so for 1 to 4 the value can be formed from the number.
    /// </summary>
    public const string SHIP04 = "FEIJI4";
    /// <summary>
    /// The pattern stops here: SHIP05 holds a string with no digit, so code that builds keys from a
    /// number only reaches the first four ships.
    /// </summary>
    public const string SHIP05 = "feidie";
    /// <summary>
    /// This value and the two after it share no text with their field names, and they mix lowercase
    /// and capitalised spellings, so each has to be used exactly as written.
    /// </summary>
    public const string SHIPBOSS = "feichuan";
    public const string SHIPGAIN = "Blood";
    public const string SHIPWEAPON = "Weapon";
}
//落叶特效类ID
public class LeafID
{
    /// <summary>
    /// Four keys numbered 1 to 4 without zero padding, unlike the two-digit mole keys, so an index
    /// of 3 gives LEAF3.
    /// </summary>
    public const string LEAF1 = "LEAF1";
    public const string LEAF2 = "LEAF2";
    public const string LEAF3 = "LEAF3";
    public const string LEAF4 = "LEAF4";
}
//成语消除类Idiom_ID
public class IdiomID
{
    /// <summary>
    /// Four colour variants, with the colour carried only by the text after IDIOM_; each value is
    /// distinct.
    /// </summary>
    public const string IDIOM_BLUE = "IDIOM_BLUE";
    public const string IDIOM_RED = "IDIOM_RED";
    public const string IDIOM_GREEN = "IDIOM_GREEN";
    public const string IDIOM_PURPLE = "IDIOM_PURPLE";
}
/// <summary>
/// Holds a single key, and its value matches the field name.
/// </summary>
public class LetterMistake
{
    public const string LETTER_MISTAKE = "LETTER_MISTAKE";
}
/// <summary>
/// Two keys for a right and a mistaken answer, kept in their own class apart from IdiomID's colour
/// keys.
/// </summary>
public class IdiomTips
{
    public const string IDRIGHT = "IDRIGHT";
    public const string IDMISTAKE = "IDMISTAKE";
}
//特效ID集
public class EffectID
{
    /// <summary>
    /// Every value in this class matches its field name, so the field name and the lookup text are
    /// interchangeable here.
    /// </summary>
    public const string FLAT_SCREEN = "FLAT_SCREEN";
    public const string BBOOM = "BBOOM";
    public const string FSBOMB = "FSBOMB";
    public const string HITLEAF = "HITLEAF";
    public const string LIGHTWEAPHONMISSING = "LIGHTWEAPHONMISSING";
    public const string HEAVYWEAPHONMISSING = "HEAVYWEAPHONMISSING";

    /// <summary>
    /// Impact and emitter keys come in pairs for the pistol and the machine gun; there is no
    /// HEAVYEMITTER key, and the third emitter key is MORTAREMITTER.
    /// </summary>
    public const string PISTOLIMPACT = "PISTOLIMPACT";
    public const string MACHINEGUNIMPACT = "MACHINEGUNIMPACT";
    public const string HEAVYIMPACT = "HEAVYIMPACT";
    /// <summary>
    /// A separate key from HEAVYIMPACT, not a variant made at run time: nothing in this class adds
    /// the suffix, so code choosing between the two must pass the full string.
    /// </summary>
    public const string HEAVYIMPACT_NOT_DESTORY = "HEAVYIMPACT_NOT_DESTORY";
    public const string PISTOLEMITTER = "PISTOLEMITTER";
    public const string MACHINEGUNEMITTER = "MACHINEGUNEMITTER";
    public const string MORTAREMITTER = "MORTAREMITTER";
    public const string MOLEHAPPY = "MOLEHAPPY";
    public const string MOLESTUN = "MOLESTUN";
    /// <summary>
    /// The same string as AudioID.FRUITBOOM; the two stay distinct only while each is used in its
    /// own lookup.
    /// </summary>
    public const string FRUITBOOM = "FRUITBOOM";
    public const string WMBOOM = "WMBOOM";
    public const string PICKUPSTAR = "PICKUPSTAR";
    public const string PICKUPSKULL = "PICKUPSKULL";
    public const string SHIPBOMB = "SHIPBOMB";
    public const string RINGBOMB = "RINGBOMB";
    public const string BLOODSQUIRT = "BLOODSQUIRT";
    public const string BULLETHIT = "BULLETHIT";
    public const string GETBUFF = "GETBUFF";
}
//子弹模型ID
public class BulletID
{
    /// <summary>
    /// Most bullet values are uppercase text equal to the field name.
    /// </summary>
    public const string S_BULLET = "S_BULLET";
    public const string S_BULLET_BULE = "S_BULLET_BULE";
    public const string B_BULLET = "B_BULLET";
    public const string MISSILE_BULLET = "MISSILE_BULLET";
    public const string NUT_BULLET = "NUT_BULLET";
    public const string COMMON_BULLET = "COMMON_BULLET";
    /// <summary>
    /// The exception: SS_BULLET holds SSBullet, mixed-case and without the underscore, so a lookup
    /// using the field name's text would miss it.
    /// </summary>
    public const string SS_BULLET = "SSBullet";
    public const string SA_BULLET = "SA_BULLET";
    public const string REAL_BULLET = "REAL_BULLET";
}
//全局Audio实体ID
public class AudioID
{
    //搜素蓝牙界面BGM
    public const string BG_SEARCH_BLUETOOTH = "BG_SEARCH_BLUETOOTH"; 
    //连接蓝牙界面占位bg
    public const string UI_BLUETOOTHSUCCLL = "UI_BLUETOOTHSUCCLL"; 
    //大厅背景
    public const string BG_HALL = "BG_HALL";
    //点击按钮
    public const string UI_TOUCHBTN = "UI_TOUCHBTN";
    //点击开始按钮
    public const string UI_STARTGAMEBTN = "UI_STARTGAMEBTN";
    //飞机大战背景
    public const string BG_PLANEFIGHTING = "BG_PLANEFIGHTING";
    //电闪烁音效
    public const string FX_BBOOM = "FX_BBOOM";
    //篝火音效
    public const string FX_MFIRE = "FX_MFIRE";
    //人群聊天嘈杂空闲音效
    public const string FX_PEOPLETALKING = "FX_PEOPLETALKING";
    //飞碟BGM音效
    public const string BG_ONBOARD = "BG_ONBOARD";
    //飞碟胜利(最后一波结束且未失败）
    public const string OB_VIRTORY = "OB_VIRTORY";
    //飞碟失败(玩家血量清空）
    public const string OB_DEFEATED = "OB_DEFEATED";
    //飞碟武器装填音效
    public const string OB_WEAPONATTACK = "OB_WEAPONATTACK";
    //玩家8发射手枪
    public const string OB_PISTOLSHOOT = "OB_PISTOLSHOOT";
    //玩家10发射机枪
    public const string OB_MACHINESHOOT = "OB_MACHINESHOOT";
    //玩家15发射炮弹
    public const string OB_ARTILLERYSHOOT = "OB_ARTILLERYSHOOT";
    //玩家超级炮弹
    public const string OB_MISSILESHOOT = "OB_MISSILESHOOT";
    //玩家切换武器
    public const string OB_CHANGEWEAPON = "OB_CHANGEWEAPON";
    //玩家重型武器－换弹
    public const string OB_HEAVYWEAPONCHANGECLIP = "OB_HEAVYWEAPONCHANGECLIP";
    //玩家轻机枪－换弹
    public const string OB_LIGHTWEAPONCHANGECLIP = "OB_LIGHTWEAPONCHANGECLIP";
    //火烧火烧背景
    public const string FS_FIRE = "FS_FIRE";
    //火烧火烧中火烧区域bg
    public const string FS_BOMB = "FS_BOMB";
    //火烧火烧中飞机射爆弹
    public const string FS_SHOOT = "FS_SHOOT";
    //火烧火烧背景留白
    public const string FS_BG = "FS_BG";
    //树叶传情背景
    public const string LE_FIRE = "LE_FIRE";
    //树叶传情特效
    public const string LE_BOMB = "LE_BOMB";
    //树叶传情留白bg
    public const string LE_BG = "LE_BG";
    //成语接龙bg
    public const string ID_BG = "ID_BG";
    //成语接龙爆炸
    public const string ID_FIRE = "ID_FIRE";
    //成语接龙错误点击
    public const string ID_HIT = "ID_HIT";
    //成语匹配成功
    public const string ID_RIGHT = "ID_RIGHT";
    //成语匹配失败
    public const string ID_WRONG = "ID_WRONG";
    //彩虹投篮游戏球刚入场
    public const string BASKETBALLCOMEIN = "BASKETBALLCOMEIN";
    //彩虹投篮背景
    public const string BASKETBALL_BG = "BASKETBALL_BG";
    //彩虹投篮球碰框
    public const string BASKETBALL_HITBOARD = "BASKETBALL_HITBOARD";
    //彩虹投篮球碰篮筐
    public const string BASKETBALL_HITFRAME = "BASKETBALL_HITFRAME";
    //彩虹投篮球撞击地面
    public const string BASKETBALL_HITFLOOR = "BASKETBALL_HITFLOOR";
    //彩虹投篮中球碰篮网
    public const string BASKETBALL_NET = "BASKETBALL_NET";
    //掷瓶子游戏背景
    public const string BG_PLAYBOTTLE = "BG_PLAYBOTTLE";
    //掷瓶子游戏掷球
    public const string PB_BALLTHROW = "PB_BALLTHROW";
    //掷瓶子游戏击中瓶子
    public const string PB_BOTTLECRASH = "PB_BOTTLECRASH";
    //掷瓶子游戏瓶子倒下
    public const string PB_BOTTLEFALL = "PB_BOTTLEFALL";
    //射气球背景
    public const string SHOOTBALLOON_BG = "SHOOTBALLOON_BG";
    //射气球爆炸
    public const string BALLOON_BOOM = "BALLOON_BOOM";
    //优雅射箭游戏背景
    public const string TURNBLOCK_BG = "TURNBLOCK_BG";
    //优雅射箭游戏击中
    public const string TURNBLOCK_HIT = "TURNBLOCK_HIT";
    //打地鼠游戏背景
    public const string MOLEATTACK_BG = "MOLEATTACK_BG";
    //地鼠正确任务击中
    public const string CORRECT_HIT = "CORRECT_HIT";
    //地鼠错误任务击中
    public const string INCORRECT_HIT = "INCORRECT_HIT";
    //地鼠中开局任务完成进度条已满－弹弓
    public const string SLINGSHOT = "SLINGSHOT";
    //水果射击游戏背景
    public const string FRUITSHOOT_BG = "FRUITSHOOT_BG";
    //水果射击游戏击中特效
    public const string FRUITBOOM = "FRUITBOOM";
    //水果射击游戏击中炸弹效果
    public const string BOMBBOOM = "BOMBBOOM";
    //Qtang射击游戏背景bgm
    public const string FRUITSHOOTQQTANG_BG = "FRUITSHOOTQQTANG_BG";
    //射击练习背景
    public const string PRACTICE_BG = "PRACTICE_BG";
    //射击练习游戏击中正确特效
    public const string RIGHT_PRACTICE_HIT = "RIGHT_PRACTICE_HIT";
    //射击练习游戏击中错误特效
    public const string ERROR_PRACTICE_HIT = "ERROR_PRACTICE_HIT";
    //拍蘑菇游戏背景
    public const string SHOOTMUSHROOM_BG = "SHOOTMUSHROOM_BG";
    //To星球套圈圈游戏背景
    public const string STICKPIN_BG = "STICKPIN_BG";
    //To星球套圈圈游戏轮盘着火背景
    public const string STIC_FIRE = "STIC_FIRE";
    //太空大战游戏背景
    public const string SPACESHOOTER_BG = "SPACESHOOTER_BG";
    //太空大战BOSS登场游戏背景
    public const string SPACESHOOTERBOSS_BG = "SPACESHOOTERBOSS_BG";
    //太空大战BOSS清场音效
    public const string SSCLEAR = "SSCLEAR";
    //太空大战BOSS发射炮弹音效
    public const string SSBOSSBOMB = "SSBOSSBOMB";
    //太空大战敌机自毁时炸弹爆炸音效
    public const string SSENEMYBOMB = "SSENEMYBOMB_BG";
    //太空大战敌机发射子弹音效
    public const string SSENEMYSHOT = "SSENEMYSHOT";
    //太空大战玩家机发射子弹音效
    public const string SSPLAYERSHOT = "SSPLAYERSHOT";
    //太空大战玩家获得防护盾音效
    public const string SSPROTECTSHELD = "SSPROTECTSHELD";

    //火圈胜利背景
    public const string RINGTOSS_BG = "RINGTOSS_BG";
    //火圈火燃烧
    public const string RINGFIRE_FIRE = "RINGFIRE_FIRE";
    //火圈圈子满时背景
    public const string RINGTOSS_OK = "RINGTOSS_OK";
    //双金币背景
    public const string DOUBLEGOLDBG = "DOUBLEGOLDBG";
    //双金币击中
    public const string DBGOLDHIT = "DBGOLDHIT";
    //攻城大战背景
    public const string CASTLEBATTLEBG = "CASTLEBATTLEBG";
    //攻城大战击中敌人音效
    public const string WEAPONHIT = "WEAPONHIT";
    //攻城大战发射武器中间循环
    public const string WEAPONTHROW = "WEAPONTHROW";
    //攻城大战切换武器音效
    public const string CHANGEWEAPON = "CHANGEWEAPON";
    //激情高尔夫背景
    public const string GOLFPLAY_BG = "GOLFPLAY_BG";
    //激情高尔夫挥杆进洞
    public const string GOLFPLAY_GO = "GOLFPLAY_GO";

    //滑雪大冒险发射炸弹
    public const string SKIING_SHOOT = "SKIING_SHOOT";
    //滑雪大冒险撞击障碍物
    public const string SKIING_HITOBSTACLE = "SKIING_HITOBSTACLE";
    //滑雪大冒险击中大树
    public const string SKIING_SHOOTTREE = "SKIING_SHOOTTREE";
    //滑雪大冒险击中雪人
    public const string SKIING_SHOOTSNOWMAN = "SKIING_SHOOTSNOWMAN";
    //飞镖对战背景
    public const string PLAYDART_BG = "PLAYDART_BG";
    //飞镖爆炸音效
    public const string PLAYDART_GO = "PLAYDART_GO";
    //飞镖星球射飞镖音效
    public const string PLAYDART_ON = "PLAYDART_ON";
    //跃动小鸟背景
    public const string JUMPBIRD_BG = "JUMPBIRD_BG";
    //跃动小鸟击中星球
    public const string JUMPBIRD_STAR = "JUMPBIRD_STAR";
    //跃动小鸟修改星盘音效
    public const string JUMPBIRD_CIRCLE = "JUMPBIRD_CIRCLE";
    //跃动小鸟跳动音效
    public const string JUMPBIRD_JUMP = "JUMPBIRD_JUMP";
    //记忆大通关背景
    public const string MEMORYROOM_BG = "MEMORYROOM_BG";

    //特工任务背景
    public const string AGENTTASK_BG = "AGENTTASK_BG";
    //竞技斗士背景
    public const string COLOSSEUMKING_BG = "COLOSSEUMKING_BG";
    //僵尸迷宫背景
    public const string OUTOFMAZE_BG = "OUTOFMAZE_BG";
    //僵尸迷宫幽灵攻击音效
    public const string GHOST_EFFECT = "GHOST_EFFECT";
    //危之伏背景
    public const string DANGEROUSAMBUSH_BG = "DANGEROUSAMBUSH_BG";
    //危之伏炸弹爆炸音效
    public const string DANGEROUSAMBUSH_BOMB = "DANGEROUSAMBUSH_BOMB";
    //危之伏机枪撞击金属音效
    public const string DANGEROUSAMBUSH_METALHIT = "DANGEROUSAMBUSH_METALHIT";
    //太空大战撞击金属音效
    public const string SPACESHOOTER_METALHIT = "SPACESHOOTER_METALHIT";
    //北极冒险背景
    public const string POLARVEHICLE_BG = "POLARVEHICLE_BG";
    //北极商店购买完成
    public const string BUYPOLAR = "BUYPOLAR";
    //北极子弹扳机
    public const string POLARBULLETTRIGGER = "POLARBULLETTRIGGER";
    //北极商店打开音效
    public const string POLAROPENSTORE = "POLAROPENSTORE";
    //北极子弹发射
    public const string POLARSHOOTBULLET = "POLARSHOOTBULLET";
    //北极获得金币
    public const string POLARGETGOLD = "POLARGETGOLD";
    //北极子弹攻击到怪物
    public const string POLARSHOOTMONSTER = "POLARSHOOTMONSTER";
    //进击的抢手背景(重型机器)、
    public const string HUNTINGTITAN_BG = "HUNTINGTITAN_BG";
    //进击的抢手石头崩裂
    public const string HUNTINGTHROWSTONE = "HUNTINGTHROWSTONE";
    //进击的抢手跳跃开始音效
    public const string JUMPAUDIO = "JUMPAUDIO";
    //进击的抢手蹲下音效
    public const string CROUCHAUDIO = "CROUCHAUDIO";
    //危岛抢滩背景
    public const string ISLANDHUNTING_BG = "ISLANDHUNTING_BG";
    //危岛抢滩集狼死亡音效
    public const string WALFDEAD_BG = "WALFDEAD_BG";
    //危岛抢滩动物死亡
    public const string ANIMALDEAD_BG = "ANIMALDEAD_BG";
    //危岛抢滩获得动物音效
    public const string GETMEET_BG = "GETMEET_BG";
    //危岛抢滩角色受伤
    public const string PLAYERHURT_BG = "PLAYERHURT_BG";
    //惊涛狼吼音效
    public const string WALFATTACK_EFFECT = "WALFATTACK_EFFECT";
    //夺命抢王敌人受伤
    public const string ENEMYHURT = "ENEMYHURT";
    //夺命抢王玩家受伤音效
    public const string PLAYERHURT = "PLAYERHURT";
    //火葬场背景切换武器音效
    public const string CK_SHOOT = "CK_SHOOT";
    //火葬场背景切换一种火葬场工具成功
    public const string CK_MASI = "CK_MASI";
    //火葬场下沉马桶刷成功
    public const string CK_HUIDAO = "CK_HUIDAO";
    //火葬场获取武器buff
    public const string CK_GETBUFF = "CK_GETBUFF";
    //终极BOSS出场音效
    public const string BOSSROAR = "BOSSROAR";
    //升级飞升动画
    public const string LEVELUP = "LEVELUP";
    //兽人逆袭消灭兽人音效
    public const string ORCSCONVERSELY = "ORCSCONVERSELY";
    //兽人逆袭背景
    public const string KILLORCS_BG = "KILLORCS_BG";
    //越狱背景
    public const string PRISONBREAK_BG = "PRISONBREAK_BG";
    //越狱开门音效
    public const string PB_DOOROPEN = "PB_DOOROPEN";
    //获得武器
    public const string PB_GETEQUIPMENT = "PB_GETEQUIPMENT";
    //颜色喵喵背景
    public const string COLORMATCHING_BG = "COLORMATCHING_BG";
    //做加法野背景
    public const string DOARITHMETIC_BG = "DOARITHMETIC_BG";
    //做加法野奖励
    public const string DOARITHWRIAT_GREAT = "DOARITHWRIAT_GREAT";
    //做加法野错误
    public const string DOARITHWRIAT_WRONG = "DOARITHWRIAT_WRONG";
    //记单词limitTimes>15秒音效
    public const string DOARITHWRIAT_TIME = "DOARITHWRIAT_TIME";
    //做加单词背景
    public const string REMEMBERWORD_BG = "REMEMBERWORD_BG";
    //记单词进度升满时
    public const string REMEMBERWORDREWARD_BG = "REMEMBERWORDREWARD_BG";
    //记单词奖励特效
    public const string REWARD_EFFECT = "REWARD_EFFECT";
    //颜色大师背景
    public const string COLORMASTER_BG = "COLORMASTER_BG";
    //圣诞送礼背景
    public const string CHRISTMASGIFT_BG = "CHRISTMASGIFT_BG";
    //圣诞送礼命中
    public const string CS_HIT = "CS_HIT";
    //圣诞送礼进度条满时
    public const string CS_FULL = "CS_FULL";
    //深海捕鱼背景音乐
    public const string OCEANFISHING_BG = "OCEANFISHING_BG";
    //深海捕鱼渔网获得积分
    public const string OF_GETSCORE = "OF_GETSCORE";
    //深海捕鱼枪发射子弹
    public const string OF_SHOT = "OF_SHOT";
    //深海捕鱼鱼获得金币
    public const string OF_COIN = "OF_COIN";
    //深海捕鱼渔网打开
    public const string OF_OPENNET = "OF_OPENNET";
    //深海捕鱼渔网击中获得积分
    public const string SUPER_PUNCH = "SUPER_PUNCH";
    //体验游戏胜利
    public const string TIP_VICTORY = "TIP_VICTORY";
    //体验游戏失败
    public const string TIP_DEFEATED = "TIP_DEFEATED";
}
//其他
public class OtherPrefab_PF
{
    //飞机大战中自动路径点bg
    public const string FLY_ROAD_POINT = "FLY_ROAD_POINT";
}
//火烧火烧
public class FSRoadPrefeb
{
    //远行号路径点
    public const string FS_ROAD_POINTS = "FS_ROAD_POINTS";
}
//树叶传情prefab
public class LESPPrefab
{
    //树叶配置树叶
    public const string LEAF_SPointes = "LEAF_SPointes";
}
//成语消除类
public class IDSPPrefab
{
    //成语id
    public const string BORDER_SPOINTES = "BORDER_SPOINTES";
}
