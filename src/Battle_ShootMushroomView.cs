/*
 * Runs the shoot-mushroom battle HUD: OnRegister stores the view prefab in viewRootCache, and
 * OnInit finds each child widget by path, fills the localized labels, hides the result panel, mask
 * and dialog, and registers a mediator that is handed this view. One Dialog transform is shared by
 * the exit confirmation (ShowBack/Hideback) and the victory/defeat panel (ShowTips/ShowTip), so
 * each path switches that dialog's children on or off and drives its scale or position with
 * DOTween. ShowTips stores the tip type in a field that the coroutine reads one frame later.
 * Result animations end by setting ExternalConnectionScripts.Instance.canTrigger to true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using PureMVC.Interfaces;
using DG.Tweening;

/// <summary>
/// UI view that overrides the UIView lifecycle hooks OnRegister, OnInit, Update and OnDestroy.
/// </summary>
public class Battle_ShootMushroomView : UIView {

    private Button backBtn;//返回主界面
    private Text levelText;//关卡数
    private Text timeText;//时间
    private Button tipsDefeatedOrVictoryBack;//胜负界面里的下一关和再次挑战按钮
    private Text tipsVictoryCurKillNums;//胜利界面里的击杀数量
    private Transform tipDefeatedOrVictory;//胜利界面
    private Image tipStart;//游戏开始提示
    private Image tipsTitleTxtImg;//胜负界面里标题
    private Text tipsVictoryScore;//胜负界面里的分数
    private Image tipsMushroomImg;//胜负界面里的图片
    private Transform progressPanel;//进度提示面板
    private Text customScore;//游戏目标分数
    private Text currentScore;//当前得分
    private Transform firePoint;//冲击波发射点
    private Transform fireTarget;//冲击波目标点
    private Text tipsRound;//提示界面里的波数（多少波到多少波）

    private CommonTips nowTipType;//当前的提示类型

    //多语言
    private Text timeTextStr;//时间
    private Text goalStr;//游戏目标分数
    private Text getStr;//当前得分
    private Text mTextTitleLeftStr;//Level那里的标题

    private Transform diaLogView;//返回主界面的对话框
    private Button confirmBtn;//确定按钮（是）
    private Button cancelBtn;//退出按钮（否）
    private Text dialogTittle;//点击退出弹出的界面的标题
    private Text dialogContent;//点击退出弹出的界面的具体描述
    private Text btnConfirm;//确定按钮文本（是）
    private Text btnCanel;//退出按钮文本（否）
    private Image crossHair;//准星

    private Transform mask;//遮罩
    private Image braid;//点击再次挑战和下一关时的条带


    public Button BackBtn {
        get {
            return backBtn;
        }

        set {
            backBtn = value;
        }
    }

    public Text LevelText {
        get {
            return levelText;
        }

        set {
            levelText = value;
        }
    }

    public Text TimeText {
        get {
            return timeText;
        }

        set {
            timeText = value;
        }
    }

    public Text TipsVictoryScore {
        get {
            return tipsVictoryScore;
        }

        set {
            tipsVictoryScore = value;
        }
    }

    public Text TipsRound {
        get {
            return tipsRound;
        }

        set {
            tipsRound = value;
        }
    }

    public Transform TipDefeatedOrVictory {
        get {
            return tipDefeatedOrVictory;
        }

        set {
            tipDefeatedOrVictory = value;
        }
    }

    public Image TipsTitleTxtImg {
        get {
            return tipsTitleTxtImg;
        }

        set {
            tipsTitleTxtImg = value;
        }
    }

    public Image TipStart {
        get {
            return tipStart;
        }

        set {
            tipStart = value;
        }
    }

    public Button TipsDefeatedOrVictoryBack {
        get {
            return tipsDefeatedOrVictoryBack;
        }

        set {
            tipsDefeatedOrVictoryBack = value;
        }
    }

    public Transform ProgressPanel {
        get {
            return progressPanel;
        }

        set {
            progressPanel = value;
        }
    }

    public Text CustomScore {
        get {
            return customScore;
        }

        set {
            customScore = value;
        }
    }

    public Text CurrentScore {
        get {
            return currentScore;
        }

        set {
            currentScore = value;
        }
    }

    /// <summary>
    /// FirePoint and FireTarget have getters only and are assigned in OnInit, so both stay null
    /// until it has run.
    /// </summary>
    public Transform FirePoint {
        get {
            return firePoint;
        }
    }

    public Transform FireTarget {
        get {
            return fireTarget;
        }
    }

    public Button ConfirmBtn {
        get {
            return confirmBtn;
        }
    }

    public Button CancelBtn {
        get {
            return cancelBtn;
        }
    }

    public Image CrossHair {
        get {
            return crossHair;
        }
    }

    public override void OnRegister(UIViewType viewType, UIType type) {
        base.OnRegister(viewType, type);

        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/ShootMushroom/Battle_ShootMushroomView");
    }

    public  override void Update() {
        base.Update();
    }

    public override void OnInit() {
        base.OnInit();

        backBtn = viewRoot.transform.Find("Back").GetComponent<Button>();
        levelText = viewRoot.transform.Find("Level/Content").GetComponent<Text>();
        timeText = viewRoot.transform.Find("Timebackground/Text_Second").GetComponent<Text>();
            
        firePoint = viewRoot.transform.Find("MuzzleFlash/Smoke/Point");
        // The fire target hangs under the AR camera rather than under viewRoot, so
        // UIManager.Instance.ARCamera must exist and have a FirePoint child when OnInit runs.
        fireTarget = UIManager.Instance.ARCamera.transform.Find("FirePoint");
        tipStart = viewRoot.transform.Find("TipsPanle/start").GetComponent<Image>();//开始提示
        tipsRound = tipStart.transform.Find("round").GetComponent<Text>();

        //进度提示
        progressPanel = viewRoot.transform.Find("ProgressTips");
        customScore = progressPanel.Find("Text_CustomKillNum").GetComponent<Text>(); 
        currentScore = progressPanel.Find("Text_CurrentKillNum").GetComponent<Text>();

        //多语言
        timeTextStr = viewRoot.transform.Find("Timebackground/Text").GetComponent<Text>();
        goalStr = progressPanel.Find("Text_Tip").GetComponent<Text>();
        getStr = progressPanel.Find("Text_CurrentKillNum/Text").GetComponent<Text>();
        mTextTitleLeftStr = viewRoot.transform.Find("Level/levelText").GetComponent<Text>();

        timeTextStr.text = GameMgr.Instance.GetLanguage("hasTime");
        goalStr.text = GameMgr.Instance.GetLanguage("blockGoalScoreNum");
        getStr.text = GameMgr.Instance.GetLanguage("blockNowScoreNum");
        mTextTitleLeftStr.text = GameMgr.Instance.GetLanguage("bottleTitleLeftStr");//等级文本

        crossHair = viewRoot.transform.Find("FirePoint").GetComponent<Image>();

        #region 胜负界面

        diaLogView = viewRoot.transform.Find("Dialog");
        tipDefeatedOrVictory = diaLogView.Find("VictoryOrDefeate");

        tipsVictoryScore = tipDefeatedOrVictory.Find("currentKillNums").GetComponent<Text>();//胜负界面里的分数
        tipsMushroomImg = tipDefeatedOrVictory.Find("MushroomImg").GetComponent<Image>();//胜负界面里的图片
        braid = tipDefeatedOrVictory.Find("Braid/Middle").GetComponent<Image>();//胜负界面里的条带

        // The mushroom image and score stay hidden by default; only the victory branch of ShowTip
        // turns them on.
        tipsVictoryScore.gameObject.SetActive(false);
        tipsMushroomImg.gameObject.SetActive(false);

        tipsDefeatedOrVictoryBack = tipDefeatedOrVictory.Find("BackOrNextBtn/Btn").GetComponent<Button>();//胜负界面里的下一关和再次挑战按钮
        tipsTitleTxtImg = tipDefeatedOrVictory.Find("TitleImg").GetComponent<Image>();//胜负界面里标题

        mask = viewRoot.transform.Find("Mask");

        mask.gameObject.SetActive(false);

        //默认关闭胜利界面
        tipDefeatedOrVictory.gameObject.SetActive(false);
        #endregion

        #region 对话框
        // Starting the dialog at zero scale and inactive lets ShowBack's pop-in grow it from
        // nothing.
        diaLogView.localScale = Vector3.zero;
        diaLogView.gameObject.SetActive(false);
        confirmBtn = viewRoot.transform.Find("Dialog/ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
        cancelBtn = viewRoot.transform.Find("Dialog/CancelBtnIma/CancelBtn").GetComponent<Button>();
        dialogTittle = viewRoot.transform.Find("Dialog/TitleTxt").GetComponent<Text>();
        dialogContent = viewRoot.transform.Find("Dialog/ContentTxt").GetComponent<Text>();
        btnConfirm = viewRoot.transform.Find("Dialog/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();
        btnCanel = viewRoot.transform.Find("Dialog/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();

        //多语言
        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
        btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");
        #endregion

        //创建Mediator, 将它注册到Facade中
        ThisMediator = new Battle_ShootMushroomMediator("SHOOTMUSHROOM_MEDIATOR", this);
        // The mediator is registered only after every lookup above, so the view it receives is
        // fully wired.
        Facadex.Instance.RegisterMediator(ThisMediator);
    }

    //显示 退出对话框
    public void ShowBack() {
        // The crosshair is hidden while the exit dialog is open and restored by Hideback.
        crossHair.gameObject.SetActive(false);
        // Killing running tweens stops a Hideback shrink in progress, so its OnComplete cannot
        // deactivate the dialog while it is being shown again.
        diaLogView.transform.DOKill();
        diaLogView.gameObject.SetActive(true);
        mask.gameObject.SetActive(true);
        // The dialog grows to 1.2 over 0.25s and then settles to 1 over 0.15s. Its buttons are
        // re-enabled only after that, so clicks during the pop-in are ignored.
        diaLogView.transform.DOScale(Vector3.one*1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(()=> {
            diaLogView.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.Linear).OnComplete(() => {
                // GetComponentsInChildren skips inactive objects by default, so buttons whose
                // parents were hidden by a result panel are not re-enabled here.
                for (int num = 0; num < diaLogView.GetComponentsInChildren<Button>().Length; num++) {
                    diaLogView.GetComponentsInChildren<Button>()[num].enabled = true;
                }
            });
        });           
    }

    //隐藏 退出对话框
    public void Hideback() {
        crossHair.gameObject.SetActive(true);
        mask.gameObject.SetActive(false);
        // Buttons are disabled before the shrink starts, so they cannot be clicked while the
        // dialog animates out. The mask and crosshair return immediately.
        for (int num = 0; num < diaLogView.GetComponentsInChildren<Button>().Length; num++) {
            diaLogView.GetComponentsInChildren<Button>()[num].enabled = false;
        }
        diaLogView.transform.DOScale(Vector3.one*1.2f, 0.15f).SetEase(Ease.Linear).OnComplete(() => {
            // The dialog is deactivated only after it reaches 1.2 and then zero, about 0.4s in
            // total.
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(() => {
                diaLogView.gameObject.SetActive(false);
            });
        });
    }

    //显示 提示
    public void ShowTips(CommonTips tipType) {
        // The type is kept in a field because the coroutine reads it a frame later. For example,
        // ShowTips(VICTORY) followed by ShowTips(START) in the same frame makes both coroutines
        // run the START branch.
        nowTipType = tipType;
        GameMgr.Instance.SetGameCoroutine(ShowTip());
    }

    //显示 游戏提示
    IEnumerator ShowTip() {
        // Waiting one frame defers all tip handling until after the caller's frame.
        yield return null;
        switch (nowTipType) {
            case CommonTips.VICTORY: {//胜利提示
                // If the result panel is already active, a repeated victory or defeat request does
                // nothing.
                if (tipDefeatedOrVictory.gameObject.activeSelf) yield break;
                //生成对话框
                mask.gameObject.SetActive(true);
                diaLogView.gameObject.SetActive(true);
                diaLogView.transform.DOKill();
                // The scale is reset after DOKill so an interrupted ShowBack or Hideback tween
                // leaves no partial size. The exit dialog's buttons, title and text are then
                // hidden so only the result panel shows.
                diaLogView.transform.localScale = Vector3.one;
                cancelBtn.transform.parent.gameObject.SetActive(false);
                confirmBtn.transform.parent.gameObject.SetActive(false);
                dialogTittle.gameObject.SetActive(false);
                dialogContent.gameObject.SetActive(false);
                //生成预设
                tipDefeatedOrVictory.gameObject.SetActive(true);
                tipsMushroomImg.gameObject.SetActive(true);
                tipsVictoryScore.gameObject.SetActive(true);
                //设置按键图片
                tipsDefeatedOrVictoryBack.transform.GetChild(0).GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>("KO_NEXTIMG");
                //设置边框图片
                braid.sprite= FilesManager.Instance.GetFile<Sprite>("CURVED_RIBBON_VICTORY");
                //缩放动画
                diaLogView.transform.localScale = new Vector3(10, 10, 10);
                diaLogView.transform.DOScale(Vector3.one,0.2f).OnComplete(()=> {
                    ExternalConnectionScripts.Instance.canTrigger=true;
                });

            }
            break;
            case CommonTips.DEFEATED: {//失败提示
                // Unlike victory, defeat leaves the content label visible and fills it with the
                // defeat text. It does not turn on the mushroom image or score.
                if (tipDefeatedOrVictory.gameObject.activeSelf) yield break;
                //生成对话框
                mask.gameObject.SetActive(true);
                diaLogView.gameObject.SetActive(true);
                diaLogView.transform.DOKill();
                diaLogView.transform.localScale = Vector3.one;
                cancelBtn.transform.parent.gameObject.SetActive(false);
                confirmBtn.transform.parent.gameObject.SetActive(false);
                dialogTittle.gameObject.SetActive(false);
                //生成预设
                tipDefeatedOrVictory.gameObject.SetActive(true);
                //设置按键图片
                tipsDefeatedOrVictoryBack.transform.GetChild(0).GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>("KO_RETURNIMG");
                //设置边框图片
                braid.sprite = FilesManager.Instance.GetFile<Sprite>("CURVED_RIBBON_DEFEAT");
                //设置文本
                dialogContent.text = GameMgr.Instance.GetLanguage("defeatedContent");
                //缩放动画
                diaLogView.transform.localPosition = new Vector3(0, -979f, 0);
                diaLogView.transform.DOLocalMove(Vector3.zero, 0.15f).OnComplete(() => {
                    ExternalConnectionScripts.Instance.canTrigger = true;
                });
            }
            break;

            case CommonTips.START: {//开始提示
                // The start banner pops from 0.6 to 1 over 0.5s and is hidden after one second of
                // scaled time. A second START request while it is visible is ignored.
                if (tipStart.gameObject.activeSelf) yield break;
                tipStart.gameObject.SetActive(true);
                tipStart.transform.localScale = Vector3.one*0.6f;
                tipStart.transform.DOScale(Vector3.one, 0.5f);

                yield return new WaitForSeconds(1);
                tipStart.gameObject.SetActive(false);
            }
            break;
            default:
                break;
        }
    }

    public override void OnDestroy() {
        // Resetting the type to NONE means a ShowTip still waiting out its first frame reaches the
        // default branch and does nothing.
        nowTipType = CommonTips.NONE;
        GameMgr.Instance.StopGameCoroutine(ShowTip());
        base.OnDestroy();
    }
}
