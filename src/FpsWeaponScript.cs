/*
 * Drives one first-person weapon whose behaviour is picked by gunType: machine gun, grenade
 * launcher, shotgun or knife, each with its own serializable settings block. FireOn and FireUp
 * only record input. LateUpdate turns that input into the fire flag and fires single-fire weapons
 * directly, while Update runs aiming, sway and recoil, then the per-type routine that handles held
 * fire one frame later. Shots are paced through the shared nextFireTime and reloads run as
 * coroutines guarded by isReload. Each ammo change sends a "GUN_NUM" notification through Facadex.
 * Aiming, movement sway and camera recoil ease the weapon's local transform or the main camera
 * toward targets set elsewhere in the class, once per frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// 第一人称射击游戏中的武器。
/// </summary>
[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class FpsWeaponScript:MonoBehaviour
{
    /// <summary>
    /// 武器的名字。
    /// </summary>
    public string weaponName = string.Empty;

    private ZombieEncirclingProxy _proxy;

    /// <summary>
    /// 是否瞄准。
    /// </summary>
    [HideInInspector] public bool aimed;

    /// <summary>
    /// 瞄准相关属性。
    /// </summary>
    [System.Serializable]
    public class AimVariables
    {
        /// <summary>
        /// 振幅。
        /// </summary>
        public float aimBobbingAmount;
        /// <summary>
        /// 瞄准位置。
        /// </summary>
        public Vector3 aimPosition = Vector3.zero;
        /// <summary>
        /// Flag to deside if will play animatiom
        /// 标志是否播放动画。
        /// </summary>
        public bool playAnimation;
        /// <summary>
        /// 平滑时间。
        /// </summary>
        public float smoothTime = 5.0f;
        /// <summary>
        /// 视角。
        /// </summary>
        public int toFov = 45;
    }

    /// <summary>
    /// 准心。
    /// </summary>
    public AimVariables Aim = new AimVariables ();

    #region ShotGun

    /// <summary>
    /// 霰弹枪相关属性。
    /// </summary>
    [System.Serializable]
    public class shotGun
    {
        /// <summary>
        /// Pellet prefab; shotgun shots always use Instantiate, never the pool controller.
        /// </summary>
        public Transform bullet;
        /// <summary>
        /// Shells in the loaded magazine; shotGunAwake fills it to bulletsPerClip, and each shot
        /// removes exactly one however many pellets it spawns.
        /// </summary>
        public int bulletsLeft;
        /// <summary>
        /// Pellets per shot, each rotated by its own random Euler offset drawn from a sphere of
        /// radius errorAngle degrees.
        /// </summary>
        public int fractions = 5;
        public float errorAngle = 3;
        public AudioClip fireSound;
        public AudioClip reloadSound;
        /// <summary>
        /// Emission is switched on for 0.3 seconds after each shot by shotGunSmokeEffect.
        /// </summary>
        public ParticleEmitter smoke;
        /// <summary>
        /// Seconds between shots; it is the step nextFireTime advances by in shotGunFire.
        /// </summary>
        public float fireRate = 1;
        public float reloadTime = 2;
        public int bulletsPerClip = 40;
        /// <summary>
        /// Reserve shell count, not a count of magazines: a reload moves the missing shells from
        /// here into bulletsLeft.
        /// </summary>
        public int clips = 15;
    }

    public shotGun ShotGun=new shotGun();

    #endregion

    #region ProjectileLauncher

    /// <summary>
    /// 榴弹发射器相关属性。
    /// </summary>
    [System.Serializable]
    public class GrenadeLauncher
    {
        /// <summary>
        /// Must carry a Rigidbody, because each shot wakes it and sets its velocity.
        /// </summary>
        public Transform projectile;
        /// <summary>
        /// Above zero, the fire effects and the reload start first and the projectile spawns this
        /// many seconds later; at zero the effects follow the spawn.
        /// </summary>
        public float shotDelay;
        /// <summary>
        /// Seconds grenadeLauncherReload waits before broadcasting Reloading.
        /// </summary>
        public float waitBeforeReload = 0.5f;
        /// <summary>
        /// Total rounds with no magazine; each shot takes one and firing stops at zero.
        /// </summary>
        public int ammoCount = 20;
        /// <summary>
        /// Used twice: as the pacing step between shots in grenadeLauncherFIre and as the length of
        /// the Reloading phase.
        /// </summary>
        public float reloadTime = 0.5f;
        /// <summary>
        /// Speed in units per second along the weapon's local forward axis, applied as the
        /// projectile's velocity.
        /// </summary>
        public int initialSpeed = 20;
        public AudioClip fireSound;
        public AudioClip reloadSound;
    }

    public GrenadeLauncher grenadeLauncher=new GrenadeLauncher();
    #endregion


    /// <summary>
    /// Time of the latest shot; it starts at -10 so the knife's first swing passes its fireRate
    /// check at once.
    /// </summary>
    private float lastShot = -10f;

    #region machine gun
    /// <summary>
    /// 机枪容器。
    /// </summary>
    [System.Serializable]
    public class MachineGun
    {
        /// <summary>
        /// When a pool controller exists, the pooled copy is looked up by this prefab's name.
        /// </summary>
        public Transform bullet;
        /// <summary>
        /// Hidden at start and after every shot; machineGunMuzzleFlash shows it for 0.04 seconds
        /// with a random roll.
        /// </summary>
        public GameObject muzzleFlash;
        public int bulletsLeft;
        /// <summary>
        /// Seconds per round; 0.05 allows at most 20 rounds per second.
        /// </summary>
        public float fireRate = 0.05f;
        public int bulletsPerClip = 40;
        /// <summary>
        /// Reserve rounds, moved into bulletsLeft by a reload; GetBulletNum adds it to bulletsLeft.
        /// </summary>
        public int clips = 15;
        public float reloadTime = 1.0f;
        public AudioClip fireSound;
        public AudioClip reloadSound;
        public Light pointLight;
        /// <summary>
        /// Spread in degrees while aimed; each frame, for every gun type, Aiming copies this or
        /// NoAimErrorAngle into errorAngle.
        /// </summary>
        public float AimErrorAngle;

        public float NoAimErrorAngle = 3.0f;
    }

    public MachineGun machineGun=new MachineGun();
    #endregion


    #region Knife

    /// <summary>
    /// 小刀容器。
    /// </summary>
    [System.Serializable]
    public class Knife
    {
        /// <summary>
        /// Hit object spawned at the fire point once delayTime has passed after the swing starts.
        /// </summary>
        public Transform bullet;
        public float fireRate = 0.5f;
        public float delayTime;
        public AudioClip fireSound;
    }

    public Knife knife=new Knife();
    #endregion


    #region Realism

    /// <summary>
    /// 旋转真实感。
    /// </summary>
    [System.Serializable]
    public class RotationReal
    {
        public float RotationAmplitude = 2;
        /// <summary>
        /// Rate at which RotationRealism slerps the weapon's local rotation back to identity.
        /// </summary>
        public float smooth = 7;
    }

    //Weapon Rotation Value
    public RotationReal RotRealism = new RotationReal ();
    #endregion

    #region SmoothMovement

    /// <summary>
    /// 平滑移动属性。
    /// </summary>
    [System.Serializable]
    public class SmoothMov
    {
        /// <summary>
        /// Cap on the sideways offset per frame, and the size of the vertical dip in SmoothMove.
        /// </summary>
        public float maxAmount = 0.5f;
        public float Smooth = 3.0f;
    }

    public SmoothMov SmoothMovement=new SmoothMov();

    #endregion


    #region Camera recoil

    /// <summary>
    /// 相机后坐力。
    /// </summary>
    [System.Serializable]
    public class cameraRecoil
    {
        public float recoilPower = 0.5f;
        /// <summary>
        /// Range in degrees of the random camera kick; the grenade launcher and shotgun scale it.
        /// </summary>
        public float shakeAmount = 6.0f;
        /// <summary>
        /// Slerp rate that cameraRecoilDo uses to move the camera toward camPos.
        /// </summary>
        public float smooth = 3;
    }

    public cameraRecoil CameraRecoil=new cameraRecoil();
    #endregion

    /// <summary>
    /// 后坐力。
    /// </summary>
    public bool Recoil;

    /// <summary>
    /// 是否可以射击。
    /// </summary>
    [HideInInspector] public bool canFire;

    /// <summary>
    /// 是否在填弹。
    /// </summary>
    [HideInInspector] public bool isReload;

    /// <summary>
    /// 是否没有子弹。
    /// </summary>
    [HideInInspector] public bool noBullets;

    /// <summary>
    /// 是否可以瞄准。
    /// </summary>
    [HideInInspector] public bool canAim;

    /// <summary>
    /// 射击。
    /// </summary>
    [HideInInspector] public bool fire;
    /// <summary>
    /// 单发射击。
    /// </summary>
    public bool singleFire;
    private int speed = 500;

    /// <summary>
    /// 是否初始化。
    /// </summary>
    [HideInInspector]
    public bool isInit = false;
    /// <summary>
    /// Recreates null settings: CameraRecoil always, and only the block that matches gunType; the
    /// other blocks are left as they are.
    /// </summary>
    public void InitProperty()
    {
        if (CameraRecoil == null)
        {
            CameraRecoil = new cameraRecoil();
        }
        switch (gunType)
        {
            case GunType.GRENADE_LAUNCHER:
                if (grenadeLauncher == null)
                    grenadeLauncher = new GrenadeLauncher();
                break;
            case GunType.KNIFE:
                if (knife == null)
                    knife = new Knife();
                break;
            case GunType.MACHINE_GUN:
                if (machineGun == null)
                    machineGun = new MachineGun();
                break;
            case GunType.SHOTGUN:
                if (ShotGun == null)
                    ShotGun = new shotGun();
                break;
        }
    }

    /// <summary>
    /// Reads this instance's blocks for the requested type, whatever its own gunType is. The
    /// grenade launcher gives ammoCount, and the machine gun gives loaded plus reserve (12 + 300 =
    /// 312). Every other type returns 0.
    /// </summary>
    public int GetBulletNum(GunType index)
    {
        switch (index)
        {
            case GunType.GRENADE_LAUNCHER:
                return grenadeLauncher.ammoCount;
            case GunType.MACHINE_GUN:
                return machineGun.bulletsLeft + machineGun.clips;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Acts only for this weapon's own gunType. For the machine gun, the reserve becomes num minus
    /// bulletsPerClip (100 with 40 per clip leaves 60) and bulletsLeft is not changed. The shotgun
    /// and knife ignore the call.
    /// </summary>
    public void SetWeaponNum(int num)
    {
        switch (gunType)
        {
            case GunType.GRENADE_LAUNCHER:
                grenadeLauncher.ammoCount = num;
                break;
            case GunType.MACHINE_GUN:
                machineGun.clips = num - machineGun.bulletsPerClip;
                break;
        }
    }

    /// <summary>
    /// Player's FpsController; its Running flag blocks aiming, and shots and reloads set its canRun
    /// back to true.
    /// </summary>
    FpsController motor;

    GameObject player;

    /// <summary>
    /// Its velocity drives the offsets in SmoothMove.
    /// </summary>
    CharacterController controller;

    /// <summary>
    /// Its bobbingAmount is swapped between the aim value and the saved default every frame.
    /// </summary>
    FpsWalkSway walkSway;

    float defaultBobbingAmount;

    GameObject managerObject;

    /// <summary>
    /// 枪械类型。
    /// </summary>
    public GunType gunType;

    /// <summary>
    /// When not null, machine-gun and grenade projectiles are taken from the pool by prefab name
    /// instead of being instantiated.
    /// </summary>
    private PoolContorller mBufferPoolContorller = null;

    private bool FlashLight = false;
    private BufferPool bufferPool;

    /// <summary>
    /// Held state: set by FireOn and cleared by FireUp.
    /// </summary>
    public bool fireInput;
    /// <summary>
    /// Set only by a FireOn call that follows a release; one single-fire machine-gun shot consumes
    /// it.
    /// </summary>
    private bool singleDown;

    /// <summary>
    /// The defaults are captured in Start; Aiming eases toward either them or the Aim values.
    /// </summary>
    private float defaultFov;
    private Vector3 defaultPosition;
    private float currentFov;
    private Vector3 currentPosition;

    /// <summary>
    /// Spawn transform; firePointSetup moves it to the screen centre on the camera's near plane.
    /// </summary>
    public Transform firePoint;

    /// <summary>
    /// Machine-gun spread in degrees, rewritten every frame by Aiming.
    /// </summary>
    [HideInInspector]
    private float errorAngle;
    /// <summary>
    /// Shared shot schedule for the machine gun, grenade launcher and shotgun.
    /// </summary>
    private float nextFireTime;

    private float currentAnglex;
    private float currentAngley;

    private Vector3 DefaultPos;

    /// <summary>
    /// Camera's local rotation at Start; recoil coroutines set camPos back to it.
    /// </summary>
    private Quaternion camDefaultRotation;
    /// <summary>
    /// Target rotation that cameraRecoilDo eases the camera toward; the recoil coroutines set it
    /// only briefly.
    /// </summary>
    private Quaternion camPos;

    private Transform instantiatedProjectile;

    private List<GameObject> bullets = new List<GameObject>();

    /// <summary>
    /// Needs an object tagged Player that has an FpsController and a CharacterController; the pool
    /// controller from GameMgr may be null.
    /// </summary>
    void Awake()
    {
        player = GameObject.FindWithTag("Player");
        motor = player.GetComponent<FpsController>();
        controller = player.GetComponent<CharacterController>();
        mBufferPoolContorller=GameMgr.Instance.GetPoolController();
    }

    void Start()
    {
        // Needs a scene object named WeaponManager that carries FpsWalkSway.
        managerObject = GameObject.Find ("WeaponManager");
        walkSway = managerObject.GetComponent<FpsWalkSway>();

        defaultBobbingAmount = walkSway.bobbingAmount;

        // The defaults are read here before any recoil or aiming frame can change them.
        camDefaultRotation = Camera.main.transform.localRotation;

        // Save Camera FOV
        defaultFov = Camera.main.fieldOfView;

        // Save weapon position
        defaultPosition = this.transform.localPosition;

        // The per-type setup sets canAim and canFire; the machine gun and shotgun also fill their
        // magazines.
        if (gunType == GunType.MACHINE_GUN)
        {
            machineGunAwake();
        }

        if (gunType == GunType.GRENADE_LAUNCHER)
        {
            grenadeLauncherAwake();
        }

        if (gunType == GunType.SHOTGUN)
        {
            shotGunAwake();
        }

        if (gunType == GunType.KNIFE)
        {
            knifeAwake();
        }

        // Sent after the magazine fill above, so the count it announces includes the loaded
        // rounds.
        Facadex.Instance.SendNotification("GUN_NUM");
    }

    /// <summary>
    /// Does nothing while timeScale is below 0.01. Aiming runs before SmoothMove because both ease
    /// localPosition and the sway offset is added on top.
    /// </summary>
    void Update()
    {
        if (Time.timeScale < 0.01f)
            return;
        
        Aiming();
        RotationRealism();
        SmoothMove();
        
        if (Recoil)
        {
            cameraRecoilDo();
        }

        // Held fire for automatic weapons uses the fire flag set by the previous LateUpdate; the
        // knife has no held-fire routine here.
        if (gunType == GunType.MACHINE_GUN)
        {
            machineGunFixedUpdate();
        }

        if (gunType == GunType.GRENADE_LAUNCHER)
        {
            grenadeLauncherFixedUpdate();
        }

        if (gunType == GunType.SHOTGUN)
        {
            shotGunFixedUpdate();
        }

        // Running cancels aim, so the weapon stays unaimed after running stops until ChangeView
        // toggles it again.
        if (motor.Running)
        {
            aimed = false;
        }
     
    }

    /// <summary>
    /// 开火接收。
    /// </summary>
    public void FireOn()
    {
        // On a single-fire weapon, singleDown becomes true only when the previous state was
        // released. A second FireOn before LateUpdate runs clears it again, so that press fires
        // nothing.
        if (singleFire)
        {
            if (!fireInput)
            {
                singleDown = true;
            }
            else
            {
                singleDown = false;
            }
        }
        fireInput = true;
    }

    /// <summary>
    /// 开火弹出。
    /// </summary>
    public void FireUp()
    {
        // Clears both flags, so the next FireOn counts as a fresh press.
        fireInput = false;
        singleDown = false;
    }

    /// <summary>
    /// 更换子弹。
    /// </summary>
    public void ChangeBullet()
    {
        
        // Reloads only when no reload is running, reserve remains and the magazine is not full;
        // the grenade launcher and knife are not handled.
        if (!isReload)
        {

            if (gunType == GunType.MACHINE_GUN && machineGun.clips > 0 && machineGun.bulletsLeft != machineGun.bulletsPerClip)
            {
                StartCoroutine(machineGunReload());
            }

            if (gunType == GunType.SHOTGUN && ShotGun.clips > 0 && ShotGun.bulletsLeft != ShotGun.bulletsPerClip)
            {
                StartCoroutine(shotGunReload());
            }
        }
    }

    /// <summary>
    /// 切换视角。
    /// </summary>
    public void ChangeView()
    {
        // Toggles aim only if the weapon allows it and the player is not running.
        if (canAim && !motor.Running) {
            aimed = !aimed;
        }
    }

    /// <summary>
    /// 获取控制器。
    /// </summary>
    /// <returns>返回一个控制器。</returns>
    public FpsController GetController()
    {
        return motor;
    }

    #region Fire

    /// <summary>
    /// 开火接收。
    /// </summary>
    void LateUpdate()
    {
        // Skipped while paused, as in Update; fire is set only for automatic weapons and is read
        // by the next Update.
        if (Time.timeScale < 0.01f)
            return;

        // 开火
        if (fireInput && canFire && !singleFire)
        {
            fire = true;
        }
        else
        {
            fire = false;
        }

        // A single-fire machine gun shoots once per press through singleDown; on every other frame
        // the machine gun lets the player run again.
        if (gunType == GunType.MACHINE_GUN)
        {
            if (singleDown && canFire && !isReload && singleFire)
            {
                singleDown = false;
                machineGunFire();
            }
            else
            {
                machineGunStopFire();
            }
        }
        // The single-fire grenade launcher, shotgun and knife call their fire routine on every
        // held frame; the pacing inside each routine limits the real rate.
        if (gunType == GunType.GRENADE_LAUNCHER)
        {
            if (fireInput && canFire && !isReload && singleFire)
            {
                grenadeLauncherFIre();
            }
        }
        if (gunType == GunType.SHOTGUN)
        {
            if (fireInput && canFire && !isReload && singleFire)
            {
                shotGunFire();
            }
        }
        if (gunType == GunType.KNIFE)
        {
            if (fireInput && canFire && !isReload && singleFire)
            {
                StartCoroutine(knifeOneShot());
            }
        }
    }

    /// <summary>
    /// 射击设置。
    /// </summary>
    void firePointSetup()
    {
        // Integer division picks the centre pixel, for example (960, 540) on a 1920×1080 screen,
        // placed at the near clip distance.
        Vector3 Viewpoint = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width / 2, Screen.height / 2, Camera.main.nearClipPlane));
        firePoint.position = Viewpoint;
    }
    #endregion

    #region machine gun

    void machineGunAwake()
    {
        // Starts with a full magazine; the reserve in clips is unchanged.
        machineGun.bulletsLeft = machineGun.bulletsPerClip;

        if (machineGun.muzzleFlash)
        {
            machineGun.muzzleFlash.SetActive(false);
        }

        canAim = true;
        canFire = true;
    }

    /// <summary>
    /// Called from Update each frame; it also hides the muzzle flash whenever no held fire happens.
    /// </summary>
    void machineGunFixedUpdate()
    {
        if (fire && !isReload)
        {
            machineGunFire();
        }
        else
        {
            machineGunStopFire();

            if (machineGun.muzzleFlash)
            {
                machineGun.muzzleFlash.SetActive(false);
            }
        }

        //not aim
        if (isReload)
            canAim = false;
    }

    /// <summary>
    /// 机枪开火。
    /// </summary>
    void machineGunFire()
    {
        // With no rounds loaded or in reserve, the call does nothing.
        if (machineGun.bulletsLeft == 0 && machineGun.clips == 0)
            return;

        // An empty magazine with reserve left starts one reload and fires nothing this frame.
        if (machineGun.bulletsLeft == 0 && machineGun.clips > 0)
        {
            //Make Reload
            if (machineGun.bulletsLeft == 0)
            {
                noBullets = true;
                if(!isReload)
                    StartCoroutine(machineGunReload());
            }
            
            return;
        }

        //time add
        if (Time.time - machineGun.fireRate > nextFireTime)
            nextFireTime = Time.time - Time.deltaTime;

        //Check current time and last time fired
        while (nextFireTime < Time.time && machineGun.bulletsLeft != 0)
        {
            // Each pass schedules a shot and moves nextFireTime on by fireRate. StartCoroutine
            // runs machineGunOneShot up to its first yield, so bulletsLeft is already lower when
            // the loop rechecks. A schedule lagging more than fireRate is first reset to one frame
            // ago: with fireRate 0.05 and a 0.12-second frame this gives three shots.
            if (machineGun.bulletsLeft != 0)
            {
                StartCoroutine(machineGunOneShot());
                nextFireTime += machineGun.fireRate;
            }
        }
    }

    /// <summary>
    /// Only lets the player run again; the flash is handled by the caller.
    /// </summary>
    void machineGunStopFire()
    {
        motor.canRun = true;
    }

    /// <summary>
    /// 机枪射击。
    /// </summary>
    /// <returns>返回一个迭代器。</returns>
    IEnumerator machineGunOneShot()
    {
        // When unaimed, firePoint is moved to the screen centre first; when aimed, the spawn point
        // is taken from the camera directly.
        if (!aimed)
        {
            firePointSetup();
        }
        Quaternion oldRotation = firePoint.rotation;
        // Spread is applied to firePoint only for this spawn and undone below. A pooled aimed
        // round takes the camera's rotation instead, so it gets no spread.
        firePoint.rotation = Quaternion.Euler(Random.insideUnitSphere * errorAngle) * transform.rotation;

        if (aimed)
        {
            Vector3 Viewpoint = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width / 2, Screen.height / 2, Camera.main.nearClipPlane));
            if (mBufferPoolContorller != null)
            {
                // Pooled objects are placed by hand because GetObject does not receive a position.
                instantiatedProjectile = mBufferPoolContorller.GetObject(machineGun.bullet.name, false).transform;
                instantiatedProjectile.position = Viewpoint;
                instantiatedProjectile.rotation = Camera.main.transform.rotation;

            }
            else
            {
                instantiatedProjectile = Instantiate(machineGun.bullet, Viewpoint, firePoint.rotation);
            }
        }
        else
        {
            if (mBufferPoolContorller != null)
            {
                GameObject go = mBufferPoolContorller.GetObject(machineGun.bullet.name, false);

                instantiatedProjectile = go.transform;
                instantiatedProjectile.position = firePoint.position;
                instantiatedProjectile.rotation = firePoint.rotation;
            }
            else
            {
                instantiatedProjectile = Instantiate(machineGun.bullet, firePoint.position, firePoint.rotation);
            }
        }

        // The weapon's name is passed to the projectile's FpsFire if it has one.
        if (instantiatedProjectile.GetComponent<FpsFire>() != null)
        {
            instantiatedProjectile.GetComponent<FpsFire>().MachineGunOneShot(weaponName);
        }

        firePoint.rotation = oldRotation;

        lastShot = Time.time;

        machineGun.bulletsLeft--;

        // Shot sound plays only while FxAudioSystem's VoiceSwitch is on.
        if (FxAudioSystem.Instance.VoiceSwitch)
        {
            FxAudioSystem.Instance.PlayAudio(machineGun.fireSound);
        }
        
        
        Facadex.Instance.SendNotification("GUN_NUM");

        StartCoroutine(machineGunMuzzleFlash());

        //============特效完毕============
        if (aimed)
        {
            // Aimed with playAnimation broadcasts Fire to child objects; aimed without it sends
            // Fire only to this object's own components.
            if (Aim.playAnimation)
            {
                BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                gameObject.SendMessage("Fire", SendMessageOptions.DontRequireReceiver);
            }
        }

        if (!aimed)
        {
            BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
        }

        if (Recoil)
        {
            StartCoroutine(machineGunCameraRecoil());
        }

        // After the last loaded round with reserve left, the reload waits one second. isReload is
        // checked after the wait because machineGunFire may have started a reload meanwhile.
        if (machineGun.clips > 0 && machineGun.bulletsLeft == 0)
        {
            noBullets = true;
            yield return new WaitForSeconds(1.0f);
            if(!isReload)
                StartCoroutine(machineGunReload());
        }
     
    }

    /// <summary>
    /// 机枪火藥。
    /// </summary>
    /// <returns>返回一个迭代器。</returns>
    IEnumerator machineGunMuzzleFlash()
    {
        // Turn on object, that shoul be shown when there is a fire
        if (machineGun.muzzleFlash)
        {    
            // The integer Random.Range gives a roll from 0 to 358 degrees around the left axis.
            machineGun.muzzleFlash.transform.localRotation = Quaternion.AngleAxis(Random.Range(0,359),Vector3.left);
            machineGun.muzzleFlash.SetActive(true);
        }

        // Turn on light
        if (machineGun.pointLight)
            machineGun.pointLight.enabled = true;

        yield return new WaitForSeconds(0.04f);

        if (machineGun.muzzleFlash)
        {
            machineGun.muzzleFlash.SetActive(false);
        }
        if (machineGun.pointLight)
            machineGun.pointLight.enabled = false;
    }

    /// <summary>
    /// 机枪填弹。
    /// </summary>
    /// <returns>返回一个迭代器。</returns>
    IEnumerator machineGunReload()
    {
        // isReload is set before the first yield so that fire paths and ChangeBullet skip while
        // the reload runs.
        isReload = true;

        aimed = false;
        canAim = false;

        Facadex.Instance.SendNotification("GUNBATTLCLOSEVIEW", false);

        BroadcastMessage("Reloading", machineGun.reloadTime, SendMessageOptions.DontRequireReceiver);

        FxAudioSystem.Instance.PlayAudio(machineGun.reloadSound);

        yield return new WaitForSeconds(machineGun.reloadTime);
        // temp is the number of missing rounds. With 40 per clip, 15 loaded and 10 in reserve,
        // temp is 25, so bulletsLeft becomes 25 and clips 0. With 100 in reserve it becomes 40 and
        // 75. The flags are reset only inside this branch.
        if (machineGun.clips > 0)
        {
            int temp = machineGun.bulletsPerClip - machineGun.bulletsLeft;
            if (machineGun.clips > temp)
            {
                machineGun.clips -= temp;
                machineGun.bulletsLeft += temp;
            }
            else
            {
                machineGun.bulletsLeft += machineGun.clips;
                machineGun.clips = 0;
            }

            noBullets = false;
            isReload = false;

            canAim = true;
            motor.canRun = true;
        }
    }

    /// <summary>
    /// 机枪相机后坐力。
    /// </summary>
    /// <returns>返回一个迭代器。</returns>
    IEnumerator machineGunCameraRecoil()
    {
        // Pitch falls between 0 and -shakeAmount, yaw within ±shakeAmount; the kick lasts 0.05
        // seconds before camPos returns to the default. The camera follows it only while Recoil is
        // on.
        camPos = Quaternion.Euler(Random.Range(0,-CameraRecoil.shakeAmount), Random.Range(-CameraRecoil.shakeAmount,CameraRecoil.shakeAmount),0);

        yield return new WaitForSeconds(0.05f);

        camPos = camDefaultRotation;
    }

    #endregion

    #region grenade lanucher

    /// <summary>
    /// No magazine to fill; only the aim and fire flags are enabled.
    /// </summary>
    void grenadeLauncherAwake()
    {
        
        canAim = true;
        canFire = true;
    }

    /// <summary>
    /// Held fire when automatic; otherwise the player may run again.
    /// </summary>
    void grenadeLauncherFixedUpdate()
    {
        if (fire && !isReload)
        {
            grenadeLauncherFIre();
        }
        else
        {
            
            motor.canRun = true;
        }

    }


    /// <summary>
    /// 榴弹枪开火。
    /// </summary>
    void grenadeLauncherFIre()
    {
        // Uses reloadTime as the step between shots. It shares the schedule logic of
        // machineGunFire, so after a long idle gap only about one frame's worth of shots is
        // queued.
        if (grenadeLauncher.ammoCount == 0 || !canFire)
            return;
        // time add 
        if (Time.time - grenadeLauncher.reloadTime > nextFireTime)
            nextFireTime = Time.time - Time.deltaTime;

        // Check curretn time and last time fired
        while (nextFireTime < Time.time && grenadeLauncher.ammoCount > 0)
        {

            StartCoroutine(grenadeLauncherOneShot());
            nextFireTime += grenadeLauncher.reloadTime;
        }
    }

    /// <summary>
    /// 发射榴弹枪。
    /// </summary>
    /// <returns>返回一个迭代器。</returns>
    IEnumerator grenadeLauncherOneShot()
    {
        // With a delay, the effects come first and the reload starts at once, which sets isReload
        // and blocks both fire paths while the projectile is still pending.
        if (grenadeLauncher.shotDelay > 0)
        {
            //************sendmessages

            if (aimed && Aim.playAnimation)
            {
                BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
            }
            if (!aimed)
            {
                BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
            }
            
            if (Recoil)
            {
                StartCoroutine(grenadeLauncherCameraRecoil());
            }

            StartCoroutine(grenadeLauncherReload());
            yield return new WaitForSeconds(grenadeLauncher.shotDelay);
        }

        if (mBufferPoolContorller != null)
        {
            instantiatedProjectile = mBufferPoolContorller.GetObject(grenadeLauncher.projectile.name, false).transform;
            instantiatedProjectile.position = firePoint.position;
            instantiatedProjectile.rotation = firePoint.rotation;
        }
        else
        {
            instantiatedProjectile = Instantiate(grenadeLauncher.projectile.transform, firePoint.position, firePoint.rotation);
        }

        // A pooled projectile may still be asleep, so it is woken before its velocity is set.
        if (instantiatedProjectile.GetComponent<Rigidbody>().IsSleeping())
            instantiatedProjectile.GetComponent<Rigidbody>().WakeUp();

        // initialSpeed 20 gives 20 units per second along the weapon's forward direction,
        // converted to world space.
        instantiatedProjectile.GetComponent<Rigidbody>().velocity = transform.TransformDirection(new Vector3(0, 0, grenadeLauncher.initialSpeed));

        if (instantiatedProjectile.GetComponent<FpsFire>() != null)
        {
            instantiatedProjectile.GetComponent<FpsFire>().GrenadeLauncherOneShot(weaponName);
        }

        lastShot = Time.time;

        grenadeLauncher.ammoCount--;
        Facadex.Instance.SendNotification("GUN_NUM");
        
        FxAudioSystem.Instance.PlayAudio(grenadeLauncher.fireSound);

        // Without a delay, the effects follow the spawn and a reload starts only if ammo remains.
        if (grenadeLauncher.shotDelay == 0)
        {
            //************sendmessages

            if (aimed && Aim.playAnimation)
            {
                BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
            }
            if (!aimed)
            {
                BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
            }
            
            if (Recoil)
            {
                StartCoroutine(grenadeLauncherCameraRecoil());
            }

            if (grenadeLauncher.ammoCount > 0)
                StartCoroutine(grenadeLauncherReload());
        }
        
    }

    /// <summary>
    /// 榴弹枪填弹
    /// </summary>
    /// <returns>返回一个迭代器。</returns>
    IEnumerator grenadeLauncherReload()
    {
        // Changes no ammo; it only holds isReload for waitBeforeReload plus reloadTime, for
        // example 0.5 + 0.5 = 1 second.
        isReload = true;

        yield return new WaitForSeconds(grenadeLauncher.waitBeforeReload);
        aimed = false;
        
        BroadcastMessage("Reloading", grenadeLauncher.reloadTime, SendMessageOptions.DontRequireReceiver);

        FxAudioSystem.Instance.PlayAudio(grenadeLauncher.reloadSound);

        yield return new WaitForSeconds(grenadeLauncher.reloadTime);

        isReload = false;
    }

    /// <summary>
    /// 榴弹枪后坐力。
    /// </summary>
    /// <returns>返回一个迭代器。</returns>
    IEnumerator grenadeLauncherCameraRecoil()
    {
        // Stronger kick than the machine gun's: with shakeAmount 6, pitch lands between -9 and -6
        // and yaw between 2 and 3, held for 0.1 seconds.
        camPos = Quaternion.Euler(Random.Range(-CameraRecoil.shakeAmount*1.5f, -CameraRecoil.shakeAmount), Random.Range(CameraRecoil.shakeAmount / 3.0f, CameraRecoil.shakeAmount / 2.0f), 0);

        yield return new WaitForSeconds(0.1f);

        camPos = camDefaultRotation;
    }

    #endregion

    #region shotGun

    /// <summary>
    /// Fills the magazine and stops any smoke before the first shot.
    /// </summary>
    void shotGunAwake()
    {
        ShotGun.bulletsLeft = ShotGun.bulletsPerClip;

        if (ShotGun.smoke)
            ShotGun.smoke.emit = false;

        canAim = true;
        canFire = true;
    }

    /// <summary>
    /// Same structure as the machine gun's routine, without a muzzle flash.
    /// </summary>
    void shotGunFixedUpdate()
    {
        if (fire && !isReload)
        {
            shotGunFire();
        }
        else
        {
            shotGunStopFire();
        }

        //not aim
        if (isReload)
            canAim = false;
    }

    /// <summary>
    /// Paced like the machine gun by stepping nextFireTime by fireRate, but it never starts a
    /// reload when empty.
    /// </summary>
    void shotGunFire()
    {
        if (ShotGun.bulletsLeft == 0)
            return;

        // time add
        if (Time.time - ShotGun.fireRate > nextFireTime)
            nextFireTime = Time.time - Time.deltaTime;

        // Check curretn time and last time fired
        while (nextFireTime < Time.time && ShotGun.bulletsLeft != 0)
        {

            StartCoroutine(shotGunOneShot());
            nextFireTime += ShotGun.fireRate;
        }
    }

    void shotGunStopFire()
    {
        motor.canRun = true;
    }

    IEnumerator shotGunOneShot()
    {

        // Unlike the machine gun, the shotgun always re-centres firePoint, aimed or not.
        firePointSetup();

        Quaternion oldRotation = firePoint.rotation;

        // Each of the fractions pellets gets its own random rotation from the same point; with 5
        // pellets, five objects spawn per shell.
        for (int i = 0; i < ShotGun.fractions; i++)
        {
            firePoint.rotation = Quaternion.Euler(Random.insideUnitSphere * ShotGun.errorAngle) * transform.rotation;

            Instantiate(ShotGun.bullet, firePoint.position, firePoint.rotation);
        }

        firePoint.rotation = oldRotation;

        lastShot = Time.time;

        FxAudioSystem.Instance.PlayAudio(ShotGun.fireSound);

        ShotGun.bulletsLeft--;

        Facadex.Instance.SendNotification("GUN_NUM");

        if (aimed && Aim.playAnimation)
        {
            BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
        }

        if (!aimed)
        {
            BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
        }

        StartCoroutine(shotGunSmokeEffect ());

        if (Recoil)
        {
            StartCoroutine(shotGunCameraRecoil ());
        }

        // An automatic reload follows the last shell after one second, as with the machine gun.
        if (ShotGun.clips > 0 && ShotGun.bulletsLeft == 0)
        {
            noBullets = true;
            yield return new WaitForSeconds(1.0f);

            if(!isReload)
                StartCoroutine(shotGunReload());
        }
    }

    /// <summary>
    /// 霰弹枪填弹。
    /// </summary>
    /// <returns>返回一个迭代器。</returns>
    IEnumerator shotGunReload()
    {
        // canAim is not cleared here; shotGunFixedUpdate clears it while isReload holds.
        isReload = true;

        aimed = false;

        BroadcastMessage("Reloading", ShotGun.reloadTime, SendMessageOptions.DontRequireReceiver);

        FxAudioSystem.Instance.PlayAudio(ShotGun.reloadSound);

        yield return new WaitForSeconds(ShotGun.reloadTime);
        if (ShotGun.clips > 0)
        {

            // Same refill as the machine gun: missing shells come from the reserve, limited by
            // what is left there.
            int temp = ShotGun.bulletsPerClip - ShotGun.bulletsLeft;
            if (ShotGun.clips > temp)
            {
                ShotGun.clips -= temp;
                ShotGun.bulletsLeft += temp;
            }
            else
            {
                ShotGun.bulletsLeft += ShotGun.clips;
                ShotGun.clips = 0;
            }


            noBullets = false;
            isReload = false;

            canAim = true;
            motor.canRun = true;
        }
    }

    /// <summary>
    /// Returns at once when no emitter is assigned.
    /// </summary>
    IEnumerator shotGunSmokeEffect()
    {
        if (!ShotGun.smoke)
            yield break;

        ShotGun.smoke.emit = true;

        yield return new WaitForSeconds(0.3f);

        ShotGun.smoke.emit = false;
    }

    /// <summary>
    /// 霰弹枪后坐力。
    /// </summary>
    /// <returns>返回一个迭代器。</returns>
    IEnumerator shotGunCameraRecoil()
    {
        // Same kick ranges and timing as the grenade launcher.
        camPos = Quaternion.Euler(Random.Range(-CameraRecoil.shakeAmount*1.5f, -CameraRecoil.shakeAmount), Random.Range(CameraRecoil.shakeAmount / 3.0f, CameraRecoil.shakeAmount / 2.0f), 0);

        yield return new WaitForSeconds(0.1f);

        camPos = camDefaultRotation;
    }



    #endregion

    #region Knife

    /// <summary>
    /// The knife can never aim; selectWeapon keeps that rule as well.
    /// </summary>
    void knifeAwake()
    {
        canAim = false;
        canFire = true;
    }

    IEnumerator knifeOneShot()
    {
        // The rate is measured from lastShot, which is set when the swing starts and again after
        // delayTime, once the hit object has spawned.
        if (Time.time > knife.fireRate + lastShot)
        {
            lastShot = Time.time;
            firePointSetup();
            FxAudioSystem.Instance.PlayAudio(knife.fireSound);

            BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);

            yield return new WaitForSeconds(knife.delayTime);

            Instantiate(knife.bullet, firePoint.position, firePoint.rotation);


            // With fireRate 0.5 and delayTime 0.2, a swing at 1.0 spawns its hit object at 1.2,
            // and the next swing is possible after 1.7.
            lastShot = Time.time;
        }
    }


    #endregion

    /// <summary>
    /// 瞄准。
    /// </summary>
    void Aiming()
    {

        // Aim targets apply only when not running; otherwise everything eases back to the saved
        // defaults.
        if (aimed && !motor.Running)
        {
            currentPosition = Aim.aimPosition;
            currentFov = Aim.toFov;
            // The machine gun's spread values are copied whatever gunType is.
            errorAngle = machineGun.AimErrorAngle;
            walkSway.bobbingAmount = Aim.aimBobbingAmount;

        }
        else
        {
            currentPosition = defaultPosition;
            currentFov = defaultFov;
            errorAngle = machineGun.NoAimErrorAngle;
            walkSway.bobbingAmount = defaultBobbingAmount;
        }
        // The factor deltaTime / smoothTime means a larger smoothTime is slower; at 60 fps with
        // smoothTime 5, each frame covers about 1/300 of the remaining distance.
        transform.localPosition = Vector3.Lerp(transform.localPosition, currentPosition, Time.deltaTime / Aim.smoothTime);

        Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, currentFov, Time.deltaTime / Aim.smoothTime);
    }

    /// <summary>
    /// 相机后坐力施行。
    /// </summary>
    void cameraRecoilDo()
    {
        // The camera moves toward camPos only while Recoil is true; the kick coroutines just move
        // the target.
        Camera.main.transform.localRotation = Quaternion.Slerp(Camera.main.transform.localRotation, camPos, Time.deltaTime * CameraRecoil.smooth);
    }

    /// <summary>
    /// 旋转真实感。
    /// </summary>
    void RotationRealism()
    {
        // The target angles are always zero, so this only eases the weapon's local rotation back
        // to identity.
        currentAngley = 0;
        currentAnglex = 0;

        Quaternion rotation = Quaternion.Euler(currentAnglex, currentAngley, 0);


        transform.localRotation = Quaternion.Slerp(transform.localRotation, rotation, Time.deltaTime * RotRealism.smooth);

    }

    /// <summary>
    /// 平滑移动。
    /// </summary>
    void SmoothMove()
    {
        // Vertical speed above maxAmount + 1 dips the weapon by maxAmount (with 0.5, above 1.5
        // gives -0.5). Negated sideways speed is clamped to ±maxAmount as a z offset. Each frame
        // adds offset × deltaTime × Smooth, and Aiming's lerp pulls it back.
        float posXAmount = controller.velocity.y;
        float posYAmount = 0;
        float posZAmount = -controller.velocity.x;

        if (posXAmount > SmoothMovement.maxAmount + 1)
        {
            posYAmount = -SmoothMovement.maxAmount;
        }
        if (posXAmount < -SmoothMovement.maxAmount - 1)
        {
            posYAmount = SmoothMovement.maxAmount;
        }
        if (posZAmount > SmoothMovement.maxAmount)
        {
            posZAmount = SmoothMovement.maxAmount;
        }
        if (posZAmount < -SmoothMovement.maxAmount)
        {
            posZAmount = -SmoothMovement.maxAmount;
        }

        Vector3 newSmooth = new Vector3(transform.localPosition.x, transform.localPosition.y + posYAmount, transform.localPosition.z + posZAmount);

        transform.localPosition =  Vector3.Lerp(transform.localPosition, newSmooth, Time.deltaTime * SmoothMovement.Smooth );  
    }

    /// <summary>
    /// 选择武器。
    /// </summary>
    void selectWeapon()
    {

        // Re-enables firing and, except for the knife, aiming. takeIn is broadcast without
        // DontRequireReceiver, so a missing handler logs an error.
        canFire = true;

        if (gunType != GunType.KNIFE)
        {
            canAim = true;
        }

        aimed = false;

        BroadcastMessage("takeIn");
    }

    /// <summary>
    /// 取消选择武器。
    /// </summary>
    void deselectWeapon()
    {
        // Blocks firing and aiming and ends the reload state; takeOut also requires a receiver.
        aimed = false;
        isReload = false;
        canFire = false;
        canAim = false;

        isReload = false;

        BroadcastMessage("takeOut");
    }
}
