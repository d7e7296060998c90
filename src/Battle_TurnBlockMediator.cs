/*
 * Runs one mural of a "turn block" puzzle: tapping a tile flips it and its four direct neighbours,
 * and the level is won once every tile of the current grid shows its turned face. InitPF loads the
 * scene's six mural grids, marks earlier levels as solved and takes the current level's grid and
 * starting state from TurnBlockProxy. Each trigger press either casts a ray into the grid (OnFire
 * → TurnBlockOnce) or, after a result panel, leaves the scene. Winning plays VictoryTween, which
 * posts SHOWTIPS back to this mediator; that handler saves the best tap count, moves NowLevel on
 * and unlocks levels in HallProxy.
 */
using PureMVC.Patterns;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// PureMVC mediator over Battle_TurnBlockView; the flags below (mIsTurn, mIsTurnVictory, isNotOpen)
/// decide whether a trigger press may flip tiles.
/// </summary>
public class Battle_TurnBlockMediator : Mediatorx, IMediator
{
    /// <summary>
    /// The view passed to the constructor; all UI writes go through it.
    /// </summary>
    private readonly Battle_TurnBlockView mView;
    /// <summary>
    /// Holds the per-game highest unlocked level, updated after a win.
    /// </summary>
    private readonly HallProxy mHallProxy;
    /// <summary>
    /// Source of the current level number, board patterns, best tap counts and the victory, defeat
    /// and all-clear flags.
    /// </summary>
    private readonly TurnBlockProxy mBlockProxy;
    /// <summary>
    /// The loaded scene root; every tile and label is found by path under it.
    /// </summary>
    private GameObject mTerrain;
    /// <summary>
    /// Reused by OnFire on each shot; HitInfo receives the collider the ray struck.
    /// </summary>
    private Ray ray;
    private RaycastHit HitInfo;

    /// <summary>
    /// Rotating tile transforms for murals 1 to 6, indexed by tile number minus one; sizes 9, 16,
    /// 16, 16, 25 and 36 give 3x3, 4x4, 4x4, 4x4, 5x5 and 6x6 grids.
    /// </summary>
    private Transform[] mBlock1 = new Transform[9];
    private Transform[] mBlock2 = new Transform[16];
    private Transform[] mBlock3 = new Transform[16];
    private Transform[] mBlock4 = new Transform[16];
    private Transform[] mBlock5 = new Transform[25];
    private Transform[] mBlock6 = new Transform[36];

    /// <summary>
    /// Child "n/n" of each tile, the object whose MeshCollider the aiming ray hits; its own name is
    /// the tile number.
    /// </summary>
    private Transform[] mBlock11 = new Transform[9];
    private Transform[] mBlock22 = new Transform[16];
    private Transform[] mBlock33 = new Transform[16];
    private Transform[] mBlock44 = new Transform[16];
    private Transform[] mBlock55 = new Transform[25];
    private Transform[] mBlock66 = new Transform[36];

    /// <summary>
    /// Points to the current level's tile array; TurnBlockOnce and VictoryTween only touch this
    /// grid.
    /// </summary>
    private Transform[] mBlock;
    /// <summary>
    /// Working face state of the current grid: 1 means the tile sits at 180 degrees on Y, 0 means
    /// at zero; the level is won when all entries are 1.
    /// </summary>
    private int[] mBlockIsTurn;
    private int[] mBlockIsTurn1 = new int[9];
    private int[] mBlockIsTurn2 = new int[16];
    private int[] mBlockIsTurn3 = new int[16];
    private int[] mBlockIsTurn4 = new int[16];
    private int[] mBlockIsTurn5 = new int[25];
    private int[] mBlockIsTurn6 = new int[36];

    /// <summary>
    /// The two target rotations of a tile; mBlockVecOne matches state 1, mBlockVecZero state 0.
    /// </summary>
    private Vector3 mBlockVecOne = new Vector3(0, 180, 0);
    private Vector3 mBlockVecZero = new Vector3(0, 0, 0);
    /// <summary>
    /// Grid container scale for the short pulse at the end of VictoryTween.
    /// </summary>
    private Vector3 mBlockVecScaleOne = new Vector3(1f, 1f, 1f);
    private Vector3 mBlockVecScaleTwo = new Vector3(1.06f, 1.06f, 1.06f);

    /// <summary>
    /// True while flip tweens are still running; OnFire ignores hits until IsCanHit clears it.
    /// </summary>
    private bool mIsTurn = false;
    /// <summary>
    /// Number of flip tweens started and not yet finished; one tap adds between 3 and 5.
    /// </summary>
    private int mTurnAllNum = 0;
    /// <summary>
    /// 1-based number of the last tile hit, parsed from the collider's name.
    /// </summary>
    private int mBlockRay = 0;
    /// <summary>
    /// Taps made in this level; shown on screen and compared with the stored best on victory.
    /// </summary>
    private int mHitNum = 0;
    /// <summary>
    /// Tiles per row, the square root of the grid size (4 for 16 tiles); used for neighbour and
    /// edge checks.
    /// </summary>
    private int mBlockRayLineNum = 0;
    /// <summary>
    /// Set once every tile is in state 1; blocks further hits while VictoryTween plays.
    /// </summary>
    private bool mIsTurnVictory = false;

    /// <summary>
    /// Press feedback values: the aim point shrinks to 0.9 and the finger tilts 22 degrees, while
    /// the circle grows from 0.1 to 1 and fades out.
    /// </summary>
    private Vector3 mFingerVecScaleOne = new Vector3(0.9f, 0.9f, 0.9f);
    private Vector3 mFingerVecScaleTwo = new Vector3(1f, 1f, 1f);
    private Vector3 mFingerVecRotateOne = new Vector3(22, 0, 0);
    private Vector3 mFingerVecRotateTwo = new Vector3(0, 0, 0);
    private Vector3 mCircleVecScaleOne = new Vector3(1f, 1f, 1f);
    private Vector3 mCircleVecScaleTwo = new Vector3(0.1f, 0.1f, 0.1f);
    private Color mCircleVecAlphaOne = new Color(1f, 1f, 1f, 1f);
    private Color mCircleVecAlphaTwo = new Color(1f, 1f, 1f, 0f);
    /// <summary>
    /// Name labels of the six murals, looked up under "bowuguan/bihua/bihuaN/name".
    /// </summary>
    private SpriteRenderer[] mSpriteStr = new SpriteRenderer[6];
    private string mSpriteStrStr;
    /// <summary>
    /// Shared gate: after a result panel it lets a trigger press leave the scene, and during play
    /// it throttles the "not open" message to once per second.
    /// </summary>
    private bool isNotOpen=false;
    /// <summary>
    /// Makes sure ShowIsNotOpenStar is started only once, even if SHOWTIPS arrives again.
    /// </summary>
    private bool isNotOpenStar=false;

    /// <summary>
    /// Fetches the view and both proxies before InitPF runs, since InitPF reads them straight away.
    /// </summary>
    public Battle_TurnBlockMediator(string mediatorName, object obj)
        : base(mediatorName, obj)
    {
        mView = obj as Battle_TurnBlockView;

        mBlockProxy = Facadex.Instance.RetrieveProxy("TURNBLOCK_PROXY") as TurnBlockProxy;                                                    
        mHallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;

        InitPF();
    }

    /// <summary>
    /// Prepares the scene: resets result flags, starts music, shows the guide or wires the buttons,
    /// turns the terrain toward the current mural and sets every tile of all six grids.
    /// </summary>
    private void InitPF()
    {
        // A fresh start of the scene must not keep the victory, all-clear or defeat state of the
        // previous run, or the trigger would skip OnFire.
        mBlockProxy.IsVictory = false;
        mBlockProxy.IsTAS = false;
        mBlockProxy.IsDefeat = false;
        ARCameraController.Instance.SetWebCamActive(false);
        FxAudioSystem.Instance.SetBGMusic(FilesManager.Instance.GetFile<AudioClip>("TURNBLOCK_BG"), true);

        // With the guide shown, the buttons are wired only when the guide later posts Guild_CLOSE;
        // otherwise they are wired here.
        if (mBlockProxy.LevelBoard.isShowGuild)
        {
            GuildProxy guildProxy = Facadex.Instance.RetrieveProxy("GUILD_PROXY") as GuildProxy;
            guildProxy.NowGame = mBlockProxy.LevelBoard.isShowGuildPosition;
            UIManager.Instance.ShowUI(UIViewID.GUILD_VIEW);
        }
        else
        {
            GuildClose();
        }

        // The level board decides whether the aim point is visible for this level.
        mView.FirePointImage.SetActive(mBlockProxy.LevelBoard.isShowPoint);
        mView.LevelText = mBlockProxy.NowLevel;
        // The tap counter starts at zero each time the scene is built.
        mHitNum = 0;
        mView.BlockNumText.text = mHitNum.ToString();
        // Hidden until FingerCircleTween shows it for a tap.
        mView.CircleImage.transform.gameObject.SetActive(false);

        RegisterModel();
        mTerrain = SceneMgr.Instance.SceneNow;

        // Murals stand 60 degrees apart; adding the camera's yaw plus (NowLevel - 1) × -60 faces
        // the current one, so level 3 turns the terrain by the yaw minus 120 degrees.
        mTerrain.transform.Rotate(0, ARCameraController.Instance.transform.eulerAngles.y + (mBlockProxy.NowLevel - 1) * -60, 0);


        // Labels of murals after the current level are dimmed to alpha 0.35; with NowLevel 2,
        // indices 2 to 5 (murals 3 to 6) are dimmed.
        for (int i = 0; i < mSpriteStr.Length; i++)
        {
            mSpriteStrStr = "bowuguan/bihua/bihua" + (i + 1).ToString() + "/name";
            mSpriteStr[i] = mTerrain.transform.Find(mSpriteStrStr).GetComponent<SpriteRenderer>();
            if (i >= mBlockProxy.NowLevel)
            {
                mSpriteStr[i].color = new Color(1f, 1f, 1f, 0.35f);
            }
            // Only the English language swaps in a different label sprite; for other languages the
            // scene's own sprite stays.
            switch (i)
            {
                case 0:
                    if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                    {
                        mSpriteStr[i].sprite = FilesManager.Instance.GetFile<Sprite>("TIP_BLOCK_ENGLISH1");
                    }
                    break;
                case 1:
                    if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                    {
                        mSpriteStr[i].sprite = FilesManager.Instance.GetFile<Sprite>("TIP_BLOCK_ENGLISH2");
                    }
                    break;
                case 2:
                    if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                    {
                        mSpriteStr[i].sprite = FilesManager.Instance.GetFile<Sprite>("TIP_BLOCK_ENGLISH3");
                    }
                    break;
                case 3:
                    if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                    {
                        mSpriteStr[i].sprite = FilesManager.Instance.GetFile<Sprite>("TIP_BLOCK_ENGLISH4");
                    }
                    break;
                case 4:
                    if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                    {
                        mSpriteStr[i].sprite = FilesManager.Instance.GetFile<Sprite>("TIP_BLOCK_ENGLISH5");
                    }
                    break;
                case 5:
                    if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                    {
                        mSpriteStr[i].sprite = FilesManager.Instance.GetFile<Sprite>("TIP_BLOCK_ENGLISH6");
                    }
                    break;
                default:
                    break;
            }
        }


        string mGoStr = string.Empty;
        string mGoS = string.Empty;
        // Builds all six grids; i is the mural and level number, j the 0-based tile index whose
        // scene objects are named j + 1.
        for (int i = 1; i <= 6; i++)
        {
            switch (i)
            {
                case 1:
                    for (int j = 0; j < mBlock1.Length; j++)
                    {
                        mGoStr = "bowuguan/bihua/bihua1/tu1/" + (j + 1).ToString();
                        mGoS = "bowuguan/bihua/bihua1/tu1/" + (j + 1).ToString() + "/" + (j + 1).ToString();
                        // Each tile is found by path; the collider child sits one level deeper
                        // under a child with the same number.
                        mBlock1[j] = mTerrain.transform.Find(mGoStr);
                        mBlock11[j] = mTerrain.transform.Find(mGoS); ;
                        // Colliders are enabled on every grid; OnFire later rejects hits outside
                        // the current level by the parent's name.
                        mBlock11[j].gameObject.GetComponent<MeshCollider>().enabled = true;
                        // Levels below the current one are shown solved, with all tiles turned 180
                        // degrees; Rotate adds to the tile's present rotation.
                        if (i < mBlockProxy.NowLevel)
                        {
                            mBlock1[j].Rotate(mBlockVecOne);
                        }
                        else if (i == mBlockProxy.NowLevel)
                        {
                            mBlock11[j].gameObject.GetComponent<MeshCollider>().enabled = true;
                            // For the current level this mural becomes the playable grid and the
                            // starting state is copied from LevelBoard, so tapping never changes
                            // the proxy's array; this block repeats for every j.
                            mBlock = mBlock1;
                            mBlockIsTurn = new int[mBlockProxy.LevelBoard.blockNum.Length];
                            mBlockProxy.LevelBoard.blockNum.CopyTo(mBlockIsTurn, 0);
                            // Grid size must be a perfect square; 9 tiles give 3 per row.
                            mBlockRayLineNum = (int)System.Math.Sqrt(mBlockIsTurn.Length);
                            // Tiles whose starting value is 1 start turned, matching state 1 in
                            // mBlockIsTurn.
                            if (mBlockProxy.ListLevelBoard[0].blockNum[j] == 1)
                            {
                                mBlock1[j].Rotate(mBlockVecOne);
                            }
                        }
                        else
                        {
                            // Murals above the current level still show their starting pattern,
                            // read from their own entry in ListLevelBoard.
                            if (mBlockProxy.ListLevelBoard[0].blockNum[j] == 1)
                            {
                                mBlock1[j].Rotate(mBlockVecOne);
                            }
                        }

                    }
                    break;
                case 2:
                    // Same steps as mural 1 for the 4x4 grid of mural 2, using ListLevelBoard[1].
                    for (int j = 0; j < mBlock2.Length; j++)
                    {
                        mGoStr = "bowuguan/bihua/bihua2/tu2/" + (j + 1).ToString();
                        mGoS = "bowuguan/bihua/bihua2/tu2/" + (j + 1).ToString() + "/" + (j + 1).ToString();
                        mBlock2[j] = mTerrain.transform.Find(mGoStr);
                        mBlock22[j] = mTerrain.transform.Find(mGoS); ;
                        mBlock22[j].gameObject.GetComponent<MeshCollider>().enabled = true;
                        if (i < mBlockProxy.NowLevel)
                        {
                            mBlock2[j].Rotate(mBlockVecOne);
                        }
                        else if (i == mBlockProxy.NowLevel)
                        {
                            mBlock22[j].gameObject.GetComponent<MeshCollider>().enabled = true;
                            mBlock = mBlock2;
                            mBlockIsTurn = new int[mBlockProxy.LevelBoard.blockNum.Length];
                            mBlockProxy.LevelBoard.blockNum.CopyTo(mBlockIsTurn, 0);
                            mBlockRayLineNum = (int)System.Math.Sqrt(mBlockIsTurn.Length);
                            if (mBlockProxy.ListLevelBoard[1].blockNum[j] == 1)
                            {
                                mBlock2[j].Rotate(mBlockVecOne);
                            }
                        }
                        else
                        {
                            if (mBlockProxy.ListLevelBoard[1].blockNum[j] == 1)
                            {
                                mBlock2[j].Rotate(mBlockVecOne);
                            }
                        }
                    }
                    break;
                case 3:
                    for (int j = 0; j < mBlock3.Length; j++)
                    {
                        mGoStr = "bowuguan/bihua/bihua3/tu3/" + (j + 1).ToString();
                        mGoS = "bowuguan/bihua/bihua3/tu3/" + (j + 1).ToString() + "/" + (j + 1).ToString();
                        mBlock3[j] = mTerrain.transform.Find(mGoStr);
                        mBlock33[j] = mTerrain.transform.Find(mGoS); ;
                        mBlock33[j].gameObject.GetComponent<MeshCollider>().enabled = true;
                        if (i < mBlockProxy.NowLevel)
                        {
                            mBlock3[j].Rotate(mBlockVecOne);
                        }
                        else if (i == mBlockProxy.NowLevel)
                        {
                            mBlock33[j].gameObject.GetComponent<MeshCollider>().enabled = true;
                            mBlock = mBlock3;
                            mBlockIsTurn = new int[mBlockProxy.LevelBoard.blockNum.Length];
                            mBlockProxy.LevelBoard.blockNum.CopyTo(mBlockIsTurn, 0);
                            mBlockRayLineNum = (int)System.Math.Sqrt(mBlockIsTurn.Length);
                            if (mBlockProxy.ListLevelBoard[2].blockNum[j] == 1)
                            {
                                mBlock3[j].Rotate(mBlockVecOne);
                            }
                        }
                        else
                        {
                            if (mBlockProxy.ListLevelBoard[2].blockNum[j] == 1)
                            {
                                mBlock3[j].Rotate(mBlockVecOne);
                            }
                        }
                    }
                    break;
                case 4:
                    for (int j = 0; j < mBlock4.Length; j++)
                    {
                        mGoStr = "bowuguan/bihua/bihua4/tu4/" + (j + 1).ToString();
                        mGoS = "bowuguan/bihua/bihua4/tu4/" + (j + 1).ToString() + "/" + (j + 1).ToString();
                        mBlock4[j] = mTerrain.transform.Find(mGoStr);
                        mBlock44[j] = mTerrain.transform.Find(mGoS); ;
                        mBlock44[j].gameObject.GetComponent<MeshCollider>().enabled = true;
                        if (i < mBlockProxy.NowLevel)
                        {
                            mBlock4[j].Rotate(mBlockVecOne);
                        }
                        else if (i == mBlockProxy.NowLevel)
                        {
                            mBlock44[j].gameObject.GetComponent<MeshCollider>().enabled = true;
                            mBlock = mBlock4;
                            mBlockIsTurn = new int[mBlockProxy.LevelBoard.blockNum.Length];
                            mBlockProxy.LevelBoard.blockNum.CopyTo(mBlockIsTurn, 0);
                            mBlockRayLineNum = (int)System.Math.Sqrt(mBlockIsTurn.Length);
                            if (mBlockProxy.ListLevelBoard[3].blockNum[j] == 1)
                            {
                                mBlock4[j].Rotate(mBlockVecOne);
                            }
                        }
                        else
                        {
                            if (mBlockProxy.ListLevelBoard[3].blockNum[j] == 1)
                            {
                                mBlock4[j].Rotate(mBlockVecOne);
                            }
                        }
                    }
                    break;
                case 5:
                    for (int j = 0; j < mBlock5.Length; j++)
                    {
                        mGoStr = "bowuguan/bihua/bihua5/tu5/" + (j + 1).ToString();
                        mGoS = "bowuguan/bihua/bihua5/tu5/" + (j + 1).ToString() + "/" + (j + 1).ToString();
                        mBlock5[j] = mTerrain.transform.Find(mGoStr);
                        mBlock55[j] = mTerrain.transform.Find(mGoS); ;
                        mBlock55[j].gameObject.GetComponent<MeshCollider>().enabled = true;
                        if (i < mBlockProxy.NowLevel)
                        {
                            mBlock5[j].Rotate(mBlockVecOne);
                        }
                        else if (i == mBlockProxy.NowLevel)
                        {
                            mBlock55[j].gameObject.GetComponent<MeshCollider>().enabled = true;
                            mBlock = mBlock5;
                            mBlockIsTurn = new int[mBlockProxy.LevelBoard.blockNum.Length];
                            mBlockProxy.LevelBoard.blockNum.CopyTo(mBlockIsTurn, 0);
                            mBlockRayLineNum = (int)System.Math.Sqrt(mBlockIsTurn.Length);
                            if (mBlockProxy.ListLevelBoard[4].blockNum[j] == 1)
                            {
                                mBlock5[j].Rotate(mBlockVecOne);
                            }
                        }
                        else
                        {
                            if (mBlockProxy.ListLevelBoard[4].blockNum[j] == 1)
                            {
                                mBlock5[j].Rotate(mBlockVecOne);
                            }
                        }
                    }
                    break;
                case 6:
                    // Same steps for the 6x6 grid of mural 6, using ListLevelBoard[5].
                    for (int j = 0; j < mBlock6.Length; j++)
                    {
                        mGoStr = "bowuguan/bihua/bihua6/tu6/" + (j + 1).ToString();
                        mGoS = "bowuguan/bihua/bihua6/tu6/" + (j + 1).ToString() + "/" + (j + 1).ToString();
                        mBlock6[j] = mTerrain.transform.Find(mGoStr);
                        mBlock66[j] = mTerrain.transform.Find(mGoS); ;
                        mBlock66[j].gameObject.GetComponent<MeshCollider>().enabled = true;
                        if (i < mBlockProxy.NowLevel)
                        {
                            mBlock6[j].Rotate(mBlockVecOne);
                        }
                        else if (i == mBlockProxy.NowLevel)
                        {
                            mBlock66[j].gameObject.GetComponent<MeshCollider>().enabled = true;
                            mBlock = mBlock6;
                            mBlockIsTurn = new int[mBlockProxy.LevelBoard.blockNum.Length];
                            mBlockProxy.LevelBoard.blockNum.CopyTo(mBlockIsTurn, 0);
                            mBlockRayLineNum = (int)System.Math.Sqrt(mBlockIsTurn.Length);
                            if (mBlockProxy.ListLevelBoard[5].blockNum[j] == 1)
                            {
                                mBlock6[j].Rotate(mBlockVecOne);
                            }
                        }
                        else
                        {
                            if (mBlockProxy.ListLevelBoard[5].blockNum[j] == 1)
                            {
                                mBlock6[j].Rotate(mBlockVecOne);
                            }
                        }
                    }
                    break;
                default:
                    break;
            }

        }
    }

    /// <summary>
    /// Runs when play can begin, either straight from InitPF or on the guide's Guild_CLOSE, and
    /// then wires the panel buttons.
    /// </summary>
    private void GuildClose()
   {
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, true);
        ButtonAddClik();
   }

    /// <summary>
    /// SHOWTIPS carries a BOTips result, TRIGGER_PRESSED is the fire input, TURNBLOCK carries an
    /// int and Guild_CLOSE ends the guide.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> NotificationList = new List<string>();
        NotificationList.Add("SHOWTIPS");
        NotificationList.Add("TRIGGER_PRESSED");
        NotificationList.Add("TURNBLOCK");
        NotificationList.Add("Guild_CLOSE");
        return NotificationList;
    }


    /// <summary>
    /// Routes notifications; SHOWTIPS VICTORY is also what VictoryTween sends after the win
    /// animation.
    /// </summary>
    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "SHOWTIPS":
                // Victory: record the result, move to the next level or mark all levels cleared,
                // then unlock in HallProxy.
                if ((BOTips)notification.Body == BOTips.VICTORY)
                {
                    // Tells listeners the trigger is released before the result panel appears.
                    Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
                    mBlockProxy.IsVictory = true;

                 
                    // BlockMaxClick keeps the fewest taps per level, with 0 meaning no record; a
                    // stored 12 and 9 taps now gives 9, while a stored 0 always takes mHitNum.
                    if (mHitNum < mBlockProxy.BlockMaxClick[mBlockProxy.NowLevel] || mBlockProxy.BlockMaxClick[mBlockProxy.NowLevel] == 0)
                    {
                        mBlockProxy.BlockMaxClick[mBlockProxy.NowLevel] = mHitNum;
                    }
                    // Saved under the finished level number, before NowLevel moves on.
                    mBlockProxy.SavePlayerPrefs(mBlockProxy.NowLevel);
                
                    mView.TipsVictoryNowkillEnemyNumValue = mBlockProxy.BlockMaxClick[mBlockProxy.NowLevel];


                    // NowLevel is incremented here, so a later reload of Battle_TurnBlock opens
                    // the next mural.
                    if (mBlockProxy.NowLevel < mBlockProxy.ListLevelBoard.Count)
                    {
                        mBlockProxy.NowLevel++;

                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                            mView.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG");
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            mView.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_VICTORYIMG_ENGLISH");
                        }
                    }
                    else
                    { mBlockProxy.IsTAS = true;
                    
                        // Last level finished: IsTAS makes the next trigger or Victory button
                        // return to Hall.
                        if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                        {
                            mView.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR");
                        }
                        else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                        {
                            mView.TipsVictoryTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_CLEAR_ENGLISH");
                        }
                    }
                        // Uses NowLevel after the increment, so finishing level 2 of 6 can raise
                        // the unlocked level to 3; on the last level NowLevel is unchanged.
                        if (mBlockProxy.NowLevel > mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType])
                        {
                            mHallProxy.GameMaxAllowableLevel[mHallProxy.gameType] = mBlockProxy.NowLevel;
                            mHallProxy.RecordPlayerPrefs(mHallProxy.gameType);
                            mHallProxy.SavePlayerPrefs("TURNBLOCK_LU_LEVEL");
                        }

                   

                   
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_VICTORY"));
                }
                else if ((BOTips)notification.Body == BOTips.DEFEATED)
                {
                    // Defeat: mark it, save and pick the localized defeat text; the trigger then
                    // returns to Hall.
                    Facadex.Instance.SendNotification("TRIGGER_PRESSED_UP");
                    mBlockProxy.IsDefeat = true;

                    mBlockProxy.SavePlayerPrefs(mBlockProxy.NowLevel);

                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TIP_DEFEATED"));

                    if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                    {
                        mView.TipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI");
                    }
                    else if (GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                    {
                        mView.TipsDefeatedTextImg.sprite = FilesManager.Instance.GetFile<Sprite>("TIP_DEFI_ENGLISH");
                    }

                }

                // Shown for every BOTips value, not only victory and defeat.
                mView.ShowTips((BOTips)notification.Body);
                // Trigger input only acts on the panel 0.65 seconds after it opens, when
                // ShowIsNotOpenStar sets isNotOpen.
                if (isNotOpenStar==false)
                {
                    isNotOpenStar = true;
                    GameMgr.Instance.SetGameCoroutine(ShowIsNotOpenStar());
                }
                    break;
            case "TRIGGER_PRESSED":
                // After victory or all-clear the trigger calls VictoryGameOver, after defeat it
                // returns to Hall, and during play it fires; panel actions wait for isNotOpen.
                if (mBlockProxy.IsTAS || mBlockProxy.IsVictory)
                {
                    if (isNotOpen==true)
                    {
                        VictoryGameOver();
                    }
               
                }
                else if (mBlockProxy.IsDefeat)
                {
                    if (isNotOpen==true)
                    {
                        SceneMgr.Instance.ChangeScene("Hall");
                    }
               
                }
                else
                {
                    // Normal play: each press casts one ray from the aim point.
                    OnFire();
                }
                break;
            case "TURNBLOCK":
                // The int body is cast but BasketComein only vibrates.
                BasketComein((int)notification.Body);
                break;
            case "Guild_CLOSE":
                // Guide finished, so the buttons are wired now.
                GuildClose();
                break;
        }
    }



    /// <summary>
    /// Delay before a result panel accepts the trigger, so a press still held from the last tap
    /// does not skip the panel.
    /// </summary>
    private IEnumerator ShowIsNotOpenStar()
    {
        yield return new WaitForSeconds(0.65f);
        isNotOpen = true;
    }

    /// <summary>
    /// Wires the back dialog and both result buttons; the defeat button returns to Hall directly.
    /// </summary>
    private void ButtonAddClik()
    {
        mView.BackBtn.onClick.AddListener(BackHall);
        mView.ConfirmBtn.onClick.AddListener(BackConfirm);
        mView.CancelBtn.onClick.AddListener(BackCancel);
        mView.DefBtn.onClick.AddListener(() => SceneMgr.Instance.ChangeScene("Hall"));
        mView.VicBtn.onClick.AddListener(VictoryGameOver);

    }

    private void BackConfirm()
    {
        SceneMgr.Instance.ChangeScene("Hall");
    }

    /// <summary>
    /// Closing the back dialog re-enables the trigger only while the level is still being played.
    /// </summary>
    private void BackCancel()
    {
        mView.Hideback();
        if (mBlockProxy.IsVictory == true || mBlockProxy.IsDefeat == true)
        {
            return;
        }
        else
        {
            ExternalConnectionScripts.Instance.canTrigger = true;
        }
    }

    private void RegisterModel()
    {
       
    }

    /// <summary>
    /// During play the back button opens a confirm dialog and disables the trigger; once the level
    /// has ended it goes straight to Hall.
    /// </summary>
    private void BackHall()
    {
        if (mBlockProxy.IsVictory || mBlockProxy.IsDefeat || mBlockProxy.IsTAS)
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
    /// Shared by the victory button and the trigger after a win; IsTAS is cleared so the next visit
    /// does not start in the all-clear state.
    /// </summary>
    private void VictoryGameOver()
    {
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
        if (mBlockProxy.IsTAS == true)
        {
            SceneMgr.Instance.ChangeScene("Hall");
            mBlockProxy.IsTAS = false;
        }
        else
        {
            // Reloads this scene, which InitPF builds for the NowLevel already advanced by the
            // victory handler.
            SceneMgr.Instance.ChangeScene("Battle_TurnBlock");
        }
    }

    private void DestroyAll()
    {
    }

    /// <summary>
    /// Casts a ray from the aim point along its forward axis and flips tiles when a current-level
    /// tile is hit.
    /// </summary>
    private void OnFire()
    {
        ray = new Ray(mView.FirePointImage.transform.position, mView.FirePointImage.transform.forward * 100);
        // Nothing happens when the ray hits nothing or a collider not tagged TurnBlock.
        if (Physics.Raycast(ray, out HitInfo))
        {
            GameObject go = HitInfo.collider.gameObject;
            // A hit is ignored while flip tweens run or after the grid is solved, so state and
            // tweens never overlap.
            if (go.tag.Equals("TurnBlock") && mIsTurn == false && mIsTurnVictory==false)
            {
                // The collider's grandparent is the "tuN" grid object; only grid N equal to
                // NowLevel is playable.
                if (go.transform.parent.parent.name=="tu"+mBlockProxy.NowLevel.ToString())
                {
                
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TURNBLOCK_HIT"));
                FxAudioSystem.Instance.Vibrate();

                // The collider object's name is the 1-based tile number; its 0-based index is that
                // minus one.
                mBlockRay = int.Parse(go.name);
                TurnBlockOnce(mBlockRay, mBlockRay - 1);


                // Both feedback animations start on every accepted tap.
                GameMgr.Instance.SetGameCoroutine(FingerScale());
                GameMgr.Instance.SetGameCoroutine(FingerCircleTween());
                }
                else
            {
                    // Hitting a locked mural shows a message at most once per second;
                    // ShowIsNotOpen clears the gate after 1 second.
                    if (isNotOpen==false)
                    { isNotOpen = true;
                    UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("blockIsNotOpenScore"));
                    GameMgr.Instance.SetGameCoroutine(ShowIsNotOpen());
                    }
                  
                }
            }
        }
    }

    /// <summary>
    /// Reopens the "not open" message gate; it writes the same isNotOpen flag ShowIsNotOpenStar
    /// sets.
    /// </summary>
    private IEnumerator ShowIsNotOpen()
    {
        yield return new WaitForSeconds(1);
        isNotOpen = false;
    }


    /// <summary>
    /// Flips the hit tile and its left, right, upper and lower neighbours; hitOnNum is 1-based and
    /// hitOnNumArray is that minus one. Each flip starts a 0.5 second tween and counts it in
    /// mTurnAllNum.
    /// </summary>
    private void TurnBlockOnce(int hitOnNum, int hitOnNumArray)
    {
        // Locks input until every tween started below has called IsCanHit.
        mIsTurn = true;

        // Toggle: state 1 turns back to zero degrees and becomes 0; state 0 turns to 180 and
        // becomes 1.
        if (mBlockIsTurn[hitOnNumArray] == 1)
        {
            mBlock[hitOnNumArray].DOLocalRotate(mBlockVecZero, 0.5f).OnComplete(() => { IsCanHit(); });
            mBlockIsTurn[hitOnNumArray] = 0;
            mTurnAllNum++;
        }
        else
        {
            mBlock[hitOnNumArray].DOLocalRotate(mBlockVecOne, 0.5f).OnComplete(() => { IsCanHit(); });
            mBlockIsTurn[hitOnNumArray] = 1;
            mTurnAllNum++;
        }


        // Right neighbour exists unless the tile ends a row; in a 3x3 grid tile 5 flips tile 6,
        // while tile 6 (6 % 3 == 0) has none.
        if ((hitOnNum) % mBlockRayLineNum != 0 && hitOnNum + 1 <= mBlockIsTurn.Length)
        {
            if (mBlockIsTurn[hitOnNumArray + 1] == 1)
            {
                mBlock[hitOnNumArray + 1].DOLocalRotate(mBlockVecZero, 0.5f).OnComplete(() => { IsCanHit(); });
                mBlockIsTurn[hitOnNumArray + 1] = 0;
                mTurnAllNum++;
            }
            else
            {
                mBlock[hitOnNumArray + 1].DOLocalRotate(mBlockVecOne, 0.5f).OnComplete(() => { IsCanHit(); });
                mBlockIsTurn[hitOnNumArray + 1] = 1;
                mTurnAllNum++;
            }
        }


        // Left neighbour exists unless the tile starts a row (remainder 1); tile 5 in a 3x3 grid
        // flips tile 4, tile 4 (4 % 3 == 1) has none.
        if ((hitOnNum) % mBlockRayLineNum != 1 && hitOnNum - 1 > 0)
        {
            if (mBlockIsTurn[hitOnNumArray - 1] == 1)
            {
                mBlock[hitOnNumArray - 1].DOLocalRotate(mBlockVecZero, 0.5f).OnComplete(() => { IsCanHit(); });
                mBlockIsTurn[hitOnNumArray - 1] = 0;
                mTurnAllNum++;
            }
            else
            {
                mBlock[hitOnNumArray - 1].DOLocalRotate(mBlockVecOne, 0.5f).OnComplete(() => { IsCanHit(); });
                mBlockIsTurn[hitOnNumArray - 1] = 1;
                mTurnAllNum++;
            }
        }


        // Row above exists when the number minus the row width is still positive: tile 5 - 3 = 2
        // flips tile 2, tile 2 - 3 = -1 flips none.
        if (hitOnNum - mBlockRayLineNum > 0)
        {
            if (mBlockIsTurn[hitOnNumArray - mBlockRayLineNum] == 1)
            {
                mBlock[hitOnNumArray - mBlockRayLineNum].DOLocalRotate(mBlockVecZero, 0.5f).OnComplete(() => { IsCanHit(); });
                mBlockIsTurn[hitOnNumArray - mBlockRayLineNum] = 0;
                mTurnAllNum++;
            }
            else
            {
                mBlock[hitOnNumArray - mBlockRayLineNum].DOLocalRotate(mBlockVecOne, 0.5f).OnComplete(() => { IsCanHit(); });
                mBlockIsTurn[hitOnNumArray - mBlockRayLineNum] = 1;
                mTurnAllNum++;
            }
        }

        // Row below exists when the number plus the row width stays within the grid: tile 5 + 3 =
        // 8 ≤ 9 flips tile 8, tile 7 + 3 = 10 flips none.
        if (hitOnNum + mBlockRayLineNum <= mBlockIsTurn.Length)
        {
            if (mBlockIsTurn[hitOnNumArray + mBlockRayLineNum] == 1)
            {
                mBlock[hitOnNumArray + mBlockRayLineNum].DOLocalRotate(mBlockVecZero, 0.5f).OnComplete(() => { IsCanHit(); });
                mBlockIsTurn[hitOnNumArray + mBlockRayLineNum] = 0;
                mTurnAllNum++;
            }
            else
            {
                mBlock[hitOnNumArray + mBlockRayLineNum].DOLocalRotate(mBlockVecOne, 0.5f).OnComplete(() => { IsCanHit(); });
                mBlockIsTurn[hitOnNumArray + mBlockRayLineNum] = 1;
                mTurnAllNum++;
            }
        }



        // Stops at the first tile in state 0; mIsTurnVictory is true only when every entry is 1.
        for (int i = 0; i < mBlockIsTurn.Length; i++)
        {
            if (mBlockIsTurn[i] == 0)
            {
                mIsTurnVictory = false;
                break;
            }
            else
            {
                mIsTurnVictory = true;
            }
        }

        // Every accepted tap counts, whether or not it solves the grid.
        mHitNum++;
        mView.BlockNumText.text = mHitNum.ToString();
        // Saved on each tap under the current level.
        mBlockProxy.SavePlayerPrefs(mBlockProxy.NowLevel);
        // The win animation starts only after the state check, and the tap tweens are still
        // running when it is queued.
        if (mIsTurnVictory)
        {
            GameMgr.Instance.SetGameCoroutine(VictoryTween());
        }
    }

    /// <summary>
    /// Win animation; the first wait of 0.5 seconds lets the last flip tweens finish. A 3x3 grid
    /// takes 0.5 + 0.45 + 0.45 + 0.5 + 0.2 = 2.1 seconds before SHOWTIPS VICTORY is sent.
    /// </summary>
    private IEnumerator VictoryTween()
    {
        yield return new WaitForSeconds(0.5f);
        // Sweeps each tile to zero degrees in order, 0.05 seconds apart.
        for (int i = 0; i < mBlock.Length; i++)
        {

            mBlock[i].DOLocalRotate(mBlockVecZero, 0.05f);
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TURNBLOCK_HIT"));
            yield return new WaitForSeconds(0.05f);
        }
        // Then turns them back to 180 degrees in reverse order, so the grid ends solved.
        for (int i = mBlock.Length - 1; i >= 0; i--)
        {

            mBlock[i].DOLocalRotate(mBlockVecOne, 0.05f);
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TURNBLOCK_HIT"));
            yield return new WaitForSeconds(0.05f);
        }

        // Only index 0 runs: the parent of the first tile, the grid container, pulses to 1.06 and
        // back to 1, then the loop breaks.
        for (int i = 0; i < mBlock.Length; i++)
        {
            if (i == 0)
            {
                mBlock[i].parent.DOScale(mBlockVecScaleTwo, 0.4f);
                yield return new WaitForSeconds(0.1f);
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TURNBLOCK_HIT"));
                yield return new WaitForSeconds(0.3f);

                mBlock[i].parent.DOScale(mBlockVecScaleOne, 0.1f);
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("TURNBLOCK_HIT"));
                yield return new WaitForSeconds(0.1f);

            }
            else
            {
                break;
            }
        }
        yield return new WaitForSeconds(0.2f);

        // Handled by this mediator's own SHOWTIPS case, which saves the result and opens the
        // victory panel.
        Facadex.Instance.SendNotification("SHOWTIPS", BOTips.VICTORY);
    }

    /// <summary>
    /// Tap feedback: the aim point shrinks, the finger tilts and the circle fades in, then
    /// everything returns over the next 0.2 to 0.3 seconds.
    /// </summary>
    private IEnumerator FingerScale()
    {
        mView.FirePointImage.transform.DOScale(mFingerVecScaleOne, 0.3f);
        mView.FingerImage.transform.DOLocalRotate(mFingerVecRotateOne, 0.3f);
        mView.CircleImage.transform.DOScale(mCircleVecScaleOne, 0.3f);
        mView.CircleImage.DOColor(mCircleVecAlphaOne, 0.2f);
        yield return new WaitForSeconds(0.3f);

        mView.FirePointImage.transform.DOScale(mFingerVecScaleTwo, 0.2f);
        mView.FingerImage.transform.DOLocalRotate(mFingerVecRotateTwo, 0.2f);
        mView.CircleImage.DOColor(mCircleVecAlphaTwo, 0.3f);
        yield return new WaitForSeconds(0.3f);
        // Resets the circle to 0.1 so the next tap grows it from small again.
        mView.CircleImage.transform.localScale = mCircleVecScaleTwo;
    }

    /// <summary>
    /// Shows the circle for about half a second, growing it to full size while fading in over 0.1
    /// seconds and out over 0.37.
    /// </summary>
    private IEnumerator FingerCircleTween()
    {
        yield return new WaitForSeconds(0.03f);
        mView.CircleImage.transform.gameObject.SetActive(true);
        mView.CircleImage.transform.DOScale(mCircleVecScaleOne, 0.47f);
            mView.CircleImage.DOColor(mCircleVecAlphaOne, 0.1f);
        yield return new WaitForSeconds(0.1f);
            mView.CircleImage.DOColor(mCircleVecAlphaTwo, 0.37f);
        yield return new WaitForSeconds(0.37f);

        mView.CircleImage.transform.gameObject.SetActive(false);
        // Leaves the circle hidden and small, as InitPF set it up.
        mView.CircleImage.transform.localScale = mCircleVecScaleTwo;
    }
    /// <summary>
    /// Completion callback of every flip tween; input returns when the count falls to zero, so 5
    /// flips need 5 callbacks.
    /// </summary>
    private void IsCanHit()
    {
        mTurnAllNum--;
        if (mTurnAllNum == 0)
        {
            mIsTurn = false;
        }
    }

    /// <summary>
    /// Vibrates the device when the TURNBLOCK notification arrives.
    /// </summary>
    private void BasketComein(int num)
    {
        FxAudioSystem.Instance.Vibrate();
    }

    public override void Update()
    {
        base.Update();

    }

    /// <summary>
    /// Teardown when the mediator is removed: camera feed off, coroutine stop requests, then
    /// removal of the mediator and its UI.
    /// </summary>
    public override void OnRemove()
    {
        ARCameraController.Instance.SetWebCamActive(false);

        // Each call hands GameMgr a new iterator from the coroutine method.
        GameMgr.Instance.StopGameCoroutine(VictoryTween());
        GameMgr.Instance.StopGameCoroutine(FingerScale());
        GameMgr.Instance.StopGameCoroutine(FingerCircleTween());
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpen());
        GameMgr.Instance.StopGameCoroutine(ShowIsNotOpenStar());

        base.OnRemove();
        // Removes itself by the name "TURNBLOCK_MEDIATOR" and destroys the view.
        Facadex.Instance.RemoveMediator("TURNBLOCK_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.TURNBLOCK_VIEW);
        DestroyAll();
    }

}
