// Stand-in for the tank kit's weapons (HWRWeaponSystem WeaponLauncher, the tank's launcher list, WeaponSystem.Pool): launchers count ammo, reload over time and shoot a ray, written from the calls in src/.
using UnityEngine;

namespace HWRWeaponSystem
{
    // One gun: each shot uses a round; the last round starts a reload that refills the ammo after
    // ReloadTime. ReloadingProcess is the part of the reload still to go (1 at its start, 0 at its end).
    public class WeaponLauncher : MonoBehaviour
    {
        public int Ammo = 10;
        public int AmmoMax = 10;
        public float ReloadTime = 2f;
        public float FireRate = 0.3f;
        public float Damage = 20f;
        public float Distance = 300f;
        public bool ShowCrosshair = true;

        float reloadLeft;
        float nextShot;

        public bool Reloading { get; private set; }
        public float ReloadingProcess { get; private set; }

        void Update()
        {
            if (!Reloading) return;
            reloadLeft -= Time.deltaTime;
            ReloadingProcess = ReloadTime > 0f ? Mathf.Clamp01(reloadLeft / ReloadTime) : 0f;
            if (reloadLeft > 0f) return;
            Reloading = false;
            ReloadingProcess = 0f;
            Ammo = AmmoMax;
        }

        // A shot along the ray: the nearest thing hit stops it, and a tank there (not the
        // shooter) takes the damage.
        internal bool Shoot(Vector3 origin, Vector3 direction, Tank shooter)
        {
            if (Reloading || Ammo <= 0 || Time.time < nextShot) return false;
            Ammo--;
            nextShot = Time.time + FireRate;
            if (Ammo <= 0)
            {
                Reloading = true;
                reloadLeft = ReloadTime;
                ReloadingProcess = 1f;
            }
            Collider nearest = null;
            float nearestDistance = float.MaxValue;
            foreach (RaycastHit hit in Physics.RaycastAll(new Ray(origin, direction), Distance))
            {
                if (shooter != null && hit.collider.transform.IsChildOf(shooter.transform)) continue;
                if (hit.distance < nearestDistance) { nearestDistance = hit.distance; nearest = hit.collider; }
            }
            Tank target = nearest != null ? nearest.GetComponentInParent<Tank>() : null;
            if (target != null) target.ApplyDamage(Damage, shooter);
            return true;
        }
    }

    // A tank's launchers and the one in use. With none given in the scene it holds a main gun
    // (index 0) and a machine gun (index 1).
    public class WeaponController : MonoBehaviour
    {
        public int CurrentWeapon;
        WeaponLauncher[] launchers;

        public WeaponLauncher[] WeaponLists
        {
            get
            {
                if (launchers == null || launchers.Length == 0) launchers = FindOrMakeLaunchers();
                return launchers;
            }
            set { launchers = value; }
        }

        WeaponLauncher[] FindOrMakeLaunchers()
        {
            WeaponLauncher[] found = GetComponentsInChildren<WeaponLauncher>(true);
            if (found.Length > 0) return found;
            WeaponLauncher cannon = gameObject.AddComponent<WeaponLauncher>();
            cannon.Ammo = cannon.AmmoMax = 5;
            cannon.ReloadTime = 3f;
            cannon.FireRate = 0.5f;
            cannon.Damage = 40f;
            WeaponLauncher machineGun = gameObject.AddComponent<WeaponLauncher>();
            machineGun.Ammo = machineGun.AmmoMax = 30;
            machineGun.ReloadTime = 3f;
            machineGun.FireRate = 0.1f;
            machineGun.Damage = 5f;
            return new[] { cannon, machineGun };
        }

        public WeaponLauncher GetCurrentWeapon()
        {
            WeaponLauncher[] list = WeaponLists;
            return CurrentWeapon >= 0 && CurrentWeapon < list.Length ? list[CurrentWeapon] : null;
        }

        internal void SwitchWeapon()
        {
            CurrentWeapon = (CurrentWeapon + 1) % WeaponLists.Length;
        }

        internal void LaunchWeapon(Vector3 origin, Vector3 direction, Tank shooter)
        {
            WeaponLauncher current = GetCurrentWeapon();
            if (current != null) current.Shoot(origin, direction, shooter);
        }
    }

    // The kit's shared pool of shots; the scene sets it and the battle clears it.
    public static class WeaponSystem
    {
        public static GameObject Pool;
    }
}
