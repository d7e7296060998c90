/*
 * Plays the weapon's legacy Animation clips by name and looks up the Animation component on each
 * call. Fire and take in/out use the inspector speeds, while reload is stretched to fit a given
 * time.
 */
using UnityEngine;

public class FpsWeaponAnimation : MonoBehaviour
{
	public string Idle = "Idle";
	public string Reload = "Reload";
	public string Shoot = "Fire";
	public string TakeIn = "TakeIn";
	public string TakeOut = "TakeOut";
	public float FireAnimationSpeed = 1f;
	public float TakeInOutSpeed = 1f;
	string PlayThis;
	FpsController motor;
	GameObject player;

	
	void Awake () 
	{
		GetComponent<Animation>().Play(Idle);
		GetComponent<Animation>().wrapMode = WrapMode.Once;
	}
	
	void Fire()
	{
		GetComponent<Animation>().Rewind(Shoot);
		GetComponent<Animation>()[Shoot].speed = FireAnimationSpeed;
		GetComponent<Animation>().Play(Shoot);
	}
	
	void Reloading(float reloadTime)
	{
		GetComponent<Animation>().Stop(Reload);
		// Speed is clip length divided by reloadTime, so the clip ends exactly when the reload
		// does. For example, a 2 s clip with a reloadTime of 4 plays at speed 0.5.
		GetComponent<Animation>()[Reload].speed = GetComponent<Animation>()[Reload].clip.length / reloadTime; 
		GetComponent<Animation>().Rewind(Reload);
		GetComponent<Animation>().Play(Reload);
	}
	void takeIn()
	{
		GetComponent<Animation>().Rewind(TakeIn);
		GetComponent<Animation>()[TakeIn].speed = TakeInOutSpeed;
		GetComponent<Animation>()[TakeIn].time = 0;
		GetComponent<Animation>().Play(TakeIn);
	}
	void takeOut()
	{
		GetComponent<Animation>().Rewind(TakeOut);
		GetComponent<Animation>()[TakeOut].speed = TakeInOutSpeed;
		GetComponent<Animation>()[TakeOut].time = 0;
		GetComponent<Animation>().Play(TakeOut);
	}
}
