/*
 * Runs one round-based level of the balloon-shooting game. It reacts to notifications from
 * balloons and trigger input, spawns and recycles balloons through a BufferPool, and shows the
 * result dialog. The constructor prepares the scene and starts ShowTips, which spawns the first
 * round after two seconds, creates a timer whose callback reports defeat, and only then wires the
 * buttons. Each round puts one Correct balloon, whose colour name is shown, among balloons of
 * other colours; popping it, or any balloon reaching the UpCollider, starts the next round.
 * Victory, defeat and all-levels-cleared are kept as flags on ShootBalloonProxy, and later trigger
 * presses and buttons read them to decide where to go.
 */
using PureMVC.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Battle_ShootBalloonMediator : Mediatorx,IMediator
{
    private readonly Battle_ShootBalloonView _view;

    private readonly HallProxy _hallProxy;
    private readonly ShootBalloonProxy _shootBalloonProxy;

    //正确气球编号
    private int correctId = 0;
    //射击冷却值
    private float fireColdTime;
    //射击冷却计数
    private float recondTime;

    /// <summary>
    /// The next remaining-time value at which Update shows a TIMELESS tip, counting down from the
    /// level's timeLessNumber.
    /// </summary>
    private int timeLess;

    //初始化的气球列表
    List<GameObject> InstantiaedBalloons = new List<GameObject>();

    /// <summary>
    /// One-based candidates that GetRandomNumber draws without replacement: colour indices into
    /// balloonId, and slot indices for GetBalloonRandomPosition.
    /// </summary>
    List<int> listNumber = new List<int>();
    List<int> listNumberPos = new List<int>();

    private GameObject terrain;
    private Ticker _tick;

    private List<string> balloonId;
    /// <summary>
    /// True while the trigger is released; after the game ends, a press only counts if it starts
    /// from this state.
    /// </summary>
    private bool isTriggerUp = true;

    public Battle_ShootBalloonMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        _view = obj as Battle_ShootBalloonView;
        _shootBalloonProxy = Facadex.Instance.RetrieveProxy("SHOOTBALLOON_PROXY") as ShootBalloonProxy;
        _hallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;

        InitShootBalloon();
    }

    private void InitShootBalloon() {
        ARCameraController.Instance.SetWebCamActive(true);
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, true);
        terrain = SceneMgr.Instance.SceneNow;
        // Turns the scene root by the camera's yaw so the ring of balloon slots is centred on the
        // direction the device faces.
        terrain.transform.Rotate(new Vector3(0, ARCameraController.Instance.transform.eulerAngles.y,0));
        // The pool is parented under the manager's ObjPool object and holds the UpCollider prefab
        // plus the registered balloon prefab; InitBalloon fetches both by name.
        bufferPool = new BufferPool(Resources.Load<GameObject>("Prefab/Model/ShootBalloon/UpCollider"),
                                Battle_ShootBalloonMgr.Instance.ObjPool.transform, 1);
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/ShootBalloon/qiqiu"));

        _shootBalloonProxy.IsVictory = false;
        _shootBalloonProxy.IsDefeate = false;
        _shootBalloonProxy.IsTAs = false;

        _view.LevelText = _shootBalloonProxy.NowLevel;
        timeLess = _shootBalloonProxy.LevelBoard.timeLessNumber;

        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("SHOOTBALLOON_BG"), true);
        // Clears any hit count left from an earlier level so the fifth-hit check in
        // BalloonController starts from zero.
        if (_shootBalloonProxy.NowShootBalloons > 0)
        {
            _shootBalloonProxy.NowShootBalloons = 0;
        }
        ExternalConnectionScripts.Instance.canTrigger = true;
        LoadParameters();
    }

    /// <summary>
    /// Called only at the end of ShowTips, so the buttons do nothing during the first two seconds.
    /// </summary>
    private void ButtonAddClick() {
        _view.BackBtn.onClick.AddListener(() => {
            BackHall();
        });

        _view.DialogDefeatOrVictoryBackBtn.onClick.AddListener(delegate ()
        {
            if (_shootBalloonProxy.IsDefeate)
            {
                SceneMgr.Instance.ChangeScene("Hall");
            }
            else if (_shootBalloonProxy.IsVictory)
            {
                VictoryGameOver();
            }
        });

        _view.CancelBtn.onClick.AddListener(() => {
            BackCancel();
        });
        _view.ConfirmBtn.onClick.AddListener(() => {
            BackConfirm();
        });
       
    }

    private void BackConfirm() {
        Timer.Instance.CancelTimer(timerTickID);
        SceneMgr.Instance.ChangeScene("Hall");
    }
    private void BackCancel() {
        _view.Hideback();
        // The trigger stays disabled if the game ended while the confirm dialog was open.
        if (_shootBalloonProxy.IsVictory || _shootBalloonProxy.IsDefeate)
        {
            return;
        }
        ExternalConnectionScripts.Instance.canTrigger = true;
    }

    private void LoadParameters() {

        // Copies the level's colour names; their order fixes the one-based indices put into
        // listNumber.
        balloonId = _shootBalloonProxy.LevelBoard.balloonId.ToList();//气球id
        //开始游戏
        GameMgr.Instance.SetGameCoroutine(ShowTips());
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add("SHOWTIPS");
        list.Add("TRIGGER_PRESSED");
        list.Add("TRIGGER_PRESSED_UP");
        list.Add("DESTROY_BALLOON");
        list.Add("CREATE_BALLOON");
        list.Add("NEXT_ROUND");
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "SHOWTIPS":
                // Victory hides the crosshair, stops the timer and recycles every balloon. It then
                // either advances NowLevel or, on the last level, sets IsTAs, and picks the dialog
                // image for Chinese or English.
                if ((ShootBalloonTips)notification.Body == ShootBalloonTips.VICTORY)
                {
                    _view.CrossHair.gameObject.SetActive(false);
                    // Routed through the TRIGGER_PRESSED_UP handler, which sets isTriggerUp to
                    // true.
                    Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
                    Timer.Instance.CancelTimer(timerTickID);
                    DestroyAll();
                    _shootBalloonProxy.IsVictory = true;
                    // Example: with three level boards, finishing level 2 moves NowLevel to 3,
                    // while finishing level 3 leaves it at 3 and sets IsTAs.
                    if (_shootBalloonProxy.NowLevel < _shootBalloonProxy.ListLevelBoard.Count)
                    {
                        _shootBalloonProxy.NowLevel++;
                        if (GameMgr.Instance.GetLanguageInt() == (int)HallProxy.Language.Ch)
                        {
                            _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG");
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == (int)HallProxy.Language.En)
                        {
                            _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG_ENGLISH");
                        }
                    }
                    else
                    {
                        _shootBalloonProxy.IsTAs = true;
                        if (GameMgr.Instance.GetLanguageInt() == (int)HallProxy.Language.Ch)
                        {
                            _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == (int)HallProxy.Language.En)
                        {
                            _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
                        }                        
                    }

                    // The stored highest unlocked level for this game type is raised and saved
                    // only when the new level is higher.
                    if (_shootBalloonProxy.NowLevel > _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType])
                    {
                        _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType] = _shootBalloonProxy.NowLevel;
                        _hallProxy.RecordPlayerPrefs(_hallProxy.gameType);

                        _hallProxy.SavePlayerPrefs("SHOOT_BALLOON_LU_LEVEL");
                    }

                    // Starts ShowIsNotOpenStar once; until it sets isNotOpen, trigger presses
                    // cannot close the dialog.
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }
                    

                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_VICTORY"));
                }
                else if ((ShootBalloonTips)notification.Body == ShootBalloonTips.DEFEATED)
                {
                    _view.CrossHair.gameObject.SetActive(false);
                    Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_DEFEATED"));
                    Timer.Instance.CancelTimer(timerTickID);
                    _shootBalloonProxy.IsDefeate = true;
                    if (GameMgr.Instance.GetLanguageInt() == (int)HallProxy.Language.Ch)
                    {
                        _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI");
                    }
                    else if (GameMgr.Instance.GetLanguageInt() == (int)HallProxy.Language.En)
                    {
                        _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI_ENGLISH");
                    }
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }
                }
                else if ((ShootBalloonTips)notification.Body == ShootBalloonTips.START)
                {
                    // START is shown before ShowTips creates the defeat timer.
                    Timer.Instance.CancelTimer(timerTickID);
                }
                else if ((ShootBalloonTips)notification.Body == ShootBalloonTips.GETSTAR)
                {
                    _view.ShowStars(_shootBalloonProxy.NowShootBalloons - 1);
                }
                _view.ShowTips((ShootBalloonTips)notification.Body);
                break;
            case "TRIGGER_PRESSED":
                // After the game ends, a press sets isGo only if the trigger was released
                // beforehand and the dialog has been open 0.65 seconds. The matching release,
                // handled under TRIGGER_PRESSED_UP, then leaves.
                if (_shootBalloonProxy.IsTAs || _shootBalloonProxy.IsVictory || _shootBalloonProxy.IsDefeate)
                {
                    if (isTriggerUp && isNotOpen)
                    {
                        isGo = true;
                    }
                }
                if (isTriggerUp == true)
                {
                    isTriggerUp = false;
                }
                break;
            case "TRIGGER_PRESSED_UP":
                isTriggerUp = true;
                // During play a release fires a shot. After victory or all levels cleared it runs
                // VictoryGameOver, and after defeat it returns to the hall, each only once isGo is
                // set.
                if (_shootBalloonProxy.IsTAs || _shootBalloonProxy.IsVictory)
                {
                    if (isNotOpen && isGo)
                    {
                        VictoryGameOver();
                    }
                }
                else if (_shootBalloonProxy.IsDefeate)
                {
                    if (isNotOpen && isGo)
                    {
                        SceneMgr.Instance.ChangeScene("Hall");
                    }
                }
                else
                {
                    OnFire();
                }
                break;
            case "DESTROY_BALLOON":
                // After victory, DestroyAll has already emptied InstantiaedBalloons, and
                // DestroyBalloon throws for an untracked object.
                if (!_shootBalloonProxy.IsVictory)
                {
                    DestroyBalloon(notification.Body as GameObject);
                }
                break;
            case "CREATE_BALLOON":
                // The body is the number of balloons to spawn.
                InitBalloon((int)notification.Body);
                break;
            case "NEXT_ROUND":
                NextRound();
                break;
            default:
                break;
        }
    }

    private bool isNotOpen = false;
    private bool isNotOpenStar = false;
    private bool isGo = false;


    /// <summary>
    /// Waits 0.65 seconds after a result before trigger presses may close the dialog.
    /// </summary>
    IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }

    public override void Update()
    {
        base.Update();
        // The timer is created two seconds into ShowTips, so until then Update finds no ticker and
        // returns early.
        if(_tick == null)
        {
            _tick = Timer.Instance.GetTickerer(timerTickID);
        }
        if(_tick == null)
        {
            return;
        }
        // Example: with timeLess 10, once the remaining time is within 0.1 of 10, a TIMELESS tip
        // shows and timeLess becomes 9, giving one tip per second from then on.
        if (Mathf.Abs(_tick.CurrentRemainingTime - timeLess) < 0.1f)
        {
            timeLess--;
            _view.ShowTips(ShootBalloonTips.TIMELESS);
        }
        // Shows only the seconds within the minute, zero-padded: 7.8 seconds left truncates to 7
        // and displays 07.
        int second = (int)_tick.CurrentRemainingTime;
        int second2 = second % 60;
        if (second2 < 10)
        {
            _view.SecondText.text = "0" + second2;
        }
        else
        {
            _view.SecondText.text = second2.ToString();
        }
    }

    //返回大厅
    void BackHall()
    {
        // Once the game has ended, Back leaves at once. During play it opens a confirm dialog and
        // disables the trigger until BackCancel or BackConfirm runs.
        if(_shootBalloonProxy.IsVictory || _shootBalloonProxy.IsDefeate)
        {
            SceneMgr.Instance.ChangeScene("Hall");
            return;
        }
        _view.ShowBack();
        ExternalConnectionScripts.Instance.canTrigger = false;
    }

    //游戏胜利或结束后 跳转
    void VictoryGameOver()
    {
        // IsTAs means the last level was cleared, so it returns to the hall with the hall music.
        // Otherwise it reloads this scene, NowLevel having already been advanced in the victory
        // handler.
        if (_shootBalloonProxy.IsTAs){
            SceneMgr.Instance.ChangeScene("Hall");
            _shootBalloonProxy.IsTAs = false;
            FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("BG_HALL"), true);
        }
        else
        {
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_STARTGAMEBTN"));
            SceneMgr.Instance.ChangeScene("Battle_ShootBalloon");
        }

    }
    IEnumerator ShowTips()
    {
        yield return new WaitForSeconds(0.5f);
        Facadex.Instance.SendNotification("SHOWTIPS", ShootBalloonTips.START);
        yield return new WaitForSeconds(1.5f);
        InitBalloon(_shootBalloonProxy.LevelBoard.maxBalloonNum);
        // The timer's callback sends DEFEATED, so running out of time ends the level.
        timerTickID = Timer.Instance.AddScaleTimer(0, 1, 50f, id => { Facadex.Instance.SendNotification("SHOWTIPS", ShootBalloonTips.DEFEATED); }).Tid;
        ButtonAddClick();
    }

    //射击执行函数
    void OnFire()
    {
        // If more time has passed since the last shot than fireColdTime, the cooldown resets and a
        // shot fires. Example: a shot at t=0 sets fireColdTime to 1; a press at t=0.5 only lowers
        // it slightly, and a press at t=1.2 passes and fires, so roughly one shot per second.
        if (Time.realtimeSinceStartup - recondTime > fireColdTime)
        {
            fireColdTime = 0;
            recondTime = Time.realtimeSinceStartup;
        }
        if (fireColdTime < 0.1f)
        {
            GameObject bullet = ResourceManager.Instance.Pop("B_BULLET");
            bullet.GetComponent<BulletTrigger>().AttackValue = _shootBalloonProxy.LevelBoard.attackValue;
            bullet.transform.position = _view.FirePoint.position;
            bullet.transform.rotation = _view.FirePoint.rotation;
            bullet.transform.LookAt(_view.FirePoint);
            Rigidbody bulletRig = bullet.GetComponent<Rigidbody>();
            // The velocity is FireTarget's world position scaled by 1.5.
            bulletRig.velocity = _view.FireTarget.position* 1.5f;
            // When the timer ends, the bullet goes back to the pool unless it is already inactive,
            // so a bullet returned earlier is not pushed twice.
            bullet.GetComponent<BulletTrigger>().tickId = Timer.Instance.AddScaleTimer(0, 1, 1f, id => {
                if (bullet.activeSelf == false)
                {
                    return;
                }
                ResourceManager.Instance.Push(bullet);
            }).Tid;
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("FX_MFIRE"));
            fireColdTime = 1f;
        }
        else
        {
            fireColdTime -= Time.deltaTime * 0.1f;
        }
    }

    //BufferPool
    private BufferPool bufferPool;

    /// <summary>
    /// 移除气球
    /// </summary>
    public void DestroyBalloon(GameObject balloon)
    {
        // Only objects spawned by this mediator may be recycled; any other object throws.
        if (!InstantiaedBalloons.Contains(balloon))
        {
            throw new System.Exception("该气球不是我生成的，管不着");
        }
        InstantiaedBalloons.Remove(balloon);
        bufferPool.Recycle(balloon);
    }

    /// <summary>
    ///  进入下一轮
    /// </summary>
    private void NextRound()
    {
        // Clears the current round, including the UpCollider, before spawning a fresh one.
        DestroyAll();
        InitBalloon(_shootBalloonProxy.LevelBoard.maxBalloonNum);
    }

    private int timerTickID;

    private void DestroyAll()
    {
        foreach (var balloon in InstantiaedBalloons)
        {
            // Skips entries whose Unity object was destroyed, since those compare as false.
            if (!balloon)
            {
                continue;
            }
            // Balloons are stopped and parked at the origin before recycling, so they are not
            // moving when reused.
            if (balloon.GetComponent<Rigidbody>())
            {
                balloon.GetComponent<Rigidbody>().velocity = Vector3.zero;
                balloon.transform.position = Vector3.zero;
            }
            bufferPool.Recycle(balloon);
        }
        InstantiaedBalloons.Clear();
    }

    /// <summary>
    /// 初始化气球级别
    /// </summary>
    private void InitBalloon(int balloonNums)
    {
        // Placed above the ring at height 20 and tracked with the balloons, so DestroyAll recycles
        // it each round.
        GameObject upCollider = bufferPool.GetObject("UpCollider");
        upCollider.transform.position = new Vector3(0, 20, 17);
        InstantiaedBalloons.Add(upCollider);

        float upSpeed = _shootBalloonProxy.LevelBoard.balloonSpeed;
        listNumber.Clear();
        listNumberPos.Clear();
        // Both candidate lists are refilled each round with one-based values; GetRandomNumber
        // returns them as zero-based.
        for (int n = 0; n < balloonNums; n++)
        {
            listNumberPos.Add(n + 1);//列表序号从1开始
        }

        for (int n = 0; n < balloonId.Count; n++)
        {
            listNumber.Add(n + 1);
        }

        //随机排序n个气球初始位置
        for (int n = 0; n < balloonNums; n++)
        {
            // The first balloon is the Correct one: its colour name goes to ColorText and it rises
            // at exactly the level speed. The rest get other colours and a random speed within 0.2
            // of that speed.
            if (n == 0)
            {
                //随机获得正确气球的位置
                int correctPos = GetRandomNumber(ref listNumberPos);
                int correctNum = GetRandomNumber(ref listNumber);
                GameObject correctBalloon = bufferPool.GetObject("qiqiu");
                correctBalloon.transform.GetChild(0).GetComponent<MeshRenderer>().material.color = GetBalloonColor2(balloonId[correctNum]);
                BalloonController bController = correctBalloon.GetComponent<BalloonController>();
                bController.UpSpeed = upSpeed;
                bController.balloonType = BalloonType.Correct;
                correctBalloon.transform.position = GetBalloonRandomPosition(correctPos);

                _view.ColorText.text = balloonId[correctNum].ToString();;
                // Stores the zero-based slot of the Correct balloon.
                correctId = correctPos;

                InstantiaedBalloons.Add(correctBalloon);
            }
            else
            {
                // Colours are drawn without replacement, so no False balloon shares the Correct
                // colour; this needs balloonNums to be no greater than balloonId.Count.
                int flaseColorId = GetRandomNumber(ref listNumber);
                int falseBalloonPos = GetRandomNumber(ref listNumberPos);
                GameObject falseBalloon = bufferPool.GetObject("qiqiu");
                BalloonController bController = falseBalloon.GetComponent<BalloonController>();
                bController.balloonType = BalloonType.False;
                bController.UpSpeed = UnityEngine.Random.Range(upSpeed - 0.2f,upSpeed + 0.2f);
                falseBalloon.transform.GetChild(0).GetComponent<MeshRenderer>().material.color = GetBalloonColor2(balloonId[flaseColorId]);
               falseBalloon.transform.position = GetBalloonRandomPosition(falseBalloonPos);
               InstantiaedBalloons.Add(falseBalloon);
            }
    }
    }

    /// <summary>
    /// 从列表中随机取出一个数
    /// </summary>
    /// <param name="listNum">候选数列表</param>
    /// <returns>返回随机数</returns>
    private int GetRandomNumber(ref List<int> listNum)
    {
        // Draws one entry at random, removes it and returns it minus one; the list must not be
        // empty. Example: from [1,2,3], index 2 removes 2 and returns 1.
        if (listNum.Count == 1)
        {
            int value = listNum[0] - 1;
            listNum.Clear();
            return value;
        }
        else
        {
            // Integer Random.Range excludes its upper bound, so index runs from 1 to Count.
            int index = UnityEngine.Random.Range(1, listNum.Count + 1);//注意该方法产生最小值至最大值-1的数
            if (index <= listNum.Count)
            {
                int value = listNum[index - 1] - 1;
                listNum.RemoveAt(index - 1);
                return value;
            }
        }
        return listNum[0];
    }

    //随机一个气球颜色
    private Color GetBalloonColor2(string colorName)
    {
        // The name must be a key of StringToColor.
        return _shootBalloonProxy.StringToColor[colorName];
    }

    //随机一个气球颜色
    private Color GetBalloonColor(bool isSame, string colorName)
    {
        // With isSame the named colour is returned. Otherwise random indices into balloonId are
        // drawn, retrying recursively until the name differs from colorName.
        if (isSame) {
            return _shootBalloonProxy.StringToColor[colorName];
        }else {
            var index = UnityEngine.Random.Range(0, _shootBalloonProxy.StringToColor.Keys.Count - 1);
            if (balloonId[index] == colorName) {
                return GetBalloonColor(isSame, colorName);
            }
            return _shootBalloonProxy.StringToColor[balloonId[index]];
        }

    }

    //随机一个固定位置
    private Vector3 GetBalloonRandomPosition(int posIndex)
    {
        // Slots lie on a circle of radius 15, 23 degrees apart around 90 degrees, with integer
        // division in the offset. Example: maxBalloonNum 5 gives 23*5/2 = 57, so slots 0 to 4 sit
        // at 33, 56, 79, 102 and 125 degrees.
        float angle = 30 / _shootBalloonProxy.LevelBoard.maxBalloonNum;
        float angle2 = -(23 * _shootBalloonProxy.LevelBoard.maxBalloonNum / 2) + 23 * posIndex + 90;

        float radCell = 15 * Mathf.Cos(angle2 * 3.14f / 180);
        float radCell2 = 15 * Mathf.Sin(angle2 * 3.14f / 180);

        // Integer Random.Range gives a height of 0, 1, 2 or 3.
        float radCell3 = UnityEngine.Random.Range(0, 4);

        return new Vector3(radCell, radCell3, radCell2);
    }

    public override void OnRemove()
    {
        base.OnRemove();
        // Cancels the timer, closes the view, turns the webcam off and recycles everything spawned
        // when the mediator is removed.
        Timer.Instance.CancelTimer(timerTickID);

        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        GameMgr.Instance.StopGameCoroutine(ShowTips());
        Facadex.Instance.RemoveMediator("BALLOON_FLY_MEDIATOR");

        UIManager.Instance.DestroyUI(UIViewID.SHOOT_BALLOON_VIEW);        
        ARCameraController.Instance.SetWebCamActive(false);
        DestroyAll();
    }
}
