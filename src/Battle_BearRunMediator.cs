/*
 * Runs a word-matching chase minigame as a PureMVC mediator. A bear loops along a DOTween path,
 * and a set of pooled orcs, each carrying a word label, start on inner and outer loops at
 * staggered times. The player aims a slingshot that follows the gyroscope-driven camera.
 * DESTROY_ENEMY compares the struck orc's label with the word whose picture is on screen: five
 * matches lead to Victory, and expiry of the chase timer leads to TimeOut and defeat. The
 * constructor runs Init, which pools scene objects and builds the word-to-sprite map. Trigger
 * presses first page through the guide, then shoot, then leave the result screen once a short
 * delay has passed.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// Mediatorx supplies the Update and LateUpdate hooks overridden below. The view and both proxies
/// are resolved once in the constructor and kept for the mediator's lifetime.
/// </summary>
public class Battle_BearRunMediator : Mediatorx
{

    private readonly Battle_BearRunView _view;
    private readonly HallProxy _hallProxy;
    private readonly BearRunProxy _proxy;
    /// <summary>
    /// Turns true only 0.65 s after a victory or defeat tip appears (ShowIsNotOpenStar). Until
    /// then, trigger presses cannot leave the result screen.
    /// </summary>
    private bool isNotOpen = false;
    /// <summary>
    /// Makes sure the ShowIsNotOpenStar delay is started at most once, even if SHOWTIPS arrives
    /// more than once.
    /// </summary>
    private bool isNotOpenStar = false; //结束提示
    /// <summary>
    /// True while the trigger is released. A press clears it and a release sets it, so isGo can
    /// only be armed by a fresh press.
    /// </summary>
    private bool isTriggerUp = true;
    private bool notBack = false;
    private bool isGaming = false;
    private ThirdPersonUserControl controller;
    private RockCircle mRocker;    
    private float xInput;
    private float yInput;
    private Transform mainCamera;
    /// <summary>
    /// Axis values written into xInput and yInput by the direction notifications. Zero on key
    /// release; up and right are +1, down and left are -1.
    /// </summary>
    private const float MONORIGIN = 0;
    private const float MONUP = 1;
    private const float MONDOWN = -1;
    private const float MONLEFT = -1;
    private const float MONRIGHT = 1;
    /// <summary>
    /// Scales the squared input strength in LateUpdate, so full deflection yields 0.3.
    /// </summary>
    private float moveFactor = 0.3f;
    /// <summary>
    /// Armed by a trigger press on the result screen. The matching release acts only when this is
    /// set.
    /// </summary>
    private bool isGo = false; //是否进入下一页
    private Vector3 directionVector;
    private float directionLength;
    private Vector3 mScoreVec;
    private BufferPool mBufferPool;

    private Transform curBoard;
    private bool cameraMoving;//相机是否正在移动
    private bool lockView; //锁定外界震动
    private State curState = State.Migration;
    private State preState;  //前一个状态
    private enum State
    {
        Migration, //过渡
        Ready,
        Counting,
        Testing,
        Over,
        Transition,
        Clear          //浇筑完成播放动画
    }

    /// <summary>
    /// Saves the outgoing state into preState before storing the new one, so the previous state is
    /// always one assignment behind.
    /// </summary>
    private State CurState
    {
        set
        {
            preState = curState;
            curState = value;
        }
        get { return curState; }
    }


    private BearRunProxy.Board curProxyBoard; //当前关卡的数据
    /// <summary>
    /// Holds the delayed Clear-state coroutine so OnRemove can stop it.
    /// </summary>
    private Coroutine curCoroutine = null;
    private Coroutine countingTimer;  //计时协程
    private float offsetY = 0;
    private bool isGuildOpen = false;
    /// <summary>
    /// Starts at page 1. Each guide-time press increments it, and reaching 2 hides the guide and
    /// starts the game.
    /// </summary>
    private int guildIndex = 1;
    private Transform _bear;
    /// <summary>
    /// Chase countdown started in GameStart. Update reads its remaining time, and Victory cancels
    /// and clears it so TimeOut cannot follow a win.
    /// </summary>
    private Ticker _timer;
    /// <summary>
    /// The word whose sprite is shown in WordImg. Striking an orc whose label equals it counts as a
    /// hit.
    /// </summary>
    private string correctWord;
    /// <summary>
    /// Number of correct hits this round. The fifth hit ends the round in Victory.
    /// </summary>
    private int correctNum;
    private Transform slingShot;
    private SlingShotController slingShotCtl;
    private Transform stone;
    private bool isCanSquat = false;
    /// <summary>
    /// Orcs spawned by GameStart, in spawn order. StoneFalling positions the stone over the entry
    /// at index 1.
    /// </summary>
    List<GameObject> allOrcs = new List<GameObject>();
    /// <summary>
    /// Words not currently shown on any orc label. GetRandom takes words out and swapped-off labels
    /// are added back, so each word is either here or on a label.
    /// </summary>
    List<string> levelWords = new List<string>();
    /// <summary>
    /// Ids of the per-orc spawn timers, kept so OnRemove can cancel the ones still pending.
    /// </summary>
    List<int> timerIds = new List<int>();
    static Dictionary<string, int> aqa;

    /// <summary>
    /// Names of every child of the Orcs object, used as keys when drawing orcs from the pool.
    /// </summary>
    List<string> orcsNames = new List<string>();
    /// <summary>
    /// Filled in Init only for words that have a same-named sprite. Every word that enters
    /// levelWords gets an entry, so labels drawn from it can always be looked up.
    /// </summary>
    public Dictionary<string, Sprite> nameToSprite = new Dictionary<string, Sprite>();
    /// <summary>
    /// The slingshot is placed this far in front of the camera and shifted down by vOffset each
    /// LateUpdate.
    /// </summary>
    private float vDistance = 1.0f; //相机x轴偏移
    private Vector3 vOffset = new Vector3(0, -0.8f, 0);//y轴偏移
    /// <summary>
    /// Seconds between successive orc spawns on the same loop.
    /// </summary>
    private float timeInterval = 5.5f;

    /// <summary>
    /// Init reads scene objects and the proxies, so the mediator must be constructed after the
    /// scene and both proxies exist. The view cast yields null if obj is not a Battle_BearRunView.
    /// </summary>
    public Battle_BearRunMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        _view = obj as Battle_BearRunView;
        _proxy = Facadex.Instance.RetrieveProxy(Proxys.BEARRUN_PROXY) as BearRunProxy;
        _hallProxy = Facadex.Instance.RetrieveProxy(Proxys.HALL_PROXY) as HallProxy;
        Init();
    }

    /// <summary>
    /// Names not matched by a case in HandleNotification reach its default branch and do nothing.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> _list = new List<string>();
        _list.Add(NotificationConstant.SHOWTIPS);
        _list.Add(NotificationConstant.TRIGGER_PRESSED);
        _list.Add(NotificationConstant.TRIGGER_PRESSED_UP);
        _list.Add(NotificationConstant.DESTROY_ENEMY);
        _list.Add(NotificationConstant.SHOW_HP);
        _list.Add(NotificationConstant.SHOW_EXP);
        _list.Add(NotificationConstant.LEVEL_UP);
        _list.Add(NotificationConstant.Guild_OK);
        _list.Add(NotificationConstant.ON_UP);
        _list.Add(NotificationConstant.ON_DOWN);
        _list.Add(NotificationConstant.ON_LEFT);
        _list.Add(NotificationConstant.ON_RIGHT);
        _list.Add(NotificationConstant.KEY_UP);
        _list.Add(NotificationConstant.ON_UP_UP);
        _list.Add(NotificationConstant.ON_DOWN_UP);
        _list.Add(NotificationConstant.ON_LEFT_UP);
        _list.Add(NotificationConstant.ON_RIGHT_UP);
        _list.Add(NotificationConstant.PLAYER_DEAD);
        _list.Add(NotificationConstant.SHOW_SCORE);
        _list.Add(NotificationConstant.TRANSITION_OVER);
        return _list;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case NotificationConstant.SHOWTIPS:
                // On victory, NowLevel advances unless this is the last level, in which case IsTAS
                // is set instead.
                if ((CommonTips)notification.Body == CommonTips.VICTORY)
                {
                    if (_proxy.NowLevel < _proxy.LevelNum)
                    {
                        // 如果是当前最大关卡开启下一关
                        _proxy.IsVictory = true;
                        _proxy.NowLevel++;
                    }
                    else
                    {
                        _proxy.IsTAS = true;
                    }
                    // Unlocked progress is written and saved only when the new level exceeds the
                    // stored maximum for this game type.
                    if (_proxy.NowLevel > _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType])
                    {
                        _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType] = _proxy.NowLevel;                      
                        _hallProxy.RecordPlayerPrefs(_hallProxy.gameType);
                        _hallProxy.SavePlayerPrefs("BEARRUN_LU_LEVEL");
                    }
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }
                    _view.ShowTips(CommonTips.VICTORY);
                }
                else if ((CommonTips)notification.Body == CommonTips.DEFEATED)
                {
                    _proxy.IsDefeat = true;
                    _view.ShowTips(CommonTips.DEFEATED);
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }
                }
                break;
            case NotificationConstant.Guild_OK:
                bool a = (bool)notification.Body;
                this.isGuildOpen = a;                
                break;
            case NotificationConstant.TRIGGER_PRESSED:
                //更改开始画面                
                if (_proxy.IsTAS || _proxy.IsVictory || _proxy.IsDefeat)
                {
                    if (isTriggerUp && isNotOpen)
                    {
                        isGo = true;
                    }
                    
                }
                else if(isGaming)
                {
                    TriggerOn();
                }
                else if(isGuildOpen)
                {
                    guildIndex++;
                    if( guildIndex < 2)
                    {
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
                // Marks the trigger as held, so a long press cannot re-arm isGo.
                if (isTriggerUp)
                {
                    isTriggerUp = false;
                }
                break;
            case NotificationConstant.TRIGGER_PRESSED_UP:
                isTriggerUp = true;
                // A release after victory or the final level goes through GameOver, which reloads
                // this battle for the next level or returns to the hall. A release after defeat
                // goes straight to the hall.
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
                        SceneMgr.Instance.ChangeScene(Scenes.HALL);
                    }
                }
                break;
            // Direction notifications only store axis values. LateUpdate turns them into movement
            // input on the next frame.
            case NotificationConstant.ON_UP:
                MoveUpYRocker(MONUP);
                break;
            case NotificationConstant.ON_DOWN:
                MoveUpYRocker(MONDOWN);
                break;
            case NotificationConstant.ON_LEFT:
                MoveUpXRocker(MONLEFT);
                break;
            case NotificationConstant.ON_RIGHT:
                MoveUpXRocker(MONRIGHT);
                break;
            case NotificationConstant.KEY_UP:
                MoveUpYRocker(MONUP);
                break;
            case NotificationConstant.ON_UP_UP:
                MoveUpYRocker(MONORIGIN);
                break;
            case NotificationConstant.ON_DOWN_UP:
                MoveUpYRocker(MONORIGIN);
                break;
            case NotificationConstant.ON_LEFT_UP:
                MoveUpXRocker(MONORIGIN);
                break;
            case NotificationConstant.ON_RIGHT_UP:
                MoveUpXRocker(MONORIGIN);
                break;
            case NotificationConstant.SHOW_SCORE:
                break;
            // The struck object's label is read from the child path WordBrand/Brand/Text, so every
            // orc passed here must carry a brand at that path.
            case NotificationConstant.DESTROY_ENEMY:
                //获取GameObject名字判断是否与currword一致
                GameObject go = notification.Body as GameObject;
                if(go.transform.Find("WordBrand/Brand/Text").GetComponent<TextMesh>().text == correctWord)
                {
                    _view.ShowTip(true);
                    correctNum++;
                    if (correctNum == 5)
                    {
                        Victory();
                    }
                    else
                    {                       
                        // Progress is the fraction of the five hits needed, e.g. 3 hits gives 0.6.
                        _view.SetProgress((float)correctNum / 5f);
                        string temp = go.transform.Find("WordBrand/Brand/Text").GetComponent<TextMesh>().text;
                        // A new word is drawn before the old one is returned, so the struck orc
                        // never gets its own word straight back.
                        string word = GetRandom(ref levelWords);
                        go.transform.Find("WordBrand/Brand/Text").GetComponent<TextMesh>().text = word;
                        levelWords.Add(temp);
                        int temNum = Random.Range(0, allOrcs.Count);
                        // The next target is read from a random orc's label, possibly the one just
                        // relabelled. The target is therefore always a word currently shown on
                        // some orc.
                        correctWord = allOrcs[temNum].transform.Find("WordBrand/Brand/Text").GetComponent<TextMesh>().text;
                        _view.WordImg.sprite = nameToSprite[correctWord];
                    }
                }
                else
                {
                    // A wrong hit only swaps the struck orc's label. correctNum and the target
                    // word stay unchanged.
                    _view.ShowTip(false);
                    string temp = go.transform.Find("WordBrand/Brand/Text").GetComponent<TextMesh>().text;
                    go.transform.Find("WordBrand/Brand/Text").GetComponent<TextMesh>().text = GetRandom(ref levelWords);
                    levelWords.Add(temp);
                }
                break;
            default:
                break;
        }
    }

    void TriggerOn()
    {
        slingShotCtl.Shot();
    }

    /// <summary>
    /// 搬运石块下落
    /// </summary>
    IEnumerator StoneFalling()
    {
        // The stone starts 10 units above the second spawned orc, so at least two orcs must exist.
        // It drops v units per frame, not scaled by deltaTime. v grows from 0.4 by 0.07 per second
        // of frame time until it reaches 0.75.
        float add = 0.07f;
        float v = 0.4f;
        stone.gameObject.SetActive(true);
        stone.position = allOrcs[1].transform.position + new Vector3(0, 10, 0);
        while (stone.position.y > 0.1f)
        {
            stone.position -= new Vector3(0, v, 0);
            if (v < 0.75f)
            {
                v += add * Time.deltaTime;
            }
            yield return null;
        }
        // Landing below y 0.1 plays the impact sound and sends the VICTORY tip, which runs the
        // victory branch of HandleNotification.
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("FS_BOMB"));
        Facadex.Instance.SendNotification(NotificationConstant.SHOWTIPS, CommonTips.VICTORY);
    }

    /// <summary>
    /// 延迟运行
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    private IEnumerator WaitToRun(float time, UnityEngine.Events.UnityAction action)
    {
        // The wait is clamped to 0–10 s, e.g. 1.8 stays 1.8 and 15 becomes 10.
        yield return new WaitForSeconds(Mathf.Clamp(time, 0, 10));
        action.Invoke();
    }
    /// <summary>
    /// 切换摄像机位置
    /// </summary>
    /// <returns></returns>
    private IEnumerator CameraMove()
    {
        cameraMoving = true;
        // The target point lies 0.6 units from the board's first child, along its forward
        // direction tilted -15° about its right axis.
        Vector3 targetPos = curBoard.GetChild(0).position + Quaternion.AngleAxis(-15, curBoard.GetChild(0).right) * curBoard.GetChild(0).forward * 0.6f; ;//镜头目标位置
        while (Vector3.Distance(targetPos, Camera.main.transform.position) > 0.2f)
        {
            // Vector3.Lerp clamps t to 1, so a factor of 1.5 places the camera on the target in a
            // single frame.
            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, targetPos, 1.5f);
            Camera.main.transform.LookAt(curBoard.GetChild(0));
            yield return null;
        }
        cameraMoving = false;
        lockView = true;

        //增加开始提示图标         
        curBoard.Find("Box002/Start").gameObject.SetActive(true);

        // The yaw offset is re-captured once the camera is in place, so gyro-driven rotation
        // continues from the new heading.
        offsetY = mainCamera.eulerAngles.y - GyroPlayerNewController.Instance.GetRotation().eulerAngles.y;
        //切换状态
        CurState = State.Ready;
    }

    /// <summary>
    /// 游戏结算动画
    /// </summary>
    /// <returns></returns>
    private IEnumerator GameOverAnim()
    {
        // Eases position and rotation 2% of the remaining gap per frame toward CameraOverPos until
        // within 0.1 units. After a further 1.8 s the state becomes Clear.
        Transform target = GameObject.Find("CameraOverPos").transform;
        Vector3 targetPos = target.position; //最远处镜头位置         
        while (Vector3.Distance(targetPos, Camera.main.transform.position) > 0.1f)
        {
            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, targetPos, 0.02f);
            Camera.main.transform.rotation = Quaternion.Lerp(Camera.main.transform.rotation, target.rotation, 0.02f);
            yield return null;
        }
        curCoroutine = GameMgr.Instance.StartCoroutine(WaitToRun(1.8f, () =>
        {          
            CurState = State.Clear;
        }));
    }

    //判断是否击中目标board
    private Transform IsCastColorBoard()
    {
        //射出射线
        RaycastHit hit;
        // Casts 5 units along the camera's view. Only a collider tagged Mole counts, and its
        // parent is returned as the board.
        if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward,out hit,5f))
        {
            if(hit.transform.CompareTag("Mole"))
            {
                return hit.transform.parent;
            }
        }
        return null;
    }
    //相机跟随移动
    private void CameraFollow()
    {
        /// <summary>
        /// 相机跟随逻辑：
        /// 1.此时的设备朝向：eulerAngles = （10，90，0）
        /// 2.在开始游戏时，获取当前Y轴方向设备朝向偏移值:offsetY = Y轴角度 - 设备eulerAngles.Y = 90
        /// 3.每次刷新镜头朝向时，frameEuler = 相机Y轴角度 - 上一刷新帧的deviceEulerAngles.Y = 镜头偏移值 
        /// 5.镜头最新朝向 = offset Y + 设备this.frameEuler
        /// </summary>
        Vector3 euler = GyroPlayerNewController.Instance.GetRotation().eulerAngles;//上帧设备朝向
        // The device roll is dropped. Only pitch and yaw from the gyro reach the camera, with yaw
        // shifted by offsetY.
        Quaternion angle = Quaternion.Euler(euler.x, euler.y, 0);
        mainCamera.rotation = Quaternion.Euler(0, offsetY, 0) * angle;
    }

    /// <summary>
    /// 重写XROCKER移动方法
    /// </summary>
    /// <param name="x"></param>
    private void MoveUpXRocker(float x)
    {
        // Only stores the value. LateUpdate reads xInput each frame while the game runs.
        xInput = x;
    }
    /// <summary>
    /// 重写YROCKER移动方法
    /// </summary>
    /// <param name="y"></param>
    private void MoveUpYRocker(float y)
    {
        yInput = y;
    }
    private IEnumerator ShowIsNotOpenStar()
    {
        // Delays input on the result screen by 0.65 s before presses may leave it.
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }

    //初始化
    private void Init()
    {
        

        // The first child of Orcs seeds the pool, and the remaining children are registered into
        // it. Every child's name is kept as a draw key.
        Transform orcsTran = GameObject.Find("Orcs").transform;
        mBufferPool = new BufferPool(orcsTran.GetChild(0).gameObject, orcsTran, 1);
        orcsNames.Add(orcsTran.GetChild(0).name);
        for (int i = 1; i < orcsTran.childCount; i++)
        {
            mBufferPool.Register(orcsTran.GetChild(i).gameObject);
            orcsNames.Add(orcsTran.GetChild(i).name);
        }
        // The stone stays hidden until Victory starts StoneFalling.
        stone = GameObject.Find("Stone").transform;
        stone.gameObject.SetActive(false);
        GameObject brand = GameObject.Find("WordBrand");
        // The scene's WordBrand becomes the pool entry used to label orcs that lack one.
        mBufferPool.Register(brand);
        List<string> levelWord = new List<string>();
        levelWord.AddRange(_proxy.AllWords);
        // The first and last entries of AllWords are excluded, e.g. 6 words leave the middle 4.
        // Fewer than two words makes RemoveAt throw.
        levelWord.RemoveAt(0);
        levelWord.RemoveAt(levelWord.Count - 1);        
        ARCameraController.Instance.SetWebCamActive(false);
        ARCameraController.Instance.gameObject.SetActive(false);
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, true);
        // Result flags are reset so a previous round's outcome does not carry into this one.
        _proxy.IsVictory = false;
        _proxy.IsTAS = false;
        _proxy.IsDefeat = false;
        _view.LevelText = _proxy.NowLevel;
        // The on-screen trigger is hidden unless the external virtual-test mode reports it is
        // open.
        if (!ExternalConnectionScripts.Instance.GetIsOpenTestVirtual())
        {
            _view.Trigger.transform.parent.gameObject.SetActive(false);
        }

        ExternalConnectionScripts.Instance.canTrigger = true;
        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("DOUBLEGOLDBG"));
        _bear = GameObject.Find("TeddyBear").transform;
        mainCamera = Camera.main.transform;
        slingShot = GameObject.Find("SlingShotNew").transform;
        slingShotCtl = slingShot.GetComponent<SlingShotController>();        
        // Sprites come from a per-level Resources folder. Two sprites with the same matching name
        // would make Dictionary.Add throw.
        string path = "Prefab/UI/Battle/BearRun/" + _proxy.LevelBoard.wordsSprite;
        Sprite[] sprites = Resources.LoadAll<Sprite>(path);
        foreach (var sprite in sprites)
        {
            foreach (var name in levelWord)
            {
                if (sprite.name == name)
                {
                    nameToSprite.Add(name, sprite);
                    levelWords.Add(name);
                    break;
                }
            }
        }
        // Wires the buttons, then shows guide page 1. The game does not start until the guide is
        // pressed through.
        ButtonAddClik();
        _view.ShowGuild(guildIndex);
    }

    private void ButtonAddClik()
    {
        _view.BackBtn.onClick.AddListener(BackHall);
        // The Next button goes through GameOver, the same route as a trigger release after
        // victory.
        _view.NextBtn.onClick.AddListener(GameOver);
        _view.CancelBtn.onClick.AddListener(BackCancel);
        _view.ConfirmBtn.onClick.AddListener(BackConfirm);
        // The on-screen trigger sends the same notifications as the external trigger, so both
        // share the HandleNotification logic.
        EventTriggerListener.Get(_view.Trigger.gameObject).onDown = TriggerDwon;
        EventTriggerListener.Get(_view.Trigger.gameObject).onUp = TriggerUp;
    }

    /// <summary>
    /// 返回再次确认
    /// </summary>
    private void BackConfirm()
    {
        isGaming = false;
        SceneMgr.Instance.ChangeScene(Scenes.HALL);
    }

    /// <summary>
    /// 返回取消
    /// </summary>
    private void BackCancel()
    {
        // The external trigger is re-enabled only while no result exists, undoing BackHall's
        // disable during play.
        _view.Hideback();
        if (_proxy.IsVictory || _proxy.IsDefeat)
        {
            return;
        }
        ExternalConnectionScripts.Instance.canTrigger = true;
    }

    private void TriggerDwon()
    {
        Facadex.Instance.SendNotification(NotificationConstant.TRIGGER_PRESSED);
    }

    private void TriggerUp()
    {
        Facadex.Instance.SendNotification(NotificationConstant.TRIGGER_PRESSED_UP);
    }


    private void Recycle(GameObject go)
    {
        // Resets the object's local position before it goes back to the pool.
        go.transform.transform.localPosition = mScoreVec;
        mBufferPool.Recycle(go);
    }

    //显示提示
    private IEnumerator ShowTips()
    {
        // Waits 0.8 s and then starts the round.
        yield return new WaitForSeconds(0.8f);
        GameStart();
    }


    private void GameStart()
    {
        isGaming = true;
        //game开始
        DOTweenPath innerC = GameObject.Find("RouteInner").GetComponent<DOTweenPath>();
        DOTweenPath outerC = GameObject.Find("RouteOuter").GetComponent<DOTweenPath>();
        DOTweenPath bearC = GameObject.Find("RouteBear").GetComponent<DOTweenPath>();
        float bearSpeed = _proxy.LevelBoard.bearSpeed;
        // Orcs must close chaseDistance over chaseTime, e.g. bearSpeed 5, chaseDistance 20,
        // chaseTime 40 gives orcSpeed 5.5.
        float orcSpeed = bearSpeed + _proxy.LevelBoard.chaseDistance / _proxy.LevelBoard.chaseTime;
        // Each loop's constant is divided by its speed to give seconds per lap, e.g. the bear at
        // speed 5 takes 124.5/5 = 24.9 s.
        innerC.duration = 117f / bearSpeed;
        outerC.duration = 130f / orcSpeed;
        bearC.duration = 124.5f / bearSpeed;
        // Time for the bear to cover chaseDistance, e.g. 20/5 = 4 s. It serves as the base delay
        // for the first orc.
        float bearTime = _proxy.LevelBoard.chaseDistance / bearSpeed;

        _bear.position = bearC.wps[0];
        // SetOptions(true) closes the path and SetLoops(-1) repeats it, so the bear laps until
        // DOPause in Victory or TimeOut.
        _bear.DOPath(bearC.wps.ToArray(), bearC.duration, PathType.CatmullRom, PathMode.Full3D, 10).SetOptions(true).SetLoops(-1).SetLookAt(0.01f).SetEase(Ease.Linear);
        _bear.GetComponent<Animator>().Play("running");
        // Splits orcs between the loops, e.g. orcsNum 5 gives half 3: indices 0–2 go inner and 3–4
        // go outer.
        int half = _proxy.LevelBoard.orcsNum / 2 + 1;
        // The target word is removed from the pool, so only the orc at index rintWord shows it.
        int rd = Random.Range(0, levelWords.Count);
        correctWord = levelWords[rd];
        levelWords.RemoveAt(rd);
        _view.WordImg.sprite = nameToSprite[correctWord];
        _view.WordImg.SetNativeSize();
        int rintWord = Random.Range(0, _proxy.LevelBoard.orcsNum);

        for (int i = 0; i < _proxy.LevelBoard.orcsNum; i++)
        {
            int rd2 = Random.Range(0, orcsNames.Count - 1);
            GameObject go = mBufferPool.GetObject(orcsNames[rd2]);
            // Unity appends (Clone) to instantiated copies. Stripping it keeps the name equal to
            // the template's.
            if (go.name.Contains(StrConst.CLONE))
            {
                go.name = go.name.Replace(StrConst.CLONE, string.Empty);
            }
            float time;
            // Integer division is 1 for the outer orcs, whose delays restart from bearTime and add
            // 0.75 of an interval. With bearTime 4, half 3 and 5.5 s: inner delays are 4, 9.5 and
            // 15, and outer delays are 8.125 and 13.625.
            if (i / half == 1)
            {
                time = bearTime + (i - half) * timeInterval;
                time += timeInterval * 0.75f;
            }
            else
            {
                time = bearTime + i * timeInterval;
            }
            // Both orc tweens use this lap time, e.g. 126/5.5 ≈ 22.9 s, rather than the path
            // components' duration fields.
            float time1 = 126 / orcSpeed;
            int tempLoopTimes;
            if (i < half)
            {
                // Passed as DOPath's resolution argument: 10 for the inner loop, 11 for the outer.
                tempLoopTimes = 10;
                go.transform.position = innerC.wps[0];
                go.transform.DOPath(innerC.wps.ToArray(), time1, PathType.CatmullRom, PathMode.Full3D, tempLoopTimes).SetOptions(true).SetLoops(-1).SetLookAt(0.01f).SetEase(Ease.Linear).SetDelay(time);
            }
            else
            {
                tempLoopTimes = 11;
                go.transform.position = outerC.wps[0];
                go.transform.DOPath(outerC.wps.ToArray(), time1, PathType.CatmullRom, PathMode.Full3D, tempLoopTimes).SetOptions(true).SetLoops(-1).SetLookAt(0.01f).SetEase(Ease.Linear).SetDelay(time);
            }
            // A pooled orc may still carry a brand from an earlier use. Only orcs without one take
            // a new brand from the pool, placed 3 units above them.
            if (go.transform.Find("WordBrand") == null)
            {
                GameObject brand = mBufferPool.GetObject("WordBrand");
                if (brand.name.Contains(StrConst.CLONE))
                {
                    brand.name = brand.name.Replace(StrConst.CLONE, string.Empty);
                }
                brand.transform.SetParent(go.transform, false);
                brand.transform.localPosition = new Vector3(0, 3, 0);

                if (i == rintWord)
                {
                    brand.transform.GetChild(0).GetChild(0).GetComponent<TextMesh>().text = correctWord;
                }
                else
                {
                    // Each non-target label takes a word out of levelWords, so the pool must hold
                    // at least orcsNum − 1 words or GetRandom throws.
                    brand.transform.GetChild(0).GetChild(0).GetComponent<TextMesh>().text = GetRandom(ref levelWords);
                }
            }
            else
            {
                Transform tempTran = go.transform.Find("WordBrand");
                if (i == rintWord)
                {
                    tempTran.GetChild(0).GetChild(0).GetComponent<TextMesh>().text = correctWord;
                }
                else
                {
                    tempTran.GetChild(0).GetChild(0).GetComponent<TextMesh>().text = GetRandom(ref levelWords);
                }
            }

            allOrcs.Add(go);
            // Each orc stays hidden until its timer fires after the same delay as its tween, then
            // it appears and plays Run.
            go.SetActive(false);
            timerIds.Add(Timer.Instance.AddScaleTimer(0, 1, time, (id) =>
            {
                go.SetActive(true);
                go.GetComponent<Animation>().Play("Run");
            }).Tid);
        }
        // When chaseTime elapses without five hits, TimeOut ends the round in defeat.
        _timer = Timer.Instance.AddScaleTimer(0, 1, _proxy.LevelBoard.chaseTime, (id) =>
        {
            TimeOut();
        });
        // Yaw offset between camera and device, e.g. camera 90° and device 0° gives 90. A later
        // device yaw of 30° then turns the camera to 120°.
        offsetY = mainCamera.eulerAngles.y - GyroPlayerNewController.Instance.GetRotation().eulerAngles.y;
    }

    private void Victory()
    {
        isGaming = false;        
        // Cancelling the countdown first ensures TimeOut cannot also fire and send a defeat.
        if (_timer != null)
        {
            Timer.Instance.CancelTimer(_timer.Tid);
            _timer = null;
        }
        //停止路线动画
        foreach (var go in allOrcs)
        {
            go.transform.DOPause();
            go.GetComponent<Animation>().Stop();
        }
        _bear.DOPause();
        _bear.GetComponent<Animator>().Play("idle");
        _view.SetProgress(1f);
        // The VICTORY tip is sent only when the stone lands, not here.
        GameMgr.instance.SetGameCoroutine(StoneFalling());

    }

    /// <summary>
    /// Mirrors Victory's halting of orcs and bear, but sends DEFEATED at once with no stone drop.
    /// </summary>
    private void TimeOut()
    {
        isGaming = false;
        //停止路线动画
        foreach (var go in allOrcs)
        {
            go.transform.DOPause();
            go.GetComponent<Animation>().Stop();
        }
        _bear.DOPause();
        _bear.GetComponent<Animator>().Play("idle");
        Facadex.Instance.SendNotification(NotificationConstant.SHOWTIPS, CommonTips.DEFEATED);
    }


    /// <summary>
    /// 随机取出一个单词
    /// </summary>
    /// <param name="names"></param>
    /// <returns></returns>
    string GetRandom(ref List<string> names)
    {
        // Removes and returns a random entry, e.g. with ["a","b","c"] and index 1 it returns "b"
        // and leaves ["a","c"]. An empty list makes the indexer throw.
        int a = Random.Range(0, names.Count);
        string temp = names[a];
        names.RemoveAt(a);
        return temp;
    }

    private void ReturnWord(string name)
    {
        levelWords.Add(name);
    }

    private void BackHall()
    {
        if (!notBack)
        {
            // Once a result exists, Back leaves immediately. During play it opens a confirmation
            // and blocks the external trigger until BackCancel or BackConfirm.
            if (_proxy.IsVictory || _proxy.IsDefeat || _proxy.IsTAS)
            {

                isGaming = false;
                SceneMgr.Instance.ChangeScene(Scenes.HALL);
            }
            else
            {
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
                _view.ShowBack();
                ExternalConnectionScripts.Instance.canTrigger = false;
            }
        }
    }

    private void GameOver()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        // IsTAS and IsDefeat lead to the hall, and each flag is cleared. The victory case reloads
        // this battle, with NowLevel already advanced by the SHOWTIPS handler.
        if (_proxy.IsTAS)
        {
            isGaming = false;
            SceneMgr.Instance.ChangeScene(Scenes.HALL);
            _proxy.IsTAS = false;
        }
        else if (_proxy.IsDefeat)
        {
            isGaming = false;
            SceneMgr.Instance.ChangeScene(Scenes.HALL);
            _proxy.IsDefeat = false;
        }
        else
        {
            SceneMgr.Instance.ChangeScene(Scenes.BATTLE_BEARRUN);
        }
    }
    public override void Update()
    {
        base.Update();
        if (isGaming)
        {
            if (_timer != null)
            {
                // Remaining seconds are truncated and split, e.g. 75.9 shows minutes "1" and
                // seconds "15", and 65 shows "05" thanks to the zero padding.
                int time = (int)_timer.CurrentRemainingTime;
                int min = time / 60;
                int second = time % 60;
                _view.TimeMin.text = min.ToString();
                if (second < 10)
                {
                    _view.TimeSecond.text = "0" + second.ToString();
                }
                else
                {
                    _view.TimeSecond.text = second.ToString();
                }

            }

            // The camera follows the device only while a round runs, so it stays put on the guide
            // and result screens.
            CameraFollow();
        }
    }

    public override void LateUpdate()
    {
        base.LateUpdate();
        if(!isGaming)
        {
            return;
        }
        if (mRocker!= null)
        {
            // Key input takes priority over the on-screen joystick. Either source is normalised
            // and then scaled by its squared strength times moveFactor.
            if (xInput != 0 || yInput != 0)
            {
                directionVector = new Vector3(xInput, 0, yInput); //键盘强制调整大小值
                                                                  //方向归一化处理
                if (directionVector != Vector3.zero)
                {
                    // E.g. keys (1,1) have magnitude 1.414, which caps at 1 and stays 1 when
                    // squared, giving (0.212, 0.212). A joystick output of (0.5, 0) gives 0.25 ×
                    // 0.3 = 0.075.
                    directionLength = directionVector.magnitude;
                    directionVector = directionVector / directionLength;
                    directionLength = Mathf.Min(1, directionLength);//标准化模块
                    directionLength = directionLength * directionLength;//算平方
                    directionVector = directionVector * directionLength * moveFactor;
                }
                controller.inputHV = new Vector2(directionVector.x, directionVector.z);
            }
            else if (mRocker.GetOutput().x != 0 || mRocker.GetOutput().y != 0)
            {
                directionVector = new Vector3(mRocker.GetOutput().x, 0, mRocker.GetOutput().y); //虚拟摇杆调整大小值
                                                                                                //方向归一化处理
                if (directionVector != Vector3.zero)
                {
                    directionLength = directionVector.magnitude;
                    directionVector = directionVector / directionLength;
                    directionLength = Mathf.Min(1, directionLength);//标准化模块
                    directionLength = directionLength * directionLength;//算平方
                    directionVector = directionVector * directionLength * moveFactor;
                }
                controller.inputHV = new Vector2(directionVector.x, directionVector.z);
            }
            else
            {
                directionVector = new Vector3(xInput, 0, yInput); //键盘强制调整大小值
                                                                  //方向归一化处理
                if (directionVector != Vector3.zero)
                {
                    directionLength = directionVector.magnitude;
                    directionVector = directionVector / directionLength;
                    directionLength = Mathf.Min(1, directionLength);//标准化模块
                    directionLength = directionLength * directionLength;//算平方
                    directionVector = directionVector * directionLength * moveFactor;
                }
                controller.inputHV = new Vector2(directionVector.x, directionVector.z);
            }
        }
        // The slingshot is re-posed every frame of play, 1 unit ahead of and 0.8 below the camera,
        // facing back toward it.
        Vector3 cameraFor = mainCamera.forward;
        slingShot.transform.position = mainCamera.position + cameraFor.normalized * vDistance + vOffset;
        slingShot.transform.forward = -cameraFor;
    }

    public override void OnRemove()
    {
        base.OnRemove();
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        GameMgr.Instance.StopGameCoroutine(ShowTips());
        GameMgr.Instance.StopGameCoroutine(GameOverAnim());
        if (curCoroutine != null)
        {
            GameMgr.Instance.StopCoroutine(curCoroutine);
        }
        if (countingTimer != null)
        {
            GameMgr.Instance.StopCoroutine(countingTimer);
        }
        // Cancels the chase countdown and any spawn timers still pending, so no callback touches
        // objects after the mediator is gone.
        if (_timer != null)
        {
            Timer.Instance.CancelTimer(_timer.Tid);
        }
        foreach (int id in timerIds)
        {
            Timer.Instance.CancelTimer(id);
        }
        // Re-enables the AR camera that Init switched off, then unregisters the mediator and
        // destroys its view.
        ARCameraController.Instance.gameObject.SetActive(true);
        Facadex.Instance.RemoveMediator(MediatorModel.BEARRUN_MEDIATOR);
        UIManager.Instance.DestroyUI(UIViewID.BEARRUN_VIEW);
    }
}
public class StrConst
{
    /// <summary>
    /// The suffix Unity adds to names of instantiated copies. GameStart strips it from pooled
    /// objects.
    /// </summary>
    public const string CLONE = "(Clone)";
}
