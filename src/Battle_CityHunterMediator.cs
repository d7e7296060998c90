/*
 * Runs one level of the city hunter shooting mode. On construction it places the pooled player at
 * the level's spawn point, sets up the weapon and plays the level's guide dialogue; play starts
 * only after the last line is acknowledged. PureMVC notifications from on-screen buttons and the
 * virtual joystick feed fire, jump, crouch and direction input into fields. LateUpdate turns those
 * fields each frame into camera pitch and a move direction for the FpsController. Enemies are
 * spawned on timers from the level board, or obstacles by a coroutine when the level has none;
 * clearing them leads to a gateway, and the victory, defeat and full-clear flags on
 * CityHunterProxy decide where trigger releases and back buttons lead.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine.Events;


/// <summary>
/// 城市猎手场景中介
/// </summary>
public class Battle_CityHunterMediator : Mediatorx
{
    private readonly Battle_CityHunterView _view;//主界面
    private readonly HallProxy _hallProxy;//数据中介
    private readonly CityHunterProxy _proxy;//城市猎手数据中介
    private readonly GuildProxy _guildProxy;//新手引导数据中介
    /// <summary>
    /// Becomes true 0.65 s after the first result tip is shown. Until then a trigger press on the
    /// result screen cannot arm isGo, so it cannot leave the screen.
    /// </summary>
    private bool isNotOpen;
    /// <summary>
    /// Guards the 0.65 s delay so the coroutine is started only once, even if several tips arrive.
    /// </summary>
    private bool isNotOpenStar;
    private bool notBack;//返回键是否按下
    /// <summary>
    /// True from GameStart until a victory, defeat, death or confirmed exit. Firing and all of
    /// LateUpdate act only while it is set.
    /// </summary>
    private bool isGaming;
    private BufferPool bufferPool;//缓冲池
    private PoolContorller globalPool;//全局对象池控制器
    private RockCircle mRocker;//虚拟摇杆

    #region 重力

    private CharacterController controller;
    /// <summary>
    /// Last keyed direction, each axis in -1..1. While both are zero, LateUpdate falls back to the
    /// joystick output.
    /// </summary>
    private float xInput = 0;
    private float yInput = 0;
    private Transform mainCamera;
    /// <summary>
    /// Axis values passed to MoveRocker. Diagonals use 0.7 on both axes, a length of about 0.99, so
    /// they move at nearly full speed.
    /// </summary>
    const float MONORIGIN = 0f;
    const float MONUP = 1f;
    const float MONDOWN = -1f;
    const float MONLEFT = -1f;
    const float MONRIGHT = 1f;
    const float MONMIDDLE = 0.7f;
    const float MONMINUSMIDDLE = -0.7f;

    #endregion

    #region 游戏玩法相关

    /// <summary>
    /// Enemies spawned and not yet destroyed. Together with pendingSpawns it decides when the level
    /// counts as cleared.
    /// </summary>
    private List<GameObject> enemies = new List<GameObject>();
    private Transform gateKey;
    /// <summary>
    /// Set by GET_KEY. On level 5 the gateway ends the level only once this is true.
    /// </summary>
    private bool hasKey = false;
    private Transform weaponManager;
    private string path = "Prefab/Model/CityHunter/";
    /// <summary>
    /// Armed by a fresh trigger press on a result screen. The matching release acts only if this is
    /// set, so leaving the screen takes a full press and release.
    /// </summary>
    private bool isGo;
    private FpsController motor;
    private bool isTriggerUp = true;//扣动扳机的键是否抬起
    private float moveSpeed = 4f;//玩家移动速度

    #endregion

    #region 障碍物出生回收代码块

    private Vector3 obstacleSpawnPos;//生成点
    private Vector3 obstacleDestroyPos;//死亡点
    /// <summary>
    /// Live obstacles. When the last one is recycled, an arrow is shown at Gateway02.
    /// </summary>
    private List<GameObject> obstacles = new List<GameObject>();

    #endregion

    /// <summary>
    /// Index into the level's guide lines. Even indices are shown as the player's text and odd ones
    /// as the boss's.
    /// </summary>
    private int guildStrIndex = 0;
    private bool playerDead = false;//玩家是否死亡
    /// <summary>
    /// Ids of the enemy spawn timers. They are cancelled in OnRemove so no spawn callback runs
    /// after the mediator is removed.
    /// </summary>
    private List<int> timerIds = new List<int>();
    /// <summary>
    /// Spawns scheduled but not yet fired. Without it the level would count as cleared whenever all
    /// current enemies die before later ones appear. Example: three creators start this at 3, and
    /// killing the first enemy early leaves enemies empty but this at 2.
    /// </summary>
    private int pendingSpawns;
    /// <summary>
    /// True while crouch is held. A repeated press therefore does not replay the sound or call
    /// SetCrouch again.
    /// </summary>
    private bool isCanSquat;//是否蹲下
    /// <summary>
    /// 矢量方向
    /// </summary>
    private Vector3 directionVector;
    /// <summary>
    /// Scratch values reused by LateUpdate to build the move vector.
    /// </summary>
    private float directionLength;

    /// <summary>
    /// Proxies are fetched by their registration names, so they must be registered before this
    /// mediator is created. The view object must be a Battle_CityHunterView or the cast throws.
    /// </summary>
    public Battle_CityHunterMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        _view = (Battle_CityHunterView)obj;
        _proxy = (CityHunterProxy)Facadex.Instance.RetrieveProxy("CITYHUNTER_PROXY");
        _hallProxy = (HallProxy)Facadex.Instance.RetrieveProxy("HALL_PROXY");
        _guildProxy = (GuildProxy)Facadex.Instance.RetrieveProxy("GUILD_PROXY");
        Init();
    }

    #region 自身功能

    /// <summary>
    /// 接收信息
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        // PureMVC delivers only the names listed here. A new case in HandleNotification also needs
        // an entry in this list.
        IList<string> attentionList = new List<string>();
        attentionList.Add("SHOWTIPS");
        attentionList.Add("TRIGGER_PRESSED");//扣动扳机
        attentionList.Add("TRIGGER_PRESSED_UP");//扳机松开
        attentionList.Add("MINUS_BULLET");//减少子弹数
        attentionList.Add("DESTROY_ENEMY");
        attentionList.Add("CALL_BACK");//按下返回键
        attentionList.Add("SHOW_HP");

        //显示新手信息
        attentionList.Add("Guild_OK");

        //虚拟摇杆
        attentionList.Add("ON_UP");
        attentionList.Add("ON_DOWN");
        attentionList.Add("ON_LEFT");
        attentionList.Add("ON_RIGHT");
        attentionList.Add("ON_LEFT_UP_DOWN");
        attentionList.Add("ON_LEFT_UNDER_DOWN");
        attentionList.Add("ON_RIGHT_UP_DOWN");
        attentionList.Add("ON_RIGHT_UNDER_DOWN");
        attentionList.Add("KEY_UP");

        attentionList.Add("ON_UP_UP");
        attentionList.Add("ON_DOWN_UP");
        attentionList.Add("ON_LEFT_UP");
        attentionList.Add("ON_RIGHT_UP");
        attentionList.Add("ON_LEFT_UP_UP");
        attentionList.Add("ON_LEFT_UNDER_UP");
        attentionList.Add("ON_RIGHT_UP_UP");
        attentionList.Add("ON_RIGHT_UNDER_UP");
        attentionList.Add("ON_GATEWAY");
        attentionList.Add("ON_JUMP");
        attentionList.Add("ON_JUMP_UP");
        attentionList.Add("ON_SQUAT");
        attentionList.Add("ON_SQUAT_UP");
        attentionList.Add("PLAYER_DEAD");

        attentionList.Add("GET_KEY");
        return attentionList;
    }

    /// <summary>
    /// 处理信息
    /// </summary>
    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "SHOWTIPS":
                // Victory is handled once only: IsVictory blocks a second victory message, and
                // playerDead blocks a victory after death. The weapon and crosshair are stopped
                // first, so firing cannot continue under the result screen.
                if (((CommonTips)notification.Body) == CommonTips.VICTORY && !playerDead && !_proxy.IsVictory)
                {
                    weaponManager.GetComponent<WeaponCrosshair>().enabled = false;
                    isGaming = false;
                    _proxy.IsVictory = true;
                    weaponManager.SendMessage("Fire", false);
                    // Example with LevelNum 6: winning level 3 sets NowLevel to 4 and shows the
                    // next-level image. Winning level 6 keeps NowLevel at 6, sets IsTAS and shows
                    // the clear image.
                    if (_proxy.NowLevel < _proxy.LevelNum)
                    {
                        _proxy.NowLevel++;
                        // Only Chinese and English have images. For any other language the sprite
                        // is left unchanged.
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                            _view.TipsVictoryTextImg.sprite =
                                FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG");
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            _view.TipsVictoryTextImg.sprite =
                                FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG_ENGLISH");
                        }
                    }
                    else
                    {
                        _proxy.IsTAS = true;
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                            _view.TipsVictoryTextImg.sprite =
                                FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            _view.TipsVictoryTextImg.sprite =
                                FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
                        }
                    }

                    // NowLevel was already advanced, so this unlocks the next level. Example:
                    // winning level 3 with a stored maximum of 3 stores 4, then records and saves
                    // it.
                    if (_proxy.NowLevel > _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType])
                    {
                        _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType] = _proxy.NowLevel;
                        _hallProxy.RecordPlayerPrefs(_hallProxy.gameType);
                        _hallProxy.SavePlayerPrefs("CITYHUNTER_LU_LEVEL");
                    }
                }
                else if (((CommonTips) notification.Body) == CommonTips.DEFEATED)
                {
                    isGaming = false;

                    weaponManager.SendMessage("Fire", false, SendMessageOptions.DontRequireReceiver);
                    weaponManager.GetComponent<WeaponCrosshair>().enabled = false;
                    _proxy.IsDefeat = true;
                }
                // Every tip kind is shown here, including ones that are neither victory nor
                // defeat.
                _view.ShowTips((CommonTips) notification.Body);
                if (!isNotOpenStar)
                {
                    isNotOpenStar = true;
                    GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                }
                break;

            case "Guild_OK":
                // Each acknowledgement moves to the next guide line. Once the index reaches the
                // number of lines, play starts after the 0.8 s delay.
                guildStrIndex++;
                if (guildStrIndex >= _guildProxy.LevelBoard.guildStr.Length)
                {
                    GameMgr.Instance.SetGameCoroutine(ShowTips());
                }
                else
                {
                    ShowGuildStr();
                }
                break;
            case "TRIGGER_PRESSED":
                // On a result screen the trigger never fires. A press that starts from the
                // released state after the delay arms isGo; during play it fires only while
                // isGaming.
                if (_proxy.IsTAS || _proxy.IsVictory || _proxy.IsDefeat)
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
                        weaponManager.GetComponent<WeaponManager>().Fire(true);
                    }
                }
                // Marks the trigger as held, so repeated press messages cannot re-arm isGo until a
                // release.
                if (isTriggerUp)
                {
                    isTriggerUp = false;
                }
                break;
            case "TRIGGER_PRESSED_UP":
                isTriggerUp = true;
                if (isGaming)
                {
                    weaponManager.SendMessage("Fire", false);
                }
                // Release on a result screen: after victory or full clear it goes to
                // VictoryGameOver, after defeat straight to the hall. Both need the delay to have
                // passed and a press armed on that screen.
                if (_proxy.IsTAS || _proxy.IsVictory)
                {
                    if (isNotOpen && isGo)
                    {
                        VictoryGameOver();
                    }
                }
                else if (_proxy.IsDefeat)
                {
                    if (isNotOpen && isGo)
                    {
                        SceneMgr.Instance.ChangeScene("Hall", null);
                    }
                }
                break;
            case "MINUS_BULLET":
                _view.MinusBulletNum();
                break;
            case "SHOW_HP":
                // The body is cast to float and used as the HP bar's fill amount; Image.fillAmount
                // uses the range 0..1.
                _view.PlayerHp.fillAmount = (float) notification.Body;
                _view.ShowInsufficient();
                break;
            case "DESTROY_ENEMY":
                // The dead enemy is removed from the live list before the clear check below, so
                // the last kill sees a count of zero.
                var deadEnemy = (GameObject) notification.Body ;
                enemies.Remove(deadEnemy);
                bufferPool.Recycle(deadEnemy);
                // The level is clear only with no live enemies and no pending spawn timers.
                if (enemies.Count == 0 && pendingSpawns == 0)
                {
                    // Level 5 reveals the gate key, level 6 wins at once, and levels 1, 3 and 4
                    // show an arrow. The arrow sits 2.5 units against the gateway's forward axis;
                    // any other level gets nothing here.
                    if (_proxy.NowLevel == 5)
                    {
                        gateKey.gameObject.SetActive(true);
                    }
                    else if (_proxy.NowLevel == 6)
                    {
                        Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.VICTORY);
                    }
                    else
                    {
                        switch (_proxy.NowLevel)
                        {
                            case 1:
                            {
                                var go = globalPool.GetObject("arrow_anim");
                                var gate = GameObject.Find("Gateway01").transform;
                                go.transform.position = gate.position - gate.forward*2.5f;
                                break;
                            }
                            case 3:
                            case 4:
                            {
                                var go = globalPool.GetObject("arrow_anim");
                                var gate = GameObject.Find("Gateway03").transform;
                                go.transform.position = gate.position - gate.forward*2.5f;
                                break;
                            }
                        }
                    }
                }
                break;
            // Each direction press sets fixed axis values, and every release or KEY_UP resets both
            // axes to zero.
            case "ON_UP":
                MoveRocker(MONORIGIN, MONUP);
                break;
            case "ON_DOWN":
                MoveRocker(MONORIGIN, MONDOWN);
                break;
            case "ON_LEFT":
                MoveRocker(MONLEFT, MONORIGIN);
                break;
            case "ON_RIGHT":
                MoveRocker(MONRIGHT, MONORIGIN);
                break;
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

            case "ON_UP_UP":
                MoveRocker(MONORIGIN, MONORIGIN);
                break;
            case "ON_DOWN_UP":
                MoveRocker(MONORIGIN, MONORIGIN);
                break;
            case "ON_LEFT_UP":
                MoveRocker(MONORIGIN, MONORIGIN);
                break;
            case "ON_RIGHT_UP":
                MoveRocker(MONORIGIN, MONORIGIN);
                break;
            case "ON_LEFT_UP_UP":
            case "ON_LEFT_UNDER_UP":
            case "ON_RIGHT_UP_UP":
            case "ON_RIGHT_UNDER_UP":
                MoveRocker(MONORIGIN, MONORIGIN);
                break;
            case "ON_JUMP":
                // Same as the on-screen jump button: plays the jump sound and holds the jump input
                // until ON_JUMP_UP.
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
            // Reaching a gateway wins only when no enemy is alive; level 5 also needs the key.
            // Level 6 normally wins earlier, when its last enemy dies.
            case "ON_GATEWAY":
                //完成
                if (_proxy.NowLevel == 5)
                {
                    if (hasKey && enemies.Count == 0)
                    {
                        Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.VICTORY);
                    }
                }
                else
                {
                    if (enemies.Count == 0)
                    {
                        Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.VICTORY);
                    }
                }
                break;
            // Death stops play and hides the crosshair. playerDead then blocks direction input and
            // any later victory.
            case "PLAYER_DEAD":
                isGaming = false;
                playerDead = true;
                weaponManager.GetComponent<WeaponCrosshair>().enabled = false;
                break;
            case "GET_KEY":
                hasKey = true;
                // After the key is picked up, an arrow marks Gateway03 as the exit.
                var go1 = globalPool.GetObject("arrow_anim");
                var gate1 = GameObject.Find("Gateway03").transform;
                go1.transform.position = gate1.position - gate1.forward * 2.5f;
                break;
        }
    }

    /// <summary>
    /// 虚拟摇杆输入
    /// </summary>
    private void MoveRocker(float x, float y)
    {
        // After death, direction input is ignored; LateUpdate has also stopped, since isGaming was
        // cleared.
        if (playerDead)
        {
            return;
        }
        xInput = x;
        yInput = y;
    }

    #endregion

    #region 虚拟功能

    /// <summary>
    /// The wait uses WaitForSeconds, so it follows Time.timeScale.
    /// </summary>
    IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        // The AR camera and virtual test mode are switched off, and the result flags are reset so
        // the level starts with no outcome.
        ARCameraController.Instance.SetWebCamActive(false);
        ARCameraController.Instance.gameObject.SetActive(false);
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, false);
        _proxy.IsVictory = false;
        _proxy.IsTAS = false;
        _proxy.IsDefeat = false;
        _view.LevelText = _proxy.NowLevel;
        //虚拟摇杆
        mRocker = _view.MRocker.GetComponent<RockCircle>();
        // The joystick is hidden unless virtual test mode is open. mRocker is still fetched, so
        // LateUpdate's movement branch runs either way.
        if (!ExternalConnectionScripts.Instance.GetIsOpenTestVirtual())
        {
            _view.MRocker.SetActive(false);
        }
        // Limits the gyro controller's pitch, and the camera rotation pitch to ±75 degrees.
        GyroPlayerNewController.Instance.SetPitch(-0.5f, 0.5f);
        GyroPlayerNewController.Instance.SetRotationPitch(-75f, 75f);
        ExternalConnectionScripts.Instance.canTrigger = true;

        //BGMusic
        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("AGENTTASK_BG"), true);

        //实例化
        bufferPool = Battle_CityHunterMgr.Instance.bufferPool;
        // The player comes from the buffer pool built in Battle_CityHunterMgr.Awake, which must
        // have run before this mediator is created.
        var hunter = bufferPool.GetObject();

        //子弹
        globalPool = GameMgr.Instance.GetPoolController();
        globalPool.SetPoolParent(Battle_CityHunterMgr.Instance.objPool);
        // The bullet prefab is registered only if it is not already registered; the arrow is
        // registered here unconditionally.
        if (!globalPool.IsRegister("CH_PBullet"))
        {
            globalPool.Register(Resources.Load<GameObject>("Prefab/Model/CityHunter/CH_PBullet"), 0, false);
        }
        //箭头
        globalPool.Register(Resources.Load<GameObject>("Prefab/Model/CityHunter/arrow_anim"), 0, false);

        //重生点
        string sp = "SpawnPoints/" + _proxy.LevelBoard.spawnPotName;
        // The spawn point is the child of the scene root named by the level board under
        // SpawnPoints. Both position and rotation are copied.
        hunter.transform.position = Battle_CityHunterMgr.Instance.transform.Find(sp).position;
        hunter.transform.rotation = Battle_CityHunterMgr.Instance.transform.Find(sp).rotation;
        // Player HP comes from the level board.
        hunter.GetComponent<HunterController>().Hp = _proxy.LevelBoard.playerHp;

        weaponManager = hunter.transform.Find("MainCamera/WeaponManager");
        // Only the first child of WeaponManager gets the level's bullet damage and a bullet speed
        // of 50.
        weaponManager.GetChild(0).GetComponent<WeaponScript>().bulletDamage = _proxy.LevelBoard.bulletHurtValue;
        weaponManager.GetChild(0).GetComponent<WeaponScript>().bulletSpeed = 50;

        #region 重力

        motor = hunter.GetComponent<FpsController>();
        controller = hunter.GetComponent<CharacterController>();
        // The player's first child is taken as the camera that LateUpdate pitches.
        mainCamera = hunter.transform.GetChild(0);

        #endregion

        // The player stays frozen and unarmed until GameStart: crosshair off, motor off and weapon
        // object inactive.
        weaponManager.GetComponent<WeaponCrosshair>().enabled = false;
        GuildProxy guildProxy = (GuildProxy)Facadex.Instance.RetrieveProxy("GUILD_PROXY");
        // This value is overwritten in ShowGuild by 8 plus the level number.
        guildProxy.NowGame = 8;
        
        gateKey = Battle_CityHunterMgr.Instance.transform.Find("GateKey");
        // The gate key stays hidden until level 5's last enemy dies.
        gateKey.gameObject.SetActive(false);
        motor.enabled = false;
        weaponManager.gameObject.SetActive(false);
        
        ShowGuild();
        //添加监听执行同样方法
        ButtonAddClik();
    }

    /// <summary>
    /// 显示引导
    /// </summary>
    private void ShowGuild()
    {
        // Example: level 3 sets NowGame to 11. Below level 6 the boss text and tag are hidden.
        _view.ShowAll(false);
        _guildProxy.NowGame = 8 + _proxy.NowLevel;
        if (_proxy.NowLevel < 6)
        {
            _view.GBossText.gameObject.SetActive(false);
            _view.GBossTag.gameObject.SetActive(false);
        }
        ShowGuildStr();
    }

    /// <summary>
    /// 显示对话
    /// </summary>
    private void ShowGuildStr()
    {
        // Example: index 0 fills the player text and index 1 the boss text. Each line is passed
        // through GetLanguage, English turns on best fit, and the TypewriterEffect is enabled to
        // type it out.
        if (guildStrIndex % 2 == 0)
        {
            _view.GPlayerText.text = GameMgr.Instance.GetLanguage(_guildProxy.LevelBoard.guildStr[guildStrIndex]);
            if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
            {
                _view.GPlayerText.resizeTextForBestFit = true;
            }
            _view.GPlayerText.GetComponent<TypewriterEffect>().enabled = true;
        }
        else
        {
            _view.GBossText.text = GameMgr.Instance.GetLanguage(_guildProxy.LevelBoard.guildStr[guildStrIndex]);
            if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
            {
                _view.GBossText.resizeTextForBestFit = true;
            }
            _view.GBossText.GetComponent<TypewriterEffect>().enabled = true;
        }
    }

    /// <summary>
    /// 添加按钮监听
    /// </summary>
    private void ButtonAddClik()
    {
        // The on-screen buttons reach the same code as the notifications: jump and crouch call the
        // same methods, and the trigger re-sends its notification.
        _view.BackBtn.onClick.AddListener(BackHall);
        _view.TipsDefeatedBackBtn.onClick.AddListener(() => { SceneMgr.Instance.ChangeScene("Hall", null); });
        _view.TipsVictoryBackBtn.onClick.AddListener(VictoryGameOver);

        _view.CancelBtn.onClick.AddListener(BackCancel);
        _view.ConfirmBtn.onClick.AddListener(BackConfirm);

        EventTriggerListener.Get(_view.Jump.gameObject).onDown = JumpDown;
        EventTriggerListener.Get(_view.Jump.gameObject).onUp = JumpUp;

        EventTriggerListener.Get(_view.Squat.gameObject).onDown = SquatDown;
        EventTriggerListener.Get(_view.Squat.gameObject).onUp = SquatUp;

        EventTriggerListener.Get(_view.Trigger.gameObject).onDown = TriggerDwon;
        EventTriggerListener.Get(_view.Trigger.gameObject).onUp = TriggerUp;
    }

    /// <summary>
    /// 确认返回
    /// </summary>
    private void BackConfirm()
    {
        // Play is stopped before the scene changes to the hall.
        isGaming = false;
        SceneMgr.Instance.ChangeScene("Hall", null);
    }

    /// <summary>
    /// 取消返回
    /// </summary>
    private void BackCancel()
    {
        // Closing the back dialog restores the crosshair. The trigger is re-enabled only if the
        // game has no result yet.
        _view.Hideback();

        weaponManager.GetComponent<WeaponCrosshair>().enabled = true;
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

    private void JumpDown()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("JUMPAUDIO"));
        MoveJump(true);
    }

    private void JumpUp()
    {
        MoveJump(false);
    }

    private void SquatDown()
    {
        Squat(true);
    }

    private void SquatUp()
    {
        Squat(false);
    }

    /// <summary>
    /// 蹲下
    /// </summary>
    /// <param name="isSquat"></param>
    private void Squat(bool isSquat)
    {
        // Only the first press plays the crouch sound and calls SetCrouch. A release just clears
        // the flag so the next press crouches again; the motor gets no separate release call here.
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

    /// <summary>
    /// 游戏提示
    /// </summary>
    IEnumerator ShowTips()
    {
        // After the last guide line, play starts 0.8 s later.
        yield return new WaitForSeconds(0.8f);
        GameStart();
    }

    /// <summary>
    /// 游戏开始
    /// </summary>
    private void GameStart()
    {
        // Enables the motor, crosshair, weapon and full UI. Levels with enemy creators spawn
        // enemies; levels without them spawn obstacles instead.
        isGaming = true;
        motor.enabled = true;
        weaponManager.GetComponent<WeaponCrosshair>().enabled = true;
        weaponManager.gameObject.SetActive(true);
        weaponManager.SendMessage("ChangeWeapon");
        _view.ShowAll(true);
        if (_proxy.LevelBoard.enemyCreaters.Count != 0)
        {
            EnemySpawn();
        }
        else
        {
            ObstacleSpawn();
        }
    }

    #endregion

    #region 游戏玩法

    #region 敌人生成

    /// <summary>
    /// 敌人生成
    /// </summary>
    private void EnemySpawn()
    {
        // Each creator gets its own timer, driven by its spawnTime. pendingSpawns is raised before
        // the timer is added so the clear check already counts it.
        var enemyCList = _proxy.LevelBoard.enemyCreaters;
        for (int i = 0; i < enemyCList.Count; i++)
        {
            var enemy = enemyCList[i];
            pendingSpawns++;
            // enemy is a fresh local each iteration, so each timer callback spawns its own
            // creator.
            timerIds.Add(Timer.Instance.AddScaleTimer(0, 1, enemy.spawnTime, (id) => { Spawn(enemy); }).Tid);
        }
    }

    /// <summary>
    /// 敌人生成
    /// </summary>
    /// <param name="enemy"></param>
    private void Spawn(CityHunterProxy.Enemy enemy)
    {
        // Decremented first so the count is settled before the enemy is added. An enemy prefab is
        // loaded from path plus its name on first use.
        pendingSpawns--;
        if (!globalPool.IsRegister(enemy.enemyName))
        {
            string name = path + enemy.enemyName;
            globalPool.Register(Resources.Load<GameObject>(name), 0, false);
        }
        var go = globalPool.GetObject(enemy.enemyName);
        var enemy1 = go.GetComponent<CH_Enemy>();
        enemy1.routeName = enemy.routeName;
        // The board's integer route type is cast directly to the enemy's MoveType.
        enemy1.moveType = (CH_Enemy.MoveType)enemy.routeType;
        enemy1.circleMark = enemy.circleMark;
        enemy1.Damage = enemy.attackValue;
        enemy1.Hp = enemy.hp;
        enemy1.fireRate = enemy.fireRate;
        // Added to the live list before Alive is called.
        enemies.Add(enemy1.gameObject);
        enemy1.Alive();
    }

    #endregion

    #region 障碍物生成

    /// <summary>
    /// 障碍物生成
    /// </summary>
    private void ObstacleSpawn()
    {
        if (!globalPool.IsRegister("obstacle"))
        {
            globalPool.Register(Resources.Load<GameObject>("Prefab/Model/CityHunter/obstacle"), 0, false);
        }
        // Spawn and destroy points are looked up by scene object names and copied once for all
        // obstacles.
        obstacleSpawnPos = GameObject.Find("SpawnPoint").transform.position;
        obstacleDestroyPos = GameObject.Find("DestroyPoint").transform.position;
        GameMgr.Instance.SetGameCoroutine(OstSpawner());
    }

    /// <summary>
    /// 障碍物生成器
    /// </summary>
    IEnumerator OstSpawner()
    {
        // Ten obstacles, one every 1.7 s: the first appears after 1.7 s and the last after 17 s.
        int spawnNum = 10;
        while (spawnNum > 0)
        {
            yield return new WaitForSeconds(1.7f);
            GameObject obstacle = globalPool.GetObject("obstacle");

            var ob = obstacle.GetComponent<CH_Obstacle>();
            ob.spawnPosition = obstacleSpawnPos;
            ob.deathPosition = obstacleDestroyPos;
            ob.Alive();

            spawnNum--;
            // The obstacle reports back through OstRecycle when it is to be recycled.
            obstacle.GetComponent<CH_Obstacle>().recycleDelegate += OstRecycle;
            obstacles.Add(obstacle);
        }
    }

    /// <summary>
    /// 回收
    /// </summary>
    private void OstRecycle(GameObject obstacle)
    {
        // The obstacle is returned to the global pool; when none are left, an arrow is placed 2.5
        // units against Gateway02's forward axis.
        obstacles.Remove(obstacle);
        globalPool.Recycle(obstacle);
        if (obstacles.Count == 0)
        {
            var go = globalPool.GetObject("arrow_anim");
            var gate = GameObject.Find("Gateway02").transform;
            go.transform.position = gate.position - gate.forward * 2.5f;
        }
    }

    #endregion

    #region 系统功能

    /// <summary>
    /// 显示返回键
    /// </summary>
    private void BackHall()
    {
        // Once a result exists, back goes straight to the hall. During play it opens the confirm
        // dialog, hides the crosshair and disables the trigger.
        if (notBack)
        {
            return;
        }

        if (_proxy.IsVictory || _proxy.IsDefeat || _proxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
            return;
        }

        weaponManager.GetComponent<WeaponCrosshair>().enabled = false;
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        _view.ShowBack();
        ExternalConnectionScripts.Instance.canTrigger = false;
    }

    /// <summary>
    /// 胜利结束
    /// </summary>
    private void VictoryGameOver()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        // After a full clear, returns to the hall and resets IsTAS. Otherwise it reloads
        // Battle_CityHunter, which plays the NowLevel already advanced on victory.
        if (_proxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
            _proxy.IsTAS = false;
        }
        else
        {
            SceneMgr.Instance.ChangeScene("Battle_CityHunter", null);
        }
    }
    #endregion

    /// <summary>
    /// Late更新
    /// </summary>
    public override void LateUpdate()
    {
        base.LateUpdate();
        // Nothing is updated before GameStart or after the game ends.
        if (!isGaming)
        {
            return;
        }
        #region 重力

        // Camera pitch follows the gyro, while yaw and roll are kept.
        mainCamera.eulerAngles = new Vector3(GyroPlayerNewController.Instance.GetRotationY(),
            mainCamera.eulerAngles.y, mainCamera.eulerAngles.z);

        #endregion

        #region 摇杆移动

        // Keyed direction input takes priority over joystick output. Movement is set only when
        // mRocker exists.
        if (mRocker != null)
        {
            if (xInput != 0 || yInput != 0)
            {
                directionVector = new Vector3(xInput, 0, yInput);
                if (directionVector != Vector3.zero)
                {
                    // The vector is normalised, then scaled by its clamped length squared.
                    // Example: joystick (0.5, 0) gives length 0.5, so 0.25, a quarter speed; keyed
                    // (0.7, 0.7) gives about 0.99, so about 0.98.
                    directionLength = directionVector.magnitude;
                    directionVector = directionVector/directionLength;
                    directionLength = Mathf.Min(1, directionLength);
                    directionLength = directionLength*directionLength;
                    directionVector = directionVector*directionLength;
                }
                // The local direction is rotated by the player's rotation so forward follows where
                // the player faces.
                motor.inputMoveDirection = controller.transform.rotation*directionVector;
            }
            else if (mRocker.GetOutput().x != 0 || mRocker.GetOutput().y != 0)
            {
                directionVector = new Vector3(mRocker.GetOutput().x, 0, mRocker.GetOutput().y);
                if (directionVector != Vector3.zero)
                {
                    directionLength = directionVector.magnitude;
                    directionVector = directionVector/directionLength;
                    directionLength = Mathf.Min(1, directionLength);
                    directionLength = directionLength*directionLength;
                    directionVector = directionVector*directionLength;
                }
                motor.inputMoveDirection = controller.transform.rotation*directionVector;
            }
            else
            {
                // Reached with both inputs zero, so the vector is zero and the motor stops moving.
                directionVector = new Vector3(xInput, 0, yInput);
                if (directionVector != Vector3.zero)
                {
                    directionLength = directionVector.magnitude;
                    directionVector = directionVector/directionLength;
                    directionLength = Mathf.Min(1, directionLength);
                    directionLength = directionLength*directionLength;
                    directionVector = directionVector*directionLength;
                }
                motor.inputMoveDirection = controller.transform.rotation*directionVector;
            }
        }

        #endregion
    }

    #endregion

    /// <summary>
    /// 玩家跳跃
    /// </summary>
    private void MoveJump(bool isJump)
    {
        // The jump input stays set until the release calls this with false.
        motor.inputJump = isJump;
    }

    /// <summary>
    /// 移除
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        // The spawn timers are cancelled first. Then coroutines are stopped, the AR camera is
        // reactivated, the global pool is cleared, and the mediator and its view are removed.
        DestroyObjects();
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        GameMgr.Instance.StopGameCoroutine(ShowTips());
        GameMgr.Instance.StopGameCoroutine(OstSpawner());
        ARCameraController.Instance.gameObject.SetActive(true);
        GameMgr.Instance.GetPoolController().ClearPool();
        Facadex.Instance.RemoveMediator("CITYHUNTER_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.CITYHUNTER_VIEW);
    }

    /// <summary>
    /// 销毁延时对象
    /// </summary>
    private void DestroyObjects()
    {
        foreach (int tid in timerIds)
        {
            // Each stored spawn timer is cancelled by its id.
            Timer.Instance.CancelTimer(tid);
        }
    }
}
