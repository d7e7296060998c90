/*
 * Base gun with a cooldown: Shot starts a timer that blocks further shots for ColdTime seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class Gun : MonoBehaviour {

	float _coldTime = 0.8f;
	public float ColdTime {
		get {
			return _coldTime;
		}
		set {
			_coldTime = value;
		}
	}

	bool isPop = true;

	public virtual void Shot() {
		// A zero cooldown disables shooting entirely.
		if (!isPop || _coldTime == 0) return;

		StartCoroutine(PopBullet());
	}

	System.Collections.IEnumerator PopBullet() {
		isPop = false;

		yield return new WaitForSeconds(_coldTime);

		isPop = true;
	}

	private void OnDestroy() {
        StopAllCoroutines();
    }
}
