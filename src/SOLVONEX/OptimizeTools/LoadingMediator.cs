/*
 * Drives a scene change behind the loading screen in two stages. Construction runs InitPF, which
 * shows or hides the splash image, resets the percent text, allocates a screen-sized texture and
 * calls ChangeScene for SceneMgr.Instance.SceneGo. ChangeScene stores the target name and callback
 * and asks ResourceManager to load it. The switch itself waits for a LOADINGCOMPELETE
 * notification, which starts ChangeSceneing. That coroutine captures the screen, opens the
 * progress display and loads the scene asynchronously with activation held back. CheckProcessing
 * reports the percent until the load is ready, then OnSyncCompelete activates the scene, sets the
 * cameras, runs the callback and clears the loading flags.
 */
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace SOLVONEX.OptimizeTools
{
    public class LoadingMediator : Mediatorx, IMediator
    {
        public LoadingView loadingView;
        /// <summary>
        /// Target scene set by ChangeScene. It is read again by HandleNotification and by the
        /// camera switch in OnSyncCompelete.
        /// </summary>
        private string mSceneName = string.Empty;
        private readonly Color _transparent = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        private readonly Color _white = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        /// <summary>
        /// Assigned only in InitPF, when the target is Login, tourist mode is off and the overlay
        /// has a SplashImage child.
        /// </summary>
        private GameObject _splashImage;
        private AsyncOperation _async;

        /// <summary>
        /// Rect and texture are both sized to the screen at construction, so ReadPixels of the
        /// whole rect at offset 0,0 fits the texture exactly.
        /// </summary>
        private Rect rect = Rect.zero;
        private Texture2D tex;
        /// <summary>
        /// True from the first ChangeScene call until OnSyncCompelete finishes; while it is set,
        /// further ChangeScene calls return at once.
        /// </summary>
        private bool InLoading = false;
        /// <summary>
        /// Kept so the callback given to ChangeScene can still be passed to ChangeSceneing when the
        /// notification arrives later.
        /// </summary>
        private UnityAction mCallBack;
        /// <summary>
        /// Set when the first LOADINGCOMPELETE starts ChangeSceneing, so repeats of that
        /// notification start no second coroutine until OnSyncCompelete resets it.
        /// </summary>
        private bool mSceneSyncLoad = false;
        /// <summary>
        /// All loading work begins inside this constructor through InitPF, so creating the mediator
        /// immediately starts the change to SceneGo.
        /// </summary>
        public LoadingMediator(string mediatorName, object loadingView) : base(mediatorName, loadingView)
        {
            // The as cast yields null for any other view type, and SetWaitProgressValue in InitPF
            // would then throw a NullReferenceException.
            this.loadingView = loadingView as LoadingView;

            InitPF();
        }

        private void InitPF()
        {
            ExternalConnectionScripts.Instance.OpenTestVirtual(false, false);
            // The splash image is handled only when heading to Login outside tourist mode: shown
            // for Chinese, hidden for any other language. OnSyncCompelete checks the same
            // condition to destroy it.
            if (SceneMgr.Instance.SceneGo == "Login" && ExternalConnectionScripts.Instance.isTouristModel == false)
            {
                if (UIManager.Instance.OverlayUI.Find("SplashImage") != null)
                {
                    _splashImage = UIManager.Instance.OverlayUI.Find("SplashImage").gameObject;
                    if (GameMgr.Instance.GetLanguageInt() == GameMgr.CH)
                    {
                        _splashImage.gameObject.SetActive(true);
                    }
                    else
                    {
                        _splashImage.gameObject.SetActive(false);
                    }
                }

            }
            // The percent text starts at 0 before any loading begins.
            SetWaitProgressValue(0);
            rect = new Rect(0, 0, Screen.width, Screen.height);
            tex = new Texture2D(Screen.width, Screen.height);
            // No callback is passed, so mCallBack is null for the load started here.
            ChangeScene(SceneMgr.Instance.SceneGo);
        }

        /// <summary>
        /// Only LOADINGCOMPELETE is listed, so PureMVC delivers no other notification names to
        /// HandleNotification.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            IList<string> notifications = new List<string>();
            notifications.Add("LOADINGCOMPELETE");
            return notifications;
        }

        public override void HandleNotification(INotification notification)
        {
            switch (notification.Name)
            {
                case "LOADINGCOMPELETE":
                    if (!mSceneSyncLoad)
                    {
                        mSceneSyncLoad = true;
                        // Starts the second stage with the name and callback that ChangeScene
                        // stored.
                        GameMgr.Instance.SetGameCoroutine(ChangeSceneing(mSceneName, mCallBack));
                    }
                    break;
            }
        }


        /// <summary>
        /// First stage of a scene change. It does not load the scene itself; the switch continues
        /// only when LOADINGCOMPELETE reaches HandleNotification.
        /// </summary>
        private void ChangeScene(string sceneName, UnityAction callBack = null)
        {
            // A call made while a load is in progress is dropped entirely, including its callback.
            if (InLoading)
            {
                return;
            }
            InLoading = true;

            // Input triggering stays disabled until OnSyncCompelete sets canTrigger back to true.
            ExternalConnectionScripts.Instance.canTrigger = false;
            ExternalConnectionScripts.Instance.OnTriggerPressedLoadingUp();
            mSceneName = sceneName;
            mCallBack = callBack;
            ResourceManager.Instance.LoadObjSyncOk(sceneName);
        }

        private IEnumerator ChangeSceneing(string sceneName, UnityAction callBack)
        {
            // Unity requires ReadPixels from the screen to run after rendering is done, which is
            // why it waits for the end of the frame. Apply(true) then uploads the pixels and
            // regenerates mipmaps.
            yield return new WaitForEndOfFrame();
            tex.ReadPixels(rect, 0, 0);
            tex.Apply(true);
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            SetWaitProgressDisplayActive(true);
            // An open dialog is destroyed before the new scene loads; a hidden or missing one is
            // left alone.
            UIView dialog = UIManager.Instance.GetUiView(UIViewID.DIALOG_WINDOW);
            if (dialog != null && dialog.isShow == true)
            {
                UIManager.Instance.DestroyUI(UIViewID.DIALOG_WINDOW);
            }

            _async = SceneManager.LoadSceneAsync(sceneName);
            // With activation held back, Unity stops the reported progress at 0.9 until
            // allowSceneActivation becomes true. CheckProcessing relies on this and treats 0.9 as
            // finished.
            _async.allowSceneActivation = false;
            // CheckProcessing is started through GameMgr and yielded on. One more end of frame
            // then passes before activation.
            yield return GameMgr.Instance.SetGameCoroutine(CheckProcessing());
            yield return new WaitForEndOfFrame();
            OnSyncCompelete();
        }

        /// <summary>
        /// Releases the held scene. Unity finishes activating it in later frames, not inside this
        /// call, so the camera setup and callback below run before the new scene is active.
        /// </summary>
        private void OnSyncCompelete()
        {
            _async.allowSceneActivation = true;
            // Camera depth decides draw order. For Hall the UI camera (depth 1) draws over the AR
            // camera, which clears depth only. For the battle scenes the AR camera (depth 1) draws
            // over the UI camera and clears to a skybox, except BATTLE_ID, Battle_PF and
            // Battle_ShootMushroom, which clear to a solid colour. Scene names not listed, such as
            // Login, leave both cameras unchanged.
            switch (mSceneName)
            {
                case "Hall":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Depth;
                    UIManager.Instance.ARCamera.depth = 0;
                    UIManager.Instance.UICamera.depth = 1;
                    break;
                case "BATTLE_ID":
                case "Battle_PF":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.SolidColor;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                case "Battle_FS":
                case "BATTLE_LE":
                case "BATTLE_OB":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                case "Battle_PlayBottle":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                case "Battle_ShootBalloon":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                case "Battle_Basketball":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                case "Battle_MoleAttack":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                case "Battle_TurnBlock":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                case "Battle_FruitShoot":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                case "Battle_ShootPractice":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                case "Battle_ShootMushroom":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.SolidColor;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                case "Battle_SpaceShooter":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                case "Battle_StickPin":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                case "Battle_RingToss":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                case "Battle_DoubleGold":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                case "Battle_GolfPlay":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                case "Battle_CastleBattle":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                case "Battle_SkiingAdventure":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                case "Battle_PlayDart":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                // Battle_JumpBird, Battle_OutOfMaze and Battle_PolarVehicle also set the AR player
                // camera to clear with the skybox.
                case "Battle_JumpBird":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARPlayerCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;

                case "Battle_MemoryRoom":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                case "Battle_AgentTask":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                case "Battle_OutOfMaze":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARPlayerCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                case "Battle_PolarVehicle":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARPlayerCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                case "Battle_DangerousAmbush":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                case "Battle_ZombieEncircling":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                case "Battle_HuntingTitan":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                case "Battle_CityHunter":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                case "Battle_IslandHunting":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                case "BATTLE_GUNBATTLE":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                case "Battle_DoArithmetic":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                case "Battle_RememberWord":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                case "Battle_IdiomEliminate":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                case "Battle_TankBattle":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
                case "Battle_GuessRiddle":
                    UIManager.Instance.ARCamera.clearFlags = CameraClearFlags.Skybox;
                    UIManager.Instance.ARCamera.depth = 1;
                    UIManager.Instance.UICamera.depth = 0;
                    break;
            }
            // Clearing the field drops the reference only. The asynchronous operation itself
            // continues until Unity completes the activation.
            _async = null;
            if (SceneMgr.Instance.SceneGo == "Login" && ExternalConnectionScripts.Instance.isTouristModel == false)
            {
                // The lookup is repeated, but the object destroyed is the one cached in InitPF
                // under the same Login and tourist-mode condition. SetActive(false) hides it at
                // once, because Destroy takes effect only at the end of the frame.
                if (UIManager.Instance.OverlayUI.Find("SplashImage") != null)
                {
                    _splashImage.gameObject.SetActive(false);
                    Object.Destroy(_splashImage);
                }
            }
            // The callback runs after the cameras and splash are updated but before the loading
            // flags are cleared.
            if (mCallBack != null)
            {
                mCallBack();
            }
            // Resetting both flags lets a later ChangeScene call and its LOADINGCOMPELETE
            // notification be handled again.
            InLoading = false;
            mSceneSyncLoad = false;
            SceneMgr.Instance.SetInLoading(false);
            ExternalConnectionScripts.Instance.canTrigger = true;
        }

        /// <summary>
        /// Converts load progress to a whole percent each frame. For example, progress 0.456 gives
        /// 45.6 and is shown as 45, and any progress of 0.9 or more is shown as 100. The loop
        /// yields one frame per pass and exits only after 100 has been shown, so it keeps running
        /// for as long as progress stays below 0.9.
        /// </summary>
        private IEnumerator CheckProcessing()
        {
            float v = 0;

            while (true)
            {
                v = _async.progress * 100;
                if (_async.progress >= 0.9f)
                {
                    v = 100;
                }
                SetWaitProgressValue((int)v);
                yield return null;
                // The check comes after the yield, so 100 stays on screen for at least one frame
                // before the loop ends.
                if (v >= 100)
                {
                    SetWaitProgressValue(100);
                    break;
                }
            }
        }

        public void SetWaitProgressDisplayActive(bool activeStatus)
        {
            loadingView.WaitProgressDisplay.SetActive(activeStatus);
        }

        /// <summary>
        /// Applies one colour to both the percent number and the title text.
        /// </summary>
        public void SetWaitProgressTextColor(Color color)
        {
            loadingView.WaitProgressPercent.color = color;
            loadingView.WaitProgressTittle.color = color;
        }

        /// <summary>
        /// Writes the number alone, for example 45 for a value of 45.
        /// </summary>
        public void SetWaitProgressValue(float value)
        {
            loadingView.WaitProgressPercent.text = value.ToString();
        }

        private void OnConnectSuccess()
        {
        }
        /// <summary>
        /// PureMVC calls this when the mediator is removed, which LoadingMgr.OnDestroy does by
        /// name. It destroys the loading view and any dialog window.
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();

            GameMgr.Instance.StopGameCoroutine(CheckProcessing());
            GameMgr.Instance.StopGameCoroutine(ChangeSceneing(mSceneName, mCallBack));
            UIManager.Instance.DestroyUI(UIViewID.LOADING_VIEW);
            UIManager.Instance.DestroyUI(UIViewID.DIALOG_WINDOW);
        }
    }
}
