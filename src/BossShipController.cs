/*
 * Moves a boss enemy along a Curvy spline, fires bursts of pooled bullets at the player and
 * reports its health through Facadex notifications. Activate starts the OpenFire coroutine, which
 * calls Shooting in bursts. Player bullets entering the trigger lower Hp. The Hp setter either
 * reports the remaining health fraction or plays the explosion and asks for the plane to be
 * destroyed. OnDisable stops a running burst loop and flags it, so OnEnable can restart it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossShipController : FluffyUnderware.Curvy.Controllers.SplineController
{
	public Transform firePoint;
	SpaceShooterProxy ssProxy;
	private float hp;
	public float maxHP;
	[HideInInspector]
    public float attackValue;
	private Coroutine fireRoutine;
	private bool resumeFire;

	public float Hp
	{
		set
		{
			hp = value;
			// Death needs hp strictly below zero, so a hit that leaves exactly 0 only reports a 0
			// fraction.
			if (hp < 0)
			{
				FxAudioSystem.Instance.PlayBoomEffect("BBOOM", transform.position);
				FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("SSBOSSBOMB"));
                if (transform.tag == "Boss")
                {
                    Facadex.Instance.SendNotification("SHOWTIPS", PlaneFightingTips.VICTORY);
                }
				Facadex.Instance.SendNotification("DESTROY_PLANE", gameObject);
			}
			else
			{
				// Sends the health ratio: 30 hp of 120 maxHP sends 0.25. This assumes maxHP is
				// non-zero.
				Facadex.Instance.SendNotification("SHOWENEMYPLANE_HP", hp/maxHP);
			}
		}
		get
		{
			return hp;
		}
	}

	public void Activate()
	{
		// Stopping the previous routine keeps repeated Activate calls from running two firing
		// loops at once.
		if (fireRoutine != null)
			StopCoroutine(fireRoutine);
		fireRoutine = StartCoroutine(OpenFire());
	}


    protected override void OnEnable()
	{
		base.OnEnable();
		// maxHP is taken from whatever hp holds at enable time, and the ratio sent by the Hp
		// setter is measured against it.
		maxHP = hp;
		if (resumeFire)
		{
			resumeFire = false;
			fireRoutine = StartCoroutine(OpenFire());
		}
	}


	public void MyDestroy()
	{
		Facadex.Instance.SendNotification("DESTROY_PLANE", this.gameObject);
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
			// Each cycle fires four shots 0.3 s apart and then pauses 2 s, about 3.2 s per cycle,
			// until the coroutine is stopped.
			for (int i = 0; i < 4; i++)
			{
				yield return new WaitForSeconds(0.3f);
				Shooting();
			}
			yield return new WaitForSeconds(2);
		}
	}


	//射击方法
	private void Shooting()
	{
        GameObject obj = EnemiesManager.Instance.GetBullet();
        if(obj.GetComponent<SBullet>()==null)
            obj.AddComponent<SBullet>();
        obj.GetComponent<SBullet>().attackValue = attackValue;

        // The timer's callback returns the bullet to EnemiesManager. Its id is kept in tickId so
        // RecycleBullet can cancel it if the bullet is recycled first.
        obj.GetComponent<SBullet>().tickId= Timer.Instance.AddScaleTimer(0,1,3,(id)=> {
            EnemiesManager.Instance.RecycleBullet(obj);
        }).Tid;
        obj.transform.position = firePoint.position;
		obj.transform.rotation = firePoint.rotation;
		obj.transform.LookAt(SpacePlayerController.Instance.transform);
		Rigidbody rb = obj.GetComponent<Rigidbody>();
		// The velocity points from the fire point toward (0, -1.5, 0), and its speed equals that
		// distance: a fire point at (0, 0, 10) gives (0, -1.5, -10).
		rb.velocity = (new Vector3(0, -1.5f, 0) - firePoint.position) * 1;
		FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("SSENEMYSHOT"));
	}

	protected override void OnDisable()
	{
		if (fireRoutine != null)
		{
			StopCoroutine(fireRoutine);
			fireRoutine = null;
			// Only a loop that was actually running is marked for resumption on the next OnEnable.
			resumeFire = true;
		}
		base.OnDisable();
	}
}
