using UnityEngine;

/// <summary>
/// Reload is three clips queued back to back instead of one clip.
/// </summary>
public class UnetFpsSniperAnimation : MonoBehaviour {
	
	public string Idle = "Idle"; 
	public string ReloadBegin = "Reload_1_3"; 
	public string ReloadMiddle = "Reload_2_3"; 
	public string ReloadEnd = "Reload_3_3"; 
	public string Shoot = "Fire"; 
	public string TakeIn = "TakeIn";
	public string TakeOut = "TakeOut";
	
	public float FireAnimationSpeed = 1.0f; 
	public float TakeInOutSpeed = 1.0f;
	public float ReloadMiddleRepeat = 4.0f;
	
	Animation mAnimation; 
	string PlayThis;
	
	FpsController motor;
	GameObject player;
	
	
	void Awake () {
		mAnimation = GetComponent<Animation>();
		mAnimation.Play(Idle);
		
		// Appear magic. Wrap mode is used only for miscellaneous animations like fire or knife attack
		// Reload animation will be played with CrossFadeQueued()
		mAnimation.wrapMode = WrapMode.Once;
		
		// Play idle animation
		mAnimation.Play(Idle);
		// Every named clip must exist on the Animation component, since indexing a missing state
		// returns null and this line then throws.
		mAnimation[Idle].wrapMode = WrapMode.Once;
		mAnimation[ReloadBegin].wrapMode = WrapMode.Once;
		mAnimation[ReloadMiddle].wrapMode = WrapMode.Once;
		mAnimation[ReloadEnd].wrapMode = WrapMode.Once;
		mAnimation[Shoot].wrapMode = WrapMode.Once;
		mAnimation[TakeIn].wrapMode = WrapMode.Once;
		mAnimation[TakeOut].wrapMode = WrapMode.Once;
	}
	
	//Fire : animate on
	void Fire () {
		
		// Speed is set before Play so the shot starts at the configured rate; 1 is normal speed.
		mAnimation[Shoot].speed = FireAnimationSpeed;
		mAnimation.Play(Shoot);
	}
	
	//Reloading
	void Reloading(float reloadTime) {
		
		float reloadAnimLength = mAnimation[ReloadBegin].clip.length + mAnimation[ReloadMiddle].clip.length + mAnimation[ReloadEnd].clip.length;
		//reloadTime -> Time before reloaded bullet appear in your hand
		//reloadAnimLength -> Time what need to end reload animation
		
		mAnimation.CrossFadeQueued(ReloadBegin); 
		// CrossFadeQueued starts each part only after the previous one ends, so begin, middle and
		// end play in order with fades between them.
		mAnimation.CrossFadeQueued(ReloadMiddle);
		mAnimation.CrossFadeQueued(ReloadEnd); 
	}
	
	//take in 
	void takeIn () {
		
		// Rewinding and zeroing time restarts the draw from its first frame even if it was already
		// part-way through.
		mAnimation.Rewind(TakeIn);
		mAnimation[TakeIn].speed = TakeInOutSpeed;
		mAnimation[TakeIn].time = 0.0f;
		mAnimation.Play(TakeIn);
	}
	
	// take out
	void takeOut () {
		
		mAnimation.Rewind(TakeOut);
		mAnimation[TakeOut].speed = TakeInOutSpeed;
		mAnimation[TakeOut].time = 0.0f;
		mAnimation.Play(TakeOut);
	}
}
