/*
 * Runs one level of the AR mushroom-shooting game. The constructor prepares spawn points, the
 * object pool and the proxy state, then starts round 1 through the ShowTips coroutine. ShowTips
 * schedules a round timer plus fruit and bomb spawn timers from the proxy's LevelBoard. Spawned
 * objects sit in InstantiaedFruits until a DESTROY_FRUIT notification recycles them. A round
 * advances only after its timer has fired and both the pending name list and the live list are
 * empty. TRIGGER_PRESSED fires a bullet during play; after a result tip and a 0.65 s delay it
 * leaves or reloads the scene.
 */
using System;
using System.Xml.Linq;
using UnityEngine;
using PureMVC.Interfaces;
using Random = UnityEngine.Random;
public class Battle_ShootMushroomMediator : Mediatorx
{
    private readonly Battle_ShootMushroomView _view;
    private readonly HallProxy _hallProxy;
    private readonly ShootMushroomProxy _fruitShootProxy;

    public Battle_ShootMushroomMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        // The view comes in as the untyped constructor argument, and the proxies are looked up by
        // key, so both proxies must be registered before this mediator is built.
        _view = obj as Battle_ShootMushroomView;
        _fruitShootProxy =
            Facadex.Instance.RetrieveProxy("SHOOTMUSHROOM_PROXY") as ShootMushroomProxy;
        _hallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        // InitFruitShoot runs inside the constructor, so the first round is scheduled as soon as
        // the mediator exists.
        InitFruitShoot();
    }


    /// <summary>
    /// These three names are the only notifications routed to HandleNotification.
    /// </summary>
    public override System.Collections.Generic.IList<string> ListNotificationInterests()
    {
        System.Collections.Generic.IList<string> notKeyList = new System.Collections.Generic.List<string>();

        notKeyList.Add("SHOWTIPS");
        notKeyList.Add("TRIGGER_PRESSED");
        notKeyList.Add("DESTROY_FRUIT");

        return notKeyList;
    }

    private int currentKillNum = 0;
    private bool isGameing;
    private int timeLess = 0;
    /// <summary>
    /// Ids of the fruit and bomb spawn timers, kept so DestroyAll can cancel them.
    /// </summary>
    private int fruitTickId = 0;
    private int bombTickId = 0;

    Transform objParent;
    /// <summary>
    /// Pool holding the bomb and fruit prefabs; later lookups use the LevelBoard fruitName strings
    /// and "Bomb" as keys.
    /// </summary>
    BufferPool objPool;
    private GameObject terrain;

    /// <summary>
    /// Ticker of the current round timer, read by Update to show the remaining seconds.
    /// </summary>
    private Ticker _tick;
    private int timerTickID;

    /// <summary>
    /// Becomes true 0.65 s after a victory or defeat tip; until then, trigger presses after a
    /// result do nothing.
    /// </summary>
    private bool isNotOpen = false;
    /// <summary>
    /// Makes sure the delay coroutine that sets isNotOpen is started only once per mediator.
    /// </summary>
    private bool isNotOpenStar = false;

    private readonly System.Collections.Generic.List<Transform> spawnVec =
        new System.Collections.Generic.List<Transform>();

    /// <summary>
    /// Names still waiting to spawn this round; ShowTips fills it and PopRandomFruitID drains it
    /// one name per spawn.
    /// </summary>
    private readonly System.Collections.Generic.List<string> allFruits = new System.Collections.Generic.List<string>();
    /// <summary>
    /// Bombs and fruits currently out in the scene; a round cannot end while this list holds
    /// anything.
    /// </summary>
    System.Collections.Generic.List<GameObject> InstantiaedFruits = new System.Collections.Generic.List<GameObject>();


    private Vector3 mMoleVec = new Vector3();

    /// <summary>
    /// False while a round timer is running; the round can end only once it is true again.
    /// </summary>
    private bool roundTimeOut = true;

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "SHOWTIPS":
                // The notification body must be a CommonTips value.
                var tipType = (CommonTips) notification.Body;
                switch (tipType)
                {
                    case CommonTips.VICTORY:
                        _view.CrossHair.gameObject.SetActive(false);
                        Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
                        isGameing = false;
                        _fruitShootProxy.IsVictory = true;
                        // Levels below 6 advance by one and show the victory tip; at 6, IsTAs
                        // marks the game cleared. For example, winning level 3 sets NowLevel to 4,
                        // while winning level 6 leaves it at 6.
                        if (_fruitShootProxy.NowLevel < 6)
                        {
                            _fruitShootProxy.NowLevel++;
                            // Only the CH and EN language values pick a sprite; any other value
                            // keeps the current one.
                            if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                            {
                                _view.TipsTitleTxtImg.sprite =
                                    FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG");
                            }
                            else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                            {
                                _view.TipsTitleTxtImg.sprite =
                                    FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG_ENGLISH");
                            }

                            _view.TipsVictoryScore.text = _fruitShootProxy.NowScore.ToString();
                        }
                        else
                        {
                            _fruitShootProxy.IsTAs = true;
                            if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                            {
                                _view.TipsTitleTxtImg.sprite =
                                    FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
                            }
                            else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                            {
                                _view.TipsTitleTxtImg.sprite =
                                    FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
                            }

                            _view.TipsVictoryScore.text = _fruitShootProxy.NowScore.ToString();
                        }

                        // Persists the highest level reached for this game type. For example,
                        // after winning level 3, NowLevel 4 is greater than a stored 3, so 4 is
                        // saved.
                        if (_fruitShootProxy.NowLevel > _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType])
                        {
                            _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType] = _fruitShootProxy.NowLevel;
                            _hallProxy.RecordPlayerPrefs(_hallProxy.gameType);
                            _hallProxy.SavePlayerPrefs("SHOOTMUSHROOM_LU_LEVEL");
                        }

                        if (!isNotOpenStar)
                        {
                            isNotOpenStar = true;
                            GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                        }

                        break;
                    case CommonTips.DEFEATED:
                        _view.CrossHair.gameObject.SetActive(false);
                        Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
                        // Cancelling the round timer keeps its callback from starting another
                        // round after defeat.
                        Timer.Instance.CancelTimer(timerTickID);
                        _fruitShootProxy.IsDefeate = true;
                        isGameing = false;
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                            _view.TipsTitleTxtImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI");
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            _view.TipsTitleTxtImg.sprite =
                                FilesManager.Instance.GetFile<Sprite>("TIP_DEFI_ENGLISH");
                        }

                        if (!isNotOpenStar)
                        {
                            isNotOpenStar = true;
                            GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                        }

                        break;
                    case CommonTips.START:
                        // START is sent before ShowTips creates the new round timer, so this
                        // cancels the previous round's timer id.
                        Timer.Instance.CancelTimer(timerTickID);

                        _view.TipsRound.text = _fruitShootProxy.NowRound.ToString();

                        break;
                }

                // The view shows the tip after the state and texts above have been set.
                _view.ShowTips(tipType);
                break;
            case "TRIGGER_PRESSED":
                // Trigger presses go three ways: after victory or a cleared game they continue,
                // after defeat they return to the hall, and during play they fire.
                if (_fruitShootProxy.IsTAs || _fruitShootProxy.IsVictory)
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
            case "DESTROY_FRUIT":
                // The displayed score is parsed back as an int, so CurrentScore must always hold
                // integer text.
                if (int.Parse(_view.CurrentScore.text) != _fruitShootProxy.NowScore)
                {
                    _view.CurrentScore.text = _fruitShootProxy.NowScore.ToString();
                }

                // The body must be the GameObject that was hit.
                DestroyFruit(notification.Body as GameObject);
                break;
        }
    }

    System.Collections.IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }


    /// <summary>
    /// Only objects still tracked are recycled, so a repeated notification for the same object
    /// recycles it once. The method then checks whether the round is over.
    /// </summary>
    void DestroyFruit(GameObject go)
    {
        if (InstantiaedFruits.Contains(go))
        {
            InstantiaedFruits.Remove(go);
            objPool.Recycle(go);
        }

        if (roundTimeOut && InstantiaedFruits.Count == 0 && allFruits.Count == 0)
        {
            _fruitShootProxy.NowRound++;
            // Passing the last round wraps NowRound to 0, which ShowTips reads as the end of the
            // level. With 3 rounds, NowRound goes 3 to 4 and then to 0.
            if (_fruitShootProxy.NowRound > _fruitShootProxy.LevelBoard.rounds.Length)
            {
                _fruitShootProxy.NowRound = 0;
            }

            LoadParameters();
        }
    }

    private Transform GetRandomVector()
    {
        if (spawnVec.Count == 1)
        {
            return spawnVec[0];
        }
        else
        {
            // The integer Random.Range excludes its maximum, so this yields 1..Count and the index
            // 0..Count-1; each of the three points is equally likely.
            var random = Random.Range(1, spawnVec.Count + 1);
            return spawnVec[random - 1];
        }
    }

    /// <summary>
    /// The chosen name is removed from the list, so each queued name spawns exactly once.
    /// </summary>
    private string PopRandomFruitID(System.Collections.Generic.List<string> fruitName)
    {
        if (fruitName.Count == 0)
        {
            return fruitName[0];
        }
        else
        {
            var random = Random.Range(1, fruitName.Count + 1);
            var randomName = fruitName[random - 1];
            fruitName.RemoveAt(random - 1);
            return randomName;
        }
    }

    /// <summary>
    /// Order matters here: the terrain must be found before its spawn points, and the pool must
    /// exist before LoadParameters schedules spawns.
    /// </summary>
    void InitFruitShoot()
    {
        ARCameraController.Instance.SetWebCamActive(true);
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, true);
        terrain = SceneMgr.Instance.SceneNow;
        objParent = Battle_ShootMushroomMgr.Instance.objPool;
        // Turns the terrain to the AR camera's yaw, so the spawn points are laid out relative to
        // where the camera faces.
        terrain.transform.Rotate(0, ARCameraController.Instance.transform.eulerAngles.y, 0);

        spawnVec.Add(terrain.transform.Find("SpawnPot01"));
        spawnVec.Add(terrain.transform.Find("SpawnPot02"));
        spawnVec.Add(terrain.transform.Find("SpawnPot03"));

        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("SHOOTMUSHROOM_BG"), true);

        // The pool is built around the bomb prefab, and the five fruit prefabs are registered
        // after it.
        objPool = new BufferPool(Resources.Load<GameObject>("Prefab/Model/ShootMushroom/Bomb"), objParent, 1);
        objPool.Register(Resources.Load<GameObject>("Prefab/Model/ShootMushroom/Apple"));
        objPool.Register(Resources.Load<GameObject>("Prefab/Model/ShootMushroom/Pear"));
        objPool.Register(Resources.Load<GameObject>("Prefab/Model/ShootMushroom/Pineapple"));
        objPool.Register(Resources.Load<GameObject>("Prefab/Model/ShootMushroom/Banana"));
        objPool.Register(Resources.Load<GameObject>("Prefab/Model/ShootMushroom/Watermelon"));


        // NowLevel is not reset here, so the value raised on victory carries into the scene reload
        // that VictoryGameOver performs.
        _fruitShootProxy.IsVictory = false;
        _fruitShootProxy.IsDefeate = false;
        _fruitShootProxy.IsTAs = false;
        _fruitShootProxy.NowScore = 0;
        _fruitShootProxy.NowRound = 1;

        _view.CurrentScore.text = "0";
        _view.CustomScore.text = _fruitShootProxy.LevelBoard.CustomsScore.ToString();
        _view.LevelText.text = _fruitShootProxy.NowLevel.ToString();

        ExternalConnectionScripts.Instance.canTrigger = true;
        ButtonAddClick();
        LoadParameters();
        isGameing = true;
    }

    System.Collections.IEnumerator wait()
    {
        yield return new WaitForSeconds(7.0f);
        yield return new WaitForSeconds(5.0f);
    }

    void ButtonAddClick()
    {
        _view.BackBtn.onClick.AddListener(BackHall);
        // The result back button continues after a victory and returns to the hall otherwise.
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

    /// <summary>
    /// Cancels the round timer and leaves for the hall when the player confirms the back dialog.
    /// </summary>
    private void BackConfirm()
    {
        Timer.Instance.CancelTimer(timerTickID);
        isGameing = false;
        SceneMgr.Instance.ChangeScene("Hall", null);
    }

    /// <summary>
    /// Closes the back dialog, and turns triggering back on only if the level has not already
    /// ended.
    /// </summary>
    private void BackCancel()
    {
        _view.Hideback();
        if (_fruitShootProxy.IsVictory || _fruitShootProxy.IsDefeate) return;
        ExternalConnectionScripts.Instance.canTrigger = true;
    }


    /// <summary>
    /// Takes a bullet from the shared pool, places it 0.5 below the camera and aims it at
    /// FireTarget. Its speed is 0.8 times the distance, so a target 10 units away gives 8 units/s.
    /// </summary>
    private void OnFire() //发射
    {
        GameObject bullet = ResourceManager.Instance.Pop("COMMON_BULLET");
        bullet.SetActive(true);
        bullet.transform.localScale = Vector3.one * 0.65f;
        bullet.transform.position = UIManager.Instance.ARCamera.transform.position - new Vector3(0f, 0.5f, 0f);
        bullet.transform.LookAt(_view.FireTarget);
        Rigidbody rig = bullet.GetComponent<Rigidbody>();
        rig.WakeUp();
        rig.velocity = (_view.FireTarget.position - bullet.transform.position) * 0.8f;
        CommonBulletTrigger bulletTrigger = bullet.GetComponent<CommonBulletTrigger>();
        // Returns the bullet to the pool after 1.2 s, unless it is already inactive.
        bulletTrigger.tickId = Timer.Instance.AddScaleTimer(0, 1, 1.2f, id =>
        {
            if (!bullet.activeSelf)
            {
                return;
            }

            rig.velocity = Vector3.zero;
            rig.angularVelocity = Vector3.zero;
            rig.Sleep();
            ResourceManager.Instance.Push(bullet);
        }).Tid;
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("FS_FIRE"));
    }

    /// <summary>
    /// After a result the back button leaves right away; during play it opens the confirm dialog
    /// and blocks triggering.
    /// </summary>
    void BackHall()
    {
        if (_fruitShootProxy.IsVictory || _fruitShootProxy.IsDefeate)
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
        }
        else
        {
            _view.ShowBack();
            ExternalConnectionScripts.Instance.canTrigger = false;
        }
    }

    /// <summary>
    /// A cleared game goes back to the hall and resets IsTAs; any other victory reloads this scene
    /// to play the raised NowLevel.
    /// </summary>
    void VictoryGameOver()
    {
        if (_fruitShootProxy.IsTAs)
        {
            SceneMgr.Instance.ChangeScene("Hall", null);
            _fruitShootProxy.IsTAs = false;
        }
        else
        {
            SceneMgr.Instance.ChangeScene("Battle_ShootMushroom", null);
        }
    }


    private void LoadParameters()
    {
        GameMgr.Instance.SetGameCoroutine(ShowTips());
    }

    /// <summary>
    /// Either reports the level result, or sets up one round. Setting up a round shows its time,
    /// waits 1 s, sends START, waits 2 s, then schedules the round.
    /// </summary>
    System.Collections.IEnumerator ShowTips()
    {
        // NowRound is 0 after wrapping past the last round; the level is won if the score reaches
        // CustomsScore.
        if (_fruitShootProxy.NowRound == 0 || _fruitShootProxy.NowRound > _fruitShootProxy.LevelBoard.rounds.Length)
        {
            if (_fruitShootProxy.NowScore >= _fruitShootProxy.LevelBoard.CustomsScore)
            {
                Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.VICTORY);
            }
            else
            {
                Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.DEFEATED);
            }

            yield break;
        }

        _view.TimeText.text = _fruitShootProxy.LevelBoard.rounds[_fruitShootProxy.NowRound - 1].roundTime.ToString();

        yield return new WaitForSeconds(1.0f);

        Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.START);

        yield return new WaitForSeconds(2.0f);

        float roundTime = _fruitShootProxy.LevelBoard.rounds[_fruitShootProxy.NowRound - 1].roundTime;
        roundTimeOut = false;
        int fruitsNum = 0;
        // The total count is the sum of fruitNum, but names cycle through the entries by index.
        // For example, A (3) and B (1) give 4 names: A, B, A, B.
        int fruitLength = _fruitShootProxy.LevelBoard.rounds[_fruitShootProxy.NowRound - 1].fruits.Length;
        foreach (var fruits in _fruitShootProxy.LevelBoard.rounds[_fruitShootProxy.NowRound - 1].fruits)
        {
            fruitsNum += fruits.fruitNum;
        }

        for (int i = 0; i < fruitsNum; i++)
        {
            allFruits.Add(_fruitShootProxy.LevelBoard.rounds[_fruitShootProxy.NowRound - 1].fruits[i % fruitLength]
                .fruitName);
        }

        // The round timer is given roundTime and one repeat. When it fires, it marks the timeout
        // and starts the next round only if nothing is pending or alive.
        timerTickID = Timer.Instance.AddScaleTimer(0, 1, roundTime, id =>
        {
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
        _tick = Timer.Instance.GetTickerer(timerTickID);


        // Spawns one queued fruit per tick, with allFruits.Count ticks spaced roundTime/count
        // apart; 30 s and 10 fruits gives one fruit every 3 s.
        fruitTickId = Timer.Instance.AddScaleTimer(roundTime / allFruits.Count, allFruits.Count, 0f,
            id =>
            {
                var vec = GetRandomVector();
                var fruitname = PopRandomFruitID(allFruits);
                GameObject go = objPool.GetObject(fruitname);
                // Score comes from the first entry whose fruitName matches, falling back to entry
                // 0.
                var index = 0;
                for (int i = 0; i < _fruitShootProxy.LevelBoard.rounds[_fruitShootProxy.NowRound - 1].fruits.Length; i++)
                {
                    if (_fruitShootProxy.LevelBoard.rounds[_fruitShootProxy.NowRound - 1].fruits[i].fruitName ==
                        fruitname)
                    {
                        index = i;
                        break;
                    }
                }

                var score = _fruitShootProxy.LevelBoard.rounds[_fruitShootProxy.NowRound - 1].fruits[index]
                    .HitScore;
                go.GetComponent<MushroomTrigger>().Gain = score;
                InstantiaedFruits.Add(go);
                // From the point whose name contains "03", the fruit is shifted up to 6 units
                // along x and thrown with impulse 1 and an 8° yaw spread. Other points use a 0 to
                // 20° yaw, impulse 1.5 and stronger spin.
                if (vec.name.Contains("03"))
                {
                    var timer = Random.Range(-6.0f, 6.0f);
                    go.transform.position = new Vector3(vec.position.x + timer, vec.position.y,
                        vec.position.z);
                    go.transform.LookAt(vec.forward);
                    float angleValue = Random.Range(-8.0f, 8.0f);
                    var velocity =
                        Quaternion.AngleAxis(angleValue, vec.up) * vec.forward; //可以处理任意朝向
                    go.GetComponent<Rigidbody>().AddForce(velocity * 1, ForceMode.Impulse);
                    go.GetComponent<Rigidbody>().AddTorque(10, 10, 10);
                }
                else
                {
                    go.transform.position = vec.position;
                    go.transform.LookAt(vec.forward);
                    float angleValue = Random.Range(0.0f, 20.0f);
                    var velocity =
                        Quaternion.AngleAxis(angleValue, vec.up) * vec.forward; //可以处理任意朝向
                    go.GetComponent<Rigidbody>().AddForce(velocity * 1.5f, ForceMode.Impulse);
                    go.GetComponent<Rigidbody>().AddTorque(20, 20, 20);
                }
            }).Tid;


        // Bombs are spaced roundTime/bombNum apart and carry MinusScore as their Gain; the third
        // argument is drawn from 0 to 1.2.
        var count = _fruitShootProxy.LevelBoard.rounds[_fruitShootProxy.NowRound - 1].bombNum;
        var time = _fruitShootProxy.LevelBoard.rounds[_fruitShootProxy.NowRound - 1].roundTime / count;
        bombTickId = Timer.Instance.AddScaleTimer(time, count, Random.Range(0f, 1.2f), id =>
        {
            string name = "Bomb";
            GameObject go = objPool.GetObject(name);
            InstantiaedFruits.Add(go);
            go.GetComponent<MushroomTrigger>().Gain =
                _fruitShootProxy.LevelBoard.rounds[_fruitShootProxy.NowRound - 1].MinusScore;
            var vec = GetRandomVector();
            if (vec.name.Contains("03"))
            {
                var timer = Random.Range(-6.0f, 6.0f);
                go.transform.position = new Vector3(vec.position.x + timer, vec.position.y,
                    vec.position.z);
                go.transform.LookAt(vec.forward);
                go.GetComponent<Rigidbody>().AddForce(vec.forward * 50f, ForceMode.Force);
            }
            else
            {
                go.transform.position = vec.position;
                go.transform.LookAt(vec.forward);
                go.GetComponent<Rigidbody>().AddForce(vec.forward * 60f, ForceMode.Force);
            }
        }).Tid;
    }

    /// <summary>
    /// Schedules a separate timer for each fruit entry, spaced roundTime/fruitNum apart, with a
    /// random start within one interval.
    /// </summary>
    void FruitSpawner()
    {
        ShootMushroomProxy.Fruit[] fruits =
            _fruitShootProxy.LevelBoard.rounds[_fruitShootProxy.NowRound - 1].fruits;

        foreach (var fruit in fruits)
        {
            var count = fruit.fruitNum;
            var time = _fruitShootProxy.LevelBoard.rounds[_fruitShootProxy.NowRound - 1].roundTime / count;
            int afruitTickId = Timer.Instance.AddScaleTimer(time, count, Random.Range(0f, time), id =>
            {
                GameObject go = objPool.GetObject(fruit.fruitName);
                go.GetComponent<MushroomTrigger>().Gain = fruit.HitScore;
                InstantiaedFruits.Add(go);
                var vec = GetRandomVector();
                if (vec.name.Contains("03"))
                {
                    // The z offset comes from time since level load, mod 3, times 3, so it ranges
                    // from 0 to 9.
                    var timer = Time.timeSinceLevelLoad % 3 * 3;
                    go.transform.position = new Vector3(vec.position.x, vec.position.y, vec.position.z + timer);
                    go.transform.LookAt(vec.forward);
                    go.GetComponent<Rigidbody>().AddForce(vec.forward * 55f, ForceMode.Force);
                }
                else
                {
                    go.transform.position = vec.position;
                    var num = Random.Range(-30.0f, 30.0f);
                    Quaternion qo = Quaternion.Euler(vec.forward);
                    Quaternion qr = Quaternion.Euler(num, 0, 0);
                    Quaternion bo = qo * qr;
                    var vectorresult = bo.eulerAngles;
                    go.transform.LookAt(vectorresult);
                    go.GetComponent<Rigidbody>().AddForce(vectorresult * 65f, ForceMode.Force);
                }
            }).Tid;
        }
    }

    /// <summary>
    /// Cancels the round, fruit and bomb timers, recycles every live object, then empties the list.
    /// </summary>
    void DestroyAll()
    {
        Timer.Instance.CancelTimer(timerTickID);
        Timer.Instance.CancelTimer(fruitTickId);
        Timer.Instance.CancelTimer(bombTickId);
        GameMgr.Instance.StopGameCoroutine(ShowTips());
        for (int i = 0; i < InstantiaedFruits.Count; i++)
        {
            var go = InstantiaedFruits[i];
            if (!InstantiaedFruits.Contains(go)) continue;
            objPool.Recycle(go);
        }

        InstantiaedFruits.Clear();
    }

    /// <summary>
    /// On removal, the mediator tears down its timers and objects, destroys the view and turns the
    /// webcam off.
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        DestroyAll();
        Facadex.Instance.RemoveMediator("SHOOTMUSHROOM_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.SHOOT_MUSHROOM_VIEW);
        ARCameraController.Instance.SetWebCamActive(false);
    }

    /// <summary>
    /// The ticker is fetched lazily, because the round timer may not exist yet. While a round runs,
    /// the remaining time is shown truncated, so 12.7 s shows as "12".
    /// </summary>
    public override void Update()
    {
        base.Update();
        if (_tick == null)
        {
            _tick = Timer.Instance.GetTickerer(timerTickID);
        }

        if (_tick == null)
        {
            return;
        }

        if (!roundTimeOut)
        {
            int time = (int) _tick.CurrentRemainingTime;
            _view.TimeText.text = time.ToString();
        }
    }

    public override void LateUpdate()
    {
        base.LateUpdate();
    }
}
