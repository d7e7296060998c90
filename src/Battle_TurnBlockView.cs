/*
 * Drives the turn-block battle screen's UI from a prefab. OnRegister stores the prefab and the
 * battle proxy. OnInit then finds each widget by its path in the prefab, fills labels with
 * localized strings, shrinks the shared dialog to zero scale and registers
 * Battle_TurnBlockMediator. One dialog serves two uses: ShowBack and Hideback open and close it as
 * an exit prompt with a scale tween, while ShowTips reuses it, with the same tween, as a victory
 * or defeat panel. The isShowBack flag is set by ShowBack and cleared when Hideback ends or a tip
 * is shown; it decides whether a tip may take over a dialog that is already active. The properties
 * expose widgets to other code, and two of them parse and format label text as integers.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Battle_TurnBlockView : UIView
{
    //返回按钮
    Button backBtn;
    //游戏难度的值
    Text levelText;
    //火点的图片
    GameObject firePointImage;
    //手指的图片
    GameObject fingerImage;
    //当前的图片
    Image circleImage;
    //当前白色小块的数值
    Text mBlockNumText;
    //当前的目标数值

    Text mTextGoalStr;
    //Title左边的文字
    Text mTextTitleLeftStr;
    //Title右边的文字
    Text mTextTitleRightStr;
    //Victory对话框出现的文本 积分
    Text tipsVictoryAllStr;
    ///Victory对话框出现的文本 当前击杀的蛇头数
    Text tipsVictoryNowkillEnemyNumValue;
    //对话框的界面
    Transform diaLogView;
    //对话框界面
    GameObject diaLogViewLayer;
    //对话框的 确认按钮
    Button confirmBtn;
    //对话框的 取消按钮
    Button cancelBtn;
    //对话框的 胜利按钮
    Button vicBtn;
    //对话框的 失败按钮
    Button defBtn;

    //对话框的 标题
    Text dialogTittle;
    //对话框的 内容
    Text dialogContent;
    //对话框 确定按钮
    Text btnConfirm;
    //对话框 取消按钮
    Text btnCanel;
    //对话框的胜利失败界面
    Transform dialogVicDefObj;
    //对话框的胜利界面
    GameObject dialogVicObj;
    //对话框的失败界面
    GameObject dialogDefObj;
    //对话框的胜利标题文本
    Image tipsVictoryTextImg;
    //对话框的失败标题文本
    Image tipsDefeatedTextImg;

    Color colorNormal = Color.white;
    Color colorAlpha = new Color(0, 0, 0, 0);
    /// <summary>
    /// Base scale for every dialog tween: the pop-in targets 1.2x of it, then settles back to it.
    /// </summary>
    Vector3 normalScale = Vector3.one;

    /// <summary>
    /// Fetched in OnRegister. ShowTip reads its IsTAS flag for victory tips, so a victory tip needs
    /// this to be a live TurnBlockProxy; if the retrieved object is not one, the as-cast leaves it
    /// null.
    /// </summary>
    TurnBlockProxy _proxy;

    //如果是通过提示出现的
    //就不让关闭
    private bool isShowBack = false;

    /// <summary>
    /// These widget properties return null until OnInit has looked the widgets up.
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

    /// <summary>
    /// Parses the label on each read, so text that is not an integer, empty text included, makes
    /// Convert.ToInt32 throw FormatException. Setting writes the decimal form, e.g. 3 becomes "3".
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

    public GameObject FingerImage
    {
        get
        {
            return fingerImage;
        }

        set
        {
            fingerImage = value;
        }
    }

    public Image CircleImage
    {
        get
        {
            return circleImage;
        }

        set
        {
            circleImage = value;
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
    /// Same text round trip as LevelText, on the value label beside the score title in the result
    /// dialog.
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

    public Text BlockNumText
    {
        get
        {
            return mBlockNumText;
        }

        set
        {
            mBlockNumText = value;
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

    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        //获取装所有资源Prefab  
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/TurnBlock/TurnBlockView");
        _proxy = Facadex.Instance.RetrieveProxy("TURNBLOCK_PROXY") as TurnBlockProxy;
    }

    public override void OnInit()
    {
        base.OnInit();


        // Every lookup below depends on node names in the prefab hierarchy. A renamed node makes
        // Find return null, and the chained GetComponent or gameObject access then throws.
        backBtn = viewRoot.transform.Find("BackHall_Button").GetComponent<Button>(); 

        //游戏的难度
        levelText = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text").GetComponent<Text>();
        
        firePointImage = viewRoot.transform.Find("FirePoint").gameObject;

        fingerImage = viewRoot.transform.Find("FirePoint/FirePointFinger").gameObject;

        circleImage = viewRoot.transform.Find("FirePoint/Circle").GetComponent<Image>();

        //游戏积分
        mBlockNumText = viewRoot.transform.Find("BlockRight/BlockNum/BlockNumText").GetComponent<Text>();

        //游戏当前目标 中文(当前积分)
        mTextGoalStr = viewRoot.transform.Find("BlockRight/BlockNum").GetComponent<Text>();
        //标题左边的文字 中文(对战难度)
        mTextTitleLeftStr = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text_left").GetComponent<Text>();
        //标题右边的文字 中文(Smart Snakes)
        mTextTitleRightStr = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text_Right").GetComponent<Text>();

        //设置的文本值
        mTextGoalStr.text = GameMgr.Instance.GetLanguage("blockNowNum");
        mTextTitleLeftStr.text = GameMgr.Instance.GetLanguage("bottleTitleLeftStr");
        mTextTitleRightStr.text = GameMgr.Instance.GetLanguage("bottleTitleRightStr");
        
        //退出游戏的对话框
        diaLogView = viewRoot.transform.Find("DialogView");
        // This layer is shown and hidden together with the dialog in every open and close path.
        diaLogViewLayer = viewRoot.transform.Find("StartLoad1").gameObject;

        // Starts at zero scale so each open tween grows the dialog from nothing. The dialog's
        // active state is left as the prefab has it.
        diaLogView.localScale = Vector3.zero;

        dialogVicDefObj = diaLogView.transform.Find("VictoryDefeated");
        dialogVicObj = dialogVicDefObj.Find("Victory").gameObject;
        tipsVictoryTextImg = dialogVicObj.transform.Find("VicImg").GetComponent<Image>();
        dialogDefObj = dialogVicDefObj.Find("Defeated").gameObject;
        tipsDefeatedTextImg = dialogDefObj.transform.Find("DefeatedImg").GetComponent<Image>();


        // The confirm, cancel, victory and defeat buttons each sit under their own parent image.
        // ShowTip toggles those parents, not the buttons, to choose which ones show.
        confirmBtn = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();

        cancelBtn = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn").GetComponent<Button>();

        vicBtn = viewRoot.transform.Find("DialogView/VicBtn/VicBtn").GetComponent<Button>();

        defBtn = viewRoot.transform.Find("DialogView/DefBtn/DefBtn").GetComponent<Button>();
        //标题 
        dialogTittle = viewRoot.transform.Find("DialogView/TitleTxt").GetComponent<Text>();
        dialogContent = viewRoot.transform.Find("DialogView/ContentTxt").GetComponent<Text>();
        btnConfirm = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();
        btnCanel = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();
        //设置文本的值
        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
        btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");

        //对话框 提示文本 积分
        tipsVictoryAllStr = diaLogView.transform.Find("nowkillEnemyNumTittle").GetComponent<Text>();
        tipsVictoryAllStr.text = GameMgr.Instance.GetLanguage("bottleGetScore");

        tipsVictoryNowkillEnemyNumValue = diaLogView.transform.Find("nowkillEnemyNumValue").GetComponent<Text>();

        //添加对应的中介解
        ThisMediator = new Battle_TurnBlockMediator("TURNBLOCK_MEDIATOR", this);
        // Registered under the name that Battle_TurnBlockMgr.OnDestroy removes, so the mediator is
        // dropped when that manager is destroyed.
        Facadex.Instance.RegisterMediator(ThisMediator);
    }

    //显示对话框
    public void ShowBack()
    {
        // Marks the dialog as opened from the back path; while this is true, ShowTip may replace
        // the dialog even though it is active. The score labels are hidden because this is the
        // exit prompt, not a result.
        isShowBack = true;
        tipsVictoryAllStr.gameObject.SetActive(false);
        tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(false);
        diaLogView.gameObject.SetActive(true);
        diaLogViewLayer.SetActive(true);
        dialogTittle.gameObject.SetActive(true);
        dialogContent.gameObject.SetActive(true);
        // Pop-in: 0.25 s up to 1.2x, then 0.15 s back to 1x, 0.4 s in all. Buttons are enabled
        // only at the end, so none respond mid-animation. GetComponentsInChildren without
        // includeInactive skips buttons under inactive parents, so only visible buttons are
        // enabled.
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
    //隐藏对话框
    public void Hideback()
    {
        // Buttons are disabled before the close animation starts, so a second click during the
        // shrink cannot fire.
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
        {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }
        // Close mirrors the open: a 0.15 s swell to 1.2x, then 0.25 s down to zero.
        diaLogView.transform.DOScale(normalScale * 1.2f, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
        {
            // Children are deactivated only after the 0.4 s shrink ends, and until then activeSelf
            // stays true. isShowBack is cleared only then, so ShowTip takes over the dialog in
            // that window.
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
            {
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

    /// <summary>
    /// 显示 失败或者胜利的提示
    /// </summary>
    /// <param name="tipType"></param>
    public void ShowTips(BOTips tipType)
    {
        // The coroutine is started on GameMgr's instance, so it runs from that object rather than
        // from this view.
        GameMgr.Instance.StartCoroutine(ShowTip(tipType));
    }

    IEnumerator ShowTip(BOTips tipType)
    {
        // Waits one frame, so the dialog is changed on the frame after ShowTips is called.
        yield return null;
        switch (tipType)
        {

            case BOTips.DEFEATED:

                // Set before the open-dialog check, so it is set even when the tip is then
                // dropped.
                ExternalConnectionScripts.Instance.canTrigger = true;

                // If an active dialog was not opened through ShowBack (another tip, for example),
                // it is left alone and this tip is discarded. When isShowBack is true, the tip
                // replaces the back prompt.
                if (!isShowBack)
                {
                    if (diaLogView.gameObject.activeSelf || diaLogView.gameObject.activeSelf)
                    {
                        yield break;
                    }
                }

                isShowBack = false;
                // Kills pending scale tweens without completing them, so a running Hideback never
                // reaches the callback that would deactivate the dialog under the tip.
                diaLogView.transform.DOKill();
                dialogContent.gameObject.SetActive(false);

                dialogContent.text = GameMgr.Instance.GetLanguage("defeatedContent");


                //标题 
                dialogTittle.gameObject.SetActive(false);

                // Only the defeat button's parent stays visible; the confirm, cancel and victory
                // parents are hidden.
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

                // Language picks the defeat title image: the English sprite when GetLanguageInt
                // equals GameMgr.EN, and the default sprite for every other language.
                if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                {
                    tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG_ENGLISH");
                }
                else
                {
                    tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG");
                }
                // Resizes the image to the chosen sprite's pixel size, so each sprite shows at its
                // own size.
                tipsDefeatedTextImg.SetNativeSize();
                tipsDefeatedTextImg.gameObject.SetActive(true);

                diaLogViewLayer.SetActive(true);

                diaLogView.gameObject.SetActive(true);

                // Same pop-in as ShowBack: buttons are enabled only after the 0.4 s animation
                // ends.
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

            case BOTips.VICTORY:

                // As in the defeat case, the flag is set first, and an active dialog not opened by
                // ShowBack blocks this tip.
                ExternalConnectionScripts.Instance.canTrigger = true;

                if (!isShowBack)
                {
                    if (diaLogView.gameObject.activeSelf || diaLogView.gameObject.activeSelf)
                    {
                        yield break;
                    }
                }

                isShowBack = false;
                // Stops any close tween still running, so its completion cannot hide the victory
                // panel.
                diaLogView.transform.DOKill();

                //标题 
                dialogTittle.gameObject.SetActive(false);

                confirmBtn.transform.parent.gameObject.SetActive(false);
                cancelBtn.transform.parent.gameObject.SetActive(false);
                defBtn.transform.parent.gameObject.SetActive(false);
                // Only the victory button's parent stays visible.
                vicBtn.transform.parent.gameObject.SetActive(true);

                tipsVictoryAllStr.gameObject.SetActive(true);
                tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(true);

                dialogVicObj.SetActive(true);
                dialogDefObj.SetActive(false);
                dialogVicDefObj.gameObject.SetActive(true);

                // The title sprite depends on both language and _proxy.IsTAS, with IsTAS swapping
                // the victory sprite for the clear sprite. For example, English plus IsTAS gives
                // TIP_CLEAR_ENGLISH, and any other language without IsTAS gives KO_VICTORYTEXTIMG.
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
                // Resizes to the sprite chosen above, since the clear and victory sprites are
                // picked by the same branch.
                tipsVictoryTextImg.SetNativeSize();
                tipsVictoryTextImg.gameObject.SetActive(true);

                diaLogViewLayer.SetActive(true);

                diaLogView.gameObject.SetActive(true);

                // Same 0.4 s pop-in, with buttons enabled only once it completes.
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


    // Update is called once per frame
    public override void Update()
    {
        // Adds nothing to the base per-frame update.
        base.Update();
    }
}
