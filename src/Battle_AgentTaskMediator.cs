/*
 * Runs one level of the agent-task sniper battle as a PureMVC mediator: the constructor reads the
 * level from AgentTaskProxy, spawns pooled walkers along that level's path, and places the camera
 * and rifle. After an intro tip, GameStart and a level timer begin play; each trigger press either
 * fires a raycast-aimed pooled bullet or, after the result tip, confirms leaving. A balloon hit
 * stops the walker and runs BulletTrack, which drives the camera along the bullet, while a
 * CAMERA_TRACK notification runs CameraTrack instead. The flags isGaming, isLoaded, isTriggerUp,
 * isNotOpen, isGo and notBack are shared between notification handlers, button listeners and
 * coroutines, and gate what each input does.
 */
using DG.Tweening;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Battle_AgentTaskMediator : Mediatorx
{
    #region 变量、属性定义

    private readonly Battle_AgentTaskView _view;
    private readonly HallProxy _hallProxy;
    private readonly AgentTaskProxy _atProxy;
    /// <summary>
    /// Ticker for the level timer, fetched lazily in Update by timerTickID and then reused to show
    /// the remaining time.
    /// </summary>
    private Ticker _tick;

    private List<string> planeId;
    private List<GameObject> InstanitePlane = new List<GameObject>();

    public int timerTickID;

    /// <summary>
    /// True while a bullet is chambered; OnFire clears it and LoadBullet sets it again 0.5 seconds
    /// later.
    /// </summary>
    private bool isLoaded = false;
    /// <summary>
    /// Becomes true 0.65 seconds after the first SHOWTIPS is handled, so a trigger press arriving
    /// too early does not count as confirming a result tip.
    /// </summary>
    private bool isNotOpen = false;
    private bool isNotOpenStar = false;
    private bool isTriggerUp = true;
    /// <summary>
    /// True only between GameStart and the end of play (balloon hit or CAMERA_TRACK); firing and
    /// the aim toggle are ignored outside it.
    /// </summary>
    private bool isGaming = false;

    #region 20200508新增变量
    private BufferPool bufferPool;
    private List<string> listObjName;//缓存人物对象名称的集合
    private List<GameObject> spawnedPasser;//记录已生成的人物对象
    private Transform cameraPoint;//记录相机点位，不需要考虑重置
    private Transform sniperRifle;//狙击枪，因为要动态设置位置，所以需要重置
    private Transform arCamera;//相机，动态设置，重置回零点
    private Vector3 gunOffset;//狙击枪偏移量，重置回原始值
    private float gunDistance;//狙击枪距离相机距离，重置回原始值
    private Transform firePoint;//子弹出生点，不需要考虑重置
    private GameObject followBullet;//跟踪的子弹，不需要重置
    private Transform headAim;//气球，及行人的头部
    private Transform cameraFocus;//镜头拉近时的关注点，及煽动员的位置
    #endregion

    #region v1.9.4
    private bool notBack = false;//不允许返回
    #endregion


    /// <summary>
    /// Set by a press after a result tip, and read on release so that leaving needs a full press
    /// and release.
    /// </summary>
    private bool isGo = false;

    private int _nullNum = 0;
    #endregion

    #region Mediator基本方法、消息监听

    /// <summary>
    /// The proxies are fetched before InitPF because InitPF reads the level, its board and the
    /// result flags from AgentTaskProxy.
    /// </summary>
    public Battle_AgentTaskMediator(String mediatorName, object obj) : base(mediatorName, obj)//继承的父类只有两个参数的构造方法，所以要用base来指定调用父类的哪个构造方法
    {
        _view = obj as Battle_AgentTaskView;
        _atProxy = Facadex.Instance.RetrieveProxy("AGENTTASK_PROXY") as AgentTaskProxy;
        _hallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;

        InitPF();
    }


    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add(NotificationConstant.SHOWTIPS);
        list.Add(NotificationConstant.TRIGGER_PRESSED);
        list.Add(NotificationConstant.TRIGGER_PRESSED_UP);
        list.Add(NotificationConstant.DESTROY_BULLET);
        list.Add(NotificationConstant.CAMERA_TRACK);
        list.Add(NotificationConstant.KILL);
        list.Add("ON_CHANGE_VIEW");
        return list;
    }


    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case NotificationConstant.SHOWTIPS:

                CommonTips tips = (CommonTips)notification.Body;
                if (tips == CommonTips.VICTORY)//任务胜利，这里明确写CommonTips.什么类型，防止和枚举中没有CommonTips胜利类型的错误
                {
                    _view.CrossHair.gameObject.SetActive(false);
                    Timer.Instance.CancelTimer(timerTickID);
                    _atProxy.IsVictory = true;
                    // Levels below 6 advance. For example, winning level 3 sets NowLevel to 4,
                    // which then becomes the stored maximum if it is higher. Winning level 6 sets
                    // IsTAS instead, and NowLevel stays 6.
                    if (_atProxy.NowLevel < 6)
                    {
                        _atProxy.NowLevel = _atProxy.NowLevel + 1;
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                            _view.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>(FileID.TIP_VICTORYIMG);
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            _view.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>(FileID.TIP_VICTORYIMG_ENGLISH);
                        }
                    }
                    else
                    {
                        _atProxy.IsTAS = true;
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                            _view.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>(FileID.TIP_CLEAR);
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            _view.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>(FileID.TIP_CLEAR_ENGLISH);
                        }

                    }

                    //这里判断是否要存储玩家的最大关卡记录
                    if (_atProxy.NowLevel > _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType])
                    {
                        _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType] = _atProxy.NowLevel;
                        _hallProxy.RecordPlayerPrefs(_hallProxy.gameType);
                        _hallProxy.SavePlayerPrefs("AGENTTASK_LU_LEVEL");
                    }
                }
                else if (tips == CommonTips.DEFEATED)//任务失败
                {
                    _view.CrossHair.gameObject.SetActive(false);
                    Timer.Instance.CancelTimer(timerTickID);
                    _atProxy.IsDefeat = true;
                }

                // Every tip, including the BEGIN tip sent by ShowTips, is shown. Only the first
                // one starts the delay that opens isNotOpen.
                _view.ShowTips((CommonTips)notification.Body);
                if (!isNotOpenStar)
                {
                    isNotOpenStar = true;
                    GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                }

                break;
            case NotificationConstant.TRIGGER_PRESSED:
                // Once any result flag is set, a press is a confirm: it only arms isGo when the
                // trigger was up and the tip delay has passed.
                if (_atProxy.IsTAS || _atProxy.IsVictory || _atProxy.IsDefeat)
                {

                    if (isTriggerUp && isNotOpen)
                    {

                        isGo = true;

                    }
                }
                else
                {
                    if (isGaming)
                    {
                        if (isTriggerUp)
                            OnFire();
                    }
                }
                // Clearing isTriggerUp on every press makes firing edge-triggered: holding the
                // trigger fires once, and the next shot needs a TRIGGER_PRESSED_UP first.
                if (isTriggerUp)
                    isTriggerUp = false;
                break;
            case NotificationConstant.TRIGGER_PRESSED_UP:

                isTriggerUp = true;

                // A win or full clear goes to VictoryGameOver, and a defeat leaves to the login or
                // hall scene. Both need isGo from an earlier press.
                if (_atProxy.IsTAS || _atProxy.IsVictory)
                {
                    if (isNotOpen && isGo)
                    {
                        VictoryGameOver();
                    }
                }
                else if (_atProxy.IsDefeat)
                {
                    if (isNotOpen && isGo)
                    {
                        if (ExternalConnectionScripts.Instance.isTouristModel)
                        {
                            SceneMgr.Instance.ChangeScene(Scenes.LOGIN);
                        }
                        else
                        {
                            SceneMgr.Instance.ChangeScene(Scenes.HALL);
                        }

                    }
                }
                break;
            case NotificationConstant.DESTROY_BULLET:
                break;
            case NotificationConstant.CAMERA_TRACK:
                // Stops play and the countdown, then hands the Transform in the notification body
                // to CameraTrack as the focus. Clearing isLoaded blocks further shots.
                isGaming = false;
                Timer.Instance.CancelTimer(timerTickID);
                cameraFocus = notification.Body as Transform;
                GameMgr.Instance.SetGameCoroutine(CameraTrack());
                isLoaded = false;
                break;
            case "ON_CHANGE_VIEW":
                Aim();
                break;

        }

    }

    #endregion

    #region 我添加的方法

    /// <summary>
    /// Delay coroutine started once from the SHOWTIPS handler.
    /// </summary>
    IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }

    #endregion

    #region 游戏逻辑



    /// <summary>
    /// 初始化
    /// </summary>
    private void InitPF()
    {
        // Result flags are reset here because the same proxy survives scene reloads between
        // levels.
        ARCameraController.Instance.SetWebCamActive(false);

        _atProxy.IsVictory = false;
        _atProxy.IsTAS = false;
        _atProxy.IsDefeat = false;

        _view.LevelText = _atProxy.NowLevel;//唯一的一次关卡显示
        _view.TimeLimit.text = _atProxy.LevelBoard.timeLimit.ToString();
        ExternalConnectionScripts.Instance.canTrigger = true;

        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>(AudioID.AGENTTASK_BG), true);

        #region v1.9.3

        // The pool holds the five walker prefabs and the rifle, parented under the scene manager's
        // ObjPool transform. Names passed to GetObject below match these prefab names.
        bufferPool = new BufferPool(Resources.Load<GameObject>("Prefab/Model/AgentTask/Prefabs/ManA"), Battle_AgentTaskMgr.Instance.objPool, 1);
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/AgentTask/Prefabs/ManB"));
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/AgentTask/Prefabs/ManC"));
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/AgentTask/Prefabs/ManD"));
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/AgentTask/Prefabs/WomanA"));
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/AgentTask/Prefabs/SniperRifle"));

        listObjName = new List<string>();
        listObjName.Add("ManA");
        listObjName.Add("ManB");
        listObjName.Add("ManC");
        listObjName.Add("ManD");
        listObjName.Add("WomanA");

        spawnedPasser = new List<GameObject>();

        //在这里获取行人的路线
        Transform path = GameObject.Find("ChateracterPath").transform.GetChild((_atProxy.NowLevel) - 1);//获取到数据层的关卡，再减1，注意同步到NPC点位，比如_atproxy里面的关卡，对应的NPC是1
        //在这里获取的默认相机位置
        cameraPoint = GameObject.Find("PlayerSpawnPoints").transform.GetChild(_atProxy.NowLevel - 1);
        // The rifle's spawn local position is recorded in gunOffset and its z in gunDistance.
        sniperRifle = bufferPool.GetObject("SniperRifle").transform;

        firePoint = sniperRifle.Find("Gun/FirePoint");
        gunOffset = sniperRifle.localPosition;
        gunDistance = gunOffset.z;

        arCamera = ARCameraController.Instance.transform;

        // The camera controller is disabled so the camera stays at the level's spawn point during
        // the intro; GameStart turns it back on.
        arCamera.GetComponent<ARCameraController>().enabled = false;
        arCamera.position = cameraPoint.position;
        arCamera.rotation = cameraPoint.rotation;

        // Child 0 of the path gets the kill target and later children index the list with the
        // target removed. For example, with target ManB the list becomes ManA, ManC, ManD, WomanA,
        // so children 1 to 3 spawn ManC, ManD and WomanA.
        for (int i = 0; i < path.childCount; ++i)
        {
            GameObject passerObj;
            if (i == 0)
            {
                passerObj = bufferPool.GetObject(_atProxy.LevelBoard.killTarget);
                listObjName.Remove(_atProxy.LevelBoard.killTarget);
            }
            else
            {
                passerObj = bufferPool.GetObject(listObjName[i]);
            }

            PasserController passer = passerObj.GetComponent<PasserController>();
            passer.PathParent = path.GetChild(i);
            passer.Spawn();//根据路径，生成一个角色，这里角色进入了循环
            passer.WalkSpeed = 0.8f;
            spawnedPasser.Add(passerObj);//生成完之后加入到这个集合中

            if (i == 0)//0的话就要生成有气球的对象
            {
                passer.PTag = PasserController.Tag.Target;
                string killTarget = "Art/UI/Battle/AgentTask/" + _atProxy.LevelBoard.killTarget;//图片的地址获取
                _view.EnemyComingImg.sprite = Resources.Load<Sprite>(killTarget);
            }
        }
        #endregion

        LoadParameters();
        RegisterModel();
        //添加View所有按钮的点击事件
        ButtonAddClik();
    }

    /// <summary>
    /// Registers the on-screen equivalents of the trigger and view inputs, plus the back, cancel
    /// and confirm buttons of the exit prompt.
    /// </summary>
    void ButtonAddClik()
    {
        _view.BackBtn.onClick.AddListener(BackHall);
        //从View层注册的按键，会走这个方法
        _view.TipsDefeatedBackBtn.onClick.AddListener(() =>
        {
            if (ExternalConnectionScripts.Instance.isTouristModel)
            {
                SceneMgr.Instance.ChangeScene(Scenes.LOGIN);
            }
            else
            {
                SceneMgr.Instance.ChangeScene(Scenes.HALL);
            }
        });
        _view.TipsVictoryBackBtn.onClick.AddListener(VictoryGameOver);
        _view.ChangeViewBtn.onClick.AddListener(Aim);
        _view.TriggerBtn.onClick.AddListener(OnFire);
        _view.CancelBtn.onClick.AddListener(BackCancel);
        _view.ConfirmBtn.onClick.AddListener(BackConfirm);
    }

    /// <summary>
    /// Confirming the exit prompt cancels the countdown first so no defeat tip fires while the
    /// scene changes. Tourist mode returns to login, otherwise to the hall.
    /// </summary>
    void BackConfirm()
    {
        Timer.Instance.CancelTimer(timerTickID);
        if (ExternalConnectionScripts.Instance.isTouristModel)
        {
            SceneMgr.Instance.ChangeScene(Scenes.LOGIN);
        }
        else
        {
            SceneMgr.Instance.ChangeScene(Scenes.HALL);
        }
    }

    void BackCancel()
    {
        _view.Hideback();

        // The trigger stays disabled if the level already ended while the prompt was open.
        if (_atProxy.IsVictory || _atProxy.IsDefeat)
        {
            return;
        }

        ExternalConnectionScripts.Instance.canTrigger = true;
    }

    void LoadParameters()
    {
        GameMgr.Instance.SetGameCoroutine(ShowTips());//这个是开局时的教学提示
    }
    /// <summary>
    /// Intro sequence: the BEGIN tip after 1 second, then 3 more seconds before walkers move and
    /// the countdown starts.
    /// </summary>
    IEnumerator ShowTips()
    {
        yield return new WaitForSeconds(1f);
        Facadex.Instance.SendNotification(NotificationConstant.SHOWTIPS, CommonTips.BEGIN);
        yield return new WaitForSeconds(3f);

        GameStart();

        // The countdown is built from the level's timeLimit and its callback reports defeat. Its
        // id is kept so that a win, a balloon hit, camera tracking or leaving can cancel it.
        timerTickID = Timer.Instance.AddScaleTimer(0, 1, _atProxy.LevelBoard.timeLimit, (id) =>
        {
            Facadex.Instance.SendNotification(NotificationConstant.SHOWTIPS, CommonTips.DEFEATED);
        }).Tid;
    }

    /// <summary>
    /// Turns on aiming and starts every spawned walker along its path.
    /// </summary>
    void GameStart()
    {
        isGaming = true;
        isLoaded = true;
        ARCameraController.Instance.GetComponent<ARCameraController>().enabled = true;

        foreach (GameObject passerObj in spawnedPasser)
        {
            passerObj.GetComponent<PasserController>().MoveNext();//所有人物开始动起来
        }
    }


    void RegisterModel()
    {
    }


    /// <summary>
    /// 返回大厅
    /// </summary>
    void BackHall()
    {
        // notBack blocks leaving while BulletTrack or CameraTrack drives the camera. After a
        // result, back leaves at once; during play it opens the confirm prompt and disables the
        // trigger.
        if (!notBack)
        {
            if (_atProxy.IsVictory || _atProxy.IsDefeat || _atProxy.IsTAS)
            {
                if (ExternalConnectionScripts.Instance.isTouristModel)
                {
                    SceneMgr.Instance.ChangeScene(Scenes.LOGIN);
                }
                else
                {
                    SceneMgr.Instance.ChangeScene(Scenes.HALL);
                }

                return;
            }

            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>(AudioID.UI_TOUCHBTN));
            _view.ShowBack();
            ExternalConnectionScripts.Instance.canTrigger = false;
        }
    }

    /// <summary>
    /// 游戏通关之后的处理
    /// </summary>
    void VictoryGameOver()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>(AudioID.UI_TOUCHBTN));

        // After the final level, the player returns to the hall or login and IsTAS is cleared.
        // Otherwise the battle scene reloads, and with NowLevel already advanced the next level's
        // path and spawn point are used.
        if (_atProxy.IsTAS)
        {
            if (ExternalConnectionScripts.Instance.isTouristModel)
            {
                SceneMgr.Instance.ChangeScene(Scenes.LOGIN);
            }
            else
            {
                SceneMgr.Instance.ChangeScene(Scenes.HALL);
            }
            _atProxy.IsTAS = false;
        }
        else
        {
            SceneMgr.Instance.ChangeScene("Battle_AgentTask");
        }
    }

    GameObject GetRandomPlane(string id)
    {
        if (planeId.Count < 0)
        {
            return null;
        }

        GameObject plane = ResourceManager.Instance.Pop(id);

        if (plane != null)
        {
            return plane;
        }

        if (_nullNum <= 5)
        {
            _nullNum++;
            return GetRandomPlane(id);
        }
        else
        {
            planeId.Remove(id);
            return GetRandomPlane(planeId[UnityEngine.Random.Range(0, planeId.Count)]);
        }

    }

    void DestroyAll()
    {
        Timer.Instance.CancelTimer(timerTickID);
        bufferPool = null;
    }

    /// <summary>
    /// Toggles the scope overlay, and only during play.
    /// </summary>
    void Aim()
    {
        if (isGaming)
        {
            bool isActive = _view.AimImg.IsActive();
            _view.ShowAimView(!isActive);
        }
    }



    void OnFire()
    {
        // A shot needs a chambered round. The reload coroutine and the fire sound run whether or
        // not the ray hits anything.
        if (isLoaded && isGaming)
        {
            isLoaded = false;
            _view.ShowAimView(false);
            //发射子弹的开火按键，射出的目标就是打中对象的某个点位
            RaycastHit hit;
            // The ray goes from the camera centre, but the bullet spawns at the rifle's fire point
            // and is aimed at the ray's hit point.
            if (Physics.Raycast(arCamera.position, arCamera.forward, out hit))
            {
                //bullet对象的子弹需要不需要销毁，因为就一个，没有容错机制，只是隐藏了取消激活的状态
                GameObject bullet = ResourceManager.Instance.Pop(BulletID.REAL_BULLET);
                //用对象池动态的生成子弹，设置一些属性：比例、出生点位、方向点位
                bullet.transform.localScale = Vector3.one;
                bullet.transform.position = firePoint.position;
                bullet.transform.rotation = firePoint.rotation;
                bullet.transform.LookAt(hit.point);
                //添加刚体组件，子弹的刚体速度设置为目标点位-子弹出生点位标准化*速度值
                Rigidbody bulletRigidbody = bullet.GetComponent<Rigidbody>();
                // For example, a hit 50 units away is reached in about 0.5 seconds at 100 units
                // per second.
                bulletRigidbody.velocity = (hit.point - firePoint.position).normalized * 100;

                //回收事件，猜测应该是子弹减速结束的时候触发的，而且主要是针对的是子弹对象之间的操作，包括销毁
                bullet.GetComponent<Bullet>().RecycleEvent += RecycleBullet;//多重播委托，当子弹发出去的时候，销毁是不会触发到的，子弹是隐藏了而已，但是监听一直存在，
                //所以更改为多重播-“加另外一个等号”，但是涉及到多个子弹，如何解决？——在移除委托之前，就进行子弹的隐藏操作（也可以说是销毁）

                float limitTime = 1f;
                //寻找子弹打中的对象——如果打中的对象的tag，是气球类型的话，执行子弹跟踪方法
                if (hit.collider.CompareTag(Tags.Balloon))
                {
                    // A balloon hit freezes the walker, hands the camera to BulletTrack, hides the
                    // rifle, ends play and stops the countdown. The bullet's recycle timer is
                    // stretched to 3 seconds to cover the slow-motion flight.
                    followBullet = bullet;
                    headAim = hit.collider.transform;
                    hit.collider.transform.parent.GetComponent<PasserController>().Stop();//让人物不能动了
                    limitTime = 3;
                    GameMgr.Instance.SetGameCoroutine(BulletTrack());//打中目标后，协程开始执行，子弹与气球之间的跟踪
                    arCamera.GetComponent<ARCameraController>().enabled = false;
                    sniperRifle.gameObject.SetActive(false);
                    isLoaded = false;
                    isGaming = false;
                    Timer.Instance.CancelTimer(timerTickID);
                }

                //这里默认增加一个定时器，根据limittime的时间相加，执行回收子弹的操作，上限也就是3秒种
                bullet.GetComponent<Bullet>().tickId = Timer.Instance.AddScaleTimer(0, 1, limitTime, (id) =>
                {
                    // Skips bullets that are already inactive.
                    if (!bullet.activeSelf)
                    {
                        return;
                    }
                    RecycleBullet(bullet);//回收bullet对象
                }).Tid;
            }
            // Chambers the next round 0.5 seconds after the shot.
            GameMgr.Instance.SetGameCoroutine(LoadBullet());

            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>(AudioID.FX_MFIRE));
        }
    }

    //回收子弹——通过对象池
    private void RecycleBullet(GameObject bullet)
    {
        // The handler is added on every shot, so removing it here leaves at most one subscription
        // per flight before the bullet returns to the pool.
        bullet.GetComponent<Bullet>().RecycleEvent -= RecycleBullet;//解绑子弹的回收事件，结合子弹回收事件的监听一起看
        //清空刚体的速度
        bullet.GetComponent<Rigidbody>().velocity = Vector3.zero;
        bullet.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        ResourceManager.Instance.Push(bullet);
    }

    /// <summary>
    /// Reload delay that gates the next OnFire.
    /// </summary>
    IEnumerator LoadBullet()
    {
        yield return new WaitForSeconds(0.5f);
        isLoaded = true;
    }

    /// <summary>
    /// Three phases: wait until the bullet is within 15 units of the head, slow it to a tenth, and
    /// follow it from 1 unit behind and 0.6 units to its left. Inside 6 units it doubles its speed
    /// and the camera only watches it until it is deactivated.
    /// </summary>
    IEnumerator BulletTrack()
    {
        notBack = true;
        while (Vector3.Distance(followBullet.transform.position, headAim.position) > 15f)
        {
            yield return null;
        }

        // For example, 100 units per second drops to 10 here, and becomes 20 after the later
        // doubling.
        followBullet.GetComponent<Rigidbody>().velocity *= 0.1f;//当子弹靠近目标一定距离后，速度变为原来的0.1倍

        while (Vector3.Distance(followBullet.transform.position, headAim.position) > 6f)
        {
            arCamera.position = followBullet.transform.position - followBullet.transform.forward.normalized * 1f - followBullet.transform.right.normalized * 0.6f;
            arCamera.LookAt(followBullet.transform);
            yield return null;
        }

        followBullet.GetComponent<Rigidbody>().velocity *= 2;
        while (followBullet.activeSelf)
        {
            arCamera.LookAt(followBullet.transform);
            yield return null;
        }
        notBack = false;
    }

    /// <summary>
    /// Moves the camera 40% of the remaining gap toward the focus each frame, for example 100, 60,
    /// 36, 21.6 units, until it is within 5 units. Back is blocked for the whole approach.
    /// </summary>
    IEnumerator CameraTrack()
    {
        _view.ShowAimView(false);
        notBack = true;
        sniperRifle.gameObject.SetActive(false);
        arCamera.GetComponent<ARCameraController>().enabled = false;
        while (Vector3.Distance(arCamera.position, cameraFocus.position) > 5)
        {
            Vector3 tempPosi;
            tempPosi = Vector3.Lerp(arCamera.position, cameraFocus.position, 0.4f);
            arCamera.position = tempPosi;
            arCamera.LookAt(cameraFocus);
            yield return null;
        }
        notBack = false;
    }
    #endregion
    /// <summary>
    /// The countdown label follows the ticker's remaining time, truncated to whole seconds.
    /// </summary>
    public override void Update()
    {
        base.Update();

        // ---------------------- 定时器 Start---------------------
        if (_tick == null)
        {
            // The lookup repeats every frame until it returns a ticker, then the cached one is
            // used.
            _tick = Timer.Instance.GetTickerer(timerTickID);
        }


        if (_tick == null)
        {
            return;
        }

        _view.TimeLimit.text = ((int)_tick.CurrentRemainingTime).ToString();
        // ----------------------定时器 End ---------------------
    }

    public override void LateUpdate()
    {
        base.LateUpdate();

        // Runs after the camera has moved this frame, so the rifle stays glued to the camera,
        // including during tracking.
        if (sniperRifle)
        {
            //这里我希望在拉进的时候，不大改变枪的位置和角度,依赖相机参照
            sniperRifle.position = arCamera.position;
            sniperRifle.forward = arCamera.forward;
        }
    }

    public override void OnRemove()
    {
        base.OnRemove();
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        GameMgr.Instance.StopGameCoroutine(ShowTips());
        Facadex.Instance.RemoveMediator(MediatorModel.AGENTTASK_MEDIATOR);
        UIManager.Instance.DestroyUI(UIViewID.AGENTTASK_VIEW);
        //把相机的信息，容错的充值到初值
        arCamera.transform.position = Vector3.zero;
        // The camera object outlives this scene, so its field of view and controller are restored
        // along with its position.
        arCamera.GetComponent<Camera>().fieldOfView = 60;
        arCamera.GetComponent<ARCameraController>().enabled = true;
        DestroyAll();//取消计时并释放对象池
    }
}
/// <summary>
/// Tag compared against the raycast's collider to detect a balloon hit.
/// </summary>
public class Tags
{
    public const string Balloon = "Balloon";
}
