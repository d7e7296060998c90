/*
 * Drives the login screen's panels and buttons in response to connection notifications and button
 * clicks. The constructor starts background music, fetches the hall proxy, wires the five buttons,
 * then runs InitOk, which marks the network ready and reuses OnNetWorkSuccess to pick the first
 * panel. Afterwards HandleNotification routes four named notifications to handlers that either
 * switch between the BlueConnect and BlueConnectSure panels or leave the scene. isOpenGame on the
 * hall proxy decides which panel OnNetWorkSuccess shows.
 */
using PureMVC.Patterns;
using UnityEngine;
using System.Collections.Generic;
using PureMVC.Interfaces;
using System;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.Events;
using protocol;
using LitJson;
public class LoginMediator : Mediatorx
{
    public LoginView LoginView;
    private readonly HallProxy mHallProxy;
    /// <summary>
    /// loginView arrives through an as-cast, so anything that is not a LoginView leaves LoginView
    /// null and the button wiring below throws. The proxy must be fetched before InitOk, which
    /// writes to it.
    /// </summary>
    public LoginMediator(string mediatorName, System.Object loginView) : base(mediatorName, loginView)
    {
        LoginView = loginView as LoginView;
        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("BG_SEARCH_BLUETOOTH"), true);
        mHallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        ButtonAddClick();
        InitOk();
    }

    /// <summary>
    /// isOpenGame is set true before OnNetWorkSuccess runs, so at start-up its true branch is
    /// taken: the BlueConnect panel shows and BlueConnectSure hides.
    /// </summary>
    private void InitOk()
    {
        ExternalConnectionScripts.Instance.NetworkNewGameOk();
        ExternalConnectionScripts.Instance.SetIsGame(false);
        ExternalConnectionScripts.Instance.NetWorkIsOk = true;
        mHallProxy.isOpenGame = true;
        OnNetWorkSuccess();
    }
    /// <summary>
    /// Builds a new list on each call. The four names match the cases in HandleNotification; a name
    /// added here without a matching case falls to the empty default.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> temp = new List<string>();
        temp.Add("CONNECT_DEVICES_SUCCESSFULLY");
        temp.Add("CONNECT_DEVICES_SUCCESSFULLY_INTOGAME");
        temp.Add("NETWORK_SUCCESSFULLY");
        temp.Add("NETWORK_FAIL");

        return temp;
    }
    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "CONNECT_DEVICES_SUCCESSFULLY":
                OnConnectSuccess();
                break;
            case "CONNECT_DEVICES_SUCCESSFULLY_INTOGAME":
                OnEnterGame();
                break;
            case "NETWORK_SUCCESSFULLY":
                OnNetWorkSuccess();
                break;
            case "NETWORK_FAIL":
                OnNetWorkFail();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// With isOpenGame false it shows the confirm panel and hides the connect panel; with it true
    /// it does the opposite and also calls IsTestModel. The back button stays hidden in both
    /// branches.
    /// </summary>
    private void OnNetWorkSuccess()
    {
            if (!mHallProxy.isOpenGame)
            {
                ExternalConnectionScripts.Instance.SetIsOpenViewBlue(false);
                LoginView.BlueConnect.SetActive(false);
                LoginView.BackTouristBtn.gameObject.SetActive(false);
                LoginView.BlueConnectSure.SetActive(true);
            }
            else
            {
                ExternalConnectionScripts.Instance.SetIsOpenViewBlue(true);
                LoginView.BlueConnect.SetActive(true);
                LoginView.BackTouristBtn.gameObject.SetActive(false);
                LoginView.BlueConnectSure.SetActive(false);
                ExternalConnectionScripts.Instance.IsTestModel();
            }
    }
    /// <summary>
    /// Leaves the same panel state as the false branch of OnNetWorkSuccess, but does not call
    /// SetIsOpenViewBlue.
    /// </summary>
    private void OnNetWorkFail()
    {
        LoginView.BlueConnect.SetActive(false);
        LoginView.BackTouristBtn.gameObject.SetActive(false);
        LoginView.BlueConnectSure.SetActive(true);
    }
    private void OnConnectSuccess()
    {
        ExternalConnectionScripts.Instance.NetworkShowNewGame();
    }
    private void OnEnterGame()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_BLUETOOTHSUCCLL"));
        SceneMgr.Instance.ChangeScene("Hall");
    }

    /// <summary>
    /// Runs once from the constructor. The view's OnInit has already looked up these buttons,
    /// because it creates this mediator only after those lookups.
    /// </summary>
    private void ButtonAddClick()
    {
        LoginView.BackTouristBtn.onClick.AddListener(BackTourist);
        LoginView.HelpBtn.onClick.AddListener(Help);
        LoginView.QABtn.onClick.AddListener(QA);
        LoginView.SureBtn.onClick.AddListener(Sure);
        LoginView.TouristBtn.onClick.AddListener(Tourist);
    }
    /// <summary>
    /// Leaves the connect view: it clears the game and tourist flags, then shows the confirm panel
    /// with the back button hidden.
    /// </summary>
    private void BackTourist()
    {
        ExternalConnectionScripts.Instance.BackBlueQuit();
        ExternalConnectionScripts.Instance.SetIsGame(false);
        ExternalConnectionScripts.Instance.isTouristModel = false;
        ExternalConnectionScripts.Instance.SetIsOpenViewBlue(false);
        LoginView.BlueConnect.SetActive(false);
        LoginView.BackTouristBtn.gameObject.SetActive(false);
        LoginView.BlueConnectSure.SetActive(true);
    }

    /// <summary>
    /// NowLevel is set to 1 before it is copied into ResourceManager, so the battle scene starts at
    /// level 1 with the PrisonBreak game type.
    /// </summary>
    private void Tourist()
    {
        ExternalConnectionScripts.Instance.isTouristModel = true;
        HallProxy hallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        hallProxy.gameType = GameType.PrisonBreak;
        AgentTaskProxy agentTaskProxy = Facadex.Instance.RetrieveProxy("AGENTTASK_PROXY") as AgentTaskProxy;
        agentTaskProxy.NowLevel = 1;
        ResourceManager.Instance.mNowLevel = agentTaskProxy.NowLevel;
        SceneMgr.Instance.ChangeScene("Battle_AgentTask");
    }
    /// <summary>
    /// Matches the true branch of OnNetWorkSuccess and also ends tourist mode.
    /// </summary>
    private void Sure()
    {
        ExternalConnectionScripts.Instance.SetIsOpenViewBlue(true);
        ExternalConnectionScripts.Instance.isTouristModel = false;
        LoginView.BlueConnect.SetActive(true);
        LoginView.BackTouristBtn.gameObject.SetActive(false);
        LoginView.BlueConnectSure.SetActive(false);
        ExternalConnectionScripts.Instance.IsTestModel();

    }

    /// <summary>
    /// canTrigger is cleared even when ShowUI returns something other than a DialogView and no
    /// content is set.
    /// </summary>
    private void Help()
    {
        DialogView dialogView = UIManager.Instance.ShowUI(UIViewID.DIALOG_WINDOW) as DialogView;
        DialogVO vo = new DialogVO()
        {
            title = GameMgr.Instance.GetLanguage("helpTitle"),
            content = GameMgr.Instance.GetLanguage("helpContent"),
            dialogType = DialogVO.DialogType.HELP,
            dialogGameType = DialogVO.DialogGameType.Help,
            closeCallBack = delegate ()
            {
                Debug.Log("close call back!!");
            }
            //closeCallBack 需在关闭窗口前赋值
        };
        if (dialogView != null)
        {
            dialogView.VO = vo;
        }
        ExternalConnectionScripts.Instance.canTrigger = false;
    }
    /// <summary>
    /// Opens a guide page for Chinese or English; any other language value opens nothing.
    /// </summary>
    private void QA()
    {
        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
        {
            Application.OpenURL("https://docs.example:8443/files/game/guide/zh/index.html");
        }
        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
        {
            Application.OpenURL("https://docs.example:8443/files/game/guide/en/index.html");
        }
    }

    /// <summary>
    /// Destroys the dialog and login UI when the mediator is removed. LoginMgr.OnDestroy triggers
    /// this by removing the mediator by name.
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        UIManager.Instance.DestroyUI(UIViewID.DIALOG_WINDOW);
        UIManager.Instance.DestroyUI(UIViewID.LOGIN_VIEW);
    }

}
