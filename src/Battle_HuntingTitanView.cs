/*
 * UI view for the hunting-titan battle. OnRegister loads the view prefab and looks up the proxy.
 * OnInit then resolves each widget by its hierarchy path into private fields, which properties
 * expose to the mediator. It also localizes the fixed labels and registers the mediator once the
 * fields are set. The exit confirmation and the victory or defeat result share one DialogView,
 * which is grown and shrunk with DOTween scale tweens; isShowBack lets a result take over an open
 * or closing confirmation. Each frame Update turns the minimap against the AR player camera's yaw,
 * and ShowInsufficient flashes a fading warning image.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Networking;
using System;
using DG.Tweening;


/// <summary>
/// BattleTitan   21/5/23
/// 猎魔泰坦视图控制中心  负责初始化控件及对外提供控件
/// </summary>
public class Battle_HuntingTitanView : UIView
{
    /// <summary>
    /// Looked up once in OnRegister and read only by the victory branch of ShowTip, where IsTAS
    /// picks the content text and sprite.
    /// </summary>
    private HuntingTitanProxy _proxy;

    #region 成员变量

    private Button backBtn;
    public Button BackBtn { get { return backBtn; } set { backBtn = value; } }

    private Text levelText;
    /// <summary>
    /// Reads the level by parsing the label text, so Convert.ToInt32 throws a FormatException when
    /// the label does not hold an integer; the setter writes the number back as its decimal string.
    /// </summary>
    public int LevelText
    {
        get { return Convert.ToInt32(levelText.text); }
        set { levelText.text = value.ToString(); }
    }

    private Transform firePoint;

    private GameObject firePointImage;
    public GameObject FirePointImage
    {
        get { return firePointImage; }
        set { firePointImage = value; }
    }
    private Text mGoalScoreText;
    public Text GoalScoreText { get { return mGoalScoreText; } set { mGoalScoreText = value; } }

    private Text mNowScoreText;
    public Text NowScoreText { get { return mNowScoreText; } set { mNowScoreText = value; } }

    public Transform FirePoint { get { return firePoint; } set { firePoint = value; } }

    private Transform fireTarget;
    /// <summary>
    /// Read-only: OnInit finds this under the AR camera, not under the view root, so it moves with
    /// the camera rather than with the UI.
    /// </summary>
    public Transform FireTarget { get { return fireTarget; } }

    private Text getScore;
    public Text GetScore { get { return getScore; } set { getScore = value; } }
    private Text getGold;
    public Text GetGold { get { return getGold; } set { getGold = value; } }

    private Text mTextTitleLeftStr;

    private Text text_WeaponNum;
    public Text Text_WeaponNum { get { return text_WeaponNum; } set { text_WeaponNum = value; } }

    private Transform miniMap;
    public Transform MiniMap { get { return miniMap; } }
    /// <summary>
    /// Local Euler angles of the minimap taken once in OnInit; Update keeps their x and y and
    /// replaces only z.
    /// </summary>
    private Vector3 miniMapEul = Vector3.zero;
    private Vector3 miniMapTargetEul = Vector3.zero;
    /// <summary>
    /// Last camera yaw read by Update, in degrees as Unity reports localEulerAngles (0 to 360).
    /// </summary>
    private float rotateZ;

    private Text text_Second;
    public Text Text_Second { get { return text_Second; } set { text_Second = value; } }

    private Text mTextTimeStr;

    private GameObject mRocker;
    public GameObject Rocker { get { return mRocker; } }

    private Text mPatch;
    public Text Patch { get { return mPatch; } }

    private Image mBlood;
    public Image Blood { get { return mBlood; } }

    private Transform mSkillTra;

    private Button skillOneBtn;
    public Button SkillOneBtn { get { return skillOneBtn; } }
    private Button skillTwoBtn;
    public Button SkillTwoBtn { get { return skillTwoBtn; } }
    private Button skillThreeBtn;
    public Button SkillThreeBtn { get { return skillThreeBtn; } }

    public Transform SkillTra { get { return mSkillTra; } }

    private Text mGoalStr;
    public Text GoalStr { get { return mGoalStr; } }

    private GameObject openViewImg;
    public GameObject OpenViewImg { get { return openViewImg; } }

    private Text mSkillOnePrice;
    public Text SkillOnePrice { get { return mSkillOnePrice; } }

    private Text mSkillTwoPrice;
    public Text SkillTwoPrice { get { return mSkillTwoPrice; } }

    private Text mSkillThreePrice;
    public Text SkillThreePrice { get { return mSkillThreePrice; } }

    private Text mSkillOneName;
    public Text SkillOneName { get { return mSkillOneName; } }

    private Text mSkillTwoName;
    public Text SkillTwoName { get { return mSkillTwoName; } }

    private Text mSkillThreeName;
    public Text SkillThreeName { get { return mSkillThreeName; } }

    /// <summary>
    /// Fixed at five slots; OnInit fills index 0 to 4 from Gun1 to Gun5, and the same indices are
    /// used in mGunText for the matching count labels.
    /// </summary>
    private Image[] mGunIma = new Image[5];
    public Image[] GunIma { get { return mGunIma; } }
    private Text[] mGunText = new Text[5];
    public Text[] GunText { get { return mGunText; } }

    private Button mTrigger;
    public Button Trigger { get { return mTrigger; } }
    private Button mJump;
    public Button Jump { get { return mJump; } }
    private Button mChangeView;
    public Button ChangeView { get { return mChangeView; } }
    private Button mChangeWeapon;
    public Button ChangeWeapon { get { return mChangeWeapon; } }
    private Button mChangeBullet;
    public Button ChangeBullet { get { return mChangeBullet; } }
    private Button mSquat;
    public Button Squat { get { return mSquat; } }
    /// <summary>
    /// Hidden in OnInit and made visible again only by ShowInsufficient.
    /// </summary>
    private Image bloodInsufficient;


    /// <summary>
    /// Single dialog shared by the exit confirmation and the victory or defeat result; OnInit sets
    /// its scale to zero, so it stays invisible until a tween grows it.
    /// </summary>
    private Transform diaLogView;
    /// <summary>
    /// Backing layer turned on and off together with the dialog in ShowBack, Hideback and ShowTip.
    /// </summary>
    private GameObject diaLogViewLayer;

    private Button confirmBtn;
    public Button ConfirmBtn { get { return confirmBtn; } }
    private Button cancelBtn;
    public Button CancelBtn { get { return cancelBtn; } }

    private Button vicBtn;
    public Button VicBtn { get { return vicBtn; } set { vicBtn = value; } }
    private Button defBtn;
    public Button DefBtn { get { return defBtn; } set { defBtn = value; } }

    private Text dialogTittle;
    private Text dialogContent;
    private Text btnConfirm;
    private Text btnCanel;

    /// <summary>
    /// Holder for the victory and defeat art; only ShowTip turns it on, and which child is shown
    /// depends on the result.
    /// </summary>
    private Transform dialogVicDefObj;
    private GameObject dialogVicObj;
    private GameObject dialogDefObj;

    private Image tipsVictoryTextImg;
    public Image TipsVictoryTextImg { get { return tipsVictoryTextImg; } set { tipsVictoryTextImg = value; } }
    private Image tipsDefeatedTextImg;
    public Image TipsDefeatedTextImg { get { return tipsDefeatedTextImg; } set { tipsDefeatedTextImg = value; } }

    #endregion

    /// <summary>
    /// 注册 创建及初始化
    /// </summary>
    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        // Only loads the prefab into viewRootCache; the widget lookups happen later in OnInit
        // against viewRoot.
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/HuntingTitan/HuntingTitanView");

        // The as cast gives null if no proxy is registered under this name or it is of another
        // type.
        _proxy = Facadex.Instance.RetrieveProxy("HUNTINGTITAN_PROXY") as HuntingTitanProxy;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void OnInit()
    {
        // Base initialization runs first, because every lookup below starts from viewRoot.
        base.OnInit();

        // Paths are relative to the view root, so renaming a node in the prefab makes Find return
        // null and the chained GetComponent call throw.
        text_Second = viewRoot.transform.Find("Middle/StarTime/Time").GetComponent<Text>();
        backBtn = viewRoot.transform.Find("BackHall_Button").GetComponent<Button>();
        levelText = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text").GetComponent<Text>();
        firePoint = viewRoot.transform.Find("MuzzleFlash/Smoke/Point");
        firePointImage = viewRoot.transform.Find("FirePoint").gameObject;
        mGoalScoreText = viewRoot.transform.Find("Right/GoalScore/GoalScoreText").GetComponent<Text>();
        mNowScoreText = viewRoot.transform.Find("Right/NowScore/NowScoreText").GetComponent<Text>();
        getScore = viewRoot.transform.Find("Middle/Score/GetScore").GetComponent<Text>();
        getGold = viewRoot.transform.Find("Middle/Score/GetGold").GetComponent<Text>();
        text_WeaponNum = viewRoot.transform.Find("Right/RingNumSpr/RingNum").GetComponent<Text>();
        miniMap = viewRoot.transform.Find("MiniMap/Saomiao");
        // Captured before Update first runs, so the minimap's original x and y tilt survive the
        // per-frame rotation.
        miniMapEul = miniMap.localEulerAngles;
        // Looked up on the AR camera instead of the view, so the firing target follows the camera.
        fireTarget = UIManager.Instance.ARCamera.transform.Find("FirePoint");
        mRocker = viewRoot.transform.Find("Left/Rocker").gameObject;
        mPatch = viewRoot.transform.Find("Patch").GetComponent<Text>();
        mBlood = viewRoot.transform.Find("Left/Blood/MyBlood").GetComponent<Image>();

        mSkillTra = viewRoot.transform.Find("Right/Skill").transform;
        skillOneBtn = viewRoot.transform.Find("Right/Skill/SkillAll/Skill1").GetComponent<Button>();
        skillTwoBtn = viewRoot.transform.Find("Right/Skill/SkillAll/Skill2").GetComponent<Button>();
        skillThreeBtn = viewRoot.transform.Find("Right/Skill/SkillAll/Skill3").GetComponent<Button>();
        mGoalStr = viewRoot.transform.Find("Right/Skill/Gold/GoldText").GetComponent<Text>();
        mSkillOnePrice = viewRoot.transform.Find("Right/Skill/SkillAll/Skill1/SkillMoney").GetComponent<Text>();
        mSkillTwoPrice = viewRoot.transform.Find("Right/Skill/SkillAll/Skill2/SkillMoney").GetComponent<Text>();
        mSkillThreePrice = viewRoot.transform.Find("Right/Skill/SkillAll/Skill3/SkillMoney").GetComponent<Text>();

        mSkillOneName = viewRoot.transform.Find("Right/Skill/SkillAll/Skill1/SkillName").GetComponent<Text>();
        mSkillTwoName = viewRoot.transform.Find("Right/Skill/SkillAll/Skill2/SkillName").GetComponent<Text>();
        mSkillThreeName = viewRoot.transform.Find("Right/Skill/SkillAll/Skill3/SkillName").GetComponent<Text>();
        // Skill names are localized once here; the prices are left empty for the mediator to fill
        // through the price properties.
        mSkillOneName.text = GameMgr.Instance.GetLanguage("PolarSkillOne");
        mSkillTwoName.text = GameMgr.Instance.GetLanguage("PolarSkillTwo");
        mSkillThreeName.text = GameMgr.Instance.GetLanguage("PolarSkillThree");

        mGunIma[0] = viewRoot.transform.Find("Botton/Gun1/Gun").GetComponent<Image>();
        mGunIma[1] = viewRoot.transform.Find("Botton/Gun2/Gun").GetComponent<Image>();
        mGunIma[2] = viewRoot.transform.Find("Botton/Gun3/Gun").GetComponent<Image>();
        mGunIma[3] = viewRoot.transform.Find("Botton/Gun4/Gun").GetComponent<Image>();
        mGunIma[4] = viewRoot.transform.Find("Botton/Gun5/Gun").GetComponent<Image>();
        mGunText[0] = viewRoot.transform.Find("Botton/Gun1/GunNum").GetComponent<Text>();
        mGunText[1] = viewRoot.transform.Find("Botton/Gun2/GunNum").GetComponent<Text>();
        mGunText[2] = viewRoot.transform.Find("Botton/Gun3/GunNum").GetComponent<Text>();
        mGunText[3] = viewRoot.transform.Find("Botton/Gun4/GunNum").GetComponent<Text>();
        mGunText[4] = viewRoot.transform.Find("Botton/Gun5/GunNum").GetComponent<Text>();
        mJump = viewRoot.transform.Find("Right/SkillButton/Jump/Jump").GetComponent<Button>();
        mChangeView = viewRoot.transform.Find("Right/SkillButton/ChangeView/ChangeView").GetComponent<Button>();
        mChangeWeapon = viewRoot.transform.Find("Right/SkillButton/ChangeWeapon/ChangeWeapon").GetComponent<Button>();
        mChangeBullet = viewRoot.transform.Find("Right/SkillButton/ChangeBullet/ChangeBullet").GetComponent<Button>();
        mTrigger = viewRoot.transform.Find("Right/SkillButton/Trigger/Trigger").GetComponent<Button>();
        mSquat = viewRoot.transform.Find("Right/SkillButton/Squat/Squat").GetComponent<Button>();

        mTextTimeStr = viewRoot.transform.Find("Middle/StarTime").GetComponent<Text>();
        mTextTitleLeftStr = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text_Left").GetComponent<Text>();
        // The time and level captions are static localized labels; only the values next to them
        // change at runtime.
        mTextTimeStr.text = GameMgr.Instance.GetLanguage("bottleTimeStr");
        mTextTitleLeftStr.text = GameMgr.Instance.GetLanguage("bottleTitleLeftStr");

        bloodInsufficient = viewRoot.transform.Find("Blood").GetComponent<Image>();
        // Starts hidden so the warning appears only when ShowInsufficient is called.
        bloodInsufficient.gameObject.SetActive(false);

        openViewImg = viewRoot.transform.Find("OpenViewImg").gameObject;

        //警告弹窗
        diaLogView = viewRoot.transform.Find("DialogView");
        diaLogViewLayer = viewRoot.transform.Find("StartLoad1").gameObject;
        // Zero scale hides the dialog without deactivating it; ShowBack and ShowTip grow it from
        // here.
        diaLogView.localScale = Vector3.zero;

        dialogVicDefObj = diaLogView.transform.Find("VictoryDefeated");
        dialogVicObj = dialogVicDefObj.Find("Victory").gameObject;
        tipsVictoryTextImg = dialogVicObj.transform.Find("VicImg").GetComponent<Image>();
        dialogDefObj = dialogVicDefObj.Find("Defeated").gameObject;
        tipsDefeatedTextImg = dialogDefObj.transform.Find("DefeatedImg").GetComponent<Image>();

        confirmBtn = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
        cancelBtn = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn").GetComponent<Button>();
        vicBtn = viewRoot.transform.Find("DialogView/VicBtn/VicBtn").GetComponent<Button>();
        defBtn = viewRoot.transform.Find("DialogView/DefBtn/DefBtn").GetComponent<Button>();
        mTrigger = viewRoot.transform.Find("Right/SkillButton/Trigger/Trigger").GetComponent<Button>();
        dialogTittle = viewRoot.transform.Find("DialogView/TitleTxt").GetComponent<Text>();
        dialogContent = viewRoot.transform.Find("DialogView/ContentTxt").GetComponent<Text>();
        btnConfirm = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();
        btnCanel = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();
        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
        btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");

        // Registered at the end of OnInit, so every widget field is already assigned when the
        // mediator is created. Its name matches the one Battle_HuntingTitanMgr.OnDestroy removes.
        ThisMediator = new Battle_HuntingTitanMediator("HUNTING_TITAN_MEDIATOR", this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }

    /// <summary>
    /// True while the exit confirmation is open or closing; ShowTip uses it to let a result dialog
    /// replace that confirmation.
    /// </summary>
    private bool isShowBack;
    /// <summary>
    /// Opens the exit confirmation by growing the dialog to 1.2 times its normal scale over 0.25 s,
    /// then settling to normal over 0.15 s. Buttons are re-enabled only in the last callback, so
    /// nothing can be clicked while the dialog is growing.
    /// </summary>
    public void ShowBack()
    {
        isShowBack = true;
        diaLogView.gameObject.SetActive(true);
        diaLogViewLayer.SetActive(true);
        dialogTittle.gameObject.SetActive(true);
        dialogContent.gameObject.SetActive(true);
        diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
            {
                // GetComponentsInChildren without includeInactive returns buttons on active
                // objects only, so buttons under hidden parents stay as they were.
                for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                {
                    diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                }
            });
        });
    }
    /// <summary>
    /// Closes the confirmation in reverse: buttons are disabled at once, then the dialog overshoots
    /// to 1.2 over 0.15 s and shrinks to zero over 0.25 s. isShowBack is cleared only at the very
    /// end, so it stays true during the whole closing animation.
    /// </summary>
    public void Hideback()
    {
        // Disabling first keeps a second click from landing during the close animation; as in
        // ShowBack, only buttons on active objects are affected.
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
        {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }
        diaLogView.transform.DOScale(normalScale * 1.2f, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
            {
                isShowBack = false;
                diaLogView.gameObject.SetActive(false);
                diaLogViewLayer.SetActive(false);
                dialogTittle.gameObject.SetActive(false);
                dialogContent.gameObject.SetActive(false);
            });
        });
    }

    /// <summary>
    /// 显示提示面板
    /// </summary>
    /// <param name="tipType"></param>
    public void ShowTips(BOTips tipType)
    {
        // Runs the result display as a coroutine hosted by GameMgr.Instance; the actual work
        // starts one frame later.
        GameMgr.Instance.StartCoroutine(ShowTip(tipType));
    }

    /// <summary>
    ///  显示提示面板
    /// </summary>
    /// <param name="tipType"></param>
    /// <returns></returns>
    IEnumerator ShowTip(BOTips tipType)
    {
        // Waits one frame before checking the dialog state, so the check sees any change made
        // during the current frame.
        yield return null;
        switch (tipType)
        {
            case BOTips.DEFEATED:
                // Set before the guard below, so it takes effect even when the result dialog is
                // not shown.
                ExternalConnectionScripts.Instance.canTrigger = true;
                Debug.Log("失败");
                // If the exit confirmation is not involved and the dialog is already active, for
                // example because a result is already showing, the call ends here. If isShowBack
                // is true, the result takes over the confirmation, even while it is closing.
                if (!isShowBack)
                {
                    if (diaLogView.gameObject.activeSelf || diaLogView.gameObject.activeSelf)
                    {
                        yield break;
                    }
                }
                isShowBack = false;
                // Stops any running scale tween, including Hideback's shrink; without this its
                // completion callback would later deactivate the dialog and reset isShowBack under
                // the result that is now showing.
                diaLogView.transform.DOKill();
                dialogContent.gameObject.SetActive(true);
                dialogContent.text = GameMgr.Instance.GetLanguage("defeatedContent");
                dialogTittle.gameObject.SetActive(false);
                // Hides the confirm and cancel parents and shows only the defeat button's parent,
                // so the result dialog offers a single action.
                confirmBtn.transform.parent.gameObject.SetActive(false);
                cancelBtn.transform.parent.gameObject.SetActive(false);
                defBtn.transform.parent.gameObject.SetActive(true);
                vicBtn.transform.parent.gameObject.SetActive(false);

                dialogVicObj.SetActive(false);
                dialogDefObj.SetActive(true);
                dialogVicDefObj.gameObject.SetActive(true);
                // The English language setting gets its own defeat-text sprite; every other
                // language uses the default sprite key.
                if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                {
                    tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG_ENGLISH");
                }
                else
                {
                    tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG");
                }
                // The two sprites can differ in pixel size, so the image is resized to match
                // whichever one was assigned.
                tipsDefeatedTextImg.SetNativeSize();
                diaLogViewLayer.SetActive(true);
                diaLogView.gameObject.SetActive(true);
                // Uses the same two-step grow as ShowBack, 1.2 over 0.25 s then normal over 0.15
                // s, with the buttons re-enabled only at the end.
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
            // Mirrors the defeat branch, except the content text and sprite also depend on the
            // proxy's IsTAS flag.
            case BOTips.VICTORY:
                ExternalConnectionScripts.Instance.canTrigger = true;
                Debug.Log("胜利");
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
                defBtn.transform.parent.gameObject.SetActive(false);
                vicBtn.transform.parent.gameObject.SetActive(true);
                dialogVicObj.SetActive(true);
                dialogDefObj.SetActive(false);
                dialogVicDefObj.gameObject.SetActive(true);
                if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                {
                    dialogContent.gameObject.SetActive(true);
                    tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG_ENGLISH");
                    // When IsTAS is true, the clear text and clear sprite replace the victory
                    // sprite assigned just above. Otherwise the victory sprite stays, with the
                    // victory content.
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
                    dialogContent.gameObject.SetActive(true);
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

    /// <summary>
    /// Each frame, rotates the minimap's z axis against the AR player camera's yaw.
    /// </summary>
    public override void Update()
    {
        base.Update();

        // Example: a camera yaw of 90 gives a target z of -90, so the minimap turns by the same
        // amount in the opposite direction; x and y come from the angles saved in OnInit.
        rotateZ = UIManager.Instance.ARPlayerCamera.transform.localEulerAngles.y;
        miniMapTargetEul = new Vector3(miniMapEul.x, miniMapEul.y, -rotateZ);
        miniMap.transform.localEulerAngles = miniMapTargetEul;
    }

    /// <summary>
    /// Flashes the low-health warning: it shows the image at 0.8 alpha, then fades it to 0 over one
    /// second. The image stays active but transparent afterwards.
    /// </summary>
    public void ShowInsufficient()
    {
        // Returns quietly if called before OnInit has found the image.
        if (bloodInsufficient == null)
        {
            return;
        }

        if (!bloodInsufficient.gameObject.activeSelf)
        {
            bloodInsufficient.gameObject.SetActive(true);
        }

        // DOKill(false) stops a running fade without jumping it to its end. Repeated calls
        // therefore restart the flash: a call 0.5 s into a fade resets alpha to 0.8 and fades for
        // a full second again.
        bloodInsufficient.DOKill(false);// 杀死动画
        bloodInsufficient.color = new Color(1, 1, 1, 0.8f);

        // Fades only the alpha, toward 0 over 1 second, leaving the RGB white set just above.
        bloodInsufficient.DOFade(0, 1);
    }

    Color colorNormal = Color.white;
    /// <summary>
    /// Resting scale of the dialog; the open and close tweens overshoot to 1.2 times this value.
    /// </summary>
    Vector3 normalScale = Vector3.one;
    Color colorAlpha = new Color(0, 0, 0, 0);
}
