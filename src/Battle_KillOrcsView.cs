/*
 * Loads the battle HUD prefab, looks up its buttons, bars and texts by fixed child paths, and
 * exposes them through properties. OnRegister stores the prefab in viewRootCache. OnInit reads
 * viewRoot and ends by registering a mediator with the facade. One dialog serves both the exit
 * prompt and the win or lose result: ShowBack and Hideback animate it in and out by scale, and
 * ShowTips swaps its sprites and text for a result. ShowAll toggles the top-level children, and
 * ShowInsufficient flashes a fading blood overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using UnityEngine.Events;

public class Battle_KillOrcsView : UIView
{
    /// <summary>
    /// View 实例
    /// </summary>
    Button backBtn;//返回按钮
    Text levelText;//关卡显示
    Image hpBar;//怪物血条显示
    Transform tipResultTag;
    Transform nextBtnImg;
    Button nextBtn;//下一步按钮
    GameObject tipsWarning;//死亡时出现的提示


    float rotateZ;

    Text text_CurrentComeStr;//中间浮空提示文本
    Text text_WaringStr;//"WARNING"

    Image tipsDefeatedTextImg;//☹☹

    Text tipsDefeatedTextStr;//RETURN TO STAGE SELECT
    Text tipsVictoryAllStr;//CONGRATULATIONS ONLLOCK ANEW LEVE
    Text tipsVictoryHistoryStr;//CONGRATULATIONS ONLLOCK ANEW LEVE

    #region 功能按钮
    GameObject mRocker;
    Image playerHp;
    Image playerExp;
    Image bloodInsufficient;

    Button mTrigger;
    Button mJump;
    Button mSquat;

    Transform diaLogView;
    Button confirmBtn;
    Button cancelBtn;
    Text grade;//得分

    Text dialogTittle;
    Text dialogContent;
    Text btnConfirm;
    Text btnCanel;

    Text getScore;
    #endregion

    Transform mask;



    UnityAction showBackCallBack;

    static UnityAction cld;



    public Battle_KillOrcsView() { }
    public Button BackBtn { get { return backBtn; } set { backBtn = value; } }
    /// <summary>
    /// Reads the level back by parsing the label's text, so the label must hold only an integer;
    /// Convert.ToInt32 throws FormatException otherwise.
    /// </summary>
    public int LevelText { get { return Convert.ToInt32(levelText.text); } set { levelText.text = value.ToString(); } }

    /// <summary>
    /// Uses the same text round trip as LevelText, on the score label under PlayerHp/Grade.
    /// </summary>
    public int Grade { get { return Convert.ToInt32(grade.text); } set { grade.text = value.ToString(); } }
    public Image HpBar { get { return hpBar; } set { hpBar = value; } }

    public Image TipsDefeatedTextImg { get { return tipsDefeatedTextImg; } set { tipsDefeatedTextImg = value; } }
    public GameObject MRocker { get { return mRocker; } set { mRocker = value; } }
    public Image PlayerHp { get { return playerHp; } set { playerHp = value; } }
    public Image PlayerExp { get { return playerExp; } set { playerExp = value; } }

    public Button Trigger { get { return mTrigger; } }
    public Button Jump { get { return mJump; } }
    public Button Squat { get { return mSquat; } }

    public Button ConfirmBtn { get { return confirmBtn; } }
    public Button CancelBtn { get { return cancelBtn; } }

    public Button NextBtn { get { return nextBtn; } set { nextBtn = value; } }

    public Text GetScore { get { return getScore; } set { getScore = value; } }

    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        // The path is relative to a Resources folder and has no file extension, as Resources.Load
        // expects.
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/KillOrcs/Battle_KillOrcsView");
    }

    public override void OnInit()
    {
        base.OnInit();

        // Every lookup below depends on the prefab's hierarchy. Transform.Find returns null for a
        // renamed or moved child, and the GetComponent call after it then throws.
        backBtn = viewRoot.transform.Find("Back").GetComponent<Button>();
        levelText = viewRoot.transform.Find("Level/Content").GetComponent<Text>();
        // Takes the first child of Joystick, not the Joystick object itself.
        mRocker = viewRoot.transform.Find("Joystick").GetChild(0).gameObject;
        playerHp = viewRoot.transform.Find("PlayerHp/Hp/HpValue").GetComponent<Image>();
        playerExp = viewRoot.transform.Find("PlayerHp/Hp/EnergyValue").GetComponent<Image>();
        grade = viewRoot.transform.Find("PlayerHp/Grade/Text").GetComponent<Text>();
        bloodInsufficient = viewRoot.transform.Find("Blood").GetComponent<Image>();
        // The blood overlay starts hidden; ShowInsufficient turns it on.
        bloodInsufficient.gameObject.SetActive(false);

        mJump = viewRoot.transform.Find("SkillButton/Jump/Jump").GetComponent<Button>();
        mTrigger = viewRoot.transform.Find("SkillButton/Trigger/Trigger").GetComponent<Button>();
        mSquat = viewRoot.transform.Find("SkillButton/Squat/Squat").GetComponent<Button>();



        if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
        {
        }



        diaLogView = viewRoot.transform.Find("Dialog");
        // At scale zero the dialog is invisible even while active, and ShowAll treats zero scale
        // as meaning the dialog is closed.
        diaLogView.localScale = Vector3.zero;
        confirmBtn = viewRoot.transform.Find("Dialog/ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
        cancelBtn = viewRoot.transform.Find("Dialog/CancelBtnIma/CancelBtn").GetComponent<Button>();
        dialogTittle = viewRoot.transform.Find("Dialog/TitleTxt").GetComponent<Text>();
        dialogContent = viewRoot.transform.Find("Dialog/ContentTxt").GetComponent<Text>();
        btnConfirm = viewRoot.transform.Find("Dialog/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();
        btnCanel = viewRoot.transform.Find("Dialog/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();
        mask = viewRoot.transform.Find("Mask");
        mask.gameObject.SetActive(false);
        // The dialog starts with the exit-confirmation texts; ShowTips later replaces the content
        // text with a result message.
        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
        btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");


        nextBtnImg = diaLogView.Find("NextBtnIma");
        tipResultTag = diaLogView.Find("Tag");
        nextBtn = nextBtnImg.Find("NextBtn").GetComponent<Button>();

        getScore = viewRoot.transform.Find("Score/GetScore").GetComponent<Text>();

        // The mediator is created last, so every field above is already set before the mediator
        // can reach the view.
        ThisMediator = new Battle_KillOrcsMediator("KILL_ORCS_MEDIATOR", this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }

    /// <summary>
    /// 对话框显示
    /// </summary>
    public void ShowBack()
    {
        // The dialog grows to 1.2 in 0.25s, then settles to 1 in 0.15s. Only after that are the
        // callback run and the buttons re-enabled, so clicks during the 0.4s opening are ignored.
        diaLogView.gameObject.SetActive(true);
        mask.gameObject.SetActive(true);

        diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.25f).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.OutQuad).OnComplete(() =>
            {

                // showBackCallBack is read when the tween finishes, not when ShowBack is called.
                // That is why ShowTips can assign it right after calling ShowBack; it then stays
                // set for later openings too.
                if (showBackCallBack != null)
                    showBackCallBack();

                // GetComponentsInChildren skips inactive objects by default, so buttons inside
                // hidden containers are not re-enabled here.
                for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                {
                    diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                }
            });
        });
    }

    /// <summary>
    /// 对话框隐藏
    /// </summary>
    public void Hideback()
    {
        // The mask and buttons are cut off at once, so nothing can be clicked while the dialog
        // pops to 1.2 in 0.15s, shrinks to zero in 0.25s and is then deactivated.
        mask.gameObject.SetActive(false);
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
        {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }
        diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.15f).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                diaLogView.gameObject.SetActive(false);
            });
        });
    }

    public void ShowAll(bool isShow)
    {
        // Iterating a Transform visits only its direct children, which include the dialog and the
        // mask.
        foreach (Transform child in viewRoot.transform)
            child.gameObject.SetActive(isShow);

        // When the dialog is closed (scale zero), the mask stays off even on show; an open
        // dialog's mask keeps the state the loop gave it.
        if (diaLogView.localScale == Vector3.zero)
            mask.gameObject.SetActive(false);

        //隐藏血量不足UI
        bloodInsufficient.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示提示
    /// </summary>
    /// <param name="tipType"></param>
    public void ShowTips(CommonTips tipType)
    {
        // Kills any running scale tween first. DOKill without completing skips OnComplete, so a
        // pending Hideback cannot deactivate the dialog after it reopens.
        diaLogView.transform.DOKill();
        ShowBack();
        showBackCallBack = () =>
        {
            ExternalConnectionScripts.Instance.canTrigger = true;
        };


        Sprite resultSp;//显示结果精灵
        Sprite tagSp;//结果文字精灵
        Sprite nextSp;//下一步按钮文字精灵

        // Result mode hides the yes and no containers and shows the result tag and the Next button
        // instead. Nothing in this class turns those containers back on.
        cancelBtn.transform.parent.gameObject.SetActive(false);
        confirmBtn.transform.parent.gameObject.SetActive(false);
        tipResultTag.gameObject.SetActive(true);

        switch (tipType)
        {
            case CommonTips.DEFEATED:

                resultSp = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATEIMG");
                nextSp = FilesManager.Instance.GetFile<Sprite>("KO_RETURNIMG");
                if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                {
                    tagSp = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG_ENGLISH");
                }
                else
                {
                    tagSp = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG");
                }
                dialogContent.text = GameMgr.Instance.GetLanguage("defeatedContent");
                break;
            case CommonTips.VICTORY:
                resultSp = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYIMG");
                nextSp = FilesManager.Instance.GetFile<Sprite>("KO_NEXTIMG");
                if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                {
                    tagSp = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG_ENGLISH");
                }
                else
                {
                    tagSp = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG");
                }
                dialogContent.text = GameMgr.Instance.GetLanguage("victoryContent");
                break;
            // Any other tip type clears all three sprites, leaving the images empty while the Next
            // button is still shown.
            default:
                resultSp = null;
                tagSp = null;
                nextSp = null;
                break;
        }



        tipResultTag.GetComponent<Image>().sprite = resultSp;
        tipResultTag.GetChild(0).GetComponent<Image>().sprite = tagSp;
        nextBtnImg.gameObject.SetActive(true);
        nextBtn.transform.GetChild(0).GetComponent<Image>().sprite = nextSp;

    }
    /// <summary>
    /// 显示血量不足
    /// </summary>
    public void ShowInsufficient()
    {
        // Each call restarts the flash: any running fade is killed, alpha is reset to 0.5 and
        // faded to 0 over 2 seconds, and the object stays active once transparent.
        if (bloodInsufficient == null)
        {
            return;
        }
        if (!bloodInsufficient.gameObject.activeSelf)
        {
            bloodInsufficient.gameObject.SetActive(true);
        }

        bloodInsufficient.DOKill();

        bloodInsufficient.color = new Color(1, 1, 1, 0.5f);
        bloodInsufficient.DOFade(0, 2);
    }

}
