/*
 * Drives the ocean-fishing battle HUD. OnRegister loads the prefab and fetches the proxy. OnInit
 * then looks up every widget under viewRoot by child path, sets their starting hidden states and
 * localized captions, and registers a mediator that holds this view. OnInit must run before any
 * other method, because every widget field is null until it does. After that, the public show and
 * hide methods animate parts of the HUD with DOTween and report finished transitions through
 * facade notifications such as "Guild_OK" and "TRANSITION_OVER". One dialog panel, with its
 * buttons and the mask, serves both the exit prompt (ShowBack/Hideback) and the result screen
 * (ShowTips).
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using DG.Tweening;
using System;

public class Battle_OceanFishingView : UIView {

	/// <summary>
	/// 返回按钮
	/// </summary>
	private Button backBtn;
	public Button BackBtn {
		get {
			return backBtn;
		}
		set {
			backBtn = value;
		}
	}

	private GameObject tipsWarning;

	private float rotateZ;

	private Image tipsVictoryDefeatedTextImg;//KO图片
	private Text tipsDefeatedTextStr;//失败时显示文字
	private Text tipsVictoryAllStr;//通关时显示文字
	private Text tipsVictoryHistoryStr;//经过关卡时显示文字

	public Image TipsVictoryDefeatedTextImg
	{
		get
		{
			return tipsVictoryDefeatedTextImg;
		}

		set
		{
			tipsVictoryDefeatedTextImg = value;
		}
	}

	private Button mTrigger;
	public Button Trigger
	{
		get
		{
			return mTrigger;
		}
	}

	private Transform diaLogView;
	private Button confirmBtn;
	private Button cancelBtn;
	private Button nextBtn;
	private Text dialogTittle;
	private Text dialogContent;

	public Button ConfirmBtn
    {
		get
        {
			return confirmBtn;
        }
    }

	public Button CancelBtn
	{
		get
		{
			return cancelBtn;
		}
	}

	private Text targetGold;
	private Text curentGold;
	private Text targetGoldWord;
	private Text curentGoldWord;
	private Image progress;
	private Image radarPointer;
	private Image radarPoint;
	private Image timeProgress;

	public Image TimeProgress
	{
		get
		{
			return timeProgress;
		}

		set
		{
			timeProgress = value;
		}
	}

	/// <summary>
	/// The value is not stored anywhere; it is parsed from the label text. OnInit leaves the label
	/// empty, so reading it before the setter has run makes int.Parse throw.
	/// </summary>
	public int TargetGold
	{
		get
		{
			return int.Parse(targetGold.text);
		}
		set
		{
			targetGold.text = value.ToString();
		}
	}

	/// <summary>
	/// Like TargetGold, this is parsed from the label text, which is empty until the setter is
	/// first called.
	/// </summary>
	public int CurentGold
	{
		get
		{
			return  int.Parse(curentGold.text);
		}
		set
		{
			curentGold.text = value.ToString();
		}
	}

	public Image RadarPointer
	{
		get
		{
			return radarPointer;
		}
	}

	public Image RadarPoint
	{
		get
		{
			return radarPoint;
		}
	}

	private Transform returnView;
	public Transform ReturnView
	{
		get
		{
			return returnView;
		}

		set
		{
			returnView = value;
		}
	}

	private Transform guild;
	private Transform guildImages;
	private Text guildText;
	public Transform Guild
	{
		get
		{
			return guild;
		}

		set
		{
			guild = value;
		}
	}
	public Transform GuildImages
	{
		get
		{
			return guildImages;
		}

		set
		{
			guildImages = value;
		}
	}

	public Image Progress
	{
		get
		{
			return progress;
		}

		set
		{
			progress = value;
		}
	}

	private Image cdCircle;
	private Text cdTime;

	public Image CDCircle
	{
		get
		{
			return cdCircle;
		}
	}

	/// <summary>
	/// Reads and writes the countdown label's text directly; there is no separate backing value.
	/// </summary>
	public string CDTime
	{
		get
		{
			return cdTime.text;
		}

		set
		{
			cdTime.text = value;
		}
	}


	private OceanFishingProxy _proxy;
	private Transform mask;
	private Image bloodInsufficient;//血液不足的图片
	private Image playerHp;//玩家血量

	public Image PlayerHp
	{
		get
		{
			return playerHp;
		}

		set
		{
			playerHp = value;
		}
	}

	private Transform tip;//重击，恭喜图片Transform

	public Button NextBtn
	{
		get
		{
			return nextBtn;
		}
	}

	/// <summary>
	/// Assigned only in ShowTips and invoked when ShowBack's opening animation ends. It is never
	/// cleared, so later ShowBack calls run it too.
	/// </summary>
	UnityAction showBackCallback;
	/// <summary>
	/// Created once in OnInit and reused by delayToDo, so BossComing's pause is delayTime, 0.5 s.
	/// </summary>
	WaitForSeconds wait;
	const float delayTime = 0.5f;

	private Transform bossComingPar;
	private Image bossComing;
	private Text bossComingText;

	private Image goldUpdate;
	private Text goldUpdateText;

	public override void OnRegister (UIViewType viewType, UIType type)
	{
		base.OnRegister (viewType, type);

		viewRootCache = Resources.Load<GameObject> ("Prefab/UI/Battle/OceanFishing/Battle_OceanFishingView");
		_proxy = Facadex.Instance.RetrieveProxy ("OCEANFISHING_PROXY") as OceanFishingProxy;
	}

	public override void OnInit ()
	{
		base.OnInit ();
  
		backBtn = viewRoot.transform.Find ("Back").GetComponent<Button> ();
		mTrigger = viewRoot.transform.Find ("SkillButton/Trigger/Trigger").GetComponent<Button> ();

		diaLogView = viewRoot.transform.Find ("DialogView");

		// Starts at zero scale so that ShowBack's first tween grows the panel from nothing.
		diaLogView.localScale = Vector3.zero;

		confirmBtn = diaLogView.Find ("ConfirmBtnIma/ConfirmBtn").GetComponent<Button> ();
		cancelBtn = diaLogView.Find ("CancelBtnIma/CancelBtn").GetComponent<Button> ();
		nextBtn = diaLogView.Find ("BackOrConfirmBtn").GetComponent<Button> ();
		// Hidden here; only ShowTips turns the next button on.
		nextBtn.gameObject.SetActive (false);
		dialogTittle = diaLogView.Find ("TitleTxt").GetComponent<Text> ();
		dialogContent = diaLogView.Find ("ContentTxt").GetComponent<Text> ();

		playerHp = viewRoot.transform.Find ("PlayerHp/Hp").GetComponent<Image> ();
		bloodInsufficient = viewRoot.transform.Find ("Blood").GetComponent<Image> ();
		bloodInsufficient.gameObject.SetActive (false);

		dialogTittle.text = GameMgr.Instance.GetLanguage("title");
		dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");

		diaLogView.gameObject.SetActive (false);

		// The result image sits inside the dialog and stays hidden until ShowTips activates it.
		tipsVictoryDefeatedTextImg = diaLogView.Find("VictoryOrDefeate/Image").GetComponent<Image>(); ;

		tipsVictoryDefeatedTextImg.gameObject.SetActive(false);

		guild = viewRoot.transform.Find("guild");
		guildImages = guild.Find("GuildImage");
		guildText = guild.Find("text").GetComponent<Text>();

		targetGold = viewRoot.transform.Find ("Gold/TargetGold/score").GetComponent<Text> ();
		curentGold = viewRoot.transform.Find ("Gold/CurentGold/score").GetComponent<Text> ();
		// Both score labels stay empty until TargetGold or CurentGold is set.
		targetGold.text = string.Empty;
		curentGold.text = string.Empty;
		targetGoldWord = viewRoot.transform.Find ("Gold/TargetGold").GetComponent<Text> ();
		curentGoldWord = viewRoot.transform.Find ("Gold/CurentGold").GetComponent<Text> ();
		// Only English replaces the button and score captions; every other language keeps the text
		// already in the prefab.
		if (GameMgr.Instance.GetLanguageInt() == (int)Language_Type.ENGLISH)
        {
			confirmBtn.transform.GetChild(0).GetComponent<Text>().text = GameMgr.Instance.GetLanguage("btnConfirmStr");
			cancelBtn.transform.GetChild(0).GetComponent<Text>().text = GameMgr.Instance.GetLanguage("btnCancelStr");
			targetGoldWord.text = GameMgr.Instance.GetLanguage("blockGoalScoreNum");
			curentGoldWord.text = GameMgr.Instance.GetLanguage("blockNowScoreNum");
		}

		radarPoint = viewRoot.transform.Find ("Radar/point").GetComponent<Image> ();
		radarPointer = viewRoot.transform.Find ("Radar/forwardPointer").GetComponent<Image>();

		timeProgress = viewRoot.transform.Find("TimeClock/progress").GetComponent<Image>();
		// The clock starts full.
		TimeProgress.fillAmount = 1;

		cdCircle = viewRoot.transform.Find ("Center").GetComponent<Image>();
		cdTime = viewRoot.transform.Find ("Center/Time").GetComponent<Text>();

		tip = viewRoot.transform.Find("Tip");
		mask = viewRoot.transform.Find("Mask");
		mask.gameObject.SetActive(false);

		bossComingPar = viewRoot.transform.Find("Tip/BossComing");
		bossComing = viewRoot.transform.Find("Tip/BossComing/BossComing").GetComponent<Image>();
		bossComingText = viewRoot.transform.Find("Tip/BossComing/BossComingText").GetComponent<Text>();

		goldUpdate = viewRoot.transform.Find("Tip/GoldUpdate/GoldUpdate").GetComponent<Image>();
		goldUpdateText = viewRoot.transform.Find("Tip/GoldUpdate/GoldUpdateText").GetComponent<Text>();

		wait = new WaitForSeconds(delayTime);

		//初始化mediator
		ThisMediator = new Battle_OceanFishingMediator ("OCEANFISHING_MEDIATOR", this);
		// Created after every widget field is assigned, so the mediator receives a fully
		// initialised view.
		Facadex.Instance.RegisterMediator (ThisMediator);
	}

	/// <summary>
	/// index &lt;= 0 shrinks and hides the guide. index 1 shows child 0 with the
	/// "oceanFishingGuild" text and pops the guide in. A larger index crossfades to child index-1
	/// and the key "christmasGiftGuild" + (index-1); for example, index 3 shows child 2 with
	/// "christmasGiftGuild2".
	/// </summary>
	public void ShowGuild(int index)
	{
		if (index > 0)
		{
			if (index > 1)
			{
				// Each active image fades out, and its callback then brings in the target child
				// and sends Guild_OK true. If no image is active, the target is never shown and no
				// notification is sent.
				foreach (Transform item in guildImages)
				{
					if (item.gameObject.activeSelf)
					{
						item.GetComponent<Image>().DOFade(0, 0.3f).OnComplete(()=>
						{
							item.gameObject.SetActive(false);
							var itemA = guildImages.GetChild(index - 1);
							itemA.gameObject.SetActive(true);
							// Alpha is zeroed first so that the fade-in starts from fully
							// transparent.
							itemA.GetComponent<Image>().color = new Color(1,1,1,0);
							itemA.GetComponent<Image>().DOFade(1, 0.3f).OnComplete(()=>
							{
								Facadex.Instance.SendNotification("Guild_OK", true);
							});
						});
					}
				}

				// The text crossfade runs separately from the image crossfade and sends no
				// notification.
				guildText.DOFade(0, 0.3f).OnComplete(() =>
				{
					string textName = "christmasGiftGuild" + (index - 1).ToString();
					guildText.text = GameMgr.Instance.GetLanguage(textName);
					guildText.DOFade(1, 0.3f);
				});
				return;
			}

			guildImages.GetChild(0).gameObject.SetActive(true);
			guildText.text = GameMgr.Instance.GetLanguage("oceanFishingGuild");

			GameMgr.Instance.StartCoroutine(IShowGuild(true));
			return;
		}
		GameMgr.Instance.StartCoroutine(IShowGuild(false));
	}

	/// <summary>
	/// Kills any running fill tween so that overlapping calls do not fight, then animates to
	/// endValue over 0.8 s.
	/// </summary>
	public void SetProgress(float endValue)
	{
		progress.DOKill();
		progress.DOFillAmount(endValue, 0.8f);
	}

	/// <summary>
	/// A show request returns at once, with no Guild_OK, if the guide is already active. Showing
	/// grows the guide from 0.5 to 1; hiding shrinks it from 1 to 0.1 and then deactivates it.
	/// Either way, Guild_OK carries isShow once the tween ends.
	/// </summary>
	IEnumerator IShowGuild(bool isShow)
	{
		if (guild.gameObject.activeSelf && isShow)
		{
			yield break;
		}
		guild.gameObject.SetActive(true);
		guild.localScale = (isShow? Vector3.one * 0.5f : Vector3.one);
		float value = (isShow ? 1 : 0.1f);
		guild.DOScale(value, 0.5f).SetEase(Ease.InOutBack).OnComplete(() =>
		{
			if (!isShow)
			{
				Facadex.Instance.SendNotification("Guild_OK", false);
				guild.gameObject.SetActive(false);
				return;
			}
			Facadex.Instance.SendNotification("Guild_OK", true);
		});
	}

	/// <summary>
	/// Pops the dialog to 1.2 over 0.25 s and then settles it to 1 over 0.15 s. Only after it
	/// settles does it run the callback, re-enable the buttons and send TRANSITION_OVER, so buttons
	/// that Hideback disabled stay inert while the panel is opening.
	/// </summary>
	public void ShowBack()
	{
		diaLogView.gameObject.SetActive(true);
		confirmBtn.transform.parent.gameObject.SetActive(true);
		cancelBtn.transform.parent.gameObject.SetActive(true);
		mask.gameObject.SetActive(true);
		
		diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
		{
			diaLogView.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
			{
				if (showBackCallback != null)
				{
					showBackCallback();
				}
				// GetComponentsInChildren skips inactive objects by default, so buttons under
				// holders that ShowTips deactivated are not re-enabled here.
				for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
				{
					diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
				}
				Facadex.Instance.SendNotification("TRANSITION_OVER");
			});
		});
	}

	/// <summary>
	/// Buttons are disabled and the mask is removed at once. The panel then pops to 1.2 over 0.15
	/// s, shrinks to zero over 0.25 s, and is deactivated along with both button holders. The
	/// title, next button and result image that ShowTips changed are left as they are.
	/// </summary>
	public void Hideback()
	{
		mask.gameObject.SetActive(false);
		for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
		{
			diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
		}

		diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
		{
			diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
			{
				diaLogView.gameObject.SetActive(false);
				confirmBtn.transform.parent.gameObject.SetActive(false);
				cancelBtn.transform.parent.gameObject.SetActive(false);
			});
		});
	}

	/// <summary>
	/// Kills any running scale tween, then resets the scale to 0.8 and the text to opaque white,
	/// because the previous run left the text at 0.7 alpha. The tip grows to 1 over 0.5 s, then
	/// grows to 1.2 while the text fades to 0.7, and then it hides.
	/// </summary>
	public void ShowTip(bool isGreat)
	{
		tip.DOKill(false);
		tip.localScale = new Vector3(0.8f, 0.8f, 1f);
		tip.GetChild(0).GetComponent<Text>().color = Color.white;

		if (isGreat)
        {
			FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("CORRECT_HIT"));
			tip.GetChild(0).GetComponent<Text>().text = GameMgr.instance.GetLanguage("tipGreat");
			tip.GetChild(0).GetComponent<Text>().color = Color.yellow;
        }
        else
        {
			FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("ERROR_PRACTICE_HIT"));
			tip.GetChild(0).GetComponent<Text>().text = GameMgr.instance.GetLanguage("tipError");
			tip.GetChild(0).GetComponent<Text>().color = Color.red;
        }
		tip.gameObject.SetActive(true);
		tip.DOScale(Vector3.one, 0.5f).OnComplete(()=>
		{
			tip.DOScale(new Vector3(1.2f, 1.2f, 1f), 0.3f);
			tip.GetChild(0).GetComponent<Text>().DOFade(.7f, 0.3f).OnComplete(() =>
			{
				tip.gameObject.SetActive(false);
			});
		});
	}

	/// <summary>
	/// Toggles only the direct children of viewRoot. Showing all of them also reactivates children
	/// such as the dialog, mask and blood overlay that OnInit hid.
	/// </summary>
	public void ShowAll(bool isShow)
    {
		foreach (Transform item in viewRoot.transform)
		{
			item.gameObject.SetActive(isShow);
		}
	}

	/// <summary>
	/// Killing the dialog tweens first stops a Hideback already in progress from finishing and
	/// deactivating the panel after it reopens. The confirm and cancel holders and the title are
	/// hidden after ShowBack is called, and the callback is set after the call too; it still
	/// applies to this opening because it runs only when the tween ends.
	/// </summary>
	public void ShowTips(CommonTips tipType)
	{
		diaLogView.transform.DOKill();
		//通用界面展示
		ShowBack();
		cancelBtn.transform.parent.gameObject.SetActive(false);
		confirmBtn.transform.parent.gameObject.SetActive(false);
		dialogTittle.gameObject.SetActive(false);
		mask.gameObject.SetActive(true);
		nextBtn.gameObject.SetActive(true);
		tipsVictoryDefeatedTextImg.gameObject.SetActive(true);
		showBackCallback = () => {
			ExternalConnectionScripts.Instance.canTrigger = true;
		};

		// DEFEATED uses the defeat image, the return image and defeatedContent. VICTORY uses
		// clear, return and clearContent when the proxy's IsTAS is set, and victory, next and
		// victoryContent otherwise; each text image has an English variant. Any other value leaves
		// both sprites null.
		Sprite victoryOrDefeated, returnOrNext;
		switch (tipType)
		{
			case CommonTips.DEFEATED:

				if (GameMgr.Instance.GetLanguageInt() == (int)Language_Type.ENGLISH)
				{
					victoryOrDefeated = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG_ENGLISH");
				}
				else
				{
					victoryOrDefeated = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG");
				}
				FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_DEFEATED"));

				returnOrNext = FilesManager.Instance.GetFile<Sprite>("KO_RETURNIMG");
				dialogContent.text = GameMgr.Instance.GetLanguage("defeatedContent");
							
				break;
			case CommonTips.VICTORY:

				if (GameMgr.Instance.GetLanguageInt() == (int)Language_Type.ENGLISH)
				{
					victoryOrDefeated = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG_ENGLISH");
					if (_proxy.IsTAS)
                    {
						victoryOrDefeated = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
					}		
				}
				else
				{
					victoryOrDefeated = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG");
					if (_proxy.IsTAS)
					{
						victoryOrDefeated = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
					}
				}
				FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("JUMPBIRD_STAR"));
				
               if (_proxy.IsTAS)
                {
					returnOrNext = FilesManager.Instance.GetFile<Sprite>("KO_RETURNIMG");
					dialogContent.text = GameMgr.Instance.GetLanguage("clearContent");
				}
				else
				{
					returnOrNext = FilesManager.Instance.GetFile<Sprite>("KO_NEXTIMG");
					dialogContent.text = GameMgr.Instance.GetLanguage("victoryContent");
				}
				break;
			default:
				victoryOrDefeated = null;
				returnOrNext = null;
				break;
		}

		tipsVictoryDefeatedTextImg.sprite = victoryOrDefeated;
		// The sprite goes onto the next button's "return" child image.
		nextBtn.transform.Find("return").GetComponent<Image>().sprite = returnOrNext;

	}

	/// <summary>
	/// Each call restarts the overlay from half alpha and fades it out over 2 s. The object stays
	/// active, at zero alpha, afterwards.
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

		bloodInsufficient.DOKill();
		bloodInsufficient.color = new Color(1, 1, 1, 0.5f);
		bloodInsufficient.DOFade(0, 2);
	}

	/// <summary>
	/// The banner fades in over 0.8 s while the text slides from x=1500 to 0 over 0.5 s. After a
	/// further wait of delayTime, the text slides out to -1500 and the banner fades out; the parent
	/// object stays active.
	/// </summary>
	public void BossComing()
    {
		bossComingPar.gameObject.SetActive(true);
		bossComing.color = new Color(1,1,1,0);
		bossComing.DOFade(1, 0.8f);
		bossComingText.transform.localPosition = new Vector3(1500, 0, 0);
		bossComingText.transform.DOLocalMoveX(0, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
		{
			GameMgr.instance.SetGameCoroutine(delayToDo(() =>
			{
				bossComingText.transform.DOLocalMoveX(-1500, 0.5f).SetEase(Ease.OutBack);
				bossComing.DOFade(0, 0.8f);
			}));
		});
	}

	/// <summary>
	/// Waits for the shared wait object before running action.
	/// </summary>
	IEnumerator delayToDo(UnityAction action)
    {
		yield return wait;
		action();
    }

	public override void OnRemove ()
	{
		base.OnRemove ();

	}
}
