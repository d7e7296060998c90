/*
 * Drives the level-select screen for whichever mini-game HallProxy currently names. On each enable
 * it picks one of three toggle panels, unlocks toggles up to the game's allowed level, sets
 * game-specific tag sprites and rebinds button and toggle handlers. A start click or a
 * trigger-press notification runs a coroutine that finds the first toggle that is on and writes
 * its 1-based level into that game's proxy and into ResourceManager. The coroutine then changes to
 * the game's battle scene. HallProxy's gameType, isOpenGame and GameMaxAllowableLevel steer every
 * step, and the PlaneLevelToggles array that InitSCPView stores on the view is read by all the
 * later steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps no level number of its own: the chosen level lives in the view's toggles until StartGame
/// copies it into the matching game proxy.
/// </summary>
public class SCPMediator : Mediatorx, IMediator
{
    /// <summary>
    /// Set with an "as" cast in the constructor, so it is null if the passed object is not an
    /// SCPView, and every later member access would then throw.
    /// </summary>
    private readonly SCPView _scpView;
    /// <summary>
    /// Looked up once at construction and kept as a reference, so each later read sees the proxy's
    /// current gameType, isOpenGame and level table, not values from construction time.
    /// </summary>
    private readonly HallProxy _hallProxy;
    /// <summary>
    /// Re-entry guard for StartGame. It is set when a start begins and cleared only in the two back
    /// handlers, so extra clicks or trigger presses during the half-second wait, or after it, do
    /// not queue a second scene change.
    /// </summary>
    private bool _inStartGame;

    /// <summary>
    /// The view and hall proxy are both fixed here and reused on every enable and notification;
    /// nothing else assigns these two readonly fields.
    /// </summary>
    public SCPMediator(string mediatorName, object obj) : base(mediatorName, obj)
    {
        _scpView = obj as SCPView;
        _hallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
    }


    /// <summary>
    /// Subscribes to a single notification name; a new list is built on each call.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add("TRIGGER_PRESSED");
        return list;
    }

    /// <summary>
    /// Only "TRIGGER_PRESSED" is handled; any other name falls through the switch with no effect.
    /// </summary>
    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "TRIGGER_PRESSED": // Trigger键按下
                // Presses that arrive while the view is hidden are ignored. While it is shown,
                // repeated presses still reach StartGame, whose _inStartGame check drops all but
                // the first.
                if (_scpView.isShow)
                {
                    // Hosted by GameMgr.Instance, the same host the start-button handlers use, so
                    // trigger and click starts share one guard flag and one code path.
                    GameMgr.Instance.StartCoroutine(StartGame());
                }

                break;
        }
    }

    /// <summary>
    /// Call order matters. InitSCPView assigns _scpView.PlaneLevelToggles, and both InitIcon and
    /// ButtonAddClik loop over that array, so running them first would act on the previous panel's
    /// toggles or on a null array.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        InitSCPView();
        InitIcon();
        ButtonAddClik();
    }

    /// <summary>
    /// Lays out the screen for the current mode and game, picks the toggle panel, then clears all
    /// toggles and locks or unlocks each one from the game's maximum allowed level.
    /// </summary>
    private void InitSCPView()
    {
        // isOpenGame false shows IslandBg and the clickable BackBg, and hides the back button and
        // start line. True gives the reverse set, so exactly one of BackBg and BackBtn is visible
        // in either mode.
        if (!_hallProxy.isOpenGame)
        {
            _scpView.IslandBg.SetActive(true);
            _scpView.NormalBg.SetActive(false);
            _scpView.BackBg.gameObject.SetActive(true);
            _scpView.BackBtn.gameObject.SetActive(false);
            _scpView.StartLine.gameObject.SetActive(false);
        }
        else
        {
            _scpView.IslandBg.SetActive(false);
            _scpView.NormalBg.SetActive(true);
            _scpView.BackBg.gameObject.SetActive(false);
            _scpView.BackBtn.gameObject.SetActive(true);
            _scpView.StartLine.gameObject.SetActive(true);
        }

        // Both calls run with false arguments on every enable, before any panel is chosen and
        // whatever the mode or game.
        ExternalConnectionScripts.Instance.OpenTestVirtual(false, false);
        ExternalConnectionScripts.Instance.BackHall(false);

        // This list only matters when isOpenGame is true: listed types use Plane0, others use
        // Plane1. With isOpenGame false both branches pick Plane2, so every game shares one panel
        // in that mode.
        if (_hallProxy.gameType == GameType.PlaneFighting ||
            _hallProxy.gameType == GameType.QiangTanDengLu
            || _hallProxy.gameType == GameType.ShootBalloon
            || _hallProxy.gameType == GameType.TurnBlock
            || _hallProxy.gameType == GameType.FruitShoot
            || _hallProxy.gameType == GameType.ShootMushroom
            || _hallProxy.gameType == GameType.SkiingAdventure
            || _hallProxy.gameType == GameType.OutOfMaze
            || _hallProxy.gameType == GameType.AgentTask
            || _hallProxy.gameType == GameType.DangerousAmbush
            || _hallProxy.gameType == GameType.ZombieEncircling
            || _hallProxy.gameType == GameType.CityHunter
            || _hallProxy.gameType == GameType.IslandHunting
            || _hallProxy.gameType == GameType.ColosseumKing
            || _hallProxy.gameType == GameType.KillOrcs
            || _hallProxy.gameType == GameType.PrisonBreak
            || _hallProxy.gameType == GameType.AerialVehicle
            || _hallProxy.gameType == GameType.BearRun
            || _hallProxy.gameType == GameType.DoArithmetic
            || _hallProxy.gameType == GameType.ColorMaster
            || _hallProxy.gameType == GameType.RememberWord
            || _hallProxy.gameType == GameType.IdiomEliminate
           || _hallProxy.gameType == GameType.ChristmasGift
           || _hallProxy.gameType == GameType.TankBattle
               || _hallProxy.gameType == GameType.GuessRiddle
           )
        {
            // Mode check repeated inside each branch; the false case here is identical to the one
            // in the else branch below.
            if (!_hallProxy.isOpenGame)
            {
                _scpView.Plane0.SetActive(false);
                _scpView.Plane1.SetActive(false);
                _scpView.Plane2.SetActive(true);
                // The view's array is replaced with this panel's toggles. GetComponentsInChildren
                // without includeInactive returns only components on active objects, so toggles
                // under inactive children of Plane2 are left out of every later loop.
                _scpView.PlaneLevelToggles = _scpView.Plane2.transform.GetComponentsInChildren<Toggle>();
            }
            else
            {
                // Open mode for the listed games: the other two panels are hidden before Plane0 is
                // shown, so only one panel is ever active.
                _scpView.Plane1.SetActive(false);
                _scpView.Plane2.SetActive(false);
                _scpView.Plane0.SetActive(true);
                // Array order follows Unity's hierarchy traversal, so a toggle's index here is its
                // level number minus one in StartGame.
                _scpView.PlaneLevelToggles = _scpView.Plane0.transform.GetComponentsInChildren<Toggle>();
            }
        }
        else
        {
            if (!_hallProxy.isOpenGame)
            {
                // Same closed-mode layout as the first branch: Plane2 active, the rest hidden.
                _scpView.Plane0.SetActive(false);
                _scpView.Plane1.SetActive(false);
                _scpView.Plane2.SetActive(true);
                _scpView.PlaneLevelToggles = _scpView.Plane2.transform.GetComponentsInChildren<Toggle>();
            }
            else
            {
                _scpView.Plane0.SetActive(false);
                _scpView.Plane2.SetActive(false);
                _scpView.Plane1.SetActive(true);
                // Open mode for unlisted games: Plane1's toggles become the level list that
                // InitIcon, ButtonAddClik and StartGame all read.
                _scpView.PlaneLevelToggles = _scpView.Plane1.transform.GetComponentsInChildren<Toggle>();
            }
        }

        // Number of leading toggles that are unlocked for this game. It is looked up by the
        // current gameType, so the table must hold an entry for every type that reaches this
        // screen.
        int maxLevel = _hallProxy.GameMaxAllowableLevel[_hallProxy.gameType];
        // Clearing every toggle first means only ChooseCheckPoint below decides the starting
        // selection. Toggle.isOn fires onValueChanged when the value changes, and the listeners
        // from an earlier enable are still attached here because ButtonAddClik runs after this
        // method.
        foreach (Toggle toggle in _scpView.PlaneLevelToggles) toggle.isOn = false;
        // Example with five toggles and maxLevel 3: indices 0, 1 and 2 are unlocked and index 2 is
        // chosen, while 3 and 4 are locked. With maxLevel 0 every toggle is locked and none is
        // chosen.
        for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
        {
            if (i < maxLevel)
            {
                // The mode is passed so the view can style locked and unlocked toggles differently
                // in open and closed layouts.
                _scpView.UnLock(i, _hallProxy.isOpenGame);
                // Only the last unlocked index is chosen. If maxLevel is larger than the toggle
                // count, i never reaches maxLevel - 1, so every toggle unlocks and none is chosen
                // here.
                if (i == maxLevel - 1)
                {
                    _scpView.ChooseCheckPoint(i);
                }
            }
            else
            {
                // Indices at or beyond maxLevel are locked; with maxLevel 3 that is index 3
                // upward, which StartGame would report as level 4 and above.
                _scpView.Lock(i, _hallProxy.isOpenGame);
            }
        }
    }

    /// <summary>
    /// Loads the sprite pair for the current game and puts it on every toggle's normal and selected
    /// tag images. It depends on PlaneLevelToggles having been set by InitSCPView.
    /// </summary>
    private void InitIcon()
    {
        Sprite[] sprites = null;
        // Each game type maps to one FilesManager key for a Sprite[] asset. This switch accepts
        // the same set of game types that StartGame has cases for.
        switch (_hallProxy.gameType)
        {
            case GameType.PlaneFighting:
                // Keys are passed to FilesManager exactly as written; the loop below expects the
                // returned array to hold at least two sprites.
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_PF");
                break;
            case GameType.QiangTanDengLu:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_OB");
                break;
            case GameType.UltimateFrisbee:
                // UltimateFrisbee is not in InitSCPView's list, so in open mode these sprites go
                // onto Plane1's toggles.
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_FS");
                break;
            case GameType.PlayBottle:
                // PlayBottle gets its own key here, while in StartGame its proxy key breaks from
                // the "..._PROXY" form of the others.
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_PB");
                break;
            case GameType.ShootBalloon:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_SB");
                break;
            case GameType.Basketball:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_BB");
                break;
            case GameType.MoleAttack:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_MA");
                break;
            case GameType.TurnBlock:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_TB");
                break;
            case GameType.FruitShoot:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_FRUITSHOOT");
                break;
            case GameType.ShootPractice:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_SHOOTPRACTICE");
                break;
            case GameType.ShootMushroom:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_SHOOTMUSHROOM");
                break;
            case GameType.SpaceShooter:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_SPACESHOOTER");
                break;
            case GameType.CatchZoon:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_SHOOTMUSHROOM");
                break;
            case GameType.StickPin:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_STICKPIN");
                break;
            case GameType.RingToss:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_RINGTOSS");
                break;
            case GameType.DoubleGold:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_DOUBLEGOLD");
                break;
            case GameType.GolfPlay:
                // The key string is used exactly as spelled; changing it means changing the
                // asset's registered name too.
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_GLOFPLAY");
                break;
            case GameType.CastleBattle:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_CASTLEBATTLE");
                break;
            case GameType.SkiingAdventure:
                // SkiingAdventure is in InitSCPView's list, so its sprites land on Plane0 in open
                // mode and on Plane2 otherwise.
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_SKIINGADVENTURE");
                break;
            case GameType.PlayDart:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_PLAYDART");
                break;
            case GameType.MemoryRoom:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_MEMORYROOM");
                break;
            case GameType.JumpBird:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_JUMPBIRD");
                break;
            case GameType.OutOfMaze:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_MAZE");
                break;
            case GameType.AgentTask:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_AGENTTASK");
                break;
            case GameType.PolarVehicle:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_POLARVEHICLE");
                break;
            case GameType.DangerousAmbush:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_DANGEROUSAMBUSH");
                break;
            case GameType.ZombieEncircling:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_ZOMBIEENCIRCLING");
                break;
            case GameType.HuntingTitan:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_HUNTINGTITAN");
                break;
            case GameType.CityHunter:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_CITYHUNTER");
                break;
            case GameType.IslandHunting:
                // Key used for IslandHunting; the GunBattle case below passes the same string.
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_ISLANDHUNTING");
                break;
            case GameType.GunBattle:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_ISLANDHUNTING");
                break;
            case GameType.ColosseumKing:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_COLOSSEUMKING");
                break;
            case GameType.KillOrcs:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_KILLORCS");
                break;
            case GameType.PrisonBreak:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_PRISONBREAK");
                break;
            case GameType.AerialVehicle:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_AERIALVEHICLE");
                break;
            case GameType.BearRun:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_BEARRUN");
                break;
            case GameType.DoArithmetic:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_DOARITHMETIC");
                break;
            case GameType.ColorMaster:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_COLORMASTER");
                break;
            case GameType.RememberWord:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_REMEMBERWORD");
                break;
            case GameType.ChristmasGift:
                // Seasonal and word games follow the same pattern: one key per type, and the pair
                // applies to every toggle regardless of whether it is locked.
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_CHRISTMASGIFT");
                break;
            case GameType.IdiomEliminate:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_IDIOMELIMINATE");
                break;
             case GameType.TankBattle:
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_TANKBATTLE");
                break;
                  case GameType.GuessRiddle:
                // Last listed type; a new game needs a case here, a case in StartGame and an entry
                // in GameMaxAllowableLevel, or enabling this screen for it fails.
                sprites = FilesManager.Instance.GetFile<Sprite[]>("SCP_TEX_GUESSRIDDLE");
                break;
            default:
                // Thrown for any unlisted game type. Because OnEnable calls this before
                // ButtonAddClik, the throw also leaves the back, start and toggle handlers
                // un-rebound for that enable.
                throw new ArgumentOutOfRangeException();
        }

        // Every toggle gets the same two sprites. Each toggle needs a child "tag" and a child
        // "Selected" with its own "tag", both carrying an Image; Transform.Find returns null for a
        // missing path, and the GetComponent call then throws.
        for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
        {
            Image tagImage = _scpView.PlaneLevelToggles[i].transform.Find("tag").GetComponent<Image>();
            Image selectedTagImage = _scpView.PlaneLevelToggles[i].transform.Find("Selected").Find("tag").GetComponent<Image>();
            // Index 0 goes on the always-visible tag image.
            tagImage.sprite = sprites[0];
            // Index 1 goes on the tag under "Selected", so an array with fewer than two sprites
            // throws IndexOutOfRangeException here.
            selectedTagImage.sprite = sprites[1];
        }
    }

    /// <summary>
    /// Rebinds every interactive control for the current mode. OnEnable runs on each show, so each
    /// binding first removes earlier handlers to stop one click from running the same action
    /// several times.
    /// </summary>
    private void ButtonAddClik()
    {
        // RemoveAllListeners clears only listeners added from code, not ones wired in the
        // Inspector, so Inspector-set actions on these buttons would still run too.
        _scpView.BackBtn.onClick.RemoveAllListeners();
        _scpView.BackBtn.onClick.AddListener(() =>
        {
            // Clearing the guard here is the only way a later StartGame can run again after one
            // has begun.
            _inStartGame = false;
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
            // ColorMaster returns to the CGM_VIEW screen; every other game returns to the hall.
            // BackBtn is only visible in open mode, so this split applies there.
            if (_hallProxy.gameType == GameType.ColorMaster)
            {
                //返回色彩之光游戏选关界面
                UIManager.Instance.HideUI(UIViewID.SCP_VIEW);
                // Hide runs before show, so the two views are never active together after the
                // click.
                UIManager.Instance.ShowUI(UIViewID.CGM_VIEW);
            }
            else
            {
                UIManager.Instance.HideUI(UIViewID.SCP_VIEW);
                UIManager.Instance.ShowUI(UIViewID.HALL_VIEW);
            }
        });
        _scpView.BackBg.onClick.RemoveAllListeners();
        // BackBg is only shown in closed mode and always returns to the hall, ColorMaster
        // included.
        _scpView.BackBg.onClick.AddListener(() =>
        {
            _inStartGame = false;
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
            UIManager.Instance.HideUI(UIViewID.SCP_VIEW);
            UIManager.Instance.ShowUI(UIViewID.HALL_VIEW);
        });
        // Closed mode shows and binds StartGameOpen, while open mode shows and binds StartGame.
        // Only the visible button is rebound, and both run the same coroutine as the trigger
        // notification.
        if (!_hallProxy.isOpenGame)
        {
            _scpView.StartGameOpen.gameObject.SetActive(true);
            _scpView.StartGame.gameObject.SetActive(false);
            _scpView.StartGameOpen.onClick.RemoveAllListeners();
            _scpView.StartGameOpen.onClick.AddListener(() => { GameMgr.Instance.StartCoroutine(StartGame()); });
        }
        else
        {
            _scpView.StartGameOpen.gameObject.SetActive(false);
            _scpView.StartGame.gameObject.SetActive(true);
            _scpView.StartGame.onClick.RemoveAllListeners();
            _scpView.StartGame.onClick.AddListener(() => { GameMgr.Instance.StartCoroutine(StartGame()); });
        }

        // Toggle handlers only play the click sound. The chosen level is not stored here;
        // StartGame reads each toggle's isOn at launch time.
        foreach (var toggle in _scpView.PlaneLevelToggles)
        {
            toggle.onValueChanged.RemoveAllListeners();
            // The isOn argument is ignored, so the sound plays both when a toggle turns on and
            // when a grouped toggle turns off as a side effect.
            toggle.onValueChanged.AddListener((isOn) =>
            {
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_TOUCHBTN"));
            });
        }
    }

    /// <summary>
    /// Plays the click effect and sound, waits half a second, then stores the selected level in the
    /// current game's proxy and loads that game's scene. Every case below repeats one pattern with
    /// a different proxy key and scene name.
    /// </summary>
    private IEnumerator StartGame()
    {
        // Drop a call while another start is in flight or has already run, so double clicks or
        // trigger presses do not trigger two scene loads.
        if (_inStartGame)
        {
            yield break;
        }

        // Set before the first yield, so a second call made in the same frame already sees the
        // flag.
        _inStartGame = true;
        _scpView.ClikFx.Play(true);
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("UI_STARTGAMEBTN"));
        // WaitForSeconds uses scaled time, so the delay stretches with Time.timeScale and never
        // ends while it is 0.
        yield return new WaitForSeconds(0.5f);


        // Example: if the third toggle is the first one on, NowLevel and mNowLevel both become 3.
        // There is no default, so a game type without a case only plays the effect and sound,
        // changes no scene and leaves _inStartGame set.
        switch (_hallProxy.gameType)
        {
            case GameType.PlaneFighting:
                // RetrieveProxy looks the proxy up by exact key; the "as" cast yields null if
                // nothing is registered under it or the registered proxy is of another type.
                PFProxy pfProxy = Facadex.Instance.RetrieveProxy("PF_PROXY") as PFProxy;
                // The loop stops at the first toggle that is on. If none is on, for example when
                // maxLevel was 0 and nothing was chosen, neither proxy nor ResourceManager is
                // written and the level from the previous run stays.
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        // With a null proxy the level is skipped but the scene below still loads.
                        if (pfProxy != null)
                        {
                            // Indices start at 0 and levels at 1, so index i becomes level i + 1.
                            pfProxy.NowLevel = i + 1;
                            // ResourceManager receives the same value the proxy holds.
                            ResourceManager.Instance.mNowLevel = pfProxy.NowLevel;
                        }

                        break;
                    }
                }

                // Scene change happens whether or not a level was written above.
                SceneMgr.Instance.ChangeScene("Battle_PF");
                break;
            // UltimateFrisbee uses Plane1 in open mode, so its index-to-level mapping follows that
            // panel's toggle order.
            case GameType.UltimateFrisbee:
                FSProxy fsProxy = Facadex.Instance.RetrieveProxy("FS_PROXY") as FSProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (fsProxy != null)
                        {
                            fsProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = fsProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_FS");
                break;
            case GameType.PlayBottle:
                // This proxy key is "BoProxy", not an uppercase "..._PROXY" string, so it must
                // match that registration exactly.
                BoProxy boProxy = Facadex.Instance.RetrieveProxy("BoProxy") as BoProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (boProxy != null)
                        {
                            boProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = boProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_PlayBottle");
                break;
            case GameType.QiangTanDengLu:
                // QiangTanDengLu's proxy key "OB_PROXY" and scene "BATTLE_OB" share the letters of
                // its icon key "SCP_TEX_OB".
                OBProxy obProxy = Facadex.Instance.RetrieveProxy("OB_PROXY") as OBProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (obProxy != null)
                        {
                            obProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = obProxy.NowLevel;
                        }

                        break;
                    }
                }

                // This scene name is written in upper case, unlike the "Battle_" prefix most cases
                // use, and is passed exactly as written.
                SceneMgr.Instance.ChangeScene("BATTLE_OB");
                break;
            // The remaining cases follow one pattern: fetch a proxy by key, write the first
            // selected level, then load a scene named "Battle_" plus the game name.
            case GameType.ShootBalloon:
                ShootBalloonProxy shootBalloonProxy =
                    Facadex.Instance.RetrieveProxy("SHOOTBALLOON_PROXY") as ShootBalloonProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (shootBalloonProxy != null)
                        {
                            shootBalloonProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = shootBalloonProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_ShootBalloon");
                break;
            // Basketball uses Plane1 in open mode.
            case GameType.Basketball:
                BasketballProxy basketballProxy =
                    Facadex.Instance.RetrieveProxy("BASKETBALL_PROXY") as BasketballProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (basketballProxy != null)
                        {
                            basketballProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = basketballProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_Basketball");
                break;
            // MoleAttack follows the same pattern with "MOLEATTACK_PROXY" and "Battle_MoleAttack".
            case GameType.MoleAttack:
                MoleAttackProxy moleAttackProxy =
                    Facadex.Instance.RetrieveProxy("MOLEATTACK_PROXY") as MoleAttackProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (moleAttackProxy != null)
                        {
                            moleAttackProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = moleAttackProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_MoleAttack");
                break;
            // TurnBlock is in InitSCPView's list, so in open mode its levels come from Plane0's
            // toggles.
            case GameType.TurnBlock:
                TurnBlockProxy turnBlockProxy =
                    Facadex.Instance.RetrieveProxy("TURNBLOCK_PROXY") as TurnBlockProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (turnBlockProxy != null)
                        {
                            turnBlockProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = turnBlockProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_TurnBlock");
                break;
            case GameType.FruitShoot:
                FruitShootProxy fruitShootProxy =
                    Facadex.Instance.RetrieveProxy("FRUITSHOOT_PROXY") as FruitShootProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (fruitShootProxy != null)
                        {
                            fruitShootProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = fruitShootProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_FruitShoot");
                break;
            // ShootPractice is not in InitSCPView's list, so in open mode its levels are read from
            // Plane1.
            case GameType.ShootPractice:
                ShootPracticeProxy shootPracticeProxy =
                    Facadex.Instance.RetrieveProxy("SHOOTPRACTICE_PROXY") as ShootPracticeProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (shootPracticeProxy != null)
                        {
                            shootPracticeProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = shootPracticeProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_ShootPractice");
                break;
            case GameType.ShootMushroom:
                ShootMushroomProxy shootMushroomProxy =
                    Facadex.Instance.RetrieveProxy("SHOOTMUSHROOM_PROXY") as ShootMushroomProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (shootMushroomProxy != null)
                        {
                            shootMushroomProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = shootMushroomProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_ShootMushroom");
                break;
            // The local is named spaceShootProxy but is typed SpaceShooterProxy and fetched by
            // "SPACESHOOTER_PROXY".
            case GameType.SpaceShooter:
                SpaceShooterProxy spaceShootProxy =
                    Facadex.Instance.RetrieveProxy("SPACESHOOTER_PROXY") as SpaceShooterProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (spaceShootProxy != null)
                        {
                            spaceShootProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = spaceShootProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_SpaceShooter");
                break;
            // CatchZoon has its own proxy and scene here, although its icon key in InitIcon is the
            // one ShootMushroom uses.
            case GameType.CatchZoon:
                CatchZoonProxy catchZoonProxy = Facadex.Instance.RetrieveProxy("CATCHZOON_PROXY") as CatchZoonProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (catchZoonProxy != null)
                        {
                            catchZoonProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = catchZoonProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_CatchZoon");
                break;
            case GameType.StickPin:
                StickPinProxy stickPinProxy = Facadex.Instance.RetrieveProxy("STICKPIN_PROXY") as StickPinProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (stickPinProxy != null)
                        {
                            stickPinProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = stickPinProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_StickPin");
                break;
            // RingToss uses Plane1 in open mode; the mapping is still index plus one.
            case GameType.RingToss:
                RingTossProxy ringTossProxy = Facadex.Instance.RetrieveProxy("RINGTOSS_PROXY") as RingTossProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (ringTossProxy != null)
                        {
                            ringTossProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = ringTossProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_RingToss");
                break;
            case GameType.DoubleGold:
                DoubleGoldProxy doubleGoldProxy =
                    Facadex.Instance.RetrieveProxy("DOUBLEGOLD_PROXY") as DoubleGoldProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (doubleGoldProxy != null)
                        {
                            doubleGoldProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = doubleGoldProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_DoubleGold");
                break;
            // GolfPlay's proxy key and scene name follow the pattern, unlike the spelling of its
            // icon key.
            case GameType.GolfPlay:
                GolfPlayProxy golfPlayProxy = Facadex.Instance.RetrieveProxy("GOLFPLAY_PROXY") as GolfPlayProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (golfPlayProxy != null)
                        {
                            golfPlayProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = golfPlayProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_GolfPlay");
                break;
            case GameType.CastleBattle:
                CastleBattleProxy castleBattleProxy = Facadex.Instance.RetrieveProxy("CASTLEBATTLE_PROXY") as CastleBattleProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (castleBattleProxy != null)
                        {
                            castleBattleProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = castleBattleProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_CastleBattle");
                break;
            // SkiingAdventure reads its level from Plane0 in open mode and from Plane2 in closed
            // mode.
            case GameType.SkiingAdventure:
                SkiingAdventureProxy skiingAdventureProxy =
                    Facadex.Instance.RetrieveProxy("SKIINGADVENTURE_PROXY") as SkiingAdventureProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (skiingAdventureProxy != null)
                        {
                            skiingAdventureProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = skiingAdventureProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_SkiingAdventure");
                break;
            case GameType.PlayDart:
                PlayDartProxy playDartProxy =
                    Facadex.Instance.RetrieveProxy("PLAYDART_PROXY") as PlayDartProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (playDartProxy != null)
                        {
                            playDartProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = playDartProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_PlayDart");
                break;
            // MemoryRoom follows the same pattern with "MEMORYROOM_PROXY" and "Battle_MemoryRoom".
            case GameType.MemoryRoom:
                MemoryRoomProxy memoryRoomProxy = Facadex.Instance.RetrieveProxy("MEMORYROOM_PROXY") as MemoryRoomProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (memoryRoomProxy != null)
                        {
                            memoryRoomProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = memoryRoomProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_MemoryRoom");
                break;
            case GameType.JumpBird:
                JumpBirdProxy jumpBirdProxy = Facadex.Instance.RetrieveProxy("JUMPBIRD_PROXY") as JumpBirdProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (jumpBirdProxy != null)
                        {
                            jumpBirdProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = jumpBirdProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_JumpBird");
                break;
            // OutOfMaze's scene is "Battle_OutOfMaze", while its icon key in InitIcon is the
            // shorter "SCP_TEX_MAZE".
            case GameType.OutOfMaze:
                OutOfMazeProxy outOfMazeProxy =
                    Facadex.Instance.RetrieveProxy("OUTOFMAZE_PROXY") as OutOfMazeProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (outOfMazeProxy != null)
                        {
                            outOfMazeProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = outOfMazeProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_OutOfMaze");
                break;
            case GameType.AgentTask:
                AgentTaskProxy agentTaskProxy =
                    Facadex.Instance.RetrieveProxy("AGENTTASK_PROXY") as AgentTaskProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (agentTaskProxy != null)
                        {
                            agentTaskProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = agentTaskProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_AgentTask");
                break;
            // PolarVehicle is outside InitSCPView's list, so in open mode its toggles come from
            // Plane1.
            case GameType.PolarVehicle:
                PolarVehicleProxy polarVehicleProxy =
                    Facadex.Instance.RetrieveProxy("POLARVEHICLE_PROXY") as PolarVehicleProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (polarVehicleProxy != null)
                        {
                            polarVehicleProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = polarVehicleProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_PolarVehicle");
                break;
            case GameType.DangerousAmbush:
                DangerousAmbushProxy dangerousAmbushProxy =
                    Facadex.Instance.RetrieveProxy("DANGEROUSAMBUSH_PROXY") as DangerousAmbushProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (dangerousAmbushProxy != null)
                        {
                            dangerousAmbushProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = dangerousAmbushProxy.NowLevel;
                        }

                        break;
                    }
                }
                // Loads even if the DangerousAmbush proxy was missing and no level was written.
                SceneMgr.Instance.ChangeScene("Battle_DangerousAmbush");
                break;
            case GameType.ZombieEncircling:
                ZombieEncirclingProxy zombieEncirclingProxy =
                    Facadex.Instance.RetrieveProxy("ZOMBIEENCIRCLING_PROXY") as ZombieEncirclingProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (zombieEncirclingProxy != null)
                        {
                            zombieEncirclingProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = zombieEncirclingProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_ZombieEncircling");
                break;
            // HuntingTitan uses Plane1 in open mode.
            case GameType.HuntingTitan:
                HuntingTitanProxy huntingTitanProxy =
                    Facadex.Instance.RetrieveProxy("HUNTINGTITAN_PROXY") as HuntingTitanProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (huntingTitanProxy != null)
                        {
                            huntingTitanProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = huntingTitanProxy.NowLevel;
                        }

                        break;
                    }
                }
                SceneMgr.Instance.ChangeScene("Battle_HuntingTitan");
                break;
            case GameType.CityHunter:
                CityHunterProxy cityHunterProxy =
                    Facadex.Instance.RetrieveProxy("CITYHUNTER_PROXY") as CityHunterProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (cityHunterProxy != null)
                        {
                            cityHunterProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = cityHunterProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_CityHunter");
                break;
            case GameType.IslandHunting:
                IslandHuntingProxy islandHuntingProxy =
                    Facadex.Instance.RetrieveProxy("ISLANDHUNTING_PROXY") as IslandHuntingProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (islandHuntingProxy != null)
                        {
                            islandHuntingProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = islandHuntingProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_IslandHunting");
                break;
            // GunBattle has its own proxy key, while its icons come from the key IslandHunting
            // uses.
            case GameType.GunBattle:
                GunBattleProxy gunBattleProxy =
                    Facadex.Instance.RetrieveProxy("GUNBATTLE_PROXY") as GunBattleProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (gunBattleProxy != null)
                        {
                            gunBattleProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = gunBattleProxy.NowLevel;
                        }

                        break;
                    }
                }

                // Another upper-case scene name, passed exactly as written.
                SceneMgr.Instance.ChangeScene("BATTLE_GUNBATTLE");
                break;
            case GameType.ColosseumKing:
                ColosseumKingProxy colosseumKingProxy =
                    Facadex.Instance.RetrieveProxy("COLOSSEUMKING_PROXY") as ColosseumKingProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (colosseumKingProxy != null)
                        {
                            colosseumKingProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = colosseumKingProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_ColosseumKing");
                break;
            // KillOrcs follows the pattern with "KILLORCS_PROXY".
            case GameType.KillOrcs:
                KillOrcsProxy killOrcsProxy = Facadex.Instance.RetrieveProxy("KILLORCS_PROXY") as KillOrcsProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (killOrcsProxy != null)
                        {
                            killOrcsProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = killOrcsProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_KillOrcs");
                break;
            case GameType.PrisonBreak:
                PrisonBreakProxy prisonBreakProxy =
                    Facadex.Instance.RetrieveProxy("PRISONBREAK_PROXY") as PrisonBreakProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (prisonBreakProxy != null)
                        {
                            prisonBreakProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = prisonBreakProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_PrisonBreak");
                break;
            // AerialVehicle is in InitSCPView's list and reads its level from Plane0 in open mode.
            case GameType.AerialVehicle:
                AerialVehicleProxy aerialVehicleProxy =
                    Facadex.Instance.RetrieveProxy("AERIALVEHICLE_PROXY") as AerialVehicleProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (aerialVehicleProxy != null)
                        {
                            aerialVehicleProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = aerialVehicleProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_AerialVehicle");
                break;
            case GameType.BearRun:
                BearRunProxy bearRunProxy =
                    Facadex.Instance.RetrieveProxy("BEARRUN_PROXY") as BearRunProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (bearRunProxy != null)
                        {
                            bearRunProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = bearRunProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_BearRun");
                break;
            // DoArithmetic follows the same pattern with "DOARITHMETIC_PROXY" and
            // "Battle_DoArithmetic".
            case GameType.DoArithmetic:
                DoArithmeticProxy doArithmeticProxy =
                    Facadex.Instance.RetrieveProxy("DOARITHMETIC_PROXY") as DoArithmeticProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (doArithmeticProxy != null)
                        {
                            doArithmeticProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = doArithmeticProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_DoArithmetic");
                break;
            // For ColorMaster, the back button on this screen leads to CGM_VIEW instead of the
            // hall, but starting a level works like every other game.
            case GameType.ColorMaster:
                ColorMasterProxy colorMasterProxy =
                    Facadex.Instance.RetrieveProxy("COLORMASTER_PROXY") as ColorMasterProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (colorMasterProxy != null)
                        {
                            colorMasterProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = colorMasterProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_ColorMaster");
                break;
            case GameType.RememberWord:
                RememberWordProxy rememberWordProxy =
                    Facadex.Instance.RetrieveProxy("REMEMBERWORD_PROXY") as RememberWordProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (rememberWordProxy != null)
                        {
                            rememberWordProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = rememberWordProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_RememberWord");
                break;
            // ChristmasGift uses the Plane0 panel in open mode.
            case GameType.ChristmasGift:
                ChristmasGiftProxy christmasGiftProxy =
                    Facadex.Instance.RetrieveProxy("CHRISTMASGIFT_PROXY") as ChristmasGiftProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (christmasGiftProxy != null)
                        {
                            christmasGiftProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = christmasGiftProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_ChristmasGift");
                break;
            // IdiomEliminate follows the same pattern with "IDIOMELIMINATE_PROXY".
            case GameType.IdiomEliminate:
                IdiomEliminateProxy idiomEliminateProxy =
                    Facadex.Instance.RetrieveProxy("IDIOMELIMINATE_PROXY") as IdiomEliminateProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (idiomEliminateProxy != null)
                        {
                            idiomEliminateProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = idiomEliminateProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_IdiomEliminate");
                break;
            
            // TankBattle follows the same pattern with "TANKBATTLE_PROXY" and "Battle_TankBattle".
            case GameType.TankBattle:
                TankBattleProxy tankBattleProxy =
                    Facadex.Instance.RetrieveProxy("TANKBATTLE_PROXY") as TankBattleProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (tankBattleProxy != null)
                        {
                            tankBattleProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = tankBattleProxy.NowLevel;
                        }

                        break;
                    }
                }

                SceneMgr.Instance.ChangeScene("Battle_TankBattle");
                break;
                
            // Final case. A game added here also needs a case in InitIcon, where a missing type
            // throws, and an entry in GameMaxAllowableLevel.
            case GameType.GuessRiddle:
                GuessRiddleProxy guessRiddleProxy =
                    Facadex.Instance.RetrieveProxy("GUESSRIDDLE_PROXY") as GuessRiddleProxy;
                for (int i = 0; i < _scpView.PlaneLevelToggles.Length; i++)
                {
                    if (!_scpView.PlaneLevelToggles[i].isOn)
                    {
                        continue;
                    }
                    else
                    {
                        if (guessRiddleProxy != null)
                        {
                            guessRiddleProxy.NowLevel = i + 1;
                            ResourceManager.Instance.mNowLevel = guessRiddleProxy.NowLevel;
                        }

                        break;
                    }
                }

                // Once this runs, the coroutine ends with _inStartGame still true; it is cleared
                // only by the back handlers.
                SceneMgr.Instance.ChangeScene("Battle_GuessRiddle");
                break;
        }
    }

    /// <summary>
    /// When the mediator is removed, the base cleanup runs first, then UIManager destroys the SCP
    /// view.
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        // The view object this mediator wraps is destroyed, so _scpView must not be used after
        // removal.
        UIManager.Instance.DestroyUI(UIViewID.SCP_VIEW);
    }
}
