/*
 * Drives the plane-fighting battle HUD. OnRegister loads the view prefab and fetches the PF_PROXY
 * proxy. OnInit finds each widget under viewRoot by path, sets the localized labels, hides the
 * trigger, collapses the dialog, and then registers a Battle_PFMediator built with this view. Each
 * frame, Update turns the mini-map scan against the AR camera's yaw. ShowTips animates a banner
 * per tip type with DOTween, or fills the shared DialogView with the victory or defeat result;
 * ShowBack and Hideback open and close that same DialogView as the exit prompt, and the isShowBack
 * flag lets a result take it over.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Battle_PFView : UIView
{
    private Button backBtn;

    public Button BackBtn
    {
        get { return backBtn; }
        set { backBtn = value; }
    }

    private Text levelText;

    /// <summary>
    /// Reading parses the label with Convert.ToInt32, so a label holding non-numeric text throws
    /// FormatException; writing stores the number as plain text.
    /// </summary>
    public int LevelText
    {
        get { return System.Convert.ToInt32(levelText.text); }
        set { levelText.text = value.ToString(); }
    }


    private Transform firePoint;

    public Transform FirePoint
    {
        get { return firePoint; }
        set { firePoint = value; }
    }

    private Image hpBar;

    public Image HpBar
    {
        get { return hpBar; }
        set { hpBar = value; }
    }





    private Text scoreText;

    private Button shootButton;

    public Button ShootButton
    {
        get { return shootButton; }
        set { shootButton = value; }
    }

    private Transform flatScreenEffects;

    public Transform FlatScreenEffects
    {
        get { return flatScreenEffects; }
        set { flatScreenEffects = value; }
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

    private Image tipsVictoryTextImg;
    public Image TipsVictoryTextImg
    {
        get { return tipsVictoryTextImg; }
        set { tipsVictoryTextImg = value; }
    }

    private Text tipsVictoryNowkillEnemyNumValue;

    /// <summary>
    /// Parsed and written the same way as LevelText; the label sits in the dialog and is shown only
    /// while a victory or defeat result is up.
    /// </summary>
    public int TipsVictoryNowkillEnemyNumValue
    {
        get { return System.Convert.ToInt32(tipsVictoryNowkillEnemyNumValue.text); }
        set { tipsVictoryNowkillEnemyNumValue.text = value.ToString(); }
    }

    private GameObject tipsWarning;

    public GameObject TipsWarning
    {
        get { return tipsWarning; }
        set { tipsWarning = value; }
    }

    private GameObject tipsCountDown;

    public GameObject TipsCountDown
    {
        get { return tipsCountDown; }
        set { tipsCountDown = value; }
    }

    private Text tipsCountDownText;

    /// <summary>
    /// Parsed like LevelText; the COUNTDOWN tip overwrites this label on each step of its loop.
    /// </summary>
    public int TipsCountDownText
    {
        get { return System.Convert.ToInt32(tipsCountDownText.text); }
        set { tipsCountDownText.text = value.ToString(); }
    }




    private GameObject bloodInsufficient;

    public GameObject BloodInsufficient
    {
        get { return bloodInsufficient; }
        set { bloodInsufficient = value; }
    }

    private ParticleSystem muzzleFlash;

    public ParticleSystem MuzzleFlash
    {
        get { return muzzleFlash; }
        set { muzzleFlash = value; }
    }

    private Transform fireTarget;

    /// <summary>
    /// Taken from the AR camera's FirePoint child rather than from viewRoot, so it moves with the
    /// camera; there is no setter.
    /// </summary>
    public Transform FireTarget
    {
        get { return fireTarget; }
    }

    private Transform miniMap;

    /// <summary>
    /// The MiniMap/Saomiao transform, whose z rotation Update rewrites every frame.
    /// </summary>
    public Transform MiniMap
    {
        get { return miniMap; }
    }


    /// <summary>
    /// rotateZ holds the camera yaw read this frame; miniMapEul is the mini-map rotation captured
    /// in OnInit, whose x and y are kept while z is replaced.
    /// </summary>
    private float rotateZ;
    private Vector3 miniMapEul = Vector3.zero;
    private Vector3 miniMapTargetEul = Vector3.zero;
    private Color colorNormal = Color.white;
    /// <summary>
    /// Rest size of the dialog; the open and close animations overshoot to 1.2 times this before
    /// settling.
    /// </summary>
    private Vector3 normalScale = Vector3.one;

    private Image enemyPlaneImage;

    public Image EnemyPlaneImage
    {
        get { return enemyPlaneImage; }
        set { enemyPlaneImage = value; }
    }

    private Image enemyPlaneBgImage;

    public Image EnemyPlaneBgImage
    {
        get { return enemyPlaneBgImage; }
        set { enemyPlaneBgImage = value; }
    }

    private Text text_Minute;

    public Text Text_Minute
    {
        get { return text_Minute; }
        set { text_Minute = value; }
    }

    private Text text_Second;

    public Text Text_Second
    {
        get { return text_Second; }
        set { text_Second = value; }
    }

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

    private Text tipsDefeatedTextStr;

    private Text tipsVictoryAllStr;

    private Transform diaLogView;

    private GameObject diaLogViewLayer;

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

    private Button vicBtn;

    public Button VicBtn
    {
        get { return vicBtn; }
        set { vicBtn = value; }
    }

    private Button defBtn;

    public Button DefBtn
    {
        get { return defBtn; }
        set { defBtn = value; }
    }

    private Text dialogTittle;

    private Text dialogContent;

    private Text btnConfirm;

    private Text btnCanel;

    private Transform dialogVicDefObj;

    private GameObject dialogVicObj;

    private GameObject dialogDefObj;

    private Image tipsDefeatedTextImg;

    /// <summary>
    /// Null if whatever is registered as PF_PROXY is not a PFProxy; the VICTORY case reads IsTAS
    /// from it.
    /// </summary>
    private PFProxy _proxy;


    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/PlayPlane/Battle_PFView");
        // The as cast yields null instead of throwing on a type mismatch.
        _proxy = Facadex.Instance.RetrieveProxy("PF_PROXY") as PFProxy;
    }

    public override void OnInit()
    {
        base.OnInit();

        // Transform.Find returns null for a missing path, so any renamed node in the prefab makes
        // the chained GetComponent throw here.
        backBtn = viewRoot.transform.Find("Back").GetComponent<Button>();
        levelText = viewRoot.transform.Find("Level/Content").GetComponent<Text>();

        hpBar = viewRoot.transform.Find("Timebackground/Time").GetComponent<Image>();

        flatScreenEffects = viewRoot.transform.Find("FlatScreenEffects");

        tipsPanle = viewRoot.transform.Find("TipsPanle");

        // The tip banners live under TipsPanle; their captions are localized once here and not
        // refreshed later.
        tipsEnemyComing = tipsPanle.Find("enemyComing").gameObject;
        text_CurrentComeStr = tipsEnemyComing.transform.Find("enemyComingStr").GetComponent<Text>();
        text_CurrentComeStr.text = GameMgr.Instance.GetLanguage("enemyCome");

        tipsWarning = tipsPanle.Find("warning").gameObject;
        text_WaringStr = tipsWarning.transform.Find("warningStr").GetComponent<Text>();
        text_WaringStr.text = GameMgr.Instance.GetLanguage("enemyWaring");

        tipsCountDown = tipsPanle.Find("countDown").gameObject;
        tipsCountDownText = tipsPanle.Find("countDown/Time").GetComponent<Text>();
        bloodInsufficient = tipsPanle.Find("BloodInsufficient").gameObject;

        muzzleFlash = viewRoot.transform.Find("MuzzleFlash").GetComponent<ParticleSystem>();
        firePoint = viewRoot.transform.Find("MuzzleFlash/Smoke/Point");

        // Resolved from the AR camera rather than the UI prefab, so the camera must exist before
        // OnInit runs.
        fireTarget = UIManager.Instance.ARCamera.transform.Find("FirePoint");

        miniMap = viewRoot.transform.Find("MiniMap/Saomiao");

        // Found by name with TransformHelper.GetChild instead of a fixed Find path.
        enemyPlaneImage = TransformHelper.GetChild(viewRoot.transform, "EnemyPlaneHP").GetComponent<Image>();
        enemyPlaneBgImage = TransformHelper.GetChild(viewRoot.transform, "EnemyPlaneHPBG").GetComponent<Image>();

        text_Minute = viewRoot.transform.Find("Text_Min").GetComponent<Text>();
        text_Second = viewRoot.transform.Find("Text_Second").GetComponent<Text>();
        text_MaxKillNum = viewRoot.transform.Find("Text _maxKillNum").GetComponent<Text>();

        text_CurrentKillNum = viewRoot.transform.Find("Text_CurrentKillNum").GetComponent<Text>();
        text_CurrentKillNumStr = viewRoot.transform.Find("Text_Tip").GetComponent<Text>(); 
        text_CurrentKillNumStr.text = GameMgr.Instance.GetLanguage("pfSurplus");




        // Captured after miniMap is assigned and before Update first uses it, so the starting x
        // and y tilt is kept.
        miniMapEul = miniMap.localEulerAngles;

        shootButton = viewRoot.transform.Find("Trigger/Trigger").GetComponent<Button>();
        // Hides the Trigger parent, so the shoot button starts hidden.
        shootButton.transform.parent.gameObject.SetActive(false);

        diaLogView = viewRoot.transform.Find("DialogView");
        diaLogViewLayer = viewRoot.transform.Find("StartLoad1").gameObject;
        // Zero scale keeps the dialog invisible until an open animation grows it from nothing.
        diaLogView.localScale = Vector3.zero;

        dialogVicDefObj = diaLogView.transform.Find("VictoryDefeated");
        dialogVicObj = dialogVicDefObj.Find("Victory").gameObject;
        tipsVictoryTextImg = dialogVicObj.transform.Find("VicImg").GetComponent<Image>();
        dialogDefObj = dialogVicDefObj.Find("Defeated").gameObject;
        tipsDefeatedTextImg = dialogDefObj.transform.Find("DefeatedImg").GetComponent<Image>();

        // Confirm and cancel belong to the exit prompt; the result cases hide their parent objects
        // and show VicBtn or DefBtn instead.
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
        tipsVictoryAllStr.text = GameMgr.Instance.GetLanguage("fsTipsVictoryAllStr");
        tipsVictoryNowkillEnemyNumValue = diaLogView.transform.Find("nowkillEnemyNumValue").GetComponent<Text>();
        // The kill-count title and value stay hidden until a result dialog turns them on.
        tipsVictoryAllStr.gameObject.SetActive(false);
        tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(false);

        // Created last, so every reference above is set before the mediator is registered.
        ThisMediator = new Battle_PFMediator("BATTLE_PF_MEDIATOR", this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }

    /// <summary>
    /// True from ShowBack until Hideback's closing tween finishes; the result cases use it to tell
    /// the exit prompt apart from a result already on screen.
    /// </summary>
    private bool isShowBack;
    public void ShowBack()
    {
        isShowBack = true;

        tipsVictoryAllStr.gameObject.SetActive(false);
        tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(false);

        diaLogView.gameObject.SetActive(true);


        diaLogViewLayer.SetActive(true);
        dialogTittle.gameObject.SetActive(true);
        dialogContent.gameObject.SetActive(true);
        // Grows to 1.2 times the rest size in 0.25 s, then settles back in 0.15 s; the buttons
        // turn on only after both tweens finish, about 0.4 s in.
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
    }

    public void Hideback()
    {
        // Buttons are disabled before the closing tween so nothing can be pressed while the dialog
        // shrinks.
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
        {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }
        diaLogView.transform.DOScale(normalScale * 1.2f, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
        {           
            // Everything is deactivated only when the shrink completes; DOKill in the result cases
            // cancels this callback, so a result can reuse the dialog mid-close.
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
            {             
                isShowBack = false;
                tipsVictoryAllStr.gameObject.SetActive(false);
                tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(false);

                diaLogView.gameObject.SetActive(false);

                diaLogViewLayer.SetActive(false);
                dialogTittle.gameObject.SetActive(false);
                dialogContent.gameObject.SetActive(false);

            });
        });
    }
    public override void Update()
    {
        base.Update();

        // Example: camera yaw 30 degrees gives z = -30, so the scan turns opposite to the camera
        // and keeps its world direction.
        rotateZ = UIManager.Instance.ARCamera.transform.localEulerAngles.y;
        miniMapTargetEul = new Vector3(miniMapEul.x, miniMapEul.y, -rotateZ);
        miniMap.transform.localEulerAngles = miniMapTargetEul;
    }

    #region 提示显示逻辑
    public void ShowTips(PlaneFightingTips tipType)
    {
        // Runs the tip as a coroutine on the GameMgr instance.
        GameMgr.Instance.StartCoroutine(ShowTip(tipType));
    }

    private IEnumerator ShowTip(PlaneFightingTips tipType)
    {
        // Waits one frame before touching any tip.
        yield return null;

        switch (tipType)
        {
            case PlaneFightingTips.ENEMY_COMING:
                // A tween still running under the id enemyComing means this banner is already
                // playing, so a repeat request is dropped.
                if (DOTween.IsTweening("enemyComing"))
                {
                    yield break;
                }
                tipsEnemyComing.SetActive(true);

                tipsEnemyComing.transform.localScale = Vector3.zero;
                // Timing: scale-in 0.5 s, then five 0.5 s yoyo loops (2.5 s). An odd loop count
                // ends on transparent, so the callback restores white before hiding the banner so
                // the next show starts opaque.
                tipsEnemyComing.transform.DOScale(Vector3.one, 0.5f).SetId("enemyComing").OnComplete(() =>
                {

                    tipsEnemyComing.GetComponent<Image>().DOColor(new Color(0, 0, 0, 0), 0.5f).SetId("enemyComing").SetEase(Ease.Linear).SetLoops(5, LoopType.Yoyo).OnComplete(() =>
                    {
                        tipsEnemyComing.GetComponent<Image>().color = Color.white;
                        tipsEnemyComing.SetActive(false);
                    });

                    // This caption fade uses the id enemyComingText, which the IsTweening check
                    // above does not look at.
                    text_CurrentComeStr.GetComponent<Text>().DOColor(new Color(0, 0, 0, 0), 0.5f).SetId("enemyComingText").SetEase(Ease.Linear).SetLoops(5, LoopType.Yoyo).OnComplete(() =>
                    {
                        tipsEnemyComing.GetComponent<Image>().color = Color.white;
                        tipsEnemyComing.SetActive(false);
                    });
                });
                break;
            case PlaneFightingTips.WARNING:
                if (DOTween.IsTweening("warning"))
                {
                    yield break;
                }
                tipsWarning.SetActive(true);

                tipsWarning.transform.localScale = Vector3.zero;
                // Same sequence as the enemy banner, but the scale, image fade and caption fade
                // all share the id warning.
                tipsWarning.transform.DOScale(Vector3.one, 0.5f).SetId("warning").OnComplete(() =>
                {

                    tipsWarning.GetComponent<Image>().DOColor(new Color(0, 0, 0, 0), 0.5f).SetId("warning").SetEase(Ease.Linear).SetLoops(5, LoopType.Yoyo).OnComplete(() =>
                    {
                        tipsWarning.GetComponent<Image>().color = Color.white;
                        tipsWarning.SetActive(false);
                    });

                    text_WaringStr.GetComponent<Text>().DOColor(new Color(0, 0, 0, 0), 0.5f).SetId("warning").SetEase(Ease.Linear).SetLoops(5, LoopType.Yoyo).OnComplete(() =>
                    {
                        tipsWarning.GetComponent<Image>().color = Color.white;
                        tipsWarning.SetActive(false);
                    });
                });
                break;
            case PlaneFightingTips.DEFRATED:
                // Set on both result outcomes before any early exit.
                ExternalConnectionScripts.Instance.canTrigger = true;
                Debug.Log("失败");
                // When the exit prompt is up or closing, killing its scale tweens cancels
                // Hideback's deactivate callback, and the result content replaces the prompt.
                if (isShowBack)
                {
                    isShowBack = false;
                    diaLogView.transform.DOKill();
                }
                else
                {
                    // If the dialog is active, it is showing a result, and this call ends here.
                    if (diaLogView.gameObject.activeSelf || diaLogView.gameObject.activeSelf)
                    {
                        yield break;
                    }
                }

                // The result layout hides the prompt text and title, shows the kill count, and
                // leaves only the DefBtn parent visible.
                dialogContent.gameObject.SetActive(false);

                tipsVictoryAllStr.gameObject.SetActive(true);
                tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(true);

                dialogContent.text = GameMgr.Instance.GetLanguage("defeatedContent");
                dialogTittle.gameObject.SetActive(false);

                confirmBtn.transform.parent.gameObject.SetActive(false);
                cancelBtn.transform.parent.gameObject.SetActive(false);
                defBtn.transform.parent.gameObject.SetActive(true);
                vicBtn.transform.parent.gameObject.SetActive(false);

                dialogVicObj.SetActive(false);
                dialogDefObj.SetActive(true);
                dialogVicDefObj.gameObject.SetActive(true);

                // English gets its own defeat sprite; every other language uses the default one.
                if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                {
                    tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG_ENGLISH");
                }
                else
                {
                    tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG");
                }
                // Resizes the image to the new sprite's pixel size, since each language's sprite
                // can differ in size.
                tipsDefeatedTextImg.SetNativeSize();

                diaLogViewLayer.SetActive(true);
                diaLogView.gameObject.SetActive(true);
                // Same open animation as ShowBack, with buttons enabled after it ends.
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
            case PlaneFightingTips.VICTORY:
                ExternalConnectionScripts.Instance.canTrigger = true;
                Debug.Log("胜利");
                if (isShowBack)
                {
                    isShowBack = false;
                    diaLogView.transform.DOKill();
                }
                else
                {
                    if (diaLogView.gameObject.activeSelf || diaLogView.gameObject.activeSelf)
                    {
                        yield break;
                    }
                }


                // Mirrors the defeat layout, with VicBtn and the victory image shown instead.
                dialogTittle.gameObject.SetActive(false);

                tipsVictoryAllStr.gameObject.SetActive(true);
                tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(true);

                confirmBtn.transform.parent.gameObject.SetActive(false);
                cancelBtn.transform.parent.gameObject.SetActive(false);
                defBtn.transform.parent.gameObject.SetActive(false);
                vicBtn.transform.parent.gameObject.SetActive(true);

                dialogVicObj.SetActive(true);
                dialogDefObj.SetActive(false);
                dialogVicDefObj.gameObject.SetActive(true);

                // The content text is hidden in both language branches, even though its string is
                // still set.
                if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                {
                    dialogContent.gameObject.SetActive(false);

                    tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG_ENGLISH");

                    // When the proxy reports IsTAS, the clear sprite and clearContent text replace
                    // the victory ones.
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
                    dialogContent.gameObject.SetActive(false);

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
                // Sized to whichever sprite was picked above.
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
            case PlaneFightingTips.COUNTDOWN:
                // An active countdown means one is already running, so a second request returns at
                // once.
                if (tipsCountDown.activeSelf)
                {
                    yield break;
                }

                tipsCountDown.SetActive(true);

                tipsCountDown.transform.localScale = Vector3.zero;
                tipsCountDown.transform.DOScale(Vector3.one, 0.5f);

                // Counts 5, 4, 3, 2, 1, 0: six passes of two 0.5 s waits each, so the panel stays
                // about 6 s before it is hidden.
                int countDown = 5;
                while (countDown >= 0)
                {
                    tipsCountDownText.DOColor(Color.white, 0.5f);
                    tipsCountDownText.text = countDown.ToString();
                    yield return new WaitForSeconds(0.5f);
                    tipsCountDownText.DOColor(new Color(0, 0, 0, 0), 0.5f);
                    tipsCountDownText.text = countDown.ToString();
                    tipsCountDownText.DOColor(Color.white, 0.5f);
                    yield return new WaitForSeconds(0.5f);
                    countDown--;
                }

                tipsCountDown.SetActive(false);
                break;
            case PlaneFightingTips.BLOOD_INSUFFICIENT:
                // Once shown, this banner stays on; nothing in this view hides it again.
                if (bloodInsufficient.activeSelf)
                {
                    yield break;
                }

                bloodInsufficient.SetActive(true);
                break;
            default:
                break;
        }
    }
    #endregion

    #region 敌方单位血量UI显示逻辑

    private Color colorAlpha = new Color(0, 0, 0, 0);
    /// <summary>
    /// Last value passed to ShowEnemyHp, starting at full (1.0).
    /// </summary>
    private float _enemyPlaneCurrentHp = 1.0f;
    /// <summary>
    /// Each call restarts the bar's display: any running fade is killed, both images go back to
    /// opaque white, and the bar shows the given fraction before fading out.
    /// </summary>
    public void ShowEnemyHp(float enemyHp)
    {
        _enemyPlaneCurrentHp = enemyHp;

        // Without these kills, an older fade's OnComplete could hide the bar just after a new hit
        // showed it.
        enemyPlaneImage.DOKill();
        enemyPlaneBgImage.DOKill();

        enemyPlaneBgImage.gameObject.SetActive(true);
        enemyPlaneImage.gameObject.SetActive(true);

        enemyPlaneBgImage.color = Color.white;
        enemyPlaneImage.color = Color.white;        

        // Image.fillAmount is clamped to 0..1, so enemyHp is a fraction: 0.4 fills 40 percent of
        // the bar.
        enemyPlaneImage.fillAmount = _enemyPlaneCurrentHp;

        // Alpha reaches 0 after 2 s and then the object is hidden; a hit within those 2 s restarts
        // the full 2 s.
        enemyPlaneImage.DOFade(0, 2.0f).OnComplete(() => {
            enemyPlaneImage.gameObject.SetActive(false);
        });

        enemyPlaneBgImage.DOFade(0, 2.0f).OnComplete(() => {
            enemyPlaneBgImage.gameObject.SetActive(false);
        });
    }
    #endregion

}
