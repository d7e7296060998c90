/*
 * Drives one first-person weapon that a networked player holds. Each frame it eases the weapon's
 * local position and rotation and the main camera's field of view toward aim or hip values, then
 * runs the routine for the current gun type. Input comes in through FireOn, FireUp, ChangeBullet
 * and ChangeView; LateUpdate turns held input into the `fire` flag that the next Update reads, or
 * fires single-shot weapons itself. Shots, reloads and recoil run as coroutines that share
 * nextFireTime, lastShot, isReload, canAim and camPos, and each ammo change sends a "GUN_NUM"
 * notification.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;

[RequireComponent(typeof(AudioSource))]
[System.Serializable]
public class UnetFpsWeaponScript : NetworkBehaviour {

    private ZombieEncirclingProxy _proxy;
	/// <summary>
	/// Passed to UnetFpsFire.GrenadeLauncherOneShot for each grenade that is launched.
	/// </summary>
	public string weaponName = string.Empty;

	[HideInInspector]
	public bool aimed = false;
	[HideInInspector]
	public bool fire = false;
	[HideInInspector]
	public bool canAim = false;
	[HideInInspector]
	public bool isReload = false;
	[HideInInspector]
	public bool noBullets = false;
	
	public bool Recoil = false;
	
	[HideInInspector]
	public bool canFire = false;
	/// <summary>
	/// One press gives one shot: LateUpdate fires directly and the continuous `fire` path stays
	/// off.
	/// </summary>
	public bool singleFire = false;
	[HideInInspector]
	public bool isInit = false;
	
	FpsController motor;
	public GameObject player;
	CharacterController controller;
	FpsWalkSway walkSway;
	float defaultBobbingAmount;
	public GameObject managerObject;
	
	public GunType gunType;
	
	public AimVariables Aim = new AimVariables();
	
	/// <summary>
	/// When this is non-null, machine-gun bullets and grenades are fetched from the pool by prefab
	/// name instead of being instantiated.
	/// </summary>
	PoolContorller mBufferPoolContorller;
	bool FlashLight = false;
	
	BufferPool bufferPool;
	
	#region Public Variables

	/// <summary>
	/// True from FireOn until FireUp.
	/// </summary>
	public bool fireInput;

	/// <summary>
	/// Edge flag for single-fire mode, set only on the first FireOn of a press and consumed by the
	/// machine-gun branch of LateUpdate.
	/// </summary>
	private bool singleDown;
	
	#endregion
	/// <summary>
	/// Hip field of view and weapon position, captured in Start, that Aiming returns to when not
	/// aimed.
	/// </summary>
	private float defaultFov;
	private Vector3 defaultPosition;
	private float currentFov;
	private Vector3 currentPosition;
	
	[System.Serializable]
	public class AimVariables {
		public Vector3 aimPosition = Vector3.zero;
		public float aimBobbingAmount;
		public float smoothTime = 5f;
		public int toFov = 45;
		public bool playAnimation = false;
	}
	
	List<GameObject> bullets =  new List<GameObject>();

	public Transform firePoint;
	List<GameObject> grenades = new List<GameObject>();
	[HideInInspector]
	private float errorAngle;
	
	public shotGun ShotGun = new shotGun();
	
	[System.Serializable]
	public class shotGun {
		public Transform bullet;
		/// <summary>
		/// Pellets spawned per shotgun shot; each shot still costs one round.
		/// </summary>
		public int fractions = 5;
		public float errorAngle = 3f;
		public AudioClip fireSound;
		public float fireRate = 1f;
		public AudioClip reloadSound;
		public float reloadTime = 2f;
		/// <summary>
		/// Rounds in the current clip. `clips` counts reserve rounds one by one, because a reload
		/// subtracts the number of rounds it moves.
		/// </summary>
		public int bulletsLeft;
		public int bulletsPerClip = 40;
		public int clips = 15;
		public ParticleEmitter smoke;
	}
	
	[System.Serializable]
	public class GrenadeLauncher {
		public Transform projectile;
		public int initialSpeed = 20;
		public AudioClip fireSound;
		/// <summary>
		/// If greater than zero, the fire animation, recoil and reload start first and the grenade
		/// leaves after this many seconds.
		/// </summary>
		public float shotDelay = 0f;
		public float waitBeforeReload = 0.5f;
		public AudioClip reloadSound;
		public float reloadTime = 0.5f;
		public int ammoCount = 20;
	}
	public GrenadeLauncher grenadeLauncher = new GrenadeLauncher();
	
	/// <summary>
	/// Time of the latest shot; the knife uses it as its cooldown reference.
	/// </summary>
	float lastShot = -10.0f;
	
	[System.Serializable]
	public class MachineGun {
		public Transform bullet;
		public GameObject muzzleFlash;
		public AudioClip fireSound;
		public AudioClip reloadSound;
		public Light pointLight;
		public float fireRate = 0.05f;
		public int bulletsLeft;
		public int bulletsPerClip = 40;
		public int clips = 15;
		public float reloadTime = 1f;
		public float AimErrorAngle = 0.0f;
		public float NoAimErrorAngle = 3f;
	}
	public MachineGun machineGun = new MachineGun();
	
	[System.Serializable]
	public class Knife {
		public Transform bullet;
		public AudioClip fireSound;
		public float delayTime = 0;
		public float fireRate = 0.5f;
	}
	public Knife knife = new Knife();
	
	[System.Serializable]
	public class RotationReal {
		public float RotationAmplitude = 2f;
		public float smooth = 7f;
	}
	public RotationReal RotRealism = new RotationReal();

	[System.Serializable]
	public class SmoothMov {
		public float maxAmount = 0.5f;
		public float Smooth = 3f;
	}
	public SmoothMov SmoothMovement = new SmoothMov();

	[System.Serializable]
	public class cameraRecoil {
		public float recoilPower = 0.5f;
		public float shakeAmount = 6f;
		public float smooth = 3f;
	}
	public cameraRecoil CameraRecoil = new cameraRecoil();
	
	private Vector3 DefaultPos;
	
	private Quaternion camDefaultRotation;
	/// <summary>
	/// Target local rotation that cameraRecoilDo eases the camera toward; the recoil coroutines
	/// kick it briefly and then restore camDefaultRotation.
	/// </summary>
	private Quaternion camPos;
	
	private int speed = 500;
	private GunBattlePlayerSetup gunBattleScp;

	/// <summary>
	/// Identifier under which CmdMachine is registered and which CallCmdMachine writes into the
	/// command message.
	/// </summary>
	private static int kCmdCmdMachine;

    /// <summary>
    /// Recreates CameraRecoil if it is null, and also the one settings block that matches gunType;
    /// the other blocks are left as they are.
    /// </summary>
    public void InitProperty()
    {
        if (CameraRecoil == null)
        {
            CameraRecoil = new cameraRecoil();
        }
        switch (gunType) { 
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
	/// Total ammo: ammoCount for the grenade launcher, clip plus reserve for the machine gun (30 +
	/// 90 = 120), and 0 for the other types.
	/// </summary>
	public int GetBulletNum(GunType index ) {
		switch (index)
		{
		case GunType.GRENADE_LAUNCHER:
			return grenadeLauncher.ammoCount;
			
		case GunType.MACHINE_GUN:
			Debug.Log("machineGun.bulletsLeft: machineGun.clips: " + machineGun.clips);
			return machineGun.bulletsLeft + machineGun.clips;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Rounds in the current clip only; the grenade launcher has no clip, so its whole ammoCount is
	/// returned.
	/// </summary>
	public int GetBulletLeftNum(GunType index)
	{
		switch (index)
		{
		case GunType.GRENADE_LAUNCHER:
			return grenadeLauncher.ammoCount;
			
		case GunType.MACHINE_GUN:
			Debug.Log("machineGun.bulletsLeft: machineGun.clips: " + machineGun.clips);
			return machineGun.bulletsLeft;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Machine gun: takes num as a total that includes one full clip, so num 120 with
	/// bulletsPerClip 40 sets clips to 80; bulletsLeft is not touched.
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
	/// The sibling UnetFpsWeaponObject must already hold the player, whose GunBattlePlayerSetup,
	/// FpsController and CharacterController are cached here for the per-frame code.
	/// </summary>
	void Awake () {
        player = gameObject.GetComponent<UnetFpsWeaponObject>().player;
        gunBattleScp = player.GetComponent<GunBattlePlayerSetup>();
        motor =  player.GetComponent<FpsController>();
		controller = player.GetComponent<CharacterController>();
        mBufferPoolContorller = GameMgr.Instance.GetPoolController();
	}
	
	// Use this for initialization
	void Start () {
		// The defaults read here become the hip values for Aiming, so they have to be captured
		// before aiming changes the camera or the weapon's position.
		managerObject =  gameObject.GetComponent<UnetFpsWeaponObject>().managerObject;
		walkSway = managerObject.GetComponent<FpsWalkSway>();
		defaultBobbingAmount = walkSway.bobbingAmount;
		camDefaultRotation = UnityEngine.Camera.main.transform.localRotation;
		defaultFov = UnityEngine.Camera.main.fieldOfView;
        defaultPosition = transform.localPosition;

        // The per-type setup fills the clip and sets canAim and canFire.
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

        // Makes listeners refresh the ammo count shown once setup is done.
        Facadex.Instance.SendNotification("GUN_NUM");
	}

    private void Update()
    {
		// Does nothing while time is almost stopped, so a paused game neither blends nor fires.
		if (Time.timeScale < 0.01f) 
		{
			return;
		}

        Aiming();
        RotationRealism();
        SmoothMove();
        if (Recoil)
        {
            cameraRecoilDo();
        }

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


        // Running cancels aiming at the end of the frame, so the next Aiming call blends back to
        // hip values.
        if (motor.Running)
            aimed = false;
    }

	#region Button Actions
	
	public void FireOn ()
	{
		// singleDown is armed only when FireOn arrives while fireInput was still false, so
		// repeated FireOn calls during one press do not add shots.
		if (singleFire)
		{
			if(!fireInput)
				singleDown = true;
			else 
				singleDown = false;
		}
		
		fireInput = true;
	}
	
	public void FireUp ()
	{
		fireInput = false;
		singleDown = false;
	}
	
	/// <summary>
	/// Manual reload: starts only when no reload is running, the reserve is not empty and the clip
	/// is not full.
	/// </summary>
	public void ChangeBullet ()
	{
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
	
	public void ChangeView ()
	{
		// No effect while canAim is false (knife, reloading) or while the player is running.
		if (canAim)
		{
	        if (!motor.Running)
	        {
	            aimed = !aimed;
	        }
		}
	}
	
	#endregion
	
	void LateUpdate()
	{
		if (Time.timeScale < 0.01f) 
		{
			return;
		}

		// Update runs before LateUpdate, so this flag takes effect in the next frame's Update.
		if (fireInput && canFire && !singleFire) {
			fire = true;
		} else {
			fire = false;
		}

        if (gunType == GunType.MACHINE_GUN)
        {
            // A single-fire machine-gun shot consumes singleDown here, so each press fires at most
            // once; every other frame only runs machineGunStopFire.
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
        
        // Grenade launcher, shotgun and knife fire here every frame while the button is held;
        // their own timers limit the rate.
        if (gunType == GunType.GRENADE_LAUNCHER && fireInput && canFire && !isReload && singleFire)
        {
            grenadeLauncherFIre();
        }
        
        if (gunType == GunType.SHOTGUN && fireInput && canFire && !isReload && singleFire)
        {
            shotGunFire();
        }

        if (gunType == GunType.KNIFE && fireInput && canFire && !isReload && singleFire)
        {
            StartCoroutine(knifeOneShot());
        }
	}
	
	void firePointSetup()
	{
		// Moves the fire point to the centre of the screen on the near clip plane, so shots leave
		// from the crosshair.
		Vector3 gunRayPoint = UnityEngine.Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, UnityEngine.Camera.main.nearClipPlane));
		firePoint.position = gunRayPoint;
	}
	
	void machineGunAwake()
	{
		machineGun.bulletsLeft = machineGun.bulletsPerClip;
		
		if (machineGun.muzzleFlash) {
			machineGun.muzzleFlash.SetActive(false);
		}
		
		canAim = true;
		canFire = true;
	}
	
	/// <summary>
	/// Called every frame from Update.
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
				machineGun.muzzleFlash.SetActive(false);
		}
		
		if (isReload)
			canAim = false;
	}
    private float nextFireTime;
	void machineGunFire()
	{
		// With clip and reserve both empty nothing happens; with only the clip empty a reload
		// starts, unless one is already running.
		if (machineGun.bulletsLeft == 0 && machineGun.clips == 0)
        {
            return;
        }

        if (machineGun.bulletsLeft == 0 && machineGun.clips > 0)
        {
            if (machineGun.bulletsLeft == 0)
            {
                noBullets = true;

                if (!isReload)
                {
                    StartCoroutine(machineGunReload());
                }
            }
            return;
        }
		
        // If more than one interval has passed since nextFireTime, it restarts at the previous
        // frame's time so that idle time does not release a burst. With fireRate 0.05 and a 0.12 s
        // frame, shots come at t-0.12, t-0.07 and t-0.02: three in all.
        if (Time.time - machineGun.fireRate > nextFireTime)
            nextFireTime = Time.time - Time.deltaTime;

        // StartCoroutine runs machineGunOneShot at once up to its first yield, so bulletsLeft has
        // already dropped when this condition is checked again.
        while (nextFireTime < Time.time && machineGun.bulletsLeft != 0)
        {
            if (machineGun.bulletsLeft != 0)
            {
                // Only the local player sends the CmdMachine command; the shot is spawned locally
                // in both cases.
                if (isLocalPlayer)
                {
                    Debug.Log("isLocalPlayer");
                    CallCmdMachine();
                }
                else
                {
                    Debug.Log("! isLocalPlayer");
                }
                CmdMachineGun();
                nextFireTime += machineGun.fireRate;
            }
        }
	}
	
	/// <summary>
	/// Lets the player run again whenever the machine gun is not firing.
	/// </summary>
	void machineGunStopFire()
	{
		motor.canRun = true;
	}
	
	[Command]
	void CmdMachine()
	{
		Debug.Log("aaaaaaaaaaaaaa");
	}
	
	void CmdMachineGun()
	{
		StartCoroutine(machineGunOneShot());
	}
	
	IEnumerator machineGunOneShot()
	{
        Debug.Log("afasfasfasfs");
		// Hip fire starts at the crosshair and gets a random spread of up to errorAngle degrees
		// around the weapon's rotation; an aimed shot starts at the crosshair with the camera's
		// rotation and has no spread.
		if (!aimed)
			firePointSetup();

        Quaternion oldRotation = firePoint.rotation;
		firePoint.rotation = Quaternion.Euler (UnityEngine.Random.insideUnitSphere * errorAngle) * transform.rotation;

		
		Transform instantiatedProjectile;
		
		if (!aimed) {

            if (mBufferPoolContorller != null)
            {
                // Pooled objects keep their last transform, so position and rotation are set again
                // after fetching.
                instantiatedProjectile = mBufferPoolContorller.GetObject(machineGun.bullet.name, false).transform;
                instantiatedProjectile.position = firePoint.position;
                instantiatedProjectile.rotation = firePoint.rotation;
            }
            else {
                instantiatedProjectile = Instantiate(machineGun.bullet, firePoint.position, firePoint.rotation);
                instantiatedProjectile.position = firePoint.position;
                instantiatedProjectile.rotation = firePoint.rotation;
            }
		} else {
			Vector3 aimRayPoint = UnityEngine.Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, UnityEngine.Camera.main.nearClipPlane));

            if (mBufferPoolContorller != null)
            {
                instantiatedProjectile = mBufferPoolContorller.GetObject(machineGun.bullet.name, false).transform;
                instantiatedProjectile.position = aimRayPoint;
                instantiatedProjectile.rotation = UnityEngine.Camera.main.transform.rotation;
            }
            else
            {
                instantiatedProjectile = Instantiate(machineGun.bullet, aimRayPoint, UnityEngine.Camera.main.transform.rotation);
                instantiatedProjectile.position = aimRayPoint;
                instantiatedProjectile.rotation = UnityEngine.Camera.main.transform.rotation;
            }
		}
		
		// Only bullets that carry UnetFpsFire report the shot through the player setup and their
		// own handler.
		if (instantiatedProjectile.GetComponent<UnetFpsFire>() != null) {
            gunBattleScp.CallCmdFire(player);
            instantiatedProjectile.GetComponent<UnetFpsFire>().MachineGunOneShot(instantiatedProjectile.name);
		}
		
		// Restoring the fire point keeps one shot's spread from adding to the next.
		firePoint.rotation = oldRotation;
		
		lastShot = Time.time;
		machineGun.bulletsLeft--;
		
        if(FxAudioSystem.Instance.VoiceSwitch)
        {
		    GetComponent<AudioSource>().clip = machineGun.fireSound;
		    GetComponent<AudioSource>().Play();
        }
		
		Facadex.Instance.SendNotification("GUN_NUM");
		
		StartCoroutine (machineGunMuzzleFlash());
		
		// Aimed shots send Fire to child objects only when Aim.playAnimation is set; otherwise
		// only this object's components get it.
		if (aimed)
		{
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
			BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
		
		if (Recoil)
		{
			StartCoroutine (machineGunCameraRecoil());	
		}
		
		// After the last round of the clip it waits 1 s, then checks isReload again, because a
		// manual reload may have started in the meantime.
		if (machineGun.clips > 0 && machineGun.bulletsLeft == 0) {
			noBullets = true;
			yield return new WaitForSeconds(1.0f);
			
			if (!isReload) {
                StartCoroutine(machineGunReload());
			}
		}
	}
	
	IEnumerator machineGunMuzzleFlash()
	{
		if (machineGun.muzzleFlash) {
			// A random roll makes each flash look different; flash and light stay on for 0.04 s.
			machineGun.muzzleFlash.transform.localRotation = Quaternion.AngleAxis(UnityEngine.Random.Range(0, 359), Vector3.left);
			machineGun.muzzleFlash.SetActive(true);
		}
		
		if (machineGun.pointLight)
			machineGun.pointLight.enabled = true;
		
		yield return new WaitForSeconds(0.04f);
		
		if (machineGun.muzzleFlash)
			machineGun.muzzleFlash.SetActive(false);
		
		if (machineGun.pointLight)
			machineGun.pointLight.enabled = false;
	}
	
	IEnumerator machineGunReload()
	{
		isReload = true;
		aimed = false;
		canAim = false;

		Facadex.Instance.SendNotification("GUNBATTLCLOSEVIEW", false);

		BroadcastMessage("Reloading", machineGun.reloadTime, SendMessageOptions.DontRequireReceiver);
		
		FxAudioSystem.Instance.PlayAudio(machineGun.reloadSound);
		
		yield return new WaitForSeconds(machineGun.reloadTime);
		
		// Moves the missing rounds from the reserve. With perClip 40, left 10 and clips 100, it
		// moves 30, leaving clips at 70; with clips 20 it gives left 30 and clips 0. The reload
		// flags are reset only inside this branch.
		if (machineGun.clips > 0)
        {
            int num = machineGun.bulletsPerClip - machineGun.bulletsLeft;
            if (machineGun.clips > num) {
				machineGun.clips = machineGun.clips - num;
				machineGun.bulletsLeft = machineGun.bulletsLeft + num;
			} else {
				machineGun.bulletsLeft = machineGun.bulletsLeft + machineGun.clips;
				machineGun.clips = 0;
			}
			
			Facadex.Instance.SendNotification("GUN_NUM");
		
			noBullets = false;
			isReload = false;
			canAim = true;
			
			motor.canRun = true;
		}
	}
	
	IEnumerator machineGunCameraRecoil()
	{
		// Kicks the camera upward by up to shakeAmount degrees and sideways by up to ±shakeAmount,
		// holds that target for 50 ms, then returns it to default.
		camPos = Quaternion.Euler (UnityEngine.Random.Range(0f, -CameraRecoil.shakeAmount), UnityEngine.Random.Range(-CameraRecoil.shakeAmount, CameraRecoil.shakeAmount), 0f);
		yield return new WaitForSeconds (0.050f);
		camPos = camDefaultRotation;
	}
	
	void grenadeLauncherAwake() 
	{
		canAim = true;
		canFire = true;
	}
	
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
	/// Uses reloadTime as the minimum gap between launches and shares nextFireTime with the other
	/// weapons.
	/// </summary>
	void grenadeLauncherFIre()
	{
		if (grenadeLauncher.ammoCount == 0 || !canFire)
			return;
		
		if (Time.time - grenadeLauncher.reloadTime > nextFireTime)
			nextFireTime = Time.time - Time.deltaTime;
		
		while (nextFireTime < Time.time && grenadeLauncher.ammoCount > 0)
        {
            StartCoroutine(grenadeLauncherOneShot());
			nextFireTime += grenadeLauncher.reloadTime;
		}
	}
	
	IEnumerator grenadeLauncherOneShot()
	{
        Debug.Log("grenadeLauncherOneShot");
		// With a delay, animation, recoil and reload come before the launch; without one they
		// follow it, and the reload starts only while ammo remains.
		if (grenadeLauncher.shotDelay > 0) {
		
			if (aimed && Aim.playAnimation)
			{
				BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
			}
			
			if (!aimed)
				BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
			
			if (Recoil)
			{
				StartCoroutine(grenadeLauncherCameraRecoil());	
			}
			
			StartCoroutine(grenadeLauncherReload());
			
			yield return new WaitForSeconds(grenadeLauncher.shotDelay);
		}
		
		Transform instantiatedProjectile;
        if (mBufferPoolContorller != null) {
            instantiatedProjectile = mBufferPoolContorller.GetObject(grenadeLauncher.projectile.name, false).transform;
        }else {
            instantiatedProjectile = Instantiate(grenadeLauncher.projectile, firePoint.position, firePoint.rotation);
        }
		
		instantiatedProjectile.position = firePoint.position;
		instantiatedProjectile.rotation = firePoint.rotation;
		
		// A pooled rigidbody may be asleep; waking it makes sure the new velocity takes effect.
		// That velocity is initialSpeed along the weapon's forward axis.
		if (instantiatedProjectile.GetComponent<Rigidbody>().IsSleeping())
			instantiatedProjectile.GetComponent<Rigidbody>().WakeUp();
		
		instantiatedProjectile.GetComponent<Rigidbody>().velocity = transform.TransformDirection (new Vector3 (0, 0, grenadeLauncher.initialSpeed));
		
		if (instantiatedProjectile.GetComponent<UnetFpsFire>() != null) {
			instantiatedProjectile.GetComponent<UnetFpsFire>().GrenadeLauncherOneShot(weaponName);
		}
		
		lastShot = Time.time;
		grenadeLauncher.ammoCount--;
		
		Facadex.Instance.SendNotification("GUN_NUM");
		
		GetComponent<AudioSource>().clip = grenadeLauncher.fireSound;
		GetComponent<AudioSource>().Play();
		
		FxAudioSystem.Instance.PlayAudio(grenadeLauncher.fireSound);
		
		if (grenadeLauncher.shotDelay == 0)
		{
			if (aimed && Aim.playAnimation)
			{
				BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
			}
			
			if (!aimed)
				BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
			
			if (Recoil)
			{
				StartCoroutine(grenadeLauncherCameraRecoil());	
			}
			
			if (grenadeLauncher.ammoCount > 0)	{
				StartCoroutine(grenadeLauncherReload());
			}
		}
	}
	
	IEnumerator grenadeLauncherReload()
	{
		// Blocks firing for waitBeforeReload plus reloadTime (0.5 + 0.5 = 1 s by default); no ammo
		// moves, because the launcher draws straight from ammoCount.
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
		// A larger kick than the machine gun's: with shakeAmount 6 the pitch is between -9 and -6
		// degrees and the yaw between 2 and 3, held for 0.1 s.
		camPos = Quaternion.Euler (UnityEngine.Random.Range(-CameraRecoil.shakeAmount * 1.5f, -CameraRecoil.shakeAmount), UnityEngine.Random.Range(CameraRecoil.shakeAmount / 3, CameraRecoil.shakeAmount / 2), 0f);
		yield return new WaitForSeconds (0.1f);
		camPos = camDefaultRotation;
	}
	
	void shotGunAwake()
	{
		ShotGun.bulletsLeft = ShotGun.bulletsPerClip;
		if (ShotGun.smoke) {
			ShotGun.smoke.emit = false;
		}
		
		canAim = true;
		canFire = true;
	}
	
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
		
		if (isReload)
			canAim = false;
	}
	
	void shotGunFire()
	{
		if (ShotGun.bulletsLeft == 0 )
			return;
		
		// Same catch-up timing as machineGunFire, using ShotGun.fireRate as the interval.
		if (Time.time - ShotGun.fireRate > nextFireTime)
			nextFireTime = Time.time - Time.deltaTime;
		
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
        Debug.Log("shotGunOneShot");
		// Every pellet gets its own random spread within ShotGun.errorAngle; pellets are always
		// instantiated, never taken from the pool.
		firePointSetup();
		
		Quaternion oldRotation = firePoint.rotation;
		
		for (int i = 0; i < ShotGun.fractions; i++)
		{
			firePoint.rotation = Quaternion.Euler (UnityEngine.Random.insideUnitSphere * ShotGun.errorAngle) * transform.rotation;
			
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
			BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
		
		StartCoroutine(shotGunSmokeEffect());
		
		if (Recoil)
		{
			StartCoroutine(shotGunCameraRecoil());	
		}
		
		// As with the machine gun, it waits 1 s after the last round of the clip and starts a
		// reload only if none is running.
		if (ShotGun.clips > 0 && ShotGun.bulletsLeft == 0){
			noBullets = true;
			yield return new WaitForSeconds(1.0f);
			
			if (!isReload){
				StartCoroutine(shotGunReload());
			}
		}
	}
	
	IEnumerator shotGunReload()
	{
		isReload = true;
		aimed = false;
	
		BroadcastMessage("Reloading", ShotGun.reloadTime, SendMessageOptions.DontRequireReceiver);
		
		FxAudioSystem.Instance.PlayAudio(ShotGun.reloadSound);
		
		yield return new WaitForSeconds(ShotGun.reloadTime);
		
		if (ShotGun.clips > 0) {
			// Same arithmetic as the machine-gun reload: with perClip 40, left 0 and clips 25,
			// calc is 40, so left becomes 25 and clips 0.
			int calc = ShotGun.bulletsPerClip - ShotGun.bulletsLeft;
			
			if (ShotGun.clips > calc) {
				ShotGun.clips = ShotGun.clips - calc;
				ShotGun.bulletsLeft = ShotGun.bulletsLeft + calc;
			} else {
				ShotGun.bulletsLeft = ShotGun.bulletsLeft + ShotGun.clips;
				ShotGun.clips = 0;
			}
			
			noBullets = false;
			isReload = false;
			canAim = true;
			
			motor.canRun = true;
		}
	}
	
	IEnumerator shotGunSmokeEffect()
	{
		// Emits smoke for 0.3 s when a smoke emitter is assigned.
		if (!ShotGun.smoke)
			yield break;
		
		ShotGun.smoke.emit = true;
		yield return new WaitForSeconds(0.3f);
		ShotGun.smoke.emit = false;
	}
	
	IEnumerator shotGunCameraRecoil()
	{
		camPos = Quaternion.Euler (UnityEngine.Random.Range(-CameraRecoil.shakeAmount * 1.5f, -CameraRecoil.shakeAmount), UnityEngine.Random.Range(CameraRecoil.shakeAmount / 3, CameraRecoil.shakeAmount / 2), 0f);
		yield return new WaitForSeconds (0.1f);
		camPos = camDefaultRotation;
	}
	
	void knifeAwake()
	{
		canAim = false;
		canFire = true;
	}
	
	IEnumerator knifeOneShot()
	{
		// LateUpdate starts this every frame while the button is held, so only the cooldown check
		// keeps it to one stab per fireRate. lastShot is stamped again after the delay, so with
		// fireRate 0.5 and delayTime 0.2 the next stab comes 0.7 s after the press.
		if (Time.time > knife.fireRate + lastShot)
		{
			lastShot = Time.time;
			firePointSetup();
			
			FxAudioSystem.Instance.PlayAudio(knife.fireSound);
			
			BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
			
			yield return new WaitForSeconds (knife.delayTime);
			
			Instantiate(knife.bullet, firePoint.position, firePoint.rotation);
			
			lastShot = Time.time;
		}
	}
	
	void Aiming() {
		// The spread always comes from the machine-gun settings, whatever gunType is.
		if (aimed  && !motor.Running) {
			currentPosition = Aim.aimPosition;
			currentFov = Aim.toFov;
			errorAngle = machineGun.AimErrorAngle;
			walkSway.bobbingAmount = Aim.aimBobbingAmount;
		} else {
			currentPosition = defaultPosition;
			currentFov = defaultFov;
			errorAngle = machineGun.NoAimErrorAngle;
			walkSway.bobbingAmount = defaultBobbingAmount;
		}
		
		// The lerp factor is deltaTime / smoothTime: with 0.02 s frames and smoothTime 5, each
		// frame closes 0.4% of the remaining gap.
		transform.localPosition = Vector3.Lerp (transform.localPosition, currentPosition, Time.deltaTime / Aim.smoothTime);
		UnityEngine.Camera.main.fieldOfView = Mathf.Lerp(UnityEngine.Camera.main.fieldOfView, currentFov, Time.deltaTime / Aim.smoothTime);
	}
	
	void cameraRecoilDo()
	{
		// Runs only when Recoil is on; with smooth 3 and 0.02 s frames, each frame moves the
		// camera 6% of the way toward camPos.
		UnityEngine.Camera.main.transform.localRotation = Quaternion.Slerp (UnityEngine.Camera.main.transform.localRotation, camPos, Time.deltaTime * CameraRecoil.smooth);
	}
	
	private float currentAnglex;
	private float currentAngley;
	
	void RotationRealism() {
			// Both angles are reset to zero on each call, so the target is the identity rotation
			// and the weapon eases back to it at RotRealism.smooth.
			currentAngley = 0;
			currentAnglex = 0;
			
		
		Quaternion target = Quaternion.Euler (currentAnglex, currentAngley, 0);
		transform.localRotation = Quaternion.Slerp(transform.localRotation, target, Time.deltaTime * RotRealism.smooth);
	}
	
	void SmoothMove() {
		float fYAmount = controller.velocity.y;
		float currentFall = 0;
		float cX = -controller.velocity.x;
		
		// Vertical speed beyond maxAmount + 1 (1.5 by default) shifts the weapon against the
		// motion: rising at 3 gives -0.5. Sideways velocity, negated and clamped to ±maxAmount, is
		// applied along local z.
		if (fYAmount > (SmoothMovement.maxAmount + 1))
            currentFall = -SmoothMovement.maxAmount;
        
		if (fYAmount < (-SmoothMovement.maxAmount - 1))
		    currentFall = SmoothMovement.maxAmount;
		
		if (cX > SmoothMovement.maxAmount)
		    cX = SmoothMovement.maxAmount;
		
		if (cX < -SmoothMovement.maxAmount)
		    cX = -SmoothMovement.maxAmount;
	
		Vector3 target = new Vector3(transform.localPosition.x, transform.localPosition.y + currentFall, transform.localPosition.z + cX);
		transform.localPosition = Vector3.Lerp(transform.localPosition, target, Time.deltaTime * SmoothMovement.Smooth);
	}
	
	/// <summary>
	/// Knife stays unable to aim. BroadcastMessage is called without DontRequireReceiver, so Unity
	/// logs an error if no child handles takeIn.
	/// </summary>
	void selectWeapon() {
		canFire = true;
		
		if (gunType != GunType.KNIFE)
			canAim = true;
		
		aimed = false;
		BroadcastMessage("takeIn");
	}
	
	void deselectWeapon() {
		aimed = false;
		isReload = false;
		canFire = false;
		canAim = false;
		isReload = false;
		
		BroadcastMessage("takeOut");
	}
	void UNetVersion()
	{
	}

	/// <summary>
	/// Server-side handler registered in the static constructor; it refuses to run when no server
	/// is active, and reads nothing because the command has no parameters.
	/// </summary>
	protected static void InvokeCmdCmdMachine(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdMachine called on client.");
			return;
		}
        ((UnetFpsWeaponScript)obj).CmdMachine();
	}

	/// <summary>
	/// A host calls CmdMachine directly; a remote client writes two short header values, the
	/// command identifier and this object's netId, and sends the command on channel 0.
	/// </summary>
	public void CallCmdMachine()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdMachine called on server.");
			return;
		}

		if (isServer)
		{
			CmdMachine();
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdMachine);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendCommandInternal(networkWriter, 0, "CmdMachine");
	}

	/// <summary>
	/// Registers the command handler under kCmdCmdMachine and registers this behaviour by name with
	/// NetworkCRC.
	/// </summary>
	static UnetFpsWeaponScript()
	{
        kCmdCmdMachine = -472235361;
		NetworkBehaviour.RegisterCommandDelegate(typeof(UnetFpsWeaponScript), kCmdCmdMachine, InvokeCmdCmdMachine);
		NetworkCRC.RegisterBehaviour("UnetFpsWeaponScript", 0);
	}


	/// <summary>
	/// Writes nothing and returns false, so this behaviour syncs no state; OnDeserialize likewise
	/// reads nothing.
	/// </summary>
	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool flag = default(bool);
		return flag;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
	}
}
