/*
 * Loads and sets up the networked room screen. OnRegister caches the prefab path's asset, and
 * OnInit, once base.OnInit has run, looks up the return buttons of the four room sub-panels and
 * fills in a localized banner that it slides into place. It then creates a NetSCPMediator with
 * this view and registers it with Facadex. The buttons and the two root objects are exposed
 * through properties for code outside the view.
 */
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class NetSCPView : UIView
{
    private Button createRoomLeaveBtn;//The new room interface returns to the lobby button
    private Button selectMapBackBtn;//Select the map interface return button
    private Button createRoomSetLeaveBtn;//Create a room set interface return button
    private Button choseRankLeaveBtn;
    private GameObject mSortItem;
    private GameObject mSortItemPar;
    private Text mGameLocalNetworkStr;
    /// <summary>
    /// The setter only swaps the stored reference, so listeners attached to the old button stay on
    /// it.
    /// </summary>
    public Button CreateRoomLeaveBtn
    {
        get
        {
            return createRoomLeaveBtn;
        }
        set
        {
            createRoomLeaveBtn = value;
        }
    }
    public Button SelectMapBackBtn
    {
        get
        {
            return selectMapBackBtn;
        }
        set
        {
            selectMapBackBtn = value;
        }
    }

    public Button CreateRoomSetLeaveBtn
    {
        get
        {
            return createRoomSetLeaveBtn;
        }

        set
        {
            createRoomSetLeaveBtn = value;
        }
    }

    public Button ChoseRankLeaveBtn
    {
        get
        {
            return choseRankLeaveBtn;
        }

        set
        {
            choseRankLeaveBtn = value;
        }
    }

    private GameObject mScpView;
    public GameObject ScpView { get { return mScpView; } }
    private GameObject mScpViewRoom;
    public GameObject ScpViewRoom { get { return mScpViewRoom; } }

    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        // Resources.Load returns null if no prefab exists at this path.
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Hall/NetSCP/NetSCPView");
    }

    public override void OnInit()
    {
        base.OnInit();
        // Each path must match the prefab hierarchy: if Find returns null, GetComponent throws a
        // NullReferenceException.
        createRoomLeaveBtn = viewRoot.transform.Find("RoomScp/CreateRoom/LeaveRoomBtn").GetComponent<Button>();
        selectMapBackBtn = viewRoot.transform.Find("RoomScp/SelectMap/UpBg/BackButton").GetComponent<Button>();
        createRoomSetLeaveBtn = viewRoot.transform.Find("RoomScp/CreateRoomSet/LeaveRoomBtn").GetComponent<Button>();
        choseRankLeaveBtn =viewRoot.transform.Find("RoomScp/ChoseRank/LeaveRoomBtn").GetComponent<Button>();
        mGameLocalNetworkStr = viewRoot.transform.Find("Background/LocalNetwork").GetComponent<Text>();
        mGameLocalNetworkStr.text = GameMgr.Instance.GetLanguage("NetGameLocalNetwork");
        // Tweens the banner's local Y to 458 over 0.8 seconds, starting from wherever the prefab
        // places it.
        mGameLocalNetworkStr.transform.DOLocalMoveY(458f, 0.8f);
        mScpView = viewRoot.gameObject;
        // RoomScp is the parent of the CreateRoom, SelectMap, CreateRoomSet and ChoseRank panels
        // searched above.
        mScpViewRoom = viewRoot.transform.Find("RoomScp").gameObject;
        //创建NetSCPViewMeditor
        ThisMediator = new NetSCPMediator("NET_SCP_MEDIATOR", this);
        Facadex.Instance.RegisterMediator(ThisMediator);

        

    }
}
