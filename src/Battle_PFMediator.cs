/*
 * Runs one round of the plane-fight battle screen: construction resets the round flags in the
 * shared proxy, turns on the camera, input and audio, builds the fly-road, wires the buttons, and
 * starts a scripted intro. The intro spawns enemy planes and starts a countdown timer, and when
 * that timer fires it reports defeat. Notifications drive the rest: TRIGGER_PRESSED either fires
 * or leaves the result screen, SHOWTIPS settles victory or defeat and saves level progress, and
 * CREATE_PLANE and DESTROY_PLANE spawn planes and return them to the pool. Each plane takes a
 * spline from planeFlyRoad and gives it back when destroyed. Update draws the countdown and
 * OnRemove tears everything down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Threading;
using UnityEngine.UI;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class Battle_PFMediator : Mediatorx
{
	private readonly Battle_PFView _view;
	private readonly HallProxy _hallProxy;
	private readonly PFProxy _pfProxy;
	/// <summary>
	/// Countdown ticker, looked up from timerTickID in Update once the intro has started the timer.
	/// </summary>
	private Ticker _tick;
	private PlaneFlyRoad planeFlyRoad;
	/// <summary>
	/// Pooled planes currently in flight; DestroyPlane accepts only planes listed here.
	/// </summary>
	private List<GameObject> InstanitePlane = new List<GameObject>();
	/// <summary>
	/// Working copy of the level's plane ids; GetRandomPlane drops ids whose pops keep failing.
	/// </summary>
	private List<string> planeId;
	/// <summary>
	/// Id of the round countdown timer, set by the ShowTips coroutine and cancelled on any result
	/// or when confirming a return to the hall.
	/// </summary>
	public int timerTickID;
	/// <summary>
	/// True for 0.15 s after a shot, which limits firing to one bullet per 0.15 s.
	/// </summary>
	private bool isFire = false;
	private bool isNotOpen = false;
	private bool isNotOpenStar = false;

	/// <summary>
	/// Failed pool pops, counted across every GetRandomPlane call; only this class raises it.
	/// </summary>
	private int _nullNum;
	/// <summary>
	/// Needs PF_PROXY and HALL_PROXY already registered, because both are dereferenced before
	/// InitPF runs.
	/// </summary>
	public Battle_PFMediator(string mediatorName, object obj) : base(mediatorName, obj)
	{
		_view = obj as Battle_PFView;
		_pfProxy = Facadex.Instance.RetrieveProxy("PF_PROXY") as PFProxy;
		_hallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        _view.Text_MaxKillNum.text = _pfProxy.LevelBoard.CustomsNumber.ToString();
		InitPF();
    }

	/// <summary>
	/// Each name here has a case in HandleNotification.
	/// </summary>
	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = new List<string>();
		list.Add("SHOWTIPS");//提示
		list.Add("TRIGGER_PRESSED");//开火
		list.Add("SHOWENEMYPLANE_HP");//展示敌人血量
		list.Add("DESTROY_PLANE");//销毁飞机
		list.Add("CREATE_PLANE");
		return list;
	}
	public override void HandleNotification(INotification notification)
	{
		switch (notification.Name)
        {
			case "SHOWTIPS":
				// On victory the countdown is cancelled so that it cannot send DEFRATED
				// afterwards. The kill count becomes the shown and maximum score.
				if((PlaneFightingTips)notification.Body == PlaneFightingTips.VICTORY)
                {
					Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
					Timer.Instance.CancelTimer(timerTickID);
					_pfProxy.IsVictory = true;
					_pfProxy.MaxKillNum = _pfProxy.NowKillEnemyNums;
                    _view.TipsVictoryNowkillEnemyNumValue = _pfProxy.NowKillEnemyNums;
                    _view.Text_CurrentKillNum.text = _view.TipsVictoryNowkillEnemyNumValue.ToString();
                    // Levels below 6 advance by one. At level 6 the level stays and IsTAS marks
                    // that all levels are cleared, so VictoryGameOver returns to the hall instead
                    // of reloading.
                    if (_pfProxy.NowLevel < 6)
                    {
                        _pfProxy.NowLevel += 1;
                    } else
                    {
						_pfProxy.IsTAS = true;
                    }

					// Progress is saved only for a new best, for example a stored max of 3 and
					// clearing level 3: NowLevel 4 > 3, so 4 is stored and written to prefs.
					if (_pfProxy.NowLevel > _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType])
                    {
						_hallProxy.GameMaxAllowableLevel[_hallProxy.gameType] = _pfProxy.NowLevel;
						_hallProxy.RecordPlayerPrefs(_hallProxy.gameType);
						_hallProxy.SavePlayerPrefs("PLANE_FIGHTING_LEVEL");
					}
                } else if((PlaneFightingTips)notification.Body == PlaneFightingTips.DEFRATED)
                {
					Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
					Timer.Instance.CancelTimer(timerTickID);
					_pfProxy.IsDefeat = true;
					_view.TipsVictoryNowkillEnemyNumValue = _pfProxy.NowKillEnemyNums;
					_view.Text_CurrentKillNum.text = _view.TipsVictoryNowkillEnemyNumValue.ToString();
				}
                _view.ShowTips((PlaneFightingTips)notification.Body);
				// The 0.65 s delay starts only once, with the result tip. Until isNotOpen is set,
				// trigger presses on the result tip do nothing.
				if(isNotOpenStar == false && (_pfProxy.IsVictory || _pfProxy.IsDefeat))
                {
					isNotOpenStar = true;
					GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
				}
				break;
			case "TRIGGER_PRESSED":
                // While no result flag is set, the trigger fires. After a result it only acts once
                // isNotOpen is true: it continues after a win or cleared game, and goes to the
                // hall after a defeat.
                if (_pfProxy.IsTAS || _pfProxy.IsVictory)
                {
                    if (isNotOpen == true)
                    {
                        VictoryGameOver();
                    }
                }
                else if (_pfProxy.IsDefeat)
                {
                    if (isNotOpen == true)
                    {
                        SceneMgr.Instance.ChangeScene("Hall", null);
                    }
                }
                else
                {
                    OnFire();
                }
				break;
			case "SHOWENEMYPLANE_HP":
				_view.ShowEnemyHp((float)notification.Body);
				break;
			case "DESTROY_PLANE":
				// After victory the label keeps the value fixed when the win was recorded.
				if(_pfProxy.IsVictory == false)
                {
					_view.Text_CurrentKillNum.text = _pfProxy.NowKillEnemyNums.ToString();
				}
				// Body must be a plane from InstanitePlane or DestroyPlane throws.
				DestroyPlane(notification.Body as GameObject);
				
				break;
			case "CREATE_PLANE":
				// Body must be a boxed int giving the number of planes to spawn.
				InitPlane((int)notification.Body);
				break;
			default:
				break;
        }
    }

	IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
	}

    /// <summary>
    /// 初始化飞机大战
    /// </summary>
    private void InitPF()
	{
		// Result flags are reset before anything else, so flags left in the proxy by an earlier
		// round do not block firing here.
		ARCameraController.Instance.SetWebCamActive(true);//打开摄像机
		ExternalConnectionScripts.Instance.OpenTestVirtual(false, true);//打开数据线
        _pfProxy.IsVictory = false;
		_pfProxy.IsTAS = false;
		_pfProxy.IsDefeat = false;
		_view.LevelText = _pfProxy.NowLevel;
		// The fly-road object is parented under 3DRoot with local values kept. PlaneFlyRoad then
		// hands out its splines one per plane.
		GameObject FlyRoadTra = ResourceManager.Instance.Pop("FLY_ROAD_POINT");
		FlyRoadTra.transform.SetParent(GameMgr.Instance.transform.Find("3DRoot"), false);
		planeFlyRoad = new PlaneFlyRoad(FlyRoadTra.transform);
		ExternalConnectionScripts.Instance.canTrigger = true;
        // Random.Range with ints excludes the upper bound, so the index runs from 0 to Length - 2.
        // For example, 4 clips give num 3 and a pick of 0, 1 or 2.
        int num = FilesManager.Instance.GetFile<AudioClip[]>("FX_PEOPLETALKING").Length - 1;
        num = UnityEngine.Random.Range(0, num);
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip[]>("FX_PEOPLETALKING")[num]);
        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip[]>("BG_PLANEFIGHTING"), true);
		// LoadParameters fills planeId and starts the intro that calls InitPlane, so planeFlyRoad
		// must already exist by then.
		LoadParameters();
		RegisterModel();
		ButtonAddClik();
	}

	/// <summary>
	/// 添加按钮监听事件
	/// </summary>
	private void ButtonAddClik()
    {
		_view.BackBtn.onClick.AddListener(BackHall);
		_view.ConfirmBtn.onClick.AddListener(BackConfirm);
		_view.CancelBtn.onClick.AddListener(BackCancel);
		_view.DefBtn.onClick.AddListener(delegate () {
			SceneMgr.Instance.ChangeScene("Hall", null);
		});
		_view.VicBtn.onClick.AddListener(VictoryGameOver);
		// The on-screen shoot button goes through the same TRIGGER_PRESSED path as the external
		// trigger.
		_view.ShootButton.onClick.AddListener(GoToAttack);
	}
	/// <summary>
	/// 发送射击的消息
	/// </summary>
	private void GoToAttack()
    {
		Facadex.Instance.SendNotification("TRIGGER_PRESSED");
	}
	/// <summary>
	/// 回大厅确认
	/// </summary>
	private void BackConfirm()
    {
        // The countdown is cancelled before leaving so it cannot raise DEFRATED during the scene
        // change.
        Timer.Instance.CancelTimer(timerTickID);
        SceneMgr.Instance.ChangeScene("Hall", null);
    }
	/// <summary>
	/// 回大厅取消
	/// </summary>
	private void BackCancel()
    {
		// Closing the back dialog re-enables the trigger only while the round is still undecided.
		_view.Hideback();
		if( _pfProxy.IsVictory == true || _pfProxy.IsDefeat == true)
        {
			return;
        }
		ExternalConnectionScripts.Instance.canTrigger = true;
	}
	/// <summary>
	/// 载入数据
	/// </summary>
	private void LoadParameters()
    {
		// Copied so that removals in GetRandomPlane leave LevelBoard unchanged.
		planeId = _pfProxy.LevelBoard.planeId.ToList<string>();
		GameMgr.Instance.SetGameCoroutine(ShowTips());
	}

	/// <summary>
	/// Intro timeline: 1 s, then the ENEMY_COMING tip; 3 s later maxPlaneNum planes spawn and only
	/// then does the countdown start. Until then timerTickID holds its default.
	/// </summary>
	IEnumerator ShowTips()
    {
		yield return new WaitForSeconds(1f);
		Facadex.Instance.SendNotification("SHOWTIPS", PlaneFightingTips.ENEMY_COMING);
		yield return new WaitForSeconds(3f);
		InitPlane(_pfProxy.LevelBoard.maxPlaneNum);
		timerTickID = Timer.Instance.AddScaleTimer(0, 1, 60 * 2, (tid) =>
		{
			Facadex.Instance.SendNotification("SHOWTIPS", PlaneFightingTips.DEFRATED);
		}).Tid;
		
	}
	private void RegisterModel()
    {
	}
	/// <summary>
	/// 回大厅
	/// </summary>
	private void BackHall()
    {
		// Once a result exists, Back leaves at once. Otherwise it opens the confirm dialog and
		// disables the trigger so shots stop while the dialog is open.
		if(_pfProxy.IsVictory == true || _pfProxy.IsDefeat == true || _pfProxy.IsTAS == true)
        {
			SceneMgr.Instance.ChangeScene("Hall", null);
			return;
        }
		FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
		_view.ShowBack();
		ExternalConnectionScripts.Instance.canTrigger = false;
	}
	/// <summary>
	/// 胜利或失败返回
	/// </summary>
	private void VictoryGameOver()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        // IsTAS (all levels cleared) goes to the hall and clears the flag. Otherwise Battle_PF
        // reloads and plays the NowLevel raised at victory.
        if (_pfProxy.IsTAS == true)
        {
			SceneMgr.Instance.ChangeScene("Hall", null);
			_pfProxy.IsTAS = false;
        } else
        {
            SceneMgr.Instance.ChangeScene("Battle_PF", null);
        }
	}

    /// <summary>
    /// 初始化飞机
    /// </summary>
    private void InitPlane(int planeNums)
    {
		//敌机速度服从于关卡当前敌机速度
		float enemySpeed = _pfProxy.LevelBoard.enemySpeed;
		// Each plane takes a free spline. Spawning stops early when no spline is free or no plane
		// can be popped, so fewer than planeNums may appear.
		for (int i = 0; i < planeNums; i++)
        {
			FluffyUnderware.Curvy.CurvySpline flyRoad = planeFlyRoad.RemovalRecyclingRoad;
			if(flyRoad == null)
            {
				return;
            }
			
			GameObject plane = GetRandomPlane(planeId[UnityEngine.Random.Range(0, planeId.Count)]);
			if(plane == null)
            {
				return;
            }
			InstanitePlane.Add(plane);
			EnemyController _ec = plane.GetComponent<EnemyController>();
			_ec.Spline = flyRoad;
			_ec.Speed = enemySpeed;
			// Places the plane at the start of its spline.
			_ec.AbsolutePosition = 0f;
		}
    }

	/// <summary>
	/// A failed pop retries the same id while _nullNum &lt;= 5. That allows six retries in total,
	/// shared by all calls, because the counter is never lowered. After that, each failure removes
	/// the id and retries with another random id.
	/// </summary>
	private GameObject GetRandomPlane(string id)
    {
		//如果敌机预制体数量小于0，返回null
		if(planeId.Count < 0)
        {
			return null;
        }
		//生成敌机
		var plane = ResourceManager.Instance.Pop(id);
		if(plane != null)
        {
			return plane;
        } else
        {
			if(_nullNum <= 5)
            {
				_nullNum += 1;
				return GetRandomPlane(id);
            } else
            {
				planeId.Remove(id);
				return GetRandomPlane(planeId[UnityEngine.Random.Range(0, planeId.Count)]);
            }
        }

	}
	/// <summary>
	/// 销毁敌机
	/// </summary>
	/// <param name="plane"></param>
	public void DestroyPlane(GameObject plane)
    {
		// Planes not spawned by this mediator are rejected with an exception, so a foreign plane
		// is never pushed to the pool or has its spline recycled.
		if(InstanitePlane.Contains(plane) == false)
        {
			throw new Exception("该飞机不是我生成的,我不管");
        }
		InstanitePlane.Remove(plane);
		EnemyController _ec = plane.GetComponent<EnemyController>();
		// Gives the spline back so a later InitPlane can reuse it.
		planeFlyRoad.RemovalRecyclingRoad = _ec.Spline;
        ResourceManager.Instance.Push(plane);
	}
	/// <summary>
	/// 通关销毁所有敌机
	/// </summary>
	private void DestroyAll()
    {
        foreach (var item in InstanitePlane)
        {
			// Skips entries Unity reports as destroyed, so their splines are not reclaimed.
			if (!item)
				continue;
			EnemyController _ec = item.GetComponent<EnemyController>();
			planeFlyRoad.RemovalRecyclingRoad = _ec.Spline;
			ResourceManager.Instance.Push(item);
        }
		InstanitePlane.Clear();

		planeFlyRoad.OnDestroy();
		// Resets the kill count so the next round starts from zero.
		_pfProxy.NowKillEnemyNums = 0;
	}
	/// <summary>
	/// 开火时触发
	/// </summary>
	private void OnFire()
    {
        if(isFire == false)
        {
			isFire = true;
			GameMgr.Instance.SetGameCoroutine(Fire());
			_view.MuzzleFlash.Play(true);
			GameObject bullet = ResourceManager.Instance.Pop("B_BULLET");
			bullet.GetComponent<BulletTrigger>().AttackValue = _pfProxy.LevelBoard.attckValue;
			bullet.transform.position = _view.FirePoint.position;
			bullet.transform.rotation = _view.FirePoint.rotation;
			bullet.transform.LookAt(_view.FireTarget);
			Rigidbody _rb = bullet.GetComponent<Rigidbody>();
			// Velocity is FireTarget's world position scaled, not the direction from FirePoint;
			// for example, a target at (0,0,10) gives (0,0,8.5).
			_rb.velocity = _view.FireTarget.position * 0.85f;
			bullet.GetComponent<BulletTrigger>().tickId = Timer.Instance.AddScaleTimer(0, 1, 1f, (tid) =>
			{
				// The bullet may already be back in the pool (inactive); then it is not pushed
				// again.
				if (!bullet.activeSelf)
					return;

				ResourceManager.Instance.Push(bullet);

			}).Tid;
			FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("FX_MFIRE"));
		}
	}

	IEnumerator Fire()
    {
        yield return new WaitForSeconds(0.15f);
		isFire = false;
    }

	/// <summary>
	/// The ticker is looked up each frame until found, which happens only after the intro starts
	/// the countdown.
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

        // The fill is the remaining share of the level's time, for example 60 / 120 = 0.5.
        _view.HpBar.fillAmount = _tick.CurrentRemainingTime / _pfProxy.LevelBoard.CrossingTime;
        //获取当前剩余时间，转换为分钟
        int _nowtime = (int)_tick.CurrentRemainingTime;
        // For example, 75.4 remaining gives 75, so minute 1 and second 15, shown as "01" and "15";
        // a second of 7 shows "07".
        int minute = _nowtime / 60;

        int second = _nowtime % 60;
        _view.Text_Minute.text = "0" + minute;
        if (second < 10)
        {
            _view.Text_Second.text = "0" + second;
        }
        else
        {
            _view.Text_Second.text = second.ToString();
        }
    }

    /// <summary>
    /// Teardown: stop the coroutines, remove the named mediator and the view, turn the camera off,
    /// then return every plane and spline.
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        GameMgr.Instance.StopGameCoroutine(ShowTips());
        Facadex.Instance.RemoveMediator("PLANE_FLY_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.BATTLE_PFVIEW);
        ARCameraController.Instance.SetWebCamActive(false);
        DestroyAll();
    }

}
