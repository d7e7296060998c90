/*
 * Loads the mole-attack battle screen prefab, finds its buttons, labels and panels by child path,
 * and animates the overlays shown during a round. OnRegister caches the prefab, and OnInit then
 * looks up children under viewRoot, sets localized texts, hides every overlay and registers a
 * Battle_MoleAttackMediator that holds this view. One Dialog transform is shared by the
 * exit-confirmation dialog (ShowBack/Hideback) and the victory or defeat result (ShowTips), with
 * the mask and crosshair toggled alongside it. ShowTips runs its animations as a coroutine through
 * GameMgr, and OnDestroy moves the AR camera's fire target back out before base teardown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
public class Battle_MoleAttackView : UIView
{
    #region 属性
    private Button backBtn;
    public Button BackBtn
    {
        get { return backBtn; }
        set { backBtn = value; }
    }
    private Text levelText;
    public Text LevelText
    {
        get { return levelText; }
        set { levelText = value; }
    }

    private Text timeText;
    public Text TimeText
    {
        get { return timeText; }
        set { timeText = value; }
    }

    private Transform tipsPanel;
    public Transform TipsPanel
    {
        get { return tipsPanel; }
        set { tipsPanel = value; }
    }

    private Transform dialogDefeatOrVictory;
    public Transform DialogDefeatOrVictory
    {
        get { return dialogDefeatOrVictory; }
        set { dialogDefeatOrVictory = value; }
    }
    private Transform victoryPanel;
    private Button dialogDefeatedOrVictoryBack;
    private Text tipsVictoryCurKillNums;
    private Image dialogDefeatOrVictoryTextImg;

    private Image tipStart;
    public Image TipStart
    {
        get { return tipStart; }
        set { tipStart = value; }
    }
    public Button DialogDefeatedOrVictoryBack
    {
        get { return dialogDefeatedOrVictoryBack; }
        set { dialogDefeatedOrVictoryBack = value; }
    }
    public Image DialogDefeatOrVictoryTextImg
    {
        get { return dialogDefeatOrVictoryTextImg; }
        set { dialogDefeatOrVictoryTextImg = value; }
    }
    private Transform progressPanel;
    public Transform ProgressPanel
    {
        get { return progressPanel; }
        set { progressPanel = value; }
    }

    private Text customKillNum;
    public Text CustomKillNum
    {
        get { return customKillNum; }
        set { customKillNum = value; }
    }
    private Text currentKillNum;
    public Text CurrentKillNum
    {
        get { return currentKillNum; }
        set { currentKillNum = value; }
    }

    /// <summary>
    /// Point inside the muzzle-flash effect.
    /// </summary>
    private Transform firePoint;
    public Transform FirePoint
    {
        get { return firePoint; }
    }

    /// <summary>
    /// Child of the AR camera, not of this view, so its position outlives the view and is reset in
    /// OnDestroy.
    /// </summary>
    private Transform fireTarget;
    public Transform FireTarget
    {
        get { return fireTarget; }
    }
    /// <summary>
    /// Last tip passed to ShowTips, read again in OnDestroy.
    /// </summary>
    private MoleAttackTips nowTipType;
    #endregion

    private Text titleStr;
    private Image crossHair;
    public Image CrossHair
    {
        get { return crossHair; }
    }

    private Transform diaLogView;
    private Button confirmBtn;
    public Button ConfirmBtn
    {
        get { return confirmBtn; }
    }
    private Button cancelBtn;
    public Button CancelBtn
    {
        get { return cancelBtn; }
    }
    private Text dialogTittle;
    private Text dialogContent;
    private Text btnConfirm;
    private Text btnCanel;
    private Transform mask;
    private Image braid;
    public override void Update()
    {
        base.Update();
    }
    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        // Resources.Load returns null if nothing exists at this path.
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/MoleAttack/Battle_MoleAttackView");
    }

    public override void OnInit()
    {
        base.OnInit();
        // Each path must match the prefab hierarchy exactly; Find returns null for a missing child
        // and the following GetComponent call then throws.
        backBtn = viewRoot.transform.Find("Back").GetComponent<Button>();
        levelText = viewRoot.transform.Find("Level/Content").GetComponent<Text>();
        timeText = viewRoot.transform.Find("Timebackground/Text_Second").GetComponent<Text>();

        firePoint = viewRoot.transform.Find("MuzzleFlash/Smoke/Point");
        fireTarget = UIManager.Instance.ARCamera.transform.Find("FirePoint");
        // Keeps x and y but sets local z to 50; OnDestroy later sets the whole position to (0, 3,
        // 300).
        fireTarget.localPosition = new Vector3(fireTarget.localPosition.x, fireTarget.localPosition.y,50);

        tipsPanel = viewRoot.transform.Find("TipsPanle");
        tipStart = tipsPanel.transform.Find("start").GetComponent<Image>();

        progressPanel = viewRoot.transform.Find("ProgressTips");
        customKillNum = progressPanel.Find("Text_CustomKillNum").GetComponent<Text>();
        currentKillNum = progressPanel.Find("Text_CurrentKillNum").GetComponent<Text>();

        titleStr = viewRoot.transform.Find("Level/LeftText").GetComponent<Text>();
        titleStr.text = GameMgr.Instance.GetLanguage("bottleTitleLeftStr");

        crossHair = viewRoot.transform.Find("FirePoint").GetComponent<Image>();

        diaLogView = viewRoot.transform.Find("Dialog");
        // The dialog starts at scale zero, so ShowBack's grow tween starts from nothing.
        diaLogView.localScale = Vector3.zero;
        confirmBtn = viewRoot.transform.Find("Dialog/ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
        cancelBtn = viewRoot.transform.Find("Dialog/CancelBtnIma/CancelBtn").GetComponent<Button>();
        dialogTittle = viewRoot.transform.Find("Dialog/TitleTxt").GetComponent<Text>();
        dialogContent = viewRoot.transform.Find("Dialog/ContentTxt").GetComponent<Text>();
        btnConfirm = viewRoot.transform.Find("Dialog/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();
        btnCanel = viewRoot.transform.Find("Dialog/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();
        // The result panel sits inside Dialog, so it only shows while Dialog is active.
        dialogDefeatOrVictory = diaLogView.Find("DefeatOrVictory");
        victoryPanel = dialogDefeatOrVictory.Find("Victory");
        dialogDefeatOrVictoryTextImg = dialogDefeatOrVictory.Find("TitleTextImg").GetComponent<Image>();
        tipsVictoryCurKillNums = victoryPanel.Find("currentKillNums").GetComponent<Text>();
        dialogDefeatedOrVictoryBack = dialogDefeatOrVictory.Find("backBtn/Button").GetComponent<Button>();

        mask = viewRoot.transform.Find("Mask");
        braid = dialogDefeatOrVictory.Find("Braid/Middle").GetComponent<Image>();
       
        // Default exit-confirmation texts; the DEFEATED branch of ShowTip overwrites dialogContent
        // with the defeat text, and no code in this class sets it back.
        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
        btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");

        // All overlays start hidden until ShowBack or ShowTips opens them.
        dialogDefeatOrVictory.gameObject.SetActive(false);
        diaLogView.gameObject.SetActive(false);
        victoryPanel.gameObject.SetActive(false);
        mask.gameObject.SetActive(false);

        // The mediator is registered with Facadex under the key "MOLEATTACK_MEDIATOR".
        ThisMediator = new Battle_MoleAttackMediator("MOLEATTACK_MEDIATOR", this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }


    //退出确认对话框
    public void ShowBack()
    {

        // Hides the crosshair and shows the dialog and mask, then tweens scale to 1.2 over 0.25 s
        // and back to 1 over 0.15 s, 0.4 s in all.
        crossHair.gameObject.SetActive(false);
        diaLogView.gameObject.SetActive(true);
        mask.gameObject.SetActive(true);
        diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(() => {
            diaLogView.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.Linear).OnComplete(() => {
                // Buttons are enabled only after both tweens finish, undoing Hideback;
                // GetComponentsInChildren skips inactive objects by default, so buttons under
                // hidden containers are not touched.
                for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                {
                    diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                }
            });
        
        });
      
    }
    /// <summary>
    /// Buttons are disabled before the close tween so nothing can be clicked during the 0.4 s
    /// close; the dialog ends at scale zero and inactive, the state ShowBack expects.
    /// </summary>
    public void Hideback()
    {
        crossHair.gameObject.SetActive(true);
        mask.gameObject.SetActive(false);
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
        {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }
        diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.15f).SetEase(Ease.Linear).OnComplete(() => {
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(() => {
                diaLogView.gameObject.SetActive(false);
            });
        });
    }
    /// <summary>
    /// The coroutine runs through GameMgr rather than this view's own StartCoroutine.
    /// </summary>
    public void ShowTips(MoleAttackTips tipType)
    {
        this.nowTipType = tipType;
        GameMgr.Instance.SetGameCoroutine(ShowTip(tipType));
    }
    IEnumerator ShowTip(MoleAttackTips tipType)
    {
        // Waits one frame before acting on the tip.
        yield return null;
        // LOSETIME, BINGO and any other value match no case and show nothing here.
        switch (tipType)
        {
            case MoleAttackTips.VICTORY:
                //模态胜利类弹出框
                if (dialogDefeatOrVictory.gameObject.activeSelf) yield break;
                // Stops any ShowBack or Hideback tween still running, which could otherwise
                // rescale or deactivate the dialog while the result shows.
                diaLogView.transform.DOKill();
                diaLogView.gameObject.SetActive(true);
                // Held false during the entrance tween and set true again only in its OnComplete.
                ExternalConnectionScripts.Instance.canTrigger = false;
                mask.gameObject.SetActive(true);
                dialogDefeatOrVictory.gameObject.SetActive(true);
                victoryPanel.gameObject.SetActive(true);
                // Copies the kill count currently shown in the progress panel.
                tipsVictoryCurKillNums.text = this.currentKillNum.text;
                dialogContent.gameObject.SetActive(false);
                // Confirm and cancel containers and the title are hidden so only the result panel
                // shows.
                confirmBtn.transform.parent.gameObject.SetActive(false);
                cancelBtn.transform.parent.gameObject.SetActive(false);
                dialogTittle.gameObject.SetActive(false);
                braid.sprite = FilesManager.Instance.GetFile<Sprite>("CURVED_RIBBON_VICTORY");
                dialogDefeatedOrVictoryBack.transform.GetChild(0).GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>("KO_NEXTIMG");
                // Victory drops in from 10x scale to 1 over 0.2 s; defeat instead slides up from
                // local y = -979 to the origin over 0.15 s at scale 1.
                diaLogView.localScale = new Vector3(10, 10, 10);
                diaLogView.DOScale(Vector3.one, 0.2f).OnComplete(()=> {
                    ExternalConnectionScripts.Instance.canTrigger = true;
                });
                break;
            case MoleAttackTips.DEFEATED:
                if(dialogDefeatOrVictory.gameObject.activeSelf) yield break;
                diaLogView.transform.DOKill();
                diaLogView.gameObject.SetActive(true);
                ExternalConnectionScripts.Instance.canTrigger = false;
                mask.gameObject.SetActive(true);
                dialogDefeatOrVictory.gameObject.SetActive(true);
                confirmBtn.transform.parent.gameObject.SetActive(false);
                cancelBtn.transform.parent.gameObject.SetActive(false);
                dialogTittle.gameObject.SetActive(false);
                braid.sprite = FilesManager.Instance.GetFile<Sprite>("CURVED_RIBBON_DEFEAT");
                dialogDefeatedOrVictoryBack.transform.GetChild(0).GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>("KO_RETURNIMG");
                // Unlike victory, defeat keeps dialogContent visible and fills it with the defeat
                // text.
                dialogContent.text = GameMgr.Instance.GetLanguage("defeatedContent");
                diaLogView.localPosition = new Vector3(0,- 979, 0);
                diaLogView.localScale = Vector3.one;
                diaLogView.DOLocalMove(Vector3.zero, 0.15f).OnComplete(() =>
                {
                    ExternalConnectionScripts.Instance.canTrigger = true;
                });
 
                break;
            case MoleAttackTips.START:
                
                // Skipped while the start image is still showing; otherwise it appears at world
                // origin, scales to one over 0.5 s and is hidden after 1 s.
                if (tipStart.gameObject.activeSelf) yield break;
                tipStart.gameObject.SetActive(true);
                tipStart.transform.position = Vector3.zero;
                tipStart.transform.DOScale(Vector3.one, 0.5f);
                yield return new WaitForSeconds(1.0f);
                tipStart.gameObject.SetActive(false);
                break;
            case MoleAttackTips.TIMELESS:
                // The Outline's enabled state doubles as a flag: once on, later TIMELESS calls
                // return early; timeText needs both Outline and Animation components.
                if (timeText.GetComponent<Outline>().enabled) yield break;
                if (!timeText.GetComponent<Outline>().enabled)
                {
                    timeText.GetComponent<Outline>().enabled = true;
                }
                timeText.GetComponent<Animation>().Play("outline_anim");
                break;
        }
        if (tipType == MoleAttackTips.TIMELESS || tipType == MoleAttackTips.LOSETIME) yield break;
    }
    public override void OnDestroy()
    {
        // Sets the camera's fire target to (0, 3, 300) rather than its state before OnInit.
        fireTarget.localPosition = new Vector3(0f, 3f, 300f);
        GameMgr.Instance.StopGameCoroutine(ShowTip(this.nowTipType));
        base.OnDestroy();
    }
}
