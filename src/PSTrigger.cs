/*
 * Counts particle hits on each Body-tagged part of the Boss. When one part reaches criticalValue
 * hits, all counters reset and that part takes the particle color. Ready must run first to fill
 * the counters.
 */
using System.Collections.Generic;
using UnityEngine;

public class PSTrigger : MonoBehaviour {

	int hitedNum = 0;
	int criticalValue = 20;	//击中次数达到该值就会染色----20181122

	Dictionary<string, int> objectName2HitNum = new Dictionary<string, int>();
	List<string> allKeys = new List<string>();

	void Start() {

	}

	private void OnParticleCollision(GameObject other) {
		if (other.CompareTag("Body")) {
			// The indexer throws KeyNotFoundException for a Body object that is not on the Boss's
			// recorded list.
			objectName2HitNum[other.name]++;
			if(objectName2HitNum[other.name] >= criticalValue) {
				for (int i = 0; i < allKeys.Count; i++) {
					objectName2HitNum[allKeys[i]] = 0;
				}
				other.GetComponent<Renderer>().material.color = GetComponent<ParticleSystem>().GetComponent<Renderer>().material.color;
			}
		}
	}

	void GetAllObjectNames() {
		GameObject boss = GameObject.FindGameObjectWithTag("Boss");
		string[] names = boss.GetComponent<ColoringObject>().AllColorObjectNames;
		foreach (var item in names) {
			objectName2HitNum.Add(item, 0);
			allKeys.Add(item);
		}
	}

	public void Ready() {
		GetAllObjectNames();
	}
}
