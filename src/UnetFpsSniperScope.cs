/*
 * Hides the listed objects on each OnGUI call while this object's weapon script is aimed, shows
 * them otherwise, and skips null entries.
 */
using UnityEngine;

public class UnetFpsSniperScope : MonoBehaviour {
	
	public Texture2D scopeTexture;
	public GameObject[] objectsToDeactivate;
	UnetFpsWeaponScript weapScript;
	
	// Use this for initialization
	void Start () {
		// OnGUI reads this on every call, so a weapon script must be on this same object.
		weapScript = this.gameObject.GetComponent<UnetFpsWeaponScript>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnGUI (){
		if(weapScript.aimed)
		{
				for(int i=0; i<objectsToDeactivate.Length; i++) {
					if(objectsToDeactivate[i] != null)
						objectsToDeactivate[i].SetActive(false);
				}
		}
		else
		{
			for(int i=0; i<objectsToDeactivate.Length; i++) {
				if(objectsToDeactivate[i] != null)
					objectsToDeactivate[i].SetActive(true);
				
			}
		}
		
	}
}
