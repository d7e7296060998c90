/*
 * Runs one round of an arithmetic shooting game as a PureMVC mediator over a Unity scene. The
 * constructor fetches two proxies and calls InitPF, which resets the round flags, fills the UI,
 * looks up the gun, lanes and monster templates, and shuffles the problem order. The round then
 * waits for the guide to close and for the first trigger press. WaitToStart starts two coroutines
 * that share state through _problemNum and the _isNewTime, _isNewDead and _isShootAnswer flags.
 * ArithmeticAppear counts down each problem and moves on through TickTimeDwon. MonsterAppear
 * spawns monsters carrying candidate answers. Shots, monster deaths and the final victory or
 * defeat all arrive as notifications handled in HandleNotification.
 */
using PureMVC.Interfaces;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using DG.Tweening;
using UnityEngine.Events;

/// <summary>
/// Mediator bound to a Battle_DoArithmeticView. Stars are lost on a wrong hit or a timeout. The
/// round ends with a SHOWTIPS notification, either when every problem has been played or when no
/// stars are left.
/// </summary>
public class Battle_DoArithmeticMediator : Mediatorx, IMediator
{

    /// <summary>
    /// 内存池
    /// </summary>
    private BufferPool mBufferPool;
    /// <summary>
    /// view界面
    /// </summary>
    private readonly Battle_DoArithmeticView _view;
    /// <summary>
    /// 子弹缓冲池对象
    /// </summary>
    private BufferPoolContorller mBufferPoolContorller;
    /// <summary>
    /// 怪物缓冲池对象
    /// </summary>
    private BufferPoolContorller mMonsterBufferPoolContorller;
    /// <summary>
    ///  怪物血量缓冲池对象
    /// </summary>
    private BufferPoolContorller mMonsterBloodBufferPoolContorller;

    /// <summary>
    /// Holds the highest level allowed per game type; the victory branch of HandleNotification
    /// raises and saves it.
    /// </summary>
    private readonly HallProxy mHallProxy;
    /// <summary>
    /// 算术model
    /// </summary>
    private readonly DoArithmeticProxy _doArithmeticProxy;

    /// <summary>
    /// 场景地图
    /// </summary>
    private GameObject mTerrain;
    /// <summary>
    /// 分数坐标位置
    /// </summary>
    private Vector3 mScoreVec;
    /// <summary>
    /// 枪对象
    /// </summary>
    private GameObject mGun;
    /// <summary>
    /// 枪的子弹位置
    /// </summary>
    private Transform mGunBulletPosition;
    /// <summary>
    /// 子弹对象
    /// </summary>
    private Transform mBullet;
    /// <summary>
    /// 缓存池位置
    /// </summary>
    private Transform mBulletPre;
    /// <summary>
    /// 枪动画组件
    /// </summary>
    private Animator mGunAmi;
    /// <summary>
    /// 枪粒子特效组件
    /// </summary>
    private ParticleSystem mGunParticle;
    /// <summary>
    /// 分数的坐标初始位置
    /// </summary>
    private Vector3 mGoldVec;
    /// <summary>
    /// 是否游戏结束判断
    /// </summary>
    private bool isGame;
    /// <summary>
    /// Written together with isGame at start, on a result and on removal; the checks in this class
    /// test isGame.
    /// </summary>
    private bool _isGameOver;
    /// <summary>
    /// 创建次数
    /// </summary>
    private float time;

    /// <summary>
    /// 未隐藏方块
    /// </summary>
    private bool isNotOpen;

    /// <summary>
    /// 未隐藏星星
    /// </summary>
    private bool isNotOpenStar;
    /// <summary>
    /// 怪物种类对象
    /// </summary>
    private GameObject[] mMonsterObj;
    /// <summary>
    /// 问题乱序
    /// </summary>
    private int[] _problemsArray;
    /// <summary>
    /// 怪物数量
    /// </summary>
    private int _monsterCount;
    /// <summary>
    /// 是否开始
    /// </summary>
    private bool _IsStart;

    
    /// <summary>
    /// 当前关卡题目总数
    /// </summary>
    private int _problemNum;
    /// <summary>
    /// True from the end of a problem's countdown until the next problem is set up. While it is
    /// true, MonsterAppear spawns nothing and MonsterDead ignores deaths.
    /// </summary>
    private bool _isNewTime;
    /// <summary>
    /// Makes UpSpeed(true) run only once per problem when the countdown enters the speed-up window.
    /// It is reset at the end of each problem loop.
    /// </summary>
    private bool _isShowTime;
    /// <summary>
    /// True only while NewArithmetic is recycling monsters; NewArithmetic sets it back to false
    /// before returning.
    /// </summary>
    private bool _isNewDead;
    /// <summary>
    /// 怪物动画对象
    /// </summary>
    private Tweener tween;

    /// <summary>
    /// 怪物创建总数
    /// </summary>
    private int _monsterNum;
    /// <summary>
    /// 怪物出现范围
    /// </summary>
    private int _monsterAppearRange;
    /// <summary>
    /// 怪物的创建总数
    /// </summary>
    private int _monsterMaxNum;
    /// <summary>
    /// 正确答案位置
    /// </summary>
    private int _monsterRight;
    /// <summary>
    /// 怪物答案随机数
    /// </summary>
    private float _monsterAnswerRandom;
    /// <summary>
    /// 怪物答案随机数
    /// </summary>
    private int _monsterAnswerRandomInt;
    /// <summary>
    /// 怪物答案减去数
    /// </summary>
    private int _monsterAnswerRandomIntLose;
    /// <summary>
    /// 是否包含正确答案！
    /// </summary>
    private bool _hasAnswer;
    /// <summary>
    /// 是否已生成正确答案！
    /// </summary>
    private bool _firstAnswer;
    /// <summary>
    /// 出怪随机位置(算术）
    /// </summary>
    private int _monsterPosition;
    /// <summary>
    /// 出怪时间随机(算术)
    /// </summary>
    private float _appearTime;
    /// <summary>
    /// 怪物速度
    /// </summary>
    private float _monsterSpeed;
    /// <summary>
    /// 是否可以击毁怪物
    /// </summary>
    private bool isCanVictory;
    /// <summary>
    /// 先射击正确的答案
    /// </summary>
    private int _answerPosition;
    /// <summary>
    /// 出怪坐标数量 
    /// </summary>
    private Transform[,] movePoint = new Transform[8, 4];
    /// <summary>
    /// 怪物List 
    /// </summary>
    private List<Transform> _monsterlist = new List<Transform>();
    /// <summary>
    /// Lane index most recently returned by GetRandomPos.
    /// </summary>
    private int monsterNumNow;
    /// <summary>
    /// Lanes not yet used in the current cycle. It is refilled with every lane once it empties, so
    /// each lane is used once before any repeats.
    /// </summary>
    private List<int> monsterPosList = new List<int>();
    private int waveMonsterColumn;
    /// <summary>
    /// 拥有星星
    /// </summary>
    private int _star = 3;
    /// <summary>
    /// 是否射中
    /// </summary>
    private bool _isShootAnswer;
    /// <summary>
    /// Fire cooldown flag. OnFire clears it, and SetGunIsFire sets it back 0.8 s after the bullet
    /// launches.
    /// </summary>
    private bool mIsCanFire = true;
    private Ray mRay = new Ray();

    private Vector3 directionVector;
    private float directionLength;
    private GameObject mNewBullet;
    private RaycastHit[] hits;
    /// <summary>
    /// Casts the view, retrieves both proxies by their registered names, then runs InitPF, which
    /// needs _doArithmeticProxy to be set already.
    /// </summary>
    public Battle_DoArithmeticMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        
        // If obj is not a Battle_DoArithmeticView, "as" yields null and the first view access in
        // InitPF throws.
        _view = obj as Battle_DoArithmeticView;

        // Both proxies must already be registered under these names; otherwise the fields are null
        // and InitPF fails.
        _doArithmeticProxy = Facadex.Instance.RetrieveProxy("DOARITHMETIC_PROXY") as DoArithmeticProxy;
        mHallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        InitPF();
    }

    /// <summary>
    /// Resets the proxy's result flags, shows the level, problem count and time limit, builds the
    /// scene objects, and then either opens the guide or goes straight to GuildClose.
    /// </summary>
    private void InitPF()
    {

        // These flags decide what TRIGGER_PRESSED and BackHall do, so a result left over from a
        // previous round must not carry into this one.
        _doArithmeticProxy.IsVictory = false;
        _doArithmeticProxy.IsTAS = false;
        _doArithmeticProxy.IsDefeat = false;
        ARCameraController.Instance.SetWebCamActive(false);
        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("DOARITHMETIC_BG"), true);

        // Whether the aiming point is shown comes from the level board.
        _view.FirePointImage.SetActive(_doArithmeticProxy.LevelBoard.isShowPoint);
        //关卡数量
        _view.LevelText = _doArithmeticProxy.NowLevel;

        //剩余数量
        _view.ArithmeticNumStr.text = _doArithmeticProxy.LevelBoard.problemNum.ToString();

        // Starts the countdown display at the full per-problem time; ArithmeticAppear then
        // rewrites it every second.
        _view.Text_Second.text = _doArithmeticProxy.LevelBoard.problemTime.ToString();
        time = 0;

        // The proxy's star count is reset to match the _star field, which starts at 3 for each new
        // mediator.
        _doArithmeticProxy.Star = 3;
        isGame = false;
        _isGameOver = false;

        RegisterModel();


      
        //引导界面
        if (_doArithmeticProxy.LevelBoard.isShowGuild)
        {
            // With the guide shown, the round is set up only later, when the guide sends
            // Guild_CLOSE and GuildClose runs.
            GuildProxy mGuildProxy = Facadex.Instance.RetrieveProxy("GUILD_PROXY") as GuildProxy;
            mGuildProxy.NowGame = _doArithmeticProxy.LevelBoard.isShowGuildPosition;
            UIManager.Instance.ShowUI(UIViewID.GUILD_VIEW, null);
        }
        else
        {

            GuildClose();
        }
    }

    /// <summary>
    /// Builds the scene objects by path lookups in the current scene. Transform.Find returns null
    /// for a missing path, so a missing object makes the following .gameObject or GetComponent
    /// throw.
    /// </summary>
    private void RegisterModel()
    {
        mTerrain = SceneMgr.Instance.SceneNow;


        mGun = mTerrain.transform.Find("Weapon/Gun").gameObject;
        // Parents the gun under the AR camera with worldPositionStays false, so its local offset
        // is kept and it moves with the view.
        mGun.transform.SetParent(ARCameraController.Instance.GetFlowARCameraObj(), false) ;
        mGun.SetActive(true);
        // The camera controller stays disabled until WaitToStart enables it on the first trigger
        // press.
        ARCameraController.Instance.enabled = false;
        mGunBulletPosition = mGun.transform.Find("ShootPoint/Cube").transform;
        mGunAmi = mGun.GetComponent<Animator>();
        // Muzzle flash that SetGunOnFire plays on every shot.
        mGunParticle = mGun.transform.Find("ShootPoint/Cube/MuzzleFlash_Pistol_DoArithmetic").GetComponent<ParticleSystem>();
        mBullet = mTerrain.transform.Find("Weapon/Bullet");

        // Bullets come from a pool rooted at the scene's "Pool" object, with the Weapon/Bullet
        // object registered as the template.
        mBulletPre = mTerrain.transform.Find("Pool");
        mBufferPoolContorller = new BufferPoolContorller(mBulletPre);
        mBufferPoolContorller.Register(mBullet.gameObject, 0, false);

        // Lane points are named "MovePoint/Line{i}/{j}" with j counted from 1 and stored at index
        // j-1. For example, "MovePoint/Line2/1" goes to movePoint[2,0], the point where lane 2
        // spawns.
        string storyName = "MovePoint/Line";
        string monsterName = string.Empty;
        //出怪点赋值
        for (int i = 0; i < movePoint.GetLongLength(0); i++)
        {
            // Seeds the free-lane list with every lane index (0 to 7).
            monsterPosList.Add(i);
            for (int j = 1; j <= movePoint.GetLongLength(1); j++)
            {
                monsterName = storyName + i + "/" + j;

                movePoint[i, j-1] = mTerrain.transform.Find(monsterName);
            }

        }


        // The monster pool must exist before GetMonsterAnimation registers templates into it.
        mMonsterBufferPoolContorller = new BufferPoolContorller(mTerrain.transform.Find("MonsterPool"));


        GetMonsterAnimation();
        // Runs after the lookups. It only needs the level board and fills the order in which
        // problems are asked.
        GetRandomProblems();
    }

    //注册怪物种类
    private void GetMonsterAnimation()
    {
        // The number of template types equals the number of children under "Monster". The children
        // are expected to be named "1" to N.
        _monsterCount = mTerrain.transform.Find("Monster").childCount;
        mMonsterObj = new GameObject[_monsterCount];


        //怪物种类
        string monsterName = string.Empty;
        string parent = "Monster/";

        for (int i = 1; i <= _monsterCount; i++)
        {
            monsterName = parent + i.ToString();
          
            mMonsterObj[i-1] = mTerrain.transform.Find(monsterName).gameObject;
            // Registers each existing scene object as a pool template; MonsterAppear later
            // requests copies by the template's name.
            mMonsterBufferPoolContorller.RegisterNoInstantiate(mMonsterObj[i-1], 0, false);
        }
    }


    //打乱
    private void GetRandomProblems()
    {
        // Fills 0..n-1 and swaps each slot with a random slot anywhere in the array. With
        // problemNum 0 the array is empty and both loops are skipped.
        _problemsArray = new int[_doArithmeticProxy.LevelBoard.problemNum];
        for (int i = 0; i < _doArithmeticProxy.LevelBoard.problemNum; i++)
        {
            _problemsArray[i] = i;
        }
        int temp = 0;
        for (int i = 0; i < _problemsArray.Length; i++)
        {
            // The int overload of Random.Range excludes its upper bound, so temp is always a valid
            // index, 0 to Length-1.
            temp = UnityEngine.Random.Range(0, _problemsArray.Length);
            int t = _problemsArray[temp];
            _problemsArray[temp] = _problemsArray[i];
            _problemsArray[i] = t;
        }
    }

    private void GuildClose()
    {

        // Sets the external input connection's test virtual mode, wires the buttons, then calls
        // StartGame. StartGame has no body, so the round actually begins on the first trigger
        // press through OnFire and WaitToStart.
        ExternalConnectionScripts.Instance.OpenTestVirtual(false,false);
        ButtonAddClik();
        StartGame();

    }

    #region 开始游戏
    private void StartGame()
    {
    }

    /// <summary>
    /// Guarded by _IsStart so it runs only once. It enables camera control, hides the start panel
    /// and marks the round as running.
    /// </summary>
    private void WaitToStart()
    {
        if (!_IsStart)
        {
            ARCameraController.Instance.enabled = true;
            _view.GameStartObj.SetActive(false);
            _IsStart = true;
            isGame = true;
            _isGameOver = false;
            // Must run before the coroutines start. It moves _problemNum from 0 to 1 and sets up
            // the first problem, and MonsterAppear reads _problemsArray[_problemNum-1], which
            // would be index -1 at 0.
            TickTimeDwon();

            GameMgr.instance.SetGameCoroutine(ArithmeticAppear());
            GameMgr.instance.SetGameCoroutine(MonsterAppear());
        }
    }


    /// <summary>
    /// Drives each problem. It shows the seconds left, switches on the speed-up effects near the
    /// end, and at timeout or a correct hit clears the monsters and calls TickTimeDwon for the next
    /// problem or the result.
    /// </summary>
    private IEnumerator ArithmeticAppear()
    {
        //怪物第一次出现
        yield return new WaitForEndOfFrame();
        while (_problemNum <= _doArithmeticProxy.LevelBoard.problemNum)
        {
            // The bound is inclusive, so it counts problemTime+1 ticks. For example, problemTime
            // 10 shows 10 down to 0, about 11 seconds.
            for (int i = 0; i <= _doArithmeticProxy.LevelBoard.problemTime; i++)
            {

                if(isGame)
                    _view.Text_Second.text = (_doArithmeticProxy.LevelBoard.problemTime - (i)).ToString();

                yield return new WaitForSeconds(1f);

                // Example: with problemTime 10 and speedUpTime 5, the check first passes after the
                // wait at i=4 (10-4-1=5), just before the display reaches 5.
                if (_doArithmeticProxy.LevelBoard.problemTime - (i) - 1 <= _doArithmeticProxy.LevelBoard.speedUpTime )
                {
                    // The shake and the monster speed-up start once per problem. The outline below
                    // is re-triggered every second inside the window.
                    if (!_isShowTime)
                    {
                        _isShowTime = true;
                        UpSpeed(true);
                    }

                    UpSpeedOutLine();

                }

                if (_isShootAnswer)
                {
                    // Setting i to problemTime makes the loop's i++ end it, so a correct hit cuts
                    // the countdown short. The check below does the same when the round is over.
                    i =  _doArithmeticProxy.LevelBoard.problemTime;
                }

                if (!isGame)
                {
                    i = _doArithmeticProxy.LevelBoard.problemTime;
                }
            }

            // Blocks spawning and death bookkeeping while the field is cleared and the next
            // problem is prepared.
            _isNewTime = true;

            UpSpeed(false);


            if (isGame)
            {
                
                // Timing out without a correct hit clears the field and costs a star.
                if (!_isShootAnswer)
                {
                    NewArithmetic();

                    LoseStar();
                }

                //以剩余的题目清算  题量显示
                if (!_isNewDead)
                {
                    NewArithmetic();
                }
               


                // On the last problem, TickTimeDwon pushes _problemNum past the total right away
                // and reports the result. Otherwise there is a 2 s pause before the next problem
                // appears.
                if (_problemNum + 1 > _doArithmeticProxy.LevelBoard.problemNum)
                {
                    TickTimeDwon();
                    
                
                }
                else
                {
                    yield return new WaitForSeconds(2f);

                    TickTimeDwon();
                }


                _isNewTime = false;
            }
            else
            {
                // Once the round has ended, the counter is pinned to the total and no new problem
                // is set up.
                _problemNum = _doArithmeticProxy.LevelBoard.problemNum;

            }


            // Per-problem flags are cleared so the next countdown starts fresh.
            _isShowTime = false;
            _isShootAnswer = false;
            yield return new WaitForEndOfFrame();
        }


    }

    private void NewArithmeticStart()
    {
        UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("DoArithmeticNewArith"));
    }

    #region 5s减时
    /// <summary>
    /// With true, it plays the time warning, starts an endless position shake on the star/time
    /// panel and speeds up every monster currently in the list. With false, it pauses the shake and
    /// restores the plain white countdown text.
    /// </summary>
    private void UpSpeed(bool isShake)
    {
        if (isShake)
        {
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("DOARITHWRIAT_TIME"));
            // Arguments: 0.2 s duration, strength (5,10,0), vibrato 10, randomness 90, no
            // snapping.
            tween = _view.StarTimeObj.transform.DOShakePosition(0.2f, new Vector3(5, 10, 0), 10, 90, false);


            tween.SetEase(Ease.Linear);
            // A loop count of -1 repeats forever; only the Pause in the false branch stops it.
            tween.SetLoops(-1, LoopType.Yoyo);

            for (int i = 0; i < _monsterlist.Count; i++)
            {
                // Only monsters already in the list are sped up here; those spawned later get only
                // the speed passed to SetAttribute.
                _monsterlist[i].GetComponent<ArithmeticMonster>().UpSpeed(_doArithmeticProxy.LevelBoard.speedUp);
            }
        }
        else
        {

            // tween stays null until the first speed-up, so the pause is skipped before that.
            if (tween != null)
            {
                tween.Pause();
            }

            _view.Text_Second.GetComponent<Outline>().enabled = false;   
            _view.Text_Second.GetComponent<Animation>().Stop();
            _view.Text_Second.color = new Color(1, 1, 1, 1);


        }

        

    }


    /// <summary>
    /// Turns on the outline and plays the "outline_anim" clip on the countdown text;
    /// ArithmeticAppear calls it once per second inside the speed-up window.
    /// </summary>
    private void UpSpeedOutLine()
	{
        _view.Text_Second.GetComponent<Outline>().enabled = true;


        _view.Text_Second.GetComponent<Animation>().Play("outline_anim");

    }

    #endregion


    /// <summary>
    /// 计时器
    /// </summary>
    private void TickTimeDwon()
    {
        // Advances the 1-based problem counter. Past the total, it ends the round, with victory if
        // any stars remain and defeat otherwise. Otherwise it sets up the next problem.
        _problemNum++;
        if (_problemNum > _doArithmeticProxy.LevelBoard.problemNum)
        {
            GameMgr.instance.StopGameCoroutine(ArithmeticAppear());
            GameMgr.instance.StopGameCoroutine(MonsterAppear());

            if (_star > 0)
                Facadex.Instance.SendNotification("SHOWTIPS", BOTips.VICTORY);
            else
                Facadex.Instance.SendNotification("SHOWTIPS", BOTips.DEFRATED);

		}
		else
		{
            NewArithmeticStart();
            //剩余数量
            _view.ArithmeticNumStr.text = (_doArithmeticProxy.LevelBoard.problemNum - _problemNum).ToString();

            // Problems are looked up through the shuffled order, and '/' is shown as '÷'.
            _view.ProblemStr.text = _doArithmeticProxy.LevelBoard.problems[_problemsArray[_problemNum - 1]].Replace('/','÷');

            // Int overload, so the upper bound is excluded. For example, min 8 and max 12 give 8
            // to 11 monsters.
            _monsterMaxNum = UnityEngine.Random.Range(_doArithmeticProxy.LevelBoard.monsterMinNum, _doArithmeticProxy.LevelBoard.monsterMaxNum);
            // Spawn index (counted from 0) of the correct-answer monster. Example: with 10
            // monsters, Range(2, 6) gives 2 to 5, so the 3rd to 6th spawn carries the answer. With
            // fewer than 4 monsters both bounds are 0 and the first spawn carries it.
            _monsterRight = UnityEngine.Random.Range(_monsterMaxNum / 4, (_monsterMaxNum / 4) * 3);
        }
    }
    #endregion

    /// <summary>
    /// Handles a DOARIMONSTER_DEAD notification whose body says whether the dead monster carried
    /// the answer. Deaths during a problem change are ignored.
    /// </summary>
    private void MonsterDead(bool isAnswer)
    {

        if (_isNewTime)
        {
            return;
        }

        if (isAnswer)
        {

            if (_isShootAnswer)
            {
                // The answer was already hit, so the whole field is cleared at once.
                NewArithmetic();
            }
            else
            {
                // The answer monster is gone without a correct hit. Clearing _hasAnswer makes
                // MonsterAppear's next spawn carry the answer again, and the freed slot allows
                // that spawn.
                _hasAnswer = false;
                _monsterNum--;

            }

        }
        else
        {
            _monsterNum--;
        }




    }

    /// <summary>
    /// Stops, tears down and recycles every listed monster into its pool, then resets the
    /// per-problem answer state and the spawn count to 0.
    /// </summary>
    private void NewArithmetic()
	{
        _isNewDead = true;
        for (int i = 0; i < _monsterlist.Count; i++)
        {
            _monsterlist[i].GetComponent<ArithmeticMonster>().MonsterNavStop();
            _monsterlist[i].GetComponent<ArithmeticMonster>().OnDestroy();
            // Each monster is returned under the parent of its own pool controller before being
            // recycled.
            _monsterlist[i].transform.SetParent(_monsterlist[i].GetComponent<ArithmeticMonster>()._monsterBufferPoolContorller.GetPoolParent());
            mMonsterBufferPoolContorller.Recycle(_monsterlist[i].gameObject, true);
        }



        _hasAnswer = false;
        _firstAnswer = false;
        _monsterlist.Clear();
        _monsterNum = 0;
        _isNewDead = false;
    }

    #region Monster出现
    /// <summary>
    /// Checks every frame and spawns a monster whenever the count is below the cap and no problem
    /// change is in progress. Each spawn gets a random template, speed and lane, plus either the
    /// correct answer or a decoy value.
    /// </summary>
    private IEnumerator MonsterAppear()
    {
        while (_problemNum <= _doArithmeticProxy.LevelBoard.problemNum)
        {

            if (_monsterNum < _monsterMaxNum && !_isNewTime && !_isNewDead)
            {


                //出怪种类
                _monsterAppearRange = UnityEngine.Random.Range(0, mMonsterObj.Length);
                //出怪随机速度
                _monsterSpeed = UnityEngine.Random.Range(_doArithmeticProxy.LevelBoard.speedRandomMin, _doArithmeticProxy.LevelBoard.speedRandomMax);
                //出怪坐标


                _monsterPosition = GetRandomPos();

                //利用池子创建怪物
                Transform _monster = mMonsterBufferPoolContorller.GetObject(mMonsterObj[_monsterAppearRange].name, false, false).transform;
                _monster.transform.localPosition = new Vector3(0, 0, 0);

                _monster.name = mMonsterObj[_monsterAppearRange].name;
                // Starts the monster at the first point of its chosen lane.
                _monster.transform.position = movePoint[_monsterPosition, 0].position;
            
                _monster.gameObject.SetActive(true);

                _monster.GetComponent<ArithmeticMonster>().SetAttribute(_doArithmeticProxy.LevelBoard.speedOrigin, _monsterSpeed, _doArithmeticProxy.LevelBoard.monsterDisPosition,_doArithmeticProxy, mMonsterBufferPoolContorller);

                //随机选择题库中的值
                if (!_firstAnswer)
                {
                    // Before the answer has appeared, only the spawn whose index equals
                    // _monsterRight carries it; every earlier spawn is a decoy.
                    if (_monsterNum == _monsterRight)
                    {
                        _hasAnswer = true;
                        _firstAnswer = true;
                        _monster.GetComponent<ArithmeticMonster>().SetAnswer(_doArithmeticProxy.LevelBoard.answers[_problemsArray[_problemNum-1]], true);
                    }
                    else
                    {

                        // The float overload includes both bounds, so somewhat under half of the
                        // decoys (0.9 out of 1.9) take the lower branch.
                        _monsterAnswerRandom = UnityEngine.Random.Range(0.1f, 2);
                        _monsterAnswerRandomIntLose = UnityEngine.Random.Range(1, 6);

                        if (_monsterAnswerRandom < 1)
                        {
                            // Lower decoy. Example: answer 12 gives Range(0,12), that is 0 to 11,
                            // minus 1 to 5, so -5 to 10. Answer -6 gives -12 to -7, minus the
                            // offset, so -17 to -8. Answer 0 gives Range(0,0)=0, so -5 to -1. None
                            // of these equals the answer.
                            _monsterAnswerRandomInt = (int)_doArithmeticProxy.LevelBoard.answers[_problemsArray[_problemNum-1]] < 0 ? UnityEngine.Random.Range((int)_doArithmeticProxy.LevelBoard.answers[_problemsArray[_problemNum-1]] * 2, (int)_doArithmeticProxy.LevelBoard.answers[_problemsArray[_problemNum-1]]) : UnityEngine.Random.Range(0, (int)_doArithmeticProxy.LevelBoard.answers[_problemsArray[_problemNum-1]]);
                            _monster.GetComponent<ArithmeticMonster>().SetAnswer(_monsterAnswerRandomInt - _monsterAnswerRandomIntLose, false);
                        }
                        else
                        {
                            // Upper decoy. Example: answer 12 gives Range(12,24) plus 1 to 5, so
                            // 13 to 28. Answer -6 gives Range(-6,0) plus 1 to 5, so -5 to 4. Again
                            // the answer is excluded.
                            _monsterAnswerRandomInt = (int)_doArithmeticProxy.LevelBoard.answers[_problemsArray[_problemNum-1]] < 0 ? UnityEngine.Random.Range((int)_doArithmeticProxy.LevelBoard.answers[_problemsArray[_problemNum-1]], 0) : UnityEngine.Random.Range((int)_doArithmeticProxy.LevelBoard.answers[_problemsArray[_problemNum-1]], (int)_doArithmeticProxy.LevelBoard.answers[_problemsArray[_problemNum-1]] * 2);
                            _monster.GetComponent<ArithmeticMonster>().SetAnswer(_monsterAnswerRandomInt + _monsterAnswerRandomIntLose, false);
                        }

                    }

                }
                else
                {


                    // After the first answer spawn, a new answer monster appears only if
                    // MonsterDead cleared _hasAnswer.
                    if (!_hasAnswer)
                    {
                        _hasAnswer = true;
                        _monster.GetComponent<ArithmeticMonster>().SetAnswer(_doArithmeticProxy.LevelBoard.answers[_problemsArray[_problemNum-1]], true);
                    }
                    else
                    {
                        _monsterAnswerRandom = UnityEngine.Random.Range(0.1f, 2);
                        _monsterAnswerRandomIntLose = UnityEngine.Random.Range(1, 6);

                        if (_monsterAnswerRandom < 1)
                        {
                            _monsterAnswerRandomInt = (int)_doArithmeticProxy.LevelBoard.answers[_problemsArray[_problemNum-1]] < 0 ? UnityEngine.Random.Range((int)_doArithmeticProxy.LevelBoard.answers[_problemsArray[_problemNum-1]] * 2, (int)_doArithmeticProxy.LevelBoard.answers[_problemsArray[_problemNum-1]]) : UnityEngine.Random.Range(0, (int)_doArithmeticProxy.LevelBoard.answers[_problemsArray[_problemNum-1]]);
                            _monster.GetComponent<ArithmeticMonster>().SetAnswer(_monsterAnswerRandomInt - _monsterAnswerRandomIntLose, false);
                        }
                        else
                        {
                            _monsterAnswerRandomInt = (int)_doArithmeticProxy.LevelBoard.answers[_problemsArray[_problemNum-1]] < 0 ? UnityEngine.Random.Range((int)_doArithmeticProxy.LevelBoard.answers[_problemsArray[_problemNum-1]], 0) : UnityEngine.Random.Range((int)_doArithmeticProxy.LevelBoard.answers[_problemsArray[_problemNum-1]], (int)_doArithmeticProxy.LevelBoard.answers[_problemsArray[_problemNum-1]] * 2);
                            _monster.GetComponent<ArithmeticMonster>().SetAnswer(_monsterAnswerRandomInt + _monsterAnswerRandomIntLose, false);
                        }

                    }


                }

                //设置怪物初始状态
                _monster.GetComponent<ArithmeticMonster>().FirstInState(movePoint, _monsterPosition);


                _monsterlist.Add(_monster);
                // The same list instance is shared with the monster.
                _monster.GetComponent<ArithmeticMonster>().SetMonsterList(_monsterlist);

                //防重怪：
                _appearTime = UnityEngine.Random.Range(_doArithmeticProxy.LevelBoard.monsterAppearTime / 5, _doArithmeticProxy.LevelBoard.monsterAppearTime);

                // The count goes up only after the answer is assigned, so the comparison with
                // _monsterRight uses the 0-based spawn index. The wait that follows is between one
                // fifth of monsterAppearTime and all of it; for example, 5 gives 1 to 5.
                _monsterNum++;

                yield return new WaitForSeconds(_appearTime);
            }

            // Waits a frame when no spawn is allowed, so the loop doesn't block.
            yield return null;
        }

    }
    /// <summary>
    /// Draws lanes without replacement, so 8 calls in a row use all 8 lanes before any repeats.
    /// </summary>
    private int GetRandomPos()
	{
       


        // waveMonsterColumn is the position in the remaining list, not the lane number.
        waveMonsterColumn = UnityEngine.Random.Range(0, monsterPosList.Count);


        monsterNumNow = monsterPosList[waveMonsterColumn];

        // Lane values in the list are unique, so removing by value removes exactly the chosen one.
        monsterPosList.Remove(monsterNumNow);

        // Refills the emptied list so the next call starts a new cycle.
        if (monsterPosList.Count <= 0)
		{
            for (int i = 0; i < movePoint.GetLongLength(0); i++)
            {
                monsterPosList.Add(i);
            }

        }

        return monsterNumNow;

        
    }


    #endregion

    /// <summary>
    /// Entry point for SHOOT_ON; it always passes isFloor as false.
    /// </summary>
    private void ShootOnMonster(GameObject obj)
	{
        ShootMonster(obj, false);
        
    }
    /// <summary>
    /// 射击怪
    /// </summary>
    private void ShootMonster(GameObject obj, bool isFloor)
    {
        //防止位置一直发生射击的情况
        if (_monsterlist.Contains(obj.transform) && isGame)
        {
            //射击到正确的答案
            if (obj.GetComponent<ArithmeticMonster>().GetIsAnswer())
            {
                // A correct hit sets _isShootAnswer, which ends ArithmeticAppear's countdown early
                // and makes OnFire ignore presses until the next problem.
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("DOARITHWRIAT_GREAT"));
                _isShootAnswer = true;
                UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("DoArithmeticRightArith"));
            }
            else
            {
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("DOARITHWRIAT_WRONG"));
                UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("DoArithmeticWrongArith"));            
                // Each wrong hit costs a star and may end the round in defeat.
                LoseStar();
                
            }


          // Every hit monster, right or wrong, gets SetBlood with the correct answer and the
          // shared list.
          obj.GetComponent<ArithmeticMonster>().SetBlood(_doArithmeticProxy.LevelBoard.answers[_problemsArray[_problemNum - 1]],isCanVictory, _monsterlist);
          FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("POLARBULLETTRIGGER"));
        }
    }

    #region 掉星星
    /// <summary>
    /// Only while the round runs, it removes a star, hides its icon and mirrors the count to the
    /// proxy; at zero it reports defeat. Example: 3 goes to 2 and hides Star[2], so the icons go
    /// out from the highest index down.
    /// </summary>
    private void LoseStar()
    {
       

        if (_star >= 0 && isGame)
        {
            _star--;
            _view.Star[_star].SetActive(false);
            _doArithmeticProxy.Star = _star;
            if (_star <= 0)
            {
                
                // The defeat notification sets isGame to false, so later calls during the same
                // round do nothing.
                GameMgr.instance.StopGameCoroutine(ArithmeticAppear());
                GameMgr.instance.StopGameCoroutine(MonsterAppear());
                Facadex.Instance.SendNotification("SHOWTIPS", BOTips.DEFRATED);

            }
        }
    }
    #endregion

    public override void LateUpdate()
    {
        base.LateUpdate();

    }
    public override void FixUpdate()
    {
        base.FixUpdate();

    }


    #region 按钮
    void AddWeaponForce()
    {
    }

    #region 开枪
    /// <summary>
    /// The first press starts the round. Later presses fire only when the cooldown is over, the
    /// answer has not been hit this problem and the round is running.
    /// </summary>
    void OnFire()
    {
        if (!_IsStart)
        {
            WaitToStart();
        }
        else
        {
            if (mIsCanFire && !_isShootAnswer && isGame)
            {
                mIsCanFire = false;
                GameMgr.Instance.SetGameCoroutine(SetGunOnFire());

               
            }
        }

    }

    /// <summary>
    /// Plays the shoot animation, waits 0.15 s, then launches a pooled bullet from the shoot point
    /// at 50 units/s along its forward axis and starts the cooldown.
    /// </summary>
    private IEnumerator SetGunOnFire()
    {
        mGunAmi.Play("Weapon_Handgun_Shoot");
        yield return new WaitForSeconds(0.15f);
        mGunParticle.Play();
        mNewBullet = mBufferPoolContorller.GetObject(mBullet.name, false, true);
        mNewBullet.transform.position = mGunBulletPosition.position;
        mNewBullet.transform.rotation = mGunBulletPosition.rotation;
        mNewBullet.SetActive(true);
        mNewBullet.GetComponent<Rigidbody>().velocity = mGunBulletPosition.transform.forward * 50.0f;
        // Passes the bullet pool to the bullet.
        mNewBullet.GetComponent<DoArithMeticShootBullet>().SetShootBullet(mBufferPoolContorller);

            
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("POLARSHOOTBULLET"));
        GameMgr.Instance.SetGameCoroutine(SetGunIsFire());
    }

    /// <summary>
    /// Cooldown of 0.8 s, counted from the launch, so shots are at least about 0.95 s apart.
    /// </summary>
    private IEnumerator SetGunIsFire()
    {
        yield return new WaitForSeconds(0.8f);
        mIsCanFire = true;
    }
    #endregion






    void OnWeaponUpdate()
    {

    }

    #endregion


    void ShowScore(float score, Vector2 pos)
    {
        // Takes a text object from mBufferPool, floats it up 180 units over 1.3 s and returns it
        // to the pool when the tween ends.
        GameObject textObj = mBufferPool.GetObject();
        textObj.transform.position = pos;
        textObj.GetComponent<Text>().text = score.ToString();
        textObj.transform.DOLocalMoveY(textObj.transform.localPosition.y + 180, 1.3f).OnComplete(() => { Recycle(textObj); });
    }

    void Recycle(GameObject go)
    {
        // Puts the text back at mScoreVec before pooling, so the next use starts from there.
        go.transform.transform.localPosition = mScoreVec;

        mBufferPool.Recycle(go);
    }

    public override void Update()
    {
        base.Update();
        OnWeaponUpdate();

    }

    /// <summary>
    /// TRIGGER_PRESSED comes back to this mediator from TriggerDwon; SHOOT_ON and DOARIMONSTER_DEAD
    /// carry shots and deaths.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> notiFications = new List<string>();
        notiFications.Add("SHOWTIPS");
        notiFications.Add("TRIGGER_PRESSED");
        notiFications.Add("Guild_CLOSE");
        notiFications.Add("CANEL_DIALOG");
        notiFications.Add("DOARIMONSTER_DEAD");
        notiFications.Add("SHOOT_ON");
        return notiFications;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "SHOWTIPS":

                // Victory stops the round and advances NowLevel when another level exists. On the
                // last level it sets IsTAS instead. Example: with 3 levels, winning level 3 sets
                // IsTAS.
                if ((BOTips)notification.Body == BOTips.VICTORY)
                {
                    isGame = false;
                    _isGameOver = true;
                    _doArithmeticProxy.IsVictory = true;


                    if (_doArithmeticProxy.NowLevel < _doArithmeticProxy.ListLevelBoard.Count)
                    {

                        _doArithmeticProxy.NowLevel++;


                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                        }

                    }
                    else
                    {

                        _doArithmeticProxy.IsTAS = true;
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                        }
                    }


                    //记录最高关卡

                    //保存后台数据
                    if (_doArithmeticProxy.NowLevel > mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType])
                    {
                        mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType] = _doArithmeticProxy.NowLevel;
                        mHallProxy.RecordPlayerPrefs(mHallProxy.gameType);
                        mHallProxy.SavePlayerPrefs("DOARITHMETIC_LU_LEVEL");
                    }


                    // Starts the 0.65 s delay before a trigger press may leave the result screen;
                    // the flag ensures it starts only once.
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;

                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }


                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_VICTORY"));
                }
                else if ((BOTips)notification.Body == BOTips.DEFRATED)
                {
                    isGame = false;
                    _isGameOver = true;
                    _doArithmeticProxy.IsDefeat = true;
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_DEFEATED"));

                    if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                    {
                    }
                    else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                    {
                    }

                    if (!isNotOpenStar)
                    {

                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }

                }

                // Runs for both results and for any other BOTips value.
                _view.ShowTips((BOTips)notification.Body);

                break;
            // After a result, a trigger press does nothing until ShowIsNotOpenStar sets isNotOpen.
            // It then continues after a victory or returns to the hall after a defeat; during play
            // it fires.
            case "TRIGGER_PRESSED":
                if (_doArithmeticProxy.IsTAS || _doArithmeticProxy.IsVictory )
                {

                    if (isNotOpen)
                    {
                        VictoryGameOver();
                    }
                }
                else if (_doArithmeticProxy.IsDefeat)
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
            case "Guild_CLOSE":
                GuildClose();
                break;
            case "CANEL_DIALOG":

                CanelDialog((bool)notification.Body);

                break;

            case "DOARIMONSTER_DEAD":
                MonsterDead((bool)notification.Body);
                break;
            case "SHOOT_ON":

                ShootOnMonster((GameObject)notification.Body);
                break;

            default:
                break;
        }
    }

    private void CanelDialog(bool iscanel)
    {

    }
    private void AttackFloor(Vector3 pos)
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("POLARBULLETTRIGGER"));
    }
    /// <summary>
    /// Delay that arms the trigger on the result screen.
    /// </summary>
    private IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }
    #region 按钮添加
    /// <summary>
    /// Wires the dialog and result buttons. Trigger down and up go out as notifications instead of
    /// calling fire directly.
    /// </summary>
    private void ButtonAddClik()
    {
        _view.BackBtn.onClick.AddListener(BackHall);
        _view.ConfirmBtn.onClick.AddListener(BackConfirm);
        _view.CancelBtn.onClick.AddListener(BackCancel);
        _view.DefBtn.onClick.AddListener(() =>
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
            
        });
        _view.VicBtn.onClick.AddListener(VictoryGameOver);

        EventTriggerListener.Get(_view.Trigger.gameObject).onDown = TriggerDwon;
        EventTriggerListener.Get(_view.Trigger.gameObject).onUp = TriggerUp;

        
    }

    private void BackConfirm()
    {
        SceneMgr.Instance.ChangeScene("Hall", null);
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
    /// Closes the back dialog and sends CANEL_DIALOG true. It re-enables the trigger only if the
    /// round has no result yet.
    /// </summary>
    private void BackCancel()
    {

        _view.Hideback();
        Facadex.Instance.SendNotification("CANEL_DIALOG", true);
        if (_doArithmeticProxy.IsVictory || _doArithmeticProxy.IsDefeat)
        {
            return;
        }


        ExternalConnectionScripts.Instance.canTrigger = true;

    }
    /// <summary>
    /// Ignored before the round starts. After a result it goes straight to the hall; otherwise it
    /// opens the confirm dialog and disables the trigger until a button is chosen.
    /// </summary>
    private void BackHall()
    {

        if (!_IsStart)
        {
            return;
        }


        if (_doArithmeticProxy.IsVictory || _doArithmeticProxy.IsDefeat || _doArithmeticProxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
            return;
        }


        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));

        _view.ShowBack();
         
        ExternalConnectionScripts.Instance.canTrigger = false;
    }

    /// <summary>
    /// After the last level (IsTAS) it returns to the hall and clears the flag. Otherwise it
    /// reloads the battle scene, with NowLevel already advanced by the victory handler.
    /// </summary>
    private void VictoryGameOver()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));

        if (_doArithmeticProxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall", null);

            _doArithmeticProxy.IsTAS = false;
        }
        else
        {
            SceneMgr.Instance.ChangeScene("Battle_DoArithmetic", null);
        }



    }
    #endregion

    #region 清除 
    private void DestroyAll()
    {
        // The gun was parented under the AR camera in RegisterModel, and is destroyed explicitly
        // here.
        GameObject.Destroy(mGun);

    }
    /// <summary>
    /// Marks the round as over, destroys the gun, clears the shared pool, restores the AR camera
    /// and its controller, and then unregisters the mediator and destroys its view.
    /// </summary>
    public override void OnRemove()
    {
        isGame = false;
        _isGameOver = true;
        DestroyAll();
        GameMgr.Instance.GetPoolController().ClearPool();

        UIManager.Instance.ARCamera.gameObject.SetActive(true);

        GameMgr.Instance.StopGameCoroutine(SetGunOnFire());
        GameMgr.Instance.StopGameCoroutine(SetGunIsFire());
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        GameMgr.instance.StopGameCoroutine(ArithmeticAppear());
        GameMgr.instance.StopGameCoroutine(MonsterAppear());

        ARCameraController.Instance.transform.position = Vector3.zero;
        ARCameraController.Instance.SetWebCamActive(false);
        UIManager.Instance.ARCamera.transform.transform.GetComponent<ARCameraController>().enabled = true;
        UIManager.Instance.ARCamera.gameObject.SetActive(true);
        base.OnRemove();
        // Must match the name this mediator was registered under.
        Facadex.Instance.RemoveMediator("DOARITHMETIC_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.DOARITHMETIC_VIEW);

    }
    #endregion
}
