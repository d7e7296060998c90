/*
 * Builds and drives the color-master battle screen. OnRegister picks the prefab and the proxy.
 * OnInit looks up every widget under viewRoot, hides the dialog, tip, mask and photo, and
 * registers the mediator, which is handed this view. Public getters expose buttons and transforms
 * to callers, while the Show methods play DOTween animations for the guide panel, progress bar,
 * photo capture, hit tips and the dialog. The dialog is shared: ShowBack and Hideback scale it
 * open and shut, and ShowTips reuses ShowBack to turn it into a victory or defeat panel, passing
 * work to run after opening through showBackCallback.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Battle_ColorMasterView : UIView {

	private Button backBtn;
	public Button BackBtn {
		get {
			return backBtn;
		}
		set {
			backBtn = value;
		}
	}
	private Text levelText;
	/// <summary>
	/// Reading parses the label text, so it throws if the label holds anything but an integer.
	/// </summary>
	public int LevelText {
		set {
			levelText.text = value.ToString();
		}
		get {
			return Convert.ToInt32(levelText.text);
		}
	}
	private GameObject tipsWarning;
	private float rotateZ;
	private Image tipsVictoryDefeatedTextImg;
	public Image TipsVictoryDefeatedTextImg {
		get {
			return tipsVictoryDefeatedTextImg;
		}
		set {
			tipsVictoryDefeatedTextImg = value;
		}
	}
	private Text tipsDefeatedTextStr;
	private Text tipsVictoryAllStr;
	private Text tipsVictoryHistoryStr;

	private Button mTrigger;
	public Button Trigger {
		get {
			return mTrigger;
		}
	}

	private Transform diaLogView;
	private Button confirmBtn;
	public Button ConfirmBtn {
		get {
			return confirmBtn;
		}
	}
	private Button cancelBtn;
	public Button CancelBtn {
		get {
			return cancelBtn;
		}
	}
	private Button nextBtn;
	public Button NextBtn {
		get {
			return nextBtn;
		}
	}

	private Text dialogTittle;
	private Text dialogContent;

	private Text getScore;
	public Text GetScore {
		get {
			return getScore;
		}
		set {
			getScore = value;
		}
	}

	private Transform returnView;
	public Transform ReturnView {
		get {
			return returnView;
		}
		set {
			returnView = value;
		}
	}

	private Transform guild;
	public Transform Guild {
		get {
			return guild;
		}
		set {
			guild = value;
		}
	}

	private Transform guildImages;
	public Transform GuildImages {
		get {
			return guildImages;
		}
		set {
			guildImages = value;
		}
	}

	private Image progress;
	public Image Progress {
		get {
			return progress;
		}
		set {
			progress = value;
		}
	}

	private RawImage dollFrontImg;
	public RawImage DollFrontImg {
		get {
			return dollFrontImg;
		}
	}
	private RawImage dollBackImg;
	public RawImage DollBackImg {
		get {
			return dollBackImg;
		}
	}  
	private RawImage captureTexture;

	private Button cameraBtn;
	public Button CameraBtn {
		get {
			return cameraBtn;
		}
	}

	private Transform colorBoardInner;
	public Transform ColorBoardInner {
		get {
			return colorBoardInner;
		}
	}
	private Transform pickColorPoint;
	public Transform PickColorPoint {
		get {
			return pickColorPoint;
		}
	}

	private Transform colorBolcks;
	public Transform ColorBolcks {
		get {
			return colorBolcks;
		}
	}
	private Transform colorBolcks1;
	private GameObject mRocker;
	public GameObject MRocker {
		get {
			return mRocker;
		}
		set {
			mRocker = value;
		}
	}

	private ColorMasterProxy _proxy;

	/// <summary>
	/// Start position cached in OnInit; each capture animation resets to it because the previous
	/// one ends at the camera button.
	/// </summary>
	private Vector3 captureTexturePos;

	private Transform mask;

	private Image topLeft;
	private Image topRight;

	private Transform tip;

	/// <summary>
	/// Runs before OnInit. The as cast leaves _proxy null if the proxy is missing or of another
	/// type, and the victory branch of ShowTips reads it.
	/// </summary>
	public override void OnRegister(UIViewType viewType, UIType type) {
		base.OnRegister(viewType, type);
		viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/ColorMaster/Battle_ColorMasterView");
		_proxy = Facadex.Instance.RetrieveProxy("COLORMASTER_PROXY") as ColorMasterProxy;
	}
	/// <summary>
	/// Each Find path must exist in the prefab, otherwise the GetComponent call or later use
	/// throws; the fields stay null until this has run.
	/// </summary>
	public override void OnInit() {
		base.OnInit();
		backBtn = viewRoot.transform.Find("Back").GetComponent<Button>();
		mTrigger = viewRoot.transform.Find("SkillButton/Trigger/Trigger").GetComponent<Button>();
		levelText = viewRoot.transform.Find("Level/TextNum").GetComponent<Text>();

		diaLogView = viewRoot.transform.Find("DialogView");
		// The dialog rests at zero scale; ShowBack grows it to full size and Hideback shrinks it
		// back.
		diaLogView.localScale = Vector3.zero;
		confirmBtn = diaLogView.Find("ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
		cancelBtn = diaLogView.Find("CancelBtnIma/CancelBtn").GetComponent<Button>();
		nextBtn = diaLogView.Find("BackOrConfirmBtn").GetComponent<Button>();
		// The next button appears only in the victory or defeat panel set up by ShowTips.
		nextBtn.gameObject.SetActive(false);
		dialogTittle = diaLogView.Find("TitleTxt").GetComponent<Text>();
		dialogContent = diaLogView.Find("ContentTxt").GetComponent<Text>();
		dialogTittle.text = GameMgr.Instance.GetLanguage("title");
		dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
		diaLogView.gameObject.SetActive(false);

		tipsVictoryDefeatedTextImg = diaLogView.Find("VictoryOrDefeate/Image").GetComponent<Image>();
		tipsVictoryDefeatedTextImg.gameObject.SetActive(false);

		guild = viewRoot.transform.Find("guild");
		guildImages = guild.Find("GuildImage");
		tip = viewRoot.transform.Find("Tip");
		tip.gameObject.SetActive(false);

		dollFrontImg = viewRoot.transform.Find("DollImageFront").GetComponent<RawImage>();
		dollBackImg = viewRoot.transform.Find("DollImageBack").GetComponent<RawImage>();
		captureTexture = viewRoot.transform.Find("ShowCaptureTexture").GetComponent<RawImage>();
		captureTexturePos = captureTexture.transform.position;
		captureTexture.gameObject.SetActive(false);

		cameraBtn = viewRoot.transform.Find("Camera/Image").GetComponent<Button>();
		
		colorBoardInner = viewRoot.transform.Find("ColorBoard/InnerCircle");
        colorBolcks = colorBoardInner.Find("ColorBolcks");
		pickColorPoint = viewRoot.transform.Find("ColorBoard/PickColorPoint");

		mRocker = viewRoot.transform.Find("Joystick").GetChild(0).gameObject;

		topLeft = diaLogView.Find("topLeft").GetComponent<Image>();
		topRight = diaLogView.Find("topRight").GetComponent<Image>();
		topLeft.gameObject.SetActive(false);
		topRight.gameObject.SetActive(false);
		mask = viewRoot.transform.Find("Mask");
		mask.gameObject.SetActive(false);

		// Only English overrides the button labels; other languages keep the prefab text.
		if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN) {
			confirmBtn.transform.GetChild(0).GetComponent<Text>().text = GameMgr.Instance.GetLanguage("btnConfirmStr");
			cancelBtn.transform.GetChild(0).GetComponent<Text>().text = GameMgr.Instance.GetLanguage("btnCancelStr");
		}

		// Done after all lookups, so every field is filled before the mediator is registered.
		ThisMediator = new Battle_ColorMasterMediator("COLORMASTER_MEDIATOR", this);
		Facadex.Instance.RegisterMediator(ThisMediator);
	}
    /// <summary>
    /// My guild.
    /// </summary>
    /// <param name="index">Index.</param>
	public void ShowGuild(int index) {

		// Index 1 shows the first page and pops the panel in. A larger index swaps pages without
		// animating; for example, 3 shows child 2 with text key bearRunGuild2. Zero or less
		// shrinks the panel away.
		if (index > 0) {
			if (index > 1) {
				foreach (Transform item in guildImages) {
					item.gameObject.SetActive(false);
				}
				// Pages are hidden first so exactly one is visible.
				guildImages.GetChild(index - 1).gameObject.SetActive(true);
				string str = "bearRunGuild" + (index - 1).ToString();
				guild.Find("Text").GetComponent<Text>().text = GameMgr.Instance.GetLanguage(str);
			} else {
				guildImages.GetChild(0).gameObject.SetActive(true);
				guild.Find("Text").GetComponent<Text>().text = GameMgr.Instance.GetLanguage("bearRunGuild0");
				// The coroutine runs on GameMgr's host rather than on this view.
				GameMgr.Instance.StartCoroutine(IShowGuild(true));
			}
		} else {
			GameMgr.Instance.StartCoroutine(IShowGuild(false));
		}
	}

	public void SetProgress(float endValue) {
		// Killing the running fill tween keeps overlapping calls from fighting. OnInit never looks
		// up progress, so it must be assigned through Progress first.
		progress.DOKill();
		progress.DOFillAmount(endValue, 0.8f);
	}

	IEnumerator IShowGuild(bool isShow) {
		// A repeated show on an already visible panel is skipped, so Guild_OK is not sent again.
		if (guild.gameObject.activeSelf && isShow) {
			yield break;
		}
		guild.gameObject.SetActive(true);
		// Showing pops from half size to full; hiding shrinks from full to 0.1 and then
		// deactivates.
		guild.localScale = isShow ? Vector3.one * 0.5f : Vector3.one;
		float scalePara = isShow ? 1 : 0.1f;
		guild.DOScale(scalePara, 0.5f).SetEase(Ease.InOutBack).OnComplete(() => {
			// Sent on both show and hide once the tween ends.
			Facadex.Instance.SendNotification("Guild_OK");
			if (!isShow) {
				guild.gameObject.SetActive(false);
			}
		});

	}

	public void SetColorBoard(int index) {
		// Index 0 keeps the first block set and 1 the second; other values change nothing. Only
		// deactivation happens here, so calling with 0 and later with 1 leaves both sets hidden.
		if (index == 0) {
			colorBolcks = colorBoardInner.Find("ColorBolcks");
			colorBoardInner.Find("septalline2").gameObject.SetActive(false);
			colorBoardInner.Find("ColorBolcks2").gameObject.SetActive(false);
		} else if (index == 1) {
			colorBolcks = colorBoardInner.Find("ColorBolcks2");
			colorBoardInner.Find("septaline").gameObject.SetActive(false);
			colorBoardInner.Find("ColorBolcks").gameObject.SetActive(false);
		} 
	}

	/// <summary>
	/// 拍摄照片的显示和output的动画.
	/// </summary>
	public void ShowCaptureTexture(Texture2D _texture,UnityAction callBack) {
		captureTexture.gameObject.SetActive(true);
		captureTexture.texture = _texture;
		// Position, rotation and scale are reset because the last run left the image shrunk and
		// tilted at the camera button.
		captureTexture.transform.position = captureTexturePos;
		captureTexture.transform.localRotation = Quaternion.identity;
		captureTexture.transform.localScale = Vector3.one * 0.95f;
		// Three 0.7 s tweens run together: shrink with a bounce, tilt to -15 degrees, and fly to
		// the camera button.
		captureTexture.transform.DOScale(new Vector3(0.02f, 0.02f, 1f), 0.7f).SetEase(Ease.OutBounce);
		captureTexture.transform.DOLocalRotate(new Vector3(0, 0, -15), 0.7f, RotateMode.Fast);
		// Only the move tween's completion hides the photo, replays the camera button animation
		// and calls callBack, which must not be null.
		captureTexture.transform.DOMove(cameraBtn.transform.position, 0.7f).OnComplete(()=> { 
			captureTexture.gameObject.SetActive(false);
			cameraBtn.transform.GetComponent<DOTweenAnimation>().DORestart(true);
			callBack();
		
		}).SetEase(Ease.Linear);
	}

	public void ShowBack() {

		// Both button groups and the mask are shown; ShowTips hides the groups again right after
		// this call.
		diaLogView.gameObject.SetActive(true);
		confirmBtn.transform.parent.gameObject.SetActive(true);
		cancelBtn.transform.parent.gameObject.SetActive(true);
		mask.gameObject.SetActive(true);

		// Overshoots to 1.2 in 0.25 s, settles to 1 in 0.15 s, then runs the callback.
		diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(() => {
			diaLogView.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.Linear).OnComplete(()=> {
				if (showBackCallback != null) {
					showBackCallback();
				}
                // Re-enables the buttons Hideback disabled. GetComponentsInChildren skips inactive
                // objects, so buttons in hidden groups stay as they were.
                for(int i = 0;i<diaLogView.GetComponentsInChildren<Button>().Length;i++)
                {
                    diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                }
				Facadex.Instance.SendNotification("TRANSITION_OVER");
			});
		});
	}

	public void Hideback() {
        mask.gameObject.SetActive(false);
        // Buttons are disabled at once so clicks during the closing animation do nothing.
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
        {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }
        // Mirrors ShowBack: up to 1.2 in 0.15 s, down to zero in 0.25 s, then deactivated.
        // showBackCallback is left set, so the next ShowBack runs it again.
        diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.15f).SetEase(Ease.Linear).OnComplete(()=> {
			diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(() => {

				diaLogView.gameObject.SetActive(false);
				confirmBtn.transform.parent.gameObject.SetActive(false);
				cancelBtn.transform.parent.gameObject.SetActive(false);
			});
		});
	}

	public void ShowTip(bool isGreat) {
		// Stops a running scale tween so a new hit restarts the tip from 0.8 scale.
		tip.DOKill();
		tip.localScale = new Vector3(0.8f, 0.8f, 1f);
		// These color assignments also restore full alpha, which the fade below lowers to 0.7.
		tip.GetChild(0).GetComponent<Text>().color = Color.white;

		if (isGreat) {
			FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("CORRECT_HIT"));
			tip.GetChild(0).GetComponent<Text>().text = GameMgr.instance.GetLanguage("tipGreat");
			tip.GetChild(0).GetComponent<Text>().color = Color.yellow;
		} else {
			FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("ERROR_PRACTICE_HIT"));
			tip.GetChild(0).GetComponent<Text>().text = GameMgr.instance.GetLanguage("tipError");
			tip.GetChild(0).GetComponent<Text>().color = Color.red;
		}
		tip.gameObject.SetActive(true);

		// Grows to full size in 0.5 s, then grows to 1.2 while fading to 0.7 alpha over 0.3 s, and
		// hides.
		tip.DOScale(Vector3.one, 0.5f).OnComplete(() => {
			tip.DOScale(new Vector3(1.2f, 1.2f, 1f), 0.3f);
			tip.GetChild(0).GetComponent<Text>().DOFade(0.7f, 0.3f).OnComplete(() => {
				tip.gameObject.SetActive(false);
			});
		});
	}

	//默认显示与否
	public void ShowAll(bool isShow) {
		// Touches every direct child, so ShowAll(true) also reveals the dialog, tip, mask and
		// photo that OnInit hid.
		foreach (Transform item in viewRoot.transform) {
			item.gameObject.SetActive(isShow);
		}
	}

	

	/// <summary>
	/// Set by ShowTips and run by ShowBack when its opening finishes.
	/// </summary>
	UnityAction showBackCallback;
    /// <summary>
    /// 显示对应的1号对话框.
    /// </summary>
	public void ShowTips(CommonTips tipType) {
		// Cancels any open or close tween still running before opening again.
		diaLogView.transform.DOKill();
		ShowBack();
		// Leaves only the next button: the confirm and cancel groups that ShowBack just activated
		// are hidden again.
		cancelBtn.transform.parent.gameObject.SetActive(false);
		confirmBtn.transform.parent.gameObject.SetActive(false);
		dialogTittle.gameObject.SetActive(false);
		mask.gameObject.SetActive(true);
		nextBtn.gameObject.SetActive(true);
		tipsVictoryDefeatedTextImg.gameObject.SetActive(true);
		topLeft.gameObject.SetActive(true);
		topRight.gameObject.SetActive(true);
		// Assigned after ShowBack is called but still in time, because ShowBack invokes it only
		// after its 0.4 s opening.
		showBackCallback = () => {
			ExternalConnectionScripts.Instance.canTrigger = true;
		};
		Sprite vdImg, nrImg;
		// Defeat always offers return. Victory offers next, unless IsTAS, which switches to the
		// clear image, clear text and return. Other tip types leave both sprites null.
		switch (tipType) {
			case CommonTips.DEFEATED:
				topLeft.sprite = FilesManager.Instance.GetFile<Sprite>("STRAIGHT_RIBBON_DEFEAT");
				topRight.sprite = FilesManager.Instance.GetFile<Sprite>("STRAIGHT_RIBBON_DEFEAT");

				if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN) {
					vdImg = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI_ENGLISH");
				} else {
					vdImg = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI");
				}
				FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_DEFEATED"));

				nrImg = FilesManager.Instance.GetFile<Sprite>("KO_RETURNIMG");
				dialogContent.text = GameMgr.Instance.GetLanguage("defeatedContent");
				break;
			case CommonTips.VICTORY:
				topLeft.sprite = FilesManager.Instance.GetFile<Sprite>("STRAIGHT_RIBBON_VICTORY");
				topRight.sprite = FilesManager.Instance.GetFile<Sprite>("STRAIGHT_RIBBON_VICTORY");
				if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN) {
					vdImg = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG_ENGLISH");
					if (_proxy.IsTAS) {
						vdImg = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
					}
				} else {
					vdImg = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG");
					if (_proxy.IsTAS) {
						vdImg = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
					}
				}
				FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("JUMPBIRD_STAR"));
				if (_proxy.IsTAS) {
					nrImg = FilesManager.Instance.GetFile<Sprite>("KO_RETURNIMG");
					dialogContent.text = GameMgr.Instance.GetLanguage("clearContent");
				} else {
					nrImg = FilesManager.Instance.GetFile<Sprite>("KO_NEXTIMG");
					dialogContent.text = GameMgr.Instance.GetLanguage("victoryContent");
				}
				break;
			default: vdImg = null; nrImg = null; break;
		}
		tipsVictoryDefeatedTextImg.sprite = vdImg;
		nextBtn.transform.Find("return").GetComponent<Image>().sprite = nrImg;
	}

	public override void OnRemove() {
		base.OnRemove();
		captureTexture.DOKill();
	}
}
