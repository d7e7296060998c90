/*
 * Sends a single shot to the bullet component that matches the hall proxy's game type. Awake
 * fetches that proxy once from the facade. A game type that is not listed does nothing.
 */
using UnityEngine;

public class FpsFire : MonoBehaviour
{
	private HallProxy mHallProxy;
	void Awake()
	{
		mHallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
	}

    public void MachineGunOneShot(string name)
    {
		switch(mHallProxy.gameType)
		{
		case GameType.HuntingTitan:
			gameObject.GetComponent<ShootBullet>().SetShootBullet();
			break;
		case GameType.IslandHunting:
			gameObject.GetComponent<IslandShootBullet>().SetShootBullet();
			break;
		case GameType.GunBattle:
			gameObject.GetComponent<GunBattleShootBullet>().SetShootBullet(name);
			break;
		}
	}
	public void GrenadeLauncherOneShot(string name)
	{
		switch(mHallProxy.gameType)
		{
		case GameType.HuntingTitan:
			// Only the names RPG and M67 fire here. Any other name, and every game type except
			// HuntingTitan, has no effect.
			if(name == "RPG")
			{
				gameObject.GetComponent<RpgBullet>().SetActive();
			}
			if(name== "M67")
			{
				gameObject.GetComponent<GrenadeBullet>().SetActive();
			}
			break;
		}
	}
	public void ShotGunOneShot(Transform firePoint)
	{
	}
	public void KnifeOneShot(Transform firePoint)
	{
	}
}
