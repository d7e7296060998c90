/*
 * Runs one level of the Christmas gift shooting game under PureMVC. The constructor resolves the
 * view and two proxies and calls Init, which builds a passer-by controller and a villain
 * controller on spline paths from the current level's board. Level 1 first shows a guide; other
 * levels start after a short delay. GameStart begins spawning, sets the player's HP and starts a
 * countdown whose expiry sends a DEFEATED tip. Objects announced by ADD_RICHPASSER go into a
 * RichPasser list that robbers draw from through ASK_ROB and ROB_DONE. After a result, GameStop
 * freezes everything, and a new trigger press and release leaves the scene or replays it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using FluffyUnderware.Curvy;
using DG.Tweening;

//圣诞节送礼物副本

public class Battle_ChristmasGiftMediator : Mediatorx
{
    #region - Rocker Value -
    //左摇杆默认值为 X:-1 & Y:-1 ,原点为 X:0 Y:0
    private bool isTriggerUp = true;
    /// <summary>
    /// Becomes true 0.65 s after a result (ShowIsNotOpenStar). Until then, trigger input on the
    /// result screen is ignored.
    /// </summary>
    private bool isNotOpen = false;
    /// <summary>
    /// Guard so the result-screen delay coroutine starts only once, whichever of victory or defeat
    /// comes first.
    /// </summary>
    private bool isNotOpenStar = false;
    /// <summary>
    /// BackHall responds only while this is false.
    /// </summary>
    private bool notBack =false;
    /// <summary>
    /// True between GameStart and GameStop. It gates shooting, the per-frame camera update and the
    /// countdown display.
    /// </summary>
    private bool isGaming = false;
    private float xInput = 0f;
    private float yInput = 0f;
    private const float MONORIGIN = 0.0f;
    private const float MONUP = 1.0f;
    private const float MONDOWN = -1.0f;
    private const float MONLEFT = -1.0f;
    private const float MONRIGHT = 1.0f;
    /// <summary>
    /// Armed by a valid press on the result screen. The matching release then runs GameOver or
    /// returns to the hall.
    /// </summary>
    private bool isGo = false;
    /// <summary>
    /// Negated gyro yaw taken at GameStart. Adding it makes the player's facing at start the
    /// camera's zero yaw.
    /// </summary>
    private float offsetY = 0f;
    /// <summary>
    /// Share of the heart bar for one gift, 1/heartTarget. For example, heartTarget 20 gives 0.05
    /// per gift, and the same amount is taken back per robbery.
    /// </summary>
    private float heartOffset = 0f;
    #endregion

    private readonly Battle_ChristmasGiftView _view;
    private readonly HallProxy _hallProxy;
    private readonly ChristmasGiftProxy _proxy;
    /// <summary>
    /// Set by Guild_OK. A trigger press advances the guide only while this is true, and the press
    /// clears it until the view sends Guild_OK again.
    /// </summary>
    private bool isGuildOpen = false;
    /// <summary>
    /// The guide page passed to ShowGuild. It starts at 1, the page Init shows on level 1.
    /// </summary>
    private int guildIndex = 1;
    Ticker _timer;
    PasserbyController passerbyController;
    VillainController villainController;
    Transform mainCamera;
    GiftGunController giftGunController;
    bool isCanSquat;
    /// <summary>
    /// The view and proxies are resolved before Init, because Init reads _proxy.LevelBoard and
    /// writes to _view at once.
    /// </summary>
    public Battle_ChristmasGiftMediator(string mediatorName, object obj)
      : base(mediatorName, obj)
    {
      _view = obj as Battle_ChristmasGiftView;
      _proxy = (((Facadex)(Facadex.Instance)).RetrieveProxy("CHRISTMASGIFT_PROXY") as ChristmasGiftProxy);
      _hallProxy = (((Facadex)(Facadex.Instance)).RetrieveProxy("HALL_PROXY") as HallProxy);
      Init();
    }

    string Path_save;
    string destination;
    float directionLength;
    Vector3 directionVector;

    /// <summary>
    /// Only names listed here reach HandleNotification. A name handled in the switch but missing
    /// here is never delivered.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
      IList<string> list = new List<string>();
      list.Add("SHOWTIPS");
      list.Add("TRIGGER_PRESSED");
      list.Add("TRIGGER_PRESSED_UP");
      list.Add("DESTROY_ENEMY");
      list.Add("Guild_OK");
      list.Add("CHANGE_WEAPON");
      list.Add("CHANGE_WEAPON_UP");
      list.Add("ON_CHANGE_VIEW");
      list.Add("ON_CHANGE_VIEW_UP");
      list.Add("KEY_UP");
      list.Add("TRANSITION_OVER");
      
      list.Add("ROB_DONE");
      list.Add("ASK_ROB");
      list.Add("ADD_RICHPASSER");
      list.Add("SHOW_HP");
      list.Add("ADD_OBJECT");
      return list;
    }

    //对应事件的处理方法
    public override void HandleNotification(INotification notification) {
      switch (notification.Name) {
        case "SHOWTIPS":
          Debug.Log((CommonTips)notification.Body);
          if ((CommonTips)notification.Body == CommonTips.VICTORY) {//胜利
            if (_proxy.IsDefeat) return;
            GameStop();
            // Advances to the next level unless this was the last one. For example, with LevelNum
            // 5, winning level 4 sets NowLevel to 5 and IsVictory; winning level 5 sets IsTAS and
            // leaves NowLevel unchanged.
            if (_proxy.NowLevel < _proxy.LevelNum) {
              _proxy.IsVictory = true;
              _proxy.NowLevel++;
            } else {
              _proxy.IsTAS = true;
            }
            // Raises the stored maximum for this game type when the new NowLevel exceeds it, then
            // persists it.
            if (_proxy.NowLevel > _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType]) {
              _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType] = _proxy.NowLevel;
              _hallProxy.RecordPlayerPrefs(_hallProxy.gameType);
              _hallProxy.SavePlayerPrefs("CHRISTMASGIFT_LU_LEVEL");
            }
            // Starts the 0.65 s wait that enables result-screen input.
            if(!isNotOpenStar) {
              isNotOpenStar = true;
              GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
            }

            Debug.Log("Victory in Mediator!!");
            _view.ShowTips(CommonTips.VICTORY);
          } else if ((CommonTips)notification.Body == CommonTips.DEFEATED) {//失败
            // A timeout reaches this case after the timer callback has already called GameStop.
            // GameStop tolerates the second call.
            GameStop();
            _proxy.IsDefeat = true;
            _view.ShowTips(CommonTips.DEFEATED);
            if(!isNotOpenStar) {
              isNotOpenStar = true;
              GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
            }
            Debug.Log("Defeated in Mediator!!");
          }
          break;
        case "Guild_OK": {
            isGuildOpen = true;
            break;
          }
        case "TRIGGER_PRESSED": {
            // Once a result exists, a press does nothing but arm isGo, and only if it is a fresh
            // press after the 0.65 s wait.
            if(_proxy.IsTAS || _proxy.IsVictory ||_proxy.IsDefeat) {
              if(isTriggerUp&&isNotOpen){
                isGo =true;
              }
            }
            else if (isGaming) {
              TriggerOn();
            } else if (isGuildOpen) {
              // Guide paging. With 3 guide images, page 1 is already showing, presses show pages 2
              // and 3, and the next press (index 4, not below 4) hides the guide with page 0 and
              // starts the game.
              guildIndex++;
              if (guildIndex< _view.GuildImages.childCount+1)
              {
                isGuildOpen = false;
                _view.ShowGuild(guildIndex);     
              }
              else
              {
                _view.ShowGuild(0);
                isGuildOpen =false;
                isGaming = true;
                GameStart();
              }
            }
            // Marks the trigger as held until TRIGGER_PRESSED_UP arrives.
            if (isTriggerUp)
            {
                isTriggerUp  =false;
            }
            break;
            }
        case "TRIGGER_PRESSED_UP": {
            isTriggerUp  =true;
              // After a win or the final level, the armed release runs GameOver (next level or
              // hall). After a defeat it goes straight to the hall. During play it stops the gun.
              if (_proxy.IsTAS || _proxy.IsVictory) {
                if(isNotOpen&&isGo){               
                  GameOver();
                   
                }
              }else if(_proxy.IsDefeat){
                if(isNotOpen&&isGo){
                  SceneMgr.Instance.ChangeScene("Hall");
                }
                }else if (isGaming) {
                  TriggerRelease();
                }
                break;
        }                         
        case "CHANGE_WEAPON":
          break;
        case "CHANGE_WEAPON_UP":
          break;

        case "ON_CHANGE_VIEW":
          break;
        case "ON_CHANGE_VIEW_UP":
          break;

        case "DESTROY_ENEMY": {
            break;
          }
          /* ------------------恶棍有关----------------- */
        case "ROB_DONE": {
            // The body is the robber. The target it just robbed leaves the rich list, and one
            // heart share is subtracted from the bar.
            GameObject body = (GameObject)notification.Body;
            Debug.Log(body.name + " Rob Done");
            Transform popTarget = body.GetComponent<BadWalkerController>().CurRobTarget;
            if (popTarget != null) {
              passerbyController.RichPasser.Remove(popTarget.gameObject);
              _view.AddHeart(-heartOffset);
            }
            // 抢完这个人，这个人消失了，再去看看还有没有其他值得抢的人
            if (passerbyController.RichPasser.Count > 0) {
              foreach (var item in passerbyController.RichPasser) {
                Debug.Log(item.name);
              }
              body.GetComponent<BadWalkerController>().Rob(ChooseRobTarget(body));
              //开始抢劫
              //没有值得抢的，抢不了就跑走，路上去等下一次
            } else {
              body.GetComponent<BadWalkerController>().CurRobTarget = null;
              body.GetComponent<BadWalkerController>().KeepWalking();
            }
            break;
          }
        case "ASK_ROB": {
            GameObject body = (GameObject)notification.Body;
            // With no rich passer available, the robber is left as it is.
            if (passerbyController.RichPasser.Count > 0) {
              body.GetComponent<BadWalkerController>().Rob(ChooseRobTarget(body));
            }
            break;
          }
        case "ADD_RICHPASSER": {
            GameObject go = (GameObject)notification.Body;
            passerbyController.RichPasser.Add(go);
            break;
          }
        case "SHOW_HP": {
            float hp = (float)notification.Body;
            // The HP bar only moves down. A value at or above the current fill is ignored.
            if (_view.PlayerHp.fillAmount > hp) {
              _view.PlayerHp.fillAmount = hp;
              _view.ShowInsufficient();//画面挡板提示角色体力不足
            }
            break;
          }
        case "ADD_OBJECT": {
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("CS_FULL"));
            _view.AddHeart(heartOffset);
            break;
          }


      }

    }

    /// <summary>
    /// 选择一个行人去抢
    /// </summary>
    /// <param name="robber"></param>
    /// <returns></returns>
    private GameObject ChooseRobTarget(GameObject robber) {
      GameObject[] arr = passerbyController.RichPasser.ToArray();
      float minDis = Vector3.Distance(robber.transform.position, arr[0].transform.position);
      int index = 0;
      for (int i = 0; i < arr.Length; i++) {
        float dis = Vector3.Distance(robber.transform.position, arr[i].transform.position);
        if (minDis > dis) {
          minDis = dis;
          index = i;
        }
      }
      GameObject obj = arr[index];
      passerbyController.RichPasser.Remove(obj);
      Debug.Log("选中的抢劫对象是：" + obj.name);
      return obj;
    }

    private void TriggerOn()
    {
        giftGunController.Shot();
    }

    private void TriggerRelease()
    {
      giftGunController.StopShooting();
    }

    private IEnumerator WaitToRun(float time, UnityAction action)
    {
      // The delay is clamped to 0–10 s, so 15 waits 10 s and -1 waits 0.
      yield return new WaitForSeconds(Mathf.Clamp(time, 0, 10.0f));
      action.Invoke();
    }

    /// <summary>
    /// Applies gyro pitch and yaw with roll dropped, then turns the result about world up by
    /// offsetY. This makes the yaw held at GameStart look straight ahead.
    /// </summary>
    private void CameraFollow() {

      Vector3 vec = GyroPlayerNewController.Instance.GetRotation().eulerAngles;
      Quaternion quaternion = Quaternion.Euler(vec.x, vec.y, 0);
      mainCamera.rotation = Quaternion.Euler(0, offsetY, 0) * quaternion;
    }
    /// <summary>
    /// 输入值都是-1~1
    /// </summary>
    /// <param name="x"></param>
    private void MoveUpXRocker(float x) {
      xInput = x;
    }
    /// <summary>
    /// 输入值都是-1~1
    /// </summary>
    /// <param name="y"></param>
    private void MoveUpYRocker(float y) {
      yInput = y;
    }

    IEnumerator ShowIsNotOpenStar() {
      yield return new WaitForSeconds(0.65f);
      isNotOpen = true;
    }

    /// <summary>
    /// Result flags are reset first, so a level reloaded after a win or loss starts clean.
    /// </summary>
    private void Init() {
      Debug.Log("Init");
      /* 重置胜利defeat的状态 */
      ARCameraController.Instance.SetWebCamActive(false);
      ARCameraController.Instance.gameObject.SetActive(false);

      ExternalConnectionScripts.Instance.OpenTestVirtual(false,false);


      _proxy.IsVictory = false;
      _proxy.IsTAS = false;
      _proxy.IsDefeat = false;
      _view.LevelText = _proxy.NowLevel;

      /* 判断是否开启测试模式 */
      if(!ExternalConnectionScripts.Instance.GetIsOpenTestVirtual()) {
        // The on-screen trigger is hidden unless the virtual test mode is on.
        _view.Trigger.transform.parent.gameObject.SetActive(false);
      }

      ExternalConnectionScripts.Instance.canTrigger = true;
      FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("CHRISTMASGIFT_BG"), true);
      ButtonAddClick();


      // Each child of Paths is a group of splines. PathsVillain is indexed with the same count, so
      // it needs at least as many children.
      int pathNum = Battle_ChristmasGiftMgr.Instance.transform.Find("Paths").childCount;
      Transform[] ps = new Transform[pathNum];

      heartOffset = 1f/_proxy.LevelBoard.heartTarget;
      /* 数据 局内设置 */
      for (int i = 0; i < pathNum; i++) {
        ps[i] = Battle_ChristmasGiftMgr.Instance.transform.Find("Paths").GetChild(i);
      }
      Transform[] psv = new Transform[pathNum];

      for (int i = 0; i < pathNum; i++) {
        psv[i] = Battle_ChristmasGiftMgr.Instance.transform.Find("PathsVillain").GetChild(i);
      }
      mainCamera = GameObject.FindWithTag("MainCamera").transform;
      passerbyController = new PasserbyController(ps, _proxy.LevelBoard.passerbyNum, _proxy.LevelBoard.passerGiftTarget, _proxy.LevelBoard.passTime, _proxy.LevelBoard.passSpeed);
      villainController = new VillainController(psv, _proxy.LevelBoard.spawners);
       giftGunController = mainCamera.Find("GiftGun").GetComponent<GiftGunController>();
     
      // Level 1 waits for the guide to finish before GameStart. Other levels start after 0.5 s.
      if (_proxy.NowLevel == 1) {
        _view.ShowGuild(guildIndex);
      } else {
        GameMgr.Instance.SetGameCoroutine(delay());
      }
    }
    IEnumerator delay() {
      yield return new WaitForSeconds(0.5f);
      GameStart();
    }

    private Color RandomColor() {
      float r = UnityEngine.Random.Range(0.0f, 1.0f);
      float g = UnityEngine.Random.Range(0.0f, 1.0f);
      float b = UnityEngine.Random.Range(0.0f, 1.0f);
      return new Color(r, g, b, 1.0f);
    }

    #region - Events -
    /// <summary>
    /// The on-screen trigger re-sends the same notifications as the hardware trigger, so both share
    /// one handling path.
    /// </summary>
    private void ButtonAddClick() {
      _view.BackBtn.onClick.AddListener(BackHall);
      _view.NextBtn.onClick.AddListener(GameOver);
      _view.CancelBtn.onClick.AddListener(BackCancel);
      _view.ConfirmBtn.onClick.AddListener(BackConfirm);
      EventTriggerListener.Get(_view.Trigger.gameObject).onDown = TriggerDwon;
      EventTriggerListener.Get(_view.Trigger.gameObject).onUp = TriggerUp;
    }
    private void BackConfirm() {
      GameStop();
      SceneMgr.Instance.ChangeScene("Hall");
    }

    private void BackCancel() {
      _view.Hideback();
      // Trigger input is re-enabled only if no result has been reached yet.
      if(_proxy.IsVictory||_proxy.IsDefeat)return;
      ExternalConnectionScripts.Instance.canTrigger = true;
          }
    private void TriggerDwon() {
      Facadex.Instance.SendNotification("TRIGGER_PRESSED");
    }
    private void TriggerUp() {
      Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
    }

    #endregion

    #region - Normal -

    IEnumerator ShowTips() {
      yield return new WaitForSeconds(0.8f);
      GameStart();
    }

    private void GameStart() {
      passerbyController.Start();
      villainController.Start();
      isGaming = true;
      // Captured after the controllers start, so the camera's zero yaw matches the facing at the
      // moment play begins.
      offsetY = -GyroPlayerNewController.Instance.GetRotation().eulerAngles.y;
      /* 给角色体力初始化 */
      GameObject go = GameObject.FindWithTag("Player");

      go.GetComponent<CGPlayer>().HP = _proxy.LevelBoard.playerHP;

      // The timer's remaining time feeds the countdown in FixUpdate. When it fires, play stops and
      // a DEFEATED tip is sent.
      _timer = Timer.Instance.AddScaleTimer(0, 1, _proxy.LevelBoard.gameTime, (id) => {
        GameStop();
        Debug.Log("Time is Out!!");
        Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.DEFEATED);
      });
    }

    private void GameStop() {
      isGaming = false;
      // _timer is null until GameStart runs, for example when the player confirms leaving during
      // the level-1 guide.
      if (_timer != null)
        Timer.Instance.CancelTimer(_timer.Tid);
      if (passerbyController != null)
        passerbyController.Stop();
      if (villainController != null)
        villainController.Stop();
      giftGunController.StopShooting();
    }

    private void Victory() {
      isGaming = false;
    }

    private void TimeOut() {
      isGaming = false;
      Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.DEFEATED);
    }

    private void BackHall() {
      if (!notBack) {
        // After a result, Back leaves at once. Otherwise it opens the confirm dialog and blocks
        // trigger input until cancel or confirm.
        if (_proxy.IsVictory||_proxy.IsDefeat||_proxy.IsTAS) {
          isGaming = false;
          SceneMgr.Instance.ChangeScene("Hall");
          return;
        }
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        _view.ShowBack();
        ExternalConnectionScripts.Instance.canTrigger = false;
      }
    }
    /// <summary>
    /// Replaying the battle scene after a win plays the next level, because NowLevel was already
    /// incremented. Flags are cleared only on the paths that go to the hall.
    /// </summary>
    private void GameOver() {
      FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
      if (_proxy.IsTAS) {
        isGaming = false;
        SceneMgr.Instance.ChangeScene("Hall");
        _proxy.IsTAS = false;
      } else if (_proxy.IsDefeat) {
        isGaming = false;
        SceneMgr.Instance.ChangeScene("Hall");
        _proxy.IsDefeat = false;
      } else {
        // 重新开始
        SceneMgr.Instance.ChangeScene("Battle_ChristmasGift");
      }

    }

    #endregion
    public override void FixUpdate()
    {
        base.FixUpdate();

        // Nothing updates outside active play, so the countdown and camera freeze at the result.
        if (!isGaming) return;
        if (_timer != null)
          _view.LastTime = (int)_timer.CurrentRemainingTime;
        this.CameraFollow();
    }

    public override void OnRemove()
    {
        base.OnRemove();
      GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
      GameMgr.Instance.StopGameCoroutine(ShowTips());
      ARCameraController.Instance.gameObject.SetActive(true);
      UIManager.Instance.DestroyUI(UIViewID.CHRISTMASGIFT_VIEW);
    }
    /// <summary>
    /// Spawns villains on a timer per spawner entry and walks each along a spline chosen
    /// round-robin. It keeps the spawned objects so Stop can freeze them.
    /// </summary>
    public class VillainController {

      Dictionary<Transform, int> dicPathNum = new Dictionary<Transform, int>();                              //所有路径下标对照表
      List<ChristmasGiftProxy.Spawner> _spawners = new List<ChristmasGiftProxy.Spawner>();                   //所有生成器数据
      List<int> _timerIds = new List<int>();                                                                  //计时器队列
      BufferPool _pool;                                                                                       //对象池
      int pathIndex;                                                                                          //当前路径器下标
      List<GameObject> allVillains;                                                                           //小偷对象队列

      Transform[] pPaths;

      /// <summary>
      /// 构造器 （初始化路径信息，小偷信息）
      /// </summary>
      /// <param name="paths"></param>
      /// <param name="spawners"></param>
      public VillainController(Transform[] paths, List<ChristmasGiftProxy.Spawner> spawners) {
        _spawners = spawners;
        pPaths = paths;
        // Each path group starts its spline cursor at 0.
        for (int i = 0; i < pPaths.Length; i++) {
          dicPathNum.Add(pPaths[i], 0);
        }
        allVillains = new List<GameObject>();
        _timerIds = new List<int>();
      }

      public void Start() {                                                                                                             //开启方法
        string dirWay = "Prefab/Model/ChristmasGift/";
        string strPathRobber = dirWay + "Robber_Brown";
        string strPathPimp = dirWay + "Pimp_White";
        _pool = new BufferPool(Resources.Load<GameObject>(strPathRobber), Battle_ChristmasGiftMgr.Instance.pool, 3);
        _pool.Register(Resources.Load<GameObject>(strPathPimp));
        //遍历生成器列表，根据数据生成不同类型的小偷
        for (int i = 0; i < _spawners.Count; i++) {
          ChristmasGiftProxy.Spawner sp = _spawners[i];
          // sp is declared inside the loop, so each timer's closure spawns with its own spawner's
          // name, speed and gift target.
          var _timerId = Timer.Instance.AddScaleTimer(sp.spawnInterval, sp.spawnNum, sp.spawnTime, (id) => {
            Spawn(sp.spawnName, sp.moveSpeed, sp.giftTarget);
          }).Tid;
          _timerIds.Add(_timerId);
        }
      }

      //生成小偷方法
      private void Spawn(string _name, float moveSpeed, int giftTarget) {
        // Two-level round-robin: pathIndex cycles the groups, and each group's cursor cycles its
        // splines. With groups holding 3 and 2 splines, spawns use g0s0, g1s0, g0s1, g1s1, g0s2,
        // g1s0.
        int leng = dicPathNum[pPaths[pathIndex]];
        CurvySpline cs = pPaths[pathIndex].GetChild(leng).GetComponent<CurvySpline>();
        dicPathNum[pPaths[pathIndex]] = (dicPathNum[pPaths[pathIndex]] + 1) % pPaths[pathIndex].childCount;
        pathIndex = (pathIndex + 1) % pPaths.Length;

        GameObject go = _pool.GetObject(_name);
        WalkerController wc = go.GetComponent<WalkerController>();
        wc.pathTransform = cs.transform;
        wc.AbsolutePosition = 0;
        wc.Spline = cs;
        wc.WalkSpeed = moveSpeed;
        wc.LoveTarget = giftTarget;
        wc.Play();
        // Pooled objects are reused, so old end-of-path callbacks are cleared before a new one is
        // added; otherwise they would pile up.
        wc.OnEndReached.RemoveAllListeners();
        wc.OnEndReached.AddListener((id) => {
          allVillains.Remove(go);
          Debug.Log("回收小偷对象");
          _pool.Recycle(go);
        });
        wc.Activate();
        allVillains.Add(go);
      }

      //关闭方法
      public void Stop() {
        // Cancels all spawn timers and freezes every live villain with its animation off. Nothing
        // is recycled here.
        foreach (var item in _timerIds) {
          Timer.Instance.CancelTimer(item);
        }
        foreach (var item in allVillains) {
          item.GetComponent<WalkerController>().Stop();
          item.GetComponent<Animator>().enabled = false;
        }
      }
    }

    /// <summary>
    /// Keeps a crowd of passers-by walking the spline paths. It also holds RichPasser, which the
    /// mediator fills and robbers consume.
    /// </summary>
    public class PasserbyController {
      
      //BufferPool初始化
      BufferPool pool;

      // 每条道路下的当前下标
      Dictionary<Transform, int> dicPathNum = new Dictionary<Transform, int>();

      Transform[] pPaths;

      float pTime;
      int pNum;
      int pGiftTarget;
      float pSpeed;

      // 计时器id
      int tId;
      // 生成是否完成
      bool spawnDone;
      string[] pNames;

      // 所有行人队列
      List<GameObject> allPasser;
      // 那行人队列
      List<GameObject> richPasser;

      // 生成下标
      int pathIndex;

      public List<GameObject> AllPasser {
        get {
          return allPasser;
        }
      }
      public List<GameObject> RichPasser {
        get {
          return richPasser;
        }
      }

      /// <summary>
      /// All values come from the level board: path groups, passer count, gift target per passer,
      /// total spawn time and walk speed.
      /// </summary>
      public PasserbyController(Transform[] paths, int pnum, int giftTarget, float ptime, float ps) {
        pPaths = paths;
        pTime = ptime;
        pNum = pnum;
        pGiftTarget = giftTarget;
        pSpeed = ps;
        allPasser = new List<GameObject>();
        richPasser = new List<GameObject>();
        for (int i = 0; i < pPaths.Length; i++) {
          dicPathNum.Add(pPaths[i], 0);
        }
      }

      public void Start() {
        pNames = new string[]{ "BusinessMan_Black", "BusinessMan_White", "Hobo_Brown", "Prostitute_Brown",
                "Punk_White", "RoadWorker_Black", "StreetMan_Black", "Waitress_Brown" };
        string dirWay = "Prefab/Model/ChristmasGift/";
        string strPath = dirWay + pNames[0];
        pool = new BufferPool(Resources.Load<GameObject>(strPath), Battle_ChristmasGiftMgr.Instance.pool, 1);
        for (int i = 1; i < pNames.Length; i++) {
          string strPathN = dirWay + pNames[i];
          pool.Register(Resources.Load<GameObject>(strPathN));
        }
        // Spawns are spread evenly over pTime. For example, 30 s and 10 passers spawn one every 3
        // s.
        float interTime = pTime / pNum;
        tId = Timer.Instance.AddScaleTimer(interTime, pNum, 0, (id) => {
          SpawnPasser();
        }).Tid;
      }

      /// <summary>
      /// Uses the same group and spline round-robin as the villains, with a random prefab from
      /// pNames. It adds a WalkerController if the prefab lacks one.
      /// </summary>
      private void SpawnPasser() {
        int leng = dicPathNum[pPaths[pathIndex]];
        CurvySpline cs = pPaths[pathIndex].GetChild(leng).GetComponent<CurvySpline>();
        dicPathNum[pPaths[pathIndex]] = (dicPathNum[pPaths[pathIndex]] + 1) % pPaths[pathIndex].childCount;
        pathIndex = (pathIndex + 1) % pPaths.Length;

        int r = UnityEngine.Random.Range(0, pNames.Length);
        GameObject go = pool.GetObject(pNames[r]);
        if (!go.GetComponent<WalkerController>()) {
          go.AddComponent<WalkerController>();
        }
        WalkerController wc = go.GetComponent<WalkerController>();

        wc.AbsolutePosition = 0;
        wc.Spline = cs;
        wc.WalkSpeed = pSpeed;
        wc.LoveTarget = pGiftTarget;
        wc.Play();
        wc.OnEndReached.RemoveAllListeners();
        // At path end, any attached heart is returned to its pool. A robber still chasing this
        // passer is released back to its route, and the passer is removed from both lists and
        // recycled. A replacement is spawned, so each passer finishing keeps the crowd size up.
        wc.OnEndReached.AddListener((id) => {
          if (go.transform.Find("Love")) {
            Battle_ChristmasGiftMgr.Instance.RecycleHeart(go.transform.Find("Love").gameObject);
          } else if (go.transform.Find("Love(Clone)")) {
            Battle_ChristmasGiftMgr.Instance.RecycleHeart(go.transform.Find("Love(Clone)").gameObject);
          }
          Transform robber = go.GetComponent<WalkerController>().CurRobber;
          if (robber != null) {
            if (robber.gameObject.activeSelf) {
              robber.GetComponent<BadWalkerController>().StopChasing();
              robber.GetComponent<BadWalkerController>().KeepWalking();
            }
            robber = null;
          }
          // Removing inside the foreach is followed at once by break, so the enumeration does not
          // continue over the changed list.
          foreach (var item in richPasser) {
            if (item == go) {
              richPasser.Remove(item);
              Debug.Log("移除有爱心行人");
              break;
            }
          }
          allPasser.Remove(go);
          pool.Recycle(go);
          SpawnPasser();
        });

        allPasser.Add(go);
      }

      public void Stop() {
        // Stops further spawns, then freezes all live passers and their animations.
        Timer.Instance.CancelTimer(tId);
        foreach (var item in allPasser) {
          item.GetComponent<WalkerController>().Stop();        //停未死亡的行人
          item.GetComponent<Animator>().enabled = false;
        }
      }
      /// <summary>
      /// Freezes passers like Stop, but leaves the spawn timer running.
      /// </summary>
      public void Clear() {
        foreach (var item in allPasser) {
          item.GetComponent<WalkerController>().Stop();        //关已死亡的行人
          item.GetComponent<Animator>().enabled = false;
        }
      }
    }
  }
