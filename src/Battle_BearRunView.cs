/*
 * Drives the bear-run battle screen built from a prefab. OnRegister loads the prefab and fetches
 * the proxy, and OnInit looks up each widget by child path and registers a mediator that holds
 * this view. The remaining methods are display routines called from outside: the dialog pop-in and
 * pop-out tweens, the hit rating tip, the mask, the victory or defeat dialog, the guide panel and
 * the life bar fill. ShowBack and Hideback share the dialog and its buttons. ShowTips builds on
 * ShowBack by setting showBackCallback before the pop-in tween completes. The dialog and guide
 * animations end by sending the notifications TRANSITION_OVER and Guild_OK.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Battle_BearRunView : UIView
{
    private Button backBtn;  //返回按钮
    private Text levelText; //关卡
    private Image hpBar; //HP血条
    private GameObject tipsWarning; //提示音符掉落出现
    private float rotateZ;  //跑道转动
    private Text text_CurrentComeStr;   //提示当前出现音符的提示文字
    private Text text_WaringStr;    //提示倾斜检查文字
    private Image tipsVictoryDefeatedTextImg;   //胜利or失败
    private Text tipsDefeatedTextStr;   //失败提示文字
    private Text tipsVictoryAllStr;     //胜利--击败所有怪物提示
    private Text tipsVictoryHistoryStr;     //胜利-创造历史记录
    private Button mTrigger;
    private Transform diaLogView;
    private Button confirmBtn, cancelBtn, nextBtn;
    private Text dialogTittle;  //对话框标题
    private Text dialogContent; //对话框内容   
    private Text getScore;  //当前关卡获得分数
    private Text cutOffScore;   //当前连击数
    private Transform gradeView;    //成绩面板
    private Transform returnView;   //返回面板
    private Image gradeTitleImg;    //成绩标题图标

    //引擎导航
    private Transform guild;

    //引擎序列
    private Transform guildImages;

    //剩余时间（min）
    private Text timeMin;

    //剩余时间（s）
    private Text timeSecond;

    //视觉残留时间条
    private Image progress;

    //单词面板
    private Text wordBoard;

    //单词图片
    private Image wordImg;

    //遮罩
    private Transform mask;

    //评价图标
    private Transform tip;

    /// <summary>
    /// Fetched in OnRegister. ShowTips reads NowLevel, LevelNum and IsTAS from it for the victory
    /// dialog, so the proxy must be registered under that name before OnRegister runs.
    /// </summary>
    private BearRunProxy _proxy;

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
    /// Backed by the level label's text. The setter writes the number as a string and the getter
    /// parses it back, so label text that is not an integer makes Convert.ToInt32 throw.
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

    public Image HpBar
    {
        get
        {
            return hpBar;
        }

        set
        {
            hpBar = value;
        }
    }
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
    #region 属性
    public Button Trigger
    {
        get
        {
            return mTrigger;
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
    //当前关卡获得分数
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

    //当前连击数
    public Text CutOffScore
    {
        get
        {
            return cutOffScore;
        }

        set
        {
            cutOffScore = value;
        }
    }

    //成绩面板
    public Transform GradeView
    {
        get
        {
            return gradeView;
        }

        set
        {
            gradeView = value;
        }
    }

    //返回面板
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

    //成绩标题
    public Image GradeTitleImg
    {
        get
        {
            return gradeTitleImg;
        }

        set
        {
            gradeTitleImg = value;
        }
    }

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

    public Text TimeMin
    {
        get
        {
            return timeMin;
        }

        set
        {
            timeMin = value;
        }
    }

    public Text TimeSecond
    {
        get
        {
            return timeSecond;
        }

        set
        {
            timeSecond = value;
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

    /// <summary>
    /// Reads and writes the word board label's text directly rather than exposing the Text
    /// component.
    /// </summary>
    public string WordBrand
    {
        get
        {
            return wordBoard.text;
        }

        set
        {
            wordBoard.text = value;
        }
    }

    public Image WordImg
    {
        get
        {
            return wordImg;
        }

        set
        {
            wordImg = value;
        }
    }

    public Button NextBtn
    {
        get
        {
            return nextBtn;
        }
    }
    #endregion

    #region 面板表现方法

    #region 弹窗
    /// <summary>
    /// Runs each time a ShowBack pop-in finishes. Nothing here clears it, so once ShowTips sets it,
    /// every later ShowBack also runs it.
    /// </summary>
    UnityAction showBackCallback;
    /// <summary>
    /// Activates the dialog and mask, grows the dialog to 1.2 over 0.25 s, then settles it to full
    /// size over 0.15 s. Only after both tweens does it run the callback, re-enable every dialog
    /// button and send TRANSITION_OVER, so buttons that Hideback disabled cannot be pressed
    /// mid-animation. Because OnInit set the scale to zero, the first call grows the dialog from
    /// nothing.
    /// </summary>
    public void ShowBack()
    {
        diaLogView.gameObject.SetActive(true);
        mask.gameObject.SetActive(true);
        diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (showBackCallback != null)
                {
                    showBackCallback();
                }

                for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                {
                    diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                }
                Facadex.Instance.SendNotification("TRANSITION_OVER");
            });
        });
    }

    /// <summary>
    /// Hides the mask and disables the dialog buttons at once. It then swells the dialog to 1.2
    /// over 0.15 s, shrinks it to zero over 0.25 s, and only then deactivates the dialog and the
    /// grade panel. The zero end scale is what the next ShowBack grows from.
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
                gradeView.gameObject.SetActive(false);
                diaLogView.gameObject.SetActive(false);
            });
        });
    }
    #endregion

    #region 优良字样
    /// <summary>
    /// Shows a Great or Error rating with its sound and colour. The tip pops from 0.8 to full scale
    /// over 0.5 s, then swells to 1.2 while its text fades to 0.7 alpha over 0.3 s, and the end of
    /// the fade hides it.
    /// </summary>
    public void ShowTip(bool isGreat)
    {
        // Stops tip scale and text fade tweens left from an earlier call before the scale is reset.
        tip.DOKill();
        tip.GetChild(0).GetComponent<Text>().DOKill();
        // Resets the start scale so each pop-in begins at 0.8, even when a previous tween was
        // killed part way.
        tip.localScale = new Vector3(0.8f, 0.8f, 1);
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
        tip.DOScale(Vector3.one, 0.5f).OnComplete(() =>
        {
            tip.DOScale(new Vector3(1.2f, 1.2f, 1), 0.3f);
            tip.GetChild(0).GetComponent<Text>().DOFade(0.7f, 0.3f).OnComplete(() =>
            {
                tip.gameObject.SetActive(false); ;
            });
        });
    }
    #endregion

    #region 遮罩
    /// <summary>
    /// Shows or hides the mask and places it at MaskPos with unit scale. SetAsFirstSibling puts it
    /// first among its siblings, so Unity UI draws it behind them.
    /// </summary>
    public void MaskOperate(bool isMask, Vector3 MaskPos)
    {
        mask.gameObject.SetActive(isMask);
        mask.SetAsFirstSibling();
        mask.localPosition = MaskPos;
        mask.localScale = Vector3.one;
    }
    #endregion
    #region 界面上的组件
    /// <summary>
    /// Toggles each direct child of the view root. Besides the HUD, that includes the dialog, mask,
    /// tip and guide panel, which OnInit finds as direct children.
    /// </summary>
    public void ShowAll(bool isShow)
    {
        foreach (Transform item in viewRoot.transform)
        {
            item.gameObject.SetActive(isShow);
        }
    }
    #endregion
    #region 进行全局判定--展示胜利失败

    /// <summary>
    /// Turns the shared dialog into a result panel. It hides the confirm, cancel and title parts,
    /// shows the next button and the result image, and picks the result sprite, button sprite,
    /// sound and text by tipType. Any other tipType value leaves both sprites null.
    /// </summary>
    public void ShowTips(CommonTips tipType)
    {
        // Kills running dialog tweens first, so a pending Hideback cannot complete afterwards and
        // deactivate the dialog being shown.
        diaLogView.transform.DOKill();
        ShowBack();
        cancelBtn.transform.parent.gameObject.SetActive(false);
        confirmBtn.transform.parent.gameObject.SetActive(false);
        dialogTittle.gameObject.SetActive(false);
        nextBtn.gameObject.SetActive(true);
        mask.gameObject.SetActive(true);
        tipsVictoryDefeatedTextImg.gameObject.SetActive(true);

        // Assigned after ShowBack has started, which still takes effect because ShowBack reads the
        // field only when its second tween completes.
        showBackCallback = () =>
        {
            ExternalConnectionScripts.Instance.canTrigger = true;
        };

        Sprite endImg;
        Sprite oKImg;
        switch (tipType)
        {
            case CommonTips.DEFEATED:

                if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                {
                    endImg = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG_ENGLISH");
                }
                else
                {
                    endImg = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG");
                }
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_DEFEATED"));
                oKImg = FilesManager.Instance.GetFile<Sprite>("KO_RETURNIMG");
                dialogContent.text = GameMgr.Instance.GetLanguage("defeatedContent");
                break;
            case CommonTips.VICTORY:
                if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                {
                    endImg = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG_ENGLISH");
                    // In English, a victory where NowLevel equals LevelNum switches to the clear
                    // sprite. The other language branch below tests IsTAS instead.
                    if (_proxy.NowLevel == _proxy.LevelNum)
                    {
                        endImg = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
                    }
                }
                else
                {
                    endImg = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG");
                    if (_proxy.IsTAS)
                    {
                        endImg = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
                    }
                }
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("JUMPBIRD_STAR"));

                // IsTAS alone decides, in every language, whether the button shows return with
                // clear text or next with victory text.
                if (_proxy.IsTAS)
                {
                    oKImg = FilesManager.Instance.GetFile<Sprite>("KO_RETURNIMG");
                    dialogContent.text = GameMgr.Instance.GetLanguage("clearContent");
                }
                else
                {
                    oKImg = FilesManager.Instance.GetFile<Sprite>("KO_NEXTIMG");
                    dialogContent.text = GameMgr.Instance.GetLanguage("victoryContent");
                }

                break;
            default:
                endImg = null;
                oKImg = null;
                break;
        }
        tipsVictoryDefeatedTextImg.sprite = endImg;
        // Both sprites come from the switch above; the button's icon is its child named return.
        nextBtn.transform.Find("return").GetComponent<Image>().sprite = oKImg;

    }
    #endregion

    #endregion

    #region UI方法
    /// <summary>
    /// Loads the view prefab into viewRootCache and looks up the proxy by name; the proxy is only
    /// read later, in ShowTips.
    /// </summary>
    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/BearRun/Battle_BearRunView");
        _proxy = Facadex.Instance.RetrieveProxy("BEARRUN_PROXY") as BearRunProxy;
    }

    /// <summary>
    /// Relies on the prefab's child paths used below. A missing path makes Find return null, and
    /// the GetComponent call after it then throws.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        //按钮绑定
        //返回        
        backBtn = viewRoot.transform.Find("Back").GetComponent<Button>();
        //触发
        mTrigger = viewRoot.transform.Find("SkillButton/Trigger/Trigger").GetComponent<Button>();
        //关卡
        levelText = viewRoot.transform.Find("Level/TextNum").GetComponent<Text>();


        diaLogView = viewRoot.transform.Find("DialogView");
        // A zero scale makes the first ShowBack grow the dialog from nothing.
        diaLogView.localScale = Vector3.zero;
        confirmBtn = diaLogView.Find("ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
        cancelBtn = diaLogView.Find("CancelBtnIma/CancelBtn").GetComponent<Button>();
        confirmBtn.transform.GetChild(0).GetComponent<Text>().text = GameMgr.instance.GetLanguage("btnConfirmStr");
        cancelBtn.transform.GetChild(0).GetComponent<Text>().text = GameMgr.instance.GetLanguage("btnCancelStr");
        nextBtn = diaLogView.Find("BackOrConfirmBtn").GetComponent<Button>();
        //按钮默认设为关闭，等ShowTiis出现后过一会儿再打开
        nextBtn.gameObject.SetActive(false);

        dialogTittle = diaLogView.Find("TitleTxt").GetComponent<Text>();
        dialogContent = diaLogView.Find("ContentTxt").GetComponent<Text>();
        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        // Sets the default title and exit-confirm text. ShowTips later hides the title and
        // replaces the content.
        diaLogView.gameObject.SetActive(false);

        tipsVictoryDefeatedTextImg = diaLogView.Find("VictoryOrDefeate/Image").GetComponent<Image>();
        tipsVictoryDefeatedTextImg.gameObject.SetActive(false);

        mask = viewRoot.transform.Find("Mask");
        mask.gameObject.SetActive(false);
        guild = viewRoot.transform.Find("guild");
        guildImages = guild.Find("GuildImage");

        timeMin = viewRoot.transform.Find("Clock/min").GetComponent<Text>();
        timeSecond = viewRoot.transform.Find("Clock/second").GetComponent<Text>();
        progress = viewRoot.transform.Find("LifeBar/energybar").GetComponent<Image>();
        wordBoard = viewRoot.transform.Find("WordBoard/Text").GetComponent<Text>();
        wordImg = viewRoot.transform.Find("WordBoard/Image").GetComponent<Image>();
        tip = viewRoot.transform.Find("Tip");
        tip.gameObject.SetActive(false);
        //实例化M层
        ThisMediator = new Battle_BearRunMediator("BEARRUN_MEDIATOR", this);
        // Battle_BearRunMgr.OnDestroy removes the mediator by this same name, pairing this
        // registration with its removal.
        Facadex.Instance.RegisterMediator(ThisMediator);
    }


    #region 导航

    #region 弯头导航
    /// <summary>
    /// Selects a guide step by index. Above 1 it hides every guide image, shows child index - 1 and
    /// loads the text key bearRunGuild plus index - 1, so index 3 shows child 2 with bearRunGuild2.
    /// Index 1 shows child 0 with bearRunGuild0 and animates the panel in, and zero or below
    /// animates it out. Only index 1 starts the show animation.
    /// </summary>
    public void ShowGuild(int index)
    {
        if (index > 0)
        {
            //index 大于1：变向
            if (index > 1)
            {
                foreach (Transform item in guildImages)
                {
                    item.gameObject.SetActive(false);
                }
                guildImages.GetChild(index - 1).gameObject.SetActive(true);
                string guildStrKey = "bearRunGuild" + (index - 1).ToString();
                guild.Find("Text").GetComponent<Text>().text = GameMgr.Instance.GetLanguage(guildStrKey);
            }
            else
            {
                guildImages.GetChild(0).gameObject.SetActive(true);
                guild.Find("Text").GetComponent<Text>().text = GameMgr.Instance.GetLanguage("bearRunGuild0");
                // The coroutine is started through GameMgr.Instance, which hosts it.
                GameMgr.Instance.StartCoroutine(IShowGuild(true));
            }
           
        }
        else
        {
            GameMgr.Instance.StartCoroutine(IShowGuild(false));
        }
           
    }
    #endregion

    #region 剩余生命值
    /// <summary>
    /// Tweens the life bar fill toward endValue over 0.8 s; Image fill amounts run from 0 to 1. The
    /// DOKill first stops any running fill tween, so with rapid updates the newest target wins.
    /// </summary>
    public void SetProgress(float endValue)
    {
        progress.DOKill();
        progress.DOFillAmount(endValue, 0.8f);
    }
    #endregion

    /// <summary>
    /// Animates the guide panel and, once the tween ends, sends Guild_OK carrying isShow. Showing
    /// scales from 0.5 to 1 with InOutBack over 0.5 s, while hiding scales from 1 down to 0.1 and
    /// then deactivates the panel. A show request while the panel is already active returns at once
    /// without sending Guild_OK.
    /// </summary>
    private IEnumerator IShowGuild(bool isShow)
    {
        //如果提示已经激活并且是一个提示，证明已经存在
        if (guild.gameObject.activeSelf && isShow)
        {
            yield break;
        }
        guild.gameObject.SetActive(true);
        guild.localScale = isShow ? Vector3.one * 0.5f : Vector3.one;
        float to = isShow ? 1f : 0.1f;
        guild.DOScale(to, 0.5f).SetEase(Ease.InOutBack).OnComplete(() =>
        {
            Facadex.Instance.SendNotification("Guild_OK", isShow);
            if (!isShow)
            {
                guild.gameObject.SetActive(false);
            }
        });
    }
    #endregion


    #endregion
}
