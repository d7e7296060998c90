/*
 * Builds and drives the zombie-encircling battle HUD. OnRegister loads the prefab into
 * viewRootCache. OnInit then looks up every widget under viewRoot by hierarchy path, fills
 * localized labels, hides the overlay, dialog and mask, and registers a mediator. Until OnInit has
 * run, the view's fields are null, so only ShowInsufficient is guarded against early calls. One
 * Dialog object serves two roles: the exit prompt, opened and closed by ShowBack and Hideback with
 * bouncing scale tweens, and the defeat or victory screen, which ShowTips builds inside it.
 * SetTime spins the timer hand, and ShowInsufficient flashes the injury overlay.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Battle_ZombieEncirclingView : UIView
{
    #region 变量

    private Button backBtn;
    public Button BackBtn
    {
        get { return backBtn; }
        set { backBtn = value; }
    }

    private Text levelText;
    /// <summary>
    /// Exposes the level label as an int. The getter parses the label text with Convert.ToInt32, so
    /// it throws if the label holds anything other than a plain integer.
    /// </summary>
    public int LevelText
    {
        get { return System.Convert.ToInt32(levelText.text); }
        set { levelText.text = value.ToString(); }
    }

    private Image hpBar;
    public Image HpBar
    {
        get { return hpBar; }
        set { hpBar = value; }
    }

    private Transform tipsPanle;

    public Transform TipsPanle
    {
        get { return tipsPanle; }
        set { tipsPanle = value; }
    }

    private GameObject tipsEnemyComing;
    public GameObject TipsEnemyComing
    {
        get { return tipsEnemyComing; }
        set { tipsEnemyComing = value; }
    }

    private GameObject dialogDefeatOrVictory;
    public GameObject DialogDefeatOrVictory
    {
        get { return dialogDefeatOrVictory; }
        set { dialogDefeatOrVictory = value; }
    }

    private Image dialogTitleImg;
    public Image DialogTitleImg
    {
        get { return dialogTitleImg; }
        set { dialogTitleImg = value; }
    }

    private Button dialogDefeatOrVictoryBackBtn;
    public Button DialogDefeatOrVictoryBackBtn
    {
        get { return dialogDefeatOrVictoryBackBtn; }
        set { dialogDefeatOrVictoryBackBtn = value; }
    }

    private Text tipsVictoryNowkillEnemyNumValue;
    private Text tipsVictoryTotalKillEnemyNumValue;
    /// <summary>
    /// Uses the same text-to-int conversion as LevelText, so it carries the same parsing rule.
    /// </summary>
    public int TipsVictoryTotalKillEnemyNumValue
    {
        get { return System.Convert.ToInt32(tipsVictoryTotalKillEnemyNumValue.text); }
        set { tipsVictoryTotalKillEnemyNumValue.text = value.ToString(); }
    }

    private GameObject tipsWarning;
    public GameObject TipsWarning
    {
        get { return tipsWarning; }
        set { tipsWarning = value; }
    }

    private Transform miniMap;
    /// <summary>
    /// Read-only; it points at the Saomiao child of MiniMap, not at the MiniMap root.
    /// </summary>
    public Transform MiniMap
    {
        get { return miniMap; }
    }

    //玩家的朝向
    private float rotateZ;

    private Text text_MaxKillNum;
    public Text Text_MaxKillNum
    {
        get { return text_MaxKillNum; }
        set { text_MaxKillNum = value; }
    }

    private Text text_CurrentKillNum;
    public Text Text_CurrentKillNum
    {
        get { return text_CurrentKillNum; }
        set { text_CurrentKillNum = value; }
    }

    private Text text_CurrentKillNumStr;
    private Text text_CurrentComeStr;
    private Text text_WaringStr;

    private Image tipsDefeatedTextImg;
    public Image TipsDefeatedTextImg
    {
        get { return tipsDefeatedTextImg; }
        set { tipsDefeatedTextImg = value; }
    }

    private Text tipsDefeatedTextStr;
    private Text tipsVictoryAllStr;
    private Text tipsVictoryHistoryStr;
    private GameObject mRocker;
    public GameObject MRocker
    {
        get { return mRocker; }
        set { mRocker = value; }
    }

    private Transform timePointer;
    public Transform TimePointer
    {
        get { return timePointer; }
        set { timePointer = value; }
    }

    private Image playerHp;
    public Image PlayerHp
    {
        get { return playerHp; }
        set { playerHp = value; }
    }

    private Image gunFrameDelate;
    public Image GunFrameDelate
    {
        get { return gunFrameDelate; }
        set { gunFrameDelate = value; }
    }

    private Image gunFrameMp5k;
    public Image GunFrameMp5k
    {
        get { return gunFrameMp5k; }
        set { gunFrameMp5k = value; }
    }

    /// <summary>
    /// Injury overlay; it stays hidden from OnInit until the first ShowInsufficient call.
    /// </summary>
    private Image bloodInsufficient;

    /// <summary>
    /// These four buttons are read-only and are assigned only in OnInit, from the SkillButton
    /// group.
    /// </summary>
    private Button mTrigger;
    public Button Trigger
    {
        get { return mTrigger; }
    }

    private Button mJump;
    public Button Jump
    {
        get { return mJump; }
    }

    private Button mChangeWeapon;
    public Button ChangeWeapon
    {
        get { return mChangeWeapon; }
    }

    private Button mSquat;
    public Button Squat
    {
        get { return mSquat; }
    }

    private Text text_DefeatedContent;
    public Text Text_DefeatedContent
    {
        get { return text_DefeatedContent; }
        set { text_DefeatedContent = value; }
    }

    private Transform diaLogView;

    /// <summary>
    /// Confirm and cancel sit under the shared Dialog root, and ShowTip hides their parent objects
    /// when it turns the dialog into a result screen.
    /// </summary>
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

    /// <summary>
    /// Ribbon image whose sprite ShowTip swaps between the defeat and victory artwork.
    /// </summary>
    private Image braid;	//彩带
    #endregion

    #region UIView

    /// <summary>
    /// Only caches the prefab asset here. Resources.Load returns null if the path no longer matches
    /// the asset's location under a Resources folder.
    /// </summary>
    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);

        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/ZombieEncircling/Battle_ZombieEncirlingView");
    }

    public override void OnInit()
    {
        base.OnInit();

        // Every lookup below relies on the prefab's child names and nesting. If Find returns null,
        // the chained GetComponent call throws a NullReferenceException and OnInit stops partway.
        backBtn = viewRoot.transform.Find("Back").GetComponent<Button>();

        levelText = viewRoot.transform.Find("Level/Content").GetComponent<Text>();

        tipsPanle = viewRoot.transform.Find("TipsPanle");
        tipsEnemyComing = tipsPanle.Find("enemyComing").gameObject;
        // Localized strings are written once here, so a language change after OnInit does not
        // reach these labels.
        text_CurrentComeStr = tipsEnemyComing.transform.Find("enemyComingStr").GetComponent<Text>();
        text_CurrentComeStr.text = GameMgr.Instance.GetLanguage("zombieComing");
        tipsWarning = tipsPanle.Find("warning").gameObject;
        text_WaringStr = tipsWarning.transform.Find("warningStr").GetComponent<Text>();
        text_WaringStr.text = GameMgr.Instance.GetLanguage("enemyWaring");

        miniMap = viewRoot.transform.Find("MiniMap/Saomiao");

        // Takes the first child of Joystick and throws if Joystick has no children.
        mRocker = viewRoot.transform.Find("Joystick").GetChild(0).gameObject;

        timePointer = viewRoot.transform.Find("Timer/Image");

        playerHp = viewRoot.transform.Find("PlayerHp/Hp").GetComponent<Image>();

        gunFrameDelate = viewRoot.transform.Find("PoliceBar/Delate/MFrame").GetComponent<Image>();
        gunFrameMp5k = viewRoot.transform.Find("PoliceBar/Magic/MFrame").GetComponent<Image>();

        //重伤
        bloodInsufficient = viewRoot.transform.Find("Blood").GetComponent<Image>();
        //默认不显示
        bloodInsufficient.gameObject.SetActive(false);

        mJump = viewRoot.transform.Find("SkillButton/Jump/Jump").GetComponent<Button>();
        mChangeWeapon = viewRoot.transform.Find("SkillButton/ChangeWeapon/ChangeWeapon").GetComponent<Button>();
        mTrigger = viewRoot.transform.Find("SkillButton/Trigger/Trigger").GetComponent<Button>();
        mSquat = viewRoot.transform.Find("SkillButton/Squat/Squat").GetComponent<Button>();

        diaLogView = viewRoot.transform.Find("Dialog");
        // Starting at zero scale lets the first ShowBack grow the dialog from nothing; the object
        // is also deactivated further down.
        diaLogView.localScale = Vector3.zero;
        //胜利
        DialogDefeatOrVictory = diaLogView.Find("DefeatOrVictory").gameObject;
        // Setting through the property and then reading the backing field is equivalent, because
        // the setter only assigns that field.
        DialogTitleImg = dialogDefeatOrVictory.transform.Find("TitleTextImg").GetComponent<Image>();
        DialogDefeatOrVictoryBackBtn = dialogDefeatOrVictory.transform.Find("backBtn/Button").GetComponent<Button>();
        braid = dialogDefeatOrVictory.transform.Find("Braid/Middle").GetComponent<Image>();
        // The result panel stays off until a GAMEOVER or VICTORY tip activates it.
        DialogDefeatOrVictory.SetActive(false);

        //返航
        confirmBtn = viewRoot.transform.Find("Dialog/ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
        cancelBtn = viewRoot.transform.Find("Dialog/CancelBtnIma/CancelBtn").GetComponent<Button>();
        dialogTittle = viewRoot.transform.Find("Dialog/TitleTxt").GetComponent<Text>();
        dialogContent = viewRoot.transform.Find("Dialog/ContentTxt").GetComponent<Text>();
        btnConfirm = viewRoot.transform.Find("Dialog/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();
        btnCanel = viewRoot.transform.Find("Dialog/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();
        diaLogView.gameObject.SetActive(false);

        // These default texts make the dialog an exit confirmation. ShowTip later overwrites
        // dialogContent with result text.
        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
        btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");

        mask = viewRoot.transform.Find("Mask");
        mask.gameObject.SetActive(false);

        // The mediator is created only after every field is assigned, so any access it makes to
        // the view during construction or registration finds the references already set.
        ThisMediator = new Battle_ZombieEncirclingMediator("ZOMBIE_ENCIRCLING_MEDIATOR", this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }

    #region 弹出返回对话框
    /// <summary>
    /// Kills any running dialog tween first. Without that, a pending Hideback callback could
    /// deactivate the dialog during this show, because DOKill drops callbacks without firing them.
    /// The dialog scales to 1.2 over 0.25s and then settles to 1 over 0.15s, about 0.4s in total.
    /// </summary>
    public void ShowBack()
    {
        diaLogView.transform.DOKill();
        diaLogView.gameObject.SetActive(true);
        mask.gameObject.SetActive(true);
        diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
            {
                //解锁按钮
                Button[] buttons = diaLogView.GetComponentsInChildren<Button>();
                for (int i = 0; i < buttons.Length; i++)
                {
                    buttons[i].enabled = true;
                }
            });
        }
        );
    }
    #endregion

    #region 关闭返回对话框
    /// <summary>
    /// Turns the mask off and disables the buttons at once, so nothing in the dialog reacts during
    /// the 0.4s close.
    /// </summary>
    public void Hideback()
    {
        //锁定按钮
        mask.gameObject.SetActive(false);
        Button[] btnS = diaLogView.GetComponentsInChildren<Button>();

        for (int i = 0; i < btnS.Length; i++)
        {
            btnS[i].enabled = false;
        }

        // This is the reverse bounce: up to 1.2 over 0.15s, then down to zero over 0.25s, then
        // deactivation. That leaves the scale at zero, ready for the next ShowBack.
        diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
            {
                diaLogView.gameObject.SetActive(false);
            });
        }
        );
    }
    #endregion
    #endregion

    #region 时间表指针旋转
    /// <summary>
    /// A time of zero kills the hand's tweens and leaves it at its current angle. Any other value
    /// adds -360 degrees on local Z, one clockwise turn, at a linear speed over that many seconds.
    /// For example, 60 gives 6 degrees per second.
    /// </summary>
    public void SetTime(float time)
    {
        if (time == 0)
        {
            timePointer.DOKill();
        }
        else
        {
            timePointer.DOLocalRotate(new Vector3(0, 0, -360), time, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
        }
    }
    #endregion

    #region 弹出提示图片
    public void ShowTips(CommonTips tipType)
    {
        // The coroutine is hosted by GameMgr.Instance, so its lifetime follows that object rather
        // than this view.
        GameMgr.Instance.StartCoroutine(ShowTip(tipType));
    }

    IEnumerator ShowTip(CommonTips tipType)
    {
        // Waiting one frame means the tip is applied on the frame after ShowTips is called.
        yield return null;
        switch (tipType)
        {
            case CommonTips.BEGIN:
                // All three chained tweens share the id "enemyComing", so this check rejects a new
                // banner while any stage of the current one is playing.
                if (DOTween.IsTweening("enemyComing"))
                {
                    yield break;
                }
                else
                {
                    tipsEnemyComing.SetActive(true);
                    tipsEnemyComing.transform.localScale = Vector3.zero;
                    // The banner runs in three stages. It grows from 0 to 1 over 0.5s, tweens its
                    // color to opaque white over 2s, then shrinks to 0 over 0.5s and deactivates,
                    // about 3s in all. Each stage starts in the previous stage's callback.
                    tipsEnemyComing.transform.DOScale(Vector3.one, 0.5f).SetId("enemyComing").OnComplete(() =>
                    {
                        tipsEnemyComing.GetComponent<Image>().DOColor(new Color(1, 1, 1, 1), 2).SetId("enemyComing").SetEase(Ease.Linear).OnComplete(() =>
                        {
                            tipsEnemyComing.transform.DOScale(Vector3.zero, 0.5f).SetId("enemyComing").OnComplete(() =>
                            {
                                tipsEnemyComing.SetActive(false);
                            });
                        });
                    });
                }

                break;
            case CommonTips.GAMEOVER:
                // If the result panel is already active, the call does nothing, so a later defeat
                // or victory tip cannot overwrite the one on screen.
                if (dialogDefeatOrVictory.gameObject.activeSelf)
                {
                    yield break;
                }
                else
                {
                    //打开界面
                    mask.gameObject.SetActive(true);
                    diaLogView.gameObject.SetActive(true);
                    // Killing tweens here stops any ShowBack or Hideback animation, whose
                    // callbacks could otherwise re-enable buttons or deactivate the dialog. The
                    // scale is then forced to one.
                    diaLogView.transform.DOKill();
                    diaLogView.transform.localScale = Vector3.one;

                    //设置按钮
                    confirmBtn.transform.parent.gameObject.SetActive(false);
                    cancelBtn.transform.parent.gameObject.SetActive(false);

                    //设置标题
                    dialogTittle.gameObject.SetActive(false);

                    //设置图片和文本
                    dialogDefeatOrVictory.SetActive(true);
                    // The defeat artwork and the return icon come from FilesManager by key. The
                    // content text switches to the defeat message.
                    braid.sprite = FilesManager.Instance.GetFile<Sprite>("CURVED_RIBBON_DEFEAT");
                    dialogDefeatOrVictoryBackBtn.transform.GetChild(0).GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>("KO_RETURNIMG");
                    dialogContent.text = GameMgr.Instance.GetLanguage("defeatedContent");

                    //动画
                    diaLogView.transform.localPosition = new Vector3(0, -979, 0);
                    diaLogView.transform.DOLocalMove(Vector3.zero, 0.15f).OnComplete(() =>
                    {
                        ExternalConnectionScripts.Instance.canTrigger = true;
                    });

                }
                break;
            case CommonTips.VICTORY:
                if (dialogDefeatOrVictory.activeSelf)
                {
                    yield break;
                }
                else
                {
                    //打开界面
                    mask.gameObject.SetActive(true);
                    diaLogView.gameObject.SetActive(true);
                    diaLogView.transform.DOKill();
                    diaLogView.transform.localScale = Vector3.one;

                    //设置按钮
                    confirmBtn.transform.parent.gameObject.SetActive(false);
                    cancelBtn.transform.parent.gameObject.SetActive(false);

                    //设置标题
                    dialogTittle.gameObject.SetActive(false);

                    //设置图片和文本
                    dialogDefeatOrVictory.SetActive(true);
                    // This is the same layout as defeat, but with the victory ribbon, a next icon
                    // and the victory message.
                    braid.sprite = FilesManager.Instance.GetFile<Sprite>("CURVED_RIBBON_VICTORY");
                    dialogDefeatOrVictoryBackBtn.transform.GetChild(0).GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>("KO_NEXTIMG");
                    dialogContent.text = GameMgr.Instance.GetLanguage("victoryContent");

                    //动画
                    diaLogView.transform.localScale = new Vector3(10, 10, 10);
                    diaLogView.transform.DOScale(Vector3.one, 0.2f).OnComplete(() =>
                    {
                        ExternalConnectionScripts.Instance.canTrigger = true;
                    });
                }
                break;
            default:
                break;
        }

    }
    #endregion

    #region 显示重伤

    /// <summary>
    /// The null check makes calls before OnInit do nothing. Each call restarts the flash: it kills
    /// the previous fade, sets alpha to 0.5 and fades to 0 over 2s. The object stays active at
    /// alpha 0 afterwards. For example, with hits at t=0 and t=1, the alpha is about 0.25 at t=1,
    /// snaps back to 0.5, and reaches 0 at t=3.
    /// </summary>
    public void ShowInsufficient()
    {
        if (bloodInsufficient == null)
        {
            return;
        }
        if (!bloodInsufficient.gameObject.activeSelf)
        {
            bloodInsufficient.gameObject.SetActive(true);
        }
        bloodInsufficient.DOKill();
        bloodInsufficient.color = new Color(1, 1, 1, 0.5f);
        bloodInsufficient.DOFade(0, 2);
    }
    #endregion

    private Vector3 miniMapEul = Vector3.zero;
    private Vector3 miniMapTargetEul = Vector3.zero;
}
