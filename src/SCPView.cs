/*
 * Level-selection screen view. OnRegister caches its prefab. OnInit looks up the buttons, level
 * planes, effect, texts and backgrounds by child path, fills the localized button and title texts,
 * shows the Chinese or English open-game image, and finally creates and registers an SCPMediator
 * around itself. Per-level display goes through the toggles in PlaneLevelToggles: Lock and UnLock
 * set a level's number, lock icons and interactability, and ChooseCheckPoint and
 * UnChooseCheckPoint switch its selection. OnInit does not fill that array, so it must be assigned
 * through the property before any of those four methods run.
 */
using UnityEngine;
using UnityEngine.UI;
public class SCPView : UIView
{
    private Button backBtn;
    private Button startGame;
    private Button startGameOpen;
    private GameObject plane0;
    private GameObject plane1;
    private GameObject plane2;
    private Toggle[] planeLevelToggles;
    private ParticleSystem clikFx;
    /// <summary>
    /// Fetched once in the constructor. The as cast leaves it null if the retrieved object is not a
    /// HallProxy, and Lock then throws when it reads isOpenGame.
    /// </summary>
    private readonly HallProxy _hallProxy;
    private Text mStartBtnText;
    private Text mStartBtnOpenText;
    private Text mScpTitle;
    private GameObject mIslandBg;
    private GameObject mNormalBg;
    private Button mBackBg;
    private GameObject mStartLine;
    private GameObject mStartGameOpenCh;
    private GameObject mstartGameOpenEn;
    public SCPView()
    {
        _hallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
    }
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
    public Button StartGame
    {
        get
        {
            return startGame;
        }
        set
        {
            startGame = value;
        }
    }

    public Button StartGameOpen
    {
        get
        {
            return startGameOpen;
        }
        set
        {
            startGameOpen = value;
        }
    }

    public GameObject Plane0
    {
        get
        {
            return plane0;
        }
        set
        {
            plane0 = value;
        }
    }
    public GameObject Plane1
    {
        get
        {
            return plane1;
        }
        set
        {
            plane1 = value;
        }
    }
    public GameObject Plane2
    {
        get
        {
            return plane2;
        }
        set
        {
            plane2 = value;
        }
    }
    public Toggle[] PlaneLevelToggles
    {
        get
        {
            return planeLevelToggles;
        }
        set
        {
            planeLevelToggles = value;
        }
    }
    public ParticleSystem ClikFx
    {
        get
        {
            return clikFx;
        }
        set
        {
            clikFx = value;
        }
    }

    public Text StartBtnText
    {
        get
        {
            return mStartBtnText;
        }

        set
        {
            mStartBtnText = value;
        }
    }

    /// <summary>
    /// IslandBg, NormalBg, BackBg and StartLine have no setter, and they stay null until OnInit has
    /// run.
    /// </summary>
    public GameObject IslandBg
    {
        get
        {
            return mIslandBg;
        }
    }

    public GameObject NormalBg
    {
        get
        {
            return mNormalBg;
        }
    }

    public Button BackBg
    {
        get
        {
            return mBackBg;
        }
    }

    public GameObject StartLine
    {
        get
        {
            return mStartLine;
        }
    }

    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        // Only the prefab asset is cached here. Every path searched in OnInit must exist in it,
        // because Transform.Find returns null for a missing child and the GetComponent or
        // gameObject access that follows then throws.
        this.viewRootCache = Resources.Load<GameObject>("Prefab/UI/Hall/SCP/SCPView");
    }
    public override void OnInit()
    {
        base.OnInit();
        backBtn = viewRoot.transform.Find("BackButton").GetComponent<Button>();
        startGame = viewRoot.transform.Find("StartGame").GetComponent<Button>();
        startGameOpen = viewRoot.transform.Find("StartGameOpen").GetComponent<Button>();
        plane0 = viewRoot.transform.Find("SelectLevelPlane/Plane/Plane0").gameObject;
        plane1 = viewRoot.transform.Find("SelectLevelPlane/Plane/Plane1").gameObject;
        plane2 = viewRoot.transform.Find("SelectLevelPlane/Plane/Plane2").gameObject;
        clikFx = viewRoot.transform.Find("ClikFx").GetComponent<ParticleSystem>();
        // Both start-button texts are found under their own buttons, so these lookups must come
        // after the button lookups above.
        mStartBtnText = startGame.transform.Find("Text").GetComponent<Text>();

        mStartBtnOpenText = startGameOpen.transform.Find("Text").GetComponent<Text>();
        mScpTitle = viewRoot.transform.Find("Background/SelectLevelStr").GetComponent<Text>();
        // Both start buttons show the same localized string.
        mStartBtnText.text = GameMgr.Instance.GetLanguage("startBtnStr");
        mStartBtnOpenText.text = GameMgr.Instance.GetLanguage("startBtnStr");
        mScpTitle.text = GameMgr.Instance.GetLanguage("scpTitle");
        mIslandBg = viewRoot.transform.Find("KillOrcsBg").gameObject;
        mNormalBg = viewRoot.transform.Find("Background").gameObject;
        mBackBg = viewRoot.transform.Find("BackButtonIo").GetComponent<Button>();
        mStartLine = viewRoot.transform.Find("StartGameLine").gameObject;

        mStartGameOpenCh = startGameOpen.transform.Find("StartGameOpenChImg").gameObject;
        mstartGameOpenEn = startGameOpen.transform.Find("StartGameOpenEnImg").gameObject;
        // For a language value other than CH or EN, neither image is changed, and both keep their
        // active state from the prefab.
        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
        {
            mStartGameOpenCh.SetActive(true);
            mstartGameOpenEn.SetActive(false);
        }
        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
        {
            mStartGameOpenCh.SetActive(false);
            mstartGameOpenEn.SetActive(true);
        }
        // Created after every lookup above, so the mediator receives a view whose fields are
        // already filled.
        ThisMediator = new SCPMediator("SCP_MEDIATOR", this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }

    /// <summary>
    /// One-based level number last written by Lock or UnLock; levelIndex 0 displays as 1, and
    /// levelIndex 4 as 5.
    /// </summary>
    private int index;
    /// <summary>
    /// Marks a level as not selectable. The Lock icon follows the hall proxy's isOpenGame, not the
    /// parameter. When the proxy flag is false, the toggle image is tinted to 0.7 grey, the number
    /// to 0.6 grey, and Lock is hidden. When it is true, Lock is shown and the colours are left as
    /// they are. The isOpenGame parameter decides only Lock1: false hides it, and true leaves it
    /// unchanged.
    /// </summary>
    public void Lock(int levelIndex, bool isOpenGame)
    {
        index = levelIndex + 1;
        planeLevelToggles[levelIndex].transform.Find("Num").GetComponent<Text>().text = index.ToString();

        if (!_hallProxy.isOpenGame)
        {
            planeLevelToggles[levelIndex].GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.7f, 1f);
            planeLevelToggles[levelIndex].transform.Find("Num").GetComponent<Text>().color = new Color(0.6f, 0.6f, 0.6f, 1f);
            planeLevelToggles[levelIndex].transform.Find("Lock").gameObject.SetActive(false);
        }
        else
        {
            planeLevelToggles[levelIndex].transform.Find("Lock").gameObject.SetActive(true);
        }
        planeLevelToggles[levelIndex].transform.Find("Num").gameObject.SetActive(true);
        if (!isOpenGame)
        {
            planeLevelToggles[levelIndex].transform.Find("Lock1").gameObject.SetActive(false);
        }
        // With interactable false, the player cannot switch this toggle on by tapping it.
        planeLevelToggles[levelIndex].interactable = false;
    }

    /// <summary>
    /// Makes a level selectable: the number is shown, Lock is hidden, Lock1 is hidden when
    /// isOpenGame is false, and the toggle becomes interactable. Colours tinted by Lock are not
    /// restored here.
    /// </summary>
    public void UnLock(int levelIndex, bool isOpenGame)
    {
        index = levelIndex + 1;
        planeLevelToggles[levelIndex].transform.Find("Num").GetComponent<Text>().text = index.ToString();
        planeLevelToggles[levelIndex].transform.Find("Num").gameObject.SetActive(true);
        planeLevelToggles[levelIndex].transform.Find("Lock").gameObject.SetActive(false);
        if (!isOpenGame)
        {
            planeLevelToggles[levelIndex].transform.Find("Lock1").gameObject.SetActive(false);
        }
        planeLevelToggles[levelIndex].interactable = true;
    }

    /// <summary>
    /// Setting isOn to a different value raises the toggle's onValueChanged event, so listeners
    /// react as if the player had tapped it. An index outside the array throws.
    /// </summary>
    public void ChooseCheckPoint(int levelIndex)
    {
        planeLevelToggles[levelIndex].isOn = true;
    }
    public void UnChooseCheckPoint(int levelIndex)
    {
        planeLevelToggles[levelIndex].isOn = false;
    }
}
