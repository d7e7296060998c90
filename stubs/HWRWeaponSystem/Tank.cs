// Stand-in for the tank kit's Tank (HWRWeaponSystem sample): drives its object, aims its turret, fires the current launcher and takes hits, written from the calls in src/.
using System;
using HWRWeaponSystem;
using PureMVC.Patterns;
using UnityEngine;

// Move's x turns and y drives; AimGroy's x is the turret's yaw and y the gun's pitch (degrees,
// relative to the body). A spawned tank (AI) drives at the nearest tank of another team and fires
// at it. When the player's tank is hit, "TANKBATTLE_PLUSBLOOD" carries its HP left (float); when
// another tank dies, "TANKBATTLE_GETSCORE" carries 0 for the player's team and 1 for the other.
public class Tank : MonoBehaviour
{
    public int HP = 100;
    public float Speed = 5f;
    public float TurnSpeed = 60f;
    public string Team = "Player";
    public Transform Turret;
    public Transform Gun;
    public bool AI;
    public float AIRange = 30f;
    public float AIFireInterval = 4f;

    internal bool Frozen;
    internal bool PlayerControlled;
    internal static string PlayerTeam = "Player";

    WeaponController weaponHolder;
    Vector2 aim;
    float aiNextShot;

    public WeaponController weapon
    {
        get
        {
            if (weaponHolder == null && !destroyed)
            {
                weaponHolder = (WeaponController)gameObject.GetComponentNoCreate(typeof(WeaponController))
                    ?? gameObject.AddComponent<WeaponController>();
            }
            return weaponHolder;
        }
    }

    public bool Dead { get { return HP <= 0; } }

    void Awake()
    {
        // Something to be hit: a box the size of a tank when the object brings no collider.
        if (GetComponentsInChildren<Collider>(true).Length == 0)
        {
            var box = gameObject.AddComponent<BoxCollider>();
            box.size = new Vector3(3f, 2.5f, 5f);
            box.center = new Vector3(0f, 1.25f, 0f);
        }
    }

    void Start()
    {
        aiNextShot = Time.time + AIFireInterval;
    }

    public void Move(Vector2 input)
    {
        if (Frozen || Dead) return;
        float dt = Time.deltaTime;
        Quaternion turned = Quaternion.Euler(0f, Mathf.Clamp(input.x, -1f, 1f) * TurnSpeed * dt, 0f) * transform.rotation;
        Vector3 step = turned * Vector3.forward * (Mathf.Clamp(input.y, -1f, 1f) * Speed * dt);
        Bodies.Drive(gameObject, turned, step);
    }

    public void AimGroy(Vector2 aimAngles)
    {
        aim = aimAngles;
        if (Turret != null) Turret.localRotation = Quaternion.Euler(0f, aim.x, 0f);
        if (Gun != null) Gun.localRotation = Quaternion.Euler(aim.y, 0f, 0f);
    }

    public void FireWeapon()
    {
        if (Frozen || Dead) return;
        weapon.LaunchWeapon(MuzzlePosition, AimDirection, this);
    }

    public void SwitchWeapon()
    {
        weapon.SwitchWeapon();
    }

    // Shots go level along the turret's facing.
    internal Vector3 AimDirection
    {
        get { return Turret != null ? Turret.forward : transform.rotation * Quaternion.Euler(0f, aim.x, 0f) * Vector3.forward; }
    }

    internal Vector3 MuzzlePosition
    {
        get { return Turret != null ? Turret.position : transform.position + transform.up * 1.5f; }
    }

    internal void ApplyDamage(float damage, Tank from)
    {
        if (Dead || (from != null && from.Team == Team)) return;
        HP = Math.Max(0, HP - (int)Math.Round(damage));
        if (PlayerControlled) Notify("TANKBATTLE_PLUSBLOOD", (float)HP);
        if (!Dead) return;
        if (PlayerControlled)
        {
            Frozen = true;
            return;
        }
        Notify("TANKBATTLE_GETSCORE", Team == PlayerTeam ? 0 : 1);
        Destroy(gameObject);
    }

    void Update()
    {
        if (!AI || Frozen || Dead) return;
        Tank foe = NearestFoe();
        if (foe == null) return;
        Vector3 to = foe.transform.position - transform.position;
        to.y = 0f;
        Vector3 local = transform.InverseTransformDirection(to);
        float angle = (float)(Math.Atan2(local.x, local.z) * 180.0 / Math.PI);
        AimGroy(new Vector2(angle, 0f));
        Move(new Vector2(Mathf.Clamp(angle / 30f, -1f, 1f), to.magnitude > AIRange ? 1f : 0f));
        if (Time.time >= aiNextShot && to.magnitude <= AIRange * 2f)
        {
            aiNextShot = Time.time + AIFireInterval;
            FireWeapon();
        }
    }

    Tank NearestFoe()
    {
        Tank best = null;
        float bestDistance = float.MaxValue;
        foreach (Tank t in FindObjectsOfType<Tank>())
        {
            if (t == this || t.Dead || t.Team == Team) continue;
            float d = (t.transform.position - transform.position).sqrMagnitude;
            if (d < bestDistance) { bestDistance = d; best = t; }
        }
        return best;
    }

    static void Notify(string name, object body)
    {
        Facade.SharedInstance.SendNotification(name, body);
    }
}
