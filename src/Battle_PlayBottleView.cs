/*
 * Drives the bottle-shooting battle HUD. OnRegister caches the view prefab and looks up BoProxy;
 * OnInit then finds widgets under viewRoot by path, fills the localized labels and registers a
 * Battle_PlayBottleMediator, so OnRegister must run first. One scaled dialog serves both the
 * back-to-hall confirm (ShowBack/Hideback) and the win/lose result (ShowTips), which switch which
 * child buttons and texts are visible; isShowBack records that the back confirm currently owns it.
 * Dialog buttons are enabled only after the pop-in tween ends and disabled before the close tween
 * starts. The low-stock and low-time tips only animate HUD widgets.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using System;

/// <summary>
/// Widget fields stay null until OnInit binds them, so the properties below must not be used before
/// OnInit.
/// </summary>
public class Battle_PlayBottleView : UIView {

    Button backBtn;//返回大厅
    Text levelText;//关卡等级
    GameObject firePointImage;//射击准星
    /// <summary>
    /// Found under the AR camera rather than under viewRoot, so it belongs to the 3D scene, not to
    /// this UI hierarchy.
    /// </summary>
    Transform fireTarget;
    Text text_Second, text_BallNum, text_BottleNum, text_BottleLoadTime;
    GameObject loadTimeObj;
    /// <summary>
    /// Same node as text_Second, kept as a Transform so the TIMELESS tip can reach its Outline and
    /// Animation components.
    /// </summary>
    Transform ol_Second;
    /// <summary>
    /// ballImg is the BottleBall image that the STOCKLOW tip pulses and tints.
    /// </summary>
    Image ballImg, tipsVictoryTextImg, tipsDefeatedTextImg;
    Text text_BottleNumGoal;
    Slider powerSlider;
    private Color colorNormal = Color.white;
    /// <summary>
    /// Resting scale of the dialog; the pop tweens overshoot to 1.2 times this before settling.
    /// </summary>
    private Vector3 normalScale = Vector3.one;
    private Color colorAlpha = new Color(0, 0, 0, 0);
    private Text mTextTimeStr;
    private Text mTextGoalStr;
    private Text mTextTitleLeftStr;
    private Text mTextTitleRightStr;
    private Text tipsVictoryAllStr;
    private Text tipsVictoryNowkillEnemyNumValue;
    //==============对话框相关..================
    #region

    /*对话框对象*/
    Transform diaLogView;

    /*对话框遮罩*/
    GameObject diaLogViewLayer;

    /*确认按钮*/
    Button confirmBtn;

    /*取消按钮*/
    Button cancelBtn;

    /* 胜利按钮 */
    Button vicBtn;

    /* 失败按钮 */
    Button defBtn;

    /*对话框提示标题*/
    Text dialogTittle;

    /*对话框提示内容*/
    Text dialogContent;

    /* 确认按钮文本 */
    Text btnConfirm;

    /* 取消按钮文本 */
    Text btnCanel;

    /*对话框对象*/
    Transform dialogVicDefObj;

    /*胜利对象*/
    GameObject dialogVicObj;

    /*失败对象*/
    GameObject dialogDefObj;
    #endregion

    /* 逻辑 */
    BoProxy _proxy;



    /** 定义赋值和取值方法  */
    public GameObject LoadTimeObj { get { return loadTimeObj; } set { loadTimeObj = value; } }
    public Text Text_BottleLoadTime { get { return text_BottleLoadTime; } set { text_BottleLoadTime = value; } }
    public Button BackBtn { get { return backBtn; } set { backBtn = value; } }
    /// <summary>
    /// The getter parses the label with Convert.ToInt32, so an empty or non-numeric label makes it
    /// throw a FormatException; the setter writes the number as text.
    /// </summary>
    public int LevelText { get { return Convert.ToInt32(levelText.text); } set { levelText.text = value.ToString(); } }
    public GameObject FirePointImage { get { return firePointImage; } set { firePointImage = value; } }
    public Image TipsVictoryTextImg { get { return tipsVictoryTextImg; } set { tipsVictoryTextImg = value; } }
    /// <summary>
    /// Score value in the result dialog; reading it follows the same parse rules as LevelText.
    /// </summary>
    public int TipsVictoryNowkillEnemyNumValue { get { return Convert.ToInt32(tipsVictoryNowkillEnemyNumValue.text); } set { tipsVictoryNowkillEnemyNumValue.text = value.ToString(); } }
    public int TipsDefeateNowkillEnemyNumValue { get { return Convert.ToInt32(tipsVictoryNowkillEnemyNumValue.text); } set { tipsVictoryNowkillEnemyNumValue.text = value.ToString(); } }
    public Text Text_Second { get { return text_Second; } set { text_Second = value; } }
    public Text Text_BallNum { get { return text_BallNum; } set { text_BallNum= value; } }
    public Text Text_BottleNum { get { return text_BottleNum; } set { text_BottleNum = value; } }
    public Text Text_BottleNumGoal { get { return text_BottleNumGoal; } set { text_BottleNumGoal = value; } }
    /// <summary>
    /// Read-only, because they are only ever bound in OnInit.
    /// </summary>
    public Transform FireTarget { get {return fireTarget;}}
    public Slider PowerSlider { get {return powerSlider;}}
    public Image TipsDefeatedTextImg { get { return tipsDefeatedTextImg; } set { tipsDefeatedTextImg = value; } }
    public Button ConfirmBtn { get { return confirmBtn; } }

    public Button CancelBtn { get { return cancelBtn; } }

    public Button DefBtn { get { return defBtn; } set { defBtn = value; } }

    public Button VicBtn { get { return vicBtn; } set { vicBtn = value; } }

    /// <summary>
    /// 是否显示返回的对话框.
    /// </summary>
    private bool isShowBack;

    /// <summary>
    /// 注册
    /// </summary>
    /// <param name="viewType"></param>
    /// <param name="type"></param>
    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);

        // Resources.Load returns null when nothing exists at this path, and that null would only
        // surface later when the view is built.
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/PlayBottle/PlayBottleView");
        // The "as" cast yields null if the registered proxy is not a BoProxy; _proxy is read only
        // in the VICTORY tip.
        _proxy = (Facadex.Instance.RetrieveProxy("BoProxy") as BoProxy);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void OnInit ()
    {
        base.OnInit ();


        //////////////////加载面板相关/////////
        loadTimeObj = viewRoot.transform.Find("LoadTime").gameObject;
        text_BottleLoadTime = viewRoot.transform.Find("LoadTime/LoadTimeText").GetComponent<Text>();
        //////////////////左边相关////////////
        backBtn = viewRoot.transform.Find("BackHall_Button").GetComponent<Button>();
        levelText = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text").GetComponent<Text>();

        //////////////////中间相关///////////

        firePointImage = viewRoot.transform.Find("FirePoint").gameObject;

        //////////////////右边相关//////////

        text_Second = viewRoot.transform.Find("BottleRight/BottleTime/BottleTimehas").GetComponent<Text>();
        ol_Second = viewRoot.transform.Find("BottleRight/BottleTime/BottleTimehas");
        text_BallNum=viewRoot.transform.Find("BottleRight/BottleBall/BottleBallNum").GetComponent<Text>();
        ballImg = viewRoot.transform.Find("BottleRight/BottleBall/").GetComponent<Image>();
        text_BottleNum = viewRoot.transform.Find("BottleRight/BottleBottleNumGoal/BottleBottleNum").GetComponent<Text>();
        // The goal text sits as a child of the current-count text, so both are moved and hidden
        // together.
        text_BottleNumGoal=viewRoot.transform.Find("BottleRight/BottleBottleNumGoal/BottleBottleNum/BottleBottle").GetComponent<Text>();
        powerSlider=viewRoot.transform.Find("BottleRight/BottleSlider").GetComponent<Slider>();

        // Depends on UIManager's ARCamera already existing and having a FirePoint child when
        // OnInit runs.
        fireTarget = UIManager.Instance.ARCamera.transform.Find("FirePoint");

        //对话框相关
        diaLogView = viewRoot.transform.Find("DialogView");
        // The mask is the StartLoad1 node, a sibling of DialogView rather than a child, so every
        // show and hide toggles it separately.
        diaLogViewLayer = viewRoot.transform.Find("StartLoad1").gameObject;
        // Starting at zero scale keeps the dialog invisible until a pop-in tween scales it up.
        diaLogView.localScale=Vector3.zero;
        dialogVicDefObj = diaLogView.transform.Find("VictoryDefeated");

        dialogVicObj = dialogVicDefObj.transform.Find("Victory").gameObject;
        tipsVictoryTextImg = dialogVicObj.transform.Find("VicImg").GetComponent<Image>();

        dialogDefObj = dialogVicDefObj.transform.Find("Defeated").gameObject;
        tipsDefeatedTextImg = dialogDefObj.transform.Find("DefeatedImg").GetComponent<Image>();
        
        // These buttons sit under a ...BtnIma parent; ShowTip hides a button by deactivating that
        // parent, not the button itself.
        confirmBtn = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
        cancelBtn = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn").GetComponent<Button>();

        vicBtn = viewRoot.transform.Find("DialogView/VicBtn/VicBtn").GetComponent<Button>();
        defBtn = viewRoot.transform.Find("DialogView/DefBtn/DefBtn").GetComponent<Button>();

        dialogTittle = viewRoot.transform.Find("DialogView/TitleTxt").GetComponent<Text>();
        dialogContent = viewRoot.transform.Find("DialogView/ContentTxt").GetComponent<Text>();


        btnConfirm = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();
        btnCanel = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();

        // Sets the exit-confirm prompt once; the result tips later reassign dialogContent.text.
        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
        btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");

        // The score label and value live inside the shared dialog; ShowBack hides them and the
        // result tips show them.
        tipsVictoryAllStr = diaLogView.transform.Find("nowkillEnemyNumTittle").GetComponent<Text>();
        tipsVictoryAllStr.text = GameMgr.Instance.GetLanguage("bottleGetScore");
        tipsVictoryNowkillEnemyNumValue = diaLogView.transform.Find("nowkillEnemyNumValue").GetComponent<Text>();

        mTextTimeStr = viewRoot.transform.Find("BottleRight/BottleTime").GetComponent<Text>();
        mTextGoalStr = viewRoot.transform.Find("BottleRight/BottleBottleNumGoal").GetComponent<Text>();
        mTextTitleLeftStr = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text_TipLeft").GetComponent<Text>();
        mTextTitleRightStr = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text_TipRight").GetComponent<Text>();
        mTextTimeStr.text = GameMgr.Instance.GetLanguage("bottleTimeStr");
        mTextGoalStr.text = GameMgr.Instance.GetLanguage("bottleGoalStr");
        mTextTitleLeftStr.text = GameMgr.Instance.GetLanguage("bottleTitleLeftStr");
        mTextTitleRightStr.text = GameMgr.Instance.GetLanguage("bottleTitleRightStr");

        // Registered last, after every widget is bound, so the mediator can read this view's
        // properties as soon as it is registered.
        ThisMediator = new Battle_PlayBottleMediator("BATTLE_PLAY_BOTTLE_MEDIATOR", this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }


    /// <summary>
    /// 显示返回对话框
    /// </summary>
    public void ShowBack()
    {
        // Setting the flag before the tween lets a result tip that arrives during the pop-in get
        // past ShowTip's guard and take over the dialog.
        isShowBack = true;
        tipsVictoryAllStr.gameObject.SetActive(false);
        tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(false);
        diaLogView.gameObject.SetActive(true);
        diaLogViewLayer.SetActive(true);
        dialogTittle.gameObject.SetActive(true);
        dialogContent.gameObject.SetActive(true);
        // Pop-in takes 0.25 s up to 1.2x, then 0.15 s back to 1x, 0.4 s in all; buttons are
        // re-enabled only in the last callback, so taps made during the tween are ignored.
        diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
            {
                // GetComponentsInChildren skips inactive objects by default, so only buttons whose
                // ...BtnIma parent is currently active get enabled.
                for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                {
                    diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                }
            });
        });
    }

    /// <summary>
    /// 隐藏返回对话框.
    /// </summary>
    public void Hideback()
    {
        // Cleared once the close finishes, so a win or lose tip that arrives during the 0.4 s
        // close still takes over the dialog.
        // Buttons are disabled before the close starts, so they cannot be tapped again while it
        // runs.
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
        {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }

        // Reverses the pop: 0.15 s up to 1.2x, then 0.25 s down to zero, and the final callback
        // hides the dialog, the mask and all texts.
        diaLogView.transform.DOScale(normalScale * 1.2f, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
            {
                isShowBack = false;
                diaLogView.gameObject.SetActive(false);
                diaLogViewLayer.SetActive(false);
                dialogTittle.gameObject.SetActive(false);
                dialogContent.gameObject.SetActive(false);
                tipsVictoryAllStr.gameObject.SetActive(false);
                tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(false);
            });

        });
    }

    /// <summary>
    /// 显示关卡类型的提示.
    /// </summary>
    /// <param name="tipType">提示类型</param>
    public void ShowTips(BOTips tipType)
    {
        // The coroutine runs on GameMgr's MonoBehaviour, so its lifetime follows that object
        // rather than this view.
        GameMgr.Instance.StartCoroutine(ShowTip(tipType));
    }

    /// <summary>
    /// 显示提示框.
    /// </summary>
    /// <returns></returns>
    /// <param name="tipType">提示类型：失败、胜利、水桶数量少、没时间了.</param>
    IEnumerator ShowTip(BOTips tipType)
    {
        // Waits one frame before touching the dialog.
        yield return null;
        switch (tipType)
        {
            /** 出现失败提示 */
            case BOTips.DEFRATED:
                {

                    // canTrigger is set even when the guard below drops this tip.
                    ExternalConnectionScripts.Instance.canTrigger=true;
                    // When the back confirm is not open and the dialog object is already active, a
                    // result is already showing and this tip is dropped; when the back confirm is
                    // open, the result replaces it.
                    if (!isShowBack)
                    {
                        if (diaLogView.gameObject.activeSelf || diaLogView.gameObject.activeSelf)
                        {
                            yield break;
                        }
                    }

                    // From here on the dialog is a result screen; clearing the flag makes any
                    // later result tip hit the guard above and be dropped.
                    isShowBack = false;
                    dialogContent.gameObject.SetActive(false);
                    dialogContent.text = GameMgr.Instance.GetLanguage("defeatedContent");
                    dialogTittle.gameObject.SetActive(false);

                    // Only the defeat button's parent stays active, so the pop-in callback
                    // re-enables just that button.
                    confirmBtn.transform.parent.gameObject.SetActive(false);
                    cancelBtn.transform.parent.gameObject.SetActive(false);
                    defBtn.transform.parent.gameObject.SetActive(true);
                    vicBtn.transform.parent.gameObject.SetActive(false);

                    dialogVicObj.SetActive(false);
                    dialogDefObj.SetActive(true);
                    dialogVicDefObj.gameObject.SetActive(true);
                    tipsVictoryTextImg.gameObject.SetActive(false);
                    tipsVictoryAllStr.gameObject.SetActive(true);
                    tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(true);
     
                    // Picks the English defeat sprite when the language is GameMgr.EN and the
                    // default one otherwise; SetNativeSize then resizes the image to the new
                    // sprite.
                    if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                    {
                        tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG_ENGLISH");
                    }
                    else
                    {
                        tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG");
                    }
                    tipsDefeatedTextImg.SetNativeSize();
                    tipsDefeatedTextImg.gameObject.SetActive(true);
                    // Kills any running tween on the dialog, such as Hideback's close, so its
                    // OnComplete never fires and cannot deactivate the result that is now showing.
                    diaLogView.transform.DOKill();

                    /*跳动动画*/
                    diaLogViewLayer.SetActive(true);
                    diaLogView.gameObject.SetActive(true);
                    diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                            {
                                diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                            }
                        });
                    });

                    break;
                }
            /** 出现胜利提示 */
            case BOTips.VICTORY:
                {
                    // Uses the same guard and takeover rules as the defeat case.
                    ExternalConnectionScripts.Instance.canTrigger=true;
                    if (!isShowBack)
                    {
                        if (diaLogView.gameObject.activeSelf || diaLogView.gameObject.activeSelf)
                        {
                            yield break;
                        }
                    }

                    isShowBack = false;
                    dialogTittle.gameObject.SetActive(false);

                    // Only the victory button's parent stays active, so it is the only button the
                    // pop-in re-enables.
                    confirmBtn.transform.parent.gameObject.SetActive(false);
                    cancelBtn.transform.parent.gameObject.SetActive(false);
                    defBtn.transform.parent.gameObject.SetActive(false);
                    vicBtn.transform.parent.gameObject.SetActive(true);

                    tipsVictoryAllStr.gameObject.SetActive(true);
                    tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(true);
                    dialogVicObj.SetActive(true);
                    dialogDefObj.SetActive(false);
                    dialogVicDefObj.gameObject.SetActive(true);

                    // The English branch picks the English sprites and the other branch the
                    // default ones; when _proxy.IsTAS is set, both swap to the clear sprite and
                    // clear text. dialogContent is hidden in both branches, so its text is
                    // assigned but not shown.
                    if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                    {
                        dialogContent.gameObject.SetActive(false);
                        tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG_ENGLISH");
                        if(_proxy.IsTAS)
                        {
                            dialogContent.text = GameMgr.Instance.GetLanguage("clearContent");
                            tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
                        }
                        else
                        {
                            dialogContent.text = GameMgr.Instance.GetLanguage("victoryContent");
                        }
                    }
                    else
                    {
                        dialogContent.gameObject.SetActive(false);
                        tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG");
                        if(_proxy.IsTAS)
                        {
                            dialogContent.text = GameMgr.Instance.GetLanguage("clearContent");
                            tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
                        }
                        else
                        {
                            dialogContent.text = GameMgr.Instance.GetLanguage("victoryContent");
                        }
                    }
                    tipsVictoryTextImg.SetNativeSize();
                    tipsVictoryTextImg.gameObject.SetActive(true);
                    // Same as the defeat case: this stops a close tween in progress before the
                    // pop-in starts.
                    diaLogView.transform.DOKill();

                    /*跳动动画*/
                    diaLogViewLayer.SetActive(true);
                    diaLogView.gameObject.SetActive(true);
                    diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                            {
                                diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                            }
                        });
                    });

                    break;
                }

            /** 水桶数量少 */
            case BOTips.STOCKLOW:
                {
                    /*球变大变小、颜色变红动画*/
                    ballImg.transform.DOScale((Vector3.one * 1.1f), 0.6f).SetLoops(6, LoopType.Yoyo);
                    // Uses the same duration and loop count as the scale tween, so the red tint
                    // stays in step with it and ends on the original colour.
                    ballImg.DOColor(Color.red, 0.6f).SetLoops(6, LoopType.Yoyo);

                    break;
                }

            /** 没时间了 */
            case BOTips.TIMELESS:
                {

                    //未显示时开启描边
                    if (!ol_Second.GetComponent<Outline>().enabled)
                    {
                        ol_Second.GetComponent<Outline>().enabled = true;
                    }

                    /*时间动画*/
                    ol_Second.GetComponent<Animation>().Play("outline_anim");
                    break;
                }
            default:
                break;
        }

        if (tipType == BOTips.TIMELESS || tipType == BOTips.STOCKLOW)
        {
            yield break;
        }
    }


    public override void Update ()
    {
        base.Update ();
    }

}
