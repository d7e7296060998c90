using UnityEngine;

public class UnetFpsWeaponAnimation : MonoBehaviour {
	
	public string Idle = "Idle"; 
	public string Reload = "Reload"; 
	public string Shoot = "Fire"; 
	public string TakeIn = "TakeIn";
	public string TakeOut = "TakeOut";
	
	public float FireAnimationSpeed = 1.0f; 
	public float TakeInOutSpeed = 1.0f;
	
	string PlayThis;
	
	FpsController motor;
	GameObject player;
	
	void Awake () {
	
		GetComponent<Animation>().Play(Idle);
		
		// Appear magic. Wrap mode is used only for miscellaneous animations like fire or knife attack
		GetComponent<Animation>().wrapMode = WrapMode.Once;
	}
	
	//Fire : animate on
	void Fire () {
	
		Debug.Log("Fire");
	
		// Rewinding first replays the fire clip from the start on rapid shots.
		GetComponent<Animation>().Rewind(Shoot);
		GetComponent<Animation>()[Shoot].speed = FireAnimationSpeed;
		GetComponent<Animation>().Play(Shoot);
	}
	
	//Reloading
	void Reloading(float reloadTime) {
		//Reload animation calculated to fit the ReloadTime variable
		GetComponent<Animation>().Stop(Reload);
		// Fits the clip to reloadTime: a 2 s clip with reloadTime 1.5 plays at speed 1.33.
		// reloadTime must be above zero.
		GetComponent<Animation>()[Reload].speed = GetComponent<Animation>()[Reload].clip.length/reloadTime;
		GetComponent<Animation>().Rewind(Reload);
		GetComponent<Animation>().Play(Reload);
	}
	
	//take in 
	void takeIn () {
		
		GetComponent<Animation>().Rewind(TakeIn);
		GetComponent<Animation>()[TakeIn].speed = TakeInOutSpeed;
		GetComponent<Animation>()[TakeIn].time = 0.0f;
		GetComponent<Animation>().Play(TakeIn);
	}
	
	// take out
	void takeOut () {
		
		GetComponent<Animation>().Rewind(TakeOut);
		GetComponent<Animation>()[TakeOut].speed = TakeInOutSpeed;
		GetComponent<Animation>()[TakeOut].time = 0.0f;
		GetComponent<Animation>().Play(TakeOut);
	}
}
