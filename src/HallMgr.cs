/*
 * Prepares the hall scene on wake: it starts the looping hall music, uses the hall proxy to pick
 * which view to open, and on destroy removes the hall and SCP mediators and their views.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using DG.Tweening;

/// <summary>
/// 游戏管理类
/// </summary>
public class HallMgr : MonoBehaviour
{
    /// <summary>
    /// 游戏代理器
    /// </summary>
    static HallProxy hallProxy = null;

    private void Awake()
    {
        // 播放背景音乐
        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("BG_HALL"), true);

        // Any volume below 0.99 is reset to full, so a lowered background volume does not carry
        // into the hall.
        if (FxAudioSystem.Instance.BgAudiovolume <  0.99f)
        {
            FxAudioSystem.Instance.BgAudiovolume = 1;
        }

        // The proxy is static, so it is looked up once and reused on every later hall load.
        if (hallProxy == null)
        {
            hallProxy = Facadex.Instance.RetrieveProxy(Proxys.HALL_PROXY) as HallProxy;
        }

        if (hallProxy.gameType != GameType.GunBattle)
        {
            UIManager.Instance.ShowUI(hallProxy.isShowScpView ? UIViewID.SCP_VIEW : UIViewID.HALL_VIEW);
        }
        else
        {
            UIManager.Instance.ShowUI(hallProxy.isShowScpView ? UIViewID.NET_SCP_VIEW : UIViewID.HALL_VIEW);
        }

        // Clearing the flag means the next hall load opens the plain hall view unless something
        // sets it again.
        hallProxy.isShowScpView = false;
    }

    private void OnDestroy()
    {
        Facadex.Instance.RemoveMediator(MediatorsUI.HALL_MEDIATOR);
        Facadex.Instance.RemoveMediator(MediatorsUI.SCP_MEDIATOR);

        UIManager.Instance.DestroyUI(UIViewID.HALL_VIEW);
        UIManager.Instance.DestroyUI(UIViewID.SCP_VIEW);
    }
}
