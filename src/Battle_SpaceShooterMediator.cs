/*
 * Runs one space-shooter battle in the PureMVC pattern: it turns view buttons and the trigger into
 * notifications, and handles those notifications to fire, update HP and skill bars, and end the
 * round. The constructor calls InitPF, which builds the object pool, the two guns and the spline
 * roads, then LoadParameters copies the current level board and starts the coroutines that spawn
 * the first wave. Waves are taken from the head of the spaceShips list and drawn from the pool
 * along left or right roads. The next wave starts when InstanitePlane empties and no spawn
 * coroutine is running, and the boss appears once no waves are left. Kills of ordinary ships
 * charge a skill that alternates between a shield and a clear. Victory or defeat sets flags on the
 * proxy, and a later trigger press and release, or the dialog button, leaves the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FluffyUnderware.Curvy;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class Battle_SpaceShooterMediator : Mediatorx {
    /// <summary>
    /// Road an enemy wave flies along; GeneratePlanes only ever picks Left or Right, and InitPlane
    /// maps BossDir and unknown values to the right road.
    /// </summary>
    private enum DirType
    {
        Left =0,
        Right,
        Middle,
        BossDir
    }

    /// <summary>
    /// The two skills; SkillAutoChange cycles between them with modulo 2, so the numeric values
    /// must stay 0 and 1.
    /// </summary>
    private enum SkillType
    {
        Clear = 0,
        Protect = 1
    }

    private readonly Battle_SpaceShooterView _view;
    private readonly HallProxy _hallProxy;
    private readonly SpaceShooterProxy _ssProxy;

    /// <summary>
    /// Timer id of the running shield, kept so DestroyAll can cancel it.
    /// </summary>
    private int _protectTid;

    private SpaceShipRoad spaceShipRoad;
    private SpaceShooterProxy.Boss boss;
    /// <summary>
    /// Enemy objects currently out of the pool; when this becomes empty, DestroyPlane starts the
    /// next wave or the boss.
    /// </summary>
    private List<GameObject> InstanitePlane = new List<GameObject>();
    /// <summary>
    /// Live bullets; each is recycled and its SSBullet timer cancelled on DESTROY_BULLET, on a
    /// clear skill or on teardown.
    /// </summary>
    private List<GameObject> InstaniteBullets = new List<GameObject>();
    /// <summary>
    /// Copy of the level's waves; a spawn coroutine removes its entry once all of that wave's ships
    /// are out, so index 0 is always the next wave.
    /// </summary>
    private List<SpaceShooterProxy.SpaceShip> spaceShips = new List<SpaceShooterProxy.SpaceShip>();
    private List<SpaceShooterProxy.Gain> gains = new List<SpaceShooterProxy.Gain>();
    private List<SpaceShooterProxy.Weapon> weapons = new List<SpaceShooterProxy.Weapon>();
    private int shipIndex;
    private int deathNum;
    private BufferPool bufferPool;
    private DirType nowType;
    private float playerHp;
    /// <summary>
    /// Kills of ordinary ships needed to fill the skill bar.
    /// </summary>
    private int skillTarget = 7;
    private SkillType nowSkill;
    private bool isEnergyFull;
    /// <summary>
    /// Seconds the full skill has waited without being cast; reaching 3 switches the offered skill.
    /// </summary>
    private float skillRecord = 0;
    /// <summary>
    /// Kills counted toward the skill, capped at skillTarget and reset to 0 when the skill is cast.
    /// </summary>
    private int nowSkillEnemies;
    /// <summary>
    /// Each flag is true while its spawn coroutine runs, which stops DestroyPlane and
    /// ClearAllEnemies from starting another wave at the same time.
    /// </summary>
    private bool isInitShip;
    private bool isInitShip2;
    private bool isSkilling;
    private bool isGaming;
    private Coroutine corInitPlane;
    private Coroutine corInitPlane2;
    
    /// <summary>
    /// isNotOpen becomes true 0.65 seconds after a result is shown, and until then the trigger
    /// cannot dismiss it; isNotOpenStar makes that delay start only once.
    /// </summary>
    private bool isNotOpen;
    private bool isNotOpenStar;

    /// <summary>
    /// Set in LoadParameters; FixUpdate casts its aiming ray through this point.
    /// </summary>
    private Vector3 screenCenter = Vector3.zero;
    private Vector3 hitPoint = Vector3.zero;
    private SSCrosshair _crosshair;
    private bool isAim;
    private Camera mainCamera;

    private int targetMask = LayerMask.GetMask("EnemyVehicle");
    private SS_MachineGun machineGun0;
    private SS_MachineGun machineGun1;
    /// <summary>
    /// Seconds gathered since the last shot while the trigger is held.
    /// </summary>
    private float fireInternal;
    private bool triggerOn = false;
    /// <summary>
    /// Set by a press made after the result delay; the next release then leaves the scene.
    /// </summary>
    private bool isGo = false;
    private Transform farAimPoint;
    /// <summary>
    /// True between a release and the next press, so a press still held from before the result
    /// cannot arm isGo.
    /// </summary>
    private bool isTriggerUp = true;
    
    /// <summary>
    /// The proxies are fetched before InitPF because InitPF and LoadParameters read the level data
    /// from _ssProxy.
    /// </summary>
    public Battle_SpaceShooterMediator(string mediatorName, object obj) : base(mediatorName, obj) {
        _view = obj as Battle_SpaceShooterView;
        _ssProxy = Facadex.Instance.RetrieveProxy("SPACESHOOTER_PROXY") as SpaceShooterProxy;
        _hallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        InitPF();
    }

    public override IList<string> ListNotificationInterests() {
        IList<string> namesList = new List<string>();
        namesList.Add("SHOWTIPS");
        namesList.Add("TRIGGER_PRESSED");
        namesList.Add("TRIGGER_PRESSED_UP");
        namesList.Add("SHOWENEMYPLANE_HP");
        namesList.Add("MODIFY_HP_VALUE");
        namesList.Add("DESTROY_PLANE");
        namesList.Add("CREATE_PLANE");
        namesList.Add("DESTROY_BULLET");
        return namesList;
    }

    /// <summary>
    /// The first result wins: victory is ignored once IsDefeat is set, and defeat is ignored once
    /// IsVictory is set.
    /// </summary>
    public override void HandleNotification(INotification notification) {
        switch (notification.Name) {
            case "SHOWTIPS":
                PlaneFightingTips pfTips = (PlaneFightingTips) notification.Body;
                if (pfTips == PlaneFightingTips.VICTORY && !_ssProxy.IsDefeat) {
                    _crosshair.crosshair = false;
                    _view.CrossHair.gameObject.SetActive(false);
                    // Sent before IsVictory is set, so the TRIGGER_PRESSED_UP case sees no result
                    // flag and only stops firing.
                    Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
                    _ssProxy.IsVictory = true;
                    isGaming = false;
                    // If more boards remain, the level is advanced and a victory title is shown.
                    // Otherwise IsTAS marks the whole board as cleared; for example, with 5 boards
                    // and NowLevel 5, the level stays 5 and the clear title is used.
                    if (_ssProxy.NowLevel < _ssProxy.ListLevelBoard.Count) {
                        _ssProxy.NowLevel++;
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH) {
                            _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG");
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN) {
                            _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG_ENGLISH");
                        }
                    }
                    else {
                        _ssProxy.IsTAS = true;
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH) {
                            _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN) {
                            _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
                        }
                    }

                    // Stores the highest level reached for this game type, so the next level is
                    // unlocked after a restart.
                    if (_ssProxy.NowLevel > _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType]) {
                        _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType] = _ssProxy.NowLevel;
                        _hallProxy.RecordPlayerPrefs(_hallProxy.gameType);
                        _hallProxy.SavePlayerPrefs("SPACESHOOTER_LU_LEVEL");
                    }

                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }
                    _view.ShowTips((PlaneFightingTips) notification.Body);
                }
                else if (pfTips == PlaneFightingTips.DEFRATED && !_ssProxy.IsVictory) {
                    _crosshair.crosshair = false;
                    Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
                    _ssProxy.IsDefeat = true;
                    if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH) {
                        _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI");
                    }
                    else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN) {
                        _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI_ENGLISH");
                    }
                    isGaming = false;
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }
                    
                    _view.ShowTips((PlaneFightingTips) notification.Body);
                }
                else if(pfTips == PlaneFightingTips.ENEMY_COMING)
                {
                    _view.ShowTips((PlaneFightingTips) notification.Body);
                }

                break;
            // After a result, a press only arms isGo, and only if the trigger was released and the
            // 0.65 second delay has passed; during play, a press starts firing.
            case "TRIGGER_PRESSED":
                if (_ssProxy.IsTAS || _ssProxy.IsVictory || _ssProxy.IsDefeat) {
                    if (isTriggerUp && isNotOpen) {
                        isGo = true;
                    }
                }
                else {
                    _crosshair.isFire = true;
                    triggerOn = true;
                }

                if (isTriggerUp)
                {
                    isTriggerUp = false;
                }
                break;
            // Leaving on release needs the armed press first, so a single release right after the
            // result cannot skip the dialog.
            case "TRIGGER_PRESSED_UP":
                _crosshair.isFire = false;
                triggerOn = false;
                isTriggerUp = true;
                if (_ssProxy.IsTAS || _ssProxy.IsVictory) {
                    if (isNotOpen && isGo) {
                        VictoryGameOver();
                    }
                }
                else if (_ssProxy.IsDefeat) {
                    if (isNotOpen && isGo) {
                        SceneMgr.Instance.ChangeScene("Hall", null);
                    }
                }

                break;
            case "MODIFY_HP_VALUE":
                // Fraction of full health, e.g. Hp 30 with MaxHp 120 gives 0.25.
                float value = SpacePlayerController.Instance.Hp / SpacePlayerController.Instance.MaxHp;
                _view.ShowPlayerHp(value);
                break;
            case "SHOWENEMYPLANE_HP":
                _view.ShowBossProgress((float) notification.Body);
                break;
            case "DESTROY_PLANE":
                DestroyPlane(notification.Body as GameObject);
                break;
            case "CREATE_PLANE":
                break;
            case "DESTROY_BULLET":
                GameObject bullet = notification.Body as GameObject;
                // The bullet's timer is cancelled before the bullet goes back to the pool, so that
                // timer cannot act on the reused object.
                Timer.Instance.CancelTimer(bullet.GetComponent<SSBullet>().tickId);
                bufferPool.Recycle(bullet);
                InstaniteBullets.Remove(bullet);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Waits so that a trigger already pressed when the round ended cannot close the result at
    /// once.
    /// </summary>
    private IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }
    
    private void InitPF() {
        ExternalConnectionScripts.Instance.canTrigger = true;
        _ssProxy.IsVictory = false;
        _ssProxy.IsTAS = false;
        _ssProxy.IsDefeat = false;
        _view.LevelText = _ssProxy.NowLevel;
        Transform rootTransform = SceneMgr.Instance.SceneNow.transform;
        
        // Turns the spline roads by the AR camera's yaw so the enemy paths face the way the player
        // is looking.
        Battle_SpaceShooterMgr.Instance.Splines.transform.Rotate(0, ARCameraController.Instance.transform.eulerAngles.y, 0);
        _crosshair = Battle_SpaceShooterMgr.Instance.transform.Find("Player").GetComponent<SSCrosshair>();
        
        // Builds one pool for ships, roads, pickups and bullets; later code asks for an object by
        // its id through GetObject.
        bufferPool = new BufferPool(Resources.Load<GameObject>("Prefab/Model/SpaceShooter/feichuan"), Battle_SpaceShooterMgr.Instance.objPool, 1);
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/SpaceShooter/FlyRoad"));
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/SpaceShooter/feidie"));
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/SpaceShooter/FEIJI1"));
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/SpaceShooter/FEIJI2"));
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/SpaceShooter/FEIJI3"));
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/SpaceShooter/FEIJI4"));
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/SpaceShooter/Weapon"));
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/SpaceShooter/Blood"));
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/Bullet/SSBullet"));

        // The two guns are parented to the AR camera with mirrored x offsets of +2.5 and -2.5, and
        // both aim at the view's FireTarget.
        GameObject tempLeftCrosshair = Object.Instantiate(Resources.Load<GameObject>("Prefab/Model/SpaceShooter/SS_MachineGun"), ARCameraController.Instance.GetFlowARCameraObj(), false);
        tempLeftCrosshair.transform.localPosition = new Vector3(2.5f ,-3.8f,6.3f);
        GameObject tempRightCrosshair = Object.Instantiate(Resources.Load<GameObject>("Prefab/Model/SpaceShooter/SS_MachineGun"), ARCameraController.Instance.GetFlowARCameraObj(), false);
        tempRightCrosshair.transform.localPosition = new Vector3(-2.5f,-3.8f,6.3f);
        GameObject farAimPoint = GameObject.CreatePrimitive(PrimitiveType.Cube);
        machineGun0 = tempLeftCrosshair.GetComponent<SS_MachineGun>();
        machineGun1 = tempRightCrosshair.GetComponent<SS_MachineGun>();
        machineGun0.aimPoint = _view.FireTarget;
        machineGun1.aimPoint = _view.FireTarget;

        spaceShipRoad = new SpaceShipRoad(rootTransform.Find("FlyRoad"));
        
        if (ExternalConnectionScripts.Instance.GetIsOpenTestVirtual())
        {
            _view.Trigger.transform.parent.gameObject.SetActive(true);
        }
        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("SPACESHOOTER_BG"), true);
        // Must run after the guns exist, because LoadParameters sets their AttackValue.
        LoadParameters();
        ButtonAddClik();
    }

    private void ButtonAddClik() {
        _view.BackBtn.onClick.AddListener(BackHall);
        _view.DialogDefeatOrVictoryBackBtn.onClick.AddListener(() => {
            if (_ssProxy.IsDefeat) {
                SceneMgr.Instance.ChangeScene("Hall", null);
            }
            else if (_ssProxy.IsVictory) {
                VictoryGameOver();
            }
        });
        _view.SkillBarBtn.onClick.AddListener(SkillCast);
        _view.CancelBtn.onClick.AddListener(BackCancel);
        _view.ConfirmBtn.onClick.AddListener(BackConfirm);

        // The on-screen trigger sends the same notifications as the external trigger, so both
        // follow the same firing and dismiss logic.
        EventTriggerListener.Get(_view.Trigger.gameObject).onDown = TriggerDwon;
        EventTriggerListener.Get(_view.Trigger.gameObject).onUp = TriggerUp;
    }

    private void TriggerDwon() {
        Facadex.Instance.SendNotification("TRIGGER_PRESSED");
    }

    private void TriggerUp() {
        Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
    }

    private void BackConfirm() {
        isGaming = false;
        SceneMgr.Instance.ChangeScene("Hall", null);
    }

    /// <summary>
    /// Closing the leave dialog turns the crosshair back on, but it enables the trigger again only
    /// if the round has not ended.
    /// </summary>
    private void BackCancel() {
        _view.Hideback();
        _crosshair.crosshair = true;
        if (_ssProxy.IsVictory || _ssProxy.IsDefeat) {
            return;
        }

        ExternalConnectionScripts.Instance.canTrigger = true;
    }

    private void LoadParameters() {
        SpacePlayerController.Instance.Hp = _ssProxy.LevelBoard.playerHp;
        SpacePlayerController.Instance.MaxHp = _ssProxy.LevelBoard.playerHp;
        // Integer halves of the screen size, e.g. 1920x1080 gives (960, 540).
        screenCenter = new Vector3(Screen.width / 2, Screen.height / 2);
        mainCamera = ARCameraController.Instance.transform.GetComponent<Camera>();
        _view.ShowPlayerHp(1);
        // ToList gives this mediator its own lists, so removing spent waves leaves the board's
        // collections unchanged.
        spaceShips = _ssProxy.LevelBoard.spaceShips.ToList();
        gains = _ssProxy.LevelBoard.gains.ToList();
        weapons = _ssProxy.LevelBoard.weapons.ToList();
        boss = _ssProxy.LevelBoard.boss;
        machineGun0.AttackValue = _ssProxy.LevelBoard.playerAttackValue;
        machineGun1.AttackValue = _ssProxy.LevelBoard.playerAttackValue;
        _view.ShowSkillProgress(0);
        nowSkill = SkillType.Protect;
        _view.SkillBarBtn.gameObject.SetActive(false);
        GameMgr.Instance.SetGameCoroutine(ShowTips());
        GameMgr.Instance.SetGameCoroutine(SkillAutoChange());
        isGaming = true;
    }

    /// <summary>
    /// The first wave starts 2.5 seconds after loading: 1 second to the warning tip, then 1.5
    /// seconds more.
    /// </summary>
    private IEnumerator ShowTips() {
        yield return new WaitForSeconds(1);
        Facadex.Instance.SendNotification("SHOWTIPS", PlaneFightingTips.ENEMY_COMING);
        yield return new WaitForSeconds(1.5f);
        GeneratePlanes();
        nowType = DirType.Left;
    }

    /// <summary>
    /// Runs every frame for the whole scene. While the skill is full and no shield is up, it
    /// switches the offered skill every 3 seconds and shows the matching icon.
    /// </summary>
    private IEnumerator SkillAutoChange() {
        while (true) {
            if (isEnergyFull && !isSkilling) {
                skillRecord += Time.deltaTime;
                if (skillRecord >= 3) {
                    skillRecord = 0;
                    // Toggles between the two values, e.g. Protect (1) becomes (1+1)%2 = 0, which
                    // is Clear.
                    nowSkill = (SkillType) (((int) nowSkill + 1) % 2);
                    bool isProtect = nowSkill == SkillType.Protect;
                    _view.ShieldProtectImg.gameObject.SetActive(isProtect);
                    _view.ShieldClearImg.gameObject.SetActive(!isProtect);
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Uses whichever skill is shown at that moment, then empties the charge and hides the button
    /// until skillTarget more kills.
    /// </summary>
    private void SkillCast() {
        switch (nowSkill) {
            case SkillType.Protect:
                ShowProtect();
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("SSPROTECTSHELD"));
                break;
            case SkillType.Clear:
                ClearAllEnemies();
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("SSCLEAR"));
                break;
        }

        nowSkillEnemies = 0;
        isEnergyFull = false;
        _view.SkillBarBtn.gameObject.SetActive(false);
        // nowSkillEnemies was just set to 0, so the bar is shown empty.
        _view.ShowSkillProgress(nowSkillEnemies / skillTarget);
    }

    /// <summary>
    /// While the shield is up, the player controller's OnTrigger is off and the skill cannot
    /// switch; the timer callback turns both back.
    /// </summary>
    private void ShowProtect() {
        _view.ProtectShieldImg.gameObject.SetActive(true);
        SpacePlayerController.Instance.OnTrigger = false;
        isSkilling = true;
        _protectTid = Timer.Instance.AddScaleTimer(0, 1, 8, (int id) => {
            _view.ProtectShieldImg.gameObject.SetActive(false);
            SpacePlayerController.Instance.OnTrigger = true;
            isSkilling = false;
        }).Tid;
    }

    private void ClearAllEnemies() {
        int sum = InstanitePlane.Count;
        for (int i = 0; i < sum; i++) {
            if (!InstanitePlane[0])
                continue;
            if (InstanitePlane[0].GetComponent<SpaceShipController>()) {
                InstanitePlane[0].GetComponent<SpaceShipController>().Hp -= 5000f;
            }
            else if (InstanitePlane[0].GetComponent<BossShipController>()) {
                InstanitePlane[0].GetComponent<BossShipController>().Hp -= _ssProxy.LevelBoard.boss.bossHp / 3f;
            }
        }

        // Enemy bullets are removed as part of the clear, each with its timer cancelled.
        foreach (GameObject bullet in InstaniteBullets) {
            if (!bullet)
                continue;
            Timer.Instance.CancelTimer(bullet.GetComponent<SSBullet>().tickId);
            bufferPool.Recycle(bullet);
        }

        InstaniteBullets.Clear();

        // Starts the next wave at once if one remains and no spawn coroutine is running.
        if (spaceShips.Count > 0 && !isInitShip && !isInitShip2) {
            GeneratePlanes();
        }
    }

    /// <summary>
    /// After a result the back button leaves at once; during play it opens a confirm dialog and
    /// disables the trigger until Cancel.
    /// </summary>
    private void BackHall() {
        if (_ssProxy.IsVictory || _ssProxy.IsDefeat || _ssProxy.IsTAS) {
            SceneMgr.Instance.ChangeScene("Hall", null);
            return;
        }
        _crosshair.crosshair = false;
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        _view.ShowBack();
        ExternalConnectionScripts.Instance.canTrigger = false;
    }

    /// <summary>
    /// After a full clear it returns to the hall; otherwise it reloads this battle scene, with
    /// NowLevel already advanced in SHOWTIPS.
    /// </summary>
    private void VictoryGameOver() {
        if (_ssProxy.IsVictory) {
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
            if (_ssProxy.IsTAS) {
                SceneMgr.Instance.ChangeScene("Hall", null);
                _ssProxy.IsTAS = false;
            }
            else {
                SceneMgr.Instance.ChangeScene("Battle_SpaceShooter", null);
                _ssProxy.IsVictory = false;
            }
        }
    }

    /// <summary>
    /// Picks the left or right road at random for the head wave. If the second wave has the same
    /// no, it flies at the same time on the other road; for example, r = 1 sends the first wave
    /// Right and the second (1+1)%2 = 0, Left.
    /// </summary>
    private void GeneratePlanes() {
        if (spaceShips.Count > 0) {
            int r = UnityEngine.Random.Range(0, 2);
            nowType = (DirType) r;
            corInitPlane = GameMgr.Instance.SetGameCoroutine(InitPlane(spaceShips[0], nowType));
            if (spaceShips.Count >= 2 && spaceShips[1].no == spaceShips[0].no)
            {
                nowType = (DirType) ((r + 1) % 2);
                corInitPlane2 = GameMgr.Instance.SetGameCoroutine(InitPlane2(spaceShips[1], nowType));
            }
        }
    }

    /// <summary>
    /// Same spawning as InitPlane but with its own busy flag and coroutine handle, so two paired
    /// waves can spawn together.
    /// </summary>
    private IEnumerator InitPlane2(SpaceShooterProxy.SpaceShip spaceShip, DirType dir)
    {
        isInitShip2 = true;
        for (int i = 0; i < spaceShip.num; i++) {
            CurvySpline cs = null;
            switch (dir) {
                case DirType.Left:
                    cs = spaceShipRoad.GetLeftRoad;
                    break;
                case DirType.Right:
                    cs = spaceShipRoad.GetRightRoad;
                    break;
                case DirType.Middle:
                    cs = spaceShipRoad.GetMiddleRoad;
                    break;
                case DirType.BossDir:
                    cs = spaceShipRoad.GetRightRoad;
                    break;
                default:
                    cs = spaceShipRoad.GetRightRoad;
                    break;
            }

            if (cs == null)
                continue;
            GameObject go = GetPlane(spaceShip.id);
            InstanitePlane.Add(go);
            SpaceShipController ssc = go.GetComponent<SpaceShipController>();
            ssc.attackValue = spaceShip.attackValue;
            ssc.AbsolutePosition = 0;
            ssc.Spline = cs;
            ssc.Speed = spaceShip.ssSpeed;
            ssc.Hp = spaceShip.ssHp;
            ssc.Activate();

            if (i < spaceShip.num - 1) {
                yield return new WaitForSeconds(0.6f);
            }
        }

        if (spaceShips.Count > 0)
            spaceShips.Remove(spaceShip);
        isInitShip2 = false;
    }
    
    /// <summary>
    /// Spawns spaceShip.num ships 0.6 seconds apart, e.g. num 3 gives ships at 0, 0.6 and 1.2
    /// seconds. Each starts at the beginning of its road with the wave's speed, HP and attack. The
    /// wave is dropped from spaceShips only after its last ship is out.
    /// </summary>
    private IEnumerator InitPlane(SpaceShooterProxy.SpaceShip spaceShip, DirType dir) {
        isInitShip = true;
        for (int i = 0; i < spaceShip.num; i++) {
            CurvySpline cs = null;
            switch (dir) {
                case DirType.Left:
                    cs = spaceShipRoad.GetLeftRoad;
                    break;
                case DirType.Right:
                    cs = spaceShipRoad.GetRightRoad;
                    break;
                case DirType.Middle:
                    cs = spaceShipRoad.GetMiddleRoad;
                    break;
                case DirType.BossDir:
                    cs = spaceShipRoad.GetRightRoad;
                    break;
                default:
                    cs = spaceShipRoad.GetRightRoad;
                    break;
            }

            // A missing road skips that ship without waiting, but the wave is still removed at the
            // end.
            if (cs == null)
                continue;
            GameObject go = GetPlane(spaceShip.id);
            InstanitePlane.Add(go);
            SpaceShipController ssc = go.GetComponent<SpaceShipController>();
            ssc.attackValue = spaceShip.attackValue;
            ssc.AbsolutePosition = 0;
            ssc.Spline = cs;
            ssc.Speed = spaceShip.ssSpeed;
            ssc.Hp = spaceShip.ssHp;
            ssc.Activate();

            if (i < spaceShip.num - 1) {
                yield return new WaitForSeconds(0.6f);
            }
        }

        if (spaceShips.Count > 0)
            spaceShips.Remove(spaceShip);
        isInitShip = false;
    }

    /// <summary>
    /// The boss loops along the middle road at speed 15. It is turned by the camera yaw like the
    /// roads, and its HP bar and music are switched on.
    /// </summary>
    private void InitBoss() {
        GameObject go = GetPlane(_ssProxy.LevelBoard.boss.id);
        InstanitePlane.Add(go);
        
        go.transform.Rotate(0, ARCameraController.Instance.transform.eulerAngles.y, 0);
        BossShipController boss = go.GetComponent<BossShipController>();
        boss.Speed = 15;
        boss.attackValue = _ssProxy.LevelBoard.boss.bossAttackValue;
        boss.Clamping = CurvyClamping.Loop;
        boss.Spline = spaceShipRoad.GetMiddleRoad;
        boss.AbsolutePosition = 0;
        boss.Hp = _ssProxy.LevelBoard.boss.bossHp;
        boss.maxHP = _ssProxy.LevelBoard.boss.bossHp;
        boss.Activate();
        _view.BossHpImg.gameObject.SetActive(true);
        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("SPACESHOOTERBOSS_BG"), true);
    }

    private GameObject GetPlane(string id) {
        GameObject go = bufferPool.GetObject(id);
        return go != null ? go : null;
    }

    private GameObject InitProp(string id) {
        GameObject go = bufferPool.GetObject(id);
        return go != null ? go : null;
    }

    /// <summary>
    /// Each step casts a ray through the screen center, up to 2000 units and only against the
    /// EnemyVehicle layer, and records the hit for the guns. While the trigger is held, time builds
    /// up in fireInternal and a volley fires once it passes 0.2; for example, with 0.03 second
    /// steps the seventh step reaches 0.21 and fires.
    /// </summary>
    public override void FixUpdate() {
        base.FixUpdate();
        if (!isGaming)
            return;
        Ray ray = mainCamera.ScreenPointToRay(screenCenter);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 2000, targetMask)) {
            hitPoint = hit.point;
            _crosshair.isAim = true;
            isAim = true;
        }
        else {
            isAim = false;
            _crosshair.isAim = false;
        }

        if (triggerOn) {
            fireInternal += 1f * Time.deltaTime;
            if (fireInternal > 0.2f) {
                fireInternal = 0;
                OnFire();
            }
        }
    }

    /// <summary>
    /// Objects not in the live list are ignored, so a repeated notification neither recycles nor
    /// counts the same plane twice.
    /// </summary>
    public void DestroyPlane(GameObject plane) {
        if (!InstanitePlane.Contains(plane))
            return;
        InstanitePlane.Remove(plane);
        bufferPool.Recycle(plane);

        deathNum++;
        if (isGaming) {
            // A new wave starts only after the last live enemy is gone; with no waves left, the
            // boss is created.
            if (InstanitePlane.Count == 0 && spaceShips.Count > 0 && !isInitShip && !isInitShip2)
            {
                GeneratePlanes();
            }
            else if (InstanitePlane.Count == 0 && spaceShips.Count == 0) {
                InitBoss();
            }

            // Only ordinary ships destroyed with no HP left charge the skill; the boss and ships
            // removed with HP left do not count.
            if (plane.GetComponent<SpaceShipController>() && plane.GetComponent<SpaceShipController>().Hp <= 0) {
                nowSkillEnemies++;
                if (nowSkillEnemies >= skillTarget) {
                    isEnergyFull = true;
                    _view.SkillBarBtn.gameObject.SetActive(true);
                    nowSkillEnemies = skillTarget;
                }

                // The float cast keeps the fraction, e.g. 3 kills give 3/7 ≈ 0.43.
                _view.ShowSkillProgress((float) nowSkillEnemies / skillTarget);
            }
        }
    }

    /// <summary>
    /// Cancels the shield timer and any running spawn coroutines, returns every enemy and bullet to
    /// the pool, and resets the proxy's kill count.
    /// </summary>
    private void DestroyAll() {
        Timer.Instance.CancelTimer(_protectTid);
        GameMgr.Instance.StopGameCoroutine(ShowTips());
        GameMgr.Instance.StopGameCoroutine(SkillAutoChange());
        if (spaceShips.Count > 0) {
            if (corInitPlane != null) {
                GameMgr.Instance.StopGameCoroutine(corInitPlane);
            }

            if (corInitPlane2 != null) {
                GameMgr.Instance.StopGameCoroutine(corInitPlane2);
            }
        }

        foreach (GameObject boat in InstanitePlane) {
            if (!boat)
                continue;
            // The position is reset before the object goes back to the pool.
            boat.transform.localPosition = Vector3.zero;
            bufferPool.Recycle(boat);
        }

        foreach (GameObject bullet in InstaniteBullets) {
            if (!bullet)
                continue;
            Timer.Instance.CancelTimer(bullet.GetComponent<SSBullet>().tickId);
            bufferPool.Recycle(bullet);
        }

        InstaniteBullets.Clear();
        InstanitePlane.Clear();
        _ssProxy.NowKillEnemyNums = 0;
    }

    /// <summary>
    /// Both guns fire at the same point; isAim tells them whether hitPoint comes from this step's
    /// ray hit.
    /// </summary>
    private void OnFire() {
        _view.MuzzleFlash.Play(true);
        machineGun0.Shoot(isAim, hitPoint);
        machineGun1.Shoot(isAim, hitPoint);
    }

    public override void OnRemove() {
        base.OnRemove();
        Transform camera = ARCameraController.Instance.GetFlowARCameraObj();
        // DestroyImmediate lowers childCount at once, which lets this loop end; it removes the
        // guns and anything else parented to the AR camera.
        while (camera.childCount > 0) {
            Object.DestroyImmediate(camera.GetChild(0).gameObject);
        }

        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        Facadex.Instance.RemoveMediator("SPACESHOOTER_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.SPACE_SHOOTER_VIEW);
        DestroyAll();
    }
}
