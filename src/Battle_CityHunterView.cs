/*
 * Drives the City Hunter battle HUD. OnRegister points viewRootCache at the prefab. OnInit then
 * looks up each control by hierarchy path, fills in localized strings and registers a
 * Battle_CityHunterMediator with the facade, so it must run before any other member is used. The
 * wave number and ammo counts are stored only in their Text labels and are read and written
 * through int properties. Tip banners, the exit dialog and the low-health overlay are animated
 * with DOTween, and the defeat and victory banners set
 * ExternalConnectionScripts.Instance.canTrigger when their animation ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using DG.Tweening;

public class Battle_CityHunterView : UIView
{
    Button backBtn;                  //返回按钮
    Text levelText;                  //当前波数文本
    Image hpBar;                     //怪物血条

    Transform tipsPanle;             //提示
    GameObject tipsEnemyComing;      //宣告怪物来临
    GameObject tipsDefeated;         //宣告主角死亡
    Button tipsDefeatedBackBtn;      //失败后返回主城按钮
    GameObject tipsVictory;          //宣告主角胜利
    Image tipsVictoryTextImg;
    Button tipsVictoryBackBtn;       //胜利后返回主城按钮
    GameObject tipsWarning;          //警告范围

    float rotateZ = 0;               //摇杆旋转角度

    Text text_CurrentComeStr;        //怪物来临
    Text text_WaringStr;             //警告范围    
    Image tipsDefeatedTextImg;
    Text tipsDefeatedTextStr;
    Text text_DefeatedContent;
    Text tipsVictoryAllStr;
    Text tipsVictoryHistoryStr;

    GameObject mRocker;              //摇杆
    Image playerHp;                  //主角血量
    /// <summary>
    /// Overlay image faded by ShowInsufficient and always hidden by ShowAll.
    /// </summary>
    Image bloodInsufficient;

    private Button mTrigger;          //技能--射击
    private Button mJump;             //技能--翻跳
    private Button mSquat;            //技能--蹲下
    Text clipBulletNum;              //子弹数量
    Text totalBulletNum;             //子弹总数
    /// <summary>
    /// Guild panel; ShowAll always gives it the opposite visibility to the rest of the HUD.
    /// </summary>
    Transform guild;
    Text gBossText;
    Image gBossTag;
    Text gPlayerText;

    //对话
    Transform diaLogView; //对话框
    Button confirmBtn;//按钮确认
    Button cancelBtn;//按钮取消
    Text dialogTittle;//文本标题
    Text dialogContent;//文本主要内容
    Text btnConfirm;
    Text btnCanel;
    

    #region Reload the API
    /// <summary>
    /// 返回界面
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
    /// 当前波数文本
    /// </summary>
    public int LevelText
    {
        // The label text is the only storage for the wave number, so reading parses it back with
        // Convert.ToInt32, which throws a FormatException if the label holds non-numeric text.
        get
        {
            return Convert.ToInt32(levelText.text);
        }

        set
        {
            levelText.text = value.ToString();
        }
    }

    /// <summary>
    /// 怪物血条
    /// </summary>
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

    /// <summary>
    /// 显示提示
    /// </summary>
    public Transform TipsPanle
    {
        get
        {
            return tipsPanle;
        }

        set
        {
            tipsPanle = value;
        }
    }

    /// <summary>
    /// 显示怪物来临
    /// </summary>
    public GameObject TipsEnemyComing
    {
        get
        {
            return tipsEnemyComing;
        }

        set
        {
            tipsEnemyComing = value;
        }
    }

    /// <summary>
    /// 显示主角死亡
    /// </summary>
    public GameObject TipsDefeated
    {
        get
        {
            return tipsDefeated;
        }

        set
        {
            tipsDefeated = value;
        }
    }

    /// <summary>
    /// 失败后返回主城按钮
    /// </summary>
    public Button TipsDefeatedBackBtn
    {
        get
        {
            return tipsDefeatedBackBtn;
        }

        set
        {
            tipsDefeatedBackBtn = value;
        }
    }

    /// <summary>
    /// 显示主角胜利
    /// </summary>
    public GameObject TipsVictory
    {
        get
        {
            return tipsVictory;
        }

        set
        {
            tipsVictory = value;
        }
    }

    /// <summary>
    /// 显示主角胜利文本图片
    /// </summary>
    public Image TipsVictoryTextImg
    {
        get { return tipsVictoryTextImg; }
        set { tipsVictoryTextImg = value; }
    }

    /// <summary>
    /// 胜利后返回主城按钮
    /// </summary>
    public Button TipsVictoryBackBtn
    {
        get
        {
            return tipsVictoryBackBtn;
        }

        set
        {
            tipsVictoryBackBtn = value;
        }
    }

    /// <summary>
    /// 警告范围
    /// </summary>
    public GameObject TipsWarning
    {
        get
        {
            return tipsWarning;
        }

        set
        {
            tipsWarning = value;
        }
    }

    /// <summary>
    /// 子弹数量
    /// </summary>
    public int ClipBulletNum
    {
        // The clip and reserve counts live only in their labels, so MinusBulletNum reads and
        // writes them through these parsing accessors.
        get
        {
            return Convert.ToInt32(clipBulletNum.text);
        }

        set
        {
            clipBulletNum.text = value.ToString();
        }
    }

    /// <summary>
    /// 子弹总量
    /// </summary>
    public int TotalBulletNum
    {
        get
        {
            return Convert.ToInt32(totalBulletNum.text);
        }

        set
        {
            totalBulletNum.text = value.ToString();
        }
    }

    /// <summary>
    /// 失败文本图片
    /// </summary>
    public Image TipsDefeatedTextImg
    {
        get
        {
            return this.tipsDefeatedTextImg;
        }

        set
        {
            this.tipsDefeatedTextImg = value;
        }
    }

    /// <summary>
    /// 摇杆
    /// </summary>
    public GameObject MRocker
    {
        get
        {
            return mRocker;
        }

        set
        {
            mRocker = value;
        }
    }

    /// <summary>
    /// 主角血量
    /// </summary>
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

    /// <summary>
    /// 技能-射击
    /// </summary>
    public Button Trigger
    {
        get
        {
            return mTrigger;
        }
    }

    /// <summary>
    /// 技能-翻跳
    /// </summary>
    public Button Jump
    {
        get
        {
            return mJump;
        }
    }

    /// <summary>
    /// 技能-蹲下
    /// </summary>
    public Button Squat
    {
        get
        {
            return mSquat;
        }
    }

    public Transform Guild
    {
        get { return guild; }
        set { guild = value; }
    }

    public Text GBossText
    {
        get { return gBossText; }
        set { gBossText = value; }
    }
    public Text GPlayerText
    {
        get { return gPlayerText; }
        set { gPlayerText = value; }
    }
    public Image GBossTag
    {
        get { return gBossTag; }
        set { gBossTag = value; }
    }

    //失败内容
    public Text Text_DefeatedContent
    {
        get
        {
            return text_DefeatedContent;
        }

        set
        {
            text_DefeatedContent = value;
        }
    }
    //确定按钮
    public Button ConfirmBtn
    {
        get
        {
            return confirmBtn;
        }
        
    }
    //取消按钮
    public Button CancelBtn
    {
        get
        {
            return cancelBtn;
        }
        
    }
    #endregion

    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        // Only caches the prefab reference; the controls are looked up later in OnInit, against
        // viewRoot.
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/CityHunter/Battle_CityHunterView");
    }

    /// <summary>
    /// 查找界面上的控件
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();

        // Each Find path must match the prefab hierarchy exactly; a missing child makes Find
        // return null, and the GetComponent call after it then throws.
        backBtn = viewRoot.transform.Find("Back").GetComponent<Button>();

        levelText = viewRoot.transform.Find("Level/Content").GetComponent<Text>();

        tipsPanle = viewRoot.transform.Find("TipsPanle");
        
        tipsEnemyComing = tipsPanle.Find("enemyComing").gameObject;
        text_CurrentComeStr = tipsEnemyComing.transform.Find("enemyComingStr").GetComponent<Text>();
        // Labels with fixed wording get their localized text once here, by key, from GameMgr.
        text_CurrentComeStr.text = GameMgr.Instance.GetLanguage("zombieComing");

        tipsDefeated = tipsPanle.Find("defeated").gameObject;
        tipsDefeatedTextImg = tipsDefeated.transform.Find("title").GetComponent<Image>();
        tipsDefeatedBackBtn = tipsDefeated.transform.Find("backBtn").GetComponent<Button>();

        tipsVictory = tipsPanle.Find("victory").gameObject;
        tipsVictoryTextImg = tipsVictory.transform.Find("victoryTextImg").GetComponent<Image>();
        tipsVictoryBackBtn = tipsVictory.transform.Find("backBtn").GetComponent<Button>();

        tipsWarning = tipsPanle.Find("warning").gameObject;
        text_WaringStr = tipsWarning.transform.Find("warningStr").GetComponent<Text>();
        text_WaringStr.text = GameMgr.Instance.GetLanguage("enemyWaring");

        // The stored joystick reference is the first child of Joystick, not the Joystick object
        // itself.
        mRocker = viewRoot.transform.Find("Joystick").GetChild(0).gameObject;
        playerHp = viewRoot.transform.Find("PlayerHp/Hp").GetComponent<Image>();
        bloodInsufficient = viewRoot.transform.Find("Blood").GetComponent<Image>();

        clipBulletNum = viewRoot.transform.Find("BottomBar/Clip/Num").GetComponent<Text>();
        totalBulletNum = viewRoot.transform.Find("BottomBar/Total/Num").GetComponent<Text>();

        mJump = viewRoot.transform.Find("SkillButton/Jump/Jump").GetComponent<Button>();
        mTrigger = viewRoot.transform.Find("SkillButton/Trigger/Trigger").GetComponent<Button>();
        mSquat = viewRoot.transform.Find("SkillButton/Squat/Squat").GetComponent<Button>();

        guild = viewRoot.transform.Find("Guild");
        gBossText = guild.Find("GuildBottom/GuildTextBoss").GetComponent<Text>();
        gBossTag = guild.Find("GuildBottom/BossTag").GetComponent<Image>();
        gPlayerText = guild.Find("GuildBottom/GuildTextPlayer").GetComponent<Text>();

        text_DefeatedContent = tipsDefeated.transform.Find("defeatedStr").GetComponent<Text>();
        text_DefeatedContent.text = GameMgr.Instance.GetLanguage("defeatedContent");
        // For English, the defeat and victory title images are swapped for English sprites; other
        // languages keep the sprites set in the prefab.
        if(GameMgr.Instance.GetLanguageInt()==GameMgr.EN)
        {
            //战败
            tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI_ENGLISH");
            //胜利
            tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG_ENGLISH");

        }


        diaLogView = viewRoot.transform.Find("Dialog");
        // Scale zero keeps the dialog invisible until ShowBack grows it; ShowBack and Hideback
        // both animate from and to this scale.
        diaLogView.localScale = Vector3.zero;
        confirmBtn = viewRoot.transform.Find("Dialog/ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
        cancelBtn = viewRoot.transform.Find("Dialog/CancelBtnIma/CancelBtn").GetComponent<Button>();
        dialogTittle = viewRoot.transform.Find("Dialog/TitleTxt").GetComponent<Text>();
        dialogContent = viewRoot.transform.Find("Dialog/ContentTxt").GetComponent<Text>();
        btnConfirm = viewRoot.transform.Find("Dialog/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();
        btnCanel = viewRoot.transform.Find("Dialog/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();

        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
        btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");
        // The mediator is created and registered last, after every control field of this view has
        // been assigned.
        ThisMediator = new Battle_CityHunterMediator("CITY_HUNTER_MEDIATOR", this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }

    /// <summary>
    /// 弹出对话框
    /// </summary>
    public void ShowBack()
    {
        // Activates the dialog, overshoots to 1.2x in 0.25 s, settles to 1x in 0.15 s, and only
        // then enables its buttons, so the dialog cannot be answered while it is still popping in.
        diaLogView.gameObject.SetActive(true);
        diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.one, .15f).SetEase(Ease.Linear).OnComplete(() =>
            {
                for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                {
                    diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                }
            });
        });

        
    }

    /// <summary>
    /// 隐藏对话框
    /// </summary>
    public void Hideback()
    {
        // Buttons are disabled before the closing animation so a click during the 0.4 s shrink
        // cannot fire again; the object is deactivated only once its scale reaches zero.
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
        {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }

        diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
            {
                diaLogView.gameObject.SetActive(false);
            });
        });
        
    }

    /// <summary>
    /// 是否显示全部
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowAll(bool isShow)
    {
        // Iterates only the direct children of viewRoot. Guild is one of them, so the next line
        // overrides the loop for it, and the low-health overlay is forced hidden whichever value
        // isShow has.
        foreach (Transform t in viewRoot.transform)
        {
            t.gameObject.SetActive(isShow);
        }
        guild.gameObject.SetActive(!isShow);
        bloodInsufficient.gameObject.SetActive(false);
    }

    /// <summary>
    /// 公共提示
    /// </summary>
    /// <param name="tipType"></param>
    public void ShowTips(CommonTips tipType)
    {
        // The coroutine runs on GameMgr rather than on this view; ShowTip waits one frame before
        // it acts.
        GameMgr.Instance.StartCoroutine(ShowTip(tipType));
    }

    /// <summary>
    /// 显示提示
    /// </summary>
    /// <param name="tipType"></param>
    /// <returns></returns>
    IEnumerator ShowTip(CommonTips tipType)
    {
        yield return null;

        switch (tipType)
        {
            case CommonTips.BEGIN:

                // All three stages of this sequence share the tween id enemyComing, so a second
                // BEGIN while any stage is running is ignored instead of restarting the banner.
                if (DOTween.IsTweening("enemyComing"))
                {
                    yield break;
                }

                tipsEnemyComing.SetActive(true);
                tipsEnemyComing.transform.localScale = Vector3.zero;

                // Timeline: grow from zero over 0.5 s, hold for 2 s while the Image colour tweens
                // to opaque white, shrink over 0.5 s, then deactivate, about 3 s in total.
                tipsEnemyComing.transform.DOScale(Vector3.one, 0.5f).SetId("enemyComing").OnComplete(() =>
                {
                    tipsEnemyComing.GetComponent<Image>().DOColor(new Color(1, 1, 1, 1), 2.0f).SetId("enemyComing").SetEase(Ease.Linear).OnComplete(() =>
                    {
                        tipsEnemyComing.transform.DOScale(Vector3.zero, 0.5f).SetId("enemyComing").OnComplete(() =>
                        {
                            tipsEnemyComing.SetActive(false);
                        });
                    });

                });
                break;

            case CommonTips.DEFEATED:

                // A banner that is already showing is not replayed; the victory case below uses
                // the same guard.
                if (tipsDefeated.activeSelf)
                {
                    yield break;
                }

                tipsDefeated.SetActive(true);
                // The banner starts 979 units below its rest position and slides up to local zero
                // in 0.15 s; canTrigger is set only after it arrives.
                tipsDefeated.transform.localPosition = new Vector3(0, -979, 0);

                tipsDefeated.transform.DOLocalMove(Vector3.zero, 0.15f).OnComplete(() =>
                {
                    ExternalConnectionScripts.Instance.canTrigger = true;
                });
                break;

            case CommonTips.VICTORY:

                if (tipsVictory.activeSelf)
                {
                    yield break;
                }

                tipsVictory.SetActive(true);
                // Victory zooms in from ten times its size down to normal over 0.2 s before
                // canTrigger is set.
                tipsVictory.transform.localScale = new Vector3(10, 10, 10);

                tipsVictory.transform.DOScale(Vector3.one, .2f).OnComplete(() =>
                {
                    ExternalConnectionScripts.Instance.canTrigger = true;
                });

                break;
        }
    }

    /// <summary>
    /// 减少子弹数量
    /// </summary>
    public void MinusBulletNum()
    {
        // Each shot takes one round from the clip, and the refill check runs after the decrement.
        // Example: clip 1 and total 30 give clip 0, then total 18 and clip 12; with total 5
        // instead, clip becomes 5 and total 0.
        ClipBulletNum--;

        // A refill happens whenever the new clip value is a multiple of 12, including 0; the clip
        // size of 12 is fixed here.
        if (ClipBulletNum % 12 == 0)
        {
            // With fewer than 12 rounds in reserve, the clip takes whatever is left, possibly 0.
            if (TotalBulletNum < 12)
            {
                ClipBulletNum = TotalBulletNum;
                TotalBulletNum = 0;
            }
            else
            {
                TotalBulletNum -= 12;
                ClipBulletNum = 12;
            }
        }

    }

    /// <summary>
    /// 血量不足警告
    /// </summary>
    public void ShowInsufficient()
    {
        // Returns quietly if OnInit has not assigned the overlay.
        if (bloodInsufficient == null)
        {
            return;
        }

        if (!bloodInsufficient.gameObject.activeSelf)
        {
            bloodInsufficient.gameObject.SetActive(true);
        }

        // DOKill stops any fade still in progress, so each call restarts from half alpha and fades
        // to zero over 2 s instead of stacking tweens.
        bloodInsufficient.DOKill();
        bloodInsufficient.color = new Color(1, 1, 1, .5f);
        bloodInsufficient.DOFade(0, 2);
    }
}
