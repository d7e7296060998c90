/*
 * Drives the dart-game screen. OnRegister loads the view prefab from Resources and looks up the
 * PlayDartProxy. OnInit then resolves the UI children by hierarchy path, fills the labels with
 * localized strings and registers a Battle_PlayDartMediator for this view. Most members are thin
 * properties that hand those widgets to the mediator. One scaled dialog is reused three ways:
 * ShowBack opens it as the exit confirmation, ShowTips opens it as the victory or defeat result,
 * and both pop it in with a two-step DOTween scale and enable its buttons at the end. Hideback
 * disables the buttons, shrinks the dialog to zero and hides it along with its overlay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PureMVC.Interfaces;

/// <summary>
/// 飞镖界面脚本
/// </summary>
public class Battle_PlayDartView : UIView
{
    private Button backBtn;
    /// <summary>
    /// 返回按钮
    /// </summary>
    public Button BackBtn
    {
        set
        {
            backBtn = value;
        }
        get
        {
            return backBtn;
        }
    }

    /// <summary>
    /// Assigned in OnInit from GameLevel_Image/GameLevel_Text; LevelText reads and writes it as a
    /// number.
    /// </summary>
    private Text levelText;
    /// <summary>
    /// 获得关卡数
    /// </summary>
    public int LevelText
    {
        set
        {
            // Writes the level as text. OnInit must have found the label first, or this throws
            // NullReferenceException.
            levelText.text = value.ToString();
        }
        get
        {
            // Parses the label back into a number. Convert.ToInt32 throws FormatException when the
            // label holds anything but a whole number, such as a prefab placeholder.
            return System.Convert.ToInt32(levelText.text);
        }

    }

    private GameObject firePointImage;
    /// <summary>
    /// 飞镖Image
    /// </summary>
    public GameObject FirePointImage
    {
        set
        {
            firePointImage = value;
        }
        get
        {
            return firePointImage;
        }
    }

    private Image tipsDefeatedTextImg;
    /// <summary>
    /// 失败标题
    /// </summary>
    public Image TipsDefeatedTextImg
    {
        set
        {
            tipsDefeatedTextImg = value;
        }
        get
        {
            return tipsDefeatedTextImg;
        }
    }

    private Image tipsVictoryTextImg;
    private Text mGoalScoreText;
    private Text mNowScoreText;
    /// <summary>
    /// 目标分数文本
    /// </summary>
    public Text GoalScoreText
    {
        set
        {
            mGoalScoreText = value;
        }
        get
        {
            return mGoalScoreText;
        }
    }

    /// <summary>
    /// 当前分数
    /// </summary>
    public Text NowScoreText
    {
        set
        {
            mNowScoreText = value;
        }
        get
        {
            return mNowScoreText;
        }
    }


    /// <summary>
    /// 胜利标题
    /// </summary>
    public Image TipsVictoryTextImg
    {
        set
        {
            tipsVictoryTextImg = value;
        }
        get
        {
            return tipsVictoryTextImg;
        }

    }

    private Text tipsVictoryAllStr;
    /// <summary>
    /// Score value label inside the dialog. Two properties below read and write this same Text.
    /// </summary>
    private Text tipsVictoryNowkillEnemyNumValue;

    /// <summary>
    /// 当前击杀的敌人数量
    /// </summary>
    public int TipsVictoryNowkillEnemyNumValue
    {
        set
        {
            // Writes the number shown beside the bottleGetScore caption in the result dialog.
            tipsVictoryNowkillEnemyNumValue.text = value.ToString();
        }
        get
        {
            return System.Convert.ToInt32(tipsVictoryNowkillEnemyNumValue.text);
        }

    }

    /// <summary>
    /// 失败的LOSE数
    /// </summary>
    public int TipsDefeatedNowkillEnemyNumValue
    {
        set
        {
            // Writes the same Text as TipsVictoryNowkillEnemyNumValue, so the victory and defeat
            // views share one score label. Setting either property replaces the value the other
            // one returns.
            tipsVictoryNowkillEnemyNumValue.text = value.ToString();
        }
        get
        {
            return System.Convert.ToInt32(tipsVictoryNowkillEnemyNumValue.text);
        }

    }

    /// <summary>
    /// Found under the AR camera in OnInit, not under the view root, so this transform belongs to
    /// the camera's hierarchy. It is read-only from outside.
    /// </summary>
    private Transform fireTarget;

    /// <summary>
    /// 飞镖方位
    /// </summary>
    public Transform FireTarget
    {
        get
        {
            return fireTarget;
        }
    }

    private Text getScore;
    private Text mTextTimeStr;
    private Text mTextGoalStr;
    private Text mTextTitleLeftStr;
    /// <summary>
    /// 所获得的分数
    /// </summary>
    public Text GetScore
    {
        set
        {
            getScore = value;
        }
        get
        {
            return getScore;
        }
    }

    /// <summary>
    /// Resolved from Right/RingSlider in OnInit and exposed read-only, so callers can change its
    /// value but not swap the widget.
    /// </summary>
    private Slider powerSlider;

    public Slider PowerSlider
    {
        get
        {
            return powerSlider;
        }
    }

    private Text text_WeaponNum;

    /// <summary>
    /// 武器数量
    /// </summary>
    public Text Text_WeaponNum
    {
        set
        {
            text_WeaponNum = value;
        }
        get
        {
            return text_WeaponNum;
        }
    }


    /// <summary>
    /// Root of the shared dialog. Its localScale moves between 0 (closed), 1.2 (overshoot) and 1
    /// (open).
    /// </summary>
    private Transform diaLogView;

    /// <summary>
    /// Overlay object (StartLoad1) that is switched on and off together with the dialog.
    /// </summary>
    private GameObject diaLogViewLayer;

    private Button confirmBtn;
    /// <summary>
    /// 确定按钮
    /// </summary>
    public Button ConfirmBtn
    {
        get
        {
            return confirmBtn;
        }
    }

    private Button cancelBtn;
    /// <summary>
    /// 取消按钮
    /// </summary>
    public Button CancelBtn
    {
        get
        {
            return cancelBtn;
        }
    }

    private Button vicBtn;
    private Button defBtn;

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


    private Text dialogTittle;
    private Text dialogContent;
    private Text btnConfirm;
    private Text btnCanel;
    /// <summary>
    /// Container with a Victory child and a Defeated child. ShowTip activates the container and
    /// exactly one of the two children.
    /// </summary>
    private Transform dialogVicDefObj;
    private GameObject dialogVicObj;
    private GameObject dialogDefObj;

    //颜色
    private Color colorNormal = Color.white;
    //标准size
    private Vector3 normalScale = Vector3.one;
    private Color colorAlpha = new Color(0, 0, 0, 0);

    /// <summary>
    /// Looked up by name in OnRegister. ShowTip reads its IsTAS flag to pick the victory art and
    /// text. The as-cast yields null if the registered object is not a PlayDartProxy.
    /// </summary>
    private PlayDartProxy _proxy;

    /// <summary>
    /// Stores the prefab in viewRootCache before OnInit runs. Resources.Load returns null for a
    /// path that does not exist.
    /// </summary>
    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/PlayDart/PlayDartView");
        _proxy=Facadex.Instance.RetrieveProxy("PLAYDART_PROXY") as PlayDartProxy;
    }

    /// <summary>
    /// Each widget is found by a fixed path. If the prefab lacks one, Find returns null and the
    /// GetComponent call after it throws, which stops the rest of the setup, including mediator
    /// registration.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        backBtn = viewRoot.transform.Find("BackHall_Button").GetComponent<Button>();
        
        levelText = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text").GetComponent<Text>();
        firePointImage = viewRoot.transform.Find("FirePoint").gameObject;
        mGoalScoreText = viewRoot.transform.Find("Right/GoalScore/GoalScoreText").GetComponent<Text>();
        mNowScoreText = viewRoot.transform.Find("Right/NowScore/NowScoreText").GetComponent<Text>();
        getScore = viewRoot.transform.Find("Middle/Score/GetScore").GetComponent<Text>();
        text_WeaponNum = viewRoot.transform.Find("Right/RingNumSpr/RingNum").GetComponent<Text>();


        // The lookup goes through UIManager's ARCamera, so that camera must already exist when
        // OnInit runs.
        fireTarget = UIManager.Instance.ARCamera.transform.Find("FirePoint");



        powerSlider = viewRoot.transform.Find("Right/RingSlider").GetComponent<Slider>();
        mTextTimeStr = viewRoot.transform.Find("Right/GoalScore").GetComponent<Text>();
        mTextGoalStr = viewRoot.transform.Find("Right/NowScore").GetComponent<Text>();
        mTextTitleLeftStr = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text_Left").GetComponent<Text>();
        // Fills the static captions from the language table. The keys must exist in GameMgr's
        // language data.
        mTextTimeStr.text = GameMgr.Instance.GetLanguage("blockGoalScoreNum");
        mTextGoalStr.text = GameMgr.Instance.GetLanguage("blockNowScoreNum");
        mTextTitleLeftStr.text = GameMgr.Instance.GetLanguage("bottleTitleLeftStr");

        diaLogView = viewRoot.transform.Find("DialogView");
        diaLogViewLayer = viewRoot.transform.Find("StartLoad1").gameObject;
        // Starting at scale zero keeps the dialog invisible and gives the pop-in tweens their
        // starting size.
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
        // Sets the exit-confirmation texts once. The defeat branch of ShowTip later overwrites
        // dialogContent with defeatedContent, and the victory branch with clearContent or
        // victoryContent.
        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
        btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");

        // Score caption and value live directly under DialogView. Because of that, ShowBack hides
        // them and the result branches show them.
        tipsVictoryAllStr = diaLogView.transform.Find("nowkillEnemyNumTittle").GetComponent<Text>();

        tipsVictoryAllStr.text = GameMgr.Instance.GetLanguage("bottleGetScore");
        tipsVictoryNowkillEnemyNumValue = diaLogView.transform.Find("nowkillEnemyNumValue").GetComponent<Text>();

        // Created and registered last, after all the widget fields above have been assigned.
        ThisMediator = new Battle_PlayDartMediator("BATTLE_PLAY_DART_MEDIATOR", this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }

    #region  [dialog显示与关闭]
    //显示dialog窗口
    private bool isShowBack;
    /// <summary>
    /// Opens the dialog as the exit confirmation and sets isShowBack, which lets a later ShowTip
    /// replace it. Only the title and content are shown; the score labels are hidden.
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
        // Two-step pop: the dialog grows to 1.2 over 0.25 s, then settles to 1 over 0.15 s, so it
        // is fully open after 0.4 s.
        diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.OutQuad)
            .OnComplete(() =>
            {
                diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.OutQuad)
                    .OnComplete(() =>
                    {
                        // Buttons are enabled only after the pop finishes. GetComponentsInChildren
                        // is called on every pass and returns only buttons in active objects, so
                        // buttons under hidden parents keep their state.
                        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                        {
                            diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                        }
                    });
            });

    }

    /// <summary>
    /// 显示胜利或者失败的标题
    /// </summary>
    /// <param name="tipType"></param>  
    public void ShowTips(BOTips tipType)
    {
        // Runs the result display as a coroutine on GameMgr's instance, so the one-frame delay in
        // ShowTip is driven by that object.
        GameMgr.Instance.StartCoroutine(ShowTip(tipType));
    }

    private IEnumerator ShowTip(BOTips tipType)
    {
        // Waits one frame before touching the dialog.
        yield return null;
        switch (tipType)
        {

            case BOTips.DEFEATED:
                ExternalConnectionScripts.Instance.canTrigger = true;
                Debug.Log("失败");
                // If no exit confirmation is open, an active dialog means a result is showing or
                // is still closing: Hideback deactivates it only at the end of its tween. In that
                // case this second result is dropped. If the confirmation is open, the result
                // replaces it.
                if (!isShowBack)
                {
                    if (diaLogView.gameObject.activeSelf || diaLogView.gameObject.activeSelf)
                        yield break;
                }
                isShowBack = false;
                // Stops any scale tween still running on the dialog, such as ShowBack's pop, so
                // the new pop starts from the current scale and no two tweens compete.
                diaLogView.transform.DOKill();


                //失败不显示dialogTittle
                dialogContent.gameObject.SetActive(false);
                dialogContent.text = GameMgr.Instance.GetLanguage("defeatedContent");
                dialogTittle.gameObject.SetActive(false);

                // Hides the confirm and cancel buttons through their parent objects and leaves
                // only the defeat button's parent visible.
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

                // Picks the English defeat title sprite when the language is EN; every other
                // language gets the default sprite.
                if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                {
                    tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG_ENGLISH");
                }
                else
                {
                    tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG");
                }



                // Resizes the image to the pixel size of the sprite just assigned, because the two
                // language sprites can differ in size.
                tipsDefeatedTextImg.SetNativeSize();
                tipsDefeatedTextImg.gameObject.SetActive(true);

                diaLogViewLayer.SetActive(true);
                diaLogView.gameObject.SetActive(true);
                // Same pop as ShowBack. The buttons become clickable only once the dialog has
                // settled at scale 1.
                diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.OutQuad)
                    .OnComplete(() =>
                    {
                        diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.OutQuad)
                            .OnComplete(() =>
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
                        yield break;
                }
                // Clears the confirmation mode, so a further ShowTip call while this result is
                // open is dropped by the check above.
                isShowBack = false;
                diaLogView.transform.DOKill();
                dialogTittle.gameObject.SetActive(false);

                confirmBtn.transform.parent.gameObject.SetActive(false);
                cancelBtn.transform.parent.gameObject.SetActive(false);
                defBtn.transform.parent.gameObject.SetActive(false);

                // Shows only the victory button's parent. Confirm, cancel and defeat stay hidden.
                vicBtn.transform.parent.gameObject.SetActive(true);

                tipsVictoryAllStr.gameObject.SetActive(true);
                tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(true);
                dialogVicObj.SetActive(true);
                dialogDefObj.SetActive(false);
                dialogVicDefObj.gameObject.SetActive(true);

                // The victory art depends on the language and on the proxy's IsTAS flag. With
                // IsTAS, the clear sprite and clearContent text replace the victory sprite;
                // otherwise victoryContent is used. In both language branches dialogContent stays
                // hidden, so only its text changes.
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


                // Resizes the victory image to whichever sprite was chosen last.
                tipsVictoryTextImg.SetNativeSize();
                tipsVictoryTextImg.gameObject.SetActive(true);

                diaLogViewLayer.SetActive(true);
                diaLogView.gameObject.SetActive(true);
                diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.OutQuad)
                    .OnComplete(() =>
                    {
                        diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.OutQuad)
                            .OnComplete(() =>
                            {
                                for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                                {
                                    diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                                }
                            });
                    });
                break;
        }

    }
    //以下代码显示或者关闭弹窗口
    public void Hideback()
    {
        //边框看不到前提下将会使得遮罩关闭
        // Buttons are disabled first, so nothing can be clicked during the close tween.
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
        {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }
        // Reverse pop: the dialog swells to 1.2 over 0.15 s, then shrinks to 0 over 0.25 s. The
        // dialog and overlay are deactivated only after the shrink, so ShowTip still sees the
        // dialog as active during these 0.4 s.
        diaLogView.transform.DOScale(normalScale * 1.2f, 0.15f).SetEase(Ease.OutQuad)
            .OnComplete(() =>
            {
                diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.OutQuad)
                    .OnComplete(() =>
                    {
                        // Clearing isShowBack here lets the next result open freely. The labels
                        // that ShowBack or ShowTip switched on are turned off, so each later
                        // opening sets its own visibility.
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


    #endregion


    /// <summary>
    /// Only forwards to the base class; the view adds no per-frame work.
    /// </summary>
    public override void Update()
    {
        base.Update();
    }
}
