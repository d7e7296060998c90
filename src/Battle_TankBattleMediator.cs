/*
 * Runs one tank battle level as a mediator, wiring the level's board data from the tank battle
 * proxy into the scene, the tank controller and the battle view. The constructor sets the level up
 * and either starts play at once or waits for the guide view to send "Guild_CLOSE". During play,
 * notifications from buttons and the game feed movement, firing, weapon and camera changes, kill
 * counts and health. The per-frame hooks apply movement and refresh the minimap and ammo display.
 * A victory or defeat tip stops the game, and after a short delay a trigger press leaves the
 * level. OnRemove restores the shared cameras and audio it changed.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using System.Collections;
using UnityEngine.SceneManagement;
using HWRWeaponSystem;

/// <summary>
/// Per-axis input from the direction buttons is kept in xInput and yInput by the notification
/// handlers and read in FixUpdate. myTank and enemyTank are the remaining-tank counters that
/// GetScore decrements.
/// </summary>
public class Battle_TankBattleMediator : Mediatorx
{
	private BufferPool mBufferPool;

	private readonly Battle_TankBattleView mView;

	private BufferPoolContorller mScorePool;

	private BufferPoolContorller mCannonPool;

	private BufferPoolContorller mEffectPool;

	private BufferPoolContorller mTankPool;

	private readonly HallProxy mHallProxy;

	private readonly TankBattleProxy mTankBattleProxy;

	private GameObject mTerrain;

	private Vector3 mScoreVec;

	private Vector3 mGoldVec;

	private int myTank;

	private int enemyTank;

	private float bloodNow;

	private Vector3 miniCamera = Vector3.zero;

	/// <summary>
	/// SmoothDamp time for the minimap camera. At 0.001 s the camera lands on its target almost at
	/// once.
	/// </summary>
	public float smoothTime = 0.001f;

	private Vector3 miniPosCamera = new Vector3(0f, 0f, 0f);

	private Transform mTankHead;

	private Vector3 mMiniPositionVec;

	private RockCircle mRocker;

	private Vector3 miniMapTargetEul = Vector3.zero;

	private Vector3 miniMapEul = Vector3.zero;

	private Vector3 miniMapKuangEul = Vector3.zero;

	/// <summary>
	/// Values written into xInput/yInput by the direction notifications. Zero is the released
	/// state.
	/// </summary>
	private const float MONORIGIN = 0f;

	private const float MONUP = 1f;

	private const float MONDOWN = -1f;

	private const float MONLEFT = -1f;

	private const float MONRIGHT = 1f;

	private const float LeftHalf = -0.7f;

	private const float RightHalf = 0.7f;

	private TankController tankCon;

	private GyroPlayerNewController gyroCon;

	private Transform[] mTankPar;

	private Transform mTank;

	private Camera mTankCamera;

	private Spawner m_MyTankSpawner;

	private Spawner m_EnemyTankSpawner;

	private Ticker _tick;

	/// <summary>
	/// Set 0.65 s after a victory or defeat by ShowIsNotOpenStar. Until then TRIGGER_PRESSED does
	/// nothing once the game has ended. isNotOpenStar makes sure that delay is started only once.
	/// </summary>
	private bool isNotOpen;

	private bool isNotOpenStar;

	private Vector2 moveVector = new Vector2(0f, 0f);

	private Vector2 screenPos = new Vector2(0f, 0f);

	private float rotateZ;

	private float speed = 6f;

	private float jumpSpeed = 8f;

	private float roataSpeed = 40f;

	private float gravity = 20f;

	private Vector3 moveDirection = Vector3.zero;

	private Vector3 moveRotation = Vector3.zero;

	private float xInput;

	private float yInput;

	private Ray mRay = new Ray();

	private RaycastHit[] hits;

	private float disTankFloor;

	private float disMax = 0.85f;

	private Vector2 aimVector = new Vector2(0f, 0f);

	private WeaponLauncher weapon;

	/// <summary>
	/// Both proxies are fetched before InitPF, which reads level data from the tank battle proxy
	/// straight away.
	/// </summary>
	public Battle_TankBattleMediator(string mediatorName, object obj) : base(mediatorName, obj)
	{
		this.mView = (obj as Battle_TankBattleView);
		this.mTankBattleProxy = Facadex.Instance.RetrieveProxy("TANKBATTLE_PROXY") as TankBattleProxy;
		this.mHallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
		this.InitPF();
	}
	/// <summary>
	/// Clears the result flags so a reloaded level starts in play. Its counters, health and spawner
	/// limits all come from the current LevelBoard. It also looks up the scene objects every later
	/// method uses.
	/// </summary>
	void InitPF()
	{
		this.mTankBattleProxy.IsVictory = false;
		this.mTankBattleProxy.IsTAS = false;
		this.mTankBattleProxy.IsDefeat = false;
		mRocker = mView.Rocker.GetComponent<RockCircle>();
		// The on-screen rocker is shown only when the virtual test input is open.
		if (!ExternalConnectionScripts.Instance.GetIsOpenTestVirtual())
		{
			mView.Rocker.SetActive(false);
		}
		else
		{
			mView.Rocker.SetActive(true);
		}

		ARCameraController.Instance.SetWebCamActive(false);
		ARCameraController.Instance.gameObject.SetActive(false);
		ExternalConnectionScripts.Instance.SetVirtualBtnPos(false);
		// Background music is turned almost silent for the battle. OnRemove sets it back to 1.
		FxAudioSystem.Instance.BgAudiovolume = 0.0001f;
		this.mView.FirePointImage.SetActive(this.mTankBattleProxy.LevelBoard.isShowPoint);
		this.mView.LevelText = this.mTankBattleProxy.NowLevel;
		myTank = this.mTankBattleProxy.LevelBoard.tankMaxNum;
		enemyTank = this.mTankBattleProxy.LevelBoard.tankMaxNum;
		this.mView.OurNumText.text = "Partner: " + myTank;
		this.mView.EnemyNumText.text = "Enemy: " + enemyTank;
		this.bloodNow = this.mTankBattleProxy.LevelBoard.tankBlood;
		this.mTankBattleProxy.TankBlood = this.mTankBattleProxy.LevelBoard.tankBlood;
		// mScoreVec and mGoldVec keep the starting local positions so pooled texts can be put back
		// there when recycled.
		this.mBufferPool = new BufferPool(this.mView.GetScore.gameObject, this.mView.GetScore.transform.parent, 3);
		this.mScorePool = new BufferPoolContorller(this.mView.GetGold.transform.parent);
		this.mScorePool.Register(this.mView.GetGold.gameObject, 0, false);
		this.mScoreVec = this.mView.GetScore.transform.localPosition;
		this.mGoldVec = this.mView.GetGold.transform.localPosition;
		this.RegisterModel();
		mTerrain = SceneMgr.Instance.SceneNow;
		mTankCamera = mTerrain.transform.Find("LawnScene/Tank/TankCamera").GetComponent<Camera>();
		mTank = mTerrain.transform.Find("LawnScene/Tank/ShermanTank");
		string tempStr = string.Empty;
		string tempStrParent = "LawnScene/Tank/TankBirth/";
		// Birth points are looked up by child name "0", "1", … under TankBirth. With three
		// children, indices 0–2 are filled, and tankBirthPlace must be one of them.
		mTankPar = new Transform[mTerrain.transform.Find("LawnScene/Tank/TankBirth").transform.childCount];
		for (int i = 0; i < mTankPar.Length; i++)
		{
			tempStr = tempStrParent + i;
			mTankPar[i] = mTerrain.transform.Find(tempStr);
		}

		m_MyTankSpawner = mTerrain.transform.Find("SpawnerMy").GetComponent<Spawner>();
		m_EnemyTankSpawner = mTerrain.transform.Find("SpawnerEnemy").GetComponent<Spawner>();
		// Both spawners share tankHasNum. The player's spawner gets a MaxSpwawn one lower than the
		// enemy's. For example, tankMaxNum 5 gives 4 and 5.
		m_MyTankSpawner.MaxSpwawnNow = this.mTankBattleProxy.LevelBoard.tankHasNum;
		m_MyTankSpawner.MaxSpwawn =this.mTankBattleProxy.LevelBoard.tankMaxNum -1;
		m_EnemyTankSpawner.MaxSpwawnNow = this.mTankBattleProxy.LevelBoard.tankHasNum;
		m_EnemyTankSpawner.MaxSpwawn =this.mTankBattleProxy.LevelBoard.tankMaxNum;
		mTank.transform.position = mTankPar[mTankBattleProxy.LevelBoard.tankBirthPlace].position;
		mTank.transform.rotation = mTankPar[mTankBattleProxy.LevelBoard.tankBirthPlace].rotation;
		mTank.gameObject.SetActive(true);
		mTankHead = mTank.transform.Find("Head");
		gyroCon = mTankHead.GetComponent<GyroPlayerNewController>();
		gyroCon.SetPitch(-0.5f,0.5f);
		gyroCon.SetRotationPitch(mTankBattleProxy.LevelBoard.tankGunMin,mTankBattleProxy.LevelBoard.tankGunMax);
		mTankHead.localRotation = gyroCon.GetQuaternionFromHeadingPitchRollStart(gyroCon.GetHeadingStart(),
			gyroCon.GetPitchStart(), 0f);
		mTankHead.localRotation = gyroCon.GetQuaternionFromHeadingPitchRollStart(gyroCon.GetHeadingStart(),
			gyroCon.GetPitchStart(), 0f);
		tankCon = mTerrain.transform.Find("LawnScene/Tank/TankCamera").GetComponent<TankController>();
		tankCon.TargetTank.HP = (int)mTankBattleProxy.LevelBoard.tankBlood;
		// The minimap camera's starting position is saved so OnRemove can put it back.
		mMiniPositionVec = UIManager.Instance.MiniMapCamera.transform.position;
		UIManager.Instance.MiniMapCamera.transform.position = new Vector3(mTank.position.x,
			UIManager.Instance.MiniMapCamera.transform.position.y, mTank.position.z);
		miniMapEul = mView.MiniMap.localEulerAngles;
		miniMapKuangEul = this.mView.MiniMapKuang.localEulerAngles;
		// With the guide enabled, GuildClose runs later, when the guide sends "Guild_CLOSE".
		// Otherwise it runs here.
		if (mTankBattleProxy.LevelBoard.isShowGuild)
		{
			var m_GuildProxy = Facadex.Instance.RetrieveProxy("GUILD_PROXY") as GuildProxy;
			m_GuildProxy.NowGame = mTankBattleProxy.LevelBoard.isShowGuildPosition;
			UIManager.Instance.ShowUI(UIViewID.GUILD_VIEW, null);
		}
		else
		{
			GuildClose();
		}
	}

	/// <summary>
	/// Re-enables virtual input, hooks up the buttons, and starts the opening delay. It must run
	/// only once per mediator, because every call adds another set of click listeners.
	/// </summary>
	void GuildClose()
	{
		ExternalConnectionScripts.Instance.OpenTestVirtual(false, true);
		ButtonAddClik();
		StartGame();
	}

	#region 接受通知

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = new List<string>();
		list.Add("SHOWTIPS");
		list.Add("TRIGGER_PRESSED");
		list.Add("Guild_CLOSE");
		list.Add("ON_UP");
		list.Add("ON_DOWN");
		list.Add("ON_LEFT");
		list.Add("ON_RIGHT");
		list.Add("TRIGGER_PRESSED_UP");
		list.Add("ON_UP_UP");
		list.Add("ON_DOWN_UP");
		list.Add("ON_LEFT_UP");
		list.Add("ON_RIGHT_UP");
		list.Add("SHOOT_ON");
		list.Add("ATTACK_TANK");
		list.Add("SHOOT_ON_FLOOR");
		list.Add("SHOP_TRIGGER");
		list.Add("GOLD_EFFECT");
		list.Add("ON_LEFT_UP_DOWN");
		list.Add("ON_LEFT_UP_UP");
		list.Add("ON_LEFT_UNDER_DOWN");
		list.Add("ON_LEFT_UNDER_UP");
		list.Add("ON_RIGHT_UP_DOWN");
		list.Add("ON_RIGHT_UP_UP");
		list.Add("ON_RIGHT_UNDER_DOWN");
		list.Add("ON_RIGHT_UNDER_UP");
		list.Add("CHANGE_WEAPON");
		list.Add("ON_CHANGE_VIEW");
		list.Add("TANKBATTLE_GETSCORE");
		list.Add("TANKBATTLE_PLUSBLOOD");
		list.Add("TANKBATTLE_BLOODFLY");
		list.Add("TANKBATTLE_BACKOK");
		return list;
	}

	#endregion

	#region 监听回调

	/*
	监听回调
	*/
	public override void HandleNotification(INotification notification)
	{
		// Each direction key has a press and a release notification. A release clears only its own
		// axis, so holding up and releasing left keeps the Y input.
		string text = notification.Name;
		switch (text)
		{
			case "SHOWTIPS":
				// Victory stops both controllers, both spawners and the crosshair. It then moves
				// to the next level, or marks the last level as cleared. For example, with 3
				// boards and NowLevel 3, IsTAS is set and the level stays.
				if ((BOTips) notification.Body == BOTips.VICTORY)
				{
					if (tankCon != null)
					{
						tankCon.SetGameIsOver(true);
					}
					if (mTankCamera.GetComponent<TankCamera>() != null)
					{
						mTankCamera.GetComponent<TankCamera>().SetGameIsOver(true);
					}

					ShowCrosshair(false);
					m_MyTankSpawner.GameOver();
					m_EnemyTankSpawner.GameOver();
					Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
					this.mTankBattleProxy.IsVictory = true;
					bool flag = this.mTankBattleProxy.NowLevel < this.mTankBattleProxy.ListLevelBoard.Count;
					if (flag)
					{
						this.mTankBattleProxy.NowLevel++;
					}
					else
					{
						this.mTankBattleProxy.IsTAS = true;
					}

					// The highest allowed level for the current game type is raised only upward,
					// and the saved prefs are written at the same time.
					bool flag2 = this.mTankBattleProxy.NowLevel > this.mHallProxy.GameMaxAllowableLevel[this.mHallProxy.gameType];
					if (flag2)
					{
						this.mHallProxy.GameMaxAllowableLevel[this.mHallProxy.gameType] =
							this.mTankBattleProxy.NowLevel;
						this.mHallProxy.RecordPlayerPrefs(this.mHallProxy.gameType);
						this.mHallProxy.SavePlayerPrefs("TANKBATTLE_LU_LEVEL");
					}



					if (!isNotOpenStar)
					{
						isNotOpenStar = true;
						GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
					}
					FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_VICTORY"));
				}
				else if ((int) ((BOTips) notification.Body) == 0)
				{
					if (tankCon != null)
					{
						tankCon.SetGameIsOver(true);
					}
					if (mTankCamera.GetComponent<TankCamera>() != null)
					{
						mTankCamera.GetComponent<TankCamera>().SetGameIsOver(true);
					}

					ShowCrosshair(false);
					m_MyTankSpawner.GameOver();
					m_EnemyTankSpawner.GameOver();
					Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
					this.mTankBattleProxy.IsDefeat = true;
					FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_DEFEATED"));
					if (!isNotOpenStar)
					{
						isNotOpenStar = true;
						GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
					}
				}

				this.mView.ShowTips((BOTips) notification.Body);
				break;
			case "TRIGGER_PRESSED":
			    // After the game ends, the trigger either continues (victory or all levels
			    // cleared) or returns to the hall (defeat). Either way it works only once
			    // isNotOpen is set. While the game is still running, the trigger fires the current
			    // weapon.
			    if (this.mTankBattleProxy.IsTAS || this.mTankBattleProxy.IsVictory)
			    {
			        if (this.isNotOpen)
			        {
			            this.VictoryGameOver();
			        }
			    }
			    else if (this.mTankBattleProxy.IsDefeat)
			    {
			        if (this.isNotOpen)
			        {
			            SceneMgr.Instance.ChangeScene("Hall");
			        }
			    }
			    else
			    {
                        this.OnFire();

			    }
				break;
			case "Guild_CLOSE":
				GuildClose();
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
			case "TRIGGER_PRESSED_UP":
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
			// Diagonal presses set both axes to ±0.7. Each diagonal release clears both axes.
			case "ON_LEFT_UP_DOWN":
				MoveLeftRightUpDown(-0.7f, 0.7f);
				break;
			case "ON_LEFT_UP_UP":
				MoveLeftRightUpDown(0f, 0f);
				break;
			case "ON_LEFT_UNDER_DOWN":
				MoveLeftRightUpDown(-0.7f, -0.7f);
				break;
			case "ON_LEFT_UNDER_UP":
				MoveLeftRightUpDown(0f, 0f);
				break;
			case "ON_RIGHT_UP_DOWN":
				MoveLeftRightUpDown(0.7f, 0.7f);
				break;
			case "ON_RIGHT_UP_UP":
				MoveLeftRightUpDown(0f, 0f);
				break;
			case "ON_RIGHT_UNDER_DOWN":
				MoveLeftRightUpDown(0.7f, -0.7f);
				break;
			case "ON_RIGHT_UNDER_UP":
				MoveLeftRightUpDown(0f, 0f);
				break;
			case "CHANGE_WEAPON":
				ChangeWeapon();
				break;
			case "ON_CHANGE_VIEW":
				ChangeView();
				break;
			case "TANKBATTLE_GETSCORE":
				GetScore((int) notification.Body);
				break;
			case "TANKBATTLE_PLUSBLOOD":
				PlusBlood((float) notification.Body);
				break;
			case "TANKBATTLE_BLOODFLY":
				FlyBlood((GameObject) notification.Body);
				break;
			case "TANKBATTLE_BACKOK":
				ShowCrosshair(true);
				break;
		}
	}

	#endregion

	/// <summary>
	/// Started on the coroutine runner, so the result screen ignores trigger presses for the first
	/// 0.65 s.
	/// </summary>
	IEnumerator ShowIsNotOpenStar()
	{
		yield return new WaitForSeconds(0.65f);
		this.isNotOpen = true;
	}

	void ButtonAddClik()
	{
		this.mView.BackBtn.onClick.AddListener(new UnityAction(this.BackHall));
		this.mView.ConfirmBtn.onClick.AddListener(new UnityAction(this.BackConfirm));
		this.mView.CancelBtn.onClick.AddListener(new UnityAction(this.BackCancel));
		this.mView.DefBtn.onClick.AddListener(delegate
		{
			SceneMgr.Instance.ChangeScene("Hall");
		});
		this.mView.VicBtn.onClick.AddListener(new UnityAction(this.VictoryGameOver));
	}


	void BackConfirm()
	{
		SceneMgr.Instance.ChangeScene("Hall");
	}

	/// <summary>
	/// Closes the back panel. Trigger input is turned back on only if the game is still running.
	/// The crosshair comes back separately through TANKBATTLE_BACKOK.
	/// </summary>
	void BackCancel()
	{
		mView.Hideback();
		if (mTankBattleProxy.IsVictory || mTankBattleProxy.IsDefeat)
		{
			return;
		}
		ExternalConnectionScripts.Instance.canTrigger = true;
	}

	void ShowCrosshair(bool isShow)
	{
		// Only the weapon selected at the time of the call has its crosshair flag changed.
		tankCon.TargetTank.weapon.WeaponLists[tankCon.TargetTank.weapon.CurrentWeapon].ShowCrosshair = isShow;
	}

	void RegisterModel()
	{
	}

	/// <summary>
	/// When the game has already ended, the back button goes straight to the hall. Otherwise it
	/// opens the confirm panel and blocks trigger input until Confirm or Cancel.
	/// </summary>
	private void BackHall()
	{
		if (this.mTankBattleProxy.IsVictory || this.mTankBattleProxy.IsDefeat || this.mTankBattleProxy.IsTAS)
		{
			SceneMgr.Instance.ChangeScene("Hall");
			return;
		}
		FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
		ShowCrosshair(false);
		this.mView.ShowBack();
		ExternalConnectionScripts.Instance.canTrigger = false;
	}

	/// <summary>
	/// NowLevel was already advanced in the victory handler. Reloading "Battle_TankBattle"
	/// therefore starts the next level, except after the last level, which goes to the hall and
	/// clears IsTAS.
	/// </summary>
	private void VictoryGameOver()
	{
		FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
		bool isTAS = this.mTankBattleProxy.IsTAS;
		if (isTAS)
		{
			SceneMgr.Instance.ChangeScene("Hall");
			this.mTankBattleProxy.IsTAS = false;
		}
		else
		{
			SceneMgr.Instance.ChangeScene("Battle_TankBattle");
		}
	}

	private void StartGame()
	{
		GameMgr.Instance.SetGameCoroutine(this.StartCreateDart());
	}

	private IEnumerator StartCreateDart()
	{
		yield return new WaitForSeconds(2f);

	}

	public override void LateUpdate()
	{
		base.LateUpdate();
		if (this.mTank == null)
		{
			return;
		}

        // The minimap camera follows the tank's X/Z and sits mMiniPositionVecY above its saved
        // height. For example, a saved Y of 100 gives 150.
        miniPosCamera.x = mTank.position.x ;
        miniPosCamera.y = this.mMiniPositionVec.y + this.mMiniPositionVecY;
		miniPosCamera.z = this.mTank.position.z;
		UIManager.Instance.MiniMapCamera.transform.position = Vector3.SmoothDamp(
			UIManager.Instance.MiniMapCamera.transform.position, miniPosCamera, ref miniCamera, smoothTime);
		// The frame's Z rotation becomes the tank camera's yaw, with X/Y negated from the saved
		// values. For example, a yaw of 30° gives Z = 30.
		rotateZ = mTankCamera.transform.localEulerAngles.y;
		miniMapTargetEul = new Vector3(miniMapKuangEul.x, miniMapKuangEul.y, -rotateZ);
		mView.MiniMapKuang.transform.localEulerAngles = -miniMapTargetEul;
		// The gyro's rotation readings are passed on as the turret aim every frame.
		this.aimVector.x = this.gyroCon.GetRotationX();
		this.aimVector.y = this.gyroCon.GetRotationY();
		this.tankCon.TargetTank.AimGroy(this.aimVector);
		if (tankCon != null && tankCon.TargetTank != null && tankCon.TargetTank.weapon != null)
		{
			weapon = tankCon.TargetTank.weapon.GetCurrentWeapon();
			if (weapon)
			{
				// While reloading, the display shows the share still left, floored. A
				// ReloadingProcess of 0.42 shows "58%". Otherwise it shows the ammo count.
				if (weapon.Reloading)
				{
					this.mView.BulletStr.text = Mathf.Floor((1.0f - weapon.ReloadingProcess) * 100.0f) + "%";
				}
				else
				{
					this.mView.BulletStr.text = weapon.Ammo.ToString();
				}
			}
		}
	}
	
	/// <summary>
	/// Button input wins over the rocker. If either axis is non-zero, that vector is used and
	/// nothing else runs this step.
	/// </summary>
	public override void FixUpdate()
	{
		base.FixUpdate();
		if (mRocker != null && tankCon != null && tankCon.TargetTank != null)
        {
			if (xInput != 0 || yInput != 0)
			{
				moveVector.x = xInput;
				moveVector.y = yInput;
				tankCon.TargetTank.Move(moveVector);
				return;
				
			}

			// Past the early return, xInput and yInput are both 0. So the rocker drives the tank
			// when either of its axes reaches 0.001, and the else branch sends a zero vector.
			if (Mathf.Abs(mRocker.GetOutput().x) >= 0.001 || Mathf.Abs(mRocker.GetOutput().y) >= 0.001 && xInput == 0 && yInput == 0)
			{
				moveVector.x = mRocker.GetOutput().x;
			    moveVector.y = mRocker.GetOutput().y;
				 tankCon.TargetTank.Move(moveVector);

			}
			else
			{
				moveVector.x = xInput;
				moveVector.y = yInput;
				 tankCon.TargetTank.Move(moveVector);
			}
		}
	}

	private void ChangeWeapon()
	{
		this.tankCon.TargetTank.SwitchWeapon();
		ShowWeapon();
	}

	private void ChangeView()
	{
		Debug.Log("ChangerView");
		tankCon.GetTankCamera().SwitchCameras();
	}

	/// <summary>
	/// Weapon index 0 shows the large bullet icon and index 1 the small one. Any other index leaves
	/// both icons as they are.
	/// </summary>
	void ShowWeapon()
	{
		if (tankCon.TargetTank.weapon.CurrentWeapon == 0)
		{
			mView.BulletMin.SetActive(false);
			mView.BulletMax.SetActive(true);
		}
		else if (tankCon.TargetTank.weapon.CurrentWeapon == 1)
		{
			mView.BulletMin.SetActive(true);
			mView.BulletMax.SetActive(false);
		}
	}
	private void OnFire()
	{
		tankCon.TargetTank.FireWeapon();
	}

	/// <summary>
	/// A score of 0 means a partner tank was lost and 1 an enemy tank. Other values only re-check
	/// for a win. With tankMaxNum 5, the fifth enemy loss reaches 0 and sends a victory tip once,
	/// because IsVictory blocks repeats.
	/// </summary>
	void GetScore(int score)
	{
		if (score == 0)
		{
			myTank--;
			this.mView.OurNumText.text = "Partner: " + myTank;
			this.mView.EnemyNumText.text = "Enemy: " + enemyTank;
		}
		else if (score == 1)
		{
			enemyTank--;
			this.mView.OurNumText.text = "Partner: " + myTank;
			this.mView.EnemyNumText.text = "Enemy: " + enemyTank;
		}

		if (enemyTank <= 0 && !this.mTankBattleProxy.IsVictory)
		{
			Facadex.Instance.SendNotification("SHOWTIPS", BOTips.VICTORY);
		}
	}

	/// <summary>
	/// The body is the new health value, not an amount to add. Values below 0 are clamped to 0. The
	/// fill is health over the level's max, so 25 of 100 gives 0.25. Reaching 0 sends the defeat
	/// tip.
	/// </summary>
	void PlusBlood(float blood)
	{
		this.bloodNow = blood <= 0 ? 0 : blood;
		this.mView.Blood.fillAmount = this.bloodNow / mTankBattleProxy.LevelBoard.tankBlood;
		if (this.bloodNow <= 0.0f)
		{
			Facadex.Instance.SendNotification("SHOWTIPS", BOTips.DEFRATED);
		}
	}

	void FlyBlood(GameObject obj)
	{
		// The hit object's world position is converted to a screen point with the tank camera and
		// stored in screenPos.
		screenPos = (Vector2) mTankCamera.WorldToScreenPoint(obj.transform.position);
		if (this.tankCon.TargetTank.weapon.CurrentWeapon == 0)
		{

		}
		else if (this.tankCon.TargetTank.weapon.CurrentWeapon == 1)
		{
		}
	}

	/// <summary>
	/// Takes a pooled text, floats it 180 units up over 1.3 s, then hands it back to the pool
	/// through Recycle.
	/// </summary>
	private void ShowScore(float score, Vector2 pos)
	{
		GameObject textObj = this.mBufferPool.GetObject();
		textObj.transform.position = pos;
		textObj.GetComponent<Text>().text = score.ToString();
		textObj.transform.DOLocalMoveY(textObj.transform.localPosition.y + 180f, 1.3f, false).OnComplete(delegate
		{
			this.Recycle(textObj);
		});
	}

	private void Recycle(GameObject go)
	{
		// The text's local position is reset before pooling so the next use starts from the
		// original spot.
		go.transform.transform.localPosition = this.mScoreVec;
		mBufferPool.Recycle(go);
	}

	

	void MoveRocker(float x, float y)
	{
		xInput = x;
		yInput = y;
	}

	private void MoveUpXRocker(float x)
	{
		xInput = x;
	}

	private void MoveUpYRocker(float y)
	{
		yInput = y;
	}

	private void MoveLeftRightUpDown(float x, float y)
	{
		xInput = x;
		yInput = y;
	}

	/// <summary>
	/// Height offset added to the saved minimap camera Y in LateUpdate.
	/// </summary>
	public float mMiniPositionVecY = 50f;

	public override void Update()
	{
		base.Update();
	}

	private void DestroyAll()
	{
	}

	/// <summary>
	/// Clears the static weapon pool and game-manager references and the proxy's health. It puts
	/// the AR camera, the minimap camera position and the background volume back to their
	/// pre-battle values. Then it removes this mediator and destroys the battle view.
	/// </summary>
	public override void OnRemove()
	{
		DestroyAll();
		WeaponSystem.Pool = null;
		TankGame.TankGameManager = null;
		mTankBattleProxy.TankBlood = 0;
		ExternalConnectionScripts.Instance.SetVirtualBtnPos(true);
		GameMgr.Instance.StopGameCoroutine(StartCreateDart());
		GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
		(ARCameraController.Instance.transform).position = Vector3.zero;
		ARCameraController.Instance.SetWebCamActive(false);
		UIManager.Instance.MiniMapCamera.transform.position = mMiniPositionVec;
		UIManager.Instance.ARCamera.transform
			.transform.GetComponent<ARCameraController>().enabled = true;
		UIManager.Instance.ARCamera.gameObject.SetActive(true);
		FxAudioSystem.Instance.BgAudiovolume = 1f;
		base.OnRemove();
		Facadex.Instance.RemoveMediator("TANKBATTLE_MEDIATOR");
		UIManager.Instance.DestroyUI(UIViewID.TANKBATTLE_VIEW);
	}
}
