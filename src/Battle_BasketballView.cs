/*
 * Runs the basketball battle HUD. OnRegister loads its prefab and the basketball proxy; OnInit
 * finds every label, image, slider and button under viewRoot, fills fixed labels with localized
 * strings and registers the mediator. Properties hand these widgets to other code, and the int
 * properties parse or write their labels' text. One dialog panel is both the exit prompt (opened
 * by ShowBack, closed by Hideback) and the victory or defeat result opened by ShowTips, which also
 * runs the low-stock and low-time cues. Each open or close is a two-step DOTween scale; the
 * dialog's buttons are enabled only after opening and disabled before closing.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Battle_BasketballView : UIView
{
    private Button backBtn;
    /// <summary>
    /// 返回按钮
    /// </summary>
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

    private Text levelTextLeft;
    /// <summary>
    /// 当前关卡 左文字
    /// </summary>
    public int LevelTextLeft
    {
        get
        {
            return System.Convert.ToInt32(levelTextLeft.text);
        }

        set
        {
            levelTextLeft.text = value.ToString();
        }
    }

    private Text levelText;
    /// <summary>
    /// 当前关卡 右文字
    /// </summary>
    public int LevelText
    {
        get
        {
            return System.Convert.ToInt32(levelText.text);
        }

        set
        {
            levelText.text = value.ToString();
        }
    }

    private GameObject firePointImage;

    private Image tipsDefeatedTextImg;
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

    private Image tipsVictoryTextImg;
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

    private Text tipsVictoryNowkillEnemyNumValue;
    public int TipsVictoryNowkillEnemyNumValue
    {
        get
        {
            return System.Convert.ToInt32(tipsVictoryNowkillEnemyNumValue.text);
        }

        set
        {
            tipsVictoryNowkillEnemyNumValue.text = value.ToString();
        }
    }
    /// <summary>
    /// Reads and writes the same Text field as TipsVictoryNowkillEnemyNumValue, so the victory and
    /// defeat results share one score label.
    /// </summary>
    public int TipsDefeatedNowkillEnemyNumValue
    {
        get
        {
            return System.Convert.ToInt32(tipsVictoryNowkillEnemyNumValue.text);
        }

        set
        {
            tipsVictoryNowkillEnemyNumValue.text = value.ToString();
        }
    }

    Text text_Second;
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

    Text text_BallNum;
    public Text Text_BallNum
    {
        get
        {
            return text_BallNum;
        }

        set
        {
            text_BallNum = value;
        }
    }

    Image ballImg;
    public Image BallImg
    {
        get
        {
            return ballImg;
        }

        set
        {
            ballImg = value;
        }
    }

    Text text_BottleNum;
    public Text Text_BottleNum
    {
        get
        {
            return text_BottleNum;
        }

        set
        {
            text_BottleNum = value;
        }
    }


    /// <summary>
    /// Taken from the AR camera's hierarchy in OnInit, not from this view's prefab.
    /// </summary>
    Transform fireTarget;

    public Transform FireTarget
    {
        get
        {
            return fireTarget;
        }
    }

    public GameObject FirePointImage
    {
        get
        {
            return firePointImage;
        }
    }

    Slider powerSlider;
    
    public Slider PowerSlider
    {
        get
        {
            return powerSlider;
        }
    }

    /// <summary>
    /// Same object as text_Second, kept as a Transform so the TIMELESS tip can reach its Outline
    /// and Animation components.
    /// </summary>
    Transform ol_Second;

    /// <summary>
    /// The shared dialog panel; a scale of zero means collapsed, and the open tweens grow it from
    /// there.
    /// </summary>
    Transform diaLogView;

    /// <summary>
    /// The StartLoad1 object, shown and hidden together with the dialog panel.
    /// </summary>
    GameObject diaLogViewLayer;

    Button confirmBtn;

    public Button ConfirmBtn
    {
        get
        {
            return confirmBtn;
        }
    }

    Button cancelBtn;

    public Button CancelBtn
    {
        get
        {
            return cancelBtn;
        }
    }

    Button vicBtn;
    Button defBtn;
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

    Text dialogTittle;
    Text dialogContent;
    Text btnConfirm;
    Text btnCanel;
    Transform dialogVicDefObj;
    GameObject dialogVicObj;
    GameObject dialogDefObj;

    Text mTextTimeStr;
    Text mTextGoalStr;
    Text mTextTitleLeftStr;
    Text mTextTitleRightStr;

    Text tipsVictoryAllStr;

    Color colorNormal = Color.white;

    /// <summary>
    /// Scale of the fully open dialog; opening overshoots to 1.2 times this before settling.
    /// </summary>
    Vector3 normalScale = Vector3.one;

    Color colorAlpha = new Color(0, 0, 0, 0);
    /// <summary>
    /// Read only by the victory tip, where IsTAS picks the clear text and sprite.
    /// </summary>
    BasketballProxy _proxy;

    /// <summary>
    /// Stores the prefab in viewRootCache; OnInit works on viewRoot. The proxy is fetched by key
    /// and cast with as, which leaves _proxy null if the object is not a BasketballProxy.
    /// </summary>
    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/Basketball/Battle_BasketballView");
        _proxy = Facadex.Instance.RetrieveProxy("BASKETBALL_PROXY") as BasketballProxy;
    }

    public override void OnInit()
    {
        base.OnInit();
        // Every lookup depends on the prefab's child names; if a name changes, Find returns null
        // and the GetComponent or gameObject access after it throws NullReferenceException.
        backBtn = viewRoot.transform.Find("BackHall_Button").GetComponent<Button>();
        levelText = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text").GetComponent<Text>();
        levelTextLeft = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text_Left").GetComponent<Text>();
        firePointImage = viewRoot.transform.Find("FirePoint").gameObject;

        text_Second = viewRoot.transform.Find("BottleRight/BottleTime/BottleTimehas").GetComponent<Text>();
        ol_Second = viewRoot.transform.Find("BottleRight/BottleTime/BottleTimehas").transform;
        text_BallNum = viewRoot.transform.Find("BottleRight/BottleBall/BottleBallNum").GetComponent<Text>();
        ballImg = viewRoot.transform.Find("BottleRight/BottleBall").GetComponent<Image>();
        text_BottleNum = viewRoot.transform.Find("BottleRight/BottleBottleNumGoal/BottleBottleNum").GetComponent<Text>();
        powerSlider = viewRoot.transform.Find("BottleRight/BottleSlider").GetComponent<Slider>();

        diaLogView = viewRoot.transform.Find("DialogView");
        diaLogViewLayer = viewRoot.transform.Find("StartLoad1").gameObject;
        // Starts the dialog collapsed so the first open animation scales it up from nothing.
        diaLogView.localScale = Vector3.zero;
        dialogVicDefObj = diaLogView.transform.Find("VictoryDefeated");
        dialogVicObj = dialogVicDefObj.Find("Victory").gameObject;
        tipsVictoryTextImg = dialogVicObj.transform.Find("VicImg").GetComponent<Image>();
        dialogDefObj = dialogVicDefObj.Find("Defeated").gameObject;
        tipsDefeatedTextImg = dialogDefObj.transform.Find("DefeatedImg").GetComponent<Image>();
        //停止游戏界面
        confirmBtn = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
        cancelBtn = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn").GetComponent<Button>();
        vicBtn = viewRoot.transform.Find("DialogView/VicBtn/VicBtn").GetComponent<Button>();
        defBtn = viewRoot.transform.Find("DialogView/DefBtn/DefBtn").GetComponent<Button>();

        dialogTittle = viewRoot.transform.Find("DialogView/TitleTxt").GetComponent<Text>();
        dialogContent = viewRoot.transform.Find("DialogView/ContentTxt").GetComponent<Text>();
        btnConfirm = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();
        btnCanel = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();
        // Fills the dialog with the exit prompt's title, question and yes/no labels; ShowTip later
        // overwrites dialogContent.text.
        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
        btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");

        // The score title and value sit directly under DialogView, so they are shown by both
        // result branches and hidden by ShowBack and Hideback.
        tipsVictoryAllStr = diaLogView.transform.Find("nowkillEnemyNumTittle").GetComponent<Text>();
        tipsVictoryAllStr.text = GameMgr.Instance.GetLanguage("bottleGetScore");
        tipsVictoryNowkillEnemyNumValue = diaLogView.transform.Find("nowkillEnemyNumValue").GetComponent<Text>();

        // Needs UIManager.Instance.ARCamera to exist and have a FirePoint child by the time OnInit
        // runs.
        fireTarget = (UIManager.Instance.ARCamera).transform.Find("FirePoint");
        mTextTimeStr = viewRoot.transform.Find("BottleRight/BottleTime").GetComponent<Text>();

        mTextGoalStr = viewRoot.transform.Find("BottleRight/BottleBottleNumGoal").GetComponent<Text>();
        mTextTitleLeftStr = viewRoot.transform.Find("GameLevel_Image/GameLevelleft").GetComponent<Text>();
        mTextTitleRightStr = viewRoot.transform.Find("GameLevel_Image/GameLevelRight").GetComponent<Text>();
        mTextTimeStr.text = GameMgr.Instance.GetLanguage("bottleTimeStr");
        mTextGoalStr.text = GameMgr.Instance.GetLanguage("bottleGoalStr");
        mTextTitleLeftStr.text = GameMgr.Instance.GetLanguage("basketballTitleLeftStr");
        mTextTitleRightStr.text = GameMgr.Instance.GetLanguage("bottleTitleRightStr");
        // Created and registered only after every field above is assigned, so the mediator finds
        // the view's properties filled.
        ThisMediator = new Battle_BasketballMediator("BASKETBALL_MEDIATOR", this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }

    /// <summary>
    /// True while the exit dialog opened by ShowBack is up or closing.
    /// </summary>
    bool isShowBack = false;

    /// <summary>
    /// Opens the dialog as the exit prompt. Setting isShowBack first lets a later ShowTip replace
    /// this prompt rather than be dropped by its guard.
    /// </summary>
    public void ShowBack()
    {
        isShowBack = true;
        tipsVictoryAllStr.gameObject.SetActive(false);
        tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(false);
        diaLogView.gameObject.SetActive(true);
        diaLogViewLayer.SetActive(true);
        dialogTittle.gameObject.SetActive(true);
        dialogContent.gameObject.SetActive(true);
        // Opens in two tweens, 0.25 s up to 1.2x then 0.15 s back to 1x, 0.4 s in all. The buttons
        // are enabled only in the last callback, so none can be pressed mid-animation.
        diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.OutSine).OnComplete(() =>
        {
            diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.OutSine).OnComplete(() =>
            {
                // GetComponentsInChildren without includeInactive skips buttons on inactive
                // objects, so only the buttons now visible are enabled. The array is fetched again
                // on each pass, and its contents stay the same because enabling a Button does not
                // change which objects are active.
                for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                {
                    diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                }
            });
        });
    }

    /// <summary>
    /// Closes the dialog in the reverse order of opening: buttons off first so nothing can be
    /// clicked during the close, then 0.15 s up to 1.2x and 0.25 s down to zero.
    /// </summary>
    public void Hideback()
    {
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
        {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }
        diaLogView.transform.DOScale(normalScale * 1.2f, 0.15f).SetEase(Ease.OutSine).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.OutSine).OnComplete(() =>
            {
                // isShowBack stays true until the close finishes, so a result requested during the
                // close still passes ShowTip's guard.
                isShowBack = false;
                diaLogView.gameObject.SetActive(false);
                diaLogViewLayer.SetActive(false);
                dialogTittle.gameObject.SetActive(false);
                dialogContent.gameObject.SetActive(false);
                tipsVictoryAllStr.gameObject.SetActive(false);
                tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(false);
            });
        });
    }

    public void ShowTips(BOTips tipType)
    {
        // The coroutine runs on GameMgr.Instance, so its lifetime follows that object rather than
        // this view.
        GameMgr.Instance.StartCoroutine(ShowTip(tipType));
    }

    IEnumerator ShowTip(BOTips tipType)
    {
        // Waits one frame, so a tip requested in one frame takes effect in the next.
        yield return null;
        switch (tipType)
        {
            case BOTips.DEFRATED:
                // Set before the guard, so it is set even when this result is dropped.
                ExternalConnectionScripts.Instance.canTrigger = true;
                Debug.Log("失败");
                // Drops a result only if the dialog is already active and is not the exit prompt.
                // If a result is already showing, isShowBack is false and the active dialog ends
                // the coroutine; if the exit prompt is up or closing, isShowBack is true and the
                // result replaces it.
                if (!isShowBack)
                {
                    if (diaLogView.gameObject.activeSelf|| diaLogView.gameObject.activeSelf)
                    {
                        yield break;
                    }
                }
                isShowBack = false;
                // Kills any exit-prompt tween still running on the dialog without completing it,
                // so Hideback's closing callback cannot deactivate the dialog under the result.
                diaLogView.transform.DOKill();
                dialogContent.gameObject.SetActive(false);
                dialogContent.text = GameMgr.Instance.GetLanguage("defeatedContent");
                dialogTittle.gameObject.SetActive(false);
                // Swaps the button sets by toggling the buttons' parent objects: the prompt's
                // confirm and cancel are hidden and only the defeat button is shown.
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
                // The English sprite is used only for GameMgr.EN; SetNativeSize then resizes the
                // image to whichever sprite was picked.
                if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                {
                    tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG_ENGLISH");
                }
                else
                {
                    tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG");
                }
                tipsDefeatedTextImg.SetNativeSize();
                tipsDefeatedTextImg.gameObject.SetActive(true);

                diaLogViewLayer.SetActive(true);
                diaLogView.gameObject.SetActive(true);
                // Same 0.4 s open sequence as ShowBack, so only the defeat button, the one left
                // active, is enabled at the end.
                diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.OutSine).OnComplete(() =>
                {
                    diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.OutSine).OnComplete(() =>
                    {
                        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                        {
                            diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                        }
                    });
                });
                break;
            case BOTips.VICTORY:
                ExternalConnectionScripts.Instance.canTrigger = true;
                Debug.Log("胜利");
                if (!isShowBack)
                {
                    if (diaLogView.gameObject.activeSelf || diaLogView.gameObject.activeSelf)
                    {
                        yield break;
                    }
                }
                isShowBack = false;
                diaLogView.transform.DOKill();
                dialogTittle.gameObject.SetActive(false);
                // Mirrors the defeat branch, with only the victory button's parent left active.
                confirmBtn.transform.parent.gameObject.SetActive(false);
                cancelBtn.transform.parent.gameObject.SetActive(false);
                defBtn.transform.parent.gameObject.SetActive(false);
                vicBtn.transform.parent.gameObject.SetActive(true);
                tipsVictoryAllStr.gameObject.SetActive(true);
                tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(true);
                dialogVicObj.SetActive(true);
                dialogDefObj.SetActive(false);
                dialogVicDefObj.gameObject.SetActive(true);
                // Both language branches hide dialogContent and differ only in sprite keys. IsTAS
                // replaces the victory sprite with the clear sprite and sets the content text to
                // clearContent, which stays hidden.
                if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                {
                    dialogContent.gameObject.SetActive(false);
                    tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG_ENGLISH");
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
                // Resizes the image to the final sprite, which may be the clear sprite chosen
                // above.
                tipsVictoryTextImg.SetNativeSize();
                tipsVictoryTextImg.gameObject.SetActive(true);

                diaLogViewLayer.SetActive(true);
                diaLogView.gameObject.SetActive(true);
                diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.OutSine).OnComplete(() =>
                {
                    diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.OutSine).OnComplete(() =>
                    {
                        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                        {
                            diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                        }
                    });
                });
                break;
            case BOTips.STOCKLOW:
                // Pulses the ball icon to 1.1x scale and red, in 8 yoyo loops of 0.7 s each (5.6
                // s). With an even loop count it ends back at its starting scale and color.
                ballImg.transform.DOScale(Vector3.one * 1.1f, 0.7f).SetLoops(8, LoopType.Yoyo);
                ballImg.DOColor(Color.red, 0.7f).SetLoops(8, LoopType.Yoyo);
                break;
            case BOTips.TIMELESS:
                // Turns on the time label's Outline if it is off; nothing shown here turns it off
                // again after outline_anim plays.
                if (!ol_Second.GetComponent<Outline>().enabled)
                {
                    ol_Second.GetComponent<Outline>().enabled = true;
                }
                ol_Second.GetComponent<Animation>().Play("outline_anim");
                break;
            default:
                break;
        }
        // Logs only for the low-time tip, after the switch has already started its animation.
        if (tipType == BOTips.TIMELESS)
        {
            Debug.Log("time less!!");
          
        }
    }
    /// <summary>
    /// Adds nothing to the base class's per-frame update.
    /// </summary>
    public override void Update()
    {
        base.Update();
    }

}
