/*
 * Builds the hall menu screen and the hot-game panel inside it. On init, HallView looks up every
 * button, panel and text under its view root by a fixed child path and hides most of the layout.
 * It may also instantiate the Examine sub-screen with localized images. It then creates and
 * registers a HallMediator over itself, and its properties are how that mediator reaches the
 * controls. OnShow slides the game-selection group in, but only on the first show since startup.
 * HotPanel takes an index into the hall proxy's board list, instantiates one item per game name,
 * and turns each click into a CHOSE_GAME_HALL notification carrying that game's name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;
using DG.Tweening;

public class HallView : UIView
{

    //设置选项按钮集合 
    private Button vibrateSwitch;
    private Button voiceSwitch;
    private Button exitGame;
    private Button logoBtn;
    public Button VibrateSwitch { get { return vibrateSwitch; } }
    public Button VoiceSwitch { get { return voiceSwitch; } }
    public Button ExitGame { get { return exitGame; } }

    //选择游戏界面父节点
    private GameObject selectGameParent ;
    private GameObject selectGameParentContent ;
    public GameObject SelectGameParent { get { return selectGameParent; } }
    public GameObject SelectGameParentContent { get { return selectGameParentContent; } }
    public Button LogoBtn { get { return logoBtn; } }
    private Button hightFrameBtn;//屏幕高帧率按钮
    public Button HightFrameBtn { get { return hightFrameBtn; } }
    private Button mTestBtn;  //横竖屏及是否测试显示的切换按钮 
    public Button TestBtn { get { return mTestBtn; } }
    private Text mTestBtnStr;
    public Text TestBtnStr { get { return mTestBtnStr; } set { mTestBtnStr = value; } }

    //新增帮助和介绍的按钮
    private Button helpBtn;
    private Button userIntroduceBtn;
    public Button HelpBtn { set { helpBtn = value; } get { return helpBtn; } }
    public Button UserIntroduceBtn { set { userIntroduceBtn = value; } get { return userIntroduceBtn; } }

    /***** 新增布局变量  16.12.20 *********/
    private GameObject mSortItem;
    public GameObject SortItem { get { return mSortItem; } set { mSortItem = value; } }
    private GameObject mSortItemPar;
    public GameObject SortItemPar { get { return mSortItemPar; } set { mSortItemPar = value; } }
    private ScrollRect mSortScrollRect;
    public ScrollRect SortScrollRect { get { return mSortScrollRect; } }
    private GameObject mHotPanel;
    public GameObject HotPanel { get { return mHotPanel; } }
    private GameObject mNormalPanel;
    public GameObject NormalPanel { get { return mNormalPanel; } }
    private GameObject mAllPanel;
    public GameObject AllPanel { get { return mAllPanel; } }

    private RectTransform mHallBgRect;

    /************ 审核隐藏布局  16.12.23 **************/
    private GameObject mHideHallViewBg;
    /// <summary>
    /// Several of these Hide references point at the same scene objects as fields above
    /// (SelectGame, Sort, Hot, Normal, AllPanel), so activating or hiding one through either
    /// property affects the other.
    /// </summary>
    private GameObject mHideSettingOption;
    private GameObject mHideSelectGame;
    private GameObject mHideSort;
    private GameObject mHideHot;
    private GameObject mHideNormal;
    private GameObject mHideAllPanel;
    /// <summary>
    /// This is created only when the proxy's isOpenGame is false; in the other case it and every
    /// Examine-based field below stay null.
    /// </summary>
    private GameObject mHideExamine;
    private Button mHideStartGameBtn;
    private Button mHideGuildBtn;
    private Button mHideHelpBtnBtn;
    private Button mHideIntroduceBtnBtn;
    public GameObject HideHallViewBg { get { return mHideHallViewBg; } }
    public GameObject HideSettingOption { get { return mHideSettingOption; } }
    public GameObject HideSelectGame { get { return mHideSelectGame; } }
    public GameObject HideSort { get { return mHideSort; } }
    public GameObject HideHot { get { return mHideHot; } }
    public GameObject HideNormal { get { return mHideNormal; } }
    public GameObject HideAllPanel { get { return mHideAllPanel; } }
    public GameObject HideExamine { get { return mHideExamine; } }
    public Button HideStartGameBtn { get { return mHideStartGameBtn; } }
    public Button HideGuildBtn { get { return mHideGuildBtn; } }
    public Button HideHelpBtnBtn { get { return mHideHelpBtnBtn; } }
    public Button HideIntroduceBtnBtn { get { return mHideIntroduceBtnBtn; } }

    private GameObject mHideGameNameCn;
    private GameObject mHideGameNameEng;
    public GameObject HideGameNameCn { get { return mHideGameNameCn; } }

    /********** 游戏视频 ************/
    private Button mBackBlueBtn;
    public Button BackBlueBtn { get { return mBackBlueBtn; } }
    /// <summary>
    /// The video plane, its close button, the progress bars and the VideoPlayer all sit under
    /// Examine, so they are filled only on the branch that builds it.
    /// </summary>
    private Transform videoPlane;
    public Transform VideoPlane { get { return videoPlane; } }
    private Button videoClose;
    public Button VideoClose { get { return videoClose; } set { videoClose = value; } }
    private Image videoProgressBar;
    public Image VideoProgressBar { get { return videoProgressBar; } set { videoProgressBar = value; } }
    private Image videoProgressBarPar;
    public Image VideoProgressBarPar { get { return videoProgressBarPar; } set { videoProgressBarPar = value; } }
    private VideoPlayer vPlayer;
    public VideoPlayer VPlayer { get { return vPlayer; } }


    /***** 开始游戏 ***/
    private GameObject mStartGameCnImg;
    private GameObject mStartGameEnImg;
    private GameObject mGuideCnImg;
    private GameObject mGuideEnImg;

    /******* 新的游戏提示 ***********/
    private GameObject gameUpdatePanel;
    /// <summary>
    /// The dialogHelp panel starts hidden, and its title text is localized during init; its body
    /// text is exposed through UpdateStr for others to fill.
    /// </summary>
    public GameObject GameUpdatePanel { get { return gameUpdatePanel; } }
    private Text updateTitleStr;
    public Text UpdateTitleStr { get { return updateTitleStr; } set { updateTitleStr = value; } }
    private Text updateStr;
    public Text UpdateStr { get { return updateStr; } set { updateStr = value; } }
    private Button closeUpdatePanel;
    public Button CloseUpdatePanel { get { return closeUpdatePanel; } }
    private Button showUpdatePanelBtn;
    public Button ShowUpdatePanelBtn { get { return showUpdatePanelBtn; } }
    HallProxy mHallProxy;

    /// <summary>
    /// Of these captions, only the start-game and guide ones are looked up and given localized text
    /// in OnInit.
    /// </summary>
    private Text HideStartGameBtnStr;
    private Text HideGuildBtnStr;
    private Text HideHelpBtnStr;
    private Text HideQaBtnStr;

    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        // Only the prefab is cached here; the lookups in OnInit run against viewRoot, not against
        // this cached asset.
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Hall/HallView");
    }

    /// <summary>
    /// Because this is static, it survives the view being destroyed and rebuilt, so the slide-in in
    /// OnShow plays once per run of the application, not once per view instance.
    /// </summary>
    private static bool isFristShow = true;

    public override void OnInit()
    {
        base.OnInit();
        // The proxy is fetched first because the isOpenGame check below decides whether the
        // Examine screen and its controls exist at all.
        mHallProxy = Facadex.Instance.RetrieveProxy(Proxys.HALL_PROXY) as HallProxy;

        // Each lookup uses a fixed child path under viewRoot. If a prefab child is renamed or
        // moved, Transform.Find returns null and the chained GetComponent call throws, so these
        // paths must match the prefab exactly.
        vibrateSwitch = viewRoot.transform.Find("SettingOption/vibrateSwitch").GetComponent<Button>();
        voiceSwitch = viewRoot.transform.Find("SettingOption/voiceSwitch").GetComponent<Button>();
        hightFrameBtn = viewRoot.transform.Find("SettingOption/HightFrameBtn").GetComponent<Button>();
        exitGame = viewRoot.transform.Find("SettingOption/ExitGame").GetComponent<Button>();
        // The exit and test buttons are hidden right after lookup; they stay reachable through
        // their properties so others can show them.
        exitGame.gameObject.SetActive(false);
        mTestBtn = viewRoot.transform.Find("SettingOption/TestCloseBtn").GetComponent<Button>();
        mTestBtn.gameObject.SetActive(false);
        mTestBtnStr = mTestBtn.transform.Find("Text").GetComponent<Text>();

        helpBtn = viewRoot.transform.Find("SettingOption/HelpBtn").GetComponent<Button>();
        userIntroduceBtn = viewRoot.transform.Find("SettingOption/UseIntroduceBtn").GetComponent<Button>();

        logoBtn = viewRoot.transform.Find("SettingOption/Logo").gameObject.GetComponent<Button>();
        selectGameParent = viewRoot.transform.Find("SelectGame").gameObject;
        selectGameParentContent = viewRoot.transform.Find("SelectGame/Content").gameObject;

        /***** 布局 16.12.20 ********/
        mSortItem = viewRoot.transform.Find("SortItem").gameObject;
        mSortItemPar = viewRoot.transform.Find("Sort/Viewport/Content").gameObject;
        mSortScrollRect = viewRoot.transform.Find("Sort").GetComponent<ScrollRect>();
        mHotPanel = viewRoot.transform.Find("Hot").gameObject;
        mNormalPanel = viewRoot.transform.Find("Normal").gameObject;
        mAllPanel = viewRoot.transform.Find("AllPanel").gameObject;

        mHallBgRect = viewRoot.transform.Find("HallViewBg/BackGround").GetComponent<RectTransform>();

        /********** 布局隐藏控件 16.12.23  ***********/
        mHideHallViewBg = viewRoot.transform.Find("HallViewBg").gameObject;
        mHideSettingOption = viewRoot.transform.Find("SettingOption").gameObject;
        mHideSelectGame = viewRoot.transform.Find("SelectGame").gameObject;
        mHideSort = viewRoot.transform.Find("Sort").gameObject;
        mHideHot = viewRoot.transform.Find("Hot").gameObject;
        mHideNormal = viewRoot.transform.Find("Normal").gameObject;
        mHideAllPanel = viewRoot.transform.Find("AllPanel").gameObject;

        // Every main hall section starts inactive here, and nothing in this class reactivates
        // them.
        mHideHallViewBg.SetActive(false);
        mHideSettingOption.SetActive(false);
        mHideSelectGame.SetActive(false);
        mHideSort.SetActive(false);
        mHideHot.SetActive(false);
        mHideNormal.SetActive(false);
        mHideAllPanel.SetActive(false);

        // When isOpenGame is true, nothing is built, so the Examine controls, video references and
        // caption texts are left null.
        if (mHallProxy.isOpenGame)
        {

        }
        else
        {
            var hideExaminePrefab = Resources.Load<GameObject>("Prefab/UI/Hall/Examine");
            mHideExamine = Object.Instantiate(hideExaminePrefab);
            // Unity appends "(Clone)" to instantiated names. The Find calls below address this
            // object as "Examine/...", so without this rename every one of them would return null.
            mHideExamine.name = "Examine";
            // Passing false for worldPositionStays keeps the prefab's local layout relative to the
            // view root instead of preserving its world position.
            mHideExamine.transform.SetParent(viewRoot.transform, false);
            // Examine starts inactive, but Transform.Find still finds inactive children, so the
            // lookups that follow work.
            mHideExamine.SetActive(false);

            /********** 游戏视频空间  16.12.27 ***********/
            mHideStartGameBtn = viewRoot.transform.Find("Examine/GameGroup/StartGame").GetComponent<Button>();
            mBackBlueBtn = viewRoot.transform.Find("Examine/BackBlueBtn").GetComponent<Button>();
            mHideGuildBtn = viewRoot.transform.Find("Examine/GameGroup/Guide").GetComponent<Button>();
            mHideHelpBtnBtn = viewRoot.transform.Find("Examine/GameGroup/Help").GetComponent<Button>();
            mHideIntroduceBtnBtn = viewRoot.transform.Find("Examine/GameGroup/qa").GetComponent<Button>();
            mHideGameNameCn = viewRoot.transform.Find("Examine/GameNameCn").gameObject;
            mHideGameNameEng = viewRoot.transform.Find("Examine/GameNameEng").gameObject;
            videoPlane = viewRoot.transform.Find("Examine/VideoPlane");
            videoClose = videoPlane.Find("Close").GetComponent<Button>();
            videoProgressBar = videoPlane.Find("JinDu/JinDuTiao").GetComponent<Image>();
            videoProgressBarPar = videoPlane.Find("JinDu").GetComponent<Image>();
            vPlayer = videoPlane.Find("VidoePlayerObj").GetComponent<VideoPlayer>();
            mStartGameCnImg = viewRoot.transform.Find("Examine/GameGroup/StartGame/StartGameCnImg").gameObject;
            mStartGameEnImg = viewRoot.transform.Find("Examine/GameGroup/StartGame/StartGameEnImg").gameObject;
            mGuideCnImg = viewRoot.transform.Find("Examine/GameGroup/Guide/GuideCnImg").gameObject;
            mGuideEnImg = viewRoot.transform.Find("Examine/GameGroup/Guide/GuideEnImg").gameObject;
            // Only CH and EN are handled. Any other language value leaves the prefab's default
            // active states for the game name and button images.
            if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
            {
                mHideGameNameCn.SetActive(true);
                mHideGameNameEng.SetActive(false);
                mStartGameCnImg.SetActive(true);
                mStartGameEnImg.SetActive(false);
                mGuideCnImg.SetActive(true);
                mGuideEnImg.SetActive(false);
            }
            else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
            {
                mHideGameNameCn.SetActive(false);
                mHideGameNameEng.SetActive(true);
                mStartGameCnImg.SetActive(false);
                mStartGameEnImg.SetActive(true);
                mGuideCnImg.SetActive(false);
                mGuideEnImg.SetActive(true);
            }
            HideStartGameBtnStr = viewRoot.transform.Find("Examine/GameGroup/StartGame/StartGameStr").GetComponent<Text>();
            HideGuildBtnStr = viewRoot.transform.Find("Examine/GameGroup/Guide/HallGuideStr").GetComponent<Text>();
            // Captions come from the language table by key, so they follow the current language
            // the same way the images above do.
            HideStartGameBtnStr.text = GameMgr.Instance.GetLanguage("StartGameStr");
            HideGuildBtnStr.text = GameMgr.Instance.GetLanguage("HallGuideStr");
        }


        /********* 帮助文档 16.12.20 **********/
        gameUpdatePanel = viewRoot.transform.Find("dialogHelp").gameObject;
        gameUpdatePanel.SetActive(false);
        updateTitleStr = gameUpdatePanel.transform.Find("Title").GetComponent<Text>();
        updateTitleStr.text = GameMgr.Instance.GetLanguage("title");
        updateStr = gameUpdatePanel.transform.Find("HelpMask/HelpText").GetComponent<Text>();
        closeUpdatePanel = gameUpdatePanel.transform.Find("Close").GetComponent<Button>();
        showUpdatePanelBtn = viewRoot.transform.Find("SettingOption/UpdateShow/UpdateShowNewBtn").GetComponent<Button>();
        // The parent group is hidden, not the button itself, so the button and anything beside it
        // stay invisible until that group is reactivated.
        showUpdatePanelBtn.transform.parent.gameObject.SetActive(false);

        //基础选项
        ThisMediator = new HallMediator(MediatorsUI.HALL_MEDIATOR, this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }

    public override void OnShow(UnityAction callBack = null) {
        base.OnShow(callBack);

        // Later shows keep whatever position the group was left at and skip the animation.
        if (!isFristShow)
        {
            return;
        }
        isFristShow = false;
        // Worked example: the group starts at x = 2040 and moves to x = -200 over 0.5 s, passing
        // its resting point. It then settles at x = 0.2 over 0.3 s, with y held at 8 throughout.
        selectGameParent.transform.localPosition = new Vector3(2040f, 8f, 0f);
        // The second tween is started in OnComplete so that it begins only after the first has
        // finished, rather than both fighting over the position.
        selectGameParent.transform.DOLocalMove(new Vector3(-200, 8f, 0f), 0.5f).OnComplete(() => {
            selectGameParent.transform.DOLocalMove(new Vector3(0.2f, 8f, 0f), 0.3f);
        });
    }
}//类型

/******** 热门推荐版块类 ************/

public class HotPanel : MonoBehaviour
{
    HallProxy mHallProxy;
    /// <summary>
    /// This is an index into the proxy's ListLevelBoard, and it picks which board's GameName array
    /// the panel shows.
    /// </summary>
    private int mNum;
    private GameObject mOne;
    private GameObject mTwo;
    private GameObject mScroll;
    private GameObject mScrollContent;
    /// <summary>
    /// The item prefab is loaded in SetItem and reused by SetScrollRectItem, so SetItem must run
    /// first.
    /// </summary>
    private GameObject cache;
    private string mOneName = string.Empty;
    private string mTwoName = string.Empty;
    private string mScrollItemName = string.Empty;
    /// <summary>
    /// Every item this panel instantiates is added here, in creation order: the two fixed slots
    /// first, then the scroll items.
    /// </summary>
    private List<GameObject> mAllItem = new List<GameObject>();
    /// <summary>
    /// This is the entry point. Each call instantiates a fresh set of items under the same parents
    /// without removing earlier ones.
    /// </summary>
    public void SetHotPanel(int num)
    {
        mHallProxy = Facadex.Instance.RetrieveProxy(Proxys.HALL_PROXY) as HallProxy;
        mNum = num;
        SetItem();
    }

    /******** 热门板块设置 ************/
    private void SetItem()
    {
        // The fixed "One" and "Two" slots and the scroll content must exist as children of this
        // panel's transform.
        mOne = transform.Find("One").gameObject;
        mTwo = transform.Find("Two").gameObject;
        mScrollContent = transform.Find("ScrollView/Viewport/Content").gameObject;
        mScroll = transform.Find("ScrollView").gameObject;
        mTwoName="Prefab/UI/Hall/HallViewItem";
        cache=Resources.Load<GameObject>(mTwoName); 
        // GameName[0] fills the first slot and GameName[1] the second, so the board's array needs
        // at least two names.
        GameObject go = GameObject.Instantiate(cache, mOne.transform);
        mAllItem.Add(go);
        // The object is named after the game. The click handler reads it back through btn.name,
        // which is the GameObject's name, so this name is exactly what the notification carries.
        go.name = mHallProxy.ListLevelBoard[mNum].GameName[0];
        go.GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>(mHallProxy.ListLevelBoard[mNum].GameName[0]);
        // SetNativeSize resizes the item to the sprite's own pixel size, so item sizes follow the
        // artwork.
        go.GetComponent<Image>().SetNativeSize();
        // The label key is the game name plus "Hall"; for example, "GunBattle" looks up
        // "GunBattleHall".
        go.transform.Find("botton/bottonStr").GetComponent<Text>().text = GameMgr.Instance.GetLanguage(mHallProxy.ListLevelBoard[mNum].GameName[0] + "Hall");
        // Both fixed items get the hot badge. Its text sprite is chosen per language, and any
        // language other than CH or EN keeps the prefab's sprite.
        go.transform.Find("HotImg").gameObject.SetActive(true);
        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
        {
            go.transform.Find("HotImg/hotTextImg").GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>("HotImgChinese");
        }
        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
        {
            go.transform.Find("HotImg/hotTextImg").GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>("HotImgEnglish");
        }
        Button btn = go.GetComponent<Button>();
        btn.onClick.AddListener(() =>
        {
            ChooseGame(btn.name);
        });

        GameObject goTwo = GameObject.Instantiate(cache, mTwo.transform);
        mAllItem.Add(goTwo);
        goTwo.name = mHallProxy.ListLevelBoard[mNum].GameName[1];
        goTwo.GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>(mHallProxy.ListLevelBoard[mNum].GameName[1]);
        goTwo.transform.Find("botton/bottonStr").GetComponent<Text>().text = GameMgr.Instance.GetLanguage(mHallProxy.ListLevelBoard[mNum].GameName[1] + "Hall");
        goTwo.GetComponent<Image>().SetNativeSize();
        goTwo.transform.Find("HotImg").gameObject.SetActive(true);
        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
        {
            goTwo.transform.Find("HotImg/hotTextImg").GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>("HotImgChinese");
        }
        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
        {
            goTwo.transform.Find("HotImg/hotTextImg").GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>("HotImgEnglish");
        }
        Button btnTwo = goTwo.GetComponent<Button>();
        btnTwo.onClick.AddListener(() =>
        {
            ChooseGame(btnTwo.name);
        });

        // Every name from index 2 onward goes into the scrolling row.
        SetScrollRectItem();
    }

    /******** 公共板块设置 ************/
    private void SetScrollRectItem()
    {
        // The content width is (n - 2) cells plus (n - 3) gaps. Worked example: with 6 names, a
        // cell width of 300 and spacing of 20, it is 4 * 300 + 3 * 20 = 1260.
        float width = (mHallProxy.ListLevelBoard[mNum].GameName.Length - 2) * mScrollContent.GetComponent<GridLayoutGroup>().cellSize.x + mScrollContent.GetComponent<GridLayoutGroup>().spacing.x * (mHallProxy.ListLevelBoard[mNum].GameName.Length - 3);
        mScrollContent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);

        //设置子级显示的物体
        for (int i = 2; i < mHallProxy.ListLevelBoard[mNum].GameName.Length; i++)
        {
            GameObject go = GameObject.Instantiate(cache, mScrollContent.transform);
            mAllItem.Add(go);
            go.name = mHallProxy.ListLevelBoard[mNum].GameName[i];
            go.GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>(mHallProxy.ListLevelBoard[mNum].GameName[i]);
            go.transform.Find("botton/bottonStr").GetComponent<Text>().text = GameMgr.Instance.GetLanguage(mHallProxy.ListLevelBoard[mNum].GameName[i] + "Hall");
            go.GetComponent<Image>().SetNativeSize();
            // Only the "GunBattle" entry gets a badge here, and it uses the Net sprites instead of
            // the Hot ones. Other scroll items keep the badge state the prefab has.
            if (mHallProxy.ListLevelBoard[mNum].GameName[i] == "GunBattle")
            {
                go.transform.Find("HotImg").gameObject.SetActive(true);
                if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                {
                    go.transform.Find("HotImg/hotTextImg").GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>("NetImgChinese");
                }
                else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                {
                    go.transform.Find("HotImg/hotTextImg").GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>("NetImgEnglish");
                }
            }
            Button btn = go.GetComponent<Button>();
            // btn is declared inside the loop body, so each lambda captures its own button and
            // sends its own game name.
            btn.onClick.AddListener(() =>
            {
                ChooseGame(btn.name);
            });
        }
    }

    private void ChooseGame(string chooseTfName)
    {
        // The clicked game's name becomes the notification body.
        Facadex.Instance.SendNotification(NotificationConstant.CHOSE_GAME_HALL, chooseTfName);
    }
}
