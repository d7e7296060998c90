/*
 * Holds the player's weapon list and the selected weapon, and forwards fire, aim and reload calls
 * to the selected FpsWeaponScript. Awake hides all child objects and listed weapons, then shows
 * the weapon at index at once. ChangeWeapon advances index in a cycle and starts a coroutine. The
 * coroutine sends deselectWeapon, waits SwitchTime, then activates and selects the next weapon,
 * and canSwitch blocks new switches until it finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class FpsWeaponManager : MonoBehaviour
{
	public List<FpsWeaponScript> allWeapons;
	
	[HideInInspector]
	public FpsWeaponScript SelectedWeapon;
	
	public int index;

	public AudioClip takeInAudio;

	GameObject defaultPrimaryWeap;
	GameObject defaultSecondaryWeap;
	
	public bool canSwitch;
	
	public float SwitchTime = 0.5f;
	
	[HideInInspector]
	public bool isShowCrosshair = true;
	
	
	void Awake () 
	{
		//Deactive all weapons
		for (int i = 0; i < transform.childCount; i++) 
		{
			transform.GetChild(i).gameObject.SetActive(false);
		}
		
		for (int i = 0; i < allWeapons.Count; i++) 
		{
			allWeapons[i].gameObject.SetActive(false);
		}

		// index must be a valid position in allWeapons when Awake runs; with an empty list this
		// indexing throws.
		TakeFirstWeapon(allWeapons[index].gameObject);
	}


	public void Fire(bool isOn)
	{
		// Only Fire checks for a missing selection. The other forwarding methods expect
		// SelectedWeapon to be set.
		if(SelectedWeapon== null) return;
		if(isOn)
		{
			SelectedWeapon.FireOn();
		}
		else
		{
			SelectedWeapon.FireUp();
		}
	}

	public void ChangeBullet()
	{
		SelectedWeapon.ChangeBullet();
	}

	//call to change aim
	public void ChangeView()
	{
		 SelectedWeapon.ChangeView();
	}

	public bool IsReload()
	{
		return SelectedWeapon.GetComponent<FpsWeaponScript>().isReload;
	}

	public bool IsCanView()
	{
		return SelectedWeapon.GetComponent<FpsWeaponScript>().canAim && !SelectedWeapon.GetComponent<FpsWeaponScript>().GetController().Running;
	}

	//call to change the weapon
	public void ChangeWeapon()
	{
		// A switch is refused while the current weapon is reloading.
		if(SelectedWeapon.GetComponent<FpsWeaponScript>().isReload)
		{
			return;
		}
		
		SelectedWeapon = allWeapons[index];
		
		if(allWeapons.Count < 2) return;
		
		if(canSwitch)
		{
			// The switch wraps around. With three weapons and index 2, it moves from the last
			// weapon to the first and resets index to 0.
			if(index < allWeapons.Count - 1)
			{
				StartCoroutine(SwitchWeapons(allWeapons[index].gameObject, allWeapons[index+1].gameObject));
				index++;
			}
			else
			{
				StartCoroutine(SwitchWeapons(allWeapons[allWeapons.Count - 1].gameObject, allWeapons[0].gameObject));
				index = 0;
			}
		}
	}

	//Play weapon take in animation and then active weapon view.
	void TakeFirstWeapon(GameObject nextWeapon)
	{
		FxAudioSystem.Instance.PlayAudio(takeInAudio);
		nextWeapon.SetActive(true);
		nextWeapon.SendMessage("selectWeapon");
		canSwitch = true;
		SelectedWeapon = nextWeapon.GetComponent<FpsWeaponScript>();
	}
	
	//Deactive weapon hide and then play take out animation.
	IEnumerator SwitchWeapons(GameObject currentWeapon, GameObject nextWeapon)
	{
		
		canSwitch = false;
		
		if (currentWeapon.activeSelf) currentWeapon.SendMessage("deselectWeapon");
		
		yield return new WaitForSeconds(SwitchTime);
		
		FxAudioSystem.Instance.PlayAudio(takeInAudio);
		currentWeapon.SetActive(false);

		nextWeapon.SetActive(true);
		nextWeapon.SendMessage("selectWeapon");
		
		canSwitch = true;
		SelectedWeapon = nextWeapon.GetComponent<FpsWeaponScript>();
		// Ends by calling FireUp on the new weapon, the same call Fire(false) makes.
		SelectedWeapon.FireUp();
	}
}
