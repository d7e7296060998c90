/*
 * Mediates the network SCP view. On enable it turns off two external-connection features and wires
 * the view's leave buttons; each of them stops the lobby host and returns to the hall view. It
 * registers for no notifications.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PureMVC.Interfaces;


public class NetSCPMediator : Mediatorx
{
    /// <summary>
    /// Both fields use "new" to hide same-named base members, so this class reads only its own
    /// typed copies.
    /// </summary>
    private new readonly NetSCPView _View;
    private new readonly HallProxy _hallProxy;
    public NetSCPMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        _View = obj as NetSCPView;
        _hallProxy = Facadex.Instance.RetrieveProxy(Proxys.HALL_PROXY) as HallProxy;

    }

    /// <summary>
    /// 添加游戏方法注册
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        // The list is empty, so HandleNotification is never routed anything.
        IList<string> notifyList = new List<string>();
        return notifyList;
    }

    public override void HandleNotification(INotification notification)
    {
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // This runs on every enable, and each call adds the button listeners again.
        this.InitSCPView();
        this.ButtonAddClik();
    }

    private void InitSCPView()
    {
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, false);
        ExternalConnectionScripts.Instance.BackHall(false);
    }

    public string[] SceneName = new string[]
    {
        "GunBattleScene1",
        "GunBattleScene2"
    };

    #region 按键添加
    private void ButtonAddClik()
    {
        _View.CreateRoomLeaveBtn.onClick.AddListener(LeaveBtn);
        _View.SelectMapBackBtn.onClick.AddListener(SelectMapBack);
        _View.CreateRoomSetLeaveBtn.onClick.AddListener(LeaveBtn);
        // Three different leave buttons share one handler, so leaving behaves the same from any
        // panel of this view.
        _View.ChoseRankLeaveBtn.onClick.AddListener(LeaveBtn);

    }
    #endregion

    private void SelectMapBack()
    {
    }

    /// <summary>
    /// 离开按钮
    /// </summary>
    private void LeaveBtn()
    {
       // The lobby host is stopped before this view is destroyed and the hall view shown, and a
       // click sound is played in between.
       Prototype.NetworkLobby.ScpLobbyManager.s_Singleton.MyStopHost();
       _inStartGame = false;
       FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
       UIManager.Instance.DestroyUI(UIViewID.NET_SCP_VIEW);
       UIManager.Instance.ShowUI(UIViewID.HALL_VIEW);
    }

    private bool _inStartGame;

    public override void OnRemove()
    {
        base.OnRemove();
       UnityEngine.Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaa");
    }

}
