/*
 * Drives the sniper rifle's legacy Animation clips, with clip names and speeds set in the
 * inspector. Awake makes every listed clip play once. The private methods play firing, a
 * three-part reload, and the take-in and take-out clips.
 */
using UnityEngine;

public class FpsSniperAnimation : MonoBehaviour
{
	public string Idle = "Idle";
	public string ReloadBegin = "Reload_1_3";
	public string ReloadMiddle = "Reload_2_3";
	public string ReloadEnd = "Reload_3_3";
	
	public string Shoot = "Fire";
	public string TakeIn = "TakeIn";
	public string TakeOut = "TakeOut";
	public float FireAnimationSpeed = 1f;
	public float TakeInOutSpeed = 1f;
	public float ReloadMiddleRepeat = 4;
	
	Animation mAnimation;
	string PlayThis;
	FpsController motor;
	GameObject player;
	
	
	
	void Awake () 
	{
		mAnimation = GetComponent<Animation>();
		mAnimation.Play(Idle);
		mAnimation.wrapMode = WrapMode.Once;
		mAnimation.Play(Idle);
		
		// Every clip name must exist on the Animation component, because indexing a missing state
		// returns null and throws here in Awake.
		mAnimation[Idle].wrapMode = WrapMode.Once;
		mAnimation[ReloadBegin].wrapMode = WrapMode.Once;
		mAnimation[ReloadMiddle].wrapMode = WrapMode.Once;
		mAnimation[ReloadEnd].wrapMode = WrapMode.Once;
		mAnimation[Shoot].wrapMode = WrapMode.Once;
		mAnimation[TakeIn].wrapMode = WrapMode.Once;
		mAnimation[TakeOut].wrapMode = WrapMode.Once;
	}
	
	
	
	private void Fire()
	{
		mAnimation[Shoot].speed = FireAnimationSpeed;
		
		mAnimation.Play(Shoot);
	}
	private void Reloading(float reloadTime)
	{
		float clipTime = mAnimation[ReloadBegin].clip.length + mAnimation[ReloadMiddle].clip.length + mAnimation[ReloadEnd].clip.length;
		
		// The queued cross-fades play the three reload parts back to back after the current clip.
		// The reloadTime argument does not change their speed.
		mAnimation.CrossFadeQueued(ReloadBegin);
		mAnimation.CrossFadeQueued(ReloadMiddle);
		mAnimation.CrossFadeQueued(ReloadEnd);
	}

	private void takeIn()
	{
		// Rewinding and setting time to 0 make the clip restart from its first frame even if it is
		// already playing.
		mAnimation.Rewind(TakeIn);
		mAnimation[TakeIn].speed = TakeInOutSpeed;
		mAnimation[TakeIn].time = 0;
		mAnimation.Play(TakeIn);
	}
	private void takeOut()
	{
		mAnimation.Rewind(TakeOut);
		mAnimation[TakeOut].speed = TakeInOutSpeed;
		mAnimation[TakeOut].time = 0;
		mAnimation.Play(TakeOut);
	}
}
