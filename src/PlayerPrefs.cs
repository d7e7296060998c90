/*
 * Collects the string keys for locally saved data: settings switches, one-time flags, per-game
 * level progress, a high-score entry, turn-block slots and update notices. Every value matches its
 * field name, so saved data is tied to that exact text. Changing a value makes an entry saved
 * under the old string unreachable through that field, while renaming only the field keeps it.
 */
using UnityEngine;

//本地存储键名
public class PlayerPrefsKey 
{
    //本地游戏设置开关（VR效果）
    public const string VRBIATE_SWITCH = "VRBIATE_SWITCH";
    /// <summary>
    /// Each switch has its own key, so the settings are saved and read independently of one
    /// another.
    /// </summary>
    public const string VOICE_SWITCH = "VOICE_SWITCH";
    public const string HIGHT_FARME_SWITCH = "HIGHT_FARME_SWITCH";
    //本地只展示一次提示
    public const string TIPS_ONLY_SHOW = "TIPS_ONLY_SHOW";
    //第一次加载数据（记录植物详情页滑动上限）
    public const string FIRSTLOADDATA = "FIRSTLOADDATA";

    //玩家关卡进度
    public const string PLANE_FIGHTING_LEVEL = "PLANE_FIGHTING_LEVEL";
    /// <summary>
    /// Each game's progress has its own distinct key, so saving one game's level never overwrites
    /// another's.
    /// </summary>
    public const string ULTIMATE_FRISBEE_LEVEL = "ULTIMATE_FRISBEE_LEVEL";
    public const string DA_ZI_MU_LEVEL = "DA_ZI_MU_LEVEL";
    public const string DA_CHENG_YU_LEVEL = "DA_CHENG_YU_LEVEL";
    //玩家Vr体验区Game完成关卡进度
    public const string QIANG_TAN_DENG_LU_LEVEL = "QIANG_TAN_DENG_LU_LEVEL";
    /// <summary>
    /// Most progress keys end in _LU_LEVEL, so a key built as the game name plus _LU_LEVEL matches
    /// them (MOLEATTACK gives MOLEATTACK_LU_LEVEL); the first four progress keys end in _LEVEL
    /// alone and do not follow this pattern.
    /// </summary>
    public const string PLAY_BOTTLE_LU_LEVEL = "PLAY_BOTTLE_LU_LEVEL";
    public const string SHOOT_BALLOON_LU_LEVEL = "SHOOT_BALLOON_LU_LEVEL";
    public const string BASKETBALL_LU_LEVEL = "BASKETBALL_LU_LEVEL";
    public const string MOLEATTACK_LU_LEVEL = "MOLEATTACK_LU_LEVEL";
    public const string TURNBLOCK_LU_LEVEL = "TURNBLOCK_LU_LEVEL";
    //玩家VR星球英雄完成关卡进度
    public const string FRUITSHOOT_LU_LEVEL = "FRUITSHOOT_LU_LEVEL";
    public const string SHOOTPRACTICE_LU_LEVEL = "SHOOTPRACTICE_LU_LEVEL";
    public const string SHOOTMUSHROOM_LU_LEVEL = "SHOOTMUSHROOM_LU_LEVEL";
    public const string CATCHZOON_LU_LEVEL = "CATCHZOON_LU_LEVEL";
    public const string SPACESHOOTER_LU_LEVEL = "SPACESHOOTER_LU_LEVEL";
    public const string STICKPIN_LU_LEVEL = "STICKPIN_LU_LEVEL";
    public const string RINGTOSS_LU_LEVEL = "RINGTOSS_LU_LEVEL";
    public const string DOUBLEGOLD_LU_LEVEL = "DOUBLEGOLD_LU_LEVEL";
    public const string GOLFPLAY_LU_LEVEL = "GOLFPLAY_LU_LEVEL";
    public const string CASTLEBATTLE_LU_LEVEL = "CASTLEBATTLE_LU_LEVEL";
    public const string SKIINGADVENTURE_LU_LEVEL = "SKIINGADVENTURE_LU_LEVEL";
    public const string PLAYDART_LU_LEVEL = "PLAYDART_LU_LEVEL";
    public const string MEMORYROOM_LU_LEVEL = "MEMORYROOM_LU_LEVEL";
    public const string JUMPBIRD_LU_LEVEL = "JUMPBIRD_LU_LEVEL";
    public const string OUTOFMAZE_LU_LEVEL = "OUTOFMAZE_LU_LEVEL";
    public const string AGENTTASK_LU_LEVEL = "AGENTTASK_LU_LEVEL";
    public const string DANGEROUSAMBUSH_LU_LEVEL = "DANGEROUSAMBUSH_LU_LEVEL";
    public const string POLARVEHICLE_LU_LEVEL = "POLARVEHICLE_LU_LEVEL";
    public const string ZOMBIEENCIRCLING_LU_LEVEL = "ZOMBIEENCIRCLING_LU_LEVEL";
    public const string HUNTINGTITAN_LU_LEVEL = "HUNTINGTITAN_LU_LEVEL";
    public const string CITYHUNTER_LU_LEVEL = "CITYHUNTER_LU_LEVEL";
    public const string ISLANDHUNTING_LU_LEVEL = "ISLANDHUNTING_LU_LEVEL";
    public const string GUNBATTLE_LU_LEVEL = "GUNBATTLE_LU_LEVEL";
    public const string COLOSSEUMKING_LU_LEVEL = "COLOSSEUMKING_LU_LEVEL";
    public const string KILLORCS_LU_LEVEL = "KILLORCS_LU_LEVEL";
    //玩家PRO球员完成关卡进度
    public const string PRISONBREAK_LU_LEVEL = "PRISONBREAK_LU_LEVEL";
    public const string AERIALVEHICLE_LU_LEVEL = "AERIALVEHICLE_LU_LEVEL";
    public const string BEARRUN_LU_LEVEL = "BEARRUN_LU_LEVEL";
    public const string DOARITHMETIC_LU_LEVEL = "DOARITHMETIC_LU_LEVEL";
    public const string REMEMBERWARD_LU_LEVEL = "REMEMBERWARD_LU_LEVEL";
    public const string COLORMASTER_LU_LEVEL = "COLORMASTER_LU_LEVEL";
    public const string CHRISTMASGIFT_LU_LEVEL = "CHRISTMASGIFT_LU_LEVEL";
    public const string IDIOMELIMINATE_LU_LEVEL = "IDIOMELIMINATE_LU_LEVEL";
    public const string TANKBATTLE_LU_LEVEL = "TANKBATTLE_LU_LEVEL";
    public const string OCEANFISHING_LU_LEVEL = "OCEANFISHING_LU_LEVEL";
    //玩家喝彩职业完成的关卡进度
    public const string GUESSRIDDLE_LU_LEVEL = "GUESSRIDDLE_LU_LEVEL";
    //玩家Game最高通关信息
    public const string INFERNALAFFAIRS_HIGHTSCORE = "INFERNALAFFAIRS_HIGHTSCORE";
}
//优雅射箭——游戏进度指向
public class PlayerPrefsTurnBlockKey
{
    /// <summary>
    /// Six slots spelled out as words rather than digits, so a key cannot be formed by appending an
    /// index number.
    /// </summary>
    public const string TURNBLOCKONE = "TURNBLOCKONE";
    public const string TURNBLOCKTWO = "TURNBLOCKTWO";
    public const string TURNBLOCKTHREE = "TURNBLOCKTHREE";
    public const string TURNBLOCKFOUR = "TURNBLOCKFOUR";
    public const string TURNBLOCKFIVE = "TURNBLOCKFIVE";
    public const string TURNBLOCKSIX = "TURNBLOCKSIX";
}
//更新提示记录
public class PlayerPrefsUpdateKey
{
    /// <summary>
    /// Two separate keys for update notices, each read and written on its own.
    /// </summary>
    public const string UPDATESHOW = "UPDATESHOW";
    public const string UPDATENEWGAME = "UPDATENEWGAME";
}
