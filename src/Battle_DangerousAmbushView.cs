/*
 * Runs the battle screen of the ambush mode. OnRegister loads the view prefab, and OnInit finds
 * each widget under the view root by child path, fills localized texts, builds a pool of enemy
 * health bars and registers a mediator that is handed this view. The mediator and other callers
 * then drive the screen through the public properties and methods. ShowTips plays the intro banner
 * or the defeat or victory dialog, ShowBack and Hideback animate the shared exit dialog,
 * ShowGunCold runs the reload mask, and AddHpBar stacks health bars that slide in, climb and fade.
 * The animations run as DOTween tweens and as coroutines started on GameMgr.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System;
using LitJson;

public class Battle_DangerousAmbushView : UIView
{
    private Button backBtn;                  //返回按钮.

    private Text levelText;                  //关卡编号

    private Transform firePoint;             //子弹出射点.

    private Transform hpBar;                 //血条

    private Text scoreText;                  //玩家分数

    private Transform flatScreenEffects;     //血色屏幕效果

    #region 提示界面
    private Transform tipsPanle;              //战斗提示界面
    private GameObject tipsEnemyComing;       //敌人来袭

    private GameObject dialogDefeatOrVictory;                //战斗胜利/败北弹窗
    private Image dialogTitleTextImg;                         //弹窗标题
    private Button dialogDefeatOrVictoryBackBtn;    //返回按钮
    private Text tipsVictoryNowkillEnemyNumValue;    //敌机击杀数
    private Text tipsVictoryTotalKillEnemyNumValue;    //敌机击杀数
    private GameObject tipsCountDown;                    //报时
    private Text tipsCountDownText;                    //报时
    private GameObject bloodInsufficient;
    #endregion

    private ParticleSystem muzzleFlash;

    private Transform fireTarget;

    private float rotateZ = 0;

    private Transform hpPanel;                      //血条Panel
    private GameObject enemyHpImage;                //敌人生命值

    //倒计时
    private Text text_Minute;
    private Text text_Second;
    //当前击杀数
    private Text text_MaxKillNum;
    private Text text_CurrentKillNum;    // 第1个等当前击杀的数量
    private Text text_CurrentKillNumStr;  // 当前击杀的数量

    private Text text_CurrentComeStr; // 显示 敌人来袭

    //战败文字
    private Image tipsDefeatedTextImg;
    private Text tipsDefeatedTextStr;

    //战胜文字
    private Text tipsVictoryAllStr;            // 所有
    private Text tipsVictoryHistoryStr;        // 当前history
    private Text timeLimit;
    private Vector3 miniMapEul = Vector3.zero;
    private Vector3 miniMapTargetEul = Vector3.zero;

    private float _enemyPlaneCurrentHp = 1f;
    public Button BackBtn
    {
        get
        {
            return backBtn;
        }

        set
        {
            backBtn = value;
        }
    }

    /// <summary>
    /// Works through the label: setting 12 writes "12", and reading parses the text again with
    /// Convert.ToInt32, which throws on text that is not an integer.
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

    public Transform FirePoint
    {
        get
        {
            return firePoint;
        }

        set
        {
            firePoint = value;
        }
    }

    public Transform HpBar
    {
        get
        {
            return hpBar;
        }

        set
        {
            hpBar = value;
        }
    }

    public Transform FlatScreenEffects
    {
        get
        {
            return flatScreenEffects;
        }

        set
        {
            flatScreenEffects = value;
        }
    }

    public Transform TipsPanle
    {
        get
        {
            return tipsPanle;
        }

        set
        {
            tipsPanle = value;
        }
    }

    public GameObject TipsEnemyComing
    {
        get
        {
            return tipsEnemyComing;
        }

        set
        {
            tipsEnemyComing = value;
        }
    }

    public GameObject DialogDefeatOrVictory
    {
        get
        {
            return dialogDefeatOrVictory;
        }

        set
        {
            dialogDefeatOrVictory = value;
        }
    }

   
    public Image DialogTitleTextImg
	{
		get {
			return dialogTitleTextImg;
		}

		set {
			dialogTitleTextImg = value;
		}
	}
    /// <summary>
    /// Like LevelText, this number lives only in the label text and is parsed back on read.
    /// </summary>
    public int TipsVictoryTotalKillEnemyNumValue
	{
		get {
			return Convert.ToInt32(tipsVictoryTotalKillEnemyNumValue.text);
		}

		set {
			tipsVictoryTotalKillEnemyNumValue.text = value.ToString();
		}
	}

	public Button DialogDefeatOrVictoryBackBtn {
		get {
			return dialogDefeatOrVictoryBackBtn;
		}

		set {
			dialogDefeatOrVictoryBackBtn = value;
		}
	}

	public GameObject TipsCountDown
	{
		get {
			return tipsCountDown;
		}

		set {
			tipsCountDown = value;
		}
	}

	/// <summary>
	/// The countdown value is stored as label text, so reading it parses that text and throws if it
	/// is not numeric.
	/// </summary>
	public int TipsCountDownText
	{
		get {
			return Convert.ToInt32(tipsCountDownText.text);
		}

		set {
			tipsCountDownText.text = value.ToString();
		}
	}

	public GameObject BloodInsufficient
	{
		get {
			return bloodInsufficient;
		}

		set {
			bloodInsufficient = value;
		}
	}

	public ParticleSystem MuzzleFlash
	{
		get {
			return muzzleFlash;
		}

		set {
			muzzleFlash = value;
        }
    }

    /// <summary>
    /// Read-only. OnInit finds it under the AR camera rather than under the view root.
    /// </summary>
    public Transform FireTarget
    {
        get { return fireTarget; }

    }

    public Transform HpPanel
    {
        get
        {
            return hpPanel;
        }

        set
        {
            hpPanel = value;
        }
    }

    public GameObject EnemyHpImage
    {
        get
        {
            return enemyHpImage;
        }

        set
        {
            enemyHpImage = value;
        }
    }

    public Text Text_Minute
    {
        get
        {
            return text_Minute;
        }

        set
        {
            text_Minute = value;
        }
    }

    public Text Text_Second
    {
        get
        {
            return text_Second;
        }

        set
        {
            text_Second = value;
        }
    }

    public Text Text_MaxKillNum
    {
        get
        {
            return text_MaxKillNum;
        }

        set
        {
            text_MaxKillNum = value;
        }
    }

    public Text Text_CurrentKillNum
    {
        get
        {
            return text_CurrentKillNum;
        }

        set
        {
            text_CurrentKillNum = value;
        }
    }

    public Image TipsDefeatedTextImg {
        get {
            return tipsDefeatedTextImg;
        }

        set {
            tipsDefeatedTextImg = value;
        }
    }

    public Text TimeLimit
    {
        get
        {
            return timeLimit;
        }

        set
        {
            timeLimit = value;
        }
    }

    /// <summary>
    /// Local position of the health bar template, captured in OnInit. Each new bar starts here, and
    /// AddHpBar measures its recycle height from it.
    /// </summary>
    private Vector3 initLocalPos;
    private BufferPool bufferPool;

    public Image GunMask { get { return gunMask; } set { gunMask = value; } }
    public Text BulletNum { get { return bulletNum; } set { bulletNum = value; } }

    private Image gunMask;
    private Text bulletNum;
    private Image bulletClip;
    private Image hpTag;

	public Image BulletClip
	{
		get {
			return bulletClip;
		}

		set {
			bulletClip = value;
		}
	}

	/// <summary>
	/// Seconds the reload mask takes to empty. ShowGunCold sets it just before GunFillAmount
	/// starts, and the coroutine reads it once when it begins.
	/// </summary>
	private float clipSwitchTime;
    /// <summary>
    /// Handle of the latest ShowTip coroutine. Each ShowTips call overwrites it, so OnDestroy can
    /// stop only the most recent one.
    /// </summary>
    private Coroutine tipRoutine;

    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        // Only caches the prefab here. OnInit later reads its widgets through viewRoot.
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/DangerousAmbush/Battle_DangerousAmbushView");
    }

    public override void OnInit()
    {
        base.OnInit();
        backBtn = viewRoot.transform.Find("Back").GetComponent<Button>();
        levelText = viewRoot.transform.Find("Level/Content").GetComponent<Text>();

        flatScreenEffects = viewRoot.transform.Find("FlatScreenEffects");

        tipsPanle = viewRoot.transform.Find("TipsPanle");

        tipsEnemyComing = tipsPanle.Find("enemyComing").gameObject;
        text_CurrentComeStr = tipsEnemyComing.transform.Find("enemyComingStr").GetComponent<Text>();
        // The banner text is localized once here, and ShowTip only animates the banner.
        text_CurrentComeStr.text = GameMgr.Instance.GetLanguage("dangerousAmbushBegin");

        gunMask = viewRoot.transform.Find("PoliceBar/GunMask").GetComponent<Image>();
        bulletNum = viewRoot.transform.Find("PoliceBar/bulletNum").GetComponent<Text>();

        bulletClip = viewRoot.transform.Find("BullletsClip/Bulletfr").GetComponent<Image>();

        tipsCountDown = tipsPanle.Find("countDown").gameObject;
        tipsCountDownText = tipsPanle.Find("countDown/Time").GetComponent<Text>();
        bloodInsufficient = tipsPanle.Find("BloodInsufficient").gameObject;

        muzzleFlash = viewRoot.transform.Find("MuzzleFlash").GetComponent<ParticleSystem>();

        firePoint = viewRoot.transform.Find("MuzzleFlash/Smoke/Point");

        // Looked up under the AR camera, not the view root, so OnInit needs UIManager's ARCamera
        // to exist with a FirePoint child.
        fireTarget = UIManager.Instance.ARCamera.transform.Find("FirePoint");

        hpPanel = viewRoot.transform.Find("HpPanel");
        // The template bar that the pool below is built from.
        hpBar = TransformHelper.GetChild(hpPanel, "EnemyHP");

        // Captured from the template before any bar moves, so every new bar starts from this
        // position.
        initLocalPos = hpBar.localPosition;

        // AddHpBar takes bars from this pool, and both AddHpBar and SetColorTween return them to
        // it.
        bufferPool = new BufferPool(hpBar.gameObject, hpPanel, 1);

        crossHair = viewRoot.transform.Find("FirePoint").GetComponent<Image>();
        diaLogView = viewRoot.transform.Find("Dialog");
        // The dialog starts at scale zero so that ShowBack grows it from nothing.
        diaLogView.localScale = Vector3.zero;

        dialogDefeatOrVictory = diaLogView.Find("DefeatOrVictory").gameObject;
        dialogTitleTextImg = dialogDefeatOrVictory.transform.Find("TitleTextImg").GetComponent<Image>();
        dialogDefeatOrVictoryBackBtn = dialogDefeatOrVictory.transform.Find("backBtn/Button").GetComponent<Button>();
        // The result panel starts hidden. ShowTip uses its active state to tell whether a result
        // has already been shown.
        dialogDefeatOrVictory.SetActive(false);

        confirmBtn = viewRoot.transform.Find("Dialog/ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
        cancelBtn = viewRoot.transform.Find("Dialog/CancelBtnIma/CancelBtn").GetComponent<Button>();
        dialogTittle = viewRoot.transform.Find("Dialog/TitleTxt").GetComponent<Text>();
        dialogContent = viewRoot.transform.Find("Dialog/ContentTxt").GetComponent<Text>();
        btnConfirm = viewRoot.transform.Find("Dialog/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();
        btnCanel = viewRoot.transform.Find("Dialog/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();

        mask = viewRoot.transform.Find("Mask");

        braid = dialogDefeatOrVictory.transform.Find("Braid/Middle").GetComponent<Image>();

        // Mask and dialog start hidden. ShowBack and ShowTip turn them on.
        mask.gameObject.SetActive(false);

        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
        btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");

        diaLogView.gameObject.SetActive(false);

        // When the language is English, the title image is swapped for a sprite loaded by key.
        // Other languages keep the prefab's sprite.
        if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)     // 如果是 英文
        {
            dialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI_ENGLISH");   // 重新加载资源
        }

        // Created only after every reference above has been found, so the mediator gets a view
        // whose fields are already set.
        ThisMediator = new Battle_DangerousAmbushMediator("DANGEROUS_AMBUSH_MEDIATOR", this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }

    public override void Update()
    {
        base.Update();
        if (Input.GetKeyDown(KeyCode.A))
        {
        }
    }

    public void ShowTips(CommonTips tipType)
    { 
        // Started on GameMgr rather than on this view. The handle is kept so OnDestroy can stop
        // it.
        tipRoutine = GameMgr.Instance.StartCoroutine(ShowTip(tipType));
    }

    IEnumerator ShowTip(CommonTips tipType)
    {
        // Waits one frame, so the tip appears on the frame after ShowTips is called.
        yield return null;

        switch (tipType)
        {
            case CommonTips.BEGIN:

                // Every tween in the banner chain shares the id enemyComing, so a BEGIN request
                // that arrives at any point of the running chain is dropped instead of restarting
                // it.
                if (DOTween.IsTweening("enemyComing"))
                    yield break;

                tipsEnemyComing.SetActive(true);
                tipsEnemyComing.transform.localScale = Vector3.zero;
                // The chain pops the banner in over 0.5s, runs a 2s color tween to opaque white
                // that also serves as a hold, shrinks it over 0.5s and then deactivates it, about
                // 3 seconds in all.
                tipsEnemyComing.transform.DOScale(Vector3.one, 0.5f)
                    .SetId("enemyComing")
                    .OnComplete(
                    () =>
                        {
                            tipsEnemyComing.GetComponent<Image>().DOColor(new Color(1, 1, 1, 1), 2f)
                            .SetId("enemyComing")
                            .SetEase(Ease.Linear)
                            .OnComplete(
                            () =>
                                {
                                    tipsEnemyComing.transform.DOScale(Vector3.zero, 0.5f)
                                    .SetId("enemyComing")
                                    .OnComplete(
                                    () =>
                                    {
                                        tipsEnemyComing.SetActive(false);
                                    }
                                    );
                                }
                            );
                        }
                    );

                break;

            case CommonTips.DEFEATED:

                // Nothing in this class hides the result panel again, so whichever of DEFEATED or
                // VICTORY comes first is shown and later results are ignored.
                if (dialogDefeatOrVictory.gameObject.activeSelf)
                    yield break;

                mask.gameObject.SetActive(true);
                // Kills any running ShowBack or Hideback scale tween first. A killed tween's
                // completion callback does not fire, so it cannot shrink or hide the dialog after
                // it is shown here.
                diaLogView.transform.DOKill();
                diaLogView.gameObject.SetActive(true);
                diaLogView.localScale = Vector3.one;

                // Hides the confirm and cancel rows and the title of the exit dialog, so only the
                // result panel and the content text remain.
                confirmBtn.transform.parent.gameObject.SetActive(false);
                cancelBtn.transform.parent.gameObject.SetActive(false);

                dialogTittle.gameObject.SetActive(false);

                dialogDefeatOrVictory.SetActive(true);
                braid.sprite = FilesManager.Instance.GetFile<Sprite>("CURVED_RIBBON_DEFEAT");

                dialogDefeatOrVictoryBackBtn.transform.GetChild(0).GetComponent<Image>().sprite
                    = FilesManager.Instance.GetFile<Sprite>("KO_RETURNIMG");
                dialogContent.text = GameMgr.Instance.GetLanguage("defeatedContent");

                // The dialog starts 979 units below centre and slides up over 0.15s. canTrigger is
                // set only when the slide finishes.
                diaLogView.transform.localPosition = new Vector3(0, -979f, 0);
                diaLogView.transform.DOLocalMove(Vector3.zero, 0.15f)
                    .OnComplete(
                    () =>
                    {
                        ExternalConnectionScripts.Instance.canTrigger = true;
                    }
                );

                yield break;

            case CommonTips.VICTORY:

                if (dialogDefeatOrVictory.gameObject.activeSelf)
                    yield break;

                mask.gameObject.SetActive(true);
                diaLogView.transform.DOKill();
                diaLogView.gameObject.SetActive(true);

                confirmBtn.transform.parent.gameObject.SetActive(false);
                cancelBtn.transform.parent.gameObject.SetActive(false);

                dialogTittle.gameObject.SetActive(false);

                dialogDefeatOrVictory.SetActive(true);
                braid.sprite = FilesManager.Instance.GetFile<Sprite>("CURVED_RIBBON_VICTORY");

                dialogDefeatOrVictoryBackBtn.transform.GetChild(0).GetComponent<Image>().sprite
                    = FilesManager.Instance.GetFile<Sprite>("KO_NEXTIMG");
                dialogContent.text = GameMgr.Instance.GetLanguage("victoryContent");

                // Victory instead starts at ten times its size and shrinks to full size over 0.2s.
                // canTrigger is again set only on completion.
                diaLogView.transform.localScale = new Vector3(10f, 10f, 10f);
                diaLogView.transform.DOScale(Vector3.one, 0.2f).
                    OnComplete(
                    () =>
                    {
                        ExternalConnectionScripts.Instance.canTrigger = true;
                    }
                );
                break;
        }
    }


    /// <summary>
    /// 显示对话框
    /// </summary>
    public void ShowBack()
	{
        // Hides the crosshair and shows the mask and dialog, then overshoots to 1.2x over 0.25s
        // and settles to 1x over 0.15s.
        crossHair.gameObject.SetActive(false);
        diaLogView.gameObject.SetActive(true);
        mask.gameObject.SetActive(true);
        diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(
			() =>
			{
				diaLogView.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.Linear).OnComplete(
					() =>
					{
						// Buttons are enabled only after both scale steps finish, so the dialog
						// cannot be clicked mid-animation. GetComponentsInChildren skips inactive
						// objects, so buttons whose parents ShowTip hid are left as they are.
						for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
						{
							diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
						}
					});
			});
	}

	/// <summary>
	/// 隐藏对话框
	/// </summary>
	public void Hideback()
	{
        crossHair.gameObject.SetActive(true);
        mask.gameObject.SetActive(false);
		// Buttons are disabled before the shrink starts, so no click lands while the dialog is
		// closing.
		for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
		{
			diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
		}
        // The dialog swells to 1.2x over 0.15s, shrinks to zero over 0.25s and only then
        // deactivates, which leaves scale zero for the next ShowBack.
        diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.15f).SetEase(Ease.Linear).OnComplete(
            () => {
                diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(
                    () => {
                        diaLogView.gameObject.SetActive(false);
                    });
            });
	}
	public void ShowGunCold(float coldTime)
	{
        if (!gunMask.gameObject.activeSelf)
        {
            gunMask.gameObject.SetActive(true);
        }
		// Each call restarts the mask at full, and the coroutine then drains it over coldTime
		// seconds.
		gunMask.fillAmount = 1;
		clipSwitchTime = coldTime;
        GameMgr.Instance.SetGameCoroutine(GunFillAmount());
	}

	IEnumerator GunFillAmount()
	{
		// Drain rate per second. For coldTime 2, offset is 0.5, so fillAmount is 0.5 after one
		// second and 0 after two. Image.fillAmount clamps to the range 0 to 1, so the loop ends
		// exactly at 0.
		float offset = 1f / clipSwitchTime;
		while (gunMask.fillAmount > 0)
		{
			gunMask.fillAmount -= offset * Time.deltaTime;
			
            yield return null;
		}
        // When the cooldown ends, the mask hides and the clip image is refilled to full.
        gunMask.gameObject.SetActive(false);
        bulletClip.fillAmount = 1f;
	}

	/// <summary>
	/// Adds a bar for a hit target. Each call pushes the bars already shown up one row and brings
	/// in a new bar tagged with the target type, with every bar set to the given fill value.
	/// </summary>
	public void AddHpBar(DangerousAmbushProxy.TargetType type, float value)
    {
        Sprite temp;

        // Picks the tag icon by target type. Any other type falls back to the man icon.
        switch (type) {
		case DangerousAmbushProxy.TargetType.Man:
			temp = FilesManager.Instance.GetFile<Sprite>("DA_TAG_MAN");
                break;
		case DangerousAmbushProxy.TargetType.Minibus:
			temp = FilesManager.Instance.GetFile<Sprite>("DA_TAG_MINIBUS");
                break;
		case DangerousAmbushProxy.TargetType.Motorbike:
			temp = FilesManager.Instance.GetFile<Sprite>("DA_TAG_MOTORBIKE");
                break;
            default:
			temp = FilesManager.Instance.GetFile<Sprite>("DA_TAG_MAN");
                break;
        }

        bool iscreate = true;

        // Stops earlier upward shifts, so each bar's new target is computed from where it stands
        // now.
        DOTween.Kill("move01", false);
        foreach (Transform t in HpPanel)
        {
            // Bars more than 200 above the start row go back to the pool. With shifts of 90 that
            // have finished, a bar stands at 0, 90, 180 and then 270 after four calls, so the
            // fifth call recycles it. At most four bars show unless they fade first.
            if (t.localPosition.y > initLocalPos.y + 200)
            {
                t.DOKill(false);
                bufferPool.Recycle(t.gameObject);
            }
            else
            {
                // Bars already on screen also take the incoming value, so every stacked bar shows
                // the same current fill.
                t.transform.Find("EnemyPlaneHP").GetComponent<Image>().fillAmount = value;
                t.DOLocalMove(new Vector3(t.localPosition.x, t.localPosition.y + 90f, t.localPosition.z), 0.8f)
                    .SetId("move01");
            }
        }

        if (iscreate)
        {
            // A new bar starts at the template position. It is made fully opaque at once (duration
            // 0 recycles nothing), slides 350 left over 0.8s and then fades out over 2s, after
            // which SetColorTween returns it to the pool.
            Transform newHpBar = bufferPool.GetObject().transform;

            TransformHelper.GetChild(newHpBar, "Tag").GetComponent<Image>().sprite = temp;
            newHpBar.gameObject.SetActive(true);
            newHpBar.localPosition = initLocalPos;
            SetColorTween(newHpBar, new Color(1, 1, 1, 1), 0);
            newHpBar.transform.Find("EnemyPlaneHP").GetComponent<Image>().fillAmount = value;
            newHpBar.DOLocalMove(new Vector3(newHpBar.localPosition.x - 350, newHpBar.localPosition.y, newHpBar.localPosition.z), 0.8f)
                .OnComplete(
                () =>
                {
                    SetColorTween(newHpBar, new Color(1, 1, 1, 0), 2);
                }
                )
                .SetId("move0");
        }
    }

    /// <summary>
    /// Applies newColor to the Image on tra and to each direct child, and every direct child must
    /// carry an Image. With a positive duration it tweens and recycles tra when the root's tween
    /// ends. With zero or less it sets the colors at once and recycles nothing.
    /// </summary>
    private void SetColorTween(Transform tra, Color newColor, float duration)
    {
        if (duration > 0)
        {
            tra.GetComponent<Image>().DOColor(newColor, duration)
                .OnComplete(
                ()=>
                {
                    bufferPool.Recycle(tra.gameObject);
                }
                );

            foreach (Transform child in tra)
            {
                child.GetComponent<Image>().DOColor(newColor, duration);
            }
        }
        else
        {
            tra.GetComponent<Image>().color = newColor;
            foreach (Transform child in tra)
            {
                child.GetComponent<Image>().color = newColor;
            }
        }
    }
    #region 危险伏击

    public Image CrossHair
    {
        get
        {
            return crossHair;
        }
    }

	public Button ConfirmBtn
	{
		get {
			return confirmBtn;
		}
	}

	public Button CancelBtn
	{
		get {
			return cancelBtn;
		}
	}

	private Button confirmBtn;               //确认按钮
    private Button cancelBtn;                //取消按钮
    private Text dialogTittle;               //对话框标题
    private Text dialogContent;              //对话框内容
    private Image crossHair;                 //准星

    private Text btnConfirm;                  //确认
    private Text btnCanel;                    //取消

    private Transform mask;                   //遮罩
    private Image braid;                      //丝带
    private Transform diaLogView;             //提示界面
    
    #endregion

    public override void OnDestroy()
    {
        GameMgr.Instance.StopGameCoroutine(GunFillAmount());
        // tipRoutine is null until ShowTips has run once.
        if (tipRoutine != null)
            GameMgr.Instance.StopCoroutine(tipRoutine);
        base.OnDestroy();
    }
}
