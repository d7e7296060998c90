/*
 * Runs the aerial vehicle battle HUD. OnRegister caches the view prefab, and OnInit looks up each
 * widget by its child path, fills the dialog and guide labels from GameMgr language lookups, and
 * then creates and registers a mediator that is given this view. Public properties expose the
 * found widgets, and the integer properties read and write their numbers as label text. The exit
 * dialog, the result panel and the guide each appear with DOTween animations. ShowTips and
 * ShowGuild run their work as coroutines on GameMgr.Instance. OnInit must run before any property
 * or Show method is used, because every widget field is null until then.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Battle_AerialVehicleView : UIView
{
    private Button backBtn;
    private Transform tipsPanle;
    private Transform defeatedOrvictory;
    private Transform guild;
    private Text guildText;
    private Button tipsDefeatedBackBtn;
    private Text tipsVictoryOrDefeatTitle;
    private Transform miniMap;
    private float rotateZ = 0;
    private Vector3 miniMapEul = Vector3.zero;
    private Vector3 miniMapTargetEul = Vector3.zero;
    private GameObject mRocker;
    private GameObject mRockerR;
    private Text mPatch;
    private Transform diaLogView;
    private Button confirmBtn;
    private Button cancelBtn;
    private Text dialogTittle;
    private Text dialogContent;
    private Text btnConfirm;
    private Text btnCanel;

    private Text _droneHeight;
    private Text _droneSpeed;
    private Text _lifeAllNum;
    private Text _lifeLeftNum;

    /// <summary>
    /// Number of stars lit on victory. ShowTip lights one child of _stars per star, so this must
    /// not be larger than the child count of _stars.
    /// </summary>
    private int _starNum = 0;
    private Transform _stars;
    private Transform mGood;
    private Transform mPerfect;
    private Transform startTip;
    private Color colorNormal = Color.white;
    private Image lifeBar;
    /// <summary>
    /// Resting scale that the exit dialog settles to after its 1.2x overshoot.
    /// </summary>
    private Vector3 normalScale = Vector3.one;
    private Color colorAlpha = new Color(0, 0, 0, 0);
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

    /// <summary>
    /// The value is kept only in the label text, so the getter parses it back with Convert.ToInt32.
    /// Setting 120 writes "120", and reading then returns 120, but only while the label holds an
    /// integer string.
    /// </summary>
    public int DroneHeight
    {
        get
        {
            return System.Convert.ToInt32(_droneHeight.text);
        }

        set
        {
            _droneHeight.text = value.ToString();
        }
    }

    public int DroneSpeed
    {
        get
        {
            return System.Convert.ToInt32(_droneSpeed.text);
        }

        set
        {
            _droneSpeed.text = value.ToString();
        }
    }

    /// <summary>
    /// Total and remaining life are two separate labels with the same text round-trip as
    /// DroneHeight; nothing here keeps the two values consistent.
    /// </summary>
    public int LifeAllNum
    {
        get
        {
            return System.Convert.ToInt32(_lifeAllNum.text);
        }

        set
        {
            _lifeAllNum.text = value.ToString();
        }
    }

    public int LifeLeftNum
    {
        get
        {
            return System.Convert.ToInt32(_lifeLeftNum.text);
        }

        set
        {
            _lifeLeftNum.text = value.ToString();
        }
    }

    public Transform Stars
    {
        get
        {
            return _stars;
        }

        set
        {
            _stars = value;
        }
    }

    public Transform TipsPanle
    {
        get
        {
            return tipsPanle;
        }

        set
        {
            tipsPanle = value;
        }
    }

    public Transform TipDefeatedOrvictory
    {
        get
        {
            return defeatedOrvictory;
        }

        set
        {
            defeatedOrvictory = value;
        }
    }

    public Transform Guild
    {
        get
        {
            return guild;
        }

        set
        {
            guild = value;
        }
    }

    public Button TipsDefeatedBackBtn
    {
        get
        {
            return tipsDefeatedBackBtn;
        }

        set
        {
            tipsDefeatedBackBtn = value;
        }
    }

    public int TipsVictoryOrDefeatTitle
    {
        get
        {
            return System.Convert.ToInt32(tipsVictoryOrDefeatTitle.text);
        }

        set
        {
            tipsVictoryOrDefeatTitle.text = value.ToString();
        }
    }

    public Transform MiniMap
    {
        get
        {
            return miniMap;
        }
    }

    public GameObject Rocker
    {
        get
        {
            return mRocker;
        }
    }

    public GameObject RockerR
    {
        get
        {
            return mRockerR;
        }
    }

    public Button ConfirmBtn
    {
        get
        {
            return confirmBtn;
        }
    }

    public Button CancelBtn
    {
        get
        {
            return cancelBtn;
        }
    }

    /// <summary>
    /// Must be set before the victory coroutine reaches its star loop, which runs one frame after
    /// ShowTips is called.
    /// </summary>
    public int StarNum
    {
        get
        {
            return _starNum;
        }

        set
        {
            _starNum = value;
        }
    }

    public Image LifeBar
    {
        get
        {
            return lifeBar;
        }

        set
        {
            lifeBar = value;
        }
    }

    public Transform Good
    {
        get
        {
            return mGood;
        }

        set
        {
            mGood = value;
        }
    }

    public Transform Perfect
    {
        get
        {
            return mPerfect;
        }

        set
        {
            mPerfect = value;
        }
    }

    public Transform StartTip
    {
        get
        {
            return startTip;
        }
    }

    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);
        // Only the prefab asset is stored here. OnInit later searches viewRoot by path, so the
        // prefab must contain every child path used there.
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/AerialVehicle/AerialVehicleView");
    }

    public override void OnInit()
    {
        base.OnInit();
        // If a path does not match the prefab hierarchy, Find returns null and the GetComponent
        // call that follows throws.
        backBtn = viewRoot.transform.Find("BackHall_Button").GetComponent<Button>();
        tipsPanle = viewRoot.transform.Find("TipsPanle");
        defeatedOrvictory = tipsPanle.Find("defeatedOrvictory");
        guild = tipsPanle.Find("guild");
        guildText = guild.Find("Text").GetComponent<Text>();
        startTip = tipsPanle.Find("start");
        tipsDefeatedBackBtn = defeatedOrvictory.Find("backBtn").GetComponent<Button>();
        mRocker = viewRoot.transform.Find("Left/Rocker").gameObject;
        mRockerR = viewRoot.transform.Find("Right/Rocker").gameObject;

        diaLogView = viewRoot.transform.Find("DialogView");
        // Zero scale hides the dialog while keeping its active state; ShowBack grows it from this
        // size.
        diaLogView.localScale = Vector3.zero;
        confirmBtn = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
        cancelBtn = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn").GetComponent<Button>();
        dialogTittle = viewRoot.transform.Find("DialogView/TitleTxt").GetComponent<Text>();
        dialogContent = viewRoot.transform.Find("DialogView/ContentTxt").GetComponent<Text>();
        btnConfirm = viewRoot.transform.Find("DialogView/ConfirmBtnIma/ConfirmBtn/Text").GetComponent<Text>();
        btnCanel = viewRoot.transform.Find("DialogView/CancelBtnIma/CancelBtn/Text").GetComponent<Text>();
        dialogTittle.text = GameMgr.Instance.GetLanguage("title");
        dialogContent.text = GameMgr.Instance.GetLanguage("startGameExitContent");
        btnConfirm.text = GameMgr.Instance.GetLanguage("btnYesStr");
        btnCanel.text = GameMgr.Instance.GetLanguage("btnNoStr");

        guildText.text = GameMgr.Instance.GetLanguage("aerialVehicleGuild");

        _droneHeight = viewRoot.transform.Find("Middle/Height/height").GetComponent<Text>();
        _droneSpeed = viewRoot.transform.Find("Middle/Speed/speed").GetComponent<Text>();
        _lifeAllNum = viewRoot.transform.Find("LifeBar/Number/back").GetComponent<Text>();
        _lifeLeftNum = viewRoot.transform.Find("LifeBar/Number/front").GetComponent<Text>();

        lifeBar = viewRoot.transform.Find("LifeBar/energybar").GetComponent<Image>();
        tipsVictoryOrDefeatTitle = defeatedOrvictory.Find("title").GetComponent<Text>();
        _stars = defeatedOrvictory.Find("Stars");
        mGood = viewRoot.transform.Find("Middle/GoodPerfect/Good");
        mPerfect = viewRoot.transform.Find("Middle/GoodPerfect/Perfect");

        // The mediator is created only after every widget field is assigned, so anything it reads
        // through the properties is already set.
        ThisMediator = new Battle_AerialVehicleMediator("AERIALVEHICLE_MEDIATORS", this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }

    public void ShowBack()
    {
        diaLogView.gameObject.SetActive(true);
        // Pop-in animation: the dialog scales to 1.2x over 0.25s, then settles to normal over
        // 0.15s. The buttons are re-enabled only after the second tween finishes, so clicks are
        // ignored during the animation.
        diaLogView.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(normalScale, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
            {
                for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
                {
                    diaLogView.GetComponentsInChildren<Button>()[i].enabled = true;
                }
            });
        });
    }

    public void Hideback()
    {
        // The buttons are disabled first, so the dialog cannot be pressed again while it closes.
        // The dialog then grows to 1.2x over 0.15s, shrinks to zero over 0.25s, and is
        // deactivated.
        for (int i = 0; i < diaLogView.GetComponentsInChildren<Button>().Length; i++)
        {
            diaLogView.GetComponentsInChildren<Button>()[i].enabled = false;
        }
        diaLogView.transform.DOScale(normalScale * 1.2f, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
        {
            diaLogView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
            {
                diaLogView.gameObject.SetActive(false);
            });
        });
    }

    #region 完成，失败， 结算

    public void ShowTips(CommonTips tipType)
    {
        // The coroutine runs on GameMgr.Instance, so it keeps going regardless of which object
        // calls this method.
        GameMgr.Instance.StartCoroutine(ShowTip(tipType));
    }
    private IEnumerator ShowTip(CommonTips tipType)
    {
        // Waiting one frame lets a StarNum set in the same frame as the call take effect before
        // the stars are lit.
        yield return null;
        // Once the result panel is showing, later calls do nothing, so a second notification
        // cannot restart the slide or change the title.
        if (defeatedOrvictory.gameObject.activeSelf || defeatedOrvictory.gameObject.activeSelf)
            yield break;
        switch (tipType)
        {
            case CommonTips.DEFEAT:
                {
                    tipsVictoryOrDefeatTitle.text = "DEFEAT";
                    break;
                }
            case CommonTips.VICTORY:
                {
                    tipsVictoryOrDefeatTitle.text = "VICTORY";
                    // Activates the first child of each of the first _starNum children of _stars.
                    // With _starNum = 2, children 0 and 1 are lit and the rest keep their current
                    // state.
                    for (int i = 0; i < _starNum; i++)
                    {
                        _stars.GetChild(i).GetChild(0).gameObject.SetActive(true);
                    }
                    break;
                }
        }
        defeatedOrvictory.gameObject.SetActive(true);
        // The panel is placed 979 units below its resting local position and slides up to the
        // local origin over 0.15s.
        defeatedOrvictory.localPosition = new Vector3(0, -979f, 0);
        defeatedOrvictory.DOLocalMove(Vector3.zero, 0.15f).OnComplete(() =>
        {
        });
    }
    #endregion
    /// <summary>
    /// Hiding is immediate and has no animation; only showing goes through the coroutine.
    /// </summary>
    public void ShowGuild(bool isShow)
    {
        if (isShow)
            GameMgr.Instance.StartCoroutine(IShowGuild());
        else
            guild.gameObject.SetActive(false);
    }

    IEnumerator IShowGuild()
    {
        // An already visible guide is left alone, so Guild_OK is not sent a second time.
        if (guild.gameObject.activeSelf)
        {
            yield break;
        }
        guild.gameObject.SetActive(true);
        // The guide grows from half size to full over 0.5s with an InOutBack ease, and Guild_OK is
        // sent only when that tween completes.
        guild.localScale = Vector3.one * .5f;
        guild.DOScale(1, .5f).SetEase(Ease.InOutBack).OnComplete(() =>
        {
            Facadex.Instance.SendNotification("Guild_OK");
        });
    }

}
