using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// One weapon, with its behaviour picked by gunType. Only the settings block that matches gunType
/// is used by Start, Update and LateUpdate.
/// </summary>
[System.Serializable]
[RequireComponent(typeof(AudioSource))]
[AddComponentMenu("FPS system/Weapon System/WeaponScript")]
public class WeaponScript : MonoBehaviour
{
    [System.Serializable]
    public class AimVariables
    {
        public Vector3 aimPosition = Vector3.zero;
        public float smoothTime = 5;
        public int toFov = 45;
        public float aimBobbingAmount;
        public bool playAnimation;
    }
    public enum GunType
    {
        MACHINE_GUN,
        GRENADE_LAUNCHER,
        SHOTGUN,
        KNIFE
    }

    [HideInInspector]
    public bool aimed = false;				//Determining if a player aimed
    [HideInInspector]
    public bool fire = false;				//Determining weapon fire mode
    [HideInInspector]
    public bool canAim = false;				//Determining if weapon can aim mode	 
    [HideInInspector]
    public bool isReload = false;			//Determining if a player is reloaded 
    [HideInInspector]
    public bool noBullets = false;			//Determining number of bullets 0
    public bool Recoil = false;					//Determining if weapon can has recoiling system
    [HideInInspector]
    public bool canFire = false;				//Determining if weapon can fire mode
    public bool singleFire = false;				//Determining if weapon can has single fire mode

    [HideInInspector]
    public bool isInit = false;              //Determining if weapon inited property
    private FpsController motor;
    private GameObject player;
    private CharacterController controller;
    private FPSMouseLook mouseLook;
    private WalkSway walkSway;
    private float defaultBobbingAmount;
    private GameObject managerObject;
    public GunType gunType;
    private bool FlashLight;
    private PoolContorller mBufferPoolContorller;
    private bool singleDown;
    public bool fireInput;
    private float defaultFov;
    private Vector3 defaultPosition;
    private float currentFov;
    private Vector3 currentPosition;
    public Transform firePoint;
    public shotGun ShotGun;
    [HideInInspector]
    private float errorAngle;
    private float nextFireTime;
    private float currentAnglex;
    private float currentAngley;
    private Vector3 DefaultPos;
    private Quaternion camDefaultRotation;
    private Quaternion camPos;
    private List<GameObject> bullets = new List<GameObject>();
    public float bulletDamage = 49;
    public float bulletSpeed = 50;
    public string weaponName = string.Empty;//武器名称

    public AimVariables Aim = new AimVariables();	//display AimVariables properties     
    public float firePointOffset = 1;			//Display firePoint offset

    public GrenadeLauncher grenadeLauncher = new GrenadeLauncher();
    private float lastShot = -10.0f;
    public MachineGun machineGun = new MachineGun();
    public Knife knife = new Knife();
    public RotationReal RotRealism = new RotationReal();
    public SmoothMov SmoothMovement = new SmoothMov();
    public cameraRecoil CameraRecoil = new cameraRecoil();

    /// <summary>
    /// Creates only the settings object for the current gunType when it is null; CameraRecoil is
    /// always ensured.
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
                {
                    grenadeLauncher = new GrenadeLauncher();
                }
                break;
            case GunType.KNIFE:
                if (knife == null)
                {
                    knife = new Knife();
                }
                break;
            case GunType.MACHINE_GUN:
                if (machineGun == null)
                {
                    machineGun = new MachineGun();
                }
                break;
            case GunType.SHOTGUN:
                if (ShotGun == null)
                {
                    ShotGun = new shotGun();
                }
                break;
        }
    }

    /// <summary>
    /// For the machine gun this is rounds in the clip plus spare rounds, since clips counts rounds
    /// that reload moves into bulletsLeft one for one. Example: bulletsLeft 12 and clips 300 return
    /// 312. Shotgun and knife return 0.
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
    /// For the machine gun num becomes the spare count and the clip is refilled, so the total
    /// afterwards is num plus bulletsPerClip. Shotgun and knife ignore the call.
    /// </summary>
    public void SetWeaponNum(int num)
    {
        switch (gunType)
        {
            case GunType.GRENADE_LAUNCHER:
                grenadeLauncher.ammoCount = num;
                break;
            case GunType.MACHINE_GUN:
                machineGun.clips = num;
                machineGun.bulletsLeft = machineGun.bulletsPerClip;
                break;
        }
    }

    /// <summary>
    /// Changes capacity only; bulletsLeft stays as it is until the next reload or SetWeaponNum.
    /// Only the machine gun reacts.
    /// </summary>
    public void SetWeaponNumPerClip(int num)
    {
        switch (gunType)
        {
            case GunType.MACHINE_GUN:
                machineGun.bulletsPerClip = num;
                break;
        }
    }

    /// <summary>
    /// Needs an object tagged Player with FpsController and CharacterController. The pool is
    /// fetched here because Start's per-type setup registers bullet prefabs with it.
    /// </summary>
    void Awake()
    {
        //Find player object and get main components
        player = GameObject.FindWithTag("Player");
        motor = player.GetComponent<FpsController>();
        controller = player.GetComponent<CharacterController>();

        mBufferPoolContorller = GameMgr.Instance.GetPoolController();
    }

    /// <summary>
    /// Needs an object tagged WeaponManager with WalkSway. The camera rotation, FOV, weapon
    /// position and bobbing captured here are what aiming and recoil return to.
    /// </summary>
    void Start()
    {
        //Find manager object for using with special methods
        managerObject = GameObject.FindWithTag("WeaponManager");
        walkSway = managerObject.GetComponent<WalkSway>();
        defaultBobbingAmount = walkSway.bobbingAmount;
        //Get main camera for with rotation recoil
        camDefaultRotation = Camera.main.transform.localRotation;

        //if weapon use aiming
        //Get camera default fieldOfView and weapon position
        defaultFov = Camera.main.fieldOfView;
        defaultPosition = transform.localPosition;

        //If weapon is machine gun do this
        if (gunType == GunType.MACHINE_GUN)
        {
            machineGunAwake();
        }

        //If weapon is grenadeLauncher do this
        if (gunType == GunType.GRENADE_LAUNCHER)
        {
            grenadeLauncherAwake();
        }

        //if weapon is shotgun do this
        if (gunType == GunType.SHOTGUN)
        {
            shotGunAwake();
        }

        //if weapon is knife do this
        if (gunType == GunType.KNIFE)
        {
            knifeAwake();
        }
    }

    void Update()
    {
        // Nothing moves or fires while the time scale is near zero, so a pause freezes firing,
        // sway and recoil.
        if (Time.timeScale < 0.01f)
            return;

        SmoothMove();

        if (Recoil)
        {
            cameraRecoilDo();
        }
        //If weapon is machine gun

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


        // Running clears aim every frame, after firing has been handled.
        if (motor.Running)
        {
            aimed = false;
        }
    }

    /// <summary>
    /// Click按钮开始发射子弹
    /// </summary>
    public void FireOn()
    {
        // In single-fire mode only a press that comes while fireInput is false arms singleDown.
        // Further FireOn calls while still held clear it, so holding the button gives one shot.
        // FireUp resets both flags for the next press.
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

    public void FireUp()
    {
        fireInput = false;
        singleDown = false;
    }

    /// <summary>
    /// LateUpdate turns input into the fire flag after this frame's Update has already run.
    /// Held-fire weapons therefore act on a press in the next frame's Update, while the single-fire
    /// and button-down paths below act on it here at once.
    /// </summary>
    void LateUpdate()
    {
        if (Time.timeScale < 0.01f)
            return;
        //Press left mouse button to try attack. If singleFire is not true, weapon was fire
        if ((fireInput) && (canFire) && (!singleFire))
        {
            fire = true;
        }
        else
        {
            fire = false;
        }
        //fixed这里case in CE585如果是长按也按照单发来处理就可以
        if (gunType == GunType.MACHINE_GUN)
        {
            // Consuming singleDown here limits a single-fire machine gun to one machineGunFire
            // call per press. The else branch runs on every frame without such a press, automatic
            // mode included.
            if ((singleDown) && (canFire) && (!isReload) && (singleFire))
            {
                singleDown = false;
                machineGunFire();
            }
            else
            {
                machineGunStopFire();
            }
        }
        if (gunType == GunType.GRENADE_LAUNCHER)
        {
            // Grenade launcher and shotgun read Fire1 here directly, not fireInput.
            if ((Input.GetButtonDown("Fire1")) && (canFire) && (!isReload) && (singleFire))
            {
                grenadeLauncherFIre();
            }
        }

        //if weapon is shotgun, shotgun attack
        if (gunType == GunType.SHOTGUN)
        {
            if ((Input.GetButtonDown("Fire1")) && (canFire) && (!isReload) && (singleFire))
            {
                shotGunFire();
            }
        }

        //if weapon is knife,use player press button to control attck
        if (gunType == GunType.KNIFE)
        {
            if ((singleDown) && (canFire) && (!isReload) && (singleFire))
            {
                singleDown = false;
                StartCoroutine(knifeOneShot());
            }
        }
        //Reload on button down - if weapon is machinegun or shotgun
        if (Input.GetKeyDown("r"))
        {
            if (!isReload)
            {
                if ((gunType == GunType.MACHINE_GUN && machineGun.clips > 0) || (gunType == GunType.SHOTGUN && ShotGun.clips > 0))
                {
                    if (gunType == GunType.MACHINE_GUN)
                    {
                        // A full clip makes R do nothing.
                        if (machineGun.bulletsLeft != machineGun.bulletsPerClip)
                        {
                            StartCoroutine(machineGunReload());
                        }
                    }

                    //if weapon is shotgun
                    if (gunType == GunType.SHOTGUN)
                    {
                        if (ShotGun.bulletsLeft != ShotGun.bulletsPerClip)
                        {
                            StartCoroutine(shotGunReload());
                        }
                    }
                }
            }
        }
    }

    //Setup weapon firePoint during fire and aiming
    void firePointSetup()
    {
        // The point at the screen centre on the near clip plane, pushed along the view by
        // firePointOffset. Example: near plane 0.3 and offset 1 put firePoint 1.3 units ahead of
        // the camera.
        Vector3 screenMiddle = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, Camera.main.nearClipPlane));
        screenMiddle = screenMiddle + Camera.main.transform.forward * firePointOffset;
        firePoint.position = screenMiddle;
    }

    //All Script for machineGun——AWAKE************************************************************************************
    void machineGunAwake()
    {
        // The bullet prefab is registered by name once, so weapons that share it share pool
        // entries.
        if (!mBufferPoolContorller.IsRegister(machineGun.bullet.name))
        {
            mBufferPoolContorller.Register(machineGun.bullet.gameObject, 0, false);
        }
        //Set current bulletsLeft in clip on aswake
        machineGun.bulletsLeft = machineGun.bulletsPerClip;

        //optimization setEnable
        if (machineGun.muzzleFlash)
        {
            machineGun.muzzleFlash.SetActive(false);
        }
        //if weapon can aim mode
        canAim = true;
        //if weapon can attack mode
        canFire = true;
    }

    /// <summary>
    /// Runs from Update despite the name. Held fire shoots every frame, and a reload blocks both
    /// fire and aim.
    /// </summary>
    void machineGunFixedUpdate()
    {
        if (fire)
        {
            if (!isReload)
            {
                machineGunFire();
            }
        }
        else
        {
            machineGunStopFire();
            if (machineGun.muzzleFlash)
            {
                machineGun.muzzleFlash.SetActive(false);
            }
        }
        // Keeps aim off on every frame of a reload; machineGunReload turns it back on.
        if (isReload)
        {
            canAim = false;
        }
    }

    //MachineGUN fire**************************************************************************************************
    void machineGunFire()
    {
        //If no clips—reset 不进行发射表现
        if ((machineGun.bulletsLeft == 0) && (machineGun.clips == 0))
        {
            // Clip and reserve both empty: nothing happens, with no sound or flash.
            return;
        }

       
        // Empty clip with rounds in reserve: start the delayed reload instead of shooting.
        if ((machineGun.bulletsLeft == 0) && (machineGun.clips > 0))
        {
            StartCoroutine(ReloadClips());
            return;
        }
        //Standart weapon firing method
        //计算出当前帧应该可以开的子弹的发射时机
        if (Time.time - machineGun.fireRate > nextFireTime)
        {
            // When the schedule lags more than one fireRate behind, as on the first shot or after
            // firing stopped, it restarts one frame back so a single shot fires now instead of a
            // catch-up burst. Example: fireRate 0.05, nextFireTime 3.0, Time.time 10.0 and
            // deltaTime 0.02 give 9.98, one shot, and the next is due at 10.03.
            nextFireTime = Time.time - Time.deltaTime;
        }
        //if nextFireTime is Smaller chem Time and bullets in clip is not 0
        while (nextFireTime < Time.time && machineGun.bulletsLeft != 0)
        {
            //fire
            StartCoroutine(machineGunOneShot());
            // StartCoroutine runs machineGunOneShot up to its first yield straight away, so
            // bulletsLeft is already lower when the loop test runs again. The loop fires every
            // shot whose time has passed, which keeps the rate apart from frame time: at fireRate
            // 0.05 a 0.1 s frame fires about two shots.
            nextFireTime += machineGun.fireRate;
        }
    }

    /// <summary>
    /// Fires one machine gun bullet. Not aimed, it starts at firePoint after firePointSetup has
    /// moved it to the screen centre; aimed, it starts on the near clip plane at the screen centre.
    /// </summary>
    IEnumerator machineGunOneShot()
    {
        //if player not aimed - normal bullet emission
        if (!aimed)
        {
            firePointSetup();
        }
        Transform instantiatedProjectile;
        
        //Make property of firePoint for random angle error
        Quaternion oldRotation = firePoint.rotation;
        // Each Euler component gets up to errorAngle degrees either way on top of the weapon's
        // rotation. The old firePoint rotation is put back once the bullet is placed. errorAngle
        // is set by Aiming.
        firePoint.rotation = (Quaternion.Euler(Random.insideUnitSphere * errorAngle) * transform.rotation);
        //if not aiming — instantiate with normal spray
        if (!aimed)
        {
            // A pooled bullet when a pool exists, otherwise a new instance.
            if (mBufferPoolContorller != null)
            {
                instantiatedProjectile = mBufferPoolContorller.GetObject(machineGun.bullet.name).transform;
                instantiatedProjectile.position = firePoint.position;
                instantiatedProjectile.rotation = firePoint.rotation;
            }
            else
            {
                instantiatedProjectile = Instantiate(machineGun.bullet, firePoint.position, firePoint.rotation);
            }
        }
        else//if player press fire and aiming - bullet emission to center of screen
        {
            //instantiate bullet to center of screen
            Vector3 middleOfScreen = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, Camera.main.nearClipPlane));
            if (mBufferPoolContorller != null)
            {
                instantiatedProjectile = mBufferPoolContorller.GetObject(machineGun.bullet.name).transform;
                instantiatedProjectile.position = middleOfScreen;
                instantiatedProjectile.rotation = firePoint.rotation;
            }
            else
            {
                instantiatedProjectile = Instantiate(machineGun.bullet, middleOfScreen, firePoint.rotation);
            }
        }
        //Add force to bullet and recycle bullet by timer
        instantiatedProjectile.GetComponent<Bullet>().attackValue = bulletDamage;
        // The bullet moves along the camera's forward at four times bulletSpeed, 200 units per
        // second with the default 50.
        instantiatedProjectile.GetComponent<Rigidbody>().velocity = Camera.main.transform.forward * bulletSpeed * 4;
        // Tracked so OnDestroy can return bullets that are still in flight.
        bullets.Add(instantiatedProjectile.gameObject);
        // The callback returns the bullet to the pool unless it was destroyed first; the null test
        // uses Unity's check for destroyed objects. The timer id is kept on the bullet so
        // OnDestroy can cancel it.
        instantiatedProjectile.GetComponent<Bullet>().tickId = Timer.Instance.AddScaleTimer(0, 1, 5, delegate(int id)
        {
            if (instantiatedProjectile == null)
            {
                return;
            }
            RecycleBullet(instantiatedProjectile.gameObject);
        }).Tid;
        // Lets the Bullet start the same return path itself. RecycleBullet removes this handler,
        // so a pooled bullet that is fired again carries one handler, not one per use.
        instantiatedProjectile.GetComponent<Bullet>().RecycleEvent += RecycleBullet;
        //back firePoint transform to normal
        firePoint.rotation = oldRotation;
        //set last time shoot var
        lastShot = Time.time;
        //Remove bulletsLeft
        machineGun.bulletsLeft--;
        // Sent through the PureMVC facade once per spent round.
        Facadex.Instance.SendNotification("MINUS_BULLET");
        //Play fire sound
        FxAudioSystem.Instance.PlayAudio(machineGun.fireSound);

        //Activate muzzleFlash
        StartCoroutine(machineGunMuzzleFlash());

        //if player fire on current time auto aim - use send messages to play weapon aim animation
        if (aimed)
        {
            // Aimed with playAnimation broadcasts Fire to child objects as well; aimed without it,
            // only this object's components get it. DontRequireReceiver keeps a missing handler
            // from logging an error.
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
        if (Recoil == true)
        {
            mouseLook.Recoil(CameraRecoil.recoilPower);
            StartCoroutine(machineGunCameraRecoil());
        }

        //if bulletsLeft in clip is 0 and player has clips, noBullets = true
        if (machineGun.clips > 0 && machineGun.bulletsLeft == 0)
        {
            // Last round of the clip with spare rounds left: flag empty, wait 1 s, then reload
            // unless a reload began in the meantime.
            noBullets = true;
            yield return new WaitForSeconds(1);
            if (!isReload)
            {
                StartCoroutine(machineGunReload());
            }
        }
    }

    /// <summary>
    /// The same delayed reload as at the end of machineGunOneShot, used when fire is tried on an
    /// empty clip.
    /// </summary>
    IEnumerator ReloadClips()
    {
        //if player has clips and bulletsLeft in clip is 0, noBullets is true
        if (machineGun.clips > 0 && machineGun.bulletsLeft == 0)
        {
            noBullets = true;
            yield return new WaitForSeconds(1);
            if (!isReload)
            {
                StartCoroutine(machineGunReload());
            }
        }
    }

    /// <summary>
    /// Unsubscribes first, then clears both velocities so a reused bullet does not keep its old
    /// motion, then drops it from tracking before the pool takes it.
    /// </summary>
    void RecycleBullet(GameObject bullet)
    {
        bullet.GetComponent<Bullet>().RecycleEvent -= RecycleBullet;
        bullet.GetComponent<Rigidbody>().velocity = Vector3.zero;
        bullet.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        bullets.Remove(bullet);
        mBufferPoolContorller.Recycle(bullet);
    }

    void machineGunStopFire()
    {
        motor.canRun = true;
    }

    /// <summary>
    /// The flash gets a random roll of 0 to 358 degrees, since the integer Random.Range excludes
    /// its max, and shows with the light for 0.04 s. Overlapping shots each hide it 0.04 s after
    /// their own start.
    /// </summary>
    IEnumerator machineGunMuzzleFlash()
    {
        //if muzzleFlash
        if (machineGun.muzzleFlash)
        {
            //Set random position for muzzle
            machineGun.muzzleFlash.transform.localRotation = Quaternion.AngleAxis(Random.Range(0, 359), Vector3.left);
            //Activate Muzzle object
            machineGun.muzzleFlash.SetActive(true);
        }

        //if Light
        if (machineGun.pointLight)
        {
            //Activate muzzle light
            machineGun.pointLight.enabled = true;
        }

        //Wait and deativate
        yield return new WaitForSeconds(0.04f);
        if (machineGun.muzzleFlash)
        {
            machineGun.muzzleFlash.SetActive(false);
        }
        if (machineGun.pointLight)
        {
            machineGun.pointLight.enabled = false;
        }
    }

    /// <summary>
    /// Blocks fire and aim, broadcasts Reloading with the duration for animations, and after
    /// reloadTime fills the clip from the reserve.
    /// </summary>
    IEnumerator machineGunReload()
    {
        //Set bool for reload. We need to careful with alloving player to aiming for reloading
        isReload = true;
        //Set aimin false
        aimed = false;
        //As i alredy said — we can't aim while reloading
        canAim = false;

        BroadcastMessage("Reloading", machineGun.reloadTime, SendMessageOptions.DontRequireReceiver);
        //play weapon sound
        FxAudioSystem.Instance.PlayAudio(machineGun.reloadSound);

        //wait some time
        yield return new WaitForSeconds(machineGun.reloadTime);

        //if clips more chem 0
        if (machineGun.clips > 0)
        {
            //new clip could have more bullets or less but minimum
            int loadOn = (machineGun.bulletsPerClip - machineGun.bulletsLeft);

            //if clip has more bullets then need left for next clip
            if (machineGun.clips > loadOn)
            {
                // Only the rounds the clip is missing are moved. Example: bulletsPerClip 40,
                // bulletsLeft 10 and clips 100 give loadOn 30, then clips 70 and bulletsLeft 40.
                machineGun.clips = machineGun.clips - loadOn;
                machineGun.bulletsLeft = machineGun.bulletsLeft + loadOn;
            }
            else //if bullets left is less
            {
                // A reserve no larger than the gap goes in whole. Example: bulletsLeft 10 and
                // clips 20 give bulletsLeft 30 and clips 0. With clips equal to loadOn both
                // branches end the same.
                machineGun.bulletsLeft = machineGun.bulletsLeft + machineGun.clips;
                machineGun.clips = 0;
            }

            //set bools for other
            noBullets = false;
            isReload = false;
            canAim = true;
            motor.canRun = true;
        }
    }

    /// <summary>
    /// Sets the camera target to a pitch between 0 and -shakeAmount and a yaw within plus or minus
    /// shakeAmount, 0 to -6 and -6 to 6 degrees with the default 6, for 0.05 s. cameraRecoilDo
    /// eases toward it and back.
    /// </summary>
    IEnumerator machineGunCameraRecoil()
    {
        camPos = Quaternion.Euler((Random.Range(0, -CameraRecoil.shakeAmount)), (Random.Range(-CameraRecoil.shakeAmount, CameraRecoil.shakeAmount)), 0);
        yield return new WaitForSeconds(0.05f);
        camPos = camDefaultRotation;
    }
    //All Script for machineGun——END***********************************************************************************

    //All Script for GrenadeLauncher — AWAKE****************************************************************************
    void grenadeLauncherAwake()
    {
        //if weapon can aim mode
        canAim = true;
        //if weapon can attack mode
        canFire = true;
    }

    void grenadeLauncherFixedUpdate()
    {
        //If player pressed fire, and current time > reloadtime
        if (fire)
        {
            if (!isReload)
            {
                grenadeLauncherFIre();
            }
        }
        else
        {
            motor.canRun = true;
        }
    }

    //if player pressed fire button, weapon can fire, and player has a bullet, attack.
    void grenadeLauncherFIre()
    {
        // No ammo or firing disabled: nothing happens.
        if (grenadeLauncher.ammoCount == 0 || !canFire)
        {
            return;
        }
        //Standart weapon firing method
        if (Time.time - grenadeLauncher.reloadTime > nextFireTime)
        {
            // The same schedule reset as the machine gun, with reloadTime as the interval between
            // grenades.
            nextFireTime = Time.time - Time.deltaTime;
        }
        //if nextFireTime smaller than current time and bullets in ammoCount is not 0
        while (nextFireTime < Time.time && grenadeLauncher.ammoCount > 0)
        {
            //fire
            StartCoroutine(grenadeLauncherOneShot());
            nextFireTime += grenadeLauncher.reloadTime;
        }
    }

    /// <summary>
    /// With shotDelay above 0 the Fire message, recoil and reload start before the wait and the
    /// grenade spawns after it. With 0 the grenade spawns first, and a reload starts only if ammo
    /// is left.
    /// </summary>
    IEnumerator grenadeLauncherOneShot()
    {
        //if grenadeLauncher have shotDelay
        if (grenadeLauncher.shotDelay > 0.0f)
        {
            if (aimed)
            {
                if (Aim.playAnimation)
                {
                    BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
                }
            }
            if (!aimed)
            {
                BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
            }
            if (Recoil == true)
            {
                mouseLook.Recoil(CameraRecoil.recoilPower);
                StartCoroutine(grenadeLauncherCameraRecoil());
            }
            StartCoroutine(grenadeLauncherReload());

            //wait shot delay
            yield return new WaitForSeconds(grenadeLauncher.shotDelay);
        }

        // Grenades are new instances at firePoint, not pooled.
        Transform instantiatedProjectile = Instantiate(grenadeLauncher.projectile.transform, firePoint.position, firePoint.rotation);
        instantiatedProjectile.GetComponent<Rigidbody>().velocity = transform.TransformDirection(new Vector3(0, 0, grenadeLauncher.initialSpeed));

        // The grenade ignores every collider under the shooter's root, so it does not hit the
        // player or the weapon as it leaves.
        Collider[] Coliders = transform.root.GetComponentsInChildren<Collider>();
        foreach (Collider col in Coliders)
        {
            Physics.IgnoreCollision(instantiatedProjectile.GetComponent<Collider>(), col);
        }
        //Set last shoot foat var
        lastShot = Time.time;

        //Remove bulletsLeft
        grenadeLauncher.ammoCount--;

        FxAudioSystem.Instance.PlayAudio(grenadeLauncher.fireSound);

        if (grenadeLauncher.shotDelay == 0.0f)
        {
            if (aimed)
            {
                if (Aim.playAnimation)
                {
                    BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
                }
            }
            if (!aimed)
            {
                BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
            }
            if (Recoil == true)
            {
                mouseLook.Recoil(CameraRecoil.recoilPower);
                StartCoroutine(grenadeLauncherCameraRecoil());
            }
            if (grenadeLauncher.ammoCount > 0)
            {
                StartCoroutine(grenadeLauncherReload());
            }
        }
    }

    /// <summary>
    /// isReload is set at once, so firing stays blocked for waitBeforeReload plus reloadTime, 1 s
    /// with the defaults. ammoCount is left unchanged.
    /// </summary>
    IEnumerator grenadeLauncherReload()
    {
        isReload = true;
        yield return new WaitForSeconds(grenadeLauncher.waitBeforeReload);
        aimed = false;
        BroadcastMessage("Reloading", grenadeLauncher.reloadTime, SendMessageOptions.DontRequireReceiver);
        FxAudioSystem.Instance.PlayAudio(grenadeLauncher.reloadSound);
        yield return new WaitForSeconds(grenadeLauncher.reloadTime);
        isReload = false;
    }

    IEnumerator grenadeLauncherCameraRecoil()
    {
        // A heavier, one-sided kick: pitch between 1.5 and 1 times -shakeAmount, yaw between a
        // third and a half of shakeAmount. The default 6 gives -9 to -6 and 2 to 3 degrees, held
        // 0.1 s.
        camPos = Quaternion.Euler((Random.Range((-CameraRecoil.shakeAmount) * 1.5f, (-CameraRecoil.shakeAmount))), (Random.Range(CameraRecoil.shakeAmount / 3, CameraRecoil.shakeAmount / 2)), 0);
        yield return new WaitForSeconds(0.1f);
        camPos = camDefaultRotation;
    }
    //All Script for GrenadeLauncher — END**********************************************************************************


    //All Script for shotgun **************************************************************************************
    void shotGunAwake()
    {
        //Set current bulletsLeft in clip on aswake
        ShotGun.bulletsLeft = ShotGun.bulletsPerClip;
        // Smoke stays off until a shot turns it on.
        if (ShotGun.smoke)
        {
            ShotGun.smoke.emit = false;
        }
        canAim = true;
        //if weapon can attack mode
        canFire = true;
    }
    void shotGunFixedUpdate()
    {
        if (fire)
        {
            if (!isReload)
            {
                shotGunFire();
            }
        }
        else
        {
            shotGunStopFire();
        }
        if (isReload)
        {
            canAim = false;
        }
    }
    //Срабатывает когда每一帧是按下开火按钮状态
    void shotGunFire()
    {
        //If no bullets
        if (ShotGun.bulletsLeft == 0)
        {
            return;
        }

        if (Time.time - ShotGun.fireRate > nextFireTime)
        {
            nextFireTime = Time.time - Time.deltaTime;
        }
        //if nextFireTime smaller than Time and bullets in clip is not 0
        while (nextFireTime < Time.time && ShotGun.bulletsLeft != 0)
        {
            //fire
            StartCoroutine(shotGunOneShot());
            nextFireTime += ShotGun.fireRate;
        }
    }
    void shotGunStopFire()
    {
        motor.canRun = true;
    }

    /// <summary>
    /// Spawns fractions pellets, 5 by default, from one firePoint, each with its own spread of up
    /// to errorAngle degrees, 3 by default. One shot uses one round however many pellets it has.
    /// </summary>
    IEnumerator shotGunOneShot()
    {
        //Make property of firePoint for random angle error
        firePointSetup();
        Quaternion oldRotation = firePoint.rotation;
        for (int i = 0; i < ShotGun.fractions; i++)
        {
            firePoint.rotation = (Quaternion.Euler(Random.insideUnitSphere * ShotGun.errorAngle) * transform.rotation);
            Instantiate(ShotGun.bullet, firePoint.position, firePoint.rotation);
        }
        //back firePoint transform to normal
        firePoint.rotation = oldRotation;
        //set last time shoot var
        lastShot = Time.time;
        //Play fire sound
        FxAudioSystem.Instance.PlayAudio(ShotGun.fireSound);
        //Remove bulletsLeft
        ShotGun.bulletsLeft--;

        //if player fire on current time auto aim - use send messages to play weapon aim animation
        if (aimed)
        {
            if (Aim.playAnimation)
            {
                BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
            }
        }
        if (!aimed)
        {
            BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
        }

        //Make smoke from shotgun
        StartCoroutine(shotGunSmokeEffect());
        if (Recoil == true)
        {
            StartCoroutine(shotGunCameraRecoil());
            mouseLook.Recoil(CameraRecoil.recoilPower);
        }

        //if player has clips and bulletsLeft in clip is 0 — noBullets variable is true
        if (ShotGun.clips > 0 && ShotGun.bulletsLeft == 0)
        {
            // Delayed reload, as for the machine gun.
            noBullets = true;
            yield return new WaitForSeconds(1);
            if (!isReload)
            {
                StartCoroutine(shotGunReload());
            }
        }
    }

    /// <summary>
    /// The same arithmetic as machineGunReload. With the defaults, 40 per clip, 15 spare and an
    /// empty clip, loadOn is 40, so the clip gets all 15 and clips drops to 0.
    /// </summary>
    IEnumerator shotGunReload()
    {
        //Set bool for reload. We need to careful with alloving player to aiming for reloading
        isReload = true;
        //Set aimin false
        aimed = false;
        //send massages for playing reload animation
        BroadcastMessage("Reloading", ShotGun.reloadTime, SendMessageOptions.DontRequireReceiver);
        //play weapon sound
        FxAudioSystem.Instance.PlayAudio(ShotGun.reloadSound);

        //wait some time
        yield return new WaitForSeconds(ShotGun.reloadTime);

        //if clips more chem 0
        if (ShotGun.clips > 0)
        {
            //new clip could have more bullets or less but minimum
            int loadOn = (ShotGun.bulletsPerClip - ShotGun.bulletsLeft);

            //if clip has more bullets then need left for next clip
            if (ShotGun.clips > loadOn)
            {
                ShotGun.clips = ShotGun.clips - loadOn;
                ShotGun.bulletsLeft = ShotGun.bulletsLeft + loadOn;
            }
            else //if bullets left is less
            {
                ShotGun.bulletsLeft = ShotGun.bulletsLeft + ShotGun.clips;
                ShotGun.clips = 0;
            }

            //make reload false
            noBullets = false;
            isReload = false;
            canAim = true;
            motor.canRun = true;
        }
    }

    /// <summary>
    /// Smoke is emitted for 0.3 s per shot.
    /// </summary>
    IEnumerator shotGunSmokeEffect()
    {
        //if ParticleEmitter of smoke
        if (!ShotGun.smoke)
        {
            yield break;
        }

        //smoke
        ShotGun.smoke.emit = true;
        //wait
        yield return new WaitForSeconds(0.3f);
        //deactivate
        ShotGun.smoke.emit = false;
    }

    IEnumerator shotGunCameraRecoil()
    {
        // The same kick as the grenade launcher.
        camPos = Quaternion.Euler((Random.Range((-CameraRecoil.shakeAmount) * 1.5f, (-CameraRecoil.shakeAmount))), (Random.Range(CameraRecoil.shakeAmount / 3, CameraRecoil.shakeAmount / 2)), 0);
        yield return new WaitForSeconds(0.1f);
        camPos = camDefaultRotation;
    }
    //All Script for shotgun — END ***********************************************************************************

    //All Script for knife — AWAKE **************************************************************************
    void knifeAwake()
    {
        if (!mBufferPoolContorller.IsRegister(knife.bullet.name))
        {
            mBufferPoolContorller.Register(knife.bullet.gameObject, 0, false);
        }
        //weapon can't aim.
        canAim = false;
        //weapon can attack mode.
        canFire = true;
        // The knife is always single-fire whatever the inspector says, so its attacks go through
        // singleDown in LateUpdate.
        singleFire = true;
    }

    IEnumerator knifeOneShot()
    {
        // Cooldown: an attack needs knife.fireRate seconds, 0.5 by default, since lastShot.
        // lastShot starts at -10, so the first attack passes.
        if (Time.time > (knife.fireRate + lastShot))
        {
            Transform instantiatedProjectile;
            //Setup start firePoint for weapon realization
            firePointSetup();
            //Play knife attack sound        
            FxAudioSystem.Instance.PlayAudio(knife.fireSound);
            //SendMessage for playing animation
            BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
            //Wait some time
            yield return new WaitForSeconds(knife.delayTime);
            // The hit object appears only after delayTime, once the sound and Fire message are
            // out.
            if (mBufferPoolContorller != null)
            {
                instantiatedProjectile = mBufferPoolContorller.GetObject(knife.bullet.name).transform;
                instantiatedProjectile.position = firePoint.position;
                instantiatedProjectile.rotation = firePoint.rotation;
            }
            else
            {
                instantiatedProjectile = Instantiate(knife.bullet, firePoint.position, firePoint.rotation);
            }
            // Fixed damage, independent of bulletDamage.
            instantiatedProjectile.GetComponent<Bullet>().attackValue = 20;
            // bulletSpeed without the machine gun's factor of 4, and a shorter recycle timer.
            instantiatedProjectile.GetComponent<Rigidbody>().velocity = Camera.main.transform.forward * bulletSpeed;
            bullets.Add(instantiatedProjectile.gameObject);
            instantiatedProjectile.GetComponent<Bullet>().tickId = Timer.Instance.AddScaleTimer(0, 1, 0.12f, delegate(int id)
                {
                    if (instantiatedProjectile == null)
                    {
                        return;
                    }
                    RecycleBullet(instantiatedProjectile.gameObject);
                }).Tid;
            instantiatedProjectile.GetComponent<Bullet>().RecycleEvent += RecycleBullet;
            lastShot = Time.time;
        }
    }
    //All Script for knife — END**************************************************************************
    //Aiming script************************************************************************************
    void Aiming()
    {
        //If aiming and player is not running, set aiming values
        if (aimed && !motor.Running)
        {
            // Aim targets apply only while aimed and not running. Position and FOV each move
            // deltaTime / smoothTime of the gap per frame: smoothTime 5 at 60 fps is 1/300.
            currentPosition = Aim.aimPosition;
            currentFov = Aim.toFov;
            // errorAngle comes from the machine gun settings whatever gunType is.
            errorAngle = machineGun.AimErrorAngle;
            // Bobbing switches to the aim amount; otherwise it is restored from the value saved in
            // Start.
            walkSway.bobbingAmount = Aim.aimBobbingAmount;
        }
        else
        //If not aiming reset this values to default
        {
            currentPosition = defaultPosition;
            currentFov = defaultFov;
            errorAngle = machineGun.NoAimErrorAngle;
            walkSway.bobbingAmount = defaultBobbingAmount;
        }

        //Get smothed position for weapon
        transform.localPosition = Vector3.Lerp(transform.localPosition, currentPosition, Time.deltaTime / Aim.smoothTime);
        //get smoothed fildOfView
        Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, currentFov, Time.deltaTime / Aim.smoothTime);
    }

    //Recoil do 当前枪械在发射的时候影响到了摄像机
    void cameraRecoilDo()
    {
        // Moves deltaTime times smooth of the remaining rotation per frame: smooth 3 at 60 fps is
        // 5%. It runs every frame while Recoil is on, so it sets the camera's local rotation every
        // frame.
        Camera.main.transform.localRotation = Quaternion.Slerp(Camera.main.transform.localRotation, camPos, Time.deltaTime * CameraRecoil.smooth);
    }
    //Script for Smooth Rotation on weapons rotation change - I recommend to use more
    void RotationRealism()
    {
        // Mouse movement past a 0.1 dead zone tilts the weapon: yaw follows the sign of X, pitch
        // the opposite sign of Y. Example: RotationAmplitude 2 and Mouse X 0.5 give 1 degree of
        // yaw, eased at deltaTime times smooth.
        float MouseX = Input.GetAxis("Mouse X");
        float MouseY = Input.GetAxis("Mouse Y");

        float rotationY = 0;
        float rotationX = 0;

        if (Mathf.Abs(MouseX) > 0.1f)
        {
            // Reached only when the absolute value exceeds 0.1, so this branch means MouseX below
            // -0.1.
            if (MouseX < 0.1f)
            {
                rotationY = -(RotRealism.RotationAmplitude) * Mathf.Abs(MouseX);
            }
            else if (MouseX > 0.1f)
            {
                rotationY = (RotRealism.RotationAmplitude) * Mathf.Abs(MouseX);
            }
        }
        else
        {
            rotationY = 0;
        }

        if (Mathf.Abs(MouseY) > 0.1f)
        {
            if (MouseY < 0.1f)
            {
                rotationX = (RotRealism.RotationAmplitude) * Mathf.Abs(MouseY);
            }
            else if (MouseY > 0.1f)
            {
                rotationX = -(RotRealism.RotationAmplitude) * Mathf.Abs(MouseY);
            }
        }
        else
        {
            rotationX = 0;
        }

        Quaternion desireRotation = Quaternion.Euler(rotationX, rotationY, 0);

        transform.localRotation = Quaternion.Slerp(transform.localRotation, desireRotation, Time.deltaTime * RotRealism.smooth);
    }

    //Script for smoothed weapons movement
    void SmoothMove()
    {
        // Vertical speed beyond maxAmount + 1, 1.5 by default, shifts the weapon by maxAmount,
        // down while rising and up while falling. Forward input shifts it back along z, clamped to
        // plus or minus maxAmount.
        float _velocity = controller.velocity.y;

        float Y = 0;
        float X = -Input.GetAxis("Vertical");

        if (_velocity > SmoothMovement.maxAmount + 1)
        {
            Y = -SmoothMovement.maxAmount;
        }

        if (_velocity < -SmoothMovement.maxAmount - 1)
        {
            Y = SmoothMovement.maxAmount;
        }

        if (X > SmoothMovement.maxAmount)
        {
            X = SmoothMovement.maxAmount;
        }

        if (X < -SmoothMovement.maxAmount)
        {
            X = -SmoothMovement.maxAmount;
        }
        Vector3 newPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + Y, transform.localPosition.z + X);

        // The target is offset from the current position, so held input moves the weapon a little
        // every frame: Smooth 3 at 60 fps moves 5% of 0.5, 0.025 units.
        transform.localPosition = Vector3.Lerp(transform.localPosition, newPosition, Time.deltaTime * SmoothMovement.Smooth);
    }

    //script Select and Deselect weapon scripts
    void selectWeapon()
    {
        // The knife stays unable to aim. BroadcastMessage without options logs an error if nothing
        // handles takeIn, and deselectWeapon does the same for takeOut.
        canFire = true;
        if (gunType != GunType.KNIFE)
        {
            canAim = true;
        }
        aimed = false;
        BroadcastMessage("takeIn");
    }

    void deselectWeapon()
    {
        aimed = false;
        isReload = false;
        canFire = false;
        canAim = false;
        isReload = false;
        BroadcastMessage("takeOut");
    }

    // 当子弹还没有回收的时候要进行销毁
    void OnDestroy()
    {
        // Cancels recycle timers and returns bullets still in flight; entries already destroyed
        // are skipped.
        foreach (var bullet in bullets)
        {
            if (!bullet)
            {
                continue;
            }
            Timer.Instance.CancelTimer(bullet.GetComponent<Bullet>().tickId);
            mBufferPoolContorller.Recycle(bullet);
        }
    }

    /// <summary>
    /// ShotGun has no initializer, so InitProperty creates it for SHOTGUN.
    /// </summary>
    [System.Serializable]
    public class shotGun
    {
        public Transform bullet;
        public AudioClip fireSound;
        public AudioClip reloadSound;
        public int bulletsLeft;
        public ParticleEmitter smoke;
        public int fractions = 5;
        public float errorAngle = 3;
        public float fireRate = 1;
        public float reloadTime = 2;
        public int bulletsPerClip = 40;
        public int clips = 15;
    }

    [System.Serializable]
    public class GrenadeLauncher
    {
        public Rigidbody projectile;
        public AudioClip fireSound;
        public AudioClip reloadSound;
        public float shotDelay;
        public int initialSpeed = 20;
        public float waitBeforeReload = 0.5f;
        public float reloadTime = 0.5f;
        public int ammoCount = 20;
    }

    /// <summary>
    /// clips counts spare rounds, not magazines. fireRate is seconds between shots, so 0.05 is 20
    /// shots per second.
    /// </summary>
    [System.Serializable]
    public class MachineGun
    {
        public Transform bullet;
        public GameObject muzzleFlash;
        public AudioClip fireSound;
        public AudioClip reloadSound;
        public Light pointLight;
        public int bulletsLeft;
        public float AimErrorAngle;
        public float fireRate = 0.05f;
        public int bulletsPerClip = 40;
        public int clips = 15;
        public float reloadTime = 1;
        public float NoAimErrorAngle = 3;
    }

    /// <summary>
    /// fireRate is the cooldown in seconds; delayTime is the wait between the attack sound and the
    /// hit object.
    /// </summary>
    [System.Serializable]
    public class Knife
    {
        public Transform bullet;
        public AudioClip fireSound;
        public float delayTime;
        public float fireRate = 0.5f;
    }

    [System.Serializable]
    public class RotationReal
    {
        public float RotationAmplitude = 2;
        public float smooth = 7;
    }

    [System.Serializable]
    public class SmoothMov
    {
        public float maxAmount = 0.5f;
        public float Smooth = 3;
    }

    /// <summary>
    /// shakeAmount is in degrees, smooth is the easing speed of cameraRecoilDo, and recoilPower
    /// goes to the mouse look.
    /// </summary>
    [System.Serializable]
    public class cameraRecoil
    {
        public float recoilPower = 0.5f;
        public float shakeAmount = 6;
        public float smooth = 3;
    }
}
