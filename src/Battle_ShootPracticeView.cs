/*
 * Drives the shooting-practice battle screen: it loads its prefab and finds its proxy at
 * registration, then looks up every child widget, fills localized labels and registers a mediator
 * when initialized. The score and level fields and buttons are exposed through properties,
 * presumably for that mediator to update. One shared dialog is reused both as an exit confirmation
 * (ShowBack/Hideback) and as the victory or defeat result panel (ShowTips), and the isShowBack
 * flag records which of these is on screen. Every show or hide is a two-step DOTween scale
 * animation, and the dialog's buttons are clickable only after the grow animation finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


/// <summary>
/// The view's widget fields are only set in OnInit, so every property and method below assumes
/// OnInit has already run.
/// </summary>
public class Battle_ShootPracticeView : UIView {
	//返回按钮
	private Button backBtn;
	//关卡数字
	private Text levelText;
    //打靶点
    private Transform firePoint;
    //打靶点图片
    private GameObject firePointImage;
	// 显示目标分数
	private Text mGoalScoreText;
	// 显示当前分数
	private Text mNowScoreText;
	//显示剩余射击数量
	private Text mRestPracticeText;
    // 打靶点
    private Transform fireTarget;
	//得分
	private Text getScore;
	//UI文字Goals
	private Text mTextTimeStr;
	//UI文字goalScoretimesNum
	private Text mTextGoalStr;
	//UI文字ShootPractice
	private Text mTextTitleLeftStr;
	//UI文字SCORE
	private Text mTextTitleRightStr;
	//UI文字RestPracticestr
	private Text mTextRestPracticeStr;
	//UI文字胜利参数
	private Text tipsVictoryAllStr;
	//UI文字胜利参数
	private Text tipsVictoryNowkillEnemyNumValue;
	//弹出层
	private Transform diaLogView;
	//弹出页黑底
	private GameObject diaLogViewLayer;
	//确:认按钮
	private Button confirmBtn;
	//取消按钮
	private Button cancelBtn;
	//vic按钮
	private Button vicBtn;
	//def按钮
	private Button defBtn;
	//弹窗-标题文字
	private Text dialogTittle;
	//弹窗-内容文字
	private Text dialogContent;
	//弹窗-确认按钮文字
	private Text btnConfirm;
	//弹窗-取消按钮文字
	private Text btnCanel;
	//弹窗-胜利失败根节点
	private Transform dialogVicDefObj;
	//弹窗-胜利
	private GameObject dialogVicObj;
	//弹窗-失败
	private GameObject dialogDefObj;
	//弹窗-胜利标题
	private Image tipsVictoryTextImg;
	//弹窗-失败标题
	private Image tipsDefeatedTextImg;

	private ShootPracticeProxy _proxy;
	#region get&set方法
	public Button BackBtn {
		get {
			return backBtn;
		}
		set {
			backBtn = value;
		}
	}
	/// <summary>
	/// Parses the label text with Convert.ToInt32, so any non-numeric label text throws a
	/// FormatException; the setter writes the plain integer text.
	/// </summary>
	public int LevelText {
		get {
			return Convert.ToInt32 (levelText.text);
		}
		set {
			levelText.text = value.ToString ();
		}
	}
    public GameObject FirePointImage
    {
        get
        {
            return this.firePointImage;
        }
        set
        {
            this.firePointImage = value;
        }
    }
	public Image TipsDefeatedTextImg
	{
		get {
			return tipsDefeatedTextImg;
		}
		set {
			tipsDefeatedTextImg = value;
		}
	}
	public Image TipsVictoryTextImg
	{
		get {
			return tipsVictoryTextImg;
		}
		set {
			tipsVictoryTextImg = value;
		}
	}

	/// <summary>
	/// Reads and writes the score number shown in the result dialog, using the same integer text
	/// conversion as LevelText.
	/// </summary>
	public int TipsVictoryNowkillEnemyNumValue
	{
		get
		{
			return Convert.ToInt32 (tipsVictoryNowkillEnemyNumValue.text);
		}
		set
		{
			tipsVictoryNowkillEnemyNumValue.text = value.ToString ();
		}
	}
	public int TipsDefeatedNowkillEnemyNumValue
	{
		get
		{
			return Convert.ToInt32 (tipsVictoryNowkillEnemyNumValue.text);
		}
		set
		{
			tipsVictoryNowkillEnemyNumValue.text = value.ToString ();
		}
	}
	public Text GoalScoreText{
		get {
			return mGoalScoreText;
		}
		set {
			mGoalScoreText = value;
		}
	}
	public Text NowScoreText{
		get {
			return mNowScoreText;
		}
		set {
			mNowScoreText = value;
		}
	}
	public Text RestPracticeText{
		get {
			return mRestPracticeText;
		}
		set {
			mRestPracticeText = value;
		}
	}
    public Transform FirePoint
    {
        get
        {
            return this.firePoint;
        }
        set
        {
            this.firePoint = value;
        }
    }
    /// <summary>
    /// Found under the AR camera rather than under viewRoot, so it follows the camera instead of
    /// the UI layout.
    /// </summary>
    public Transform FireTarget {
        get {
            return this.fireTarget;
        }
        
    }
	//总分数
	public Text GetScore {
		get {
			return getScore;
		}
		set {
			getScore = value;
		}
	}
	public Button ConfirmBtn {
		get {
			return confirmBtn;
		}
	}
	public Button CancelBtn {
		get {
			return cancelBtn;
		}
	}
	public Button DefBtn {
		get {
			return defBtn;
		}
		set {
			defBtn = value;
		}
	}
	public Button VicBtn {
		get {
			return vicBtn;
		}
		set {
			vicBtn = value;
		}
	}
	#endregion
	/// <summary>
	/// colorNormal and colorAlpha are not used by any code in this class; normalScale is the
	/// resting scale the dialog settles to.
	/// </summary>
	Color colorNormal=new Color(1f,1f,1f,1f);
	Color colorAlpha=new Color(0,0,0,0);
	Vector3 normalScale=Vector3.one;
	//是否显示弹出层
	bool isShowBack = false;
	/// <summary>
	/// Only caches the prefab and the proxy; the prefab's child widgets are looked up later, in
	/// OnInit.
	/// </summary>
	public override void OnRegister (UIViewType viewType, UIType type)
	{
		base.OnRegister(viewType, type);
		this.viewRootCache = Resources.Load<GameObject> ("Prefab/UI/Battle/ShootPractice/ShootPracticeView");
		// Looked up by name and cast with as, so a missing or mismatched proxy leaves _proxy null,
		// and ShowTip's victory branch would then fail on IsTAS.
		_proxy = (Facadex.Instance.RetrieveProxy ("SHOOTPRACTICE_PROXY") as ShootPracticeProxy);
	}

	/// <summary>
	/// base.OnInit runs first and viewRoot is used only after it; each lookup assumes the exact
	/// hierarchy path exists, since Find returns null and GetComponent on it then throws.
	/// </summary>
	public override void OnInit ()
	{
		base.OnInit();

		backBtn = viewRoot.transform.Find("BackHall_Button").GetComponent<Button>();
		levelText= viewRoot.transform.Find("GameLevel_Image/GameLevel_Text").GetComponent<Text>();
        firePoint = viewRoot.transform.Find("MuzzleFlash/Smoke/Point");
        firePointImage = viewRoot.transform.Find("FirePoint").gameObject;
		mGoalScoreText = viewRoot.transform.Find("Right/GoalScore/GoalScoreText").GetComponent<Text>();
		mNowScoreText = viewRoot.transform.Find("Right/NowScore/NowScoreText").GetComponent<Text>();
		mRestPracticeText= viewRoot.transform.Find ("Middle/RestPractice/RestPracticeNum").GetComponent<Text> ();
		getScore = viewRoot.transform.Find("Middle/Score/GetScore").GetComponent<Text>();
        fireTarget = UIManager.Instance.ARCamera.transform.Find("FirePoint");
		//UI文字
		mTextTimeStr = viewRoot.transform.Find("Right/GoalScore").GetComponent<Text>();
		mTextGoalStr = viewRoot.transform.Find("Right/NowScore").GetComponent<Text>();
		mTextTitleLeftStr = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text_Left").GetComponent<Text>();
		mTextTitleRightStr = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text_Right").GetComponent<Text>();
		mTextRestPracticeStr = viewRoot.transform.Find("Middle/RestPractice").GetComponent<Text>();

		mTextTimeStr.text=GameMgr.Instance.GetLanguage ("blockGoalScoreNum");
		mTextGoalStr.text=GameMgr.Instance.GetLanguage ("blockNowScoreNum");
		mTextTitleLeftStr.text=GameMgr.Instance.GetLanguage ("bottleTitleLeftStr");
		mTextTitleRightStr.text=GameMgr.Instance.GetLanguage ("bottleTitleRightStr");
		mTextRestPracticeStr.text=GameMgr.Instance.GetLanguage ("blockRestPracticeNum");


		diaLogView = viewRoot.transform.Find("DialogView");
		diaLogViewLayer=viewRoot.transform.Find("StartLoad1").gameObject;
		// The dialog starts collapsed to zero scale, so the first ShowBack or ShowTip grows it
		// from nothing.
		diaLogView.localScale = Vector3.zero;

		dialogVicDefObj = diaLogView.transform.Find ("VictoryDefeated");
		dialogVicObj=dialogVicDefObj.Find("Victory").gameObject;//胜利界面-根节点
		tipsVictoryTextImg=dialogVicDefObj.transform.Find("VicImg").GetComponent<Image>();

		dialogDefObj=dialogVicDefObj.Find("Defeated").gameObject;//失败界面-根节点
		tipsDefeatedTextImg=dialogVicDefObj.transform.Find("DefeatedImg").GetComponent<Image>();//失败标题图片


		confirmBtn = viewRoot.transform.Find ("DialogView/ConfirmBtnIma/ConfirmBtn").GetComponent<Button> ();
		cancelBtn = viewRoot.transform.Find ("DialogView/CancelBtnIma/CancelBtn").GetComponent<Button> ();
		vicBtn = viewRoot.transform.Find ("DialogView/VicBtn/VicBtn").GetComponent<Button> ();
		defBtn = viewRoot.transform.Find ("DialogView/DefBtn/DefBtn").GetComponent<Button> ();

		dialogTittle = viewRoot.transform.Find ("DialogView/TitleTxt").GetComponent<Text> ();
		dialogContent = viewRoot.transform.Find ("DialogView/ContentTxt").GetComponent<Text> ();
		btnConfirm = viewRoot.transform.Find ("DialogView/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text> ();
		btnCanel = viewRoot.transform.Find ("DialogView/CancelBtnIma/CancelBtn/Text").GetComponent<Text> ();

		dialogTittle.text = GameMgr.Instance.GetLanguage ("title");
		dialogContent.text = GameMgr.Instance.GetLanguage ("startGameExitContent");
		btnConfirm.text = GameMgr.Instance.GetLanguage ("btnYesStr");
		btnCanel.text = GameMgr.Instance.GetLanguage ("btnNoStr");


		//胜利字样
		tipsVictoryAllStr = viewRoot.transform.Find ("DialogView/nowkillEnemyNumTittle").GetComponent<Text> ();
		tipsVictoryAllStr.text=GameMgr.Instance.GetLanguage("bottleGetScore");
		tipsVictoryNowkillEnemyNumValue = viewRoot.transform.Find ("DialogView/nowkillEnemyNumValue").GetComponent<Text> ();

		// The score title and value are hidden by default and turned on only by the result
		// branches of ShowTip.
		tipsVictoryAllStr.gameObject.SetActive (false);
		tipsVictoryNowkillEnemyNumValue.gameObject.SetActive (false);

		// Registered last so the mediator only sees a view whose fields are all populated.
		ThisMediator = new Battle_ShootPracticeMediator("SHOOT_PRACTICE_MEDIATOR",this);
		Facadex.Instance.RegisterMediator (ThisMediator);
	}

	/// <summary>
	/// Opens the dialog as an exit confirmation. It scales from the current size to 1.2 in 0.25s
	/// and then down to 1 in 0.15s. That is 0.4s in total before the buttons are re-enabled, so
	/// taps during the pop-in do nothing.
	/// </summary>
	public void ShowBack(){
		isShowBack = true;

		tipsVictoryAllStr.gameObject.SetActive (false);
		tipsVictoryNowkillEnemyNumValue.gameObject.SetActive (false);

		diaLogView.gameObject.SetActive(true);
		diaLogViewLayer.SetActive(true);
		dialogTittle.gameObject.SetActive(true);
		dialogContent.gameObject.SetActive (true);

		diaLogView.transform.DOScale(normalScale*1.2f,0.25f).SetEase(Ease.Linear).OnComplete(()=>{
			diaLogView.transform.DOScale(normalScale,0.15f).SetEase(Ease.Linear).OnComplete(()=>{

				// GetComponentsInChildren skips inactive objects by default, so only buttons whose
				// parents are currently shown get enabled.
				for(int i=0;i<diaLogView.GetComponentsInChildren<Button>().Length;i++){
					diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
				}
			});
		});
	}
	/// <summary>
	/// Buttons are disabled before the animation so nothing can be pressed while the dialog
	/// shrinks. It grows to 1.2 in 0.15s, then shrinks to zero in 0.25s. Only at that point are the
	/// flag cleared and the dialog objects deactivated.
	/// </summary>
	public void Hideback(){
		for(int i=0;i<diaLogView.GetComponentsInChildren<Button>().Length;i++){
			diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
		}
		diaLogView.transform.DOScale(normalScale*1.2f,0.15f).SetEase(Ease.Linear).OnComplete(()=>{
			diaLogView.transform.DOScale(Vector3.zero,0.25f).SetEase(Ease.Linear).OnComplete(()=>{
				isShowBack = false;
				diaLogView.gameObject.SetActive(false);
				diaLogViewLayer.SetActive(false);
				dialogTittle.gameObject.SetActive(false);
				dialogContent.gameObject.SetActive (false);
				tipsVictoryAllStr.gameObject.SetActive (false);
				tipsVictoryNowkillEnemyNumValue.gameObject.SetActive (false);
			});
		});
	}
	//打开完成页面
	public void ShowTips(BOTips tipType){
		GameMgr.Instance.StartCoroutine (ShowTip (tipType));
	}
	private IEnumerator ShowTip(BOTips tipType){
		// Waiting one frame lets the current frame finish before the dialog contents are swapped.
		yield return null;
		switch(tipType){
		case BOTips.FAIL:

			// canTrigger is set before the early exit below, so it is reset even when the result
			// panel is not shown.
			ExternalConnectionScripts.Instance.canTrigger = true;
			Debug.Log("失败");
			// If the dialog is already open for something other than the exit confirmation, a
			// result is already showing and this call ends. If the confirmation is open, the
			// result panel replaces it in place.
			if(!isShowBack&&(diaLogView.gameObject.activeSelf||diaLogView.gameObject.activeSelf)){
				yield break;
			}
			isShowBack = false;

			//关闭冗余显示
			dialogContent.gameObject.SetActive (false);
			dialogContent.text = GameMgr.Instance.GetLanguage ("defeatedContent");//失败提示
			dialogTittle.gameObject.SetActive (false);//标题隐藏

			// Only the defeat OK button stays visible; the other three button groups are hidden,
			// so the later enabling loop only reaches defBtn.
			confirmBtn.transform.parent.gameObject.SetActive (false);//确定
			cancelBtn.transform.parent.gameObject.SetActive (false);//取消
			defBtn.transform.parent.gameObject.SetActive (true);//OK
			vicBtn.transform.parent.gameObject.SetActive (false);

			dialogVicObj.SetActive (false);//胜利结束界面
			dialogDefObj.SetActive (true);//失败结束界面
			dialogVicDefObj.gameObject.SetActive (true);
			tipsVictoryTextImg.gameObject.SetActive(false);//胜利提示语
			tipsVictoryAllStr.gameObject.SetActive (true);//胜利返回提示语
			tipsVictoryNowkillEnemyNumValue.gameObject.SetActive (true);

			// A language value of 1 picks the English-suffixed defeat sprite; any other value
			// picks the default one.
			if (GameMgr.Instance.GetLanguageInt () == 1) {//中英区分
				tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite> ("KO_DEFEATETEXTIMG_ENGLISH");
			} else {
				tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite> ("KO_DEFEATETEXTIMG");
			}

			// SetNativeSize resizes the image to the new sprite's pixel size, since the two
			// language sprites can differ in size.
			tipsDefeatedTextImg.SetNativeSize ();
			tipsDefeatedTextImg.gameObject.SetActive(true);

			diaLogViewLayer.SetActive(true);
			diaLogView.gameObject.SetActive(true);
			// DOKill stops any running tweens on the dialog, such as an unfinished Hideback, whose
			// completion callback would otherwise deactivate the dialog after this one opens it.
			diaLogView.transform.DOKill ();
			diaLogView.transform.DOScale(normalScale*1.2f,0.25f).SetEase(Ease.Linear).OnComplete(()=>{
				diaLogView.transform.DOScale(normalScale,0.15f).SetEase(Ease.Linear).OnComplete(()=>{
					
					for(int i=0;i<diaLogView.GetComponentsInChildren<Button>().Length;i++){
						diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
					}
				});
			});

			break;
		// The victory path mirrors the defeat path, but with the victory root, the vicBtn button
		// group and a victory title sprite.
		case BOTips.VICTORY:
			ExternalConnectionScripts.Instance.canTrigger = true;
			Debug.Log("胜利");
			if(!isShowBack&&(diaLogView.gameObject.activeSelf||diaLogView.gameObject.activeSelf)){
				yield break;
			}
			isShowBack = false;

			dialogTittle.gameObject.SetActive(false);

			confirmBtn.transform.parent.gameObject.SetActive (false);//确定
			cancelBtn.transform.parent.gameObject.SetActive (false);//取消
			defBtn.transform.parent.gameObject.SetActive (false);//OK
			vicBtn.transform.parent.gameObject.SetActive (true);//OK

			tipsVictoryAllStr.gameObject.SetActive (true);//胜利获得的分数
			tipsVictoryNowkillEnemyNumValue.gameObject.SetActive (true);


			dialogVicObj.SetActive (true);//胜利结束界面
			dialogDefObj.SetActive (false);//失败结束界面
			dialogVicDefObj.gameObject.SetActive (true);


			//胜利提示语
			if(GameMgr.Instance.GetLanguageInt()==GameMgr.EN){
				dialogContent.gameObject.SetActive (false);
				tipsVictoryTextImg.sprite= FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG_ENGLISH");
				if (_proxy.IsTAS) {
					dialogContent.text = GameMgr.Instance.GetLanguage ("clearContent");//清理完成提示
					tipsVictoryTextImg.sprite= FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
				} else {
					dialogContent.text = GameMgr.Instance.GetLanguage ("victoryContent");//胜利提示
				}
			}else{
				dialogContent.gameObject.SetActive (false);
				tipsVictoryTextImg.sprite= FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG");
				if (_proxy.IsTAS) {
					dialogContent.text = GameMgr.Instance.GetLanguage ("clearContent");//清理完成提示
					tipsVictoryTextImg.sprite= FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
				} else {
					dialogContent.text = GameMgr.Instance.GetLanguage ("victoryContent");//胜利提示
				}
			}
			// After the sprite is settled, the image is resized and the dialog pops in with the
			// same 0.4s two-step scale, re-enabling the visible buttons at the end.
			tipsVictoryTextImg.SetNativeSize ();
			tipsVictoryTextImg.gameObject.SetActive(true);
			diaLogViewLayer.SetActive(true);
			diaLogView.gameObject.SetActive(true);
			diaLogView.transform.DOKill ();
			diaLogView.transform.DOScale(normalScale*1.2f,0.25f).SetEase(Ease.Linear).OnComplete(()=>{
				diaLogView.transform.DOScale(normalScale,0.15f).SetEase(Ease.Linear).OnComplete(()=>{

					for(int i=0;i<diaLogView.GetComponentsInChildren<Button>().Length;i++){
						diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
					}
				});
			});
			break;
		}
	}


	#region 生命周期函数的控制区域
	//生命周期函数-Update
	public override void Update ()
	{
		// Adds no per-frame work of its own beyond the base view's update.
		base.Update ();
	}
	#endregion
}
