/*
 * Runs one level of an on-board shooting mode. The constructor reads the current level's board
 * settings from the OB proxy, takes the battery rig and weapon models from the resource pool,
 * spawns tanks, panzers and aircraft with NavMeshAgents, and binds the UI buttons. After that,
 * notifications drive play: TRIGGER_PRESSED fires or reloads the selected weapon, ray hits lower
 * enemy HP, kills go back to the pool and are reported through GETSCORE, and PLAYERGTEHURT lowers
 * the player's HP. Reaching the max score or zero HP ends the round once, and after 0.65 s a
 * trigger press leaves the level. OnRemove returns pooled objects and resets the proxy's weapon
 * state.
 */
using PureMVC.Interfaces;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Mediator for a Battle_OnboardView, which is passed in as obj; the fields below are filled in the
/// constructor and read by every handler.
/// </summary>
public class Battle_OBMediator : Mediatorx
{
    /// <summary>
    /// Comes from an "as" cast, so it is null when obj is not a Battle_OnboardView, and the first
    /// view access in InitOnBoard would then throw.
    /// </summary>
    private Battle_OnboardView view;
    /// <summary>
    /// Set to the pistol value at start and from obProxy.weaponAttackValue on each weapon switch;
    /// DetectShooting takes its damage from per-weapon board fields, not from this field.
    /// </summary>
    public float attackValue;
    private OBProxy obProxy;
    /// <summary>
    /// The current level's settings, fetched once in the constructor; spawn counts, HP, speeds,
    /// damage and scores all come from here.
    /// </summary>
    public OBProxy.Board board;
    private Ticker tick;
    private HallProxy hallProxy;

    /// <summary>
    /// The initial value is replaced in the constructor by hallProxy.gameType.
    /// </summary>
    private GameType selectGameType = GameType.PlaneFighting;
    private AttackWeaponType playerAttackWeaponType;
    /// <summary>
    /// The selected weapon. Its int value indexes weaponsModelArray, weaponAttackEffects,
    /// view.weaponSprites and the proxy's ammo arrays, so the enum values must line up with all of
    /// them.
    /// </summary>
    private AttackWeaponType weaponIndex;

    /// <summary>
    /// Mask for shot rays. In DetectShooting, layer 12 hits are treated as foot soldiers, layer 13
    /// hits as vehicle parts whose parent holds a NavMove, and layer 14 hits as misses. The mask is
    /// 4096 + 8192 + 16384 = 28672.
    /// </summary>
    private LayerMask layer;
    private Ray ray;
    /// <summary>
    /// Shared result written by the missile pre-check in ListenTriggerToAttack and again by
    /// DetectShooting during the same shot.
    /// </summary>
    private RaycastHit hit;
    /// <summary>
    /// Maximum ray length for every shot, set to 1000 in the constructor.
    /// </summary>
    private float distance;

    /// <summary>
    /// Pooled "BATTERY" rig placed under the AR camera UI root; it holds the aiming transform and
    /// weapon models and is pushed back to the pool in OnRemove.
    /// </summary>
    private GameObject sxj;
    /// <summary>
    /// Child "sxj_1" of the rig. Its forward vector is the aim direction for every ray, and its
    /// subtree holds the weapon models, muzzle points and RayEmitter.
    /// </summary>
    private Transform attackTF;
    /// <summary>
    /// Ground enemies spawn at a random child of this terrain transform.
    /// </summary>
    private Transform birthPlace;
    /// <summary>
    /// Aircraft spawn at a random child of this transform.
    /// </summary>
    private Transform planeBirthPlace;
    /// <summary>
    /// Set to the transform the last missile ray hit, and exposed through MissileTargeTransform.
    /// </summary>
    private Transform missileTargeTransform;
    private GameObject terrain;

    public int timerTickID;
    /// <summary>
    /// Splash radius passed to HandleBombDied when a vehicle dies or a mortar lands; set to 5 in
    /// the constructor.
    /// </summary>
    public float explodeRaduis;
    /// <summary>
    /// Every enemy and missile bullet popped by this mediator. Collect methods remove entries on a
    /// kill, and DestroyAll handles the rest on removal.
    /// </summary>
    public List<GameObject> InstaniteObj;

    /// <summary>
    /// The four weapon models under attackTF, in weapon-index order; only the selected one is
    /// active.
    /// </summary>
    private GameObject[] weaponsModelArray;

    /// <summary>
    /// Firing sounds indexed by weaponIndex. ListenTriggerToAttack also plays index 4 for an empty
    /// weapon, so the array needs at least five clips.
    /// </summary>
    private AudioClip[] weaponAttackEffects;
    /// <summary>
    /// Becomes true 0.65 s after the round ends. Until then, TRIGGER_PRESSED after a victory or
    /// defeat is swallowed; after it, a press leaves the level.
    /// </summary>
    private bool isNotOpen;
    /// <summary>
    /// Ensures ShowIsNotOpenStar is started only once, even if both end states are reached.
    /// </summary>
    private bool isNotOpenStar;
    /// <summary>
    /// Stops OnFire from running DetectShooting again while a shot is still being processed.
    /// </summary>
    private bool isFiring;

    /// <summary>
    /// Setup order matters: the proxies must exist before board is read, sxj and attackTF before
    /// the weapon models are looked up, and InitOnBoard runs last because it uses board, view, the
    /// models and both spawn roots.
    /// </summary>
    public Battle_OBMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        view = obj as Battle_OnboardView;
        ExternalConnectionScripts.Instance.canTrigger = true;
        ARCameraController.Instance.SetWebCamActive(false);
        ///obj初始化
        obProxy = Facadex.Instance.RetrieveProxy("OB_PROXY") as OBProxy;
        hallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;

        // Reads the proxy's current-level board once; later changes to NowLevel do not affect this
        // round.
        board = obProxy.GetNowLevelBoards;

        int random = FilesManager.Instance.GetFile<AudioClip[]>("FX_PEOPLETALKING").Length - 1;
        random = Random.Range(0, random);

        FxAudioSystem.Instance.effectAudiovolume = 0.8f;
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip[]>("FX_PEOPLETALKING")[random]);
        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip[]>("BG_ONBOARD"));

        weaponAttackEffects = FilesManager.Instance.GetFile<AudioClip[]>("OB_WEAPONATTACK");

        terrain = SceneMgr.Instance.SceneNow;
        InstaniteObj = new List<GameObject>();
        sxj = ResourceManager.Instance.Pop("BATTERY");
        // Passing false keeps the rig's local position, rotation and scale relative to the UI root
        // instead of keeping its world placement.
        sxj.transform.SetParent(GameMgr.Instance.transform.Find("2DRoot/ARCameraUI/UIRoot"), false);
        attackTF = sxj.transform.Find("sxj_1");

        birthPlace = TransformHelper.GetChild(terrain.transform, "BirthPlace");
        planeBirthPlace = TransformHelper.GetChild(terrain.transform, "BirthPlace_Plane");

        // Model lookup is by child name under attackTF; the order of these four assignments fixes
        // which weapon index shows which model.
        weaponsModelArray = new GameObject[4];
        weaponsModelArray[0] = attackTF.Find("shouqiang").gameObject;
        weaponsModelArray[1] = attackTF.Find("jiqiang").gameObject;
        weaponsModelArray[2] = attackTF.Find("pao").gameObject;
        weaponsModelArray[3] = attackTF.Find("MissileEmitter").gameObject;

        // The proxy comes from the facade rather than being created here, so end-of-round flags
        // left by a previous round are cleared before play.
        obProxy.IsTAS = false;
        obProxy.IsVictory = false;
        obProxy.IsDefeated = false;
        obProxy.EndGameStateHandle = false;

        selectGameType = hallProxy.gameType;

        // The three enemy and scenery layers that shot rays can hit; missile checks use layer 13
        // alone.
        layer = (1 << 12) + (1 << 13) + (1 << 14);
        distance = 1000f;
        explodeRaduis = 5f;
        // Runs only after every field it reads has been set above.
        InitOnBoard();
    }

    /// <summary>
    /// Read and write access to the target of the last missile shot, which DetectShooting sets.
    /// </summary>
    public Transform MissileTargeTransform { get { return missileTargeTransform; } set { missileTargeTransform = value; } }
    #region -- 初始化相关

    /// <summary>
    /// 初始化随身模式
    /// </summary>
    private void InitOnBoard()
    {
        //绑定ui点击事件
        ButtonAddClik();

        //将webcam 禁用
        ARCameraController.Instance.SetWebCamActive(false);

        //将模块模式切换为虚拟射击，并禁用模拟射击
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, false);
        if (!ExternalConnectionScripts.Instance.GetIsOpenTestVirtual())
        {
        }

        // Every round starts on the pistol, whose model is shown and whose damage fills
        // attackValue.
        playerAttackWeaponType = AttackWeaponType.PISTOL;
        attackValue = board.pistolAttckValue;
        weaponIndex = AttackWeaponType.PISTOL;
        weaponsModelArray[(int)weaponIndex].SetActive(true);

        // Victory is declared in HandleNotification when the displayed score reaches this value,
        // so it is computed before any kill can be scored.
        obProxy.MaxScore = obProxy.CalculateMaxScore();
        obProxy.CurrentScore = 0;

        view.GameLevelText = obProxy.NowLevel;
        // The HUD shows the clip count and the reserve count for the selected weapon, both taken
        // from the proxy's per-weapon arrays.
        view.CurrectBulleText = obProxy.CurrentAmmunitionClip[(int)weaponIndex];
        view.TotalBulleText = obProxy.CurrentAmmunitionSum[(int)weaponIndex];
        view.ScoreText.text = 0.ToString();
        view.MaxScoreText.text = obProxy.MaxScore.ToString();

        // PlayerMaxHp stays fixed as the denominator for the HP bar fill in PLAYERGTEHURT.
        obProxy.PlayerHp = board.playerHP;
        obProxy.PlayerMaxHp = obProxy.PlayerHp;

        // Spawns each vehicle type in the count given by the board; a count of zero spawns none of
        // that type.
        InitEnemyObjs(board.maxTankNum, "TANKOBJ");
        InitEnemyObjs(board.maxPanzerNum, "PANZEROBJ");
        InitEnemyObjs(board.maxPlaneNum, "WARCRAFTOBJ");
    }

    /// <summary>
    /// For each requested enemy, pops a pooled object, records it in InstaniteObj, and puts it at
    /// the local origin of a random spawn child. Vehicles get a NavMeshAgent sized for their model
    /// and a NavMove subclass holding HP, damage and score. Integer Random.Range excludes its upper
    /// bound, so any child can be picked, but the spawn root must have at least one child or
    /// GetChild throws.
    /// </summary>
    private void InitEnemyObjs(int enemySum, string objId)
    {
        for (int i = 0; i < enemySum; i++)
        {
            GameObject temp = ResourceManager.Instance.Pop(objId);
            InstaniteObj.Add(temp);

           
            switch (objId)
            {
                case "TANKOBJ":
                    temp.transform.SetParent(birthPlace.GetChild(Random.Range(0, birthPlace.childCount)));
                    temp.transform.localPosition = Vector3.zero;
                    // A fresh agent is added on every spawn; CollectVechileMan destroys both the
                    // agent and the NavMove before pooling, so a re-popped object never carries
                    // two.
                    NavMeshAgent tank = temp.AddComponent<NavMeshAgent>();
						tank.radius = 2.01f;
						tank.height = 1.58f;
						tank.baseOffset = 0.54f;
                    tank.speed = board.tankSpeed;
                    tank.stoppingDistance = 7f;
                    // Limits the agent to nav area index 0.
                    tank.areaMask = (1 << 0);
                    NavMove tankmove = temp.AddComponent<TankNavMove>();
                    tankmove.MyHP = board.tankHP;
                    tankmove.MyOriginHP = tankmove.MyHP;
                    tankmove.MyAttackValue = board.tank_AttackValue;
                    tankmove.MyScore = board.tankScore;
                    break;
                case "PANZEROBJ":
                    temp.transform.SetParent(birthPlace.GetChild(Random.Range(0, birthPlace.childCount)));
                    temp.transform.localPosition = Vector3.zero;
                    NavMeshAgent panzer = temp.AddComponent<NavMeshAgent>();
						panzer.radius = 2.16f;
						panzer.height = 2.18f;
						panzer.baseOffset = 0.79f;
                    panzer.speed = board.panzerSpeed;
                    panzer.stoppingDistance = 7f;
                    panzer.areaMask = (1 << 0);

                    NavMove panzermove = temp.AddComponent<PanzerNavMove>();
                    panzermove.MyHP = board.panzerHP;
                    panzermove.MyOriginHP = panzermove.MyHP;
                    // Panzers deal no direct damage; their threat is the soldiers they drop
                    // through CREATENEMYMAN.
                    panzermove.MyAttackValue = 0;
                    // The score includes every soldier the panzer will drop. Example: panzerScore
                    // 100, panzerStopCount 2, panzer_LayDownEnemyAmount 3 and enemyManScore 10
                    // give 100 + 2*3*10 = 160. Each soldier spawned later subtracts 10, so after
                    // both drops the panzer is worth 100 and the six soldiers carry the other 60.
                    panzermove.MyScore = board.panzerScore + board.panzerStopCount * board.panzer_LayDownEnemyAmount * board.enemyManScore;
                    // The number of stops passed to the panzer's mover, the same count used in the
                    // score above.
                    panzermove.moveAreaNum = board.panzerStopCount;
                    break;
                case "WARCRAFTOBJ":
                    temp.transform.SetParent(planeBirthPlace.GetChild(Random.Range(0, planeBirthPlace.childCount)));
                    temp.transform.localPosition = Vector3.zero;

                    NavMeshAgent plane = temp.AddComponent<NavMeshAgent>();
						plane.radius = 2.23f;
						plane.height = 1.52f;
						plane.baseOffset = 0.61f;
                    plane.speed = board.planeSpeed;
                    plane.stoppingDistance = 5f;
                    NavMove planemove = temp.AddComponent<PlaneNavMove>();
                    planemove.MyHP = board.planeHP;
                    planemove.MyOriginHP = planemove.MyHP;
                    planemove.MyAttackValue = board.plane_AttckeValue;
                    planemove.MyScore = board.warcraftScore;
                    break;
                // In this overload a soldier only gets a controller with default stats; soldiers
                // spawned through CREATENEMYMAN use the overload below.
                case "ENEMYMAN":
                    temp.AddComponent<EnemyMoveControler>();
                    break;
            }
        }
    }

    /// <summary>
    /// Same spawning as above, plus soldiers placed at creaPosTransform. CREATENEMYMAN calls this
    /// with the transform of the panzer that is dropping them.
    /// </summary>
    private void InitEnemyObjs(int enemySum, string objId, Transform creaPosTransform)
    {
        for (int i = 0; i < enemySum; i++)
        {
            GameObject temp = ResourceManager.Instance.Pop(objId);
            InstaniteObj.Add(temp);
            switch (objId)
            {
                case "TANKOBJ":
                    temp.transform.SetParent(birthPlace.GetChild(Random.Range(0, birthPlace.childCount)));
                    temp.transform.localPosition = Vector3.zero;
                    NavMeshAgent tank = temp.AddComponent<NavMeshAgent>();
						tank.radius = 2.01f;
						tank.height = 1.58f;
						tank.baseOffset = 0.54f;
                    tank.speed = board.panzerSpeed;
                    tank.stoppingDistance = 7f;
                    tank.areaMask = (1 << 0);
                    NavMove tankmove = temp.AddComponent<TankNavMove>();
                    tankmove.MyHP = board.tankHP;
                    tankmove.MyOriginHP = tankmove.MyHP;
                    tankmove.MyAttackValue = board.tank_AttackValue;
                    tankmove.MyScore = board.tankScore;
                    break;
                case "PANZEROBJ":
                    temp.transform.SetParent(birthPlace.GetChild(Random.Range(0, birthPlace.childCount)));
                    temp.transform.localPosition = Vector3.zero;
                    NavMeshAgent panzer = temp.AddComponent<NavMeshAgent>();
						panzer.radius = 2.16f;
						panzer.height = 2.18f;
						panzer.baseOffset = 0.79f;
                    panzer.speed = board.tankSpeed;
                    panzer.stoppingDistance = 7f;
                    panzer.areaMask = (1 << 0);

                    NavMove panzermove = temp.AddComponent<PanzerNavMove>();
                    panzermove.MyHP = board.panzerHP;
                    panzermove.MyOriginHP = panzermove.MyHP;
                    panzermove.MyAttackValue = 0;
                    panzermove.MyScore = board.panzerScore + board.panzerStopCount * board.panzer_LayDownEnemyAmount * board.enemyManScore;
                    panzermove.moveAreaNum = board.panzerStopCount;
                    break;
                case "WARCRAFTOBJ":
                    temp.transform.SetParent(planeBirthPlace.GetChild(Random.Range(0, planeBirthPlace.childCount)));
                    temp.transform.localPosition = Vector3.zero;

                    NavMeshAgent plane = temp.AddComponent<NavMeshAgent>();
						plane.radius = 2.23f;
						plane.height = 1.52f;
						plane.baseOffset = 0.61f;
                    plane.speed = board.planeSpeed;
					plane.stoppingDistance = 5f;
					plane.areaMask = (1 << 0);
                    NavMove planemove = temp.AddComponent<PlaneNavMove>();
                    planemove.MyHP = board.planeHP;
                    planemove.MyOriginHP = planemove.MyHP;
                    planemove.MyAttackValue = board.plane_AttckeValue;
                    planemove.MyScore = board.warcraftScore;
                    break;
                case "ENEMYMAN":
                    // Moves this soldier's share of score off the carrying vehicle, so the total
                    // score stays constant (see the panzer example above). creaPosTransform must
                    // carry a NavMove or this throws.
                    creaPosTransform.GetComponent<NavMove>().MyScore -= board.enemyManScore;

                    // Soldiers are not parented to a spawn point; they are placed in world space
                    // where the vehicle stands.
                    temp.transform.position = creaPosTransform.position;
                    EnemyMoveControler move = temp.AddComponent<EnemyMoveControler>();
                    move.MyHP = board.enemyHp;
                    move.MyOriginHP = move.MyHP;
                    move.MyAttackValue = board.enemy_AttackValue;
                    move.MyScore = board.enemyManScore;
                    move.EnemyAdvanceSpeed = board.enemySpeed;
                    move.EnemyTurnAroundAngel = board.enemyrotateAngle;
                    move.EnemyThrowGrenadeAttackValue = board.enemy_GrenadeAttackValue;
                    break;
            }
        }
    }

    #endregion

    private void RegisterModel()
    {
        Debug.Log("请注册3DMediator");
    }

    /// <summary>
    /// 监听的回调
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        // These names must match the sent notification strings exactly; HandleNotification
        // switches on the same set.
        IList<string> InstanceI = new List<string>();
        InstanceI.Add("TRIGGER_PRESSED");
        InstanceI.Add("SHOWENEMYPLANE_HP");
        InstanceI.Add("CREATENEMYMAN");
        InstanceI.Add("RESOURCEMANAGERPUSHOBJ");
        InstanceI.Add("PLAYERGTEHURT");
        InstanceI.Add("GETSCORE");
        InstanceI.Add("CHANGE_WEAPON");

        return InstanceI;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "TRIGGER_PRESSED":
                // Once the round has ended, trigger presses no longer fire. They do nothing until
                // isNotOpen is set, then either go to the next level or return to the hall.
                if (obProxy.IsVictory)
                {
                    if (isNotOpen)
                        VictoryGameOver();
                    return;
                }
                else if (obProxy.IsDefeated)
                {
                    if (isNotOpen)
                        SceneMgr.Instance.ChangeScene("Hall");
                    return;
                }
                ListenTriggerToAttack();
                break;
            case "SHOWENEMYPLANE_HP":
                // An unboxing cast, so the body must be a boxed float or an InvalidCastException
                // is thrown; DetectShooting sends MyHP / MyOriginHP here.
                float slider = (float)notification.Body;
                view.ShowEnemyHp(slider);
                break;
            case "CREATENEMYMAN":
                Transform creaPos = (Transform)notification.Body;
                // Drops the board's number of soldiers at the vehicle's position.
                InitEnemyObjs(board.panzer_LayDownEnemyAmount, "ENEMYMAN", creaPos);
                break;
            case "RESOURCEMANAGERPUSHOBJ":
                GameObject enemy = notification.Body as GameObject;
                ResourceManager.Instance.Push(enemy);
                break;
            case "PLAYERGTEHURT":
                // Hits are ignored only once HP has gone below zero; HP of exactly 0 still takes
                // damage.
                if (obProxy.PlayerHp < 0) return;
                float isEnemyAttackValue = (float)notification.Body;
                obProxy.PlayerHp -= isEnemyAttackValue;
                float surPlayerHp = 0;
                // With min 0 and max equal to the value, the clamp returns the value when it is
                // not negative and 0 otherwise. Example: max HP 100, HP 10, a hit of 25 makes HP
                // -15, the bar fill 0 and triggers defeat.
                surPlayerHp = Mathf.Clamp(obProxy.PlayerHp, 0, obProxy.PlayerHp);
                view.PlayerHpImage.fillAmount = surPlayerHp / obProxy.PlayerMaxHp;
                if (surPlayerHp == 0)
                {
                    PredicateGameVictoryOrDefeated(OnBoardGameState.Defeated);
                }
                break;
            case "GETSCORE":
                // Scores arriving after the total has passed MaxScore are dropped.
                if (obProxy.CurrentScore > obProxy.MaxScore)
                    return;
                int score = (int)notification.Body;
                obProxy.CurrentScore = obProxy.CurrentScore + score;

                // With the value itself as min, this only caps at MaxScore. Example: max 500,
                // stored 480 + 40 = 520 shows 500 and triggers victory, while CurrentScore keeps
                // 520.
                int surCurrentScore = Mathf.Clamp(obProxy.CurrentScore, obProxy.CurrentScore, obProxy.MaxScore);
                view.ScoreText.text = surCurrentScore.ToString();
                view.MaxScoreText.text = obProxy.MaxScore.ToString();
                if (surCurrentScore == obProxy.MaxScore)
                {
                    PredicateGameVictoryOrDefeated(OnBoardGameState.Victory);
                }
                break;
            case "CHANGE_WEAPON":
                ChangeGunType();
                break;
        }
    }

    /// <summary>
    /// Waits 0.65 s of scaled time after the result appears, then lets trigger presses leave the
    /// level.
    /// </summary>
    private IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }
    /// <summary>
    /// One trigger press either fires one round or, with an empty clip, only reloads; the next
    /// press then fires. With the missile selected and no layer 13 target in front of attackTF, the
    /// press does nothing, so no ammo is spent and no reload happens.
    /// </summary>
    private void ListenTriggerToAttack()
    {
        if (weaponIndex == AttackWeaponType.MISSILE)
        {
            LayerMask missileTargeLayermask = 1 << 13;
            if (!Physics.Raycast(attackTF.position, attackTF.forward, out hit, distance, missileTargeLayermask))
            {
                return;
            }
        }

        //当前子弹有子弹  
        if (obProxy.CurrentAmmunitionClip[(int)weaponIndex] >= 1)
        {
            obProxy.CurrentAmmunitionClip[(int)weaponIndex]--;
            view.CurrectBulleText = obProxy.CurrentAmmunitionClip[(int)weaponIndex];
            OnFire();
        }
        else   //无子弹
        {
            // No clip and no reserve: plays the empty sound (clip index 4) and does nothing else.
            if (obProxy.CurrentAmmunitionSum[(int)weaponIndex] == 0)
            {
                FxAudioSystem.Instance.PlayAudio(weaponAttackEffects[4]);
                Debug.Log("该武器已经用完所有的子弹");
                return;
            }
            //实际子弹数小于默认最大子弹数量
            if (obProxy.CurrentAmmunitionSum[(int)weaponIndex] < obProxy.AcquiescentAmmunitionClip[(int)weaponIndex])
            {
                obProxy.CurrentAmmunitionClip[(int)weaponIndex] = obProxy.CurrentAmmunitionSum[(int)weaponIndex];
                obProxy.CurrentAmmunitionSum[(int)weaponIndex] = 0;
                view.CurrectBulleText = obProxy.CurrentAmmunitionClip[(int)weaponIndex];
                view.TotalBulleText = obProxy.CurrentAmmunitionSum[(int)weaponIndex];
                ChangeClipEffect();
            }
            else      //大于默认最大子弹
            {
                // Full reload. Example: default clip 10, reserve 25 gives clip 10 and reserve 15.
                obProxy.CurrentAmmunitionClip[(int)weaponIndex] = obProxy.AcquiescentAmmunitionClip[(int)weaponIndex];
                obProxy.CurrentAmmunitionSum[(int)weaponIndex] -= obProxy.AcquiescentAmmunitionClip[(int)weaponIndex];
                view.CurrectBulleText = obProxy.CurrentAmmunitionClip[(int)weaponIndex];
                view.TotalBulleText = obProxy.CurrentAmmunitionSum[(int)weaponIndex];
                ChangeClipEffect();
            }
        }
    }

    private static readonly object m_staticVicDefLock = new object();
    /// <summary>
    /// Ends the round only once: EndGameStateHandle is checked under the lock and set at the end of
    /// each branch, so a later defeat cannot overwrite a victory or the reverse.
    /// </summary>
    private void PredicateGameVictoryOrDefeated(OnBoardGameState gameState)
    {
        lock (m_staticVicDefLock)
        {
            if (obProxy.EndGameStateHandle) return;
            switch (gameState)
            {
                case OnBoardGameState.Victory:
                    obProxy.IsVictory = true;
                    // Overwrites HistoryMaxScore with this round's score before the score is reset
                    // to 0.
                    obProxy.HistoryMaxScore = obProxy.CurrentScore;
                    view.TipsVictoryNowkillEnemyNumValue = obProxy.CurrentScore;
                    obProxy.CurrentScore = 0;
                    // The level advances until it reaches 6; clearing level 6 sets IsTAS instead,
                    // which makes VictoryGameOver return to the hall.
                    if (obProxy.NowLevel < 6)
                        obProxy.NowLevel++;
                    else obProxy.IsTAS = true;
                    // Unlocks the new level for this game type only when it is higher than the
                    // saved maximum, then records and saves it.
                    if (obProxy.NowLevel > hallProxy.GameMaxAllowableLevel[hallProxy.gameType])
                    {
                        hallProxy.GameMaxAllowableLevel[hallProxy.gameType] = obProxy.NowLevel;
                        hallProxy.RecordPlayerPrefs(hallProxy.gameType);
                        hallProxy.SavePlayerPrefs("QIANG_TAN_DENG_LU_LEVEL");
                    }
                    view.ShowTips(OBTips.VICTORY);
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("OB_VIRTORY"));
                    obProxy.EndGameStateHandle = true;
                    break;
                // Defeat does not change the level, so replaying from the hall repeats the same
                // board.
                case OnBoardGameState.Defeated:
                    view.TipsVictoryNowkillEnemyNumValue = obProxy.CurrentScore;
                    obProxy.IsDefeated = true;
                    view.ShowTips(OBTips.DEFRATED);
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("OB_DEFEATED"));
                    obProxy.CurrentScore = 0;
                    obProxy.EndGameStateHandle = true;
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }
                    break;
            }
        }
    }

    #region -- 按钮绑定
    /// <summary>
    /// Wires the HUD buttons. The confirm, defeat and victory buttons leave the scene; the back and
    /// cancel buttons toggle trigger input.
    /// </summary>
    private void ButtonAddClik()
    {
        //武器切换
        view.ChangeGunButton.onClick.AddListener(ChangeGunType);
        //返回主菜单
        view.BackHallButton.onClick.AddListener(BackHall);
        //确认退出
        view.ConfirmBtn.onClick.AddListener(BackConfirm);
        //撤销退出
        view.CancelBtn.onClick.AddListener(BackCancel);
        //是的
        view.DefBtn.onClick.AddListener(()=> {
            SceneMgr.Instance.ChangeScene("Hall");
        });
        //胜利返回
        view.VicBtn.onClick.AddListener(VictoryGameOver);

        // These assignments replace any earlier onDown and onUp handlers on the shoot button
        // instead of adding to them.
        EventTriggerListener.Get(view.ShootButton.gameObject).onDown = OnTriggerPressedDown;
        EventTriggerListener.Get(view.ShootButton.gameObject).onUp = OnTriggerPressedUp;
    }

    /// <summary>
    /// Forwards the on-screen shoot button press to ExternalConnectionScripts.
    /// </summary>
    public void OnTriggerPressedDown()
    {
        Debug.Log("OnTriggerPressedDown");
        ExternalConnectionScripts.Instance.OnTriggerPressedDown();
    }

    public void OnTriggerPressedUp()
    {
        Debug.Log("OnTriggerPressedUp");
        ExternalConnectionScripts.Instance.OnTriggerPressedUp();
    }

    private void BackConfirm()
    {
        SceneMgr.Instance.ChangeScene("Hall");
    }
    /// <summary>
    /// Closes the exit prompt. Trigger input is enabled again only if the round has not ended, so a
    /// finished round stays unable to fire.
    /// </summary>
    private void BackCancel()
    {
        view.Hideback();
        if (obProxy.IsDefeated || obProxy.IsVictory) return;
        ExternalConnectionScripts.Instance.canTrigger = true;
    }

    /// <summary>
    /// Sends TRIGGER_PRESSED, which HandleNotification treats as one shot or reload.
    /// </summary>
    private void GoToAttack()
    {

        Facadex.Instance.SendNotification("TRIGGER_PRESSED");
    }

    /// <summary>
    /// 切换武器
    /// </summary>
    private void ChangeGunType()
    {
        weaponsModelArray[(int)weaponIndex].SetActive(false);
        weaponIndex = (AttackWeaponType)(((int)weaponIndex + 1) % view.weaponSprites.Length);
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("OB_CHANGEWEAPON"));

        weaponsModelArray[(int)weaponIndex].SetActive(true);
        view.WeaponImage.overrideSprite = view.weaponSprites[(int)weaponIndex];
        view.WeaponImage.SetNativeSize();

        attackValue = obProxy.weaponAttackValue[(int)weaponIndex];
        view.CurrectBulleText = obProxy.CurrentAmmunitionClip[(int)weaponIndex];
        view.TotalBulleText = obProxy.CurrentAmmunitionSum[(int)weaponIndex];
    }

    /// <summary>
    /// After a victory this leaves at once. Otherwise it shows the exit prompt and blocks trigger
    /// input until Confirm or Cancel.
    /// </summary>
    private void BackHall()
    {
        if (obProxy.IsVictory)
        {
            SceneMgr.Instance.ChangeScene("Hall");
            return;
        }
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        view.ShowBack();

        ExternalConnectionScripts.Instance.canTrigger = false;
    }

    /// <summary>
    /// The level was already advanced in PredicateGameVictoryOrDefeated, so reloading BATTLE_OB
    /// starts the next level unless the last level has been cleared.
    /// </summary>
    private void VictoryGameOver()
    {
        if (obProxy.IsTAS)
        {
            Debug.Log("返回大厅");
            SceneMgr.Instance.ChangeScene("Hall");

        }
        else
        {
            Debug.Log("下一关");
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_STARTGAMEBTN"));
            SceneMgr.Instance.ChangeScene("BATTLE_OB");
        }
    }
    private void GameOver()
    {
        SceneMgr.Instance.ChangeScene("Hall");

    }
    #endregion

    protected static readonly object m_staticSyncRoot = new object();
    /// <summary>
    /// Plays the firing sound for the current weapon after DetectShooting has resolved the hit.
    /// </summary>
    public void OnFire()
    {
        if (isFiring == false)
        {
            lock (m_staticSyncRoot)
            {
                isFiring = true;
                DetectShooting(attackTF);
                FxAudioSystem.Instance.PlayAudio(weaponAttackEffects[(int)weaponIndex]);
                isFiring = false;
            }
        }
    }
    //检测射击
    public void DetectShooting(Transform attackTF)
    {
        Transform rayTF = attackTF.Find("RayEmitter");

        switch (weaponIndex)
        {
            case AttackWeaponType.PISTOL:
                Transform MuzzlePos = TransformHelper.GetChild(attackTF, "PistolMuzzlePos");
                FxAudioSystem.Instance.PlayBoomEffect("PISTOLEMITTER", MuzzlePos);
                if (Physics.Raycast(rayTF.position, attackTF.forward, out hit, distance, layer))
                {
                    if (hit.transform.gameObject.layer == 13)
                    {
                        GameObject enemy = hit.transform.gameObject;
                        FxAudioSystem.Instance.PlayBoomEffect("PISTOLIMPACT", hit.point);
                        // The hit collider belongs to a child of the vehicle; its parent holds the
                        // NavMove and is the object that gets pooled.
                        NavMove move = enemy.transform.parent.GetComponent<NavMove>();
                        move.MyHP -= board.pistolAttckValue;
                        // The clamp keeps HP at 0 or above before the remaining fraction is sent
                        // to the HP bar.
                        move.MyHP = Mathf.Clamp(move.MyHP, 0, move.MyHP);
                        Facadex.Instance.SendNotification("SHOWENEMYPLANE_HP", move.MyHP / move.MyOriginHP);
                        if (move.MyHP <= 0)
                        {
                            FxAudioSystem.Instance.PlayBoomEffect("HEAVYIMPACT", hit.point);
                            // A destroyed vehicle deals mortar damage to every soldier within
                            // explodeRaduis of the hit point.
                            HandleBombDied(hit.point, explodeRaduis, board.mortarAttackValue);
                            CollectVechileMan(enemy.transform.parent.gameObject);
                        }
                    }
                    else if (hit.transform.gameObject.layer == 12)
                    {
                        FxAudioSystem.Instance.PlayBoomEffect("PISTOLIMPACT", hit.point);
                        EnemyMoveControler enemyMove = hit.transform.GetComponent<EnemyMoveControler>();
                        enemyMove.MyHP -= board.pistolAttckValue;
                        enemyMove.MyHP = Mathf.Clamp(enemyMove.MyHP, 0, enemyMove.MyHP);
                        Facadex.Instance.SendNotification("SHOWENEMYPLANE_HP", enemyMove.MyHP / enemyMove.MyOriginHP);

                        if (enemyMove.MyHP <= 0 && hit.transform.gameObject.activeInHierarchy)
                        {
                            // isKilled stops a soldier already dying from another shot or blast
                            // from starting its death and collection again.
                            if (!enemyMove.isKilled)
                            {
                                enemyMove.isKilled = true;
                                enemyMove.isStopIenumberator_DoAttackPlayer = true;
                                enemyMove.isStopIenumberator_DoEnemyMove = true;
                                enemyMove.EnemyInShootedDied(hit.transform);
                                GameObject collectGameobj = hit.transform.gameObject;
                                // The soldier is collected, scored and pooled 0.8 s later, which
                                // leaves time for its death to play.
                                Timer.Instance.AddScaleTimer(0, 1, 0.8f, (id) =>
                                {
                                    CollectEnemyMan(collectGameobj);
                                });
                            }
                        }
                    }
                    else if (hit.transform.gameObject.layer == 14)
                    {
                        FxAudioSystem.Instance.PlayBoomEffect("LIGHTWEAPHONMISSING", hit.point);
                    }

                }
                break;
            case AttackWeaponType.EMMAGEE:
                Transform emmageeMuzzle = TransformHelper.GetChild(attackTF, "MachineGunMuzzlePos");
				FxAudioSystem.Instance.PlayBoomEffect("MACHINEGUNEMITTER", emmageeMuzzle);
                if (Physics.Raycast(rayTF.position, attackTF.forward, out hit, distance, layer))
                {
                    if (hit.transform.gameObject.layer == 13)
                    {
                        FxAudioSystem.Instance.PlayBoomEffect("MACHINEGUNIMPACT", hit.point);
                        NavMove move = hit.transform.parent.GetComponent<NavMove>();
                        GameObject enemy = hit.transform.gameObject;
                        move.MyHP -= board.emmageeAttackValue;
                        move.MyHP = Mathf.Clamp(move.MyHP, 0, move.MyHP);
                        Facadex.Instance.SendNotification("SHOWENEMYPLANE_HP", move.MyHP / move.MyOriginHP);

                        if (move.MyHP <= 0)
                        {
                            FxAudioSystem.Instance.PlayBoomEffect("HEAVYIMPACT", hit.point);

                            HandleBombDied(hit.point, explodeRaduis, board.mortarAttackValue);
                            CollectVechileMan(enemy.transform.parent.gameObject);
                        }
                    }
                    else if (hit.transform.gameObject.layer == 12)
                    {
                        FxAudioSystem.Instance.PlayBoomEffect("MACHINEGUNIMPACT", hit.point);

                        EnemyMoveControler enemyMove = hit.transform.GetComponent<EnemyMoveControler>();
                        enemyMove.MyHP -= board.emmageeAttackValue;
                        enemyMove.MyHP = Mathf.Clamp(enemyMove.MyHP, 0, enemyMove.MyHP);
                        Facadex.Instance.SendNotification("SHOWENEMYPLANE_HP", enemyMove.MyHP / enemyMove.MyOriginHP);
                        lock (enemyMove)
                        {
                            if (enemyMove.MyHP <= 0 && hit.transform.gameObject.activeInHierarchy)
                            {
                                if (!enemyMove.isKilled)
                                {
                                    enemyMove.isKilled = true;
                                    enemyMove.isStopIenumberator_DoAttackPlayer = true;
                                    enemyMove.isStopIenumberator_DoEnemyMove = true;
                                    enemyMove.EnemyInShootedDied(hit.transform);
                                    GameObject collectGameobj = hit.transform.gameObject;
                                    Timer.Instance.AddScaleTimer(0, 1, 0.8f, (id) =>
                                    {
                                        CollectEnemyMan(collectGameobj);
                                    });
                                }
                            }
                        }
                    }
                    else if (hit.transform.gameObject.layer == 14)
                    {
                        FxAudioSystem.Instance.PlayBoomEffect("HEAVYWEAPHONMISSING", hit.point);
                    }

                }

                break;
            case AttackWeaponType.MORTAR:
                Transform mortarMuzzle = TransformHelper.GetChild(attackTF, "Heavy_ArtilleryMuzzle_Pos");       
                FxAudioSystem.Instance.PlayBoomEffect("MORTAREMITTER", mortarMuzzle);
                if (Physics.Raycast(rayTF.position, attackTF.forward, out hit, distance, layer))
                {
                    Debug.DrawLine(ray.origin, hit.point);
                    // A mortar hit on a vehicle that survives plays a different impact effect from
                    // a kill.
                    if (hit.transform.gameObject.layer == 13)
                    {
                        NavMove move = hit.transform.parent.GetComponent<NavMove>();
                        move.MyHP -= board.mortarAttackValue;
                        move.MyHP = Mathf.Clamp(move.MyHP, 0, move.MyHP);
                        Facadex.Instance.SendNotification("SHOWENEMYPLANE_HP", move.MyHP / move.MyOriginHP);
                        GameObject enemy = hit.transform.gameObject;
                        if (move.MyHP <= 0)
                        {
                            FxAudioSystem.Instance.PlayBoomEffect("HEAVYIMPACT", hit.point);
                            HandleBombDied(hit.point, explodeRaduis, board.mortarAttackValue);
                            CollectVechileMan(enemy.transform.parent.gameObject);
                        }
                        else
                        {
                            FxAudioSystem.Instance.PlayBoomEffect("HEAVYIMPACT_NOT_DESTORY", hit.point);
                        }
                    }
                    else if (hit.transform.gameObject.layer == 12)
                    {
                        FxAudioSystem.Instance.PlayBoomEffect("MACHINEGUNIMPACT", hit.point);
                        // A mortar hit on a soldier does no direct damage; the soldier is hurt
                        // only by the splash, which reaches it when it lies within the radius of
                        // the hit point.
                        HandleBombDied(hit.point, explodeRaduis, board.mortarAttackValue);
                    }
                    else if (hit.transform.gameObject.layer == 14)
                    {
                        FxAudioSystem.Instance.PlayBoomEffect("HEAVYWEAPHONMISSING", hit.point);
                        HandleBombDied(hit.point, explodeRaduis, board.mortarAttackValue);
                    }
                }
                break;
            // The missile deals no damage here. It records the target and spawns a pooled bullet
            // at the emitter, and the bullet is tracked in InstaniteObj.
            case AttackWeaponType.MISSILE:
                LayerMask missileTargeLayermask = 1 << 13;
                if (Physics.Raycast(rayTF.position, attackTF.forward, out hit, distance, missileTargeLayermask))
                {
                    missileTargeTransform = hit.transform;
                    GameObject tempbom = ResourceManager.Instance.Pop("MISSILE_BULLET");
                    Transform trueAttackTF = TransformHelper.GetChild(attackTF, "MissileEmitter");

                    tempbom.transform.SetParent(trueAttackTF);
                    tempbom.transform.localPosition = Vector3.zero;
                    InstaniteObj.Add(tempbom);

                }
                break;
        }
    }



    /// <summary>
    /// 处理爆炸导致的误杀（重型武器）
    /// </summary>
    public void HandleBombDied(Vector3 hitPoint, float bombRadius, float attackValue)
    {
        LayerMask enemymanlayer = 1 << 12;
        Collider[] colliders = Physics.OverlapSphere(hitPoint, bombRadius, enemymanlayer);
        for (int i = 0; i < colliders.Length; i++)
        {
            GameObject tempt = colliders[i].gameObject;
            EnemyMoveControler move = tempt.gameObject.GetComponent<EnemyMoveControler>();
            move.MyHP -= attackValue;

            lock (move)
            {
                if (move.MyHP <= 0 && tempt.gameObject.activeInHierarchy)
                {

                    if (!move.isKilled)
                    {
                        move.isKilled = true;
                        move.isStopIenumberator_DoAttackPlayer = true;
                        move.isStopIenumberator_DoEnemyMove = true;
                        move.EnemyInBoomDied(tempt.transform);
                        Timer.Instance.AddScaleTimer(0, 1, 1f, (id) =>
                        {
                            CollectEnemyMan(tempt);
                        });
                    }
                }
            }
		}

    }

    /// <summary>
    /// 销毁杀死的敌人
    /// </summary>
    /// <param name="killEnemy"></param>
    public void CollectEnemyMan(GameObject killEnemy)
    {
        if (killEnemy.tag != "Enemy") return;
        EnemyMoveControler controler = killEnemy.GetComponent<EnemyMoveControler>();
        if (controler != null)
        {
            Facadex.Instance.SendNotification("GETSCORE", controler.MyScore);
            GameObject.DestroyImmediate(controler);
        }

        InstaniteObj.Remove(killEnemy);
        ResourceManager.Instance.Push(killEnemy);
    }

    /// <summary>
    /// The parent vehicle object must carry a NavMove. Its score is sent and the device vibrates.
    /// Destroy of the mover and agent takes effect at the end of the frame, while the object is
    /// pushed back to the pool now.
    /// </summary>
    public void CollectVechileMan(GameObject killEnemy)
    {
        NavMove Onboard3DMove = killEnemy.GetComponent<NavMove>();
        Facadex.Instance.SendNotification("GETSCORE", Onboard3DMove.MyScore);
        FxAudioSystem.Instance.Vibrate();
        GameObject.Destroy(Onboard3DMove);
        NavMeshAgent agent = killEnemy.GetComponent<NavMeshAgent>();
        GameObject.Destroy(agent);
        InstaniteObj.Remove(killEnemy.transform.gameObject);

        ResourceManager.Instance.Push(killEnemy.transform.gameObject);
    }


    /// <summary>
    /// 隐藏武器模型
    /// </summary>
    void HideAllWeapons()
    {
        for (int i = 0; i < weaponsModelArray.Length; i++)
        {
            weaponsModelArray[i].SetActive(false);
        }
    }

    /// <summary>
    /// 清空已初始化的物体（敌人）
    /// </summary>
    private void DestroyAll()
    {
        int maxInstanceNum = InstaniteObj.Count;

        for (int i = 0; i < maxInstanceNum; i++)
        {

            if (!InstaniteObj[i])
                continue;

            switch (InstaniteObj[i].layer)
            {
                case 12://小怪
                    EnemyMoveControler enemyMove = InstaniteObj[i].GetComponent<EnemyMoveControler>();
                    GameObject.DestroyImmediate(enemyMove);
                    Debug.Log("回收的： " + InstaniteObj[i].transform.gameObject.name);
                    ResourceManager.Instance.Push(InstaniteObj[i]);
                    break;
                case 16://车辆
                    NavMove move = InstaniteObj[i].GetComponent<NavMove>();
                    GameObject.DestroyImmediate(move);
                    NavMeshAgent agent = InstaniteObj[i].GetComponent<NavMeshAgent>();
                    GameObject.DestroyImmediate(agent);
                    GameObject.Destroy(InstaniteObj[i].transform.gameObject);
                    break;
            }

        }

        InstaniteObj.Clear();
    }

    /// <summary>
    /// 换弹音效
    /// </summary>
    private void ChangeClipEffect()
    {
        switch ((int)weaponIndex)
        {
            case (int)AttackWeaponType.PISTOL:
            case (int)AttackWeaponType.EMMAGEE:
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("OB_LIGHTWEAPONCHANGECLIP"));
                break;
            case (int)AttackWeaponType.MORTAR:
            case (int)AttackWeaponType.MISSILE:
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("OB_HEAVYWEAPONCHANGECLIP"));
                break;
        }
    }

    /// <summary>
    /// Adds nothing to the base per-frame update.
    /// </summary>
    public override void Update()
    {
        base.Update();
    }

    #region -- 注销
    /// <summary>
    /// Runs when the mediator is removed. Proxy ammo is reset and the enemies are cleared before
    /// the score is zeroed. Weapons are hidden before the rig is pushed back to the pool, and the
    /// on-board UI is destroyed last.
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();

        obProxy.InitWeapon();
        DestroyAll();
        obProxy.CurrentScore = 0;
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        HideAllWeapons();

        ResourceManager.Instance.Push(sxj);

        UIManager.Instance.DestroyUI(UIViewID.ONBOARD_VIEW);
    }
    #endregion

}
