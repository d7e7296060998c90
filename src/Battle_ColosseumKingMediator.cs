/*
 * Runs the colosseum battle scene from PureMVC notifications. The constructor gets the proxies and
 * calls Init, which registers enemy prefabs in the shared pool, finds the player and calls
 * GameStart; GameStart spawns the level's enemies on an arc and schedules buff spawns. Direction
 * notifications set xInput and yInput, which LateUpdate shapes into the player's inputHV. Trigger
 * notifications fire during play, and once a result is shown they move to the next scene.
 * DESTROY_ENEMY recycles enemies and raises VICTORY when none remain. OnRemove cancels buff timers
 * and clears the pool.
 */
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityStandardAssets.Characters.ThirdPerson;

public class Battle_ColosseumKingMediator : Mediatorx, IMediator
{
    private readonly Battle_ColosseumKingView _view;
    private readonly HallProxy _hallProxy;
    private readonly ColosseumKingProxy _proxy;
    private readonly GuildProxy _guildProxy;
    /// <summary>
    /// Set 0.65 s after the first result tip, so a press arriving with the tip cannot skip it at
    /// once.
    /// </summary>
    private bool isNotOpen;
    private bool isNotOpenStar;
    private bool notBack;

    private List<GameObject> enemies = new List<GameObject>();
    private PoolContorller globalPool;

    private bool isGaming;

    /// <summary>
    /// True between presses; a press after a result sets isGo only if the trigger was released
    /// since the last press.
    /// </summary>
    private bool isTriggerUp = true;

    private RockCircle mRocker;

    private ThirdPersonUserControl controller;
    private Transform player;
    private CK_PlayerController pController;

    private float xInput;
    private float yInput;

    private Transform mainCamera;

    private float moveSpeed = 4f;

    /// <summary>
    /// Axis values for the direction buttons; diagonals use 0.7 on both axes, giving a length of
    /// about 0.99.
    /// </summary>
    private const float MONORIGIN = 0f;
    private const float MONUP = 1f;
    private const float MONDOWN = -1f;
    private const float MONLEFT = -1f;
    private const float MONRIGHT = 1f;
    private const float MONMIDDLE = 0.7f;
    private const float MONMINUSMIDDLE = -0.7f;

    /// <summary>
    /// Set by a fresh press once the result delay has passed; the following release then leaves the
    /// scene.
    /// </summary>
    private bool isGo;

    Vector3 directionVector;
    float directionLength;

    int guildStrIndex;

    Transform arCamera;

    Transform buffSpawnPots;

    /// <summary>
    /// Ids of the buff spawn timers from GameStart, cancelled in DestroyObjects.
    /// </summary>
    List<int> buffTimerID = new List<int>();	

	#region Construction

	public Battle_ColosseumKingMediator(string mediatorName, object obj) : base(mediatorName, obj)
	{
		_view = obj as Battle_ColosseumKingView;
		_proxy = Facadex.Instance.RetrieveProxy("COLOSSEUMKING_PROXY") as ColosseumKingProxy;
        _hallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        _guildProxy = Facadex.Instance.RetrieveProxy("GUILD_PROXY") as GuildProxy;
		// Init reads _proxy and _view, so it must follow the assignments above.
		Init();
	}

	#endregion Construction

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = new List<string>();

		list.Add("SHOWTIPS");
		list.Add("TRIGGER_PRESSED");
		list.Add("TRIGGER_PRESSED_UP");
		list.Add("DESTROY_ENEMY");
		list.Add("SHOW_HP");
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

		list.Add("ON_JUMP");
		list.Add("ON_JUMP_UP");

		list.Add("ON_SQUAT");
		list.Add("ON_SQUAT_UP");

		list.Add("PLAYER_DEAD");

		list.Add("SHOOT_ON");

		list.Add("STRIKE");

		list.Add("SHOWENEMYPLANE_HP");

		list.Add("SHOW_BUFF");

		list.Add("PLAYERGTEHURT");

		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		switch (notification.Name)
		{
			// Victory stops play and either advances the level or marks the last level cleared.
			case "SHOWTIPS":
                if ((CommonTips)notification.Body == CommonTips.VICTORY)
				{
                    _view.CrossHair.gameObject.SetActive(false);
					isGaming = false;
					_proxy.IsVictory = true;
					// With LevelNum 5 and NowLevel 4, the level becomes 5; at NowLevel 5, IsTAS is
					// set and the level stays unchanged.
					if (_proxy.NowLevel < _proxy.LevelNum)
					{
						_proxy.NowLevel++;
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
						_proxy.IsTAS = true;
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                            _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
                        }
					}

                    // The highest reached level for this game type is saved only when it rises.
                    if (_proxy.NowLevel > _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType])
                    {
                        _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType] = _proxy.NowLevel;
                        _hallProxy.RecordPlayerPrefs(_hallProxy.gameType);

                        _hallProxy.SavePlayerPrefs("COLOSSEUMKING_LU_LEVEL");
                    }
                }
                else if ((int)((CommonTips)notification.Body) == (int)CommonTips.DEFEAT)
                {
                    _view.CrossHair.gameObject.SetActive(false);
                    isGaming = false;
                    _proxy.IsDefeat = true;
                    // Clears movement input so the player stops on defeat.
                    controller.inputHV = Vector2.zero;
                    if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                    {
                        _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI");
                    }
                    else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                    {
                        _view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI_ENGLISH");
                    }
                }

				_view.ShowTips((CommonTips) notification.Body);

				// isNotOpenStar ensures the 0.65 s delay starts only once, even if SHOWTIPS
				// arrives again.
				if (!isNotOpenStar)
				{
					isNotOpenStar = true;
					GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
				}
				break;
			case "Guild_OK":
				// Counts acknowledged guide strings; after the last one, ShowTips waits 0.8 s and
				// calls GameStart.
				guildStrIndex++;
				if (guildStrIndex < _guildProxy.LevelBoard.guildStr.Length)
				{
					
				}
				else
				{
					GameMgr.Instance.SetGameCoroutine(ShowTips());
				}
				break;
			case "TRIGGER_PRESSED":
                // Once a result is shown, a press only sets isGo; during play it fires, but only
                // while isGaming.
                if (_proxy.IsTAS || _proxy.IsVictory || _proxy.IsDefeat)
				{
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
                        pController.TriggerDown();
				}

				if (isTriggerUp)
				{
					isTriggerUp = false;
				}
				break;
			case "TRIGGER_PRESSED_UP":
				isTriggerUp = true;

                // The release acts on the result: after a victory or a cleared final level it goes
                // to VictoryGameOver, after a defeat it loads the Hall, and otherwise it ends the
                // player's trigger hold.
                if (_proxy.IsTAS || _proxy.IsVictory)
				{
					if (isNotOpen)
					{
						if (isGo)
						{
							VictoryGameOver();
						}
					}
				}
                else if (_proxy.IsDefeat)
                {
                    if (isNotOpen)
                    {
                        if (isGo)
                        {
                            SceneMgr.Instance.ChangeScene("Hall");
                        }
                    }
                }
                else
				{
                    pController.TriggerUp();
				}
				break;
			case "SHOW_HP":
                // The body must be a float; Image.fillAmount uses the 0 to 1 range.
                _view.PlayerHp.fillAmount = (float) notification.Body;
                _view.ShowInsufficient();
				break;
			
			case "SHOWENEMYPLANE_HP":
			   float enemyFill = (float) notification.Body;
			   _view.ShowEnemyHp(enemyFill);
			   break;

			// A direction press sets only its own axis, so holding up and left together combines
			// into a diagonal.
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

			// A diagonal press sets both axes at once.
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

			// Releasing a direction zeroes only its own axis, leaving the other held direction in
			// effect.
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

			// Releasing a diagonal zeroes both axes.
			case "ON_LEFT_UP_UP":
			case "ON_LEFT_UNDER_UP":
			case "ON_RIGHT_UP_UP":
			case "ON_RIGHT_UNDER_UP":
				MoveRocker(MONORIGIN, MONORIGIN);
				break;

			case "ON_JUMP":
				FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("JUMPAUDIO"));
				MoveJump(true);
				break;

			case "ON_JUMP_UP":
				MoveJump(false);
				break;

			case "ON_SQUAT":
				Squat(true);
				break;
			case "ON_SQUAT_UP":
				Squat(false);
				break;
				
            case "PLAYER_DEAD":
                // Clearing isGaming stops LateUpdate from feeding input and stops trigger presses
                // from firing.
                isGaming = false;
                break;
            case "SHOOT_ON":
                _view.Shoot();
                break;
            case "STRIKE":
                bool isStrike = (bool)notification.Body;
                pController.IsStrike = isStrike;
                break;
            case "DESTROY_ENEMY":
                GameObject enemy = (GameObject)notification.Body;
                // VICTORY is raised when the list becomes empty, so every spawned enemy must
                // arrive here exactly once to end the level.
                enemies.Remove(enemy);
                globalPool.Recycle(enemy);
                if(enemies.Count == 0)
                {
                    Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.VICTORY);
                }
                break;
            case "PLAYERGTEHURT":
                _view.ShowInsufficient();
                break;
            case "SHOW_BUFF":
                BaseBuff.BUFFType buffType = (BaseBuff.BUFFType)notification.Body;
                // Converts between the two enum types by their underlying value, so the members
                // must stay in the same order in both.
                _view.ShowBuff((BUFFType)buffType);
                break;
		}
	}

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

	/// <summary>
	/// Started once from SHOWTIPS; it opens result input after 0.65 s.
	/// </summary>
	IEnumerator ShowIsNotOpenStar()
	{
		yield return new WaitForSeconds(0.65f);
		isNotOpen = true;
	}

	private void Init()
	{
		// Kept so OnRemove can re-enable the AR camera that is turned off here.
		arCamera = ARCameraController.Instance.transform;
		ARCameraController.Instance.SetWebCamActive(false);
		ARCameraController.Instance.gameObject.SetActive(false);

		ExternalConnectionScripts.Instance.OpenTestVirtual(false, false);

		mainCamera = Camera.main.transform;
        _proxy.IsVictory = false;
        _proxy.IsTAS = false;
        _proxy.IsDefeat = false;
        _view.LevelText = _proxy.NowLevel;

        mRocker = _view.MRocker.GetComponent<RockCircle>();

        // The on-screen rocker is shown only when the virtual test controls are open.
        if (!ExternalConnectionScripts.Instance.GetIsOpenTestVirtual())
            _view.MRocker.SetActive(false);
        ExternalConnectionScripts.Instance.canTrigger = true;

		FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("COLOSSEUMKING_BG"));

		// Enemy prefabs are registered before GameStart, which requests them by name.
		globalPool = GameMgr.Instance.GetPoolController();
        globalPool.SetPoolParent(Battle_ColosseumKingMgr.Instance.objPool);
		globalPool.Register(Resources.Load<GameObject>("Prefab/Model/ColosseumKing/WK_archer_e"), 0, false);
		globalPool.Register(Resources.Load<GameObject>("Prefab/Model/ColosseumKing/WK_cavalry"), 0, false);
		globalPool.Register(Resources.Load<GameObject>("Prefab/Model/ColosseumKing/WK_heavy_infantry"), 0, false);
		globalPool.Register(Resources.Load<GameObject>("Prefab/Model/ColosseumKing/WK_light_infantry"), 0, false);

		player = GameObject.FindWithTag("Player").transform;
		controller = player.GetComponent<ThirdPersonUserControl>();
        pController = player.GetComponent<CK_PlayerController>();

        var gp = Facadex.Instance.RetrieveProxy("GUILD_PROXY") as GuildProxy;
		gp.NowGame = 8;
        
        // Buff number i appears at child i, so this object needs at least as many children as the
        // level has buffs.
        buffSpawnPots = GameObject.Find("PropSpawnPoints").transform;

        ButtonAddClik();

        GameStart();
    }

    void ButtonAddClik()
    {
        _view.BackBtn.onClick.AddListener(BackHall);
        _view.DialogDefeatOrVictoryBackBtn.onClick.AddListener(() =>
        {
            // Restores normal time before leaving, in case the result dialog paused the game.
            Time.timeScale = 1;

            if (_proxy.IsVictory)
            {
                VictoryGameOver();
            }
            else if(_proxy.IsDefeat)
            {
                SceneMgr.Instance.ChangeScene("Hall");
            }
        });
        _view.CancelBtn.onClick.AddListener(BackCancel);
        _view.ConfirmBtn.onClick.AddListener(BackConfirm);
        EventTriggerListener.Get(_view.Trigger.gameObject).onDown = TriggerDwon;
        EventTriggerListener.Get(_view.Trigger.gameObject).onUp = TriggerUp;
    }

    void BackConfirm()
    {
        isGaming = false;
        SceneMgr.Instance.ChangeScene("Hall");
    }

    void BackCancel()
    {
        _view.Hideback();
		
		// Once a result exists, closing the back dialog does not re-enable the trigger.
		if (_proxy.IsVictory || _proxy.IsDefeat)
        {
            return;
        }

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

	void JumpDown()
	{
		FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("JUMPAUDIO"));
		MoveJump(true);
	}

	void JumpUp()
	{
		MoveJump(false);
	}

	void SquatDown()
	{
		Squat(true);
	}

	void SquatUp()
	{
		Squat(false);
	}

	bool isCanSquat;
	/// <summary>
	/// isCanSquat tracks whether a squat is held; the crouch sound plays only on the change into a
	/// squat, and repeated presses while held do nothing.
	/// </summary>
	void Squat(bool isSquat)
	{
		if (!isCanSquat)
		{
			if (isSquat)
			{
				FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("CROUCHAUDIO"));
				isCanSquat = true;
			}
		}
		else
		{
			if (!isSquat)
			{
				isCanSquat = false;
			}
		}
	}

	IEnumerator ShowTips()
	{
		yield return new WaitForSeconds(0.8f);
		GameStart();
	}

	/// <summary>
	/// Resets the player's stats from the level config, then spawns enemies and schedules buffs.
	/// </summary>
	void GameStart()
	{
		isGaming = true;

		pController.Hp = _proxy.LevelBoard.playerHp;
        pController.AttackValue = _proxy.LevelBoard.attackValue;

        //Instantiate enemy
        EnemySpawn();

        //spawn buff
        var buffList = new List<ColosseumKingProxy.BuffType>();
        buffList.AddRange(_proxy.LevelBoard.buffCreaters);

        for (int i = 0; i < buffList.Count; i++)
        {
            if (!globalPool.IsRegister(buffList[i].buffName))
            {
                string path = "Prefab/Model/ColosseumKing/" + buffList[i].buffName;
                globalPool.Register(Resources.Load<GameObject>(path), 0, false);
            }

            // A copy of i per loop pass, so each timer callback uses its own buff entry and not
            // the final loop value.
            int index = i;
            // Each buff gets one timer that fires after its spawnTime and places it at its spawn
            // point with its interval and lifetime.
            int timerID = Timer.Instance.AddScaleTimer(0, 1, buffList[i].spawnTime, (id) =>
            {
                GameObject buff = globalPool.GetObject(buffList[index].buffName);

                buff.transform.position = buffSpawnPots.GetChild(index).position;

                BaseBuff baffComponent = buff.GetComponent<BaseBuff>();
                baffComponent.SpawnInterval = buffList[index].spawnInterval;
                baffComponent.lifeTime = buffList[index].lifeTime;
                
                // Alive runs after lifeTime is set, so the buff stores this value as its full
                // duration.
                baffComponent.Alive();

            }).Tid;

            buffTimerID.Add(timerID);
        }
    }

	void EnemySpawn()
	{
        //根据每关的关卡配置文件实例化敌人并保存起来
        int totalNum = _proxy.LevelBoard.enemyCreaters.Count;
        for (int i = 0; i < totalNum; i++)
		{
			ColosseumKingProxy.Enemy _enemy = _proxy.LevelBoard.enemyCreaters[i];
			
			GameObject _enemyObj = globalPool.GetObject(_enemy.enemyName);

			// Level stats overwrite whatever a pooled warrior kept from an earlier use.
			Warrior _warrior = _enemyObj.GetComponent<Warrior>();
			_warrior.Hp = _enemy.hp;
			_warrior.Damage = _enemy.attackValue;
			_warrior.Defense = _enemy.defenseValue;
			_warrior.MoveSpeed = _enemy.moveSpeed;
			_warrior.AttackRate = _enemy.fireRate;

			Vector3 enemyRandomPosition = GetEnemyRandomPosition(i, totalNum);
			_enemyObj.transform.position = enemyRandomPosition;

			enemies.Add(_enemyObj);
        }
	}

	void StopAttack()
	{
		foreach (GameObject enemy in enemies)
		{
			Warrior _enemy = enemy.GetComponent<Warrior>();
		}
	}

	/// <summary>
	/// Places enemies evenly 23 degrees apart on a circle of radius 30, centred on 90 degrees. The
	/// half-spread uses integer division. For 4 enemies, -(92/2) gives -46, so the angles are 44,
	/// 67, 90 and 113 degrees; index 0 lands near (21.6, 0, 20.8).
	/// </summary>
	Vector3 GetEnemyRandomPosition(int posIndex, int totalNum)
	{
		float degree = -(23 * totalNum / 2) + (posIndex * 23f) + 90f;
		float _x = 30f * Mathf.Cos(degree * 3.14f / 180f);
		float _z = 30f * Mathf.Sin(degree * 3.14f / 180f);
		return new Vector3(_x, 0, _z);
	}

    private void BackHall()
    {
        // While the battle is undecided, Back opens a confirm dialog and blocks the trigger until
        // Cancel; after a result, it goes straight to the Hall.
        if (!notBack)
        {
            if (_proxy.IsVictory || _proxy.IsDefeat || _proxy.IsTAS)
			{
				SceneMgr.Instance.ChangeScene("Hall");
            }
            else
            {
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
                _view.ShowBack();

                ExternalConnectionScripts.Instance.canTrigger = false;
            }
        }
    }

    /// <summary>
    /// After the final level it returns to the Hall and clears IsTAS; otherwise it reloads the
    /// battle scene, which starts at the already advanced NowLevel.
    /// </summary>
    void VictoryGameOver()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        if (_proxy.IsTAS)
        {
			SceneMgr.Instance.ChangeScene("Hall");
            _proxy.IsTAS = false;
        }
        else
        {
			SceneMgr.Instance.ChangeScene("Battle_ColosseumKing");
        }
    }

    public override void LateUpdate()
    {
        base.LateUpdate();
        // Each frame the camera pitch comes from the gyro, while its yaw and roll are kept.
        mainCamera.eulerAngles = new Vector3(GyroPlayerNewController.Instance.GetRotationY(), mainCamera.eulerAngles.y, mainCamera.eulerAngles.z);
		// Button axes take priority, then the rocker. Either way the vector is clamped to length 1
		// and its length squared, so a diagonal (0.7, 0.7) of length 0.99 becomes about (0.693,
		// 0.693).
		if (mRocker != null && isGaming)
		{
		    if (xInput != 0 || yInput != 0)
		    {
				directionVector = new Vector3(xInput, 0, yInput);

				if (directionVector != Vector3.zero)
				{
					// Get the length of the directon vector and then normalize it
					// Dividing by the length is cheaper than normalizing when we already have the length anyway
					directionLength = directionVector.magnitude;
					directionVector = directionVector / directionLength;

					// Make sure the length is no bigger than 1
					directionLength = Mathf.Min(1, directionLength);

					// Make the input vector more sensitive towards the extremes and less sensitive in the middle
					// This makes it easier to control slow speeds when using analog sticks
					directionLength = directionLength * directionLength;

					// Multiply the normalized direction vector by the modified length
					directionVector = directionVector * directionLength;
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
						// Get the length of the directon vector and then normalize it
						// Dividing by the length is cheaper than normalizing when we already have the length anyway
						directionLength = directionVector.magnitude;
						directionVector = directionVector / directionLength;

						// Make sure the length is no bigger than 1
						directionLength = Mathf.Min(1, directionLength);

						// Make the input vector more sensitive towards the extremes and less sensitive in the middle
						// This makes it easier to control slow speeds when using analog sticks
						directionLength = directionLength * directionLength;

						// Multiply the normalized direction vector by the modified length
						directionVector = directionVector * directionLength;
					}

					controller.inputHV = new Vector2(directionVector.x, directionVector.z);
				}
				else
				{
					// Both axes are zero here, so this sets inputHV to zero and the player stops
					// when nothing is held.
					directionVector = new Vector3(xInput, 0, yInput);

					if (directionVector != Vector3.zero)
					{
						// Get the length of the directon vector and then normalize it
						// Dividing by the length is cheaper than normalizing when we already have the length anyway
						directionLength = directionVector.magnitude;
						directionVector = directionVector / directionLength;

						// Make sure the length is no bigger than 1
						directionLength = Mathf.Min(1, directionLength);

						// Make the input vector more sensitive towards the extremes and less sensitive in the middle
						// This makes it easier to control slow speeds when using analog sticks
						directionLength = directionLength * directionLength;

						// Multiply the normalized direction vector by the modified length
						directionVector = directionVector * directionLength;
					}
					controller.inputHV = new Vector2(directionVector.x, directionVector.z);
				}
		    }
		}
	}

	private void MoveJump(bool isJump)
	{
	}

    public override void OnRemove()
	{
        base.OnRemove();

		// Buff timers are cancelled before the pool is cleared, so no callback can request a
		// cleared pool object.
		DestroyObjects();
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        GameMgr.Instance.StopGameCoroutine(ShowTips());

		// Re-enables the AR camera that Init turned off.
		arCamera.gameObject.SetActive(true);
        GameMgr.Instance.GetPoolController().ClearPool();
		Facadex.Instance.RemoveMediator("COLOSSEUMKING_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.COLOSSEUMKING_VIEW);
    }

    /// <summary>
    /// Only the buff spawn timers are cancelled here; each arrow and buff cancels its own timers.
    /// </summary>
    private void DestroyObjects()
    {
        foreach (int timerID in buffTimerID)
        {
            Timer.Instance.CancelTimer(timerID);
        }
    }
}
