/*
 * Runs one level of a throwing game. On construction it reads the level board from the proxy,
 * fills object pools with weapon, enemy and hand prefabs, and places one stand weapon per level
 * weapon; a timed BEGIN tip then starts play and spawns one enemy per spawn point. Each frame a
 * ray from the AR camera records whether a weapon is being aimed at. A trigger press loads the
 * aimed-at or the last weapon into the hand, and releasing the trigger throws it and spends one
 * from its stock. Enemy and weapon notifications update the remaining count, respawn enemies, and
 * send VICTORY or, after a delay, DEFEATED. The result flags on the proxy then route trigger
 * presses and dialog buttons to the next level or back to the hall.
 */
using FluffyUnderware.Curvy;
using PureMVC.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using DG.Tweening;

public class Battle_CastleBattleMedialtor : Mediatorx
{
    private readonly Battle_CastleBattleView _view;
    private readonly HallProxy _hallProxy;
    private readonly CastleBattleProxy _cbProxy;

    #region 变量定义

    private Ticker _tick;
    private int tickId;
    private int tickInitId;

    private BufferPool bufferPool;

    private BufferPool mBufferPool;
    private Vector3 mScoreVec;

    /// <summary>
    /// Stock left per weapon name. An entry is removed once its stock reaches zero, so Count is the
    /// number of weapon types that can still be thrown, and Count == 0 starts the defeat check.
    /// </summary>
    private Dictionary<string, int> WeaponName2Num = new Dictionary<string, int>();
    /// <summary>
    /// Damage per weapon name, copied to each thrown weapon. Unlike the stock map, entries are
    /// never removed.
    /// </summary>
    private Dictionary<string, int> WeaponName2Damage = new Dictionary<string, int>();

    /// <summary>
    /// Becomes true 2.5 s after loading, in ShowTips, and false on a confirmed exit; trigger
    /// presses and releases load or throw only while it is true.
    /// </summary>
    private bool isGaming;

    private int goldNum;

    //曲线插值
    private CurvySpline csForward;
    private CurvySpline csBackward;

    //是否加载完
    private bool isLoaded;
    private List<CastleBattleProxy.Weapon> levelWeapons = new List<CastleBattleProxy.Weapon>();
    /// <summary>
    /// Enemies still to be spawned. It starts at the board's enemyNum, InitScene subtracts the
    /// spawn-point count, and each SpawnEnemy subtracts one; for example 10 enemies and 4 points
    /// leave 6 to come.
    /// </summary>
    private int levelEnemyNum;
    /// <summary>
    /// Cycled by UpdatePowerSlider.
    /// </summary>
    private float mPowerSliderTime;
    private Sprite[] weaponSprites;
    private static Dictionary<string, int> asb;

    //生成的地面武器列表
    private List<GameObject> InstaniteWeapons = new List<GameObject>();
    /// <summary>
    /// Enemies currently on the field. Victory needs this list empty and levelEnemyNum at zero.
    /// </summary>
    private List<GameObject> InstaniteEnemies = new List<GameObject>();
    private List<int> RandomNumbers = new List<int>();
    /// <summary>
    /// Weapons shown on the stands. Their "(Clone)" suffix is stripped so OnTriggerUp can find them
    /// by weapon name once that weapon's stock runs out.
    /// </summary>
    private List<GameObject> StandWeapons = new List<GameObject>();

    struct RandomPos
    {
        public Vector3 pos;
        public int index;
    }

    Vector3 radarPos;


    #endregion 变量定义

    /// <summary>
    /// 构造函数
    /// </summary>
    public Battle_CastleBattleMedialtor(string mediatorName, object obj)
        : base(mediatorName, obj)
    {
        _view = obj as Battle_CastleBattleView;
        _cbProxy = Facadex.Instance.RetrieveProxy("CASTLEBATTLE_PROXY") as CastleBattleProxy;
        _hallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        InitObject();
    }

    /// <summary>
    /// 处理消息
    /// </summary>
    /// <returns></returns>
    public override IList<string> ListNotificationInterests ()
    {
        IList<string> list = new List<string>();
        list.Add(NotificationConstant.SHOWTIPS);
        list.Add(NotificationConstant.TRIGGER_PRESSED);
        list.Add(NotificationConstant.TRIGGER_PRESSED_UP);
        list.Add(NotificationConstant.DESTROY_GOLD);
        list.Add(NotificationConstant.DESTROY_ENEMY);
        list.Add(NotificationConstant.SHOW_SCORE);
        list.Add(NotificationConstant.DESTROY_BULLET);
        list.Add(NotificationConstant.SHOWENEMYPLANE_HP);
        return list;
    }

    /// <summary>
    /// Routes each notification listed above to its handler; notifications not listed never reach
    /// this switch.
    /// </summary>
    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case NotificationConstant.SHOWTIPS:
                // A victory hides the crosshair and finger and sets IsVictory, which turns later
                // trigger presses into "continue" instead of "load weapon".
                if ((CommonTips)notification.Body == CommonTips.VICTORY)
                {
                    _view.CrossHair.gameObject.SetActive(false);
                    _cbProxy.IsVictory = true;
                    _view.Finger.gameObject.SetActive(false);
                    // Below level 12 the level is advanced now, so reloading the scene in
                    // VictoryGameOver starts the next one; winning level 5 sets NowLevel to 6. At
                    // level 12 the level stays and IsTAS marks the whole run as cleared.
                    if (_cbProxy.NowLevel < 12)
                    {
                        _cbProxy.NowLevel++;
                        // The result image is picked by language; any language other than CH or EN
                        // keeps whatever sprite the dialog already had.
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                            _view.DialogDefeatOrVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>(FileID.TIP_VICTORYIMG);
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            _view.DialogDefeatOrVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>(FileID.TIP_VICTORYIMG_ENGLISH);
                        }
                    }
                    else
                    {
                        _cbProxy.IsTAS = true;
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                            _view.DialogDefeatOrVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>(FileID.TIP_CLEAR);
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            _view.DialogDefeatOrVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>(FileID.TIP_CLEAR_ENGLISH);
                        }
                    }
                    // Raises and saves the highest level reached for this game type. NowLevel has
                    // already been advanced here, so winning level 5 with a saved maximum of 5
                    // stores 6.
                    if (_cbProxy.NowLevel > _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType])
                    {
                        _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType] = _cbProxy.NowLevel;
                        _hallProxy.RecordPlayerPrefs(_hallProxy.gameType);
                        _hallProxy.SavePlayerPrefs("CASTLEBATTLE_LU_LEVEL");
                    }
                    // A result can be reported more than once (a weapon still in flight when
                    // BeDefeate sends DEFEATED can still win). This guard starts the delay
                    // coroutine only once.
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;

                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }
                }
                else if ((CommonTips)notification.Body == CommonTips.DEFEATED)
                {
                    _view.CrossHair.gameObject.SetActive(false);
                    _view.Finger.gameObject.SetActive(false);
                    _cbProxy.IsDefeat = true;
                    if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                    {
                        _view.DialogDefeatOrVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>(FileID.TIP_DEFI);
                    }
                    else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                    {
                        _view.DialogDefeatOrVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>(FileID.TIP_DEFI_ENGLISH);
                    }
                    if (!isNotOpenStar)
                    {
                        isNotOpenStar = true;

                        GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                    }
                }
                // The view shows the tip for every tip value, BEGIN included, after the branches
                // above have set the result sprite.
                _view.ShowTips((CommonTips)notification.Body);
                break;
            case NotificationConstant.TRIGGER_PRESSED:

                // After a result, a press only acts once isNotOpen is set, 0.65 s after the first
                // result, so presses during that delay are ignored.
                if (_cbProxy.IsTAS || _cbProxy.IsVictory)
                {
                    if (isNotOpen) 
                    {
                        VictoryGameOver();
                    }
                }
                else if (_cbProxy.IsDefeat)
                {
                    if (isNotOpen)
                    {
                        SceneMgr.Instance.ChangeScene("Hall");
                    }
                }
                else
                {
                    // With no result yet, a press tries to load a weapon, but only after the BEGIN
                    // delay has set isGaming.
                    if (isGaming)
                    {
                        LoadWeapon();
                    }
                }

                break;
            case NotificationConstant.TRIGGER_PRESSED_UP:

                OnTriggerUp();

                break;
            case NotificationConstant.DESTROY_ENEMY:
                
                DestroyEnemy((GameObject)notification.Body);

                break;
            case NotificationConstant.DESTROY_BULLET:

                DestroyWeapon((GameObject)notification.Body);

                break;
            case NotificationConstant.SHOWENEMYPLANE_HP:
                _view.ShowEnemyHp((float)notification.Body);
                break;
            case NotificationConstant.SHOW_SCORE:
                // The score shown is a multiplier computed from the HitNum of the GoldTrigger on
                // the reporting object.
                int hitNum = ((GameObject)notification.Body).GetComponent<GoldTrigger>().HitNum;
                ShowScore(hitNum);
                break;
        }
    }

    /// <summary>
    /// Set by the first VICTORY or DEFEATED so the delay coroutine below starts once per level.
    /// </summary>
    bool isNotOpenStar =false;

    /// <summary>
    /// Becomes true when ShowIsNotOpenStar finishes; result-time trigger presses wait for it.
    /// </summary>
    bool isNotOpen = false;
    IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }

    /// <summary>
    /// 初始化场景
    /// </summary>
    private void InitObject()
    {

        // When the external connection reports the test-virtual state open, a Bluetooth connection
        // tip is shown; otherwise level 1 gets the guide message.
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, true);
        ARCameraController.Instance.SetWebCamActive(false);

        if (ExternalConnectionScripts.Instance.GetIsOpenTestVirtual()) 
        {
            ConnectTip();
        }
        else if (_cbProxy.NowLevel == 1)
        {
            Guild();
        }

        // The result flags live on the proxy, so they are cleared here; otherwise a previous
        // level's result would send trigger presses to the result branch.
        _cbProxy.IsVictory = false;
        _cbProxy.IsTAS = false;
        _cbProxy.IsDefeat = false;
        _view.LevelText = _cbProxy.NowLevel;
        // The AR camera is the parent of the hand and throw point, the origin of the aiming ray,
        // and the yaw reference in GetRandomPosition, so it must be set before LoadParameters
        // runs.
        ARCam = ARCameraController.Instance.GetFlowARCameraObj();

        #region 设置面朝方向
        Transform scene = SceneMgr.Instance.SceneNow.transform;
        // Turns the scene about Y by the camera's yaw so that the level faces the direction the
        // player is looking when it loads.
        scene.transform.Rotate(new Vector3(0, ARCameraController.Instance.transform.eulerAngles.y, 0));
        #endregion

        ExternalConnectionScripts.Instance.canTrigger = true;
        // Pooled objects are fetched later by prefab name, so weapon names in the level board and
        // the entries of EnemyNames must match these prefab names.
        bufferPool = new BufferPool(Resources.Load<GameObject>("Prefab/Model/CastleBattle/Hand"), Battle_CastleBattleMgr.Instance.objPool, 1);

        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/CastleBattle/Hammer"));
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/CastleBattle/Arrow"));
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/CastleBattle/Spear"));
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/CastleBattle/Sword"));
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/CastleBattle/ThrowPoint"));
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/CastleBattle/Enemy01"));
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/CastleBattle/Enemy02"));
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/CastleBattle/Enemy03"));
        bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/CastleBattle/Enemy04"));
        // A separate pool clones the view's score text, with the text's parent as the container.
        mBufferPool = new BufferPool(_view.GetScore.gameObject, _view.GetScore.transform.parent, 3);

        // ShowWeapon indexes this map directly, so every weapon name a board can contain needs an
        // entry here.
        WeaponName2Sprite.Add("Arrow", Resources.Load<Sprite>("Prefab/Model/CastleBattle/SPArrow"));
        WeaponName2Sprite.Add("Spear", Resources.Load<Sprite>("Prefab/Model/CastleBattle/SPSpear"));
        WeaponName2Sprite.Add("Hammer", Resources.Load<Sprite>("Prefab/Model/CastleBattle/SPHammer"));
        WeaponName2Sprite.Add("Sword", Resources.Load<Sprite>("Prefab/Model/CastleBattle/SPSword"));

        EnemyNames = new string[] { "Enemy01", "Enemy02", "Enemy03", "Enemy04" };

        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>(AudioID.CASTLEBATTLEBG), true);

        ResourceManager.Instance.PopObjSync("SCENE");

        // Runs after the pools and sprite map are filled, because it fetches stand weapons from
        // the pool.
        LoadParameters();
        ButtonAddClik();
    }

    private void ButtonAddClik()
    {
        _view.BackBtn.onClick.AddListener(BackHall);
        // This dialog button is not gated by isNotOpen: on defeat it returns to the hall, on
        // victory it goes to the next level or to the hall once the run is cleared.
        _view.DialogDefeatOrVictoryBackBtn.onClick.AddListener(() =>
        {
            if (_cbProxy.IsDefeat) {
                SceneMgr.Instance.ChangeScene("Hall");
            } else if (_cbProxy.IsVictory)
            {
                VictoryGameOver();
            }
        });
        _view.CancelBtn.onClick.AddListener(BackCancel);
        _view.ConfirmBtn.onClick.AddListener(BackConfirm);
    }

    void BackConfirm()
    {
        isGaming = false;
        SceneMgr.Instance.ChangeScene("Hall");
    }

    /// <summary>
    /// Closes the exit dialog. Trigger input is re-enabled only while no result has been reached,
    /// so after a result it stays as it was.
    /// </summary>
    void BackCancel()
    {
        _view.Hideback();
        if(_cbProxy.IsVictory || _cbProxy.IsDefeat)
        {
            return;
        }
        ExternalConnectionScripts.Instance.canTrigger = true;
    }



    /// <summary>
    /// Dictionary.Add throws if a board lists the same weapon name twice. Stand weapon i is placed
    /// at child i of WeaponSpawnPos, so that object needs at least as many children as the level
    /// has weapons.
    /// </summary>
    private void LoadParameters()
    {
        levelWeapons = _cbProxy.LevelBoard.weapons;
        _view.TipsEnemyNumText.text = _cbProxy.LevelBoard.enemyNum.ToString();

        foreach (var item in levelWeapons)
        {
            WeaponName2Num.Add(item.weaponName, item.weaponNum);
            WeaponName2Damage.Add(item.weaponName, item.attackValue);
        }
        levelEnemyNum = _cbProxy.LevelBoard.enemyNum;

        List<Vector3> newPs = new List<Vector3>();
        newPs = GetRandomPosition(levelWeapons.Count);

        Transform WeaponSpawnPos = Battle_CastleBattleMgr.Instance.WeaponSpawnPos;
        for (int i = 0; i < levelWeapons.Count; i++)
        {
            GameObject o = bufferPool.GetObject(levelWeapons[i].weaponName);
            o.transform.position = WeaponSpawnPos.GetChild(i).position;
            o.name = RemoveSuffix(o.name);
            // Stand weapons get trigger colliders; WeaponInFieldUpdate aims at them by collider
            // tag and name.
            o.GetComponent<Collider>().isTrigger = true;
            StandWeapons.Add(o);
        }
        GameMgr.Instance.SetGameCoroutine(ShowTips());
    }

    /// <summary>
    /// Waits 1 s, sends BEGIN, waits another 1.5 s, then enables play and spawns the first wave;
    /// trigger input before then does nothing.
    /// </summary>
    private IEnumerator ShowTips()
    {
        yield return new WaitForSeconds(1f);
        Facadex.Instance.SendNotification(NotificationConstant.SHOWTIPS, CommonTips.BEGIN);

        yield return new WaitForSeconds(1.5f);
        isGaming = true;

        InitScene();

        yield break;
    }

    /// <summary>
    /// Hand shows the loaded weapon as a child of the AR camera. curWeaponName stays set after a
    /// throw, so the next press can reload the same weapon. Catchable and hitWeaponName are
    /// rewritten every frame by WeaponInFieldUpdate.
    /// </summary>
    Transform Hand;
    string curWeaponName;
    Transform throwPoint;
    Transform ARCam;
    bool Catchable = false;
    string hitWeaponName;
    string[] EnemyNames;
    List<Transform> spawnPoints = new List<Transform>();
    /// <summary>
    /// Every child of the object named "SpawnPoss" is a spawn point. One enemy of a random type is
    /// placed at each point, facing the point's forward, and the count of enemies still to come is
    /// reduced by the number of points.
    /// </summary>
    private void InitScene()
    {
        Hand = bufferPool.GetObject("Hand").transform;
        Transform SpawnPoss = GameObject.Find("SpawnPoss").transform;

        foreach (Transform item in SpawnPoss)
        {
            spawnPoints.Add(item);
        }

        Hand.SetParent(ARCam, false);
        //生成本关敌人数量
        for (int i = 0; i < spawnPoints.Count; i++)
        {
            int rdIndex = UnityEngine.Random.Range(0, EnemyNames.Length);
            GameObject o = bufferPool.GetObject(EnemyNames[rdIndex]);

            o.transform.position = spawnPoints[i].position;
            o.transform.forward = spawnPoints[i].forward;
            if (o.GetComponent<CBEnemy>())
            {
                o.GetComponent<CBEnemy>().EnemyStay = _cbProxy.LevelBoard.enemyStay;
                o.GetComponent<CBEnemy>().MoveSpeed = _cbProxy.LevelBoard.enemySpeed;
                o.GetComponent<CBEnemy>().Init();
                o.GetComponent<CBEnemy>().HP = _cbProxy.LevelBoard.enemyHp;
            }
            InstaniteEnemies.Add(o);
        }
        levelEnemyNum -= spawnPoints.Count;

        // The throw point follows the camera but stays hidden until ShowWeapon shows a weapon.
        throwPoint = bufferPool.GetObject("ThrowPoint").transform;
        throwPoint.SetParent(ARCam, false);
        throwPoint.gameObject.SetActive(false);

    }

    /// <summary>
    /// Respawns at the killed enemy's spawn point after 0.8 s.
    /// </summary>
    IEnumerator WaitToSpawnEnemy(Vector3 pos)
    {
        yield return new WaitForSeconds(0.8f);
        // Two deaths within 0.8 s both wait here; only the enemies still to come are spawned.
        if (levelEnemyNum > 0)
            SpawnEnemy(pos);
    }

    /// <summary>
    /// Unlike InitScene, this sets only the position, so the pooled object keeps whatever rotation
    /// it already had; each call uses one of the enemies still to come.
    /// </summary>
    void SpawnEnemy(Vector3 pos)
    {
        int rdIndex = UnityEngine.Random.Range(0, EnemyNames.Length);
        GameObject o = bufferPool.GetObject(EnemyNames[rdIndex]);
        o.transform.position = pos;
        if (o.GetComponent<CBEnemy>())
        {
            o.GetComponent<CBEnemy>().EnemyStay = _cbProxy.LevelBoard.enemyStay;
            o.GetComponent<CBEnemy>().MoveSpeed = _cbProxy.LevelBoard.enemySpeed;
            o.GetComponent<CBEnemy>().Init();
            o.GetComponent<CBEnemy>().HP = _cbProxy.LevelBoard.enemyHp;
        }
        levelEnemyNum--;
        InstaniteEnemies.Add(o);
    }

    /// <summary>
    /// Spreads num points over an arc of radius 1.5 at height 0.3, centred opposite the camera's
    /// yaw, with degrees converted using 3.14/180. With num = 4, division is 7.5 and num/2 is
    /// integer 2, so the offsets are -11.25, -3.75, 3.75 and 11.25 degrees.
    /// </summary>
    List<Vector3> GetRandomPosition(int num)
    {
        List<Vector3> newPs = new List<Vector3>();
        for (int i = 0; i < num; i++)
        {
            Vector3 vec;
            float division;

            if (num % 2 == 1)
            {
                division = 30f / (num - 1);

            }
            else
            {

                division = 30f / num;
            }

            float angle = (-0.5f - num / 2 + (i + 1)) * division + ARCam.eulerAngles.y + 180;
            float randX = 1.5f * Mathf.Cos(angle * 3.14f / 180);
            float randZ = 1.5f * Mathf.Sin(angle * 3.14f / 180);
            float randY = 0.3f;
            vec = new Vector3(randX, randY, randZ);
            newPs.Add(vec);
        }



        return newPs;
    }



    /// <summary>
    /// SpawnPoint is read after Die but before the enemy goes back to the pool. The count shown is
    /// enemies on the field plus enemies still to come: 3 on the field and 2 to come, minus one
    /// kill, shows 4, and a respawn follows 0.8 s later.
    /// </summary>
    void DestroyEnemy(GameObject enemy)
    {
        enemy.GetComponent<CBEnemy>().Die();
        Vector3 pos = enemy.GetComponent<CBEnemy>().SpawnPoint;

        if (InstaniteEnemies.Contains(enemy))
        {
            InstaniteEnemies.Remove(enemy);
        }
        bufferPool.Recycle(enemy);
        _view.TipsEnemyNumText.text = (InstaniteEnemies.Count + levelEnemyNum).ToString();
        if (InstaniteEnemies.Count == 0 && levelEnemyNum == 0)
        {
            Facadex.Instance.SendNotification(NotificationConstant.SHOWTIPS, CommonTips.VICTORY);
        }
        if (levelEnemyNum > 0)
        {
            GameMgr.Instance.SetGameCoroutine(WaitToSpawnEnemy(pos));
        }

    }

    void DestroyWeapon(GameObject bullet)
    {   
        //让武器消失
        bufferPool.Recycle(bullet);

        // A landed weapon is the last chance to kill enemies. With no stock left and enemies still
        // on the field, defeat waits as after the last throw: a weapon still in flight, or this
        // one's hit on an enemy when it is counted after this, can still win.
        if (WeaponName2Num.Count == 0 && InstaniteEnemies.Count>0)
        {
            Defeate();
        }
    }

    private void UpdatePowerSlider()
    {
        if (mPowerSliderTime >= 1)
            mPowerSliderTime = -1;
        mPowerSliderTime += Time.deltaTime;
    }

    /// <summary>
    /// The multiplier is 2 to the power of the hit count, so HitNum 3 shows "x8". The text rises to
    /// local Y 150 over 1.1 s, then goes back to the pool.
    /// </summary>
    void ShowScore(int score)
    {
        string text = "x" + Mathf.Pow(2, score);
        GameObject textObj = mBufferPool.GetObject();
        textObj.GetComponent<Text>().text = text.ToString();
        textObj.transform.DOLocalMoveY(150, 1.1f).OnComplete(() =>
        {
            Recycle(textObj);
        });
    }

    void GetScore(int score, Vector3 pos)
    {
    }

    /// <summary>
    /// Puts the score text back at mScoreVec before pooling it, so a reused text starts its rise
    /// from the same place.
    /// </summary>
    void Recycle(GameObject go)
    {
        go.transform.transform.localPosition = mScoreVec;
        mBufferPool.Recycle(go);
    }
    void Recycle2(GameObject go)
    {
        go.transform.transform.localPosition = mScoreVec;
    }

    void Guild()
    {
        UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("castleBattleGuild"),3.5f);
    }

    /// <summary>
    /// 连接蓝牙的提示
    /// </summary>
    void ConnectTip()
    {
        UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("youNeedConnectBluetooth"), 1.5f);
    }


    /// <summary>
    /// After any result this leaves for the hall directly. During play it opens the exit dialog and
    /// blocks trigger input until Cancel or Confirm.
    /// </summary>
    void BackHall()
    {
        if(_cbProxy.IsVictory || _cbProxy.IsDefeat || _cbProxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall");
        }
        else
        {
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>(AudioID.UI_TOUCHBTN));
            _view.ShowBack();
            ExternalConnectionScripts.Instance.canTrigger = false;
        }
        
    }

    /// <summary>
    /// A cleared run returns to the hall and resets IsTAS. Otherwise the same scene is reloaded,
    /// and because NowLevel was advanced on victory, the next level starts.
    /// </summary>
    void VictoryGameOver()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>(AudioID.UI_TOUCHBTN));
        if (_cbProxy.IsTAS)
        {
            SceneMgr.Instance.ChangeScene("Hall");
            _cbProxy.IsTAS = false;
        }
            
        else
        {
            SceneMgr.Instance.ChangeScene("Battle_CastleBattle");
        }
    }

    /// <summary>
    /// Returns the hand, the throw point and every live enemy to the pool. Entries Unity has
    /// already destroyed test false and are skipped.
    /// </summary>
    void DestroyAll()
    {
        GameMgr.Instance.StopGameCoroutine(ShowTips());
        Timer.Instance.CancelTimer(tickId);
        Timer.Instance.CancelTimer(tickInitId);
        if (Hand != null)
        {
            bufferPool.Recycle(Hand.gameObject);
        }
        if (throwPoint != null)
        {
            bufferPool.Recycle(throwPoint.gameObject);
        }

        foreach (var item in InstaniteEnemies)
        {
            if (!item)
            {
                continue;
            }
            if (item.GetComponent<CBEnemy>())
            {
                item.GetComponent<CBEnemy>().Die();
            }
            bufferPool.Recycle(item);
        }
        InstaniteEnemies.Clear();
    }

    /// <summary>
    /// Does nothing while a weapon is loaded. With no earlier weapon, only an aimed-at stand weapon
    /// loads. With an earlier weapon, an aimed-at weapon replaces it; otherwise the earlier weapon
    /// is reloaded only if it still has stock.
    /// </summary>
    void LoadWeapon()
    {
        if (!isLoaded && curWeaponName == null)
        {
            if (Catchable)
            {
                isLoaded = true;
                curWeaponName = hitWeaponName;
                ShowWeapon(curWeaponName);
            }
        }
        else if (!isLoaded && curWeaponName != null)
        {
            if (Catchable)
            {
                if (curWeaponName != hitWeaponName)
                {
                    curWeaponName = hitWeaponName;
                }
                ShowWeapon(curWeaponName);
                isLoaded = true;
            }
            else if (WeaponName2Num.ContainsKey(curWeaponName) && WeaponName2Num[curWeaponName] > 0)
            {
                isLoaded = true;
                ShowWeapon(curWeaponName);
            }
        }
    }

    /// <summary>
    /// 移除名称的尾缀(clone)
    /// </summary>
    /// <returns></returns>
    string RemoveSuffix(string str)
    {
        if (str.Contains("(Clone)"))
        {
            int num = "(Clone)".Length;
            string s = str.Remove(str.Length - num, num);
            return s;
        }
        else
        {
            return str;
        }
    }

    /// <summary>
    /// A name matching a child of Hand shows that child, hides "quan", shows the throw point and
    /// updates the UI sprite and stock count. The name "Null" hides every child and shows "quan"
    /// again. Any other name changes nothing.
    /// </summary>
    void ShowWeapon(string weaponName)
    {
        if (!_view.WeaponRoot.activeSelf)
        {
            _view.WeaponRoot.SetActive(true);
        }

        if (Hand.Find(weaponName))
        {
            Hand.Find(weaponName).gameObject.SetActive(true);
            Hand.Find("quan").gameObject.SetActive(false);
            throwPoint.gameObject.SetActive(true);
            _view.ShowWeapon(WeaponName2Sprite[weaponName]);
            _view.Text_LastWeapon.text = WeaponName2Num[weaponName].ToString();
            
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>(AudioID.CHANGEWEAPON));
            _view.Finger.gameObject.SetActive(false);
        }
        else if (weaponName == "Null")
        {
            foreach (Transform item in Hand)
            {
                item.gameObject.SetActive(false);
            }
            Hand.Find("quan").gameObject.SetActive(true);
            throwPoint.gameObject.SetActive(false);
        }
    }



    /// <summary>
    /// Casts a ray along the camera's forward each frame. Only a first hit tagged "Bullet" makes a
    /// weapon catchable, and its suffix-free collider name becomes the weapon a press will load.
    /// </summary>
    void WeaponInFieldUpdate()
    {
        RaycastHit hit;
        
        if (Physics.Raycast(ARCam.position, ARCam.forward, out hit))
        {
            if (hit.collider.tag == "Bullet")
            {
                Catchable = true;
                hitWeaponName = RemoveSuffix(hit.collider.name);
            }
            else
            {
                Catchable = false;
            }
        }
        else
        {
            Catchable = false;
        }

    }



    /// <summary>
    /// On release with a loaded weapon in stock, a pooled copy is thrown from the throw point with
    /// the board's damage. Radar is added only when missing, because pooled copies keep it. With
    /// Spear at 2, two throws leave 0: the Spear stands are recycled and its entry is removed. The
    /// hand then empties.
    /// </summary>
    void OnTriggerUp()
    {

        if (isGaming)
        {
            if (isLoaded && WeaponName2Num[curWeaponName] > 0)
            {
                GameObject weapon = bufferPool.GetObject(curWeaponName);
                weapon.transform.position = throwPoint.position;
                weapon.transform.rotation = throwPoint.rotation;
                if (!weapon.GetComponent<Radar>())
                {

                    weapon.AddComponent<Radar>();
                }

                weapon.GetComponent<CBWeapon>().Damage = WeaponName2Damage[curWeaponName];
                weapon.GetComponent<Radar>().Shoot();
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>(AudioID.WEAPONTHROW));
                WeaponName2Num[curWeaponName]--;
                _view.Text_LastWeapon.text = WeaponName2Num[curWeaponName].ToString();
                if (WeaponName2Num[curWeaponName] == 0)
                {
                    foreach (GameObject item in StandWeapons)
                    {
                        if (item.name == curWeaponName)
                        {
                            bufferPool.Recycle(item);
                        }
                    }
                    WeaponName2Num.Remove(curWeaponName);
                    _view.Finger.gameObject.SetActive(true);
                }

                
                // When no weapon type has stock left, the delayed defeat check starts.
                if (WeaponName2Num.Count == 0)
                {
                    Defeate();
                }
                ShowWeapon("Null");
                isLoaded = false;
            }
        }

        
    }

    void Defeate()
    {
        GameMgr.Instance.SetGameCoroutine(BeDefeate());
    }

    /// <summary>
    /// The 2.5 s wait lets weapons still in flight kill the last enemies. DEFEATED is sent only if
    /// enemies remain and no result has been reached.
    /// </summary>
    IEnumerator BeDefeate()
    {
        yield return new WaitForSeconds(2.5f);
        if (InstaniteEnemies.Count > 0 && !_cbProxy.IsDefeat && !_cbProxy.IsVictory)
        {
            Facadex.Instance.SendNotification(NotificationConstant.SHOWTIPS, CommonTips.DEFEATED);
        }
    }
    Dictionary<string, Sprite> WeaponName2Sprite = new Dictionary<string, Sprite>();

    
    /// <summary>
    /// Re-shows the throw point every frame while a weapon is loaded, then refreshes what the
    /// camera is aiming at.
    /// </summary>
    public override void Update()
    {
        base.Update();
        if (isLoaded && !throwPoint.gameObject.activeSelf)
        {
            throwPoint.gameObject.SetActive(true);
        }
        WeaponInFieldUpdate();

    }

    /// <summary>
    /// Stops the delay coroutines, returns pooled objects, then removes this mediator and destroys
    /// its UI.
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();

        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        GameMgr.Instance.StopGameCoroutine(BeDefeate());
        DestroyAll();
        Facadex.Instance.RemoveMediator("CASTLEBATTLE_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.CASTLE_BATTLE_VIEW);
    }
}
