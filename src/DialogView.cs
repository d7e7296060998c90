/*
 * Drives the shared modal dialog: OnRegister loads the prefab, OnInit looks up child widgets by
 * path, and assigning a DialogVO to VO switches layout, texts, sprites and frame colors. Each
 * button, and the public DialogBtn, plays a click sound and asks UIManager to hide the dialog
 * window with the matching callback from the current vo. OnInit must run before VO is set, because
 * the setter uses the cached widgets.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogView : UIView
{
    /// <summary>
    /// State codes for BtnCallBack and DialogBtn; each selects one vo callback, and any other value
    /// only plays the click sound.
    /// </summary>
    public const int CONFIRMCALLBACK = 0;

    public const int CANCELCALLBACK = 1;

    public const int IKNOWCALLBACK = 2;

    public const int CLOSECALLBACK = 3;

    DialogVO vo;

    Image dialogBg;

    Image dialogStrBg;

    Image dialogOutFrame;

    Image dialogOutCommonFrame;

    Text dialogTittle;

    Text dialogContent;

    Toggle UnShowAgain;

    Button ConfirmBtn;

    Button CancelBtn;

    Button CloseBtn;

    Button IKnowBtn;

    Transform dialogHelp;

    Text dialogHelpContent;

    Text dialogHelpTittle;

    /// <summary>
    /// Common() tints the background, content background and outer frame with these, given as 0-1
    /// RGBA channels.
    /// </summary>
    Color commonBgColor = new Color(0.21960784f, 0.28235295f, 0.5294118f, 1f);
    Color commonFrameColor = new Color(0.49411765f, 0.6901961f, 1f, 1f);
    Color commonStrBgColor = new Color(1f, 1f, 1f, 1f);

    Color whiteBgColor = new Color(1f, 1f, 1f, 1f);
    Color whiteFrameColor = new Color(1f, 1f, 1f, 1f);
    Color whiteStrBgColor = new Color(1f, 1f, 1f, 1f);

    public override void OnRegister(UIViewType viewType, UIType type)
    {
        base.OnRegister(viewType, type);

        // Only loads the prefab asset into viewRootCache; OnInit reads its widgets from viewRoot,
        // not from this asset.
        viewRootCache = Resources.Load<GameObject>("Prefab/UI/Common/DialogView");
    }

    public override void OnInit()
    {
        base.OnInit();

        // Paths must match the prefab hierarchy; a missing name makes Find return null and the
        // GetComponent call throw.
        dialogBg = viewRoot.transform.Find("dialogBg").GetComponent<Image>();
        dialogStrBg = viewRoot.transform.Find("dialogStrBg").GetComponent<Image>();
        dialogOutFrame = viewRoot.transform.Find("dialogOutFrame").GetComponent<Image>();
        dialogOutCommonFrame = viewRoot.transform.Find("dialogOutCommonFrame").GetComponent<Image>();
        dialogBg.gameObject.SetActive(false);
        dialogStrBg.gameObject.SetActive(false);
        dialogOutFrame.gameObject.SetActive(false);

        dialogTittle = viewRoot.transform.Find("TitleTxt").GetComponent<Text>();
        dialogContent = viewRoot.transform.Find("ContentTxt").GetComponent<Text>();
        UnShowAgain = viewRoot.transform.Find("UnShowAgain").GetComponent<Toggle>();

        ConfirmBtn = viewRoot.transform.Find("ConfirmBtnIma/ConfirmBtn").GetComponent<Button>();
        CancelBtn = viewRoot.transform.Find("CancelBtnIma/CancelBtn").GetComponent<Button>();
        IKnowBtn = viewRoot.transform.Find("IKnowBtnIma/IKnowBtn").GetComponent<Button>();

        // CloseBtn lives under dialogHelp, so it can only be seen and clicked in the help layout.
        CloseBtn = viewRoot.transform.Find("dialogHelp/Close").GetComponent<Button>();
        dialogHelp = viewRoot.transform.Find("dialogHelp");
        dialogHelp.gameObject.SetActive(false);
        dialogHelpContent = dialogHelp.Find("HelpMask/HelpText").GetComponent<Text>();
        dialogHelpTittle = dialogHelp.Find("Title").GetComponent<Text>();

        // Gives vo a default ALERT value so a button press never reads a null vo; it has to follow
        // the lookups above because the setter uses them.
        VoSetting();

        ConfirmBtn.onClick.AddListener(() =>
        {
            BtnCallBack(CONFIRMCALLBACK);
        });

        CancelBtn.onClick.AddListener(() =>
        {
            BtnCallBack(CANCELCALLBACK);
        });

        IKnowBtn.onClick.AddListener(() =>
        {
            BtnCallBack(IKNOWCALLBACK);
        });

        CloseBtn.onClick.AddListener(() =>
        {
            BtnCallBack(CLOSECALLBACK);
        });
    }

    //显示数据初始化
    void VoSetting()
    {
        // Goes through the property, not the field, so the layout is applied; content and button
        // texts keep DialogVO's language defaults.
        VO = new DialogVO()
        {
            dialogType = DialogVO.DialogType.ALERT,
            dialogGameType = DialogVO.DialogGameType.Common,
            title = GameMgr.Instance.GetLanguage("title"),
        };
    }

    //按钮响应事件
    void BtnCallBack(int stateCode)
    {
        // Sound errors are swallowed so a missing clip or audio system can't stop the dialog from
        // closing.
        try
        {
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        }
        catch
        {

        }
        // The callback is passed to HideUI rather than invoked here, so UIManager decides when it
        // runs relative to hiding.
        switch (stateCode)
        {
            case CONFIRMCALLBACK:
                UIManager.Instance.HideUI(UIViewID.DIALOG_WINDOW, vo.confirmCallBack);
                break;
            case CANCELCALLBACK:
                UIManager.Instance.HideUI(UIViewID.DIALOG_WINDOW, vo.cancelCallBack);
                break;
            case IKNOWCALLBACK:
                UIManager.Instance.HideUI(UIViewID.DIALOG_WINDOW, vo.iKnowCallBack);
                break;
            case CLOSECALLBACK:
                UIManager.Instance.HideUI(UIViewID.DIALOG_WINDOW, vo.closeCallBack);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Public counterpart of BtnCallBack for callers outside the view, with the same sound and code
    /// mapping.
    /// </summary>
    public void DialogBtn(int stateCode)
    {
        try
        {
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        }
        catch
        {

        }
        switch (stateCode)
        {
            case CONFIRMCALLBACK:
                UIManager.Instance.HideUI(UIViewID.DIALOG_WINDOW, vo.confirmCallBack);
                break;
            case CANCELCALLBACK:
                UIManager.Instance.HideUI(UIViewID.DIALOG_WINDOW, vo.cancelCallBack);
                break;
            case IKNOWCALLBACK:
                UIManager.Instance.HideUI(UIViewID.DIALOG_WINDOW, vo.iKnowCallBack);
                break;
            case CLOSECALLBACK:
                UIManager.Instance.HideUI(UIViewID.DIALOG_WINDOW, vo.closeCallBack);
                break;
        }
    }

    public DialogVO VO
    {
        // Write-only; each assignment reconfigures every widget, and the stored vo is what later
        // button presses read their callbacks from.
        set
        {
            vo = value;

            //弹框类型设置
            if (vo.dialogType == DialogVO.DialogType.ALERT)
            {
                ConfirmBtn.transform.parent.gameObject.SetActive(false);
                CancelBtn.transform.parent.gameObject.SetActive(false);
                IKnowBtn.transform.parent.gameObject.SetActive(true);

                dialogTittle.gameObject.SetActive(true);
                dialogContent.gameObject.SetActive(true);
                dialogHelp.gameObject.SetActive(false);
            }
            else if (vo.dialogType == DialogVO.DialogType.CONFIRM)
            {
                ConfirmBtn.transform.parent.gameObject.SetActive(true);
                CancelBtn.transform.parent.gameObject.SetActive(true);
                IKnowBtn.transform.parent.gameObject.SetActive(false);

                dialogTittle.gameObject.SetActive(true);
                dialogContent.gameObject.SetActive(true);
                dialogHelp.gameObject.SetActive(false);
            }
            else
            {
                // Any type other than ALERT or CONFIRM hides all three buttons and the plain texts
                // and shows the help panel.
                ConfirmBtn.transform.parent.gameObject.SetActive(false);
                CancelBtn.transform.parent.gameObject.SetActive(false);
                IKnowBtn.transform.parent.gameObject.SetActive(false);

                dialogTittle.gameObject.SetActive(false);
                dialogContent.gameObject.SetActive(false);
                dialogHelp.gameObject.SetActive(true);
            }

            // Title and content go to the help texts for HELP and to the plain texts otherwise, so
            // the hidden set keeps text from an earlier dialog.
            if (vo.dialogType == DialogVO.DialogType.HELP)
            {
                dialogHelpTittle.text = vo.title;
                dialogHelpContent.text = vo.content;
            }
            else
            {
                dialogTittle.text = vo.title;
                dialogContent.text = vo.content;
            }

            //文本信息设置
            UnShowAgain.gameObject.SetActive(vo.showDontShowAgain);
            ConfirmBtn.transform.GetChild(0).GetComponent<Text>().text = vo.confirmBtnStr;
            CancelBtn.transform.GetChild(0).GetComponent<Text>().text = vo.cancelBtnStr;
            IKnowBtn.transform.GetChild(0).GetComponent<Text>().text = vo.iKnowBtnStr;

            //图片设置
            dialogBg.gameObject.SetActive(false);
            // Everything is hidden and then both backgrounds come back, so the outer frames stay
            // off unless Common() enables one, and Help() hides the backgrounds again.
            dialogStrBg.gameObject.SetActive(false);
            dialogOutFrame.gameObject.SetActive(false);
            dialogOutCommonFrame.gameObject.SetActive(false);
            ConfirmBtn.GetComponent<Image>().sprite = vo.ConfirmBtnImg;
            CancelBtn.GetComponent<Image>().sprite = vo.CancelBtnImg;
            IKnowBtn.GetComponent<Image>().sprite = vo.IKnowBtnImg;

            dialogBg.gameObject.SetActive(true);
            dialogStrBg.gameObject.SetActive(true);

            //游戏类型相关设置
            switch (vo.dialogGameType)
            {
                // Other game types keep whatever sprites and colors the backgrounds got from an
                // earlier Common dialog or from the prefab.
                case DialogVO.DialogGameType.Common:
                    Common();
                    break;
                case DialogVO.DialogGameType.Help:
                    Help();
                    break;
                default:
                    break;
            }
        }
    }


    //处理Help样式下的弹框
    void Help()
    {
        // Hides both backgrounds and the outer frame again, so the help panel shows with no common
        // frame behind it.
        dialogOutFrame.gameObject.SetActive(false);
        dialogBg.gameObject.SetActive(false);
        dialogStrBg.gameObject.SetActive(false);
    }

    //处理Common样式下的弹框
    void Common()
    {
        // The only style that shows the outer frame and sets vo's sprites; for example the
        // background tint works out to RGB about 56, 72, 135 out of 255.
        dialogOutFrame.gameObject.SetActive(true);
        dialogBg.sprite = vo.dialogBgVo;
        dialogStrBg.sprite = vo.dialogStrBgVo;
        dialogOutFrame.sprite = vo.dialogOutFrameVo;

        dialogBg.color = commonBgColor;
        dialogStrBg.color = commonStrBgColor;
        dialogOutFrame.color = commonFrameColor;

    }
}
