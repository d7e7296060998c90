/*
 * Runs a color-matching mini-game in which the player walks to a board, aims at a color wheel, and
 * tries to match target colors shown around an inner circle. Trigger presses drive a state machine
 * held in CurState, which moves through Migration, Transition, Ready, Testing, Over and Clear.
 * Coroutines started on GameMgr handle the camera moves, the countdown and the pauses between
 * states. PureMVC notifications supply trigger and direction input. LateUpdate turns the direction
 * input into movement for the third-person controller, and while a test runs it also moves the
 * rings on the wheel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine.UI;

/// <summary>
/// Mediator bound to a Battle_ColorMatchingView. Reads and writes the IsTAS, IsVictory and IsDefeat
/// flags on ColorMatchingProxy and takes board settings (colorNum, innerRadius, time, cutOffScore,
/// deltaAngle) from it.
/// </summary>
public class Battle_ColorMatchingMediator : Mediatorx
{
    private readonly Battle_ColorMatchingView _view;
    private readonly HallProxy _hallProxy;
    private readonly ColorMatchingProxy _proxy;
    private readonly GuildProxy _guildProxy;

    /// <summary>
    /// Set true 0.65 s after ShowIsNotOpenStar starts. While the proxy flags are set, a trigger
    /// press only marks isGo when this is true.
    /// </summary>
    private bool isNotOpen = false;
    private bool isNotOpenStar = false;

    private bool notBack = false;
    /// <summary>
    /// Gate for gameplay: TriggerOn and LateUpdate do nothing until the guide pages are finished or
    /// GameStart runs.
    /// </summary>
    private bool isGaming = false;

    /// <summary>
    /// 虚拟摇杆脚本
    /// </summary>
    private RockCircle mRocker;
    /// <summary>
    /// 玩家用脚本变量
    /// </summary>
    private ThirdPersonUserControl controller;
    /// <summary>
    /// 玩家对象
    /// </summary>
    private Transform player;
    /// <summary>
    /// 按键位移缓存变量
    /// </summary>
    private float xInput, yInput;
    /// <summary>
    /// Axis values for key input. Diagonals use ±0.7, close to 1/√2, so a diagonal press has a
    /// length of about 0.99, like a straight press.
    /// </summary>
    private const float MONORIGIN = 0;
    private const float MONUP = 1;
    private const float MONDOWN = -1;
    private const float MONLEFT = -1;
    private const float MONRIGHT = 1;
    private const float MONMIDDLE = 0.7f;
    private const float MONMINUSMIDDLE = -0.7f;
    /// <summary>
    /// 点击检测
    /// </summary>
    private bool isGo;
    /// <summary>
    /// 移动方向向量
    /// </summary>
    private Vector3 directionVector;
    /// <summary>
    /// 移动向量长度
    /// </summary>
    private float directionLength;
	private int guildStrIndex = 0;


    
    private Transform mainCamera;

    /// <summary>
    /// The three collections are index-aligned per segment: ringList[i] is the ring on the wheel,
    /// and drawCircleList[i] is the player's color segment, whose parent holds the target color.
    /// </summary>
    private Dictionary<Transform, DrawSquald> PickRingToBoard=new Dictionary<Transform,DrawSquald>();
    private List<Transform> ringList = new List<Transform>();
    private List<DrawSquald> drawCircleList = new List<DrawSquald>();
    /// <summary>
    /// 取色盘纹理
    /// </summary>
    private Texture2D screenTexture;
    /// <summary>
    /// 获取的内部颜色数组
    /// </summary>
    private Color[] getColors;
    private Transform colorRing;
    private Vector3 mScoreVec;
    /// <summary>
    /// 计分对象池
    /// </summary>
    private BufferPool mBufferPool;
    private Transform curBoard;

    private bool cameraMoving = false;
    private bool lockView = false;

    /// <summary>
    /// The setter copies the old state into preState, so TRANSITION_OVER can tell that the previous
    /// state was Testing.
    /// </summary>
    private State curState;
    private State preState;
    private State CurState
    {
        get { return curState; }
        set { preState = curState; curState = value; }
    }

    private float innerRadius;
    private float radius;
    /// <summary>
    /// Transition is a wait state: TriggerOn ignores presses in it until a coroutine or
    /// notification picks the next state.
    /// </summary>
    private enum State 
    { 
        Migration = 0, 
        Ready = 1, 
        Counting = 2, 
        Testing = 3, 
        Over = 4 ,
        Transition = 5,
        Clear = 6
    }

    /// <summary>
    /// Half of the ColorCircle's local x scale. It maps texture UVs and pixel offsets to the
    /// wheel's local space.
    /// </summary>
    private float outCircleRadius;
    private float outUICircleRadius;
    private Vector3 curBoardCenter;
    private Vector3 uiBoardCenter;
    private float eulerY;
    private float eulerX;
    /// <summary>
    /// Only changed, to 8, on Android in Init.
    /// </summary>
    private float ringMoveFactor = -20f;
    private float curDeltaAngle;
    private ColorMatchingProxy.Board curProxyBoard;
    private Coroutine curCoroutine;
    private Coroutine countingTimer;
    /// <summary>
    /// Holds one score per attempt. Summarize averages all three once the third test ends.
    /// </summary>
    private float[] m_TestScores = new float[3];
    private int m_TestTimes;
    private float offsetY;


    private Transform canvas3d;
    private Transform colorCircle;

    /// <summary>
    /// 射线射中的全局坐标
    /// </summary>
    private Vector3 hitVec;
    /// <summary>
    /// 射线射中的Uv坐标
    /// </summary>
    private Vector2 hitUv;


    private int curLevel;

    private ParticleSystem celebratePar;
	private bool isGuildOpen;
    private bool isCanSquat;
	/// <summary>
	/// Guide page currently shown. Init shows page 1, each trigger press after Guild_OK advances
	/// it, and at 3 the guide closes and gaming starts.
	/// </summary>
	int guildIndex = 1;
    /// <summary>
    /// Resolves the view and the three proxies by name before Init runs, because Init uses _view
    /// and _proxy.
    /// </summary>
    public Battle_ColorMatchingMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        _view = obj as Battle_ColorMatchingView;
        _proxy = Facadex.Instance.RetrieveProxy("COLORMATCHING_PROXY") as ColorMatchingProxy;
        _hallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        _guildProxy = Facadex.Instance.RetrieveProxy("GUILD_PROXY") as GuildProxy;

        Init();
    }

    

    /// <summary>
    /// Direction names come in pairs: "ON_X" sets an axis on press, and "ON_X_UP" sets it back to
    /// zero on release.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add("SHOWTIPS");

        list.Add("TRIGGER_PRESSED");
        list.Add("TRIGGER_PRESSED_UP");
        list.Add("DESTROY_ENEMY");

        list.Add("SHOW_HP");
        list.Add("SHOW_EXP");
        list.Add("LEVEL_UP");

		list.Add("Guild_OK");

        list.Add("ON_UP");
        list.Add("ON_DOWN");
        list.Add("ON_LEFT");
        list.Add("ON_RIGHT");

        list.Add("ON_LEFT_UP_DOWN");
        list.Add("ON_LEFT_UNDER_DOWN");
        list.Add("ON_RIGHT_UP_DOWN");
        list.Add("ON_RIGHT_UNDER_DOWN");

        list.Add("KEY_UP");
        list.Add("ON_UP_UP");
        list.Add("ON_DOWN_UP");
        list.Add("ON_LEFT_UP");
        list.Add("ON_RIGHT_UP");

        list.Add("ON_LEFT_UP_UP");
        list.Add("ON_LEFT_UNDER_UP");
        list.Add("ON_RIGHT_UP_UP");
        list.Add("ON_RIGHT_UNDER_UP");


        list.Add("PLAYER_DEAD");
        list.Add("SHOW_SCORE");
        list.Add("TRANSITION_OVER");

        return list;
    }

    /// <summary>
    /// Handles trigger, guide and direction notifications. Direction cases only store xInput and
    /// yInput; LateUpdate turns them into motion.
    /// </summary>
    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "SHOWTIPS":
                break;
            case "Guild_OK":
                isGuildOpen = true;
                break;
            // Once any end flag is set on the proxy, presses only arm isGo. Otherwise a press
            // either drives the state machine through TriggerOn or pages through the guide.
            case "TRIGGER_PRESSED":
                if (_proxy.IsTAS || _proxy.IsVictory || _proxy.IsDefeat)
                {
                    if (isTriggerUp && isNotOpen)
                    {
                        isGo = true;
                    }
                }
                else
                {
					if(isGaming){
						TriggerOn();
					}
					else{
						if (isGuildOpen)
						{
							guildIndex++;
							if (guildIndex <= 2)
							{
								_view.ShowGuild(guildIndex);
							}
							else
							{
								_view.ShowGuild(0);
								isGuildOpen = false;
								isGaming = true;
							}
						}
					}
                }
                // Clearing isTriggerUp here and setting it on TRIGGER_PRESSED_UP makes the isGo
                // check respond once per press, not on repeated press events.
                if (isTriggerUp)
                {
                    isTriggerUp = false;
                }
                break;
            case "TRIGGER_PRESSED_UP":
                isTriggerUp = true;
                if (_proxy.IsTAS || _proxy.IsVictory)
                {
                    if (isNotOpen && isGo)
                    {
                    }
                }
                else if (_proxy.IsDefeat)
                {
                    if (isNotOpen && isGo)
                    {
                    }
                }
                else
                {
                }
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
                MoveUpYRocker(MONUP);
                break;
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
            case "SHOW_SCORE":
                GameObject score = notification.Body as GameObject;
                Vector3 pos = Camera.main.WorldToScreenPoint(score.transform.position);
                break;
            // Only a transition that left Testing counts. If the level just reached equals
            // BoardNum, the end animation runs after 1 s; otherwise Over waits for a press to hand
            // control back to the player.
            case "TRANSITION_OVER":
                if (preState == State.Testing)
                {
                    if (curLevel == _proxy.BoardNum)
                    {
                        curCoroutine = GameMgr.Instance.StartCoroutine(WaitToRun(1f, ()=> 
                        {
                            _view.Hideback();

                            player.GetComponent<GyroPlayerNewController>().enabled = false;
                            player.GetChild(1).gameObject.layer = LayerMask.NameToLayer("Default");
                            curBoard.Find("Box002/HighestScore").gameObject.SetActive(true);

                            GameMgr.Instance.SetGameCoroutine(GameOverAnim());
                        }));
                    }
                    else
                    {
                        CurState = State.Over;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Advances the state machine on a trigger press. Each case either starts a coroutine and parks
    /// in Transition, or finishes the current step.
    /// </summary>
    private void TriggerOn()
    {
        switch (curState)
        {
            case State.Migration:
                // Reads the board number from the seventh character of the board's name, so names
                // must have a digit there. A board opens only if its number is no higher than
                // curLevel; for example, with curLevel 1, boards 0 and 1 open and board 2 shows a
                // message.
                if (!cameraMoving || !lockView)
                {
                    Transform board = IsCastColorBoard();
                    if (board != null)
                    {
                        int cur = int.Parse(board.name.Substring(6,1));
                        if(curLevel >= cur)
                        {
                            Camera.main.GetComponent<CameraFollowFixUpdate>().enabled = false;
                            this.curBoard = board;
                            player.GetChild(1).gameObject.layer = LayerMask.NameToLayer("DownLayer");
                            // Collider, gravity and the controller are turned off so the player
                            // stays still while the camera looks at the board. Over and BackHall
                            // turn them back on.
                            player.GetComponent<Collider>().enabled = false;
                            player.GetComponent<Rigidbody>().useGravity = false;
                            canMoving = false;
                            controller.enabled = false;
                            GameMgr.Instance.SetGameCoroutine(CameraMove());

                            curBoard.Find("Box002/HighestScore").gameObject.SetActive(false);

                            CurState = State.Transition;
                        }
                        else
                        {
                            UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("needToPassPreviousTest"));
                        }
                    }
                }
                break;
            // Only the first test is started by a press. Tests 2 and 3 are started from Summarize.
            case State.Ready:
                if (m_TestTimes == 0)
                {
                    DrawInnerCircle(m_TestTimes);
                }
                break;
            case State.Counting:

                break;
            // A press ends the countdown early and scores the colors as they are. Stopping
            // countingTimer first keeps it from calling Summarize a second time.
            case State.Testing:
                if(countingTimer != null)
                {
                    GameMgr.Instance.StopCoroutine(countingTimer);
                }
                Summarize();
                break;
            // Gives control back to the player. It waits in Transition for 0.8 s before Migration,
            // so the same press cannot select a board at once.
            case State.Over:
                _view.Hideback();
                player.GetChild(1).gameObject.layer = LayerMask.NameToLayer("Default");
                player.GetComponent<Collider>().enabled = true;
                player.GetComponent<Rigidbody>().useGravity = true;
                canMoving = true;
                controller.enabled = true;
                Camera.main.GetComponent<CameraFollowFixUpdate>().enabled = true;
                curBoard.Find("Box002/HighestScore").gameObject.SetActive(true);

                CurState = State.Transition;
                curCoroutine = GameMgr.Instance.StartCoroutine(WaitToRun(0.8f, () =>
                {
                    CurState = State.Migration;
                }));
                break;
            case State.Transition:
                break;
            // Setting IsTAS before GameOver is what makes GameOver load the Hall scene.
            case State.Clear:
                _proxy.IsTAS = true;
                GameOver();
                CurState = State.Transition;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// On the first test (count 0), moves the wheel and 3D canvas under this board and loads the
    /// board's settings. Every test then starts CreateInnerCircle, which switches to Testing when
    /// it is ready.
    /// </summary>
    private void DrawInnerCircle(int count)
    {
        if(count == 0)
        {
            // The wheel's parent is Box002, so its grandparent is the board. It is re-parented
            // only when the player picks a different board.
            if (colorCircle.parent.parent != curBoard)
            {
                colorCircle.SetParent(curBoard.Find("Box002"), false);
                canvas3d.SetParent(curBoard.Find("Box002"), false);
            }
            colorCircle.gameObject.SetActive(true);
            canvas3d.gameObject.SetActive(true);
            _view.InnerBoard.gameObject.SetActive(true);
            curBoard.Find("Box002/Start").gameObject.SetActive(false);
            
            int cur = int.Parse(curBoard.name.Substring(6, 1));
            curProxyBoard = _proxy.GetLevelBoard(cur);
            curBoardCenter = curBoard.Find("Box002/ColorCircle").position;
            uiBoardCenter = curBoard.Find("Box002/3DCanvas/CenterBoard/Center").localPosition;
            curDeltaAngle = curProxyBoard.deltaAngle;
            outCircleRadius = curBoard.Find("Box002/ColorCircle").transform.localScale.x/2;
            eulerX = GyroPlayerNewController.Instance.GetRotationY();
            eulerY = GyroPlayerNewController.Instance.GetRotationX();
        }
        CurState = State.Transition;
        GameMgr.Instance.SetGameCoroutine(CreateInnerCircle(curProxyBoard.colorNum, curProxyBoard.innerRadius));
    }

    /// <summary>
    /// 计算结果
    /// </summary>
    private void Summarize()
    {
        // Adds the RGB distance between each player segment and its target (the parent's color),
        // clamps the sum to 0..1 and scales it. For example, distances 0.1 and 0.15 give a sum of
        // 0.25 and a score of 75; any sum of 1 or more gives 0.
        float score = 0;
        for (int i = 0; i < drawCircleList.Count; i++)
        {
            Color c1 = drawCircleList[i].color;
            Color c0 = drawCircleList[i].transform.parent.GetComponent<DrawSquald>().color;
            Vector3 v1 = new Vector3(c1.r, c1.g, c1.b);
            Vector3 v0 = new Vector3(c0.r, c0.g, c0.b);
            score += (v0-v1).magnitude;
        }

        score = (1 - Mathf.Clamp01(score)) * 100;
        m_TestScores.SetValue(score, m_TestTimes);

        // Attempts 0 and 1 start the next attempt. Attempt 2 averages the three: 80, 70 and 90
        // give 80.0, which wins against a cutOffScore of 75.
        if (m_TestTimes < 2)
        {
            m_TestTimes++;
            DrawInnerCircle(m_TestTimes);
        }
        else
        {
            score = 0;
            for (int i = 0; i < m_TestScores.Length; i++)
            {
                score += m_TestScores[i];
            }
            score /= m_TestScores.Length;
            _view.GetScore.text = score.ToString("f1");
            _view.CutOffScore.text = curProxyBoard.cutOffScore.ToString();
            if (score >= curProxyBoard.cutOffScore)
            {
				_view.ShowTips(CommonTips.VICTORY);
                // The level goes up only when the board just passed is the highest one open
                // (curLevel equals its number). Passing an earlier board again leaves curLevel
                // unchanged.
                int next =int.Parse(curBoard.name.Substring(6, 1)) + 1;
                if (curLevel == next - 1)
                {
                    curLevel = next;
                }
            }
            else
            {
				_view.ShowTips(CommonTips.DEFEATED);
            }
            HideInnerCircle();
            
            
            //给最高分面板赋值
            TextMesh tm = curBoard.Find("Box002/HighestScore/Score").GetComponent<TextMesh>();
            // The board's HighestScore TextMesh text must parse as a float. It is replaced only by
            // a strictly higher score, formatted to one decimal.
            if(score > float.Parse(tm.text))
            {
                tm.text = score.ToString("f1");
            }
            //带十字的纯色Icon取消
            curBoard.Find("Box002/CirclePlane").gameObject.SetActive(false);

            // Entering Transition with preState Testing sets up the TRANSITION_OVER branch.
            // Resetting m_TestTimes lets the next Ready press start again at attempt 0.
            CurState = State.Transition;
            //重置分数
            score = 0;

            //初始化测试分次数
            m_TestTimes = 0;
            
        }
    }

    /// <summary>
    /// Runs action after a delay clamped to 0–10 s, for example for state changes after a pause.
    /// </summary>
    private IEnumerator WaitToRun(float time,UnityAction action)
    {
        float timer = Mathf.Clamp(time, 0, 10);
        yield return new WaitForSeconds(timer);
        action();
    }
    /// <summary>
    /// Gives each segment a fill of 1/colorNum and drains it so it empties in curProxyBoard.time
    /// seconds. With 4 colors and a time of 10, fill starts at 0.25 and drops 0.025 per second.
    /// When it reaches zero, the attempt is scored.
    /// </summary>
    private IEnumerator CountingTimer()
    {
        for (int i = 0; i < drawCircleList.Count; i++)
        {
            drawCircleList[i].FillAmount = 1f / curProxyBoard.colorNum;
        }
        var ds = drawCircleList[0];
        float delta = ds.FillAmount / curProxyBoard.time;
        while (ds.FillAmount > 0)
        {
            for (int i = 0; i < drawCircleList.Count; i++)
            {
                drawCircleList[i].FillAmount -= delta * Time.deltaTime;
            }
            yield return null;
        }
        Summarize();
    }
    /// <summary>
    /// Moves the camera in front of the board's first child, then records the yaw offset between
    /// the camera and the gyro so CameraFollow keeps the board in view. It ends in Ready.
    /// </summary>
    private IEnumerator CameraMove()
    {
        cameraMoving = true;
        // Target is 0.6 units out from the child, along its forward axis tilted 15 degrees about
        // its right axis.
        var targetPos = curBoard.GetChild(0).position + Quaternion.AngleAxis(-15, curBoard.GetChild(0).right) * curBoard.GetChild(0).forward * 0.6f;
        while (Vector3.Distance(targetPos, Camera.main.transform.position) > 0.2f)
        {
            // Vector3.Lerp clamps t to 1, so with 1.5 the camera lands on the target in the first
            // frame.
            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, targetPos, 1.5f);
            Camera.main.transform.LookAt(curBoard.GetChild(0));
            yield return null;
        }
        cameraMoving = false;
        lockView = true;
        curBoard.transform.Find("Box002/Start").gameObject.SetActive(true);
        offsetY = mainCamera.eulerAngles.y - GyroPlayerNewController.Instance.GetRotation().eulerAngles.y;
        
        CurState = State.Ready;
    }
    /// <summary>
    /// Plays the win celebration, eases the camera by 2% per frame toward the CameraOverPos object
    /// until it is within 0.1, then waits 1.8 s and enters Clear so the next press leaves the game.
    /// </summary>
    private IEnumerator GameOverAnim()
    {
        celebratePar.gameObject.SetActive(true);
        player.GetComponent<Animator>().SetBool("victory", true);

        Transform target = GameObject.Find("CameraOverPos").transform;
        var targetPos = target.position;
        while (Vector3.Distance(targetPos, Camera.main.transform.position) > 0.1f)
        {
            Camera.main.transform.position =Vector3.Lerp(Camera.main.transform.position, targetPos,0.02f);
            Camera.main.transform.rotation = Quaternion.Lerp(Camera.main.transform.rotation, target.rotation,0.02f);
            yield return null;
        }

        curCoroutine = GameMgr.Instance.StartCoroutine(WaitToRun(1.8f, () =>
        {
            CurState = State.Clear;
        }));
    }

    /// <summary>
    /// Casts up to 5 units along the camera's forward axis. A hit on a "Mole"-tagged collider
    /// returns its parent, which the callers treat as the board.
    /// </summary>
    private Transform IsCastColorBoard()
    {
        RaycastHit target;
        if(Physics.Raycast(Camera.main.transform.position,Camera.main.transform.forward,out target,5))
        {
            if(target.transform.CompareTag("Mole"))
            {
                return target.transform.parent;
            }
        }
        return null;
    }

    /// <summary>
    /// 绘制内部和ring表现
    /// </summary>
    private IEnumerator CreateInnerCircle(int cirNum, float radium)
    {
        // Picks a random radius between innerRadius and the wheel radius and a random start angle,
        // then reads target colors at angle0 + i·deltaAngle. To get a pixel, the local radius is
        // scaled by half the texture width: r at half the wheel radius, angle 0 and width 512
        // gives an offset of 128, so pixel (384, 256).
        screenTexture = colorCircle.GetComponent<MeshRenderer>().material.mainTexture as Texture2D;
        float fillAmount = 1f / cirNum;
        float r = UnityEngine.Random.Range(curProxyBoard.innerRadius, outCircleRadius);
        float angle0 = UnityEngine.Random.Range(0, 360);
        float rad0 = angle0 * Mathf.Deg2Rad;
        float rx = Mathf.Cos(rad0) * r / outCircleRadius * (screenTexture.width / 2);
        float ry = Mathf.Sin(rad0) * r / outCircleRadius * (screenTexture.width / 2);

        var textureVec = new Vector2(screenTexture.width / 2f + rx, screenTexture.height / 2f + ry);
        // Waits for the end of the frame before GetPixel reads the wheel texture.
        yield return new WaitForEndOfFrame();

        Color color0 = screenTexture.GetPixel((int)textureVec.x, (int)textureVec.y);
        getColors = new Color[cirNum];
        getColors.SetValue(color0, 0);
        for (int i = 1; i < cirNum; i++)
        {
            float angle = ((angle0 + curDeltaAngle * i) % 360) * Mathf.Deg2Rad;
            float x = Mathf.Cos(angle) * r / outCircleRadius * (screenTexture.width / 2);
            float y = Mathf.Sin(angle) * r / outCircleRadius * (screenTexture.width / 2);

            var vec = new Vector2(screenTexture.width / 2f + x, screenTexture.height / 2f + y);
            Color str = screenTexture.GetPixel((int)vec.x, (int)vec.y);
            getColors.SetValue(str, i);
        }
        // The first attempt takes segments and rings from the pool. Later attempts reuse them and
        // only recolor the targets, so list order stays the same across the three attempts.
        if (m_TestTimes == 0)
        {
            ringList.Clear();
            drawCircleList.Clear();
            float deltaAngle = 360f / cirNum;
            for (int i = 0; i < cirNum; i++)
            {
                Transform ring = mBufferPool.GetObject("ring").transform;
                ringList.Add(ring);
                if (i == 0)
                {
                    colorRing = ring;
                }
                Transform dc = mBufferPool.GetObject().transform;
                // The outer segment (target color) spans the full inner circle, and its child
                // (player color) is smaller by innerCircleDiffer. Each pair is rotated by
                // i·360/cirNum so the segments fill the circle.
                dc.GetComponent<RectTransform>().sizeDelta = Vector2.one * curProxyBoard.innerRadius * 2;
                dc.GetChild(0).GetComponent<RectTransform>().sizeDelta = Vector2.one * (curProxyBoard.innerRadius - curProxyBoard.innerCircleDiffer) * 2;
                dc.GetComponent<DrawSquald>().FillAmount = fillAmount;
                dc.GetChild(0).GetComponent<DrawSquald>().FillAmount = fillAmount;
                dc.GetComponent<DrawSquald>().color = getColors[i];
                dc.localEulerAngles = new Vector3(0, 0, i * deltaAngle);
                drawCircleList.Add(dc.GetChild(0).GetComponent<DrawSquald>());
            }
            canvas3d.Find("CenterBoard/InnerCircleCollider").GetComponent<CapsuleCollider>().radius = curProxyBoard.innerRadius;
        }
        else
        {
            for (int i = 0; i < cirNum; i++)
            {
                drawCircleList[i].transform.parent.GetComponent<DrawSquald>().color = getColors[i];
            }
        }
        // The countdown starts before Testing is set. LateUpdate and Update only begin moving
        // rings and following the gyro once the state changes.
        countingTimer = GameMgr.Instance.StartCoroutine(CountingTimer());
        CurState = State.Testing;
    }

    /// <summary>
    /// Runs each frame during Testing. It casts through the screen centre onto the wheel, moves the
    /// first ring to the hit and gives segment 0 that pixel's color. The other rings and segments
    /// follow, rotated about the centre by i·deltaAngle.
    /// </summary>
    private void RingUpdate()
    {
        RaycastHit target;
        if(Physics.Raycast(Camera.main.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2)),out target))
        {
            hitVec = target.point;
            Vector2 vec = target.textureCoord;
            // UV times texture size gives pixel coordinates. A hit counts only on the ColorCircle
            // collider and where the pixel's alpha is not zero, so aiming off the wheel leaves the
            // rings where they were.
            vec.x *= screenTexture.width;
            vec.y *= screenTexture.height;
            Color c = screenTexture.GetPixel((int)vec.x, (int)vec.y);
            if (target.collider.name == "ColorCircle" && c.a != 0)
            {
                // UV is mapped to wheel-local coordinates with v flipped: UV (0.75, 0.25) gives
                // (0.5R, 0.5R) for wheel radius R.
                colorRing.localPosition = new Vector2((target.textureCoord.x - 0.5f) * outCircleRadius * 2, (0.5f - target.textureCoord.y) * outCircleRadius * 2);
                hitUv = vec;
            }
            else
            {
                return;
            }
        }
        else
        {
            return;
        }

        eulerY = GyroPlayerNewController.Instance.GetRotationX();
        eulerX = GyroPlayerNewController.Instance.GetRotationY();

        drawCircleList[0].color = screenTexture.GetPixel((int)hitUv.x, (int)hitUv.y);

        var nowPos = colorRing.localPosition;
        Vector3 v = nowPos - uiBoardCenter;
        Vector2 v2 = new Vector2(hitUv.x - screenTexture.width / 2, hitUv.y - screenTexture.height / 2);
        for (int i = 1; i < ringList.Count; i++)
        {
            ringList[i].localPosition = uiBoardCenter + Quaternion.AngleAxis(i * curDeltaAngle, Vector3.forward) * v;
            // The pixel offset from the texture centre is rotated by the same angle as the ring.
            // With deltaAngle 90 and an offset of (100, 0), ring 1 samples centre + (0, 100), so
            // the sampled colors keep the spacing the targets were drawn with.
            Vector2 cVec = new Vector3(screenTexture.width / 2, screenTexture.height / 2, 0) + Quaternion.AngleAxis(i * curDeltaAngle, Vector3.forward) * (Vector3)v2;
            drawCircleList[i].color = screenTexture.GetPixel((int)cVec.x, (int)cVec.y);
        }
    }

    /// <summary>
    /// Copies the gyro's pitch and yaw to the camera, plus the offsetY stored at the end of
    /// CameraMove, and keeps roll at zero.
    /// </summary>
    private void CameraFollow()
    {
        Vector3 euler = GyroPlayerNewController.Instance.GetRotation().eulerAngles;
        Quaternion rotation = Quaternion.Euler(euler.x, euler.y + offsetY, 0);
        mainCamera.rotation = rotation;
    }

    /// <summary>
    /// Returns each segment's parent and each ring to the pool and hides the wheel and canvas. It
    /// relies on drawCircleList and ringList having the same count.
    /// </summary>
    private void HideInnerCircle()
    {
        for (int i = 0; i < drawCircleList.Count; i++)
        {
            mBufferPool.Recycle(drawCircleList[i].transform.parent.gameObject);
            mBufferPool.Recycle(ringList[i].gameObject);
        }
        canvas3d.gameObject.SetActive(false);
        colorCircle.gameObject.SetActive(false);
    }


    #region --摇杆控制特效--

    private void MoveUpXRocker(float x)
    {
        xInput = x;
    }
    private void MoveUpYRocker(float y)
    {
        yInput = y;
    }
    private void MoveRocker(float x, float y)
    {
        xInput = x;
        yInput = y;
    }
    private float moveFactor = 0.3f;
    #endregion

    #region --Notification.NameFunc--

    private bool canMoving = true;
    private bool isTriggerUp = true;
    /// <summary>
    /// Delay before presses can arm isGo once the proxy flags are set.
    /// </summary>
    IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }

    #endregion

    /// <summary>
    /// Turns off the AR camera and virtual test input, and hides the on-screen joystick and trigger
    /// unless virtual test input is open. It then finds the scene's 3D canvas, wheel, player and
    /// camera, and builds the pool.
    /// </summary>
    private void Init()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            ringMoveFactor = 8;
        }

        ARCameraController.Instance.SetWebCamActive(false);
        ARCameraController.Instance.gameObject.SetActive(false);

        ExternalConnectionScripts.Instance.OpenTestVirtual(false, false);

        _proxy.IsVictory = false;
        _proxy.IsTAS = false;
        _proxy.IsDefeat = false;

        mRocker = _view.MRocker.GetComponent<RockCircle>();
        if (!ExternalConnectionScripts.Instance.GetIsOpenTestVirtual())
        {
            _view.MRocker.SetActive(false);
            _view.Trigger.transform.parent.gameObject.SetActive(false);

        }
        ExternalConnectionScripts.Instance.canTrigger = true;
		


		FxAudioSystem.Instance.SetBGMusic (FilesManager.Instance.GetFile<AudioClip> ("FRUITSHOOT_BG"),true);

        canvas3d = GameObject.Find("3DCanvas").transform;
        colorCircle = GameObject.Find("ColorCircle").transform;
        canvas3d.gameObject.SetActive(false);
        colorCircle.gameObject.SetActive(false);
        GameObject prefab0 = canvas3d.Find("CenterBoard/InnerBoard").gameObject;
        GameObject prefab1 = canvas3d.Find("CenterBoard/ring").gameObject;
        // InnerBoard is the pool's default object and ring is registered next to it;
        // CreateInnerCircle asks for rings with GetObject("ring").
        mBufferPool = new BufferPool(prefab0, prefab0.transform.parent, 1);
        mBufferPool.Register(prefab1);

        player = GameObject.FindWithTag("Player").transform;
        mainCamera = Camera.main.transform;
        controller = player.GetComponent<ThirdPersonUserControl>();

        celebratePar = GameObject.Find("Confetti - Star PS").GetComponent<ParticleSystem>();
        celebratePar.gameObject.SetActive(false);

        ButtonAddClik();
		// Shows guide page 1. Later pages need Guild_OK and trigger presses.
		_view.ShowGuild (guildIndex);

    }

    /// <summary>
    /// The on-screen trigger sends the same notifications as the hardware trigger, so both go
    /// through HandleNotification.
    /// </summary>
    private void ButtonAddClik()
    {
        _view.BackBtn.onClick.AddListener(BackHall);
        _view.CancelBtn.onClick.AddListener(BackCancel);
        _view.ConfirmBtn.onClick.AddListener(BackConfirm);
        

        EventTriggerListener.Get(_view.Trigger.gameObject).onDown = TriggerDwon;
        EventTriggerListener.Get(_view.Trigger.gameObject).onUp = TriggerUp;
    }

    private void BackConfirm()
    {
		isGaming = false;
        SceneMgr.Instance.ChangeSceneNotShowScp("Hall", null);
    }

    /// <summary>
    /// After a win or a loss, cancel only hides the panel. Otherwise it re-enables triggers, which
    /// BackHall turned off.
    /// </summary>
    private void BackCancel()
    {
        _view.Hideback();
        // 对胜利和失败这两种情况给予特别处理
        if (_proxy.IsVictory || _proxy.IsDefeat)
            return;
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

    /// <summary>
    /// Puts the object back at mScoreVec before it goes back into the pool.
    /// </summary>
    private void Recycle(GameObject go)
    {
        go.transform.transform.localPosition = mScoreVec;
        mBufferPool.Recycle(go);
    }

    private IEnumerator ShowTips()
    {
        yield return new WaitForSeconds(0.8f);
        GameStart();
    }

    private void GameStart()
	{
        isGaming = true;
    }

    /// <summary>
    /// Picks one of the given names at random; names must not be empty.
    /// </summary>
    private string GetRandom(params string[] names)
    {
        int index = UnityEngine.Random.Range(0, names.Length);
        return names[index];
    }
    #region -- 按钮处理 --
    /// <summary>
    /// Leaves for the Hall right away once any end flag is set. Otherwise, from Over it first gives
    /// control back to the player, then shows the back panel and blocks triggers until the player
    /// cancels or confirms.
    /// </summary>
    private void BackHall()
	{
        if (!notBack)
        {
            if (_proxy.IsVictory || _proxy.IsDefeat || _proxy.IsTAS)
            {
				isGaming = false;
                SceneMgr.Instance.ChangeSceneNotShowScp("Hall", null);
            }
            else
            {
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
                if (curState == State.Over)
                {
                    _view.Hideback();

                    player.GetChild(1).gameObject.layer = LayerMask.NameToLayer("Default");
                    player.GetComponent<Collider>().enabled = true;
                    player.GetComponent<Rigidbody>().useGravity = true;
                    canMoving = true;
                    controller.enabled = true;
                    Camera.main.GetComponent<CameraFollowFixUpdate>().enabled = true;
                    curBoard.Find("Box002/HighestScore").gameObject.SetActive(true);

                    CurState = State.Transition;
                    curCoroutine = GameMgr.Instance.StartCoroutine(WaitToRun(0.8f, () =>
                    {
                        CurState = State.Migration;
                        _view.ShowBack();
                    }));
                }
                else
                {
                    _view.ShowBack();
                }
                ExternalConnectionScripts.Instance.canTrigger = false;
            }
        }
    }

    /// <summary>
    /// Changes scene only when IsTAS is set, and clears it afterwards.
    /// </summary>
    private void GameOver()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        if (_proxy.IsTAS)
        {
			isGaming = false;
            SceneMgr.Instance.ChangeSceneNotShowScp("Hall", null);
            _proxy.IsTAS = false;
        }
    }
    #endregion

    #region -- 生命周期函数 --
    /// <summary>
    /// During Testing, the camera follows the gyro instead of the follow script that TriggerOn
    /// turned off.
    /// </summary>
    public override void Update()
    {
        base.Update();
        if(curState == State.Testing)
        {
            this.CameraFollow();
        }
    }
    /// <summary>
    /// Ring placement runs before the canMoving check, so it keeps working during a test while
    /// walking is locked.
    /// </summary>
    public override void LateUpdate()
    {
        base.LateUpdate();
        if (!isGaming) { return; }
        if (curState == State.Testing)
        {
            this.RingUpdate();
        }

        if (mRocker != null)
        {
            if (!canMoving)
            {
                return;
            }

            // Key input wins over the joystick. Either input is normalized, its length capped at 1
            // and squared, then scaled by moveFactor: a diagonal (0.7, 0.7) has length ≈0.99,
            // which gives ≈0.98 × 0.3 ≈ 0.294.
            if (xInput != 0 || yInput != 0)
            {
                directionVector = new Vector3(xInput, 0, yInput);

                if (directionVector != Vector3.zero)
                {
                    directionLength = directionVector.magnitude;
                    directionVector = directionVector / directionLength;
                    directionLength = Mathf.Min(1f, directionLength);
                    directionLength = directionLength * directionLength;
                    directionVector = directionVector * directionLength * moveFactor;
                }

                controller.inputHV = new Vector2(directionVector.x, directionVector.z);
            }
            else
            {
                if (mRocker.GetOutput().x != 0 || mRocker.GetOutput().y != 0)
                {
                    directionVector = new Vector3(mRocker.GetOutput().x, 0, mRocker.GetOutput().y);

                    if (directionVector != Vector3.zero)
                    {
                        directionLength = directionVector.magnitude;
                        directionVector = directionVector / directionLength;
                        directionLength = Mathf.Min(1f, directionLength);
                        directionLength = directionLength * directionLength;
                        directionVector = directionVector * directionLength * moveFactor;
                    }

                    controller.inputHV = new Vector2(directionVector.x, directionVector.z);
                }
                else
                {
                    // In this branch xInput and yInput are both zero, so the controller gets a
                    // zero input and stops.
                    directionVector = new Vector3(xInput, 0, yInput);

                    if (directionVector != Vector3.zero)
                    {
                        directionLength = directionVector.magnitude;
                        directionVector = directionVector / directionLength;
                        directionLength = Mathf.Min(1f, directionLength);
                        directionLength = directionLength * directionLength;
                        directionVector = directionVector * directionLength * moveFactor;
                    }

                    controller.inputHV = new Vector2(directionVector.x, directionVector.z);
                }
            }

        }
    }

    /// <summary>
    /// Stops the stored delay and countdown coroutines, turns the AR camera back on, then removes
    /// this mediator and destroys its view.
    /// </summary>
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
        ARCameraController.Instance.gameObject.SetActive(true);
        Facadex.Instance.RemoveMediator("COLORMATCHING_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.COLORMATCHING_VIEW);
    }
    #endregion
}
