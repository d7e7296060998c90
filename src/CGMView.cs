/*
 * Holds the mode-selection screen's UI. OnRegister points viewRootCache at the prefab under
 * Resources. OnInit then finds the back, free and level buttons by child name and fills the two
 * mode labels from the language table. Last, it creates and registers the CGMMediator that handles
 * the clicks. The HallProxy field is looked up in the constructor.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏模式选择界面
/// </summary>
public class CGMView : UIView
{
    private Button backBtn;
    private Button freeMode;
    private Button levelMode;
    readonly HallProxy _hallProxy;

    public Button BackBtn
    {
        get
        {
            return backBtn;
        }

        set
        {
            backBtn = value;
        }
    }

    public Button FreeMode
    {
        get
        {
            return freeMode;
        }

        set
        {
            freeMode = value;
        }
    }

    public Button LevelMode
    {
        get
        {
            return levelMode;
        }

        set
        {
            levelMode = value;
        }
    }

    public CGMView()
    {
        _hallProxy = Facadex.Instance.RetrieveProxy(Proxys.HALL_PROXY) as HallProxy;
    }
    /// <summary>
    /// 注册界面信息
    /// </summary>
    /// <param name="viewType">View类型</param>
    /// <param name="type">UIType</param>
    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        // The path is relative to a Resources folder; Resources.Load returns null if no prefab
        // exists there.
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Hall/ChoseGameMode/ChoseGameModeView");
    }
    public override void OnInit()
    {
        base.OnInit();
        // Find uses child names exactly as they appear in the prefab, so renaming a child in the
        // prefab breaks this lookup.
        backBtn = viewRoot.transform.Find("BackButtonIo").GetComponent<Button>();
        freeMode = viewRoot.transform.Find("FreeMode").GetComponent<Button>();
        levelMode = viewRoot.transform.Find("LevelMode").GetComponent<Button>();

        // Each mode button's label is the Text on its first child, filled from the language keys
        // "freeMode" and "levelMode"; the back button's text is left as in the prefab.
        freeMode.transform.GetChild(0).GetComponent<Text>().text= GameMgr.Instance.GetLanguage("freeMode");
        levelMode.transform.GetChild(0).GetComponent<Text>().text = GameMgr.Instance.GetLanguage("levelMode");


        // The mediator is created only after the buttons are assigned, because its constructor
        // adds listeners to them at once.
        ThisMediator = new CGMMediator(MediatorsUI.CGM_MEDIATOR, this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}
