/*
 * When the sibling FpsWeaponScript reports aimed, OnGUI hides every listed object on each GUI
 * event. Otherwise it shows them again, so the scope view takes their place.
 */
using UnityEngine;

public class FpsSniperScope : MonoBehaviour
{
	public Texture2D scopeTexture;
	public GameObject[] objectsToDeactivate;
	private FpsWeaponScript weapScript;
	
	
	void Start ()
	{
		weapScript = gameObject.GetComponent<FpsWeaponScript>();
	}
	
	void Update ()
	{
	
	}
	
	void OnGUI()
	{
		if(weapScript.aimed)
		{
			for (int i = 0; i < objectsToDeactivate.Length; i++) 
			{
				objectsToDeactivate[i].SetActive(false);
			}
		}
		else
		{
			for (int i = 0; i < objectsToDeactivate.Length; i++) 
			{
				objectsToDeactivate[i].SetActive(true);
			}
		}
	}
}
