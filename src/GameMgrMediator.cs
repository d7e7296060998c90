/*
 * Handles app-level start and exit. On INIT_GAME it runs the hardware check as a coroutine on
 * GameMgr. If the device has a gyroscope, the check adds the AR camera and loads the Login scene.
 * If not, it shows a confirm dialog: confirm takes the same path anyway, and cancel quits. On
 * EXIT_GAME it sends CANEL_DIALOG with false and then asks for confirmation. Confirm closes the
 * Android activity and the app, while cancel sends CANEL_DIALOG with true.
 */
using PureMVC.Interfaces;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 对游戏应用程序进行控制
/// </summary>
public class GameMgrMediator : Mediatorx
{
    /// <summary>
    /// The second argument becomes the view component in the base class and is not read here.
    /// </summary>
    public GameMgrMediator(string mediatorName, object loginView) : base(mediatorName, loginView)
    {

    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> notifList = new List<string>
        {
            NotificationConstant.INIT_GAME,
            NotificationConstant.EXIT_GAME
        };
        return notifList;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case NotificationConstant.INIT_GAME:
                // GameMgr runs the coroutine because this mediator has no StartCoroutine of its
                // own.
                GameMgr.Instance.StartCoroutine(HardwareDetection());
                break;
            case NotificationConstant.EXIT_GAME:
                QuitApp();
                break;
        }
    }

    /// <summary>
    /// 硬件检测
    /// </summary>
    IEnumerator HardwareDetection()
    {
        if (!SystemInfo.supportsGyroscope)//当前硬件是否支持陀螺仪,
        {
            // ShowUI's result is cast to DialogView; the callbacks take effect only once the VO is
            // assigned below.
            DialogView view = UIManager.Instance.ShowUI(UIViewID.DIALOG_WINDOW) as DialogView;
            DialogVO vo = new DialogVO
            {
                //硬件检测
                title = GameMgr.Instance.GetLanguage("title"),
                content = GameMgr.Instance.GetLanguage("gyrContent"),
                dialogType = DialogVO.DialogType.CONFIRM,
                confirmBtnStr = GameMgr.Instance.GetLanguage("goExperience"),
                cancelBtnStr = GameMgr.Instance.GetLanguage("exitGame"),
                confirmCallBack = () =>
                {
                    // The AR camera is added before the scene changes, in this branch and in the
                    // gyroscope branch alike.
                    ARCameraController.Instance.AddCameraObj();
                    SceneMgr.Instance.ChangeScene("Login");
                },
                cancelCallBack = () =>
                {
                    // Application.Quit does nothing in the editor, so only the log line appears
                    // there.
                    Application.Quit();
                    Debug.Log("<color=yellow>硬件不支持,游戏已退出</color>");
                }
            };
            view.VO = vo;
        }
        else
        {
            ARCameraController.Instance.AddCameraObj();//添加ARCamera对象
            SceneMgr.Instance.ChangeScene("Login");
        }
        yield break;
    }

    /// <summary>
    /// 退出App
    /// </summary>
    public void QuitApp()
    {
        // The false sent here and the true sent from cancel bracket the dialog for any listeners
        // of CANEL_DIALOG.
        Facadex.Instance.SendNotification(NotificationConstant.CANEL_DIALOG, false);

        DialogView view = UIManager.Instance.ShowUI(UIViewID.DIALOG_WINDOW) as DialogView;
        DialogVO vo = new DialogVO
        {
            content = GameMgr.Instance.GetLanguage("exitGameContent"),
            dialogType = DialogVO.DialogType.CONFIRM,
            confirmCallBack = () =>
            {
                #region 关闭APP  
                // This calls AppQuit on the current Android activity through Unity's Java bridge,
                // then Application.Quit; it expects an Android player.
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                jo.Call("AppQuit");
                Application.Quit();
                #endregion
            },
            cancelCallBack = () =>
            {
                Facadex.Instance.SendNotification(NotificationConstant.CANEL_DIALOG, true);
            }
        };
        view.VO = vo;
    }
}
