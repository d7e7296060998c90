/*
 * Screen view for the arithmetic battle. OnRegister loads its prefab and fetches the
 * DOARITHMETIC_PROXY. OnInit looks up every widget by child path, fills in localized texts and
 * registers a Battle_DoArithmeticMediator, which reaches the widgets through the public
 * properties. One dialog panel serves both as the exit confirmation and as the victory or defeat
 * result, and DOTween pop-in and pop-out animations scale it up from zero. ShowBack and Hideback
 * drive the exit form, while ShowTips runs a coroutine on GameMgr that swaps in the result form
 * and can cut off an exit dialog that is open or still animating.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class Battle_DoArithmeticView : UIView
{

    private Button backBtn;                                                         // back菜单

    private Text levelText;                                                         // 等级text
    private GameObject firePointImage;                                              // 火焰点UI

    private Text arithmeticNameStr;                                                 // 算数名称Text
    private Text arithmeticNumStr;                                                  // 剩余计算式Text

    private Text problemStr;                                                        // 问题剩余Text
    private Text interrogation;                                                     // 问号

    private Transform fireTarget;                                                   // 火焰点
    private Text text_Second;

    private GameObject _starTimeObj;
    private GameObject _gameStartObj;
    private Text _gameStartStr;

    public Button BackBtn { get { return backBtn; } }

    /// <summary>
    /// Level shown in the level label. The getter parses the label text with Convert.ToInt32, so it
    /// throws FormatException if the text is not a whole number and returns 0 if the text is null.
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

    public GameObject FirePointImage { get { return firePointImage; } }

    public Transform FireTarget { get { return fireTarget; } }

    public GameObject StarTimeObj { get { return _starTimeObj; } }
    public GameObject GameStartObj { get { return _gameStartObj; } }

    private Transform diaLogView;                                                   // 退出游戏的弹窗
    private GameObject diaLogViewLayer;                                             // 遮罩
    private Color colorNormal = Color.white;
    private Button confirmBtn;                                                      // 确认按钮
    private Button cancelBtn;                                                       // 取消按钮
    private Button vicBtn;
    private Button defBtn;
    private Button mTrigger;


    private Text dialogTittle;                                                      // 弹窗标题
    private Text dialogContent;                                                     // 弹窗内容

    public Text ArithmeticNameStr { get { return arithmeticNameStr; } set { arithmeticNameStr = value; } }
    public Text ArithmeticNumStr { get { return arithmeticNumStr; } set { arithmeticNumStr = value; } }

    public Text ProblemStr { get { return problemStr; } set { problemStr = value; } }
    public Text Interrogation { get { return interrogation; } set { interrogation = value; } }

    public Text Text_Second { get { return text_Second; } set { text_Second = value; } }

    public Text GameStartStr { get { return _gameStartStr; } set { _gameStartStr = value; } }

    private Text btnConfirm;                                                        // 确定按钮文本
    private Text btnCanel;                                                          // 取消按钮文本
    public Button ConfirmBtn { get { return confirmBtn; } }                         // 确定按钮属性
    public Button CancelBtn { get { return cancelBtn; } }                           // 取消按钮属性

    public Button VicBtn { get { return vicBtn; } }
    public Button DefBtn { get { return defBtn; } }

    private Vector3 normalScale = Vector3.one;
    private Color colorAlpha = new Color(0, 0, 0, 0);

    /// <summary>
    /// The three star images in the left panel, filled by OnInit from Start1 to Start3. Star
    /// returns this same array, so callers can change its entries.
    /// </summary>
    private GameObject[] star = new GameObject[3];

    public GameObject[] Star { get { return star; } }

    public Button Trigger { get { return mTrigger; } }

    private DoArithmeticProxy _proxy;

    /// <summary>
    /// The proxy cached here supplies the star count and the IsTAS flag read by the victory branch
    /// of ShowTip. If the facade holds no proxy under that name, or holds one of another type, the
    /// as cast leaves _proxy null.
    /// </summary>
    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/DoArithmetic/DoArithmeticView");
        _proxy = Facadex.Instance.RetrieveProxy("DOARITHMETIC_PROXY") as DoArithmeticProxy;
    }

    /// <summary>
    /// Resolves widgets by hierarchy path under viewRoot. If a child is renamed or moved in the
    /// prefab, Find returns null and the following GetComponent or gameObject call throws. The fire
    /// target is the one widget taken from the AR camera instead of from the view.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();

        text_Second = viewRoot.transform.Find("Middle/Time").GetComponent<Text>();
        _starTimeObj = viewRoot.transform.Find("Middle/StarTime").gameObject;

        backBtn = viewRoot.transform.Find("BackHall_Button").GetComponent<Button>();
        levelText = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text").GetComponent<Text>();
        firePointImage = viewRoot.transform.Find("FirePoint").gameObject;

        arithmeticNameStr = viewRoot.transform.Find("Right/ArithmeticName").GetComponent<Text>();
        arithmeticNumStr = viewRoot.transform.Find("Right/ArithmeticName/ArithmeticNumStr").GetComponent<Text>();

        problemStr = viewRoot.transform.Find("Right/Problems/ProblemStr").GetComponent<Text>();
        interrogation = viewRoot.transform.Find("Right/Problems/ProblemStr/Interrogation").GetComponent<Text>();

        _gameStartObj = viewRoot.transform.Find("GameStart").gameObject;
        _gameStartStr = viewRoot.transform.Find("GameStart/GameStarStr").GetComponent<Text>();
        _gameStartStr.text = GameMgr.instance.GetLanguage("DoArithmeticGameStartStr");

        fireTarget = UIManager.Instance.ARCamera.transform.Find("FirePoint");

        star[0] = viewRoot.transform.Find("Left/Start/StartBg1/Start1").gameObject;
        star[1] = viewRoot.transform.Find("Left/Start/StartBg2/Start2").gameObject;
        star[2] = viewRoot.transform.Find("Left/Start/StartBg3/Start3").gameObject;

        diaLogView = viewRoot.transform.Find("DialogView");
        diaLogViewLayer = viewRoot.transform.Find("StartLoad1").gameObject;
        // The dialog starts at zero scale, so it stays invisible until ShowBack or ShowTip grows
        // it; both animate from whatever scale it has at the time.
        diaLogView.localScale = Vector3.zero;

        dialogVicDefObj = diaLogView.transform.Find("VictoryDefeated");
        dialogVicObj = dialogVicDefObj.Find("Victory").gameObject;
        tipsVictoryTextImg = dialogVicObj.transform.Find("VicImg").GetComponent<Image>();

        dialogDefObj = dialogVicDefObj.Find("Defeated").gameObject;
        tipsDefeatedTextImg = dialogDefObj.transform.Find("DefeatedImg").GetComponent<Image>();

        dialogStar[0] = viewRoot.transform.Find("DialogView/VictoryDefeated/Start/StartBg1/Start1").gameObject;
        dialogStar[1] = viewRoot.transform.Find("DialogView/VictoryDefeated/Start/StartBg2/Start2").gameObject;
        dialogStar[2] = viewRoot.transform.Find("DialogView/VictoryDefeated/Start/StartBg3/Start3").gameObject;


        // The confirm and cancel buttons belong to the exit form, and vicBtn and defBtn belong to
        // the result form; ShowTip hides the parent object of each button it does not use.
        confirmBtn = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
        cancelBtn = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn").GetComponent<Button>();

        vicBtn = viewRoot.transform.Find("DialogView/VicBtn/VicBtn").GetComponent<Button>();
        defBtn = viewRoot.transform.Find("DialogView/DefBtn/DefBtn").GetComponent<Button>();

        mTrigger = viewRoot.transform.Find("Right/SkillButton/Trigger/Trigger").GetComponent<Button>();

        dialogTittle = viewRoot.transform.Find("DialogView/TitleTxt").GetComponent<Text>();
        dialogContent = viewRoot.transform.Find("DialogView/ContentTxt").GetComponent<Text>();
        btnConfirm = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();
        btnCanel = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();

        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
        btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");

        arithmeticNameStr.text = GameMgr.Instance.GetLanguage("remaining");
        // The mediator receives this view and is registered as DO_ARITHMETIC_MEDIATOR, the name
        // that Battle_DoArithmeticMgr removes in its OnDestroy.
        ThisMediator = new Battle_DoArithmeticMediator("DO_ARITHMETIC_MEDIATOR", this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }

    /// <summary>
    /// True while the exit dialog is opening, open or closing; ShowTip uses it to let a result
    /// replace that dialog.
    /// </summary>
    bool isShowBack;
    /// <summary>
    /// Opens the exit form. The panel grows to 1.2 times its size over 0.25 s, settles to 1 over
    /// 0.15 s, and only then enables its buttons, so nothing can be clicked during the animation.
    /// isShowBack is set first so that a result arriving during the opening can take over the
    /// dialog.
    /// </summary>
    public void ShowBack()
    {
        isShowBack = true;

        diaLogView.gameObject.SetActive(true);

        diaLogViewLayer.SetActive(true);

        dialogTittle.gameObject.SetActive(true);
        dialogContent.gameObject.SetActive(true);


        diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(global::DG.Tweening.Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(global::DG.Tweening.Ease.Linear).OnComplete(() =>
            {
                // GetComponentsInChildren skips inactive objects by default, so only buttons under
                // active parents are enabled; the array is fetched again on every check and every
                // access.
                for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                {
                    diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                }
            });
        });
    }

    /// <summary>
    /// Closes the exit form. The buttons are disabled at once, the panel swells to 1.2 over 0.15 s
    /// and then shrinks to zero over 0.25 s. Only after those 0.4 s is isShowBack cleared and the
    /// panel, mask and texts deactivated.
    /// </summary>
    public void Hideback()
    {
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
        {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }


        diaLogView.transform.DOScale(normalScale * 1.2f, 0.15f).SetEase(global::DG.Tweening.Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(global::DG.Tweening.Ease.Linear).OnComplete(() =>
            {
                // Until this callback runs, ShowTip still treats the dialog as the exit form and
                // may replace it.
                isShowBack = false;
                dialogTittle.gameObject.SetActive(false);
                dialogContent.gameObject.SetActive(false);
                diaLogView.gameObject.SetActive(false);
                diaLogViewLayer.SetActive(false);
            });
        });
    }

    /// <summary>
    /// Stars on the result dialog, filled by OnInit. The victory branch of ShowTip lights the first
    /// _proxy.Star of them, and the defeat branch turns all three off.
    /// </summary>
    GameObject[] dialogStar = new GameObject[3];
    Transform dialogVicDefObj;
    GameObject dialogVicObj;
    GameObject dialogDefObj;
    Image tipsVictoryTextImg;                                                        // 提示图片文本
    Image tipsDefeatedTextImg;                                                       // 提示图片文本

    public Image TipsVictoryTextImg { get { return tipsVictoryTextImg; } set { tipsVictoryTextImg = value; } }
    public Image TipsDefeatedTextImg { get { return tipsDefeatedTextImg; } set { tipsDefeatedTextImg = value; } }
    public Transform DialogVicDefObj { get { return dialogVicDefObj; } }
    public GameObject DialogVicObj { get { return dialogVicObj; } }
    public GameObject DialogDefObj { get { return dialogDefObj; } }

    public GameObject[] DialogStar { get { return dialogStar; } }

    /// <summary>
    /// 显示文本框
    /// </summary>
    public void ShowTips(BOTips tipType)
    {
        GameMgr.Instance.StartCoroutine(ShowTip(tipType));
    }


    /// <summary>
    /// After a one-frame wait, fills and opens the dialog with the victory or defeat form; any
    /// other BOTips value does nothing. Both branches set
    /// ExternalConnectionScripts.Instance.canTrigger to true before deciding whether to show
    /// anything.
    /// </summary>
    IEnumerator ShowTip(BOTips tipType)
    {
        yield return null;

        switch (tipType)
        {
            case BOTips.DEFEATED:
                {
                    ExternalConnectionScripts.Instance.canTrigger = true;

                    // If no exit dialog is in progress but the panel is active, a result is
                    // already on screen and this one is dropped. If the exit dialog is open or
                    // animating, the code goes on and turns it into the result form.
                    if (!isShowBack)
                    {
                        if (diaLogView.gameObject.activeSelf || diaLogView.gameObject.activeSelf)
                        {
                            yield break;
                        }
                    }
                    isShowBack = false;
                    // DOKill stops the running tweens without completing them, so their OnComplete
                    // callbacks never fire, including Hideback's deactivation and flag reset. The
                    // new pop-in then starts from the current scale.
                    diaLogView.transform.DOKill();
                    dialogContent.gameObject.SetActive(false);
                    dialogTittle.gameObject.SetActive(false);
                    dialogDefObj.SetActive(true);
                    dialogVicObj.SetActive(false);
                    confirmBtn.transform.parent.gameObject.SetActive(false);
                    cancelBtn.transform.parent.gameObject.SetActive(false);
                    defBtn.transform.parent.gameObject.SetActive(true);
                    vicBtn.transform.parent.gameObject.SetActive(false);

                    // Defeat shows no stars, so all three are switched off whatever an earlier
                    // result left on.
                    dialogStar[0].SetActive(false);
                    dialogStar[1].SetActive(false);
                    dialogStar[2].SetActive(false);

                    dialogVicDefObj.gameObject.SetActive(true);

                    // The English sprite is picked only when the language code equals GameMgr.EN;
                    // every other language gets the default sprite.
                    if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                    {
                        tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG_ENGLISH");
                    }
                    else
                    {
                        tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG");
                    }

                    // Called after each sprite swap, because otherwise the Image keeps the rect
                    // size it had before.
                    tipsDefeatedTextImg.SetNativeSize();

                    diaLogViewLayer.SetActive(true);
                    diaLogView.gameObject.SetActive(true);

                    // Same pop-in as ShowBack; the defeat button was activated above, so the final
                    // loop finds and enables it.
                    diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(global::DG.Tweening.Ease.Linear).OnComplete(() =>
                    {
                        diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(global::DG.Tweening.Ease.Linear).OnComplete(() =>
                        {
                            for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                            {
                                diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                            }
                        });
                    });
                    break;
                }

            case BOTips.VICTORY:
                {
                    Debug.Log("胜利");
                    ExternalConnectionScripts.Instance.canTrigger = true;

                    if (!isShowBack)
                    {
                        if (diaLogView.gameObject.activeSelf || diaLogView.gameObject.activeSelf)
                        {
                            yield break;
                        }
                    }
                    isShowBack = false;
                    diaLogView.transform.DOKill();
                    dialogContent.gameObject.SetActive(false);
                    dialogTittle.gameObject.SetActive(false);
                    dialogDefObj.SetActive(false);
                    confirmBtn.transform.parent.gameObject.SetActive(false);
                    cancelBtn.transform.parent.gameObject.SetActive(false);
                    defBtn.transform.parent.gameObject.SetActive(false);

                    // Lights stars starting at index 0. For example, if _proxy.Star is 2, Start1
                    // and Start2 turn on; a value above 3 would index past the array and throw.
                    for (int i = 0; i < _proxy.Star; i++)
                    {
                        dialogStar[i].SetActive(true);
                    }

                    if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                    {
                        tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG_ENGLISH");
                        // IsTAS replaces the victory sprite with the clear sprite in the same
                        // language.
                        if (_proxy.IsTAS)
                        {
                            tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
                        }
                    }
                    else
                    {
                        tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG");
                        if (_proxy.IsTAS)
                        {
                            tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
                        }
                    }

                    tipsVictoryTextImg.SetNativeSize();

                    // Unlike in the defeat branch, the victory panel and button are activated only
                    // after the pop-in, so they appear once the dialog reaches full size.
                    diaLogViewLayer.SetActive(true);
                    diaLogView.gameObject.SetActive(true);

                    diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(global::DG.Tweening.Ease.Linear).OnComplete(() =>
                    {
                        diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(global::DG.Tweening.Ease.Linear).OnComplete(() =>
                        {
                            // These are activated before the enabling loop because
                            // GetComponentsInChildren would not find vicBtn while its parent is
                            // inactive.
                            vicBtn.transform.parent.gameObject.SetActive(true);
                            dialogVicObj.SetActive(true);
                            dialogVicDefObj.gameObject.SetActive(true);
                            for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                            {
                                diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                            }
                        });
                    });
                    break;
                }
        }
    }

    /// <summary>
    /// Adds nothing to the base per-frame update.
    /// </summary>
    public override void Update()
    {
        base.Update();
    }
}
