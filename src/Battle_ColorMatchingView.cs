/*
 * Drives the color-matching battle screen. OnRegister names the prefab, and OnInit looks up the
 * child widgets and registers the mediator that handles them. One dialog serves two uses: an exit
 * confirmation (the Return subview) and a result panel (VictoryOrDefeat). ShowBack and Hideback
 * animate the dialog's scale in two stages. Buttons are switched on only after the grow finishes,
 * and switched off before the shrink starts. Notifications go out when a transition ends
 * (TRANSITION_OVER) and when the guide pop-in ends (Guild_OK).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using System.Timers;
using System;
using UnityEngine.Video;

public class Battle_ColorMatchingView : UIView {
    private Button backBtn;
    public Button BackBtn { get { return backBtn; } set { backBtn = value; } }

    private Image hpBar;
    public Image HpBar { get { return hpBar; } set { hpBar = value; } }

    private GameObject tipsWarning;

    private float rotateZ;

    private Text text_CurrentComeStr, text_WaringStr;

    private Image tipsDefeatedTextImg;
    public Image TipsDefeatedTextImg { get { return tipsDefeatedTextImg; } set { tipsDefeatedTextImg = value; } }

    private Text tipsDefeatedTextStr, tipsVictoryAllStr, tipsVictoryHistoryStr;

    private GameObject mRocker;
    public GameObject MRocker { get { return mRocker; } set { mRocker = value; } }

    private Button mTrigger;
    public Button Trigger {
        get {
            return mTrigger;
        }
    }

    private Transform diaLogView;
    private Button confirmBtn;
    public Button ConfirmBtn {
        get {
            return confirmBtn;
        }
    }
    private Button cancelBtn;
    public Button CancelBtn {
        get {
            return cancelBtn;
        }
    }
    private Text grade;
    private Text dialogTittle;
    private Text dialogContent;
    private Text getScore;
    public Text GetScore { get { return getScore; } set { getScore = value; } }

    private Text cutOffScore;
    public Text CutOffScore { get { return cutOffScore; } set { cutOffScore = value; } }

    private Text scoreTitle;
    private Text cutoffScoreTitle;
    private Transform gradeView;
    public Transform GradeView { get { return gradeView; } set { gradeView = value; } }

    private Transform returnView;
    public Transform ReturnView { get { return returnView; } set { returnView = value; } }

    private Transform innerBoard;
    public Transform InnerBoard { get { return innerBoard; } set { innerBoard = value; } }

    private Transform colorRing;
    public Transform ColorRing { get { return colorRing; } set { colorRing = value; } }

    private Image gradeTitleImg;
    public Image GradeTitleImg { get { return gradeTitleImg; } set { gradeTitleImg = value; } }
    /// <summary>
    /// Reads the number back from the label's text, so the label must always hold an integer
    /// string.
    /// </summary>
    public int Grade {
        get {
            return Convert.ToInt32(grade.text);
        }
        set {
            grade.text = value.ToString();
        }
    }

    private Transform guild;
    public Transform Guild { get { return guild; } set { guild = value; } }

    private Transform mask;

    public override void OnRegister(UIViewType viewType, UIType type) {
        base.OnRegister(viewType, type);
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/ColorMatching/Battle_ColorMatchingView");
    }

    public override void OnInit() {
        base.OnInit();

        backBtn = viewRoot.transform.Find("Back").GetComponent<Button>();
        mRocker = viewRoot.transform.Find("Joystick").GetChild(0).gameObject;
        grade = viewRoot.transform.Find("PlayerHp/Grade/Text").GetComponent<Text>();
        mTrigger = viewRoot.transform.Find("SkillButton/Trigger/Trigger").GetComponent<Button>();

        GameMgr.Instance.GetLanguageInt();
        diaLogView = viewRoot.transform.Find("Dialog");
        // The dialog starts at zero scale and stays invisible until ShowBack grows it.
        diaLogView.localScale = Vector3.zero;
        confirmBtn = diaLogView.Find("Return/ConfirmBtnIma").GetComponent<Button>();
        cancelBtn = diaLogView.Find("Return/CancelBtnIma").GetComponent<Button>();
        dialogTittle = diaLogView.Find("Return/TitleTxt").GetComponent<Text>();
        dialogContent = diaLogView.Find("Return/ContentTxt").GetComponent<Text>();
        // The default dialog texts are the exit confirmation. ShowTips replaces what is visible by
        // swapping subviews, not by rewriting these texts.
        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        gradeView = diaLogView.Find("VictoryOrDefeat");
        returnView = diaLogView.Find("Return");
        getScore = gradeView.Find("Score").GetComponent<Text>();
        cutOffScore = gradeView.Find("cutoffScoreTitle/cutoffScore").GetComponent<Text>();
        scoreTitle = gradeView.Find("ScoreTitle").GetComponent<Text>();
        cutoffScoreTitle = gradeView.Find("cutoffScoreTitle").GetComponent<Text>();
        gradeTitleImg = gradeView.Find("victorOrdefeatImg").GetComponent<Image>();

        innerBoard = viewRoot.transform.Find("CenterBoard/InnerBoard");
        colorRing = viewRoot.transform.Find("CenterBoard/ring");
        guild = viewRoot.transform.Find("guild");
        guild.Find("Text").GetComponent<Text>().text = GameMgr.Instance.GetLanguage("colorMatchingGuild");
        mask = viewRoot.transform.Find("Mask");
        // The mask stays hidden until a dialog is shown.
        mask.gameObject.SetActive(false);

        // This name has to match the one Battle_ColorMatchingMgr removes on destroy.
        ThisMediator = new Battle_ColorMatchingMediator("COLORMATCHING_MEDIATOR", this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }

    /// <summary>
    /// An index of 0 or less hides the guide, and 1 plays the pop-in animation. An index of 2 or
    /// more shows the child named by the index and hides the previous one: for 3, child "3" is
    /// shown and "2" is hidden. It then switches the text to the second guide string, so the
    /// children must be named by consecutive numbers.
    /// </summary>
    public void ShowGuild(int index) {
        if (index > 0) {
            if (index > 1) {
                guild.Find(index.ToString()).gameObject.SetActive(true);
                guild.Find((index - 1).ToString()).gameObject.SetActive(false);
                guild.Find("Text").GetComponent<Text>().text = GameMgr.Instance.GetLanguage("colorMatchingGuild2");
            } else {
                //执行初始动画
                GameMgr.Instance.StartCoroutine(IShowGuild());
            }

        } else {
            guild.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns at once if the guide is already active, so a repeated index of 1 does not replay the
    /// pop-in. Otherwise it grows the guide from half scale to full over 0.5 s with a back ease and
    /// sends Guild_OK when done.
    /// </summary>
    IEnumerator IShowGuild() {
        if (guild.gameObject.activeSelf) {
            yield break;
        }
        guild.gameObject.SetActive(true);
        guild.localScale = Vector3.one * 0.5f;
        guild.DOScale(1, 0.5f).SetEase(Ease.InOutBack).OnComplete(() => {
            Facadex.Instance.SendNotification("Guild_OK");
        });
    }

    /// <summary>
    /// Grows the dialog to 1.2 over 0.25 s and then settles it to 1 over 0.15 s. The callback, the
    /// button enabling and TRANSITION_OVER all wait for the second stage to end, so nothing can be
    /// pressed mid-animation.
    /// </summary>
    public void ShowBack() {
        diaLogView.gameObject.SetActive(true);
        mask.gameObject.SetActive(true);
        showBackCallback = null;
        diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(() => {
            diaLogView.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.Linear).OnComplete(() => {
                // The callback is cleared at the start of each ShowBack, so it runs only when
                // ShowTips has set it for this showing.
                if (showBackCallback != null) {
                    showBackCallback();
                }
                // GetComponentsInChildren skips inactive objects by default, so only buttons in
                // the subview active at that moment get enabled.
                for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; ++i) {
                    diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                }
                Facadex.Instance.SendNotification("TRANSITION_OVER");
            });
        });
    }

    /// <summary>
    /// Buttons are switched off before the animation so no press lands while the dialog shrinks:
    /// first an overshoot to 1.2 over 0.15 s, then down to zero over 0.25 s.
    /// </summary>
    public void Hideback() {
        mask.gameObject.SetActive(false);
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; ++i) {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }
        diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.15f).SetEase(Ease.Linear).OnComplete(() => {
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(() => {
                // Resets to the Return subview, so a later plain ShowBack shows the exit
                // confirmation again.
                gradeView.gameObject.SetActive(false);
                returnView.gameObject.SetActive(true);
                diaLogView.gameObject.SetActive(false);
            });
        });
    }

    /// <summary>
    /// Toggles only the direct children of the view root, not the root itself.
    /// </summary>
    public void ShowAll(bool isShow) {
        foreach (Transform item in viewRoot.transform) {
            item.gameObject.SetActive(isShow);
        }
    }

    /// <summary>
    /// ShowBack sets this to null right away, while its completion runs later. A callback assigned
    /// after calling ShowBack, as ShowTips does, is therefore the one that runs.
    /// </summary>
    private Action showBackCallback;
    public void ShowTips(CommonTips tipType) {
        // Stops any running Hideback tweens, so their completion cannot deactivate the dialog or
        // reset the subviews while it is being shown again.
        diaLogView.transform.DOKill();
        ShowBack();
        mask.gameObject.SetActive(true);
        // The subviews are swapped before ShowBack's animation ends, so the buttons enabled at its
        // end are the result panel's.
        gradeView.gameObject.SetActive(true);
        returnView.gameObject.SetActive(false);
        // canTrigger is set only once the grow animation has finished.
        showBackCallback = () => {
            ExternalConnectionScripts.Instance.canTrigger = true;
        };
        // The title sprite comes in an English variant when the language is English, and the
        // default sprite is used otherwise.
        Sprite tip, guide;
        switch (tipType) {
            case CommonTips.DEFEATED:
                if (GameMgr.Instance.GetLanguageInt() == (int)LanguageType.English) {
                    tip = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG_ENGLISH");
                } else {
                    tip = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG");
                }
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_DEFEATED"));
                guide = FilesManager.Instance.GetFile<Sprite>("CM_WRONG");
                break;
            case CommonTips.VICTORY:
                if (GameMgr.Instance.GetLanguageInt() == (int)LanguageType.English) {
                    tip = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG_ENGLISH");
                } else {
                    tip = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG");
                }
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("JUMPBIRD_STAR"));
                guide = FilesManager.Instance.GetFile<Sprite>("CM_RIGHT");
                break;

            // Any other tip type clears both sprites and plays no sound, but the result panel
            // still opens.
            default:
                tip = null;
                guide = null;
                break;
        }
        scoreTitle.text = GameMgr.Instance.GetLanguage("bottleGetScore");
        cutoffScoreTitle.text = GameMgr.Instance.GetLanguage("cutoffScore");
        gradeTitleImg.sprite = tip;
        // The guide sprite goes on the first child of the title image.
        gradeTitleImg.transform.GetChild(0).GetComponent<Image>().sprite = guide;
    }
}
