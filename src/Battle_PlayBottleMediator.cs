/*
 * Runs one level of the bottle-toppling AR game as a PureMVC mediator over Battle_PlayBottleView.
 * The constructor calls InitPF, which seeds counts and UI from BoProxy's level board, places the
 * terrain and starts two coroutines: a 3-second countdown ending in OpenGame, and a loader that
 * puts bottles on the four birth points. OpenGame starts the level timer, wires the buttons,
 * spawns the first ball and sets mIsLoadTime, which HandleNotification and Update need before they
 * act. After that, trigger presses throw the held ball and BOTTLEFLOW notifications count bottles
 * down. A win or a loss arrives as SHOWTIPS, which ends the round and can save level progress to
 * HallProxy.
 */
using UnityEngine;
using System.Collections;
using PureMVC.Interfaces;
using System.Collections.Generic;

public class Battle_PlayBottleMediator : Mediatorx, IMediator
{
		private readonly Battle_PlayBottleView _view;
		/// <summary>
		/// Replaced in OpenGame by the Tid of the level timer; Update, BackConfirm and the SHOWTIPS
		/// handler use it to find or cancel that timer.
		/// </summary>
		public int timerTickID = 1;

		private readonly HallProxy _hallProxy;
		private readonly BoProxy _boProxy;
		private Ticker _tick;

		private GameObject terrain;
		private Transform youleyuanGroupP1;
		private Transform youleyuanGroupP2;
		private Transform youleyuanGroupP3;
		private Transform youleyuanGroupP4;
		private Transform youleyuanGroupP5;
		private Transform youleyuanGroupP6;
		private Transform ballTransform;
		/// <summary>
		/// Holds four bottle spawn anchors, so a level's bottleBirthPlace array must have at most
		/// four entries, one per anchor in order.
		/// </summary>
		private Transform[] bottleBirth =new Transform[4];

		private int mBottleNumplus = 1;
		private bool mIsUp = true;
		private bool mHasBall;
		private GameObject mBallOld;
		private GameObject mBallNew;
		/// <summary>
		/// Seconds elapsed in the power ramp, moving between 0 and ballSpeedTime; mPowerSliderValue
		/// holds ballMaxSpeed minus ballMinSpeed.
		/// </summary>
		private float mPowerSlider;
		private float mPowerSliderValue;
		private float angles;

		private float speedX;
		private float speedY;
		private bool mIsLoadTime;
		/// <summary>
		/// isNotOpen becomes true 0.65 s after the first result tip; isNotOpenStar makes sure that
		/// delay starts only once.
		/// </summary>
		private bool isNotOpen;
		private bool isNotOpenStar;
		private bool isGame;

		private Vector3 mVecBallPos = new Vector3(0, 0, 0);
		private Vector3 mUpBall = new Vector3(0f, -0.5890405f, 0f);
		private Vector3 mBallDistance = new Vector3(0, 0, 2);
		private Vector3 xzPosition = new Vector3(0, 0, 0);

		private GameObject[] mBottlePre=new GameObject [3] ;

		/// <summary>
		/// Seconds-left count at which the TIMELESS tip first shows; Update lowers it by one each
		/// time it fires.
		/// </summary>
		private int timeLess;
		/// <summary>
		/// Balls-left count at which OnFire shows the STOCKLOW tip.
		/// </summary>
		private int basketballLess;

		public Battle_PlayBottleMediator(string mediatorName, object obj)
				: base(mediatorName, obj)
		{
				_view = obj as Battle_PlayBottleView;
				_boProxy = Facadex.Instance.RetrieveProxy("BoProxy") as BoProxy;
				_hallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
				InitPF();
		}
		
		public override IList<string> ListNotificationInterests()
		{
				IList<string> notificationList = new List<string>();
				notificationList.Add(NotificationConstant.SHOWTIPS);
				notificationList.Add(NotificationConstant.TRIGGER_PRESSED);
				notificationList.Add(NotificationConstant.BOTTLEFLOW);
				return notificationList;
		}

		public override void HandleNotification(INotification notification)
		{
				// Until OpenGame sets mIsLoadTime, every notification is dropped, including
				// triggers pressed during the countdown.
				if (mIsLoadTime)
				{
						switch (notification.Name)
						{
								case NotificationConstant.SHOWTIPS:
										if ((BOTips)notification.Body == BOTips.VICTORY)
										{
												Facadex.Instance.SendNotification(NotificationConstant.TRIGGER_PRESSED_UP);
												DestroyAll();
												Timer.Instance.CancelTimer(timerTickID);
												_boProxy.IsVictory = true;

												// Bottles knocked down is the level total minus the
												// bottles still standing.
												_view.TipsVictoryNowkillEnemyNumValue = _boProxy.GetNowLevelBoards.bottleNumber - _boProxy.NowBottleNum;

												// With 5 boards, level 4 moves to 5 and shows the
												// victory image; at level 5 the else branch sets
												// IsTAS and shows the clear image.
												if (_boProxy.NowLevel < (_boProxy.ListLevelBoard.Count))
												{
														_boProxy.NowLevel += 1;
														if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
																_view.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG");
														else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
																_view.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG_ENGLISH");
												}
												else
												{
														
														_boProxy.IsTAS = true;
														if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
																_view.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
														else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
																_view.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
												}
												// Compares against the level after the increment
												// above, so winning level 4 records 5 as the highest
												// allowed level and saves it.
												if (_boProxy.NowLevel > _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType])
												{
														_hallProxy.GameMaxAllowableLevel[_hallProxy.gameType] = _boProxy.NowLevel;
														_hallProxy.RecordPlayerPrefs(_hallProxy.gameType);
														_hallProxy.SavePlayerPrefs(PlayerPrefsKey.PLAY_BOTTLE_LU_LEVEL);
												}
												FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_VICTORY"));
										}
										else if ((BOTips)notification.Body == BOTips.DEFRATED)
										{
												Facadex.Instance.SendNotification(NotificationConstant.TRIGGER_PRESSED_UP);
												DestroyAll();
												Timer.Instance.CancelTimer(timerTickID);
												_view.TipsDefeateNowkillEnemyNumValue = _boProxy.GetNowLevelBoards.bottleNumber - _boProxy.NowBottleNum;
												_boProxy.IsDefeat = true;
												FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_DEFEATED"));
												if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
														_view.TipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI");
												else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
														_view.TipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI_ENGLISH");

										}
										_view.ShowTips((BOTips)notification.Body);
										// The 0.65 s delay keeps a trigger press made in the same
										// moment as the final throw from closing the result screen
										// at once.
										if (!isNotOpenStar)
										{
												isNotOpenStar = true;
												GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
										}
										break;
								case NotificationConstant.TRIGGER_PRESSED:
										// After a result, a trigger press works as the result
										// button; if neither flag is set, the press throws a ball.
										if (_boProxy.IsTAS || _boProxy.IsVictory)
										{
												if (isNotOpen)
												{
														VictoryGameOver();
												}
										}
										else if (_boProxy.IsDefeat)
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
								case NotificationConstant.BOTTLEFLOW:
										BottleFlow((int)notification.Body);
										break;
						}
				}
		}

		IEnumerator ShowIsNotOpenStar()
		{
				yield return new WaitForSeconds(0.65f);
				isNotOpen = true;
		}

		private void InitPF()
		{
				FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("BG_PLAYBOTTLE"), true);

				mIsLoadTime = false;

				_boProxy.IsVictory = false;
				_boProxy.IsTAS = false;
				_boProxy.IsDefeat = false;


				ARCameraController.Instance.SetWebCamActive(false);
				ExternalConnectionScripts.Instance.OpenTestVirtual(false, true);

				_boProxy.NowBallNum = _boProxy.GetNowLevelBoards.ballNumber;
				_boProxy.NowBottleNum = _boProxy.GetNowLevelBoards.bottleNumber;

				_view.Text_Second.text = _boProxy.LevelBoard.CrossingTime.ToString();
				_view.FirePointImage.SetActive(false);
				_view.LevelText = _boProxy.NowLevel;
				_view.Text_BallNum.text = _boProxy.NowBallNum.ToString();
				_view.Text_BottleNum.text = _boProxy.NowBottleNum.ToString() + "/" + _boProxy.GetNowLevelBoards.bottleNumber.ToString();

				_view.PowerSlider.minValue = _boProxy.LevelBoard.ballMinSpeed;
				_view.PowerSlider.maxValue = _boProxy.LevelBoard.ballMaxSpeed;
				_view.PowerSlider.value = _boProxy.LevelBoard.ballMinSpeed;
				mPowerSliderValue = _boProxy.LevelBoard.ballMaxSpeed - _boProxy.LevelBoard.ballMinSpeed;

				timeLess = _boProxy.GetNowLevelBoards.timeLessNumber;
				basketballLess = _boProxy.GetNowLevelBoards.ballLessNumber;

				RegisterModel();

				terrain = SceneMgr.Instance.SceneNow;
				//一开始，地形永远在相机前方，是相机朝向的 Y 轴角度。
				terrain.transform.Rotate(0, ARCameraController.Instance.transform.eulerAngles.y, 0);

				ballTransform = terrain.transform.Find("youleyuan/BottleBirthplace/BallBirth");
				youleyuanGroupP1 = terrain.transform.Find("youleyuan/GroupP1");
				youleyuanGroupP2 = terrain.transform.Find("youleyuan/GroupP2");
				youleyuanGroupP3 = terrain.transform.Find("youleyuan/GroupP3");
				youleyuanGroupP4 = terrain.transform.Find("youleyuan/GroupP4");
				youleyuanGroupP5 = terrain.transform.Find("youleyuan/GroupP5");
				youleyuanGroupP6 = terrain.transform.Find("youleyuan/GroupP6");

				_view.LoadTimeObj.SetActive(true);

				#region 捕获瓶子出生点
				bottleBirth[0]= terrain.transform.Find("youleyuan/BottleBirthplace/BottleBirthplace1");
			bottleBirth[1] = terrain.transform.Find("youleyuan/BottleBirthplace/BottleBirthplace2");
			bottleBirth[2] = terrain.transform.Find("youleyuan/BottleBirthplace/BottleBirthplace3");
			bottleBirth[3] = terrain.transform.Find("youleyuan/BottleBirthplace/BottleBirthplace4");
				#endregion
				OnLoadSceneParts();

				xzPosition = new Vector3(UIManager.Instance.ARCamera.transform.forward.x, 0, UIManager.Instance.ARCamera.transform.forward.z);
				// Starting ball spot: the camera's forward direction flattened onto the ground
				// plane, times 3, then lowered by mUpBall.
				mVecBallPos = xzPosition * 3 + mUpBall;
		}

		private void OnLoadSceneParts()
		{	
				GameMgr.Instance.StartCoroutine(LoadTime());
				GameMgr.Instance.StartCoroutine(LoadBottleSync());
				LoadObjSyncOk();
		}


		public void LoadObjSyncOk()
		{
				GameMgr.Instance.StartCoroutine(SyncLoadResourcesff());
		}

		public IEnumerator SyncLoadResourcesff()
		{
				ResourceRequest request1 = Resources.LoadAsync("Prefab/Model/GolfPlay/GolfScene1");
				while (!request1.isDone)
				{
						yield return null;
				}
		}


		IEnumerator LoadTime()
		{
				// Shows 3, 2, 1 for one second each, waits one more frame, then opens the game,
				// about 3 s after InitPF.
				for (int i = 3; i > 0; --i)
				{
						_view.Text_BottleLoadTime.text = i.ToString();
						yield return new WaitForSeconds(1f);
				}
				yield return null;
				OpenGame();
		}

		IEnumerator LoadBottle()
		{//异步简单的方式，但 instantiate 会导致线程暂停
				yield return new WaitForSeconds(0.2f);
				for (int i = 0; i < _boProxy.LevelBoard.bottleBirthPlace.Length; ++i)
				{
						// bottleBirthPlace values count from 1 here: a value of 1 takes
						// mBottlePre[0].
						GameObject bottle = GameObject.Instantiate(mBottlePre[_boProxy.LevelBoard.bottleBirthPlace[i] - 1]);
						bottle.SetActive(true);
						bottle.transform.SetParent(bottleBirth[i].transform, false);
						yield return new WaitForSeconds(0.2f);
				}
		}

		IEnumerator LoadBottleSync()
		{
				yield return new WaitForSeconds(0.2f);
				for (int i = 0; i < _boProxy.LevelBoard.bottleBirthPlace.Length; ++i)
				{
						// Each entry picks a prefab key; entry i is placed on bottleBirth[i].
						string boPre = "BOTTLEBIRTHPRE" + _boProxy.LevelBoard.bottleBirthPlace[i];
						ResourceRequest request = Resources.LoadAsync(ResourceManager.Instance.SyncPopNotPool(boPre));
						yield return GameMgr.Instance.StartCoroutine(SyncPopNotPoolProcessing(request));

						GameObject obj = null;
						obj = GameObject.Instantiate(request.asset) as GameObject;
						if (!obj)
						{
								// An asset that fails to load or is not a GameObject stops the
								// loader with this exception.
								throw new System.ArgumentException("获取对象失败");
						}
						// With worldPositionStays false, this zero becomes the local position, so
						// the bottle sits exactly on its anchor.
						obj.transform.position = new Vector3(0f, 0f, 0f);
						obj.transform.SetParent(bottleBirth[i].transform, false);
				}
		}


		private IEnumerator SyncPopNotPoolProcessing(ResourceRequest request)
		{
				// Yields one frame at a time until the load request reports done.
				while (true)
				{
						if (request != null)
						{
								if (request.isDone)
								{
										yield break;
								}
								else
								{
										yield return null;
								}
						}
				}
		}

		private void OpenGame()
		{
				_view.LoadTimeObj.SetActive(false);
				_view.FirePointImage.SetActive(_boProxy.LevelBoard.isShowPoint);
				// One countdown of CrossingTime seconds; if it runs out before a win, the callback
				// sends a DEFRATED tip.
				timerTickID = Timer.Instance.AddScaleTimer(0f,1, _boProxy.LevelBoard.CrossingTime, (int id) =>
					 {
							 Facadex.Instance.SendNotification(NotificationConstant.SHOWTIPS, BOTips.DEFRATED);
					 }).Tid;
				ButtonAddClik();
				BallBirth();
				// Set last, so notifications and Update start only after the timer, the buttons
				// and the first ball exist.
				mIsLoadTime = true;
		}

		private IEnumerator LoadSceneBody()
		{
				yield return new WaitForSeconds(1f);
		}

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
		}

		private void BackConfirm()
		{
				Timer.Instance.CancelTimer(timerTickID);
				SceneMgr.Instance.ChangeScene("Hall", null);
		}

		private void BackCancel()
		{
				_view.Hideback();
				// Triggers stay off if the round ended while the dialog was open.
				if (_boProxy.IsVictory || _boProxy.IsDefeat)
						return;
				ExternalConnectionScripts.Instance.canTrigger = true;
		}

		/// <summary>
		/// 注册model
		/// </summary>
		private void RegisterModel()
		{
		}

		/// <summary>
		/// 返回大厅
		/// </summary>
		private void BackHall()
		{
				// Once a result is in, Back leaves at once with no confirmation dialog.
				if (_boProxy.IsVictory || _boProxy.IsDefeat || _boProxy.IsTAS)
				{
						SceneMgr.Instance.ChangeScene("Hall", null);
						return;
				}
				FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
				_view.ShowBack();
				// Disables trigger input while the confirm dialog is showing; BackCancel turns it
				// back on.
				ExternalConnectionScripts.Instance.canTrigger = false;
		}

	
		private void VictoryGameOver()
		{
				FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
				// IsTAS means the last board was cleared, so the flow returns to the hall;
				// otherwise the scene reloads and InitPF builds the level NowLevel now points to.
				if (_boProxy.IsTAS)
				{
						SceneMgr.Instance.ChangeScene("Hall", null);
						_boProxy.IsTAS = false;
				}
				else
				{
						SceneMgr.Instance.ChangeScene("Battle_PlayBottle", null);
				}
		}


		/// <summary>
		/// 清除并摧毁所有物体
		/// </summary>
		private void DestroyAll()
		{//销毁全部对象，销毁物体和物体下所有的物体
				for (int i = 0; i < bottleBirth.Length; ++i)
				{
						// Destroy is deferred to the end of the frame, so childCount stays fixed
						// during this loop and every child gets reached.
						for (int j = 0; j < bottleBirth[i].childCount; ++j)
						{
								GameObject.Destroy(bottleBirth[i].GetChild(j).gameObject);
						}
				}
		}

		private void BallBirth()
		{
				// With no balls left, no ball spawns and the round is lost 1.5 s later unless a
				// result has already come in.
				if (_boProxy.NowBallNum > 0)
				{
						GameObject obj = ResourceManager.Instance.Pop("BOTTLE_BALL");
						obj.transform.position = mVecBallPos;
						// Pooled balls may have been put to sleep in OnRemove; waking the body
						// lets physics move it again.
						if (obj.GetComponent<Rigidbody>().IsSleeping())
						{
								obj.GetComponent<Rigidbody>().WakeUp();
						}
						mBallNew = obj;
						mHasBall = true;
				}
				else
				{
						GameMgr.Instance.SetGameCoroutine(BallNull());
				}
		}

		IEnumerator BallNull()
		{
				yield return new WaitForSeconds(1.5f);
				// A last ball that topples the remaining bottles within the 1.5 s wins, and the
				// DEFRATED tip is skipped.
				if (_boProxy.IsVictory || _boProxy.IsDefeat) yield break;
				Facadex.Instance.SendNotification(NotificationConstant.SHOWTIPS, BOTips.DEFRATED);
		}

		/// <summary>
		/// 发射
		/// </summary>
		private void OnFire()
		{
				if (mHasBall)
				{
						// Cleared first, so a second trigger press before SetBall spawns a new
						// ball throws nothing.
						mHasBall = false;
						if (mBallNew != null)
						{
								FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("PB_BALLTHROW"));


								mBallNew.transform.rotation = UIManager.Instance.ARCamera.transform.rotation;
								Rigidbody rig = mBallNew.GetComponent<Rigidbody>();
								// Force is the ball's forward direction plus its up direction
								// scaled by ballYSpeedPercent, times the current slider power; the
								// ball takes the camera's rotation first, so it flies where the
								// player looks.
								rig.AddForce((mBallNew.transform.forward + mBallNew.transform.up * _boProxy.LevelBoard.ballYSpeedPercent) * _view.PowerSlider.value);
								mBallNew.GetComponent<BallTrigger>().OnFlay();
								_boProxy.NowBallNum -= 1;
								// Checked before the clamp, so the tip shows once, on the throw
								// that brings the count down to the threshold.
								if (_boProxy.NowBallNum == basketballLess)
								{
										_view.ShowTips(BOTips.STOCKLOW);
								}
								_boProxy.NowBallNum = Mathf.Max(0,_boProxy.NowBallNum);
								_view.Text_BallNum.text = _boProxy.NowBallNum.ToString();
								// The next ball appears 0.5 s after the throw.
								GameMgr.Instance.SetGameCoroutine(SetBall());
						}
				}
		}

		IEnumerator SetBall()
		{
				yield return new WaitForSeconds(0.5f);
				BallBirth();
		}

		private void BottleFlow(int num)
		{
				// Bottles that fall after a win or a loss no longer change the count.
				if (_boProxy.IsVictory || _boProxy.IsDefeat) return;
				_boProxy.NowBottleNum -= num;
				FxAudioSystem.Instance.Vibrate();
				_boProxy.NowBottleNum = Mathf.Max(0, _boProxy.NowBottleNum);
				_view.Text_BottleNum.text = _boProxy.NowBottleNum.ToString()+"/"+ _boProxy.GetNowLevelBoards.bottleNumber.ToString();

				// Bottles knocked down while a ball is still in flight can bring this to zero, and
				// that counts as a win even if no balls are left.
				if (_boProxy.NowBottleNum == 0)
				{
						Facadex.Instance.SendNotification(NotificationConstant.SHOWTIPS, BOTips.VICTORY);
				}
		}

		public override void Update()
		{
				base.Update();
				if (mIsLoadTime)
				{
						if (_tick == null)
						{
								// Fetched once, then kept in _tick for later frames.
								_tick = Timer.Instance.GetTickerer(timerTickID);
						}

						if (_tick == null)
								return;

						// The 0.1 s window catches the frame near each whole second; after
						// timeLess drops, the tip fires again one second later, so with timeLess
						// 10 it shows at 10, 9, 8 and so on while frames stay shorter than 0.2 s.
						if (Mathf.Abs(_tick.CurrentRemainingTime - timeLess) < 0.1f)
						{
								Debug.Log("fdfasdf");
								timeLess -= 1;
								_view.ShowTips(BOTips.TIMELESS);
						}
						_view.Text_Second.text = ((int)_tick.CurrentRemainingTime).ToString();

						UpdatePowerSlider();

						xzPosition = new Vector3(UIManager.Instance.ARCamera.transform.forward.x, 0, UIManager.Instance.ARCamera.transform.forward.z);
						// Here the offset uses the flattened forward vector without the ×3 from
						// InitPF, so the held ball stays closer to the camera.
						mVecBallPos = (xzPosition) + mUpBall;
						if (mHasBall)
						{
								// A held ball follows the camera each frame; once thrown, mHasBall
								// is false and physics moves it.
								mBallNew.transform.position = mVecBallPos;
						}
				}
		}

		private void UpdatePowerSlider()
		{
				if (mIsUp)
				{
						// Ramps power up, then down, in a ping-pong. Example: min 100, max 300,
						// ballSpeedTime 2: at 1 s the value is 200 × 0.5 + 100 = 200.
						if (mPowerSlider < _boProxy.LevelBoard.ballSpeedTime)
						{
								mPowerSlider += Time.deltaTime;
								_view.PowerSlider.value = (mPowerSliderValue * (mPowerSlider / _boProxy.LevelBoard.ballSpeedTime)) + _boProxy.LevelBoard.ballMinSpeed;
						}
						else
						{
								mIsUp = false;
						}
				}
				else
				{
						if (mPowerSlider > 0)
						{
								mPowerSlider -= Time.deltaTime;
								_view.PowerSlider.value = (mPowerSliderValue * (mPowerSlider / _boProxy.LevelBoard.ballSpeedTime)) + _boProxy.LevelBoard.ballMinSpeed;
						}
						else
						{
								mIsUp = true;
						}
				}
		}

		public override void OnRemove()
		{
				base.OnRemove();
				GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
				GameMgr.Instance.StopGameCoroutine(SetBall());
				GameMgr.Instance.StopGameCoroutine(BallNull());
				// Returns the current ball to the pool, asleep, only while balls remain.
				if (_boProxy.NowBallNum > 0)
				{
						if (mBallNew.GetComponent<Rigidbody>())
						{
								mBallNew.GetComponent<Rigidbody>().Sleep();
						}
						ResourceManager.Instance.Push(mBallNew);
				}
				Facadex.Instance.RemoveMediator(MediatorModel.PLAY_BOTTLE_PLAY_MEDIATOR);
				UIManager.Instance.DestroyUI(UIViewID.PLAY_BOTTLE_VIEW);
				DestroyAll();
		}
}
