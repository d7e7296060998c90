/*
 * Builds the login screen from a prefab and exposes its buttons and two panels to LoginMediator.
 * OnRegister loads the prefab into viewRootCache. OnInit then finds each child by path, fills
 * labels with localised strings and the app version, shows the Chinese or English button images,
 * and finally creates and registers the mediator. The mediator must come last because its
 * constructor wires listeners to the buttons found here.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginView : UIView
{
    private Button helpBtn;
    public Button qaBtn;

    private Text helpBtnStr;
    private Text qaBtnStr;
    private Text startStr;
    private Text sureStr;
    private Text touristStr;
    private Text versionStr;
    public Button HelpBtn
    {
        get { return helpBtn; }
        set { helpBtn = value; }
    }
    public Button QABtn
    {
        get { return qaBtn; }
        set { qaBtn = value; }
    }

    public Button sureBtn;
    public Button SureBtn
    {
        get { return sureBtn; }
        set { sureBtn = value; }
    }

    public Button touristBtn;
    public Button TouristBtn
    {
        get { return touristBtn; }
        set { touristBtn = value; }
    }
    public Button backTouristBtn;
    public Button BackTouristBtn
    {
        get { return backTouristBtn; }
        set { backTouristBtn = value; }
    }

    public GameObject sureCh;
    public GameObject sureEn;
    public GameObject touristCh;
    public GameObject touristEn;
    /// <summary>
    /// Both panels are read-only from outside; LoginMediator switches between them with SetActive.
    /// </summary>
    private GameObject blueConnect;
    public GameObject BlueConnect
    {
        get { return blueConnect; }
    }
    private GameObject blueConnectSure;
    public GameObject BlueConnectSure
    {
        get { return blueConnectSure; }
    }
    /// <summary>
    /// Only loads the prefab; no child lookup happens until OnInit.
    /// </summary>
    public override void OnRegister(UIViewType viewType, global::UIType type)
    {
        base.OnRegister(viewType, type);
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Login/LoginView");
    }
    /// <summary>
    /// Each path must exist in the prefab: Transform.Find returns null for a missing one, and the
    /// GetComponent or gameObject access that follows then throws.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        helpBtn = viewRoot.transform.Find("BluetoothConnect/HelpBtn").GetComponent<Button>();
        qaBtn = viewRoot.transform.Find("BluetoothConnect/UseIntroduceBtn").GetComponent<Button>();
        sureBtn = viewRoot.transform.Find("BluetoothConnectSure/SureBtn").GetComponent<Button>();
        touristBtn = viewRoot.transform.Find("BluetoothConnectSure/TouristBtn").GetComponent<Button>();
        backTouristBtn = viewRoot.transform.Find("BluetoothConnect/BackBtn").GetComponent<Button>();

        blueConnect = viewRoot.transform.Find("BluetoothConnect").gameObject;
        blueConnect.SetActive(false);
        blueConnectSure = viewRoot.transform.Find("BluetoothConnectSure").gameObject;
        blueConnect.SetActive(false);

        // Label text is set once here from GameMgr.GetLanguage keys.
        helpBtnStr = viewRoot.transform.Find("BluetoothConnect/HelpBtn/HelpStr").GetComponent<Text>();
        helpBtnStr.text = GameMgr.Instance.GetLanguage("HelpStr");
        qaBtnStr = viewRoot.transform.Find("BluetoothConnect/UseIntroduceBtn/UseStr").GetComponent<Text>();
        qaBtnStr.text = GameMgr.Instance.GetLanguage("UseStr");
        startStr = viewRoot.transform.Find("BluetoothConnectSure/SureBtn/SureBtnStr").GetComponent<Text>();
        startStr.text=GameMgr.Instance.GetLanguage("LoginBlueStartStr");

        sureStr= viewRoot.transform.Find("BluetoothConnectSure/Str").GetComponent<Text>();
         sureStr.text = GameMgr.Instance.GetLanguage("LoginBlueStr");
        touristStr = viewRoot.transform.Find("BluetoothConnectSure/TouristBtn/TouristBtnStr").GetComponent<Text>();
        touristStr.text= GameMgr.Instance.GetLanguage("LoginBlueTouristStr");

        versionStr = viewRoot.transform.Find("BluetoothConnect/version").GetComponent<Text>();
        versionStr.text = Application.version;

        sureCh = viewRoot.transform.Find("BluetoothConnectSure/SureBtn/SureBtnChImg").gameObject;
        sureEn = viewRoot.transform.Find("BluetoothConnectSure/SureBtn/SureBtnEnImg").gameObject;
        touristCh = viewRoot.transform.Find("BluetoothConnectSure/TouristBtn/TouristBtnChImg").gameObject;
        touristEn = viewRoot.transform.Find("BluetoothConnectSure/TouristBtn/TouristBtnEnImg").gameObject;
        
         // Language CH shows the Chinese images and EN the English ones; any other value leaves
         // them as the prefab has them.
         if(GameMgr.Instance.GetLanguageInt()==GameMgr.CH)
        {
            sureCh.SetActive(true);
            sureEn.SetActive(false);
            touristCh.SetActive(true);
            touristEn.SetActive(false);
        }
         else if (GameMgr.Instance.GetLanguageInt() ==GameMgr.EN)
        {
            sureCh.SetActive(false);
            sureEn.SetActive(true);
            touristCh.SetActive(false);
            touristEn.SetActive(true);
        }


        // Registered under the same name LoginMgr.OnDestroy removes, so the two strings must stay
        // equal.
        ThisMediator = new LoginMediator("LOGIN_MEDIATOR", this);
        Facadex.Instance.RegisterMediator(ThisMediator);
    }
}
