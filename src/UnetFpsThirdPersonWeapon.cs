using System.Collections;
using UnityEngine;

// A weapon in a player's third-person hands: what the other players see it fire.
public class UnetFpsThirdPersonWeapon : MonoBehaviour
{
    public string weaponName = string.Empty;
    public Transform firePoint;
    public GameObject muzzleFlash;
    public AudioClip fireSound;

    // Another player's shot as seen on this device: a pooled "RemoteBullet" that flies and leaves
    // impacts but reports no hit, the muzzle flash and the sound.
    public void syncMachineGun()
    {
        Transform from = firePoint != null ? firePoint : transform;
        GameObject bullet = GameMgr.Instance.GetPoolController().GetObject("RemoteBullet", false);
        if (bullet != null)
        {
            bullet.transform.position = from.position;
            bullet.transform.rotation = from.rotation;
            GunBattleShootBullet shot = bullet.GetComponent<GunBattleShootBullet>();
            if (shot != null) shot.SetShootBullet("RemoteBullet");
        }
        if (muzzleFlash != null) StartCoroutine(Flash());
        AudioSource source = GetComponent<AudioSource>();
        if (source != null && fireSound != null && FxAudioSystem.Instance.VoiceSwitch)
        {
            source.clip = fireSound;
            source.Play();
        }
    }

    IEnumerator Flash()
    {
        muzzleFlash.SetActive(true);
        yield return new WaitForSeconds(0.04f);
        muzzleFlash.SetActive(false);
    }
}
