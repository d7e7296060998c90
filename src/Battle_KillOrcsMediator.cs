/*
 * Runs one battle round of the orc-killing game. It reads level, enemy and player settings from
 * the proxy, fills the shared object pool, spawns enemies at named spawn points, and reacts to
 * PureMVC notifications for trigger presses, direction keys, enemy deaths, HP and EXP changes and
 * level-ups. The fifth kill of a non-Ordinary, non-Boss enemy brings the boss, and the boss's
 * death sends the VICTORY tip. Direction notifications set xInput and yInput, which LateUpdate
 * turns into the third-person controller's input each frame, using the on-screen rocker only when
 * both are zero. After a result tip, a short delay must pass; then a trigger press followed by a
 * release leaves the screen.
 */
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using Random = UnityEngine.Random;
using System;
using Object = UnityEngine.Object;
using UnityEngine.UI;
using DG.Tweening;
using UnityStandardAssets.Characters.ThirdPerson;

public class Battle_KillOrcsMediator : Mediatorx
{
    private readonly Battle_KillOrcsView _view;

    private readonly HallProxy _hallProxy;
    private readonly KillOrcsProxy _proxy;
    private readonly GuildProxy _guildProxy;

    /// <summary>
    /// Becomes true 0.65 s after the first SHOWTIPS; until then, trigger presses on the result
    /// screen cannot arm isGo.
    /// </summary>
    bool isNotOpen; //是否旋转停止
    /// <summary>
    /// Makes sure the ShowIsNotOpenStar delay starts only once, even if SHOWTIPS arrives more than
    /// once.
    /// </summary>
    bool isNotOpenStar; //开门声音是否开始
    /// <summary>
    /// Only read in BackHall, where true makes the back button do nothing.
    /// </summary>
    bool notBack; //游戏开始不能立马返回

    /// <summary>
    /// Set true by GameStart and false by any result, PLAYER_DEAD or BackConfirm; TRIGGER_PRESSED
    /// reaches the player controller only while it is true.
    /// </summary>
    bool isGaming; //游戏是否开始

    /// <summary>
    /// Spawn adds every pooled object it hands out; this list is recycled when the boss appears and
    /// in DestroyAll.
    /// </summary>
    List<GameObject> enemies = new List<GameObject>(); // 所有敌人
    ThirdPersonUserControl controller; // 角色控制器

    // 玩家信息
    Transform player;
    KO_PlayerController pController;
    
    PoolContorller globalPool;
    // 摇杆信息
    RockCircle mRocker;
    /// <summary>
    /// Set by the direction notifications to one of the MON constants; a nonzero value here takes
    /// priority over the on-screen rocker in LateUpdate.
    /// </summary>
    float xInput = 0;
    float yInput = 0;
    Transform mainCamera;
    private const float MONORIGIN = 0;
    private const float MONUP = 1;
    private const float MONDOWN = -1;
    private const float MONLEFT = -1;
    private const float MONRIGHT = 1;
    /// <summary>
    /// Diagonal component: (0.7, 0.7) has magnitude 0.99, which LateUpdate squares to a length of
    /// 0.98, giving about (0.693, 0.693).
    /// </summary>
    private const float MONMIDDLE = 0.7f;
    private const float MONMINUSMIDDLE = -0.7f;

    /// <summary>
    /// True between a release and the next press, so holding the trigger arms isGo at most once per
    /// press.
    /// </summary>
    bool isTriggerUp = true;

    /// <summary>
    /// Enemy settings from the level board; GetEnemyPer searches it by enemy name.
    /// </summary>
    private List<KillOrcsProxy.Enemy> enemyPro = new List<KillOrcsProxy.Enemy>(); // 当前配置表的属性信息
    /// <summary>
    /// Set by a result-screen press made after the delay; the next release then acts. A press made
    /// during the delay never counts.
    /// </summary>
    bool isGo;
    Vector3 directionVector;
    float directionLength;

    /// <summary>
    /// Collects the "Ordinary" spawn points found in EnemySpawn.
    /// </summary>
    List<Transform> spawnPoints = new List<Transform>();
    /// <summary>
    /// Counts Guild_OK notifications; when the count reaches the length of the guild string array,
    /// the game restarts after a 0.8 s delay.
    /// </summary>
    int guildStrIndex;
    bool playerDead;

    /// <summary>
    /// Filled in EnemySpawn from the child named "Boss"; used when the fifth warrior-type kill
    /// happens.
    /// </summary>
    Transform bossSpawnPoint; // boss出现的point

    /// <summary>
    /// Counts kills whose EnemyName is neither "Ordinary" nor "Boss"; only a count of exactly 5
    /// spawns the boss.
    /// </summary>
    int killedWarriorNum;

    // 漂浮文字

    Vector3 mScoreVec; //文字初始位置
    /// <summary>
    /// Pool of floating damage-number texts, copied from the view's score text.
    /// </summary>
    BufferPool mBufferPool; //缓冲池

    // 玩家级别
    Dictionary<int, KillOrcsProxy.LevelProperty> levelToExpDic = new Dictionary<int, KillOrcsProxy.LevelProperty>();
    int playerLevel = 1;

    private bool isCanSquat; //是否可以冲刺
    // 计时器
    private static Dictionary<string, int> cks;

    /// <summary>
    /// The proxies are looked up by name before Init runs, so they must already be registered. Init
    /// also spawns the enemies immediately.
    /// </summary>
    public Battle_KillOrcsMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        _view = obj as Battle_KillOrcsView;
        _proxy = Facadex.Instance.RetrieveProxy("KILLORCS_PROXY") as KillOrcsProxy;
        _hallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        _guildProxy = Facadex.Instance.RetrieveProxy("GUILD_PROXY") as GuildProxy;
        Init();
    }

    /// <summary>
    /// Names every notification that HandleNotification handles; a name missing here never reaches
    /// it.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> interests = new List<string>();
        interests.Add("SHOWTIPS"); //显示提示信息
        interests.Add("TRIGGER_PRESSED");
        interests.Add("TRIGGER_PRESSED_UP");
        interests.Add("DESTROY_ENEMY");
        interests.Add("SHOW_HP");
        interests.Add("SHOW_EXP");
        interests.Add("LEVEL_UP");
        interests.Add("Guild_OK");
        interests.Add("ON_UP");
        interests.Add("ON_DOWN");
        interests.Add("ON_LEFT");
        interests.Add("ON_RIGHT");
        interests.Add("ON_LEFT_UP_DOWN");
        interests.Add("ON_LEFT_UNDER_DOWN");
        interests.Add("ON_RIGHT_UP_DOWN");
        interests.Add("ON_RIGHT_UNDER_DOWN");
        interests.Add("KEY_UP");
        interests.Add("ON_UP_UP");
        interests.Add("ON_DOWN_UP");
        interests.Add("ON_LEFT_UP");
        interests.Add("ON_RIGHT_UP");
        interests.Add("ON_LEFT_UP_UP");
        interests.Add("ON_LEFT_UNDER_UP");
        interests.Add("ON_RIGHT_UP_UP");
        interests.Add("ON_RIGHT_UNDER_UP");
        interests.Add("PLAYER_DEAD");
        interests.Add("SHOW_SCORE");
        return interests;
    }

    #region Notification
    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "SHOWTIPS":
                // A VICTORY after PLAYER_DEAD is ignored, apart from starting the close delay
                // below.
                if ((CommonTips) notification.Body == CommonTips.VICTORY && !playerDead)
                {
                    isGaming = false;
                    _proxy.IsVictory = true;
                    // Moves on a level until LevelNum is reached. For example, with LevelNum 3, a
                    // win at NowLevel 3 sets IsTAS (full clear) and does not increment.
                    if (_proxy.NowLevel < _proxy.LevelNum)
                    {
                        //胜利！
                        _proxy.NowLevel++;
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                            
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            
                        }
                    }
                    else
                    {
                        _proxy.IsTAS = true;
                        //恭喜你通关了！
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                            
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            
                        }
                    }
                    _view.ShowTips((CommonTips)notification.Body);
                    // Raises and saves the highest unlocked level for this game type. For example,
                    // if a win moves NowLevel from 2 to 3 while the stored maximum is 2, the
                    // stored value becomes 3 and is written to prefs.
                    if (_proxy.NowLevel > _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType])
                    {
                        _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType] = _proxy.NowLevel;
                        _hallProxy.RecordPlayerPrefs(_hallProxy.gameType);
                        _hallProxy.SavePlayerPrefs("KILLORCS_LU_LEVEL");
                    }
                }
                else if ((CommonTips)notification.Body == CommonTips.DEFEATED)
                {
                    isGaming = false;
                    // Clears the movement input so the character stops on defeat.
                    controller.inputHV = Vector2.zero;
                    
                    _proxy.IsDefeat = true;
                    //遗憾挑战失败！
                    if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                    {
                            
                    }
                    else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                    {
                            
                    }
                    _view.ShowTips((CommonTips)notification.Body);
                }
                // Runs for any SHOWTIPS body, so the 0.65 s delay starts with the first tip.
                if (!isNotOpenStar)
                {
                    isNotOpenStar = true;
                    GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                }
                break;
            case "Guild_OK":
                guildStrIndex++;
                if (guildStrIndex >= _guildProxy.LevelBoard.guildStr.Length)
                {
                    GameMgr.Instance.SetGameCoroutine(ShowTips());
                }
                else
                {
                    
                }
                break;
            case "TRIGGER_PRESSED":
                // On a result screen, a press only arms isGo if the trigger was released before
                // and the delay has passed. During play, the press goes to the player controller
                // while isGaming.
                if (_proxy.IsTAS || _proxy.IsVictory || _proxy.IsDefeat)
                {
                    //体验模式
                    if (isTriggerUp)
                    {
                        if (isNotOpen)
                        {
                            isGo = true;
                        }
                    }
                }
                else
                {	
                	if (isGaming)
					{
                    	pController.TriggerDown();
					}
                }

                if (isTriggerUp)
                {
                    isTriggerUp = false;
                }
                break;
            case "TRIGGER_PRESSED_UP":
                isTriggerUp = true;

                // A release after an armed press either calls GameOver (victory or clear) or
                // returns to the Hall (defeat). During play, TriggerUp is forwarded whether or not
                // isGaming is set.
                if (_proxy.IsTAS || _proxy.IsVictory)
                {
                    //体验模式
                    if (isNotOpen && isGo)
                    {
                        GameOver();
                    }
                }
                else if (_proxy.IsDefeat)
                {
                    if (isNotOpen && isGo)
                    {
                        SceneMgr.Instance.ChangeScene("Hall", null);
                    }
                }
                else
                {
                    pController.TriggerUp();
                }
                break;
            case "SHOW_HP":
                // The body must be a boxed float used as the fill ratio; any value below 1 shows
                // the low-HP display.
                _view.PlayerHp.fillAmount = (float) notification.Body;

                if (_view.PlayerHp.fillAmount < 1)
                {
                    _view.ShowInsufficient();
                }

                break;
            case "DESTROY_ENEMY":
                // The body must be the dead enemy's GameObject carrying KO_Enemy; EnemyName comes
                // from the spawn point name set at spawn time.
                GameObject go = (GameObject) notification.Body;
                
                var name = go.GetComponent<KO_Enemy>().EnemyName;
                if (name != "Ordinary" && name != "Boss")
                {
                    killedWarriorNum++;
                    // On the fifth kill, every tracked enemy is recycled, the killed one included,
                    // before the boss spawns. The return skips the Remove and Recycle at the end
                    // of this case.
                    if (killedWarriorNum == 5)
                    {
                        foreach (var ene in enemies)
                        {
                            globalPool.Recycle(ene, false);
                        }

                        BossAppearce();
                        // The boss takes its stats from the configuration entry named "Boss" and
                        // spawns at the recorded boss spawn point.
                        GameObject bossGo = Spawn("mon_orgeHitter", bossSpawnPoint);
                        var bPer = GetEnemyPer("Boss");
                        bossGo.GetComponent<KO_Enemy>().Hp = bPer.hp;
                        bossGo.GetComponent<KO_Enemy>().AttackDis = bPer.attackDis;
                        bossGo.GetComponent<KO_Enemy>().Damage = bPer.attackValue;
                        bossGo.GetComponent<KO_Enemy>().DamageOri = bPer.attackValue;
                        bossGo.GetComponent<KO_Enemy>().ChaseDis = bPer.chaseDis;
                        bossGo.GetComponent<KO_Enemy>().FireRate = bPer.fireRate;
                        bossGo.GetComponent<KO_Enemy>().EnemyName = "Boss";
                        bossGo.GetComponent<KO_Enemy>().Alive();
                        return;
                    }
                }
                else if (name == "Boss")
                {
                    Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.VICTORY);
                }
                else if (name == "Ordinary")
                {

                    // Experience is added before the replacement spawns, so a level-up can fire
                    // during this handler.
                    pController.Exp += go.GetComponent<KO_Enemy>().GetExp;

                    //res => goblinWizard ; orcWarrior ;
                    //rrs => orgeHitter ; trolCurer;
                    var enemyName = GetRandom("mon_goblinWizard", "mon_orcWarrior", "mon_trolCurer");

                    //获得随机地点
                    int p = Random.Range(0, spawnPoints.Count);
                    // The replacement uses the dead enemy's own parent spawn point and one of
                    // three prefab names at random, so the number of Ordinary enemies stays the
                    // same.
                    Transform sp = go.transform.parent;
                    GameObject ordinaryObj = Spawn(enemyName, sp);

                    var ePer = GetEnemyPer("Ordinary");
                    ordinaryObj.GetComponent<KO_Enemy>().Hp = ePer.hp;
                    ordinaryObj.GetComponent<KO_Enemy>().AttackDis = ePer.attackDis;
                    ordinaryObj.GetComponent<KO_Enemy>().Damage = ePer.attackValue;
                    ordinaryObj.GetComponent<KO_Enemy>().ChaseDis = ePer.chaseDis;
                    ordinaryObj.GetComponent<KO_Enemy>().GetExp = ePer.getExp;
                    ordinaryObj.GetComponent<KO_Enemy>().FireRate = ePer.fireRate;
                    ordinaryObj.GetComponent<KO_Enemy>().EnemyName = "Ordinary";
                    ordinaryObj.GetComponent<KO_Enemy>().Alive();
                }

                // The enemy is taken out of the list first so a later DestroyAll does not recycle
                // it again.
                enemies.Remove(go);
                globalPool.Recycle(go, false);
                break;
            // A direction press sets one axis to ±1; the matching "_UP" release sets it back to
            // MONORIGIN (0).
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
            // KEY_UP sets forward movement just like ON_UP; it is not a release.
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
            // Any diagonal release zeroes both axes.
            case "ON_LEFT_UP_UP":
            case "ON_LEFT_UNDER_UP":
            case "ON_RIGHT_UP_UP":
            case "ON_RIGHT_UNDER_UP":
                MoveRocker(MONORIGIN, MONORIGIN);
                break;
            // Setting playerDead blocks any later VICTORY from counting.
            case "PLAYER_DEAD":
                isGaming = false;
                playerDead = true;
                break;
            case "SHOW_EXP":
                _view.PlayerExp.fillAmount = (float) notification.Body;
                break;
            case "LEVEL_UP":
                // playerLevel always increases, but stats change only when the dictionary has that
                // level. LevelUpExp moves to the next level's threshold only if one exists, so at
                // the top level it stays the same.
                playerLevel++;
                if (levelToExpDic.ContainsKey(playerLevel))
                {
                    if (levelToExpDic.ContainsKey(playerLevel + 1))
                    {
                        pController.LevelUpExp = levelToExpDic[playerLevel + 1].exp;
                    }
                    _view.Grade = playerLevel;
                    pController.ApplyRecover();
                    pController.AttackRate = levelToExpDic[playerLevel].attackRate;
                    pController.AttackValue = levelToExpDic[playerLevel].attackValue;
                    pController.ShowLevelUpPar();
                }

                break;
            case "SHOW_SCORE":
                GameObject target = (GameObject) notification.Body;
                // Converts the hit enemy's world position to screen space; the damage number only
                // shows if the enemy still has HP left.
                Vector3 tarPos = Camera.main.WorldToScreenPoint(target.transform.position);
                if (target.GetComponent<KO_Enemy>().Hp > 0)
                {
                    ShowScore(pController.AttackValue, tarPos);
                }
                break;
        }
    }
    #endregion // Notification

    #region 摇杆
    /// <summary>
    /// These setters only store values; LateUpdate reads them on the next frame.
    /// </summary>
    void MoveUpXRocker(float x)
    {
        xInput = x;
    }

    void MoveUpYRocker(float y)
    {
        yInput = y;
    }

    void MoveRocker(float x, float y)
    {
        xInput = x;
        yInput = y;
    }
    #endregion // 摇杆

    /// <summary>
    /// Delay before the result screen accepts input; it is started from SHOWTIPS.
    /// </summary>
    IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }
    
    #region 初始化
    /// <summary>
    /// The order matters. Result flags are reset, pool prefabs are registered and the level
    /// dictionary is built before levelToExpDic[2] is read and before GameStart spawns enemies from
    /// the pool. The player must be the object tagged "Player".
    /// </summary>
    void Init()
    {
        ARCameraController.Instance.SetWebCamActive(false);
        ARCameraController.Instance.gameObject.SetActive(false);
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, false);
        
        _proxy.IsVictory = false;
        _proxy.IsTAS = false;
        _proxy.IsDefeat = false;
        _view.LevelText = _proxy.NowLevel;

        mRocker = _view.MRocker.GetComponent<RockCircle>();     //摇杆

        // Only hides the rocker; mRocker stays assigned, so LateUpdate still runs its branches.
        if (!ExternalConnectionScripts.Instance.GetIsOpenTestVirtual())
        {
            _view.MRocker.SetActive(false);
        }
        
        ExternalConnectionScripts.Instance.canTrigger = true; //将穿不影响
        
        //播放背景音乐
        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("KILLORCS_BG"), true);

        //初始化对象池
        globalPool = GameMgr.Instance.GetPoolController();
        // Undead_Arrow is registered only if absent; the other seven prefabs are registered every
        // time.
        if (!globalPool.IsRegister("Undead_Arrow"))
        {
            globalPool.Register(Resources.Load<GameObject>("Prefab/Model/KillOrcs/Undead_Arrow"), 0, false);
        }
        globalPool.Register(Resources.Load<GameObject>("Prefab/Model/KillOrcs/mon_goblinWizard"), 0, false);
        globalPool.Register(Resources.Load<GameObject>("Prefab/Model/KillOrcs/mon_orcWarrior"), 0, false);
        globalPool.Register(Resources.Load<GameObject>("Prefab/Model/KillOrcs/mon_orgeHitter"), 0, false);
        globalPool.Register(Resources.Load<GameObject>("Prefab/Model/KillOrcs/mon_trolCurer"), 0, false);
        globalPool.Register(Resources.Load<GameObject>("Prefab/Model/KillOrcs/Undead_Archer"), 0, false);
        globalPool.Register(Resources.Load<GameObject>("Prefab/Model/KillOrcs/Undead_Necro"), 0, false);
        globalPool.Register(Resources.Load<GameObject>("Prefab/Model/KillOrcs/Undead_Warrior"), 0, false);

        //分数
        mBufferPool = new BufferPool(_view.GetScore.gameObject, _view.GetScore.transform.parent, 1);
        // Remembers the text's starting local position so Recycle can put moved texts back there.
        mScoreVec = _view.GetScore.transform.localPosition;

        foreach (KillOrcsProxy.LevelProperty lbel in _proxy.LevelBoard.levelProList)
        {
            if (!levelToExpDic.ContainsKey(lbel.level))
            {
                levelToExpDic.Add(lbel.level, lbel);
            }
        }

        player = GameObject.FindWithTag("Player").transform;
        mainCamera = Camera.main.transform;
        controller = player.GetComponent<ThirdPersonUserControl>();
        pController = player.GetComponent<KO_PlayerController>();
        pController.Hp = _proxy.LevelBoard.playerHp;
        pController.AttackValue = _proxy.LevelBoard.arrowHurtValue;
        pController.AttackRate = _proxy.LevelBoard.attackRate;

        // The first level-up threshold comes from level 2's exp.
        pController.LevelUpExp = levelToExpDic[2].exp;
        
        enemyPro = _proxy.LevelBoard.enemyCreaters;
        GuildProxy _guildProxy = Facadex.Instance.RetrieveProxy("GUILD_PROXY") as GuildProxy;
        
        
        ButtonAddClik();

        //游戏开始
        GameStart();
    }
    #endregion // 初始化

    #region 按钮添加监听事件
    /// <summary>
    /// NextBtn calls GameOver directly. The trigger's down and up events are sent as notifications,
    /// so they go through HandleNotification like hardware input.
    /// </summary>
    void ButtonAddClik()
    {
        _view.BackBtn.onClick.AddListener(BackHall);
        _view.NextBtn.onClick.AddListener(GameOver); //nextlevel测试
        _view.CancelBtn.onClick.AddListener(BackCancel);
        _view.ConfirmBtn.onClick.AddListener(BackConfirm);
        EventTriggerListener.Get(_view.Trigger.gameObject).onDown = TriggerDwon;
        EventTriggerListener.Get(_view.Trigger.gameObject).onUp = TriggerUp;
    }

    void BackConfirm()
    {
        isGaming = false;
        SceneMgr.Instance.ChangeScene("Hall", null);
    }

    /// <summary>
    /// Hides the confirm dialog. The trigger is turned back on only while the battle is still
    /// undecided, because BackHall turned it off.
    /// </summary>
    void BackCancel()
    {
        _view.Hideback();
        if (_proxy.IsVictory || _proxy.IsDefeat) return;
        
        ExternalConnectionScripts.Instance.canTrigger = true;
    }

    void TriggerDwon()
    {
        Facadex.Instance.SendNotification("TRIGGER_PRESSED");
    }

    void TriggerUp()
    {
        Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
    }
    #endregion // 按钮添加监听事件
    
    #region 显示漂浮文字
    /// <summary>
    /// Shows "-" plus the damage at the screen position, tweens it 180 local units up over 1.3 s,
    /// then returns it to the pool.
    /// </summary>
    void ShowScore(float score,Vector2 pos)
    {
        GameObject textObj = mBufferPool.GetObject();
        textObj.transform.position = pos;
        textObj.GetComponent<Text>().text = '-' + score.ToString();
        textObj.transform.DOLocalMoveY(textObj.transform.localPosition.y + 180, 1.3f)
            .OnComplete(() =>
            {
                Recycle(textObj);
                //消失后对DotWeen 对象回收
            });
    }
    /// <summary>
    /// Resets the position before pooling, so the next GetObject starts from the template's spot.
    /// </summary>
    void Recycle(GameObject go)
    {
        go.transform.localPosition = mScoreVec;
        mBufferPool.Recycle(go);
    }
    #endregion // 显示漂浮文字

    #region Boss出现动画
    /// <summary>
    /// Plays "doorDown" on the object named "men"; this runs just before the boss spawns.
    /// </summary>
    void BossAppearce()
    {
        Transform door = GameObject.Find("men").transform;
        door.GetComponent<Animation>().Play("doorDown");
    }

    /// <summary>
    /// Waits 0.8 s after the last guild message, then starts the game.
    /// </summary>
    IEnumerator ShowTips()
    {
        yield return new WaitForSeconds(0.8f);
        GameStart();
    }
    #endregion

    #region 游戏开始
    /// <summary>
    /// Enemies spawn only if the level configures at least one enemy type; otherwise isGaming is
    /// still set.
    /// </summary>
    void GameStart()
    {
        isGaming = true;
        if (_proxy.LevelBoard.enemyCreaters.Count != 0)
        {
            EnemySpawn();
        }
    }
    #endregion // 游戏开始

    #region 敌人生成
    /// <summary>
    /// Picks a prefab for each direct child of "OrcsSpawnPoints" by the child's name. The "Boss"
    /// point is only recorded, and unknown names are logged and skipped.
    /// </summary>
    void EnemySpawn()
    {
        Transform spawnPs = GameObject.Find("OrcsSpawnPoints").transform;
        foreach (Transform sp in spawnPs)
        {
            GameObject enemyObj;
            switch (sp.name)
            {
                case "Ordinary":
                    //获得随机地点

                    var enemyName = GetRandom("mon_goblinWizard", "mon_orcWarrior", "mon_trolCurer");
                    enemyObj = Spawn(enemyName, sp);
                    spawnPoints.Add(sp);
                    break;
                case "Warrior":
                    enemyObj = Spawn("Undead_Warrior", sp);
                    break;
                case "Assassin":
                    enemyObj = Spawn("Undead_Necro", sp);
                    break;
                case "Archer":
                    enemyObj = Spawn("Undead_Archer", sp);
                    break;
                case "Boss":
                    bossSpawnPoint = sp;
                    enemyObj = null;
                    break;
                default:
                    Debug.Log("SpawnPoints 的名称和当前Switch的分支名词不匹配！！");
                    enemyObj = null;
                    break;
            }

            // Spawn returns null for an unregistered prefab, which is skipped here. Without a
            // matching settings entry, the prefab keeps its own defaults but is still given its
            // name and made alive.
            if (enemyObj != null)
            {
                var ko = enemyObj.GetComponent<KO_Enemy>();
                var enemyPer = GetEnemyPer(sp.name);

                ko.EnemyName = sp.name;
                if (enemyPer != null)
                {
                    ko.Hp = enemyPer.hp;
                    ko.AttackDis = enemyPer.attackDis;
                    ko.ChaseDis = enemyPer.chaseDis;
                    ko.Damage = enemyPer.attackValue;
                    ko.FireRate = enemyPer.fireRate;
                    ko.GetExp = enemyPer.getExp;
                }

                ko.Alive();
                enemies.Add(enemyObj);
            }
        }
    }

    /// <summary>
    /// Linear search that returns the first entry with a matching name, or null if none matches.
    /// </summary>
    KillOrcsProxy.Enemy GetEnemyPer(string eName)
    {
        foreach (KillOrcsProxy.Enemy e in enemyPro)
        {
            //size 统一放在配置文件中
            //count 可以合在一起 普通的两个因为有经验的关系单独设置
            if (e.enemyName == eName)
            {
                return e;
            }
        }

        return null;
    }

    
    /// <summary>
    /// 随机获得预制体名称
    /// </summary>
    /// <param name="names"></param>
    /// <returns></returns>
    string GetRandom(params string[] names)
    {
        // The integer form of Random.Range excludes the upper bound, so with three names k is 0, 1
        // or 2, each equally likely.
        int k = Random.Range(0, names.Length);
        return names[k];
    }
    

    /// <summary>
    /// Takes an object from the pool and parents it to the spawn point, keeping its world pose. It
    /// then sets a zero local position, copies the point's world rotation and adds it to enemies.
    /// Returns null if the prefab name is not registered.
    /// </summary>
    GameObject Spawn(string objName, Transform spawnPos)
    {
        if (globalPool.IsRegister(objName))
        {
            GameObject enemy = globalPool.GetObject(objName, false);
            enemy.transform.SetParent(spawnPos, true);
            enemy.transform.localPosition = Vector3.zero;
            enemy.transform.rotation = spawnPos.rotation;

            enemies.Add(enemy);
            return enemy;
        }

        return null;
    }
    #endregion // 敌人生成

    

    #region 按钮方法
    /// <summary>
    /// Once the battle is decided, goes straight to the Hall. Otherwise it opens the confirm dialog
    /// and turns the trigger off until Cancel or Confirm.
    /// </summary>
    void BackHall()
    {
        if (notBack)
        {
            return;
        }
        
        if (_proxy.IsVictory || _proxy.IsDefeat || _proxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
            return;
        }

        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        _view.ShowBack();
        ExternalConnectionScripts.Instance.canTrigger = false;
    }

    /// <summary>
    /// Defeat or a full clear goes to the Hall; a full clear also resets IsTAS. Otherwise the
    /// battle scene reloads, and Init then reads the already-incremented NowLevel.
    /// </summary>
    void GameOver()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));

        if (_proxy.IsDefeat)
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
            return;
        }
        
        if (_proxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
            _proxy.IsTAS = false;
            return;
        }

        SceneMgr.Instance.ChangeScene("Battle_KillOrcs", null);
    }

    #endregion // 按钮方法

    #region 移动相关
    /// <summary>
    /// Chooses input in this order: notification axes, then the on-screen rocker, then zero. It
    /// runs only when mRocker is set.
    /// </summary>
    public override void LateUpdate()
    {
        base.LateUpdate();
        // 获取摇杆的输入
        if (mRocker != null)
        {
            if (xInput != 0 || yInput != 0)
            {
                // Normalises the direction, caps its length at 1 and squares it, so small inputs
                // become weaker. For example, (1,0,1) has length 1.414, capped to 1, giving
                // (0.707, 0.707).
                directionVector = new Vector3(xInput, 0, yInput);
                if (directionVector != Vector3.zero)
                {
                    directionLength = directionVector.magnitude;
                    directionVector = directionVector / directionLength;
                    directionLength = Mathf.Min(1, directionLength);

                    directionLength = directionLength * directionLength;

                    directionVector = directionVector * directionLength;
                }

                controller.inputHV = new Vector2(directionVector.x, directionVector.z);
            }
            else
            {
                // The rocker's output is used only when both notification axes are zero.
                if (mRocker.GetOutput().x != 0 || mRocker.GetOutput().y != 0)
                {
                    directionVector = new Vector3(mRocker.GetOutput().x, 0, mRocker.GetOutput().y);
                    if (directionVector != Vector3.zero)
                    {
                        directionLength = directionVector.magnitude;
                        directionVector = directionVector / directionLength;
                        directionLength = Mathf.Min(1, directionLength);

                        directionLength = directionLength * directionLength;

                        directionVector = directionVector * directionLength;
                    }
                    
                    controller.inputHV = new Vector2(directionVector.x, directionVector.z);
                }        //控制角色移动
                else
                {
                    // Both sources are zero here, so directionVector is zero and the character
                    // stops.
                    directionVector = new Vector3(xInput, 0, yInput);
                    if (directionVector != Vector3.zero)
                    {
                        directionLength = directionVector.magnitude;
                        directionVector = directionVector / directionLength;
                        directionLength = Mathf.Min(1, directionLength);

                        directionLength = directionLength * directionLength;

                        directionVector = directionVector * directionLength;
                    }

                    controller.inputHV = new Vector2(directionVector.x, directionVector.z);
                }
            }
        }
    }

    #endregion // 移动相关

    private void DestroyAll()
    {
        foreach (var go in enemies)
        {
            globalPool.Recycle(go, false);
        }
    }

    /// <summary>
    /// Restores the AR camera, recycles the tracked enemies, clears and drops the pool, then
    /// removes the mediator and destroys the view.
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        GameMgr.Instance.StopGameCoroutine(ShowTips());
        
        ARCameraController.Instance.gameObject.SetActive(true);
        DestroyAll();
        globalPool.ClearPool();
        globalPool = null;
        Facadex.Instance.RemoveMediator("KILLORCS_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.KILLORCS_VIEW);
    }
}
