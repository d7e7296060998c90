/*
 * Runs one level of a memory game. On set-up it picks the room and wall for the current level,
 * turns the scene, and relights the patterns of earlier levels on the walls before it. After a
 * start tip, each round flips randomly chosen blocks so they can be memorised, hides them again,
 * and waits for them to be shot. TURN_CORRECT notifications count the hits and raise NEXT_ROUND,
 * which draws a new set until the third NEXT_ROUND shows the level's fixed pattern instead.
 * Trigger presses shoot along the camera's forward during play; once a victory or defeat tip is
 * up, they leave for the hall or reload the scene. The proxy's IsVictory, IsDefeat and IsTAS
 * flags, with canTurn and isNotOpen, decide what each input does.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using DG.Tweening;
using System.Linq;

/// <summary>
/// 中介者
/// </summary>
public class Battle_MemoryRoomMediator : Mediatorx
{
	//记忆
	private readonly Batttle_MemoryRoomView _view = null;//主面板
    private readonly HallProxy _hallProxy = null;
	private readonly MemoryRoomProxy _mrProxy = null;

	private GameObject mTerrain;
    private Ray ray;
    private RaycastHit HitInfo;//屏幕射线
    /// <summary>
    /// Set from TURNBLOCK notification bodies and cleared when the victory pattern is shown; during
    /// play a trigger press only shoots while it is true.
    /// </summary>
    private bool canTurn = false;//转动
    /// <summary>
    /// Passed to ShowCorrect and then increased on each NEXT_ROUND; the value 2 selects the level's
    /// fixed pattern instead of a new random draw.
    /// </summary>
    private int curRound = 0;//当前局号
    /// <summary>
    /// InitBlockPro resets this to 0 for each random round, but ShowVictoryPattern does not, so
    /// after the last round it stays at the target.
    /// </summary>
    private int _correctBlockNum;//正确方块数量 
    private int CorrectBlockTarget = 0;//总共需要点击的方块
    private Color32 corColor;
    private Color32 eroColor;
    private Transform wall;
    private Transform wallRoot;
    private Quaternion originalRot;
    /// <summary>
    /// Pool of wall child indices still open to the random draw; each pick is removed, so a round
    /// never chooses the same block twice.
    /// </summary>
    private List<int> blockIndexList;//盒子Index
    private List<int> corBlockList;//当前正确盒子Index
    private Color32[] colorList;
    private int mBlockRay = 0;

    /// <summary>
    /// Becomes true 0.65 s after the first SHOWTIPS; until then, end-of-game trigger presses do
    /// nothing.
    /// </summary>
    private bool isNotOpen = false;
    private bool isNotOpenStar = false;
	public Battle_MemoryRoomMediator(string mediatorName, System.Object obj): base(mediatorName, obj)
	{
		this._view   = obj as Batttle_MemoryRoomView;//主面板
		this._mrProxy = Facadex.Instance.RetrieveProxy("MEMORYROOM_PROXY") as MemoryRoomProxy;
		this._hallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
		Init();
	}

	private void Init()
	{
		ExternalConnectionScripts.Instance.OpenTestVirtual(false, true);//关闭虚拟摇杆红外
		 _mrProxy.IsVictory = false;//是否胜利	 
		 _mrProxy.IsTAS = false;
		 _mrProxy.IsDefeat = false;//是否失败
		 _view.LevelText = _mrProxy.NowLevel;////当前回合
		 ARCameraController.Instance.SetWebCamActive(false);//摄像头离场
		 FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("MEMORYROOM_BG"), true);
		 // Levels 1 to 6 use room 0 (fangjian1) and later levels use room 1 (fangjian2).
		 int index = _mrProxy.NowLevel <=6 ? 0 : 1;
		 Battle_MemoryRoomMgr.Instance.SetRoom(index);
		 mTerrain = SceneMgr.Instance.SceneNow;
		 // SetRoom must run first, because WallRoot is assigned there. Worked examples: level 1 in
		 // room 0 gives 1 + (0 - 1) = 0, level 6 gives 5, level 7 in room 1 gives 0 + 0 = 0, and
		 // level 8 gives 1.
		 wall = Battle_MemoryRoomMgr.Instance.WallRoot.GetChild((_mrProxy.NowLevel % 7 ) +(index-1));
         wallRoot = Battle_MemoryRoomMgr.Instance.WallRoot;
         // Yaws the scene by the camera heading plus -60 degrees per level beyond 2, so level 1
         // adds +60 and level 3 adds -60.
         mTerrain.transform.Rotate(0, ARCameraController.Instance.transform.eulerAngles.y + (_mrProxy.NowLevel-2) * (-60), 0);
         CorrectBlockTarget = _mrProxy.LevelBoard.correctBlockNum;//需要点击方块总数
         eroColor = Color.gray;
         // Rest rotation of the first block, reused to reset every block that has been flipped.
         originalRot = wall.GetChild(0).localRotation;
         // Pattern colour per level: indexed by NowLevel - 1 for the current level and by board
         // index in the relight loop below.
         colorList = new Color32[] { new Color32(50, 160, 135 ,255), new Color32(104, 14, 171,255), new Color32(37, 198, 0,255), new Color32(0, 190, 228,255), new Color32(225, 88, 0,255), new Color32(252, 0, 235,255), new Color32(50, 160, 130 ,255), new Color32(180, 100, 171, 255), new Color32(100, 100, 0,255), new Color32(200, 20, 150 ,255), new Color32(0, 220, 88,255), new Color32(252, 47, 180,255) };
         int j ;
         // Room 1 starts at level index 0 and room 2 at index 6, so subtracting j turns a board
         // index into a wall index within the active room.
         if (wallRoot.parent.name == "fangjian1")
         {
             j = 0;
         }
         else
         {
             j = 6;
         }
         // Relights the finished pattern of each earlier level in this room. At level 3 in room 1,
         // walls 0 and 1 get the showBlockIndex sets of boards 0 and 1. At level 9 in room 2,
         // boards 6 and 7 go to walls 0 and 1.
         for (int i = j; i < _mrProxy.NowLevel - 1; i++)
         {
             Transform trans = wallRoot.GetChild(i - j);
             foreach (int item in _mrProxy.ListLevelBoard[i].showBlockIndex) {
                 trans.GetChild(item).GetComponent<MRBlock>().BlockPro = MRBlock.BlockProperty.Correct;
                 trans.GetChild(item).GetComponent<MRBlock>().SetBlockColor(colorList[i]);
                 trans.GetChild(item).GetComponent<MRBlock>().TurnBlockS();
             }
         }
		 ButtonAddClik();//监听
		 // The start tip and the first reveal run from this coroutine, after all set-up is done.
		 GameMgr.Instance.SetGameCoroutine(this.ShowTips());
    }

    /// <summary>
    /// 初始化记忆方块属性
    /// </summary>
    private void InitBlockPro()
    {
        // The lists are created on the first round and emptied on later ones.
        if (blockIndexList != null && corBlockList != null)
        {
            blockIndexList.Clear();
            corBlockList.Clear();
        }
        else
        {
            blockIndexList = new List<int>();
            corBlockList = new List<int>();
        }
        _correctBlockNum = 0;//重置正确方块数量
        // Read from the first block's material; EShowCorrect later uses this colour to paint
        // hidden blocks back.
        eroColor = wall.GetChild(0).GetComponent<Renderer>().materials[0].color;
        //初始化基本属性
        for (int i = 0; i < wall.childCount; i ++)
        {
            blockIndexList.Add(i);
        }

        // Draws correctBlockNum distinct blocks without replacement. For example, with 9 blocks
        // and 3 to pick, the pool shrinks 9, 8, 7. Each picked block is marked Correct and given
        // this level's colour.
        for (int i = 0; i < _mrProxy.LevelBoard.correctBlockNum; i++)//根据该局正确方块数确立行为
        {
            int temp = UnityEngine.Random.Range(0, blockIndexList.Count);
            int corBlockIndex = blockIndexList[temp];
            corBlockList.Add(corBlockIndex);
            blockIndexList.RemoveAt(temp);
            MRBlock mrb = wall.GetChild(corBlockIndex).GetComponent<MRBlock>();
            mrb.BlockPro = MRBlock.BlockProperty.Correct;
            mrb.SetBlockColor(colorList[_mrProxy.NowLevel-1]);
        }
        // Flips the chosen blocks so they can be memorised.
        ShowBlock();
    }

    /// <summary>
    /// 出发记忆方块掀起
    /// </summary>
    private IEnumerator ShowTips()
    {
        yield return new WaitForSeconds(0.5f);
        Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.START);//准备提示
        // The finger hint and the first round wait 2.4 s after the start tip is sent.
        yield return new WaitForSeconds(2.4f);
        _view.FingerImage.SetActive(true);
        ShowCorrect(curRound);//掀开方块{现游戏正确方块}
    }

    /// <summary>
    /// 显示方块属性
    /// </summary>
    private void ShowBlock()
    {
        foreach (int i in corBlockList)
        {
            // The true argument is passed only here, for the memorise reveal; shots call TurnBlock
            // with no argument.
            wall.GetChild(i).GetComponent<MRBlock>().TurnBlock(true);
        }
    }


    /// <summary>
    /// 显示胜利图标（是该局的正确图案，不是击中的图案）
    /// </summary>
    private void ShowVictoryPattern()
    {
        // Stops shooting and turns every block back to Error at its rest rotation. It then flips
        // only the level's fixed showBlockIndex set, in the level colour.
        canTurn = false;
        foreach(Transform item in wall)
        {
            item.GetComponent<MRBlock>().BlockPro = MRBlock.BlockProperty.Error;
            item.localEulerAngles = originalRot.eulerAngles;
        }
        foreach (int m in _mrProxy.LevelBoard.showBlockIndex)
        {
            wall.GetChild(m).GetComponent<MRBlock>().BlockPro = MRBlock.BlockProperty.Correct;
            wall.GetChild(m).GetComponent<MRBlock>().SetBlockColor(colorList[_mrProxy.NowLevel-1]);
            wall.GetChild(m).GetComponent<MRBlock>().TurnBlock();
        }
    }


    /// <summary>
    /// 显示掀起的方块
    /// </summary>
    /// <param name="round"></param>
    private void ShowCorrect(int round)
    {
        GameMgr.Instance.SetGameCoroutine(EShowCorrect(round));
    }
    /// <summary>
    /// 显示掀起的方块（某一局）
    /// </summary>
    /// <param name="round"></param>
    /// <returns></returns>
    private IEnumerator EShowCorrect(int round)
    {
        // Each Correct block is set back to Error, unturned, given eroColor and rotated to rest.
        // Every block then plays ShowBig, 0.05 s apart, so a wall of 12 blocks takes 0.6 s before
        // the 0.3 s pause.
        for (int i = 0; i < wall.childCount; i++)
        {
            MRBlock mrb = wall.GetChild(i).GetComponent<MRBlock>();
            if (mrb.BlockPro==MRBlock.BlockProperty.Correct)
            {
                mrb.BlockPro = MRBlock.BlockProperty.Error;
                mrb.IsTurned = false;
                mrb.ErrorColor = eroColor;
                mrb.SetBlockColor(eroColor);
                wall.GetChild(i).localEulerAngles = originalRot.eulerAngles;
            }
            wall.GetChild(i).GetComponent<MRBlock>().ShowBig();
            yield return new WaitForSeconds(0.05f);
        }
        yield return new WaitForSeconds(0.3f);
        // Called with 0 from ShowTips and with curRound on each NEXT_ROUND, so the third
        // NEXT_ROUND passes 2 and ends on the fixed pattern.
        if (round == 2)//最后一局
        {
            this.ShowVictoryPattern();
        }
        else
        {
            this.InitBlockPro();
        }
    }


	/// <summary>
	/// 符合兴趣的通知类型
	/// </summary>
	/// <returns></returns>
	public override IList<string> ListNotificationInterests()
	{
		IList<string> lstInterests = new List<string>();
		lstInterests.Add("SHOWTIPS");
		lstInterests.Add("TRIGGER_PRESSED");
        lstInterests.Add("TURNBLOCK");
        lstInterests.Add("NEXT_ROUND");
        lstInterests.Add("TURN_CORRECT");
		return lstInterests;
	}
	

	/// <summary>
	/// 处理接收的通知
	/// </summary>
	/// <param name="notification"></param>
	public override void HandleNotification(INotification notification)
	{
		switch (notification.Name)
		{
			case "SHOWTIPS":
                 // On VICTORY, it either advances NowLevel and shows the victory title, or, on the
                 // last board, sets IsTAS and shows the clear title.
                 if ((CommonTips)notification.Body == CommonTips.VICTORY)
                 {
                    _view.CrossHair.gameObject.SetActive(false);//隐藏射击提示
                    Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");//射击松手
                    _mrProxy.IsVictory = true;//胜利
                    // NowLevel is 1-based. It stops advancing once it equals the board count, and
                    // that case counts as the whole game cleared.
                    if (_mrProxy.NowLevel < _mrProxy.ListLevelBoard.Count)//记录当前关数
                    {
                        _mrProxy.NowLevel++;
						// Language 0 and 1 select the two title image sets; any other value leaves
						// the sprite unchanged.
						if (GameMgr.Instance.GetLanguageInt () == 0) {
							_view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG");
						} else if (GameMgr.Instance.GetLanguageInt () == 1) {
							_view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG_ENGLISH");
						}
                    }
                    else
                    {
                        _mrProxy.IsTAS = true;
						if (GameMgr.Instance.GetLanguageInt () == 0) {
							_view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
						} else if (GameMgr.Instance.GetLanguageInt () == 1) {
							_view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
						}
                    }
                    // Compares the already advanced NowLevel with the stored best for this game
                    // type, so winning level 3 records 4.
                    if (_mrProxy.NowLevel > _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType]) {
                        _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType] = _mrProxy.NowLevel;
                        _hallProxy.RecordPlayerPrefs(_hallProxy.gameType);
                        _hallProxy.SavePlayerPrefs("MEMORYROOM_LU_LEVEL");
                    }
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_VICTORY"));
                }
                else if ((CommonTips)notification.Body == CommonTips.DEFEAT)
                 {
                    _view.CrossHair.gameObject.SetActive(false);//隐藏射击提示

                    Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");//射击松手
                    _mrProxy.IsDefeat = true;
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_DEFEATED"));
					if (GameMgr.Instance.GetLanguageInt () == 0) {
						_view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI");
					} else if (GameMgr.Instance.GetLanguageInt () == 1) {
						_view.DialogTitleTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI_ENGLISH");
					}
                }
               
                _view.ShowTips((CommonTips)notification.Body);
                // One-shot latch: only the first SHOWTIPS of any kind, including START, starts the
                // timer that enables end-of-game input.
                if (!isNotOpenStar)
                {
                    isNotOpenStar = true;
                    GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                }
				break;
			case "TRIGGER_PRESSED":
				// Once the game has ended, a press leaves the level, but only after isNotOpen is
				// set. Victory or clear goes through VictoryGameOver and defeat goes to the hall.
				// During play, a press shoots only while canTurn is true.
				if (_mrProxy.IsTAS || _mrProxy.IsVictory)
				{
					if (isNotOpen) this.VictoryGameOver();
				}
				else if(_mrProxy.IsDefeat)
				{
					if (isNotOpen) SceneMgr.Instance.ChangeScene("Hall");
				}
				else if (canTurn)
                {
                    OnFire();
                }
				break;
            case "TURNBLOCK":
                canTurn = (bool)notification.Body;
                break;
            case "TURN_CORRECT":
                // The count is checked before it is increased. With a target of 3 during rounds,
                // hits give counts 1, 2, 3, and the third sends NEXT_ROUND. After the last round
                // the count is still 3, so the next TURN_CORRECT sends VICTORY and moves the count
                // to 4, where it can no longer match.
                if (_correctBlockNum == CorrectBlockTarget)//正确数量已达到目标----赢
                {
                    _correctBlockNum++;
                    Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.VICTORY);//胜利了
                }
                else
                {
                    _correctBlockNum++;
                    if (_correctBlockNum == CorrectBlockTarget)//局满，刷下一局
                    {
                        Facadex.Instance.SendNotification("NEXT_ROUND");
                    }
                }
                break;
            case "NEXT_ROUND":
                // ShowCorrect receives the value before the increment: the first NEXT_ROUND passes
                // 0, the second 1 and the third 2.
                ShowCorrect(curRound);//掀开盒子
                curRound++;
                break;
        }
    }


    private IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }

	/// <summary>
	/// 监听
	/// </summary>
	private void ButtonAddClik()
	{
		this._view.BackBtn.onClick.AddListener(this.BackHall);
		// The result dialog's back button mirrors the trigger without waiting for isNotOpen:
		// defeat goes to the hall, victory through VictoryGameOver.
		this._view.DialogDefeatOrVictoryBackBtn.onClick.AddListener(() => {
			if (_mrProxy.IsDefeat)
			{
				SceneMgr.Instance.ChangeScene("Hall");
			}
			else if (_mrProxy.IsVictory)
			{
				this.VictoryGameOver();
			}
		});
		//触发器取消
		this._view.CancelBtn.onClick.AddListener(this.BackCancel);
		//触发器确认
		this._view.ConfirmBtn.onClick.AddListener(this.BackConfirm);
	}

	/// <summary>
	/// 触发器确认
	/// </summary>
	private void BackConfirm()
	{
		SceneMgr.Instance.ChangeScene("Hall");
	}

	/// <summary>
	/// 触发器取消
	/// </summary>
	private void BackCancel()
	{
		// Trigger input is turned back on only while the game is still running; after a result it
		// stays off.
		this._view.Hideback();
		if(_mrProxy.IsVictory==false && _mrProxy.IsDefeat == false)
			ExternalConnectionScripts.Instance.canTrigger = true;
	}


    private void BackHall()
	{
		// After any result, the back button leaves at once. During play, it opens the confirm
		// dialog and blocks the trigger until Cancel or Confirm.
		if (_mrProxy.IsVictory || _mrProxy.IsDefeat||_mrProxy.IsTAS)
		{
			SceneMgr.Instance.ChangeScene("Hall");
		}
		else
		{
			FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
			this._view.ShowBack();
			ExternalConnectionScripts.Instance.canTrigger = false;//禁止触发
		}
    }
	
    /// <summary>
    /// 游戏结束
    /// </summary>
    private void VictoryGameOver()
    {
		FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
		
		// After the last board it goes to the hall and clears IsTAS. Otherwise it reloads the
		// battle scene, whose set-up reads the NowLevel already advanced by the VICTORY handler.
		if (_mrProxy.IsTAS)
		{
			SceneMgr.Instance.ChangeScene("Hall");
			_mrProxy.IsTAS = false;
		}
		else
		{
			SceneMgr.Instance.ChangeScene("Battle_MemoryRoom");
		}
    }
	/// <summary>
	/// 删除
	/// </summary>
	private void DestroyAll()
	{
	}
    /// <summary>
    /// 射击
    /// </summary>
    private void OnFire()
    {
        // The ray starts at the world origin and points along the AR camera's forward. The factor
        // 100 does not set a range: Ray normalises its direction, and this Raycast overload has no
        // maximum distance.
        ray = new Ray(Vector3.zero, ARCameraController.Instance.transform.forward * 100);
        if (Physics.Raycast(ray, out HitInfo))
        {
            GameObject block = HitInfo.collider.gameObject;
            // Only children of the current level's wall count; a hit on anything else shows the
            // blockIsNotOpenScore message.
            if (block.transform.parent == wall)
            {
                // A block that is animating or already turned still plays the shot sound and ring
                // but is not flipped again.
                if (!block.GetComponent<MRBlock>().IsAniming && !block.GetComponent<MRBlock>().IsTurned)
                {
					FxAudioSystem.Instance.Vibrate ();
                    block.GetComponent<MRBlock>().TurnBlock();
                }
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("SKIING_SHOOT"));
                ShowCircle();
            }
            else
            {
                UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("blockIsNotOpenScore"));
            }
        }
    }

    private void ShowCircle()
    {
        if (!_view.CircleImage.gameObject.activeSelf)
        {
            _view.CircleImage.gameObject.SetActive(true);
        }

        // The first shot scales the ring to 1.3 over 0.2 s; on completion the tween rewinds it to
        // its start scale and hides it. A shot during that tween restarts it from the beginning.
        if (!DOTween.IsTweening("circle"))
        {
            _view.CircleImage.transform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.2f).SetId("circle").OnComplete(() =>
            {
                DOTween.Rewind("circle");
                _view.CircleImage.gameObject.SetActive(false);
            }).SetEase(Ease.InBounce);
        }
        else
        {
            DOTween.Restart("circle");
        }
    }

    private IEnumerator ShowIsNotOpen()
    {
        yield return new WaitForSeconds(1f);
        isNotOpen = false;
    }
	public override void Update()
	{
		base.Update();
	}
	/// <summary>
	/// Switches the webcam off, stops the coroutines, removes this mediator under
	/// MEMORYROOM_MEDIATOR and destroys its view.
	/// </summary>
	public override void OnRemove()
	{
		ARCameraController.Instance.SetWebCamActive(false);
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpen());
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());
        GameMgr.Instance.StopGameCoroutine(ShowTips());
        GameMgr.Instance.StopGameCoroutine(EShowCorrect(curRound - 1));
		base.OnRemove();
		Facadex.Instance.RemoveMediator("MEMORYROOM_MEDIATOR");
		UIManager.Instance.DestroyUI(UIViewID.MEMORYROOM_VIEW);
		DestroyAll();
	}
}
