/*
 * Drives a health bar by sliding its material's texture offset: SetOriginBlood stores the full
 * value and a transform the bar faces every LateUpdate, and SetBloodBox maps current health to the
 * offset.
 */
using UnityEngine;

public class GunBattleNetworkPlayerBlood : MonoBehaviour {


	public float bloodValue;
	public Transform bloodBar;
	private Material mMaterrial;
	private float mBloodPercent;
	private float maxBloodPer = 1;
	private float minBloodPer = 0;
	private Transform target;

	void Awake()
	{
		mMaterrial = bloodBar.GetComponent<MeshRenderer> ().material;
	}

	public void SetOriginBlood(float blood, Transform tar)
	{
		bloodValue = blood;
		target = tar;
		SetBloodBox (bloodValue);

	}

	public GameObject GetBloodObj()
	{
		return bloodBar.gameObject;
	}

	public void SetBloodBox (float blood)
	{
		if (bloodValue != 0) {
			// With full 100 and current 25, the offset is 1 - 0.25 = 0.75, kept within 0..1; a
			// zero full value skips the update.
			mBloodPercent = 1 - blood / bloodValue;
			mBloodPercent = Mathf.Clamp (mBloodPercent, minBloodPer, maxBloodPer);
			mMaterrial.mainTextureOffset = new Vector2 (mBloodPercent, 0);
		
		}
	}
	
	void LateUpdate()
	{
		if (target != null) {
			bloodBar.LookAt(target);
		}
	}
	

	
	
}
