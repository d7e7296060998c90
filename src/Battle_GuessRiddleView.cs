/*
 * Builds and drives the guess-riddle battle screen. OnRegister names the prefab to load and
 * fetches the riddle proxy. OnInit then looks up widgets by path under viewRoot, fills the quit
 * dialog's texts from the language table and registers a mediator that is handed this view. One
 * dialog panel serves both the quit confirmation (ShowBack/Hideback) and the victory or defeat
 * result (ShowTips). These methods share the dialog's active state, its DOTween scale tweens and
 * the isHidingBack flag, so a result can take over a quit dialog that is still closing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class Battle_GuessRiddleView : UIView {

	#region 成员

	private Button backBtn;
	public Button BackBtn
	{
		get { return backBtn; }
	}
	private Text levelText;
	/// <summary>
	/// The three star objects on the left panel, assigned by path in OnInit; the result dialog has
	/// its own three in dialogStar.
	/// </summary>
	private GameObject[] star = new GameObject[3];
	private GameObject firePointImage;
	private Transform fireTarget;
	/// <summary>
	/// Although serialized, OnInit overwrites all ten slots by path, so anything assigned in the
	/// inspector is replaced at init.
	/// </summary>
	[SerializeField]
	private Image[] m_FishImg = new Image[10];

	Transform m_FishImgTra;

	private Text m_RiddleStr;
	private Text m_AnswerStr;

	Text getScore;
	
	private Transform diaLogView;
	private GameObject diaLogViewLayer;
	private Button confirmBtn;
	public Button ConfirmBtn
	{
		get { return confirmBtn; }
	}
	private Button cancelBtn;

	public Button CancelBtn {
		get { return cancelBtn; }
	}

	private Button vicBtn;

	public Button VicBtn {
		get { return vicBtn; }
	}

	private Button defBtn;

	public Button DefBtn {
		get { return defBtn; }
	}

	private Button mTrigger;

	public Button Trigger {
		get { return mTrigger; }
	}

	private Text dialogTittle;
	private Text dialogContent;
	private Text btnConfirm;
	private Text btnCanel;
	private Transform dialogVicDefObj;
	private GameObject dialogVicObj;
	private GameObject dialogDefObj;

	private Color colorNormal = Color.white;
	private Vector3 normalScale = Vector3.one;
	Color colorAlpha = new Color(0, 0, 0, 0);

	private Image tipsVictoryTextImg;
	private Image tipsDefeatedTextImg;

	private GameObject[] dialogStar = new GameObject[3];
	
	GuessRiddleProxy _proxy;
	#endregion

	#region 属性

	/// <summary>
	/// 当前活动关卡
	/// </summary>
	public int LevelText {
		// Parses the label text with Convert.ToInt32, so the label must hold an integer: a
		// non-numeric string throws FormatException and a null text yields 0.
		get { return System.Convert.ToInt32(levelText.text); }
		set { levelText.text = value.ToString(); }
	}

	public Image TipsVictoryTextImg {
		get {
			return tipsVictoryTextImg;
		}
		set {
			tipsVictoryTextImg = value;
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

	public Image[] FishImg {
		get { return m_FishImg; }
		set { m_FishImg = value; }
	}

	public Transform FishImgTra {
		get { return m_FishImgTra; }
		set { m_FishImgTra = value; }
	}

	public Text RiddleStr {
		get { return m_RiddleStr; }
		set { m_RiddleStr = value; }
	}

	public Text AnswerStr {
		get { return m_AnswerStr; }
		set { m_AnswerStr = value; }
	}

	public GameObject FirePointImage
	{
		get { return firePointImage; }
	}

	public GameObject[] Star
	{
		get { return star; }
	}

	public Transform FireTarget
	{
		get { return fireTarget; }
	}

	public Transform DialogVicDefObj {
		get {
			return dialogVicDefObj;
		}
	}

	public GameObject DialogVicObj {
		get {
			return dialogVicObj;
		}
	}

	public GameObject DialogDefObj {
		get {
			return dialogDefObj;
		}
	}

	public GameObject[] DialogStar {
		get {
			return dialogStar;
		}
	}

	public Text GetScore {
		get {
			return getScore;
		}
		set {
			getScore = value;
		}
	}
	#endregion

	#region 方法

	public override void OnRegister (UIViewType viewType, UIType type)
	{
		base.OnRegister (viewType, type);
		// Only the prefab is cached here; OnInit reads viewRoot, so the view must exist before
		// OnInit runs.
		viewRootCache  = Resources.Load<GameObject>(
			"Prefab/UI/Battle/GuessRiddle/GuessRiddleView");
		// The "as" cast leaves _proxy null if nothing of this type is registered under that key;
		// the victory branch of ShowTip reads Star and IsTAS from it.
		_proxy = (Facadex.Instance.RetrieveProxy("GUESSRIDDLE_PROXY") as GuessRiddleProxy);
	}

	public override void OnInit()
	{
		base.OnInit ();
		backBtn = viewRoot.transform.Find("BackHall_Button").GetComponent<Button>();
		levelText = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text").GetComponent<Text>();

		firePointImage = viewRoot.transform.Find("FirePoint").gameObject;

		m_RiddleStr = viewRoot.transform.Find ("Right/Word/Riddle").GetComponent<Text> ();
		m_AnswerStr = viewRoot.transform.Find ("Right/Word/AnswerStr").GetComponent<Text> ();

		m_FishImgTra = viewRoot.transform.Find ("Right/Word/FishBg");
		// The slot order here fixes which fish each FishImg index refers to, so callers indexing
		// FishImg rely on it.
		m_FishImg[0] = viewRoot.transform.Find ("Right/Word/FishBg/denglongyu").GetComponent<Image> ();
		m_FishImg[1] = viewRoot.transform.Find ("Right/Word/FishBg/dianmanyu").GetComponent<Image> ();
		m_FishImg[2] = viewRoot.transform.Find ("Right/Word/FishBg/dinianyu").GetComponent<Image> ();
		m_FishImg[3] = viewRoot.transform.Find ("Right/Word/FishBg/haigui").GetComponent<Image> ();
		m_FishImg[4] = viewRoot.transform.Find ("Right/Word/FishBg/hetun").GetComponent<Image> ();
		m_FishImg[5] = viewRoot.transform.Find ("Right/Word/FishBg/jianyu").GetComponent<Image> ();
		m_FishImg[6] = viewRoot.transform.Find ("Right/Word/FishBg/shayu").GetComponent<Image> ();
		m_FishImg[7] = viewRoot.transform.Find ("Right/Word/FishBg/shiziyu").GetComponent<Image> ();
		m_FishImg[8] = viewRoot.transform.Find ("Right/Word/FishBg/tianshiyu").GetComponent<Image> ();
		m_FishImg[9] = viewRoot.transform.Find ("Right/Word/FishBg/xiaohuangyu").GetComponent<Image> ();


		getScore = viewRoot.transform.Find ("Middle/Score/GetScore").GetComponent<Text> ();
		// Found under the AR camera rather than the view, so this target moves with the camera.
		fireTarget = UIManager.Instance.ARCamera.transform.Find("FirePoint");

		star[0] = viewRoot.transform.Find("Left/Start/StartBg1/Start1").gameObject;
		star[1] = viewRoot.transform.Find("Left/Start/StartBg2/Start2").gameObject;
		star[2] = viewRoot.transform.Find("Left/Start/StartBg3/Start3").gameObject;

		diaLogView = viewRoot.transform.Find("DialogView");
		diaLogViewLayer = viewRoot.transform.Find("StartLoad1").gameObject;
		// Zero scale hides the dialog without deactivating it; every open tween grows it from
		// here.
		diaLogView.localScale = Vector3.zero;

		dialogVicDefObj = diaLogView.transform.Find("VictoryDefeated");
		dialogVicObj = dialogVicDefObj.Find("Victory").gameObject;
		tipsVictoryTextImg = dialogVicObj.transform.Find ("VicImg").GetComponent<Image> ();

		dialogDefObj = dialogVicDefObj.Find("Defeated").gameObject;
		tipsDefeatedTextImg = dialogDefObj.transform.Find ("DefeatedImg").GetComponent<Image> ();

		// Full paths from viewRoot reach the stars inside VictoryDefeated, which are separate from
		// the left-panel stars.
		dialogStar[0] = viewRoot.transform.Find("DialogView/VictoryDefeated/Start/StartBg1/Start1").gameObject;
		dialogStar[1] = viewRoot.transform.Find("DialogView/VictoryDefeated/Start/StartBg2/Start2").gameObject;
		dialogStar[2] = viewRoot.transform.Find("DialogView/VictoryDefeated/Start/StartBg3/Start3").gameObject;

		confirmBtn = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
		cancelBtn = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn").GetComponent<Button>();

		vicBtn = viewRoot.transform.Find ("DialogView/VicBtn/VicBtn").GetComponent<Button>();
		defBtn = viewRoot.transform.Find ("DialogView/DefBtn/DefBtn").GetComponent<Button>();

		mTrigger = viewRoot.transform.Find ("Right/SkillButton/Trigger/Trigger").GetComponent<Button>();

		dialogTittle = viewRoot.transform.Find("DialogView/TitleTxt").GetComponent<Text>();
		dialogContent = viewRoot.transform.Find("DialogView/ContentTxt").GetComponent<Text>();
		btnConfirm = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();
		btnCanel = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();
		
		// The dialog texts are set once at init from the current language.
		dialogTittle.text = GameMgr.Instance.GetLanguage ("title");
		dialogContent.text = GameMgr.Instance.GetLanguage ("startGameExitContent");
		btnConfirm.text = GameMgr.Instance.GetLanguage ("btnYesStr");
		btnCanel.text = GameMgr.Instance.GetLanguage ("btnNoStr");

		// Registration comes after every field above is assigned, so the mediator receives a fully
		// wired view.
		ThisMediator = new Battle_GuessRiddleMediator(
			"GUESSRIDDLE_MEDIATOR", this);
		Facadex.Instance.RegisterMediator(ThisMediator);
	}

	// True while Hideback shrinks the quit dialog; a tip arriving then takes the dialog over.
	private bool isHidingBack;
	/// <summary>
	/// Opens the quit dialog by overshooting to 1.2x in 0.25s and settling to 1x in 0.15s. Only
	/// then does it re-enable the buttons that Hideback disabled, so they cannot be pressed
	/// mid-animation.
	/// </summary>
	public void ShowBack()
	{
		diaLogView.gameObject.SetActive(true);
		diaLogViewLayer.SetActive (true);
		dialogTittle.gameObject.SetActive(true);
		dialogContent.gameObject.SetActive(true);
		diaLogView.transform.
			DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.InOutBack).
			OnComplete(() => {
				diaLogView.transform.
				DOScale(normalScale, 0.15f).SetEase(Ease.InOutBack).
				OnComplete(() => {
					// GetComponentsInChildren skips inactive objects by default, so buttons in
					// hidden groups stay as they are.
					Button[] btns = diaLogView.GetComponentsInChildren<Button>();
					
					for (int i = 0; i < btns.Length; i++)
					{
						btns[i].enabled = true;
					}
				});
			});
	}

	/// <summary>
	/// Hides the texts and disables the buttons at once, which blocks a second click. It bumps the
	/// dialog to 1.2x in 0.15s and shrinks it to zero in 0.25s; only at the end does it deactivate
	/// the dialog and backdrop and clear isHidingBack.
	/// </summary>
	public void Hideback()
	{
		isHidingBack = true;
		dialogTittle.gameObject.SetActive(false);
		dialogContent.gameObject.SetActive(false);
		Button[] btns = diaLogView.GetComponentsInChildren<Button>();
		
		for (int i = 0; i < btns.Length; i++)
		{
			btns[i].enabled = false;
		}
		diaLogView.transform.
			DOScale(normalScale * 1.2f, 0.15f).SetEase(Ease.InOutBack).
				OnComplete(() => {
					diaLogView.transform.
					DOScale(Vector3.zero, 0.25f).SetEase(Ease.InOutBack).OnComplete(() => {
						// If ShowTip takes over mid-close, its DOKill stops this tween without
						// completing it, so this callback does not run.
						isHidingBack = false;
						diaLogView.gameObject.SetActive(false);
						diaLogViewLayer.SetActive (false);
					});
				});
	}

	/// <summary>
	/// The coroutine is hosted on GameMgr.Instance.
	/// </summary>
	public void ShowTips(BOTips tipType)
	{
		GameMgr.Instance.StartCoroutine(ShowTip(tipType));
	}

	private IEnumerator ShowTip(BOTips tipType)
	{
		// Defers the tip by one frame, so the checks below see any dialog state changed later in
		// the same frame.
		yield return null;
		if (tipType == BOTips.DEFEAT)
		{
			// If a dialog is already open (quit or an earlier tip), this tip is dropped, not
			// queued. A quit dialog that is closing is taken over instead.
			if ((diaLogView.gameObject.activeSelf || diaLogView.gameObject.activeSelf) && !isHidingBack)
			{
				yield break;
			}
			isHidingBack = false;
			// Kills a running Hideback tween without completing it, so its callback cannot
			// deactivate the dialog this tip is about to show.
			diaLogView.transform.DOKill();

			dialogContent.gameObject.SetActive(false);
			// The quit confirm and cancel buttons are hidden by their parent images; only the
			// defeat button group is shown.
			confirmBtn.transform.parent.gameObject.SetActive(false);
			cancelBtn.transform.parent.gameObject.SetActive(false);
			defBtn.transform.parent.gameObject.SetActive(true);
			vicBtn.transform.parent.gameObject.SetActive(false);
			this.dialogVicObj.SetActive (false);
			this.dialogDefObj.SetActive(true);
			// A defeat shows no stars.
			this.dialogStar[0].SetActive (false);
			this.dialogStar[1].SetActive (false);
			this.dialogStar[2].SetActive (false);
			this.dialogVicDefObj.gameObject.SetActive (true);

			// A language id of 1 picks the sprite keyed with the _ENGLISH suffix; any other id
			// picks the unsuffixed key.
			if (GameMgr.Instance.GetLanguageInt () == 1){
				tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite> ("KO_DEFEATETEXTIMG_ENGLISH");
			}else{
				tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite> ("KO_DEFEATETEXTIMG");
			}
			// Resizes the image to the chosen sprite's pixel size, because the two language
			// sprites may differ in size.
			tipsDefeatedTextImg.SetNativeSize ();

			diaLogViewLayer.SetActive (true);
			diaLogView.gameObject.SetActive(true);
			diaLogView.transform.
				DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.InOutBack).
				OnComplete(() => {
					diaLogView.transform.
					DOScale(normalScale, 0.15f).SetEase(Ease.InOutBack).
						OnComplete(() => {
							Button[] btns = diaLogView.GetComponentsInChildren<Button>();
							
							for (int i = 0; i < btns.Length; i++)
							{
								btns[i].enabled = true;
							}
						});
				});

		}
		else if (tipType == BOTips.VICTORY)
		{
			// Same rule as for defeat: drop the tip if a dialog is open, unless it is a quit
			// dialog that is closing.
			if ((diaLogView.gameObject.activeSelf || diaLogView.gameObject.activeSelf) && !isHidingBack)
			{
				yield break;
			}
			isHidingBack = false;
			diaLogView.transform.DOKill();

			dialogContent.gameObject.SetActive(false);
			confirmBtn.transform.parent.gameObject.SetActive(false);
			cancelBtn.transform.parent.gameObject.SetActive(false);
			defBtn.transform.parent.gameObject.SetActive(false);
			vicBtn.transform.parent.gameObject.SetActive(true);
			this.dialogVicObj.SetActive (true);
			this.dialogDefObj.SetActive(false);
			this.dialogVicDefObj.gameObject.SetActive (true);
			// Lights the first _proxy.Star dialog stars; for example, Star = 2 turns on
			// dialogStar[0] and dialogStar[1]. Star must lie within 0..3 to stay inside the three
			// slots.
			for (int i = 0; i < _proxy.Star; i++)
			{
				dialogStar[i].SetActive(true);
			}

			if (GameMgr.Instance.GetLanguageInt () == 1)
			{
				tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite> ("KO_VICTORYTEXTIMG_ENGLISH");
				// When IsTAS is set, the clear sprite replaces the victory sprite just assigned.
				if(_proxy.IsTAS){
					tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite> ("TIP_CLEAR_ENGLISH");
				}
			}else{
				tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite> ("KO_VICTORYTEXTIMG");
				if(_proxy.IsTAS){
					tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite> ("TIP_CLEAR");
				}
			}
			tipsVictoryTextImg.SetNativeSize ();

			diaLogViewLayer.SetActive (true);
			diaLogView.gameObject.SetActive(true);
			diaLogView.transform.
			DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.InOutBack).
				OnComplete(() => {
					diaLogView.transform.
					DOScale(normalScale, 0.15f).SetEase(Ease.InOutBack).
						OnComplete(() => {
							Button[] btns = diaLogView.GetComponentsInChildren<Button>();
							
							for (int i = 0; i < btns.Length; i++)
							{
								btns[i].enabled = true;
							}
						});
				});
		}
	}
	#endregion

	public override void Update ()
	{
		base.Update ();
	}
}
