/*
 * Runs one level of a skiing shooter. The constructor reads level settings from the
 * SkiingAdventureProxy and takes the runways, fire point and object pool from the scene manager
 * singleton. It places obstacles on every runway but the first, then starts a coroutine that shows
 * the begin tip and sets isGaming. While isGaming is true, Update scrolls the runway parent and
 * moves the front runway to the back every 45 units, placing new obstacles until all counted
 * obstacles are spent and destroyed, at which point it sends the victory tip. Trigger
 * notifications fire pooled bullets during play; after a win or loss, a press and release made
 * once the delayed isNotOpen flag is set reloads the level or returns to the Hall.
 */
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 冰雪奇遇——中介者 
/// </summary>
public class Battle_SkiingAdventureMediator : Mediatorx, IMediator
{
    private readonly Battle_SkiingAdventureView _view;  // UI界面
    private readonly HallProxy _hallProxy;  // 大厅数据代理
    private readonly SkiingAdventureProxy _sdProxy; // 游戏数据代理

    private Transform skiRunwayPar; // 滑雪跑道父对象
    private List<Transform> skiRunways; // 滑雪跑道

    /// <summary>
    /// Obstacles this mediator placed and has not yet recycled; DestroyObstacle and DestroyAll act
    /// only on members of this list.
    /// </summary>
    private List<GameObject> InstaniteObstacle = new List<GameObject>();    // 实例化的障碍物

    /// <summary>
    /// Starts at 0 and grows by LevelBoard.Prob for each spawn point that gets no obstacle, capped
    /// at 1; it is reset to Prob after each spawn roll that succeeds.
    /// </summary>
    private float spawnProb; // 障碍物生成概率
    private Transform firePoint;    // 发射点
    private Transform fireTarget;   // 瞄准目标
    /// <summary>
    /// Set once the obstacle list is empty and both remaining counts are zero; Update then sends
    /// VICTORY at the next runway move instead of placing obstacles.
    /// </summary>
    private bool obstacleClear; // 障碍物清空
    /// <summary>
    /// Stored as a negative value so Translate moves the runways toward -z; Update uses -moveSpeed
    /// as the positive distance per frame.
    /// </summary>
    private float moveSpeed;    // 移动速度
    /// <summary>
    /// Remaining obstacle budget for the level; GetRandomTrap decrements snowManNum and treeNum as
    /// it hands out obstacles.
    /// </summary>
    private int snowManNum; // 雪人数量
    private int treeNum;    // 树的数量
    /// <summary>
    /// Set by a fresh trigger press after the level ends; the following release acts only if it is
    /// set.
    /// </summary>
    private bool isGo = false;   // 是否触发确认
    private bool isGaming;  // 游戏是否进行中
    private BufferPool bufferPool;      // 缓冲池

    private List<GameObject> InstaniteBullets = new List<GameObject>();     // 实例化的子弹

    /// <summary>
    /// Becomes true 0.65 s after a win or loss; until then, trigger presses made after the level
    /// ends are ignored.
    /// </summary>
    private bool isNotOpen = false;
    /// <summary>
    /// Keeps the delay coroutine from starting more than once per level.
    /// </summary>
    private bool isNotOpenStar = false;

    /// <summary>
    /// Negative of the AR camera's yaw, captured when ShowTips starts; CameraFollow uses it to
    /// cancel that starting heading.
    /// </summary>
    private float offsetY;  // 与Y轴平行的角度
    private Transform mainCamera;   // 主相机

    private bool isTriggerUp = true;    // 是否抬起扳机

    /// <summary>
    /// World z of the last placed obstacle; LayoutTrap skips spawn points within 1 unit of it, even
    /// across runways.
    /// </summary>
    private float lastObtacleZ; // 上一个障碍物Z位置

    private static Dictionary<string, int> dpm;

    public Battle_SkiingAdventureMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        _view = obj as Battle_SkiingAdventureView;
        _sdProxy = Facadex.Instance.RetrieveProxy("SKIINGADVENTURE_PROXY") as SkiingAdventureProxy;
        _hallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;

        // InitPF relies on _view and both proxies already being assigned above.
        InitPF();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add("SHOWTIPS");
        list.Add("TRIGGER_PRESSED");
        list.Add("TRIGGER_PRESSED_UP");
        list.Add("DESTROY_ENEMY");
        list.Add("DESTROY_BULLET");
        list.Add("BE_DEFEAT");
        list.Add("BE_VICTORY");

        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "SHOWTIPS": // 提示框
                // VICTORY is accepted only if the player has not already been defeated, and DEFEAT
                // only if they have not already won, so the first outcome reported wins.
                if ((CommonTips)notification.Body == CommonTips.VICTORY && !_sdProxy.IsDefeat)
                {
                    _view.CrossHair.gameObject.SetActive(false);
                    _sdProxy.IsVictory = true;
                    isGaming = false;
                    // Levels below 6 advance by one; at level 6 IsTAS marks the whole game as
                    // cleared and NowLevel stays at 6.
                    if (_sdProxy.NowLevel < 6)
                    {
                        _sdProxy.NowLevel++;

                        // Only the CH and EN language values choose a title sprite; any other
                        // value leaves the current sprite in place.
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
                        _sdProxy.IsTAS = true;

                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                            _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
                        }
                    }

                    // NowLevel has already been incremented here, so winning level 3 while the
                    // saved maximum is 3 raises the maximum to 4 and saves it.
                    if (_sdProxy.NowLevel > _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType])
                    {
                        _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType] = _sdProxy.NowLevel;
                        _hallProxy.RecordPlayerPrefs(_hallProxy.gameType);
                        _hallProxy.SavePlayerPrefs("SKIINGADVENTURE_LU_LEVEL");
                    }

                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }

                    _view.ShowTips((CommonTips)notification.Body);
                }
                else if ((CommonTips)notification.Body == CommonTips.DEFEAT && !_sdProxy.IsVictory)
                {
                    _sdProxy.IsDefeat = true;

                    if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                    {
                        _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI");
                    }
                    else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                    {
                        _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI_ENGLISH");
                    }
                    isGaming = false;
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;
                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }

                    _view.ShowTips((CommonTips)notification.Body);
                }
                else if ((CommonTips)notification.Body == CommonTips.BEGIN)
                {
                    _view.ShowTips((CommonTips)notification.Body);
                }
                break;
            case "TRIGGER_PRESSED":
                // After the level ends, a press counts only if it is a fresh press (the trigger
                // was released before) and the isNotOpen delay has passed.
                if (_sdProxy.IsTAS || _sdProxy.IsVictory || _sdProxy.IsDefeat)
                {
                    if (isTriggerUp && isNotOpen)
                    {
                        isGo = true;
                    }
                }
                else
                {
                    // During play every press notification fires a bullet; isTriggerUp is not
                    // checked on this path.
                    if (isGaming)
                    {
                        OnFire();   // 发射
                    }
                }
                // Cleared so that repeated press notifications without a release are not treated
                // as new presses for isGo.
                if (isTriggerUp)
                {
                    isTriggerUp = false;
                }
                break;
            case "TRIGGER_PRESSED_UP":
                isTriggerUp = true;
                // A release acts only if an earlier valid press set isGo; a win or a full clear
                // goes through VictoryGameOver, and a defeat returns to the Hall.
                if (_sdProxy.IsTAS || _sdProxy.IsVictory)
                {
                    if (isNotOpen && isGo)
                    {
                        VictoryGameOver();
                    }

                }
                else if (_sdProxy.IsDefeat)
                {
                    if (isNotOpen && isGo)
                    {
                        SceneMgr.Instance.ChangeScene("Hall", null);
                    }
                }

                break;
            case "DESTROY_ENEMY":
                // DestroyObstacle ignores objects that are not in InstaniteObstacle.
                DestroyObstacle(notification.Body as GameObject);
                break;
            case "DESTROY_BULLET":
                DestroyBullet(notification.Body as GameObject);
                break;
            case "BE_DEFEAT":
                // Stops play, which halts runway scrolling in Update and camera following in
                // LateUpdate.
                isGaming = !true;
                break;
            case "BE_VICTORY":
                isGaming = !true;
                break;
        }
    }

    /// <summary>
    /// 延时出现星星
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }

    //---------------------------------------------------------------------------

    /// <summary>
    /// 开始初始化
    /// </summary>
    private void InitPF()
    {
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, true);
        // The outcome flags are stored on the proxy, so they are cleared before each level starts.
        _sdProxy.IsVictory = false;
        _sdProxy.IsTAS = false;
        _sdProxy.IsDefeat = false;

        _view.LevelText = _sdProxy.NowLevel;

        // LevelBoard holds the settings for the current level: speed, obstacle counts and hit
        // points, spawn probability and bullet damage.
        moveSpeed = -_sdProxy.LevelBoard.MoveSpeed;
        snowManNum = _sdProxy.LevelBoard.SnowManNum;
        treeNum = _sdProxy.LevelBoard.TreeNum;

        skiRunwayPar = Battle_SkiingAdventureMgr.Instance.SkiRunwayPar;
        skiRunways = Battle_SkiingAdventureMgr.Instance.Runways;
        firePoint = Battle_SkiingAdventureMgr.Instance.FirePoint;

        ExternalConnectionScripts.Instance.canTrigger = true;

        // GetObject is later called with the prefab names "duanshu", "SkiSnowmann" and
        // "SA_BULLET", so all three prefabs are loaded into the pool here.
        bufferPool = new BufferPool(Resources.Load<GameObject>("Prefab/Model/SkillingAdventure/duanshu"), Battle_SkiingAdventureMgr.Instance.objPool, 1);
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/SkillingAdventure/SkiSnowmann"));
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/SkillingAdventure/SA_BULLET"));

        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("GOLFPLAY_BG"), true);

        // Starts at index 1, so the first runway gets no obstacles.
        for (int i = 1; i < skiRunways.Count; i++)
        {
            LayoutTrap(skiRunways[i].gameObject);
        }

        // Requires an object tagged MainCamera that has a child named FireTarget.
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera").transform;
        fireTarget = mainCamera.Find("FireTarget");

        // The AR camera is turned off while the level runs; OnRemove turns it back on.
        ARCameraController.Instance.transform.GetComponent<Camera>().enabled = false;

        LoadParameters();   // 加载参数

        ButtonAddClik();    // 按钮增加监听
    }

    /// <summary>
    /// 按钮增加监听
    /// </summary>
    void ButtonAddClik()
    {
        _view.BackBtn.onClick.AddListener(BackHall);
        // Dialog back button: after a win it goes through VictoryGameOver, after a defeat it
        // returns to the Hall, and otherwise it does nothing.
        _view.DialogDefeatOrVictoryBackBtn.onClick.AddListener(() =>
        {
            if (_sdProxy.IsVictory)
            {
                VictoryGameOver();
            }
            else if (_sdProxy.IsDefeat)
            {
                SceneMgr.Instance.ChangeScene("Hall", null);
            }
        });    // 返回大厅
        _view.CancelBtn.onClick.AddListener(BackCancel);    // 返回取消
        _view.ConfirmBtn.onClick.AddListener(BackConfirm);  // 返回确认
    }

    /// <summary>
    /// 返回确认
    /// </summary>
    private void BackConfirm()
    {
        isGaming = false;
        SceneMgr.Instance.ChangeScene("Hall", null);
    }

    /// <summary>
    /// 返回取消
    /// </summary>
    private void BackCancel()
    {
        _view.Hideback();

        // Trigger input is re-enabled only while the level is still running; BackHall disables it
        // only in that case.
        if (_sdProxy.IsVictory || _sdProxy.IsDefeat)
        {
            return;
        }

        ExternalConnectionScripts.Instance.canTrigger = true;
    }

    /// <summary>
    /// 加载参数
    /// </summary>
    private void LoadParameters()
    {
        GameMgr.Instance.SetGameCoroutine(ShowTips());
    }

    /// <summary>
    /// 显示提示
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowTips()
    {
        // The yaw is captured before the delays; play starts 2.5 s later, with the BEGIN tip shown
        // 1 s in and isGaming set 1.5 s after that.
        offsetY = -ARCameraController.Instance.transform.eulerAngles.y;

        yield return new WaitForSeconds(1);

        Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.BEGIN);

        yield return new WaitForSeconds(1.5f);

        isGaming = true;
    }

    /// <summary>
    /// 返回大厅
    /// </summary>
    private void BackHall()
    {
        // Once the level has ended, the back button leaves at once; otherwise it opens the confirm
        // dialog and blocks trigger input until the player cancels or confirms.
        if (_sdProxy.IsVictory || _sdProxy.IsDefeat || _sdProxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
            return;
        }

        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        _view.ShowBack();

        ExternalConnectionScripts.Instance.canTrigger = false;
    }

    /// <summary>
    /// 游戏结算
    /// </summary>
    void VictoryGameOver()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        // After the final level it returns to the Hall and clears IsTAS; otherwise it reloads the
        // battle scene, which then plays the NowLevel incremented on victory.
        if (_sdProxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
            _sdProxy.IsTAS = false;
        }
        else
        {
            SceneMgr.Instance.ChangeScene("Battle_SkiingAdventure", null);
        }
    }

    /// <summary>
    /// 布置障碍物
    /// </summary>
    private void LayoutTrap(GameObject prefab)
    {
        // Obstacles go on the children of the runway's SpawnPoint child; a runway without one gets
        // nothing.
        Transform spawnPoints = prefab.transform.Find("SpawnPoint");
        if (spawnPoints)
        {
            foreach (Transform tran in spawnPoints)
            {
                var newObstacleZ = tran.position.z;


                if (Mathf.Abs(newObstacleZ - lastObtacleZ) < 1f)
                {
                    continue;
                }
                // Range(0, 100) yields 0 to 99, so with spawnProb 0.3 a spawn happens when random
                // is 30 or less, 31 values out of 100; on the first point, with spawnProb 0, only
                // a roll of 0 spawns.
                int random = Random.Range(0, 100);
                if (random <= spawnProb * 100)
                {
                    GameObject trap = GetRandomTrap();
                    if (trap)
                    {
                        lastObtacleZ = newObstacleZ;
                        trap.transform.SetParent(tran);
                        trap.GetComponent<SkiingObstacle>().Spawn(tran.position);
                        InstaniteObstacle.Add(trap);
                    }

                    // The chance resets after a successful roll even if GetRandomTrap returned
                    // null because the budget was spent.
                    spawnProb = _sdProxy.LevelBoard.Prob;
                }
                else
                {
                    spawnProb += _sdProxy.LevelBoard.Prob;
                    if (spawnProb > 1)
                    {
                        spawnProb = 1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 获得随机陷阱
    /// </summary>
    GameObject GetRandomTrap()
    {
        // Picks in proportion to what is left: with 3 snowmen and 1 tree, dice is 0 to 3 and
        // values 0 to 2 give a snowman, a 75% chance.
        int total = snowManNum + treeNum;
        if (total == 0)
        {
            return null;
        }

        int dice = Random.Range(0, total);
        GameObject trap;
        if (dice < snowManNum)
        {
            trap = bufferPool.GetObject("SkiSnowmann");
            // Hit points are set each time because the object may be a recycled one from the pool.
            trap.GetComponent<SnowManObstacle>().Hp = _sdProxy.LevelBoard.SnowManHp;

            snowManNum--;
        }
        else
        {
            trap = bufferPool.GetObject("duanshu");
            trap.GetComponent<TreeObstacle>().Hp = _sdProxy.LevelBoard.TreeHp;

            treeNum--;
        }

        return trap;
    }

    /// <summary>
    /// 玩家失败
    /// </summary>
    private void BeDefeat()
    {
    }

    /// <summary>
    /// 玩家胜利
    /// </summary>
    private void BeVictory()
    {
    }

    /// <summary>
    /// 销毁障碍物
    /// </summary>
    public void DestroyObstacle(GameObject obstacle)
    {
        // An object not in the list, such as one already recycled, is ignored, so a second
        // notification for it does nothing.
        if (!InstaniteObstacle.Contains(obstacle))
        {
            return;
        }
        obstacle.GetComponent<SkiingObstacle>().Recover();
        InstaniteObstacle.Remove(obstacle);
        bufferPool.Recycle(obstacle);

        // Victory is armed only when every budgeted obstacle has been placed and all of them have
        // been removed.
        if (InstaniteObstacle.Count == 0 && snowManNum + treeNum == 0)
        {
            obstacleClear = true;
        }
    }

    /// <summary>
    /// 销毁子弹
    /// </summary>
    public void DestroyBullet(GameObject bullet)
    {
        if (!InstaniteBullets.Contains(bullet))
            return;
        // Cancels the lifetime timer so its callback cannot send DESTROY_BULLET after the bullet
        // has gone back to the pool.
        Timer.Instance.CancelTimer(bullet.GetComponent<Bullet>().tickId);
        InstaniteBullets.Remove(bullet);
        bufferPool.Recycle(bullet);
    }

    /// <summary>
    /// 销毁所有
    /// </summary>
    private void DestroyAll()
    {
        foreach (var instaniteObstacle in InstaniteObstacle)
        {
            // Skips entries whose GameObject has already been destroyed; both lists are cleared
            // after the loops.
            if (!instaniteObstacle)
                continue;
            bufferPool.Recycle(instaniteObstacle);
        }

        foreach (var instaniteBullet in InstaniteBullets)
        {
            if (!instaniteBullet)
                continue;
            Timer.Instance.CancelTimer(instaniteBullet.GetComponent<Bullet>().tickId);
            bufferPool.Recycle(instaniteBullet);
        }

        InstaniteBullets.Clear();
        InstaniteObstacle.Clear();
    }

    /// <summary>
    /// 开枪
    /// </summary>
    void OnFire()
    {
        GameObject bullet = bufferPool.GetObject("SA_BULLET");
        bullet.transform.position = firePoint.position;
        bullet.transform.rotation = firePoint.rotation;
        bullet.transform.LookAt(fireTarget);
        Rigidbody rigidbody = bullet.GetComponent<Rigidbody>();
        rigidbody.velocity = fireTarget.position * 0.1f;
        bullet.GetComponent<SABullet>().attackValue = _sdProxy.LevelBoard.SnowDamage;
        // The timer id is stored on the bullet so DestroyBullet can cancel it; when it fires, the
        // callback stops the rigidbody and sends DESTROY_BULLET, which recycles the bullet through
        // DestroyBullet.
        bullet.GetComponent<SABullet>().tickId = Timer.Instance.AddScaleTimer(0, 1, 1.5f,
            (id) =>
        {
            if (!bullet)
                return;
            bullet.GetComponent<Rigidbody>().velocity = Vector3.zero;
            bullet.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            bullet.GetComponent<Rigidbody>().Sleep();
            Facadex.Instance.SendNotification("DESTROY_BULLET", bullet.gameObject);
        }).Tid;
        InstaniteBullets.Add(bullet);
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("SKIING_SHOOT"));
    }

    /// <summary>
    /// 摄像机跟传感器反向旋转
    /// </summary>
    private void CameraFollow()
    {
        Vector3 new_euler = ARCameraController.Instance.transform.eulerAngles;
        // Keeps the sensor's pitch and yaw, drops roll, then turns about world Y by offsetY: a
        // starting yaw of 30 gives offsetY -30, so a later sensor yaw of 40 makes the camera yaw
        // 10.
        Quaternion q1 = Quaternion.Euler(new_euler.x, new_euler.y, 0);

        mainCamera.rotation = Quaternion.Euler(0, offsetY, 0) * q1;
    }
    #region Mediator重写方法
    public override void Update()
    {
        base.Update();
        if (isGaming)
        {
            skiRunwayPar.Translate(0, 0, moveSpeed);
            if (Mathf.Abs(skiRunwayPar.position.z) > 45)
            {
                // C# % keeps the sign of the dividend, so Abs is needed; the check passes only on
                // the frame that crosses a multiple of 45. For example, with moveSpeed -0.2 and z
                // -90.1, the remainder is 0.1, which is within 0.2, so a runway is moved.
                if (Mathf.Abs(skiRunwayPar.position.z % 45) <= -moveSpeed)
                {
                    Transform runway = skiRunways[0];
                    skiRunways.RemoveAt(0);
                    // The front runway is placed 45 units past the current last one and then added
                    // to the end of the list.
                    runway.localPosition = skiRunways[skiRunways.Count - 1].localPosition + new Vector3(0, 0, 45);
                    skiRunways.Add(runway);
                    if (!obstacleClear)
                    {
                        LayoutTrap(runway.gameObject);
                    }
                    else
                    {
                        Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.VICTORY);
                        // Returns so the position reset below is skipped on the frame the victory
                        // tip is sent.
                        return;
                    }
                }
            }

            // After more than 10 runway lengths (450 units), the parent is reset and the runways
            // are laid out again at 0, 45, 90 and so on in list order, pulling coordinates back
            // near the origin.
            if (Mathf.Abs(skiRunwayPar.position.z / 45) > 10)
            {
                skiRunwayPar.position = new Vector3(0, 1.5f, 0);
                for (int i = 0; i < skiRunways.Count; i++)
                {
                    skiRunways[i].localPosition = new Vector3(0, 0, i * 45);
                }
            }
        }
    }

    public override void LateUpdate()
    {
        base.LateUpdate();
        if (isGaming)
        {
            // Runs in LateUpdate, after the AR camera has been updated for this frame.
            CameraFollow();
        }
    }
    public override void OnRemove()
    {
        base.OnRemove();
        // Returns remaining obstacles and bullets to the pool and restores the AR camera before
        // the mediator and its view are removed.
        DestroyAll();

        ARCameraController.Instance.transform.GetComponent<Camera>().enabled = true;
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());

        Facadex.Instance.RemoveMediator("SKIINGADVENTURE_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.SKIING_ADVENTURE_VIEW);
    }
    #endregion
}
