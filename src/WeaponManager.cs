// Stand-in for the FPS kit's WeaponManager (the role src/FpsWeaponManager.cs plays for FpsWeaponScript, here over WeaponScript), written from the calls in src/; in src/ because it names WeaponScript.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the weapons (allWeapons, or the WeaponScript children when the scene lists none) and the
/// one in hand, which alone is active. Weapons are taken and put away with the "selectWeapon" and
/// "deselectWeapon" messages WeaponScript answers. Fire, ChangeBullet, ChangeView and ChangeWeapon
/// also arrive by SendMessage.
/// </summary>
public class WeaponManager : MonoBehaviour
{
    public List<WeaponScript> allWeapons;

    public int index;

    public float SwitchTime = 0.5f;

    [HideInInspector]
    public bool isShowCrosshair = true;

    WeaponScript selectedWeapon;

    bool canSwitch;

    void Awake()
    {
        if (allWeapons == null || allWeapons.Count == 0)
        {
            allWeapons = new List<WeaponScript>(GetComponentsInChildren<WeaponScript>(true));
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        foreach (WeaponScript weapon in allWeapons)
        {
            weapon.gameObject.SetActive(false);
        }
        canSwitch = true;
        if (allWeapons.Count > 0)
        {
            index = Mathf.Clamp(index, 0, allWeapons.Count - 1);
            TakeWeapon(allWeapons[index]);
        }
    }

    // A switch cut short by the object being switched off must not block the next one.
    void OnEnable()
    {
        canSwitch = true;
    }

    public void Fire(bool isOn)
    {
        if (selectedWeapon == null) return;
        if (isOn)
        {
            selectedWeapon.FireOn();
        }
        else
        {
            selectedWeapon.FireUp();
        }
    }

    // Reloads the weapon in hand when it has spare rounds and a clip that is not full.
    public void ChangeBullet()
    {
        WeaponScript weapon = selectedWeapon;
        if (weapon == null || weapon.isReload) return;
        if (weapon.gunType == WeaponScript.GunType.MACHINE_GUN && weapon.machineGun.clips > 0
            && weapon.machineGun.bulletsLeft != weapon.machineGun.bulletsPerClip)
        {
            weapon.SendMessage("machineGunReload");
        }
        else if (weapon.gunType == WeaponScript.GunType.SHOTGUN && weapon.ShotGun != null && weapon.ShotGun.clips > 0
            && weapon.ShotGun.bulletsLeft != weapon.ShotGun.bulletsPerClip)
        {
            weapon.SendMessage("shotGunReload");
        }
    }

    // Toggles aiming on a weapon that can aim.
    public void ChangeView()
    {
        if (selectedWeapon != null && selectedWeapon.canAim)
        {
            selectedWeapon.aimed = !selectedWeapon.aimed;
        }
    }

    // Takes the next weapon of the list (wrapping), unless the one in hand reloads.
    public void ChangeWeapon()
    {
        if (allWeapons == null || allWeapons.Count == 0) return;
        if (selectedWeapon != null && selectedWeapon.isReload) return;
        if (allWeapons.Count < 2 || !canSwitch) return;
        int next = (index + 1) % allWeapons.Count;
        StartCoroutine(SwitchWeapons(allWeapons[index], allWeapons[next]));
        index = next;
    }

    public string GetCurrentWeapon()
    {
        return selectedWeapon != null ? selectedWeapon.weaponName : string.Empty;
    }

    // Takes the weapon of that name; the switch completes after SwitchTime.
    public void SetWeapon(string weaponName)
    {
        if (!canSwitch) return;
        int found = allWeapons.FindIndex(w => w.weaponName == weaponName);
        if (found < 0 || allWeapons[found] == selectedWeapon) return;
        StartCoroutine(SwitchWeapons(selectedWeapon, allWeapons[found]));
        index = found;
    }

    // The rounds the named weapon carries (in the clip and spare), or -1 when the list holds no
    // weapon of that name or it carries no rounds (a knife).
    public int GetWeaponBullet(string weaponName)
    {
        WeaponScript weapon = allWeapons.Find(w => w.weaponName == weaponName);
        if (weapon == null || weapon.gunType == WeaponScript.GunType.KNIFE) return -1;
        return weapon.GetBulletNum(weapon.gunType);
    }

    void TakeWeapon(WeaponScript weapon)
    {
        weapon.gameObject.SetActive(true);
        weapon.SendMessage("selectWeapon");
        canSwitch = true;
        selectedWeapon = weapon;
    }

    IEnumerator SwitchWeapons(WeaponScript current, WeaponScript next)
    {
        canSwitch = false;
        if (current != null && current.gameObject.activeSelf) current.SendMessage("deselectWeapon");
        yield return new WaitForSeconds(SwitchTime);
        if (current != null) current.gameObject.SetActive(false);
        TakeWeapon(next);
        next.FireUp();
    }
}
