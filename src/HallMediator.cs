/*
 * Runs the hall screen as a mediator. The constructor chooses between two setups based on
 * HallProxy.isOpenGame. One is the full hall with an update panel, sort tabs and per-category
 * panels. The other is a reduced layout that plays a looping video clip with a timed progress bar.
 * Button listeners and notifications write the chosen game into HallProxy.gameType, then hide the
 * hall and show another UI view or change scene. State shared across calls includes the proxy
 * flags, the first-run flag that the first trigger press uses to close the welcome dialog, and
 * counters advanced by Update and by coroutines running on GameMgr.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Video;

public class HallMediator : Mediatorx
{
    /// <summary>
    /// Set from the constructor argument with `as`, so an argument that is not a HallView leaves
    /// this null and InitIosHall throws on its first member access.
    /// </summary>
    private HallView mHallView;
    private HallProxy mHallProxy;
    /// <summary>
    /// Game item transforms created by AddGridViewChild. ButtonAddClik attaches one click listener
    /// to each entry present when it runs.
    /// </summary>
    private List<Transform> AllGameTf = new List<Transform>();
    private Transform GameTypeParent;
    /// <summary>
    /// Target x position of the content row for each item index, keyed by casting the loop index to
    /// GameType.
    /// </summary>
    private Dictionary<GameType, Vector3> TouchGameCenter = new Dictionary<GameType, Vector3>();
    /// <summary>
    /// Layout measurements taken from the content GridLayoutGroup in AddGridViewChild and used to
    /// compute the row length and the TouchGameCenter positions.
    /// </summary>
    private float contentCount, contentlengh, startPositionx, gridLayoutGroupPadingLeft, gridLayoutGroupSizeX, gridLayoutGroupSpaceingX, gridLayoutGroupChildOnePoxX;

    private VideoPlayer vPlayer;

    /// <summary>
    /// Set on a first launch, detected when PlayerPrefs lacks TIPS_ONLY_SHOW. The next
    /// TRIGGER_PRESSED while the view is shown clears it and closes firstRunDialog instead of
    /// writing test text.
    /// </summary>
    private bool mIsFirstIn;

    private DialogView firstRunDialog;

    /// <summary>
    /// Copy of HallProxy.HightFrameSwitch read during setup; it tints the button and picks the open
    /// or close wording in the first-run dialog.
    /// </summary>
    private bool hightFrameSwitch;
    /// <summary>
    /// Separate from HallView.isShow. While true, Update advances the video progress bar.
    /// </summary>
    private bool isShow;

    /// <summary>
    /// Makes Guild and GuildClose each act once per open/close cycle, so repeated clicks do not
    /// restart music or playback.
    /// </summary>
    private bool isOpenGuild;

    /// <summary>
    /// Length in seconds of the progress bar run, set by ShowVideo; rTime below is the elapsed
    /// part.
    /// </summary>
    float allTime;
    float rTime;
    /// <summary>
    /// isShowAuthor marks an open five-second click window; clikNum counts logo clicks inside that
    /// window.
    /// </summary>
    private bool isShowAuthor;
    private int clikNum;

    /// <summary>
    /// Set by StartGameWithoutLevel so further calls return at once; nothing in this class sets it
    /// back to false.
    /// </summary>
    private bool _inStartGame;

    #region 排序滑动条
    //Key为排序名，Value为对应的面板
    public Dictionary<string, GameObject> mAllPanel = new Dictionary<string, GameObject>();
    //对应的选中时文本
    public Dictionary<string, Text> mAllPanelSelectlLab = new Dictionary<string, Text>();
    //对应的未选中时文本
    public Dictionary<string, Text> mAllPanelNormalLab = new Dictionary<string, Text>();
    #endregion

    /// <summary>
    /// The proxy is fetched by the key "HALL_PROXY" and used immediately by InitIosHall, so it must
    /// be registered with Facadex before this mediator is constructed.
    /// </summary>
    public HallMediator(string mediatorName, object hallView) : base(mediatorName, hallView)
    {
        mHallView = hallView as HallView;
        mHallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        InitIosHall();
    }

    /// <summary>
    /// 初始化主界面
    /// </summary>
    private void InitIosHall()
    {
        // isOpenGame selects the full hall; otherwise the reduced video layout is built and only
        // the ButtonAddClikIos listeners are attached.
        if (mHallProxy.isOpenGame)
        {
            // Shows the hall background, settings, game selection, sort bar and panel container,
            // and hides the Hot and Normal templates that SortItem reparents or copies.
            mHallView.HideHallViewBg.SetActive(true);
            mHallView.HideSettingOption.SetActive(true);
            mHallView.HideSelectGame.SetActive(true);
            mHallView.HideSort.SetActive(true);
            mHallView.HideHot.SetActive(false);
            mHallView.HideNormal.SetActive(false);
            mHallView.HideAllPanel.SetActive(true);
            InitHall();
        }
        else
        {
            mHallView.HideExamine.SetActive(true);
            IosHall();
        }


    }
    /// <summary>
    /// Builds the reduced hall: loads the video texture and clip, wires buttons, tints the switch
    /// buttons from saved state, marks a first launch and frees pooled resources.
    /// </summary>
    private void IosHall()
    {
        // Resources.Load looks these paths up under a Resources folder and returns null when
        // nothing is found there.
        mHallView.VideoPlane.GetComponent<RawImage>().texture = Resources.Load<Texture>("Prefab/Video/vp");
        mHallView.VPlayer.clip = Resources.Load<VideoClip>("Prefab/Video/GameVideo");
        // A new AudioSource is added on every call, and track 0 of the clip is routed to it
        // through SetTargetAudioSource.
        AudioSource source = mHallView.VPlayer.gameObject.AddComponent<AudioSource>();

        mHallView.VPlayer.SetTargetAudioSource(0, source);

        ButtonAddClikIos();
        bool vibrate = FxAudioSystem.Instance.VibrateSwitch;

        ExternalConnectionScripts.Instance.OpenTestVirtual(false, false);

        // Switch buttons use full white for on and half gray for off; the same two colors are used
        // by every switch in this class.
        mHallView.VibrateSwitch.GetComponent<Image>().color = vibrate ? new Color(1, 1, 1, 1) : new Color(0.5f, 0.5f, 0.5f, 1);

        bool voice = FxAudioSystem.Instance.VoiceSwitch;
        mHallView.VoiceSwitch.GetComponent<Image>().color = voice ? new Color(1, 1, 1, 1) : new Color(0.5f, 0.5f, 0.5f, 1);

        hightFrameSwitch = mHallProxy.HightFrameSwitch;
        mHallView.HightFrameBtn.GetComponent<Image>().color = hightFrameSwitch ? new Color(1, 1, 1, 1) : new Color(0.5f, 0.5f, 0.5f, 1);

        // Help sets this to false while its dialog is open and its close callback sets it back;
        // entering the hall sets it to true.
        ExternalConnectionScripts.Instance.canTrigger = true;
        // Only the key's presence matters, so an empty string is stored as the marker. Save writes
        // it out at once so the first-run branch runs a single time.
        if (!PlayerPrefs.HasKey("TIPS_ONLY_SHOW"))
        {
            mIsFirstIn = true;
            PlayerPrefs.SetString("TIPS_ONLY_SHOW", "");
            PlayerPrefs.Save();
            // The yoyo tween is created and then DOKill(true) removes it straight away, and the
            // next line sets the button gray, replacing the tint set a few lines above.
            mHallView.HightFrameBtn.image.DOBlendableColor(new Color(1, 1, 1, 1), 0.5f).SetLoops(-1, LoopType.Yoyo);
            mHallView.HightFrameBtn.image.DOKill(true);
            mHallView.HightFrameBtn.image.color = new Color(0.5f, 0.5f, 0.5f, 1);
        }

        ExternalConnectionScripts.Instance.BackHall(false);

        // The pool is cleared first so that assets referenced only by it become unreferenced
        // before UnloadUnusedAssets runs; a forced GC follows.
        ResourceManager.Instance.ClearResourcePool();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }



    /// <summary>
    /// 初始化主界面
    /// </summary>
    private void InitHall()
    {
        // Exactly one branch always runs, because the third condition is the negation of the
        // second. Pending update or new-game flags open the panel, the button flags show only the
        // button, and otherwise both are hidden.
        if (mHallProxy.isOpenUpdate || mHallProxy.isOpenNewGame)
        {
            mHallView.ShowUpdatePanelBtn.transform.parent.gameObject.SetActive(true);
            OpenUpdatePanel();
        }
        else if (mHallProxy.isOpenUpdateBtn || mHallProxy.isOpenNewGameBtn)
        {
            mHallView.ShowUpdatePanelBtn.transform.parent.gameObject.SetActive(true);
            mHallView.GameUpdatePanel.SetActive(false);
        }
        else if (!mHallProxy.isOpenUpdateBtn && !mHallProxy.isOpenNewGameBtn)
        {
            mHallView.ShowUpdatePanelBtn.transform.parent.gameObject.SetActive(false);
            mHallView.GameUpdatePanel.SetActive(false);
        }
        // Listeners are attached before SortItem creates the tabs; tab toggles get their own
        // listeners inside SortItem.
        ButtonAddClik();


        bool vibrate = FxAudioSystem.Instance.VibrateSwitch;

        ExternalConnectionScripts.Instance.OpenTestVirtual(false, false);

        mHallView.VibrateSwitch.GetComponent<Image>().color = vibrate ? new Color(1, 1, 1, 1) : new Color(0.5f, 0.5f, 0.5f, 1);

        bool voice = FxAudioSystem.Instance.VoiceSwitch;

        mHallView.VoiceSwitch.GetComponent<Image>().color = voice ? new Color(1, 1, 1, 1) : new Color(0.5f, 0.5f, 0.5f, 1);

        hightFrameSwitch = mHallProxy.HightFrameSwitch;
        mHallView.HightFrameBtn.GetComponent<Image>().color = hightFrameSwitch ? new Color(1, 1, 1, 1) : new Color(0.5f, 0.5f, 0.5f, 1);

        ExternalConnectionScripts.Instance.canTrigger = true;


        SortItem();


        // On a first launch, the high-frame button blinks and a welcome dialog is built from
        // language keys. Its middle line reads open or closed according to hightFrameSwitch.
        if (!PlayerPrefs.HasKey("TIPS_ONLY_SHOW"))
        {
           
            mIsFirstIn = true;
            PlayerPrefs.SetString("TIPS_ONLY_SHOW", "");
            PlayerPrefs.Save();

            mHallView.HightFrameBtn.image.DOBlendableColor(new Color(1, 1, 1, 1), 0.5f).SetLoops(-1, LoopType.Yoyo);
            // The returned view is kept so HandleNotification can close it when the first trigger
            // press arrives.
            firstRunDialog = UIManager.Instance.ShowUI(UIViewID.DIALOG_WINDOW) as DialogView;


            var vo = new DialogVO
            {
                title = GameMgr.Instance.GetLanguage("title"),
                content = GameMgr.Instance.GetLanguage("firstInGameStrOne") + "\n" +
                GameMgr.Instance.GetLanguage("firstInGameStrTwo") + (hightFrameSwitch ? GameMgr.Instance.GetLanguage("openStr") : GameMgr.Instance.GetLanguage("closeStr")) + GameMgr.Instance.GetLanguage("firstInGameStrThree") + "\n" +
                GameMgr.Instance.GetLanguage("firstInGameStrFour") + "\n" +
                GameMgr.Instance.GetLanguage("firstInGameStrFive") + "\n" +
                GameMgr.Instance.GetLanguage("firstInGameStrSix"),
                dialogType = DialogVO.DialogType.ALERT,
                iKnowBtnStr = GameMgr.Instance.GetLanguage("closeDialogStr"),
                iKnowCallBack = () =>
                {
                    // Closing the dialog stops the blinking tween, completing it first, and leaves
                    // the button gray whatever the saved switch state is.
                    mHallView.HightFrameBtn.image.DOKill(true);
                    mHallView.HightFrameBtn.image.color = new Color(0.5f, 0.5f, 0.5f, 1);
                }
            };
            firstRunDialog.VO = vo;
        }

        ExternalConnectionScripts.Instance.BackHall(false);

        //释放加载资源
        ResourceManager.Instance.ClearResourcePool();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// 排序条目
    /// </summary>
    private void SortItem()
    {
        // One tab per ListLevelBoard entry, in list order. ClassifyName keys all three
        // dictionaries, so a repeated name overwrites the earlier entries while both tab objects
        // remain.
        for (int i = 0; i < mHallProxy.ListLevelBoard.Count; i++)
        {
            var sortItemCrl = Object.Instantiate(mHallView.SortItem, mHallView.SortItemPar.transform);
            sortItemCrl.SetActive(true);
            // The "Hot" category reuses the view's single HotPanel object, which is moved rather
            // than copied. Every other name gets a fresh copy of the NormalPanel template.
            if (mHallProxy.ListLevelBoard[i].ClassifyName == "Hot")
            {
                // worldPositionStays is false, so the panel keeps its local layout values under
                // AllPanel.
                mHallView.HotPanel.transform.SetParent(mHallView.AllPanel.transform, false);
                //排序的名字
                mHallView.HotPanel.name = mHallProxy.ListLevelBoard[i].ClassifyName;
                //调用Hot脚本生成对应的游戏排行
                mHallView.HotPanel.GetComponent<HotPanel>().SetHotPanel(i);
                mHallView.HotPanel.SetActive(false);
                mAllPanel[mHallView.HotPanel.name] = mHallView.HotPanel;
            }
            else
            {
                //实例化对应的Normal
                GameObject normal = Object.Instantiate(mHallView.NormalPanel, mHallView.AllPanel.transform);
                //对应的名字
                normal.name = mHallProxy.ListLevelBoard[i].ClassifyName;
                //调用Normal脚本生成对应的游戏排行
                normal.GetComponent<NormalPanel>().SetNormalPanel(i);
                normal.SetActive(false);
                mAllPanel[normal.name] = normal;
            }

            //将对应的添加到字典mAllPanelLab中
            mAllPanelSelectlLab[mHallProxy.ListLevelBoard[i].ClassifyName] = sortItemCrl.transform.Find("Select").GetComponent<Text>();
            mAllPanelNormalLab[mHallProxy.ListLevelBoard[i].ClassifyName] = sortItemCrl.transform.Find("Normal").GetComponent<Text>();


            //切换语言
            mAllPanelSelectlLab[mHallProxy.ListLevelBoard[i].ClassifyName].text = GameMgr.Instance.GetLanguage(mHallProxy.ListLevelBoard[i].ClassifyName);
            mAllPanelNormalLab[mHallProxy.ListLevelBoard[i].ClassifyName].text = GameMgr.Instance.GetLanguage(mHallProxy.ListLevelBoard[i].ClassifyName);




            // The tab is renamed to its category because SortItemToggle uses the toggle's object
            // name to look up the panel and labels.
            sortItemCrl.name = mHallProxy.ListLevelBoard[i].ClassifyName;

            //保存当滑动到哪个游戏
            if (mHallProxy.gameSort == mHallProxy.ListLevelBoard[i].ClassifyName)
            {
                sortItemCrl.GetComponent<Toggle>().isOn = true;
                mAllPanel[mHallProxy.ListLevelBoard[i].ClassifyName].SetActive(true);

                mAllPanelSelectlLab[mHallProxy.ListLevelBoard[i].ClassifyName].gameObject.SetActive(true);
                mAllPanelNormalLab[mHallProxy.ListLevelBoard[i].ClassifyName].gameObject.SetActive(false);
            }
            else
            {
                mAllPanel[mHallProxy.ListLevelBoard[i].ClassifyName].SetActive(false);
                mAllPanelSelectlLab[mHallProxy.ListLevelBoard[i].ClassifyName].gameObject.SetActive(false);
                mAllPanelNormalLab[mHallProxy.ListLevelBoard[i].ClassifyName].gameObject.SetActive(true);
            }


            Toggle toggle = sortItemCrl.GetComponent<Toggle>();
            // sortItemCrl is declared inside the loop, so each lambda captures its own tab.
            toggle.onValueChanged.AddListener((isOn) => { SortItemToggle(isOn, sortItemCrl); });
        }

        // If the viewport is taller than all items stacked, scrolling is disabled. Otherwise the
        // content height is set to count × cellSize.y, with no spacing or padding added. Example:
        // 5 items of 100 in a 600-high viewport disable scrolling; 8 items with cellSize.y 100
        // give a content height of 800.
        if (mHallView.SortScrollRect.GetComponent<RectTransform>().sizeDelta.y > mHallView.SortItem.GetComponent<RectTransform>().sizeDelta.y * mHallProxy.ListLevelBoard.Count)
        {
            mHallView.SortScrollRect.enabled = false;
        }
        else
        {
            float sumSizeY = mHallProxy.ListLevelBoard.Count * mHallView.SortItemPar.transform.GetComponent<GridLayoutGroup>().cellSize.y;
            mHallView.SortItemPar.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, sumSizeY);
        }

    }

    /// <summary>
    /// 排序条点击事件
    /// </summary>
    private void SortItemToggle(bool isTrue, GameObject toggle)
    {
        // The panel follows the toggle state in both directions, so a tab turning off hides its
        // panel.
        mAllPanel[toggle.gameObject.name].SetActive(isTrue);

        if (isTrue)
        {
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
            mAllPanelSelectlLab[toggle.gameObject.name].gameObject.SetActive(isTrue);
            mAllPanelNormalLab[toggle.gameObject.name].gameObject.SetActive(!isTrue);
            // Only a tab turning on updates gameSort, which SortItem reads to restore the
            // selection next time.
            mHallProxy.gameSort = toggle.gameObject.name;
        }

        else
        {
            mAllPanelNormalLab[toggle.gameObject.name].gameObject.SetActive(!isTrue);
            mAllPanelSelectlLab[toggle.gameObject.name].gameObject.SetActive(isTrue);
        }

    }

    /// <summary>
    /// 热门游戏加载
    /// </summary>
    private void HotPanel(int num)
    {

    }
    private void NoamalPanel(int num)
    {

    }

    /// <summary>
    /// Creates one game item per entry in HallMediatorAllName from "Prefab/UI/Hall/&lt;name&gt;".
    /// Each instance keeps that name, because ButtonAddClik passes the button's name to ChooseGame.
    /// </summary>
    private void AddGridViewChild()
    {
        GameObject gameItem = null;
        for (int i = 0; i < mHallProxy.HallMediatorAllName.Length; i++)
        {
            string itemPath = "Prefab/UI/Hall/" + mHallProxy.HallMediatorAllName[i];
            GameObject itemPrefab = Resources.Load<GameObject>(itemPath);
            gameItem = Object.Instantiate(itemPrefab, mHallView.SelectGameParentContent.transform);
            gameItem.name = mHallProxy.HallMediatorAllName[i];
            // The label text uses the language key formed from the item name plus "Hall".
            gameItem.transform.Find("botton/bottonStr").GetComponent<Text>().text = GameMgr.Instance.GetLanguage(mHallProxy.HallMediatorAllName[i] + "Hall");
            AllGameTf.Add(gameItem.transform);
        }
        GameTypeParent = mHallView.SelectGameParentContent.transform;
        // constraintCount is set to the item count; with a fixed column count, all items sit in a
        // single row.
        GameTypeParent.GetComponent<GridLayoutGroup>().constraintCount = mHallProxy.HallMediatorAllName.Length;
        gridLayoutGroupPadingLeft = GameTypeParent.GetComponent<GridLayoutGroup>().padding.left;
        gridLayoutGroupSizeX = GameTypeParent.GetComponent<GridLayoutGroup>().cellSize.x;
        gridLayoutGroupSpaceingX = GameTypeParent.GetComponent<GridLayoutGroup>().spacing.x;
        // x of the first child's center: half a cell plus the left padding.
        gridLayoutGroupChildOnePoxX = gridLayoutGroupSizeX / 2 + gridLayoutGroupPadingLeft;
        contentCount = AllGameTf.Count;
        // Row length is count × cell width plus the gaps between cells. Example: 3 cells of 200
        // with spacing 20 give 640, and startPositionx = 640/2 − 920 = −600.
        contentlengh = contentCount * gridLayoutGroupSizeX + (contentCount - 1) * gridLayoutGroupSpaceingX;
        startPositionx = contentlengh / 2 - 920;
        GameTypeParent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, contentlengh);

        // This sets the world position, not anchoredPosition, so the result depends on the canvas
        // scale and placement.
        GameTypeParent.GetComponent<RectTransform>().position = new Vector3(startPositionx, 0, 0);

        // The first index gets startPositionx, the last gets its negation, and the others get
        // contentlengh/2 − (first center + (cell + spacing) × i). Example with padding 0: the
        // first center is 100, so i = 1 gives 320 − 320 = 0. The last-index test uses the
        // content's total childCount. With a single item, the i == 0 branch wins. A second call
        // throws from Dictionary.Add because the keys already exist.
        for (int i = 0; i < AllGameTf.Count; i++)
        {
            if (i == 0)
            {
                TouchGameCenter.Add((GameType)i, new Vector3(startPositionx, 0, 0));
            }
            else if (i == GameTypeParent.childCount - 1)
            {
                TouchGameCenter.Add((GameType)i, new Vector3(-startPositionx, 0, 0));
            }
            else
            {
                TouchGameCenter.Add((GameType)i, new Vector3(contentlengh / 2 - (gridLayoutGroupChildOnePoxX + (gridLayoutGroupSizeX + gridLayoutGroupSpaceingX) * i), 0, 0));
            }
        }
    }

    /// <summary>
    /// 处理消息
    /// </summary>
    /// <returns>The notification interests.</returns>
    public override IList<string> ListNotificationInterests()
    {
        // Pairs of button-down and button-up names; HandleNotification has a case for each name
        // listed here.
        IList<string> list = new List<string>();
        list.Add("TRIGGER_PRESSED");
        list.Add("CHOSE_GAME_HALL");

        list.Add("ON_CHANGE_BULLET");
        list.Add("ON_CHANGE_VIEW");
        list.Add("ON_UP");
        list.Add("ON_DOWN");
        list.Add("ON_LEFT");
        list.Add("ON_RIGHT");
        list.Add("ON_JUMP");
        list.Add("ON_SQUAT");
        list.Add("CHANGE_WEAPON");


        list.Add("TRIGGER_PRESSED_UP");
        list.Add("ON_CHANGE_BULLET_UP");
        list.Add("ON_CHANGE_VIEW_UP");
        list.Add("ON_UP_UP");
        list.Add("ON_DOWN_UP");
        list.Add("ON_LEFT_UP");
        list.Add("ON_RIGHT_UP");
        list.Add("ON_JUMP_UP");
        list.Add("ON_SQUAT_UP");
        list.Add("ON_SQUAT_UP");
        list.Add("CHANGE_WEAPON_UP");



        return list;
    }


    /// <summary>
    /// 触发不同按键的方法
    /// </summary>
    /// <param name="notification"></param>
    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "TRIGGER_PRESSED":
                // Checks the view's isShow, not this mediator's field of the same name. While the
                // view is hidden, trigger presses are ignored.
                if (mHallView.isShow)
                {
                    // The first trigger press after a first launch presses the dialog's I-know
                    // button through DialogBtn, and clears mIsFirstIn so later presses reach the
                    // test text.
                    if (mIsFirstIn)
                    {
                        mIsFirstIn = false;
                        if (firstRunDialog != null)
                            firstRunDialog.DialogBtn(DialogView.IKNOWCALLBACK);
                    }
                    else
                        SetTestStr("扳机键-按下：OnTriggerPressed()");
                }
                break;
            case "CHOSE_GAME_HALL":
                // The body is cast directly to string, so any other body type throws
                // InvalidCastException.
                ChooseGame((string)notification.Body);
                break;
            case "ON_CHANGE_BULLET":
                // The remaining cases only write a description of the key event to the test
                // button, and SetTestStr shows it only while that button is active.
                SetTestStr("换子弹键-按下：OnChangeBulletDown()");
                break;
            case "ON_CHANGE_VIEW":
                SetTestStr("视野切换-按下：OnChangeViewDown()");
                break;
            case "ON_UP":
                SetTestStr("上-按下：OnUpDown()");
                break;
            case "ON_DOWN":
                SetTestStr("下-按下：OnDownDown()");
                break;
            case "ON_LEFT":
                SetTestStr("左-按下：OnLeftDown()");
                break;
            case "ON_RIGHT":
                SetTestStr("右-按下：OnRightDown()");
                break;
            case "ON_JUMP":
                SetTestStr("跳跃-按下：OnJumpDown()");
                break;
            case "ON_SQUAT":
                SetTestStr("蹲下-按下：OnSquatDown()");
                break;
            case "CHANGE_WEAPON":
                SetTestStr("切换武器-按下：OnChangeWeaponDown()");
                break;

            case "TRIGGER_PRESSED_UP":
                SetTestStr("扳机键-抬起：OnTriggerPressedUp()");
                break;
            case "ON_CHANGE_BULLET_UP":
                SetTestStr("换子弹键-抬起：OnChangeBulletUp()");
                break;
            case "ON_CHANGE_VIEW_UP":
                SetTestStr("视野切换-抬起：OnChangeViewUp()");
                break;
            case "ON_UP_UP":
                SetTestStr("上-抬起：OnUpUp()");
                break;
            case "ON_DOWN_UP":
                SetTestStr("下-抬起：OnDownUp()");
                break;
            case "ON_LEFT_UP":
                SetTestStr("左-抬起：OnLeftUp()");
                break;
            case "ON_RIGHT_UP":
                SetTestStr("右-抬起：OnRightUp()");
                break;
            case "ON_JUMP_UP":
                SetTestStr("跳跃-抬起：OnJumpUp()");
                break;
            case "ON_SQUAT_UP":
                SetTestStr("蹲--抬起：OnSquatUp()");
                break;
            case "CHANGE_WEAPON_UP":
                SetTestStr("切换武器-抬起：OnChangeWeaponUp()");
                break;
        }
    }

    /// <summary>
    /// 添加点击事件
    /// </summary>
    #region 按钮添加点击事件

    /// <summary>
    /// 添加按钮触发
    /// </summary>
    private void ButtonAddClik()
    {
        // Plays the click sound and sends EXIT_GAME to whatever handles it.
        mHallView.ExitGame.onClick.AddListener(() =>
        {
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
            Facadex.Instance.SendNotification("EXIT_GAME");
        });

        // Attaches one listener per item gathered in AllGameTf; btn is declared inside the loop,
        // so each lambda captures its own button.
        for (int i = 0; i < AllGameTf.Count; i++)
        {
            var btn = AllGameTf[i].GetComponent<Button>();

            btn.onClick.AddListener(() =>
            {
                ChooseGame(btn.name);
            });


        }

        mHallView.VibrateSwitch.onClick.AddListener(VibrateSwitch);
        mHallView.VoiceSwitch.onClick.AddListener(AudioSwitch);
        mHallView.HightFrameBtn.onClick.AddListener(HightFrameSwitch);


        mHallView.LogoBtn.onClick.AddListener(ShowAuthor);
        mHallView.TestBtn.onClick.AddListener(CloseTestBtn);
        mHallView.HelpBtn.onClick.AddListener(Help);
        mHallView.UserIntroduceBtn.onClick.AddListener(QA);

        if (mHallProxy.isOpenGame)
        {

        }
        else
        {

            mHallView.HideHelpBtnBtn.onClick.AddListener(Help);
            mHallView.HideIntroduceBtnBtn.onClick.AddListener(QA);
            mHallView.HideStartGameBtn.onClick.AddListener(StartGame);
            mHallView.HideGuildBtn.onClick.AddListener(Guild);
        }
        // The update panel buttons are wired in every case, independent of the branch above.
        mHallView.CloseUpdatePanel.onClick.AddListener(CloseUpdatePanel);
        mHallView.ShowUpdatePanelBtn.onClick.AddListener(OpenUpdatePanel);
    }

    /// <summary>
    /// 关闭更新面板
    /// </summary>
    private void CloseUpdatePanel()
    {
        // The panel is always hidden. The proxy flags and stored values change only for the
        // PlayerPrefs keys that already exist.
        mHallView.GameUpdatePanel.SetActive(false);

        if (PlayerPrefs.HasKey("UPDATESHOW"))
        {
            mHallProxy.isOpenUpdate = false;
            // Stores the current value from the external connection and clears the proxy flag so
            // the panel does not reopen automatically; PlayerPrefs.Save is not called here.
            PlayerPrefs.SetInt("UPDATESHOW", ExternalConnectionScripts.Instance.GetUpdateGameShowNet());
        }
        if (PlayerPrefs.HasKey("UPDATENEWGAME"))
        {
            mHallProxy.isOpenNewGame = false;
            PlayerPrefs.SetInt("UPDATENEWGAME", ExternalConnectionScripts.Instance.GetNewGameShowNet());
        }

    }

    /// <summary>
    /// 打开更新面板
    /// </summary>
    private void OpenUpdatePanel()
    {
        // The text is filled before the panel is activated, so the panel never appears with stale
        // text.
        mHallView.UpdateStr.text = ExternalConnectionScripts.Instance.GetNewGameString();
        mHallView.GameUpdatePanel.SetActive(true);
    }



    /// <summary>
    /// Listeners for the reduced hall, including the video close button and the back button that
    /// returns to the Login scene.
    /// </summary>
    private void ButtonAddClikIos()
    {
        mHallView.HideHelpBtnBtn.onClick.AddListener(Help);
        mHallView.HideIntroduceBtnBtn.onClick.AddListener(QA);
        mHallView.HideStartGameBtn.onClick.AddListener(StartGame);
        mHallView.HideGuildBtn.onClick.AddListener(Guild);
        mHallView.VideoClose.onClick.AddListener(GuildClose);

        mHallView.BackBlueBtn.onClick.AddListener(BackBlue);
    }

    private void BackBlue()
    {
        // The external connection is told to quit and its view and game flags are cleared before
        // the Login scene is loaded.
        ExternalConnectionScripts.Instance.BackBlueQuit();
        ExternalConnectionScripts.Instance.SetIsOpenViewBlue(false);
        ExternalConnectionScripts.Instance.SetIsGame(false);
        SceneMgr.Instance.ChangeScene("Login");
    }

    private void StartGame()
    {
        Debug.Log("StartGame");
        // This button always selects AgentTask and opens the SCP view.
        mHallProxy.gameType = GameType.AgentTask;
        EnterSCP();
    }

    private void GuildClose()
    {
        // Reverses Guild: pauses and rewinds the clip to time 0, stops the progress bar, hides the
        // close button, restores the back button and switches back to the hall music.
        if (!isOpenGuild)
            return;
        isOpenGuild = false;
        isShow = false;
        mHallView.VPlayer.Pause();
        mHallView.VPlayer.time = 0;
        mHallView.VideoPlane.GetComponent<RawImage>().enabled = false;
        mHallView.VideoClose.gameObject.SetActive(false);
        mHallView.BackBlueBtn.gameObject.SetActive(true);
        mHallView.VideoProgressBarPar.gameObject.SetActive(false);
        mHallView.VideoProgressBar.gameObject.SetActive(false);
        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("BG_HALL"), true);
    }
    private void Guild()
    {
        // Starts the looping video with its own music, hides the back button, schedules the close
        // button to appear after two seconds, and starts the progress timer.
        if (isOpenGuild)
            return;
        isOpenGuild = true;
        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("AGENTTASK_BG"), true);
        mHallView.VideoPlane.GetComponent<RawImage>().enabled = true;
        mHallView.BackBlueBtn.gameObject.SetActive(false);
        mHallView.VPlayer.Play();
        mHallView.VPlayer.isLooping = true;
        mHallView.VideoProgressBarPar.gameObject.SetActive(true);
        mHallView.VideoProgressBar.gameObject.SetActive(true);
        GameMgr.Instance.SetGameCoroutine(ShowVideoClose());
        ShowVideo();
        return;
    }

    /// <summary>
    /// Same playback steps as Guild, taking the player as a VideoPlayer callback argument, without
    /// the music change, guard flag or progress timer.
    /// </summary>
    void Prepared(VideoPlayer player)
    {
        player.Play();
        mHallView.VPlayer.isLooping = true;
        mHallView.VideoProgressBarPar.gameObject.SetActive(true);
        mHallView.VideoProgressBar.gameObject.SetActive(true);
        GameMgr.Instance.SetGameCoroutine(ShowVideoClose());
    }
    /// <summary>
    /// Runs on GameMgr's coroutine host and reveals the close button after a two-second delay.
    /// </summary>
    IEnumerator ShowVideoClose()
    {
        yield return new WaitForSeconds(2);
        mHallView.VideoClose.gameObject.SetActive(true);
    }
    private void ShowVideo()
    {
        // The bar runs for four clip lengths; a 15-second clip gives a 60-second bar. clip.length
        // is a double, so it is cast to float.
        allTime = (float)mHallView.VPlayer.clip.length * 4;
        rTime = 0;
        isShow = true;
    }
    public override void Update()
    {
        base.Update();
        // Each frame adds deltaTime and sets fillAmount to rTime/allTime, so 30 s into a 60 s run
        // shows 0.5. Once rTime passes allTime, the player is stopped and the bar stops advancing.
        if (isShow)
        {
            if (rTime <= allTime)
            {
                rTime += Time.deltaTime;
                mHallView.VideoProgressBar.fillAmount = rTime / allTime;
            }
            else
            {
                isShow = false;
                mHallView.VPlayer.Stop();
            }
        }
    }
    /// <summary>
    /// 震动开关
    /// </summary>
    private void VibrateSwitch()
    {
        // Inverts the stored vibrate state, shows an open or closed message and retints the
        // button.
        bool vibrate = !FxAudioSystem.Instance.VibrateSwitch;

        FxAudioSystem.Instance.VibrateSwitch = vibrate;
        UIManager.Instance.AddFlyMsg((vibrate ? GameMgr.Instance.GetLanguage("openStr") : GameMgr.Instance.GetLanguage("closeStr")) + GameMgr.Instance.GetLanguage("vibrateStr"));
        mHallView.VibrateSwitch.GetComponent<Image>().color = vibrate ? new Color(1, 1, 1, 1) : new Color(0.5f, 0.5f, 0.5f, 1);

    }

    /// <summary>
    /// 声音开关
    /// </summary>
    private void AudioSwitch()
    {
        // Inverts the stored voice state, shows an open or closed message and retints the button.
        bool audio = !FxAudioSystem.Instance.VoiceSwitch;
        FxAudioSystem.Instance.VoiceSwitch = audio;
        UIManager.Instance.AddFlyMsg((audio ? GameMgr.Instance.GetLanguage("openStr") : GameMgr.Instance.GetLanguage("closeStr")) + GameMgr.Instance.GetLanguage("voiceStr"));
        mHallView.VoiceSwitch.GetComponent<Image>().color = audio ? new Color(1, 1, 1, 1) : new Color(0.5f, 0.5f, 0.5f, 1);
    }

    /// <summary>
    /// 高帧率开关
    /// </summary>
    private void HightFrameSwitch()
    {
        // The new value is written to the proxy and then saved through SavePlayerPrefs under the
        // key "HIGHT_FARME_SWITCH" before the message and tint are updated.
        bool frame = !mHallProxy.HightFrameSwitch;
        mHallProxy.HightFrameSwitch = frame;

        mHallProxy.SavePlayerPrefs("HIGHT_FARME_SWITCH");
        UIManager.Instance.AddFlyMsg((frame ? GameMgr.Instance.GetLanguage("openStr") : GameMgr.Instance.GetLanguage("closeStr")) + GameMgr.Instance.GetLanguage("hightFrameStr"));

        mHallView.HightFrameBtn.GetComponent<Image>().color = frame ? new Color(1, 1, 1, 1) : new Color(0.5f, 0.5f, 0.5f, 1);
    }

    /// <summary>
    /// 帮助
    /// </summary>
    private void Help()
    {
        // Disables triggering while the help dialog is open; its close callback sets canTrigger
        // back to true. The VO is assigned only when ShowUI returns a DialogView.
        var dv = UIManager.Instance.ShowUI(UIViewID.DIALOG_WINDOW) as DialogView;
        var vo = new DialogVO
        {
            title = GameMgr.Instance.GetLanguage("helpTitle"),
            content = GameMgr.Instance.GetLanguage("helpContent"),
            dialogType = DialogVO.DialogType.HELP,
            dialogGameType = DialogVO.DialogGameType.Help,
            closeCallBack = () =>
            {
                Debug.Log("close call back!!");
                ExternalConnectionScripts.Instance.canTrigger = true;
            }
        };

        if (dv != null)
        {
            dv.VO = vo;
        }
        ExternalConnectionScripts.Instance.canTrigger = false;
    }

    /// <summary>
    /// Q&A
    /// </summary>
    private void QA()
    {
        // Opens a language-specific help page for the CH and EN language values only; any other
        // language does nothing.
        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
        {
            Application.OpenURL("https://help.example/files/game/zh/index.html");
        }
        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
        {
            Application.OpenURL("https://help.example/files/game/en/index.html");
        }

    }
  
    /// <summary>
    /// 选择游戏
    /// </summary>
    /// <param name="chooseTfName"></param>
    private void ChooseGame(string chooseTfName, bool playAnim = true)
    {
       
        // Maps the item name to a GameType. An unknown name only logs a message and leaves
        // gameType unchanged, so the routing below uses the previously selected game.
        switch (chooseTfName)
        {
            case "PlaneFighting":
                mHallProxy.gameType = GameType.PlaneFighting;
                break;
            case "UltimateFrisbee":
                mHallProxy.gameType = GameType.UltimateFrisbee;
                break;
            case "QiangTanDengLu":
                mHallProxy.gameType = GameType.QiangTanDengLu;
                break;
            case "PlayBottle":
                mHallProxy.gameType = GameType.PlayBottle;
                break;
            case "ShootBalloon":
                mHallProxy.gameType = GameType.ShootBalloon;
                break;
            case "Basketball":
                mHallProxy.gameType = GameType.Basketball;
                break;
            case "MoleAttack":
                mHallProxy.gameType = GameType.MoleAttack;
                break;
            case "TurnBlock":
                mHallProxy.gameType = GameType.TurnBlock;
                break;
            case "FruitShoot":
                mHallProxy.gameType = GameType.FruitShoot;
                break;
            case "ShootPractice":
                mHallProxy.gameType = GameType.ShootPractice;
                break;
            case "ShootMushroom":
                mHallProxy.gameType = GameType.ShootMushroom;
                break;
            case "CatchZoon":
                mHallProxy.gameType = GameType.CatchZoon;
                break;
            case "SpaceShooter":
                mHallProxy.gameType = GameType.SpaceShooter;
                break;
            case "StickPin":
                mHallProxy.gameType = GameType.StickPin;
                break;
            case "RingToss":
                mHallProxy.gameType = GameType.RingToss;
                break;
            case "DoubleGold":
                mHallProxy.gameType = GameType.DoubleGold;
                break;
            case "GolfPlay":
                mHallProxy.gameType = GameType.GolfPlay;
                break;
            case "CastleBattle":
                mHallProxy.gameType = GameType.CastleBattle;
                break;
            case "SkiingAdventure":
                mHallProxy.gameType = GameType.SkiingAdventure;
                break;
            case "PlayDart":
                mHallProxy.gameType = GameType.PlayDart;
                break;
            case "MemoryRoom":
                mHallProxy.gameType = GameType.MemoryRoom;
                break;
            case "JumpBird":
                mHallProxy.gameType = GameType.JumpBird;
                break;
            case "AgentTask":
                mHallProxy.gameType = GameType.AgentTask;
                break;
            case "OutOfMaze":
                mHallProxy.gameType = GameType.OutOfMaze;
                break;
            case "PolarVehicle":
                mHallProxy.gameType = GameType.PolarVehicle;
                break;
            case "DangerousAmbush":
                mHallProxy.gameType = GameType.DangerousAmbush;
                break;
            case "ZombieEncircling":
                mHallProxy.gameType = GameType.ZombieEncircling;
                break;
            case "HuntingTitan":
                mHallProxy.gameType = GameType.HuntingTitan;
                break;
            case "CityHunter":
                mHallProxy.gameType = GameType.CityHunter;
                break;
            case "IslandHunting":
                mHallProxy.gameType = GameType.IslandHunting;
                break;
            case "GunBattle":
                mHallProxy.gameType = GameType.GunBattle;
                break;
            case "ColosseumKing":
                mHallProxy.gameType = GameType.ColosseumKing;
                break;
            case "KillOrcs":
                mHallProxy.gameType = GameType.KillOrcs;
                break;
            case "PrisonBreak":
                mHallProxy.gameType = GameType.PrisonBreak;
                break;
            case "AerialVehicle":
                mHallProxy.gameType = GameType.AerialVehicle;
                break;
            case "ColorMatching":
                mHallProxy.gameType = GameType.ColorMatching;
                break;
            case "BearRun":
                mHallProxy.gameType = GameType.BearRun;
                break;
            case "DoArithmetic":
                mHallProxy.gameType = GameType.DoArithmetic;
                break;
            case "ColorMaster":
                mHallProxy.gameType = GameType.ColorMaster;
                break;
            case "RememberWord":
                mHallProxy.gameType = GameType.RememberWord;
                break;
            case "ChristmasGift":
                mHallProxy.gameType = GameType.ChristmasGift;
                break;
            case "IdiomEliminate":
                mHallProxy.gameType = GameType.IdiomEliminate;
                break;
            case "TankBattle":
                mHallProxy.gameType = GameType.TankBattle;
                break;
            case "OceanFishing":
                mHallProxy.gameType = GameType.OceanFishing;
                break;
            case "GuessRiddle":
                mHallProxy.gameType = GameType.GuessRiddle;
                break;
            case "InfernalAffairs":
                mHallProxy.gameType = GameType.InfernalAffairs;
                break;
            default:
                Debug.Log("该游戏不存在！");
                break;
        }

        // Routing: GunBattle opens the network SCP view. ColorMatching, OceanFishing and
        // InfernalAffairs load their scene directly. ColorMaster opens the CGM view. Every other
        // game opens the SCP view.
        if (mHallProxy.gameType != GameType.GunBattle)
        {
            if (mHallProxy.gameType == GameType.ColorMatching ||
				mHallProxy.gameType == GameType.OceanFishing ||
                mHallProxy.gameType == GameType.InfernalAffairs)
            {
                GameMgr.Instance.StartCoroutine(StartGameWithoutLevel());
            }
            else if (mHallProxy.gameType == GameType.ColorMaster)
            {
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
                UIManager.Instance.HideUI(UIViewID.HALL_VIEW);
                UIManager.Instance.ShowUI(UIViewID.CGM_VIEW);
            }
            else
            {
                EnterSCP();
            }
        }
        else
        {
            EnterNetSCP();
        }
    }


   


    /// <summary>
    /// 打开挑战关卡模式界面
    /// </summary>
    private void EnterSCP()
    {
        // Plays the click sound, hides the hall and shows the SCP view, in that order.
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        UIManager.Instance.HideUI(UIViewID.HALL_VIEW);
        UIManager.Instance.ShowUI(UIViewID.SCP_VIEW);
    }

    /// <summary>
    /// 打开挑战关卡模式界面
    /// </summary>
    private void EnterNetSCP()
    {
        // Same steps as EnterSCP, but shows the network variant of the view.
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        UIManager.Instance.HideUI(UIViewID.HALL_VIEW);
        UIManager.Instance.ShowUI(UIViewID.NET_SCP_VIEW);
    }

    /// <summary>
    /// 关闭测试面板按钮
    /// </summary>
    private void CloseTestBtn()
    {
        mHallView.TestBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// 设置测试按钮文本
    /// </summary>
    public void SetTestStr(string str)
    {
        // Text is written only while the test button is active, so events arriving while it is
        // hidden are dropped rather than queued.
        if (mHallView.TestBtn.IsActive())
        {
            mHallView.TestBtnStr.text = str;
        }
    }

    /// <summary>
    /// 显示作者信息
    /// </summary>
    public void ShowAuthor()
    {
        // The first click opens a five-second window that CheckShowAuthorTimeOut closes by
        // resetting the count. Reaching 20 clicks in that window toggles the test button, and
        // reaching 25 shows the about dialog. Clicks after the window start a new count from zero.
        if (!isShowAuthor)
        {
            isShowAuthor = true;
            GameMgr.Instance.StartCoroutine(CheckShowAuthorTimeOut());
        }
        clikNum++;
        if (clikNum == 20)
        {
            if (mHallView.TestBtn.IsActive())
            {
                mHallView.TestBtn.gameObject.SetActive(false);
            }
            else
            {
                mHallView.TestBtn.gameObject.SetActive(true);
            }
        }
        if (clikNum == 25)
        {
            var dv = UIManager.Instance.ShowUI(UIViewID.DIALOG_WINDOW) as DialogView;
            var vo = new DialogVO
            {
                title = "关于作者",
                content = "此游戏由:\n\nExample Technology Co Ltd\tAR/VR研发部进行研发!",
                dialogType = DialogVO.DialogType.CONFIRM,
                confirmBtnStr = "更多信息",
                cancelBtnStr = "关闭窗口"
            };
            dv.VO = vo;
        }
    }

    IEnumerator CheckShowAuthorTimeOut()
    {
        // After five seconds, the click count and window flag are reset, whatever count was
        // reached.
        yield return new WaitForSeconds(5);
        clikNum = 0;
        isShowAuthor = false;
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    private IEnumerator StartGameWithoutLevel()
    {
        // Repeated calls return at once, so rapid clicks cannot queue several scene loads.
        if (_inStartGame)
        {
            yield break;
        }
        _inStartGame = true;

        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_STARTGAMEBTN"));
        // Waits half a second after the start sound before changing scene.
        yield return new WaitForSeconds(0.5f);

        // Only the three games routed here by ChooseGame have a scene; any other gameType loads
        // nothing but still leaves _inStartGame set.
        switch (mHallProxy.gameType)
        {
            case GameType.ColorMatching:
                SceneMgr.Instance.ChangeScene("Battle_ColorMatching");
                break;
            case GameType.OceanFishing:
                SceneMgr.Instance.ChangeScene("Battle_OceanFishing");
                break;
            case GameType.InfernalAffairs:
                SceneMgr.Instance.ChangeScene("Battle_InfernalAffairs");
                break;
        }
    }

#endregion
}
