/*
 * Runs the flying-saucer battle HUD and its one pop-up dialog. OnRegister loads the prefab and
 * fetches the proxy. OnInit finds every widget by its hierarchy path, fills the localized labels
 * and registers a mediator that holds this view. The same DialogView object is reused in two ways:
 * ShowBack and Hideback open and close it as an exit prompt, and ShowTips sets it up as a victory
 * or defeat screen. The shared isShowBack flag decides whether a result may replace what is
 * already open. Each opening scales the dialog to 1.2 and then to 1.0, and enables its buttons
 * only after that.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Battle_FSView : UIView
{
    #region PublicToVisibile

    private Button backBtn;

    private Text levelText;

    private Text text_BulletNum;

    private Text text_SurplusNum;

    private Text text_DownNum;

    private Text text_TargetNum;

    private ParticleSystem fireParticle;

    private Transform firePoint;

    private Transform fireTarget;

    private Transform aimPoint;


    private Text text_TargetNumStr;

    private Text text_BulletNumStr;

    private Text text_DownNumStr;

    private Text text_SurplusTips;

    private Text tipsVictoryAllStr;

    /// <summary>
    /// Kill-count value text. Both result dialogs show it, and the exit prompt hides it.
    /// </summary>
    private Text tipsVictoryNowkillEnemyNumValue;

    /// <summary>
    /// Root of the shared dialog. OnInit sets its scale to zero, so it stays invisible until a
    /// DOScale tween grows it.
    /// </summary>
    private Transform diaLogView;
    /// <summary>
    /// Backdrop object that is switched on and off together with the dialog.
    /// </summary>
    private GameObject diaLogViewLayer;
    private Button confirmBtn;
    private Button cancelBtn;
    private Button vicBtn;
    private Button defBtn;
    private Text dialogTittle;
    private Text dialogContent;
    private Text btnConfirm;
    private Text btnCanel;

    private Color colorNormal = Color.white;

    private Color colorAlpha = new Color(0f, 0f, 0f,0f);

    /// <summary>
    /// Rest scale of the dialog. Every open tween overshoots to 1.2 times this value and then
    /// settles back.
    /// </summary>
    private Vector3 normalScale = Vector3.one;
    /// <summary>
    /// Holds the Victory and Defeated children. A result dialog turns it on with exactly one of
    /// them active, and the exit prompt turns it off.
    /// </summary>
    private Transform dialogVicDefObj;
    private GameObject dialogVicObj;
    private GameObject dialogDefObj;
    private Image tipsVictoryTextImg;
    private Image tipsDefeatedTextImg;

    /// <summary>
    /// The getter parses the label text with Convert.ToInt32, so non-numeric text throws
    /// FormatException. The setter writes the value as a decimal string.
    /// </summary>
    public int LevelText
    {
        get { return Convert.ToInt32(levelText.text); }
        set { levelText.text = value.ToString(); }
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
    /// Reads and writes the same Text as TipsVictoryNowkillEnemyNumValue. One label serves both
    /// result dialogs.
    /// </summary>
    public int TipsDefeatedNowkillEnemyNumValue
    {
        get { return Convert.ToInt32(tipsVictoryNowkillEnemyNumValue.text); }
        set { tipsVictoryNowkillEnemyNumValue.text = value.ToString(); }
    }

    public Button BackBtn
    {
        get { return backBtn; }
        set { backBtn = value; }
    }

    public Text Text_BulletNum
    {
        get { return text_BulletNum; }
        set { text_BulletNum = value; }
    }

    public Text Text_DownNum
    {
        get { return text_DownNum; }
        set { text_DownNum = value; }
    }

    public Text Text_SurplusNum
    {
        get { return text_SurplusNum; }
        set { text_SurplusNum = value; }
    }

    public Text Text_TargetNum
    {
        get { return text_TargetNum; }
        set { text_TargetNum = value; }
    }

    public ParticleSystem FireParticle
    {
        get { return fireParticle; }
        set { fireParticle = value; }
    }

    /// <summary>
    /// These transforms have no setters and are assigned only in OnInit.
    /// </summary>
    public Transform AimPoint
    {
        get { return aimPoint; }
    }

    public Transform FirePoint
    {
        get { return firePoint; }
    }

    public Transform FireTarget
    {
        get { return fireTarget; }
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

    public override void OnRegister(UIViewType viewType, UIType uiType)
    {
        base.OnRegister(viewType,uiType);

        // Loads the prefab from Resources into viewRootCache. Resources.Load returns null if
        // nothing exists at that path.
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/FlyingSaucer/Battle_FSView");

        // The "as" cast gives null if the proxy under this key is not an FSProxy. ShowTip reads
        // _proxy.IsTAS on victory.
        _proxy = Facadex.Instance.RetrieveProxy("FS_PROXY") as FSProxy;
    }

    public override void OnInit()
    {
        base.OnInit();

        //组件的获取

        BackBtn = viewRoot.transform.Find("Exit").GetComponent<Button>();

        levelText   = viewRoot.transform.Find("Level").GetComponent<Text>();

        Text_BulletNum = viewRoot.transform.Find("Botton/Weapon/Text_BulletNum").GetComponent<Text>();

        Text_DownNum = viewRoot.transform.Find("Botton/DownTips/Text_DownNum").GetComponent<Text>();

        Text_SurplusNum = viewRoot.transform.Find("Botton/Surplus/Text_SurplusNum").GetComponent<Text>();

        Text_TargetNum = viewRoot.transform.Find("Top/Text_TargetNum").GetComponent<Text>();

        FireParticle = viewRoot.transform.Find("FSFire").GetComponent<ParticleSystem>();

        firePoint = viewRoot.transform.Find("FSFire/Glow/FirePoint");

        // This is the only lookup made under the AR camera and not under viewRoot.
        fireTarget = UIManager.Instance.ARCamera.transform.Find("FirePoint");

        aimPoint = viewRoot.transform.Find("AimPoint");

        this.text_TargetNumStr = viewRoot.transform.Find("Top/Text_Tips").GetComponent<Text>();

        this.text_BulletNumStr = viewRoot.transform.Find("Botton/Weapon/Text_BulletTips").GetComponent<Text>();

        this.text_DownNumStr = viewRoot.transform.Find("Botton/DownTips/Text_DownTips").GetComponent<Text>();

        this.text_SurplusTips = viewRoot.transform.Find("Botton/Surplus/Text_SurplusTips").GetComponent<Text>();

        // The HUD captions are localized only once, here.
        text_TargetNumStr.text = GameMgr.Instance.GetLanguage("fsTargetNum");
        text_BulletNumStr.text = GameMgr.Instance.GetLanguage("Bullet");
        text_DownNumStr.text = GameMgr.Instance.GetLanguage("fsDownNum");
        text_SurplusTips.text = GameMgr.Instance.GetLanguage("fsSurplus");

        diaLogView = viewRoot.transform.Find("DialogView");

        diaLogViewLayer = viewRoot.transform.Find("StartLoad1").gameObject;
        
        // Starting at zero scale lets the first open tween grow the dialog from nothing.
        diaLogView.localScale = Vector3.zero;

        dialogVicDefObj = diaLogView.transform.Find("VictoryDefeated");

        dialogVicObj = dialogVicDefObj.Find("Victory").gameObject;

        tipsVictoryTextImg = dialogVicObj.transform.Find("VicImg").GetComponent<Image>();

        dialogDefObj = dialogVicDefObj.Find("Defeated").gameObject;

        tipsDefeatedTextImg = dialogDefObj.transform.Find("DefeatedImg").GetComponent<Image>();

        // Each dialog button sits under a parent of its own. The show and hide code switches that
        // parent, so the button and its surroundings appear and disappear together.
        confirmBtn = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();

        cancelBtn = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn").GetComponent<Button>();

        vicBtn = viewRoot.transform.Find("DialogView/VicBtn/VicBtn").GetComponent<Button>();

        defBtn = viewRoot.transform.Find("DialogView/DefBtn/DefBtn").GetComponent<Button>();

        this.dialogTittle = viewRoot.transform.Find("DialogView/TitleTxt").GetComponent<Text>();

        this.dialogContent = viewRoot.transform.Find("DialogView/ContentTxt").GetComponent<Text>();

        this.btnConfirm = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();

        this.btnCanel = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();

        // These are the exit-prompt defaults. ShowTip later overwrites dialogContent.text, so
        // ShowBack sets it again each time it opens.
        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
        btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");

        this.tipsVictoryAllStr = diaLogView.transform.Find("nowkillEnemyNumTittle").GetComponent<Text>();

        tipsVictoryAllStr.text = GameMgr.Instance.GetLanguage("fsTipsVictoryAllStr");

        this.tipsVictoryNowkillEnemyNumValue = diaLogView.transform.Find("nowkillEnemyNumValue").GetComponent<Text>();


        // The mediator receives this view only after every lookup above has run.
        ThisMediator = new Battle_FSMediator("BATTLE_FS_MEDIATOR", this);

        Facadex.Instance.RegisterMediator((ThisMediator));
    }

    /// <summary>
    /// True while the exit prompt is open or closing. ShowTip checks it so that a result dialog
    /// replaces the exit prompt instead of being dropped.
    /// </summary>
    private bool isShowBack = false;

    private FSProxy _proxy;

    public void ShowBack()
    {
        // Raised before anything else, so a result that arrives while the prompt is open or still
        // animating will replace it.
        isShowBack = true;

        // The kill count belongs to the result dialogs, so it is hidden in the exit prompt.
        tipsVictoryAllStr.gameObject.SetActive(false);

        tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(false);

        diaLogView.gameObject.SetActive(true);
        diaLogViewLayer.SetActive(true);
        dialogTittle.gameObject.SetActive(true);
        dialogContent.gameObject.SetActive(true);
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");

        // The prompt shows only the confirm and cancel groups, and hides the result buttons and
        // images.
        confirmBtn.transform.parent.gameObject.SetActive(true);
        cancelBtn.transform.parent.gameObject.SetActive(true);
        defBtn.transform.parent.gameObject.SetActive(false);
        vicBtn.transform.parent.gameObject.SetActive(false);
        dialogVicDefObj.gameObject.SetActive(false);

        // Grows to 1.2 in 0.25 s, then settles to 1.0 in 0.15 s. Buttons stay in whatever state
        // Hideback left them until both steps finish.
        diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                // GetComponentsInChildren without includeInactive returns only buttons on active
                // objects. Here that means confirm and cancel, since the result button parents
                // were just turned off.
                for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                {
                    diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                }
            });
        });
    }

    /// <summary>
    /// Buttons are disabled first, so no tap lands during the 0.4 s collapse. Children are
    /// deactivated, and isShowBack cleared, only once the scale reaches zero, so the shrink stays
    /// visible and a result arriving meanwhile still replaces the prompt.
    /// </summary>
    public void Hideback()
    {
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
        {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }
        diaLogView.transform.DOScale(normalScale*1.2f, 0.15f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                isShowBack = false;
                diaLogView.gameObject.SetActive(false);

                diaLogViewLayer.SetActive(false);

                // The result button groups and the Victory/Defeated container are not reset here.
                // ShowBack and ShowTip set those themselves every time they open the dialog.
                dialogTittle.gameObject.SetActive(false);
                dialogContent.gameObject.SetActive(false);
                tipsVictoryAllStr.gameObject.SetActive(false);
                tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(false);
            });
        });
    }

    /// <summary>
    /// The coroutine runs on GameMgr.Instance, which acts as its host.
    /// </summary>
    public void ShowTips(FSTips tipType)
    {
        GameMgr.Instance.StartCoroutine(ShowTip(tipType));
    }

    IEnumerator ShowTip(FSTips tipType)
    {
        // Waits one frame before changing the dialog.
        yield return null;
        switch (tipType)
        {
            case FSTips.DEFEATED:
                Debug.Log("失败");
                // This is set before the guard below, so it happens even when this result is not
                // displayed.
                ExternalConnectionScripts.Instance.canTrigger = true;
                // If the exit prompt is open, isShowBack is true and the result replaces it. If a
                // result is already showing, isShowBack is false and the dialog is active, so this
                // call ends. If the dialog is hidden, the result is shown.
                if (!isShowBack)
                {
                    if (diaLogView.gameObject.activeSelf|| this.diaLogView.gameObject.activeSelf)
                    {
                        yield break;
                    }
                }
                isShowBack = false;
                // Stops any running ShowBack or Hideback tween without running its OnComplete.
                // This keeps Hideback's callback from later deactivating the result dialog or
                // clearing its texts.
                diaLogView.transform.DOKill();
                dialogContent.gameObject.SetActive(false);
                // The text is updated even though dialogContent stays hidden in the defeat layout.
                this.dialogContent.text = GameMgr.Instance.GetLanguage("defeatedContent");
                this.dialogTittle.gameObject.SetActive(false);

                this.confirmBtn.transform.parent.gameObject.SetActive(false);

                this.cancelBtn.transform.parent.gameObject.SetActive(false);

                this.defBtn.transform.parent.gameObject.SetActive(true);

                this.vicBtn.transform.parent.gameObject.SetActive(false);

                dialogVicObj.SetActive(false);

                dialogDefObj.SetActive(true);

                // The container is turned on with only Defeated active inside it, so the victory
                // image cannot show through.
                dialogVicDefObj.gameObject.SetActive(true);
                this.tipsVictoryTextImg.gameObject.SetActive(false);

                this.tipsVictoryAllStr.gameObject.SetActive(true);

                this.tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(true);

                // English uses the English sprite, and every other language uses the default one.
                if (GameMgr.Instance.GetLanguageInt() == (int)LanguageType.EN)
                {
                    tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG_ENGLISH");
                }
                else
                {
                    tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG");
                }
                // Resizes the image to the new sprite's pixel size, because the two language
                // sprites can differ in size.
                tipsDefeatedTextImg.SetNativeSize();

                this.tipsDefeatedTextImg.gameObject.SetActive(true);

                diaLogViewLayer.SetActive(true);

                diaLogView.gameObject.SetActive(true);

                // Same pop-in as ShowBack. Enabling the buttons after it reaches the defeat
                // button, which is now the only active button group.
                diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.OutBack).OnComplete(() =>
                    {
                        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                        {
                            diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                        }
                    });
                });

                break;


            case FSTips.VICTORY:
                Debug.Log("胜利");
                ExternalConnectionScripts.Instance.canTrigger = true;
                if (!isShowBack)
                {
                    if (diaLogView.gameObject.activeSelf||this.diaLogView.gameObject.activeSelf)
                    {
                        yield break;
                    }
                }
                isShowBack = false;
                // Kills tweens for the same reason as in the defeat case, so a closing exit prompt
                // cannot hide the victory screen.
                diaLogView.transform.DOKill();
                this.dialogTittle.gameObject.SetActive(false);
                this.confirmBtn.transform.parent.gameObject.SetActive(false);

                this.cancelBtn.transform.parent.gameObject.SetActive(false);

                this.defBtn.transform.parent.gameObject.SetActive(false);
                this.vicBtn.transform.parent.gameObject.SetActive(true);

                this.tipsVictoryAllStr.gameObject.SetActive(true);

                this.tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(true);

                dialogVicObj.SetActive(true);

                dialogDefObj.SetActive(false);

                dialogVicDefObj.gameObject.SetActive(true);

                // The base victory sprite is chosen by language first. When _proxy.IsTAS is true,
                // it is replaced by the matching clear sprite, and the hidden content text
                // switches to the clear message.
                if(GameMgr.Instance.GetLanguageInt()==(int)LanguageType.EN)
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
                // Runs after the final sprite is chosen, so the image takes the size of whichever
                // sprite won.
                tipsVictoryTextImg.SetNativeSize();

                this.tipsVictoryTextImg.gameObject.SetActive(true);

               
                diaLogViewLayer.SetActive(true);
                diaLogView.gameObject.SetActive(true);

                // After the pop-in, the victory button is the only active group whose buttons get
                // enabled.
                diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.OutBack).OnComplete(() =>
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
