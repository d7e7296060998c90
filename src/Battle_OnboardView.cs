/*
 * Drives the onboard battle HUD. OnRegister names the prefab and fetches the OB proxy, and OnInit
 * finds every widget under the view root, localizes labels, and hides the dialog and enemy HP bar.
 * OnInit then registers the battle mediator, which drives the view through its properties and
 * methods. Update turns the minimap sweep against the AR camera's yaw each frame. One shared
 * dialog serves both the exit confirmation (ShowBack/Hideback) and the victory or defeat result
 * (ShowTips); the two are switched by toggling which children are active and animated by scaling.
 * Enemy HP is shown briefly after each hit and then fades out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class Battle_OnboardView : UIView {

	private Text gameLevelText;
	/// <summary>
	/// Reads and writes the level as the label's text, so reading throws a FormatException if the
	/// label holds non-numeric text.
	/// </summary>
	public int GameLevelText {
		get { return Convert.ToInt32(gameLevelText.text); }
		set { gameLevelText.text = value.ToString(); }
	}

	private Image enemyHPImage;

	public Image EnemyHpImage {
		get { return enemyHPImage; }
		set { enemyHPImage = value; }
	}

	private Image enemyHPBG;

	public Image EnemyHpbg {
		get { return enemyHPBG; }
		set { enemyHPBG = value; }
	}
	private Image weaponImage;

	public Image WeaponImage {
		get { return weaponImage; }
		set { weaponImage = value; }
	}
	private Text currectBulleText;

	/// <summary>
	/// Same text-backed integer pattern as GameLevelText.
	/// </summary>
	public int CurrectBulleText {
		get { return Convert.ToInt32(currectBulleText.text); }
		set { currectBulleText.text = value.ToString(); }
	}
	private Text totalBulleText;
	public int TotalBulleText {
		get { return Convert.ToInt32(totalBulleText.text); }
		set { totalBulleText.text = value.ToString(); }
	}
	private Image playerHpImage;

	public Image PlayerHpImage {
		get { return playerHpImage; }
		set { playerHpImage = value; }
	}
	private Button shootButton;

	public Button ShootButton {
		get { return shootButton; }
		set { shootButton = value; }
	}
	private Button changeGunButton;

	public Button ChangeGunButton {
		get { return changeGunButton; }
		set { changeGunButton = value; }
	}
	private Button backHallButton;

	public Button BackHallButton {
		get { return backHallButton; }
		set { backHallButton = value; }
	}

	/// <summary>
	/// FireTarget and MiniMap are read-only and are found by path in OnInit.
	/// </summary>
	private Transform fireTarget;
	public Transform FireTarget {
		get { return fireTarget; }
	}

	private ParticleSystem muzzleFlash;

	public ParticleSystem MuzzleFlash {
		get { return muzzleFlash; }
		set { muzzleFlash = value; }
	}

	private Transform firePoint;
	public Transform FirePoint {
		get { return firePoint; }
		set { firePoint = value; }
	}



	private Transform miniMap;
	public Transform MiniMap {
		get { return miniMap; }
	}

	/// <summary>
	/// miniMapEul holds the sweep's starting rotation captured in OnInit; Update keeps its x and y
	/// and only replaces z.
	/// </summary>
	private Vector3 miniMapEul = Vector3.zero;
	private Vector3 miniMapTargetEul = Vector3.zero;

	private float rotateZ;

	private Text scoreText;

	public Text ScoreText {
		get { return scoreText; }
		set { scoreText = value; }
	}
	private Text maxScoreText;

	public Text MaxScoreText {
		get { return maxScoreText; }
		set { maxScoreText = value; }
	}

	/// <summary>
	/// Public, but overwritten in OnInit from the ONBOARDWEAPONICONS asset array.
	/// </summary>
	public Sprite[] weaponSprites;

	//颜色渐变
	private Color colorNormal = Color.white;

	//vector3缩放
	private Vector3 normalScale = Vector3.one;

	private Color colorAlpha = new Color(0, 0, 0, 0);

	private Text gameLevelTipText;
	private Text enemyTipText;
	private Text tipsVictoryAllStr;
	private Text tipsVictoryNowkillEnemyNumValue;
	private Transform diaLogView;
	/// <summary>
	/// diaLogViewLayer (StartLoad1) is shown and hidden together with the dialog.
	/// </summary>
	private GameObject diaLogViewLayer;
	private Button confirmBtn;
	// 大厅返回弹框的确定按键
	public Button ConfirmBtn {
		get { return confirmBtn; }
	}
	private Button cancelBtn;
	public Button CancelBtn {
		get { return cancelBtn; }
	}
	//胜利失败胜利按键
	private Button vicBtn;
	//胜利失败胜利按键
	private Button defBtn;
	public Button DefBtn {
		get { return defBtn; }
		set { defBtn = value; }
	}
	public Button VicBtn {
		get { return vicBtn; }
		set { vicBtn = value; }
	}
	private Text dialogTittle;
	private Text dialogContent;
	private Text btnConfirm;
	private Text btnCanel;
	private Transform dialogVicDefObj;
	private GameObject dialogVicObj;
	private GameObject dialogDefObj;
	private Image tipsVictoryTextImg;
	public Image TipsVictoryTextImg {
		get { return tipsVictoryTextImg; }
		set { tipsVictoryTextImg = value; }
	}
	private Image tipsDefeatedTextImg;
	public Image TipsDefeatedTextImg {
		get { return tipsDefeatedTextImg; }
		set { tipsDefeatedTextImg = value; }
	}

	public int TipsVictoryNowkillEnemyNumValue {
		get { return Convert.ToInt32(tipsVictoryNowkillEnemyNumValue.text); }
		set { tipsVictoryNowkillEnemyNumValue.text = value.ToString(); }
	}
	/// <summary>
	/// True while the exit-confirmation dialog is open; it lets a victory or defeat result replace
	/// that dialog instead of being dropped by ShowTip's already-open check.
	/// </summary>
	private bool isShowBack;

	public override void OnInit() {
		base.OnInit();

		// Children are resolved by name or path under viewRoot, so these strings must match the
		// OnboardView prefab hierarchy.
		gameLevelText = TransformHelper.GetChild(viewRoot.transform, "GameLevel_Text").GetComponent<Text>();
		enemyHPImage = TransformHelper.GetChild(viewRoot.transform, "EnremyHP_Image").GetComponent<Image>();

		enemyTipText = TransformHelper.GetChild(viewRoot.transform, "EnremyHP_ImageStr").GetComponent<Text>();
		// Label texts are set once here from GameMgr's language table by key.
		enemyTipText.text = GameMgr.Instance.GetLanguage("enemyName");

		enemyHPBG = viewRoot.transform.Find("EnemyHPBackground_Image").GetComponent<Image>();
		weaponImage = TransformHelper.GetChild(viewRoot.transform, "weapon_Image").GetComponent<Image>();
		currectBulleText = TransformHelper.GetChild(viewRoot.transform, "CurrentBullet_Text").GetComponent<Text>();
		totalBulleText = TransformHelper.GetChild(viewRoot.transform, "TotalBullet_Text").GetComponent<Text>();
		playerHpImage = TransformHelper.GetChild(viewRoot.transform, "PlayerHP_Image").GetComponent<Image>();
		shootButton = viewRoot.transform.Find("Shoot_Button").GetComponent<Button>();
		changeGunButton = viewRoot.transform.Find("ChangeGun_Button").GetComponent<Button>();
		backHallButton = viewRoot.transform.Find("BackHall_Button").GetComponent<Button>();
		fireTarget = viewRoot.transform.Find("FirePoint");
		firePoint = viewRoot.transform.Find("MuzzleFlash/Smoke/Point");
		weaponSprites = FilesManager.Instance.GetFile<Sprite[]>("ONBOARDWEAPONICONS");

		scoreText = TransformHelper.GetChild(viewRoot.transform, "CurrentScore_Text").GetComponent<Text>();
		maxScoreText = TransformHelper.GetChild(viewRoot.transform, "MaxScore_Text").GetComponent<Text>();

		// MiniMap/Saomiao is the rotating sweep; its initial rotation is saved before Update
		// starts overwriting it.
		miniMap = viewRoot.transform.Find("MiniMap/Saomiao");
		miniMapEul = miniMap.localEulerAngles;

		gameLevelTipText = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text_Tip").GetComponent<Text>();
		gameLevelTipText.text = GameMgr.Instance.GetLanguage("bottleTitleLeftStr");

		// The enemy HP bar stays hidden until ShowEnemyHp is called.
		enemyHPBG.gameObject.SetActive(false);
		enemyHPImage.gameObject.SetActive(false);

		// Shoot and change-gun buttons follow the external test-mode flag.
		shootButton.gameObject.SetActive(ExternalConnectionScripts.Instance.isTestModel);
		changeGunButton.gameObject.SetActive(ExternalConnectionScripts.Instance.isTestModel);
		Debug.Log(ExternalConnectionScripts.Instance.isTestModel);

		changeGunButton.gameObject.SetActive(true);
		diaLogView = viewRoot.transform.Find("DialogView");
		diaLogViewLayer = viewRoot.transform.Find("StartLoad1").gameObject;
		// The dialog starts at zero scale, so it is invisible until ShowBack or ShowTip animates
		// it up; Hideback returns it to zero.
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
		// The tipsVictory title and value labels appear only in the victory or defeat dialog, so
		// they start hidden.
		tipsVictoryAllStr.gameObject.SetActive(false);
		tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(false);

		// Registered after all widget fields are assigned, so the mediator sees a fully wired
		// view; Battle_OBMgr.OnDestroy removes this name and MissileButtle looks it up.
		ThisMediator = new Battle_OBMediator("BATTLE_OB_MEDIATOR", this);
		Facadex.Instance.RegisterMediator(ThisMediator);

	}

	/// <summary>
	/// Opens the dialog as an exit confirmation: shows title, content and confirm/cancel, hides the
	/// result parts, then pops it to 1.2x over 0.25s and settles it to 1x over 0.15s.
	/// </summary>
	public void ShowBack() {
		isShowBack = true;
		tipsVictoryAllStr.gameObject.SetActive(false);
		tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(false);
		diaLogView.gameObject.SetActive(true);
		diaLogViewLayer.SetActive(true);
		dialogTittle.gameObject.SetActive(true);
		dialogContent.gameObject.SetActive(true);
		dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
		confirmBtn.transform.parent.gameObject.SetActive(true);
		cancelBtn.transform.parent.gameObject.SetActive(true);
		defBtn.transform.parent.gameObject.SetActive(false);
		vicBtn.transform.parent.gameObject.SetActive(false);
		dialogVicDefObj.gameObject.SetActive(false);
		diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.OutCubic).OnComplete(() => {
			diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.OutCubic).OnComplete(() => {
				// Buttons are re-enabled only after the pop finishes, undoing Hideback's disable
				// so clicks are not taken mid-animation.
				for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++) {
					diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
				}
			});
		});
	}
	/// <summary>
	/// Closes the dialog: buttons are disabled at once, the panel grows to 1.2x over 0.15s and then
	/// shrinks to zero over 0.25s. Only then are the panel, layer and labels deactivated and
	/// isShowBack cleared.
	/// </summary>
	public void Hideback() {
		for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++) {
			diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
		}
		diaLogView.transform.DOScale(normalScale * 1.2f, 0.15f).SetEase(Ease.OutCubic).OnComplete(() => {
			diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.OutCubic).OnComplete(() => {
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
	public override void Update() {
		base.Update();

		// The minimap sweep counter-rotates with the AR camera's yaw: a camera y of 30 degrees
		// gives the sweep z = -30.
		rotateZ = UIManager.Instance.ARCamera.transform.localEulerAngles.y;
		miniMapTargetEul = new Vector3(miniMapEul.x, miniMapEul.y, 0 - rotateZ);
		miniMap.transform.localEulerAngles = miniMapTargetEul;


	}

	public override void OnRegister(UIViewType viewType, UIType uiType) {
		base.OnRegister(viewType, uiType);

		// Stores the prefab the view is built from; _proxy, fetched here, is where ShowTip reads
		// IsTAS.
		viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/Onboard/OnboardView");

		_proxy = Facadex.Instance.RetrieveProxy("OB_PROXY") as OBProxy;
	}

	private OBProxy _proxy;
	//显示提示，可能的结束，是后退过来的就不会显示
	public void ShowTips(OBTips tipType) {
		// The coroutine runs on GameMgr, and ShowTip waits one frame before acting.
		GameMgr.Instance.StartCoroutine(ShowTip(tipType));

	}
	IEnumerator ShowTip(OBTips tipType) {
		yield return null;
		switch (tipType) {
			case OBTips.FAIL:
				// canTrigger is set before the guard below, so it becomes true even when the tip
				// is skipped.
				ExternalConnectionScripts.Instance.canTrigger = true;
				Debug.Log("失败");
				// If a dialog is already visible and it is not the exit confirmation, this tip is
				// dropped; an open exit confirmation is replaced by the result.
				if (!isShowBack) {
					if (diaLogView.gameObject.activeSelf || diaLogView.gameObject.activeSelf) {
						yield break;
					}
				}
				isShowBack = false;
				// Killing the dialog's scale tweens stops a pending Hideback or pop without
				// running its callbacks, so they cannot deactivate or re-scale the result dialog.
				diaLogView.transform.DOKill();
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
				// The defeat image depends on language: English uses the _ENGLISH asset and any
				// other language uses the default one; SetNativeSize then resizes the Image to
				// that sprite.
				if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN) {
					tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG_ENGLISH");
				} else {
					tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG");
				}
				tipsDefeatedTextImg.SetNativeSize();
				diaLogViewLayer.SetActive(true);
				diaLogView.gameObject.SetActive(true);

				// Same pop-in as ShowBack; buttons become clickable only when it ends.
				diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.OutCubic).OnComplete(() => {
					diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.OutCubic).OnComplete(() => {
						for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++) {
							diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
						}
					});
				});
				break;
			case OBTips.VICTORY:
				ExternalConnectionScripts.Instance.canTrigger = true;
				// Same drop rule as the FAIL case.
				if (!isShowBack) {
					if (diaLogView.gameObject.activeSelf || diaLogView.gameObject.activeSelf) {
						yield break;
					}
				}
				isShowBack = false;
				diaLogView.transform.DOKill();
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
				// The dialogContent text is set but the label stays hidden, so the image shows the
				// result; when the proxy's IsTAS is true, the clear sprite replaces the victory
				// sprite in either language.
				if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN) {
					dialogContent.gameObject.SetActive(false);
					tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG_ENGLISH");
					if (_proxy.IsTAS) {
						dialogContent.text = GameMgr.Instance.GetLanguage("clearContent");
						tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
					} else {
						dialogContent.text = GameMgr.Instance.GetLanguage("victoryContent");
					}
				} else {
					dialogContent.gameObject.SetActive(false);
					tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG");
					if (_proxy.IsTAS) {
						dialogContent.text = GameMgr.Instance.GetLanguage("clearContent");
						tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
					} else {
						dialogContent.text = GameMgr.Instance.GetLanguage("victoryContent");
					}

				}
				tipsVictoryTextImg.SetNativeSize();
				diaLogViewLayer.SetActive(true);
				diaLogView.gameObject.SetActive(true);

				diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.OutCubic).OnComplete(() => {
					diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.OutCubic).OnComplete(() => {
						for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++) {
							diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
						}
					});
				});
				break;
		}
		yield break;
	}
	/// <summary>
	/// Last HP fraction shown; starts full at 1.
	/// </summary>
	float _enemyPlaneCurrentHp = 1f;
	//显示敌机血量
	public void ShowEnemyHp(float enemyHp) {
		_enemyPlaneCurrentHp = enemyHp;
		// Killing running fades restarts the 2-second fade on every hit, and colours are reset to
		// opaque white because a previous fade may have left them partly transparent.
		enemyHPImage.DOKill();
		enemyHPBG.DOKill();
		enemyHPBG.gameObject.SetActive(true);
		enemyHPImage.gameObject.SetActive(true);
		enemyHPBG.color = Color.white;
		enemyHPImage.color = Color.white;
		enemyHPImage.fillAmount = _enemyPlaneCurrentHp;

		// Bar and background both fade alpha to 0 over 2 seconds and then deactivate, so the bar
		// shows only briefly after each hit.
		enemyHPImage.DOFade(0f, 2f).OnComplete(() => {
			enemyHPImage.gameObject.SetActive(false);
		});
		enemyHPBG.DOFade(0f, 2f).OnComplete(() => {
			enemyHPBG.gameObject.SetActive(false);
		});
	}
}
