/*
 * A singleton registry and lifecycle driver for UI views, split into normal views and dialog views
 * keyed by UIViewID. A view is registered either with an instance or by ID alone; in the second
 * case ShowUI asks GameMgr.RegisterUI for an instance on first show. ShowUI then runs OnRegister,
 * OnInit and OnShow as needed, while HideUI, DestroyUI and RemoveUI take a view down in stages.
 * Open dialogs are listed in _isShowPopUiArray, so the shared mask is on while any of them is
 * open. Fly messages are queued and played one at a time by a coroutine hosted on GameMgr.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
// ReSharper disable ForCanBeConvertedToForeach

public class UIManager
{
    /// <summary>
    /// 常驻视图列表
    /// </summary>
    private readonly Dictionary<UIViewID, UIView> _normalViewDic;

    /// <summary>
    /// 弹窗列表
    /// </summary>
    private readonly Dictionary<UIViewID, UIView> _popViewDic;
    /// <summary>
    /// 常驻视图ViewID列表(仅ArCameraUI)
    /// </summary>
    private List<UIViewID> _normalViewList;

    /// <summary>
    /// 常驻视图ViewID列表(仅UICameraUI)
    /// </summary>
    private List<UIViewID> _popViewList;

    /// <summary>
    /// 记录哪些弹窗打开中 如果为空则关闭遮罩 如果不为空 遮罩就打开
    /// </summary>
    private readonly List<UIViewID> _isShowPopUiArray;

    /// <summary>
    /// OverlayUI
    /// </summary>
    private readonly Transform overlayUi;

    /// <summary>
    /// 弹窗根节点
    /// </summary>
    private readonly Transform _popUpRoot;

    /// <summary>
    /// 遮罩部件
    /// </summary>
    private readonly GameObject _mask;

    /// <summary>
    /// 网络等待图标部件
    /// </summary>
    private readonly GameObject _waitIcon;

    /// <summary>
    /// 飘屏文字部件
    /// </summary>
    private readonly Text _flyMsgContentText;

    /// <summary>
    /// 飘屏父节点部件
    /// </summary>
    private readonly Transform _flyMsgTf;

    /// <summary>
    /// 飘屏文字队列
    /// </summary>
    private readonly Queue<string> _flyMsgArray = new Queue<string>();

    /// <summary>
    /// 是否在显示飘屏
    /// </summary>
    private bool _isInShowFlyMsg;

    /// <summary>
    /// 飘屏路线
    /// </summary>
    private readonly Vector3[] _flyRoot = new Vector3[4];

    /// <summary>
    /// 虚拟3D场景UI节点
    /// </summary>
    private readonly UINode arCameraUi = new UINode();

    /// <summary>
    /// 虚拟3D场景UI节点
    /// </summary>
    private readonly UINode uiCameraUi = new UINode();

    /// <summary>
    /// 真3D场景UI节点
    /// </summary>
    private readonly UINode cameraSpaceworldUi = new UINode();

    /// <summary>
    /// Camera references are looked up once in the constructor from GameMgr's direct children and
    /// exposed read-only below.
    /// </summary>
    private readonly Camera ArCamera;

    private readonly Camera mArPlayerCamera;

    private readonly Camera miniMapCamera;

    private readonly Camera UiCamera;

    private static UIManager _instance = null;

    public static UIManager Instance
    {
        // The first access builds the manager and, with it, every scene lookup the constructor
        // performs.
        get { return _instance ?? (_instance = new UIManager()); }
    }

    public Camera ARCamera
    {
        get { return ArCamera; }
    }

    public Camera ARPlayerCamera
    {
        get { return mArPlayerCamera; }
    }

    public Camera MiniMapCamera
    {
        get { return miniMapCamera; }
    }

    public Camera UICamera
    {
        get { return UiCamera; }
    }

    public UINode ARCameraUI
    {
        get { return arCameraUi; }
    }

    public UINode UICameraUI
    {
        get { return uiCameraUi; }
    }

    public UINode CameraSpaceworldUi
    {
        get { return cameraSpaceworldUi; }
    }

    public Transform OverlayUI
    {
        get { return overlayUi; }
    }

    public Transform PopUpRoot
    {
        get { return _popUpRoot; }
    }

    /// <summary>
    /// Finds every node and camera by path under GameMgr's 2DRoot, 3DRoot and direct children, so
    /// those objects must exist before Instance is first read.
    /// </summary>
    private UIManager()
    {
        _instance = this;
        Transform _2DRoot, _3DRoot;
        _2DRoot = GameMgr.Instance.transform.Find("2DRoot");
        _3DRoot = GameMgr.Instance.transform.Find("3DRoot");
        //真3D场景
        cameraSpaceworldUi.UIRoot = _3DRoot.Find("CameraUI/UIRoot");
        arCameraUi.UIRoot = _2DRoot.Find("ARCameraUI/UIRoot");
        uiCameraUi.UIRoot = _2DRoot.Find("UICameraUI/UIRoot");
        overlayUi = _2DRoot.Find("OverlayUI");
        _flyMsgTf = overlayUi.Find("FlyMsg");
        // FlyMsg is switched on here, but InitUI at the end of the constructor switches it off
        // again until a message arrives; DialogRoot stays active.
        _flyMsgTf.gameObject.SetActive(true);
        _flyMsgContentText = overlayUi.Find("FlyMsg/MsgContent").GetComponent<Text>();
        _popUpRoot = overlayUi.Find("DialogRoot");
        _popUpRoot.gameObject.SetActive(true);
        _mask = _popUpRoot.Find("Mask").gameObject;
        ArCamera = GameMgr.Instance.transform.Find("ARCamera").GetComponent<Camera>();
        mArPlayerCamera = GameMgr.Instance.transform.Find("PlayerCamera").GetComponent<Camera>();
        UiCamera = GameMgr.Instance.transform.Find("UICamera").GetComponent<Camera>();
        miniMapCamera = GameMgr.Instance.transform.Find("MiniMapCamera").GetComponent<Camera>();
        //初始化飘屏路线
        _flyRoot[0] = new Vector3(-116, -3, 0);
        _flyRoot[1] = new Vector3(-116, -500, 0);
        _flyRoot[2] = new Vector3(-116, -300, 0);
        _flyRoot[3] = new Vector3(-116, -600, 0);
        _normalViewDic = new Dictionary<UIViewID, UIView>();
        _popViewDic = new Dictionary<UIViewID, UIView>();
        _isShowPopUiArray = new List<UIViewID>();
        InitUI();
    }

    /// <summary>
    /// 初始化(清空所有View)
    /// </summary>
    public void InitUI()
    {
        // Destroys every instantiated view but keeps all dictionary entries and each view's
        // viewRootCache, so any ID can be shown again later. Its flags are reset, so ShowUI will
        // register and initialise it again.
        foreach (KeyValuePair<UIViewID, UIView> _item in _normalViewDic)
        {
            if (_item.Value == null) continue;
            UIView _nowView = _item.Value;
            _nowView.isRegister = false;
            _nowView.isInit = false;
            _nowView.isShow = false;
            _nowView.OnDestroy();
            if (_nowView.viewRoot != null)
            {
                UnityEngine.Object.Destroy(_nowView.viewRoot);
            }
            _nowView.viewRoot = null;
        }
        foreach (KeyValuePair<UIViewID, UIView> _item in _popViewDic)
        {
            if (_item.Value == null) continue;
            UIView _nowView = _item.Value;
            _nowView.isRegister = false;
            _nowView.isInit = false;
            _nowView.isShow = false;
            _nowView.OnDestroy();
            if (_nowView.viewRoot != null)
            {
                UnityEngine.Object.Destroy(_nowView.viewRoot);
            }
            _nowView.viewRoot = null;
        }
        // Clearing the open-dialog list and hiding the mask matches the state where no dialog is
        // shown.
        lock (_isShowPopUiArray)
        {
            _isShowPopUiArray.Clear();
        }
        if (_mask != null)
        {
            _mask.SetActive(false);
        }
        if (_flyMsgTf != null)
        {
            _flyMsgTf.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 注册UI
    /// </summary>
    /// <param name="viewID">ID</param>
    /// <param name="uiView">UIView</param>
    /// <param name="Viewtype">视图类型以确定Mask开关</param>
    /// <param name="type">视图UI组类型</param>
    public void RegisterUI(UIViewID viewID, UIView uiView, UIViewType Viewtype, UIType type)
    {
        // A null view is rejected with an error. A duplicate ID keeps the first registration and
        // does not call OnRegister again. Any other UIViewType registers nothing. Every lookup
        // checks the normal dictionary first, so an ID registered in both dictionaries reaches
        // only its normal entry.
        if (uiView != null)
        {
            switch (Viewtype)
            {
                case UIViewType.NormalUI:
                    if (!_normalViewDic.ContainsKey(viewID))
                    {
                        _normalViewDic.Add(viewID, uiView);
                        uiView.OnRegister(Viewtype, type);
                    }
                    else
                    {
                        Debug.LogError("该视图已注册,无需重复注册");
                    }
                    break;
                case UIViewType.DialogUI:
                    if (!_popViewDic.ContainsKey(viewID))
                    {
                        _popViewDic.Add(viewID, uiView);
                        uiView.OnRegister(Viewtype, type);
                    }
                    else
                    {
                        Debug.LogError("该视图已注册,无需重复注册");
                    }
                    break;
            }
        }
        else
        {
            Debug.LogError("注册失败,视图为空");
        }
    }

    /// <summary>
    /// 只注册ViewID
    /// </summary>
    /// <param name="viewID">ID</param>
    /// <param name="Viewtype">视图类型以确定Mask开关</param>
    /// <param name="type">视图UI组类型</param>
    public void RegisterUIViewID(UIViewID viewID, UIViewType Viewtype, UIType type)
    {
        // Stores a null placeholder, so ShowUI creates the view through GameMgr.RegisterUI on
        // first show. Duplicates are only logged, not treated as errors.
        switch (Viewtype)
        {
            case UIViewType.NormalUI:
                if (!_normalViewDic.ContainsKey(viewID))
                {
                    _normalViewDic.Add(viewID, null);
                }
                else
                {
                    Debug.Log("该视图已注册,无需重复注册");
                }
                break;
            case UIViewType.DialogUI:
                if (!_popViewDic.ContainsKey(viewID))
                {
                    _popViewDic.Add(viewID, null);
                }
                else
                {
                    Debug.Log("该视图已注册,无需重复注册");
                }
                break;
        }
    }

    /// <summary>
    /// 只注册ViewID
    /// </summary>
    /// <param name="viewID">ID</param>
    /// <param name="uiView">UIView</param>
    /// <param name="Viewtype">视图类型以确定Mask开关</param>
    /// <param name="type">视图UI组类型</param>
    public void RegisterUIViewID(UIViewID viewID,UIView uiView, UIViewType Viewtype, UIType type)
    {
        // Like the ID-only overload, this stores null rather than uiView. uiView therefore only
        // receives OnRegister and is not the instance ShowUI later builds. uiView must be non-null
        // whenever the ID is new.
        switch (Viewtype)
        {
            case UIViewType.NormalUI:
                if (!_normalViewDic.ContainsKey(viewID))
                {
                    _normalViewDic.Add(viewID, null);
                    uiView.OnRegister(Viewtype, type);
                }
                else
                {
                    Debug.Log("该视图已注册,无需重复注册");
                }
                break;
            case UIViewType.DialogUI:
                if (!_popViewDic.ContainsKey(viewID))
                {
                    _popViewDic.Add(viewID, null);
                    uiView.OnRegister(Viewtype, type);
                }
                else
                {
                    Debug.Log("该视图已注册,无需重复注册");
                }
                break;
        }
    }

    /// <summary>
    /// 卸载UI(ViewID保留在视图列表里)
    /// </summary>
    public void DestroyUI(UIViewID viewID)
    {
        // Unloads the instance but keeps the ID with a null value, so a later ShowUI builds a
        // fresh one. An ID already holding null is skipped silently.
        if (_normalViewDic.ContainsKey(viewID))
        {
            if (_normalViewDic[viewID] != null)
            {
                UIView _nowView = _normalViewDic[viewID];
                _nowView.OnDestroy();
                _normalViewDic[viewID] = null;
                GameMgr.Instance.DestoryUI(viewID);
            }
        }
        else if (_popViewDic.ContainsKey(viewID))
        {
            if (_popViewDic[viewID] != null)
            {
                UIView _nowView = _popViewDic[viewID];
                _nowView.OnDestroy();
                _popViewDic[viewID] = null;
                // Leaving the open list turns the mask off once no other dialog remains open.
                lock (_isShowPopUiArray)
                {
                    _isShowPopUiArray.Remove(viewID);
                }
                if (_isShowPopUiArray.Count == 0)
                {
                    _mask.SetActive(false);
                }
                GameMgr.Instance.DestoryUI(viewID);
            }
        }
        else
        {
            Debug.LogError("无效ViewID:" + viewID);
        }
    }

    /// <summary>
    /// 移除UI(ViewID无效)
    /// </summary>
    public void RemoveUI(UIViewID viewID)
    {
        // Unlike DestroyUI, this deletes the ID itself, so later Show or Get calls for it throw
        // until it is registered again. OnRemove also clears the view's prefab reference. The
        // open-dialog list and the mask are not touched here.
        if (_normalViewDic.ContainsKey(viewID))
        {
            UIView _nowView = _normalViewDic[viewID];
            if (_nowView != null) _nowView.OnRemove();
            _normalViewDic.Remove(viewID);
            _nowView = null;
        }
        else if (_popViewDic.ContainsKey(viewID))
        {
            UIView _nowView = _popViewDic[viewID];
            if (_nowView != null) _nowView.OnRemove();
            _popViewDic.Remove(viewID);
            _nowView = null;
        }
        else
        {
            Debug.LogError("无效ViewID:" + viewID);
        }
    }

    /// <summary>
    /// 通过UI的ID获取UI的实例
    /// </summary>
    public UIView GetUiView(UIViewID viewID)
    {
        // Returns null for an ID registered without an instance or after DestroyUI. It throws
        // NullReferenceException only for an ID found in neither dictionary.
        if (_normalViewDic.ContainsKey(viewID))
        {
            return _normalViewDic[viewID];
        }
        if (_popViewDic.ContainsKey(viewID))
        {
            return _popViewDic[viewID];
        }
        throw new NullReferenceException("无效ViewID:" + viewID);
    }

    /// <summary>
    /// 增加飘屏消息
    /// </summary>
    public void AddFlyMsg(string MsgContent)
    {
        // Messages queue up, and only a call made while idle starts the coroutine. That coroutine
        // drains the whole queue, so later messages join the display already running.
        _flyMsgArray.Enqueue(MsgContent);
        if (!_isInShowFlyMsg)
        {
            _isInShowFlyMsg = true;
            GameMgr.Instance.StartCoroutine(ShowFlyMsg());
        }
    }
    /// <summary>
    /// 增加飘屏消息
    /// </summary>
    /// <param name="MsgContent">飘字内容</param>
    /// <param name="stayTime">停留时间</param>
    public void AddFlyMsg(string MsgContent,float stayTime)
    {
        // stayTime applies only when this call starts the coroutine. If a display is already
        // running, the message uses that run's timing: 1 s, or the stayTime it was started with.
        _flyMsgArray.Enqueue(MsgContent);
        if (!_isInShowFlyMsg)
        {
            _isInShowFlyMsg = true;
            GameMgr.Instance.StartCoroutine(ShowFlyMsgWithTime(stayTime));
        }
    }

    /// <summary>
    /// 显示飘屏消息(有时间限制)
    /// </summary>
    private IEnumerator ShowFlyMsgWithTime(float stayTime)
    {
        // For each message: reset to the start point, transparent, and fade to opaque white over
        // 0.25 s while dropping to point 1 in 0.15 s and then settling at point 2. It then holds
        // for stayTime and moves to point 3 over 0.15 s. Each message takes stayTime + 0.15 s, for
        // example 2.15 s when stayTime is 2.
        _flyMsgTf.gameObject.SetActive(true);
        while (_flyMsgArray.Count > 0)
        {
            _flyMsgContentText.text = _flyMsgArray.Dequeue();
            _flyMsgContentText.transform.localPosition = _flyRoot[0];
            _flyMsgContentText.color = new Color(0, 0, 0, 0);
            _flyMsgContentText.DOColor(new Color(1, 1, 1, 1), 0.25f);
            _flyMsgContentText.transform.DOLocalMove(_flyRoot[1], 0.15f).OnComplete(() =>
            {
                _flyMsgContentText.transform.DOLocalMove(_flyRoot[2], 0.15f);
            });
            yield return new WaitForSeconds(stayTime);
            _flyMsgContentText.transform.DOLocalMove(_flyRoot[3], 0.15f);
            _flyMsgContentText.DOColor(new Color(1, 1, 1, 1), 0.15f);
            yield return new WaitForSeconds(0.15f);
        }
        _flyMsgContentText.text = string.Empty;
        _flyMsgTf.gameObject.SetActive(false);
        // The flag clears only after the queue is empty, so a message added during the last 0.15 s
        // wait is still picked up by the loop.
        _isInShowFlyMsg = false;
    }
    /// <summary>
    /// 显示飘屏消息(1s)
    /// </summary>
    private IEnumerator ShowFlyMsg()
    {
        // The same animation as ShowFlyMsgWithTime with a fixed 1 s hold, so each message takes
        // 1.15 s and three queued messages take about 3.45 s.
        _flyMsgTf.gameObject.SetActive(true);
        while (_flyMsgArray.Count > 0)
        {
            _flyMsgContentText.text = _flyMsgArray.Dequeue();
            _flyMsgContentText.transform.localPosition = _flyRoot[0];
            _flyMsgContentText.color = new Color(0, 0, 0, 0);
            _flyMsgContentText.DOColor(new Color(1, 1, 1, 1), 0.25f);
            _flyMsgContentText.transform.DOLocalMove(_flyRoot[1], 0.15f).OnComplete(() => 
            {
                _flyMsgContentText.transform.DOLocalMove(_flyRoot[2], 0.15f);
            });
            yield return new WaitForSeconds(1f);
            _flyMsgContentText.transform.DOLocalMove(_flyRoot[3], 0.15f);
            _flyMsgContentText.DOColor(new Color(1, 1, 1, 1), 0.15f);
            yield return new WaitForSeconds(0.15f);
        }
        _flyMsgContentText.text = string.Empty;
        _flyMsgTf.gameObject.SetActive(false);
        _isInShowFlyMsg = false;
    }

    /// <summary>
    /// 弹出UI(仅View中所有动画全部播放完毕才执行回调)
    /// </summary>
    public UIView ShowUI(UIViewID viewID, UnityAction callBack = null)
    {
        // A normal view is created on first show if its ID was registered without an instance. It
        // is then registered, initialised and shown in that order, with each step skipped if
        // already done, and its mediator is enabled right after OnShow.
        if (_normalViewDic.ContainsKey(viewID))
        {
            if (_normalViewDic[viewID] == null)
            {
                _normalViewDic[viewID] = GameMgr.Instance.RegisterUI(viewID);
            }
            UIView _nowView = _normalViewDic[viewID];
            if (!_nowView.isRegister)
            {
                _nowView.OnRegister(_nowView.viewType,_nowView.uiType);
            }
            if (!_nowView.isInit)
            {
                _nowView.OnInit();
            }
            // isBusy blocks a show while an init, show or hide is still in progress; the view is
            // returned either way.
            if (!_nowView.isShow && !_nowView.isBusy)
            {
                _nowView.OnShow(callBack);
                _nowView.ThisMediator.OnEnable();
            }
            else
            {
                Debug.Log("View已打开:" + viewID);
            }
            return _nowView;
        }
        if (_popViewDic.ContainsKey(viewID))
        {
            if (_popViewDic[viewID] == null)
            {
                _popViewDic[viewID] = GameMgr.Instance.RegisterUI(viewID);
            }
            UIView _nowView = _popViewDic[viewID];
            if (!_nowView.isRegister)
            {
                _nowView.OnRegister(_nowView.viewType,_nowView.uiType);
            }
            if (!_nowView.isInit)
            {
                _nowView.OnInit();
            }
            if (!_nowView.isShow && !_nowView.isBusy)
            {
                // The mediator is enabled at once, while the dialog's show animation is still
                // running. The mask comes on only for the first open dialog, and the ID is
                // recorded so HideUI and DestroyUI can tell when the last one closes.
                _nowView.OnShow(callBack);
                _nowView.ThisMediator.OnEnable();
                if (_isShowPopUiArray.Count == 0)
                {
                    _mask.SetActive(true);
                }
                lock (_isShowPopUiArray)
                {
                    _isShowPopUiArray.Add(viewID);
                }
            }
            else
            {
                Debug.Log("View已打开:" + viewID);
            }
            return _nowView;
        }
        // An ID that was never registered throws here instead of returning null.
        throw new NullReferenceException("视图不存在,无法Show");
    }

    /// <summary>
    /// 关闭UI(仅View中所有动画全部播放完毕才执行回调)
    /// </summary>
    public void HideUI(UIViewID viewID, UnityAction callBack = null)
    {
        // Unknown IDs, null instances and views already hidden or busy are ignored; only the
        // normal-view branch logs this.
        if (_normalViewDic.ContainsKey(viewID))
        {
            UIView _nowView = _normalViewDic[viewID];
            if (_nowView != null && _nowView.isShow && !_nowView.isBusy)
            {
                _nowView.OnHide(callBack);
                _nowView.ThisMediator.OnDisable();
            }
            else
            {
                Debug.Log("View已关闭:" + viewID);
            }
        }
        else if (_popViewDic.ContainsKey(viewID))
        {
            UIView _nowView = _popViewDic[viewID];
            if (_nowView != null && _nowView.isShow && !_nowView.isBusy)
            {
                _nowView.OnHide(callBack);
                _nowView.ThisMediator.OnDisable();
                // The dialog leaves the open list at the start of its hide animation, so if it was
                // the last one the mask goes off immediately rather than after the animation.
                lock (_isShowPopUiArray)
                {
                    _isShowPopUiArray.Remove(viewID);
                }
                if (_isShowPopUiArray.Count == 0)
                {
                    _mask.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 针对保持打开状态的UI做资源卸载再重新加载(EffectUI,BattleChangeUI,HotUpdateUI)
    /// </summary>
    /// <param name="viewID"></param>
    public void ReloadUi(UIViewID viewID)
    {
        // Hides the view, then removes it and registers the ID alone with the same types, so the
        // next ShowUI fetches a new instance from GameMgr.RegisterUI. Removal runs OnDestroy,
        // which kills the hide tweens and cuts the animation short. A null instance stops after
        // the hide, and an unregistered ID throws from GetUiView.
        HideUI(viewID);
        UIView view = GetUiView(viewID);
        if (view == null) return;
        RemoveUI(viewID);
        RegisterUIViewID(viewID, view.viewType, view.uiType);
    }

    public void Update()
    {
        // Every frame Escape is pressed, this sends "EXIT_GAME", whatever views are open.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Facadex.Instance.SendNotification("EXIT_GAME");
        }
        // Only views with isShow set are ticked, so a dialog still playing its show animation is
        // skipped until it finishes. Views must not add or remove registrations inside these
        // calls, because a Dictionary cannot change while it is being enumerated.
        foreach (KeyValuePair<UIViewID, UIView> _item in _normalViewDic)
        {
            if (_item.Value == null) continue;
            UIView _nowView = _item.Value;
            if (!_nowView.isShow) continue;
            _nowView.Update();
            _nowView.ThisMediator.Update();
        }
        foreach (KeyValuePair<UIViewID, UIView> _item in _popViewDic)
        {
            if (_item.Value == null) continue;
            UIView _nowView = _item.Value;
            if (!_nowView.isShow) continue;
            _nowView.Update();
            _nowView.ThisMediator.Update();
        }
    }

    /// <summary>
    /// Applies the same shown-only filtering as Update and forwards to the view's FixedUpdate and
    /// its mediator's FixUpdate.
    /// </summary>
    public void FixedUpdate()
    {
        foreach (KeyValuePair<UIViewID, UIView> _item in _normalViewDic)
        {
            if (_item.Value == null) continue;
            UIView _nowView = _item.Value;
            if (!_nowView.isShow) continue;
            _nowView.FixedUpdate();
            _nowView.ThisMediator.FixUpdate();
        }
        foreach (KeyValuePair<UIViewID, UIView> _item in _popViewDic)
        {
            if (_item.Value == null) continue;
            UIView _nowView = _item.Value;
            if (!_nowView.isShow) continue;
            _nowView.FixedUpdate();
            _nowView.ThisMediator.FixUpdate();
        }
    }

    /// <summary>
    /// Applies the same shown-only filtering as Update, calling each view's LateUpdate before its
    /// mediator's.
    /// </summary>
    public void LateUpdate()
    {
        foreach (KeyValuePair<UIViewID, UIView> _item in _normalViewDic)
        {
            if (_item.Value == null) continue;
            UIView _nowView = _item.Value;
            if (!_nowView.isShow) continue;
            _nowView.LateUpdate();
            _nowView.ThisMediator.LateUpdate();
        }
        foreach (KeyValuePair<UIViewID, UIView> _item in _popViewDic)
        {
            if (_item.Value == null) continue;
            UIView _nowView = _item.Value;
            if (!_nowView.isShow) continue;
            _nowView.LateUpdate();
            _nowView.ThisMediator.LateUpdate();
        }
    }

    /// <summary>
    /// Holds the root transform that UIView.OnInit parents views of one UIType under.
    /// </summary>
    public class UINode
    {

        public Transform UIRoot;

    }
}
