/*
 * Drives the jump-bird battle screen and its one pop-up dialog. The view prefab is loaded on
 * register, and every screen and dialog element is found by its path in the hierarchy on init.
 * After that, the mini-map scanner is turned with the AR camera every frame. The same dialog
 * object serves as the exit prompt (ShowBack/Hideback) and as the victory or defeat result
 * (ShowTips), with different child parts switched on for each. The shared flag isShowBack lets a
 * result replace an open exit prompt, while a result that arrives when another result is already
 * showing is dropped. Every opening scales the dialog to 1.2 and back to 1 with DOTween and
 * enables its buttons only after that; closing disables them first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;

public class Battle_JumpBirdView : UIView
{
    /// <summary>
    ///  返回按钮
    /// </summary>
    private Button backBtn;
    public Button BackBtn
    {
        get { return backBtn; }
        set { backBtn = value; }
    }
    /// <summary>
    ///  关卡文字
    /// </summary>
    private Text levelText;
    /// <summary>
    /// Reads the number back by parsing the label, so Convert.ToInt32 throws a FormatException if
    /// the label holds anything but an integer, an empty string included.
    /// </summary>
    public int LevelText
    {
        get { return Convert.ToInt32(levelText.text); }
        set { levelText.text = value.ToString(); }
    }

    /// <summary>
    ///  发射准心图片
    /// </summary>
    private GameObject firePointImage;
    public GameObject FirePointImage
    {
        get { return firePointImage; }
        set { firePointImage = value; }
    }

    /// <summary>
    ///  胜败图片
    /// </summary>
    private Image tipsDefeatedTextImg;
    public Image TipsDefeatedTextImg
    {
        get { return tipsDefeatedTextImg; }
        set { tipsDefeatedTextImg = value; }
    }
    private Image tipsVictoryTextImg;
    public Image TipsVictoryTextImg
    {
        get { return tipsVictoryTextImg; }
        set { tipsVictoryTextImg = value; }
    }

    /// <summary>
    ///  击败怪物数
    /// </summary>
    private Text tipsVictoryNowkillEnemyNumValue;
    /// <summary>
    /// Backed by the kill-count label inside the dialog, which is shown for both victory and
    /// defeat.
    /// </summary>
    public int TipsVictoryNowkillEnemyNumValue
    {
        get { return Convert.ToInt32(tipsVictoryNowkillEnemyNumValue.text); }
        set { tipsVictoryNowkillEnemyNumValue.text = value.ToString(); }
    }
    /// <summary>
    /// Reads and writes the very same Text as TipsVictoryNowkillEnemyNumValue, so setting either
    /// one changes what both return.
    /// </summary>
    public int TipsDefeatedNowkillEnemyNumValue
    {
        get { return Convert.ToInt32(tipsVictoryNowkillEnemyNumValue.text); }
        set { tipsVictoryNowkillEnemyNumValue.text = value.ToString(); }
    }


    /// <summary>
    ///  发射目标点
    /// </summary>
    private Transform fireTarget;
    public Transform FireTarget
    {
        get { return fireTarget; }
    }

    /// <summary>
    ///  分数
    /// </summary>
    private Text getScore;
    public Text GetScore
    {
        get { return getScore; }
        set { getScore = value; }
    }

    /// <summary>
    ///  星星数量
    /// </summary>
    private Text text_StarNum;
    public Text Text_StarNum
    {
        get { return text_StarNum; }
        set { text_StarNum = value; }
    }
    // 关卡标题
    private Text mTextTitleLeftStr;

    /// <summary>
    ///  小地图扫描
    /// </summary>
    private Transform miniMap;
    public Transform MiniMap
    {
        get { return miniMap; }
    }
    /// <summary>
    ///  小地图旋转角度
    /// </summary>
    private float rotateZ;

    /// <summary>
    /// Scanner rotation captured in OnInit; Update keeps its x and y angles and replaces only z.
    /// </summary>
    private Vector3 miniMapEul = Vector3.zero;
    private Vector3 miniMapTargetEul = Vector3.zero;


    /// <summary>
    ///  lose/win星星的图片赋值
    /// </summary>
    private GameObject dialogStar;

    /// <summary>
    ///  lose/win对话框
    /// </summary>
    private Text tipsVictoryAllStr;

    /// <summary>
    ///  lose/win对话框
    /// </summary>
    private Transform diaLogView;
    /// <summary>
    /// Layer object (found as StartLoad1) that is switched on and off together with the dialog in
    /// every show and hide path.
    /// </summary>
    private GameObject diaLogViewLayer;

    /// <summary>
    ///  确定按钮
    /// </summary>
    private Button confirmBtn;
    public Button ConfirmBtn
    {
        get { return confirmBtn; }
    }

    /// <summary>
    ///  返回按钮
    /// </summary>
    private Button cancelBtn;
    public Button CancelBtn
    {
        get { return cancelBtn; }
    }

    /// <summary>
    ///  返回windows按钮
    /// </summary>
    private Button defBtn;
    public Button DefBtn
    {
        get { return defBtn; }
        set { defBtn = value; }
    }

    /// <summary>
    ///  返回windows按钮
    /// </summary>
    private Button vicBtn;
    public Button VicBtn
    {
        get { return vicBtn; }
        set { vicBtn = value; }
    }

    /// <summary>
    ///  vic/def对话框
    /// </summary>
    private Transform dialogVicDefObj;

    /// <summary>
    ///  vic对话框
    /// </summary>
    private GameObject dialogVicObj;

    /// <summary>
    ///  def对话框
    /// </summary>
    private GameObject dialogDefObj;

    /// <summary>
    ///  对话框标题
    /// </summary>
    private Text dialogTittle;

    /// <summary>
    ///  对话框内容
    /// </summary>
    private Text dialogContent;

    /// <summary>
    ///  确定按钮内容
    /// </summary>
    private Text btnConfirm;

    /// <summary>
    ///  取消按钮内容
    /// </summary>
    private Text btnCanel;


    /// <summary>
    ///  颜色等设定
    /// </summary>
    private Color colorNormal = Color.white;
    /// <summary>
    /// Resting scale of the open dialog; each opening tween first overshoots to 1.2 times this
    /// value.
    /// </summary>
    private Vector3 normalScale = Vector3.one;
    private Color colorAlpha = new Color(0f, 0f, 0f, 0f);


    /// <summary>
    /// Fetched by name in OnRegister; ShowTip reads its IsTAS flag to choose the victory art.
    /// </summary>
    private JumpBirdProxy _proxy;
    // 表示是否显示了返回界面，用于显示界面和跳转游戏进程的状态互斥
    bool isShowBack = false;

    /// <summary>
    ///  Register界面ui初始化
    /// </summary>
    /// <param name="viewType"></param>
    /// <param name="type"></param>
    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        // Only the prefab reference is cached here; the elements themselves are looked up in
        // OnInit through viewRoot.
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/JumpBird/JumpBirdView");
        _proxy = Facadex.Instance.RetrieveProxy("JUMPBIRD_PROXY") as JumpBirdProxy;
    }

    /// <summary>
    ///  Init界面ui初始化
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        // Every lookup below uses an exact child path. If a prefab node is renamed or moved, Find
        // returns null and the GetComponent call on it throws.
        backBtn = viewRoot.transform.Find("BackHall_Button").GetComponent<Button>();
        levelText = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text").GetComponent<Text>();
        firePointImage = viewRoot.transform.Find("FirePoint").gameObject;

        getScore = viewRoot.transform.Find("Middle/Score/GetScore").GetComponent<Text>();
        text_StarNum = viewRoot.transform.Find("Middle/Star/StarNum").GetComponent<Text>();

        miniMap = viewRoot.transform.Find("MiniMap/Saomiao");
        // The starting angles are stored so that Update can keep the scanner's x and y tilt while
        // it rewrites z.
        miniMapEul = miniMap.localEulerAngles;

        // The fire target is taken from the AR camera's hierarchy, not from this view, so it moves
        // with the camera.
        fireTarget = UIManager.Instance.ARCamera.transform.Find("FirePoint");

        mTextTitleLeftStr = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text_Left").GetComponent<Text>();
        mTextTitleLeftStr.text = GameMgr.Instance.GetLanguage("bottleTitleLeftStr");


        diaLogView = viewRoot.transform.Find("DialogView");
        diaLogViewLayer = viewRoot.transform.Find("StartLoad1").gameObject;
        // Zero scale keeps the dialog invisible even while it is active; all opening tweens start
        // from the current scale.
        diaLogView.localScale = Vector3.zero;

        dialogVicDefObj = diaLogView.transform.Find("VictoryDefeated");
        dialogVicObj = dialogVicDefObj.Find("Victory").gameObject;
        tipsVictoryTextImg = dialogVicObj.transform.Find("VicImg").GetComponent<Image>();
        dialogDefObj = dialogVicDefObj.Find("Defeated").gameObject;
        tipsDefeatedTextImg = dialogDefObj.transform.Find("DefeatedImg").GetComponent<Image>();

        confirmBtn = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
        cancelBtn = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn").GetComponent<Button>();
        vicBtn = viewRoot.transform.Find("DialogView/VicBtn/VicBtn").GetComponent<Button>();
        // The result buttons stay hidden until ShowTip shows the one for its outcome.
        vicBtn.transform.parent.gameObject.SetActive(false);
        defBtn = viewRoot.transform.Find("DialogView/DefBtn/DefBtn").GetComponent<Button>();
        defBtn.transform.parent.gameObject.SetActive(false);

        dialogTittle = viewRoot.transform.Find("DialogView/TitleTxt").GetComponent<Text>();
        dialogContent = viewRoot.transform.Find("DialogView/ContentTxt").GetComponent<Text>();
        btnConfirm = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();
        btnCanel = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();
        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
        btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");

        tipsVictoryAllStr = diaLogView.transform.Find("nowkillEnemyNumTittle").GetComponent<Text>();
        tipsVictoryAllStr.text = GameMgr.Instance.GetLanguage("JumpBirdStarStr");
        tipsVictoryNowkillEnemyNumValue = diaLogView.transform.Find("nowkillEnemyNumValue").GetComponent<Text>();
        dialogStar = diaLogView.transform.Find("Star").gameObject;


        // The mediator is created and registered only after all the fields above are assigned.
        ThisMediator = new Battle_JumpBirdMediator("BATTLE_JUMP_BIRD_MEDIATOR", this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }

    // 显示返回dialog
    public void ShowBack()
    {
        // Set first, so a result that arrives during the opening animation replaces this prompt
        // instead of being dropped.
        isShowBack = true;


        // 显示部件
        tipsVictoryAllStr.gameObject.SetActive(false);
        dialogStar.SetActive(false);
        tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(false);
        // 显示dialog
        diaLogView.gameObject.SetActive(true);
        diaLogViewLayer.SetActive(true);
        dialogTittle.gameObject.SetActive(true);
        dialogContent.gameObject.SetActive(true);

        // 做缩放动画显示返回dialog
        diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            // The second stage settles back to normal scale, and only then are buttons enabled.
            // GetComponentsInChildren skips inactive objects, so buttons under hidden holders are
            // left as they are.
            diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                {
                    diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                }
            });

        });
    }

    /// <summary>
    /// Hides every part of the dialog, including the result parts, and clears isShowBack only at
    /// the end of the tween.
    /// </summary>
    public void Hideback()
    {
        // Buttons are disabled before the closing animation so that none can fire while the dialog
        // shrinks.
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
        {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }
        // The open animation plays in reverse: 1.2x in 0.15 s, then 0 in 0.25 s. The dialog parts
        // are deactivated, and isShowBack cleared, only when the tween finishes, so a result
        // arriving meanwhile still replaces the prompt.
        diaLogView.transform.DOScale(normalScale * 1.2f, 0.15f).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                isShowBack = false;
                diaLogView.gameObject.SetActive(false);
                diaLogViewLayer.SetActive(false);
                dialogTittle.gameObject.SetActive(false);
                dialogContent.gameObject.SetActive(false);
                tipsVictoryAllStr.gameObject.SetActive(false);
                dialogStar.SetActive(false);
                tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(false);
            });
        });
    }

    #region 显示提示信息
    /// <summary>
    /// The switch runs as a coroutine on GameMgr and waits one frame before it checks the dialog
    /// state; this call itself returns at once.
    /// </summary>
    public void ShowTips(BOTips tipType)
    {
        GameMgr.Instance.StartCoroutine(ShowTip(tipType));
    }

    IEnumerator ShowTip(BOTips tipType)
    {
        yield return null;
        switch (tipType)
        {
            case BOTips.DEFEATED:
                // Set before the early exit, so ExternalConnectionScripts.canTrigger becomes true
                // even when this result is dropped.
                ExternalConnectionScripts.Instance.canTrigger = true;
                // 如果已经弹出返回提示框
                if (isShowBack == false)
                {
                    // Only an active dialog that is not the exit prompt, meaning an earlier
                    // result, blocks this one. An exit prompt is replaced, even one that is still
                    // closing.
                    if (diaLogView.gameObject.activeSelf == true)

                    // 阻止弹出提示框
                    {
                        yield break;
                    }
                }
                // This clears the exit-prompt state so the result dialog is not treated as the
                // prompt, and stops a closing prompt's tween.
                isShowBack = false;
                // Killing the tweens without completing them means a pending Hideback callback can
                // no longer deactivate the dialog that is being shown here.
                diaLogView.transform.DOKill();
                // 修改提示字体
                dialogContent.gameObject.SetActive(false);
                // The content text is set even though its object stays hidden in the result
                // layout.
                dialogContent.text = GameMgr.Instance.GetLanguage("defeatedContent");
                dialogTittle.gameObject.SetActive(false);
                confirmBtn.transform.parent.gameObject.SetActive(false);
                cancelBtn.transform.parent.gameObject.SetActive(false);
                // Of the four dialog button holders, only the defeat button's is shown.
                defBtn.transform.parent.gameObject.SetActive(true);
                vicBtn.transform.parent.gameObject.SetActive(false);

                // 修改提示图片
                this.dialogVicObj.SetActive(false);
                dialogDefObj.SetActive(true);
                this.dialogVicDefObj.gameObject.SetActive(true);
                tipsVictoryTextImg.gameObject.SetActive(false);
                tipsVictoryAllStr.gameObject.SetActive(true);

                // 失败显示星星
                dialogStar.SetActive(true);
                tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(true);
                // Every language other than GameMgr.EN gets the default defeat sprite.
                if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                {
                    tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG_ENGLISH");
                }
                else
                {
                    tipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_DEFEATETEXTIMG");
                }
                //修改图片大小
                tipsDefeatedTextImg.SetNativeSize();
                tipsDefeatedTextImg.gameObject.SetActive(true);

                // 显示提示信息
                diaLogViewLayer.SetActive(true);
                diaLogView.gameObject.SetActive(true);
                // Same two-stage opening as ShowBack; the buttons become usable only when the
                // settle tween completes.
                diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.OutQuad).OnComplete(() =>
                {
                    diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.OutQuad).OnComplete(() =>
                    {
                        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                        {
                            diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                        }
                    });
                });
                break;
            case BOTips.VICTORY:
                // Mirrors the defeat branch; only the visible button holder, the active
                // Victory/Defeated part and the art differ.
                ExternalConnectionScripts.Instance.canTrigger = true;
                // 如果已经弹出返回提示框
                if (isShowBack == false)
                {
                    if (diaLogView.gameObject.activeSelf == true)
                    // 阻止弹出提示框
                    {
                        yield break;
                    }
                }
                isShowBack = false;
                diaLogView.transform.DOKill();
                dialogTittle.gameObject.SetActive(false);
                confirmBtn.transform.parent.gameObject.SetActive(false);
                cancelBtn.transform.parent.gameObject.SetActive(false);
                defBtn.transform.parent.gameObject.SetActive(false);
                // Only the victory button's holder is shown.
                vicBtn.transform.parent.gameObject.SetActive(true);
                // 胜利显示星星
                tipsVictoryAllStr.gameObject.SetActive(true);
                dialogStar.SetActive(true);
                tipsVictoryNowkillEnemyNumValue.gameObject.SetActive(true);
                dialogVicObj.SetActive(true);
                dialogDefObj.SetActive(false);
                this.dialogVicDefObj.gameObject.SetActive(true);
                // Both language branches hide the content text and differ only in the sprite
                // names.
                if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                {
                    dialogContent.gameObject.SetActive(false);
                    tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("KO_VICTORYTEXTIMG_ENGLISH");
                    // When IsTAS is set, the clear art overwrites the victory sprite assigned just
                    // above, and the content key becomes clearContent.
                    if (_proxy.IsTAS)//检测是不是TAS演示过关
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

                    if (_proxy.IsTAS)//检测是不是TAS演示过关
                    {
                        dialogContent.text = GameMgr.Instance.GetLanguage("clearContent");
                        tipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
                    }
                    else
                    {
                        dialogContent.text = GameMgr.Instance.GetLanguage("victoryContent");
                    }
                }
                //修改图片大小
                tipsVictoryTextImg.SetNativeSize();
                tipsVictoryTextImg.gameObject.SetActive(true);

                // 显示提示信息
                diaLogViewLayer.SetActive(true);
                diaLogView.gameObject.SetActive(true);
                diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.OutQuad).OnComplete(() =>
                {
                    diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.OutQuad).OnComplete(() =>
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
    #endregion


    /// <summary>
    ///  update 更新处理
    /// </summary>
    public override void Update()
    {
        base.Update();
        // Yaw of the AR player camera in degrees, which Unity reports as local Euler angles
        // between 0 and 360.
        rotateZ = UIManager.Instance.ARPlayerCamera.transform.localEulerAngles.y;
        // The scanner counter-rotates against the camera yaw: a camera turned to 90 degrees sets z
        // to -90.
        miniMapTargetEul = new Vector3(miniMapEul.x, miniMapEul.y, -rotateZ);
        miniMap.transform.localEulerAngles = miniMapTargetEul;
    }

}
