/*
 * Runs one level of the zombie survival battle as a PureMVC mediator. Init sets up weapons, player
 * HP, spawn points, enemy pools and UI buttons from the proxy's LevelBoard, then shows the guide
 * view. Closing that view (Guild_CLOSE) starts ShowTips, which enables play, shows the begin tip
 * and calls GameStart to launch wave spawning and the level timer; the timer's callback runs
 * Dawning, which kills the remaining zombies and raises VICTORY. Input arrives as notifications
 * that set axis, jump, crouch and fire state, and LateUpdate turns that state into motor movement
 * each frame. The SHOWTIPS victory and defeat branches advance or record the level; with
 * isTriggerUp, isNotOpen and isGo they decide when a new trigger press leaves for the next level
 * or the hall.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Battle_ZombieEncirclingMediator : Mediatorx
{
    private readonly Battle_ZombieEncirclingView _view;
    private readonly HallProxy _hallProxy;
    private readonly ZombieEncirclingProxy _proxy;
    /// <summary>
    /// Becomes true 0.65 s after the first SHOWTIPS handled while isGaming. Until then a trigger
    /// press after the level ends cannot set isGo.
    /// </summary>
    private bool isNotOpen = false;
    /// <summary>
    /// Latch so that ShowIsNotOpenStar starts only once per mediator, on the first SHOWTIPS handled
    /// during play. That is normally the BEGIN tip.
    /// </summary>
    private bool isNotOpenStar = false;
    private bool notBack = false;
    /// <summary>
    /// True from just before the BEGIN tip until victory, defeat or a confirmed exit. While it is
    /// false, SHOWTIPS is ignored and the trigger does not fire.
    /// </summary>
    private bool isGaming = false;
    private BufferPool bufferPool;
    private PoolContorller globalPool;
    //游戏变动数据
    private List<string> names = new List<string>();
    private List<Transform> spawnPoints = new List<Transform>();
    /// <summary>
    /// Holds six names. Jill is the first prefab handed to the BufferPool in
    /// Battle_ZombieEncirclingMgr.Awake, and the other five are registered in Init. EnemySpawner
    /// picks one at random and fetches it by name.
    /// </summary>
    private string[] prefabNames;//动态加载的敌人预设体,需要用到预加载的资源和池
    /// <summary>
    /// Element 0 is the wave being spawned; EnemySpawner removes it when it moves on to the next
    /// wave.
    /// </summary>
    private List<ZombieEncirclingProxy.EnemyCreater> enemyCreaters = new List<ZombieEncirclingProxy.EnemyCreater>();//敌人信息
    private float moveSpeed = 4f;
    //注册帧驱动事件所用属性,目的是为了移除事件和实现用一个方法控制多个移动方向
    //控制移动用到的属性
    private RockCircle mRocker;
    CharacterController controller;
    /// <summary>
    /// Axis values in -1..1 set from notifications. In LateUpdate they take priority over the
    /// on-screen rocker.
    /// </summary>
    float xInput;
    float yInput;
    private Transform mainCamera;
    const float MONORIGIN = 0f;
    const float MONUP = 1f;
    const float MONDOWN = -1f;
    const float MONLEFT = -1f;
    const float MONRIGHT = 1f;
    /// <summary>
    /// Diagonal component. 0.7 on both axes gives a length of about 0.99, so diagonal movement
    /// stays just under full speed (see LateUpdate).
    /// </summary>
    const float MONMIDDLE = 0.7f;
    const float MONMINUSMIDDLE = -0.7f;
    //游戏中计时器用到的属性
    private int tickId;
    //加入所有直接和间接与player行为相关的属性
    private List<GameObject> zombies = new List<GameObject>();
    private GameObject pointLight;
    //射击用到的属性
    private Transform weaponManager;
    //设置第一次点击屏幕造成游戏开始的事件,第一次触发时将该属性转为true以后交换为false
    private bool isTriggerUp = true;
    private FpsController motor;
    /// <summary>
    /// Set when a trigger press starts after the level has ended; the matching release then leaves
    /// the level.
    /// </summary>
    private bool isGo;
    /// <summary>
    /// Latch so that a held crouch button calls SetCrouch only once until it is released.
    /// </summary>
    private bool isCanSquat = false;
    private Vector3 directionVector = new Vector3(0, 0, 0);
    private float directionLength;

    /// <summary>
    /// The proxies are fetched before Init because Init reads level data from them and resets their
    /// flags.
    /// </summary>
    public Battle_ZombieEncirclingMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        _view = obj as Battle_ZombieEncirclingView;
        _proxy = Facadex.Instance.RetrieveProxy("ZOMBIEENCIRCLING_PROXY") as ZombieEncirclingProxy;
        _hallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        Init();
    }

    /// <summary>
    /// Only names in this list are delivered to HandleNotification.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add("SHOWTIPS");
        list.Add("TRIGGER_PRESSED");
        list.Add("TRIGGER_PRESSED_UP");
        list.Add("DESTROY_BULLET");
        list.Add("DESTROY_ENEMY");
        list.Add("CHANGE_WEAPON");
        list.Add("CALL_BACK");
        list.Add("SHOW_HP");
        list.Add("Guild_CLOSE");
        list.Add("ON_UP");
        list.Add("ON_DOWN");
        list.Add("ON_LEFT");
        list.Add("ON_RIGHT");
        list.Add("ON_LEFT_UP_DOWN");
        list.Add("ON_LEFT_UNDER_DOWN");
        list.Add("ON_RIGHT_UP_DOWN");
        list.Add("ON_RIGHT_UNDER_DOWN");
        list.Add("ON_UP_UP");
        list.Add("ON_DOWN_UP");
        list.Add("ON_LEFT_UP");
        list.Add("ON_RIGHT_UP");
        list.Add("ON_LEFT_UP_UP");
        list.Add("ON_LEFT_UNDER_UP");
        list.Add("ON_RIGHT_UP_UP");
        list.Add("ON_RIGHT_UNDER_UP");
        list.Add("ON_JUMP");
        list.Add("ON_JUMP_UP");
        list.Add("ON_SQUAT");
        list.Add("ON_SQUAT_UP");
        list.Add("KEY_UP");
        list.Add("CANEL_DIALOG");

        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            // Acts only while isGaming is true. Tips sent before ShowTips sets it, or after
            // victory or defeat clears it, are ignored.
            case "SHOWTIPS":
                if (isGaming)
                {
                    if ((CommonTips) notification.Body == CommonTips.VICTORY)
                    {
                        // Shooting is stopped first: the crosshair is hidden, a release is sent
                        // and Fire(false) follows.
                        weaponManager.GetComponent<WeaponManager>().isShowCrosshair = false;
                        // This is sent before IsVictory is set, so the release only resets
                        // isTriggerUp and stops firing; it cannot leave the level.
                        Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
                        isGaming = false;
                        _proxy.IsVictory = true;
                        //射击
                        weaponManager.SendMessage("Fire", false);
                        
                        //结算面板
                        if (_proxy.NowLevel < 6)
                        {
                            // Levels below 6 advance by one, so VictoryGameOver reloads the battle
                            // at the next level. For example, winning level 3 sets NowLevel to 4.
                            _proxy.NowLevel++;
                            //结算面板
                            if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                            {
                                _view.DialogTitleImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG");
                            }
                            else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                            {
                                _view.DialogTitleImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG_ENGLISH");
                            }
                        }
                        else
                        {
                            // At level 6 NowLevel is not advanced. IsTAS marks every level as
                            // cleared and makes VictoryGameOver return to the hall.
                            _proxy.IsTAS = true;
                            //全部关卡通关
                            if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                            {
                                _view.DialogTitleImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
                            }
                            else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                            {
                                _view.DialogTitleImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
                            }
                        }
                        // Progress is saved only when NowLevel exceeds the stored maximum for the
                        // current game type. For example, a stored 4 and a level just advanced
                        // from 4 to 5 store 5 and write it out.
                        if (_proxy.NowLevel > _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType])
                        {
                            _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType] = _proxy.NowLevel;
                            _hallProxy.RecordPlayerPrefs(_hallProxy.gameType);
                            _hallProxy.SavePlayerPrefs("ZOMBIEENCIRCLING_LU_LEVEL");
                        }
                    }
                    else if ((CommonTips)notification.Body == CommonTips.DEFEAT)
                    {
                        weaponManager.GetComponent<WeaponManager>().isShowCrosshair = false;
                        Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
                        isGaming = false;
                        //射击
                        weaponManager.SendMessage("Fire", false);
                        // Defeat cancels the level timer so that its callback does not start
                        // Dawning and report a victory afterwards.
                        Timer.Instance.CancelTimer(tickId);
                        _view.SetTime(0);
                        _proxy.IsDefeat = true;
                        //播放失败图片
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                            _view.DialogTitleImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI");
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            _view.DialogTitleImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI_ENGLISH");
                        }
                    }
                    // Runs for every tip handled during play, including BEGIN, which matches
                    // neither branch above.
                    _view.ShowTips((CommonTips) notification.Body);
                    // The first tip handled during play, normally BEGIN, starts the 0.65 s delay
                    // that later lets an end-of-level trigger press count.
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }
                }
                break;
            case "Guild_CLOSE":
                // Closing the guide view opened in Init is what starts the level.
                GameMgr.Instance.SetGameCoroutine(ShowTips());
                break;
            case "TRIGGER_PRESSED":
                // Once the level has ended the trigger no longer shoots. A press counts toward
                // leaving only if the trigger was up beforehand and isNotOpen is already set.
                if (_proxy.IsTAS || _proxy.IsVictory || _proxy.IsDefeat)
                {
                    if (isTriggerUp && isNotOpen)
                    {
                        isGo = true;
                    }
                }
                else if (isGaming)
                {
                    weaponManager.GetComponent<WeaponManager>().Fire(true);
                }
                // Cleared on each press and restored only by TRIGGER_PRESSED_UP, so isGo needs a
                // press that starts while the trigger is up.
                if (isTriggerUp)
                {
                    isTriggerUp = false;
                }
                break;
            case "TRIGGER_PRESSED_UP":
                // Every release stops firing, even outside play.
                isTriggerUp = true;
                //射击
                weaponManager.SendMessage("Fire", false);
                if (_proxy.IsTAS || _proxy.IsVictory)
                {
                    // Leaves only if the matching press set isGo. A release with no counted press
                    // after the level ended does nothing.
                    if (isNotOpen && isGo)
                    {
                        VictoryGameOver();
                    }
                }
                else if (_proxy.IsDefeat )
                {
                    if (isNotOpen && isGo)
                    {
                        SceneMgr.Instance.ChangeScene("Hall", null);
                    }
                }
                break;
            case "DESTROY_BULLET":
                // Velocities are zeroed and the bullet's own timer is cancelled before recycling,
                // so a reused bullet starts at rest and its old timer no longer runs.
                GameObject bullet = (GameObject) notification.Body;
                bullet.GetComponent<Rigidbody>().velocity = Vector3.zero;
                bullet.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
                Timer.Instance.CancelTimer(bullet.GetComponent<Bullet>().tickId);
                bufferPool.Recycle(bullet);
                break;
            case "SHOW_HP":
                // The body is a float used directly as the HP bar fill. Image.fillAmount clamps it
                // to the 0..1 range.
                _view.PlayerHp.fillAmount = (float) notification.Body;
                _view.ShowInsufficient();
                break;
            case "CALL_BACK":
                // Index 0 shows the first gun frame and 1 the second. Any other index leaves both
                // frames unchanged.
                int index = (int) notification.Body;
                if (index == 0)
                {
                    _view.GunFrameDelate.gameObject.SetActive(true);
                    _view.GunFrameMp5k.gameObject.SetActive(false);
                }
                else if (index == 1)
                {
                    _view.GunFrameDelate.gameObject.SetActive(false);
                    _view.GunFrameMp5k.gameObject.SetActive(true);
                }
                break;
            case "DESTROY_ENEMY":
                GameObject enemy = (GameObject) notification.Body;
                // Removed from zombies before recycling so that Dawning never calls Dead on a
                // pooled object.
                zombies.Remove(enemy);
                bufferPool.Recycle(enemy);
                break;
            case "CHANGE_WEAPON":
                ChangeWeapon();
                break;
            case "ON_UP":
                MoveUpYRocker(MONUP);
                break;
            case "ON_DOWN":
                MoveUpYRocker(MONDOWN);
                break;
            case "ON_LEFT":
                MoveUpXRocker(MONLEFT);
                break;
            case "ON_RIGHT":
                MoveUpXRocker(MONRIGHT);
                break;
            // Diagonal presses set both axes at once; see MONMIDDLE for the resulting speed.
            case "ON_LEFT_UP_DOWN":
                MoveRocker(MONMINUSMIDDLE, MONMIDDLE);
                break;
            case "ON_LEFT_UNDER_DOWN":
                MoveRocker(MONMINUSMIDDLE, MONMINUSMIDDLE);
                break;
            case "ON_RIGHT_UP_DOWN":
                MoveRocker(MONMIDDLE, MONMIDDLE);
                break;
            case "ON_RIGHT_UNDER_DOWN":
                MoveRocker(MONMIDDLE, MONMINUSMIDDLE);
                break;
            case "KEY_UP":
                MoveRocker(MONORIGIN, MONORIGIN);
                break;
            // Releasing one direction zeroes only its own axis, so a perpendicular direction still
            // held keeps moving.
            case "ON_UP_UP":
                MoveUpYRocker(MONORIGIN);
                break;
            case "ON_DOWN_UP":
                MoveUpYRocker(MONORIGIN);
                break;
            case "ON_LEFT_UP":
                MoveUpXRocker(MONORIGIN);
                break;
            case "ON_RIGHT_UP":
                MoveUpXRocker(MONORIGIN);
                break;
            case "ON_LEFT_UP_UP":
            case "ON_LEFT_UNDER_UP":
            case "ON_RIGHT_UP_UP":
            case "ON_RIGHT_UNDER_UP":
                MoveRocker(MONORIGIN, MONORIGIN);
                break;
            case "ON_JUMP":
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("JUMPAUDIO"));
                MoveJump(true);
                break;
            case "ON_JUMP_UP":
                MoveJump(false);
                break;
            case "ON_SQUAT":
                Squat(true);
                break;
            case "ON_SQUAT_UP":
                Squat(false);
                break;
            case "CANEL_DIALOG":
                // A true body shows the crosshair and false hides it.
                CanelDialog((bool) notification.Body);
                break;
        }
    }

    private void CanelDialog(bool iscanel)
    {
        weaponManager.GetComponent<WeaponManager>().isShowCrosshair = iscanel;
    }

    //控制移动
    #region 控制移动

    private void MoveRocker(float x, float y)
    {
        xInput = x;
        yInput = y;
    }

    private void MoveUpXRocker(float x)
    {
        xInput = x;
    }

    private void MoveUpYRocker(float y)
    {
        yInput = y;
    }

    /// <summary>
    /// Delay before isNotOpen is set. It is started only once, from SHOWTIPS, through the
    /// isNotOpenStar latch.
    /// </summary>
    IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }

    #endregion

    void MoveJump(bool isJump)
    {
        motor.inputJump = isJump;
    }

    void SquatDown()
    {
        Squat(true);
    }

    void SquatUp()
    {
        Squat(false);
    }

    /// <summary>
    /// A press starts a crouch, with its sound, only when no crouch is latched. A release only
    /// clears the latch and calls nothing on the motor.
    /// </summary>
    void Squat(bool isSquat)
    {
        if (!isCanSquat && isSquat)
        {
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("CROUCHAUDIO"));
            isCanSquat = true;
            motor.SetCrouch();
        }
        else if (isCanSquat && !isSquat)
        {
            isCanSquat = false;
        }
    }

    private void Init()
    {
        ARCameraController.Instance.SetWebCamActive(false);
        // The result flags are reset because the proxy keeps its values across scenes.
        // VictoryGameOver reloads this scene for the next level with NowLevel already advanced.
        _proxy.IsVictory = false;
        _proxy.IsTAS = false;
        _proxy.IsDefeat = false;
        _view.LevelText = _proxy.NowLevel;
        mRocker = _view.MRocker.GetComponent<RockCircle>();
        // The on-screen rocker is hidden unless the virtual test mode is on. mRocker is still
        // assigned, so LateUpdate keeps reading it.
        if (!ExternalConnectionScripts.Instance.GetIsOpenTestVirtual())
        {
            _view.MRocker.SetActive(false);
        }

        #region
        GyroPlayerNewController.Instance.SetPitch(-0.5f, 0.5f);
        GyroPlayerNewController.Instance.SetRotationPitch(-75f, 75f);
        #endregion
        ExternalConnectionScripts.Instance.canTrigger = true;
        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("AGENTTASK_BG"), true);
        // The pool is created in Battle_ZombieEncirclingMgr.Awake with Jill as its first prefab,
        // so Awake must have run before this mediator is built.
        bufferPool = Battle_ZombieEncirclingMgr.Instance.bufferPool;
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/ZombieEncircling/Mortimer"));
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/ZombieEncircling/RockstarZombie"));
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/ZombieEncircling/WhiteClown"));
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/ZombieEncircling/Yaku"));
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/ZombieEncircling/ZombieGirl"));
        // These names must match prefabs known to bufferPool, because EnemySpawner fetches enemies
        // by them.
        prefabNames = new string[]
        {
            "Jill", "Mortimer", "RockstarZombie", "WhiteClown", "Yaku", "ZombieGirl"
        };
        // Each child of EnemySpawn becomes a spawn point further down.
        Transform transform = Battle_ZombieEncirclingMgr.Instance.transform.Find("EnemySpawn");
        controller = GameObject.Find("ZombieKiller").GetComponent<CharacterController>();
        motor = controller.GetComponent<FpsController>();
        pointLight = GameObject.Find("Point Light");
        //射击伤害
        weaponManager = controller.transform.Find("MainCamera/WeaponManager");
        // Every child of WeaponManager must carry a WeaponScript. Each one gets the level's damage
        // and a bullet speed of 50.
        foreach (Transform t in weaponManager)
        {
            t.GetComponent<WeaponScript>().bulletDamage = _proxy.LevelBoard.bulletHurtValue;
            t.GetComponent<WeaponScript>().bulletSpeed = 50;
        }

        pointLight.SetActive(false);
        //主角血量
        controller.transform.GetComponent<zsPlayerController>().Hp = _proxy.LevelBoard.playerHp;
        //运动用到的设置
        mainCamera = controller.transform.GetChild(0);

        //获取敌人刷怪点
        foreach (Transform child in transform)
        {
            spawnPoints.Add(child);
        }

        enemyCreaters = _proxy.LevelBoard.enemyCreaters;
        //攻击用到的设置
        weaponManager.GetComponent<WeaponCrosshair>().enabled = false;
        GuildProxy guildProxy = Facadex.Instance.RetrieveProxy("GUILD_PROXY") as GuildProxy;
        guildProxy.NowGame = 8;
        // The guide view is shown first, and its Guild_CLOSE notification starts the level.
        UIManager.Instance.ShowUI(UIViewID.GUILD_VIEW, null);
        globalPool = GameMgr.Instance.GetPoolController();
        // One bullet is taken from the global pool, given the level's attack value and speed 50,
        // and returned, so the pooled instance carries this level's settings.
        globalPool.Register(Resources.Load<GameObject>("Prefab/Model/ZombieEncircling/ZEBullet"), 0, false);
        GameObject go = globalPool.GetObject("ZEBullet", false);
        go.GetComponent<Bullet>().attackValue = _proxy.LevelBoard.bulletHurtValue;
        go.GetComponent<Bullet>().moveSpeed = 50f;
        globalPool.Recycle(go, false);
        //给按钮添加点击事件
        ButtonAddClik();
    }

    void ButtonAddClik()
    {
        // During play Back opens the confirm dialog; once the level has ended it goes straight to
        // the hall.
        _view.BackBtn.onClick.AddListener(BackHall);
        // Result dialog button: victory goes through VictoryGameOver (next level, or the hall
        // after the last level), and defeat returns to the hall.
        _view.DialogDefeatOrVictoryBackBtn.onClick.AddListener(() => 
        {
            if (_proxy.IsVictory)
            {
                VictoryGameOver();
            }
            else if(_proxy.IsDefeat)
            {
                SceneMgr.Instance.ChangeScene("Hall", null);
            }
        });
        // Jump, crouch and trigger use separate press and release callbacks so that holding is
        // tracked. The trigger callbacks send notifications so they share the TRIGGER_PRESSED
        // handling in HandleNotification.
        EventTriggerListener.Get(_view.Jump.gameObject).onDown = JumpDown;
        EventTriggerListener.Get(_view.Jump.gameObject).onUp = JumpUp;
        EventTriggerListener.Get(_view.Squat.gameObject).onDown = SquatDown;
        EventTriggerListener.Get(_view.Squat.gameObject).onUp = SquatUp;
        EventTriggerListener.Get(_view.Trigger.gameObject).onDown = TriggerDwon;
        EventTriggerListener.Get(_view.Trigger.gameObject).onUp = TriggerUp;
        _view.ChangeWeapon.onClick.AddListener(ChangeWeapon);
        _view.CancelBtn.onClick.AddListener(BackCancel);
        _view.ConfirmBtn.onClick.AddListener(BackConfirm);
    }

    private void BackConfirm()
    {
        // The level timer is stopped before leaving so that Dawning is not started after the scene
        // changes.
        Timer.Instance.CancelTimer(tickId); //游戏关卡停止计时
        isGaming = false;
        weaponManager.GetComponent<WeaponManager>().isShowCrosshair=true;
        SceneMgr.Instance.ChangeScene("Hall", null);
    }
    
    private void BackCancel()
    {
        _view.Hideback();
        // After the level has ended, trigger input stays disabled; otherwise cancelling the dialog
        // turns it back on.
        if (_proxy.IsVictory || _proxy.IsDefeat)
        {
            return;
        }
        ExternalConnectionScripts.Instance.canTrigger = true;
    }

    private void TriggerDwon()
    {
        Facadex.Instance.SendNotification("TRIGGER_PRESSED");
    }

    private void TriggerUp()
    {
        Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
    }

    void JumpDown()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("JUMPAUDIO"));
        MoveJump(true);
    }

    void JumpUp()
    {
        MoveJump(false);
    }

    void ChangeWeapon()
    {
        weaponManager.SendMessage("ChangeWeapon");
    }

    #region 有效方法
    //准备开始游戏,过0.5秒播放提示,再过1.8秒开始游戏并且开始生成敌人
    IEnumerator ShowTips()
    {
        yield return new WaitForSeconds(0.5f);
        // isGaming must be true before the BEGIN tip is sent, or HandleNotification would ignore
        // the tip.
        isGaming = true;
        Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.BEGIN);
        yield return new WaitForSeconds(1.8f);
        GameStart();
    }

    //设置游戏开始之后要操作这些行为
    private void GameStart()
    {
        weaponManager.GetComponent<WeaponCrosshair>().enabled = true;
        //刷怪
        EnemySpawn();
        // The timer's callback starts Dawning, which ends the level as a victory. The tick id is
        // stored so that defeat, exit and OnRemove can cancel it.
        tickId = Timer.Instance.AddScaleTimer(0f, 1, _proxy.LevelBoard.timeLimit, id => {GameMgr.Instance.SetGameCoroutine(Dawning());}).Tid;
        //设置游戏关卡内的计时器
        _view.SetTime(_proxy.LevelBoard.timeLimit - 6);
    }

    //闯关成功的日出效果
    IEnumerator Dawning()
    {
        // Requires a scene object named Directional light.
        Light light = GameObject.Find("Directional light").GetComponent<Light>();
        pointLight.SetActive(true);

        // Every zombie still in the list is killed first; DESTROY_ENEMY removes recycled ones from
        // the list.
        for (int index = 0; index < zombies.Count; index++)
        {
            zombies[index].GetComponent<ZombieController>().Dead();
        }

        // Intensity rises by 0.1 per second, and VICTORY is sent only after it reaches 2. For
        // example, a light starting at 1.0 takes about 10 s.
        while (light.intensity < 2)
        {
            light.intensity += 0.1f * Time.deltaTime;
            yield return null;
        }
        Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.VICTORY);
    }

    //敌人出生
    private void EnemySpawn()
    {
        GameMgr.Instance.SetGameCoroutine(EnemySpawner());
    }

    //运行的生成敌人逻辑
    IEnumerator EnemySpawner()
    {
        int spawnIndex = 0;
        // When no waves are configured, nothing spawns.
        if (enemyCreaters.Count < 1)
        {
            yield break;
        }
        // Spawns wave 0: enemyNum zombies, each a random prefab at a random spawn point, waiting
        // interval seconds after each one. For example, enemyNum 3 and interval 2 spawn at 0, 2
        // and 4 s, and the loop ends at 6 s.
        while (spawnIndex < enemyCreaters[0].enemyNum)
        {
            // Integer Random.Range excludes its upper bound, so both indices stay inside their
            // arrays.
            int i = UnityEngine.Random.Range(0, prefabNames.Length);
            int ii = UnityEngine.Random.Range(0, spawnPoints.Count);
            GameObject enemy = bufferPool.GetObject(prefabNames[i]);
            enemy.transform.position = spawnPoints[ii].position;
            ZombieController zc = enemy.GetComponent<ZombieController>();
            zc.AttackValue = enemyCreaters[0].attackValue;
            zc.HP = enemyCreaters[0].hp;
            // Every zombie moves at 1.5 whatever its wave; only attack and HP come from the wave.
            zc.MoveSpeed = 1.5f;
            zc.Alive();
            zombies.Add(enemy);
            yield return new WaitForSeconds(enemyCreaters[0].interval);
            spawnIndex++;
        }

        // If more waves remain, the coroutine waits the current wave's roundInterval, drops that
        // wave and restarts on the next one. The last wave is left in the list.
        if (enemyCreaters.Count > 1)
        {
            yield return new WaitForSeconds(enemyCreaters[0].roundInterval);
            enemyCreaters.RemoveAt(0);
            GameMgr.Instance.SetGameCoroutine(EnemySpawner());
        }
    }

    #endregion
    
    //回到大厅时的操作
    void BackHall()
    {
        if (!notBack)
        {
            // Once the level has ended, Back leaves directly. During play it hides the crosshair,
            // disables the trigger and shows the confirm dialog.
            if (_proxy.IsVictory || _proxy.IsDefeat || _proxy.IsTAS)
            {
                SceneMgr.Instance.ChangeScene("Hall", null);
            }
            else
            {
                weaponManager.GetComponent<WeaponManager>().isShowCrosshair = false;
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
                _view.ShowBack();
                ExternalConnectionScripts.Instance.canTrigger = false;
            }
        }
    }

    private void VictoryGameOver()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        // IsTAS means every level is cleared: go to the hall and clear the flag. Otherwise the
        // battle scene is reloaded, and Init then runs at the advanced NowLevel.
        if (_proxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
            _proxy.IsTAS = false;
        }
        else
        {
            SceneMgr.Instance.ChangeScene("Battle_ZombieEncircling", null);
        }
    }

    public override void LateUpdate()
    {
        // Each frame the camera's pitch follows the gyro, while its yaw and roll are kept.
        base.LateUpdate();
        //上下视角
        mainCamera.eulerAngles = new Vector3(GyroPlayerNewController.Instance.GetRotationY(),
            mainCamera.eulerAngles.y, mainCamera.eulerAngles.z);
        if (mRocker != null)
        {
            // Notification input (xInput/yInput) wins over the rocker. When both are zero, the
            // last branch sets a zero direction, which stops movement.
            if (xInput != 0 || yInput != 0)
            {
                directionVector = new Vector3(xInput, 0, yInput);
                if (directionVector != Vector3.zero)
                {
                    // The vector is made unit length, then scaled by its length clamped to 1 and
                    // squared. (1,0) stays (1,0), (0.7,0.7) has length about 0.99 and becomes
                    // about (0.69,0.69), and anything longer than 1 ends at length 1.
                    directionLength = directionVector.magnitude;
                    directionVector = directionVector / directionLength;
                    directionLength = Mathf.Min(1, directionLength);
                    directionLength = directionLength * directionLength;
                    directionVector = directionVector * directionLength;
                }
                // The local input is rotated by the player's rotation, so forward means the
                // direction the player faces.
                motor.inputMoveDirection = controller.transform.rotation * directionVector;
            }
            else if (mRocker.GetOutput().x != 0 || mRocker.GetOutput().y != 0)
            {
                // Rocker output uses the same shaping, so a half deflection of length 0.5 moves at
                // 0.25.
                directionVector = new Vector3(mRocker.GetOutput().x, 0, mRocker.GetOutput().y);
                if (directionVector != Vector3.zero)
                {
                    directionLength = directionVector.magnitude;
                    directionVector = directionVector / directionLength;
                    directionLength = Mathf.Min(1, directionLength);
                    directionLength = directionLength * directionLength;
                    directionVector = directionVector * directionLength;
                }
                motor.inputMoveDirection = controller.transform.rotation * directionVector;
            }
            else
            {
                directionVector = new Vector3(xInput, 0, yInput);
                if (directionVector != Vector3.zero)
                {
                    directionLength = directionVector.magnitude;
                    directionVector = directionVector / directionLength;
                    directionLength = Mathf.Min(1, directionLength);
                    directionLength = directionLength * directionLength;
                    directionVector = directionVector * directionLength;
                }
                motor.inputMoveDirection = controller.transform.rotation * directionVector;
            }
        }
    }

    public override void OnRemove()
    {
        base.OnRemove();
        // The level timer is cancelled so that Dawning cannot start after the mediator is removed.
        Timer.Instance.CancelTimer(tickId);
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        GameMgr.Instance.StopGameCoroutine(ShowTips());
        GameMgr.Instance.StopGameCoroutine(EnemySpawner());
        GameMgr.Instance.StopGameCoroutine(Dawning());
        // Clears the global pool, which holds the bullets registered in Init, and drops both
        // references to the enemy pool.
        globalPool.ClearPool();
        bufferPool = null;
        Facadex.Instance.RemoveMediator("ZOMBIEENCIRCLING_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.ZOMBIEENCIRCLING_VIEW);
        Battle_ZombieEncirclingMgr.Instance.bufferPool = null;
    }
}
