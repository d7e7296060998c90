/*
 * Drives the stick-pin battle screen: OnRegister loads the view prefab and fetches the
 * StickPinProxy, and OnInit finds every UI node under viewRoot by path, fills the fixed texts from
 * GameMgr's language table, then creates and registers the Battle_StickPinMediator. One DialogView
 * serves both as the exit confirmation (ShowBack/Hideback) and as the victory or defeat panel
 * (ShowTips). Each opening pops the dialog from its current scale to 1.2 in 0.25 s and back to 1
 * in 0.15 s, and only then re-enables its buttons. The isShowBack flag, shared by all three paths,
 * decides whether a result may take over a dialog that is already open.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// 插针视图，继承自UIView
/// </summary>
public class Battle_StickPinView : UIView
{
    /// <summary>
    /// References below are filled only by OnInit; every property and dialog method dereferences
    /// them, so none of them may be used before OnInit runs.
    /// </summary>
    private Button backBtn;
    private Text levelText;
    private GameObject firePointImage;
    private Text mGoalScoreText;
    private Text mNowScoreText;
    private Text getScore;

    private Text mTextTimeStr;
    private Text mTextGoalStr;
    private Text mTextTitleLeftStr;

    private Text tipsVictoryAllStr;
    private Text tipsVictoryNowkillEnemyNumValue;

    private Transform diaLogView;
    private GameObject diaLogViewLayer;
    private Button confirmBtn;
    private Button cancelBtn;
    private Button vicBtn;
    private Button defBtn;
    private Text dialogTittle;
    private Text dialogContent;
    private Text btnConfirm;
    private Text btnCanel;

    private Transform dialogVicDefObj;
    private GameObject dialogVicObj;
    private GameObject dialogDefObj;
    private Image tipsVictoryTextImg;
    private Image tipsDefeatedTextImg;

    private StickPinProxy _proxy;

    /// <summary>
    /// 返回按钮
    /// </summary>
    public Button BackBtn
    {
        set { backBtn = value; }
        get { return backBtn; }
    }

    /// <summary>
    /// 关卡数
    /// </summary>
    public int LevelText
    {
        // Stores the number as the label's text; the getter parses it back, so Convert.ToInt32
        // throws if the text is not numeric, for example an empty string.
        set { levelText.text = value.ToString(); }
        get { return Convert.ToInt32(levelText.text); }
    }

    /// <summary>
    /// 发射角度的圆点
    /// </summary>
    public GameObject FirePointImage
    {
        set { firePointImage = value; }
        get { return firePointImage; }
    }

    public Image TipsDefeatedTextImg
    {
        set { tipsDefeatedTextImg = value; }
        get { return tipsDefeatedTextImg; }
    }

    public Image TipsVictoryTextImg
    {
        set { tipsVictoryTextImg = value; }
        get { return tipsVictoryTextImg; }
    }

    public int TipsVictoryNowkillEnemyNumValue
    {
        // The value lives only in the Text; reading parses it back with Convert.ToInt32.
        set { tipsVictoryNowkillEnemyNumValue.text = value.ToString(); }
        get { return Convert.ToInt32(tipsVictoryNowkillEnemyNumValue.text); }
    }

    public int TipsDefeatedNowkillEnemyNumValue
    {
        // Reads and writes tipsVictoryNowkillEnemyNumValue, the same Text as
        // TipsVictoryNowkillEnemyNumValue, so both properties show one shared number.
        set { tipsVictoryNowkillEnemyNumValue.text = value.ToString(); }
        get { return Convert.ToInt32(tipsVictoryNowkillEnemyNumValue.text); }
    }

    /// <summary>
    /// 需要得到的分数
    /// </summary>
    public Text GoalScoreText
    {
        set { mGoalScoreText = value; }
        get { return mGoalScoreText; }
    }

    /// <summary>
    /// 当前得到的分数
    /// </summary>
    public Text NowScoreText
    {
        set { mNowScoreText = value; }
        get { return mNowScoreText; }
    }

    /// <summary>
    /// 当前获取的分数
    /// </summary>
    public Text GetScore
    {
        set { getScore = value; }
        get { return getScore; }
    }

    /// <summary>
    /// 确认按钮
    /// </summary>
    public Button ConfirmBtn
    {
        get { return confirmBtn; }
    }

    /// <summary>
    /// 取消按钮
    /// </summary>
    public Button CancelBtn
    {
        get { return cancelBtn; }
    }

    public Button DefBtn
    {
        set { defBtn = value; }
        get { return defBtn; }
    }

    public Button VicBtn
    {
        set { vicBtn = value; }
        get { return vicBtn; }
    }

    /// <summary>
    /// View注册
    /// </summary>
    /// <param name="viewType"></param>
    /// <param name="type"></param>
    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        //加载prefab
        viewRootCache =
            Resources.Load<GameObject>("Prefab/UI/Battle/StickPin/StickPinView");
        // Kept for ShowTip, which reads IsTAS to choose the victory sprite and text.
        _proxy = Facadex.Instance.RetrieveProxy("STICKPIN_PROXY") as StickPinProxy;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        //获取button控件
        backBtn = viewRoot.transform.Find("BackHall_Button").GetComponent<Button>();
        // Every lookup goes through viewRoot, so OnInit must run after viewRoot exists; a path not
        // found in the prefab makes Find return null and GetComponent throw.
        levelText = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text").GetComponent<Text>();
        firePointImage = viewRoot.transform.Find("FirePoint").gameObject;
        mGoalScoreText = viewRoot.transform.Find("Right/GoalScore/GoalScoreText").GetComponent<Text>();
        mNowScoreText = viewRoot.transform.Find("Right/NowScore/NowScoreText").GetComponent<Text>();
        getScore = viewRoot.transform.Find("Middle/Score/GetScore").GetComponent<Text>();
        // mTextTimeStr and mTextGoalStr are the Text components on the parent label nodes, while
        // mGoalScoreText and mNowScoreText are their child number texts.
        mTextTimeStr = viewRoot.transform.Find("Right/GoalScore").GetComponent<Text>();
        mTextGoalStr = viewRoot.transform.Find("Right/NowScore").GetComponent<Text>();
        mTextTitleLeftStr = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text_Left").GetComponent<Text>();
        mTextTimeStr.text = GameMgr.Instance.GetLanguage("blockGoalScoreNum");
        mTextGoalStr.text = GameMgr.Instance.GetLanguage("blockNowScoreNum");
        mTextTitleLeftStr.text = GameMgr.Instance.GetLanguage("bottleTitleLeftStr");

        diaLogView = viewRoot.transform.Find("DialogView");
        
        diaLogViewLayer = viewRoot.transform.Find("StartLoad1").gameObject;
        // Starting at zero scale makes the first ShowBack or ShowTip pop from 0 to 1.2 to 1.
        diaLogView.localScale = Vector3.zero;
        
        dialogVicDefObj = diaLogView.transform.Find("VictoryDefeated");
        dialogVicObj = dialogVicDefObj.Find("Victory").gameObject;
        tipsVictoryTextImg = dialogVicObj.transform.Find("VicImg").GetComponent<Image>();
        dialogDefObj = dialogVicDefObj.Find("Defeated").gameObject;
        tipsDefeatedTextImg = dialogDefObj.transform.Find("DefeatedImg").GetComponent<Image>();

        // Buttons are found by full path, but ShowTip toggles their parent image objects rather
        // than the buttons themselves.
        confirmBtn = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
        cancelBtn = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn").GetComponent<Button>();
        vicBtn = viewRoot.transform.Find("DialogView/VicBtn/VicBtn").GetComponent<Button>();
        defBtn = viewRoot.transform.Find("DialogView/DefBtn/DefBtn").GetComponent<Button>();

        dialogTittle = viewRoot.transform.Find("DialogView/TitleTxt").GetComponent<Text>();
        dialogContent = viewRoot.transform.Find("DialogView/ContentTxt").GetComponent<Text>();
        btnConfirm = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();
        btnCanel = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();
        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
        btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");

        // These two texts are hidden for the exit dialog and shown for the victory and defeat
        // panels.
        tipsVictoryAllStr = diaLogView.transform.Find("nowkillEnemyNumTittle").GetComponent<Text>();
        tipsVictoryAllStr.text = GameMgr.Instance.GetLanguage("bottleGetScore");
        tipsVictoryNowkillEnemyNumValue =
            diaLogView.transform.Find("nowkillEnemyNumValue").GetComponent<Text>();

        //初始化mediator
        ThisMediator = new Battle_StickPinMediator("STICK_PIN_MEDIATOR", this);
        //注册中介层
        Facadex.Instance.RegisterMediator(ThisMediator);
    }

    private Color colorNormal = Color.white;
    private Color colorAlpha = new Color(0f, 0f, 0f, 0f);
    /// <summary>
    /// Rest scale for the pop animations; 1.2 times this is the overshoot.
    /// </summary>
    private Vector3 normalScale = Vector3.one;
    /// <summary>
    /// True while the exit dialog is open or closing. ShowTip lets a result replace that dialog,
    /// but not another result.
    /// </summary>
    private bool isShowBack;

    /// <summary>
    /// 显示返回提示
    /// </summary>
    public void ShowBack()
    {
        // Set first, so a ShowTip arriving during the pop replaces this dialog instead of being
        // dropped.
        isShowBack = true;
        tipsVictoryAllStr.gameObject.SetActive(false);
        tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(false);
        diaLogView.gameObject.SetActive(true);
        diaLogViewLayer.SetActive(true);
        dialogTittle.gameObject.SetActive(true);
        dialogContent.gameObject.SetActive(true);
        // The two-step pop takes 0.4 s in all; buttons come on only when it ends.
        diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
            {
                // GetComponentsInChildren skips inactive objects by default, so only buttons whose
                // holders are active at that moment are enabled.
                for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                {
                    diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                }
            });
        });
    }

    /// <summary>
    /// 隐藏back
    /// </summary>
    public void Hideback()
    {
        // Buttons go off before the close animation, so the dialog cannot be clicked again while
        // it shrinks.
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
        {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }
        // Mirrors the pop in reverse: up to 1.2 in 0.15 s, then down to zero in 0.25 s.
        diaLogView.transform.DOScale(normalScale * 1.2f, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
            {
                // Deactivation waits for the 0.4 s shrink to end. Until then a ShowTip arriving
                // still replaces the exit dialog.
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
    /// 显示胜利/失败弹窗
    /// </summary>
    public void ShowTips(BOTips tipType)
    {
        // The coroutine is hosted on GameMgr.Instance, which runs it and keeps it going.
        GameMgr.Instance.StartCoroutine(ShowTip(tipType));
    }

    /// <summary>
    /// 延时执行任务
    /// </summary>
    /// <returns></returns>
    private IEnumerator ShowTip(BOTips tipType)
    {
        // Waits one frame before deciding whether and how to show the result.
        yield return null;
        switch (tipType)
        {
            case BOTips.DEFEATED:
                // Set before the guard below, so it is set even when this result is dropped.
                ExternalConnectionScripts.Instance.canTrigger = true;
                // With no exit dialog open, an already active dialog means a result is showing;
                // for example a VICTORY followed by a DEFEATED in the same round leaves the
                // victory panel and ends here.
                if (!isShowBack)
                {
                    if (diaLogView.gameObject.activeSelf || diaLogView.gameObject.activeSelf)
                    {
                        yield break;
                    }
                }
                // Cleared so a later result sees an active dialog and is dropped rather than
                // replacing this one.
                isShowBack = false;
                // Stops any running pop or Hideback shrink without firing its OnComplete, so a
                // pending close cannot deactivate the result panel afterwards.
                diaLogView.transform.DOKill();
                dialogContent.gameObject.SetActive(false);
                // The text is set while the object is hidden, so it stays hidden for the defeat
                // panel.
                dialogContent.text = GameMgr.Instance.GetLanguage("defeatedContent");
                dialogTittle.gameObject.SetActive(false);

                // Only the defeat button's holder remains visible.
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
                // English gets its own sprite; every other language uses the default one.
                if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                {
                    tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG_ENGLISH");
                }
                else
                {
                    tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG");
                }

                // Resizes the Image to the chosen sprite, since the sprites may differ in size.
                tipsDefeatedTextImg.SetNativeSize();
                tipsDefeatedTextImg.gameObject.SetActive(true);
                diaLogViewLayer.SetActive(true);
                diaLogView.gameObject.SetActive(true);
                // The pop starts from whatever scale the killed tween left, such as zero or
                // partway through a shrink.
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

            case BOTips.VICTORY:
                // Same guard and takeover rules as the DEFEATED case.
                ExternalConnectionScripts.Instance.canTrigger = true;
                if (!isShowBack)
                {
                    if (diaLogView.gameObject.activeSelf || diaLogView.gameObject.activeSelf)
                    {
                        yield break;
                    }
                }
                isShowBack = false;
                diaLogView.transform.DOKill();
                dialogTittle.gameObject.SetActive(false);

                confirmBtn.transform.parent.gameObject.SetActive(false);
                cancelBtn.transform.parent.gameObject.SetActive(false);
                // Only the victory button's holder remains visible.
                defBtn.transform.parent.gameObject.SetActive(false);
                vicBtn.transform.parent.gameObject.SetActive(true);

                tipsVictoryAllStr.gameObject.SetActive(true);
                tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(true);
                dialogVicObj.SetActive(true);
                dialogDefObj.SetActive(false);
                dialogVicDefObj.gameObject.SetActive(true);
                if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                {
                    // Content stays hidden in both language branches; only its text and the sprite
                    // differ.
                    dialogContent.gameObject.SetActive(false);
                    tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile <Sprite>("KO_VICTORYTEXTIMG_ENGLISH");
                    // With IsTAS set, the clear sprite and clearContent text replace the victory
                    // ones chosen just above.
                    if (_proxy.IsTAS)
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
                    if (_proxy.IsTAS)
                    {
                        dialogContent.text = GameMgr.Instance.GetLanguage("clearContent");
                        tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
                    }
                    else
                    {
                        dialogContent.text = GameMgr.Instance.GetLanguage("victoryContent");
                    }
                }
                // Resizes the Image to whichever sprite was picked last.
                tipsVictoryTextImg.SetNativeSize();
                tipsVictoryTextImg.gameObject.SetActive(true);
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
    }

    public override void Update() {
        base.Update();
    }
}
