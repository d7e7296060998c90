/*
 * Carries the settings for one dialog (layout type, game type, texts, sprites and four button
 * callbacks) that DialogView applies when assigned to its VO property. Each construction calls
 * GameMgr's language lookup in the field initializers and FilesManager's sprite lookup in the
 * constructor, so both must be usable before a DialogVO is created.
 */
using UnityEngine;
using UnityEngine.Events;

public class DialogVO {
    /// <summary>
    /// Picks DialogView's layout: ALERT shows only the I-know button, CONFIRM shows confirm and
    /// cancel, and any other value shows the help panel with no buttons.
    /// </summary>
    public enum DialogType
    {
        ALERT,              //警告类型
        CONFIRM,            //确认类型
        HELP                //帮助
    }

    /// <summary>
    /// DialogView styles only Common and Help; every other value leaves the backgrounds with the
    /// sprites and colors they already had.
    /// </summary>
    public enum DialogGameType{
        Common,
        Help,
        PlaneFighting,
        UltimateFrisbee,
        QiangTanDengLu,
        PlayBottle,
        ShootBalloon,
        Basketball,
        MoleAttack,
        TurnBlock,
        ShootPractice,
        ShootMushroom,
        StickPin,
        SpaceShooter,
        RingToss,
        DoubleGold,
        CastleBattle,
        GolfPlay,
        SkiingAdventure,
        PlayDart,
        MemoryRoom,
        JumpBird,
        OutOfMaze,
        AgentTask,
        DangerousAmbush,
        PolarVehicle,
        HuntingTitan,
        CityHunter,
        IslandHunting,
        ColosseumKing
    }

    public DialogType dialogType = DialogType.ALERT;                    //提示框样式

    public DialogGameType dialogGameType = DialogGameType.Common;       //游戏类型

    public string title = GameMgr.Instance.GetLanguage("title");        //标题

    public string content = GameMgr.Instance.GetLanguage("dialogContent");             //文本内容

    public string showAgainKey = "showAgainKey";                        //再次显示标记

    public bool showDontShowAgain = false;                              //显示再次显示按钮

    public Sprite dialogBgVo;                                           //弹框背景 

    public Sprite dialogStrBgVo;                                        //内容背景

    public Sprite dialogOutFrameVo;                                     //弹框外框

    public Sprite ConfirmBtnImg;                                        //确定按钮背景

    public Sprite CancelBtnImg;                                         //取消按钮背景

    public Sprite IKnowBtnImg;                                          //已知按钮背景

    /// <summary>
    /// Callbacks default to empty actions rather than null, so DialogView can hand any of them to
    /// HideUI without a null check.
    /// </summary>
    public UnityAction confirmCallBack = new UnityAction(() => { });    //确认回调

    public UnityAction cancelCallBack = new UnityAction(() => { });     //取消回调

    public UnityAction iKnowCallBack = new UnityAction(() => { });      //已知回调

    public UnityAction closeCallBack = new UnityAction(() => { });      //退出回调

    public string confirmBtnStr = GameMgr.Instance.GetLanguage("btnYesStr");    //确定字符串

    public string cancelBtnStr = GameMgr.Instance.GetLanguage("btnNoStr");      //取消字符串

    public string iKnowBtnStr = GameMgr.Instance.GetLanguage("btnKnowStr");     //已知字符串

    /// <summary>
    /// Field initializers run before this body; values given in an object initializer are applied
    /// after it and override these sprites.
    /// </summary>
    public DialogVO()
    {
        dialogBgVo = FilesManager.Instance.GetFile<Sprite>("DIALOG_BG");
        dialogStrBgVo = FilesManager.Instance.GetFile<Sprite>("DIALOG_STR_BG");
        dialogOutFrameVo = FilesManager.Instance.GetFile<Sprite>("DIALOG_OUT_FRAME1");
        ConfirmBtnImg = FilesManager.Instance.GetFile<Sprite>("DIALOG_CONFIRMBTN");
        CancelBtnImg = FilesManager.Instance.GetFile<Sprite>("DIALOG_CANCELBTN");
        IKnowBtnImg = FilesManager.Instance.GetFile<Sprite>("DIALOG_IKNOWBTN");
    }

}
