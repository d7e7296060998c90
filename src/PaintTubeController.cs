/*
 * A paint-tube gun that sprays a particle system instead of firing bullets. Ready must run before
 * Shot or SetColor, since it caches the material and spawns the spray. Shot starts spraying and a
 * timer pauses it later; StopShooting cancels early.
 */
using UnityEngine;

public class PaintTubeController : Gun {

	BufferPool bufferPool;
	Transform firePoint;
	Material mMat;

	float bulletSpeed = 10;

	Color curColor = Color.white;
	public Color CurColor {
		get {
			return curColor;
		}
	}

	bool isOn;
	int mTid;

	ParticleSystem psShot;

	public void Ready() {
		mMat = GetComponent<MeshRenderer>().material;
		psShot = Instantiate<ParticleSystem>(Resources.Load<ParticleSystem>("Prefab/Model/ColorMaster/WaterShower"), transform);
		psShot.transform.GetComponent<PSTrigger>().Ready();
		psShot.Stop();
	}

	public override void Shot() {
		// isOn blocks restarts while spraying; the base cooldown is not used.
		if (!isOn) {
			psShot.Play();
			isOn = true;
			// The Tid is kept so StopShooting and OnDestroy can cancel the pending pause.
			mTid = Timer.Instance.AddScaleTimer(0, 1, 2, (id) => {
				psShot.Pause();
				isOn = false;
			}).Tid;
			psShot.GetComponent<Renderer>().material.color = curColor;
		}
	}

	public void StopShooting() {
		isOn = false;
		Timer.Instance.CancelTimer(mTid);
		// Simulate(0) restarts the system at time zero, clearing the particles already emitted.
		psShot.Simulate(0);
	}

	public void SetColor(Color _color) {
		mMat.color = _color;
		curColor = _color;
		psShot.GetComponent<Renderer>().material.color = _color;
	}

	public void RecycleBullet(GameObject bullet) {
		// Unsubscribes before pooling so a reused bullet does not call this twice.
		bullet.GetComponent<Bullet>().RecycleEvent -= RecycleBullet;
		bullet.GetComponent<Rigidbody>().velocity = Vector3.zero;
		bullet.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		bullet.transform.rotation = Quaternion.identity;

		bufferPool.Recycle(bullet);
	}

	private void OnDestroy() {
		Timer.Instance.CancelTimer(mTid);
	}
}
