/*
 * Builds and drives the fruit-shooting battle screen. OnRegister loads the screen prefab. OnInit
 * finds the widgets under viewRoot by path, fills static labels from GameMgr language keys, and
 * hides the result panel and dialog. It then creates and registers Battle_FruitShootMediator,
 * which can reach the widgets through the public properties. ShowBack and Hideback animate the
 * exit dialog in and out with DOTween, toggling the crosshair, mask and dialog buttons. ShowTips
 * stores a tip type and runs the ShowTip coroutine through GameMgr. ShowTips clears
 * ExternalConnectionScripts.canTrigger, and it is set back only when a start, victory or defeat
 * animation finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Battle_FruitShootView : UIView
{
    private Button backBtn;
    private Text levelText;
    private Text timeText;

    private Button tipsDefeatedOrVictoryBack;
    private Text tipsVictoryCurKillNums;
    private Transform tipDefeatedOrVictory;
    private Image tipStart;
    private Image tipsTitleTxtImg;
    private Text tipsVictoryScore;
    private Image tipsMushroomImg;
    private Transform progressPanel;
    private Text customScore;
    private Text currentScore;

    private Transform firePoint;
    private Transform fireTarget;
    public Button BackBtn { get => backBtn; set => backBtn = value; }
    public Text LevelText { get => levelText; set => levelText = value; }
    public Text TimeText { get => timeText; set => timeText = value; }
    public Text TipsVictoryScore { get => tipsVictoryScore; set => tipsVictoryScore = value; }
    /// <summary>
    /// Reads and writes the round number kept as text in the start tip's round label. The getter
    /// uses int.Parse, so it throws FormatException if the label holds non-numeric text. tipsRound
    /// is assigned only in OnInit, so this works only after OnInit.
    /// </summary>
    public int TipsRound { get => int.Parse(tipsRound.text); set => tipsRound.text = value.ToString(); }
    public Transform TipDefeatedOrVictory { get => tipDefeatedOrVictory; set => tipDefeatedOrVictory = value; }
    public Image TipsTitleTxtImg { get => tipsTitleTxtImg; set => tipsTitleTxtImg = value; }
    public Image TipStart { get => tipStart; set => tipStart = value; }
    public Button TipsDefeatedOrVictoryBack { get => tipsDefeatedOrVictoryBack; set => tipsDefeatedOrVictoryBack = value; }
    public Transform ProgressPanel { get => progressPanel; set => progressPanel = value; }
    public Text CustomScore { get => customScore; set => customScore = value; }
    public Text CurrentScore { get => currentScore; set => currentScore = value; }
    public Transform FirePoint => firePoint;
    public Transform FireTarget => fireTarget;

    private Text tipsRound;
    /// <summary>
    /// Passes the tip type from ShowTips to the ShowTip coroutine, which reads it one frame later.
    /// OnDestroy resets it to NONE.
    /// </summary>
    private CommonTips nowTipType;

    private Text timeTextStr;
    private Text goalStr;
    private Text getStr;

    private Text mTextTitleLeftStr;
    #region 弹窗
    private Transform diaLogView;
    private Button confirmBtn;
    private Button cancelBtn;
    public Button ConfirmBtn => confirmBtn;

    public Button CancelBtn => cancelBtn;
    private Text dialogTittle;
    private Text dialogContent;

    private Text btnConfirm;
    private Text btnCanel;
    #endregion
    private Image crossHair;
    public Image CrossHair => crossHair;

    private Transform mask;
    private Image braid;
    /// <summary>
    /// Firepoint prefab instance that OnInit creates and parents outside viewRoot, which is why
    /// OnDestroy destroys it by hand.
    /// </summary>
    private Transform rayOriginal;

    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        // Loads the screen prefab from Resources into viewRootCache. Resources.Load returns null
        // if nothing exists at this path.
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/FruitShoot/Battle_FruitShootView");
    }
    public override void Update()
    {
        base.Update();
    }
    public override void OnInit()
    {
        base.OnInit();
        // Reparents the instance with worldPositionStays false, so it keeps its local layout. The
        // new parent is a UIRoot found by going three parents up from viewRoot and taking that
        // object's first child. Any change to that scene hierarchy breaks the lookup.
        rayOriginal = Object.Instantiate(Resources.Load<RectTransform>("Prefab/UI/Battle/FruitShoot/Firepoint"));
        rayOriginal.SetParent(viewRoot.transform.parent.parent.parent.GetChild(0).Find("UIRoot"), false);
        #region 顶部信息版
        backBtn = viewRoot.transform.Find("Back").GetComponent<Button>();
        levelText = viewRoot.transform.Find("Level/Content").GetComponent<Text>();
        timeText = viewRoot.transform.Find("Timebackground/Text_Second").GetComponent<Text>();
        #endregion
        #region 射线
        firePoint = viewRoot.transform.Find("MuzzleFlash/Smoke/Point");
        // The fire target is a child of the AR camera, not of this view, so it moves with the
        // camera.
        fireTarget = UIManager.Instance.ARCamera.transform.Find("FirePoint");
        #endregion

        tipStart = viewRoot.transform.Find("TipsPanle/start").GetComponent<Image>();
        tipsRound = tipStart.transform.Find("round").GetComponent<Text>();
        
        progressPanel = viewRoot.transform.Find("ProgressTips");
        customScore=progressPanel.Find("Text_CustomKillNum").GetComponent<Text>();
        currentScore=progressPanel.Find("Text_CurrentKillNum").GetComponent<Text>();
        #region 通关信息
        timeTextStr= viewRoot.transform.Find("Timebackground/Text").GetComponent<Text>();
        goalStr=progressPanel.Find("Text_Tip").GetComponent<Text>();
        getStr = progressPanel.Find("Text_CurrentKillNum/Text").GetComponent<Text>();
        mTextTitleLeftStr =viewRoot.transform.Find("Level/levelText").GetComponent<Text>();

        // These labels are set once from language keys and are not refreshed later in this class.
        timeTextStr.text = GameMgr.Instance.GetLanguage("hasTime");
        goalStr.text = GameMgr.Instance.GetLanguage("blockGoalScoreNum");
        getStr.text = GameMgr.Instance.GetLanguage("blockNowScoreNum");
        mTextTitleLeftStr.text = GameMgr.Instance.GetLanguage("bottleTitleLeftStr");
        #endregion
        crossHair = viewRoot.transform.Find("FirePoint").GetComponent<Image>();
        diaLogView = viewRoot.transform.Find("Dialog");
        tipDefeatedOrVictory = diaLogView.Find("VictoryOrDefeate");
        tipsVictoryScore = tipDefeatedOrVictory.Find("currentKillNums").GetComponent<Text>();
        tipsMushroomImg = tipDefeatedOrVictory.Find("MushroomImg").GetComponent<Image>();
        braid = tipDefeatedOrVictory.Find("Braid/Middle").GetComponent<Image>();
        // The score and mushroom are hidden here and shown again only by the victory branch of
        // ShowTip.
        tipsVictoryScore.gameObject.SetActive(false);
        tipsMushroomImg.gameObject.SetActive(false);

        tipsDefeatedOrVictoryBack = tipDefeatedOrVictory.Find("BackOrNextBtn/Btn").GetComponent<Button>();
        tipsTitleTxtImg = tipDefeatedOrVictory.Find("TitleImg").GetComponent<Image>();
        mask = viewRoot.transform.Find("Mask");
        mask.gameObject.SetActive(false);

        tipDefeatedOrVictory.gameObject.SetActive(false);
        // The dialog starts at zero scale and inactive, so ShowBack can grow it from nothing.
        diaLogView.localScale = Vector3.zero;
        diaLogView.gameObject.SetActive(false);

        confirmBtn = viewRoot.transform.Find("Dialog/ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
        cancelBtn = viewRoot.transform.Find("Dialog/CancelBtnIma/CancelBtn").GetComponent<Button>();
        dialogTittle = viewRoot.transform.Find("Dialog/TitleTxt").GetComponent<Text>();
        dialogContent = viewRoot.transform.Find("Dialog/ContentTxt").GetComponent<Text>();

        btnConfirm = viewRoot.transform.Find("Dialog/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();
        btnCanel = viewRoot.transform.Find("Dialog/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();

        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
        btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");
        // The mediator is created last, after every widget field has been assigned.
        ThisMediator = new Battle_FruitShootMediator("FRUITSHOOT_MEDIATOR", this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }
    /// <summary>
    /// Opens the exit dialog. It scales to 1.2 over 0.25 s, then back to 1 over 0.15 s. Only after
    /// this 0.4 s overshoot are the dialog's buttons enabled, so they cannot be clicked
    /// mid-animation.
    /// </summary>
    public void ShowBack()
    {
        crossHair.gameObject.SetActive(false);
        diaLogView.gameObject.SetActive(true);
        mask.gameObject.SetActive(true);
        diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(()=> 
        {
            diaLogView.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.Linear).OnComplete(() => 
            {
                // GetComponentsInChildren without includeInactive returns only buttons on active
                // objects, so buttons whose parents ShowTip deactivated are not re-enabled. The
                // array is rebuilt on every loop pass.
                for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                {
                    diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                }
            });
        });
    }
    /// <summary>
    /// Reverses ShowBack. The dialog buttons are disabled at once so no click lands during the
    /// shrink. The dialog then grows to 1.2 over 0.15 s, shrinks to zero over 0.25 s, and is
    /// deactivated.
    /// </summary>
    public void Hideback()
    {
        crossHair.gameObject.SetActive(true);
        mask.gameObject.SetActive(false);
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
        {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }
        diaLogView.transform.DOScale(Vector3.one*1.2f, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(() => 
            {
                diaLogView.gameObject.SetActive(false);
            });
        });
    }
    /// <summary>
    /// A NONE tip, or any type ShowTip does not handle, leaves canTrigger false, because the
    /// coroutine's default branch does nothing.
    /// </summary>
    public void ShowTips(CommonTips tipType)
    {
        ExternalConnectionScripts.Instance.canTrigger = false;
        nowTipType = tipType;
        GameMgr.Instance.SetGameCoroutine(ShowTip());
    }
    private System.Collections.IEnumerator ShowTip()
    {
        // Waits one frame before reading nowTipType, so the tip appears on the next frame.
        yield return null;


        switch (nowTipType)
        {
            case CommonTips.VICTORY:
                // Returns early if a result panel is already showing, so repeated victory or
                // defeat calls animate only once.
                if (tipDefeatedOrVictory.gameObject.activeSelf) { yield break; }
                mask.gameObject.SetActive(true);
                // Kills any running ShowBack or Hideback tween first, so a pending Hideback
                // callback cannot deactivate the dialog after the result panel appears.
                diaLogView.transform.DOKill();
                diaLogView.gameObject.SetActive(true);
                diaLogView.transform.localScale = Vector3.one;
                // Reuses the exit dialog as the result panel by hiding its confirm and cancel
                // buttons, title and content.
                cancelBtn.transform.parent.gameObject.SetActive(false);
                confirmBtn.transform.parent.gameObject.SetActive(false);
                dialogTittle.gameObject.SetActive(false);
                dialogContent.gameObject.SetActive(false);
                tipDefeatedOrVictory.gameObject.SetActive(true);
                tipsMushroomImg.gameObject.SetActive(true);
                tipsVictoryScore.gameObject.SetActive(true);
                tipsDefeatedOrVictoryBack.transform.GetChild(0).GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>("KO_NEXTIMG");
                braid.sprite = FilesManager.Instance.GetFile<Sprite>("CURVED_RIBBON_VICTORY");
                // The panel starts at 10x scale and shrinks to 1 over 0.2 s. External triggers
                // resume only when that tween completes.
                diaLogView.transform.localScale = new Vector3(10, 10, 10);
                diaLogView.transform.DOScale(Vector3.one, 0.20f)
                    .OnComplete(()=> 
                    {
                        ExternalConnectionScripts.Instance.canTrigger = true;
                    });
                break;
            case CommonTips.DEFEATED:
                if (tipDefeatedOrVictory.gameObject.activeSelf) { yield break; }
                mask.gameObject.SetActive(true);
                diaLogView.transform.DOKill();
                diaLogView.gameObject.SetActive(true);
                diaLogView.transform.localScale = Vector3.one;
                cancelBtn.transform.parent.gameObject.SetActive(false);
                confirmBtn.transform.parent.gameObject.SetActive(false);
                // Unlike victory, the content text stays visible and shows the defeat message,
                // while the score and mushroom stay hidden.
                dialogTittle.gameObject.SetActive(false);
                tipDefeatedOrVictory.gameObject.SetActive(true);
                tipsDefeatedOrVictoryBack.transform.GetChild(0).GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>("KO_RETURNIMG");
                braid.sprite = FilesManager.Instance.GetFile<Sprite>("CURVED_RIBBON_DEFEAT");
                dialogContent.text = GameMgr.Instance.GetLanguage("defeatedContent");
                // Slides the panel from 979 units below centre up to centre over 0.15 s, then
                // re-enables triggers.
                diaLogView.transform.localPosition = new Vector3(0, -979, 0);
                diaLogView.transform.DOLocalMove(Vector3.zero, 0.15f, false)
                    .OnComplete(()=> 
                    {
                        ExternalConnectionScripts.Instance.canTrigger = true;
                    });
                break;
            case CommonTips.START:
                // The start tip grows from 0.6 to full size over 0.5 s and stays visible for 1 s
                // in total. It is then hidden and triggers are re-enabled.
                if (tipStart.gameObject.activeSelf) { yield break; }
                tipStart.gameObject.SetActive(true);
                tipStart.transform.localScale = Vector3.one * 0.6f;
                tipStart.transform.DOScale(Vector3.one, 0.5f);
                yield return new WaitForSeconds(1);
                tipStart.gameObject.SetActive(false);
                ExternalConnectionScripts.Instance.canTrigger = true;
                break;
            default:break;
        }
    }
    public override void OnDestroy()
    {
        // Destroys the Firepoint instance created in OnInit and clears the pending tip type before
        // the base teardown.
        GameObject.Destroy(rayOriginal.gameObject);
        nowTipType = CommonTips.NONE;
        GameMgr.Instance.StopGameCoroutine(ShowTip());
        base.OnDestroy();
    }
}
