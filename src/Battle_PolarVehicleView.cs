/*
 * Drives the polar vehicle battle HUD. OnRegister loads the prefab and fetches the proxy; OnInit
 * caches every label, button, skill entry, minimap and dialog part from viewRoot, then registers a
 * mediator that works through the properties. OnInit has to run before any other member is used,
 * because each cached reference is null until then. One dialog serves two roles: ShowBack and
 * Hideback open and close it as an exit prompt, ShowTips shows a victory or defeat result in it,
 * and isShowBack decides whether a result may take over an open dialog. Update counter-rotates the
 * minimap each frame, and ShowInsufficient flashes the bloodInsufficient overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class Battle_PolarVehicleView:UIView
{

    private Button backBtn;
    public Button BackBtn { get { return backBtn; } set { backBtn = value; } }
    private Text levelText;
    /// <summary>
    /// Reading parses the label text with Convert.ToInt32, so the label must hold a plain integer;
    /// any other text throws a FormatException.
    /// </summary>
    public int LevelText {
        get
        {
            return System.Convert.ToInt32(levelText.text);

        }
        set
        {
            levelText.text = value.ToString();
        }
    }
    private Transform firePoint;
    //闪光点
    private GameObject firePointImage;
    public GameObject FirePointImage { get { return firePointImage; } set { firePointImage = value; } }

    private Text mGoalScoreText;
    public Text GoalScoreText { get { return mGoalScoreText; } set { mGoalScoreText = value; } }
    private Text mNowScoreText;
    public Text NowScoreText { get { return mNowScoreText; } set { mNowScoreText = value; } }
    public Transform FirePoint { get { return firePoint; } set { firePoint = value; } }
    /// <summary>
    /// Found under the AR camera in OnInit, not in the view prefab, so it follows the camera rather
    /// than the HUD layout.
    /// </summary>
    private Transform fireTarget;
    public Transform FireTarget { get { return fireTarget; } }
    private Text getScore;
    public Text GetScore { get { return getScore; } set { getScore = value; } }
    private Text getGold;
    public Text GetGold { get { return getGold; } set { getGold = value; } }
    //title文字显示
    private Text mTextTitleLeftStr;
    private Text text_WeaponNum;
    public Text Text_WeaponNum { get { return text_WeaponNum; } set { text_WeaponNum = value; } }

    private Transform miniMap;
    public Transform MiniMap { get { return miniMap; } }
    /// <summary>
    /// Last AR player camera yaw in degrees, rewritten each frame by Update and applied negated to
    /// the minimap's z rotation.
    /// </summary>
    private float rotateZ;

    private Text text_Second;
    public Text Text_Second { get { return text_Second; } set { text_Second = value; } }
    private Text mTextTimeStr;
    private GameObject mRocker;
    public GameObject Rocker { get { return mRocker; } }
    private Text mPatch;
    public  Text Patch { get { return mPatch; } }
    private Image mBlood;
    public Image Blood { get { return mBlood; } }
    //技能栏对象
    private Transform mSkillTra;
    private Button skillOneBtn;
    private Button skillTwoBtn;
    private Button skillThreeBtn;

    private Text mGoalStr;
    //技能栏每个技能的金币数
    private Text mSkillOnePrice;
    private Text mSkillTwoPrice;
    private Text mSkillThreePrice;
    //技能栏每个技能的名称
    private Text mSkillOneName;
    private Text mSkillTwoName;
    private Text mSkillThreeName;

    public  Button SkillOneBtn { get { return skillOneBtn; } }
    public  Button SkillTwoBtn { get { return skillTwoBtn; } }
    public  Button SkillThreeBtn { get { return skillThreeBtn; } }

    public  Transform SkillTra { get { return mSkillTra; } }

    public  Text GoalStr { get { return mGoalStr; } }
    public  Text SkillOnePrice { get { return mSkillOnePrice; } }
    public  Text SkillTwoPrice { get { return mSkillTwoPrice; } }
    public  Text SkillThreePrice { get { return mSkillThreePrice; } }
    public  Text SkillOneName { get { return mSkillOneName; } }
    public  Text SkillTwoName { get { return mSkillTwoName; } }
    public  Text SkillThreeName { get { return mSkillThreeName; } }

    /// <summary>
    /// Overlay image found at "Blood"; OnInit hides it, and ShowInsufficient shows it and fades it
    /// from 0.6 alpha to 0.
    /// </summary>
    private Image bloodInsufficient;
    public Image TipsDefeatedTextImg { get { return tipsDefeatedTextImg; } set { tipsDefeatedTextImg = value; } }
    public Image TipsVictoryTextImg { get { return tipsVictoryTextImg; } set { tipsVictoryTextImg = value; } }

   /// <summary>
   /// Title of the score line inside the dialog; the exit prompt hides it, and both result branches
   /// of ShowTip show it.
   /// </summary>
   Text  tipsVictoryAllStr;
    Text  tipsVictoryNowkillEnemyNumValue;//击杀总数


    /// <summary>
    /// Parses and writes the score label in the dialog; reading throws a FormatException unless the
    /// label holds a plain integer.
    /// </summary>
    public int TipsVictoryNowkillEnemyNumValue {
        get {
            return System.Convert.ToInt32(tipsVictoryNowkillEnemyNumValue.text);

        }
        set
        {
            tipsVictoryNowkillEnemyNumValue.text = value.ToString();
        }
    }

    /// <summary>
    /// Reads and writes the same label as TipsVictoryNowkillEnemyNumValue, so the victory and
    /// defeat dialogs show one shared value.
    /// </summary>
    public int TipsDefeatedNowkillEnemyNumValue
    {
        get {
            return System.Convert.ToInt32(tipsVictoryNowkillEnemyNumValue.text);

        }
        set
        {
            tipsVictoryNowkillEnemyNumValue.text = value.ToString();
        }
    }

    private Transform diaLogView;
    /// <summary>
    /// The StartLoad1 object; every open and close path toggles it together with the dialog.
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

    public Button ConfirmBtn { get { return confirmBtn; } }
    public Button CancelBtn { get { return cancelBtn; } }
    public Button DefBtn { get { return defBtn; } set { defBtn = value; } }
    public Button VicBtn { get { return vicBtn; } set { vicBtn = value; } }

    /// <summary>
    /// Parent of the victory and defeat subpanels; each result branch of ShowTip activates exactly
    /// one of the two.
    /// </summary>
    private Transform dialogVicDefObj;
    private GameObject dialogVicObj;
    private GameObject dialogDefObj;
    private Image tipsVictoryTextImg;
    private Image tipsDefeatedTextImg;
    /// <summary>
    /// Fetched in OnRegister; ShowTip reads its IsTAS flag to pick the clear sprite and text over
    /// the victory ones.
    /// </summary>
    private PolarVehicleProxy _proxy;
    /// <summary>
    /// True while the exit dialog is open or closing. It lets a victory or defeat result replace
    /// that dialog instead of being dropped.
    /// </summary>
    bool isShowBack = false;
    /// <summary>
    /// Rest scale of the dialog; the open and close tweens overshoot to 1.2 times this value.
    /// </summary>
    Vector3 normalScale = Vector3.one;
    Color colorNormal = Color.white;
    /// <summary>
    /// Initial local rotation of the minimap; Update keeps its x and y and replaces only z.
    /// </summary>
    Vector3 miniMapEul = Vector3.zero;
    Vector3 miniMapTargetEul = Vector3.zero;
    Color colorAlpha = new Color(0, 0, 0, 0);

    /// <summary>
    /// Only loads the prefab asset and fetches the proxy; the Find calls in OnInit run on viewRoot,
    /// not on this cached asset.
    /// </summary>
    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/PolarVehicle/PolarVehicleView");
        _proxy = Facadex.Instance.RetrieveProxy("POLARVEHICLE_PROXY") as PolarVehicleProxy;
    }


    /// <summary>
    /// Caches child references by fixed path, fills static labels with localized text, shrinks the
    /// dialog to zero scale, and creates the mediator last. If a child is renamed or moved in the
    /// prefab, Find returns null and the GetComponent call on it throws a NullReferenceException.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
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
        // Captured before Update has applied any rotation, so the stored x and y are the prefab's
        // own.
        miniMapEul = miniMap.localEulerAngles;
        // Uses the AR camera rather than viewRoot, so UIManager's ARCamera must already exist when
        // OnInit runs.
        fireTarget = UIManager.Instance.ARCamera.transform.Find("FirePoint");
        mRocker = viewRoot.transform.Find("Left/Rocker").gameObject;
        mPatch = viewRoot.transform.Find("Patch").GetComponent<Text>();
        mBlood = viewRoot.transform.Find("Left/Blood/MyBloodBg/MyBlood").GetComponent<Image>();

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


        mSkillOneName.text = GameMgr.Instance.GetLanguage("PolarSkillOne");
        mSkillTwoName.text = GameMgr.Instance.GetLanguage("PolarSkillTwo");
        mSkillThreeName.text = GameMgr.Instance.GetLanguage("PolarSkillThree");

        // Hidden until the first ShowInsufficient call.
        bloodInsufficient = viewRoot.transform.Find("Blood").GetComponent<Image>();
        bloodInsufficient.gameObject.SetActive(false);

        mTextTimeStr = viewRoot.transform.Find("Middle/StarTime").GetComponent<Text>();
        mTextTitleLeftStr = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text_Left").GetComponent<Text>();

        mTextTimeStr.text = GameMgr.Instance.GetLanguage("bottleTimeStr");
        mTextTitleLeftStr.text = GameMgr.Instance.GetLanguage("bottleTitleLeftStr");
        /////Dialog///////
        diaLogView = viewRoot.transform.Find("DialogView");
        diaLogViewLayer = viewRoot.transform.Find("StartLoad1").gameObject;
        // Zero scale keeps the dialog invisible, even while active, until ShowBack or ShowTip
        // scales it up.
        diaLogView.localScale = Vector3.zero;
        dialogVicDefObj = diaLogView.transform.Find("VictoryDefeated");
        dialogVicObj = dialogVicDefObj.Find("Victory").gameObject;
        tipsVictoryTextImg = dialogVicObj.transform.Find("VicImg").GetComponent<Image>();
        dialogDefObj = dialogVicDefObj.Find("Defeated").gameObject;
        tipsDefeatedTextImg = dialogDefObj.transform.Find("DefeatedImg").GetComponent<Image>();
        // These buttons sit under wrapper objects; ShowTip shows and hides the wrappers through
        // transform.parent, not the buttons.
        confirmBtn = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
        cancelBtn = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn").GetComponent<Button>();
        vicBtn = viewRoot.transform.Find("DialogView/VicBtn/VicBtn").GetComponent<Button>();
        defBtn = viewRoot.transform.Find("DialogView/DefBtn/DefBtn").GetComponent<Button>();
        dialogTittle = viewRoot.transform.Find("DialogView/TitleTxt").GetComponent<Text>();
        dialogContent = viewRoot.transform.Find("DialogView/ContentTxt").GetComponent<Text>();
        btnConfirm = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();
        btnCanel = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();
        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
        btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");

        tipsVictoryAllStr = diaLogView.transform.Find("nowkillEnemyNumTittle").GetComponent<Text>();
        tipsVictoryAllStr.text = GameMgr.Instance.GetLanguage("bottleGetScore");
        tipsVictoryNowkillEnemyNumValue = diaLogView.transform.Find("nowkillEnemyNumValue").GetComponent<Text>();
        // Created after every reference is set, so the mediator receives a complete view;
        // Battle_PolarVehicleMgr.OnDestroy removes it by this same name.
        ThisMediator = new Battle_PolarVehicleMediator("POLAR_VEHICLE_MEDIATOR", this);
        Facadex.Instance.RegisterMediator(ThisMediator);


    }

    /// <summary>
    /// Opens the dialog as the exit prompt: the score line is hidden and the title and content are
    /// shown. The dialog then scales from its current size to 1.2 over 0.25 s and back to 1 over
    /// 0.15 s, and its buttons are enabled only after both tweens finish, so clicks during the pop
    /// are ignored.
    /// </summary>
    public void ShowBack()
    {
        isShowBack = true;
        tipsVictoryAllStr.gameObject.SetActive(false);
        tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(false);
        diaLogView.gameObject.SetActive(true);
        diaLogViewLayer.SetActive(true);
        dialogTittle.gameObject.SetActive(true);
        dialogContent.gameObject.SetActive(true);
        diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(delegate ()
        {
            diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.Linear).OnComplete(delegate ()
            {
                // GetComponentsInChildren without includeInactive skips buttons on inactive
                // objects, so only the buttons whose wrappers are shown get enabled.
                for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                {
                    diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                }
            });
        });
    }

    /// <summary>
    /// Disables the dialog buttons first so no click lands during the close, then scales to 1.2
    /// over 0.15 s and to zero over 0.25 s. Only the final callback clears isShowBack and hides the
    /// dialog, layer and labels.
    /// </summary>
    public void Hideback()
    {
        // Like ShowBack, this finds only buttons on active objects, so hidden wrappers keep
        // whatever enabled state they had.
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
        {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }

        diaLogView.transform.DOScale(normalScale * 1.2f, 0.15f).SetEase(Ease.Linear).OnComplete(delegate ()
        {
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(delegate ()
            {
                // Cleared at the end, not the start, so a result that arrives during the close
                // still counts as replacing the exit prompt. ShowTip's DOKill stops this chain
                // first, so this callback never hides a result dialog.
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
    /// <summary>
    /// Starts ShowTip through GameMgr's StartCoroutine; the dialog changes happen one frame later,
    /// not during this call.
    /// </summary>
    public void ShowTips(BOTips tipType)
    {
        GameMgr.Instance.StartCoroutine(ShowTip(tipType));
    }
    /// <summary>
    /// Shows the victory or defeat result in the shared dialog. Each branch follows the same order:
    /// gate on the dialog state, stop running tweens, set which wrappers, subpanel and sprite are
    /// visible, then play the same pop animation as ShowBack.
    /// </summary>
    IEnumerator ShowTip(BOTips tipType)
    {
        // Waits one frame before any dialog state is read or changed.
        yield return null;
        switch (tipType)
        {
            case BOTips.DEFEATED://失败了
                {
                    Debug.Log("失败");
                    // Set before the early exit below, so it is set even when this result is not
                    // shown.
                    ExternalConnectionScripts.Instance.canTrigger = true;
                    // When the exit prompt is not open or closing and the dialog is still active,
                    // for example from an earlier result, this result is dropped. When the exit
                    // prompt is open or closing, the result replaces it.
                    if (!isShowBack)
                    {
                        if (diaLogView.gameObject.activeSelf || diaLogView.gameObject.activeSelf)
                        { yield break; }
                    }
                    isShowBack = false;
                    // Stops any open or close tween on the dialog, including a running Hideback
                    // chain, so its completion callback cannot hide this result.
                    diaLogView.transform.DOKill();
                    dialogContent.gameObject.SetActive(false);
                    // The defeat text is written, but the content label stays hidden in this
                    // branch.
                    dialogContent.text = GameMgr.Instance.GetLanguage("defeatedContent");
                    dialogTittle.gameObject.SetActive(false);
                    // Of the four button wrappers, only the defeat one stays visible.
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

                    // English gets the _ENGLISH sprite; every other language value gets the
                    // default sprite.
                    if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                    {
                        tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG_ENGLISH");

                    }
                    else
                    {
                        tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG");

                    }
                    // Resizes the image to the chosen sprite's pixel size, so switching between
                    // the English and default sprites keeps each at its own size.
                    tipsDefeatedTextImg.SetNativeSize();
                    tipsDefeatedTextImg.gameObject.SetActive(true);
                    diaLogViewLayer.SetActive(true);
                    diaLogView.gameObject.SetActive(true);
                    // Starts from whatever scale the killed tween left, so a result that
                    // interrupts Hideback grows from a partly shrunk dialog.
                    diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(delegate ()
                    {
                        diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.Linear).OnComplete(delegate ()
                        {
                            for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                            {
                                diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                            }
                        });
                    });
                    break;
                }
            // Mirrors the defeat branch with the victory wrapper and subpanel shown, and with the
            // content label hidden in both language branches.
            case BOTips.VICTORY://胜利了
                {
                    Debug.Log("胜利");
                    ExternalConnectionScripts.Instance.canTrigger = true;
                    if (!isShowBack)
                    {
                        if (diaLogView.gameObject.activeSelf || diaLogView.gameObject.activeSelf)
                        { yield break; }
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
                    if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                    {
                        dialogContent.gameObject.SetActive(false);  
                        tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG_ENGLISH");

                        // With IsTAS set, the clear sprite and clear text replace the victory
                        // sprite assigned just above.
                        if (_proxy.IsTAS)
                        {
                            dialogContent.text = GameMgr.Instance.GetLanguage("clearContent");
                   tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
                }else{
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
                }else{
                            dialogContent.text = GameMgr.Instance.GetLanguage("victoryContent");
                        }
                    }
                    // Applied after the IsTAS choice, so the image takes the size of the sprite
                    // that is finally shown.
                    tipsVictoryTextImg.SetNativeSize();
                    tipsVictoryTextImg.gameObject.SetActive(true);
                    diaLogViewLayer.SetActive(true);
                    diaLogView.gameObject.SetActive(true);
                    // Buttons come back only after both tweens end, and only the victory button's
                    // wrapper is active by then.
                    diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(delegate ()
                    {
                        diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.Linear).OnComplete(delegate ()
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
    }
    /// <summary>
    /// Every frame, counter-rotates the minimap by the AR player camera's yaw. A yaw of 30° gives a
    /// z rotation of -30°, and a yaw of 350° gives -350°, the same as +10°. The minimap's initial x
    /// and y are kept.
    /// </summary>
    public override void Update()
    {
        base.Update();
        rotateZ = UIManager.Instance.ARPlayerCamera.transform.localEulerAngles.y;
        miniMapTargetEul = new Vector3(miniMapEul.x, miniMapEul.y, -rotateZ);
        miniMap.transform.localEulerAngles = miniMapTargetEul;


    }
    /// <summary>
    /// Each call restarts the flash: any running fade is killed, alpha is reset to 0.6, and it
    /// fades to 0 over 1.5 s. The object stays active at zero alpha afterwards, so later calls skip
    /// the SetActive.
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
        // Kills the previous DOFade on this image, so overlapping calls never leave two fades
        // running at once.
        bloodInsufficient.DOKill();
        bloodInsufficient.color = new Color(1, 1, 1, 0.6f);
        bloodInsufficient.DOFade(0, 1.5f);
    }
}
