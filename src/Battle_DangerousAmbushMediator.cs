/*
 * Runs one level of a gun-shooting minigame. It sets up the level from the proxy's level board,
 * reacts to notifications from the trigger and from game objects, and ends the round as a victory
 * or a defeat. Init runs in the constructor and loads the route, the pistol and an intro shake,
 * but targets are spawned only by GameStart when a "Guild_CLOSE" notification arrives. Bullets and
 * targets come from one BufferPool and are tracked in allBullets, moveObjects and allTimerId, so
 * their timers can be cancelled on removal. The proxy's IsVictory, IsDefeat and IsTAS flags hold
 * the round's outcome and decide what the trigger and the dialog back button do next.
 */
using PureMVC.Interfaces;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using LitJson;
using System.Xml.Linq;
using System;

public class Battle_DangerousAmbushMediator : Mediatorx, IMediator
{
    private readonly Battle_DangerousAmbushView _view;
    private readonly HallProxy _hallProxy;
    private readonly DangerousAmbushProxy _daProxy;
    private Ticker _tick;
	#region 变量声明
    List<string> planeId;
    //飞机列表
    List<GameObject> InstanitePlane = new List<GameObject>();
    /// <summary>
    /// Targets still counted for this round; when a DESTROY_ENEMY empties it, the round is won.
    /// </summary>
    List<GameObject> moveObjects = new List<GameObject>();
    /// <summary>
    /// Bullets in flight, each with a 2-second recycle timer whose id is stored on its Bullet
    /// component.
    /// </summary>
    List<GameObject> allBullets = new List<GameObject>();
    /// <summary>
    /// Spawn-delay timer ids from GameStart, cancelled in DestroyAll.
    /// </summary>
    List<int> allTimerId = new List<int>();
    /// <summary>
    /// Timer cancelled when the round ends in victory or defeat.
    /// </summary>
    public int timerTickID;

    /// <summary>
    /// True when the gun may fire; OnFire clears it, and LoadBullet or LoadClip sets it again after
    /// the reload delay.
    /// </summary>
    private bool isLoaded;
    /// <summary>
    /// Set 0.65 s after the first result tip; until then, trigger presses after the round ends do
    /// nothing.
    /// </summary>
    private bool isNotOpen;
    /// <summary>
    /// Makes sure the delay coroutine that sets isNotOpen is started only once per round.
    /// </summary>
    private bool isNotOpenStar;
    /// <summary>
    /// True from GameStart until the first GET_END or a confirmed back, so GET_END can raise
    /// DEFEATED only once.
    /// </summary>
    private bool isGaming;

    /// <summary>
    /// One pool for the pistol, the pistol bullets and every target prefab; target prefabs are
    /// registered on first use.
    /// </summary>
    BufferPool bufferPool;

    //狙击枪
    Transform sniperRifle;

    #region 瞄准

    /// <summary>
    /// AR camera transform; Init turns its controller off, and GameStart turns it back on.
    /// </summary>
    Transform arCamera;

    /// <summary>
    /// Muzzle point on the pistol model; bullets spawn here and fly along its forward direction.
    /// </summary>
    Transform firePoint;

    GameObject followBullet;

    Transform headAim;

    Transform cameraFocus;

    #endregion

    bool notBack;

    /// <summary>
    /// Route prefab for the current level, parented under the scene's NavPoint; its child named by
    /// each target's routeName holds that target's path nodes.
    /// </summary>
    Transform levelRoute;

    Transform pistol;

    /// <summary>
    /// Rounds left in total; firing the last one loses the round, and reaching any multiple of 12
    /// triggers the long clip reload.
    /// </summary>
    int lessBullet;
    #endregion


    private static Dictionary<string, int> bld;

    /// <summary>
    /// Both proxies are looked up before Init, because Init reads the level and level board from
    /// the DangerousAmbush proxy.
    /// </summary>
    public Battle_DangerousAmbushMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        _view = obj as Battle_DangerousAmbushView;
        _daProxy = Facadex.Instance.RetrieveProxy("DANGEROUSAMBUSH_PROXY") as DangerousAmbushProxy;
        _hallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        Init();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> notifications = new List<string>();
        notifications.Add("SHOWTIPS");
        notifications.Add("TRIGGER_PRESSED");
        notifications.Add("DESTROY_BULLET");
        notifications.Add("SHOW_HP");
        notifications.Add("DESTROY_ENEMY");
        notifications.Add("ADD_OBJECT");
        notifications.Add("GET_END");
        notifications.Add("Guild_CLOSE");
        return notifications;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "SHOWTIPS":
                #region 游戏开始
                // On victory the level advances up to 6; winning level 6 instead sets IsTAS and
                // shows the clear title.
                if ((CommonTips)notification.Body == CommonTips.VICTORY)
                {
                    _view.CrossHair.gameObject.SetActive(false);
                    Timer.Instance.CancelTimer(timerTickID);
                    _daProxy.IsVictory = true;

                    //还没打完
                    if (_daProxy.NowLevel < 6)
                    {
                        // NowLevel is raised before the record check below, so winning level 3
                        // compares 4 against the saved maximum.
                        _daProxy.NowLevel += 1;
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                            _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG");
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                            _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG_ENGLISH");
                    }
                    else
                    {
                        // Final level: NowLevel stays as it is, and IsTAS makes the next trigger
                        // or back press return to the hall.
                        _daProxy.IsTAS = true;
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                            _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                            _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
                    }

                    //记录通关数
                    if (_daProxy.NowLevel > _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType])
                    {
                        // Saves a new best for this game type, e.g. winning level 3 raises a
                        // stored 3 to 4; replaying a lower level leaves the record alone.
                        _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType] = _daProxy.NowLevel;
                        _hallProxy.RecordPlayerPrefs(_hallProxy.gameType);
                        _hallProxy.SavePlayerPrefs("DANGEROUSAMBUSH_LU_LEVEL");
                    }
                }
                else if ((CommonTips)notification.Body == CommonTips.DEFEATED)
                {
                    _view.CrossHair.gameObject.SetActive(false);
                    // Stops the level timer and hides the crosshair, the same as on victory.
                    Timer.Instance.CancelTimer(timerTickID);
                    _daProxy.IsDefeat = true;

                    if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI");
                    else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI_ENGLISH");
                }

                // The title sprite is chosen before the tip is shown; a language other than CH or
                // EN keeps whatever sprite was already set.
                _view.ShowTips((CommonTips)notification.Body);
                // Only the first SHOWTIPS of the round starts the 0.65 s delay that unlocks the
                // trigger.
                if(!isNotOpenStar)
                {
                    isNotOpenStar = true;
                    GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                }
                #endregion
                break;
            case "TRIGGER_PRESSED":
                // After the round ends the trigger acts as a confirm button: victory reloads the
                // battle, or goes to the hall when IsTAS is set, and defeat goes to the hall;
                // during play it fires.
                if (_daProxy.IsTAS || _daProxy.IsVictory)
                {
                    if (isNotOpen)
                        VictoryGameOver();
                }
                else if (_daProxy.IsDefeat)
                {
                    if (isNotOpen)
                        SceneMgr.Instance.ChangeScene("Hall");
                }
                else
                    OnFire();
                break;
            case "SHOW_HP":
                // Passes the sender's type and its health fraction to the view's HP bar.
                GameObject imgSonOj = (GameObject)notification.Body;
                MoveObject mo1 = imgSonOj.GetComponent<MoveObject>();
                _view.AddHpBar(mo1.TType, (mo1.Hp / mo1.MaxHp));
                break;
            //销毁子弹
            case "DESTROY_BULLET":
                GameObject bullet = (GameObject)notification.Body;
                // The 2-second lifetime timer is cancelled first, so it cannot recycle this bullet
                // again after the pool hands it out; velocities are zeroed so the reused bullet
                // starts still.
                Timer.Instance.CancelTimer(bullet.GetComponent<Bullet>().tickId);
                bullet.GetComponent<Rigidbody>().velocity = Vector3.zero;
                bullet.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
                allBullets.Remove(bullet);
                bufferPool.Recycle(bullet);
                break;
            //销毁敌方飞机
            case "DESTROY_ENEMY":
                GameObject dstObj = (GameObject)notification.Body;
                // Removing the target before the count check means the last kill raises VICTORY,
                // unless the round is already lost.
                moveObjects.Remove(dstObj);
                bufferPool.Recycle(dstObj);
                if (moveObjects.Count == 0 && !_daProxy.IsDefeat)
                    Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.VICTORY);
                break;
            //增加飞机对象
            case "ADD_OBJECT":
                GameObject plane = (GameObject)notification.Body;
                // Targets added at runtime join the list, so the victory check also waits for
                // them.
                moveObjects.Add(plane);
                break;
            case "GET_END":

                // Only the first GET_END during play loses the round; clearing isGaming makes
                // later ones do nothing.
                if (isGaming)
                {
                    isGaming = false;
                    Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.DEFEATED);
                }
                break;
            case "Guild_CLOSE":
                // Targets are spawned only here, not in Init.
                GameStart();
                break;
        }
    }
    IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }
    #region 初始化
    /// <summary>
    /// Clears the outcome flags carried over in the proxy from the previous round before anything
    /// reads them.
    /// </summary>
    private void Init() {
        _daProxy.IsVictory = false;
        _daProxy.IsTAS = false;
        _daProxy.IsDefeat = false;

        string path = "Prefab/Model/DangerousAmbush/";

        //难度等级
        _view.LevelText = _daProxy.NowLevel;

        //设置初始弹药数
        lessBullet = _daProxy.LevelBoard.clipNum;

        // The route index is NowLevel-1, zero-padded when NowLevel is at most 10: level 3 loads
        // LevelRoute02, and level 11 loads LevelRoute10.
        string name = "LevelRoute" + (_daProxy.NowLevel>10?(_daProxy.NowLevel-1).ToString():"0"+(_daProxy.NowLevel-1).ToString());
        levelRoute = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>(path + name)).transform;
        levelRoute.SetParent(GameObject.Find("NavPoint").transform, false);

        bufferPool = new BufferPool(Resources.Load<GameObject>("Prefab/Model/Bullet/PistolBullet"), Battle_DangerousAmbushMgr.Instance.objPool, 2);
        // The pistol prefab is registered here so that GetObject("Pistol") below can find it.
        bufferPool.Register(Resources.Load<GameObject>(path + "Pistol"));

        //中心点
        arCamera = ARCameraController.Instance.transform;
        // The camera controller stays off until GameStart, and the camera is levelled to the
        // identity rotation for the intro.
        ARCameraController.Instance.SetWebCamActive(false);
        arCamera.GetComponent<ARCameraController>().enabled = false;
        arCamera.rotation = Quaternion.identity;

        //音源
        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("DANGEROUSAMBUSH_BG"), true);

        //摄像机上的枪
        pistol = bufferPool.GetObject("Pistol").transform;
        pistol.SetParent(ARCameraController.Instance.GetFlowARCameraObj(), false);
        // The local offset puts the pistol below, to the right of and in front of the camera it is
        // parented to.
        pistol.localPosition = new Vector3(0.095f, -0.363f, 0.74f);

        firePoint = pistol.Find("firePoint");

        _view.BulletNum.text = lessBullet.ToString();

        GuildProxy guildProxy = Facadex.Instance.RetrieveProxy("GUILD_PROXY") as GuildProxy;
        // The guild proxy receives NowLevel+1 before the intro starts; ShowTip then opens the
        // guild view after about 2.8 s.
        guildProxy.NowGame = _daProxy.NowLevel + 1;
        ShowTip();

    }

    private void ButtonAddClik()
    {
        _view.BackBtn.onClick.AddListener(BackHall);
        // After the round ends, the dialog's back button behaves like the trigger.
        _view.DialogDefeatOrVictoryBackBtn.onClick.AddListener(() =>
        {
            if (_daProxy.IsDefeat)
                SceneMgr.Instance.ChangeScene("Hall");
            else if (_daProxy.IsVictory)
                VictoryGameOver();
        });
        _view.CancelBtn.onClick.AddListener(BackCancel);
        _view.ConfirmBtn.onClick.AddListener(BackConfirm);
    }

    #endregion

    #region ButtonEvent
    /// <summary>
    /// Clearing isGaming first stops a GET_END that arrives during the scene change from raising
    /// DEFEATED.
    /// </summary>
    void BackConfirm()
    {
        isGaming = false;
        SceneMgr.Instance.ChangeScene("Hall");
    }
    /// <summary>
    /// Closing the back dialog re-enables the trigger only while the round is still running.
    /// </summary>
    void BackCancel()
    {
        _view.Hideback();
        if (_daProxy.IsVictory || _daProxy.IsDefeat)
            return;
        ExternalConnectionScripts.Instance.canTrigger = true;
    }

    void ShowTip()
    {
        GameMgr.Instance.SetGameCoroutine(ShowTips());
    }
    /// <summary>
    /// Intro sequence: a 0.8 s wait, a 0.4 s camera shake with an explosion effect and sound, then
    /// the guild view 2 s later.
    /// </summary>
    IEnumerator ShowTips()
    {
        yield return new WaitForSeconds(0.8f);

        CameraShaker(0.4f, 0.2f);
        FxAudioSystem.Instance.PlayBoomEffect("HEAVYIMPACT", new Vector3(-1, 2, 8));
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("BOMBBOOM"));

        yield return new WaitForSeconds(2f);
        UIManager.Instance.ShowUI(UIViewID.GUILD_VIEW);
    }
    #endregion

    /// <summary>
    /// Button listeners are added here rather than in Init, so the back and dialog buttons do
    /// nothing before the game starts.
    /// </summary>
    void GameStart()
    {
        RegisterModel();
        ButtonAddClik();

        isGaming = true;
        isLoaded = true;
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, true);
        ExternalConnectionScripts.Instance.canTrigger = true;
        string path = "Prefab/Model/DangerousAmbush/";

        foreach (DangerousAmbushProxy.Target ta in _daProxy.LevelBoard.targets)
        {
            string modelPath = path + ta.prefabName;
            // Reuses a pooled instance of the target prefab; a prefab that is not yet registered
            // is loaded from Resources under the same name, registered, and fetched again.
            GameObject obj = bufferPool.GetObject(ta.prefabName);
            if (!obj)
            {
                bufferPool.Register(Resources.Load<GameObject>(modelPath));
                obj = bufferPool.GetObject(ta.prefabName);
            }
            obj.SetActive(false);
            MoveObject mo = obj.GetComponent<MoveObject>();
            // Each child of the named route becomes a world-space node, in child order; the target
            // is placed on the first node, so each route needs at least one child.
            foreach (Transform nodePanret in levelRoute.Find(ta.routeName))
                mo.RouteNodes.Add(nodePanret.position);
            mo.Hp = ta.hp;
            mo.MoveSpeed = ta.speed;
            obj.transform.position = mo.RouteNodes[0];
            // A scaled timer activates the target and starts it moving after birthTime seconds;
            // its id goes into allTimerId so that removal can cancel spawns still pending.
            allTimerId.Add(Timer.Instance.AddScaleTimer(0, 1, ta.birthTime, (id) =>
            {
                obj.SetActive(true);
                mo.Move();
            }).Tid);
            obj.SetActive(false);
            // Targets are counted at once, so the round cannot be won before late spawns appear.
            moveObjects.Add(obj);
        }

        arCamera.GetComponent<ARCameraController>().enabled = true;
    }

    #region 注册数据，如果该模块的数据做修改，则会通知相应的属性做出刷新显示
    void RegisterModel()
    {
        


    }
    #endregion

    /// <summary>
    /// When the round is over, back goes straight to the hall; otherwise it opens the confirm
    /// dialog and blocks the trigger until Cancel or Confirm.
    /// </summary>
    void BackHall()
    {
        if (!notBack)
        {
            if (_daProxy.IsVictory || _daProxy.IsDefeat || _daProxy.IsTAS)
            {
                SceneMgr.Instance.ChangeScene("Hall");
                return;
            }

            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
            _view.ShowBack();
            ExternalConnectionScripts.Instance.canTrigger = false;
        }
    }

    /// <summary>
    /// IsTAS is cleared when leaving after the final level; otherwise the battle scene reloads with
    /// the already-advanced NowLevel.
    /// </summary>
    void VictoryGameOver()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        if (_daProxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall");
            _daProxy.IsTAS = false;
        }
        else
            SceneMgr.Instance.ChangeScene("Battle_DangerousAmbush");
    }



    /// <summary>
    /// Cancels every pending bullet, spawn and movement timer and stops target coroutines, so none
    /// of them fire after the mediator is gone; live targets go back to the pool.
    /// </summary>
    void DestroyAll()
    {
        // Bullets and movers under the scene's pool may already be destroyed with the scene.
        //将所有的子弹对象取消计时，关闭协程
        for (int i = 0; i < allBullets.Count; i++)
            if (allBullets[i])
                Timer.Instance.CancelTimer(allBullets[i].GetComponent<Bullet>().tickId);

        for (int i = 0; i < allTimerId.Count; i++)
            Timer.Instance.CancelTimer(allTimerId[i]);

        //将敌方小飞机取消计时
        for (int i = 0; i < moveObjects.Count; i++)
        {
            if (!moveObjects[i])
                continue;
            Timer.Instance.CancelTimer(moveObjects[i].GetComponent<MoveObject>().TimerId);
            moveObjects[i].GetComponent<MoveObject>().StopAllCoroutines();
            bufferPool.Recycle(moveObjects[i]);
        }
    }

    #region 摄像机震动
    /// <summary>
    /// Shakes the AR camera for timer seconds, with position jitter of up to force units per axis.
    /// </summary>
    public void CameraShaker(float timer, float force)
    {
        GameMgr.Instance.SetGameCoroutine(ICameraShaker(timer, force));
    }

    private IEnumerator ICameraShaker(float timer, float force)
    {
        Transform objectToMove = ARCameraController.Instance.transform;
        Vector3 m_initialPosition = objectToMove.position;
        Quaternion m_initialRotation = objectToMove.localRotation;
        objectToMove.GetComponent<ARCameraController>().enabled = false;

        Vector3 m_oldOffset = Vector3.zero;
        float m_oldRotationOffset = 0;
        while (timer > 0)
        {
            // Only x and y are jittered; z is left unchanged.
            Vector3 newOffset = new Vector3(UnityEngine.Random.Range(-force, force), UnityEngine.Random.Range(-force, force));
            // This is the integer overload of Random.Range, so the roll is a whole number of
            // degrees from -5 to 4.
            float newRotationOffset = UnityEngine.Random.Range(-5, 5);

            // Undoing last frame's offset before applying the new one keeps the jitter centred on
            // the starting pose instead of letting it drift.
            objectToMove.position = objectToMove.position - m_oldOffset + newOffset;
            objectToMove.Rotate(0, 0, -m_oldRotationOffset);
            objectToMove.Rotate(0, 0, newRotationOffset);

            m_oldOffset = newOffset;
            m_oldRotationOffset = newRotationOffset;

            timer -= Time.deltaTime;
            yield return null;
        }

        // The exact starting pose is restored, and the controller that was disabled for the shake
        // is turned back on.
        objectToMove.position = m_initialPosition;
        objectToMove.localRotation = m_initialRotation;
        objectToMove.GetComponent<ARCameraController>().enabled = true;
    }
    #endregion

    /// <summary>
    /// Fires only while isLoaded is true; each shot spends one round and schedules the reload that
    /// sets isLoaded again.
    /// </summary>
    void OnFire()
    {
        if (isLoaded)
        {
            isLoaded = false;

            //子弹发射

            FxAudioSystem.Instance.PlayEffect("MACHINEGUNEMITTER", firePoint.position, firePoint.rotation, 1f, 1f);

            GameObject bullet = bufferPool.GetObject("PistolBullet");
            bullet.transform.localScale = Vector3.one;
            bullet.transform.position = firePoint.position;
            bullet.transform.rotation = firePoint.rotation;
            bullet.transform.LookAt(firePoint.forward);
            Rigidbody rig = bullet.GetComponent<Rigidbody>();
            // The bullet flies at 100 units per second along the muzzle direction; its timer
            // recycles it after 2 s unless DESTROY_BULLET does so first.
            rig.velocity = firePoint.forward * 100;
            allBullets.Add(bullet);
            bullet.GetComponent<Bullet>().attackValue = _daProxy.LevelBoard.bulletDamage;
            float time = 2;
            bullet.GetComponent<Bullet>().tickId=Timer.Instance.AddScaleTimer(0, 1, time, (id) =>
            {
                // A bullet already recycled through DESTROY_BULLET is inactive, so the timer
                // leaves it alone.
                if (!bullet.activeSelf)
                    return;
                rig.velocity = Vector3.zero;
                rig.angularVelocity = Vector3.zero;
                bufferPool.Recycle(bullet);
                allBullets.Remove(bullet);
            }).Tid;

            // With 24 rounds at the start, shots that leave 23 down to 13 wait 0.3 s, the shot
            // that leaves 12 waits 2 s for a new clip, and the shot that leaves 0 loses the round
            // with no reload.
            lessBullet -= 1;
            //没子弹
            if (lessBullet == 0)
                Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.DEFEATED);
            //换弹时间
            else if (lessBullet % 12 == 0)
                GameMgr.Instance.SetGameCoroutine(LoadClip());
            else
                GameMgr.Instance.SetGameCoroutine(LoadBullet());
            // The gauge shows rounds left in the current 12-round clip: 13 left gives 1/12, while
            // 12 or 24 left shows empty during the clip reload.
            _view.BulletClip.fillAmount = ((lessBullet % 12) / 12f);


            _view.BulletNum.text = lessBullet.ToString();
            pistol.GetComponent<Animation>().Play("pistolFire");
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("FX_MFIRE"));
        }
    }

    IEnumerator LoadBullet()
    {
        yield return new WaitForSeconds(0.3f);
        isLoaded = true;
    }

    IEnumerator LoadClip()
    {
        _view.ShowGunCold(2f);
        yield return new WaitForSeconds(2f);
        isLoaded = true;
    }

    /// <summary>
    /// While sniperRifle is set, it copies the camera's position and facing.
    /// </summary>
    public override void LateUpdate()
    {
        base.LateUpdate();
        //获取设备摄像机数据
        if (sniperRifle)
        {
            sniperRifle.position = arCamera.position;
            sniperRifle.forward = arCamera.forward;
        }

    }

    /// <summary>
    /// Returns the camera to the origin with its controller on, destroys the pistol, cancels all
    /// round timers, then removes this mediator and destroys its view.
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        GameMgr.Instance.StopGameCoroutine(ShowTips());
        arCamera.transform.position = Vector3.zero;
        arCamera.GetComponent<ARCameraController>().enabled = true;
        GameObject.Destroy(pistol.gameObject);
        DestroyAll();
        Facadex.Instance.RemoveMediator("DANGEROUSAMBUSH_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.DANGEROUSAMBUSH_VIEW);
    }
}
