/*
 * Drives the idiom-elimination battle screen. OnRegister loads the screen prefab and looks up the
 * proxy that supplies the star count and the IsTAS flag. OnInit finds widgets by hierarchy path,
 * sets the localized text of the exit dialog, and registers a mediator built on this view. The
 * mediator reaches the buttons through read-only properties. One dialog panel is reused for both
 * the exit prompt and the victory or defeat popup, and it opens and closes with two-step DOTween
 * scale pops. The isHidingBack flag lets a result popup take over the panel while Hideback is
 * still shrinking it.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Battle_IdiomEliminateView : UIView
{
    Button backBtn;
    Text levelText;
    GameObject firePointImage;
    Transform fireTarget;
    Image _timeImg;
    Text getScore;
    //总弹出框
    Transform diaLogView;
    GameObject diaLogViewLayer;
    //确认取消框
    Button confirmBtn;
    Button cancelBtn;
    //胜利失败框
    Button vicBtn;
    Button defBtn;
    Button mTrigger;

    /// <summary>
    /// Resting scale for the dialog pops. Each pop overshoots to 1.2 times this value before
    /// settling.
    /// </summary>
    Vector3 normalScale = Vector3.one;
    Color colorNormal = Color.white;
    Color colorAlpha = new Color(0, 0, 0, 0);


    Text dialogTittle;
    Text dialogContent;
    Text btnConfirm;
    Text btnCanel;

    Transform dialogVicDefObj;
    GameObject dialogVicObj;
    GameObject dialogDefObj;

    Image tipsVictoryTextImg;
    Image tipsDefeatedTextImg;
    /// <summary>
    /// Three star icons, matching StartBg1 to StartBg3 in the hierarchy. A victory lights the first
    /// _proxy.Star of them.
    /// </summary>
    GameObject[] dialogStar = new GameObject[3];

    IdiomEliminateProxy _proxy;

    public Button BackBtn { get => backBtn; }
    public Button ConfirmBtn { get => confirmBtn; }
    public Button CancelBtn { get => cancelBtn; }
    public Button VicBtn { get => vicBtn; }
    public Button DefBtn { get => defBtn; }
    public Button Trigger { get => mTrigger; }

    /// <summary>
    /// The getter parses the label with Convert.ToInt32, so the label must hold a plain integer or
    /// a FormatException is thrown. The setter writes the decimal string, so 7 becomes "7".
    /// </summary>
    public int LevelText { get => Convert.ToInt32(levelText.text); set => levelText.text = value.ToString(); }
    public Image TipsVictoryTextImg { get => tipsVictoryTextImg; set => tipsVictoryTextImg = value; }
    public Image TipsDefeatedTextImg { get => tipsDefeatedTextImg; set => tipsDefeatedTextImg = value; }
    public Image TimeImg { get => _timeImg; set => _timeImg = value; }
    public GameObject FirePointImage { get => firePointImage; }
    public Transform FireTarget { get => fireTarget; }
    public Transform DialogVicDefObj { get => dialogVicDefObj; }
    public GameObject DialogVicObj { get => dialogVicObj; }
    public GameObject DialogDefObj { get => dialogDefObj; }
    public GameObject[] DialogStar { get => dialogStar;}
    public Text GetScore { get => getScore; set => getScore = value; }

    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        // The prefab path is relative to a Resources folder. Resources.Load returns null if
        // nothing is found there.
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/IdiomEliminate/IdiomEliminateView");
        // The proxy is looked up by a string key. The as-cast gives null if that key holds another
        // type. ShowTip reads Star and IsTAS from this field, so OnRegister must run before any
        // result popup.
        _proxy = Facadex.Instance.RetrieveProxy("IDIOMELIMINATE_PROXY") as IdiomEliminateProxy;
    }

    public override void OnInit()
    {
        base.OnInit();
        backBtn = viewRoot.transform.Find("BackHall_Button").GetComponent<Button>();
        levelText = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text").GetComponent<Text>();
        firePointImage = viewRoot.transform.Find("FirePoint").gameObject;
        _timeImg = viewRoot.transform.Find("Middle/StartTimeImg").GetComponent<Image>();
        getScore = viewRoot.transform.Find("Middle/Score/GetScore").GetComponent<Text>();

        // This transform is found under the AR camera rather than the view root, so it follows the
        // camera.
        fireTarget = UIManager.Instance.ARCamera.transform.Find("FirePoint");
        //弹出框
        diaLogView = viewRoot.transform.Find("DialogView");
        diaLogViewLayer = viewRoot.transform.Find("StartLoad1").gameObject;
        // The dialog starts at zero scale, so the first pop grows it from nothing.
        diaLogView.localScale = Vector3.zero;
        //胜利失败框
        dialogVicDefObj = diaLogView.transform.Find("VictoryDefeated");
        //胜利
        dialogVicObj = dialogVicDefObj.Find("Victory").gameObject;
        tipsVictoryTextImg = dialogVicObj.transform.Find("VicImg").GetComponent<Image>();
        //失败
        dialogDefObj = dialogVicDefObj.Find("Defeated").gameObject;
        tipsDefeatedTextImg = dialogDefObj.transform.Find("DefeatedImg").GetComponent<Image>();

        // These are full paths from the view root, passing through the same VictoryDefeated node
        // stored above.
        dialogStar[0] = viewRoot.transform.Find("DialogView/VictoryDefeated/Start/StartBg1/Start1").gameObject;
        dialogStar[1] = viewRoot.transform.Find("DialogView/VictoryDefeated/Start/StartBg2/Start2").gameObject;
        dialogStar[2] = viewRoot.transform.Find("DialogView/VictoryDefeated/Start/StartBg3/Start3").gameObject;

        confirmBtn = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
        cancelBtn = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn").GetComponent<Button>();
        vicBtn = viewRoot.transform.Find("DialogView/VicBtn/VicBtn").GetComponent<Button>();
        defBtn = viewRoot.transform.Find("DialogView/DefBtn/DefBtn").GetComponent<Button>();
        mTrigger = viewRoot.transform.Find("Right/SkillButton/Trigger/Trigger").GetComponent<Button>();
        dialogTittle = viewRoot.transform.Find("DialogView/TitleTxt").GetComponent<Text>();
        dialogContent = viewRoot.transform.Find("DialogView/ContentTxt").GetComponent<Text>();
        btnConfirm = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();
        btnCanel = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();

        // These texts are set once here from the language table. A language change after init does
        // not update them.
        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
        btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");


        //初始化中介者
        ThisMediator = new Battle_IdiomEliminateMediator("IDIOMELIMINATE_MEDIATOR", this);
        // The mediator is registered under "IDIOMELIMINATE_MEDIATOR" and holds this view.
        Facadex.Instance.RegisterMediator(ThisMediator);


    }

    // True while Hideback shrinks the exit dialog; a result popup arriving then takes it over.
    private bool isHidingBack;

    /// <summary>
    /// Shows the exit prompt. It grows the panel to 1.2x over 0.25 s, settles it to 1x over 0.15 s,
    /// and only then enables the dialog's buttons. It turns the title and content back on but does
    /// not reactivate the confirm and cancel rows, which ShowTip turns off.
    /// </summary>
    public void ShowBack()
    {
        diaLogView.gameObject.SetActive(true);
        diaLogViewLayer.SetActive(true);
        dialogTittle.gameObject.SetActive(true);
        dialogContent.gameObject.SetActive(true);
        diaLogView.transform.DOScale(normalScale*1.2f, 0.25f).SetEase(Ease.OutCubic).OnComplete(() =>
        {
            diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.OutCubic).OnComplete(() =>
            {
                // GetComponentsInChildren without includeInactive skips inactive objects, so only
                // buttons under active parents are enabled. The array is fetched again on each
                // pass.
                for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                {

                    diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                }

            });
        });
    }

    public void Hideback()
    {
        // The flag is set before the tween so a result popup arriving during the shrink is allowed
        // through.
        isHidingBack = true;
        dialogTittle.gameObject.SetActive(false);
        dialogContent.gameObject.SetActive(false);
        // Buttons are disabled first so nothing can be clicked while the panel shrinks.
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
        {

            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }
        diaLogView.transform.DOScale(normalScale * 1.2f, 0.15f).SetEase(Ease.OutCubic).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.OutCubic).OnComplete(() =>
            {
                // The flag is cleared and the panel deactivated only when the shrink finishes. If
                // ShowTip kills these tweens, this callback never runs.
                isHidingBack = false;
                diaLogView.gameObject.SetActive(false);
                diaLogViewLayer.SetActive(false);
            });
        });
    }

    public void ShowTips(BOTips tipType)
    {
        // The coroutine runs on GameMgr.Instance rather than on this view.
        GameMgr.Instance.StartCoroutine(ShowTip(tipType));
    }
    IEnumerator ShowTip(BOTips tipType)
    {
        // Waiting one frame means a Hideback called in the same frame has already set isHidingBack
        // before the check below runs.
        yield return null;
        switch (tipType)
        {
            case BOTips.DEFEATED:
                Debug.Log("失败");
                // A result popup is dropped if the dialog is already active, unless Hideback is
                // still shrinking it; then the popup takes it over.
                if ((diaLogView.gameObject.activeSelf || diaLogView.gameObject.activeSelf) && !isHidingBack)
                {
                    yield break;
                }
                isHidingBack = false;
                // DOKill stops Hideback's running tweens, so their completion callback never hides
                // the panel. That is why the flag is cleared by hand just above.
                diaLogView.transform.DOKill();
                dialogContent.gameObject.SetActive(false);
                // The confirm and cancel rows are hidden through their parent objects, and only
                // the defeat button row is shown.
                confirmBtn.transform.parent.gameObject.SetActive(false);
                cancelBtn.transform.parent.gameObject.SetActive(false);
                defBtn.transform.parent.gameObject.SetActive(true);
                vicBtn.transform.parent.gameObject.SetActive(false);

                dialogVicObj.SetActive(false);
                dialogDefObj.SetActive(true);

                // A defeat shows no stars.
                dialogStar[0].SetActive(false);
                dialogStar[1].SetActive(false);
                dialogStar[2].SetActive(false);
                dialogVicDefObj.gameObject.SetActive(true);
                dialogTittle.gameObject.SetActive(false);
                // The defeat text sprite is chosen by language.
                if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                {
                    tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG_ENGLISH");
                }
                else
                {
                    tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG");
                }
                // The sprites differ in size, so the image is resized to the pixel size of the new
                // sprite.
                tipsDefeatedTextImg.SetNativeSize();
                diaLogViewLayer.SetActive(true);
                diaLogView.gameObject.SetActive(true);
                // This is the same pop as ShowBack. Buttons are enabled only after the settle
                // step, so the result button cannot be clicked mid-animation.
                diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.OutCubic).OnComplete(() =>
                {
                    diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.OutCubic).OnComplete(() =>
                    {
                        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                        {
                            diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                        }

                    });
                });

                break;
            case BOTips.VICTORY:
                Debug.Log("胜利");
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

                dialogVicObj.SetActive(true);
                dialogDefObj.SetActive(false);

                dialogVicDefObj.gameObject.SetActive(true);
                dialogTittle.gameObject.SetActive(false);
                // Lights stars in order from index 0. For example, Star = 2 turns on dialogStar[0]
                // and dialogStar[1].
                for (int a = 0; a < _proxy.Star; a++)
                {
                    dialogStar[a].SetActive(true);
                }
                if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                {
                    tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG_ENGLISH");
                    // When IsTAS is set, the clear sprite replaces the victory sprite assigned
                    // just above.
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
                diaLogViewLayer.SetActive(true);
                diaLogView.gameObject.SetActive(true);
                diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.OutCubic).OnComplete(() =>
                {
                    diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.OutCubic).OnComplete(() =>
                    {
                        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                        {
                            diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                        }

                    });
                });

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Adds nothing to the base update.
    /// </summary>
    public override void Update()
    {
        base.Update();
    }

}
