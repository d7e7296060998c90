/*
 * Sends scene changes through a "Loading" scene. A change records the destination in sceneGo and
 * copies the chosen game's current level from its PureMVC proxy into ResourceManager. It then
 * loads the progress-bar resources synchronously and opens "Loading". An InLoading flag blocks
 * further requests until SetInLoading(false) is called. The proxies are fetched once, when a
 * SceneMgr is constructed, so a proxy that is not registered by then, or is of another type,
 * leaves its field null for the life of that instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class SceneMgr
{
    private RawImage _splashImage;
    private AsyncOperation _async;
    private Color _transparent = new Color(0, 0, 0, 0);
    private Color _white = new Color(1, 1, 1, 1);
    private Rect rect = Rect.zero;

    private Texture2D tex;
    /// <summary>
    /// Set when a change starts; while it is true, ChangeScene and ChangeSceneNotShowScp return
    /// without doing anything.
    /// </summary>
    private bool InLoading = false;
    private static SceneMgr instance = null;

	private GameObject sceneNow;

	/// <summary>
	/// Name passed to the most recent accepted ChangeScene or ChangeSceneNotShowScp call; it stays
	/// set until the next accepted call or the SceneGo setter.
	/// </summary>
	private string sceneGo;

	//数据中心
    PFProxy pfProxy = Facadex.Instance.RetrieveProxy("PF_PROXY") as PFProxy;
    /// <summary>
    /// Each field here is read only by its own case in SwitchResourseloading, and each name string
    /// must equal the one the proxy was registered under, or the field stays null.
    /// </summary>
    FSProxy fsProxy = Facadex.Instance.RetrieveProxy("FS_PROXY") as FSProxy;
    BoProxy boProxy = Facadex.Instance.RetrieveProxy("BoProxy") as BoProxy;
    OBProxy obPROXY = Facadex.Instance.RetrieveProxy("OB_PROXY") as OBProxy;
    ShootBalloonProxy sbProxy = Facadex.Instance.RetrieveProxy("SHOOTBALLOON_PROXY") as ShootBalloonProxy;
    BasketballProxy basketProxy = Facadex.Instance.RetrieveProxy("BASKETBALL_PROXY") as BasketballProxy;
    MoleAttackProxy moleattackProxy = Facadex.Instance.RetrieveProxy("MOLEATTACK_PROXY") as MoleAttackProxy;
    TurnBlockProxy blockProxy = Facadex.Instance.RetrieveProxy("TURNBLOCK_PROXY") as TurnBlockProxy;
    ShootPracticeProxy shootPracticeProxy = Facadex.Instance.RetrieveProxy("SHOOTPRACTICE_PROXY") as ShootPracticeProxy;
    SpaceShooterProxy spaceShooterProxy = Facadex.Instance.RetrieveProxy("SPACESHOOTER_PROXY") as SpaceShooterProxy;
    StickPinProxy stickPinProxy = Facadex.Instance.RetrieveProxy("STICKPIN_PROXY") as StickPinProxy;
    RingTossProxy ringTossProxy = Facadex.Instance.RetrieveProxy("RINGTOSS_PROXY") as RingTossProxy;
    DoubleGoldProxy doubleGoldProxy = Facadex.Instance.RetrieveProxy("DOUBLEGOLD_PROXY") as DoubleGoldProxy;
    CastleBattleProxy castleBattleProxy = Facadex.Instance.RetrieveProxy("CASTLEBATTLE_PROXY") as CastleBattleProxy;
    GolfPlayProxy golfPlayProxy = Facadex.Instance.RetrieveProxy("GOLFPLAY_PROXY") as GolfPlayProxy;
    PlayDartProxy playDartProxy = Facadex.Instance.RetrieveProxy("PLAYDART_PROXY") as PlayDartProxy;
    MemoryRoomProxy memoryRoomProxy = Facadex.Instance.RetrieveProxy("MEMORYROOM_PROXY") as MemoryRoomProxy;
    JumpBirdProxy jumpBirdProxy = Facadex.Instance.RetrieveProxy("JUMPBIRD_PROXY") as JumpBirdProxy;
    OutOfMazeProxy outOfMazeProxy = Facadex.Instance.RetrieveProxy("OUTOFMAZE_PROXY") as OutOfMazeProxy;
    AgentTaskProxy agentTaskProxy = Facadex.Instance.RetrieveProxy("AGENTTASK_PROXY") as AgentTaskProxy;
    PolarVehicleProxy polarVehicleProxy = Facadex.Instance.RetrieveProxy("POLARVEHICLE_PROXY") as PolarVehicleProxy;
    HuntingTitanProxy huntingTitanProxy = Facadex.Instance.RetrieveProxy("HUNTINGTITAN_PROXY") as HuntingTitanProxy;

    /// <summary>
    /// Field initializers, including the proxy lookups, run before this body; every construction
    /// replaces the static instance that Instance returns.
    /// </summary>
    public SceneMgr()
    {
        instance = this;
    }

    /// <summary>
    /// Builds a SceneMgr on first access; the constructor is what stores it in instance.
    /// </summary>
    public static SceneMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SceneMgr();
            }
            return instance;
        }
    }
	
	/// <summary>
	/// Plain stored reference with no side effects; SceneMgr itself never assigns it.
	/// </summary>
	public GameObject SceneNow
	{
		get {
			return this.sceneNow;
		}
		set {
			sceneNow = value;
		}
	}

	public string SceneGo
	{
		get {
			return sceneGo;
		}
		set {
            sceneGo = value;
		}
	}

    /// <summary>
    /// Starts a switch to sceneName by way of the Loading scene. If a switch is already in
    /// progress, the call returns at once and the request is dropped, not queued.
    /// </summary>
    public void ChangeScene(string sceneName ,UnityAction callBack = null)
    {
        if (!InLoading)
        {
            // Set before any other work, so any request made before SetInLoading(false) is
            // ignored.
            InLoading = true;
			sceneGo = sceneName;

            
            // Copies the target game's level into ResourceManager.mNowLevel before the Loading
            // scene is opened.
            SwitchResourseloading(sceneName);

            if(sceneName == "Hall")
            {
               
                // The HallProxy flag is set only when the active scene's build index is above 3:
                // leaving index 5 sets isShowScpView, while leaving index 2 leaves it as it was.
                // The "Hall" match is exact and case-sensitive.
                if (SceneManager.GetActiveScene().buildIndex > 3) 
                {
                    HallProxy mediaPro = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
                    // A missing or differently typed proxy is skipped instead of dereferenced.
                    if(mediaPro != null)
                    {
                        mediaPro.isShowScpView = true;
                    }
                }
            }
            //先同步加载进度条资源
            ResourceManager.Instance.PushSync();

            // Replaces the current scene in single mode; Unity completes the load on a later
            // frame, not inside this call.
            SceneManager.LoadScene("Loading");
          
        }
    }

    /// <summary>
    /// Same flow as ChangeScene, including the InLoading guard and the level copy, but it never
    /// changes HallProxy.isShowScpView.
    /// </summary>
    public void ChangeSceneNotShowScp(string sceneName, UnityAction callBack = null)
    {
        if (!InLoading)
        {
            InLoading = true;
            sceneGo = sceneName;


            SwitchResourseloading(sceneName);

            if (sceneName == "Hall")
            {

                if (SceneManager.GetActiveScene().buildIndex > 3)
                {
                    HallProxy mediaPro = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
                }
            }
            //先同步加载进度条资源
            ResourceManager.Instance.PushSync();
            SceneManager.LoadScene("Loading");

        }
    }



    /// <summary>
    /// The only way to clear InLoading; until false is passed here, every scene-change request is
    /// dropped.
    /// </summary>
    public void SetInLoading(bool inLoading)
    {
        this.InLoading = inLoading;
    }

    /// <summary>
    /// Maps a scene name to its game's proxy and copies that proxy's NowLevel into the shared
    /// ResourceManager.mNowLevel. Matching is exact and case-sensitive. Hall, Loading, any unlisted
    /// name, or a null proxy leaves mNowLevel at its previous value.
    /// </summary>
    private void SwitchResourseloading(string sceneName)
    {
        switch (sceneName)
        {
            case "Battle_PF":
                if (pfProxy != null)
                {
                    // Example: with pfProxy.NowLevel at 3, a request for "Battle_PF" sets
                    // mNowLevel to 3.
                    ResourceManager.Instance.mNowLevel = pfProxy.NowLevel;
                }
                break;
            case "Battle_FS":
                if (fsProxy != null)
                {
                    ResourceManager.Instance.mNowLevel = fsProxy.NowLevel;
                }
                break;
            // This case is upper case, unlike the other entries, so "Battle_OB" matches no case
            // and leaves mNowLevel unchanged.
            case "BATTLE_OB":
                if (obPROXY != null)
                {
                    ResourceManager.Instance.mNowLevel = obPROXY.NowLevel;
                }
                break;
            case "Battle_PlayBottle":
                if (boProxy != null)
                {
                    ResourceManager.Instance.mNowLevel = boProxy.NowLevel;
                }
                break;
            case "Battle_ShootBalloon":
                if (sbProxy != null)
                {
                    ResourceManager.Instance.mNowLevel = sbProxy.NowLevel;
                }
                break;
            case "Battle_Basketball":
                if (basketProxy != null)
                {
                    ResourceManager.Instance.mNowLevel = basketProxy.NowLevel;
                }
                break;
            case "Battle_MoleAttack":
                if (moleattackProxy != null)
                {
                    ResourceManager.Instance.mNowLevel = moleattackProxy.NowLevel;
                }
                break;
            case "Battle_TurnBlock":
                if (blockProxy != null)
                {
                    ResourceManager.Instance.mNowLevel = blockProxy.NowLevel;
                }
                break;
            case "Battle_ShootPractice":
                if (shootPracticeProxy != null)
                {
                    ResourceManager.Instance.mNowLevel = shootPracticeProxy.NowLevel;
                }
                break;
            case "Battle_SpaceShooter":
                if (spaceShooterProxy != null)
                {
                    ResourceManager.Instance.mNowLevel = spaceShooterProxy.NowLevel;
                }
                break;
            case "Battle_StickPin":
                if (stickPinProxy != null)
                {
                    ResourceManager.Instance.mNowLevel = stickPinProxy.NowLevel;
                }
                break;
            case "Battle_RingToss":
                if (ringTossProxy != null)
                {
                    ResourceManager.Instance.mNowLevel = ringTossProxy.NowLevel;
                }
                break;
            case "Battle_DoubleGold":
                if (doubleGoldProxy != null)
                {
                    ResourceManager.Instance.mNowLevel = doubleGoldProxy.NowLevel;
                }
                break;
            case "Battle_CastleBattle":
                if (castleBattleProxy != null)
                {
                    ResourceManager.Instance.mNowLevel = castleBattleProxy.NowLevel;
                }
                break;
            case "Battle_GolfPlay":
                if (golfPlayProxy != null)
                {
                    ResourceManager.Instance.mNowLevel = golfPlayProxy.NowLevel;
                }
                break;
            case "Battle_PlayDart":
                if (playDartProxy != null)
                {
                    ResourceManager.Instance.mNowLevel = playDartProxy.NowLevel;
                }
                break;
            case "Battle_MemoryRoom":
                if (memoryRoomProxy != null)
                {
                    ResourceManager.Instance.mNowLevel = memoryRoomProxy.NowLevel;
                }
                break;
            case "Battle_JumpBird":
                if (jumpBirdProxy != null)
                {
                    ResourceManager.Instance.mNowLevel = jumpBirdProxy.NowLevel;
                }
                break;
            case "Battle_OutOfMaze":
                if (outOfMazeProxy != null)
                {
                    ResourceManager.Instance.mNowLevel = outOfMazeProxy.NowLevel;
                }
                break;
            case "Battle_AgentTask":
                if (agentTaskProxy != null)
                {
                    ResourceManager.Instance.mNowLevel = agentTaskProxy.NowLevel;
                }
                break;
            case "Battle_PolarVehicle":
                if (polarVehicleProxy != null)
                {
                    ResourceManager.Instance.mNowLevel = polarVehicleProxy.NowLevel;
                }
                break;
            // The last entry; a name past this point falls out of the switch without assigning
            // anything.
            case "Battle_HuntingTitan":
                if (huntingTitanProxy != null)
                {
                    ResourceManager.Instance.mNowLevel = huntingTitanProxy.NowLevel;
                }
                break;
        }

    }
}
