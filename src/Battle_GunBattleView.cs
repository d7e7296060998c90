/*
 * Builds the gun battle HUD and exposes its widgets as properties. OnRegister loads the prefab,
 * and OnInit finds each widget under viewRoot by path, fills the localized labels and then
 * registers a Battle_GunBattleMediator named "GUN_BATTLE_MEDIATOR". The exit dialog grows and
 * shrinks with chained DOTween scale tweens. Its buttons are enabled only after it opens and
 * disabled before it closes. Game-over tips run as a coroutine hosted by GameMgr: the panel slides
 * up from below and then lists players ranked by kills. Update turns the minimap sweep against the
 * AR player camera's yaw, and ShowInsufficient flashes a fading low-health overlay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using System;


public class Battle_GunBattleView : UIView
{
    #region 字段
    Button backBtn;
    Text levelText;
    Transform firePoint;
    GameObject firePointImage;//瞄准判断的点
    Transform tipsPanle;
    Text mGoalScoreTipStr;
    Text mGoalScoreText;
    Text mNowScoreText;
    Transform fireTarget;
    Text getScore;
    Text getGold;
    Text mTextTitleLeftStr;
    /// <summary>
    /// Rotation of the minimap sweep captured in OnInit; Update keeps its X and Y and replaces only
    /// Z.
    /// </summary>
    Vector3 miniMapEul = Vector3.zero;
    Vector3 miniMapTargetEul = Vector3.zero;
    float rotateZ;
    Transform miniMap;
    Text text_WeaponNum;
    Text text_Second;
    Text mTextTimeStr;
    GameObject mRocker;
    Text mPatch;
    Image mBlood;
    Transform mSkillTra;
    Button skillOneBtn;
    Button skillTwoBtn;
    Button skillThreeBtn;
    Text mGoalStr;
    Text mSkillOnePrice;
    Text mSkillTwoPrice;
    Text mSkillThreePrice;
    Text mSkillOneName;
    Text mSkillTwoName;
    Text mSkillThreeName;


    Image[] mGunIma = new Image[3];//武器图片
    Image mGunNewIma;
    /// <summary>
    /// Ammo count texts for the three weapon slots, matched by index with mGunIma (Gun1..Gun3);
    /// mGunNewText holds GunNum at [0] and GunNumAll at [1].
    /// </summary>
    Text[] mGunText = new Text[3];
    Text[] mGunNewText = new Text[2];//武器数量
    Text mGunLeftNumText;
    Button mTrigger;
    Button mJump;
    Button mChangeView;
    Button mChangeWeapon;
    Button mChangeBullet;
    Button mSquat;
    Image bloodInsufficient;
    Text mTextGameTimeStr;
    GameObject mTextGameTimePlayerObj;
    GameObject mStartWaitObj;
    Text mTextGameTimePlayerStr;
    GameObject mStartWait1Obj;
    GameObject openViewImg;

    Text mSkillPlayerShowStr;
    Text mSkillPlayerStr;
    Text mBeSkillPlayerShowStr;
    Text mBeSkillPlayerStr;

    /// <summary>
    /// Filled by GameOverView from the tanks passed in, then replaced by its kill-sorted order
    /// before the rows are built.
    /// </summary>
    List<PlayerNetworkController> listCon = new List<PlayerNetworkController>();
    Transform diaLogView;
    Button confirmBtn;
    Button cancelBtn;
    Text dialogTittle;
    Text dialogContent;
    Text btnConfirm;
    Text btnCanel;

    GameObject mGameOver;
    Button mGameOverBtn;
    Text mGameOverBtnStr;
    Text mGameOverTitleStr;
    Transform mPlayerList;
    GameObject mPlayerListItem;
    Text mWhoSkillWhoStr;
    #endregion

    #region 属性
    public Button BackBtn { get => backBtn; set => backBtn = value; }
    /// <summary>
    /// Reads the level label back as an int, so the label must hold plain digits or Convert.ToInt32
    /// throws FormatException; setting 3 writes "3".
    /// </summary>
    public int LevelText { get => Convert.ToInt32(levelText.text); set => levelText.text = value.ToString(); }
    public GameObject FirePointImage { get => firePointImage; set => firePointImage = value; }
    public Transform TipsPanle { get => tipsPanle; set => tipsPanle = value; }
    public Text GoalScoreText { get => mGoalScoreText; set => mGoalScoreText = value; }
    public Text NowScoreText { get => mNowScoreText; set => mNowScoreText = value; }
    public Transform FirePoint { get => firePoint; set => firePoint = value; }
    public Transform FireTarget { get => fireTarget;}
    public Text GetScore { get => getScore; set => getScore = value; }
    public Text GetGold { get => getGold; set => getGold = value; }
    public Text Text_WeaponNum { get => text_WeaponNum; set => text_WeaponNum = value; }
    public Transform MiniMap { get => miniMap;}
    public Text Text_Second { get => text_Second; set => text_Second = value; }
    public GameObject Rocker { get => mRocker;}
    public Text Patch { get => mPatch; }
    public Image Blood { get => mBlood; }
    public Button SkillOneBtn { get => skillOneBtn;}
    public Button SkillTwoBtn { get => skillTwoBtn;}
    public Button SkillThreeBtn { get => skillThreeBtn;}
    public Transform SkillTra { get => mSkillTra;}
    public Text GoalStr { get => mGoalStr; }
    public Text SkillOnePrice { get => mSkillOnePrice;  }
    public Text SkillTwoPrice { get => mSkillTwoPrice; }
    public Text SkillThreePrice { get => mSkillThreePrice; }
    public Text SkillOneName { get => mSkillOneName; }
    public Text SkillTwoName { get => mSkillTwoName; }
    public Text SkillThreeName { get => mSkillThreeName; }
    public Image[] GunIma { get => mGunIma; }
    public Image GunNewIma { get => mGunNewIma;}
    public Text[] GunText { get => mGunText; }
    public Text[] GunNewText { get => mGunNewText; }
    public Text GunLeftNumText { get => mGunLeftNumText; }
    public Button Trigger { get => mTrigger;}
    public Button Jump { get => mJump;}
    public Button ChangeView { get => mChangeView;}
    public Button ChangeWeapon { get => mChangeWeapon;}
    public Button ChangeBullet { get => mChangeBullet;}
    public Button Squat { get => mSquat;}
    public Text TextGameTimeStr { get =>mTextGameTimeStr;set=> mTextGameTimeStr=value; }
    public Text TextGameTimePlayerStr { get => mTextGameTimePlayerStr; set => mTextGameTimePlayerStr = value; }
    public GameObject TextGameTimePlayerObj { get => mTextGameTimePlayerObj;  }
    public GameObject StartWaitObj { get => mStartWaitObj;  }
    public GameObject StartWait1Obj { get => mStartWait1Obj; }
    public GameObject OpenViewImg { get => openViewImg;  }
    public Text SkillPlayerStr { get => mSkillPlayerStr;set=> mSkillPlayerStr=value; }
    public Text BeSkillPlayerStr { get => mBeSkillPlayerStr; set=> mBeSkillPlayerStr=value; }
    public Button ConfirmBtn { get => confirmBtn;}
    public Button CancelBtn { get => cancelBtn;}
    public GameObject GameOver { get => mGameOver; }
    public Button GameOverBtn { get => mGameOverBtn; }
    public Transform PlayerList { get => mPlayerList; }
    public GameObject PlayerListItem { get => mPlayerListItem; }
    public Text WhoSkillWhoStr { get => mWhoSkillWhoStr; set => mWhoSkillWhoStr = value; }
    #endregion

    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        // Resources.Load looks under a Resources folder and returns null if no prefab exists at
        // this path.
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/GunBattle/GunBattleView");
    }

    /// <summary>
    /// Transform.Find returns null for a path that does not exist, so any renamed prefab child
    /// makes the GetComponent call after it throw here; viewRoot must already exist when this runs.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        text_Second = viewRoot.transform.Find("Middle/StarTime/Time").GetComponent<Text>();
        backBtn = viewRoot.transform.Find("BackHall_Button").GetComponent<Button>();
        levelText = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text").GetComponent<Text>();
        firePoint = viewRoot.transform.Find("MuzzleFlash/Smoke/Point");
        firePointImage = viewRoot.transform.Find("FirePoint").gameObject;
        mGoalScoreTipStr = viewRoot.transform.Find("Right/GoalScore").GetComponent<Text>();
        mGoalScoreTipStr.text= GameMgr.instance.GetLanguage("NetGameAllPeople");
        mGoalScoreText = viewRoot.transform.Find("Right/GoalScore/GoalScoreText").GetComponent<Text>();
        mNowScoreText = viewRoot.transform.Find("Right/NowScore/NowScoreText").GetComponent<Text>();
        getScore= viewRoot.transform.Find("Middle/Score/GetScore").GetComponent<Text>();
        getGold= viewRoot.transform.Find("Middle/Score/GetGold").GetComponent<Text>();
        tipsPanle = viewRoot.transform.Find("TipsPanle");
        miniMap = viewRoot.transform.Find("MiniMap/Saomiao");
        // Taken before the first Update overwrites the sweep's rotation, so the prefab's X and Y
        // tilt are kept.
        miniMapEul = miniMap.localEulerAngles;
        // Unlike the other widgets, the aim target is looked up on the AR camera, not inside
        // viewRoot.
        fireTarget = UIManager.Instance.ARCamera.transform.Find("FirePoint");
        mRocker = viewRoot.transform.Find("Left/Rocker").gameObject;
        mPatch = viewRoot.transform.Find("Patch").GetComponent<Text>();
        mBlood = viewRoot.transform.Find("Left/Blood/MyBlood").GetComponent<Image>();
        mSkillTra = viewRoot.transform.Find("Right/Skill").transform;
        skillOneBtn = viewRoot.transform.Find("Right/Skill/SkillAll/Skill1").GetComponent<Button>();
        skillTwoBtn = viewRoot.transform.Find("Right/Skill/SkillAll/Skill2").GetComponent<Button>();
        skillThreeBtn = viewRoot.transform.Find("Right/Skill/SkillAll/Skill3").GetComponent<Button>();
        mGoalStr = viewRoot.transform.Find("Right/Skill/Gold/GoldText").GetComponent<Text>();
        mSkillOnePrice = viewRoot.transform.Find("Right/Skill/SkillAll/Skill1/SkillMoney").GetComponent<Text>();
        mSkillTwoPrice = viewRoot.transform.Find("Right/Skill/SkillAll/Skill2/SkillMoney").GetComponent<Text>();
        mSkillThreePrice = viewRoot.transform.Find("Right/Skill/SkillAll/Skill3/SkillMoney").GetComponent<Text>();
        mSkillOneName = viewRoot.transform.Find("Right/Skill/SkillAll/Skill1/SkillName").GetComponent<Text>();
        mSkillTwoName = viewRoot.transform.Find("Right/Skill/SkillAll/Skill2/SkillName").GetComponent<Text>();
        mSkillThreeName = viewRoot.transform.Find("Right/Skill/SkillAll/Skill3/SkillName").GetComponent<Text>();
        mSkillOneName.text = GameMgr.Instance.GetLanguage("PolarSkillOne");
        mSkillTwoName.text = GameMgr.Instance.GetLanguage("PolarSkillTwo");
        mSkillThreeName.text = GameMgr.Instance.GetLanguage("PolarSkillThree");
        mGunIma[0] = viewRoot.transform.Find("Botton/Gun1/Gun").GetComponent<Image>();
        mGunIma[1] = viewRoot.transform.Find("Botton/Gun2/Gun").GetComponent<Image>();
        mGunIma[2] = viewRoot.transform.Find("Botton/Gun3/Gun").GetComponent<Image>();
        mGunNewIma = viewRoot.transform.Find("Botton/Gun/Gun1").GetComponent<Image>();
        mGunText[0] = viewRoot.transform.Find("Botton/Gun1/GunNum").GetComponent<Text>();
        mGunText[1] = viewRoot.transform.Find("Botton/Gun2/GunNum").GetComponent<Text>();
        mGunText[2] = viewRoot.transform.Find("Botton/Gun3/GunNum").GetComponent<Text>();
        mGunNewText[0] = viewRoot.transform.Find("Botton/Gun/GunNum").GetComponent<Text>();
        mGunNewText[1] = viewRoot.transform.Find("Botton/Gun/GunNumAll").GetComponent<Text>();
        mGunLeftNumText = viewRoot.transform.Find("Botton/Gun/GunLeftNum").GetComponent<Text>();
        mJump = viewRoot.transform.Find("Right/SkillButton/Jump/Jump").GetComponent<Button>();
        mChangeView = viewRoot.transform.Find("Right/SkillButton/ChangeView/ChangeView").GetComponent<Button>();
        mChangeWeapon = viewRoot.transform.Find("Right/SkillButton/ChangeWeapon/ChangeWeapon").GetComponent<Button>();
        mChangeBullet = viewRoot.transform.Find("Right/SkillButton/ChangeBullet/ChangeBullet").GetComponent<Button>();
        mTrigger = viewRoot.transform.Find("Right/SkillButton/Trigger/Trigger").GetComponent<Button>();
        mSquat = viewRoot.transform.Find("Right/SkillButton/Squat/Squat").GetComponent<Button>();
        mTextTimeStr = viewRoot.transform.Find("Middle/StarTime").GetComponent<Text>();
        mTextTitleLeftStr = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text_Left").GetComponent<Text>();
        mTextTimeStr.text = GameMgr.Instance.GetLanguage("bottleTimeStr");
        mTextTitleLeftStr.text = GameMgr.Instance.GetLanguage("bottleTitleLeftStr");
        bloodInsufficient = viewRoot.transform.Find("Blood").GetComponent<Image>();
        // The low-health overlay stays hidden until ShowInsufficient turns it on.
        bloodInsufficient.gameObject.SetActive(false);
        mTextGameTimeStr= viewRoot.transform.Find("TimeImg/TimeStr").GetComponent<Text>();
        mTextGameTimePlayerObj = viewRoot.transform.Find("PlayerDeadLoad").gameObject;
        mTextGameTimePlayerStr = viewRoot.transform.Find("PlayerDeadLoad/PlayerDeadLoadStr").GetComponent<Text>();
        mTextGameTimePlayerObj.SetActive(false);
        mStartWaitObj = viewRoot.transform.Find("StartLoad").gameObject;
        mStartWait1Obj = viewRoot.transform.Find("StartLoad1").gameObject;
        openViewImg = viewRoot.transform.Find("OpenViewImg").gameObject;
        mSkillPlayerShowStr = viewRoot.transform.Find("Top/ATeam/ATeamStr").GetComponent<Text>();
        mSkillPlayerShowStr.text = GameMgr.Instance.GetLanguage("NetSkillPlayer");
        mSkillPlayerStr= viewRoot.transform.Find("Top/ATeam/ATeamStrNum").GetComponent<Text>();
        mBeSkillPlayerShowStr = viewRoot.transform.Find("Top/BTeam/BTeamStr").GetComponent<Text>();
        mBeSkillPlayerShowStr.text = GameMgr.Instance.GetLanguage("NetBeSkillPlayer");
        mBeSkillPlayerStr = viewRoot.transform.Find("Top/BTeam/BTeamStrNum").GetComponent<Text>();
        diaLogView = viewRoot.transform.Find("Dialog");
        // The dialog starts at zero scale so ShowBack can grow it from nothing; Hideback returns
        // it to this same state.
        diaLogView.localScale = Vector3.zero;
        confirmBtn = viewRoot.transform.Find("Dialog/ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
        cancelBtn = viewRoot.transform.Find("Dialog/CancelBtnIma/CancelBtn").GetComponent<Button>();
        dialogTittle = viewRoot.transform.Find("Dialog/TitleTxt").GetComponent<Text>();
        dialogContent = viewRoot.transform.Find("Dialog/ContentTxt").GetComponent<Text>();
        btnConfirm = viewRoot.transform.Find("Dialog/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();
        btnCanel = viewRoot.transform.Find("Dialog/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();
        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameGunBattleExitContent");
        btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
        btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");
        // The game-over widgets are found under the tips panel, so tipsPanle must be assigned
        // before these lines.
        mGameOver = tipsPanle.transform.Find("GameOver").gameObject;
        mGameOverBtn = tipsPanle.transform.Find("GameOver/BackRoomBtn").GetComponent<Button>();
        mGameOverBtnStr = tipsPanle.transform.Find("GameOver/GameOverTitleStr").GetComponent<Text>();
        mGameOverTitleStr = tipsPanle.transform.Find("GameOver/BackRoomBtn/BackRoomBtnStr").GetComponent<Text>();
        mGameOverBtnStr.text= GameMgr.Instance.GetLanguage("NetGameOverTitle");
        mGameOverTitleStr.text = GameMgr.Instance.GetLanguage("NetGameOverBackBtnStr");
        mPlayerList = mGameOver.transform.Find("PlayerList/ScrollView/Viewport/Content");
        // Template row that GameOverView copies once per player; the template itself is left in
        // place.
        mPlayerListItem = mGameOver.transform.Find("PlayerList/RoomListItem").gameObject;
        mWhoSkillWhoStr = viewRoot.transform.Find("Botton/WhoSkiiWho/Text").GetComponent<Text>();
        // Created last so the mediator is built after every widget field above has been assigned;
        // Battle_GunBattleMgr.OnDestroy removes it by this name.
        ThisMediator = new Battle_GunBattleMediator("GUN_BATTLE_MEDIATOR", this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }

    /// <summary>
    /// 显示弹出框
    /// </summary>
    public void ShowBack()
    {
        // Shown together with the dialog and hidden again in Hideback.
        mStartWait1Obj.SetActive(true);
        diaLogView.gameObject.SetActive(true);
        // Overshoots to 1.2 in 0.25 s, then settles to 1 in 0.15 s, so the dialog is fully open
        // after 0.4 s.
        diaLogView.transform.DOScale(Vector3.one * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(()=> {

            diaLogView.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.Linear).OnComplete(()=> {

                // Only when the settle tween completes are the Button components of the dialog's
                // active children enabled, so nothing is clickable mid-animation.
                for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                {
                    diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                }
            });

        });
    }

    /// <summary>
    /// Reverse of ShowBack: buttons are disabled first so they cannot be pressed again while
    /// closing, then the dialog swells to 1.2 in 0.15 s, shrinks to zero in 0.25 s and is
    /// deactivated.
    /// </summary>
    public void Hideback()
    {
        mStartWait1Obj.SetActive(false);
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
    /// The coroutine is started on GameMgr.Instance, which hosts it.
    /// </summary>
    public  void ShowTips( GunBattleTips tipType, List<GunPlayerManager> tanks)
    {
        GameMgr.Instance.StartCoroutine(ShowTip(tipType, tanks));
    }
    IEnumerator ShowTip(GunBattleTips tipType, List<GunPlayerManager> tanks)
    {
        // Delays handling of the tip by one frame.
        yield return null;
        switch (tipType)
        {
            case GunBattleTips.None:
            break;          
            case GunBattleTips.GameOver:
                    // An already open game-over panel ends the coroutine early, so a repeated
                    // GameOver tip does not slide it in or add rows again.
                    if (mGameOver.activeSelf|| mGameOver.activeSelf)
                        yield break;
                    mGameOver.SetActive(true);
                    // Placed 979 units below centre and slid to the origin in 0.15 s; the player
                    // rows are built only once the slide completes.
                    mGameOver.transform.localPosition = new Vector3(0f, -979, 0);
                    mGameOver.transform.DOLocalMove(Vector3.zero,0.15f).OnComplete(() => {
                        GameOverView(tanks);
                    });
                break;      

            default:
                break;
        }
    }


    /// <summary>
    /// Takes the PlayerNetworkController on each tank's m_Instance, sorts by kills and adds one row
    /// per player with rank i+1; kills of 2, 5 and 3 give rows ranked 1, 2 and 3 for 5, 3 and 2
    /// kills.
    /// </summary>
    private void GameOverView(List<GunPlayerManager> tanks)
    {
        for (int i = 0; i < tanks.Count; i++)
        {
            listCon.Add(tanks[i].m_Instance.transform.GetComponent<PlayerNetworkController>());
        }
        listCon = BubbleSort(listCon);
        for (int i = 0; i < listCon.Count; i++)
        {
            GameObject go = GameObject.Instantiate(mPlayerListItem.gameObject);
            go.name = listCon[i].myName;
            // worldPositionStays false keeps the copy's local layout values, which is what the
            // scroll view's content expects.
            go.transform.SetParent(mPlayerList,false);
            go.SetActive(true);
            go.GetComponent<GunBattleGameOverPlayer>().SetPlayerInformation(i+1, listCon[i].myName, listCon[i].killNum,listCon[i].beKillNum,listCon[i].isLocalPlayer);
        }
    }
    /// <summary>
    /// 冒泡排序
    /// </summary>
    public List<PlayerNetworkController> BubbleSort(List<PlayerNetworkController> list)
    {
        for (int i = 0; i < list.Count - 1; i++)
        {
            for (int j = 0; j < list.Count - 1 - i; j++)
            {
                if (list[j].killNum < list[j + 1].killNum)
                {
                    PlayerNetworkController temp = list[j];
                    list[j] = list[j + 1];
                    list[j + 1] = temp;
                }
            }
        }
        return list;
    }

    /// <summary>
    /// The camera's yaw becomes the sweep's negative Z each frame, so the map turns against the
    /// player's heading; a yaw of 90 sets Z to -90 while X and Y stay as captured in OnInit.
    /// </summary>
    public override void Update()
    {
        base.Update();
        rotateZ = UIManager.Instance.ARPlayerCamera.transform.localEulerAngles.y;
        miniMapTargetEul = new Vector3(miniMapEul.x, miniMapEul.y, -rotateZ);
        miniMap.transform.localEulerAngles = miniMapTargetEul;
    }
    public void HidePanel(bool isHide)
    {
        if (isHide)
        {
            return;
        }
    }
    /// <summary>
    /// 血量告警
    /// </summary>
    public void ShowInsufficient()
    {
        Debug.Log("ShowInsufficient");
        // Returns quietly when called before OnInit has found the overlay.
        if(bloodInsufficient == null)
        {
            return;
        }
        if (!bloodInsufficient.gameObject.activeSelf) 
        {
            bloodInsufficient.gameObject.SetActive(true);
        }
        // Killing the running fade lets each call restart it from alpha 0.8 to 0 over one second;
        // the object stays active after the fade, only transparent.
        bloodInsufficient.DOKill();
        bloodInsufficient.color = new Color(1, 1, 1, 0.8f);
        bloodInsufficient.DOFade(0, 1);
    }

}
