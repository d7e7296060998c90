using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

// The colour game: the level's doll is loaded, its colours saved and the doll turned white; the
// player aims the paint tube with the gyroscope, sprays with the trigger and picks the spray colour
// by turning the colour wheel's inner circle (the block under the pick point is the colour) with
// the controller's direction buttons or the stick. The camera button takes a photo of the doll. In
// level mode the photo is judged: the doll back in its own colours wins the level ("Great"),
// anything else is "Wrong" and play goes on. Free mode only takes photos; it is left with Back.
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
    // The controller's diagonal buttons, read for x as ColorMatching reads them.
    private const float MONMIDDLE = 0.7f;
    private const float MONMINUSMIDDLE = -0.7f;
    private float xInput;
    private RockCircle mRocker;

    // Degrees per second the colour wheel turns at full left/right.
    private const float WHEEL_SPEED = 90f;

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
        list.Add("ON_LEFT_UP_DOWN");
        list.Add("ON_LEFT_UNDER_DOWN");
        list.Add("ON_RIGHT_UP_DOWN");
        list.Add("ON_RIGHT_UNDER_DOWN");
        list.Add("ON_LEFT_UP_UP");
        list.Add("ON_LEFT_UNDER_UP");
        list.Add("ON_RIGHT_UP_UP");
        list.Add("ON_RIGHT_UNDER_UP");
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "SHOWTIPS":
                if ((CommonTips)notification.Body == CommonTips.VICTORY)
                {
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
                if (_proxy.IsTAS || _proxy.IsVictory)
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
            case "ON_LEFT_UP_DOWN":
            case "ON_LEFT_UNDER_DOWN":
                xInput = MONMINUSMIDDLE;
                break;
            case "ON_RIGHT_UP_DOWN":
            case "ON_RIGHT_UNDER_DOWN":
                xInput = MONMIDDLE;
                break;
            case "ON_LEFT_UP":
            case "ON_RIGHT_UP":
            case "ON_LEFT_UP_UP":
            case "ON_LEFT_UNDER_UP":
            case "ON_RIGHT_UP_UP":
            case "ON_RIGHT_UNDER_UP":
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

        // The doll's colours are saved (the photo is judged against them) before it is turned
        // white, and before the spray is readied, because PSTrigger reads the doll's part names.
        GameObject dollPrefab = Resources.Load<GameObject>("Prefab/Model/ColorMaster/" + _proxy.LevelBoard.dollName);
        doll = Object.Instantiate(dollPrefab).GetComponent<ColoringObject>();
        doll.SaveOriginColor();
        doll.ClearColor();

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
        // CompareColor is 0 when every part has its own colour again (the spray gives a part the
        // picked block's colour exactly); a doll with no parts gives NaN, never a match.
        bool isMatch = doll.CompareColor() == 0f;
        _view.ShowTip(isMatch);
        if (isMatch)
        {
            Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.VICTORY);
        }
    }

    private IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }

    private void BackHall()
    {
        // After a result Back leaves at once; during play it asks first and blocks the trigger.
        if (_proxy.IsVictory || _proxy.IsTAS)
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
        if (_proxy.IsVictory || _proxy.IsTAS)
        {
            return;
        }
        ExternalConnectionScripts.Instance.canTrigger = true;
    }

    private void GameOver()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        // All levels cleared: back to the hall. Won: this scene again, at the next level.
        if (_proxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall");
            _proxy.IsTAS = false;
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
        // The direction buttons win over the stick.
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
