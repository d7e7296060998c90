/*
 * Runs one level of a bird-jumping game. Setup reads the current level from the jump-bird proxy,
 * tints the bird, ground and stones from per-level color tables, and places the bird at that
 * level's start point. It enables only that level's circle group and swaps the AR camera for a
 * follow camera. During play, a trigger press pushes the bird. Crossings must arrive in circle
 * order and each one collects a star. A floor hit or a wrong crossing posts defeat, and the last
 * star posts victory. Outcome flags then stop the camera follow and turn trigger presses into
 * scene changes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using System.Collections.Generic;
using PureMVC.Interfaces;

public class Battle_JumpBirdMediator : Mediatorx
    , IMediator
{
    /// <summary>
    /// Pool of score texts cloned from the view's GetScore object, created with a count of 3 in
    /// InitPF; ShowScore takes from it and Recycle returns to it.
    /// </summary>
    private BufferPool mBufferPool;
    private BufferPoolContorller mBufferPoolContorller;
    private readonly Battle_JumpBirdView mView;
    private readonly HallProxy mHallProxy;
    private readonly JumpBirdProxy mJumpBirdProxy;
    private GameObject mTerrain;
    /// <summary>
    /// Starting local position of the score text, written back on recycle so a reused text starts
    /// its rise from the same spot.
    /// </summary>
    private Vector3 mScoreVec;
    private Transform mBird;
    private Vector3 mCameraVec, mBirdOrientationsVec;
    /// <summary>
    /// Bird start points BirthPlace1..BirthPlace12, one per level; its length of 12 also sets how
    /// many circle groups InitPF looks up.
    /// </summary>
    private Transform[] mBirdOriPosition = new Transform[12];
    private Vector3 mMiniPositionVec;
    private Transform PlayerCamera;
    /// <summary>
    /// Circle groups CircleBirthPlace0..CircleBirthPlace11; only the current level's group stays
    /// active.
    /// </summary>
    private Transform[] mCircleBirthPlace = new Transform[12];
    /// <summary>
    /// These three arrays are sized to the child count of the current level's group; a slot whose
    /// star or Plane child is missing stays null.
    /// </summary>
    private Transform[] mCircle;
    private Transform[] mCircleBirthPlaceStar;
    private Transform[] mCircleBirthPlaceStarPlane;
    /// <summary>
    /// Index of the next circle the bird must cross, starting at 0.
    /// </summary>
    private int mStarNow;
    private Transform mGroundTra;
    private Transform mStoneTra;
    /// <summary>
    /// Stars still needed, starting at the level's goalScore; reaching 0 wins the level.
    /// </summary>
    private int mStarNum;
    /// <summary>
    /// Field of view written back to the player camera in OnRemove.
    /// </summary>
    private int mPlayerCameraFiew = 60;

    Color mStarNormalColor = new Color(255, 248, 0, 255);
    Color mStarGrayColor = new Color(0, 0, 0, 255);
    /// <summary>
    /// One color per level, read at NowLevel - 1, like mGroundColor and mStoneColor, so NowLevel
    /// must stay within 1..12.
    /// </summary>
    Color[] mBirdColor = new Color[]
    {
        new Color(226 / 255f,0,64 / 255f),
        new Color(190 / 255f,33 / 255f,216 / 255f),
        new Color(45 / 255f,59 / 255f,203 / 255f),
        new Color(45 / 255f,150/255f,203/255f),
        new Color(96 / 255f,203/255f,45/255f),
        new Color(200/255f,203/255f,45/255f),
        new Color(203/255f,100 / 255f,45/255f),
        new Color(226 / 255f,0,64 / 255f),
        new Color(169 / 255f,234 / 255f,207 / 255f),
        new Color(203/255f,100 / 255f,45/255f),
        new Color(45 / 255f,150/255f,203/255f),
        new Color(190 / 255f,33 / 255f,216 / 255f),
    };

    Color[] mGroundColor = new Color[]
    {
        new Color (54/255f, 173/255f, 53/255f),
        new Color (54/255f, 173/255f, 53/255f),
        new Color (54/255f, 173/255f, 53/255f),
        new Color (61/255f, 137/255f, 65/255f),
        new Color (61/255f, 137/255f, 65/255f),
        new Color (61/255f, 137/255f, 65/255f),
        new Color (173/255f,165/255f,57/255f),
        new Color (173/255f,165/255f,57/255f),
        new Color (173/255f,165/255f,57/255f),
        new Color (197/255f,58/255f,113/255f),
        new Color (197/255f,58/255f,113/255f),
         new Color (199/255f,144/255f,0/255f),
    };

    Color[] mStoneColor = new Color[]
    {
        new Color(100/255f,106/255f,141/255f),
        new Color(100/255f,106/255f,141/255f),
        new Color(100/255f,106/255f,141/255f),
        new Color(81/255f,94/255f,93/255f),
        new Color(81/255f,94/255f,93/255f),
        new Color(81/255f,94/255f,93/255f),
        new Color(169/255f,113/255f,53/255f),
        new Color(169/255f,113/255f,53/255f),
        new Color(169/255f,113/255f,53/255f),
        new Color(246/255f,148/255f,199/255f),
        new Color(246/255f,148/255f,199/255f),
        new Color(1,121/255f,0/255f),
        };

    public float smoothTime = 0.001f;
    /// <summary>
    /// SmoothDamp velocity state for the player camera, carried between frames; miniCamera does the
    /// same for the minimap camera.
    /// </summary>
    private Vector3 cameraVelocity = Vector3.zero;
    private Vector3 miniCamera = Vector3.zero;
    /// <summary>
    /// InitPF needs both proxies registered and reads SceneMgr.SceneNow, which
    /// Battle_JumpBirdMgr.Awake sets before it shows the jump-bird view.
    /// </summary>
    public Battle_JumpBirdMediator(string mediatorName, object obj)
        : base(mediatorName, obj)
    {
        mView = obj as Battle_JumpBirdView;
        mJumpBirdProxy = Facadex.Instance.RetrieveProxy("JUMPBIRD_PROXY") as JumpBirdProxy;
        mHallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        InitPF();
    }
    private void InitPF()
    {
        // The proxy outlives the scene, and this scene is reloaded for the next level. Clearing
        // the flags stops a previous outcome from halting the camera or turning trigger presses
        // into scene changes.
        mJumpBirdProxy.IsVictory = false;
        mJumpBirdProxy.IsTAS = false;
        mJumpBirdProxy.IsDefeat = false;
        ARCameraController.Instance.SetWebCamActive(false);
        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("JUMPBIRD_BG"), true);
        mView.FirePointImage.SetActive(mJumpBirdProxy.LevelBoard.isShowPoint);
        mView.LevelText = mJumpBirdProxy.NowLevel;
        mStarNum = mJumpBirdProxy.LevelBoard.goalScore;
        mView.Text_StarNum.text = mStarNum.ToString();
        mBufferPool = new BufferPool(mView.GetScore.gameObject, mView.GetScore.transform.parent, 3);
        mScoreVec = mView.GetScore.transform.localPosition;
        RegisterModel();
        mTerrain = SceneMgr.Instance.SceneNow;
        // Turns the whole level to the AR camera's current yaw, so the course faces the way the
        // player was looking.
        mTerrain.transform.Rotate(0, ARCameraController.Instance.transform.eulerAngles.y, 0);
        mBird = mTerrain.transform.Find("LawnScene/Bird/Bird");
        // The bird stays frozen until the first trigger press; AddWeaponForce releases the
        // constraints.
        mBird.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        mBird.GetComponent<MeshRenderer>().materials[1].color = mBirdColor[mJumpBirdProxy.NowLevel - 1];
        mBird.Find("chibang1").GetComponent<MeshRenderer>().material.color = mBirdColor[mJumpBirdProxy.NowLevel - 1];
        mBird.Find("chibang2").GetComponent<MeshRenderer>().material.color = mBirdColor[mJumpBirdProxy.NowLevel - 1];
        mTerrain.transform.Find("LawnScene/LawnScene/daoyu/caodi").GetComponent<MeshRenderer>().material.color = mGroundColor[mJumpBirdProxy.NowLevel - 1];
        mStoneTra = mTerrain.transform.Find("LawnScene/LawnScene/daoyu/shizhen");
        for (int i = 0; i < mStoneTra.childCount; i++)
        {
            mStoneTra.GetChild(i).GetComponent<MeshRenderer>().material.color = mStoneColor[mJumpBirdProxy.NowLevel - 1];
        }
        mBirdOrientationsVec = new Vector3(UIManager.Instance.ARCamera.transform.forward.x * 1000, UIManager.Instance.ARCamera.transform.forward.y * 1000, UIManager.Instance.ARCamera.transform.forward.z * 1000);

        UIManager.Instance.ARCamera.transform.GetComponent<ARCameraController>().enabled = false;
        UIManager.Instance.ARCamera.gameObject.SetActive(false);
        // Saved so OnRemove can put the minimap camera back.
        mMiniPositionVec = UIManager.Instance.MiniMapCamera.transform.position;
        string _birdFloor = "/JumpCircle";
        string _birdFloor1 = "/JumpCircle/star";
        string _birdFloor2 = "/JumpCircle/Plane";
        string _path = "LawnScene/CircleBirthPlace/CircleBirthPlace";
        string _path2 = "LawnScene/birthplace/BirthPlace";
        string _txt = string.Empty;
        string _txt1 = string.Empty;
        string _txt2 = string.Empty;
        string _txt3 = string.Empty;
        // Starts at 1 because the BirthPlace names are 1-based, while the CircleBirthPlace loop
        // below builds 0-based names.
        for (int i = 1; i <= mBirdOriPosition.Length; i++)
        {
            _txt = _path2 + i;
            mBirdOriPosition[i - 1] = mTerrain.transform.Find(_txt);
        }
        // Passing false keeps the bird's local pose, so it sits relative to the level's start
        // point rather than keeping its old world position.
        mBird.SetParent(mBirdOriPosition[mJumpBirdProxy.NowLevel - 1], false);
        mBird.gameObject.SetActive(true);
        // Centers the minimap over the bird in x and z and keeps its height.
        UIManager.Instance.MiniMapCamera.transform.position = new Vector3(mBird.position.x, UIManager.Instance.MiniMapCamera.transform.position.y, mBird.position.z);
        for (int i = 0; i < mBirdOriPosition.Length; i++)
        {
            _txt = _path + i;
            mCircleBirthPlace[i] = mTerrain.transform.Find(_txt);
            if (i == mJumpBirdProxy.NowLevel - 1)
            {
                mCircleBirthPlace[i].gameObject.SetActive(true);
                mCircle = new Transform[mCircleBirthPlace[i].childCount];
                mCircleBirthPlaceStar = new Transform[mCircleBirthPlace[i].childCount];
                mCircleBirthPlaceStarPlane = new Transform[mCircleBirthPlace[i].childCount];
                // Children are looked up by index name, as "0/JumpCircle", "0/JumpCircle/star" and
                // "0/JumpCircle/Plane".
                for (int j = 0; j < mCircleBirthPlace[i].childCount; j++)
                {
                    _txt1 = j + _birdFloor1;
                    _txt2 = j + _birdFloor2;
                    _txt = j + _birdFloor;
                    // A circle is registered only when both its star and Plane exist. Its index j
                    // selects xSpeed, ySpeed, xValue and yValue from the level board, so those
                    // lists need an entry for every such index.
                    if (mCircleBirthPlace[i].Find(_txt1) != null && mCircleBirthPlace[i].Find(_txt2) != null)
                    {
                        mCircle[j] = mCircleBirthPlace[i].Find(_txt);
                        mCircle[j].GetComponent<JumpBirdCircleMove>().SetCircleMove(true, mJumpBirdProxy.LevelBoard.xSpeed[j], mJumpBirdProxy.LevelBoard.ySpeed[j], mJumpBirdProxy.LevelBoard.xValue[j], mJumpBirdProxy.LevelBoard.yValue[j]);
                        mCircleBirthPlaceStar[j] = mCircleBirthPlace[i].Find(_txt1);
                        mCircleBirthPlaceStarPlane[j] = mCircleBirthPlace[i].Find(_txt2);
                        // Only circle 0 starts with a visible star and a lit plane;
                        // BirdCrossTrigger lights each following circle as the previous one is
                        // crossed.
                        if (j == 0)
                        {
                            mCircleBirthPlaceStar[j].gameObject.SetActive(true);
                            mCircleBirthPlaceStarPlane[j].GetComponent<MeshRenderer>().material.color = mStarNormalColor;
                        }
                        else
                        {
                            mCircleBirthPlaceStar[j].gameObject.SetActive(false);
                            mCircleBirthPlaceStarPlane[j].GetComponent<MeshRenderer>().material.color = mStarGrayColor;
                        }
                    }
                }
            }
            else
            {
                mCircleBirthPlace[i].gameObject.SetActive(false);
            }
        }

        PlayerCamera = UIManager.Instance.ARPlayerCamera.transform;
        PlayerCamera.gameObject.SetActive(true);
        PlayerCamera.GetComponent<Camera>().fieldOfView = mJumpBirdProxy.LevelBoard.cameraOrdinal;
        mCameraVec = new Vector3(0, 0, 0);
        // When the guide is shown, setup stops here, and GuildClose runs later on the Guild_CLOSE
        // notification; until then no button listeners are attached and the game is not started.
        if (mJumpBirdProxy.LevelBoard.isShowGuild)
        {
            GuildProxy _guildProxy = Facadex.Instance.RetrieveProxy("GUILD_PROXY") as GuildProxy;
            _guildProxy.NowGame = mJumpBirdProxy.LevelBoard.isShowGuildPosition;
            UIManager.Instance.ShowUI(UIViewID.GUILD_VIEW, null);
        }
        else
        {
            GuildClose();
        }
    }
    /// <summary>
    /// Finishes the start: enables the external input connection, wires the view's buttons and
    /// starts the game coroutine.
    /// </summary>
    private void GuildClose()
    {
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, true);
        ButtonAddClik();
        StartGame();
    }
    public override IList<string> ListNotificationInterests()
    {
        IList<string> _lists = new List<string>();
        _lists.Add("SHOWTIPS");
        _lists.Add("TRIGGER_PRESSED");
        _lists.Add("Guild_CLOSE");
        _lists.Add("BIRDFLOOR");
        _lists.Add("CROSSCIRCLE");
        return _lists;
    }
    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "SHOWTIPS":
                if ((BOTips)notification.Body == BOTips.VICTORY)
                {
                    Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
                    mJumpBirdProxy.IsVictory = true;
                    // Stars collected is goalScore minus stars left; for example, goal 5 with 2
                    // left gives 3.
                    mView.TipsVictoryNowkillEnemyNumValue = mJumpBirdProxy.LevelBoard.goalScore - mStarNum;
                    // NowLevel is 1-based, so it is below the board count only when another level
                    // exists. On the last level IsTAS is set instead, which sends the next confirm
                    // back to the hall.
                    if (mJumpBirdProxy.NowLevel < mJumpBirdProxy.ListLevelBoard.Count)
                    {
                        mJumpBirdProxy.NowLevel++;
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
                        mJumpBirdProxy.IsTAS = true;
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                            mView.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            mView.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
                        }
                    }
                    // NowLevel has already moved on here, so the level just unlocked is the one
                    // compared and saved, and it is saved only when it exceeds the stored maximum.
                    if (mJumpBirdProxy.NowLevel > mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType])
                    {
                        mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType] = mJumpBirdProxy.NowLevel;
                        mHallProxy.RecordPlayerPrefs(mHallProxy.gameType);
                        mHallProxy.SavePlayerPrefs("JUMPBIRD_LU_LEVEL");
                    }
                    // Starts the delay coroutine only once. TRIGGER_PRESSED ignores end-of-level
                    // presses until isNotOpen turns true 0.65 seconds later, so the press that
                    // ended the level cannot skip the tip at once.
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_VICTORY"));
                }
                else if ((BOTips)notification.Body == BOTips.DEFRATED)
                {
                    Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
                    mView.TipsDefeatedNowkillEnemyNumValue = mJumpBirdProxy.LevelBoard.goalScore - mStarNum;
                    mJumpBirdProxy.IsDefeat = true;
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
                // The tip is shown for whatever BOTips value arrives, not only victory or defeat.
                mView.ShowTips((BOTips)notification.Body);
                break;
            case "TRIGGER_PRESSED":
                // After an outcome the trigger acts as a confirm: victory or full clear goes to
                // VictoryGameOver and defeat goes to the hall. During play it makes the bird jump.
                if (mJumpBirdProxy.IsTAS || mJumpBirdProxy.IsVictory)
                {
                    if (isNotOpen)
                    {
                        VictoryGameOver();
                    }
                }
                else if (mJumpBirdProxy.IsDefeat)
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
                break;
            case "Guild_CLOSE":
                GuildClose();
                break;
            case "BIRDFLOOR":
                BirdTrigger();
                break;
            case "CROSSCIRCLE":
                BirdCrossTrigger((int)notification.Body);
                break;
        }
    }
    private bool isNotOpen;
    private bool isNotOpenStar;
    IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }
    private void ButtonAddClik()
    {
        mView.BackBtn.onClick.AddListener(BackHall);
        mView.ConfirmBtn.onClick.AddListener(BackConfirm);
        mView.CancelBtn.onClick.AddListener(BackCancel);
        mView.DefBtn.onClick.AddListener(() =>
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
        });
        mView.VicBtn.onClick.AddListener(VictoryGameOver);
    }

    private void BackConfirm()
    {
        SceneMgr.Instance.ChangeScene("Hall", null);
    }

    /// <summary>
    /// The external trigger is re-enabled only while the level is still being played.
    /// </summary>
    private void BackCancel()
    {
        mView.Hideback();
        if (mJumpBirdProxy.IsVictory || mJumpBirdProxy.IsDefeat)
            return;
        ExternalConnectionScripts.Instance.canTrigger = true;
    }
    private void RegisterModel()
    {

    }
    /// <summary>
    /// After an outcome this leaves at once. During play it opens the confirm dialog and blocks the
    /// external trigger until BackCancel or BackConfirm.
    /// </summary>
    private void BackHall()
    {
        if (mJumpBirdProxy.IsVictory || mJumpBirdProxy.IsDefeat || mJumpBirdProxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
            return;
        }
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        mView.ShowBack();
        ExternalConnectionScripts.Instance.canTrigger = false;
    }
    /// <summary>
    /// After a full clear this returns to the hall and clears IsTAS. Otherwise it reloads
    /// Battle_JumpBird, whose setup reads the already advanced NowLevel.
    /// </summary>
    private void VictoryGameOver()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        if (mJumpBirdProxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
            mJumpBirdProxy.IsTAS = false;
        }
        else
        {
            SceneMgr.Instance.ChangeScene("Battle_JumpBird", null);

        }
    }


    private void StartGame()
    {
        GameMgr.Instance.SetGameCoroutine(StartCreateDart());
    }

    private IEnumerator StartCreateDart()
    {
        yield return new WaitForSeconds(0.3f);
        GameMgr.Instance.SetGameCoroutine(CreateDart());
    }
    private IEnumerator CreateDart()
    {
        yield return null;
    }
    private void BirdTrigger()
    {
        Facadex.Instance.SendNotification("SHOWTIPS", BOTips.DEFRATED);
    }
    /// <summary>
    /// starPos is the index of the circle crossed. With goal 3 and mStarNow 0, crossing 0 gives
    /// mStarNow 1 and 2 stars left, hides circle 0 and lights circle 1. Crossing 2 at that point is
    /// a defeat. Once mStarNum is 0, crossings are ignored.
    /// </summary>
    private void BirdCrossTrigger(int starPos)
    {
        if (mStarNum > 0 && mStarNow == starPos)
        {
            mStarNow++;
            mStarNum--;
            mView.Text_StarNum.text = mStarNum.ToString();
            // mStarNow - 1 is the circle just crossed, since mStarNow was already advanced.
            mCircleBirthPlaceStar[mStarNow - 1].gameObject.SetActive(false);
            mCircleBirthPlaceStarPlane[mStarNow - 1].gameObject.SetActive(false);
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("JUMPBIRD_STAR"));
            if (mStarNum <= 0)
            {
                // Freezes and sleeps the bird so it stays in place behind the victory tip.
                mBird.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                mBird.GetComponent<Rigidbody>().Sleep();
                Facadex.Instance.SendNotification("SHOWTIPS", BOTips.VICTORY);
            }
            else if (mStarNow < mCircleBirthPlaceStar.Length)
            {
                mCircleBirthPlaceStar[mStarNow].gameObject.SetActive(true);
                mCircleBirthPlaceStarPlane[mStarNow].GetComponent<MeshRenderer>().material.color = mStarNormalColor;
            }
        }
        else if (mStarNum > 0 && mStarNow != starPos)
        {
            mBird.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            mBird.GetComponent<Rigidbody>().Sleep();
            UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("JumpBirdCrossWrong"));
            Facadex.Instance.SendNotification("SHOWTIPS", BOTips.DEFRATED);
        }
    }


    private void OnWeaponUpdate()
    {
    }



    public override void FixUpdate()
    {
        base.FixUpdate();
    }

    /// <summary>
    /// Follows in LateUpdate, once the bird has moved for the frame. The target is the bird's
    /// position minus forward times forwardSpeedPercent plus up times upSpeedPercent; with 3 and 1
    /// that is 3 units behind and 1 above. The follow stops once an outcome is set.
    /// </summary>
    public override void LateUpdate()
    {
        base.LateUpdate();
        if (mJumpBirdProxy.IsVictory || mJumpBirdProxy.IsDefeat || mJumpBirdProxy.IsTAS)
        {
        }
        else
        {
            PlayerCamera.position = Vector3.SmoothDamp(PlayerCamera.position, mBird.position - mBird.forward * mJumpBirdProxy.LevelBoard.forwardSpeedPercent + mBird.up * mJumpBirdProxy.LevelBoard.upSpeedPercent, ref cameraVelocity, mJumpBirdProxy.LevelBoard.smoothTime);
            PlayerCamera.LookAt(mBird);
            // The minimap tracks the bird in x and z only and keeps its own height.
            miniPosCamera.x = mBird.position.x;
            miniPosCamera.y = UIManager.Instance.MiniMapCamera.transform.position.y;
            miniPosCamera.z = mBird.position.z;
            UIManager.Instance.MiniMapCamera.transform.position = Vector3.SmoothDamp(UIManager.Instance.MiniMapCamera.transform.position, miniPosCamera, ref miniCamera, mJumpBirdProxy.LevelBoard.smoothTime);
        }
    }
    Vector3 miniPosCamera = new Vector3(0, 0, 0);
    /// <summary>
    /// Each trigger press releases all constraints, makes sure the body is awake, then adds a force
    /// along the bird's forward and up axes, scaled by the level board's percents. The force is
    /// added with the default force mode and does not depend on the bird's current motion.
    /// </summary>
    private void AddWeaponForce()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("JUMPBIRD_JUMP"));
        mBird.GetComponent<Rigidbody>().Sleep();
        mBird.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        if (mBird.GetComponent<Rigidbody>().IsSleeping())
        {
            mBird.GetComponent<Rigidbody>().WakeUp();
        }
        mBird.GetComponent<Rigidbody>().AddForce(mBird.transform.forward * mJumpBirdProxy.LevelBoard.xSpeedPercent + mBird.transform.up * mJumpBirdProxy.LevelBoard.ySpeedPercent);
    }
    private void OnFire()
    {
        AddWeaponForce();
    }

    /// <summary>
    /// Takes a pooled text, sets the score, moves it to local y 180 over 1.3 seconds with DOTween,
    /// then recycles it.
    /// </summary>
    private void ShowScore(int score)
    {
        GameObject textObj = mBufferPool.GetObject();
        textObj.GetComponent<Text>().text = score.ToString();
        textObj.transform.DOLocalMoveY(180f, 1.3f).OnComplete(() =>
        {
            Recycle(textObj);
        });
    }
    private void Recycle(GameObject go)
    {
        // Resets the position before pooling so the next ShowScore rises from the original spot.
        go.transform.transform.localPosition = mScoreVec;
        mBufferPool.Recycle(go);
    }

    public override void Update()
    {
        base.Update();
        if (mJumpBirdProxy.IsDefeat || mJumpBirdProxy.IsVictory || mJumpBirdProxy.IsTAS)
        {
        }
        else
        {
            OnWeaponUpdate();
        }
    }

    private void DestroyAll()
    {
    }

    /// <summary>
    /// Undoes what InitPF changed: the player camera's field of view and active state, the minimap
    /// position, and the AR camera and its controller. Then it removes the mediator and destroys
    /// the jump-bird view.
    /// </summary>
    public override void OnRemove()
    {
        GameMgr.Instance.StopGameCoroutine(CreateDart());
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        ARCameraController.Instance.transform.position = Vector3.zero;
        ARCameraController.Instance.SetWebCamActive(false);
        PlayerCamera.gameObject.SetActive(false);
        PlayerCamera.GetComponent<Camera>().fieldOfView = mPlayerCameraFiew;
        UIManager.Instance.MiniMapCamera.transform.position = mMiniPositionVec;
        UIManager.Instance.ARCamera.transform.GetComponent<ARCameraController>().enabled = true;
        UIManager.Instance.ARCamera.gameObject.SetActive(true);
        base.OnRemove();
        Facadex.Instance.RemoveMediator("JUMPBIRD_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.JUMPBIRD_VIEW);
        DestroyAll();
    }
}
