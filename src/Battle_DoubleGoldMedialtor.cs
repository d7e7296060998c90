/*
 * Runs one level of a crossbow shooting game and connects view, proxies, pooled scene objects and
 * timers. The constructor calls InitGolds, which builds the object pools, places the crossbow and
 * calls LoadParameters. LoadParameters starts the ShowTips coroutine, and that coroutine starts
 * the round countdown, the reload loop and the balloon spawning. After that, notifications drive
 * play: trigger presses fire arrows, destroy notifications recycle objects and add score, and the
 * countdown callback decides victory or defeat. The SHOWTIPS handler then records level progress
 * and, after a short delay, lets a press or button leave the result. OnRemove cancels timers and
 * returns every tracked object to the pools.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using FluffyUnderware.Curvy;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class Battle_DoubleGoldMedialtor : Mediatorx
{
    private readonly Battle_DoubleGoldView _view;
    private readonly HallProxy _hallProxy;
    private readonly DoubleGoldProxy _dgProxy;

    /// <summary>
    /// Cached countdown ticker for the round. LateUpdate looks it up once from tickId and reads the
    /// remaining time from it.
    /// </summary>
    private Ticker _tick;			//倒计时钟
    /// <summary>
    /// Tid of the round countdown timer. ShowTips sets it, LateUpdate uses it to find the ticker,
    /// and DestroyAll cancels it.
    /// </summary>
    private int tickId;			//计时调度器id
    /// <summary>
    /// Tid of the 0.8-second balloon respawn timer that DestroyBalloon schedules. DestroyAll
    /// cancels it.
    /// </summary>
    private int tickInitId;		//初始化计时器id
    /// <summary>
    /// Shared pool for gold pieces, arrows, balloons and the crossbow; GetObject selects the prefab
    /// by name.
    /// </summary>
    private BufferPool bufferPool;
    /// <summary>
    /// Pool of UI text copies of _view.GetScore used by ShowScore.
    /// </summary>
    private BufferPool mBufferPool;
    /// <summary>
    /// Pool of world TextMesh objects used by GetScore for the value of each hit.
    /// </summary>
    private BufferPool mBufferPool2;
    private Vector3 mScoreVec;          //分数的初始坐标
    private DoubleGoldProxy.Box levelBox;
    private bool isGaming = false;              //正在游戏的状态
    /// <summary>
    /// Sum of the num fields of the level's gold entries. It equals the count of indices placed in
    /// RandomNumbers.
    /// </summary>
    private int goldNum;           //总物体数
    private CurvySpline csForward;          //正向
    private CurvySpline csBackward;         //反向
    /// <summary>
    /// Set by PopArrow after shootCD has elapsed and cleared by OnFire. OnFire only shoots while it
    /// is true.
    /// </summary>
    private bool isLoaded;
    private GameObject CrossBow;              //弓
    /// <summary>
    /// Becomes true 0.65 seconds after a result tip is shown. Until then, TRIGGER_PRESSED ignores
    /// presses on the result screen.
    /// </summary>
    private bool isNotOpen;          //可以关闭结算gif的状态
    /// <summary>
    /// Ensures ShowIsNotOpenStar is started only once per result.
    /// </summary>
    private bool isNotOpenStar;     //不可以打开结算gif的标志
    private List<DoubleGoldProxy.Gold> levelGolds = new List<DoubleGoldProxy.Gold>();           //物体数据
    private List<GameObject> InstaniteBalloons = new List<GameObject>();            //载入的热气球==最大两个1个方向1个。
    private List<GameObject> InstaniteBullets = new List<GameObject>();             //飞出去的子弹
    private List<GameObject> InstaniteGolds = new List<GameObject>();               //掉落的物体
    private List<int> RandomNumbers = new List<int>();          //下一个要加载的数量:索引数
    private static Dictionary<string, int> bph;

    public Battle_DoubleGoldMedialtor(string mediatorName, object obj) : base(mediatorName, obj)
    {
        _view = obj as Battle_DoubleGoldView;

        _dgProxy = Facadex.Instance.RetrieveProxy("DOUBLEGOLD_PROXY") as DoubleGoldProxy;
        _hallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;

        // Runs setup inside the constructor, so the pools and CrossBow already exist before
        // LateUpdate or any notification reaches this mediator.
        InitGolds();
    }

    //接收各种通知
    //******************************************************************
    public override IList<string> ListNotificationInterests()
    {
        // Each name added here has a matching case in HandleNotification.
        IList<string> list = new List<string>();
        list.Add("SHOWTIPS");
        list.Add("TRIGGER_PRESSED");
        list.Add("DESTROY_GOLD");
        list.Add("DESTROY_BULLET");
        list.Add("DESTROY_BALLOON");
        list.Add("SPAWN_GOLD");
        list.Add("SHOW_SCORE");
        return list;
    }

    //处理通知
    public override void HandleNotification(PureMVC.Interfaces.INotification notification)
    {
        switch (notification.Name)
        {
            case "SHOWTIPS":
                // On victory, levels below 12 advance NowLevel by one; at level 12 IsTAS marks the
                // final level as cleared. For example, winning level 5 sets NowLevel to 6 and
                // shows the victory title. Only CH and EN choose a title sprite, so any other
                // language keeps the previous sprite.
                if ((CommonTips)notification.Body == CommonTips.VICTORY)
                {
                    _view.CrossHair.gameObject.SetActive(false);
                    if (_dgProxy.NowLevel < 12)
                    {
                        _dgProxy.NowLevel++;
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                            _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG");
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG_ENGLISH");
                        }
                    }
                    else
                    {
                        _dgProxy.IsTAS = true;
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                            _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
                        }
                    }//恭喜通关
                    //记录最大游戏等级和动物猜解锁等级
                    if (_dgProxy.NowLevel > _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType])
                    {
                        _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType] = _dgProxy.NowLevel;//最大游戏等级
                        _hallProxy.RecordPlayerPrefs(_hallProxy.gameType);//猜动物解锁等级
                        _hallProxy.SavePlayerPrefs("DOUBLEGOLD_LU_LEVEL");
                    }
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }
                }
                else if ((int)(CommonTips)notification.Body == 0)
                {
                    _view.CrossHair.gameObject.SetActive(false);
                    if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                    {
                        _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI");
                    }
                    else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                    {
                        _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI_ENGLISH");
                    }
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }
                }
                    
                // Every tip, including BEGIN, reaches the view; only the result tips above change
                // the title or unlock.
                _view.ShowTips((CommonTips)notification.Body);
                break;
            case "TRIGGER_PRESSED":
                // When a result exists, a press leaves the result only after isNotOpen is set: a
                // cleared game or victory goes through VictoryGameOver, and a defeat goes to the
                // hall. While there is no result, the press fires an arrow.
                if (_dgProxy.IsTAS || _dgProxy.IsVictory)
                {
                    if(isNotOpen)VictoryGameOver();
                }
                else if (_dgProxy.IsDefeat)
                {
                    if (isNotOpen) SceneMgr.Instance.ChangeScene("Hall");
                }
                else
                {
                    OnFire();
                }
                break;
            case "DESTROY_GOLD":
                DestroyGold((GameObject)notification.Body);
                break;
            case "DESTROY_BULLET":
                DestroyBullet((GameObject)notification.Body);
                break;
			case "DESTROY_BALLOON":		//销毁热气球
                DestroyBalloon((GameObject)notification.Body);
                break;
            case "SPAWN_GOLD":
                // The notifying object's position becomes the spawn point of the new gold piece.
                SpawnGold(((GameObject) notification.Body).transform.position);
                break;
            case "SHOW_SCORE":
                // HitNum from the notifying GoldTrigger becomes the exponent that ShowScore
                // displays.
                int score = ((GameObject) notification.Body).GetComponent<GoldTrigger>().HitNum;
                ShowScore(score);
                break;
        }
    }

    IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }
    //******************************************************************

    //初始化物体
    private void InitGolds()
    {
        // Resets the three result flags and shows the level and goal before anything is spawned.
        // This matters because the reloaded scene for the next level runs this again.
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, true);
        ARCameraController.Instance.SetWebCamActive(false);
        _dgProxy.IsVictory = false;
        _dgProxy.IsTAS = false;
        _dgProxy.IsDefeat = false;
        _view.LevelText = _dgProxy.NowLevel;
        _view.GoalText.text = _dgProxy.LevelBoard.goalScore.ToString();
        Transform tr = SceneMgr.Instance.SceneNow.transform;
        // Turns the scene root by the AR camera's current yaw, so the level is laid out around the
        // direction the camera faces now.
        tr.transform.Rotate(0, ARCameraController.Instance.transform.eulerAngles.y, 0);
        ExternalConnectionScripts.Instance.canTrigger = true;
        //创建bufferPool缓冲池，用于创建和回收热气球和物体 参数：预设物体 创建预设的父级对象 预设创建数目
        bufferPool = new BufferPool(Resources.Load<GameObject>("Prefab/Model/DoubleGold/GoldBig"), Battle_DoubleGoldMgr.Instance.objPool, 1);  
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/DoubleGold/GoldMiddle"));
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/DoubleGold/GoldSmall"));
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/DoubleGold/Arrow"));
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/DoubleGold/HotBalloon"));
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/DoubleGold/CrossBow"));
        //创建一个缓冲池，射中的分数
        mBufferPool = new BufferPool(_view.GetScore.gameObject, _view.GetScore.transform.parent, 3);
        mBufferPool2 = new BufferPool(Battle_DoubleGoldMgr.Instance.Score, Battle_DoubleGoldMgr.Instance.objPool, 3);
        //实例化弓对象
        CrossBow = bufferPool.GetObject("CrossBow");
        // Places the bow 1.7 units from the world origin along the camera's forward direction and
        // points it that way. LateUpdate repeats this every frame.
        Vector3 crossBowPos = UIManager.Instance.ARCamera.transform.forward;
        CrossBow.transform.position = crossBowPos.normalized * 1.7f;
        CrossBow.transform.LookAt(crossBowPos);
        //播放游戏背景音乐
        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("DOUBLEGOLDBG"), true);
        // LoadParameters starts the timed level flow, so it needs the pools and CrossBow created
        // above.
        LoadParameters();
        ButtonAddClik();
    }

    private void ButtonAddClik()
    {
        _view.BackBtn.onClick.AddListener(BackHall);
        // On the result dialog's back button, a defeat goes to the hall and a victory goes through
        // VictoryGameOver. Unlike the trigger, this button does not wait for isNotOpen.
        _view.DialogDefeatOrVictoryBackBtn.onClick.AddListener(()=> {
            if (_dgProxy.IsDefeat) SceneMgr.Instance.ChangeScene("Hall");
            else if (_dgProxy.IsVictory) VictoryGameOver();
        });
        _view.CancelBtn.onClick.AddListener(BackCancel);
        _view.ConfirmBtn.onClick.AddListener(BackConfirm);
    }

    private void BackConfirm()
    {
        isGaming = false;
        SceneMgr.Instance.ChangeScene("Hall");
    }

    /// <summary>
    /// Closes the exit confirmation. Firing is re-enabled only if the round has no result yet,
    /// since BackHall turned it off when the dialog opened.
    /// </summary>
    private void BackCancel()
    {
        _view.Hideback();
        if (_dgProxy.IsVictory || _dgProxy.IsDefeat)
        {
            return;
        }
        ExternalConnectionScripts.Instance.canTrigger = true;
    }

    //载入配置等级参数，金球配置
    private void LoadParameters()
    {
        // Copies the level's gold entries, sets the target score from the level board and resets
        // the score to 0 before the round starts.
        levelGolds = _dgProxy.LevelBoard.golds.ToList();
        levelBox = _dgProxy.LevelBoard.box;
        _dgProxy.TargetScore = _dgProxy.LevelBoard.goalScore;
        _dgProxy.NowScore = 0;
        //获得2个方向的路径CurvySpline组件
        csForward = Battle_DoubleGoldMgr.Instance.scene.transform.Find("HotBalloonSpline0").GetComponent<CurvySpline>();
        csBackward = Battle_DoubleGoldMgr.Instance.scene.transform.Find("HotBalloonSpline1").GetComponent<CurvySpline>();

        // Adds up how many gold pieces the level defines. For example, entries with num 3, 2 and 1
        // give count 6, RandomNumbers becomes 0 to 5, and goldNum becomes 6.
        int count = 0;
        foreach (DoubleGoldProxy.Gold gold in levelGolds)
        {
            count += gold.num;
        }
        for (int i = 0; i < count; i++)
        {
            RandomNumbers.Add(i);
        }
        goldNum = count;

        GameMgr.Instance.SetGameCoroutine(ShowTips());
    }

    /// <summary>
    /// Waits 1 second, shows the BEGIN tip, and waits another 1.5 seconds before the countdown,
    /// reload loop and balloons start.
    /// </summary>
    IEnumerator ShowTips()
    {
        yield return new WaitForSeconds(1f);
        Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.BEGIN);
        yield return new WaitForSeconds(1.5f);
        //添加计时调度器并获取id
        tickId = Timer.Instance.AddScaleTimer(0, 1, _dgProxy.LevelBoard.gameTime, id =>
        {
            //类似添加监听，f()为委托，委托内携带timerId(T_Id)作为参数
            TimeOver();		//添加完委托=add方法，执行后删除委托=remove取消监听
        }).Tid;
        // isGaming must be true before GenerateGolds runs, because GenerateGolds spawns balloons
        // only while a round is active.
        isGaming = true;
        GameMgr.Instance.SetGameCoroutine(PopArrow());
        GenerateGolds();
    }
    //两个热气球生成物块，等比例尺寸
    private void GenerateGolds()
    {
        if (InstaniteBalloons.Count > 0)
        {
            foreach (GameObject gold in InstaniteBalloons)
            {
                bufferPool.Recycle(gold);
            }
        }
        // Puts one pooled balloon on each spline at its start (AbsolutePosition 0). Once the time
        // is over, isGaming is false, so a later respawn timer creates nothing.
        if (isGaming)
        {
            var balloon1 = bufferPool.GetObject("HotBalloon");
            balloon1.GetComponent<HotBalloonController>().Spline = csForward;
            balloon1.GetComponent<HotBalloonController>().AbsolutePosition = 0;
            InstaniteBalloons.Add(balloon1);

            var balloon2 = bufferPool.GetObject("HotBalloon");
            balloon2.GetComponent<HotBalloonController>().Spline = csBackward;
            balloon2.GetComponent<HotBalloonController>().AbsolutePosition = 0;
            InstaniteBalloons.Add(balloon2);
        }
    }

    //倒计时结束
    private void TimeOver()
    {
        isGaming = false;
        // The comparison is strict, so reaching exactly the goal counts as defeat. For example, a
        // goal of 100 and a score of 100 sends DEFEATED.
        if (_dgProxy.NowScore > _dgProxy.TargetScore)
        {
            _dgProxy.IsVictory = true;
            Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.VICTORY);
        }
        else
        {
            _dgProxy.IsDefeat = true;
            Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.DEFEATED);
        }
    }
    //*************************
    //生成物块
    private GameObject SpawnGold(Vector3 pos)
    {
        //生成物块的大球小球区分
        int type = Random.Range(0, 3);
        // Random.Range with int arguments excludes the upper bound, so type is 0, 1 or 2 before it
        // is cast to GoldType.
        GameObject obj = GetGold((DoubleGoldProxy.GoldType)type);
        obj.transform.position = pos;
        // Pooled gold may come back with old state, so a GoldTrigger, if present, gets Index 0,
        // its type index and a Reset.
        if (obj.GetComponent<GoldTrigger>())
        {
            GoldTrigger goldTrigger = obj.GetComponent<GoldTrigger>();
            goldTrigger.Index = 0;
            goldTrigger.TypeIndex = type;
            //调用ARObjTrigger.cs的Reset()
            goldTrigger.Reset();
        }
        // Tracked so that DestroyAll can recycle pieces that are still falling when the scene
        // ends.
        InstaniteGolds.Add(obj);
        return obj;
    }
    //销毁热气球
    private void DestroyBalloon(GameObject balloon)
    {
        if (InstaniteBalloons.Contains(balloon))
        {
            InstaniteBalloons.Remove(balloon);
        }
        bufferPool.Recycle(balloon);        //回收balloon

        // When the last balloon is gone, a timer calls GenerateGolds to bring out a new pair. Its
        // Tid is kept so that DestroyAll can cancel a pending respawn.
        if (InstaniteBalloons.Count == 0)       //销毁两个气球后重新添加
        {
            tickInitId = Timer.Instance.AddScaleTimer(0, 1, 0.8f, id => { GenerateGolds(); }).Tid;
        }
    }
    //销毁物块
    private void DestroyGold(GameObject gold)
    {
        //击中
        if (isGaming)	
        {
            // Score is added only during the round, while recycling always happens. For example, a
            // Value of 5 with NowScore 20 gives 25 on screen and a floating "5" where the piece
            // was.
            int worth = gold.GetComponent<GoldTrigger>().Value;
            //获得的总分数和屏幕显示数增加
            _dgProxy.NowScore += worth;
            _view.ScoreText.text = _dgProxy.NowScore.ToString();
            GetScore(worth, gold.transform.position);  //创建一个颗分数对象
        }
        
        if (InstaniteGolds.Contains(gold))      //记录未击中的物块
        {
            InstaniteGolds.Remove(gold);
        }
        bufferPool.Recycle(gold);       //回收被击中的gold物块
    }
    //销毁飞出去的子弹
    private void DestroyBullet(GameObject bullet)
    {
        // Cancels the arrow's auto-recycle timer first, so the callback cannot recycle the arrow
        // again after it is back in the pool.
        Timer.Instance.CancelTimer(bullet.GetComponent<ArrowTrigger>().TickId);
        if (bullet.GetComponent<Rigidbody>())
        {
            bullet.GetComponent<Rigidbody>().velocity = Vector3.zero;
            bullet.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            // Leaves the pooled arrow stopped and non-solid; OnFire makes it solid again when it
            // is fired.
            bullet.GetComponent<Collider>().isTrigger = true;
        }
        if (InstaniteBullets.Contains(bullet))
        {
            InstaniteBullets.Remove(bullet);
        }
        bufferPool.Recycle(bullet);
    }
    //获得物块
    private GameObject GetGold(DoubleGoldProxy.GoldType type)
    {
        string goldName=null;
        int value=0;
        float speed=0f; 
        //通过传入按球的类型，从关卡组成员中取出value和fallspeed
        foreach(var v in _dgProxy.LevelBoard.golds)
        {
            if (type == v.goldType)
            {
                value = v.value;
                speed = v.fallSpeed;
                break;
            }
        }
        //通过类型创建不同的物体
        switch (type)
        {
            case DoubleGoldProxy.GoldType.Big:
                goldName = "GoldBig";
                break;
            case DoubleGoldProxy.GoldType.Middle:
                goldName = "GoldMiddle";
                break;
            case DoubleGoldProxy.GoldType.Small:
                goldName = "GoldSmall";
                break;
        }
        //拿出物块的分数和下落速度
        GameObject goldObj = bufferPool.GetObject(goldName);
        goldObj.GetComponent<GoldTrigger>().Value = value;
        goldObj.GetComponent<GoldTrigger>().FallSpeed = speed;
        return goldObj;
    }
    //创建得分数的2次方文本对象
    private void ShowScore(int score)
    {
        GameObject textObj = mBufferPool.GetObject();
        // Shows 2 raised to the power score. For example, a HitNum of 3 gives "x8".
        string text = "x" + Mathf.Pow(2, score);    //求2的score次方
        textObj.GetComponent<Text>().text = text.ToString();
        // The text rises to local y 150 over 1.1 seconds and then goes back to its pool through
        // Recycle.
        textObj.transform.DOLocalMoveY(150, 1.1f).OnComplete(() => { Recycle(textObj); });
    }
    //创建每个球的得分数
    private void GetScore(int score,Vector3 pos)
    {
        GameObject textObj = mBufferPool2.GetObject();
        textObj.transform.position = pos;
        textObj.GetComponent<TextMesh>().text = score.ToString();
        // Points the text at the world origin and then turns it 180 degrees about y.
        textObj.transform.LookAt(Vector3.zero);
        textObj.transform.Rotate(0,180,0);
        // Rises to local y 0.5 over 1 second, then returns to mBufferPool2 through Recycle2.
        textObj.transform.DOLocalMoveY(0.5f, 1f).OnComplete(() => { Recycle2(textObj); });
    }

    //回收文本
    private void Recycle(GameObject go)
    {
        go.transform.localPosition = mScoreVec;
        mBufferPool.Recycle(go);
    }
    private void Recycle2(GameObject go)
    {
        go.transform.localPosition = mScoreVec;
        mBufferPool2.Recycle(go);
    }

    //获取随机位置
    private RandomPos GetRandomPosition()
    {
        int index = Random.Range(0, RandomNumbers.Count);       //0-sum随机
        int x = RandomNumbers[index]; RandomNumbers.RemoveAt(index);        //利用随机数，取出值并且删除
        RandomPos rp;
        if (RandomNumbers.Count % 2 == 1)
        {
            //间隔
            float jiange = 120f / (float)(goldNum - 1);
            float beginAngle = -0.5f - goldNum / 2 + x + 1;
            float x_data = 13 * Mathf.Cos(((((beginAngle) * jiange) + 90)) * 3.14f / 180);
            float z_data = 13 * Mathf.Sin(((((beginAngle) * jiange) + 90)) * 3.14f / 180);
            float y_data = 6f;
            rp.pos = new Vector3(x_data, y_data, z_data);
            rp.index = x;
        }
        else
        {
            float jiange = 120f / goldNum;
            float beginAngle = -0.5f - goldNum / 2 + x + 1;
            float x_data = 13 * Mathf.Cos(((((beginAngle) * jiange) + 90)) * 3.14f / 180);
            float z_data = 13 * Mathf.Sin(((((beginAngle) * jiange) + 90)) * 3.14f / 180);
            float y_data = 6f;
            rp.pos = new Vector3(x_data, y_data, z_data);
            rp.index = x;
        }
        return rp;
    }
    //返回
    private void BackHall()
    {
        // If a result already exists, the back button goes straight to the hall. Otherwise it
        // plays the click, opens the confirmation and disables firing until BackCancel or
        // BackConfirm.
        if (_dgProxy.IsVictory || _dgProxy.IsDefeat || _dgProxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall");
        }
        else
        {
            //播放按钮音频
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
            _view.ShowBack();
            ExternalConnectionScripts.Instance.canTrigger = false;
        }
    }
    //游戏结束
    private void VictoryGameOver()
    {
        //播放按钮音频
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        //TAS通关直接退出
        if (_dgProxy.IsTAS)
        {
            // A cleared game returns to the hall and clears IsTAS. A normal victory reloads this
            // battle scene, and that scene then runs the level NowLevel was advanced to.
            SceneMgr.Instance.ChangeScene("Hall");
            _dgProxy.IsTAS = false;
        }
        else
        {
            SceneMgr.Instance.ChangeScene("Battle_DoubleGold");
        }
    }
    //结算游戏资源
    private void DestroyAll()
    {
        GameMgr.Instance.StopGameCoroutine(ShowTips());
        GameMgr.Instance.StopGameCoroutine(PopArrow());
        Timer.Instance.CancelTimer(tickId);
        Timer.Instance.CancelTimer(tickInitId);
        // The loops skip entries that Unity reports as destroyed. Each gold piece runs Death
        // before it is recycled.
        foreach (GameObject go in InstaniteGolds)       //移除当前物块类型
        {
            if (!go)
                continue;
            go.GetComponent<GoldTrigger>().Death();
            bufferPool.Recycle(go);
        }
        foreach (GameObject go in InstaniteBullets)     //移除已发射子弹类型
        {
            if (!go)
                continue;
            go.GetComponent<Collider>().isTrigger = true;
            // Cancels each arrow's pending timer before recycling it, so no callback later runs on
            // a pooled arrow.
            Timer.Instance.CancelTimer(go.GetComponent<ArrowTrigger>().TickId);
            go.transform.localPosition = Vector3.zero;
            bufferPool.Recycle(go);
        }
        foreach (GameObject go in InstaniteBalloons)    //移除热气球类型
        {
            if (!go)
                continue;
            bufferPool.Recycle(go);
        }
        // Clears the lists after the loops, so no list is changed while it is being enumerated,
        // and the score is reset to 0.
        InstaniteBullets.Clear();
        InstaniteGolds.Clear();
        InstaniteBalloons.Clear();
        _dgProxy.NowScore = 0;
    }
    //弓重新射击间隔
    IEnumerator PopArrow()
    {
        // After shootCD seconds, switches the bow's visible model from gong01 to gong02 and marks
        // it loaded. OnFire switches the models back and restarts this coroutine.
        yield return new WaitForSeconds(_dgProxy.LevelBoard.shootCD);
        CrossBow.transform.Find("gong01").gameObject.SetActive(false);
        CrossBow.transform.Find("gong02").gameObject.SetActive(true);
        isLoaded = true;
    }
    //射击
    private void OnFire()
    {
        //满足射击条件
        if (isGaming && isLoaded)
        {
            GameObject bullet = bufferPool.GetObject("Arrow");
            // Spawns the arrow 0.5 units below the bow and aims it at FireTarget.
            bullet.transform.position = new Vector3(CrossBow.transform.position.x, CrossBow.transform.position.y - 0.5f, CrossBow.transform.position.z);
            bullet.transform.rotation = ARCameraController.Instance.transform.rotation;
            bullet.transform.LookAt(_view.FireTarget);
            Rigidbody rb = bullet.GetComponent<Rigidbody>();
            rb.isKinematic = false;
            bullet.GetComponent<Collider>().isTrigger = false;
            // The velocity is FireTarget's world position scaled by 0.3, so the speed grows with
            // the target's distance from the origin. For example, a target at (0, 0, 10) gives (0,
            // 0, 3).
            rb.velocity = _view.FireTarget.position * 0.3f;
            //在此加一个回收bullet，取消计时毁掉的逻辑
            bullet.GetComponent<ArrowTrigger>().TickId = Timer.Instance.AddScaleTimer(0, 1, 2, id => { DestroyBullet(bullet); }).Tid;
            InstaniteBullets.Add(bullet);
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("SSPLAYERSHOT"));
            isLoaded = false;
            CrossBow.transform.Find("gong01").gameObject.SetActive(true);
            CrossBow.transform.Find("gong02").gameObject.SetActive(false);
            GameMgr.Instance.SetGameCoroutine(PopArrow());
        }
    }
    //*************************

    public override void LateUpdate()
    {
        base.LateUpdate();
        // Keeps the bow at the same distance in front of the camera as it turns.
        Vector3 crossBowPos = UIManager.Instance.ARCamera.transform.forward;
        CrossBow.transform.position = crossBowPos.normalized * 1.7f;
        CrossBow.transform.LookAt(crossBowPos);

		if (_tick == null)		//缓存计时器(只缓存一次！活优化性能)
		{
        //Timer.Instance.GetTickerer返回计时器的实例(这个计时器可以根据id识别)，object tickId(计时器id)
		//根据id识别计时器，并指向缓存计时器对象
            _tick = Timer.Instance.GetTickerer(tickId);
		}
		if (_tick == null)		//如果_tick仍然为空，不执行下面的方法
		{
			return;
		}
		// The remaining time is truncated to whole seconds, so 9.7 is shown as 9.
		int tick = (int)_tick.CurrentRemainingTime;
        _view.Text_Second.text = tick.ToString();
	}

    public override void OnRemove()
    {
        base.OnRemove();
        // Removes the mediator and its view, then recycles everything still in play through
        // DestroyAll.
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        Facadex.Instance.RemoveMediator("DOUBLEGOLD_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.DOUBLE_GOLD_VIEW);
        DestroyAll();
    }

    struct RandomPos
    {
        public Vector3 pos;
        public int index;
    }

}
