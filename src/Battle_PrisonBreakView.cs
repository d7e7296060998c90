/*
 * Builds and drives the prison-break HUD. OnRegister only loads the prefab, and OnInit then finds
 * the joystick, skill buttons, health images, weapon slots, score text and one shared dialog by
 * fixed child paths, then creates and registers the mediator that receives this view. The dialog
 * serves both as the exit confirmation and as the victory or defeat panel. ShowBack and Hideback
 * animate it in and out behind a full-screen mask, and ShowTips rearranges it into the result
 * layout.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using System;

//脱狱关卡UI界面
public class Battle_PrisonBreakView : UIView
{
    //返回按钮
    private Button backBtn;
    public Button BackBtn { get { return backBtn; } set { backBtn = value; } }
    //关卡的名称
    private Text levelText;
    public int LevelText {
        // Parses the label text back into a number, so Convert.ToInt32 throws FormatException if
        // the label holds non-numeric text; setting writes the decimal form, e.g. 3 shows as "3".
        get { return System.Convert.ToInt32(levelText.text); }
        set { levelText.text = value.ToString(); }
    }
    //血条
    private Image hpBar;
    public Image HpBar { get { return hpBar; } set { hpBar = value; } }

    //提示UI的相关组件
    private Transform tipResultTag;
    private Transform nextBtnImg;
    private Button nextBtn;
    public Button NextBtn { get { return nextBtn; } set { nextBtn = value; } }
    private GameObject tipsWarning;
    private float rotateZ;    //计时旋转的角度
    private Text text_CurrentComeStr;
    private Text text_WaringStr;
    private Image tipsOverTextImg;
    public Image TipsOverTextImg { get { return tipsOverTextImg; }set { tipsOverTextImg = value; } }
    private Text tipsDefeatedTextStr;
    private Text tipsVictoryAllStr;
    private Text tipsVictoryHistoryStr;

    #region ///输入操作相关
    //人物控制摇杆
    private GameObject mRocker;
    public GameObject MRocker { get { return mRocker; } set { mRocker = value; } }

    //玩家血量
    private Image playerHp;
    public Image PlayerHp { get { return playerHp; } set { playerHp = value; } }

    //血量不足提示
    private Image bloodInsufficient;

    //跳跃触发-拾取道具
    private Button mTrigger;
    public Button Trigger { get { return mTrigger; } }

    //跳跃
    private Button mJump;
    public Button Jump { get { return mJump; } }

    //下蹲
    private Button mSquat;
    public Button Squat { get { return mSquat; } }

    //切换武器
    private Button mChangeWeapon;
    public Button ChangeWeapon { get { return mChangeWeapon; } set { mChangeWeapon = value; } }

    //询问框
    private Transform diaLogView;
    private Button confirmBtn;
    public Button ConfirmBtn { get { return confirmBtn; } }
    private Button cancelBtn;
    public Button CancelBtn { get { return cancelBtn; } }
    private Text dialogTittle;
    private Text dialogContent;
    private Text btnConfirm;
    private Text btnCanel;
    #endregion

    //武器切换
    private Image[] mGunIma = new Image[3];
    private Text[] mGunText = new Text[3];   //子弹
    public Image[] GunIma { get { return mGunIma; } }
    public Text[] GunText { get { return mGunText; } }
    //得分
    private Text getScore;
    public Text GetScore { get { return getScore; } set { getScore = value; } }
    //遮罩
    private Transform mask;
    /// <summary>
    /// True between ShowBack and Hideback; ShowAll reads it to decide whether the mask may be
    /// switched back on.
    /// </summary>
    private bool dialogShown;
    /// <summary>
    /// Run when the ShowBack open animation finishes. It is never cleared here, so once ShowTips
    /// sets it, every later ShowBack runs it too.
    /// </summary>
    UnityAction showBackCallBack;
    static UnityAction dey;
    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        // Only caches the prefab; the widget lookups happen later in OnInit through viewRoot.
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/PrisonBreak/Battle_PrisonBreakView");
    }
    public override void OnInit()
    {
        base.OnInit();
        // Every Find uses a fixed prefab path. Renaming or moving a node makes Find return null,
        // and the GetComponent call after it then throws.
        backBtn = viewRoot.transform.Find("Back").GetComponent<Button>();
        levelText = viewRoot.transform.Find("Level/Content").GetComponent<Text>();

        //摇杆
        mRocker = viewRoot.transform.Find("Joystick").GetChild(0).gameObject;
        playerHp = viewRoot.transform.Find("PlayerHp/Hp/HpValue").GetComponent<Image>();

        //血量不足
        bloodInsufficient = viewRoot.transform.Find("Blood").GetComponent<Image>();
        // Stays hidden until ShowInsufficient turns it on.
        bloodInsufficient.gameObject.SetActive(false);


        mJump = viewRoot.transform.Find("SkillButton/Jump/Jump").GetComponent<Button>();
        mTrigger = viewRoot.transform.Find("SkillButton/Trigger/Trigger").GetComponent<Button>();
        mSquat = viewRoot.transform.Find("SkillButton/Squat/Squat").GetComponent<Button>();
        mChangeWeapon = viewRoot.transform.Find("SkillButton/ChangeWeapon/ChangeWeapon").GetComponent<Button>();


        //询问框组件
        diaLogView = viewRoot.transform.Find("Dialog");
        // Scale zero keeps the dialog invisible; ShowBack grows it from this size.
        diaLogView.localScale = Vector3.zero;
        tipsOverTextImg = viewRoot.transform.Find("Dialog/Tag/TextImg").GetComponent<Image>(); 
        confirmBtn = viewRoot.transform.Find("Dialog/ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
        cancelBtn = viewRoot.transform.Find("Dialog/CancelBtnIma/CancelBtn").GetComponent<Button>();
        dialogTittle = viewRoot.transform.Find("Dialog/TitleTxt").GetComponent<Text>();
        dialogContent = viewRoot.transform.Find("Dialog/ContentTxt").GetComponent<Text>();
        btnConfirm = viewRoot.transform.Find("Dialog/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();
        btnCanel = viewRoot.transform.Find("Dialog/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();

        //退出按钮时的确定界面
        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
        btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");

        //武器界面
        mGunIma[0] = viewRoot.transform.Find("Botton/Gun1/Gun").GetComponent<Image>();
        mGunIma[1] = viewRoot.transform.Find("Botton/Gun2/Gun").GetComponent<Image>();
        mGunIma[2] = viewRoot.transform.Find("Botton/Gun3/Gun").GetComponent<Image>();
        mGunText[0] = viewRoot.transform.Find("Botton/Gun1/GunNum").GetComponent<Text>();
        mGunText[1] = viewRoot.transform.Find("Botton/Gun2/GunNum").GetComponent<Text>();
        mGunText[2] = viewRoot.transform.Find("Botton/Gun3/GunNum").GetComponent<Text>();
 
        //结算界面
        nextBtnImg = diaLogView.Find("NextBtnIma");
        tipResultTag = diaLogView.Find("Tag");
        nextBtn = nextBtnImg.Find("NextBtn").GetComponent<Button>();

        //分数
        getScore = viewRoot.transform.Find("Score/GetScore").GetComponent<Text>();

        //遮罩
        mask = viewRoot.transform.Find("Mask");
        mask.gameObject.SetActive(false);


        // Battle_PrisonBreakMgr.OnDestroy removes this mediator by the same name.
        ThisMediator = new Battle_PrisonBreakMediator("PRISON_BREAK_MEDIATOR", this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }
    /// <summary>
    /// 显示UI时遮盖其它控件
    /// </summary>
    public void ShowBack()
    {
        // Killing running tweens stops an unfinished Hideback from deactivating the dialog after
        // it has been reopened.
        diaLogView.transform.DOKill();
        diaLogView.gameObject.SetActive(true);
        mask.gameObject.SetActive(true);
        dialogShown = true;
        // The dialog grows to 1.2x in 0.25 s, then settles to 1x in 0.15 s, about 0.4 s in all.
        // Only then does the callback run and are buttons disabled by an earlier Hideback switched
        // back on.
        diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(() => {
            diaLogView.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.Linear).OnComplete(() => {
                if (showBackCallBack != null)
                {
                    showBackCallBack();
                }
                // GetComponentsInChildren skips inactive objects by default, so buttons whose
                // parents ShowTips deactivated are left untouched.
                for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                {
                    diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                }
            });
        });
    }

    /// <summary>
    /// 隐藏UI时遮盖其它控件
    /// </summary>
    public void Hideback()
    {
        // Buttons are disabled at once, before the shrink starts, so the dialog cannot be clicked
        // while closing.
        mask.gameObject.SetActive(false);
        dialogShown = false;
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
        {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }
        // Mirrors ShowBack: grows to 1.2x in 0.15 s, shrinks to zero in 0.25 s, and only then
        // deactivates the dialog.
        diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.15f).SetEase(Ease.Linear).OnComplete(() => {
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(() => {
                diaLogView.gameObject.SetActive(false);
            });
        });
    }

    public void ShowAll(bool isShow)
    {
        // Toggles every direct child of the root, Dialog included. The Mask stays on only while the
        // dialog is shown. The low-health overlay is then forced off whatever isShow is.
        foreach (Transform item in viewRoot.transform)
        {
            item.gameObject.SetActive(isShow);
        }
        mask.gameObject.SetActive(isShow && dialogShown);
        bloodInsufficient.gameObject.SetActive(false);
    }
    /// <summary>
    /// 显示通关提示
    /// </summary>
    /// <param name="tipType">界面类型</param>
    public void ShowTips(CommonTips tipType)
    {
        // ShowBack starts before showBackCallBack is assigned. The new callback still runs,
        // because it is read only when the open animation completes.
        ShowBack();
        // Confirm and cancel are hidden through their parent image nodes, leaving only the next
        // button in the result layout.
        cancelBtn.transform.parent.gameObject.SetActive(false);
        confirmBtn.transform.parent.gameObject.SetActive(false);
        dialogTittle.gameObject.SetActive(false);
        tipResultTag.gameObject.SetActive(true);
        showBackCallBack = delegate ()
        {
            ExternalConnectionScripts.Instance.canTrigger = true;
        };
        Sprite textSprite, returnSprite;
    
        // Both sprites depend on the result and on whether the language is English. For example,
        // VICTORY in English picks KO_NEXTIMG for the button and KO_VICTORYTEXTIMG_ENGLISH for the
        // tag.
        switch (tipType)
        {
            case CommonTips.DEFEATED:

                returnSprite = FilesManager.Instance.GetFile<Sprite>("KO_RETURNIMG");

                if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                {
                    textSprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG_ENGLISH");
                }
                else
                {
                    textSprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG");
                }
                dialogContent.text = GameMgr.Instance.GetLanguage("defeatedContent");

                break;
            case CommonTips.VICTORY:
                returnSprite = FilesManager.Instance.GetFile<Sprite>("KO_NEXTIMG");
                if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                {
                    textSprite = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG_ENGLISH");
                }
                else
                {
                    textSprite = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG");
                }
                dialogContent.text = GameMgr.Instance.GetLanguage("victoryContent");
                break;
            // Any other value leaves both images without a sprite and keeps the previous
            // dialogContent text.
            default:
                textSprite = null;
                returnSprite = null;
                break;
        }
        // The result text image is the tag's first child, and the button icon is the next button's
        // first child.
        tipResultTag.GetChild(0).GetComponent<Image>().sprite = textSprite;
        nextBtnImg.gameObject.SetActive(true);
        nextBtn.transform.GetChild(0).GetComponent<Image>().sprite = returnSprite;
    }
    /// <summary>
    /// 显示血量不足提示的方法
    /// </summary>
    public void ShowInsufficient()
    {
        // Returns quietly if called before OnInit has found the overlay.
        if (bloodInsufficient == null)
        {
            return;
        }
        if (!bloodInsufficient.gameObject.activeSelf)
        {
            bloodInsufficient.gameObject.SetActive(true);
        }
        // Killing the previous fade restarts it, so each call resets the overlay to half alpha and
        // fades it out over 2 s. The object stays active at alpha 0 afterwards.
        bloodInsufficient.DOKill();
        bloodInsufficient.color = new Color(1, 1, 1, 0.5f);
        bloodInsufficient.DOFade(0, 2f);
    }
}
