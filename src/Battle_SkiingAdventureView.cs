/*
 * Runs the skiing-adventure battle screen. OnRegister loads the view prefab, and OnInit then finds
 * each widget under viewRoot by path, fills localized labels, hides the dialog and mask, and
 * registers a Battle_SkiingAdventureMediator with Facadex. A single Dialog transform serves two
 * purposes. ShowBack and Hideback pop it in and out as an exit confirmation using DOTween scale
 * tweens, while ShowTips turns the same dialog into a defeat or victory panel and also plays the
 * enemy-coming banner. Public properties expose the widgets, and some of them read or write
 * numeric labels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Battle_SkiingAdventureView : UIView
{
    //返回按钮
    private Button backBtn;
    private Text levelText;
    /// <summary>
    /// _aim and crossHair both come from the Aim child: one is its Transform, the other its Image.
    /// </summary>
    private Transform _aim;
    private Text scoreText;
    private Transform flatScreenEffects;
    private Transform tipsPanle;
    private GameObject tipsEnemyComing;

    private GameObject dialogDefeatOrVictory;
    private Image dialogTitleTextImg;
    private Button dialogDefeatOrVictoryBackBtn;
    private Text tipsVictoryNowkillEnemyNumValue;
    private Text tipsVictoryTotalKillEnemyNumValue;
    private GameObject tipsWarning;
    /// <summary>
    /// Looked up under the AR camera rather than under viewRoot, so it moves with the camera
    /// instead of the UI.
    /// </summary>
    private Transform fireTarget;

    private Text text_Minute;
    private Text text_Second;
    private Text text_CurrentComeStr;
    private Text text_WaringStr;
    private Text tipsVictoryAllStr;
    private Text tipsVictoryHistoryStr;
    /// <summary>
    /// Root of the shared dialog. ShowBack and ShowTip call DOKill on it before animating, so that
    /// an older tween's OnComplete cannot undo the new state.
    /// </summary>
    private Transform diaLogView;
    private Button confirmBtn;
    private Button cancelBtn;
    private Text dialogTittle;
    private Text dialogContent;
    private Image crossHair;
    private Text btnConfirm;
    private Text btnCanel;
    /// <summary>
    /// Turned on whenever the dialog is shown and turned off again only by Hideback.
    /// </summary>
    private Transform mask;
    /// <summary>
    /// Ribbon image of the result panel, whose sprite ShowTip swaps between the defeat and victory
    /// versions.
    /// </summary>
    Image braid;




    public Button BackBtn
    {
        get { return backBtn; }
        set { backBtn = value; }
    }

    /// <summary>
    /// Reading parses the label with Convert.ToInt32, so it throws FormatException whenever the
    /// label does not hold an integer. Writing stores the decimal text, so 12 becomes "12".
    /// </summary>
    public int LevelText
    {
        get
        {
            return Convert.ToInt32(levelText.text);
        }
        set
        {
            levelText.text = value.ToString();
        }
    }

    public Transform Aim
    {
        get
        {
            return _aim;
        }
        set
        {
            _aim = value;
        }
    }
    public Transform FlatScreenEffects
    {
        get { return flatScreenEffects; }
        set { flatScreenEffects = value; }
    }

    public Transform TipsPanle
    {
        get { return tipsPanle; }
        set { tipsPanle = value; }
    }

    public GameObject TipsEnemyComing
    {
        get { return tipsEnemyComing; }
        set { tipsEnemyComing = value; }
    }

    public GameObject DialogDefeatOrVictory
    {
        get { return dialogDefeatOrVictory; }
        set { dialogDefeatOrVictory = value; }
    }

    public Image DialogTitleTextImg
    {
        get { return dialogTitleTextImg; }
        set { dialogTitleTextImg = value; }
    }

    /// <summary>
    /// Works like LevelText: the kill count lives only in the label text and is parsed back on each
    /// read.
    /// </summary>
    public int TipsVictoryNowkillEnemyNumValue
    {
        get
        {
            return Convert.ToInt32(tipsVictoryNowkillEnemyNumValue.text);
        }
        set
        {
            tipsVictoryNowkillEnemyNumValue.text = value.ToString();
        }
    }

    public int TipsVictoryTotalKillEnemyNumValue
    {
        get
        {
            return Convert.ToInt32(tipsVictoryTotalKillEnemyNumValue.text);
        }
        set
        {
            tipsVictoryTotalKillEnemyNumValue.text = value.ToString();
        }
    }

    public Button DialogDefeatOrVictoryBackBtn
    {
        get { return dialogDefeatOrVictoryBackBtn; }
        set { dialogDefeatOrVictoryBackBtn = value; }
    }

    public GameObject TipsWarning
    {
        get { return tipsWarning; }
        set { tipsWarning = value; }
    }

    /// <summary>
    /// The read-only properties below expose widgets that are assigned only in OnInit, so they are
    /// null before it runs.
    /// </summary>
    public Transform FireTarget
    {
        get { return fireTarget; }
    }

    public Text Text_Minute
    {
        get { return text_Minute; }
        set { text_Minute = value; }
    }

    public Text Text_Second
    {
        get { return text_Second; }
        set { text_Second = value; }
    }

    public Image CrossHair
    {
        get { return crossHair; }
    }

    public Button ConfirmBtn
    {
        get { return confirmBtn; }
    }

    public Button CancelBtn
    {
        get { return cancelBtn; }
    }

    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        // Only loads the prefab asset into viewRootCache; child lookups wait for OnInit, which
        // works on viewRoot.
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/SkillingAdventure/Battle_SkiingAdventureView");
    }

    public override void OnInit()
    {
        base.OnInit();
        // Each path must match the prefab hierarchy. If Find returns null, the GetComponent call
        // on it throws a NullReferenceException during init.
        backBtn = viewRoot.transform.Find("Back").GetComponent<Button>();
        levelText = viewRoot.transform.Find("Level/Content").GetComponent<Text>();
        flatScreenEffects = viewRoot.transform.Find("FlatScreenEffects");
        tipsPanle = viewRoot.transform.Find("TipsPanle");
        // The banner and warning are found under tipsPanle, so that lookup has to succeed first.
        tipsEnemyComing = tipsPanle.Find("enemyComing").gameObject;
        text_CurrentComeStr = tipsEnemyComing.transform.Find("enemyComingStr").GetComponent<Text>();
        text_CurrentComeStr.text = GameMgr.Instance.GetLanguage("adventureBegin");

        tipsWarning = tipsPanle.Find("warning").gameObject;
        text_WaringStr = tipsWarning.transform.Find("warningStr").GetComponent<Text>();
        text_WaringStr.text = GameMgr.Instance.GetLanguage("enemyWaring");
        _aim = viewRoot.transform.Find("Aim");
        fireTarget =UIManager.Instance.ARCamera.transform.Find("FirePoint");
        crossHair = viewRoot.transform.Find("Aim").GetComponent<Image>();
        diaLogView = viewRoot.transform.Find("Dialog");
        // Starting at zero scale means the first ShowBack grows the dialog from nothing.
        diaLogView.localScale = Vector3.zero;
        dialogDefeatOrVictory = diaLogView.Find("DefeatOrVictory").gameObject;
        dialogTitleTextImg = dialogDefeatOrVictory.transform.Find("TitleTextImg").GetComponent<Image>();
        dialogDefeatOrVictoryBackBtn = dialogDefeatOrVictory.transform.Find("backBtn/Button").GetComponent<Button>();
        // The confirm and cancel buttons sit directly under Dialog. ShowTip later hides their
        // parent images to make room for the result panel.
        confirmBtn = viewRoot.transform.Find("Dialog/ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
        cancelBtn = viewRoot.transform.Find("Dialog/CancelBtnIma/CancelBtn").GetComponent<Button>();
        dialogTittle = viewRoot.transform.Find("Dialog/TitleTxt").GetComponent<Text>();
        dialogContent = viewRoot.transform.Find("Dialog/ContentTxt").GetComponent<Text>();
        btnConfirm = viewRoot.transform.Find("Dialog/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();
        btnCanel = viewRoot.transform.Find("Dialog/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();
        mask = viewRoot.transform.Find("Mask");
        braid = dialogDefeatOrVictory.transform.Find("Braid/Middle").GetComponent<Image>();

        mask.gameObject.SetActive(false);

        // Confirmation texts are localized once here. ShowTip overwrites dialogContent with the
        // defeat or victory text.
        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
        btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");

        // The result panel and the dialog start inactive; ShowBack or ShowTip turn them on.
        dialogDefeatOrVictory.SetActive(false);
        diaLogView.gameObject.SetActive(false);



        // Created last, once every widget reference above has been resolved.
        ThisMediator = new Battle_SkiingAdventureMediator("SKIING_ADVENTURE_MEDIATOR", this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }

    public void ShowBack()
    {
        crossHair.gameObject.SetActive(false);
        // Kills a Hideback shrink that may still be running; otherwise its final callback would
        // deactivate the dialog just opened.
        diaLogView.transform.DOKill();
        diaLogView.gameObject.SetActive(true);
        mask.gameObject.SetActive(true);
        // Pops the dialog to 1.2 over 0.25 s and settles it to 1 over 0.15 s, so it is fully open
        // after 0.4 s.
        diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
            {
                // Buttons are re-enabled only after the pop finishes, which blocks clicks during
                // the animation. GetComponentsInChildren skips inactive children, so buttons under
                // hidden parents are left untouched.
                for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                {
                    diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                }
            });
        });
    }

    public void Hideback()
    {
        crossHair.gameObject.SetActive(true);
        mask.gameObject.SetActive(false);
        // Buttons are disabled before the shrink starts, so a second click cannot land while the
        // dialog closes.
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
        {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }
        // Grows to 1.2 over 0.15 s, then shrinks to zero over 0.25 s, and the dialog is
        // deactivated only at the very end.
        diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
            {
                diaLogView.gameObject.SetActive(false);
            });
        });
    }

    public void ShowTips(CommonTips tipType)
    {
        // The coroutine runs on GameMgr's MonoBehaviour, since this view starts it through that
        // object.
        GameMgr.Instance.StartCoroutine(ShowTip(tipType));
    }

    private IEnumerator ShowTip(CommonTips tipType)
    {
        // Waits one frame, so the tip appears on the frame after the request.
        yield return null;

        switch (tipType)
        {
            case CommonTips.BEGIN:
                // The scale and image fade share the "enemyComing" id, so a new BEGIN is ignored
                // while either of them is running.
                if (DOTween.IsTweening("enemyComing"))
                {
                    yield break;
                }
                tipsEnemyComing.SetActive(true);
                tipsEnemyComing.transform.localScale = Vector3.zero;
                // The banner scales in from zero over 0.5 s before its fade starts.
                tipsEnemyComing.transform.DOScale(Vector3.one, 0.5f).SetId("enemyComing").OnComplete(() =>
                {
                    // Five yoyo loops of 0.5 s (clear, white, clear, white, clear) make the banner
                    // blink for 2.5 s and end transparent. The callback then restores white and
                    // hides the banner.
                    tipsEnemyComing.GetComponent<Image>().DOColor(new Color(0, 0, 0, 0), 0.5f).SetId("enemyComing").SetEase(Ease.Linear).SetLoops(5, LoopType.Yoyo).OnComplete(() =>
                    {
                        tipsEnemyComing.GetComponent<Image>().color = Color.white;
                        tipsEnemyComing.SetActive(false);
                    });

                    // The text fades in step with the image but under its own id, so the BEGIN
                    // guard does not look at it.
                    text_CurrentComeStr.GetComponent<Text>().DOColor(new Color(0, 0, 0, 0), 0.5f).SetId("enemyComingText").SetEase(Ease.Linear).SetLoops(5, LoopType.Yoyo).OnComplete(() =>
                    {
                        tipsEnemyComing.GetComponent<Image>().color = Color.white;
                        tipsEnemyComing.SetActive(false);
                    });
                });
                break;
            case CommonTips.DEFEATED:
                // If a result panel is already shown, a repeated defeat or victory request is
                // dropped.
                if (dialogDefeatOrVictory.gameObject.activeSelf)
                {
                    yield break;
                }
                mask.gameObject.SetActive(true);
                diaLogView.gameObject.SetActive(true);
                // Stops any confirmation tween and forces full scale, since ShowBack or Hideback
                // may have left the dialog mid-animation or at zero.
                diaLogView.DOKill();
                diaLogView.localScale = Vector3.one;
                // Hides the confirmation buttons and title so only the result panel and content
                // text remain.
                confirmBtn.transform.parent.gameObject.SetActive(false);
                cancelBtn.transform.parent.gameObject.SetActive(false);
                dialogTittle.gameObject.SetActive(false);
                dialogDefeatOrVictory.SetActive(true);
                braid.sprite = FilesManager.Instance.GetFile<Sprite>("CURVED_RIBBON_DEFEAT");
                dialogDefeatOrVictoryBackBtn.transform.GetChild(0).GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>("KO_RETURNIMG");
                dialogContent.text = GameMgr.Instance.GetLanguage("defeatedContent");
                // Places the dialog 979 units below centre and slides it up to the centre in 0.15
                // s.
                diaLogView.localPosition = new Vector3(0, -979, 0);
                diaLogView.DOLocalMove(Vector3.zero, 0.15f).OnComplete(() =>
                {
                    // canTrigger is set only once the dialog has arrived.
                    ExternalConnectionScripts.Instance.canTrigger = true;
                });
                break;
            case CommonTips.VICTORY:

                if (dialogDefeatOrVictory.gameObject.activeSelf)
                {
                    yield break;
                }
                mask.gameObject.SetActive(true);
                diaLogView.gameObject.SetActive(true);
                diaLogView.DOKill();
                confirmBtn.transform.parent.gameObject.SetActive(false);
                cancelBtn.transform.parent.gameObject.SetActive(false);
                dialogTittle.gameObject.SetActive(false);
                dialogDefeatOrVictory.SetActive(true);
                braid.sprite = FilesManager.Instance.GetFile<Sprite>("CURVED_RIBBON_VICTORY");
                dialogDefeatOrVictoryBackBtn.transform.GetChild(0).GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>("KO_NEXTIMG");
                dialogContent.text = GameMgr.Instance.GetLanguage("victoryContent");
                // Victory zooms in from ten times size down to 1 over 0.2 s instead of sliding,
                // and again sets canTrigger when done.
                diaLogView.localScale = new Vector3(10f, 10f, 10f);
                diaLogView.DOScale(Vector3.one, 0.2f).OnComplete(() =>
                {
                    ExternalConnectionScripts.Instance.canTrigger = true;
                });
                break;
        }



    }

    public override void OnDestroy()
    {
           base.OnDestroy();
    }
}
