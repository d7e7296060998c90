/*
 * Builds the guide overlay and picks its layout from the current scene. OnRegister points
 * viewRootCache at the guide prefab. OnInit finds the three layout roots and the skip button and
 * hides all three roots. Then, based on SceneMgr.SceneGo, it turns on one layout and points
 * GuildContent at that layout's Text. The four GuildNotBottom scenes also show the skip button and
 * set IsGuildBotton. Last, OnInit creates and registers GuildMediator, which reads GuildContent
 * and IsGuildBotton as soon as it is built.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuildView : UIView
{
    private Button closeBtn;
    private Text mGuildContent;
    private bool isGuildBotton;
    private GameObject mGuildBotton;
    private GameObject mDangerousAmbush;
    private GameObject mGuildNotBottom;
    private RectTransform mBgRect;
    public Button CloseBtn
    {
        get
        {
            return closeBtn;
        }

        set
        {
            closeBtn = value;
        }
    }

    public Text GuildContent
    {
        get
        {
            return mGuildContent;
        }

        set
        {
            mGuildContent = value;
        }
    }

    /// <summary>
    /// There is no setter, so only OnInit decides this value.
    /// </summary>
    public bool IsGuildBotton
    {
        get
        {
            return isGuildBotton;
        }
    }

    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);

        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Guild/GuildView");
    }

    public override void OnInit()
    {
        base.OnInit();
     
        mGuildBotton = viewRoot.transform.Find("GuildBotton").gameObject;
        mDangerousAmbush = viewRoot.transform.Find("DangerousAmbush").gameObject;
        mGuildNotBottom = viewRoot.transform.Find("GuildNotBottom").gameObject;
        // The skip button sits under GuildNotBottom, so it stays out of sight whenever that root
        // is inactive, whatever its own active state.
        closeBtn = viewRoot.transform.Find("GuildNotBottom/Skip").GetComponent<Button>();
        mBgRect = viewRoot.transform.Find("GuildNotBottom/bg").GetComponent<RectTransform>();

        mGuildBotton.SetActive(false);
        mDangerousAmbush.SetActive(false);
        mGuildNotBottom.SetActive(false);
        // This is reset on every init, so only the four GuildNotBottom cases make it true.
        isGuildBotton = false;

        // A scene not listed here leaves every layout hidden and GuildContent unset, yet
        // GuildMediator writes to GuildContent.text.
        switch (SceneMgr.Instance.SceneGo)
        {
            case Scenes.BATTLE_DANGEROUSAMBUSH://危险埋伏
                mDangerousAmbush.SetActive(true);
                mGuildContent = viewRoot.transform.Find("DangerousAmbush/GuildBotton/GuildText").GetComponent<Text>();
                // This layout's skip button is hidden outright, so the guide can close only
                // through a Guild_OK notification.
                closeBtn.gameObject.SetActive(false);
                break;
            case Scenes.BATTLE_TURNBLOCK://拐弯截击靶
                // This case leaves closeBtn alone, and its parent GuildNotBottom stays inactive.
                mGuildBotton.SetActive(true);
                mGuildContent = viewRoot.transform.Find("GuildBotton/GuildText").GetComponent<Text>();
                break;
            case Scenes.BATTLE_ZOMBIEENCIRCLING://僵尸包围
                isGuildBotton = true;
                mGuildNotBottom.SetActive(true);
                mGuildContent = viewRoot.transform.Find("GuildNotBottom/GuildText").GetComponent<Text>();
                closeBtn.gameObject.SetActive(true);
                break;
            case Scenes.BATTLE_HUNTINGTITAN://猎杀泰坦
                isGuildBotton = true;
                mGuildNotBottom.SetActive(true);
                mGuildContent = viewRoot.transform.Find("GuildNotBottom/GuildText").GetComponent<Text>();
                closeBtn.gameObject.SetActive(true);
                break;
            case Scenes.BATTLE_POLARVEHICLE://极地战车
                isGuildBotton = true;
                mGuildNotBottom.SetActive(true);
                mGuildContent = viewRoot.transform.Find("GuildNotBottom/GuildText").GetComponent<Text>();
                closeBtn.gameObject.SetActive(true);
                break;
            case Scenes.BATTLE_ISLANDHUNTING://深岛追猎
                isGuildBotton = true;
                mGuildNotBottom.SetActive(true);
                mGuildContent = viewRoot.transform.Find("GuildNotBottom/GuildText").GetComponent<Text>();
                closeBtn.gameObject.SetActive(true);
                break;
        }

        // The mediator is created after the switch because its constructor reads GuildContent and
        // IsGuildBotton.
        ThisMediator = new GuildMediator(MediatorsUI.GUILD_MEDIATOR, this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }

    public override void Update()
    {
        base.Update();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Removing the mediator runs its OnRemove, which also asks UIManager to destroy this view.
        Facadex.Instance.RemoveMediator(MediatorsUI.GUILD_MEDIATOR);
    }
}
