using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

// The colour game: the level's doll is shown in its own colours during the guide, then turned
// white; the player aims the paint tube with the gyroscope, sprays with the trigger and picks the
// spray colour by turning the colour wheel with left/right (or the stick). The camera button takes
// a photo of the doll. In level mode the photo is judged: the doll's colours against its own, a
// match wins the level, anything else loses it. Free mode only takes photos.
public class Battle_ColorMasterMediator : Mediatorx
{
    private readonly Battle_ColorMasterView _view;
    private readonly HallProxy _hallProxy;
    private readonly ColorMasterProxy _proxy;

    private bool isTriggerUp = true;
    private bool isNotOpen = false;
    private bool isNotOpenStar = false;
    private bool isGo = false;
    private bool isGaming = false;
    private bool isGuildOpen = false;
    private int guildIndex = 1;
    private bool isCapturing = false;

    private const float MONORIGIN = 0;
    private const float MONLEFT = -1;
    private const float MONRIGHT = 1;
    private float xInput;
    private RockCircle mRocker;

    // Degrees per second the colour wheel turns at full left/right.
    private const float WHEEL_SPEED = 90f;
    // CompareColor is 0 for an exact match; one 8-bit step in each channel is still a match.
    private const float MATCH_DIFF = 3f / 255f;

    private ColoringObject doll;
    private PaintTubeController paintTube;
    private Transform pickedBlock;

    public Battle_ColorMasterMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        _view = obj as Battle_ColorMasterView;
        _proxy = Facadex.Instance.RetrieveProxy("COLORMASTER_PROXY") as ColorMasterProxy;
        _hallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        Init();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add("SHOWTIPS");
        list.Add("Guild_OK");
        list.Add("TRIGGER_PRESSED");
        list.Add("TRIGGER_PRESSED_UP");
        list.Add("ON_LEFT");
        list.Add("ON_RIGHT");
        list.Add("ON_LEFT_UP");
        list.Add("ON_RIGHT_UP");
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "SHOWTIPS":
                if ((CommonTips)notification.Body == CommonTips.VICTORY)
                {
                    if (_proxy.IsDefeat) return;
                    GameStop();
                    // Below the last level the next one is played on Next; the last level is
                    // marked cleared instead, which the view shows as the clear panel.
                    if (_proxy.NowLevel < _proxy.LevelNum)
                    {
                        _proxy.IsVictory = true;
                        _proxy.NowLevel++;
                    }
                    else
                    {
                        _proxy.IsTAS = true;
                    }
                    // Saved only when it beats the stored level, so replaying never lowers it.
                    if (_proxy.NowLevel > _hallProxy.GameMaxAllowableLevel[GameType.ColorMaster])
                    {
                        _hallProxy.GameMaxAllowableLevel[GameType.ColorMaster] = _proxy.NowLevel;
                        _hallProxy.RecordPlayerPrefs(GameType.ColorMaster);
                        _hallProxy.SavePlayerPrefs("COLORMASTER_LU_LEVEL");
                    }
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }
                    _view.ShowTips(CommonTips.VICTORY);
                }
                else if ((CommonTips)notification.Body == CommonTips.DEFEATED)
                {
                    GameStop();
                    _proxy.IsDefeat = true;
                    _view.ShowTips(CommonTips.DEFEATED);
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }
                }
                break;
            case "Guild_OK":
                // The view sends it after the guide has popped in and again after it has shrunk
                // away; only the first one, before the game, lets the trigger page the guide.
                if (!isGaming)
                {
                    isGuildOpen = true;
                }
                break;
            case "TRIGGER_PRESSED":
                // After a result a press only arms the exit, and only if it started with the
                // trigger up and after the 0.65 s delay.
                if (_proxy.IsTAS || _proxy.IsVictory || _proxy.IsDefeat)
                {
                    if (isTriggerUp && isNotOpen)
                    {
                        isGo = true;
                    }
                }
                else if (isGaming)
                {
                    paintTube.Shot();
                }
                else if (isGuildOpen)
                {
                    guildIndex++;
                    if (guildIndex <= _view.GuildImages.childCount)
                    {
                        _view.ShowGuild(guildIndex);
                    }
                    else
                    {
                        _view.ShowGuild(0);
                        isGuildOpen = false;
                        GameStart();
                    }
                }
                if (isTriggerUp)
                {
                    isTriggerUp = false;
                }
                break;
            case "TRIGGER_PRESSED_UP":
                isTriggerUp = true;
                if (_proxy.IsTAS || _proxy.IsVictory)
                {
                    if (isNotOpen && isGo)
                    {
                        GameOver();
                    }
                }
                else if (_proxy.IsDefeat)
                {
                    if (isNotOpen && isGo)
                    {
                        SceneMgr.Instance.ChangeScene("Hall");
                    }
                }
                else if (isGaming)
                {
                    paintTube.StopShooting();
                }
                break;
            case "ON_LEFT":
                xInput = MONLEFT;
                break;
            case "ON_RIGHT":
                xInput = MONRIGHT;
                break;
            case "ON_LEFT_UP":
            case "ON_RIGHT_UP":
                xInput = MONORIGIN;
                break;
        }
    }

    private void Init()
    {
        // The scene has its own camera, which CM_PlayerController makes follow the player.
        ARCameraController.Instance.SetWebCamActive(false);
        ARCameraController.Instance.gameObject.SetActive(false);
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, false);

        _proxy.IsVictory = false;
        _proxy.IsTAS = false;
        _proxy.IsDefeat = false;
        _view.LevelText = _proxy.NowLevel;

        mRocker = _view.MRocker.GetComponent<RockCircle>();
        // The on-screen trigger and stick are only for the virtual test input.
        if (!ExternalConnectionScripts.Instance.GetIsOpenTestVirtual())
        {
            _view.Trigger.transform.parent.gameObject.SetActive(false);
            _view.MRocker.SetActive(false);
        }
        ExternalConnectionScripts.Instance.canTrigger = true;
        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("COLORMASTER_BG"), true);

        // Free mode (0) keeps the first block set, level mode (1) the second.
        _view.SetColorBoard((int)_hallProxy.mGameMode);

        // The doll keeps its colours until the game starts, so they can be seen during the guide.
        // They must be saved before the spray is readied, because PSTrigger reads the doll's part
        // names then.
        GameObject dollPrefab = Resources.Load<GameObject>("Prefab/Model/ColorMaster/" + _proxy.LevelBoard.dollName);
        doll = Object.Instantiate(dollPrefab).GetComponent<ColoringObject>();
        doll.SaveOriginColor();

        paintTube = Object.FindObjectOfType<PaintTubeController>();
        paintTube.Ready();
        PickColor();

        ButtonAddClik();
        _view.ShowGuild(guildIndex);
    }

    private void ButtonAddClik()
    {
        _view.BackBtn.onClick.AddListener(BackHall);
        _view.NextBtn.onClick.AddListener(GameOver);
        _view.CancelBtn.onClick.AddListener(BackCancel);
        _view.ConfirmBtn.onClick.AddListener(BackConfirm);
        _view.CameraBtn.onClick.AddListener(TakePhoto);
        EventTriggerListener.Get(_view.Trigger.gameObject).onDown = TriggerDwon;
        EventTriggerListener.Get(_view.Trigger.gameObject).onUp = TriggerUp;
    }

    private void TriggerDwon()
    {
        Facadex.Instance.SendNotification("TRIGGER_PRESSED");
    }

    private void TriggerUp()
    {
        Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
    }

    private void GameStart()
    {
        isGaming = true;
        doll.ClearColor();
    }

    private void GameStop()
    {
        isGaming = false;
        xInput = MONORIGIN;
        paintTube.StopShooting();
    }

    // The block of the wheel nearest the pick point gives the spray colour.
    private void PickColor()
    {
        Transform nearest = null;
        float minDis = float.MaxValue;
        foreach (Transform block in _view.ColorBolcks)
        {
            float dis = Vector3.Distance(block.position, _view.PickColorPoint.position);
            if (dis < minDis)
            {
                minDis = dis;
                nearest = block;
            }
        }
        if (nearest != null && nearest != pickedBlock)
        {
            pickedBlock = nearest;
            paintTube.SetColor(nearest.GetComponent<Image>().color);
        }
    }

    private void TakePhoto()
    {
        if (!isGaming || isCapturing)
        {
            return;
        }
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        isCapturing = true;
        GameMgr.Instance.SetGameCoroutine(CaptureScreen());
    }

    private IEnumerator CaptureScreen()
    {
        // The screen can only be read once the frame has been drawn.
        yield return new WaitForEndOfFrame();
        Texture2D photo = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        photo.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        photo.Apply();
        _view.ShowCaptureTexture(photo, OnPhotoTaken);
    }

    private void OnPhotoTaken()
    {
        isCapturing = false;
        if (!isGaming || _hallProxy.mGameMode != HallProxy.GameMode.Level)
        {
            return;
        }
        // The mean colour distance of the doll's parts from their own colours (0 to 3).
        bool isMatch = doll.CompareColor() <= MATCH_DIFF;
        _view.ShowTip(isMatch);
        Facadex.Instance.SendNotification("SHOWTIPS", isMatch ? CommonTips.VICTORY : CommonTips.DEFEATED);
    }

    private IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }

    private void BackHall()
    {
        // After a result Back leaves at once; during play it asks first and blocks the trigger.
        if (_proxy.IsVictory || _proxy.IsDefeat || _proxy.IsTAS)
        {
            isGaming = false;
            SceneMgr.Instance.ChangeScene("Hall");
            return;
        }
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        _view.ShowBack();
        ExternalConnectionScripts.Instance.canTrigger = false;
    }

    private void BackConfirm()
    {
        GameStop();
        SceneMgr.Instance.ChangeScene("Hall");
    }

    private void BackCancel()
    {
        _view.Hideback();
        if (_proxy.IsVictory || _proxy.IsDefeat)
        {
            return;
        }
        ExternalConnectionScripts.Instance.canTrigger = true;
    }

    private void GameOver()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        // All levels cleared or lost: back to the hall. Won: this scene again, at the next level.
        if (_proxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall");
            _proxy.IsTAS = false;
        }
        else if (_proxy.IsDefeat)
        {
            SceneMgr.Instance.ChangeScene("Hall");
            _proxy.IsDefeat = false;
        }
        else
        {
            SceneMgr.Instance.ChangeScene("Battle_ColorMaster");
        }
    }

    public override void Update()
    {
        base.Update();
        if (!isGaming)
        {
            return;
        }
        // The controller's left/right win over the stick.
        float x = xInput != 0 ? xInput : mRocker.GetOutput().x;
        if (x != 0)
        {
            _view.ColorBoardInner.Rotate(0, 0, -x * WHEEL_SPEED * Time.deltaTime);
            PickColor();
        }
    }

    public override void OnRemove()
    {
        base.OnRemove();
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        GameMgr.Instance.StopGameCoroutine(CaptureScreen());
        ARCameraController.Instance.gameObject.SetActive(true);
        UIManager.Instance.DestroyUI(UIViewID.COLORMASTER_VIEW);
    }
}
