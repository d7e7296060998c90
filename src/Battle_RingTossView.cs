/*
 * Builds and drives the ring toss UI. OnRegister loads the view prefab and fetches the proxy;
 * OnInit finds each widget by hierarchy path, fills localized labels and registers the mediator
 * that receives this view. One dialog serves both the exit confirmation (ShowBack and Hideback)
 * and the result screens (ShowTips), which switch different children on it, and isShowBack records
 * whether the confirmation currently holds it. Each open and close is a two-step DOTween scale:
 * dialog buttons are enabled once opening finishes and disabled as closing starts. ShowTips runs
 * on GameMgr's coroutine host and waits one frame before acting.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Battle_RingTossView : UIView
{
    private Button backBtn;

    private Text levelText;

    /// <summary>
    /// The FirePoint node inside this view, a different object from fireTarget, which is looked up
    /// under the AR camera.
    /// </summary>
    private GameObject firePointImage;

    private Text mGoalScoreText;

    private Text mNowScoreText;

    /// <summary>
    /// FirePoint child of UIManager's AR camera, so it moves with that camera rather than with this
    /// UI.
    /// </summary>
    private Transform fireTarget;

    private Text getScore;

    /// <summary>
    /// Caption texts for the goal and current score rows: mTextTimeStr sits on the GoalScore node
    /// and mTextGoalStr on NowScore, and OnInit fills both from localized keys.
    /// </summary>
    private Text mTextTimeStr;

    private Text mTextGoalStr;

    private Text mTextTitleLeftStr;

    private Slider powerSlider;

    private Text text_RingNum;

    /// <summary>
    /// Score caption and value on the dialog; the exit confirmation hides them and both result
    /// screens show them.
    /// </summary>
    private Text tipsVictoryAllStr;
    private Text tipsVictoryNowkillEnemyNumValue;

    /// <summary>
    /// Dialog shared by the exit confirmation and the result screens; OnInit collapses it to scale
    /// zero.
    /// </summary>
    private Transform diaLogView;
    /// <summary>
    /// The StartLoad1 object, shown behind the dialog whenever the dialog is open.
    /// </summary>
    private GameObject diaLogViewLayer;
    private Button confirmBtn;
    private Button cancelBtn;
    private Button vicBtn;
    private Button defBtn;
    private Text dialogTittle;
    private Text dialogContent;
    private Text btnConfirm;
    private Text btnCanel;
    /// <summary>
    /// Holds the Victory and Defeated children; each result screen activates this container and
    /// exactly one of the two.
    /// </summary>
    private Transform dialogVicDefObj;
    private GameObject dialogVicObj;
    private GameObject dialogDefObj;
    private Image tipsVictoryTextImg;
    private Image tipsDefeatedTextImg;

    #region properties

    public Button BackBtn
    {
        get { return this.backBtn; }
        set { this.backBtn = value; }
    }

    /// <summary>
    /// Exposes the level label as an integer through Convert.ToInt32, so text "3" reads back as 3;
    /// non-numeric label text makes the getter throw a FormatException.
    /// </summary>
    public int LevelText
    {
        get { return System.Convert.ToInt32(this.levelText.text); }
        set { this.levelText.text = value.ToString(); }
    }

    public GameObject FirePointImage
    {
        get { return this.firePointImage; }
        set { this.firePointImage = value; }
    }
    
    public Image TipsDefeatedTextImg
    {
        get { return this.tipsDefeatedTextImg; }
        set { this.tipsDefeatedTextImg = value; }
    }
    public Image TipsVictoryTextImg
    {
        get { return this.tipsVictoryTextImg; }
        set { this.tipsVictoryTextImg = value; }
    }
    public int TipsVictoryNowkillEnemyNumValue
    {
        get { return System.Convert.ToInt32(this.tipsVictoryNowkillEnemyNumValue.text); }
        set { this.tipsVictoryNowkillEnemyNumValue.text = value.ToString(); }
    }
    /// <summary>
    /// Reads and writes the same value label as TipsVictoryNowkillEnemyNumValue, so setting either
    /// one changes the score shown on both result screens.
    /// </summary>
    public int TipsDefeatedNowkillEnemyNumValue
    {
        get { return System.Convert.ToInt32(this.tipsVictoryNowkillEnemyNumValue.text); }
        set { this.tipsVictoryNowkillEnemyNumValue.text = value.ToString(); }
    }

    public Text GoalScoreText
    {
        get { return this.mGoalScoreText; }
        set { this.mGoalScoreText = value; }
    }

    public Text NowScoreText
    {
        get { return this.mNowScoreText; }
        set { this.mNowScoreText = value; }
    }

    /// <summary>
    /// Read-only; OnInit assigns it once from the AR camera.
    /// </summary>
    public Transform FireTarget
    {
        get { return this.fireTarget; }
    }

    public Text GetScore
    {
        get { return this.getScore; }
        set { this.getScore = value; }
    }

    public Slider PowerSlider
    {
        get { return this.powerSlider; }
    }

    public Text Text_RingNum
    {
        get { return this.text_RingNum; }
        set { this.text_RingNum = value; }
    }

    public Button ConfirmBtn { get { return confirmBtn; } }
    public Button CancelBtn { get { return cancelBtn; } }
    public Button DefBtn { get { return defBtn; } set { defBtn = value; } }
    public Button VicBtn { get { return vicBtn; } set { vicBtn = value; } }
    #endregion

    /// <summary>
    /// Stores the prefab in viewRootCache and caches the proxy that ShowTip reads for IsTAS; OnInit
    /// later works on viewRoot, not on this cached asset.
    /// </summary>
    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        //如果是用已经出现的核心，就获取到根部的gameobject。如果是某个资源，就要实例化此资源
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/RingToss/RingTossView");
        // The proxy must be registered before this view. The as cast gives null otherwise, and the
        // VICTORY branch of ShowTip reads IsTAS from it.
        _proxy = Facadex.Instance.RetrieveProxy("RINGTOSS_PROXY") as RingTossProxy;

    }

    /// <summary>
    /// Each Find path must match the prefab hierarchy. If a node is missing, Find returns null and
    /// the chained GetComponent call throws, which stops initialisation before the mediator is
    /// registered.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        //一切对在UI_View下的实体进行赋值方法，都放在此方法中初始化
        this.backBtn = viewRoot.transform.Find("BackHall_Button").GetComponent<Button>();
        this.levelText = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text").GetComponent<Text>();
        this.firePointImage = viewRoot.transform.Find("FirePoint").gameObject;
        this.mGoalScoreText = viewRoot.transform.Find("Right/GoalScore/GoalScoreText").GetComponent<Text>();
        this.mNowScoreText = viewRoot.transform.Find("Right/NowScore/NowScoreText").GetComponent<Text>();
        this.getScore = viewRoot.transform.Find("Middle/Score/GetScore").GetComponent<Text>();
        this.text_RingNum = viewRoot.transform.Find("Right/RingNumSpr/RingNum").GetComponent<Text>();
        // Depends on the AR camera having a FirePoint child when OnInit runs.
        this.fireTarget = UIManager.Instance.ARCamera.transform.Find("FirePoint");
        this.powerSlider = viewRoot.transform.Find("Right/RingSlider").GetComponent<Slider>();

        mTextTimeStr = viewRoot.transform.Find("Right/GoalScore").GetComponent<Text>();
        mTextGoalStr = viewRoot.transform.Find("Right/NowScore").GetComponent<Text>();
        mTextTitleLeftStr = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text_Left").GetComponent<Text>();
        mTextTimeStr.text = GameMgr.Instance.GetLanguage("blockGoalScoreNum");
        mTextGoalStr.text = GameMgr.Instance.GetLanguage("blockNowScoreNum");
        mTextTitleLeftStr.text = GameMgr.Instance.GetLanguage("bottleTitleLeftStr");
        diaLogView = viewRoot.transform.Find("DialogView");
        diaLogViewLayer = viewRoot.transform.Find("StartLoad1").gameObject;
        
        // Starts collapsed, so the dialog stays invisible until ShowBack or ShowTip scales it up
        // to normalScale.
        diaLogView.localScale = Vector3.zero;
        dialogVicDefObj = diaLogView.transform.Find("VictoryDefeated");
        dialogVicObj = dialogVicDefObj.Find("Victory").gameObject;
        tipsVictoryTextImg = dialogVicObj.transform.Find("VicImg").GetComponent<Image>();
        dialogDefObj = dialogVicDefObj.Find("Defeated").gameObject;
        tipsDefeatedTextImg = dialogDefObj.transform.Find("DefeatedImg").GetComponent<Image>();
        // Buttons are reached by full path, but the show methods toggle each button's parent
        // wrapper. GetComponentsInChildren skips inactive objects, so only buttons under active
        // wrappers are enabled after opening.
        confirmBtn = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
        cancelBtn = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn").GetComponent<Button>();
        vicBtn = viewRoot.transform.Find("DialogView/VicBtn/VicBtn").GetComponent<Button>();
        defBtn = viewRoot.transform.Find("DialogView/DefBtn/DefBtn").GetComponent<Button>();
        dialogTittle = viewRoot.transform.Find("DialogView/TitleTxt").GetComponent<Text>();
        dialogContent = viewRoot.transform.Find("DialogView/ContentTxt").GetComponent<Text>();
        btnConfirm = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();
        btnCanel = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();
        // These defaults are the exit confirmation texts; the result branches overwrite
        // dialogContent and hide the title.
        this.dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        this.dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        this.btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
        this.btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");
        tipsVictoryAllStr = diaLogView.transform.Find("nowkillEnemyNumTittle").GetComponent<Text>();
        tipsVictoryAllStr.text = GameMgr.Instance.GetLanguage("bottleGetScore");
        tipsVictoryNowkillEnemyNumValue = diaLogView.transform.Find("nowkillEnemyNumValue").GetComponent<Text>();
        //------------手动注册中介，如果此UI只涉及到与外部其他模块的交流，就使用如此方法手动注册------------//
        ThisMediator = new Battle_RingTossMediator("RING_TOSS_MEDIATOR", this);
        // Registered only after every widget reference above has been assigned.
        Facadex.Instance.RegisterMediator(ThisMediator);
    }
    /// <summary>
    /// Opens the dialog as the exit confirmation. It hides the score lines, shows the title and
    /// content, grows to 1.2 times normalScale over 0.25s, settles to normalScale over 0.15s, and
    /// only then enables each active Button under the dialog.
    /// </summary>
    public void ShowBack()
    {
        // Set before the animation starts, so a ShowTip that arrives while the dialog grows sees
        // the confirmation as open and takes over the dialog.
        isShowBack = true;
        tipsVictoryAllStr.gameObject.SetActive(false);
        tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(false);
        diaLogView.gameObject.SetActive(true);
        diaLogViewLayer.SetActive(true);
        dialogTittle.gameObject.SetActive(true);
        dialogContent.gameObject.SetActive(true);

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

    }

    /// <summary>
    /// Closes the dialog in reverse order. Buttons are disabled first so nothing can be clicked
    /// during the 0.15s grow and the 0.25s shrink to zero, and all hiding waits for the shrink to
    /// finish.
    /// </summary>
    public void Hideback()
    {
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
        {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }
        diaLogView.transform.DOScale(normalScale * 1.2f, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
            {
                // isShowBack stays true through the whole close, so a ShowTip arriving in that
                // window goes ahead rather than being dropped, and its DOKill cancels this
                // callback.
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

    public void ShowTips(BOTips tipType)
    {
        // The coroutine runs on GameMgr.Instance, so its lifetime follows that object rather than
        // this view.
        GameMgr.Instance.StartCoroutine(ShowTip(tipType));
    }
    IEnumerator ShowTip(BOTips tipType)
    {
        // Waits one frame before reading the dialog state.
        yield return null;
        switch (tipType)
        {
            case BOTips.TIMEUP:
                // Set before the early exit below, so it is set even when this tip is dropped.
                ExternalConnectionScripts.Instance.canTrigger = true;
                // Unless the exit confirmation is open or closing, an already visible dialog means
                // a result is on screen, and this tip is dropped.
                if (!isShowBack)
                {
                    if (diaLogView.gameObject.activeSelf || diaLogView.gameObject.activeSelf)
                        yield break;
                }
                isShowBack = false;
                // DOKill stops a running scale tween without completing it, so a pending Hideback
                // callback cannot later hide this result or clear its state.
                diaLogView.transform.DOKill();
                // The content text is filled but stays hidden; the defeat image and the score
                // lines carry the result.
                dialogContent.gameObject.SetActive(false);
                dialogContent.text = GameMgr.Instance.GetLanguage("defeatedContent");

                dialogTittle.gameObject.SetActive(false);
                // Only the defeat button wrapper stays active, so it holds the one button that the
                // end-of-open loop enables.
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
                // English picks its own sprite; every other language uses the default one.
                if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                {
                    tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG_ENGLISH");
                }
                else
                {
                    tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG");
                }
                // Resizes the image to the chosen sprite's pixel size.
                tipsDefeatedTextImg.SetNativeSize();
                tipsDefeatedTextImg.gameObject.SetActive(true);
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
            // Mirrors TIMEUP, but shows the victory wrapper and the Victory child instead of the
            // defeat ones.
            case BOTips.VICTORY:
                ExternalConnectionScripts.Instance.canTrigger = true;
                if (!isShowBack)
                {
                    if (diaLogView.gameObject.activeSelf || diaLogView.gameObject.activeSelf)
                        yield break;
                }
                isShowBack = false;
                diaLogView.transform.DOKill();
                dialogTittle.gameObject.SetActive(false);
                confirmBtn.transform.parent.gameObject.SetActive(false);
                cancelBtn.transform.parent.gameObject.SetActive(false);
                defBtn.transform.parent.gameObject.SetActive(false);
                vicBtn.transform.parent.gameObject.SetActive(true);
                tipsVictoryAllStr.gameObject.SetActive(true);
                tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(true);
                dialogVicObj.SetActive(true);
                dialogDefObj.SetActive(false);
                dialogVicDefObj.gameObject.SetActive(true);
                // Language picks the base sprite, and IsTAS swaps in the clear variant and the
                // clearContent text; for example, English with IsTAS set ends on
                // TIP_CLEAR_ENGLISH. dialogContent is hidden in every case.
                if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                {
                    dialogContent.gameObject.SetActive(false);
                    tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG_ENGLISH");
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

    #region 私有字段

    private Color colorNormal = Color.white;
    private Vector3 normalScale = Vector3.one;
    private Color colorAlpha = new Color(0, 0, 0, 0);

    private RingTossProxy _proxy;
    /// <summary>
    /// True from the start of ShowBack until Hideback's shrink completes; the result branches clear
    /// it when they take over the dialog.
    /// </summary>
    private bool isShowBack;
    #endregion
    public override void Update()
    {
        base.Update();
    }
}
