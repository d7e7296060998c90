/*
 * Runs one level of an AR fruit-shooting game: it launches pooled fruit and bombs from three spawn
 * points round by round, throws pooled stars when the trigger is pressed, and turns hit
 * notifications into score, round changes and result screens. The constructor prepares the scene,
 * pools and buttons, then calls LoadParameters, which starts the ShowTips coroutine for the
 * current round. ShowTips queues the round's fruit names in allFruits and starts three timers:
 * round end, fruit spawns and bomb spawns. A round advances only when the round timer has fired,
 * no launched fruit is left in InstantiaedFruits and allFruits is empty; DESTROY_FRUIT handling
 * and the round-end timer both check this. After the last round NowRound becomes 0, so ShowTips
 * sends VICTORY or DEFEATED instead, and later trigger presses or buttons use the proxy flags to
 * reload the level or return to the hall.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine.UI;
using DG.Tweening;



/// <summary>
/// 中介类
/// </summary>
public class Battle_FruitShootMediator : Mediatorx
{

    /// <summary>
    /// View cast from the constructor argument; it holds every text, image and button this mediator
    /// drives.
    /// </summary>
    private readonly Battle_FruitShootView _view;
    private readonly HallProxy _hallProxy;
    /// <summary>
    /// Shared level state: NowLevel, NowRound, NowScore, LevelBoard and the IsVictory, IsDefeate
    /// and IsTAs flags that steer trigger and button handling.
    /// </summary>
    private readonly FruitShootProxy _fruitShootProxy;
    private int currentKillNum = 0;//已消灭水果
    private bool isGameing = false;//用以控制游戏的开始结束
    private int timeLess;//游戏倒计时
    private int fruitTickId;
    /// <summary>
    /// Ids returned by the timers that spawn fruit and bombs, kept so DestroyAll can cancel them.
    /// </summary>
    private int bombTickId;
    private Ray shootRay;//射线
    private LineRenderer gunLine;//射击激光
    private float fireTimer;//射击CD
    private float gunLineTimer;//激光显示时间
    private float recordTime;//记录时间
    private Transform firePoint;//射击点
    private GameObject objPool;//物体池
    private BufferPool bufferFruits;
    private BufferPool bufferApples;
    private BufferPool bufferPear;
    private BufferPool bufferPineapple;
    private BufferPool bufferBomb;
    private BufferPool bufferBanana;
    private BufferPool bufferWatermelon;
    private BufferPool bufferParticle;
    private GameObject terrain;//场地
    /// <summary>
    /// Filled with exactly three points in InitFruitShoot; a point whose name contains "03" gets a
    /// separate launch rule.
    /// </summary>
    List<Transform> spawnVec = new List<Transform>();  //水果生成点
    /// <summary>
    /// Holds fruit names still waiting to be launched this round; PopRandomFruitID removes one per
    /// spawn, so an empty list means everything has been launched.
    /// </summary>
    List<string> allFruits = new List<string>();  //随机到的所有水果
    /// <summary>
    /// Fruit and bombs currently out of the pool; DestroyFruit ignores any object not listed here,
    /// so one object is never recycled twice.
    /// </summary>
    List<GameObject>  InstantiaedFruits = new List<GameObject>();  //实例化的水果

    /// <summary>
    /// Ticker of the round-end timer, read each frame in LateUpdate to show the remaining seconds.
    /// </summary>
    private Ticker _tick;
    private int timerTickID;
    private Vector3 mMoleVec=new Vector3();
    /// <summary>
    /// Starts true and is set false when a round's spawning begins; the round-end timer sets it
    /// back to true, after which clearing the last fruit can end the round.
    /// </summary>
    private bool roundTimeOut=true;
    private float timeBetweenBullets = 0.12f;                              // The time between each shot.
    private float lineRenderDisplayTime = 0.1f;                            // The proportion of the timeBetweenBullets that the effects will display for.
    /// <summary>
    /// Latch that starts the 0.65 s delay only once, even if both result branches run.
    /// </summary>
    private bool isNotOpenStar;
    /// <summary>
    /// Becomes true 0.65 s after a result is shown; until then trigger presses on the result screen
    /// do nothing.
    /// </summary>
    private bool isNotOpen;
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="mediatorName"></param>
    /// <param name="obj"></param>
    public Battle_FruitShootMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        // The view must already exist and be passed in, because every later call goes through
        // _view without a null check.
        _view = obj as Battle_FruitShootView;
        _fruitShootProxy = Facadex.Instance.RetrieveProxy(Proxys.FRUITSHOOT_PROXY) as FruitShootProxy;
        _hallProxy = Facadex.Instance.RetrieveProxy(Proxys.HALL_PROXY) as HallProxy;

        // Called last so that both proxies are already set when initialisation reads level data
        // and resets proxy state.
        InitFruitShoot();
    }

    /// <summary>
    /// 通知列表
    /// </summary>
    /// <returns></returns>
    public override IList<string> ListNotificationInterests()
    {
        // Only these five notifications reach HandleNotification; TRIGGER_PRESSED_UP is sent from
        // the defeat branch.
        IList<string> list = new List<string>();
        list.Add(NotificationConstant.SHOWTIPS);
        list.Add(NotificationConstant.TRIGGER_PRESSED);
        list.Add(NotificationConstant.TRIGGER_PRESSED_UP);
        list.Add(NotificationConstant.DESTROY_FRUIT);
        list.Add(NotificationConstant.SHOW_BUFF);
        return list;
    }

    /// <summary>
    /// 处理通知
    /// </summary>
    /// <param name="notification"></param>
    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case NotificationConstant.SHOWTIPS:
                // VICTORY stops the countdown, moves to the next level or marks the game cleared,
                // stores a new best level and shows the result.
                if ((CommonTips)notification.Body == CommonTips.VICTORY)
                {
                    //胜利
                    isGameing = false;
                    Timer.Instance.CancelTimer(timerTickID);
                    _fruitShootProxy.IsVictory = true;

                    // Levels run from below 6 up to 6; winning level 6 sets IsTAs instead of
                    // incrementing, e.g. winning level 5 gives NowLevel 6, while winning level 6
                    // keeps it at 6 and counts as cleared.
                    if (_fruitShootProxy.NowLevel < 6)
                    {//是VICTORY
                        _fruitShootProxy.NowLevel++;
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                            _view.TipsTitleTxtImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG");
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            _view.TipsTitleTxtImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG_ENGLISH");
                        }
                        _view.TipsVictoryScore.text = _fruitShootProxy.NowScore.ToString();
                       
                    }
                    else//通关
                    {
                        _fruitShootProxy.IsTAs = true;
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {


                                _view.TipsTitleTxtImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
                            
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            _view.TipsTitleTxtImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
                        }
                        _view.TipsVictoryScore.text = _fruitShootProxy.NowScore.ToString();

                    }

                    // The incremented level becomes the stored maximum for this game type only
                    // when it is higher, so replaying an earlier level never lowers it.
                    if(_fruitShootProxy.NowLevel > _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType])
                    {  
                            _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType] = _fruitShootProxy.NowLevel;
                            _hallProxy.RecordPlayerPrefs(_hallProxy.gameType);  
                            _hallProxy.SavePlayerPrefs("FRUITSHOOT_LU_LEVEL");

                    }
                    
                    
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }

                }
                else if ((CommonTips)notification.Body == CommonTips.DEFEATED)
                {
                    //过关失败
                    Timer.Instance.CancelTimer(timerTickID);
                    // Defeat also stops any trigger hold and hides the crosshair so no further
                    // shots are aimed.
                    Facadex.Instance.SendNotification(NotificationConstant.TRIGGER_PRESSED_UP);
                    _view.CrossHair.gameObject.SetActive(false);
                    _fruitShootProxy.IsDefeate = true;
                    isGameing = false;
                    if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                    {
                        _view.TipsTitleTxtImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI");
                    }
                    else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                    {
                        _view.TipsTitleTxtImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI_ENGLISH");
                    }
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }



                }
                else if ((CommonTips)notification.Body == CommonTips.START)
                {
                    //开局
                    Timer.Instance.CancelTimer(timerTickID);
                }
                // Runs for every SHOWTIPS body, so START and any other value still reach the view
                // after the branches above.
                _view.ShowTips((CommonTips)notification.Body);
                break;

            case NotificationConstant.TRIGGER_PRESSED:
                // After a result, a trigger press leaves the screen instead of firing; IsTAs or
                // IsVictory reloads or exits through VictoryGameOver, and defeat goes to the hall.
                if (_fruitShootProxy.IsTAs || _fruitShootProxy.IsVictory)//通关or失败退出
                {
                    if (isNotOpen)
                    {
                        VictoryGameOver();
                    }
                }
                else if (_fruitShootProxy.IsDefeate)
                {
                    if (isNotOpen)
                    {
                        SceneMgr.Instance.ChangeScene("Hall", null);
                    }
                }
                else
                {
                    OnFire();
                }
                break;

            case NotificationConstant.DESTROY_FRUIT:
                // Rewrites the score text only when it differs from NowScore; the text must parse
                // as an integer.
                if (int.Parse(_view.CurrentScore.text) != _fruitShootProxy.NowScore)
                {
                    _view.CurrentScore.text = _fruitShootProxy.NowScore.ToString();
                }
                // The body is the hit object; DestroyFruit then decides whether the round is
                // finished.
                DestroyFruit(notification.Body as GameObject);

                break;

            case NotificationConstant.SHOW_BUFF:
                // The body must be a FruitTrigger; its position and BombColor drive one pooled
                // splash.
                FruitTrigger ft = (FruitTrigger)notification.Body;
                PlayParticle(ft.transform.position, ft.BombColor);
                break;
        }
    }

    /// <summary>
    /// Coroutine that opens the result screen for trigger input after 0.65 s.
    /// </summary>
    private IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }


    /// <summary>
    /// Returns a hit object to the fruit pool and ends the round when it was the last live fruit,
    /// nothing is queued and the round timer has already fired. When round 3 of 3 ends, NowRound
    /// becomes 4, is reset to 0, and LoadParameters then reports the level result.
    /// </summary>
    private void DestroyFruit(GameObject go)
    {
        if (!InstantiaedFruits.Contains(go))
        {
            return;
        }
        InstantiaedFruits.Remove(go);
        PushFruit(go);

        if (roundTimeOut && InstantiaedFruits.Count == 0 && allFruits.Count == 0)
        {
            _fruitShootProxy.NowRound++;
            if (_fruitShootProxy.NowRound > _fruitShootProxy.LevelBoard.rounds.Length)
            {
                _fruitShootProxy.NowRound = 0;
            }

            LoadParameters();
        }

    }

    /// <summary>
    /// Takes a splash from the particle pool, tints and places it, and gives it a callback so the
    /// effect returns itself to the pool.
    /// </summary>
    private void PlayParticle(Vector3 pos, Color bombColor)
    {
        GameObject par = bufferParticle.GetObject("SplashFlatYellow");
        ParticleController pc = par.GetComponent<ParticleController>();

        pc.StartColor = bombColor;
        par.transform.position = pos;
        pc.recycleEvent = RecycleParticle;

    }
    private void RecycleParticle(GameObject par)
    {
        bufferParticle.Recycle(par);
        // Clearing the callback after recycling keeps an old handler from running when the splash
        // is reused.
        par.GetComponent<ParticleController>().recycleEvent = null;
    }

    /// <summary>
    /// 获取水果生成点
    /// </summary>
    private Transform GetRandomVector()
    {
        //在生成点内随机取一个位置
        if (spawnVec.Count == 1)
        {
            return spawnVec[0];
        }
        // Integer Random.Range excludes its upper bound, so with three points index is 1 to 3 and
        // the list entry is 0 to 2.
        int index = UnityEngine.Random.Range(1, spawnVec.Count + 1);
        return spawnVec[index - 1];
    }

    /// <summary>
    /// Draws a random name and removes it from the list, so each queued entry is launched exactly
    /// once.
    /// </summary>
    private string PopRandomFruitID(List<string> fruitName)
    {
        if (fruitName.Count == 0)
        {
            return fruitName[0];
        }
        int index = UnityEngine.Random.Range(1, fruitName.Count + 1);
        string FruitID = fruitName[index - 1];
        fruitName.RemoveAt(index - 1);
        return FruitID;
    }
    /// <summary>
    /// 初始化
    /// </summary>
    private void InitFruitShoot()
    {
        // Turns the camera feed on and switches external input handling before the scene objects
        // are set up.
        ARCameraController.Instance.SetWebCamActive(true);
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, true);

        // The terrain is the scene root registered by Battle_FruitShootMgr.Awake, and the pool
        // parent also comes from that object, so it must exist before this runs.
        terrain = SceneMgr.Instance.SceneNow;
        objPool = Battle_FruitShootMgr.Instance.objectPool;
        FruitsObjectInit(ref objPool);
        firePoint = terrain.transform.Find("FirePoint");
        gunLine = firePoint.GetComponent<LineRenderer>();
        shootRay = new Ray();

        // Turns the playfield by the camera's current yaw so the spawn points face the direction
        // the player is looking.
        terrain.transform.Rotate(0, ARCameraController.Instance.transform.eulerAngles.y, 0);

        spawnVec.Add(terrain.transform.Find("SpawnPot01"));
        spawnVec.Add(terrain.transform.Find("SpawnPot02"));
        spawnVec.Add(terrain.transform.Find("SpawnPot03"));

        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("FRUITSHOOTQQTANG_BG"), true);

        // Resets the result flags, score and round to 1 before the first ShowTips run, because the
        // proxy outlives the scene and still holds values from the last level.
        _fruitShootProxy.IsVictory = false;
        _fruitShootProxy.IsDefeate = false;
        _fruitShootProxy.IsTAs = false;
        _fruitShootProxy.NowScore = 0;
        _fruitShootProxy.NowRound = 1;

        _view.CustomScore.text=_fruitShootProxy.LevelBoard.CustomsScore.ToString();
        _view.LevelText.text = _fruitShootProxy.NowLevel.ToString();
        // Enables trigger input; BackHall turns it off while the exit prompt is shown.
        ExternalConnectionScripts.Instance.canTrigger = true;


        LoadParameters();
        ButtonAddClick();


    }

    /// <summary>
    /// Uses one pool for all fruit models and the bomb, and one for effects and the thrown star,
    /// and each object is later fetched by prefab name, such as "Bomb" or "FEIBIAO".
    /// </summary>
    private void FruitsObjectInit(ref GameObject objParent)
    {
        bufferFruits = new BufferPool(Resources.Load<GameObject>("Prefab/Model/FruitShoot/Apple"), objParent.transform, 1);
        bufferFruits.Register(Resources.Load<GameObject>("Prefab/Model/FruitShoot/Pineapple"));
        bufferFruits.Register(Resources.Load<GameObject>("Prefab/Model/FruitShoot/Pear"));
        bufferFruits.Register(Resources.Load<GameObject>("Prefab/Model/FruitShoot/Watermelon"));
        bufferFruits.Register(Resources.Load<GameObject>("Prefab/Model/FruitShoot/Banana"));
        bufferFruits.Register(Resources.Load<GameObject>("Prefab/Model/FruitShoot/Bomb"));
        bufferParticle = new BufferPool(Resources.Load<GameObject>("Prefab/Effects/SplashFlatYellow"), objParent.transform, 1);
        bufferParticle.Register(Resources.Load<GameObject>("Prefab/Effects/BBoom"));
        bufferParticle.Register(Resources.Load<GameObject>("Prefab/Model/FruitShoot/FEIBIAO"));
    }

    /// <summary>
    /// 按钮事件
    /// </summary>
    private void ButtonAddClick()
    {
        _view.BackBtn.onClick.AddListener(BackHall);
        // On the result panel, Back reloads or clears after a victory and returns to the hall
        // otherwise.
        _view.TipsDefeatedOrVictoryBack.onClick.AddListener(() =>
        {
            if (_fruitShootProxy.IsVictory)
            {
                VictoryGameOver();
            }
            else
            {
                SceneMgr.Instance.ChangeScene("Hall", null);
            }
        });
        _view.CancelBtn.onClick.AddListener(BackCancel);
        _view.ConfirmBtn.onClick.AddListener(BackConfirm);
    }

    private void BackConfirm()
    {
        Timer.Instance.CancelTimer(timerTickID);
        isGameing = false;
        SceneMgr.Instance.ChangeScene("Hall", null);
    }
    /// <summary>
    /// Closes the exit prompt and gives trigger input back only while the game is still running.
    /// </summary>
    private void BackCancel()
    {
        _view.Hideback();
        if (_fruitShootProxy.IsVictory || _fruitShootProxy.IsDefeate)//通关or失败退出
        {
            return;
        }
        else
        {
            ExternalConnectionScripts.Instance.canTrigger = true;
        }
    }




    /// <summary>
    /// 发射
    /// </summary>
    private void OnFire()
    {
        // Fire rate limit: a shot is allowed only 0.12 s or more after the previous one, measured
        // in time since the level loaded.
        if (Time.timeSinceLevelLoad - recordTime >= timeBetweenBullets)
        {
            GameObject star = bufferParticle.GetObject("FEIBIAO");
            star.transform.localScale = Vector3.one * 0.2f;
            // Starts the star 0.8 units below the AR camera, aims it at FireTarget, and gives it a
            // random roll between -50 and 50 degrees.
            star.transform.position = UIManager.Instance.ARCamera.transform.position - new Vector3(0f,0.8f,0f);
            star.transform.LookAt(_view.FireTarget);
            float x = UnityEngine.Random.Range(-50f, 50f);
            star.transform.localEulerAngles = new Vector3(0f, 0f, x);

            Rigidbody rg = star.GetComponent<Rigidbody>();
            rg.WakeUp();
            // The velocity is FireTarget's world position scaled by 0.8, not a direction from the
            // star.
            rg.velocity = _view.FireTarget.position * 0.8f;
            rg.angularVelocity = new Vector3(0f, 2f, 0f);
            // The star grows from 0.2 to 2 over 0.7 s while flying.
            star.transform.DOScale(2f, 0.7f);
            star.GetComponent<StarController>().RecycleEvent = RecycleStar;

            // A one-shot timer recycles the star 0.8 s after launch unless it is already inactive,
            // which happens once its own RecycleEvent has returned it.
            star.GetComponent<StarController>().tickId = Timer.Instance.AddScaleTimer(0, 1, 0.8f, (int id) =>
            {
                if(!star.activeSelf)
                {
                    return;
                }

                RecycleStar(star);
            }).Tid;


            recordTime = Time.timeSinceLevelLoad;
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("CK_HUIDAO"));
        }
    }


    /// <summary>
    /// Stops all motion and puts the body to sleep before pooling, so a reused star does not keep
    /// its old velocity or spin.
    /// </summary>
    private void RecycleStar(GameObject star)
    {
        Rigidbody rg = star.GetComponent<Rigidbody>();
        rg.velocity = Vector3.zero;
        rg.angularVelocity = Vector3.zero;
        rg.Sleep();
        bufferParticle.Recycle(star);
    }

    /// <summary>
    /// 射线射击
    /// </summary>
    private void OnFireByRay()
    {
        // Casts up to 100 units along the camera's forward axis; a hit on a "Fruit"-tagged
        // collider adds its Gain to the score and picks the sound and effect by prefab name.
        gunLine.enabled = true;
        shootRay.origin = ARCameraController.Instance.transform.position;
        shootRay.direction = ARCameraController.Instance.transform.forward;

        // shootRay 准星角度   hitInfo 返回碰撞信息  100 射线长度
        RaycastHit shootHit;
        // Physics.Raycast 射线投射
        if (Physics.Raycast(shootRay, out shootHit, 100f))
        {
            if (shootHit.collider.tag == "Fruit")
            {
                _fruitShootProxy.NowScore += shootHit.collider.gameObject.GetComponent<FruitTrigger>().Gain;
                FxAudioSystem.Instance.Vibrate();

                // Removes the 7-character clone suffix from the collider name, e.g. "Bomb(Clone)"
                // becomes "Bomb".
                int suffixLen = "(clone)".Length;
                if (shootHit.collider.name.Remove(shootHit.collider.name.Length - suffixLen, suffixLen) == "Bomb")
                {
                    //炸弹爆炸音效
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("BOMBBOOM"));
                    FxAudioSystem.Instance.PlayBoomEffect("BBOOM", shootHit.transform.position);
                }
                else if (shootHit.collider.name.Remove(shootHit.collider.name.Length - suffixLen, suffixLen) == "Watermelon")
                {
                    //水果爆炸音效
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("FRUITBOOM"));
                    FxAudioSystem.Instance.PlayBoomEffect("WMBOOM", shootHit.transform.position);
                }
                else
                {
                    //水果爆炸音效
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("FRUITBOOM"));
                    FxAudioSystem.Instance.PlayBoomEffect("FRUITBOOM", shootHit.transform.position);
                }
                // Sends the hit through the notification system, so the score text refresh and
                // pool recycling in HandleNotification apply here too.
                Facadex.Instance.SendNotification(NotificationConstant.DESTROY_FRUIT, shootHit.collider.gameObject);
            }
            //激光射击方向
            gunLine.SetPosition(1, _view.FireTarget.position);   
        }
        else
        {
            // With no hit, the laser ends at the full 100-unit ray length.
            gunLine.SetPosition(1, shootRay.origin + shootRay.direction * 100);
        }

    }

  
    /// <summary>
    /// 返回大厅
    /// </summary>
    private void BackHall()
    {
        // After a result, Back exits at once; during play it opens the confirm prompt and blocks
        // the trigger so no shots are fired under it.
        if (_fruitShootProxy.IsVictory || _fruitShootProxy.IsDefeate)//通关or失败退出
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
            return;
        }
        _view.ShowBack();
        ExternalConnectionScripts.Instance.canTrigger = false;

    }

    /// <summary>
    /// 游戏结束(下一阶关卡)
    /// </summary>
    private void VictoryGameOver()
    {
        // IsTAs is cleared after leaving so the next level starts fresh; otherwise the fruit scene
        // is reloaded for the level already incremented by VICTORY.
        if (_fruitShootProxy.IsTAs)//通关跳转场景
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
            _fruitShootProxy.IsTAs = false;
        }
        else//游戏中进入下一关游戏
        {
            SceneMgr.Instance.ChangeScene("Battle_FruitShoot", null);
        }
    }
    

    /// <summary>
    /// Starts each round, or the final result, through the game manager's coroutine runner.
    /// </summary>
    private void LoadParameters()
    {
            GameMgr.Instance.SetGameCoroutine(ShowTips());
    }
    private IEnumerator ShowTips()
    {

        // NowRound 0 or above the round count means every round is done, so the result depends
        // only on whether NowScore reached CustomsScore.
        if (_fruitShootProxy.NowRound == 0 || _fruitShootProxy.NowRound > _fruitShootProxy.LevelBoard.rounds.Length)
        {
            if (_fruitShootProxy.NowScore >= _fruitShootProxy.LevelBoard.CustomsScore)
            {
                Facadex.Instance.SendNotification(NotificationConstant.SHOWTIPS, CommonTips.VICTORY);
            }
            else
            {
                Facadex.Instance.SendNotification(NotificationConstant.SHOWTIPS, CommonTips.DEFEATED);
            }
            yield break;
        }
        // The timer text shows the first round's time during the intro, not the current round's.
        _view.TimeText.text = _fruitShootProxy.LevelBoard.rounds[0].roundTime.ToString();
        _view.TipsRound = _fruitShootProxy.NowRound;



        // Intro timing: 1 s before the START tip, then 2 s before spawning begins.
        yield return new WaitForSeconds(1f);

        Facadex.Instance.SendNotification(NotificationConstant.SHOWTIPS, CommonTips.START);

        yield return new WaitForSeconds(2f);

        float roundTime = _fruitShootProxy.LevelBoard.rounds[_fruitShootProxy.NowRound - 1].roundTime;
        roundTimeOut = false;
        int fruitsNum = 0;
        // Only the total count across fruit types is used, and names are handed out round-robin;
        // for Apple x2 and Pear x1, fruitsNum is 3 and the queue is Apple, Pear, Apple.
        int fruitLength = _fruitShootProxy.LevelBoard.rounds[_fruitShootProxy.NowRound - 1].fruits.Length;
        foreach (FruitShootProxy.Fruit fruit in _fruitShootProxy.LevelBoard.rounds[_fruitShootProxy.NowRound - 1].fruits)
        {
            fruitsNum += fruit.fruitNum;
        }

        for (int i = 0; i < fruitsNum; i++)
        {
            allFruits.Add(_fruitShootProxy.LevelBoard.rounds[_fruitShootProxy.NowRound-1].fruits[i%fruitLength].fruitName);
        }
        // Round-end timer that fires once after roundTime; if the field is already clear it
        // advances the round here, otherwise the last DestroyFruit does it.
        timerTickID = Timer.Instance.AddScaleTimer(0, 1, roundTime, (int id) => {
            roundTimeOut = true;
            if (InstantiaedFruits.Count == 0 && allFruits.Count == 0)
            {
                _fruitShootProxy.NowRound++;
                if (_fruitShootProxy.NowRound > _fruitShootProxy.LevelBoard.rounds.Length)
                {
                    _fruitShootProxy.NowRound = 0;
                }

                LoadParameters();
            }
        }).Tid;



        // Stored so LateUpdate can display this round's remaining time.
        _tick = Timer.Instance.GetTickerer(timerTickID);

        // Spreads the queued fruit over the round, e.g. 10 fruit in a 30 s round gives an interval
        // of 3.
        fruitTickId = Timer.Instance.AddScaleTimer(roundTime / allFruits.Count, allFruits.Count, 0, (int id) =>
        {
            Transform fruitSpawn = GetRandomVector();


            

            string fruitID = PopRandomFruitID(allFruits);
            GameObject fruitObj = PopFruit(fruitID);
            int fruitIndex = 0;
            // Finds the fruit's config entry by name to set its hit score; the first match is used
            // and index 0 is the fallback.
            for (int i = 0; i < _fruitShootProxy.LevelBoard.rounds[_fruitShootProxy.NowRound - 1].fruits.Length; i++)
            {
                if (_fruitShootProxy.LevelBoard.rounds[_fruitShootProxy.NowRound - 1].fruits[i].fruitName == fruitID)
                {
                    fruitIndex = i;
                    break;
                }
            }
            int score = _fruitShootProxy.LevelBoard.rounds[_fruitShootProxy.NowRound - 1].fruits[fruitIndex].HitScore;
            fruitObj.GetComponent<FruitTrigger>().Gain = score;
            fruitObj.GetComponent<FruitTrigger>().FruitName = fruitID;
            InstantiaedFruits.Add(fruitObj);

            if (fruitSpawn.name.Contains("03"))
            {//双层
                // Point "03" shifts each launch forward by 0 to 7.5 units on z based on the clock,
                // e.g. at 7.4 s: 7.4 % 3 = 1.4, times 2.5 = 3.5.
                float zDis = Time.timeSinceLevelLoad % 3f * 2.5f;
                fruitObj.transform.position = new Vector3(fruitSpawn.position.x, fruitSpawn.position.y, fruitSpawn.position.z + zDis);
                fruitObj.transform.LookAt(fruitSpawn.forward);

                // At point "03", the impulse is 8 along forward turned within ±10 degrees;
                // elsewhere it is 10 within ±25 degrees, with stronger spin.
                float yAngle = UnityEngine.Random.Range(-10f, 10f);
                Vector3 direction = Quaternion.AngleAxis(yAngle, fruitSpawn.up) * fruitSpawn.forward;
                fruitObj.GetComponent<Rigidbody>().AddForce(direction * 8f, ForceMode.Impulse);
                fruitObj.GetComponent<Rigidbody>().AddTorque(10f, 10f, 10f);
            }
            else
            {
                fruitObj.transform.position = fruitSpawn.position;
                fruitObj.transform.LookAt(fruitSpawn.forward);
                float yAngle = UnityEngine.Random.Range(-25f, 25f);
                Vector3 direction = Quaternion.AngleAxis(yAngle, fruitSpawn.up) *  fruitSpawn.forward;
                fruitObj.GetComponent<Rigidbody>().AddForce(direction * 10f, ForceMode.Impulse);
                fruitObj.GetComponent<Rigidbody>().AddTorque(20f, 20f, 20f);
            }

        }).Tid;



        // Bombs get their own timer with bombNum launches over the round, e.g. 4 bombs in 20 s
        // gives 5, and a random value from 0 to 1.2 as the third argument.
        int count = _fruitShootProxy.LevelBoard.rounds[_fruitShootProxy.NowRound - 1].bombNum;
        float time = _fruitShootProxy.LevelBoard.rounds[_fruitShootProxy.NowRound - 1].roundTime / count;


        bombTickId = Timer.Instance.AddScaleTimer(time, count, UnityEngine.Random.Range(0f, 1.2f), (int id) =>
        {
            GameObject fruitObj = PopFruit("Bomb");
            InstantiaedFruits.Add(fruitObj);
            var index = _fruitShootProxy.NowRound - 1;
            // A bomb's Gain is the round's MinusScore, which the raycast hit adds to NowScore like
            // any fruit score.
            fruitObj.GetComponent<FruitTrigger>().Gain = _fruitShootProxy.LevelBoard.rounds[index].MinusScore;
            fruitObj.GetComponent<FruitTrigger>().FruitName = "Bomb";
            Transform fruitSpawn =  GetRandomVector();
            if (fruitSpawn.name.Contains("03"))
            {//双层
                float zDis = Time.timeSinceLevelLoad % 3f * 2.5f;
                fruitObj.transform.position = new Vector3(fruitSpawn.position.x, fruitSpawn.position.y, fruitSpawn.position.z + zDis);
                fruitObj.transform.LookAt(fruitSpawn.forward);
                // Bombs use a plain continuous AddForce along the spawn forward with no random
                // angle.
                fruitObj.GetComponent<Rigidbody>().AddForce(fruitSpawn.forward * 100f);
            }
            else
            {
                fruitObj.transform.position =  fruitSpawn.position;
                fruitObj.transform.LookAt(fruitSpawn.forward);
                fruitObj.GetComponent<Rigidbody>().AddForce(fruitSpawn.forward * 120f);
            }

        }).Tid;


        // Set only after every timer of the round has started.
        isGameing = true;

    }

    /// <summary>
    /// 弹出并发射水果
    /// </summary>
    /// <returns></returns>
    private GameObject PopFruit(string fruitID)
    {
        GameObject fruitObj = bufferFruits.GetObject(fruitID);
        return fruitObj;
    }

    private void PushFruit(GameObject fruitObj)
    {
        bufferFruits.Recycle(fruitObj);
    }
    /// <summary>
    /// 水果的生成
    /// </summary>
    private void FruitSpawner()
    {
        FruitShootProxy.Fruit[] fruits = _fruitShootProxy.LevelBoard.rounds[_fruitShootProxy.NowRound - 1].fruits;
        for (int i = 0; i < fruits.Length; i++)
        {
            var fruit = fruits[i];
            int count = fruit.fruitNum;
            float time = _fruitShootProxy.LevelBoard.rounds[_fruitShootProxy.NowRound - 1].roundTime  / count;

            int tickerId = Timer.Instance.AddScaleTimer(time, count, UnityEngine.Random.Range(0f,time), (int id) =>
            { 
                //生成水果
                GameObject fruitObj = PopFruit(fruit.fruitName);
                fruitObj.GetComponent<FruitTrigger>().Gain = fruit.HitScore;
                InstantiaedFruits.Add(fruitObj);
                 Transform fruitSpawn = GetRandomVector();
                if (fruitSpawn.name.Contains("03"))
                {//双层
                    float zDis = Time.timeSinceLevelLoad % 3f * 3f;
                    fruitObj.transform.position = new Vector3(fruitSpawn.position.x, fruitSpawn.position.y, fruitSpawn.position.z + zDis);
                    fruitObj.transform.LookAt(fruitSpawn.forward);
                    fruitObj.GetComponent<Rigidbody>().AddForce(fruitSpawn.forward * 55f);
                }
                else
                {
                    fruitObj.transform.position = fruitSpawn.position;
                    float yAngle = UnityEngine.Random.Range(-30f,30f);
                    Vector3 direction = (Quaternion.Euler(fruitSpawn.forward) * Quaternion.Euler(yAngle,0f, 0f)).eulerAngles;
                    fruitObj.transform.LookAt(direction);
                    fruitObj.GetComponent<Rigidbody>().AddForce(direction * 65f);
                }

            }).Tid;
        }

    }

    /// <summary>
    /// 对物件池中不活跃物件进行回收
    /// </summary>
    private void DestroyAll()
    {
        GameMgr.Instance.StopGameCoroutine(ShowTips());
        InstantiaedFruits.Clear();
        Timer.Instance.CancelTimer(timerTickID);
        Timer.Instance.CancelTimer(fruitTickId);
        Timer.Instance.CancelTimer(bombTickId);
        foreach (GameObject item in InstantiaedFruits)
        {
            if (InstantiaedFruits.Contains(item))
            {
                PushFruit(item);
            }
        }

        bufferFruits = null;
        bufferParticle = null;
    }        

    /// <summary>
    /// Tears down on removal: timers and pools go first, then the mediator and view are removed and
    /// the camera feed is switched off.
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        DestroyAll();
        Facadex.Instance.RemoveMediator(MediatorModel.FRUITSHOOT_MEDIATOR);
        UIManager.Instance.DestroyUI(UIViewID.FRUIT_SHOOT_VIEW);
        ARCameraController.Instance.SetWebCamActive(false);
    }

    public override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// 相比Update,LateUpdate最后被调用
    /// </summary>
    public override void LateUpdate()
    {
        base.LateUpdate();

        // The round timer is created inside the coroutine after its delays, so the ticker is
        // looked up again until it exists.
        if (_tick == null)
        {
            _tick = Timer.Instance.GetTickerer(timerTickID);
        }
        if (_tick == null)
        {
            return;
        }
        // Shows whole seconds only while the round runs; the int cast drops the fraction, e.g. 4.9
        // shows as 4.
        if (!roundTimeOut)
        {
            int t = (int)_tick.CurrentRemainingTime;
            _view.TimeText.text = t.ToString();
        }
    }
}
