/*
 * Drives a battle screen: OnInit finds every widget under the loaded prefab and builds a pool of
 * pop-up texts, and other code then calls this view's methods to animate feedback. Score, time and
 * combo pop-ups are taken from that pool, tweened with DOTween, and returned to it when their
 * animation ends. The dialog opens through ShowBack and closes through Hideback. ShowTips reuses
 * ShowBack and then turns the dialog into a win or loss panel. Guide steps and the dialog's
 * opening report back by sending PureMVC notifications.
 */
using DG.Tweening;
using PureMVC.Interfaces;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Battle_InfernalAffairsView : UIView
{

    #region 字段
    Button backBtn;
    GameObject tipsWarning;
    float rotateZ = 0f;
    Image tipsVictoryDefeatedTextImg;
    Text tipsDefeatedTextStr;
    Text tipsVictoryAllStr;
    Text tipsVictoryHistoryStr;
    Button mTrigger;
    Transform diaLogView;
    Button confirmBtn;
    Button cancelBtn;
    Button nextBtn;
    Text dialogTittle;
    Text dialogContent;
    Text curScore;
    Transform returnView;

    Transform guild; //向导
    Transform guildImages; //向导图片的父物体
    Text guildText; //向导文本
    Image progress;
    InfernalAffairsProxy _proxy;
    Transform mask;
    Transform tip;
    /// <summary>
    /// Set by ShowTips and invoked by ShowBack once its opening animation finishes, so the action
    /// runs only after the dialog is fully shown.
    /// </summary>
    UnityAction showBackCallback;
    Transform top;
    /// <summary>
    /// Cached 0.2 s delay that every delayToDo coroutine yields on, so one instance is shared
    /// instead of allocating a new one per pop-up.
    /// </summary>
    WaitForSeconds wait;
    const float delayTime = 0.2f;
    Image aim;
    Text timeText;
    Transform scoreRoot;
    Text currentScore;
    Text highestScore;
    /// <summary>
    /// Pool of pop-up objects, looked up by name: ShowScore, ShowTime and Combo.
    /// </summary>
    BufferPool buffer;
    #endregion



    #region 属性
    public Button BackBtn { get => backBtn; set => backBtn = value; }

    public Image TipsVictoryDefeatedTextImg { get => tipsVictoryDefeatedTextImg; set => tipsVictoryDefeatedTextImg = value; }
    public Button Trigger { get => mTrigger; }
    public Button ConfirmBtn { get => confirmBtn;}
    public Button CancelBtn { get => cancelBtn;  }
    /// <summary>
    /// Reads the on-screen gold label back as a number, so int.Parse throws if that label ever
    /// holds non-numeric text. OnInit sets it to "0".
    /// </summary>
    public int CurentScore { get => int.Parse(curScore.text); set => curScore.text = value.ToString(); }
    public Transform ReturnView { get => returnView; set => returnView = value; }
    public Transform Guild { get => guild; set => guild = value; }
    public Transform GuildImages { get => guildImages; set => guildImages = value; }
    public Image Progress { get => progress; set => progress = value; }
    public Button NextBtn { get => nextBtn; }
    public Image Aim { get => aim; set => aim = value; }
    public Text TimeText { get => timeText; set => timeText = value; }
    public Text CurrentScore { get => currentScore; set => currentScore = value; }
    public Text HighestScore { get => highestScore; set => highestScore = value; }
    #endregion





    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        // Only caches the prefab here. Widget lookups wait for OnInit, where viewRoot is used.
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/InfernalAffairs/Battle_InfernalAffairsView");
    }

    public override void OnInit()
    {
        base.OnInit();
        backBtn = viewRoot.transform.Find("Back").GetComponent<Button>();
        mTrigger = viewRoot.transform.Find("SkillButton/Trigger/Trigger").GetComponent<Button>();
        diaLogView = viewRoot.transform.Find("DialogView");
        // The dialog starts at scale zero so that ShowBack's first scale tween grows it from
        // nothing.
        diaLogView.localScale = Vector3.zero;
        confirmBtn = diaLogView.Find("ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
        cancelBtn = diaLogView.Find("CancelBtnIma/CancelBtn").GetComponent<Button>();
        nextBtn = diaLogView.Find("BackOrConfirmBtn").GetComponent<Button>();
        nextBtn.gameObject.SetActive(false);
        dialogTittle = diaLogView.Find("TitleTxt").GetComponent<Text>();
        dialogContent= diaLogView.Find("ContentTxt").GetComponent<Text>();
        top = diaLogView.Find("Top");
        scoreRoot = diaLogView.Find("Score");
        currentScore = diaLogView.Find("Score/CurentScoreText/ScoreText").GetComponent<Text>();
        highestScore = diaLogView.Find("Score/HighestScoreText/ScoreText").GetComponent<Text>();
        diaLogView.Find("Score/CurentScoreText").GetComponent<Text>().text = GameMgr.instance.GetLanguage("ScoreStr");
        diaLogView.Find("Score/HighestScoreText").GetComponent<Text>().text = GameMgr.instance.GetLanguage("HighScoreStr");
        aim = viewRoot.transform.Find("Aim").GetComponent<Image>();
        timeText = viewRoot.transform.Find("Time/score").GetComponent<Text>();
        viewRoot.transform.Find("Time").GetComponent<Text>().text = GameMgr.instance.GetLanguage("timeLess");

        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        diaLogView.gameObject.SetActive(false);

        tipsVictoryDefeatedTextImg = diaLogView.Find("VictoryOrDefeate/Image").GetComponent<Image>();
        tipsVictoryDefeatedTextImg.gameObject.SetActive(false);
        guild = viewRoot.transform.Find("guild");
        guildImages = guild.Find("GuildImage");
        guildText = guild.Find("text").GetComponent<Text>();

        curScore = viewRoot.transform.Find("Score/CurentGold/score").GetComponent<Text>();
        curScore.text = "0";
        tip = viewRoot.transform.Find("Tip");
        mask = viewRoot.transform.Find("Mask");
        mask.gameObject.SetActive(false);
        // Button captions are replaced only for English. Other languages keep the text already in
        // the prefab.
        if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
        {
            confirmBtn.transform.GetChild(0).GetComponent<Text>().text = GameMgr.Instance.GetLanguage("btnConfirmStr");
            cancelBtn.transform.GetChild(0).GetComponent<Text>().text = GameMgr.Instance.GetLanguage("btnCancelStr");
        }
        wait = new WaitForSeconds(delayTime);
        // ShowScore is the first pooled prototype, parented under Tip. The two Register calls add
        // the ShowTime and Combo prototypes that the Show* methods request by name.
        buffer = new BufferPool(viewRoot.transform.Find("Tip/ShowScore").gameObject, viewRoot.transform.Find("Tip"), 3);
        buffer.Register(viewRoot.transform.Find("Tip/ShowTime").gameObject);
        buffer.Register(viewRoot.transform.Find("Tip/Combo").gameObject);
        // The mediator is created last, so every reference above is already assigned when it is
        // registered.
        ThisMediator = new Battle_InfernalAffairsMediator("INFERNALAFFAIRS_MEDIATOR", this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }
    #region 自定义方法

    /// <summary>
    /// 显示向导
    /// </summary>
    public void ShowGuild(int index)
    {
        // Index 1 opens the guide, a larger index moves to step index-1, and zero or less closes
        // it.
        if (index > 0)
        {
            // Moving to a later step. For example, index 3 fades out the visible image, shows
            // child 2, and loads the text key ending in 2.
            if (index > 1)
            {
                //先把之前存在的向导消失掉
                foreach (Transform item in guildImages)
                {
                    // The next image is shown only from the fade-out callback of a currently
                    // active image. If no image is active, none is shown and no Guild_OK is sent
                    // from this branch.
                    if (item.gameObject.activeSelf)
                    {
                        item.GetComponent<Image>().DOFade(0, 0.3f).OnComplete(() =>
                        {
                            item.gameObject.SetActive(false);
                            Transform newItem = guildImages.GetChild(index - 1);
                            newItem.gameObject.SetActive(true);
                            newItem.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                            newItem.GetComponent<Image>().DOFade(1, 0.3f).OnComplete(() =>
                            {
                                Facadex.Instance.SendNotification("Guild_OK", true);
                            });
                        });
                    }
                }
                // The text is swapped while it is faded out, so the new step's wording appears
                // through the fade-in.
                guildText.DOFade(0, 0.3f).OnComplete(() =>
                {
                    string data = "christmasGiftGuild" + (index - 1);
                    guildText.text = GameMgr.Instance.GetLanguage(data);
                    guildText.DOFade(1, 0.3f);
                });
            }
            else
            {
                // First step: show image 0 with the opening text, then scale the whole guide panel
                // in.
                guildImages.GetChild(0).gameObject.SetActive(true);
                guildText.text = GameMgr.Instance.GetLanguage("infernalAffairsGuild");
                GameMgr.Instance.StartCoroutine(IShowGuild(true));
            }
        }
        else
        {
            GameMgr.Instance.StartCoroutine(IShowGuild(false));
        }
    }
    /// <summary>
    /// 设置进度条
    /// </summary>
    public void SetProgress(float endValue)
    {
         // Stops any running fill tween first, so a new target replaces the old one instead of two
         // tweens fighting over fillAmount.
         DOTween.Kill(progress, false);
        progress.DOFillAmount(endValue, 0.8f);
    }

    /// <summary>
    /// Scales the guide panel in from 0.5 to 1, or out from 1 to 0.1 and then deactivates it.
    /// Either way it sends Guild_OK with the direction when the tween ends.
    /// </summary>
    IEnumerator IShowGuild(bool isShow)
    {
        // If the guide is already visible, a repeated show is ignored, so the panel does not
        // shrink back to 0.5 and replay.
        if(guild.gameObject.activeSelf && isShow)
        {
            yield break;
        }
        guild.gameObject.SetActive(true);
        guild.localScale = isShow ? Vector3.one * 0.5f : Vector3.one;
        float end = isShow ? 1 : 0.1f;
        guild.DOScale(end, 0.5f).SetEase(Ease.InOutBack).OnComplete(() =>
        {
            if (!isShow)
            {
                Facadex.Instance.SendNotification("Guild_OK", false);
                guild.gameObject.SetActive(false);
            }
            else
            {
                Facadex.Instance.SendNotification("Guild_OK", true);
            }
        });

    }
    /// <summary>
    /// 显示返回弹窗的方法
    /// </summary>
    public void ShowBack()
    {
        // Confirm and cancel are re-enabled here because ShowTips and Hideback deactivate their
        // parents.
        diaLogView.gameObject.SetActive(true);
        confirmBtn.transform.parent.gameObject.SetActive(true);
        cancelBtn.transform.parent.gameObject.SetActive(true);
        mask.gameObject.SetActive(true);
        // Overshoots to 1.2 in 0.25 s, then settles to 1 in 0.15 s. The steps below run only after
        // both tweens finish.
        diaLogView.transform.DOScale(Vector3.one*1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (showBackCallback != null)
                {
                    showBackCallback();
                }
                // Buttons are re-enabled only after the animation, matching Hideback, which
                // disables them before closing.
                for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                {
                    diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                }
                // Tells listeners that the dialog has finished opening.
                Facadex.Instance.SendNotification("TRANSITION_OVER");
            });
        });
    }

    public void Hideback()
    {
        mask.gameObject.SetActive(false);
        // Buttons are disabled before the closing animation so clicks are not taken while the
        // dialog shrinks.
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
        {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }
        // Mirror of ShowBack: a brief swell to 1.2, then a shrink to zero before deactivating.
        diaLogView.transform.DOScale(Vector3.one*1.2f, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
            {
                diaLogView.gameObject.SetActive(false);
                confirmBtn.transform.parent.gameObject.SetActive(false);
                cancelBtn.transform.parent.gameObject.SetActive(false);
            });
        });
    }

    public void ShowTip(bool isGreat)
    {
        // Kills the previous tip's tweens so a rapid second hit restarts the animation from scale
        // 0.8.
        DOTween.Kill(tip, false);
        tip.localScale = new Vector3(0.8f, 0.8f, 1);
        // Resetting to white also restores full alpha after the previous tip faded it to 0.7. The
        // branches below then pick the final color.
        tip.GetChild(0).GetComponent<Text>().color = Color.white;
        if (isGreat)
        {
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("CORRECT_HIT"));
            tip.GetChild(0).GetComponent<Text>().text = GameMgr.Instance.GetLanguage("tipGreat");
            tip.GetChild(0).GetComponent<Text>().color = Color.yellow;
        }
        else
        {
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("ERROR_PRACTICE_HIT"));
            tip.GetChild(0).GetComponent<Text>().text = GameMgr.Instance.GetLanguage("tipError");
            tip.GetChild(0).GetComponent<Text>().color = Color.red;
        }
        tip.gameObject.SetActive(true);
        // Grows to full size in 0.5 s, then swells to 1.2 while fading, and hides once the fade
        // completes.
        tip.DOScale(Vector3.one, 0.5f).OnComplete(() => {
            tip.DOScale(new Vector3(1.2f, 1.2f, 1), 0.3f);
            tip.GetChild(0).GetComponent<Text>().DOFade(0.7f, 0.3f).OnComplete(() => {
                tip.gameObject.SetActive(false);
            });
        });
    }
    public void ShowAll(bool isShow)
    {
        // Toggles each direct child of the root, leaving the root itself active.
        foreach (Transform item in viewRoot.transform)
        {
            item.gameObject.SetActive(isShow);
        }
    }
    /// <summary>
    /// 显示获胜/失败提示框
    /// </summary>
    public void ShowTips(CommonTips tipType)
    {
        // Stops any running open or close tween before reopening through ShowBack.
        diaLogView.transform.DOKill();
        ShowBack();
        // ShowBack has just activated these button groups. Hiding them right after leaves only the
        // next button on the result panel.
        cancelBtn.transform.parent.gameObject.SetActive(false);
        confirmBtn.transform.parent.gameObject.SetActive(false);
        dialogTittle.gameObject.SetActive(false);
        mask.gameObject.SetActive(true);
        nextBtn.gameObject.SetActive(true);
        tipsVictoryDefeatedTextImg.gameObject.SetActive(true);
        TipsVictoryDefeatedTextImg.transform.parent.gameObject.SetActive(true);
        top.gameObject.SetActive(true);
        // Assigned after ShowBack starts, yet still used by it, because the callback is read only
        // when ShowBack's tweens complete.
        showBackCallback = () => {
            ExternalConnectionScripts.Instance.canTrigger = true;
        };
        dialogContent.gameObject.SetActive(false);
        Sprite s;
        Sprite n;
        // Each case picks a result image by language, a sound, and the next button's sprite. Any
        // other value clears both sprites.
        switch (tipType)
        {
            case CommonTips.DEFEATED:
                scoreRoot.gameObject.SetActive(true);
                if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                {
                    s = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG_ENGLISH");
                }
                else {
                    s = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG");
                }
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_DEFEATED"));
                n = FilesManager.Instance.GetFile<Sprite>("KO_RETURNIMG");
                // A loss also swaps the ribbon sprite on Top and on each of its children.
                top.GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>("STRAIGHT_RIBBON_DEFEAT2");
                Debug.Log("shibaidi2");
                foreach (Transform item in top)
                {
                    item.GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>("STRAIGHT_RIBBON_DEFEAT");
                }
                break;
            case CommonTips.VICTORY:
                scoreRoot.gameObject.SetActive(true);
                if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                {
                    s = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG_ENGLISH");
                }
                else {
                    s = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG");
                }
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("JUMPBIRD_STAR"));
                n = FilesManager.Instance.GetFile<Sprite>("KO_RETURNIMG");
                n = FilesManager.Instance.GetFile<Sprite>("KO_NEXTIMG");
                break;
            default:
                s = null;
                n = null;
                break;
        }
        tipsVictoryDefeatedTextImg.sprite = s;
        nextBtn.transform.Find("return").GetComponent<Image>().sprite = n;
    }

    /// <summary>
    /// 显示"+/-score"
    /// </summary>
    /// <param name="num">score</param>
    public void ShowScore(int num)
    {
        // Shows the absolute value of num, rises 40 units in 0.35 s, then each child fades to half
        // alpha and its fade callback returns the object to the pool.
        GameObject showSor = buffer.GetObject("ShowScore");
        showSor.transform.Find("Text").GetComponent<Text>().text = Mathf.Abs(num).ToString();
        showSor.transform.localPosition = new Vector3(0,0,0);
        // Pooled objects keep their faded alpha, so every child is reset to opaque white before
        // reuse.
        foreach (Transform item in showSor.transform)
        {
            item.GetComponent<Text>().color = Color.white;
        }
        showSor.transform
            .DOLocalMoveY(40, 0.35f)
            .SetEase(Ease.InBack)
            .OnComplete(() =>{
                foreach (Transform item in showSor.transform)
                {
                    item.GetComponent<Text>().DOFade(0.5f, 0.3f).OnComplete(() => {
                        buffer.Recycle(showSor);
                    });
                }
                
            });
        }
        /// <summary>
        /// 显示+/-time
        /// </summary>
        /// <param name="time"></param>
        public void ShowTime(int time)
        {
            GameObject showSor = buffer.GetObject("ShowTime");
            string temp;
            Color c;
            // Zero is treated as negative and shows "-0" in red.
            if (time > 0)
            {
                temp = "+";
                c = Color.yellow;
            }
            else
            {
                temp = "-";
                c = Color.red;
            }
            showSor.transform.Find("front").GetComponent<Text>().text = temp;
            showSor.transform.Find("Text").GetComponent<Text>().text = Mathf.Abs(time).ToString();
            foreach (Transform item in showSor.transform)
            {
                item.GetComponent<Text>().color = c;
            }
            // Integer overload, giving 100 to 249. An odd value places the pop-up on the right, an
            // even one on the left: 137 gives x 137, 200 gives x -200.
            float temp_x = Random.Range(100, 250);
            int temp_y = (int)temp_x % 2 * 2 - 1;
            Debug.Log("sympol is:" + temp_y);
            // Tilts the pop-up by a random integer angle from -30 to 29 degrees.
            float temp_z = Random.Range(-30, 30);
            showSor.transform.localPosition = new Vector3(temp_y*temp_x, 80, 0);
            showSor.transform.localRotation = Quaternion.Euler(0, 0, temp_z);
            showSor.transform.localScale = 0.6f * Vector3.one;
            showSor.transform
                .DOScale(1.3f, 0.4f)
                .SetEase(Ease.InBack)
                .OnComplete(() =>
                {
                    // After the 0.4 s scale-up, the pop-up stays for the 0.2 s delay before it
                    // goes back to the pool.
                    GameMgr.instance.SetGameCoroutine(delayToDo(() =>
                    {
                        buffer.Recycle(showSor);
                    }));
                });
        }
    /// <summary>
    /// 显示连击数
    /// </summary>
    /// <param name="num">显示的数字</param>
    public void ShowCombo(int num)
    {
        GameObject showSor = buffer.GetObject("Combo");
        Color color;
        Transform temp = showSor.transform.Find("Text");
        temp.GetComponent<Text>().text = num.ToString();
        // The label already shows the raw count. Clamping only limits color and scale, so combos
        // above 5 look like 5.
        num = Mathf.Clamp(num, 0, 5);
        // Green channel falls as the combo grows: 0 gives 180/255 (orange), 5 gives 55/255 (nearly
        // red).
        float temp_num = (180 - 25 * num) / 255f;
        color = new Color(1, temp_num, 0, 1);
        temp.GetComponent<Text>().color = color;
        // Integers 1 to 99. Odd puts the combo at x 500, even at x -500.
        float temp_x = Random.Range(1, 100);
        int temp_y = (int)temp_x % 2 * 2 - 1;
        showSor.transform.localPosition = new Vector3(temp_y * 500, 300, 0);
        temp.localScale = 0.8f * Vector3.one;
        // The target scale grows by 0.05 per combo step, up to 1.25 at 5.
        temp.DOScale(1+0.05f*num, 0.4f)
            .SetEase(Ease.InBounce)
            .OnComplete(() =>
           {
               GameMgr.instance.SetGameCoroutine(delayToDo(() =>
               {
                   buffer.Recycle(showSor);
               }));
           });
    }
    IEnumerator delayToDo(UnityAction action)
    {
         // Waits on the shared 0.2 s delay before running the action.
         yield return wait;
        action();
    }

    /// <summary>
    /// 释放资源
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
    }
}
#endregion
