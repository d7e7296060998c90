using UnityEngine;

// On a projectile of the LAN battle's weapons: starts it as the bullet or grenade it is.
public class UnetFpsFire : MonoBehaviour
{
    public void MachineGunOneShot(string name)
    {
        GunBattleShootBullet bullet = GetComponent<GunBattleShootBullet>();
        if (bullet != null) bullet.SetShootBullet(name);
    }

    // Only "RPG" and "M67" fire a projectile.
    public void GrenadeLauncherOneShot(string name)
    {
        if (name == "RPG" && GetComponent<GunBattleRpgBullet>() != null) GetComponent<GunBattleRpgBullet>().SetActive();
        if (name == "M67" && GetComponent<GunBattleGrenadeBullet>() != null) GetComponent<GunBattleGrenadeBullet>().SetActive();
    }
}
