/*
 * A bullet whose trail color can be set; collisions do nothing.
 */
using UnityEngine;

public class ColorBulletTrigger : Bullet {

	public void SetColor(Color _color) {
		GetComponent<TrailRenderer>().material.color = _color;
	}

	private void OnCollisionEnter(Collision collision) {

	}
}
