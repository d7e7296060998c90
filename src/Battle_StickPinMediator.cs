/*
 * Runs a pin-throwing round in which the player aims a pin with the AR camera, fires it at a
 * rotating washer, and wins once the stuck pins reach the level's goal score. The constructor
 * reads the current level board from the stick-pin proxy, scales and places the scene objects,
 * then either shows the guide UI or starts at once. After the guide closes, the first pin is
 * spawned. Each Update keeps an unfired pin in front of the camera and spins the washer. Physics
 * results come back as PIN_STICK or PIN_PIN notifications, which turn into a SHOWTIPS victory or
 * defeat; victory also advances the level and saves progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

public class Battle_StickPinMediator : Mediatorx
{
    readonly Battle_StickPinView mView;
    readonly HallProxy mHallProxy;
    readonly StickPinProxy mStickPinProxy;
    GameObject mTerrain;
    Transform mPin;
    GameObject mPinObj;
    GameObject mPinObjNow;
    Transform mHousingWasher;
    Transform mHousingWasherPin;
    /// <summary>
    /// Twelve preset pin slots around the washer, filled in slot order 1..12 by InitPF.
    /// </summary>
    Transform[] mPinOriginal = new Transform[12];
    bool mIsPin;
    /// <summary>
    /// True while the current pin is still being aimed and follows the camera; OnFire clears it so
    /// the pin can be launched only once.
    /// </summary>
    bool mIsOnFire;
    int mPinScore;
    /// <summary>
    /// Set 0.65 s after a result is shown; until then TRIGGER_PRESSED after victory or defeat is
    /// ignored, so a held trigger cannot skip the result screen.
    /// </summary>
    bool isNotOpen;
    /// <summary>
    /// Guards against starting the delay coroutine more than once per round.
    /// </summary>
    bool isNotOpenStar;

    /// <summary>
    /// One washer colour per level, indexed by NowLevel - 1, so NowLevel must stay between 1 and
    /// 12.
    /// </summary>
    Color[] mStickColor = new Color[]
    {
        new Color(0.8666667f, 0.24705882f, 0.24705882f, 1f),
        new Color(0.9137255f, 0.76862746f, 0.17254902f, 1f),
        new Color(0.9137255f, 0.4627451f, 0.17254902f, 1f),
        new Color(0.87058824f, 0.9137255f, 0.17254902f, 1f),
        new Color(0.627451f, 0.9137255f, 0.17254902f, 1f),
        new Color(0.6509804f, 0.85882354f, 0.32156864f, 1f),
        new Color(0.32156864f, 0.7882353f, 0.30588236f, 1f),
        new Color(0.30588236f, 0.7882353f, 0.5294118f, 1f),
        new Color(0.30588236f, 0.6666667f, 0.7882353f, 1f),
        new Color(0.5137255f, 0.35686275f, 0.7882353f, 1f),
        new Color(0.69803923f, 0.39215687f, 0.80784315f, 1f),
        new Color(0.80784315f, 0.39215687f, 0.5568628f, 1f)
    };

    public Battle_StickPinMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        mView = obj as Battle_StickPinView;
        mStickPinProxy = Facadex.Instance.RetrieveProxy("STICKPIN_PROXY") as StickPinProxy;
        mHallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        InitPF();
    }

    private void InitPF()
    {
        // Clears all three result flags first, because Update, BackHall and TRIGGER_PRESSED branch
        // on them.
        mStickPinProxy.IsVictory = false;
        mStickPinProxy.IsTAS = false;
        mStickPinProxy.IsDefeat = false;
        ARCameraController.Instance.SetWebCamActive(false);
        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("STICKPIN_BG"), true);
        mView.FirePointImage.SetActive(mStickPinProxy.LevelBoard.isShowPoint);
        mView.LevelText = mStickPinProxy.NowLevel;
        mView.GoalScoreText.text = mStickPinProxy.LevelBoard.goalScore.ToString();
        mPinScore = 0;
        mView.NowScoreText.text = mPinScore.ToString();
        RegisterModel();
        mTerrain = SceneMgr.Instance.SceneNow;
        mPin = mTerrain.transform.Find("StickPin/Pin").transform;
        mPinObj = mTerrain.transform.Find("StickPin/PinObj/PinPre").gameObject;
        // Scales the pin template per axis by pinSize, so every spawned pin inherits the level's
        // size.
        mPinObj.transform.localScale = new Vector3(mPinObj.transform.localScale.x * mStickPinProxy.LevelBoard.pinSize[0], mPinObj.transform.localScale.y * mStickPinProxy.LevelBoard.pinSize[1], mPinObj.transform.localScale.z * mStickPinProxy.LevelBoard.pinSize[2]);
        mHousingWasher = mTerrain.transform.Find("StickPin/HousingWasher").transform;
        mHousingWasher.transform.Find("HousingWasher").GetComponent<MeshRenderer>().material.color = mStickColor[mStickPinProxy.NowLevel - 1];
        mHousingWasherPin = mTerrain.transform.Find("StickPin/HousingWasher/HousingPin").transform;
        string _nodeOriginalPath = "StickPin/HousingWasher/HousingPinOriginal/";
        string _nodeOriginalPath1 = String.Empty;
        for (int i = 1; i <= 12; i++)
        {
            _nodeOriginalPath1 = _nodeOriginalPath + i;
            mPinOriginal[i - 1] = mTerrain.transform.Find(_nodeOriginalPath1).transform;
            // Puts slot i on a circle at (i-1)*30 degrees, with x = r·sin and z = r·cos. The
            // radius r = 15 + colliderDepth·(1 - pinSize.z) pushes smaller pins outward. For
            // example, with collider depth 2 and pinSize.z 0.5, r = 16, and slot 4 (90°) sits at
            // (16, 0, 0).
            mPinOriginal[i - 1].localPosition = new Vector3((15 + mPinOriginal[i - 1].Find("PinPreOriginal").GetComponent<BoxCollider>().size.z * (1 - mStickPinProxy.LevelBoard.pinSize[2])) * Mathf.Sin((i - 1) * 30 * 3.1415927f / 180), 0, (15 + mPinOriginal[i - 1].Find("PinPreOriginal").GetComponent<BoxCollider>().size.z * (1 - mStickPinProxy.LevelBoard.pinSize[2])) * Mathf.Cos((i - 1) * 30 * 3.1415927f / 180));
        }

        // originalPin holds 1-based slot numbers of pins already stuck at level start; each one is
        // scaled like the template and shown.
        for (int i = 0; i < mStickPinProxy.LevelBoard.originalPin.Length; i++)
        {
            mPinOriginal[mStickPinProxy.LevelBoard.originalPin[i] - 1].localScale = new Vector3(mPinOriginal[mStickPinProxy.LevelBoard.originalPin[i] - 1].transform.localScale.x * mStickPinProxy.LevelBoard.pinSize[0], mPinOriginal[mStickPinProxy.LevelBoard.originalPin[i] - 1].transform.localScale.y * mStickPinProxy.LevelBoard.pinSize[1], mPinOriginal[mStickPinProxy.LevelBoard.originalPin[i] - 1].transform.localScale.z * mStickPinProxy.LevelBoard.pinSize[2]);
            mPinOriginal[mStickPinProxy.LevelBoard.originalPin[i] - 1].gameObject.SetActive(true);
        }

        // When the guide is shown, play does not start until a Guild_CLOSE notification calls
        // GuildClose.
        if (mStickPinProxy.LevelBoard.isShowGuild)
        {
            GuildProxy guildProxyProxy = Facadex.Instance.RetrieveProxy("GUILD_PROXY") as GuildProxy;
            guildProxyProxy.NowGame = mStickPinProxy.LevelBoard.isShowGuildPosition;
            UIManager.Instance.ShowUI(UIViewID.GUILD_VIEW, null);
        }
        else
        {
            GuildClose();
        }
    }

    private void GuildClose()
    {
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, true);
        // Listeners are added here rather than in the constructor, so buttons only work once play
        // begins.
        ButtonAddClik();
        StartPin();
    }


    #region INotification

    public override IList<string> ListNotificationInterests()
    {
        IList<string> NotificationList = new List<string>();
        NotificationList.Add("SHOWTIPS");
        NotificationList.Add("TRIGGER_PRESSED");
        NotificationList.Add("Guild_CLOSE");
        NotificationList.Add("PIN_STICK");
        NotificationList.Add("PIN_PIN");
        return NotificationList;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "SHOWTIPS":
            {
                // Sends TRIGGER_PRESSED_UP first so a held trigger is released before the result
                // screen appears.
                if ((BOTips) notification.Body == BOTips.VICTORY )
                {
                    Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
                    mStickPinProxy.IsVictory = true;
                    mView.TipsVictoryNowkillEnemyNumValue = mPinScore;
                    // The level advances only when a later board exists. On the last board, IsTAS
                    // is set and NowLevel stays unchanged; for example, with 12 boards, clearing
                    // level 12 keeps NowLevel at 12.
                    if (mStickPinProxy.NowLevel < mStickPinProxy.ListLevelBoard.Count)
                    {
                            mStickPinProxy.NowLevel++;
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                            mView.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG");
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            mView.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG_ENGLISH");
                        }
                    }
                    else
                    {
                        mStickPinProxy.IsTAS = true;
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                            mView.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            mView.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
                        }
                    }

                    // NowLevel has already been advanced, so clearing level 3 records 4 as the new
                    // highest allowed level, and only if it beats the stored value.
                    if (mStickPinProxy.NowLevel > mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType])
                    {
                        mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType] = mStickPinProxy.NowLevel;
                        mHallProxy.RecordPlayerPrefs(mHallProxy.gameType);
                        mHallProxy.SavePlayerPrefs("STICKPIN_LU_LEVEL");
                    }

                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_VICTORY"));
                }
                else if ((BOTips) notification.Body == BOTips.DEFRATED)
                {
                    Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
                    mView.TipsDefeatedNowkillEnemyNumValue = mPinScore;
                    mStickPinProxy.IsDefeat = true;
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_DEFEATED"));
                    if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                    {
                        mView.TipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI");
                    }
                    else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                    {
                        mView.TipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI_ENGLISH");
                    }

                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }
                }
                mView.ShowTips((BOTips) notification.Body);
                break;
            }
            case "TRIGGER_PRESSED":
            {
                // After a result, the trigger acts as a continue button once isNotOpen is set;
                // during play it fires the pin.
                if (mStickPinProxy.IsTAS || mStickPinProxy.IsVictory)
                {
                    if (isNotOpen)
                    {
                        VictoryGameOver();
                    }
                }
                else if (mStickPinProxy.IsDefeat)
                {
                    if (isNotOpen)
                    {
                        SceneMgr.Instance.ChangeScene("Hall", null);
                    }
                }
                else
                {
                    OnFire();
                }
            }
                break;
            case "Guild_CLOSE":
            {
                GuildClose();
                break;
            }
            case "PIN_STICK":
            {
                PinStick();
                break;
            }
            case "PIN_PIN":
            {
                PinPin();
                break;
            }
        }
    }

    #endregion

    private IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
        yield break;
    }

    private void ButtonAddClik()
    {
        mView.BackBtn.onClick.AddListener(BackHall);
        mView.ConfirmBtn.onClick.AddListener(BackConfirm);
        mView.CancelBtn.onClick.AddListener(BackCancel);
        mView.DefBtn.onClick.AddListener(() => { SceneMgr.Instance.ChangeScene("Hall", null); });
        mView.VicBtn.onClick.AddListener(VictoryGameOver);
    }

    private void BackConfirm()
    {
        SceneMgr.Instance.ChangeScene("Hall", null);
    }

    /// <summary>
    /// canTrigger stays off after a result, so cancelling the back dialog cannot resume firing.
    /// </summary>
    private void BackCancel()
    {
        mView.Hideback();
        if (mStickPinProxy.IsVictory || mStickPinProxy.IsDefeat)
        {
            return;
        }
        ExternalConnectionScripts.Instance.canTrigger = true;
    }

    void RegisterModel()
    {
        
    }

    void BackHall()
    {
        // Once a result exists, back leaves immediately; during play it opens a confirmation
        // dialog and blocks the trigger while the dialog is open.
        if (mStickPinProxy.IsVictory || mStickPinProxy.IsDefeat || mStickPinProxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
        }
        else
        {
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
            mView.ShowBack();
            ExternalConnectionScripts.Instance.canTrigger = false;
        }
    }

    void VictoryGameOver()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        // After the final board, this returns to the hall and clears IsTAS; otherwise it reloads
        // this scene, which starts at the already advanced NowLevel.
        if (mStickPinProxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
            mStickPinProxy.IsTAS = false;
        }
        else
        {
            SceneMgr.Instance.ChangeScene("Battle_StickPin", null);
        }
    }

    void DestroyAll()
    {
        
    }

    private void StartPin()
    {
        GameMgr.Instance.SetGameCoroutine(CreatePin());
    }

    private IEnumerator CreatePin()
    {
        // Waits one frame before spawning the next pin.
        yield return null;
        mPinObjNow = null;
        mPinObjNow = UnityEngine.Object.Instantiate(mPinObj);
        mPinObjNow.transform.SetParent(mPin,false);
        // Places the pin 7.5 units along the horizontal part of the camera's forward vector at
        // height -6. The look target lies far along the same direction, so the pin's forward axis
        // points outward toward the washer.
        mPinObjNow.transform.position = new Vector3(UIManager.Instance.ARCamera.transform.forward.x * 7.5f, -6, UIManager.Instance.ARCamera.transform.forward.z * 7.5f);
        mPinObjNow.transform.LookAt(new Vector3(UIManager.Instance.ARCamera.transform.forward.x * 1000, -6, UIManager.Instance.ARCamera.transform.forward.z * 1000));
        mPinObjNow.SetActive(true);
        mIsOnFire = true;
        mIsPin = false;
    }

    void OnPinUpdate()
    {
        // Only a pin that has not yet been fired tracks the camera.
        if (!mIsPin && mIsOnFire)
        {
            mPinObjNow.transform.position = new Vector3(UIManager.Instance.ARCamera.transform.forward.x * 7.5f, -6, UIManager.Instance.ARCamera.transform.forward.z * 7.5f);
            mPinObjNow.transform.LookAt(new Vector3(UIManager.Instance.ARCamera.transform.forward.x * 1000, -6, UIManager.Instance.ARCamera.transform.forward.z * 1000));
        }
    }

    private void OnFireFly()
    {
        if (!mIsPin && !mIsOnFire)
        {
            // Called right after OnFire clears mIsOnFire, so the push along the pin's facing,
            // scaled by pinSpeed, is applied once per pin.
            mPinObjNow.GetComponent<Rigidbody>().AddForce(mPinObjNow.transform.forward * mStickPinProxy.LevelBoard.pinSpeed);
        }
    }

    void PinStick()
    {
        // Reparents the pin under the washer so it turns with it from then on.
        mPinObjNow.transform.SetParent(mHousingWasherPin);
        mPinScore += mStickPinProxy.LevelBoard.oneScore;
        mView.NowScoreText.text = mPinScore.ToString();
        // For example, with oneScore 10 and goalScore 50, the fifth stuck pin triggers victory;
        // any earlier stick spawns the next pin.
        if (mPinScore >= mStickPinProxy.LevelBoard.goalScore)
        {
            Facadex.Instance.SendNotification("SHOWTIPS", BOTips.VICTORY);
        }
        else
        {
            StartPin();
        }
    }

    void PinPin()
    {
        // A pin hitting another pin ends the round as a defeat.
        Facadex.Instance.SendNotification("SHOWTIPS", BOTips.DEFRATED);
    }

    void OnFire()
    {
        if (mIsOnFire)
        {
            mIsOnFire = false;
            OnFireFly();
        }
    }

    public override void Update()
    {
        base.Update();
        OnPinUpdate();
        if (!mStickPinProxy.IsVictory && !mStickPinProxy.IsDefeat && !mStickPinProxy.IsTAS)
        {
            // Spins the washer about Y at stickSpeed degrees per second, but only while no result
            // has been reached.
            mHousingWasher.Rotate(new Vector3(0, mStickPinProxy.LevelBoard.stickSpeed*Time.deltaTime, 0));
        }
    }

    public override void OnRemove()
    {
        GameMgr.Instance.StopGameCoroutine(CreatePin());
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        ARCameraController.Instance.SetWebCamActive(false);
        base.OnRemove();
        Facadex.Instance.RemoveMediator("STICKPIN_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.STICK_PIN_VIEW);
        DestroyAll();
    }
}
