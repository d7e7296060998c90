/*
 * Drives the maze battle HUD. It finds the score, time, level, crosshair, joystick and mini-map
 * widgets, and turns the mini-map against the AR camera's yaw every frame. It also runs one pop-up
 * dialog that serves both as the exit prompt and as the victory or defeat panel. OnRegister loads
 * the prefab and proxy, and OnInit then binds every widget by hierarchy path and registers the
 * mediator. ShowBack and Hideback scale the dialog in and out, while ShowTips starts a coroutine
 * that reshapes the same dialog for a result one frame later. The isShowBack flag decides whether
 * a result may take over a dialog that is already open.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Battle_OutOfMazeView : UIView
{
    private Button backBtn;//退出迷宫按钮
    private Text levelText;//游戏关卡数
    private GameObject firePointImage;//枪射击点
    private Text getScore;//当前得分

    private Text mTextTitleLeftStr;
    private Transform miniMap;


    /// <summary>
    /// Local rotation of the mini-map scan object, captured in OnInit; Update keeps its X and Y and
    /// replaces only Z.
    /// </summary>
    private Vector3 miniMapEul = Vector3.zero;
    private Vector3 miniMapTargetEul = Vector3.zero;
    /// <summary>
    /// Filled from the AR camera's local Y euler angle each frame, which Unity reports in the range
    /// 0 to 360.
    /// </summary>
    private float rotateZ;//Ar摄像机Z值
    private Text text_Second;//时间
    private Text mTextTimeStr;
    private GameObject mRocker;//摇杆

    //提示对象
    private Text tipsVictoryAllStr;
    private Text tipsVictoryNowkillEnemyNumValue;
    private Transform diaLogView;//对话窗口
    private GameObject diaLogViewLayer;//对话窗口遮罩
    private Button confirmBtn;//对话窗口确定按钮
    private Button cancelBtn;//对话窗口取消按钮
    private Button vicBtn;
    private Button defBtn;
    private Text dialogTittle;//对话窗口标题
    private Text dialogContent;//对话窗口内容
    private Text btnConfirm;//对话窗口输出Text
    private Text btnCanel;//对话窗口取消Text
    private Transform dialogVicDefObj;//对话窗口
    private GameObject dialogVicObj;//对话窗口
    private GameObject dialogDefObj;//对话窗口
    private Image tipsVictoryTextImg;
    private Image tipsDefeatedTextImg;
    /// <summary>
    /// Resting scale of the dialog; every pop animation overshoots to 1.2 times this and then
    /// settles back on it.
    /// </summary>
    private Vector3 normalScale = Vector3.one;
    private Color colorNormal = Color.white;//偷懒固定的正常颜色
    private Color colorAlpha = new Color(0, 0, 0, 0);

    /// <summary>
    /// Fetched in OnRegister; ShowTip reads its IsTAS flag to choose the victory text and sprite.
    /// The as cast leaves it null if the registered proxy has another type.
    /// </summary>
    private OutOfMazeProxy _proxy;

    /// <summary>
    /// True while the exit prompt owns the dialog; ShowTip lets a result replace an open dialog
    /// only while this is set.
    /// </summary>
    private bool isShowBack;
    /// <summary>
    /// Last tip type given to ShowTip, read again in OnDestroy.
    /// </summary>
    private BOTips mTipType;

    /// <summary>
    /// Loads the view prefab from Resources and looks up the maze proxy by name; both are kept for
    /// the later build and for ShowTip.
    /// </summary>
    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/OutOfMaze/OutOfMazeView");
        _proxy = Facadex.Instance.RetrieveProxy("OUTOFMAZE_PROXY") as OutOfMazeProxy;
    }

    /// <summary>
    /// Binds every widget by hierarchy path under viewRoot. Transform.Find returns null for a path
    /// that does not exist, so a renamed prefab child throws here on the following GetComponent or
    /// gameObject access.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        text_Second = viewRoot.transform.Find("Middle/StarTime/Time").GetComponent<Text>();
        backBtn = viewRoot.transform.Find("BackHall_Button").GetComponent<Button>();
        levelText = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text").GetComponent<Text>();
        firePointImage = viewRoot.transform.Find("FirePoint").gameObject;
        getScore = viewRoot.transform.Find("Middle/Score/GetScore").GetComponent<Text>();
        miniMap = viewRoot.transform.Find("MiniMap/Saomiao");
        // Captured once, so later frames rotate from the prefab's own X and Y instead of
        // accumulating.
        miniMapEul = miniMap.localEulerAngles;
        mRocker = viewRoot.transform.Find("Left/Rocker").gameObject;

        mTextTimeStr = viewRoot.transform.Find("Middle/StarTime").GetComponent<Text>();
        mTextTitleLeftStr = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text_Left").GetComponent<Text>();
        // Labels are localized once here through GameMgr's language table.
        mTextTimeStr.text = GameMgr.Instance.GetLanguage("bottleTimeStr");
        mTextTitleLeftStr.text = GameMgr.Instance.GetLanguage("bottleTitleLeftStr");


        diaLogView = viewRoot.transform.Find("DialogView");
        diaLogViewLayer = viewRoot.transform.Find("StartLoad1").gameObject;

        // Starting at zero scale keeps the dialog invisible and lets the first DOScale pop it out
        // from nothing.
        diaLogView.localScale = Vector3.zero;
        dialogVicDefObj = diaLogView.transform.Find("VictoryDefeated");
        dialogVicObj = dialogVicDefObj.Find("Victory").gameObject;
        tipsVictoryTextImg = dialogVicObj.transform.Find("VicImg").GetComponent<Image>();
        dialogDefObj = dialogVicDefObj.Find("Defeated").gameObject;
        tipsDefeatedTextImg = dialogDefObj.transform.Find("DefeatedImg").GetComponent<Image>();
        confirmBtn = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
        cancelBtn = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn").GetComponent<Button>();
        vicBtn = viewRoot.transform.Find("DialogView/VicBtn/VicBtn").GetComponent<Button>();
        // Both result buttons start hidden; only ShowTip turns on the one that matches the
        // outcome.
        vicBtn.transform.parent.gameObject.SetActive(false);
        defBtn = viewRoot.transform.Find("DialogView/DefBtn/DefBtn").GetComponent<Button>();
        defBtn.transform.parent.gameObject.SetActive(false);
        dialogTittle = viewRoot.transform.Find("DialogView/TitleTxt").GetComponent<Text>();
        dialogContent = viewRoot.transform.Find("DialogView/ContentTxt").GetComponent<Text>();
        btnConfirm = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();
        btnCanel = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();
        
        //设置对话
        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        // Default content is the exit question. ShowTip overwrites it for results, and ShowBack
        // does not reset it, so ShowBack shows whatever text was set last.
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
        btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");


        // Summary label text is localized here; the value beside it is filled through
        // TipsVictoryNowkillEnemyNumValue.
        tipsVictoryAllStr = diaLogView.transform.Find("nowkillEnemyNumTittle").GetComponent<Text>();
        tipsVictoryAllStr.text= GameMgr.Instance.GetLanguage("HasTimePoint");
        tipsVictoryNowkillEnemyNumValue = diaLogView.transform.Find("nowkillEnemyNumValue").GetComponent<Text>();

        // The mediator is created and registered last, once every field above has been assigned.
        ThisMediator = new Battle_OutOfMazeMediator("BATTLE_OUT_OF_MAZE_MEDIATOR",this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }

    //退出游戏对话
    public void ShowBack()
    {
        // Opens the exit prompt. The result summary is hidden, the title and question are shown,
        // and the dialog grows to 1.2 scale in 0.25 s, then settles to 1 in 0.15 s.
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
                // Buttons are enabled only after the 0.4 s pop ends, so a tap cannot land
                // mid-animation. GetComponentsInChildren skips inactive objects, so buttons under
                // hidden parents keep their state.
                for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                {
                    diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                }

            });
        });
    }

    /// <summary>
    /// Closes the dialog by disabling its buttons at once, overshooting to 1.2 scale in 0.15 s and
    /// then shrinking to zero in 0.25 s.
    /// </summary>
    public void Hideback()
    {
        // Disabling first stops a second click from firing while the close animation is still
        // running.
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
        {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }

        diaLogView.transform.DOScale(normalScale * 1.2f, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
            {
                // Objects are deactivated only once the scale reaches zero, so the shrink stays
                // visible. Until then isShowBack stays set, so a result may still replace the
                // prompt.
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

    //显示提示
    public void ShowTips(BOTips tipType)
    {
        // The coroutine runs under GameMgr and waits a frame before it acts, so the dialog changes
        // one frame after this call.
        GameMgr.Instance.SetGameCoroutine(ShowTip(tipType));
    }

    /// <summary>
    /// The level is stored only as label text. The getter parses it back with Convert.ToInt32,
    /// which throws FormatException if the text is not a plain integer.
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
    /// Reads and writes the same Text as TipsVictoryNowkillEnemyNumValue, because the victory and
    /// defeat branches of ShowTip both show that one label.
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
    //退出游戏按钮
    public Button BackBtn
    {
        get
        {
            return this.backBtn;
        }
        set
        {
            this.backBtn = value;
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
    //获得分数
    public Text GetScore
    {
        get
        {
            return this.getScore;
        }
        set
        {
            this.getScore = value;
        }
    }
    /// <summary>
    /// Read-only. Update sets the full local rotation every frame, so any rotation set elsewhere is
    /// overwritten on the next frame.
    /// </summary>
    public Transform MiniMap
    {
        get
        {
            return miniMap;
        }
    }
    //时间
    public Text Text_Second
    {
        get
        {
            return this.text_Second;
        }
        set
        {
            this.text_Second = value;
        }
    }
    //摇杆
    public GameObject Rocker
    {
        get
        {
            return this.mRocker;
        }
    }

    //确定按钮
    public Button ConfirmBtn
    {
        get
        {
            return this.confirmBtn;
        }
    }
    //取消按钮
    public Button CancelBtn
    {
        get
        {
            return this.cancelBtn;
        }
    }
    public Button DefBtn
    {
        get
        {
            return this.defBtn;
        }
        set
        {
            this.defBtn = value;
        }
    }
    public Button VicBtn
    {
        get
        {
            return this.vicBtn;
        }
        set
        {
            this.vicBtn = value;
        }
    }

    /// <summary>
    /// Waits one frame, then reshapes the shared dialog into the defeat or victory panel and pops
    /// it open. Any other BOTips value does nothing after the wait.
    /// </summary>
    private IEnumerator ShowTip(BOTips tipType)
    {
        // Stored before the wait, so OnDestroy reads the latest type.
        mTipType = tipType;
        yield return null;

        switch (tipType)
        {
            //失败
            case BOTips.DEFEATED:
                // Set before the guard, so it is switched on even when this result is dropped.
                ExternalConnectionScripts.Instance.canTrigger = true;
                // A dialog that is open for something other than the exit prompt, such as an
                // earlier result, is left alone. Example: after a defeat is shown, a victory
                // arrives; isShowBack is false and the dialog is active, so the coroutine ends
                // here.
                if (!isShowBack
                 && (diaLogView.gameObject.activeSelf || diaLogView.gameObject.activeSelf))
                {
                    yield break;
                }
                // Clearing the flag makes this result final: a later result will be dropped by the
                // guard above.
                isShowBack = false;
                // Kills the running scale tweens without running their OnComplete, so a Hideback
                // shrink that is in progress cannot deactivate the dialog after the result has
                // been set up.
                diaLogView.transform.DOKill();

                dialogContent.gameObject.SetActive(false);
                // Content text is replaced but stays hidden; the panel shows the sprite and the
                // summary instead.
                dialogContent.text = GameMgr.Instance.GetLanguage("defeatedContent");
                dialogTittle.gameObject.SetActive(false);
                // The exit prompt buttons give way to the defeat button alone.
                confirmBtn.transform.parent.gameObject.SetActive(false);
                cancelBtn.transform.parent.gameObject.SetActive(false);
                defBtn.transform.parent.gameObject.SetActive(true);
                vicBtn.transform.parent.gameObject.SetActive(false);
                dialogVicObj.gameObject.SetActive(false);
                dialogDefObj.gameObject.SetActive(true);
                dialogVicDefObj.gameObject.SetActive(true);
                
                tipsVictoryTextImg.gameObject.SetActive(false);
                tipsVictoryAllStr.gameObject.SetActive(true);
                tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(true);
                // English has its own sprite; every other language shares the default one.
                if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                {
                    tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG_ENGLISH");
                }
                else
                {
                    tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG");
                }

                // Resizes the Image to the chosen sprite's pixel size before it is shown.
                tipsDefeatedTextImg.SetNativeSize();
                tipsDefeatedTextImg.gameObject.SetActive(true);

                diaLogViewLayer.SetActive(true);
                diaLogView.gameObject.SetActive(true);

                // Same pop as ShowBack. Buttons are enabled only when it ends, and the hidden exit
                // and victory buttons are skipped because GetComponentsInChildren ignores inactive
                // objects.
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
            //胜利
            case BOTips.VICTORY:
                // Same early-exit rule as the defeat case: an open result dialog is never
                // replaced.
                ExternalConnectionScripts.Instance.canTrigger = true;
                Debug.Log("胜利");
                if (!isShowBack
                 && (diaLogView.gameObject.activeSelf || diaLogView.gameObject.activeSelf))
                {
                    yield break;
                }
                isShowBack = false;
                diaLogView.transform.DOKill();

                dialogTittle.gameObject.SetActive(false);
                confirmBtn.transform.parent.gameObject.SetActive(false);
                cancelBtn.transform.parent.gameObject.SetActive(false);
                defBtn.transform.parent.gameObject.SetActive(false);
                vicBtn.transform.parent.gameObject.SetActive(true);

                tipsVictoryAllStr.gameObject.SetActive(true);
                tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(true);
                dialogVicObj.gameObject.SetActive(true);
                dialogDefObj.gameObject.SetActive(false);
                dialogVicDefObj.gameObject.SetActive(true);


                // The sprite is picked by language first. When the proxy reports IsTAS, both the
                // sprite and the content text switch to the clear variant. Example: English with
                // IsTAS true ends with TIP_CLEAR_ENGLISH and clearContent.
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

                // Sizing comes after the last sprite assignment, so the image matches whichever
                // victory or clear sprite was kept.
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


        yield break;
    }

    /// <summary>
    /// Counter-rotates the mini-map by the AR camera's yaw each frame. Example: a camera Y of 90
    /// gives a Z of -90, so the map turns opposite to the camera.
    /// </summary>
    public override void Update()
    {
        base.Update();
        rotateZ = UIManager.Instance.ARPlayerCamera.transform.localEulerAngles.y;
        miniMapTargetEul = new Vector3(miniMapEul.x, miniMapEul.y, -rotateZ);
        miniMap.transform.localEulerAngles = miniMapTargetEul;    
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        GameMgr.Instance.StopGameCoroutine(ShowTip(mTipType));
    }
}
