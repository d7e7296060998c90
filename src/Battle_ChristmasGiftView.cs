/*
 * Drives the Christmas gift battle HUD. OnRegister loads the prefab and fetches the proxy, and
 * OnInit finds each child widget by its hierarchy path, hides the overlays and registers the
 * mediator. After that, the public methods animate those widgets with DOTween when called. One
 * dialog panel serves two purposes: the exit prompt (ShowBack/Hideback) and the result screen
 * (ShowTips), which calls ShowBack and then swaps the buttons and images. Several methods kill a
 * widget's running tween first, so a repeated call restarts the animation instead of stacking a
 * second one on top.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Widget fields are assigned in OnInit, and the properties and methods below assume it has already
/// run.
/// </summary>
public class Battle_ChristmasGiftView : UIView
{
    Button backBtn;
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

    Text levelText;
    public int LevelText
    {
        get
        {
            // Parses the label text; Convert.ToInt32 throws FormatException when the label does
            // not hold an integer.
            return Convert.ToInt32(levelText.text);
        }

        set
        {
            levelText.text = value.ToString();
        }
    }

    GameObject tipsWarning;
    float rotateZ;

    Image tipsVictoryDefeatedTextImg;
    Text tipsDefeatedTextStr;
    Text tipsVictoryAllStr;
    Text tipsVictoryHistoryStr;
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

    Image playerHp;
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

    Button mTrigger;
    public Button Trigger { get { return mTrigger; } }

    Transform diaLogView;
    Button confirmBtn;
    public Button ConfirmBtn { get { return confirmBtn; } }
    Button cancelBtn;
    public Button CancelBtn { get { return cancelBtn; } }

    Button nextBtn;
    Text dialogTittle;
    Text dialogContent;

    Text getScore;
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

    Text timeLessWord;
    Text lastTime;

    public int LastTime
    {
        get
        {
            // int.Parse throws on text that is not an integer, so the label has to hold digits, as
            // the setter writes them.
            return int.Parse(lastTime.text);
        }

        set
        {
            lastTime.text = value.ToString();
        }
    }

    Transform returnView;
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

    Transform guild;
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

    Transform guildImages;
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

    Text guildText;

    Image progress;   //玩家任务进度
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

    public Button NextBtn
    {
        get
        {
            return nextBtn;
        }
    }


    ChristmasGiftProxy _proxy;


    Transform mask;

    Image topRibbon; 
    //血量相关
    Image heartFlash, heartImg;
    /// <summary>
    /// The current heart fill, kept between 0 and 1 by AddHeart's clamp; reaching 1 is the victory
    /// condition there.
    /// </summary>
    public float HeartFillAmount
    {
        get
        {
            return heartImg.fillAmount;
        }
    }

    Image bloodInsufficient;

    Transform tip;

    /// <summary>
    /// Invoked by ShowBack once its open animation finishes; ShowTips is the only place that
    /// assigns it.
    /// </summary>
    UnityEngine.Events.UnityAction showBackCallback;
    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/ChristmasGift/Battle_ChristmasGiftView");
        // ShowTips reads IsTAS from this proxy to choose the victory images and text.
        _proxy = Facadex.Instance.RetrieveProxy("CHRISTMASGIFT_PROXY") as ChristmasGiftProxy;
    }
    public override void OnInit()
    {
        base.OnInit();
        backBtn = viewRoot.transform.Find("Back").GetComponent<Button>();
        mTrigger = viewRoot.transform.Find("SkillButton/Trigger/Trigger").GetComponent<Button>();
        levelText = viewRoot.transform.Find("Level/TextNum").GetComponent<Text>();

        diaLogView = viewRoot.transform.Find("DialogView");
        // Starting at zero scale lets ShowBack grow the dialog from nothing up to its 1.2
        // overshoot.
        diaLogView.localScale = Vector3.zero;
        confirmBtn = diaLogView.Find("ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
        cancelBtn = diaLogView.Find("CancelBtnIma/CancelBtn").GetComponent<Button>();
        nextBtn = diaLogView.Find("BackOrConfirmBtn").GetComponent<Button>();
        // The next button belongs only to the result screen, and ShowTips switches it on.
        nextBtn.gameObject.SetActive(false);
        dialogTittle = diaLogView.Find("TitleTxt").GetComponent<Text>();
        dialogContent = diaLogView.Find("ContentTxt").GetComponent<Text>();

        playerHp = viewRoot.transform.Find("PlayerHp/Hp").GetComponent<Image>();

        bloodInsufficient = viewRoot.transform.Find("Blood").GetComponent<Image>();
        bloodInsufficient.gameObject.SetActive(false);

        // The dialog starts out as the exit prompt; ShowTips later overwrites the content with
        // result text.
        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        diaLogView.gameObject.SetActive(false);


        tipsVictoryDefeatedTextImg = diaLogView.Find("VictoryOrDefeate/Image").GetComponent<Image>();
        tipsVictoryDefeatedTextImg.gameObject.SetActive(false);

        guild = viewRoot.transform.Find("guild");
        guildImages = guild.Find("GuildImage");
        guildText = guild.Find("text").GetComponent<Text>();

        timeLessWord = viewRoot.transform.Find("Timebackground/Text").GetComponent<Text>();
        lastTime = viewRoot.transform.Find("Timebackground/Text_Second").GetComponent<Text>();

        tip = viewRoot.transform.Find("Tip");
        tip.gameObject.SetActive(false);

        heartFlash = viewRoot.transform.Find("Heart/flash").GetComponent<Image>();
        heartImg = viewRoot.transform.Find("Heart/heart/Image").GetComponent<Image>();

        topRibbon = diaLogView.Find("Top").GetComponent<Image>();
        topRibbon.gameObject.SetActive(false);

        mask = viewRoot.transform.Find("Mask");
        mask.gameObject.SetActive(false);

        // Only English replaces the button and timer labels; other languages keep the text already
        // in the prefab.
        if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
        {
            confirmBtn.transform.GetChild(0).GetComponent<Text>().text = GameMgr.Instance.GetLanguage("btnConfirmStr");
            cancelBtn.transform.GetChild(0).GetComponent<Text>().text = GameMgr.Instance.GetLanguage("btnCancelStr");
            timeLessWord.text = GameMgr.Instance.GetLanguage("timeLess");
        }
        // The mediator is created and registered last, after every child reference above has been
        // resolved.
        ThisMediator = new Battle_ChristmasGiftMediator("CHRISTMASGIFT_MEDIATOR", this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }

    //展示指导
    public void ShowGuild(int index)
    {
        // An index of 0 or below hides the guide panel and 1 opens it on the first page. An index
        // of 2 or more cross-fades to page index-1, e.g. index 3 shows child 2 with text key
        // christmasGiftGuild2.
        if (index > 0)
        {
            if (index > 1)
            {
                // Each active image fades out over 0.3s, and its completion fades in the new page
                // and sends Guild_OK. With no active image, no page appears and no Guild_OK is
                // sent; with two active images, the page is faded in twice.
                foreach (Transform go in guildImages)
                {
                    if (go.gameObject.activeSelf)
                    {
                        go.GetComponent<Image>().DOFade(0f, 0.3f).OnComplete(() =>
                        {
                            go.gameObject.SetActive(false);

                            Transform tempGo = guildImages.GetChild(index - 1);
                            tempGo.gameObject.SetActive(true);
                            // Alpha is forced to 0 so the 0.3s fade always starts from invisible,
                            // even when the image was left opaque by an earlier visit.
                            tempGo.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
                            tempGo.GetComponent<Image>().DOFade(1f, 0.3f).OnComplete(() =>
                            {
                                Facadex.Instance.SendNotification("Guild_OK");
                            });
                        });
                    }
                }

                //文字指导
                guildText.DOFade(0f, 0.3f).OnComplete(() =>
                {
                    // The text is swapped while invisible, between the 0.3s fade out and the fade
                    // in, and uses the same index-1 page number as the image.
                    string tempStr = "christmasGiftGuild" + (index - 1).ToString();
                    guildText.text = GameMgr.Instance.GetLanguage(tempStr);
                    guildText.DOFade(1f, 0.3f);
                });
            }
            else
            {
                guildImages.GetChild(0).gameObject.SetActive(true);
                guildText.text = GameMgr.Instance.GetLanguage("christmasGiftGuild0");
                // The panel scale-in and its Guild_OK run on GameMgr's coroutine host, while the
                // text here appears at once without a fade.
                GameMgr.Instance.StartCoroutine(IShowGuild(true));
            }
        }
        else
        {
            GameMgr.Instance.StartCoroutine(IShowGuild(false));
        }

    }

    //设置进度
    public void SetProgress(float endValue)
    {
        // Killing the running fill tween makes a new target replace the old one; each call eases
        // from the current fill to endValue over 0.8s.
        progress.DOKill();
        progress.DOFillAmount(endValue, 0.8f);
    }


    /// <summary>
    /// Contains no waits, so StartCoroutine runs it to the end immediately and only the tween
    /// callback happens later.
    /// </summary>
    IEnumerator IShowGuild(bool isShow)
    {
        // Opening a panel that is already visible does nothing and sends no Guild_OK, whereas
        // hiding always runs.
        if (guild.gameObject.activeSelf && isShow) yield break;
        guild.gameObject.SetActive(true);

        // Showing grows from half size to full, and hiding shrinks from full to 0.1 and then
        // deactivates. InOutBack overshoots at both ends of the 0.5s tween.
        guild.localScale = isShow ? Vector3.one * 0.5f : Vector3.one;
        float finalSize = isShow ? 1f : 0.1f;
        guild.DOScale(finalSize, 0.5f).SetEase(Ease.InOutBack).OnComplete(() =>
        {

            Facadex.Instance.SendNotification("Guild_OK");

            if (!isShow) guild.gameObject.SetActive(false);

        });

    }


    //显示返回或事件：点击按钮显示弹窗
    public void ShowBack()
    {
        // The dialog grows to 1.2 in 0.25s and settles to 1 in 0.15s. Only then does it run the
        // callback, re-enable the buttons Hideback disabled and send TRANSITION_OVER.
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
                // GetComponentsInChildren skips inactive objects by default, so buttons whose
                // holders were deactivated stay disabled, as happens to confirm and cancel in
                // ShowTips.
                for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                {
                    diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                }
                Facadex.Instance.SendNotification("TRANSITION_OVER");
            });
        });
    }

    //弹窗隐藏
    public void Hideback()
    {
        mask.gameObject.SetActive(false);
        // Buttons are disabled at once so nothing can be pressed during the 0.4s close animation;
        // ShowBack enables them again.
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
        {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }
        diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
            {
                diaLogView.gameObject.SetActive(false);
                // The confirm and cancel holders are hidden after closing, and ShowBack turns them
                // back on for the next prompt.
                confirmBtn.transform.parent.gameObject.SetActive(false);
                cancelBtn.transform.parent.gameObject.SetActive(false);
            });
        });
    }
    //增加或减少心心值
    public void AddHeart(float paragram)
    {
        // Once the heart is full, every further call is ignored, including calls with negative
        // amounts.
        if (heartImg.fillAmount < 1f)
        {
            float temp = heartImg.fillAmount + paragram;
            // Clamp01 keeps the fill within 0..1, e.g. 0.9 + 0.25 = 1.15 becomes 1 and triggers
            // victory below.
            heartImg.fillAmount = Mathf.Clamp01(temp);

            heartFlash.gameObject.SetActive(true);
            // The flash restarts from transparent on every change; for a negative amount no fade
            // follows, so it stays active at zero alpha.
            heartFlash.color = new Color(1f, 1f, 1f, 0f);

            heartFlash.DOKill();
            if (paragram > 0)//这是增加心
            {
                if (heartImg.fillAmount >= 1f)
                {
                    // On victory the flash fades in and stays visible. SHOWTIPS with VICTORY is
                    // sent, and the full heart blocks any repeat from this method.
                    Debug.Log("victory in view!");
                    heartFlash.DOFade(1f, 0.8f);
                    Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.VICTORY);

                }
                else
                {
                    heartFlash.DOFade(1f, 0.8f).OnComplete(() =>
                    {
                        heartFlash.gameObject.SetActive(false);
                    });
                }
            }
            else//这是减少血量
            {

            }
        }
    }
    //显示tip
    public void ShowTip(bool isGreat)
    {
        // Killing the tween and resetting the scale and text colour lets a new tip interrupt the
        // previous one and start over.
        tip.DOKill();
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
        // The tip grows from 0.8 to 1 in 0.5s, then in 0.3s grows to 1.2 while its text fades to
        // 0.7 alpha, and then hides.
        tip.DOScale(Vector3.one, 0.5f).OnComplete(
            () =>
            {
                tip.DOScale(new Vector3(1.2f, 1.2f, 1f), 0.3f);
                tip.GetChild(0).GetComponent<Text>().DOFade(0.7f, 0.3f).OnComplete(() =>
                {
                    tip.gameObject.SetActive(false);
                });
            });
    }

    //显示or隐藏全部 false：准备时隐藏 true：游戏中显示
    public void ShowAll(bool isShow)
    {
        // Only direct children are toggled, so ShowAll(true) also switches on the overlays OnInit
        // hid: Tip, Mask, Blood and DialogView.
        foreach (Transform tran in viewRoot.transform)
        {
            tran.gameObject.SetActive(isShow);
        }
    }

    //显示通关或击败
    public void ShowTips(CommonTips tipType)
    {
        // Killing any running open or close tween stops a pending Hideback scale-to-zero from
        // overriding the result screen's ShowBack.
        diaLogView.transform.DOKill();
        ShowBack();
        // ShowBack has just activated the confirm and cancel holders. Hiding them again before its
        // animation ends keeps those buttons disabled when it re-enables the active buttons.
        cancelBtn.transform.parent.gameObject.SetActive(false);
        confirmBtn.transform.parent.gameObject.SetActive(false);
        dialogTittle.gameObject.SetActive(false);
        mask.gameObject.SetActive(true);
        nextBtn.gameObject.SetActive(true);
        tipsVictoryDefeatedTextImg.gameObject.SetActive(true);
        topRibbon.gameObject.SetActive(true);

        // This is assigned after ShowBack starts but runs only when the open animation completes,
        // so it still applies; later ShowBack calls run it too.
        showBackCallback = () =>
        {
            ExternalConnectionScripts.Instance.canTrigger = true;
        };

        Sprite tipsImg;
        Sprite returnImg;

        switch (tipType)
        {
            case CommonTips.DEFEATED:
                topRibbon.sprite = FilesManager.Instance.GetFile<Sprite>("CURVED_RIBBON_DEFEAT");
                if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                {
                    tipsImg = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI_ENGLISH");
                }
                else
                {
                    tipsImg = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI");
                }

                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_DEFEATED"));
                returnImg = FilesManager.Instance.GetFile<Sprite>("KO_RETURNIMG");
                dialogContent.text = GameMgr.Instance.GetLanguage("defeatedContent");
                break;
            case CommonTips.VICTORY:
                topRibbon.sprite = FilesManager.Instance.GetFile<Sprite>("CURVED_RIBBON_VICTORY");

                if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                {
                    tipsImg = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG_ENGLISH");
                    // With IsTAS, the clear image replaces the victory image; further down, the
                    // return image and clear text replace the next image and victory text.
                    if (_proxy.IsTAS)
                    {
                        tipsImg = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
                    }
                }
                else
                {
                    tipsImg = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG");
                    if (_proxy.IsTAS)
                    {
                        Debug.Log(" view:" + _proxy.NowLevel + _proxy.LevelNum);
                        tipsImg = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
                    }
                }
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("JUMPBIRD_STAR"));

                if (_proxy.IsTAS)
                {
                    returnImg = FilesManager.Instance.GetFile<Sprite>("KO_RETURNIMG");
                    dialogContent.text = GameMgr.Instance.GetLanguage("clearContent");
                }
                else
                {
                    returnImg = FilesManager.Instance.GetFile<Sprite>("KO_NEXTIMG");
                    dialogContent.text = GameMgr.Instance.GetLanguage("victoryContent");
                }
                break;
            // Any other tip type sets both sprites to null.
            default:
                tipsImg = null;
                returnImg = null;
                break;
        }

        tipsVictoryDefeatedTextImg.sprite = tipsImg;
        nextBtn.transform.Find("return").GetComponent<Image>().sprite = returnImg;

    }

    //显示血量不足
    public void ShowInsufficient()
    {
        // Returns early if the image was never found. Otherwise each call restarts a 2s fade from
        // half alpha to transparent and leaves the object active.
        if (null == bloodInsufficient) return;
        if (!bloodInsufficient.gameObject.activeSelf)
            bloodInsufficient.gameObject.SetActive(true);
        bloodInsufficient.DOKill();
        bloodInsufficient.color = new Color(1f, 1f, 1f, .5f);
        bloodInsufficient.DOFade(0f, 2f);
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

}
