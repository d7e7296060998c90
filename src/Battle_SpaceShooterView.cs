/*
 * Drives the space shooter battle HUD: it loads the view prefab, finds each widget by hierarchy
 * path, localizes fixed texts and registers a Battle_SpaceShooterMediator built with this view,
 * while the public properties expose the widgets. OnRegister caches the prefab and proxy; OnInit
 * needs viewRoot and builds the mediator only after every lookup. One Dialog object serves both
 * the exit prompt, opened by ShowBack and closed by Hideback, and the defeat or victory panel from
 * ShowTip, so these paths share its scale, mask and tweens. Timed tips run as coroutines on
 * GameMgr and use DOTween ids or active flags to avoid restarting.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System;
using UnityEngine.SceneManagement;

public class Battle_SpaceShooterView : UIView
{
    #region 字段
    private Button backBtn;
    private Text levelText;
    private Transform firePoint;
    private Image hpBar;
    private Text scoreText;
    private Transform flatScreenEffects;
    private Transform tipsPanle;
    private GameObject tipsEnemyComing;
    private GameObject dialogDefeatOrVictory;
    private Button dialogDefeatOrVictoryBackBtn;
    private Image dialogTitleTextImg;
    private Text tipsVictoryNowkillEnemyNumValue;
    private Text tipsVictoryTotalKillEnemyNumValue;
    private GameObject tipsWarning;
    private GameObject tipsCountDown;
    private Text tipsCountDownText;
    private GameObject bloodInsufficient;
    private ParticleSystem muzzleFlash;
    private Transform fireTarget;
    private Transform miniMap;
    /// <summary>
    /// Yaw of the AR camera in degrees, refreshed every frame by Update.
    /// </summary>
    private float rotateZ;
    Vector3 miniMapEul = Vector3.zero;
    Vector3 miniMapTargetEul = Vector3.zero;
    private Image enemyPlaneBgImage;
    float _enemyPlaneCurrentHp = 1;

    private Button skillBar;
    private Image shieldImage;
    private Image shield1Image;
    private Text text_Minute;
    private Text text_Second;
    private Text text_MaxKillNum;
    private Text text_CurrentKillNum;
    private Text text_CurrentKillNumStr;
    private Text text_CurrentComeStr;
    private Text text_WaringStr;
    private Text tipsVictoryAllStr;
    private Text tipsVictoryHistoryStr;
    private Image protectShield;
    private Image skillProgressBar;
    /// <summary>
    /// Last tip type passed to ShowTip; OnDestroy hands it back to GameMgr when stopping the tip
    /// coroutine.
    /// </summary>
    private PlaneFightingTips nowTipType;
    private Image bossHpImg;
    private Image boosHpProgress;
    private Transform diaLogView;
    private Button confirmBtn;
    private Button cancelBtn;
    private Text dialogTittle;
    private Text dialogContent;
    private Image crossHair;
    private Text btnConfirm;
    private Text btnCanel;
    private Button _triggerBtn;
    private Transform mask;
    private Image braid;
    private SpaceShooterProxy _ssProxy;
    #endregion


    #region 成员属性和实例

    public Button BackBtn { get { return backBtn; } set { backBtn = value; } }
    /// <summary>
    /// Reads and writes the label as an integer: setting 3 shows "3", and reading throws a
    /// FormatException when the label holds text that is not an integer. The other int properties
    /// below behave the same way.
    /// </summary>
    public int LevelText { get { return Convert.ToInt32(levelText.text); } set { levelText.text = value.ToString(); } }
    public Transform FirePoint { get { return firePoint; } set { firePoint = value; } }
    public Image HpBar { get { return hpBar; } set { hpBar = value; } }
    public Transform FlatScreenEffects { get { return flatScreenEffects; } set { flatScreenEffects = value; } }
    public Transform TipsPanle { get { return tipsPanle; } set { tipsPanle = value; } }
    public GameObject TipsEnemyComing { get { return tipsEnemyComing; } set { tipsEnemyComing = value; } }
    public GameObject DialogDefeatOrVictory { get { return dialogDefeatOrVictory; } set { dialogDefeatOrVictory = value; } }
    public Button DialogDefeatOrVictoryBackBtn { get { return dialogDefeatOrVictoryBackBtn; } set { dialogDefeatOrVictoryBackBtn = value; } }
    public Image DialogTitleTextImg { get { return dialogTitleTextImg; } set { dialogTitleTextImg = value; } }
    public int TipsVictoryNowkillEnemyNumValue { get { return Convert.ToInt32(tipsVictoryNowkillEnemyNumValue.text); } set { tipsVictoryNowkillEnemyNumValue.text = value.ToString(); } }
    public int TipsVictoryTotalKillEnemyNumValue { get { return Convert.ToInt32(tipsVictoryTotalKillEnemyNumValue.text); } set { tipsVictoryTotalKillEnemyNumValue.text = value.ToString(); } }
    public GameObject TipsWarning { get { return tipsWarning; } set { tipsWarning = value; } }
    public GameObject TipsCountDown { get { return tipsCountDown; } set { tipsCountDown = value; } }
    public int TipsCountDownText { get { return Convert.ToInt32(tipsCountDownText.text); } set { tipsCountDownText.text = value.ToString(); } }
    public GameObject BloodInsufficient { get { return bloodInsufficient; } set { bloodInsufficient = value; } }
    public ParticleSystem MuzzleFlash { get { return muzzleFlash; } set { muzzleFlash = value; } }
    /// <summary>
    /// The target is a child of the AR camera rather than of the UI root, so it moves with the
    /// camera.
    /// </summary>
    public Transform FireTarget { get { return fireTarget; } }
    public Transform MiniMap { get { return miniMap; } }
    public Image EnemyPlaneBgImage { get { return enemyPlaneBgImage; } set { enemyPlaneBgImage = value; } }
    public Text Text_Minute { get { return text_Minute; } set { text_Minute = value; } }
    public Text Text_Second { get { return text_Second; } set { text_Second = value; } }
    public Text Text_MaxKillNum { get { return text_MaxKillNum; } set { text_MaxKillNum = value; } }
    public Text Text_CurrentKillNum { get { return text_CurrentKillNum; } set { text_CurrentKillNum = value; } }
    public Button SkillBarBtn { get { return skillBar; } set { skillBar = value; } }
    public Image ShieldProtectImg { get { return shieldImage; } set { shieldImage = value; } }
    public Image ShieldClearImg { get { return shield1Image; } set { shield1Image = value; } }
    public Image ProtectShieldImg { get { return protectShield; } set { protectShield = value; } }
    public Image BossHpImg { get { return bossHpImg; } set { bossHpImg = value; } }
    public Image BoosHpProgress { get { return boosHpProgress; } set { boosHpProgress = value; } }
    public Image CrossHair { get { return crossHair; } }
    public Button ConfirmBtn { get { return confirmBtn; } }
    public Button CancelBtn { get { return cancelBtn; } }
    public Button Trigger { get { return _triggerBtn; } set { _triggerBtn = value; } }
    #endregion


    #region 初始化
    /// <summary>
    /// 在这里加载资源
    /// </summary>
    /// <param name="viewType">UI视图Type</param>
    /// <param name="type">打开方式</param>
    public override void OnRegister(UIViewType viewType, UIType type)
    {
        //调用基类方法--保存viewType,type
        base.OnRegister(viewType, type);

        //加载动态资源到内存
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/SpaceShooter/Battle_SpaceShooterView");

        // The as cast leaves _ssProxy null instead of throwing when the proxy is absent or is not
        // a SpaceShooterProxy.
        _ssProxy = Facadex.Instance.RetrieveProxy("SPACESHOOTER_PROXY") as SpaceShooterProxy;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void OnInit()
    {
        // Every Find below starts from viewRoot, so it must be set by this point. A missing path
        // makes Find return null, and the GetComponent call that follows then throws.
        base.OnInit();

        backBtn = viewRoot.transform.Find("Back").GetComponent<Button>();
        levelText = viewRoot.transform.Find("Level/Content").GetComponent<Text>();
        hpBar = viewRoot.transform.Find("Timebackground/Blood").GetComponent<Image>();
        flatScreenEffects = viewRoot.transform.Find("FlatScreenEffects");
        tipsPanle = viewRoot.transform.Find("TipsPanle");
        tipsEnemyComing = tipsPanle.Find("enemyComing").gameObject;
        text_CurrentComeStr = tipsEnemyComing.transform.Find("enemyComingStr").GetComponent<Text>();
        // The tip labels get their localized text here, once, from GameMgr language keys.
        text_CurrentComeStr.text = GameMgr.Instance.GetLanguage("enemyCome");
        tipsWarning = tipsPanle.Find("warning").gameObject;
        text_WaringStr = tipsWarning.transform.Find("warningStr").GetComponent<Text>();
        text_WaringStr.text = GameMgr.Instance.GetLanguage("enemyWaring");
        tipsCountDown = tipsPanle.Find("countDown").gameObject;
        tipsCountDownText = tipsPanle.Find("countDown/Time").GetComponent<Text>();
        bloodInsufficient = tipsPanle.Find("BloodInsufficient").gameObject;
        muzzleFlash = viewRoot.transform.Find("MuzzleFlash").GetComponent<ParticleSystem>();
        firePoint = viewRoot.transform.Find("MuzzleFlash/Smoke/Point");
        // The fire target is looked up under the AR camera, outside viewRoot, so
        // UIManager.Instance.ARCamera must exist before OnInit.
        fireTarget = UIManager.Instance.ARCamera.transform.Find("FirePoint");
        skillBar = viewRoot.transform.Find("SkillBar").GetComponent<Button>();
        shieldImage = skillBar.transform.Find("Shield").GetComponent<Image>();
        shield1Image = skillBar.transform.Find("Shield1").GetComponent<Image>();
        protectShield = viewRoot.transform.Find("SkillEffect/ProtectShield").GetComponent<Image>();
        skillProgressBar = viewRoot.transform.Find("Rectangle/In").GetComponent<Image>();
        bossHpImg = viewRoot.transform.Find("BossHPBG").GetComponent<Image>();
        boosHpProgress = bossHpImg.transform.Find("BossHP").GetComponent<Image>();
        crossHair = viewRoot.transform.Find("FirePoint").GetComponent<Image>();
        diaLogView = viewRoot.transform.Find("Dialog");
        // Zero scale keeps the dialog invisible and lets ShowBack grow it from nothing.
        diaLogView.localScale = Vector3.zero;
        dialogDefeatOrVictory = diaLogView.Find("DefeatOrVictory").gameObject;
        dialogDefeatOrVictoryBackBtn = dialogDefeatOrVictory.transform.Find("backBtn/backBtn").GetComponent<Button>();
        dialogTitleTextImg = dialogDefeatOrVictory.transform.Find("TitleTextImg").GetComponent<Image>();
        // The result panel stays hidden until the DEFRATED or VICTORY case of ShowTip activates
        // it.
        dialogDefeatOrVictory.SetActive(false);
        confirmBtn = viewRoot.transform.Find("Dialog/ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
        cancelBtn = viewRoot.transform.Find("Dialog/CancelBtnIma/CancelBtn").GetComponent<Button>();
        dialogTittle = viewRoot.transform.Find("Dialog/TitleTxt").GetComponent<Text>();
        dialogContent = viewRoot.transform.Find("Dialog/ContentTxt").GetComponent<Text>();
        btnConfirm = viewRoot.transform.Find("Dialog/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();
        btnCanel = viewRoot.transform.Find("Dialog/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();
        mask = viewRoot.transform.Find("Mask");
        braid = dialogDefeatOrVictory.transform.Find("Braid/Middle").GetComponent<Image>();

        mask.gameObject.SetActive(false);

        // The dialog texts default to the exit prompt. The defeat and victory cases later
        // overwrite dialogContent.
        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
        btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");

        _triggerBtn = viewRoot.transform.Find("Trigger/Trigger").GetComponent<Button>();
        // The whole Trigger container is hidden, not only the button.
        _triggerBtn.transform.parent.gameObject.SetActive(false);

        // The dialog is deactivated after its children were found and set up. ShowBack and the
        // result cases in ShowTip activate it again.
        diaLogView.gameObject.SetActive(false);


        // Created after every lookup, so any property the mediator reads is already assigned. Its
        // name matches the one Battle_SpaceShooterMgr removes in OnDestroy.
        ThisMediator = new Battle_SpaceShooterMediator("SPACESHOOTER_MEDIATOR", this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }

    public override void Update()
    {
        base.Update();
        // Only the Y angle, the camera's heading, is kept. localEulerAngles reports it in the
        // range 0 to 360 degrees.
        rotateZ = UIManager.Instance.ARCamera.transform.localEulerAngles.y;
    }
    #endregion

    #region 方法

    public void ShowBack()
    {
        // The crosshair stays hidden while the dialog is open, and Hideback shows it again.
        crossHair.gameObject.SetActive(false);
        // DOKill stops a running Hideback tween so it cannot shrink the dialog to zero and
        // deactivate it while it is opening.
        diaLogView.transform.DOKill();
        diaLogView.gameObject.SetActive(true);
        mask.gameObject.SetActive(true);
        // Overshoots to 1.2 in 0.25 s, then settles to 1 in 0.15 s, so the pop takes 0.4 s. The
        // buttons are enabled only at the end, so they cannot be pressed during the animation.
        diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.Linear).OnComplete(()=> 
            {
                // GetComponentsInChildren skips inactive children by default, so buttons whose
                // parents the result cases hid are left alone. The array is fetched again for
                // every check and every index.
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
        // Buttons are disabled at once, before the 0.4 s closing animation starts, so a second tap
        // cannot fire during it.
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
        {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }
        // Mirrors ShowBack: the dialog swells to 1.2 in 0.15 s, shrinks to zero in 0.25 s, and
        // only then is deactivated.
        diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
            {
                diaLogView.gameObject.SetActive(false);
            });
        });
    }
    public void ShowTips(PlaneFightingTips tipType)
    {
        
        // The coroutine runs on GameMgr rather than on this view, stored so OnDestroy can stop it.
        GameMgr.Instance.SetGameCoroutine(ShowTip(tipType));
    }

    /// <summary>
    /// Waits one frame before acting, then shows the tip named by tipType. Each case first checks
    /// whether the same tip is already running and returns if so.
    /// </summary>
    IEnumerator ShowTip(PlaneFightingTips tipType)
    {
        nowTipType = tipType;
        yield return null;
        switch (tipType)
        {
            case PlaneFightingTips.ENEMY_COMING:
                // The guard looks up tweens by id, so a second ENEMY_COMING during the scale-in or
                // the image fade is dropped.
                if (DOTween.IsTweening("enemyComing")) yield break;
                tipsEnemyComing.SetActive(true);
                tipsEnemyComing.transform.localScale = Vector3.zero;
                // Scales in over 0.5 s, then fades the image and label to transparent and back as
                // a yoyo of 5 loops of 0.5 s. An odd loop count ends on transparent, so OnComplete
                // restores the image to white before hiding the tip. The tip lasts about 0.5 + 2.5
                // = 3 s.
                tipsEnemyComing.transform.DOScale(Vector3.one, 0.5f).SetId("enemyComing").OnComplete(() =>
                {
                    tipsEnemyComing.GetComponent<Image>().DOColor(new Color(0, 0, 0, 0), 0.5f).SetId("enemyComing").SetEase(Ease.Linear).SetLoops(5, LoopType.Yoyo).OnComplete(() =>
                    {
                        tipsEnemyComing.GetComponent<Image>().color = Color.white;
                        tipsEnemyComing.SetActive(false);
                    });
                    // This label tween carries the id enemyComingText, unlike the image tween. Its
                    // completion runs the same reset as the image's.
                    text_CurrentComeStr.GetComponent<Text>().DOColor(new Color(0, 0, 0, 0), 0.5f).SetId("enemyComingText").SetEase(Ease.Linear).SetLoops(5, LoopType.Yoyo).OnComplete(() =>
                    {
                        tipsEnemyComing.GetComponent<Image>().color = Color.white;
                        tipsEnemyComing.SetActive(false);
                    });
                });

                break;
            case PlaneFightingTips.WARNING:
                // Same shape as ENEMY_COMING, but all three tweens share the id warning, so the
                // guard holds until the label fade also ends.
                if (DOTween.IsTweening("warning")) yield break;
                tipsWarning.SetActive(true);
                tipsWarning.transform.localScale = Vector3.zero;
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
                // The result panel's active flag stops a second DEFRATED or VICTORY from
                // restarting the dialog once either result is shown.
                if (dialogDefeatOrVictory.gameObject.activeSelf) yield break;
                mask.gameObject.SetActive(true);
                diaLogView.gameObject.SetActive(true);
                // DOKill stops any ShowBack or Hideback tween, so it cannot shrink or deactivate
                // the result dialog that is set up next.
                diaLogView.transform.DOKill();
                diaLogView.localScale = Vector3.one;
                // The exit prompt's title and yes/no buttons share this dialog. They are hidden so
                // that only the result panel shows.
                dialogTittle.gameObject.SetActive(false);
                confirmBtn.transform.parent.gameObject.SetActive(false);
                cancelBtn.transform.parent.gameObject.SetActive(false);
                dialogDefeatOrVictory.SetActive(true);
                braid.sprite = FilesManager.Instance.GetFile<Sprite>("DIALOG_TITLEIMG_DEFEAT");
                dialogDefeatOrVictoryBackBtn.transform.GetChild(0).GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>("KO_RETURNIMG");
                dialogContent.text = GameMgr.Instance.GetLanguage("defeatedContent");
                // The dialog starts 979 units below the centre and slides up to the centre in 0.15
                // s.
                diaLogView.transform.localPosition = new Vector3(0, -979, 0);
                diaLogView.transform.DOLocalMove(Vector3.zero, 0.15f).OnComplete(() =>
                {
                    // canTrigger on ExternalConnectionScripts becomes true only after the entry
                    // animation has finished.
                    ExternalConnectionScripts.Instance.canTrigger = true;
                });
                break;
            case PlaneFightingTips.VICTORY:
                if (dialogDefeatOrVictory.gameObject.activeSelf) yield break;
                mask.gameObject.SetActive(true);
                diaLogView.gameObject.SetActive(true);
                diaLogView.transform.DOKill();
                diaLogView.localScale = Vector3.one;
                dialogTittle.gameObject.SetActive(false);
                confirmBtn.transform.parent.gameObject.SetActive(false);
                cancelBtn.transform.parent.gameObject.SetActive(false);
                dialogDefeatOrVictory.SetActive(true);
                braid.sprite = FilesManager.Instance.GetFile<Sprite>("DIALOG_TITLEIMG_VICTORY");
                dialogDefeatOrVictoryBackBtn.transform.GetChild(0).GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>("KO_NEXTIMG");
                dialogContent.text = GameMgr.Instance.GetLanguage("victoryContent");
                // Victory zooms in instead: scale 10 shrinks to 1 in 0.2 s, and then the same
                // canTrigger flag is set.
                diaLogView.transform.localScale = new Vector3(10, 10, 10);
                diaLogView.transform.DOScale(Vector3.one, 0.2f).OnComplete(() =>
                 {
                     ExternalConnectionScripts.Instance.canTrigger = true;
                 });
               
                break;

            case PlaneFightingTips.COUNTDOWN:
                // The active flag stops a second countdown while one is still showing.
                if (tipsCountDown.activeSelf) yield break;
                tipsCountDown.SetActive(true);
                tipsCountDown.transform.localScale = Vector3.zero;
                tipsCountDown.transform.DOScale(Vector3.one, 0.5f);
                // Counts from 5 down to 0, six numbers in all. Each number is held for two 0.5 s
                // waits, so the tip stays about 6 s before it hides.
                for (int i = 5; i >= 0; i--)
                {
                    tipsCountDownText.DOColor(Color.white, 0.5f);
                    tipsCountDownText.text = i+"";
                    yield return new WaitForSeconds(0.5f);
                    tipsCountDownText.DOColor(new Color(0, 0, 0,0), 0.5f);
                    tipsCountDownText.text = i + "";
                    tipsCountDownText.DOColor(Color.white, 0.5f);
                    yield return new WaitForSeconds(0.5f);
                }
                tipsCountDown.SetActive(false);
                break;
            case PlaneFightingTips.BLOOD_INSUFFICIENT:
                // The warning is only switched on here. A repeat request while it is active does
                // nothing.
                if (bloodInsufficient.activeSelf) yield break;
                bloodInsufficient.SetActive(true);
                break;

        }

    }

    /// <summary>
    /// Accepts only fractions from 0 to 1. A value outside that range, such as 1.2 or -0.1, and
    /// NaN, which fails both comparisons, leaves the bar at its previous fill instead of being
    /// clamped.
    /// </summary>
    public void ShowPlayerHp(float value)
    {
        if (value <= 1 && value >= 0)
        {
            hpBar.fillAmount = value;
        }

    }

    /// <summary>
    /// Same 0 to 1 filter as ShowPlayerHp, applied to the skill bar under Rectangle/In.
    /// </summary>
    public void ShowSkillProgress(float value)
    {
        if (value <= 1 && value >= 0)
        {
            skillProgressBar.fillAmount = value;
        }
    }


    /// <summary>
    /// Same filter, applied to the fill image inside BossHPBG.
    /// </summary>
    public void ShowBossProgress(float value)
    {
        if (value <= 1 && value >= 0)
        {
            boosHpProgress.fillAmount = value;
        }
    }

    public override void OnDestroy()
    {
        
        // Runs before base.OnDestroy, while nowTipType still holds the last requested tip.
        GameMgr.Instance.StopGameCoroutine(ShowTip(nowTipType));
        base.OnDestroy();
    }
    #endregion

}
