/*
 * Moves an ordinary enemy ship along a Curvy spline and fires one short volley at the player once
 * it comes close to the origin. Activate waits 0.6 s, then DetectDistance polls each frame until
 * the ship is within fireDistance of the world origin. After that, OpenFire shoots. Player bullets
 * entering the trigger lower Hp, and reaching zero plays the explosion and calls MyDestroy.
 * OnDisable cancels both the pending Invoke and the coroutines, so a re-enabled ship needs
 * Activate again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpaceShipController : FluffyUnderware.Curvy.Controllers.SplineController
{
	public Transform firePoint;
	private SpaceShooterProxy.Board board;

	private float hp;
	public float maxHP = 100;
	private float fireDistance;
	private bool isAlive;
    [HideInInspector]
	public float attackValue;

	public bool IsAlive { get => isAlive; set => isAlive = value; }
	
	public float Hp
	{
		set
		{
			hp = value;
            // Unlike the boss, death triggers at exactly zero as well as below it.
            if (hp <= 0)
			{
                FxAudioSystem.Instance.PlayBoomEffect("SHIPBOMB", transform.position);
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("FS_BOMB"));
                if (transform.tag == "Boss")
                {
                    Facadex.Instance.SendNotification("SHOWTIPS", PlaneFightingTips.VICTORY);
                }
                MyDestroy();
			}
		}
		get
		{
			// The getter clamps a negative hp back to zero, so reading Hp after a killing hit
			// returns 0.
			if (hp <= 0)
			{
				hp = 0;
            }
            return hp;
		}
	}
    protected override void OnEnable()
	{
		base.OnEnable();
		// maxHP is replaced by the current hp on every enable, overriding the default of 100.
		maxHP = hp;
		fireDistance = 68;
	}

	public void Activate()
	{
		// Invoke looks DelayToRun up by name, so renaming that method silently stops the ship from
		// firing.
		Invoke("DelayToRun", 0.6f);
	}

	public void MyDestroy()
	{
		StopAllCoroutines();
		transform.localPosition = Vector3.zero;
        Facadex.Instance.SendNotification("DESTROY_PLANE", this.gameObject);
    }

	
	private void DelayToRun()
	{
		StartCoroutine(DetectDistance());
	}



	IEnumerator DetectDistance()
	{
		// The loop measures distance to the world origin, not to the player. Firing starts at 68
		// units or closer.
		while (Vector3.Distance(this.transform.position, Vector3.zero) > fireDistance)
		{
			yield return null;
		}

		StartCoroutine(OpenFire());

	}


	private void OnTriggerEnter(Collider collider)
	{
		if (collider.tag == "Bullet")
		{
			Hp -= collider.GetComponent<SSBullet>().attackValue;
			FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("SPACESHOOTER_METALHIT"));
        }
    }

	IEnumerator OpenFire()
	{
		while (true)
		{
			for (int i = 0; i < 7; i++)
			{
				yield return new WaitForSeconds(0.3f);
				Shooting();

				// The volley stops early once the ship has passed below z = 0.
				if (this.transform.position.z < 0)
				{
					yield break;
				}
			}

			// The outer loop never repeats, so a ship fires at most 7 shots, 0.3 s apart, in its
			// volley.
			yield break;
		}
	}


	//射击方法
	private void Shooting()
	{
		GameObject obj = EnemiesManager.Instance.GetBullet();
        if (obj.GetComponent<SBullet>() == null)
			obj.AddComponent<SBullet>();

		obj.GetComponent<SBullet>().attackValue = attackValue;
		obj.GetComponent<SBullet>().tickId = Timer.Instance.AddScaleTimer(0, 1, 3, (id) =>
		{
			EnemiesManager.Instance.RecycleBullet(obj);
		}).Tid;
		obj.transform.position = firePoint.position;
		obj.transform.rotation = firePoint.rotation;
		obj.transform.LookAt(SpacePlayerController.Instance.transform);
        Rigidbody rb = obj.GetComponent<Rigidbody>();
		rb.velocity = (new Vector3(0, -1.5f, 0) - firePoint.position) * 1;
		FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("SSENEMYSHOT"));
    }

	/// <summary>
	/// Calls to Activate pending in Invoke are cancelled along with the coroutines, so neither the
	/// delayed start nor a volley survives a disable.
	/// </summary>
	protected override void OnDisable()
	{
		StopAllCoroutines();
		CancelInvoke();
	}
}
