/*
 * Keeps one weapon from the list active as SelectedWeapon and passes fire, bullet and view
 * commands to it. Awake deactivates every child and listed weapon, then activates the one at
 * index. ChangeWeapon moves to the next weapon in list order, wrapping to the first, through a
 * coroutine that deselects the current one, waits SwitchTime, then activates the next. No switch
 * starts while the selected weapon is reloading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class UnetFpsWeaponManager : MonoBehaviour {
	
	public List<UnetFpsWeaponScript> allWeapons;
	[HideInInspector] public UnetFpsWeaponScript SelectedWeapon;
	public int index = 0;
	//sounds
	public AudioClip takeInAudio;
	GameObject defaultPrimaryWeap;
	GameObject defaultSecondaryWeap;
	public bool canSwitch = false;
	public float SwitchTime = 0.5f;
	[HideInInspector] public bool isShowCrosshair = true;
	
	void Awake () {
		
		for(int i=0; i<transform.childCount; i++)
		{	
			
			transform.GetChild(i).gameObject.SetActive(false);
				
		}
		
		for(int i=0; i<allWeapons.Count; i++)
		{	
			allWeapons[i].gameObject.SetActive(false);
		}
		
		//First Load, the weapons
		
		TakeFirstWeapon(allWeapons[index].gameObject);
	}
	
	public void Fire(bool isOn){
		if(SelectedWeapon == null){
			return;	
		}else{
			if(isOn)
				SelectedWeapon.FireOn();
			else
				SelectedWeapon.FireUp();
		}
	}
	
	public void ChangeBullet(){
		SelectedWeapon.ChangeBullet();
	}
	
	public void ChangeView(){
		SelectedWeapon.ChangeView();
	}
	
	
	public void ChangeWeapon(){
        if (SelectedWeapon.GetComponent<UnetFpsWeaponScript>().isReload)
        {
            return;
        }
        Debug.Log("ChangeWeapon1: " + SelectedWeapon.transform.name + " index: " + index);
        // Set to the entry at index, so it still names the outgoing weapon until the coroutine
        // ends.
        SelectedWeapon = allWeapons[index];
        Debug.Log("ChangeWeapon2: " + SelectedWeapon.transform.name + " index: " + index);
        if (allWeapons.Count < 2)
            return;
        
		if(canSwitch){
			// With three weapons and index 2, the else branch switches from the last entry back to
			// entry 0 and sets index to 0.
			if( index < allWeapons.Count-1 ) {
                StartCoroutine(SwitchWeapons(allWeapons[index].gameObject,allWeapons[index+1].gameObject));
                index++;
                Debug.Log("ChangeWeapon3: " + SelectedWeapon.transform.name + " index: " + index);
            }	
			else {
                StartCoroutine(SwitchWeapons(allWeapons[allWeapons.Count - 1].gameObject,allWeapons[0].gameObject));
                index = 0;
                Debug.Log("ChangeWeapon4: " + SelectedWeapon.transform.name + " index: " + index);
            }
				
		}
	}
	
	void TakeFirstWeapon(GameObject nextWeapon){
		
		FxAudioSystem.Instance.PlayAudio(takeInAudio);
				
		nextWeapon.SetActive(true);
		// SendMessage delivers selectWeapon to the components on the weapon object.
		nextWeapon.SendMessage("selectWeapon");
		canSwitch = true;
		SelectedWeapon = nextWeapon.GetComponent<UnetFpsWeaponScript>();
	}
	
	IEnumerator SwitchWeapons(GameObject currentWeapon,GameObject nextWeapon){
		
		Debug.Log("currentWeapon: " + currentWeapon.transform.name + " nextWeapon: " + nextWeapon.transform.name);
		
		// Cleared before the wait, so ChangeWeapon calls during the SwitchTime delay start no
		// second switch.
		canSwitch = false;
		if(currentWeapon.activeSelf)
			currentWeapon.SendMessage("deselectWeapon");
		
		yield return new WaitForSeconds(SwitchTime);
		
		FxAudioSystem.Instance.PlayAudio(takeInAudio);
				
		currentWeapon.SetActive(false);
		nextWeapon.SetActive(true);
		nextWeapon.SendMessage("selectWeapon");
		canSwitch = true;
		SelectedWeapon = nextWeapon.GetComponent<UnetFpsWeaponScript>();
        Debug.Log("SwitchWeapons2: " + SelectedWeapon.transform.name + " index: " + index);
    }
}
