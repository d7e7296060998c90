/*
 * Drives the double-gold battle screen. OnRegister loads the prefab, and OnInit finds each child
 * element by its hierarchy path, fills in localized strings, hides the dialog and mask, and
 * registers the mediator. One "Dialog" object serves two purposes: ShowBack and Hideback pop it in
 * and out as an exit confirmation, and ShowTip turns it into the victory or defeat panel by hiding
 * its title and its confirm and cancel containers. ShowTips starts ShowTip as a coroutine through
 * GameMgr. ShowTip also plays the banner for the start of a round.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Battle_DoubleGoldView : UIView
{
    private Button backBtn;
    public Button BackBtn { get { return backBtn; } set { backBtn = value; } }

    private Text levelText;
    /// <summary>
    /// The getter parses the label with Convert.ToInt32, so a label that is not numeric throws
    /// FormatException. The setter writes the integer's string form.
    /// </summary>
    public int LevelText { get { return Convert.ToInt32(levelText.text); } set { levelText.text = value.ToString(); } }
    private Transform flatScreenEffects;
    public Transform FlatScreenEffects { get { return flatScreenEffects; } set { flatScreenEffects = value; } }
    private Transform tipsPanle;
    public Transform TipsPanle { get { return tipsPanle; } set { tipsPanle = value; } }
    private GameObject tipsEnemyComing;
    public GameObject TipsEnemyComing { get { return tipsEnemyComing; } set { tipsEnemyComing = value; } }

    private GameObject dialogDefeatOrVictory;
    public GameObject DialogDefeatOrVictory { get { return dialogDefeatOrVictory; } set { dialogDefeatOrVictory = value; } }
    private Image dialogTitleTextImg;
    public Image DialogTitleTextImg { get { return dialogTitleTextImg; } set { dialogTitleTextImg = value; } }
    private Button dialogDefeatOrVictoryBackBtn;
    public Button DialogDefeatOrVictoryBackBtn { get { return dialogDefeatOrVictoryBackBtn; } set { dialogDefeatOrVictoryBackBtn = value; } }
    private GameObject tipsWarning;
    public GameObject TipsWarning { get { return tipsWarning; } set { tipsWarning = value; } }

    private GameObject tipsCountDown;
    public GameObject TipsCountDown { get { return tipsCountDown; } set { tipsCountDown = value; } }
    private Text tipsCountDownText;
    /// <summary>
    /// Uses the same parse-and-format pattern as LevelText, on the countdown label.
    /// </summary>
    public int TipsCountDownText { get { return Convert.ToInt32(tipsCountDownText.text); } set { tipsCountDownText.text = value.ToString(); } }

    private Transform fireTarget;
    /// <summary>
    /// Read-only. OnInit sets it to the "FirePoint" child of the AR camera, so it stays null until
    /// OnInit has run.
    /// </summary>
    public Transform FireTarget { get { return fireTarget; } }

    private float rotateZ;

    private Image enemyPlaneBgImage;
    public Image EnemyPlaneBgImage { get { return enemyPlaneBgImage; } set { enemyPlaneBgImage = value; } }

    private Text text_Minute;
    public Text Text_Minute { get { return text_Minute; } set { text_Minute = value; } }
    private Text text_Second;
    public Text Text_Second { get { return text_Second; } set { text_Second = value; } }
    private Text goalText;
    public Text GoalText { get { return goalText; } set { goalText = value; } }
    private Text scoreText;
    public Text ScoreText { get { return scoreText; } set { scoreText = value; } }
    private Text text_CurrentComeStr;
    private Text text_WaringStr;

    /// <summary>
    /// Holds the most recent tip passed to ShowTips. OnDestroy reads it.
    /// </summary>
    CommonTips nowTipType;

    private Text getScore;
    public Text GetScore { get { return getScore; } set { getScore = value; } }
    private Image crossHair;
    public Image CrossHair { get { return crossHair; } }
    private Transform diaLogView;
    private Button confirmBtn;
    public Button ConfirmBtn { get { return confirmBtn; } }
    private Button cancelBtn;
    public Button CancelBtn { get { return cancelBtn; } }
    private Text dialogTittle;
    private Text dialogContent;
    private Text btnConfirm;
    private Text btnCanel;
    private Transform mask;
    private Image braid;

    /// <summary>
    /// Resources.Load returns null when no prefab exists at this path.
    /// </summary>
    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/DoubleGold/Battle_DoubleGoldView");
    }

    /// <summary>
    /// Transform.Find returns null for a missing path, and the GetComponent calls on that null
    /// throw, so the prefab's child names must match these path strings exactly.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        backBtn = viewRoot.transform.Find("Back").GetComponent<Button>();
        levelText = viewRoot.transform.Find("Level/Content").GetComponent<Text>();
        flatScreenEffects = viewRoot.transform.Find("FlatScreenEffects");
        tipsPanle = viewRoot.transform.Find("TipsPanle");
        tipsEnemyComing = tipsPanle.Find("enemyComing").gameObject;
        getScore = viewRoot.transform.Find("Middle/Score/GetScore").GetComponent<Text>();
        text_CurrentComeStr = tipsEnemyComing.transform.Find("enemyComingStr").GetComponent<Text>();
        // Localized text is assigned once here, so a later change of language is not reflected in
        // these labels.
        text_CurrentComeStr.text = GameMgr.Instance.GetLanguage("goldFall");
        tipsWarning = tipsPanle.Find("warning").gameObject;
        text_WaringStr = tipsWarning.transform.Find("warningStr").GetComponent<Text>();
        text_WaringStr.text = GameMgr.Instance.GetLanguage("enemyWaring");
        tipsCountDown = tipsPanle.Find("countDown").gameObject;
        tipsCountDownText = tipsPanle.Find("countDown/Time").GetComponent<Text>();
        fireTarget = UIManager.Instance.ARCamera.transform.Find("FirePoint");
        scoreText = viewRoot.transform.Find("GoalAndScore/Score").GetComponent<Text>();
        goalText = viewRoot.transform.Find("GoalAndScore/Goal").GetComponent<Text>();
        text_Second = viewRoot.transform.Find("Time/LastTime").GetComponent<Text>();
        crossHair = viewRoot.transform.Find("FirePoint").GetComponent<Image>();
        diaLogView = viewRoot.transform.Find("Dialog");
        // The dialog starts at scale zero, which lets ShowBack grow it from nothing.
        diaLogView.localScale = Vector3.zero;
        dialogDefeatOrVictory = diaLogView.Find("DefeatOrVictory").gameObject;
        dialogTitleTextImg = dialogDefeatOrVictory.transform.Find("TitleTextImg").GetComponent<Image>();
        dialogDefeatOrVictoryBackBtn = dialogDefeatOrVictory.transform.Find("backBtn/Button").GetComponent<Button>();
        mask = viewRoot.transform.Find("Mask");
        braid = dialogDefeatOrVictory.transform.Find("Braid/Middle").GetComponent<Image>();
        // These paths start at the view root but lead to the buttons inside "Dialog".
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
        viewRoot.transform.Find("Time/Title").GetComponent<Text>().text = GameMgr.Instance.GetLanguage("bottleTimeStr");
        // The result panel, the dialog and the mask all start hidden. ShowBack and ShowTip
        // activate them again.
        dialogDefeatOrVictory.gameObject.SetActive(false);
        diaLogView.gameObject.SetActive(false);
        mask.gameObject.SetActive(false);
        // The mediator is created only after every field has been assigned, so it can use the
        // view's properties straight away. It is registered under the name "DOUBLE_GOLD_MEDIATOR".
        ThisMediator = new Battle_DoubleGoldMedialtor("DOUBLE_GOLD_MEDIATOR", this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }

    /// <summary>
    /// Pops the dialog to 1.2 times its size in 0.25s and settles it at 1 in 0.15s, 0.4s in total.
    /// The buttons that Hideback disabled are enabled again only after both tweens finish, so the
    /// dialog cannot be pressed while it is still opening.
    /// </summary>
    public void ShowBack()
    {
        crossHair.gameObject.SetActive(false);
        diaLogView.gameObject.SetActive(true);
        mask.gameObject.SetActive(true);
        diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
            {
                // GetComponentsInChildren<Button>() skips inactive children by default. Buttons
                // inside the containers that ShowTip deactivated are therefore left unchanged.
                for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                {
                    diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                }

            });
        });
    }

    /// <summary>
    /// Disables the dialog's buttons first so they cannot be pressed during the closing animation.
    /// The dialog swells to 1.2 in 0.15s, shrinks to zero in 0.25s, and is then deactivated. The
    /// crosshair stays hidden.
    /// </summary>
    public void Hideback()
    {
        crossHair.gameObject.SetActive(false);
        mask.gameObject.SetActive(false);
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
        {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;

        }
        diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
            {
                diaLogView.gameObject.SetActive(false);
            });
        });
    }

    /// <summary>
    /// The tip is stored in nowTipType before ShowTip starts through GameMgr.SetGameCoroutine.
    /// </summary>
    public void ShowTips(CommonTips tipType)
    {
        nowTipType = tipType;
        GameMgr.Instance.SetGameCoroutine(ShowTip(tipType));
    }

    IEnumerator ShowTip(CommonTips tipType)
    {
        // Waits one frame before showing anything.
        yield return null;
        switch (tipType)
        {
            case CommonTips.VICTORY:
                {
                    // Once the result panel is active, a second VICTORY or DEFEATED does nothing,
                    // because nothing in this class deactivates the panel again.
                    if (dialogDefeatOrVictory.activeSelf) yield break;
                    mask.gameObject.SetActive(true);
                    // Stops any ShowBack or Hideback tween still running on the dialog. DOKill
                    // does not complete them by default, so Hideback's callback that deactivates
                    // the dialog cannot fire after the result panel appears.
                    diaLogView.transform.DOKill();
                    diaLogView.gameObject.SetActive(true);
                    diaLogView.localScale = Vector3.one;
                    dialogTittle.gameObject.SetActive(false);
                    // Hides the exit-confirmation parts, because the dialog is being reused as the
                    // result panel.
                    confirmBtn.transform.parent.gameObject.SetActive(false);
                    cancelBtn.transform.parent.gameObject.SetActive(false);
                    dialogDefeatOrVictory.SetActive(true);
                    braid.sprite = FilesManager.Instance.GetFile<Sprite>("CURVED_RIBBON_VICTORY");
                    dialogDefeatOrVictoryBackBtn.transform.GetChild(0).GetComponent<Image>().sprite
                        = FilesManager.Instance.GetFile<Sprite>("KO_NEXTIMG");
                    dialogContent.text = GameMgr.Instance.GetLanguage("victoryContent");
                    // The victory panel starts ten times its size and shrinks to 1 over 0.2s.
                    // ExternalConnectionScripts.canTrigger becomes true only when that tween ends.
                    diaLogView.transform.localScale = new Vector3(10, 10, 10);
                    diaLogView.transform.DOScale(Vector3.one, 0.2f).OnComplete(
                        () =>
                        {
                            ExternalConnectionScripts.Instance.canTrigger = true;

                        });
                    break;
                }
            case CommonTips.DEFEATED:
                {
                    if (dialogDefeatOrVictory.activeSelf) yield break;
                    mask.gameObject.SetActive(true);
                    diaLogView.transform.DOKill();
                    diaLogView.gameObject.SetActive(true);
                    diaLogView.localScale = Vector3.one;
                    dialogTittle.gameObject.SetActive(false);
                    confirmBtn.transform.parent.gameObject.SetActive(false);
                    cancelBtn.transform.parent.gameObject.SetActive(false);
                    dialogDefeatOrVictory.SetActive(true);
                    braid.sprite = FilesManager.Instance.GetFile<Sprite>("CURVED_RIBBON_DEFEAT");
                    dialogDefeatOrVictoryBackBtn.transform.GetChild(0).GetComponent<Image>().sprite
                        = FilesManager.Instance.GetFile<Sprite>("KO_RETURNIMG");
                    dialogContent.text = GameMgr.Instance.GetLanguage("defeatedContent");
                    // Instead of scaling, the defeat panel slides up from y = -979 to the centre
                    // in 0.15s, then sets canTrigger.
                    diaLogView.transform.localPosition = new Vector3(0, -979, 0);
                    diaLogView.transform.DOLocalMove(Vector3.zero, 0.15f, false).OnComplete(() =>
                    {
                        ExternalConnectionScripts.Instance.canTrigger = true;
                    });
                    break;
                }
            case CommonTips.BEGIN:
                {
                    // A running tween with the id "enemyComing" means the banner is still playing,
                    // so a repeated BEGIN is ignored. The text fade uses a different id and is not
                    // checked here.
                    if (DOTween.IsTweening("enemyComing"))
                    {
                        yield break;
                    }
                    tipsEnemyComing.SetActive(true);
                    tipsEnemyComing.transform.localScale = Vector3.zero;
                    // The banner grows from 0 to 1 over 0.5s. Its image then fades with 5 yoyo
                    // loops of 0.5s each, 2.5s in all. An odd number of loops ends on the
                    // transparent colour, which is why the callback restores white before hiding
                    // the banner.
                    tipsEnemyComing.transform.DOScale(Vector3.one, 0.5f).SetId("enemyComing").OnComplete(() =>
                    {
                        tipsEnemyComing.GetComponent<Image>().DOColor(new Color(0, 0, 0, 0), 0.5f).SetId("enemyComing").SetEase(Ease.Linear).SetLoops(5, LoopType.Yoyo).OnComplete(() =>
                        {
                            tipsEnemyComing.GetComponent<Image>().color = Color.white;
                            tipsEnemyComing.SetActive(false);
                        });
                        // The label fades in step with the image. Its callback resets only the
                        // image and hides the banner.
                        text_CurrentComeStr.GetComponent<Text>().DOColor(new Color(0, 0, 0, 0), 0.5f).SetId("enemyComingText").SetEase(Ease.Linear).SetLoops(5, LoopType.Yoyo).OnComplete(() =>
                        {
                            tipsEnemyComing.GetComponent<Image>().color = Color.white;
                            tipsEnemyComing.SetActive(false);
                        });
                    });
                    break;
                }
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Runs after the base teardown and passes GameMgr.StopGameCoroutine a ShowTip enumerator
        // built from nowTipType.
        GameMgr.Instance.StopGameCoroutine(ShowTip(nowTipType));
    }
}
