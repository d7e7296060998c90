/*
 * Runs one ocean-fishing battle as a PureMVC mediator. It reads level settings from the fishing
 * proxy, shows guide pages on level one, then spawns pooled fish along reused swim routes and
 * starts a round timer and a boss timer. Trigger presses arrive as notifications and drive the
 * guide, torpedo fire and leaving the result screen. FixUpdate steers the camera from the gyro and
 * refills the weapon cooldown. Each destroyed fish adds its award through GETSCORE; reaching the
 * round target sends NEXT_ROUND, which clears the sea, and two seconds later Fresh raises the
 * difficulty and fills the sea again.
 */
using PureMVC.Patterns;
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;//引入命名空间  

public class Battle_OceanFishingMediator : Mediatorx
{
    private readonly Battle_OceanFishingView _view;
    private readonly HallProxy _hallProxy;
    private readonly OceanFishingProxy _proxy;

    /// <summary>
    /// Set 0.65 s after a win or defeat by ShowIsNotOpenStar; until then trigger presses cannot
    /// leave the result screen.
    /// </summary>
    private bool isNotOpen;
    /// <summary>
    /// Ensures ShowIsNotOpenStar is scheduled at most once, even if SHOWTIPS arrives more than
    /// once.
    /// </summary>
    private bool isNotOpenStar;
    private bool notBack;

    /// <summary>
    /// True while the trigger is released; FixUpdate only fires while it is false, so holding the
    /// trigger shoots again each time the cooldown completes.
    /// </summary>
    private bool isTriggerUp = true;
    /// <summary>
    /// Guide page now shown, starting at page 1; ShowGuild(0) hides the guide.
    /// </summary>
    private int guildIndex = 1;
    /// <summary>
    /// Gates FixUpdate and trigger handling; cleared when a round is completed, when play stops and
    /// on results.
    /// </summary>
    private bool isGaming;

    private float xInput;
    private float yInput;
    private const float MONORIGIN = 0f;
    private const float MONUP = 1f;
    private const float MONDOWN = -1f;
    private const float MONLEFT = -1f;
    private const float MONRIGHT = 1f;

    /// <summary>
    /// isGo is only armed by a press made on the result screen after isNotOpen is set, so it is the
    /// matching release, not a press carried over from play, that navigates away.
    /// </summary>
    private bool isGo;//用于控制场景是否可以跳转

    private BufferPool mBufferPool;
    private BufferPool parBufferPool;
    /// <summary>
    /// Captured at GameStart as the negated gyro yaw, so the heading the player holds at start
    /// becomes the camera's zero yaw.
    /// </summary>
    private float offsetY;//摄像机跟随旋转偏移值
    private float heartOffset;
    /// <summary>
    /// Set by Guild_OK notifications; a press advances the guide only while it is true, and
    /// advancing clears it again.
    /// </summary>
    private bool isGuildOpen;//是否允许开启下一个引导
    private Ticker _timer;//回合倒计时Timer
    private Ticker _bossTimer;//BOSS来临时计时Timer

    private Transform mainCamera;

    private FishSwimRoute fishSwimRoute;//移动，销毁鱼的逻辑处理类
    /// <summary>
    /// Holds every live pooled fish; Clear and GameStop recycle every entry and empty it, and
    /// DESTROY_ENEMY ignores fish that are not in it.
    /// </summary>
    private List<GameObject> allFishes;//所有鱼
    private const int FishesLimit = 30;//鱼的数量上限值

    private TorpedoGun _torpedoGun;//鱼雷发射器脚本
    /// <summary>
    /// Denominator for the time bar in FixUpdate; read once in Init, while each new round timer
    /// reads the level's roundTime again.
    /// </summary>
    private int roundTime;//一个回合总时间
    /// <summary>
    /// Seconds between shots; starts at the level's weaponCD and shrinks by weaponCDDecrement each
    /// round, down to minWeaponCD.
    /// </summary>
    private float gunCd;

    /// <summary>
    /// True when a shot may fire; TriggerOn clears it, and FixUpdate sets it once
    /// realtimeSinceStartup passes nextTime.
    /// </summary>
    private bool cdDone;
    private float nextTime;//发射下一颗鱼雷的时间
    /// <summary>
    /// Cumulative score that ends the current round; both it and curentScore carry over between
    /// rounds rather than restarting.
    /// </summary>
    private int roundTargetScore;
    private int curentScore;
    private Coroutine delayCor;
    private bool isCanSquat;

    private string Path_save, destination;
    private float directionLength;
    private Vector3 directionVector;

    /// <summary>
    /// Both proxies are looked up before Init, which reads the level settings, so they must be
    /// registered before this mediator is built.
    /// </summary>
    public Battle_OceanFishingMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        _view = obj as Battle_OceanFishingView;
        _proxy = Facadex.Instance.RetrieveProxy("OCEANFISHING_PROXY") as OceanFishingProxy;
        _hallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        Init();
    }

    /// <summary>
    /// Each name listed here is routed to HandleNotification; several of them are also sent by this
    /// mediator itself.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> interests = new List<string>();
        interests.Add("SHOWTIPS");
        interests.Add("TRIGGER_PRESSED");
        interests.Add("TRIGGER_PRESSED_UP");
        interests.Add("DESTROY_ENEMY");
        interests.Add("Guild_OK");
        interests.Add("KEY_UP");
        interests.Add("TRANSITION_OVER");
        interests.Add("GETSCORE");
        interests.Add("SHOW_HP");
        interests.Add("NEXT_ROUND");
        return interests;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "SHOWTIPS":
                if ((CommonTips)notification.Body == CommonTips.VICTORY)
                {
                    GameStop();
                    // Records the level as the highest allowed for this game type only if it beats
                    // the stored maximum, then writes it to PlayerPrefs.
                    if (_proxy.NowLevel > _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType])
                    {
                        _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType] = _proxy.NowLevel;
                        _hallProxy.RecordPlayerPrefs(_hallProxy.gameType);
                        _hallProxy.SavePlayerPrefs("OCEANFISHING_LU_LEVEL");
                    }
                    // The result screen accepts a leaving trigger press only after
                    // ShowIsNotOpenStar sets isNotOpen 0.65 s later.
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }
                    Debug.Log("Victory in Mediator!!");
                    _view.ShowTips(CommonTips.VICTORY);
                }
                else if ((CommonTips)notification.Body == CommonTips.DEFEATED)
                {
                    GameStop();
                    // With IsDefeat set, a later trigger release goes straight to the Hall.
                    _proxy.IsDefeat = true;
                    _view.ShowTips(CommonTips.DEFEATED);
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }
                }
                break;
            case "Guild_OK":
                isGuildOpen = (bool)notification.Body;
                break;
            case "TRIGGER_PRESSED":
                // On a result screen a press only arms isGo, and only if the trigger was up before
                // and the 0.65 s delay has passed; the release then carries out the action.
                if (_proxy.IsTAS || _proxy.IsVictory || _proxy.IsDefeat)
                {
                    if (isTriggerUp && isNotOpen)
                    {
                        isGo = true;
                    }
                }
                else if (!isGaming)
                {
                    // Each press after Guild_OK shows the next page, and once guildIndex passes
                    // the number of children under GuildImages the guide is hidden and play
                    // starts. E.g. with 3 pages, presses move to pages 2 and 3, and the next press
                    // makes guildIndex 4, shows page 0 and calls GameStart.
                    if (isGuildOpen)
                    {
                        guildIndex++;
                        if (guildIndex < _view.GuildImages.childCount + 1)
                        {
                            isGuildOpen = false;
                            _view.ShowGuild(guildIndex);
                        }
                        else
                        {
                            _view.ShowGuild(0);
                            isGuildOpen = false;
                            isGaming = true;
                            GameStart();
                        }
                    }
                }
                // Marking the trigger as held lets FixUpdate call TriggerOn every tick until
                // TRIGGER_PRESSED_UP.
                if (isTriggerUp)
                {
                    isTriggerUp = false;
                }
                break;
            case "TRIGGER_PRESSED_UP":
                isTriggerUp = true;
                // A win or a time-attack result continues through GameOver; a defeat goes straight
                // to the Hall.
                if (_proxy.IsTAS || _proxy.IsVictory)
                {
                    if (isNotOpen && isGo)
                    {
                        GameOver();
                    }
                }
                else if (_proxy.IsDefeat)
                {
                    if (isNotOpen && isGo)
                    {
                        SceneMgr.Instance.ChangeSceneNotShowScp("Hall");
                    }
                }
                else if (isGaming)
                {
                    TriggerRelease();
                }
                break;
            case "DESTROY_ENEMY":
                GameObject fish = (GameObject)notification.Body;
                // The rest of a burst still hits the fish that reaching the target has just cleared.
                if (!allFishes.Contains(fish)) break;
                // Gives the fish's spline to fishSwimRoute through RemovalRecyclingRoad, the same
                // property that spawns read their spline from.
                fishSwimRoute.RemovalRecyclingRoad = fish.GetComponent<FishController>().Spline;

                int award = fish.GetComponent<FishController>().Award;
                // A boss is not replaced; any other fish gets a same-type replacement from
                // SupplyFish before it is recycled.
                if (fish.GetComponent<FishController>().fishType == FishController.FishType.Boss)
                {
                    _torpedoGun.PlayParticle(TorpedoGun.ParticleType.FullScreenBomb, fish.transform.position);
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("OF_COIN"));
                }
                else
                {
                    SupplyFish(fish);
                    _torpedoGun.PlayParticle(TorpedoGun.ParticleType.Bomb2, fish.transform.position);
                }

                allFishes.Remove(fish);
                mBufferPool.Recycle(fish);

                // The score is applied through GETSCORE, so the sound and the round-target check
                // in that case run for every kill.
                Facadex.Instance.SendNotification("GETSCORE", award);
                break;
            case "SHOW_HP":
                // The HP bar only moves down here; a higher value is ignored.
                float lastHP = (float)notification.Body;
                if (_view.PlayerHp.fillAmount > lastHP)
                {
                    _view.PlayerHp.fillAmount = lastHP;
                    _view.ShowInsufficient();
                }
                break;
            case "NEXT_ROUND":
                // Both timers are cancelled before Clear, so neither the defeat nor the boss spawn
                // fires during the 2 s gap before Fresh.
                cdDone = false;
                Timer.Instance.CancelTimer(_timer.Tid);
                Timer.Instance.CancelTimer(_bossTimer.Tid);
                Clear();
                _torpedoGun.PlayParticle(TorpedoGun.ParticleType.FreshBubble, new Vector3(0f, 0f, 1f));
                delayCor = GameMgr.Instance.StartCoroutine(delayToDo(2f, Fresh));
                break;
            case "GETSCORE":
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("OF_GETSCORE"));
                int getScore = (int)notification.Body;
                curentScore += getScore;
                _view.CurentGold = curentScore;
                // E.g. with target 100 and 90 points, a 20-point fish brings the score to 110 and
                // ends the round.
                if (curentScore >= roundTargetScore)
                {
                    isGaming = false;
                    Facadex.Instance.SendNotification("NEXT_ROUND");
                }
                break;
        }
    }

    /// <summary>
    /// Fires only when the cooldown has finished, then sets nextTime on the real-time clock, so the
    /// refill in FixUpdate does not depend on Time.timeScale.
    /// </summary>
    private void TriggerOn()
    {
        if (cdDone)
        {
            _torpedoGun.Shot();
            nextTime = Time.realtimeSinceStartup + gunCd;
            cdDone = false;
        }
    }

    private void TriggerRelease()
    {
    }

    /// <summary>
    /// The delay is clamped to 0-10 s, so a negative time waits zero seconds and longer requests
    /// are capped at 10 s.
    /// </summary>
    private System.Collections.IEnumerator WaitToRun(float time, UnityAction action)
    {
        yield return new WaitForSeconds(Mathf.Clamp(time, 0f, 10f));
        action.Invoke();
    }

    /// <summary>
    /// Drops the gyro roll, then applies the yaw offset taken at GameStart; the radar pointer is
    /// turned by minus the resulting camera yaw.
    /// </summary>
    private void CameraFollow()
    {
        Vector3 rotation = GyroPlayerNewController.Instance.GetRotation().eulerAngles;
        Quaternion rot = Quaternion.Euler(rotation.x, rotation.y, 0);
        mainCamera.rotation = Quaternion.Euler(0, offsetY, 0) * rot;
        _view.RadarPointer.transform.localEulerAngles = new Vector3(0, 0, -mainCamera.eulerAngles.y);
    }

    private void MoveUpXRocker(float x)
    {
        xInput = x;
    }

    private void MoveUpYRocker(float y)
    {
        yInput = y;
    }

    System.Collections.IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }

    /// <summary>
    /// Order matters here: the proxy is refreshed and its result flags are cleared before
    /// LevelBoard values are read and copied into the TorpedoGun. Level 1 waits for the guide to
    /// finish before GameStart, while other levels start after 0.5 s.
    /// </summary>
    private void Init()
    {
        ARCameraController.Instance.SetWebCamActive(false);
        ARCameraController.Instance.gameObject.SetActive(false);
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, true);
        _proxy.DataRefresh();
        _proxy.IsVictory = false;
        _proxy.IsTAS = false;
        _proxy.IsDefeat = false;
        // Hides the parent of the on-screen trigger when virtual test input is off.
        if (!ExternalConnectionScripts.Instance.GetIsOpenTestVirtual())
        {
            _view.Trigger.transform.parent.gameObject.SetActive(false);
        }
        ExternalConnectionScripts.Instance.canTrigger = true;
        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("OCEANFISHING_BG"));
        ButtonAddClick();
        mainCamera = GameObject.FindWithTag("MainCamera").transform;
        _torpedoGun = mainCamera.Find("TorpedoGun").GetComponent<TorpedoGun>();
        roundTime = _proxy.LevelBoard.roundTime;
        _torpedoGun.Damage = _proxy.LevelBoard.hurtValue;
        _torpedoGun.HurtRange = _proxy.LevelBoard.hurtRange;
        gunCd = _proxy.LevelBoard.weaponCD;
        _view.CDTime = gunCd + "S";
        roundTargetScore = _proxy.LevelBoard.scoreIncrement;
        _view.TargetGold = roundTargetScore;

        if (_proxy.NowLevel == 1)//是第一关
        {
            _view.ShowGuild(guildIndex);
        }
        else
        {
            GameMgr.Instance.SetGameCoroutine(delay());
        }

        allFishes = new List<GameObject>();
        // Bubble effects use their own pool, separate from the fish pool that Generate builds at
        // game start.
        parBufferPool = new BufferPool(Resources.Load<GameObject>("Prefab/Model/OceanFishing/Effects/Bubble"), Battle_OceanFishingMgr.Instance.transform, 1);
        fishSwimRoute = new FishSwimRoute(Battle_OceanFishingMgr.Instance.transform);
    }

    System.Collections.IEnumerator delay()
    {
        yield return new WaitForSeconds(0.5f);
        GameStart();
    }

    private Color RandomColor()
    {
        float r = UnityEngine.Random.Range(0f, 1f);
        float g = UnityEngine.Random.Range(0f, 1f);
        float b = UnityEngine.Random.Range(0f, 1f);
        return new Color(r, g, b, 1);
    }

    private void ButtonAddClick()
    {
        _view.BackBtn.onClick.AddListener(BackHall);
        _view.NextBtn.onClick.AddListener(GameOver);
        _view.CancelBtn.onClick.AddListener(BackCancel);
        _view.ConfirmBtn.onClick.AddListener(BackConfirm);
        // The on-screen trigger sends the same notifications as other trigger input, so every
        // press is handled in HandleNotification.
        EventTriggerListener.Get(_view.Trigger.gameObject).onDown = TriggerDwon;
        EventTriggerListener.Get(_view.Trigger.gameObject).onUp = TriggerUp;
    }

    private void BackConfirm()
    {
        GameStop();
        SceneMgr.Instance.ChangeSceneNotShowScp("Hall");
    }

    /// <summary>
    /// Re-enables trigger input only while the game is undecided; on a result screen it stays
    /// disabled.
    /// </summary>
    private void BackCancel()
    {
        _view.Hideback();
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

    private System.Collections.IEnumerator ShowTips()
    {
        yield return new WaitForSeconds(0.8f);
        GameStart();
    }

    /// <summary>
    /// Starts the next round after NEXT_ROUND's delay. It restarts the round and boss timers, grows
    /// the hurt range up to maxHurtRang, shrinks the cooldown down to minWeaponCD and respawns the
    /// ordinary fish. The score is cumulative: curentScore starts at the old target, and the gap
    /// grows by scoreGrowth each round. E.g. target 100, scoreIncrement 100 and scoreGrowth 20 give
    /// curentScore 100, scoreIncrement 120 and target 220.
    /// </summary>
    private void Fresh()
    {
        cdDone = true;
        // The callback reports defeat when the round time runs out, as in Generate.
        _timer = Timer.Instance.AddScaleTimer(0, 1, _proxy.LevelBoard.roundTime, (int id) =>
        {
            Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.DEFEATED);
        });
        _bossTimer = Timer.Instance.AddScaleTimer(0, 1, _proxy.LevelBoard.bossBornTime, (int id) =>
        {
            _view.BossComing();
            // The boss is the last entry in fishs; one boss spawns for each name in its list.
            OceanFishingProxy.Fish boss = _proxy.LevelBoard.fishs[_proxy.LevelBoard.fishs.Count - 1];
            string[] bosss = boss.names.ToArray();
            for (int i = 0; i < bosss.Length; i++)
            {
                GameObject newfish = mBufferPool.GetObject(bosss[i]);

                FishController newSram = newfish.GetComponent<FishController>();
                newSram.Spline = fishSwimRoute.RemovalRecyclingRoad;
                newSram.Speed = boss.speed;
                newSram.Hp = boss.Hp;
                newSram.Award = boss.award;
                newSram.fishType = FishController.FishType.Boss;
                newSram.Play();

                allFishes.Add(newfish);
            }
        });
        _torpedoGun.HurtRange += _proxy.LevelBoard.hurtRangeIncrement;
        _torpedoGun.HurtRange = _torpedoGun.HurtRange >= _proxy.LevelBoard.maxHurtRang ? _proxy.LevelBoard.maxHurtRang : _torpedoGun.HurtRange;
        gunCd -= _proxy.LevelBoard.weaponCDDecrement;
        gunCd = gunCd <= _proxy.LevelBoard.minWeaponCD ? _proxy.LevelBoard.minWeaponCD : gunCd;
        _view.CDTime = gunCd + "S";
        curentScore = roundTargetScore;
        // Writes into the proxy's LevelBoard, so the growth carries into later rounds.
        _proxy.LevelBoard.scoreIncrement += _proxy.LevelBoard.scoreGrowth;
        roundTargetScore += _proxy.LevelBoard.scoreIncrement;
        _view.TargetGold = roundTargetScore;
        _view.CurentGold = curentScore;
        // Every fish type, the boss included, gains HP and speed capped at its maxima, and the
        // changed entry is stored back at index z.
        for (int z = 0; z < _proxy.LevelBoard.fishs.Count; z++)
        {
            OceanFishingProxy.Fish fish = _proxy.LevelBoard.fishs[z];
            fish.Hp += fish.HpIncrement;
            fish.Hp = fish.Hp >= fish.maxHp ? fish.maxHp : fish.Hp;
            fish.speed += fish.speedIncrement;
            fish.speed = fish.speed >= fish.maxSpeed ? fish.maxSpeed : fish.speed;
            _proxy.LevelBoard.fishs[z] = fish;
        }
        // Skips the last entry, the boss, which spawns from the boss timer instead; each type
        // spawns fishNum fish, each a random pick from its names.
        for (int i = 0; i < _proxy.LevelBoard.fishs.Count - 1; i++)
        {
            OceanFishingProxy.Fish fish = _proxy.LevelBoard.fishs[i];
            string[] fishs = fish.names.ToArray();
            for (int j = 0; j < fish.fishNum; j++)
            {
                int roadNum = Random.Range(0, fishs.Length);
                GameObject newfish = mBufferPool.GetObject(fishs[roadNum]);

                FishController newSram = newfish.GetComponent<FishController>();
                newSram.Spline = fishSwimRoute.RemovalRecyclingRoad;
                newSram.Speed = fish.speed;
                newSram.Hp = fish.Hp;
                newSram.Award = fish.award;
                newSram.fishType = FishController.FishType.Minim;
                newSram.Play();

                allFishes.Add(newfish);
            }
        }
        isGaming = true;
    }

    /// <summary>
    /// Plays a pooled bubble at each fish, gives the fish's spline back to fishSwimRoute and
    /// recycles the fish. The 2 s delay and the recycle callback are set once per bubble object,
    /// because a pooled bubble keeps them.
    /// </summary>
    private void Clear()
    {
        foreach (GameObject t in allFishes)
        {
            GameObject par = parBufferPool.GetObject();
            par.transform.position = t.transform.position;
            par.GetComponent<ParticleSystem>().Play();
            var recycle = par.GetComponent<Ef_RecycleDelay>();
            if (recycle.recycle == null)
            {
                recycle.delay = 2;
                recycle.recycle = RecycleBubble;
            }
            fishSwimRoute.RemovalRecyclingRoad = t.GetComponent<FishController>().Spline;
            mBufferPool.Recycle(t);
        }
        allFishes.Clear();
    }

    private System.Collections.IEnumerator delayToDo(float delayTime, UnityAction action)
    {
        yield return new WaitForSeconds(delayTime);
        action();
    }

    //回收粒子
    void RecycleParticle(GameObject par)
    {
        mBufferPool.Recycle(par);
    }

    void RecycleBubble(GameObject par)
    {
        parBufferPool.Recycle(par);
    }

    /// <summary>
    /// The gyro yaw is taken before spawning, so CameraFollow treats the starting heading as
    /// forward.
    /// </summary>
    private void GameStart()
    {
        isGaming = true;

        _torpedoGun.Load();
        offsetY = - GyroPlayerNewController.Instance.GetRotation().eulerAngles.y;
        Generate();
    }

    /// <summary>
    /// Timers are null-checked because this can run before Generate has created them, e.g. from the
    /// back dialog during the guide. Unlike Clear, fish are stopped and recycled without bubbles
    /// and without handing back their splines.
    /// </summary>
    private void GameStop()
    {
        isGaming = false;
        if (_timer != null)
        {
            Timer.Instance.CancelTimer(_timer.Tid);
        }
        if (_bossTimer != null)
        {
            Timer.Instance.CancelTimer(_bossTimer.Tid);
        }

        foreach (GameObject fish in allFishes)
        {
            fish.GetComponent<FishController>().Stop();
            mBufferPool.Recycle(fish);
        }
        allFishes.Clear();
    }

    private void Victory()
    {
        isGaming = false;
    }

    private void TimeOut()
    {
        isGaming = false;
        Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.DEFEATED);
    }

    /// <summary>
    /// After the game is decided, the back button leaves straight to the Hall; otherwise it opens
    /// the confirm dialog and disables trigger input until Cancel or Confirm.
    /// </summary>
    private void BackHall()
    {
        if (!notBack)
        {
            if (_proxy.IsVictory || _proxy.IsDefeat || _proxy.IsTAS)
            {
                isGaming = false;
                SceneMgr.Instance.ChangeSceneNotShowScp("Hall");
                return;
            }
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
            _view.ShowBack();
            ExternalConnectionScripts.Instance.canTrigger = false;
        }
    }

    /// <summary>
    /// Time-attack and defeat go to the Hall and clear their flag; any other case, such as a
    /// victory, reloads the battle scene.
    /// </summary>
    private void GameOver()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        if (_proxy.IsTAS)
        {
            isGaming = false;
            SceneMgr.Instance.ChangeScene("Hall");
            _proxy.IsTAS = false;
        }
        else if (_proxy.IsDefeat)
        {
            isGaming = false;
            SceneMgr.Instance.ChangeSceneNotShowScp("Hall");
            _proxy.IsDefeat = false;
        }
        else
        {
            SceneMgr.Instance.ChangeScene("Battle_OceanFishing");
        }
    }

    /// <summary>
    /// On each tick while playing it updates the time bar, steers the camera, fires if the trigger
    /// is held, then refills the cooldown circle. E.g. gunCd 2 with 0.5 s left gives fillAmount 1 -
    /// 0.5/2 = 0.75; once the time passes nextTime, the circle is full and cdDone becomes true.
    /// </summary>
    public override void FixUpdate()
    {
        base.FixUpdate();
        if (!isGaming)
        {
            return;
        }

        if (_timer != null)
        {
            _view.TimeProgress.fillAmount = _timer.CurrentRemainingTime / roundTime;
        }
        CameraFollow();

        // TriggerOn runs before the cdDone early return, so a held trigger fires on the tick after
        // the cooldown completes.
        if (!isTriggerUp)
        {
            TriggerOn();
        }
        if (cdDone)
        {
            return;
        }
        float time = Time.realtimeSinceStartup;
        if (time <= nextTime)
        {
            _view.CDCircle.fillAmount = 1 - (nextTime - time) / gunCd;
            return;
        }
        _view.CDCircle.fillAmount = 1f;
        cdDone = true;
    }

    /// <summary>
    /// Rebuilds the fish pool with cheqiyu as its default prefab and registers each named prefab,
    /// so GetObject can return any of them by name. It then spawns every non-boss type and
    /// schedules the boss and round timers.
    /// </summary>
    private void Generate()
    {
        const string path = "Prefab/Model/OceanFishing/";
        string cheqiyu = path + "cheqiyu";

        mBufferPool = new BufferPool(Resources.Load<GameObject>(cheqiyu), Battle_OceanFishingMgr.Instance.transform, 1);

        string[] fishs = { "denglongyu", "dianmanyu", "dinianyu", "fangyu", "haigui", "hetun",
        "jianyu", "jinqiangyu", "shayu", "shiziyu", "tianshiyu", "xiaochouyu", "xiaohuangyu" };
        for (int i = 0; i < fishs.Length; i++)
        {
            string filePath = path + fishs[i];
            mBufferPool.Register(Resources.Load<GameObject>(filePath));
        }

        for (int i = 0; i < _proxy.LevelBoard.fishs.Count - 1; i++)
        {
            OceanFishingProxy.Fish fish = _proxy.LevelBoard.fishs[i];
            string[] className = fish.names.ToArray();
            for (int j = 0; j < fish.fishNum; j++)
            {
                int roadNum = Random.Range(0, className.Length);
                GameObject newfish = mBufferPool.GetObject(className[roadNum]);
                allFishes.Add(newfish);
                FishController newSram = newfish.GetComponent<FishController>();
                newSram.Spline = fishSwimRoute.RemovalRecyclingRoad;
                newSram.Speed = fish.speed;
                newSram.Hp = fish.Hp;
                newSram.Award = fish.award;
                newSram.fishType = FishController.FishType.Minim;
                newSram.Play();
            }
        }
        _bossTimer = Timer.Instance.AddScaleTimer(0, 1, _proxy.LevelBoard.bossBornTime, (int id) =>
        {
            _view.BossComing();
            OceanFishingProxy.Fish boss = _proxy.LevelBoard.fishs[_proxy.LevelBoard.fishs.Count - 1];
            string[] bosss = boss.names.ToArray();
            for (int i = 0; i < bosss.Length; i ++)
            {
                GameObject newfish = mBufferPool.GetObject(bosss[i]);
                allFishes.Add(newfish);
                FishController newSram = newfish.GetComponent<FishController>();
                newSram.Spline = fishSwimRoute.RemovalRecyclingRoad;
                newSram.Speed = boss.speed;
                newSram.Hp = boss.Hp;
                newSram.Award = boss.award;
                newSram.fishType = FishController.FishType.Boss;
                newSram.Play();
            }
        });
        _timer = Timer.Instance.AddScaleTimer(0, 1, _proxy.LevelBoard.roundTime, (int id) =>
        {
            Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.DEFEATED);
        });
    }

    private void SupplyFish(GameObject diedFish)
    {
        // Unity's "(Clone)" suffix is stripped so the pool is asked for the prefab name. The
        // replacement copies speed, award and type and starts at MaxHp, not at the dead fish's
        // current HP.
        string fishName = diedFish.name.Contains("(Clone)") ? diedFish.name.Replace("(Clone)", string.Empty) : diedFish.name;
        GameObject newfish = mBufferPool.GetObject(fishName);
        allFishes.Add(newfish);
        FishController newSram = newfish.GetComponent<FishController>();
        FishController rawSram = diedFish.GetComponent<FishController>();
        newSram.Spline = fishSwimRoute.RemovalRecyclingRoad;
        newSram.Speed = rawSram.Speed;
        newSram.Hp = rawSram.MaxHp;
        newSram.Award = rawSram.Award;
        newSram.fishType = rawSram.fishType;
        newSram.Play();
    }

    /// <summary>
    /// Cancels whichever timers exist, shows the AR camera object that Init hid, and destroys the
    /// view.
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        GameMgr.Instance.StopGameCoroutine(ShowTips());
        if (_timer != null)
        {
            Timer.Instance.CancelTimer(_timer.Tid);
        }
        if (_bossTimer != null)
        {
            Timer.Instance.CancelTimer(_bossTimer.Tid);
        }
        ARCameraController.Instance.gameObject.SetActive(true);
        UIManager.Instance.DestroyUI(UIViewID.OCEANFISHING_VIEW);
    }
}
