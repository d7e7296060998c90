/*
 * Builds and drives the in-battle HUD of the tank mode: the level title, kill and goal counts,
 * score and gold, joystick, health bar, two ammo gauges, minimap, and one shared dialog.
 * OnRegister loads the prefab and the battle proxy. OnInit then finds every widget by its
 * hierarchy path and registers the mediator, which reaches the widgets through the public
 * properties. The single DialogView transform serves both the exit confirmation
 * (ShowBack/Hideback) and the victory or defeat popup (ShowTips). Each of these reconfigures which
 * children are visible. Each then pops the dialog with a DOTween scale sequence and turns its
 * buttons on or off around the animation.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// View half of a view/mediator pair. It holds only widget references and dialog animation; game
/// data comes from TankBattleProxy and the mediator created in OnInit.
/// </summary>
public class Battle_TankBattleView : UIView
{
    private Button backBtn;
    private Text levelText;
    private GameObject firePointImage;
    private Text ourNumText;
    private Text enemyNumText;
    private Transform fireTarget;
    private Text getScore;
    private Text getGold;
    private Text mTextTitleLeftStr;
    private GameObject mRocker;
    private Color colorNormal = Color.white;
    private Image mBlood;
    private GameObject bulletMin;
    private GameObject bulletMax;
    private GameObject bulletOk;
    private Image bulletMinShow;
    private Image bulletMaxShow;
    private Text bulletStr;

    /// <summary>
    /// Resting scale of the dialog. The open animation overshoots to 1.2 times this before settling
    /// back to it.
    /// </summary>
    private Vector3 normalScale = Vector3.one;

    private Text tipsVictoryAllStr;
    private Text tipsVictoryNowkillEnemyNumValue;
    /// <summary>
    /// One dialog object is reused for the exit prompt and both result popups, so each show method
    /// must set every child's visibility rather than rely on what a previous show left behind.
    /// </summary>
    private Transform diaLogView;//对话框
    /// <summary>
    /// Shown and hidden together with diaLogView in every show and hide path.
    /// </summary>
    private GameObject diaLogViewLayer;

    private Button confirmBtn;//对话框确认按钮
    private Button cancelBtn;//对话框取消按钮
    private Button vicBtn;//胜利对话框按钮
    private Button defBtn;//失败对话框按钮
    private Text dialogTittle;
    private Text dialogContent;
    private Text btnConfirm;
    private Text btnCanel;

    private Transform dialogVicDefObj;
    private GameObject dialogVicObj;
    private GameObject dialogDefObj;
    private Image tipsVictoryTextImg;//胜利
    private Image tipsDefeatedTextImg;//失败
    //对话框结束
    private TankBattleProxy _proxy;


    private Color colorAlpha = new Color(0, 0, 0, 0);

    private Vector3 miniMapKuangEul = Vector3.zero;

    /// <summary>
    /// True while the exit dialog is open, opening or closing. A result popup uses it to take over
    /// the dialog instead of being dropped.
    /// </summary>
    private bool isShowBack;//是否显示返回对话框

    private Transform miniMap;//小地图

    private Transform miniMapKuang;//小地图框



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
    /// Parses the label text back into a number, so the text must hold an integer or
    /// Convert.ToInt32 throws a FormatException. The setter writes value.ToString(), so a value set
    /// here round-trips, e.g. 3 becomes "3" and reads back as 3.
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


    public GameObject FirePointImage
    {
        get
        {
            return firePointImage;
        }

        set
        {
            firePointImage = value;
        }
    }

    public Image TipsDefeatedTextImg
    {
        get
        {
            return tipsDefeatedTextImg;
        }

        set
        {
            tipsDefeatedTextImg = value;
        }
    }

    public Image TipsVictoryTextImg
    {
        get
        {
            return tipsVictoryTextImg;
        }

        set
        {
            tipsVictoryTextImg = value;
        }
    }

    /// <summary>
    /// Same parse rules as LevelText. This is the kill count shown under the result popup's title
    /// text.
    /// </summary>
    public int TipsVictoryNowkillEnemyNumValue
    {
        get
        {
            return Convert.ToInt32(tipsVictoryNowkillEnemyNumValue.text);
        }

        set
        {
            tipsVictoryNowkillEnemyNumValue.text = value.ToString();
        }
    }

    /// <summary>
    /// Reads and writes the same Text as TipsVictoryNowkillEnemyNumValue, so one label shows the
    /// count for both outcomes. Setting either property changes what the other returns.
    /// </summary>
    public int TipsDefeatedNowkillEnemyNumValue
    {
        get
        {
            return Convert.ToInt32(tipsVictoryNowkillEnemyNumValue.text);
        }

        set
        {
            tipsVictoryNowkillEnemyNumValue.text = value.ToString();
        }
    }

    public Text OurNumText
    {
        get
        {
            return ourNumText;
        }

        set
        {
            ourNumText = value;
        }
    }

    public Text EnemyNumText
    {
        get
        {
            return enemyNumText;
        }

        set
        {
            enemyNumText = value;
        }
    }

    /// <summary>
    /// Found under the AR camera rather than under viewRoot, so it moves with the camera instead of
    /// with the HUD.
    /// </summary>
    public Transform FireTarget
    {
        get
        {
            return fireTarget;
        }
    }

    public Image Blood
    {
        get
        {
            return mBlood;
        }
    }

    public Text GetScore
    {
        get
        {
            return getScore;
        }

        set
        {
            getScore = value;
        }
    }

    public Text GetGold
    {
        get
        {
            return getGold;
        }

        set
        {
            getGold = value;
        }
    }

    public Transform MiniMap
    {
        get
        {
            return miniMap;
        }
    }

    public Transform MiniMapKuang
    {
        get
        {
            return miniMapKuang;
        }
    }

    public GameObject BulletMin
    {
        get
        {
            return bulletMin;
        }

        set
        {
            bulletMin = value;
        }
    }

    public GameObject BulletMax
    {
        get
        {
            return bulletMax;
        }

        set
        {
            bulletMax = value;
        }
    }

    public GameObject BulletOk
    {
        get
        {
            return bulletOk;
        }

        set
        {
            bulletOk = value;
        }
    }

    public Image BulletMinShow
    {
        get
        {
            return bulletMinShow;
        }
    }

    public Image BulletMaxShow
    {
        get
        {
            return bulletMaxShow;
        }
    }

    public Text BulletStr
    {
        get
        {
            return bulletStr;
        }

        set
        {
            bulletStr = value;
        }
    }

    public GameObject Rocker
    {
        get
        {
            return mRocker;
        }
    }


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

    public Button DefBtn
    {
        get
        {
            return defBtn;
        }

        set
        {
            defBtn = value;
        }
    }

    public Button VicBtn
    {
        get
        {
            return vicBtn;
        }

        set
        {
            vicBtn = value;
        }
    }

    /// <summary>
    /// Runs before OnInit. It keeps the prefab in viewRootCache and looks up the proxy whose IsTAS
    /// flag later chooses between the normal victory art and the clear art.
    /// </summary>
    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/TankBattle/TankBattleView");
        _proxy = Facadex.Instance.RetrieveProxy("TANKBATTLE_PROXY") as TankBattleProxy;
    }
    /// <summary>
    /// All lookups use fixed paths in the TankBattleView prefab. If a path is missing,
    /// Transform.Find returns null and the chained GetComponent or gameObject access throws, which
    /// stops initialisation before the mediator is registered.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        backBtn = viewRoot.transform.Find("BackHall_Button").GetComponent<Button>();
        levelText = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text").GetComponent<Text>();

        firePointImage = viewRoot.transform.Find("FirePoint").gameObject;

        // 击败、目标的 数量

        ourNumText = viewRoot.transform.Find("Right/KillAndGoal/OurNum").GetComponent<Text>();
        enemyNumText = viewRoot.transform.Find("Right/KillAndGoal/EnemyNum").GetComponent<Text>();

        // 中间两个分数

        getScore = viewRoot.transform.Find("Middle/Score/GetScore").GetComponent<Text>();
        getGold = viewRoot.transform.Find("Middle/Score/GetGold").GetComponent<Text>();
        // Comes from UIManager's AR camera, so that camera must exist with a FirePoint child when
        // the view initialises.
        fireTarget = UIManager.Instance.ARCamera.transform.Find("FirePoint");

        // 摇杆和血量(自己炮弹)

        mRocker = viewRoot.transform.Find("Left/Rocker").gameObject;
        mBlood = viewRoot.transform.Find("Left/Blood/MyBlood").GetComponent<Image>();

        //游戏标题Left字段
        mTextTitleLeftStr = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text_Left").GetComponent<Text>();
        // Localised strings are fetched once here. A language change after init is not reflected
        // in these labels.
        mTextTitleLeftStr.text = GameMgr.Instance.GetLanguage("bottleTitleLeftStr");

        miniMap = viewRoot.transform.Find("MiniMap/Saomiao");
        miniMapKuang = viewRoot.transform.Find("MiniMap/MiniMap");//小地图框框
        // Saves the frame's starting local rotation at init time, before anything else can rotate
        // it.
        miniMapKuangEul = miniMapKuang.localEulerAngles;

        bulletMin = viewRoot.transform.Find("Middle/Bullet/7mm").gameObject;
        bulletMax = viewRoot.transform.Find("Middle/Bullet/75mm").gameObject;
        bulletOk = viewRoot.transform.Find("Middle/Bullet/BulletOk").gameObject;
        bulletMinShow = viewRoot.transform.Find("Middle/Bullet/7mm/7mmLoad").GetComponent<Image>();
        bulletMaxShow = viewRoot.transform.Find("Middle/Bullet/75mm/75mmLoad").GetComponent<Image>();
        bulletStr = viewRoot.transform.Find("Middle/Bullet/BulletStr").GetComponent<Text>();

        // The ready indicator starts visible.
        bulletOk.SetActive(true);
        //dialog
        diaLogView = viewRoot.transform.Find("DialogView");
        //层级
        diaLogViewLayer = viewRoot.transform.Find("StartLoad1").gameObject;
        // Starting at scale zero keeps the dialog invisible until a show method grows it. Both
        // show paths animate from whatever scale is current.
        diaLogView.localScale = Vector3.zero;
        //VictoryDefeated下面的Victory
        dialogVicDefObj = diaLogView.transform.Find("VictoryDefeated");
        dialogVicObj = dialogVicDefObj.Find("Victory").gameObject;
        tipsVictoryTextImg = dialogVicObj.transform.Find("VicImg").GetComponent<Image>();
        //VictoryDefeated下面的Defeated  
        dialogDefObj = dialogVicDefObj.Find("Defeated").gameObject;
        tipsDefeatedTextImg = dialogDefObj.transform.Find("DefeatedImg").GetComponent<Image>();

        confirmBtn = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();//确认
        cancelBtn = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn").GetComponent<Button>();//取消
        vicBtn = viewRoot.transform.Find("DialogView/VicBtn/VicBtn").GetComponent<Button>();
        defBtn = viewRoot.transform.Find("DialogView/DefBtn/DefBtn").GetComponent<Button>();
        dialogTittle = viewRoot.transform.Find("DialogView/TitleTxt").GetComponent<Text>();
        dialogContent = viewRoot.transform.Find("DialogView/ContentTxt").GetComponent<Text>();
        btnConfirm = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();
        btnCanel = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();

        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        // The exit prompt text is set only here. ShowTip later overwrites dialogContent.text with
        // result text, and ShowBack does not set it again.
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
        btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");
        //击败敌坦克
        tipsVictoryAllStr = diaLogView.transform.Find("nowkillEnemyNumTittle").GetComponent<Text>();
        tipsVictoryAllStr.text = GameMgr.Instance.GetLanguage("bottleGetScore");
        tipsVictoryNowkillEnemyNumValue = diaLogView.transform.Find("nowkillEnemyNumValue").GetComponent<Text>();

        //Mediator 
        ThisMediator = new Battle_TankBattleMediator("TANK_BATTLE_MEDIATOR", this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }


    //显示返回 对话框
    public void ShowBack()
    {
        isShowBack = true;
        tipsVictoryAllStr.gameObject.SetActive(false);
        tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(false);
        diaLogView.gameObject.SetActive(true);
        diaLogViewLayer.SetActive(true);
        dialogTittle.gameObject.SetActive(true);
        dialogContent.gameObject.SetActive(true);
        diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
            {
                // GetComponentsInChildren with no argument returns only buttons on active objects.
                // Buttons whose parent a result popup has deactivated are not re-enabled here. The
                // array is fetched again on every iteration and for the index.
                for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                {
                    diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                }
            });
        });
    }

    //隐藏返回 对话框
    public void Hideback()
    {
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
        {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }
        diaLogView.transform.DOScale(normalScale * 1.2f, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
            {
                // All hiding and the flag reset wait for the end of the close tween. Until then
                // isShowBack stays true, which is what lets ShowTip take the dialog mid-close.
                isShowBack = false;
                diaLogView.gameObject.SetActive(false);
                diaLogViewLayer.SetActive(false);
                dialogTittle.gameObject.SetActive(false);
                dialogContent.gameObject.SetActive(false);
                tipsVictoryAllStr.gameObject.SetActive(false);
                tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(false);
                // The back-complete notification is sent only after the dialog has fully closed.
                // If the close tween is killed, it is never sent.
                Facadex.Instance.SendNotification("TANKBATTLE_BACKOK");
            });
        });
    }


    /// 显示 胜利 失败
    public void ShowTips(BOTips tipType)
    {
        GameMgr.Instance.StartCoroutine(ShowTip(tipType));
    }

    
    /// <summary>
    /// Both result branches follow the same order: wait one frame, decide whether to show, set
    /// child visibility and the sprite, activate the dialog, and pop it with the same 0.4 s
    /// sequence used by ShowBack.
    /// </summary>
    private IEnumerator ShowTip(BOTips tipType)
    {
        // Defers the whole check and setup by one frame after ShowTips is called.
        yield return null;
   switch (tipType)
        {
            case BOTips.DEFEATED:
                {
                    // Set before the show-or-drop check, so it becomes true even when an active
                    // dialog cancels this popup.
                    ExternalConnectionScripts.Instance.canTrigger = true;

                    // If the back dialog is open, the result popup takes over that dialog.
                    // Otherwise any active dialog cancels this popup. Hideback clears isShowBack
                    // only after its 0.4 s close tween, which a result arriving meanwhile stops.
                    if (isShowBack == false)
                    {
                        if (diaLogView.gameObject.activeSelf || diaLogView.gameObject.activeSelf)
                        {
                            //有别的对话框出来中断本次显示对话框
                            yield break;
                        }
                    }
                    else
                    {
                        isShowBack = false;
                        // DOKill without completing stops the running scale tweens, so their
                        // OnComplete callbacks never run. A Hideback in progress therefore never
                        // hides the dialog and never sends its back-complete notification.
                        diaLogView.transform.DOKill();
                    }
                    

                    // The content text is prepared but its object stays hidden. The defeat image
                    // and the kill count carry the message.
                    dialogContent.gameObject.SetActive(false);
                    dialogContent.text = GameMgr.Instance.GetLanguage("defeatedContent");
                    dialogTittle.gameObject.SetActive(false);
                    // The exit prompt's confirm and cancel buttons are hidden so that only the
                    // defeat button's parent is shown in this popup.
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
					// A language value of 1 selects the sprite keys ending in _ENGLISH. Any other
					// value uses the default keys.
					if (GameMgr.Instance .GetLanguageInt ()==1)
					{
						tipsDefeatedTextImg.sprite =FilesManager.Instance.GetFile<Sprite >("KO_DEFEATETEXTIMG_ENGLISH");
					}
					else 
					{
						tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG");
					}

					// Resizes the image to the newly assigned sprite, since the sprite variants
					// can differ in size.
					tipsDefeatedTextImg.SetNativeSize();
                    tipsDefeatedTextImg.gameObject.SetActive(true);

                    diaLogViewLayer.SetActive(true);
                    diaLogView.gameObject.SetActive(true);
                    // Same pop as ShowBack. The dialog's buttons stay disabled until the final
                    // 0.15 s step completes.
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
                break;
            case BOTips.VICTORY:
                {
                    // As in the defeat branch, this is set before the check that can drop the
                    // popup.
                    ExternalConnectionScripts.Instance.canTrigger = true;

                    // Same takeover rule as the defeat branch: a running exit dialog is replaced,
                    // and any other active dialog cancels this popup.
                    if (isShowBack == false)
                    {
                        if (diaLogView.gameObject.activeSelf || diaLogView.gameObject.activeSelf)
                        {
                            //有别的对话框出来中断本次显示对话框
                            yield break;
                        }
                    }
                    else
                    {
                        isShowBack = false;
                        diaLogView.transform.DOKill();
                    }

                    // This mirrors the defeat layout with the roles swapped: only the victory
                    // button's parent and the Victory group are shown.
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
                    //如果胜利 判断是否是最后一个关卡 显示最终胜利提示
					if (GameMgr.Instance .GetLanguageInt ()==1)
					{
						dialogContent.gameObject.SetActive(false);
						tipsVictoryTextImg.sprite =FilesManager.Instance.GetFile<Sprite >("KO_VICTORYTEXTIMG_ENGLISH");
						// When IsTAS is true, both the content text and the sprite are replaced
						// with the clear variants, overriding the sprite assigned just above.
						// Otherwise the normal victory art is kept and the content becomes
						// victoryContent.
						if(_proxy.IsTAS)
						{
							dialogContent.text = GameMgr.Instance.GetLanguage("clearContent");
							tipsVictoryTextImg.sprite =FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
						}
						else
						{
							dialogContent.text = GameMgr.Instance.GetLanguage("victoryContent");
						}
					}
					else 
					{
						dialogContent.gameObject.SetActive(false);
						tipsVictoryTextImg.sprite =FilesManager.Instance.GetFile<Sprite >("KO_VICTORYTEXTIMG");
						if(_proxy.IsTAS)
						{
							dialogContent.text = GameMgr.Instance.GetLanguage("clearContent");
							tipsVictoryTextImg.sprite =FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
						}
						else
						{
							dialogContent.text = GameMgr.Instance.GetLanguage("victoryContent");
						}
					}
					// Needed here as well because the sprite may be either the victory art or the
					// clear art.
					tipsVictoryTextImg.SetNativeSize();
                    tipsVictoryTextImg.gameObject.SetActive(true);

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
                }
                break;
            // Any other tip value does nothing beyond the one-frame wait.
            default:
                break;
        }
    }


    /// <summary>
    /// Adds no per-frame work of its own and only defers to the base view.
    /// </summary>
    public override void Update()
    {
        base.Update();
    }
}
