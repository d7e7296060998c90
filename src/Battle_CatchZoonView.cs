/*
 * Builds and holds the battle screen for the catch mode: OnRegister loads its prefab, and OnInit
 * looks up every button, text and tip panel by child path, fills fixed labels with localized
 * strings and registers a Battle_CatchZoonMediator under CATCH_ZOON_MEDIATOR. The mediator and
 * other code then reach the widgets through this class's properties, several of which convert
 * between an int and a Text's contents. ShowTips opens a victory or defeat panel with a short
 * DOTween animation, showing only the first result that arrives.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Battle_CatchZoonView : UIView
{
    private Button backBtn;
    public Button BackBtn
    {
        get { return backBtn; }
        set { backBtn = value; }
    }

    private Text levelText;
    /// <summary>
    /// Reading parses the label text with Convert.ToInt32, so the label must hold a plain integer;
    /// text such as "3a" makes the getter throw a FormatException. Writing stores the number's
    /// ToString form.
    /// </summary>
    public int LevelText
    {
        get { return System.Convert.ToInt32(levelText.text); }
        set { levelText.text = value.ToString(); }
    }
    private Transform firePoint;
    private GameObject firePointImage;
    public GameObject FirePointImage
    {
        get { return firePointImage; }
        set { firePointImage = value; }
    }

    private Transform tipsPanle;
    public Transform TipsPanle
    {
        get { return tipsPanle; }
        set { tipsPanle = value; }
    }

    private GameObject tipsDefeated;
    public GameObject TipsDefeated
    {
        get { return tipsDefeated; }
        set { tipsDefeated = value; }
    }
    private Button tipsDefeatedBackBtn;
    public Button TipsDefeatedBackBtn
    {
        get { return tipsDefeatedBackBtn; }
        set { tipsDefeatedBackBtn = value; }
    }

    private Image tipsDefeatedTextImg;
    public Image TipsDefeatedTextImg
    {
        get { return tipsDefeatedTextImg; }
        set { tipsDefeatedTextImg = value; }
    }

    private GameObject tipsVictory;
    public GameObject TipsVictory
    {
        get { return tipsVictory; }
        set { tipsVictory = value; }
    }
    private Button tipsVictoryBackBtn;
    public Button TipsVictoryBackBtn
    {
        get { return tipsVictoryBackBtn; }
        set { tipsVictoryBackBtn = value; }
    }

    private Image tipsVictoryTextImg;
    public Image TipsVictoryTextImg
    {
        get { return tipsVictoryTextImg; }
        set { tipsVictoryTextImg = value; }
    }

    private Text tipsVictoryNowkillEnemyNumValue;
    /// <summary>
    /// Same int-to-text conversion as LevelText, applied to the victory panel's value label.
    /// </summary>
    public int TipsVictoryNowkillEnemyNumValue
    {
        get { return System.Convert.ToInt32(tipsVictoryNowkillEnemyNumValue.text); }
        set { tipsVictoryNowkillEnemyNumValue.text = value.ToString(); }
    }

    private Text tipsDefeatedNowkillEnemyNumValue;
    /// <summary>
    /// Same conversion for the defeat panel's value label; both panels can show a score
    /// independently.
    /// </summary>
    public int TipsDefeatedNowkillEnemyNumValue
    {
        get { return System.Convert.ToInt32(tipsDefeatedNowkillEnemyNumValue.text); }
        set { tipsDefeatedNowkillEnemyNumValue.text = value.ToString(); }
    }

    private Text mGoalScoreText;
    public Text GoalScoreText
    {
        get { return mGoalScoreText; }
        set { mGoalScoreText = value; }
    }

    private Text mNowScoreText;
    public Text NowScoreText
    {
        get { return mNowScoreText; }
        set { mNowScoreText = value; }
    }

    private Text mRestPracticeText;
    public Text RestPracticeText
    {
        get { return mRestPracticeText; }
        set { mRestPracticeText = value; }
    }

    public Transform FirePoint
    {
        get
        {
            return firePoint;
        }

        set
        {
            firePoint = value;
        }
    }

    /// <summary>
    /// Has a getter only and is filled in OnInit from the AR camera's FirePoint child, so it lives
    /// outside this view's prefab.
    /// </summary>
    private Transform fireTarget;

    public Transform FireTarget
    {
        get
        {
            return fireTarget;
        }
    }

    private Text getScore;
    public Text GetScore
    {
        get { return getScore; }
        set { getScore = value; }
    }
        
    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);

        // Only the prefab is cached here; the child lookups in OnInit read viewRoot.
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Battle/CatchZoon/CatchZoonView");
    }

    /// <summary>
    /// Each Find path must match the CatchZoonView prefab's hierarchy; a renamed child makes Find
    /// return null and the following GetComponent call throws.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();

        backBtn = viewRoot.transform.Find("BackHall_Button").GetComponent<Button>();
        levelText = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text").GetComponent<Text>();

        // FirePoint is taken from the muzzle-flash smoke point, while firePointImage is a separate
        // FirePoint object under the root.
        firePoint = viewRoot.transform.Find("MuzzleFlash/Smoke/Point");
        firePointImage = viewRoot.transform.Find("FirePoint").gameObject;

        mGoalScoreText = viewRoot.transform.Find("Right/GoalScore/GoalScoreText").GetComponent<Text>();
        mNowScoreText = viewRoot.transform.Find("Right/NowScore/NowScoreText").GetComponent<Text>();
        mRestPracticeText = viewRoot.transform.Find("Middle/RestPractice/RestPracticeNum").GetComponent<Text>();
        getScore = viewRoot.transform.Find("Middle/Score/GetScore").GetComponent<Text>();

        // Both result panels hang under this one TipsPanle node.
        tipsPanle = viewRoot.transform.Find("TipsPanle");
        tipsDefeated = tipsPanle.Find("defeated").gameObject;
        tipsDefeatedTextImg = tipsDefeated.transform.Find("defeatedTextImg").GetComponent<Image>();
        tipsDefeatedNowkillEnemyNumValue = tipsDefeated.transform.Find("nowkillEnemyNumValue").GetComponent<Text>();
        tipsDefeatedStr = tipsDefeated.transform.Find("nowkillEnemyNumTittle").GetComponent<Text>();
        // Both panels' title labels get the same bottleGetScore string.
        tipsDefeatedStr.text = GameMgr.Instance.GetLanguage("bottleGetScore");
        tipsDefeatedBackBtn = tipsDefeated.transform.Find("backBtn").GetComponent<Button>();

        tipsVictory = tipsPanle.Find("victory").gameObject;
        tipsVictoryTextImg=tipsVictory.transform.Find("victoryTextImg").GetComponent<Image>();
        tipsVictoryStr = tipsVictory.transform.Find("nowkillEnemyNumTittle").GetComponent<Text>();
        tipsVictoryStr.text = GameMgr.Instance.GetLanguage("bottleGetScore");
        tipsVictoryNowkillEnemyNumValue = tipsVictory.transform.Find("nowkillEnemyNumValue").GetComponent<Text>();
        tipsVictoryBackBtn = tipsVictory.transform.Find("backBtn").GetComponent<Button>();

        fireTarget = UIManager.Instance.ARCamera.transform.Find("FirePoint");

        // These Text components sit on the group nodes and get their localized labels in the block
        // below.
        mTextTimeStr = viewRoot.transform.Find("Right/GoalScore").GetComponent<Text>();
        mTextGoalStr = viewRoot.transform.Find("Right/NowScore").GetComponent<Text>();
        mTextTitleLeftStr = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text_Left").GetComponent<Text>();
        mTextTitleRightStr = viewRoot.transform.Find("GameLevel_Image/GameLevel_Text_Right").GetComponent<Text>();
        mTextRestPracticeStr = viewRoot.transform.Find("Middle/RestPractice").GetComponent<Text>();

        mTextTimeStr.text = GameMgr.Instance.GetLanguage("blockGoalScoreNum");
        mTextGoalStr.text = GameMgr.Instance.GetLanguage("blockNowScoreNum");
        mTextTitleLeftStr.text = GameMgr.Instance.GetLanguage("bottleTitleLeftStr");
        mTextTitleRightStr.text = GameMgr.Instance.GetLanguage("bottleTitleRightStr");
        mTextRestPracticeStr.text = GameMgr.Instance.GetLanguage("blockRestPracticeNum");

        // The mediator gets this view and is registered last, so every field it can read is
        // already assigned.
        ThisMediator = new Battle_CatchZoonMediator("CATCH_ZOON_MEDIATOR", this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }

    /// <summary>
    /// GameMgr.Instance hosts the coroutine, so it runs on that object.
    /// </summary>
    public void ShowTips(BOTips tipType)
    {
        GameMgr.Instance.StartCoroutine(ShowTip(tipType));
    }

    Text mTextTimeStr;
    Text mTextGoalStr;
    Text mTextTitleLeftStr;
    Text mTextTitleRightStr;
    Text mTextRestPracticeStr;
    Text tipsDefeatedStr;
    Text tipsVictoryStr;
    private IEnumerator ShowTip(BOTips tipType)
    {
        // Waiting one frame lets a victory or defeat requested in the same frame settle before the
        // checks below.
        yield return null;
        switch (tipType)
        {
            case BOTips.DEFEATED:

                // Once either panel is visible, later requests of both kinds are ignored, so the
                // first result stays on screen.
                if (tipsDefeated.activeSelf || tipsVictory.activeSelf)
                {
                    yield break;
                }

                tipsDefeated.SetActive(true);
                // The defeat panel slides from 979 units below to its resting position over 0.15
                // s.
                tipsDefeated.transform.localPosition = new Vector3(0, -979, 0);
                tipsDefeated.transform.DOLocalMove(Vector3.zero, 0.15f).OnComplete(() =>
                {
                });

                break;
            case BOTips.VICTORY:

                if (tipsVictory.activeSelf || tipsDefeated.activeSelf)
                {
                    yield break;
                }

                tipsVictory.SetActive(true);
                // The victory panel shrinks from ten times its size to normal over 0.2 s.
                tipsVictory.transform.localScale = new Vector3(10, 10, 10);
                tipsVictory.transform.DOScale(Vector3.one, 0.2f).OnComplete(() => { });
                break;
            default:
                break;
        }
    }

    public override void Update()
    {
        base.Update();
    }
}
