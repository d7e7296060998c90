/*
 * Drives the game-mode selection screen: it takes the CGMView that created it, looks up the shared
 * HallProxy, and attaches listeners to the view's three buttons straight away. Each button plays
 * the touch sound and then hides this screen. Back returns to the hall view and removes this
 * mediator; PureMVC then runs OnRemove, which destroys the screen's UI. Free and Level open the
 * SCP view and store the chosen mode on the HallProxy, leaving this mediator registered.
 * TRIGGER_PRESSED is subscribed to, but its case does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine.Events;

/// <summary>
/// 允许游戏模式选择，目前包括自由模式及关卡模式
/// </summary>
public class CGMMediator : Mediatorx
{
    readonly CGMView _cgmView;
    readonly HallProxy _hallProxy;
    #region 构造函数
    public CGMMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        // The object must be a CGMView whose buttons are already found, because ButtonAddClik
        // reads them from this constructor; any other type yields null here.
        _cgmView = obj as CGMView;
        _hallProxy = Facadex.Instance.RetrieveProxy(Proxys.HALL_PROXY) as HallProxy;

        ButtonAddClik();
    }
    #endregion

    /// <summary>
    /// PureMVC calls this when the mediator is registered, to decide which notifications reach
    /// HandleNotification.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> notifList = new List<string>
        {
            NotificationConstant.TRIGGER_PRESSED
        };
        return notifList;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case NotificationConstant.TRIGGER_PRESSED:
                break;
        }
    }
    public override void OnEnable()
    {
        base.OnEnable();
    }

    void InitCGMView()
    {
        
    }
    /// <summary>
    /// 按钮监听方法
    /// </summary>
    void ButtonAddClik()
    {
        //返回
        _cgmView.BackBtn.onClick.AddListener(() =>
        {
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<UnityEngine.AudioClip>("UI_TOUCHBTN"));
            UIManager.Instance.HideUI(UIViewID.CGM_VIEW);
            UIManager.Instance.ShowUI(UIViewID.HALL_VIEW);
            // Removing the mediator runs OnRemove, so the back path both unregisters and destroys
            // the view.
            Facadex.Instance.RemoveMediator(MediatorsUI.CGM_MEDIATOR);
          
        });
        //自由模式按钮
        _cgmView.FreeMode.onClick.AddListener(() =>
        {
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<UnityEngine.AudioClip>("UI_TOUCHBTN"));
            UIManager.Instance.HideUI(UIViewID.CGM_VIEW);
            UIManager.Instance.ShowUI(UIViewID.SCP_VIEW);
            // HallProxy is shared through the facade, so the mode stored here stays there after
            // this screen closes.
            _hallProxy.mGameMode = HallProxy.GameMode.Free;
        });
        //关卡模式按钮
        _cgmView.LevelMode.onClick.AddListener(() =>
        {
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<UnityEngine.AudioClip>("UI_TOUCHBTN"));
            UIManager.Instance.HideUI(UIViewID.CGM_VIEW);
            UIManager.Instance.ShowUI(UIViewID.SCP_VIEW);
            _hallProxy.mGameMode = HallProxy.GameMode.Level;
        });

    }

    /// <summary>
    /// Base cleanup runs first, then the screen's UI is destroyed.
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        UIManager.Instance.DestroyUI(UIViewID.CGM_VIEW);
    }
}
