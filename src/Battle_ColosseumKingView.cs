/*
 * Drives the in-battle HUD for the ColosseumKing mode: the health and energy bars, the timing bar
 * for charged strikes, fading enemy health and warning images, buff icons, and one dialog that
 * serves both as the exit prompt and as the defeat or victory panel. OnRegister must run first so
 * the prefab is cached; OnInit then finds every child by path, hides the pop-ups and registers a
 * mediator that holds this view. Shoot fills the energy bar on each plain shot and, once it is
 * full, starts a bouncing buoy coroutine whose position decides whether the next shot is a strike.
 * Each strike check is sent out as a "STRIKE" notification.
 */
using System;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class Battle_ColosseumKingView : UIView
{
    Button backBtn;
    public Button BackBtn { get{ return backBtn;} set{ backBtn = value;} }

    Text levelText;
    /// <summary>
    /// Reads the level back by parsing the label text, so Convert.ToInt32 throws FormatException if
    /// the label holds anything other than an integer.
    /// </summary>
    public int LevelText
    {
        get { return Convert.ToInt32(levelText.text); }
        set { levelText.text = value.ToString(); }
    }
    Image hpBar;
    public Image HpBar { get { return hpBar; } set { hpBar = value; } }

    GameObject dialogDefeatOrVictory;
    public GameObject DialogDefeatOrVictory { get { return dialogDefeatOrVictory; } set { dialogDefeatOrVictory = value; } }

    Button dialogDefeatOrVictoryBackBtn;
    public Button DialogDefeatOrVictoryBackBtn { get { return dialogDefeatOrVictoryBackBtn; } set { dialogDefeatOrVictoryBackBtn = value; } }

    Image dialogTitleTextImg;
    public Image DialogTitleTextImg { get { return dialogTitleTextImg; } set { dialogTitleTextImg = value; } }

    Text tipsVictoryAllStr;
    Text tipsVictoryHistoryStr;

    GameObject mRocker;
    public GameObject MRocker { get { return mRocker; } set { mRocker = value; } }

    Image bloodInsufficient;
    Button mTrigger;
    Button mJump;
    Button mSquat;

    Image playerHp;
    public Image PlayerHp { get { return playerHp; } set { playerHp = value; } }
    Image playerEp;
    public Image PlayerEp { get { return playerEp; } set { playerEp = value; } }
    Transform scroll;
    public Transform Scroll { get { return scroll; } set { scroll = value; } }
    Scrollbar sb;
    public float ScrollValue
    {
        get { return sb.value; }
        set { sb.value = value; }
    }
    public Button Trigger
    {
        get
        {
            return mTrigger;
        }
    }
    public Button Jump
    {
        get
        {
            return mJump;
        }
    }
    public Button Squat
    {
        get
        {
            return mSquat;
        }
    }
    /// <summary>
    /// Buoy step per frame. Its sign flips at each end of the bar, and the field keeps its sign
    /// between activations, so a new run starts in whichever direction the last run ended.
    /// </summary>
    float deltaX = 0.03f;
    Image enemyHpBar;
    Image enemyHpBg;
    Image enemyHp;
    Image enemyHpFrame;
    Transform buffTags;
    Image accelerateBuff;
    Image sheldBuff;
    Image moveBuff;
    Image crossHair;
    public Image CrossHair
    {
        get { return crossHair; }
    }
    Transform diaLogView;
    Button confirmBtn;
    public Button ConfirmBtn
    {
        get
        {
            return confirmBtn;
        }
    }
    Button cancelBtn;
    public Button CancelBtn
    {
        get
        {
            return cancelBtn;
        }
    }
    Text dialogTittle;
    Text dialogContent;
    Text btnConfirm;
    Text btnCanel;
    Transform mask;
    Image braid;
    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/ColosseumKing/Battle_ColosseumKingView");
        
    }
    /// <summary>
    /// Every Find path must match the prefab. A missing child makes Find return null, and the
    /// GetComponent call on it then throws, which stops the rest of this setup.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        backBtn = viewRoot.transform.Find("Back").GetComponent<Button>();
        levelText = viewRoot.transform.Find("Level/Content").GetComponent<Text>();
        mRocker = viewRoot.transform.Find("Joystick").GetChild(0).gameObject;
        playerHp = viewRoot.transform.Find("PlayerHp/Hp").GetComponent<Image>();
        playerEp = viewRoot.transform.Find("PlayerHp/Blue/value").GetComponent<Image>();
        playerEp.fillAmount = 0;
        scroll = viewRoot.transform.Find("Scroll");
        sb = scroll.GetComponent<Scrollbar>();
        scroll.gameObject.SetActive(false);
        bloodInsufficient = viewRoot.transform.Find("Blood").GetComponent<Image>();
        bloodInsufficient.gameObject.SetActive(false);
        mJump = viewRoot.transform.Find("SkillButton/Jump/Jump").GetComponent<Button>();
        mTrigger = viewRoot.transform.Find("SkillButton/Trigger/Trigger").GetComponent<Button>();
        mSquat = viewRoot.transform.Find("SkillButton/Squat/Squat").GetComponent<Button>();
        enemyHp = viewRoot.transform.Find("EnemyHPBG").GetComponent<Image>();
        enemyHpBar = enemyHp.transform.Find("EnemyHP").GetComponent<Image>();
        enemyHpBg = enemyHp.transform.Find("Image").GetComponent<Image>();
        enemyHpFrame = enemyHpBg.transform.GetChild(0).GetComponent<Image>();
        buffTags = viewRoot.transform.Find("BuffTags");
        accelerateBuff = buffTags.Find("AccelerateBuff").GetComponent<Image>();
        sheldBuff = buffTags.Find("SheldBuff").GetComponent<Image>();
        moveBuff = buffTags.Find("MoveBuff").GetComponent<Image>();
        accelerateBuff.gameObject.SetActive(false);
        sheldBuff.gameObject.SetActive(false);
        moveBuff.gameObject.SetActive(false);
        crossHair = viewRoot.transform.Find("Aim").GetComponent<Image>();
        if (GameMgr.Instance.GetLanguageInt()==GameMgr.EN)
        {
        }
        diaLogView = viewRoot.transform.Find("Dialog");
        // The dialog starts at scale zero because ShowBack grows it from there.
        diaLogView.localScale = Vector3.zero;
        confirmBtn = diaLogView.Find("ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
        cancelBtn = diaLogView.Find("CancelBtnIma/CancelBtn").GetComponent<Button>();
        dialogTittle = diaLogView.Find("TitleTxt").GetComponent<Text>();
        dialogContent = diaLogView.Find("ContentTxt").GetComponent<Text>();
        btnConfirm = diaLogView.Find("ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();
        btnCanel = diaLogView.Find("CancelBtnIma/CancelBtn/Text").GetComponent<Text>();
        dialogDefeatOrVictory = diaLogView.Find("DefeatOrVictory").gameObject;
        dialogDefeatOrVictoryBackBtn = dialogDefeatOrVictory.transform.Find("backBtn/Button").GetComponent<Button>();
        dialogTitleTextImg = dialogDefeatOrVictory.transform.Find("TitleTextImg").GetComponent<Image>();
        mask = viewRoot.transform.Find("Mask");
        braid = dialogDefeatOrVictory.transform.Find("Braid/Middle").GetComponent<Image>();
        dialogDefeatOrVictory.SetActive(false);
        diaLogView.gameObject.SetActive(false);
        mask.gameObject.SetActive(false);
        dialogTittle.text=GameMgr.Instance.GetLanguage("title");
        dialogContent.text= GameMgr.Instance.GetLanguage("startGameExitContent");
        btnConfirm.text= GameMgr.Instance.GetLanguage("btnYesStr");
        btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");

        // The mediator is built only after every field is assigned, since it takes this view.
        ThisMediator = new Battle_ColosseumKingMediator("COLOSSEUM_KING_MEDIATOR", this);
        Facadex.Instance.RegisterMediator(ThisMediator);

    }

    /// <summary>
    /// Opens the exit prompt. It grows to 1.2 in 0.25s and settles to 1 in 0.15s, and only then
    /// enables the dialog's buttons, so they ignore clicks while the dialog is animating.
    /// </summary>
    public void ShowBack() {
        crossHair.gameObject.SetActive(false);
        diaLogView.gameObject.SetActive(true);
        mask.gameObject.SetActive(true);
        diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(() => {
            diaLogView.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.Linear).OnComplete(() => {
                for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                {
                    diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                }
                
            });
        });
    }
    /// <summary>
    /// Buttons are disabled before the closing tween so the dialog can't be clicked while it
    /// shrinks. It overshoots to 1.2 in 0.15s, shrinks to zero in 0.25s, and is deactivated only
    /// after that tween completes.
    /// </summary>
    public void Hideback() {
        crossHair.gameObject.SetActive(true);        
        mask.gameObject.SetActive(false);
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
        {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }
        diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.15f).SetEase(Ease.Linear).OnComplete(() => {
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(() => {
                diaLogView.gameObject.SetActive(false);
            });
        });
    }
    /// <summary>
    /// A hit counts only while the timing bar is shown and the buoy lies strictly between 0.4 and
    /// 0.6, the middle fifth of the bar. For example, 0.45 is a strike and 0.6 is not.
    /// </summary>
    public bool IsStrike()
    {
        if (scroll.gameObject.activeSelf)
        {
            if (sb.value > 0.4f && sb.value < 0.6f)
            {                
                return true;
            }            
        }
        return false;
    }
    /// <summary>
    /// While the timing bar is up, this shot is the strike attempt: the result is reported and the
    /// bar is hidden.
    /// </summary>
    public void Shoot()
    {
        if (scroll.gameObject.activeSelf)
        {
            Facadex.Instance.SendNotification("STRIKE", IsStrike());
            GameMgr.Instance.StopGameCoroutine(BuoyMove());
            scroll.gameObject.SetActive(false);
        }
        else
        {
            // Image.fillAmount is clamped to 0..1. After 19 shots the bar holds 0.95, which is
            // below 0.98, so the 20th shot reaches the threshold and opens the timing bar. The
            // energy then resets, and that shot still reports no strike.
            playerEp.fillAmount += 0.05f;
            if (playerEp.fillAmount >= 0.98f)
            {
                scroll.gameObject.SetActive(true);
                GameMgr.Instance.SetGameCoroutine(BuoyMove());
                playerEp.fillAmount = 0;
            }
            Facadex.Instance.SendNotification("STRIKE", false);
        }
    }
    IEnumerator BuoyMove()
    {
        while (true)
        {            
            // Scrollbar clamps its value to 0..1. Starting at 0 with a step of 0.03, the value
            // climbs to 0.99 and the next step is clamped to exactly 1, so the equality checks do
            // catch both ends and reverse the buoy.
            sb.value += deltaX;
            if (sb.value == 1 || sb.value == 0)
            {
                deltaX = -deltaX;
            }
            yield return null;
        }
    }
    public void ShowTips(CommonTips tipType) {
        GameMgr.Instance.StartCoroutine(ShowTip(tipType));
    }
    /// <summary>
    /// Waits one frame before touching the dialog. A result panel that is already showing makes
    /// later calls return early, so only the first result of a battle is displayed.
    /// </summary>
    IEnumerator ShowTip(CommonTips tipType) {
         yield return null;
        switch (tipType)
        {
            case CommonTips.DEFEAT:
                if (dialogDefeatOrVictory.gameObject.activeSelf) {
                    yield break;
                }
                // Stops any ShowBack or Hideback scale tween still running on the dialog, so it
                // can't shrink or hide the panel this method is about to show.
                diaLogView.transform.DOKill();
                diaLogView.gameObject.SetActive(true);
                mask.gameObject.SetActive(true);
                dialogTittle.gameObject.SetActive(false);
                confirmBtn.transform.parent.gameObject.SetActive(false);
                cancelBtn.transform.parent.gameObject.SetActive(false);
                // The exit prompt's title and both buttons are hidden so only the result panel and
                // its back button stay visible.
                diaLogView.transform.localScale = Vector3.one;
                dialogDefeatOrVictory.SetActive(true);
                braid.sprite = FilesManager.Instance.GetFile<Sprite>("CURVED_RIBBON_DEFEAT");
                dialogDefeatOrVictoryBackBtn.transform.GetChild(0).GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>("KO_RETURNIMG");
                dialogContent.text = GameMgr.Instance.GetLanguage("defeatedContent");
                // Defeat slides the panel up from 979 units below centre over 0.15s. When the
                // slide ends, canTrigger is set and Time.timeScale is set to 0, which stops
                // time-scaled updates until something restores it.
                diaLogView.transform.localPosition = new Vector3(0,-979,0);
                diaLogView.transform.DOLocalMove(Vector3.zero, 0.15f).OnComplete(() => {
                    ExternalConnectionScripts.Instance.canTrigger = true;
                    Time.timeScale = 0;
                });
                break;
            case CommonTips.VICTORY:
                if (dialogDefeatOrVictory.gameObject.activeSelf)
                {
                    yield break;
                }
                diaLogView.transform.DOKill();
                diaLogView.gameObject.SetActive(true);
                mask.gameObject.SetActive(true);
                diaLogView.transform.localScale = Vector3.one;
                dialogTittle.gameObject.SetActive(false);
                confirmBtn.transform.parent.gameObject.SetActive(false);
                cancelBtn.transform.parent.gameObject.SetActive(false);
                dialogDefeatOrVictory.SetActive(true);
                braid.sprite = FilesManager.Instance.GetFile<Sprite>("CURVED_RIBBON_VICTORY");
                dialogDefeatOrVictoryBackBtn.transform.GetChild(0).GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>("KO_NEXTIMG");
                dialogContent.text = GameMgr.Instance.GetLanguage("victoryContent");
                // Victory shrinks the panel from ten times its size down to 1 over 0.2s. Unlike
                // defeat, it leaves Time.timeScale unchanged.
                diaLogView.transform.localScale = new Vector3(10, 10, 10);                
                diaLogView.transform.DOScale(Vector3.one, 0.2f).OnComplete(() => {                    
                    ExternalConnectionScripts.Instance.canTrigger = true;
                });
                break;
            default:
                break;
        }
        
    }
    /// <summary>
    /// Each call restarts the warning at half alpha and fades it out over 2s. The image stays
    /// active while transparent, so the next call only resets its colour.
    /// </summary>
    public void ShowInsufficient() {
        if (bloodInsufficient == null)
        {
            return;
        }
        if (!bloodInsufficient.gameObject.activeSelf)
        {
            bloodInsufficient.gameObject.SetActive(true);
        }
        bloodInsufficient.DOKill();
        bloodInsufficient.color = new Color(1,1,1,0.5f);
        bloodInsufficient.DOFade(0, 2);
    }
    /// <summary>
    /// hp is used directly as the fill fraction, so 0.5 shows half a bar. All four parts become
    /// opaque again and start new 3.5s fades. Because each old tween is killed first, its hide
    /// callback never runs, so repeated hits keep the bar visible until 3.5s after the last one.
    /// </summary>
    public void ShowEnemyHp(float hp) {
        enemyHpBar.fillAmount = hp;
        enemyHpBar.DOKill();
        enemyHpBg.DOKill();
        enemyHp.DOKill();
        enemyHpFrame.DOKill();
        enemyHpBar.gameObject.SetActive(true);
        enemyHpBg.gameObject.SetActive(true);
        enemyHp.gameObject.SetActive(true);
        enemyHpFrame.gameObject.SetActive(true);
        enemyHpBar.color = Color.white;
        enemyHpBg.color = Color.white;
        enemyHp.color = Color.white;
        enemyHpFrame.color = Color.white;
        enemyHpBar.DOFade(0, 3.5f).OnComplete(()=> {
            enemyHpBar.gameObject.SetActive(false);
        });
        enemyHpBg.DOFade(0, 3.5f).OnComplete(() => {
            enemyHpBg.gameObject.SetActive(false);
        });
        enemyHp.DOFade(0, 3.5f).OnComplete(() => {
            enemyHp.gameObject.SetActive(false);
        });
        enemyHpFrame.DOFade(0, 3.5f).OnComplete(() => {
            enemyHpFrame.gameObject.SetActive(false);
        });
    }
    /// <summary>
    /// Any type other than the three handled ones hides every buff icon and returns.
    /// </summary>
    public void ShowBuff(BUFFType bType) {
        Transform showB;
        switch (bType)
        {            
            case BUFFType.Accelerate:
                showB = accelerateBuff.transform;
                break;
            case BUFFType.Defend:
                showB = sheldBuff.transform;
                break;
            case BUFFType.Move:
                showB = moveBuff.transform;
                break;
            default:
                showB = null;
                break;
        }
        if (showB == null)
        {
            accelerateBuff.gameObject.SetActive(false);
            sheldBuff.gameObject.SetActive(false);
            moveBuff.gameObject.SetActive(false);
            return;
        }
        showB.gameObject.SetActive(true);
        // The chosen icon starts at double size at local (760, 400). It moves to its parent's
        // origin in 0.8s and scales back to 1 in 0.7s.
        showB.transform.localScale = new Vector3(2,2,1);
        showB.transform.localPosition = new Vector3(760, 400, 0);        
        showB.transform.DOLocalMove(Vector3.zero, 0.8f).SetEase(Ease.Linear);
        showB.transform.DOScale(Vector3.one, 0.7f);
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
        GameMgr.Instance.StopGameCoroutine(BuoyMove());
    }
}
