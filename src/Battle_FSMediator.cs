/*
 * Runs one round of a flying-saucer shooting level. It copies the level's bullet, saucer and
 * target counts from FSProxy, puts pooled saucers onto pooled spline paths, and turns trigger
 * presses into raycast shots. Update checks the counters every frame. While no saucers are live
 * and shots and saucers remain, it starts CreateFS, which sends CREATE_FLYINGSAUCER twice; each is
 * handled by InitFlyingSaucer. A hit sends DESTROY_FLYINGSAUCER, which returns the saucer and its
 * path to their pools. When a counter hits zero, FSTIPS settles victory or defeat once, and after
 * a short delay the trigger leaves the result screen.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PureMVC.Interfaces;
using FluffyUnderware.Curvy.Controllers;
using FluffyUnderware.Curvy;
using UnityEngine;
using UnityEngine.UI;

public class Battle_FSMediator : Mediatorx, IMediator
{
    //视图
    private readonly Battle_FSView _view;

    private readonly HallProxy _hallProxy;
    private readonly FSProxy _fsProxy;
    private FSRoad _fsRoad;

    /// <summary>
    /// Set when Update sends the FSTIPS result, so the round is settled only once; only the
    /// constructor clears it.
    /// </summary>
    private bool isZero;//子弹或数量为0

    /// <summary>
    /// Decremented on each DESTROY_FLYINGSAUCER; when it or _bulletNum reaches zero, Update ends
    /// the round.
    /// </summary>
    private int _surplusNum;//剩余数量
    private Ray ray;
    private RaycastHit HitInfo;
    /// <summary>
    /// Shots left, copied from the level board; each OnFire with at least one shot spends one, hit
    /// or miss.
    /// </summary>
    private int _bulletNum;
    /// <summary>
    /// True while a CreateFS coroutine is pending, so Update does not start a second wave on top of
    /// it.
    /// </summary>
    private bool isCreate;//创建

    /// <summary>
    /// Saucers currently taken from the pool and moving on a path; a new wave is spawned only when
    /// this is empty.
    /// </summary>
    List<GameObject> InstaniteFS = new List<GameObject>();

    /// <summary>
    /// Becomes true 0.65 s after the result is shown; until then a TRIGGER_PRESSED after the round
    /// does nothing.
    /// </summary>
    private bool isNotOpen;
    /// <summary>
    /// Makes sure the ShowIsNotOpenStar delay is started only once.
    /// </summary>
    bool isNotOpenStar = false;
    [HideInInspector]
    public bool isOnlyOne=true;

    public Battle_FSMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        _view = obj as Battle_FSView;
        _fsProxy = Facadex.Instance.RetrieveProxy("FS_PROXY") as FSProxy;
        _hallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        //数据赋值
        _surplusNum = _fsProxy.LevelBoard.SurplusNum;
        _bulletNum = _fsProxy.LevelBoard.BulletNum;
        _view.Text_TargetNum.text = _fsProxy.LevelBoard.TargetNum.ToString();
        _view.Text_BulletNum.text = _fsProxy.LevelBoard.BulletNum.ToString();
        _view.Text_SurplusNum.text = _fsProxy.LevelBoard.SurplusNum.ToString();
        isZero = false;
        // Runs last because it reads NowLevel and resets the proxy's result flags.
        InitFS();
    }
    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add("TRIGGER_PRESSED");
        list.Add("DESTROY_FLYINGSAUCER");
        list.Add("CREATE_FLYINGSAUCER");
        list.Add("FSTIPS");
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "FSTIPS":
                // The body must be an FSTips value; any other type makes this cast throw.
                FSTips fsTips = (FSTips)notification.Body;
                if (fsTips == FSTips.VICTORY)
                {
                    //重置
                    Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
                    _fsProxy.IsVictory = true;
                    //用于排行榜更新
                    _fsProxy.MaxKillNum = _fsProxy.NowKillNums;
                    _view.TipsVictoryNowkillEnemyNumValue = _fsProxy.NowKillNums;
                    // Below level 12 the level advances; at 12 IsTAS marks a full clear. Winning
                    // level 11 sets NowLevel to 12, while winning level 12 leaves it at 12 and
                    // sets IsTAS.
                    if (_fsProxy.NowLevel < 12)
                    {
                        _fsProxy.NowLevel++;
                        // Only CH and EN are handled; any other language leaves the sprite as it
                        // was.
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                            _view.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG");
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            _view.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG_ENGLISH");
                        }
                    }
                    else
                    {
                        _fsProxy.IsTAS = true;
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                            _view.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            _view.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
                        }
                    }

                    //更新最大可选关卡
                    if (_fsProxy.NowLevel > _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType])
                    {
                        // Saved only when it goes higher. For example, winning level 4 with a
                        // stored maximum of 4 makes NowLevel 5, which is stored and written to
                        // PlayerPrefs.
                        _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType] = _fsProxy.NowLevel;
                        _hallProxy.RecordPlayerPrefs(_hallProxy.gameType);
                        _hallProxy.SavePlayerPrefs("ULTIMATE_FRISBEE_LEVEL");
                    }
                }
                else if (fsTips == FSTips.DEFRATED)
                {
                    //重置
                    Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
                    _fsProxy.IsDefeat = true;
                    _view.TipsVictoryNowkillEnemyNumValue = _fsProxy.NowKillNums;
                    if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                    {
                        _view.TipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI");
                    }
                    else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                    {
                        _view.TipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI_ENGLISH");
                    }
                }
                // Runs for both outcomes. It zeroes NowKillNums, so it has to come after the kill
                // count is copied to the view and proxy above.
                DestroyAll();
                _view.ShowTips(fsTips);

                if (!isNotOpenStar)
                {
                    isNotOpenStar = true;
                    GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                }
                break;
            case "TRIGGER_PRESSED":
                // After a result, presses go to the next scene instead of firing; before isNotOpen
                // is set they are ignored.
                if (_fsProxy.IsTAS || _fsProxy.IsVictory)
                {
                    //跳转逻辑
                    if (isNotOpen)
                    {
                        VictoryGameOver();
                    }
                }
                else if (_fsProxy.IsDefeat)
                {
                    if (isNotOpen)
                    {
                        //跳转到大厅
                        SceneMgr.Instance.ChangeScene("Hall", null);
                    }
                }
                else
                {
                    OnFire();
                }
                break;
            case "DESTROY_FLYINGSAUCER":
                // The body is expected to be the saucer GameObject that was hit.
                _surplusNum--;
                _view.Text_SurplusNum.text = _surplusNum.ToString();
                DestroyFlyingSaucer(notification.Body as GameObject);
                break;
            case "CREATE_FLYINGSAUCER":
                //调用飞碟创建逻辑
                InitFlyingSaucer();
                break;
        }
    }

    IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }

    /// 视图按钮添加事件
    private void ButtonAddClik()
    {
        // The confirm and cancel buttons belong to the back panel opened by BackHall.
        _view.BackBtn.onClick.AddListener(BackHall);
        _view.ConfirmBtn.onClick.AddListener(BackConfirm);
        _view.CancelBtn.onClick.AddListener(BackCancel);
        _view.VicBtn.onClick.AddListener(VictoryGameOver);
        _view.DefBtn.onClick.AddListener(() =>
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
        });
    }

    private void BackConfirm()
    {
        SceneMgr.Instance.ChangeScene("Hall", null);
    }

    private void BackCancel()
    {
        _view.Hideback();
        // The trigger is enabled again only while the round is still being played.
        if (_fsProxy.IsVictory || _fsProxy.IsDefeat)
        {
            return;
        }
        ExternalConnectionScripts.Instance.canTrigger = true;
    }




    //初始化
    private void InitFS()
    {
        // Switches the AR camera to a skybox and turns off the webcam, so the level is drawn
        // without the camera feed.
        UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
        ARCameraController.Instance.SetWebCamActive(false);  //ARCamera
        ButtonAddClik();
        _view.LevelText = _fsProxy.NowLevel;
        //关闭视频面
        ExternalConnectionScripts.Instance.OpenTestVirtual(false,true);

        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("FS_BG"), true);
        ExternalConnectionScripts.Instance.canTrigger = true;
        //初始化路径

        GameObject go = ResourceManager.Instance.Pop("FS_ROAD_POINTS");
        // Clearing the rotation before parenting and then rotating by the AR camera's yaw lines
        // the paths up with the way the player faces when the level starts.
        go.transform.localEulerAngles = Vector3.zero;
        go.transform.SetParent(GameMgr.Instance.transform.Find("3DRoot"), false);
        go.transform.Rotate(0, ARCameraController.Instance.transform.eulerAngles.y, 0);
        // FSRoad hands out and takes back spline paths through RemovalRecyclingRoad.
        _fsRoad = new FSRoad(go.transform);
        // HandleNotification reads these flags to choose between firing and leaving the scene, so
        // they must start false.
        _fsProxy.IsVictory = false;
        _fsProxy.IsTAS = false;
        _fsProxy.IsDefeat = false;
    }


    //返回大厅
    private void BackHall()
    {
        // Once the round is won, back goes straight to the hall. Otherwise it opens a confirm
        // panel and blocks the trigger until BackCancel or BackConfirm is pressed.
        if(_fsProxy.IsVictory)
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
            return;
        }
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        _view.ShowBack();
        //相连通道扳机状态
        ExternalConnectionScripts.Instance.canTrigger = false;
    }

    //跳转下一关
    private void VictoryGameOver()
    {
        if (_fsProxy.IsTAS)
        {
            // IsTAS is cleared before returning to the hall. The other branch reloads Battle_FS,
            // and the new mediator reads the proxy's current NowLevel.
            _fsProxy.IsTAS = false;
            //跳转逻辑
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("BG_HALL"));
            SceneMgr.Instance.ChangeScene("Hall", null);
        }
        else
        {
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_STARTGAMEBTN"));
            SceneMgr.Instance.ChangeScene("Battle_FS", null);
        }
    }
    /// <summary>
    ///射击
    /// </summary>
    private void OnFire()
    {
        if (_bulletNum >= 1)
        {
            // Raycast is called without a distance, so the 100 multiplier does not limit its
            // range.
            ray = new Ray(_view.AimPoint.position, _view.AimPoint.transform.forward * 100);
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("FX_MFIRE"));
            // A miss or a hit on something that is not a saucer still spends a bullet below.
            if (Physics.Raycast(ray, out HitInfo))
            {
                //判断是否只命中一次
                if(isOnlyOne==false)
                {
                    return;
                }
                isOnlyOne = false;
                GameObject go = HitInfo.collider.gameObject;
                if (go.tag.Equals("FlyingSaucer"))
                {
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("FX_MFIRE"));
                    FxAudioSystem.Instance.Vibrate();
                    //生成爆炸特效
                    FxAudioSystem.Instance.PlayBoomEffect("FSBOMB", go.transform.position);
                    // This mediator handles the notification itself, which lowers _surplusNum and
                    // returns the saucer to the pool.
                    Facadex.Instance.SendNotification("DESTROY_FLYINGSAUCER", go);
                    _fsProxy.NowKillNums++;
                    _view.Text_DownNum.text = _fsProxy.NowKillNums.ToString();
                }
            }
            _bulletNum--;
            _view.Text_BulletNum.text = _bulletNum.ToString();
            isOnlyOne = true;
        }

    }


    //初始化飞碟
    private void InitFlyingSaucer()
    {
        //飞碟速度
        float FSSpeed = _fsProxy.LevelBoard.FSSpeed;

        //从缓存获取路径
        CurvySpline fsCurvy = _fsRoad.RemovalRecyclingRoad;
        //判断缓存是否满足需求
        if (fsCurvy == null) return;
        //从缓存端拿飞碟
        GameObject go = GetFlyingSaucer("FSModel");
        if (go == null)
        {
            return;
        }
        //添加需要的飞碟
        InstaniteFS.Add(go);
        //重置飞碟样条路基础设置
        SplineController SC = go.GetComponent<SplineController>();
        // Starts the saucer at the beginning of its new path at this level's speed.
        SC.AbsolutePosition = 0;
        SC.Spline = fsCurvy;
        SC.Speed = FSSpeed;
    }

    //回收飞碟
    public void DestroyFlyingSaucer(GameObject fs)
    {
        // Uses Unity's object test, so a null or destroyed object throws here.
        if (!fs)
        {
            throw new System.Exception("该飞盘不是我生成的,我不管");
        }
        InstaniteFS.Remove(fs);
        SplineController SC = fs.GetComponent<SplineController>();
        // The path goes back to FSRoad before the saucer is pooled, so the next InitFlyingSaucer
        // can use it again.
        _fsRoad.RemovalRecyclingRoad = SC.Spline;
        ResourceManager.Instance.Push(fs);
    }
    //解决获取物体生成问题
    GameObject GetFlyingSaucer(string id)
    {
        GameObject feizhan = ResourceManager.Instance.Pop(id);
        // The SplineController then places the saucer on its path.
        feizhan.transform.position = Vector3.zero;
        if (feizhan != null)
            return feizhan;
        return GetFlyingSaucer("FSModel");
    }
    //由Mediator类调用Update方法
    public override void Update()
    {
        base.Update();
        //判断子弹数量到底了（准备结算）
        if (_surplusNum.Equals(0) || _bulletNum.Equals(0))
        {
            //判断游戏中任务是否已经完成弹出任务完成弹窗
            if (!isZero)
            {
                if (_fsProxy.NowKillNums >= _fsProxy.LevelBoard.TargetNum)
                {
                    Facadex.Instance.SendNotification("FSTIPS", FSTips.VICTORY);
                    isZero = true;
                }
                else
                {
                    Facadex.Instance.SendNotification("FSTIPS", FSTips.DEFRATED);
                    isZero = true;
                }
            }
        }
        //判断是否需要创建飞碟

        if (!isCreate && InstaniteFS.Count == 0 && _bulletNum > 0 && _surplusNum > 0)
        {
            isCreate = true;
            GameMgr.Instance.StartCoroutine(CreateFS());
        }
    }

    IEnumerator CreateFS()
    {
        // Waits 1 s, sends the first spawn, waits 0.5 s more, then sends the second. isCreate is
        // cleared only after both have been sent.
        yield return new WaitForSeconds(1);
        Facadex.Instance.SendNotification("CREATE_FLYINGSAUCER");
        yield return new WaitForSeconds(0.5f);
        Facadex.Instance.SendNotification("CREATE_FLYINGSAUCER");
        isCreate = false;
    }
    /// <summary>
    /// 消除创建
    /// </summary>
    void DestroyAll()
    {
        // Each live saucer gives its path back to FSRoad and goes back to the pool; the list is
        // cleared afterwards.
        foreach (var fs in InstaniteFS)
        {
            if (!InstaniteFS.Contains(fs)) continue;
            SplineController SC = fs.GetComponent<SplineController>();
            _fsRoad.RemovalRecyclingRoad = SC.Spline;
            ResourceManager.Instance.Push(fs);

        }
        InstaniteFS.Clear();
        _fsProxy.NowKillNums = 0;
    }

    //当视图实例将要从屏幕中移除该调用
    public override void OnRemove()
    {
        base.OnRemove();
        // Saucers return their paths before _fsRoad.OnDestroy runs, and only then is the battle
        // view destroyed.
        DestroyAll();
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        _fsRoad.OnDestroy();
        UIManager.Instance.DestroyUI(UIViewID.BATTLE_FSVIEW);
    }
}
