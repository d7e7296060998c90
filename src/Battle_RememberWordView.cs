/*
 * Builds the memorize-word battle screen from a prefab. OnRegister names the prefab and fetches
 * the proxy. OnInit finds every control by hierarchy path, sets localized labels and, last of all,
 * registers Battle_RememberWordMediator. One popup, diaLogView, serves two uses: an exit question
 * opened by ShowBack and closed by Hideback, and a victory or defeat result shown by ShowTips.
 * Both uses share its scale, its active state and the isHiding flag. Both open the popup the same
 * way: they scale it from zero up past full size and back to full size, and only then enable its
 * buttons.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 记忆单词战斗界面视图类
/// </summary>
public class Battle_RememberWordView : UIView
{
    private Button backBtn;                               // 返回大厅按钮
    private Text levelText;                                // 关卡等级

    private GameObject[] star = new GameObject[3];        // 星星
    private GameObject firePointImage;                    // 炮台图片

    private Text arithmeticNameStr;                        // 分

    private Text arithmeticNumStr;                           // 成绩

    private Text highScoreStr;                             // 高分

    private Text highScoreStrNumStr;                       // 高分分数

    private Text _wordStr;                                  // 题目

    private Transform fireTarget;                       // 炮台信标,取自AR相机中的炮台信标
    private GameObject _starTimeObj;                     // 星星和沙漏对象。
    private Image _timeImg;                              // 时间Image组件
    private Image _timeFishImg;                          // 时间鱼的位置。
    private Image _LionImg;                              // 灵 全局只有技能按钮用到，_LionImg代指狮子坐下角已经放技能的样子
    private Text getScore;                               // 玩家得分

    private Color colorNormal = Color.white;              // 白色

    private Vector3 normalScale = Vector3.one;            // 大小为1的三维向量

    private Color colorAlpha = new Color(0f, 0f, 0f, 0f); // 透明色

    private Transform diaLogView;                           // 对话框面板
    private bool isHiding;                                  // true while Hideback shrinks the dialog

    private GameObject diaLogViewLayer;                     // 对话框面板扉页

    private Button confirmBtn;                              // 确认按钮

    private Button cancelBtn;                               // 取消按钮

    private Button vicBtn;                                 // 胜利按钮(点击此按钮时只能有关闭功能)

    private Button defBtn;                                 // 失败按钮(点击此按钮时只能有关闭功能)

    private Button mTrigger;                               // 灵按钮

    private Text dialogTittle;                             // 对话框的标题

    private Text dialogContent;                            // 对话框的内容

    private Text btnConfirm;                               // 是否退出确定按钮内容

    private Text btnCanel;                                 // 是否退出取消按钮内容

    private Text nowScoreTipStr;                           // 本次成绩提示语

    private Text highScoreTipStr;                          // 历史最高分提示语

    private Transform dialogVicDefObj;                      // 父节点

    private GameObject dialogVicObj;                       // 对话框通关面板

    private GameObject dialogDefObj;                       // 对话框失败面板

    private GameObject diaBackDecorate;                     // 对话框返回修饰节点

    private GameObject diaDecVicDecorate;                   // 对话框通失败修饰节点

    private Image tipsVictoryTextImg;                      // 通关提示Img节点

    private Image tipsDefeatedTextImg;                     // 失败提示Img节点

    private GameObject[] dialogStar = new GameObject[3];  // 对话框中的星星

    private RememberWordProxy _proxy;                     // 记忆单词proxy

    /// <summary>
    /// These read-only accessors hand the controls found in OnInit to other classes. They return
    /// null until OnInit has run.
    /// </summary>
    public Button BackBtn { get { return backBtn; } }

    public Button ConfirmBtn { get { return confirmBtn; } }

    public Button CancelBtn { get { return cancelBtn; } }

    public Button VicBtn { get { return vicBtn; } }

    public Button DefBtn { get { return defBtn; } }

    public Button Trigger { get { return mTrigger; } }

    public int LevelText
    {
        get
        {
            // Convert.ToInt32 throws FormatException if the label holds anything but an integer
            // string, and it returns 0 for null text.
            return System.Convert.ToInt32(levelText.text);
        }

        set
        {
            levelText.text = value.ToString();
        }
    }

    /// <summary>
    /// If a setter replaces the reference, ShowTip and the other methods work on the new Image from
    /// then on, because they read the backing field.
    /// </summary>
    public Image TipsVictoryTextImg
    {
        get
        {
            return tipsVictoryTextImg;
        }

        set
        {
            tipsVictoryTextImg = value;
        }
    }

    public Image TipsDefeatedTextImg
    {
        get
        {
            return tipsDefeatedTextImg;
        }

        set
        {
            tipsDefeatedTextImg = value;
        }
    }

    public Image TimeImg
    {
        get
        {
            return _timeImg;
        }

        set
        {
            _timeImg = value;
        }
    }

    public Image TimeFishImg
    {
        get
        {
            return _timeFishImg;
        }

        set
        {
            _timeFishImg = value;
        }
    }

    public Image LionImg { get { return _LionImg; } set { _LionImg = value; } }


    public Text NowScoreTipStr { get { return nowScoreTipStr; } set { nowScoreTipStr = value; } }

    public Text HighScoreTipStr { get { return highScoreTipStr; } set { highScoreTipStr = value; } }

    public GameObject FirePointImage { get { return firePointImage; } }

    public GameObject[] Star { get { return star; } }

    public Transform FireTarget { get { return fireTarget; } }

    public Transform DialogVicDefObj { get { return dialogVicDefObj; } }

    public GameObject DialogVicObj { get { return dialogVicObj; } }

    public GameObject DialogDefObj { get { return dialogDefObj; } }

    public GameObject[] DialogStar { get { return dialogStar; } }

    public GameObject StarTimeObj { get { return _starTimeObj; } }

    public GameObject DiaBackDecorate { get { return diaBackDecorate; } }

    public GameObject DiaDecVicDecorate { get { return diaDecVicDecorate; } }

    public Text ArithmeticNameStr { get { return arithmeticNameStr; } set { arithmeticNameStr = value; } }

    public Text ArithmeticNumStr { get { return arithmeticNumStr; } set { arithmeticNumStr = value; } }

    public Text HighScoreStr { get { return highScoreStr; } set { highScoreStr = value; } }

    public Text HighScoreStrNumStr { get { return highScoreStrNumStr; } set { highScoreStrNumStr = value; } }

    public Text WordStr { get { return _wordStr; } set { _wordStr = value; } }

    public Text GetScore { get { return getScore; } set { getScore = value; } }

    /// <summary>
    /// 界面和中介初始化前调用
    /// </summary>
    /// <param name="viewType">声明的窗口名称</param>
    /// <param name="type">窗口类型</param>
    public override void OnRegister(UIViewType viewType, UIType type)
    {
        // The base registration runs first, and only then is the prefab chosen by its Resources
        // path.
        base.OnRegister(viewType, type);
        // Resources.Load returns null if no asset exists at this path under a Resources folder.
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/RememberWord/RememberWordView");
        // The proxy is looked up by name. The as cast leaves _proxy null if the object found is
        // not a RememberWordProxy, and ShowTip reads its Star and IsTAS.
        _proxy = Facadex.Instance.RetrieveProxy("REMEMBERWORD_PROXY") as RememberWordProxy;
    }

    /// <summary>
    /// 页面初始化
    /// </summary>
    public override void OnInit()
    {
        // The base call runs before any lookup below, because every lookup walks down from
        // viewRoot.
        base.OnInit();

        // Every path string must match the prefab's hierarchy. Transform.Find returns null for a
        // missing path, so the GetComponent or .gameObject call after it throws
        // NullReferenceException.
        _starTimeObj = viewRoot.transform.Find("Middle/StarTime").gameObject;
        backBtn = viewRoot.transform.Find("BackHall_Button").GetComponent<Button>();                            // 返回大厅按钮
        levelText = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text").GetComponent<Text>();             // 屏幕上显示的关卡等级文本
        firePointImage = viewRoot.transform.Find("FirePoint").gameObject;                                           // 炮台图片
        arithmeticNameStr = viewRoot.transform.Find("Right/ArithmeticName").GetComponent<Text>();
        // Each label text comes from a GameMgr language key and is set once here, not again when
        // the language changes.
        arithmeticNameStr.text = GameMgr.instance.GetLanguage("ScoreStr");
        arithmeticNumStr = viewRoot.transform.Find("Right/ArithmeticName/ArithmeticNumStr").GetComponent<Text>();
        highScoreStr = viewRoot.transform.Find("Right/HighScore").GetComponent<Text>();
        highScoreStr.text = GameMgr.instance.GetLanguage("HighScoreStr");
        highScoreStrNumStr = viewRoot.transform.Find("Right/HighScore/HighScoreStr").GetComponent<Text>();
        _wordStr = viewRoot.transform.Find("Right/Word/WordStr").GetComponent<Text>();
        _timeImg = viewRoot.transform.Find("Middle/StarTime/StartTimeImg").GetComponent<Image>();
        _timeFishImg = viewRoot.transform.Find("Middle/StarTime/StartTimeFish").GetComponent<Image>();
        // _LionImg holds only the LionUp image under the lion button.
        _LionImg = viewRoot.transform.Find("Right/LionBotton/LionUp").GetComponent<Image>();
        getScore = viewRoot.transform.Find("Middle/Score/GetScore").GetComponent<Text>();

        // 添加相机中的炮台信标
        fireTarget = UIManager.Instance.ARCamera.transform.Find("FirePoint");

        // The star array has exactly three slots, one for each star background on the left panel.
        star[0] = viewRoot.transform.Find("Left/Start/StartBg1/Start1").gameObject;                   // 魔法星星一
        star[1] = viewRoot.transform.Find("Left/Start/StartBg2/Start2").gameObject;                   // 魔法星星二
        star[2] = viewRoot.transform.Find("Left/Start/StartBg3/Start3").gameObject;                   // 魔法星星三
        // All dialog parts below are found under DialogView, so ShowBack, Hideback and ShowTip can
        // show or hide them as one group.
        diaLogView = viewRoot.transform.Find("DialogView");
        diaBackDecorate = diaLogView.transform.Find("Decorate/back").gameObject;
        diaDecVicDecorate = diaLogView.transform.Find("Decorate/gameOver").gameObject;
        diaBackDecorate.SetActive(false);
        diaDecVicDecorate.SetActive(false);
        // This layer sits beside the dialog, not inside it, so each open and close must toggle it
        // separately.
        diaLogViewLayer = viewRoot.transform.Find("StartLoad1").gameObject;

        // A zero scale keeps the dialog invisible even while active. Every open grows it from
        // here, and Hideback shrinks it back to zero.
        diaLogView.localScale = Vector3.zero;
        dialogVicDefObj = diaLogView.transform.Find("VictoryDefeated");
        dialogVicObj = dialogVicDefObj.Find("Victory").gameObject;
        tipsVictoryTextImg = dialogVicObj.transform.Find("VicImg").GetComponent<Image>();
        dialogDefObj = dialogVicDefObj.Find("Defeated").gameObject;
        tipsDefeatedTextImg = dialogDefObj.transform.Find("DefeatedImg").GetComponent<Image>();
        // The result stars are separate objects from the HUD stars in star[], so the two sets can
        // show different counts.
        dialogStar[0] = viewRoot.transform.Find("DialogView/VictoryDefeated/Start/StartBg1/Start1").gameObject;
        dialogStar[1] = viewRoot.transform.Find("DialogView/VictoryDefeated/Start/StartBg2/Start2").gameObject;
        dialogStar[2] = viewRoot.transform.Find("DialogView/VictoryDefeated/Start/StartBg3/Start3").gameObject;
        confirmBtn = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
        cancelBtn = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn").GetComponent<Button>();
        vicBtn = viewRoot.transform.Find("DialogView/VicBtn/VicBtn").GetComponent<Button>();
        defBtn = viewRoot.transform.Find("DialogView/DefBtn/DefBtn").GetComponent<Button>();
        mTrigger = viewRoot.transform.Find("Right/SkillButton/Trigger/Trigger").GetComponent<Button>();
        dialogTittle = viewRoot.transform.Find("DialogView/TitleTxt").GetComponent<Text>();
        dialogContent = viewRoot.transform.Find("DialogView/ContentTxt").GetComponent<Text>();
        btnConfirm = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();
        btnCanel = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();
        // The dialog defaults to exit-question wording. ShowTip hides the content line for
        // results, and ShowBack turns it back on.
        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
        btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");
        nowScoreTipStr = diaLogView.transform.Find("nowScoreStr").GetComponent<Text>();
        // The score tips stay hidden until ShowTip shows a result, and ShowBack and Hideback hide
        // them again.
        nowScoreTipStr.gameObject.SetActive(false);
        highScoreTipStr = diaLogView.transform.Find("highScoreStr").GetComponent<Text>();
        highScoreTipStr.gameObject.SetActive(false);
                    highScoreTipStr.text = GameMgr.Instance.GetLanguage("HighScoreStr");

        // 记忆单词中介
        // 初始化记忆单词记录的中介类
        ThisMediator = new Battle_RememberWordMediator("REMEMBERWORD_MEDIATOR", this);
        // 中介产生
        Facadex.Instance.RegisterMediator(ThisMediator);
    }

    /// <summary>
    /// 返回按钮动画
    /// </summary>
    public void ShowBack()
    {
        // ShowBack switches the dialog to exit-question mode: the back decoration, title and
        // content show, and the score tips hide.
        diaBackDecorate.SetActive(true);
        diaDecVicDecorate.SetActive(false);
        diaLogView.gameObject.SetActive(true);
        diaLogViewLayer.SetActive(true);
        dialogTittle.gameObject.SetActive(true);
        dialogContent.gameObject.SetActive(true);
        nowScoreTipStr.gameObject.SetActive(false);
        highScoreTipStr.gameObject.SetActive(false);
        // The open takes 0.25 s to grow to 1.2x and then 0.15 s to settle at 1x, 0.4 s in all.
        diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.OutBack).OnComplete(delegate
        {
            diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.OutBack).OnComplete(delegate
            {
                // Buttons are enabled only once the scale settles. GetComponentsInChildren with no
                // argument skips inactive children, so buttons whose parents were hidden stay as
                // they are.
                for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                {
                    diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                }
            });
        });
    }

    /// <summary>
    /// 隐藏回退按钮面板
    /// </summary>
    public void Hideback()
    {
        // The flag is raised before anything else, so a result that arrives during the close
        // replaces the dialog instead of being dropped.
        isHiding = true;
        dialogTittle.gameObject.SetActive(false);
        dialogContent.gameObject.SetActive(false);
        // Buttons are disabled at once so that no click lands during the 0.4 s shrink.
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
        {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }
        // Close is 0.15 s up to 1.2x, then 0.25 s down to zero. Only after that are the dialog and
        // its layer deactivated; a result arriving meanwhile stops the close and takes the dialog.
        diaLogView.transform.DOScale(normalScale * 1.2f, 0.15f).SetEase(Ease.OutBack).OnComplete(delegate
        {
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.OutBack).OnComplete(delegate
            {
                // The flag clears only after the dialog has fully collapsed, together with the
                // deactivation, so a result arriving mid-close still sees isHiding true.
                isHiding = false;
                diaBackDecorate.SetActive(false);
                diaDecVicDecorate.SetActive(false);
                diaLogView.gameObject.SetActive(false);
                diaLogViewLayer.SetActive(false);
                nowScoreTipStr.gameObject.SetActive(false);
                highScoreTipStr.gameObject.SetActive(false);
            });
        });
    }

    /// <summary>
    /// 显示失败、成功对话框
    /// </summary>
    /// <param name="tipType">提示类型（优秀，失败）</param>
    public void ShowTips(BOTips tipType)
    {
        // StartCoroutine is called on GameMgr, so the coroutine runs on that object's life cycle
        // and not on any GameObject of this view.
        GameMgr.Instance.StartCoroutine(ShowTip(tipType));
    }

    /// <summary>
    /// Yielding null puts the result off by one frame before the guard checks the dialog's state.
    /// </summary>
    IEnumerator ShowTip(BOTips tipType)
    {
        //显示胜利与失败的对话框
        yield return null;
        switch (tipType)
        {
            // 如果战斗失败
            case BOTips.DEFEATED:
                // If the dialog is already open, as with the exit question or an earlier result,
                // this result is dropped, not queued. A closing exit question is replaced.
                if (!isHiding && diaLogView.gameObject.activeSelf)
                {
                    yield break;
                }
                // DOKill without completing stops Hideback's tweens without running their
                // OnComplete callbacks. Without it, the late callback would deactivate the dialog
                // just opened here. isHiding is reset here because that callback no longer runs to
                // clear it.
                isHiding = false;
                diaLogView.transform.DOKill();
                {  // 屏蔽文本框多余文字
                    // The question text is hidden so the result panel and score tips take its
                    // place.
                    dialogContent.gameObject.SetActive(false);

                    // 根据标记修改对话框中的按钮显示
                    confirmBtn.transform.parent.gameObject.SetActive(false);
                    cancelBtn.transform.parent.gameObject.SetActive(false);
                    // Only the defeat close button's parent is shown, and the confirm, cancel and
                    // victory buttons are hidden.
                    defBtn.transform.parent.gameObject.SetActive(true);
                    vicBtn.transform.parent.gameObject.SetActive(false);

                    // 根据标记修改对话框中的显示，胜利或者失败
                    diaBackDecorate.SetActive(false);
                    // The game-over decoration replaces the back decoration used by the exit
                    // question.
                    diaDecVicDecorate.SetActive(true);
                    dialogVicObj.SetActive(false);
                    dialogDefObj.SetActive(true);

                    // 胜利后剩余时间转换成星星（失败则为零了），给星星赋颜色
                    dialogStar[0].SetActive(false);
                    // A defeat awards no stars, so all three result stars are turned off.
                    dialogStar[1].SetActive(false);
                    dialogStar[2].SetActive(false);
                    dialogVicDefObj.gameObject.SetActive(true);
                    // 显示本次成绩
                    nowScoreTipStr.gameObject.SetActive(true);
                    //显示最高分提示语
                    highScoreTipStr.gameObject.SetActive(true);


                    // 绘制OK结算界面的鱼的中英文
                    if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                    {
                        // The defeat caption sprite depends on the language: the English asset for
                        // GameMgr.EN, the other asset for any other language.
                        tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG_ENGLISH");
                    }
                    else
                    {
                        tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG");
                    }

                    // SetNativeSize resizes the image's RectTransform to the new sprite's pixel
                    // size, because the two language sprites can differ.
                    tipsDefeatedTextImg.SetNativeSize();

                    // The layer and dialog are activated before the tween starts, so the growth
                    // from scale zero is seen.
                    diaLogViewLayer.SetActive(true);
                    diaLogView.gameObject.SetActive(true);
                }
                // This is the same 1.2x-then-1x open as ShowBack, and the buttons are enabled only
                // after it ends.
                diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.OutBack).OnComplete(delegate
                {
                    diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.OutBack).OnComplete(delegate
                    {
                        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                        {
                            diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                        }
                    });
                });
                break;
            // 如果战斗成功
            case BOTips.VICTORY:
                // The victory path keeps the same rule as defeat: a dialog that is already open
                // and not closing makes this result be dropped.
                if (!isHiding && diaLogView.gameObject.activeSelf)
                {
                    yield break;
                }
                isHiding = false;
                diaLogView.transform.DOKill();
                {  // 屏蔽文本框多余文字
                    dialogContent.gameObject.SetActive(false);

                    // 根据标记修改对话框中的按钮显示
                    confirmBtn.transform.parent.gameObject.SetActive(false);
                    cancelBtn.transform.parent.gameObject.SetActive(false);
                    defBtn.transform.parent.gameObject.SetActive(false);
                    // Only the victory close button's parent is shown.
                    vicBtn.transform.parent.gameObject.SetActive(true);

                    // 根据标记修改对话框中的显示，胜利或者失败
                    diaBackDecorate.SetActive(false);
                    diaDecVicDecorate.SetActive(true);
                    dialogVicObj.SetActive(true);
                    dialogDefObj.SetActive(false);
                    dialogVicDefObj.gameObject.SetActive(true);
                    // 显示此次成绩
                    nowScoreTipStr.gameObject.SetActive(true);
                    // 显示最高分提示语
                    highScoreTipStr.gameObject.SetActive(true);


                    // 胜利后剩余时间转换成星星（失败则为零了），给星星赋颜色
                    for (int i = 0; i < _proxy.Star; i++)
                    {
                        // The loop expects _proxy.Star between 0 and 3. For example, Star 2
                        // activates dialogStar[0] and dialogStar[1], and a value above 3 would
                        // index past the array.
                        dialogStar[i].SetActive(true);
                    }

                    // 绘制OK结算界面的鱼的中英文
                    if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                    {
                        tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG_ENGLISH");
                        // When IsTAS is set, the clear sprite overwrites the victory sprite just
                        // assigned, so it takes precedence in either language.
                        if (_proxy.IsTAS)
                        {
                            tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
                        }
                    }
                    else
                    {
                        tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG");
                        if (_proxy.IsTAS)
                        {
                            tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
                        }
                    }

                    // The native size is reapplied after the final sprite is chosen, so the IsTAS
                    // sprite gets its own dimensions.
                    tipsVictoryTextImg.SetNativeSize();

                    diaLogViewLayer.SetActive(true);
                    diaLogView.gameObject.SetActive(true);
                }
                diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.OutBack).OnComplete(delegate
                {
                    diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.OutBack).OnComplete(delegate
                    {
                        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                        {
                            diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                        }
                    });
                });
                break;
            default:
                // Any other BOTips value leaves the dialog untouched.
                yield break;
        }
    }

    /// <summary>
    /// 付出逻辑帧前执行虚方法
    /// </summary>
    public override void Update()
    {
        // The override adds nothing per frame beyond the base Update.
        base.Update();
    }
}
