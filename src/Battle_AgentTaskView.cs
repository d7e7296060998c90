/*
 * Builds the agent-task battle HUD. It loads its prefab, looks up each widget by child path and
 * fills in localized text, then registers a Battle_AgentTaskMediator with Facadex. The public
 * properties expose those widgets, mostly as plain getters and setters, while a few integer
 * properties read and write the number shown in a Text label. The animation methods only act on
 * references that OnInit stored, so OnInit must run before any of them. The tip panels, the exit
 * dialog and the enemy health bar each use DOTween sequences whose completion callbacks hide the
 * object or re-enable input.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 特工任务视图
/// </summary>
public class Battle_AgentTaskView : UIView
{
    private Button backBtn;//返回按钮
    private Text levelText;//关卡数
    private Transform firePoint; //开炮点
    private Image hpBar;     //血条
    private Text scoreText; //UI上击败敌机数
    private Transform flatScreenEffects;
    private Transform tipsPanle;
    private GameObject tipsEnemyComing;
    private Image enemyComingImg;
    private GameObject tipsDefeated;
    private Button tipsDefeatedBackBtn;
    private GameObject tipsVictory;
    private Image tipsVictoryTextImg;
    private Text tipsVictoryNowkillEnemyNumValue;
    private Text tipsVictoryTotalKillEnemyNumValue;
    private Button tipsVictoryBackBtn;
    private GameObject tipsWarning;
    private GameObject tipsCountDown;
    private Text tipsCountDownText;
    private GameObject bloodInsufficient;
    private ParticleSystem muzzleFlash;
    private Transform fireTarget; //开炮目标点
    private Transform miniMap;
    private Vector3 miniMapEul = Vector3.zero;
    private Vector3 miniMapTargetEul = Vector3.zero;  //小地图旋转目标角度
    private float rotateZ;
    /// <summary>
    /// 敌机的状态显示
    /// </summary>
    private Image enemyPlaneImage, enemyPlaneBgImage;  //血条
    private Text text_Minute, text_Second, text_MaxKillNum, text_CurrentKillNum,text_CurrentKillNumStr,text_CurrentComeStr,text_WaringStr,text_DefeatedContent;  //text_MaxKillNum 最大击杀数——text_CurrentKillNum当前击杀数
    private Image tipsDefeatedTextImg;
    private Text tipsDefeatedTextStr;
    private Text tipsVictoryAllStr;
    private Text textVictoryContent, tipsVictoryHistoryStr;
    private Image aimImg;
    private Text timeLimit;
    private Button changeView;
    private Button trigger;
    #region 对话框
    private Transform diaLogView;       //对话框
    private Button confirmBtn;          //对话框确认按钮
    private Button cancelBtn;           //对话框取消按钮
    private Text dialogTittle;          //对话框标题文本
    private Text dialogContent;         //对话框内容文本
    private Image crossHair;        //十字准星
    private Text btnConfirm, btnCanel, timeLessTag;
    /// <summary>
    /// Starts at 1, a full bar, and ShowEnemyHp overwrites it with each value it displays.
    /// </summary>
    private float _enemyPlaneCurrentHp = 1; //当前的剩余战机hp
    #endregion

    #region  属性访问
    public Button BackBtn
    {
        get { return backBtn; }
        set { backBtn = value; }
    }

    /// <summary>
    /// Convert.ToInt32 throws a FormatException when the label holds text that is not an integer,
    /// so the getter works only while the label shows a whole number.
    /// </summary>
    public int LevelText {
        get { return Convert.ToInt32(levelText.text); }
        set { levelText.text = value.ToString(); }
    }

    public Transform FirePoint {
        get { return firePoint; }
        set { firePoint = value; }
    }

    public Image HpBar {
        get { return hpBar; }
        set { hpBar = value; }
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
    public Image EnemyComingImg
    {
        get { return enemyComingImg; }
        set { enemyComingImg = value; }
    }
    public GameObject TipsDefeated
    {
        get { return tipsDefeated; }
        set { tipsDefeated = value; }
    }
    public Button TipsDefeatedBackBtn
    {
        get { return tipsDefeatedBackBtn; }
        set { tipsDefeatedBackBtn = value; }
    }
    public GameObject TipsVictory
    {
        get { return tipsVictory; }
        set { tipsVictory = value; }
    }
    public Image TipsVictoryTextImg
    {
        get { return tipsVictoryTextImg; }
        set { tipsVictoryTextImg = value; }
    }
    public int TipsVictoryTotalKillEnemyNumValue
    {
        get { return Convert.ToInt32(tipsVictoryTotalKillEnemyNumValue.text); }
        set { tipsVictoryTotalKillEnemyNumValue.text = value.ToString(); }
    }
    public Button TipsVictoryBackBtn
    {
        get { return tipsVictoryBackBtn; }
        set { tipsVictoryBackBtn = value; }
    }
    public GameObject TipsWarning
    {
        get { return tipsWarning; }
        set { tipsWarning = value; }
    }
    public GameObject TipsCountDown
    {
        get { return tipsCountDown; }
        set { tipsCountDown = value; }
    }
    /// <summary>
    /// Uses the same integer-through-text pattern as LevelText, on the label found at
    /// TipsPanle/countDown/Time.
    /// </summary>
    public int TipsCountDownText
    {
        get { return Convert.ToInt32(tipsCountDownText.text); }
        set { tipsCountDownText.text = value.ToString(); }
    }
    public GameObject BloodInsufficient {
        get { return bloodInsufficient; }
        set { bloodInsufficient = value; }
    }
    public ParticleSystem MuzzleFlash
    {
        get { return muzzleFlash; }
        set { muzzleFlash = value; }
    }
    /// <summary>
    /// Read-only because the target is a child of the AR camera, not of this view, and OnInit takes
    /// it from there.
    /// </summary>
    public Transform FireTarget {
        get { return fireTarget; }
    }
    public Transform MiniMap {
        get { return miniMap;  }
    }

    /// <summary>
    /// OnInit does not look up these two images, so they must be set through this property and
    /// EnemyPlaneBgImage before ShowEnemyHp runs.
    /// </summary>
    public Image EnemyPlaneImage {
        get { return enemyPlaneImage; }
        set { enemyPlaneImage = value; }
    }

    public Image EnemyPlaneBgImage {
        get { return enemyPlaneBgImage; }
        set { enemyPlaneBgImage = value; }
    }

    public Text Text_Minute {
        get { return text_Minute; }
        set { text_Minute = value; }
    }

    public Text Text_Second {
        get { return text_Second; }
        set { text_Second = value; }
    }

    public Text Text_MaxKillNum {
        get { return text_MaxKillNum; }
        set { text_MaxKillNum = value; }
    }

    public Text Text_CurrentKillNum {
        get { return text_CurrentKillNum; }
        set { text_CurrentKillNum = value; }
    }

    public Image TipsDefeatedTextImg
    {
        get { return tipsDefeatedTextImg; }
        set { tipsDefeatedTextImg = value; }
    }

    public Image AimImg
    {
        get { return aimImg; }
        set { aimImg = value; }
    }

    public Button ChangeViewBtn
    {
        get { return changeView; }
        set { changeView = value; }
    }

    public Button TriggerBtn {
        get { return trigger; }
        set { trigger = value; }
    }

    public Text TimeLimit
    {
        get { return timeLimit; }
        set { timeLimit = value; }
    }

    public Text Text_DefeatedContent {
        get { return text_DefeatedContent; }
        set { text_DefeatedContent = value; }
    }

    /// <summary>
    /// Read-only. ShowBack hides the crosshair and Hideback shows it again, so it is hidden while
    /// the exit dialog is open.
    /// </summary>
    public Image CrossHair {
        get { return crossHair; }
    }

    public Button ConfirmBtn {
        get { return confirmBtn; }
    }

    public Button CancelBtn {
        get { return cancelBtn; }
    }
    #endregion
    #region 重写父类的方法
    public override void OnRegister(UIViewType viewType, UIType type)
    {
        //先调用父方法，在进行自己的初始化
        base.OnRegister(viewType, type);
        // Resources.Load returns null when no asset exists at this path.
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/AgentTask/Battle_AgentTaskView");
    }

    public override void OnInit()
    {
        base.OnInit();
        //获取组件
        //公共组件
        backBtn = viewRoot.transform.Find("Back").GetComponent<Button>();
        // Each lookup uses Transform.Find with a fixed child path, which returns null if the
        // prefab hierarchy changes, and the GetComponent call right after then throws. Renaming or
        // moving a child in the prefab means updating its path here.
        levelText = viewRoot.transform.Find("Level/Content").GetComponent<Text>();
        flatScreenEffects = viewRoot.transform.Find("FlatScreenEffects");
        tipsPanle = viewRoot.transform.Find("TipsPanle");
        tipsEnemyComing = tipsPanle.Find("enemyComing").gameObject;
        enemyComingImg = tipsEnemyComing.transform.Find("man").GetComponent<Image>();
        text_CurrentComeStr = tipsEnemyComing.transform.Find("enemyComingStr").GetComponent<Text>();
        // Static labels are filled from GameMgr.GetLanguage by key only here, so this view does
        // not refresh them if the language changes after OnInit.
        text_CurrentComeStr.text = GameMgr.Instance.GetLanguage("enemyCome");
        tipsDefeated = tipsPanle.Find("defeated").gameObject;
        tipsDefeatedBackBtn = tipsDefeated.transform.Find("backBtn").GetComponent<Button>();

        aimImg = viewRoot.transform.Find("Aim").GetComponent<Image>();
        // The scope overlay starts hidden, and ShowAimView toggles it together with the camera
        // zoom.
        aimImg.gameObject.SetActive(false);

        changeView= viewRoot.transform.Find("SkillButton/ChangeView/ChangeView").GetComponent<Button>();
        trigger = viewRoot.transform.Find("SkillButton/Trigger/Trigger").GetComponent<Button>();
        timeLimit= viewRoot.transform.Find("TimeLimit").GetComponent<Text>();
        timeLessTag = viewRoot.transform.Find("TimeLimit/TimeLess").GetComponent<Text>();
        timeLessTag.text = GameMgr.Instance.GetLanguage("timeLess");
        tipsDefeatedTextImg = tipsDefeated.transform.Find("title").GetComponent<Image>();

        #region 敌机坠毁面板 
        tipsVictory = tipsPanle.Find("victory").gameObject;
        tipsVictoryTextImg = tipsVictory.transform.Find("victoryTextImg").GetComponent<Image>();
        tipsVictoryBackBtn = tipsVictory.transform.Find("backBtn").GetComponent<Button>();
        tipsWarning = tipsPanle.Find("warning").gameObject;
        text_WaringStr = tipsWarning.transform.Find("warningStr").GetComponent<Text>();
        text_WaringStr.text = GameMgr.Instance.GetLanguage("enemyWaring");
        tipsCountDown = tipsPanle.Find("countDown").gameObject;
        tipsCountDownText = tipsPanle.Find("countDown/Time").GetComponent<Text>();
        bloodInsufficient = tipsPanle.Find("BloodInsufficient").gameObject;
        #endregion
        muzzleFlash = viewRoot.transform.Find("MuzzleFlash").GetComponent<ParticleSystem>();
        firePoint = viewRoot.transform.Find("MuzzleFlash/Smoke/Point");
        // fireTarget comes from UIManager.Instance.ARCamera, so that camera must already exist
        // when OnInit runs, and the point moves with the camera.
        fireTarget = UIManager.Instance.ARCamera.transform.Find("FirePoint");
        miniMap = viewRoot.transform.Find("MiniMap/Saomiao");
        text_DefeatedContent = tipsDefeated.transform.Find("defeatedStr").GetComponent<Text>();
        text_DefeatedContent.text = GameMgr.Instance.GetLanguage("defeatedContent");
        textVictoryContent = tipsVictory.transform.Find("VictoryStr").GetComponent<Text>();
        textVictoryContent.text = GameMgr.Instance.GetLanguage("victoryContent");

        crossHair = viewRoot.transform.Find("FirePoint").GetComponent<Image>();
        
        // Only English swaps the defeat and victory title images for English sprites. Every other
        // language keeps the sprites set in the prefab.
        if(GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
        {
            tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG_ENGLISH");
            tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG_ENGLISH");
        }

        diaLogView = viewRoot.transform.Find("Dialog");
        // A zero scale keeps the dialog invisible even while it is active, and gives ShowBack its
        // starting size for the grow animation.
        diaLogView.localScale = Vector3.zero;
        confirmBtn = viewRoot.transform.Find("Dialog/ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
        cancelBtn = viewRoot.transform.Find("Dialog/CancelBtnIma/CancelBtn").GetComponent<Button>();
        dialogTittle = viewRoot.transform.Find("Dialog/TitleTxt").GetComponent<Text>();
        dialogContent = viewRoot.transform.Find("Dialog/ContentTxt").GetComponent<Text>();
        btnConfirm = viewRoot.transform.Find("Dialog/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();
        btnCanel = viewRoot.transform.Find("Dialog/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();
        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
        btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");
        //注册当前对象到中间件的Ｍｅｄｉａｔｏｒ里面
        ThisMediator = new Battle_AgentTaskMediator("BATTLE_AGENT_TASK_MEDIATOR", this);
        // Registration comes after every lookup and text assignment, so the mediator is registered
        // only once the view's fields are filled.
        Facadex.Instance.RegisterMediator(ThisMediator);//视图注册中介者
    }

    public override void Update()
    {
        // Only forwards to the base, because this view has no per-frame work of its own.
        base.Update();
    }
    #endregion

    #region UI动画方法
    public void ShowBack()
    {
        crossHair.gameObject.SetActive(false);
        diaLogView.gameObject.SetActive(true);
        // Grows to 1.2 over 0.25 s and then settles to 1 over 0.15 s, a 0.4 s pop. The dialog
        // buttons are enabled only when the second tween completes, so they cannot be pressed
        // mid-animation.
        diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
            {
                // GetComponentsInChildren is called without includeInactive, so buttons on
                // inactive children are skipped here and in Hideback.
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
        // Buttons are disabled before the closing tweens start, so a second press cannot fire
        // while the dialog shrinks.
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
        {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }
        // Mirrors ShowBack: grows to 1.2 over 0.15 s, shrinks to 0 over 0.25 s, and only then
        // deactivates. This leaves a zero scale for the next ShowBack to grow from.
        diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
            {
                diaLogView.gameObject.SetActive(false);
            });
        });
    }

    public void ShowAimView(bool isShow)
    {
        if(isShow)
        {
            aimImg.gameObject.SetActive(true);
            // A 15 degree field of view against the normal 60 gives roughly 4.4 times
            // magnification (tan 30° / tan 7.5°) for aiming. The else branch restores 60.
            ARCameraController.Instance.GetComponent<Camera>().fieldOfView = 15;
        }
        else
        {
            aimImg.gameObject.SetActive(false);
            ARCameraController.Instance.GetComponent<Camera>().fieldOfView = 60;
        }
    }

    public void ShowTips(CommonTips tipType)
    {
        // The coroutine runs on GameMgr.Instance rather than on this view, so it keeps running for
        // as long as that object does.
        GameMgr.Instance.StartCoroutine(ShowTip(tipType));
    }
    private IEnumerator ShowTip(CommonTips tipType)
    {
        // Waits one frame before acting, so a tip requested during a frame appears on the next
        // one.
        yield return null;
        switch (tipType) {
            case CommonTips.BEGIN:
                // All three BEGIN tweens share the id enemyComing. A BEGIN that arrives while any
                // of them is running is dropped instead of restarting the banner.
                if (DOTween.IsTweening("enemyComing"))
                {
                    yield break;
                }
                tipsEnemyComing.SetActive(true);
                tipsEnemyComing.transform.localScale = Vector3.zero;
                // The sequence grows the banner from 0 to 1 in 0.5 s, tweens its color to opaque
                // white over 2 s as a hold, shrinks it back over 0.5 s and then deactivates it,
                // about 3 s in all.
                tipsEnemyComing.transform.DOScale(Vector3.one, 0.5f).SetId("enemyComing").OnComplete(() => {
                    // Unity's overloaded == reports a destroyed GameObject as null, so these
                    // checks stop the chain if the banner was destroyed during an earlier tween.
                    if (tipsEnemyComing == null)
                    {
                        return;
                    }
                    tipsEnemyComing.GetComponent<Image>().DOColor(new Color(1, 1, 1, 1), 2).SetId("enemyComing").SetEase(Ease.Linear).OnComplete(() => {
                        if (tipsEnemyComing == null)
                        {
                            return;
                        }
                        tipsEnemyComing.transform.DOScale(Vector3.zero, 0.5f).SetId("enemyComing").OnComplete(() => {
                            tipsEnemyComing.SetActive(false);
                        });
                    });
                });
                break;
            case CommonTips.DEFEATED:
                // An already visible defeat panel turns a repeated DEFEATED request into a no-op,
                // so the slide and its callback run only once until something deactivates the
                // panel.
                if (tipsDefeated.activeSelf)
                {
                    yield break;
                }
                tipsDefeated.SetActive(true);
                //命令按键只能出现一次
                tipsDefeated.transform.localPosition = new Vector3(0, 539 - 1518, 0);
                tipsDefeated.transform.DOLocalMove(Vector3.zero, 0.15f).OnComplete(()=> {
                    // canTrigger is set to true only after the slide finishes, so the flag rises
                    // once the panel is in place.
                    ExternalConnectionScripts.Instance.canTrigger = true;
                });
                break;
            case CommonTips.VICTORY:
                if (tipsVictory.activeSelf)
                {
                    yield break;
                }
                tipsVictory.SetActive(true);
                // Victory pops in from ten times its size down to 1 over 0.2 s, then sets the same
                // canTrigger flag.
                tipsVictory.transform.localScale = new Vector3(10, 10, 10);
                tipsVictory.transform.DOScale(Vector3.one, 0.2f).OnComplete(()=> {
                    ExternalConnectionScripts.Instance.canTrigger = true;
                });
                break;
        }
    }

    /// <summary>
    /// enemyHp is used directly as the Image fillAmount, which Unity clamps to 0..1. For example,
    /// 0.35 fills 35 percent of the bar.
    /// </summary>
    public void ShowEnemyHp(float enemyHp)
    {
        _enemyPlaneCurrentHp = enemyHp;
        // Killing the running fades first lets a new hit restart the 2 s fade from full opacity,
        // instead of letting an older tween hide the bar early.
        enemyPlaneImage.DOKill();
        enemyPlaneBgImage.DOKill();
        enemyPlaneBgImage.gameObject.SetActive(true);
        enemyPlaneImage.gameObject.SetActive(true);
        enemyPlaneBgImage.color = Color.white;
        enemyPlaneImage.color = Color.white;
        enemyPlaneImage.fillAmount = _enemyPlaneCurrentHp;
        // Both images fade to alpha 0 over 2 s and then deactivate, so the bar shows only briefly
        // after each hit.
        enemyPlaneImage.DOFade(0, 2).OnComplete(()=>
        {
            enemyPlaneImage.gameObject.SetActive(false);
        });
        enemyPlaneBgImage.DOFade(0, 2).OnComplete(() =>
        {
            enemyPlaneBgImage.gameObject.SetActive(false);
        });
    }
    #endregion
}
