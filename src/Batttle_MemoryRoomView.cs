/*
 * Builds and drives the memory room battle screen. OnRegister loads the prefab; OnInit must run
 * next: it looks up the child widgets by path, hides the finger, circle, start image, result
 * panel, dialog and mask, fills the dialog texts from language keys, and registers a
 * Battle_MemoryRoomMediator under "MEMORY_ROOM_MEDIATOR". ShowBack and Hideback pop the exit
 * dialog in and out with two-step DOTween scale animations and swap it with the crosshair.
 * ShowTips reuses that same dialog to show a defeat or victory result, or shows the start image.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 记忆空间视图
/// </summary>
public class Batttle_MemoryRoomView : UIView {
    #region Define UI componet
    /// <summary>
    /// 攻击目标
    /// </summary>
    public Transform FirePoint {
        get { return firePoint; }
        set { firePoint = value; }
    }

    /// <summary>
    /// Read-only, and unlike the other widgets it is found under the AR camera rather than under
    /// the view root.
    /// </summary>
    public Transform FireTarget {
        get { return fireTarget; }
    }

    /// <summary>
    /// 返回按钮
    /// </summary>
    public Button BackBtn {
        get { return backBtn; }
        set { backBtn = value; }
    }

    public int LevelText {
        // Parses the label text on every read, so the label must hold a plain integer or
        // Convert.ToInt32 throws a FormatException.
        get { return System.Convert.ToInt32(levelText.text); }
        set { levelText.text = value.ToString(); }
    }

    public GameObject FingerImage {
        get { return fingerImage; }
        set { fingerImage = value; }
    }

    public Image CircleImage {
        get { return circleImage; }
        set { circleImage = value; }
    }

    public Transform TipsPanle {
        get { return tipsPanle; }
        set { tipsPanle = value; }
    }

    public GameObject DialogDefeatOrVictory {
        get { return dialogDefeatOrVictory; }
        set { dialogDefeatOrVictory = value; }
    }

    public Button DialogDefeatOrVictoryBackBtn {
        get { return dialogDefeatOrVictoryBackBtn; }
        set { dialogDefeatOrVictoryBackBtn = value; }
    }

    public Image DialogTitleTextImg {
        get { return dialogTitleTextImg; }
        set { dialogTitleTextImg = value; }
    }

    Button backBtn;
    Text levelText;
    Transform firePoint;
    /// <summary>
    /// Holds the same "FirePoint" transform that crossHair refers to; the finger and circle are its
    /// children, so hiding the crosshair hides them too.
    /// </summary>
    Transform firePointImage;
    GameObject fingerImage;
    Image circleImage;
    Transform tipsPanle;
    GameObject dialogDefeatOrVictory;
    Button dialogDefeatOrVictoryBackBtn;
    Image dialogTitleTextImg;

    Transform mask;

    Transform StartImg {
        get { return startImg; }
        set { startImg = value; }
    }

    /// <summary>
    /// 砖块数量
    /// </summary>
    public Text BlockNumText {
        get { return mBlockNumText; }
        set { mBlockNumText = value; }
    }

    Text mBlockNumText;

    Transform fireTarget;

    Text mTextGoalStr;
    Text mTextTitleLeftStr;
    Text mTextTitleRightStr;

    Transform startImg;

    CommonTips nowTipType;

    // dialog
    Transform diaLogView;
    Button confirmBtn;
    Button cancelBtn;
    Text dialogTittle;
    Text dialogContent;

    /// <summary>
    /// 是否确认退出
    /// </summary>
    public Button ConfirmBtn {
        get { return confirmBtn; }
    }

    /// <summary>
    /// 取消退出
    /// </summary>
    public Button CancelBtn {
        get { return cancelBtn; }
    }

    /// <summary>
    /// 准星
    /// </summary>
    public Transform CrossHair {
        get { return crossHair; }
    }

    Transform crossHair;
    Text btnConfirm;
    Text btnCanel;

    #endregion


    #region Life Circle

    /// <summary>
    /// 需要指定加载哪个Prefab
    /// </summary>
    public override void OnRegister(UIViewType viewType, UIType type) {
        base.OnRegister(viewType, type);
        // Only loads the prefab asset; Resources.Load returns null if nothing exists at this path.
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/MemoryRoom/Battle_MemoryRoomView");
    }

    /// <summary>
    /// 初始化事件和数据
    /// </summary>
    public override void OnInit() {
        base.OnInit();
        backBtn = viewRoot.transform.Find("Back").GetComponent<Button>();
        levelText = viewRoot.transform.Find("Level/Content").GetComponent<Text>();
        // The muzzle point sits inside the smoke effect of the view, while fireTarget is taken
        // from the AR camera.
        firePoint = viewRoot.transform.Find("MuzzleFlash/Smoke/Point");
        firePointImage = viewRoot.transform.Find("FirePoint");
        fingerImage = firePointImage.Find("Finger").gameObject;
        fingerImage.SetActive(false);
        circleImage = firePointImage.Find("Circle").GetComponent<Image>();
        circleImage.gameObject.SetActive(false);
        
        tipsPanle = viewRoot.transform.Find("TipsPanle");
        startImg = tipsPanle.Find("start");
        startImg.gameObject.SetActive(false);

        // Requires UIManager.Instance.ARCamera to exist when the view initialises; Find returns
        // null if it has no "FirePoint" child.
        fireTarget = UIManager.Instance.ARCamera.transform.Find("FirePoint");

        crossHair = viewRoot.transform.Find("FirePoint");

        // dialog
        diaLogView = viewRoot.transform.Find("Dialog");
        // Starts at zero scale so ShowBack can grow the dialog from nothing.
        diaLogView.localScale = Vector3.zero;
        dialogDefeatOrVictory = diaLogView.Find("DefeatOrVictory").gameObject;
        dialogTitleTextImg = dialogDefeatOrVictory.transform.Find("TitleTextImg").GetComponent<Image>();
        dialogDefeatOrVictoryBackBtn = dialogDefeatOrVictory.transform.Find("backBtn/Button").GetComponent<Button>();
        mask = viewRoot.transform.Find("Mask");
        // The button containers "ConfirmBtnIma" and "CancelBtnIma" are what ShowTip hides for the
        // result panel.
        confirmBtn = viewRoot.transform.Find("Dialog/ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
        cancelBtn = viewRoot.transform.Find("Dialog/CancelBtnIma/CancelBtn").GetComponent<Button>();
        dialogTittle = viewRoot.transform.Find("Dialog/TitleTxt").GetComponent<Text>();
        dialogContent = viewRoot.transform.Find("Dialog/ContentTxt").GetComponent<Text>();

        btnConfirm = viewRoot.transform.Find("Dialog/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();
        btnCanel = viewRoot.transform.Find("Dialog/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();


        //UI文字
        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");

        btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
        btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");

        dialogDefeatOrVictory.SetActive(false);
        diaLogView.gameObject.SetActive(false);
        mask.gameObject.SetActive(false);
        // The mediator is created last, after every widget reference has been assigned.
        ThisMediator = new Battle_MemoryRoomMediator("MEMORY_ROOM_MEDIATOR", this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }

    #endregion

    /// <summary>
    /// Pops the dialog in: 0.25 s up to 1.2 scale, then 0.15 s back to 1. Buttons are enabled only
    /// once both tweens finish, so nothing can be clicked mid-animation. GetComponentsInChildren
    /// skips inactive objects by default, so buttons under hidden containers are not touched.
    /// </summary>
    public void ShowBack() {
        crossHair.gameObject.SetActive(false);
        diaLogView.gameObject.SetActive(true);
        mask.gameObject.SetActive(true);
        diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(() => {
            diaLogView.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.Linear).OnComplete(() => {
                for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++) {
                    diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                }
            });
        });
    }

    /// <summary>
    /// Mirrors ShowBack: buttons are disabled at once, then the dialog grows to 1.2 in 0.15 s,
    /// shrinks to zero in 0.25 s and is deactivated only after that.
    /// </summary>
    public void Hideback() {
        crossHair.gameObject.SetActive(true);
        mask.gameObject.SetActive(false);
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++) {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }
        diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.15f).SetEase(Ease.Linear).OnComplete(() => {
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(() => {
                diaLogView.gameObject.SetActive(false);
            });
        });
    }

    /// <summary>
    /// The coroutine runs on GameMgr, so the view does not start it itself.
    /// </summary>
    public void ShowTips(CommonTips tipType) {
        fingerImage.SetActive(false);
        GameMgr.Instance.StartCoroutine(ShowTip(tipType));
    }

    IEnumerator ShowTip(CommonTips tipType) {
        // Waits one frame before changing the dialog.
        yield return null;
        switch (tipType) {
        case CommonTips.DEFEATED:
            // Both result cases share this guard, so once either result is showing, any later
            // DEFEATED or VICTORY request is ignored.
            if (dialogDefeatOrVictory.activeSelf)
                yield break;
            mask.gameObject.SetActive(true);
            // Stops a running ShowBack or Hideback tween; otherwise Hideback's completion callback
            // could still rescale or deactivate the dialog while the result is showing.
            diaLogView.transform.DOKill();
            diaLogView.gameObject.SetActive(true);
            diaLogView.localScale = Vector3.one;
            dialogTittle.gameObject.SetActive(false);
            // The title and the confirm and cancel containers are hidden so that only the content
            // text and the result panel remain in the dialog.
            confirmBtn.transform.parent.gameObject.SetActive(false);
            cancelBtn.transform.parent.gameObject.SetActive(false); ;
            dialogDefeatOrVictory.SetActive(true);
            dialogDefeatOrVictoryBackBtn.transform.GetChild(0).GetComponent<Image>().sprite =
                FilesManager.Instance.GetFile<Sprite>("KO_RETURNIMG");
            dialogContent.text = GameMgr.Instance.GetLanguage("defeatedContent");
            // Defeat slides the dialog up from 979 units below to the centre in 0.15 s; canTrigger
            // is set only after it arrives.
            diaLogView.transform.localPosition = new Vector3(0, -979, 0);
            diaLogView.transform.DOLocalMove(Vector3.zero, 0.15f).OnComplete(() => {
                ExternalConnectionScripts.Instance.canTrigger = true;
            });
            break;
        case CommonTips.VICTORY:
            if (dialogDefeatOrVictory.activeSelf)
                yield break;
            mask.gameObject.SetActive(true);
            diaLogView.transform.DOKill();
            diaLogView.gameObject.SetActive(true);
            diaLogView.localScale = Vector3.one;
            dialogTittle.gameObject.SetActive(false);
            confirmBtn.transform.parent.gameObject.SetActive(false);
            cancelBtn.transform.parent.gameObject.SetActive(false); ;
            dialogDefeatOrVictory.SetActive(true);
            dialogDefeatOrVictoryBackBtn.transform.GetChild(0).GetComponent<Image>().sprite =
                FilesManager.Instance.GetFile<Sprite>("KO_NEXTIMG");
            dialogContent.text = GameMgr.Instance.GetLanguage("victoryContent");
            // Victory zooms the dialog in from 10 times its size down to 1 over 0.2 s instead of
            // sliding.
            diaLogView.transform.localScale = new Vector3(10, 10, 10);
            diaLogView.transform.DOScale(Vector3.one, 0.2f).OnComplete(() => {
                ExternalConnectionScripts.Instance.canTrigger = true;
            });
            break;
        // The start tip only activates the start image once, with no mask or dialog.
        case CommonTips.START:
            if (startImg.gameObject.activeSelf)
                yield break;
            startImg.gameObject.SetActive(true);
            break;
        }
    }
    #region  OnDestroy

    public override void OnDestroy() {
        base.OnDestroy();
    }
    #endregion
}
