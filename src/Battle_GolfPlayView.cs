/*
 * Drives the golf battle HUD and one shared dialog panel that serves both as the exit prompt and
 * as the victory or defeat popup. OnRegister loads the prefab and the proxy. OnInit then looks up
 * every child of viewRoot by path, fills the localized texts, hides the dialog at zero scale and
 * registers the mediator. ShowBack and Hideback open and close the exit prompt, and ShowTips
 * reconfigures the same panel for a result, with isShowBack deciding whether a result replaces the
 * prompt or is dropped. Update turns the minimap sweep each frame to follow the AR camera's yaw.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Battle_GolfPlayView : UIView
{
    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/GolfPlay/GolfPlayView");
        // The victory branch of ShowTip reads _proxy.IsTAS, so this lookup must yield a
        // GolfPlayProxy before a victory popup is shown.
        _proxy = Facadex.Instance.RetrieveProxy("GOLFPLAY_PROXY") as GolfPlayProxy;
    }

    public override void OnInit()
    {
        base.OnInit();
        // Every lookup uses a fixed path, so a renamed or moved child in the prefab makes Find
        // return null and the chained GetComponent call throw.
        backBtn = viewRoot.transform.Find("BackHall_Button").GetComponent<Button>();
        levelText = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text").GetComponent<Text>();
        firePointImage = viewRoot.transform.Find("FirePoint").gameObject;
        getScore = viewRoot.transform.Find("Middle/Score/GetScore").GetComponent<Text>();
        miniMap = viewRoot.transform.Find("MiniMap/Saomiao");
        // Captures the sweep's starting rotation, so Update can keep its x and y and replace only
        // z.
        miniMapEul = miniMap.localEulerAngles;
        powerSlider = viewRoot.transform.Find("Right/Slider").GetComponent<Slider>();
        text_WeaponNum = viewRoot.transform.Find("Right/WeaponNumSpr/WeaponNum").GetComponent<Text>();

        mTextTitleLeftStr = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text_Left").GetComponent<Text>();
        mTextTitleLeftStr.text = GameMgr.Instance.GetLanguage("bottleTitleLeftStr");

        diaLogView = viewRoot.transform.Find("DialogView");
        diaLogViewLayer = viewRoot.transform.Find("StartLoad1").gameObject;
        // Zero scale keeps the dialog invisible until a show tween grows it from here.
        diaLogView.localScale = Vector3.zero;

        // The result art sits under VictoryDefeated with one child per outcome, and ShowTip turns
        // on exactly one of them.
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
        btnCanel= viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();

        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        // This is the only place the exit prompt text is set, and ShowTip overwrites
        // dialogContent.text with result text.
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
        btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");

        tipsVictoryAllStr = diaLogView.transform.Find("nowkillEnemyNumTittle").GetComponent<Text>();
        tipsVictoryAllStr.text =GameMgr.Instance.GetLanguage("DartVictory");
        tipsVictoryNowkillEnemyNumValue = diaLogView.transform.Find("nowkillEnemyNumValue").GetComponent<Text>();

        // The mediator is created last, after every field is bound, so it only ever sees a fully
        // populated view.
        ThisMediator = new Battle_GolfPlayMediator("GOLF_PLAY_MEDIATOR", this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }

    #region 字段/属性
    public Button BackBtn
    {
        get { return backBtn; }
        set { backBtn = value; }
    }

    public int LevelText
    {
        // Convert.ToInt32 parses the label, so "3" gives 3, while empty or non-numeric text throws
        // FormatException.
        get { return Convert.ToInt32(levelText.text); }
        set { levelText.text = value.ToString(); }
    }

    public GameObject FirePointImage
    {
        get { return firePointImage; }
        set { firePointImage = value; }
    }
    public Image TipsDefeatedTextImg
    {
        get { return tipsDefeatedTextImg; }
        set { tipsDefeatedTextImg = value; }
    }

    public Image TipsVictoryTextImg
    {
        get { return tipsVictoryTextImg; }
        set { tipsVictoryTextImg = value; }
    }
    public int TipsVictoryNowkillEnemyNumValue
    {
        get { return Convert.ToInt32(tipsVictoryNowkillEnemyNumValue.text); }
        set { tipsVictoryNowkillEnemyNumValue.text = value.ToString(); }
    }

    /// <summary>
    /// Reads and writes the same label as TipsVictoryNowkillEnemyNumValue, so both outcomes show
    /// their count in that one text.
    /// </summary>
    public int TipsDefeatedNowkillEnemyNumValue
    {
        get { return Convert.ToInt32(tipsVictoryNowkillEnemyNumValue.text); }
        set { tipsVictoryNowkillEnemyNumValue.text = value.ToString(); }
    }

    public Text GetScore
    {
        get { return getScore; }
        set { getScore = value; }
    }

    public Slider PowerSlider
    {
        get { return powerSlider; }
    }

    public Text Text_WeaponNum
    {
        get { return text_WeaponNum; }
        set { text_WeaponNum = value; }
    }

    public Transform MiniMap
    {
        get { return miniMap; }

    }

    public Button ConfirmBtn
    {
        get { return confirmBtn; }
    }
    public Button CancelBtn
    {
        get { return cancelBtn; }
    }

    public Button DefBtn
    {
        get { return defBtn; }
        set { defBtn = value; }
    }
    public Button VicBtn
    {
        get { return vicBtn; }
        set { vicBtn = value; }
    }
    #endregion

    #region 其他方法
    private GolfPlayProxy _proxy;
    private Vector3 miniMapEul = Vector3.zero;
    private Vector3 miniMapTargetEul = Vector3.zero;
    private Color colorNormal = Color.white;
    /// <summary>
    /// The resting dialog scale, which the open and close tweens overshoot by a factor of 1.2.
    /// </summary>
    private Vector3 normalScale = Vector3.one;
    private Color colorAlpha = new Color(0, 0, 0, 0);
    public void ShowBack()
    {
        // The flag is set before the tween starts, so a result popup that arrives while the prompt
        // is still opening takes it over.
        isShowBack = true;
        // The kill count texts are hidden because the prompt shows only the title, the content and
        // the buttons.
        tipsVictoryAllStr.gameObject.SetActive(false);
        tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(false);
        diaLogView.gameObject.SetActive(true);
        diaLogViewLayer.SetActive(true);
        dialogTittle.gameObject.SetActive(true);
        dialogContent.gameObject.SetActive(true);
        // Scales 0 to 1.2 in 0.25 s and then to 1 in 0.15 s, and buttons come back only after that
        // 0.4 s, so taps during the pop do nothing.
        diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
            {
                // GetComponentsInChildren skips inactive objects by default, so only buttons under
                // active parents are enabled.
                for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                {
                    diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                }
                
            });
            
        });
    }

    public void Hideback()
    {
        // Buttons are disabled before the tween, so a second tap can't act while the panel closes.
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
        {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }
        // Closes in reverse, from 1 to 1.2 in 0.15 s and then to 0 in 0.25 s.
        diaLogView.transform.DOScale(normalScale * 1.2f, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
            {
                // Deactivation waits for the shrink to end, and isShowBack stays set until then, so
                // a result popup arriving in that window takes over the dialog.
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
        // The coroutine runs on GameMgr's instance, so it lives as long as that object does.
        GameMgr.Instance.StartCoroutine(ShowTip(tipType));
    }

    IEnumerator ShowTip(BOTips tipType)
    {
        // Waiting one frame makes the checks below see the dialog state of the next frame,
        // including a ShowBack or Hideback started in the same frame as the result.
        yield return null;
        switch (tipType)
        {
            case BOTips.DEFEATED://失败
                {
                    // Set before any early exit, so it happens even when this popup is dropped.
                    ExternalConnectionScripts.Instance.canTrigger = true;

                        // With no exit prompt flagged, an active panel means a result is already
                        // showing, so this one is dropped. When the prompt is flagged, its tweens
                        // are killed and this popup takes over. Without the kill, a pending
                        // Hideback OnComplete would later deactivate the new popup.
                        if (!isShowBack)
                        {
                            if (diaLogView.gameObject.activeSelf || diaLogView.gameObject.activeSelf)
                            {
                                yield break;
                            }
                        }
                        else
                        {
                            isShowBack = false;
                            // DOKill does not complete the tweens by default, so the scale stays
                            // wherever it stopped and the tween below grows from there.
                            diaLogView.transform.DOKill();
                        }
                        
                        // The content and title stay hidden in a result popup, and only the art,
                        // the kill count and the result button show.
                        dialogContent.gameObject.SetActive(false);
                        dialogContent.text = GameMgr.Instance.GetLanguage("defeatedContent");
                        dialogTittle.gameObject.SetActive(false);

                        // Only the defeat button's holder is active, so after the pop the loop
                        // enables just that button among the dialog's buttons.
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
                        // The English sprite is used only when the language equals GameMgr.EN, and
                        // any other language gets the default art.
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG_ENGLISH");
                        }
                        else {
                            tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG");
                        }
                        // Resizes the image to whichever sprite was chosen, because the two
                        // language variants can differ in size.
                        tipsDefeatedTextImg.SetNativeSize();
                        tipsDefeatedTextImg.gameObject.SetActive(true);

                        diaLogViewLayer.SetActive(true);
                        diaLogView.gameObject.SetActive(true);
                        // The same 0.4 s pop as ShowBack, with buttons enabled only after it ends.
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
                    break;
                }
            // Mirrors the defeat branch with the victory art and the victory button.
            case BOTips.VICTORY://胜利
                {
                    ExternalConnectionScripts.Instance.canTrigger = true;

                        if (!isShowBack)
                        {
                            if (diaLogView.gameObject.activeSelf || diaLogView.gameObject.activeSelf)
                            {
                                yield break;
                            }
                        }
                        else
                        {
                            isShowBack = false;
                            diaLogView.transform.DOKill();
                        }
                        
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

                        // There are four outcomes. English and IsTAS give TIP_CLEAR_ENGLISH with
                        // clearContent, and English alone gives KO_VICTORYTEXTIMG_ENGLISH with
                        // victoryContent. Other languages and IsTAS give TIP_CLEAR with
                        // clearContent, and other languages alone give KO_VICTORYTEXTIMG with
                        // victoryContent.
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            dialogContent.gameObject.SetActive(false);
                            tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG_ENGLISH");
                            // When IsTAS is set, it replaces the sprite chosen just above.
                            if(_proxy.IsTAS)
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
                        // Resizes to the final sprite, since the clear art and the victory art can
                        // differ in size.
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
                    break;
                }
        }
    }


    public override void Update()
    {
        base.Update();
        // The camera's local yaw drives the sweep's z as its negative. For example, a yaw of 30°
        // gives z = -30°, while x and y stay at the values captured in OnInit.
        rotateZ = UIManager.Instance.ARCamera.gameObject.transform.localEulerAngles.y;
        miniMapTargetEul = new Vector3(miniMapEul.x, miniMapEul.y, -rotateZ);
        // This is written every frame, so any other rotation set on the sweep is overwritten on
        // the next Update.
        miniMap.gameObject.transform.localEulerAngles = miniMapTargetEul;
    }

    #endregion

    #region 按钮
    private Button backBtn;
    private Text levelText;
    private GameObject firePointImage;
    private Text getScore;
    private Text mTextTitleLeftStr;

    private Slider powerSlider;
    private Text text_WeaponNum;
    private Transform miniMap;
    float rotateZ = 0.0f;
    private Text tipsVictoryAllStr;
    private Text tipsVictoryNowkillEnemyNumValue;

    private Transform diaLogView;
    private GameObject diaLogViewLayer;
    private Button confirmBtn;
    private Button cancelBtn;
    private Button vicBtn;
    private Button defBtn;

    private Text dialogTittle;
    private Text dialogContent;
    private Text btnConfirm;
    private Text btnCanel;

    private Transform dialogVicDefObj;
    private GameObject dialogVicObj;
    private GameObject dialogDefObj;

    private Image tipsVictoryTextImg;
    private Image tipsDefeatedTextImg;

    /// <summary>
    /// True while the exit prompt is open or closing. The end of Hideback's close or a result
    /// popup clears it.
    /// </summary>
    private bool isShowBack = false;
    #endregion
}
