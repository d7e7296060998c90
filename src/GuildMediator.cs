/*
 * Runs the guide overlay shown at the start of a battle scene. From its constructor it wires the
 * skip button, calls OpenTestVirtual(false, false), turns off canTrigger and fills the guide text.
 * The text is the localized form of each key in GuildProxy.LevelBoard.guildStr. For English, the
 * typing effect slows to 12 characters per second. The guide closes from the skip button or from a
 * Guild_OK notification. Either way, after 0.1 seconds it sends Guild_CLOSE, destroys the guide
 * view and turns canTrigger back on.
 */
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.Events;

public class GuildMediator : Mediatorx
{
    GuildView mGuildView;
    GuildProxy mGuildProxy;
    /// <summary>
    /// This is set when a close starts; the coroutine checks it after its delay.
    /// </summary>
    bool mGuildIsCanClose = false;
    private string mGuildStr = string.Empty;

    public GuildMediator(string mediatorName, object guildView) : base(mediatorName, guildView)
    {
        mGuildView = guildView as GuildView;
        mGuildProxy = Facadex.Instance.RetrieveProxy(Proxys.GUILD_PROXY) as GuildProxy;
        InitGuild();
    }

    void InitGuild()
    {
        ButtonAddClik();
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, false);
        // Triggers stay off while the guide shows and come back only in CloseGuildView.
        ExternalConnectionScripts.Instance.canTrigger = false;

        for (int i = 0; i < mGuildProxy.LevelBoard.guildStr.Length; i++)
        {
            // Each localized line is followed by a newline, so keys {"a","b"} give "A\nB\n", with
            // a trailing newline.
            mGuildStr = mGuildStr + GameMgr.Instance.GetLanguage(mGuildProxy.LevelBoard.guildStr[i]) + "\n";
        }
        if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
        {
            // IsGuildBotton is true only for the GuildNotBottom layout, which uses
            // CharacterSlideEffect; the other layouts use TypewriterEffect.
            if (mGuildView.IsGuildBotton)
            {
                mGuildView.GuildContent.GetComponent<CharacterSlideEffect>().charsPerSecond = 12;
            }
            else
            {
                mGuildView.GuildContent.GetComponent<TypewriterEffect>().charsPerSecond = 12;
            }
        }
        mGuildView.GuildContent.text = mGuildStr;
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> notifList = new List<string>
        {
            NotificationConstant.TRIGGER_PRESSED,
            NotificationConstant.Guild_OK
        };
        return notifList;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case NotificationConstant.Guild_OK:
                ShowCloseGuildView();
                break;
            case NotificationConstant.TRIGGER_PRESSED:
                break;
        }
    }

    /// <summary>
    /// 按钮监听事件
    /// </summary>
    void ButtonAddClik()
    {
        // The listener is added only when the view found a skip button.
        if (mGuildView.CloseBtn != null)
        {
            mGuildView.CloseBtn.onClick.AddListener(ShowCloseGuildView);
        }
    }

    private void ShowCloseGuildView()
    {
        Debug.Log("关闭！");
        // The skip button is hidden at once, so it cannot be pressed again during the delay.
        mGuildView.CloseBtn.gameObject.SetActive(false);
        mGuildIsCanClose = true;
        GameMgr.Instance.StartCoroutine(CloseGuildView());
    }

    IEnumerator CloseGuildView()
    {
        // Waits 0.1 seconds on GameMgr's coroutine runner before closing.
        yield return new WaitForSeconds(0.1f);
        if (mGuildIsCanClose)
        {
            Facadex.Instance.SendNotification(NotificationConstant.Guild_CLOSE);
            UIManager.Instance.DestroyUI(UIViewID.GUILD_VIEW);
            ExternalConnectionScripts.Instance.canTrigger = true;
        }
    }

    public override void OnRemove()
    {
        base.OnRemove();
        // Destroys the guide view when the mediator is removed.
        UIManager.Instance.DestroyUI(UIViewID.GUILD_VIEW);
    }

}
