/*
 * Runs one golf level in an AR scene. The constructor reads the level settings from the proxy,
 * places the level's prefab in its slot, and then either shows the guide view or starts play at
 * once. Each frame, while no result flag is set, Update swings the power slider and aims the ball
 * along the AR camera. A TRIGGER_PRESSED notification fires the ball through OnFire and
 * AddBallForce. The GOLFBALLDISAPPEAR, GOLFBALLFLYBOTTON and GOLFPLAYGETSCORE notifications then
 * reset for the next shot, report defeat or report victory. The mIsPlay, mIsOnPlay, mIsOnPlayFly
 * and mIsOnPlayFlyBotton flags hold the shot state, and the proxy's IsVictory, IsDefeat and IsTAS
 * flags stop play once any of them is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PureMVC.Interfaces;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public class Battle_GolfPlayMediator : Mediatorx 
{
	private readonly Battle_GolfPlayView mView;
	private readonly HallProxy mHallProxy;
	private readonly GolfPlayProxy mGolfPlayProxy;

	private GameObject mTerrain;
	private GameObject mGolfBar;
	private GameObject mGolfBall;
	private Transform mGolfBallArrow;
	private Transform mGolfBallPar;
	private Transform mGolfBallBotton;
	private Transform mGolfFlag;
	private Transform mGolfVavity;
	private Transform mGolfBottonBox;

	/// <summary>
	/// Height added above the GolfBotton point when CreateBall places the ball.
	/// </summary>
	private float mGolfBotton = 0.6819f;
	private int mGolfScore;

	/// <summary>
	/// Balls left in this level; starts at LevelBoard.ballNum and drops by one per shot, so ballNum
	/// minus this is the shot count shown on the result tips.
	/// </summary>
	private int mGolfBallNumNow;

	/// <summary>
	/// Seconds elapsed in the current slider sweep, moving between 0 and LevelBoard.speedTime;
	/// mIsUp gives the direction.
	/// </summary>
	private float mPowerSlider;

	/// <summary>
	/// Width of the speed range (maxSpeed - minSpeed) that the sweep fraction is scaled by.
	/// </summary>
	private float mPowerSliderValue;

	private bool mIsUp = true;

	/// <summary>
	/// Aiming is mIsPlay true with the other two false; OnFire moves to mIsOnPlay, AddBallForce to
	/// mIsOnPlayFly, and the shot-end handlers return to aiming.
	/// </summary>
	private bool mIsPlay;
	private bool mIsOnPlay;
	private bool mIsOnPlayFly;
	/// <summary>
	/// True from launch until the shot is resolved by a disappear or fly-away notification; each
	/// handler clears it, so only the first one per shot acts.
	/// </summary>
	private bool mIsOnPlayFlyBotton;

	private Transform mSceneBow;

	private Vector3 pos = new Vector3(0, 0, 0);
	/// <summary>
	/// Launch position of the current shot; the ball is put back here when it flies away.
	/// </summary>
	private Vector3 ballPos = new Vector3(0, 0, 0);

	private static UnityAction btm;

	/// <summary>
	/// One slot per level, indexed by NowLevel - 1; filled from ScenePre/Scene1..Scene12 in InitPF.
	/// </summary>
	private GameObject[] mSceneParent = new GameObject[12];

	private string[] mSceneId = new string[12]{"SCENE1", "SCENE2", "SCENE3", "SCENE4", "SCENE5", "SCENE6", "SCENE7", "SCENE8", "SCENE9", "SCENE10", "SCENE11", "SCENE12"};

	public Battle_GolfPlayMediator(string mediatorName, object viewComponent)
		: base(mediatorName, viewComponent)
	{
		mView = viewComponent as Battle_GolfPlayView;
		mGolfPlayProxy = Facadex.Instance.RetrieveProxy("GOLFPLAY_PROXY") as GolfPlayProxy;
		mHallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;

		// Runs in the constructor, so the view, proxies and SceneMgr.SceneNow must already be set
		// up when the mediator is created.
		InitPF();
	}

	private void InitPF()
	{
		// Clears the result flags left over from a previous level, because the proxy outlives the
		// scene.
		mGolfPlayProxy.IsVictory = false;
		mGolfPlayProxy.IsTAS = false;
		mGolfPlayProxy.IsDefeat = false;
		
		ARCameraController.Instance.SetWebCamActive(true);

		FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("GOLFPLAY_BG"), true);
		mView.FirePointImage.SetActive(mGolfPlayProxy.LevelBoard.isShowPoint);
		mView.LevelText  = mGolfPlayProxy.NowLevel;
		mView.PowerSlider.minValue = mGolfPlayProxy.LevelBoard.minSpeed;
		mView.PowerSlider.maxValue = mGolfPlayProxy.LevelBoard.maxSpeed;
		mView.PowerSlider.value = mGolfPlayProxy.LevelBoard.minSpeed;

        mGolfBallNumNow = mGolfPlayProxy.LevelBoard.ballNum;
        mView.Text_WeaponNum.text = mGolfBallNumNow.ToString();

        // Example: minSpeed 2 and maxSpeed 10 give a range of 8, which UpdatePowerSlider scales by
        // the sweep fraction.
        mPowerSliderValue = mGolfPlayProxy.LevelBoard.maxSpeed - mGolfPlayProxy.LevelBoard.minSpeed;

		RegisterModel();

		mTerrain = SceneMgr.Instance.SceneNow;
		// Turns the level by the camera's yaw so the course lines up with the direction the player
		// is facing.
		mTerrain.transform.Rotate(0.0f, ARCameraController.Instance.transform.eulerAngles.y, 0.0f);
		
		mGolfBall = mTerrain.transform.Find("GolfPlay/GolfBall").gameObject;
		mGolfBallArrow = mGolfBall.transform.Find("Arrow");
		mGolfBallArrow.gameObject.SetActive(true);

		mGolfBallPar = mTerrain.transform.Find("GolfPlay/Golf");

		mGolfFlag = mTerrain.transform.Find("GolfPlay/Flag");

		string Parent = "GolfPlay/ScenePre/Scene";
		string ParentS = string.Empty;

		// Builds the names Scene1 to Scene12; each child must exist, or .gameObject on the null
		// Find result throws.
		for(int i = 0; i < mSceneParent.Length; i++)
		{
			ParentS = Parent + (i+1);
			mSceneParent[i] = mTerrain.transform.Find(ParentS).gameObject;
		}

		// NowLevel is 1-based: level 3 pops SCENE3 and puts it under the Scene3 slot, so NowLevel
		// must be between 1 and 12.
		mSceneBow= ResourceManager.Instance.PopObjSync(mSceneId[mGolfPlayProxy.NowLevel-1]).transform;
		mSceneBow.SetParent(mSceneParent[mGolfPlayProxy.NowLevel-1].transform, false);

		mGolfBallBotton = mSceneBow.Find("GolfBotton");
		
		// Moves the flag into the loaded level's Cavity/FlagPar, keeping its local pose.
		mGolfFlag.SetParent(mSceneBow.Find("Cavity/FlagPar"), false);

		mGolfVavity = mSceneBow.Find("Cavity");

		mGolfBottonBox = mSceneBow.Find("BottonBox");



		// With the guide shown, play waits for the Guild_CLOSE notification, which calls
		// GuildClose; without it, play starts now.
		if(mGolfPlayProxy.LevelBoard.isShowGuild)
		{
			var mGuildProxy  =  Facadex.Instance.RetrieveProxy("GUILD_PROXY") as GuildProxy;
			mGuildProxy.NowGame = mGolfPlayProxy.LevelBoard.isShowGuildPosition;
			UIManager.Instance.ShowUI(UIViewID.GUILD_VIEW);
		}
		else
		{
			GuildClose();
		}
	}


	/// <summary>
	/// Turns on the trigger input, wires the UI buttons and spawns the ball; reached either
	/// straight from InitPF or from Guild_CLOSE.
	/// </summary>
	private void GuildClose()
	{
		ExternalConnectionScripts.Instance.OpenTestVirtual(false, true);

		ButtonAddClik();

		StartGame();
	}


	/// <summary>
	/// 监听
	/// </summary>
	public override IList<string> ListNotificationInterests()
	{
		IList<string> notificationList = new List<string>();

		
		notificationList.Add("SHOWTIPS");
		notificationList.Add("TRIGGER_PRESSED");

		notificationList.Add("Guild_CLOSE");
		notificationList.Add("GOLFPLAYGETSCORE");
		notificationList.Add("GOLFBALLDISAPPEAR");
		notificationList.Add("GOLFBALLFLYBOTTON");

		return notificationList;
	}


	/// <summary>
	/// 消息
	/// </summary>
	public override void HandleNotification(INotification notification)
	{
		switch (notification.Name)
		{
			
			case "SHOWTIPS":
				// Victory: records the shot count, moves on to the next level (or marks all levels
				// cleared with IsTAS on the last one), saves the unlocked level and plays the
				// sound.
				if((BOTips)notification.Body == BOTips.VICTORY)
				{
					Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
					mGolfPlayProxy.IsVictory = true;

					// Example: ballNum 5 with 2 balls left shows 3 shots used.
					mView.TipsVictoryNowkillEnemyNumValue = mGolfPlayProxy.LevelBoard.ballNum - mGolfBallNumNow;

					if(mGolfPlayProxy.NowLevel < mGolfPlayProxy.ListLevelBoard.Count)
					{
						mGolfPlayProxy.NowLevel ++;
						if(GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
						{
							mView.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG");
						}
						else if(GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
						{
							mView.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG_ENGLISH");
						}
					}
					else
					{
						mGolfPlayProxy.IsTAS = true;
						if(GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
						{
							mView.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
						}
						else if(GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
						{
							mView.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
						}
					}

					

					// NowLevel has already been incremented, so beating level 3 makes level 4
					// allowable and saves it.
					if(mGolfPlayProxy.NowLevel > mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType])
					{
						mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType] = mGolfPlayProxy.NowLevel;
						mHallProxy.RecordPlayerPrefs(mHallProxy.gameType);
						
						mHallProxy.SavePlayerPrefs("GOLFPLAY_LU_LEVEL");
					}

					// Starts the 0.65 s delay only once per result; until it ends, isNotOpen stays
					// false and trigger presses do not dismiss the result.
					if(!isNotOpenStar)
					{
						isNotOpenStar = true;
						GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
					}

					FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_VICTORY"));
				}
				else if((BOTips)notification.Body == BOTips.DEFRATED)
				{
					Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
					mView.TipsDefeatedNowkillEnemyNumValue = mGolfPlayProxy.LevelBoard.ballNum - mGolfBallNumNow;

					mGolfPlayProxy.IsDefeat = true;

					FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_DEFEATED"));

					if(GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
					{
						mView.TipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI");
					}
					else if(GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
					{
						mView.TipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI_ENGLISH");
					}

					if(!isNotOpenStar)
					{
						isNotOpenStar = true;
						GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
					}
				}
				// The view shows the tip for any body value, not just victory or defeat.
				mView.ShowTips((BOTips)notification.Body);
				break;
			
			
			case "TRIGGER_PRESSED":
			// After a victory or a full clear, a trigger press acts like the victory button. After
			// a defeat it returns to the hall. Otherwise it fires a shot.
			if(mGolfPlayProxy.IsTAS || mGolfPlayProxy.IsVictory)
			{
				
				if(isNotOpen)
				{
					VictoryGameOver();
				}
				
			}
			else if(mGolfPlayProxy.IsDefeat)
			{
				if(isNotOpen)
				{
					SceneMgr.Instance.ChangeScene("Hall");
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

			

			case "GOLFPLAYGETSCORE":

				GetGoalBall();

				break;

			case "GOLFBALLDISAPPEAR":

				// The body is a bool: true is passed on as isFly = true, and false means the ball
				// left, which GolfBallDisappear reports as a fly-away.
				if((bool)notification.Body)
				{
					GolfBallDisappear(true);
				}
				else if((bool)notification.Body==false)
				{
					GolfBallDisappear(false);
				}

				break;

			case "GOLFBALLFLYBOTTON":

				GolfBallFlyBotton();

				break;

		}
	}

	private bool isNotOpen;
	private bool isNotOpenStar;
	/// <summary>
	/// Opens the result screen to trigger input after 0.65 s.
	/// </summary>
	IEnumerator ShowIsNotOpenStar()
	{
		yield return new WaitForSeconds(0.65f);
		isNotOpen = true;
	}

	private void ButtonAddClik()
	{
		mView.BackBtn.onClick.AddListener(BackHall);
		mView.ConfirmBtn.onClick.AddListener(BackConfirm);
		mView.CancelBtn.onClick.AddListener(BackCancel);

		mView.DefBtn.onClick.AddListener(()=>
		{
			SceneMgr.Instance.ChangeScene("Hall");
		});

		mView.VicBtn.onClick.AddListener(VictoryGameOver);
	}

	private void BackConfirm()
	{
		SceneMgr.Instance.ChangeScene("Hall");
	}

	/// <summary>
	/// Hides the back dialog and turns the trigger back on only while the level is still undecided.
	/// </summary>
	private void BackCancel()
	{
		mView.Hideback();

		if(mGolfPlayProxy.IsVictory || mGolfPlayProxy.IsDefeat)
		{
			return;
		}

		ExternalConnectionScripts.Instance.canTrigger = true;
	}


	private void RegisterModel()
	{
		
	}

	/// <summary>
	/// Once a result exists, leaves for the hall at once; otherwise asks for confirmation and
	/// blocks trigger input while the dialog is open.
	/// </summary>
	private void BackHall()
	{
		if(mGolfPlayProxy.IsVictory || mGolfPlayProxy.IsDefeat || mGolfPlayProxy.IsTAS)
		{
			SceneMgr.Instance.ChangeScene("Hall");
		}
		else
		{
			FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
			mView.ShowBack();

			ExternalConnectionScripts.Instance.canTrigger = false;
			
		}

	}

	/// <summary>
	/// After the last level, goes to the hall and clears IsTAS. Otherwise it reloads this scene,
	/// which loads the level NowLevel now points to.
	/// </summary>
	private void VictoryGameOver()
	{
		FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
		if(mGolfPlayProxy.IsTAS)
		{
			SceneMgr.Instance.ChangeScene("Hall");
			mGolfPlayProxy.IsTAS = false;
		}
		else
		{
			SceneMgr.Instance.ChangeScene("Battle_GolfPlay");
		}

	}

	private void StartGame()
	{
		GameMgr.Instance.SetGameCoroutine(CreateBall());
		
	}

	/// <summary>
	/// Waits one frame before placing the ball on GolfBotton raised by mGolfBotton, then enters the
	/// aiming state.
	/// </summary>
	IEnumerator CreateBall()
	{
		yield return null;
		mGolfBall.transform.position = new Vector3(mGolfBallBotton.position.x, mGolfBallBotton.position.y + mGolfBotton, mGolfBallBotton.position.z);
		mGolfBall.SetActive(true);
		if(mGolfBall.GetComponent<Rigidbody>().IsSleeping())
		{
			mGolfBall.GetComponent<Rigidbody>().WakeUp();
		}
		mIsPlay = true;
		mIsOnPlay = false;
		mIsOnPlayFly = false;
	}

	/// <summary>
	/// Ignores repeat scoring after victory. It sends the victory tip first, then BallScore freezes
	/// the ball in place after about 0.15 s.
	/// </summary>
	private void GetGoalBall()
	{
		if(mGolfPlayProxy.IsVictory)
		{
			return;
		}
		Facadex.Instance.SendNotification("SHOWTIPS", BOTips.VICTORY);//过关
		GameMgr.Instance.SetGameCoroutine(BallScore());

	}

	IEnumerator BallScore()
	{
		yield return null;
		yield return new WaitForSeconds(0.15f);
		if(mGolfBall != null)
		{
			if(!mGolfBall.GetComponent<Rigidbody>().IsSleeping())
			{
				mGolfBall.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
				mGolfBall.GetComponent<Rigidbody>().Sleep();
			}
		}

	}

	/// <summary>
	/// Ends a shot. It does nothing unless a shot is in flight; isFly false means the ball left, so
	/// it shows a message and puts the ball back at its launch spot before the next shot or a
	/// defeat.
	/// </summary>
	private void GolfBallDisappear(bool isFly)
	{

		if(!mIsOnPlayFlyBotton)
		{
			return;
		}

		//飞走
		if(mIsOnPlayFlyBotton && !isFly && !mGolfPlayProxy.IsDefeat && !mGolfPlayProxy.IsVictory && !mGolfPlayProxy.IsTAS)
		{
			UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("GolfBallFlyAway"));
			mGolfBall.transform.position = ballPos;
		}


		mIsOnPlayFlyBotton = false;

		//如果还有球
		if(mGolfBallNumNow>0 && !mGolfPlayProxy.IsDefeat && !mGolfPlayProxy.IsVictory && !mGolfPlayProxy.IsTAS)
		{
			// Puts the camera behind the ball on the line from Cavity through the ball: ball
			// (0,0,4), cavity at the origin and distance 2 give (0,0,6), then it is raised by
			// ballCameraHeight.
			pos = (mGolfBall.transform.position - mGolfVavity.position).normalized * mGolfPlayProxy.LevelBoard.ballCameraDistance + mGolfBall.transform.position;
			ARCameraController.Instance.transform.position = new Vector3(pos.x, pos.y + mGolfPlayProxy.LevelBoard.ballCameraHeight, pos.z);
			mGolfBallArrow.gameObject.SetActive(true);
			mIsPlay = true;
			mIsOnPlay = false;
			mIsOnPlayFly = false;
		}
		//没球
		else if(!mGolfPlayProxy.IsDefeat && !mGolfPlayProxy.IsVictory && !mGolfPlayProxy.IsTAS)
		{
			pos = (mGolfBall.transform.position - mGolfVavity.position).normalized * mGolfPlayProxy.LevelBoard.ballCameraDistance + mGolfBall.transform.position;
			ARCameraController.Instance.transform.position = new Vector3(pos.x, pos.y + mGolfPlayProxy.LevelBoard.ballCameraHeight, pos.z);
			Facadex.Instance.SendNotification("SHOWTIPS", BOTips.DEFRATED);//失败
		}
	}

	/// <summary>
	/// Clears mIsOnPlayFlyBotton before starting BallFly, so a later GOLFBALLDISAPPEAR for the same
	/// shot returns early.
	/// </summary>
	private void GolfBallFlyBotton()
	{
		if(mIsOnPlayFlyBotton && !mGolfPlayProxy.IsDefeat && !mGolfPlayProxy.IsVictory && !mGolfPlayProxy.IsTAS)
		{
			mIsOnPlayFlyBotton = false;
			GameMgr.Instance.SetGameCoroutine(BallFly());
		}
	}

	/// <summary>
	/// Blinks the ball twice (about 0.14 s in total), freezes it, returns it to its launch spot,
	/// and then either readies the next shot or reports defeat.
	/// </summary>
	IEnumerator BallFly()
	{
		UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("GolfBallFlyAway"));
		for(int i=0;i<2;i++)
		{
			yield return new WaitForSeconds(0.04f);
			mGolfBall.GetComponent<MeshRenderer>().enabled = false;
			yield return new WaitForSeconds(0.03f);
			mGolfBall.GetComponent<MeshRenderer>().enabled = true;
		}
		if(!mGolfBall.GetComponent<Rigidbody>().IsSleeping())
		{
			mGolfBall.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
			mGolfBall.GetComponent<Rigidbody>().Sleep();
		}
		mGolfBall.transform.position = ballPos;
		if(mGolfBallNumNow>0 && !mGolfPlayProxy.IsDefeat && !mGolfPlayProxy.IsVictory && !mGolfPlayProxy.IsTAS)
		{
			pos = (mGolfBall.transform.position - mGolfVavity.position).normalized * mGolfPlayProxy.LevelBoard.ballCameraDistance + mGolfBall.transform.position;
			ARCameraController.Instance.transform.position = new Vector3(pos.x, pos.y + mGolfPlayProxy.LevelBoard.ballCameraHeight, pos.z);
			mGolfBallArrow.gameObject.SetActive(true);
			mIsPlay = true;
			mIsOnPlay = false;
			mIsOnPlayFly = false;
		}
		else
		{
			Facadex.Instance.SendNotification("SHOWTIPS", BOTips.DEFRATED);
		}
	}

	/// <summary>
	/// Aims at a point 1000 units from the world origin along the camera's forward. The arrow drops
	/// the y part, so it stays level while the ball also tilts.
	/// </summary>
	private void OnBallUpdate()
	{
		if(mIsPlay && !mIsOnPlay && !mIsOnPlayFly && !mGolfPlayProxy.IsDefeat && !mGolfPlayProxy.IsVictory && !mGolfPlayProxy.IsTAS)
		{
			mGolfBall.transform.LookAt(new Vector3(UIManager.Instance.ARCamera.transform.forward.x * 1000, UIManager.Instance.ARCamera.transform.forward.y * 1000, UIManager.Instance.ARCamera.transform.forward.z * 1000));
			mGolfBallArrow.transform.LookAt(new Vector3(UIManager.Instance.ARCamera.transform.forward.x * 1000, 0, UIManager.Instance.ARCamera.transform.forward.z * 1000));
		}

	}

	/// <summary>
	/// Runs only in the fired state that OnFire sets. It unfreezes the ball, launches it, starts
	/// its disappear timer and uses up one ball.
	/// </summary>
	private void AddBallForce()
	{
		if(!mIsPlay && mIsOnPlay && !mIsOnPlayFly)
		{
			mIsOnPlayFly = true;
			mIsOnPlayFlyBotton = true;
			mGolfBallArrow.gameObject.SetActive(false);

			ballPos = mGolfBall.transform.position;

			mGolfBall.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
			if(mGolfBall.GetComponent<Rigidbody>().IsSleeping())
			{
				mGolfBall.GetComponent<Rigidbody>().WakeUp();
			}


			// Example: forward (0,0,1), up (0,1,0), ringYSpeedPercent 0.5 and slider 6 give a
			// velocity of (0,3,6).
			mGolfBall.GetComponent<Rigidbody>().velocity = (UIManager.Instance.ARCamera.transform.forward+UIManager.Instance.ARCamera.transform.up*mGolfPlayProxy.LevelBoard.ringYSpeedPercent) * mView.PowerSlider.value;


			mGolfBall.GetComponent<GolfBallTrigger>().OnCreateBall(mGolfPlayProxy.LevelBoard.ballDisappearTime);
            mGolfBallNumNow--;
            mView.Text_WeaponNum.text = mGolfBallNumNow.ToString();
		}
	}

	/// <summary>
	/// Fires only from the aiming state, so extra trigger presses during a shot or after a result
	/// do nothing.
	/// </summary>
	private void OnFire()
	{
		if(mIsPlay && !mIsOnPlay && !mIsOnPlayFly && !mGolfPlayProxy.IsDefeat && !mGolfPlayProxy.IsVictory && !mGolfPlayProxy.IsTAS)
		{
			FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("GOLFPLAY_GO"));
			mIsPlay = false;
			mIsOnPlay = true;
			AddBallForce();
		}
	}

	public override void Update()
	{
		base.Update();

		if(!mGolfPlayProxy.IsDefeat && !mGolfPlayProxy.IsVictory && !mGolfPlayProxy.IsTAS)
		{
			UpdatePowerSlider();

			OnBallUpdate();

			
		}

	}


	/// <summary>
	/// Triangle wave: with speedTime 1, minSpeed 2 and range 8, the value is 6 at 0.5 s, reaches 10
	/// at 1 s, and then sweeps back down to 2.
	/// </summary>
	private void UpdatePowerSlider()
	{
		if(mIsUp)
		{
			if(mPowerSlider < mGolfPlayProxy.LevelBoard.speedTime)
			{
				mPowerSlider += Time.deltaTime;
				mView.PowerSlider.value = mPowerSliderValue*(mPowerSlider/mGolfPlayProxy.LevelBoard.speedTime)+mGolfPlayProxy.LevelBoard.minSpeed;
			}
			else
			{
				mIsUp = false;
			}
			
		}
		else
		{
			if(mPowerSlider > 0)
			{
				mPowerSlider -= Time.deltaTime;
				mView.PowerSlider.value = mPowerSliderValue*(mPowerSlider/mGolfPlayProxy.LevelBoard.speedTime)+mGolfPlayProxy.LevelBoard.minSpeed;
			}
			else
			{
				mIsUp = true;
			}

		}
	}

	private void DestroyAll()
	{
		
	}

	/// <summary>
	/// Puts the AR camera back at the origin, turns off the webcam, and removes this mediator and
	/// its view.
	/// </summary>
	public override void OnRemove()
	{
		GameMgr.Instance.StopGameCoroutine(CreateBall());
		GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
		GameMgr.Instance.StopGameCoroutine(BallFly());
		GameMgr.Instance.StopGameCoroutine(BallScore());
		ARCameraController.Instance.transform.position = Vector3.zero;
		ARCameraController.Instance.SetWebCamActive(false);
		base.OnRemove();
		Facadex.Instance.RemoveMediator("GOLFPLAY_MEDIATOR");
		UIManager.Instance.DestroyUI(UIViewID.GOLF_PLAY_VIEW);

		DestroyAll();
	}

}
