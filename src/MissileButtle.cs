/*
 * Homing missile that takes its target and attack value from the battle mediator when enabled,
 * flies straight at the target at 20 units per second, damages the vehicle it hits, and returns
 * itself to the object pool.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 导弹
/// </summary>
public class MissileButtle : MonoBehaviour {
	private const float missileRotateSpeed = 5f;
	private static float MAX_ROTATION_FRAME;

	private Battle_OBMediator obMediator;
	public Transform target;

	private float missileAttackValue;

	public float MissileAttackValue {
		get { return missileAttackValue; }
		set { missileAttackValue = value; }
	}
	void OnEnable() {
		obMediator = Facadex.Instance.RetrieveMediator("BATTLE_OB_MEDIATOR") as Battle_OBMediator;
		if (obMediator == null) {
			return;
		}

		target = obMediator.MissileTargeTransform;
		// Seeding the last position gives the missile an aim point even if the target is already
		// inactive.
		lastTargetVec3 = target.position;

		MissileAttackValue = obMediator.board.missileAttackValue;
	}

	private Vector3 lastTargetVec3;

	void Update() {
		if (target == null) {
			return;
		}

		// An active target is followed. Once the target is inactive, the missile flies to its last
		// known position and explodes within 0.2 units of it, or within one frame's step of it.
		if (target.gameObject.activeInHierarchy) {
			lastTargetVec3 = target.position;
		} else {
			//如果到点了，就强制爆炸

			if (Vector3.Distance(lastTargetVec3, transform.position) < Mathf.Max(0.2f, 20 * Time.deltaTime)) {
				FxAudioSystem.Instance.PlayBoomEffect("HEAVYWEAPHONMISSING", transform.position);
				obMediator.HandleBombDied(transform.position, obMediator.explodeRaduis, obMediator.board.missileAttackValue);
				CollectMe();
			}
		}

		// Facing is snapped to the aim point each frame and movement is along local forward, so
		// the path is a direct pursuit.
		Quaternion rotation = Quaternion.LookRotation(lastTargetVec3 - transform.position, Vector3.up);
		transform.rotation = rotation;

		transform.Translate(new Vector3(0, 0, 20 * Time.deltaTime));
	}
	private Transform boomTF;
	void OnTriggerEnter(Collider collider) {
		//如果碰到的Layer是13，那么就杀了
		if (collider.gameObject.layer == 13) {
			NavMove vechileEnemyNavMove = collider.transform.parent.GetComponent<NavMove>();
			// HP is clamped at 0 before the fraction is sent: 120 origin HP hit for 50 leaves 70
			// and sends 0.58.
			vechileEnemyNavMove.MyHP -= missileAttackValue;
			vechileEnemyNavMove.MyHP = Mathf.Max(vechileEnemyNavMove.MyHP, 0f);
			Facadex.Instance.SendNotification("SHOWENEMYPLANE_HP", vechileEnemyNavMove.MyHP / vechileEnemyNavMove.MyOriginHP);
			if (vechileEnemyNavMove.MyHP <= 0f) {
				FxAudioSystem.Instance.PlayBoomEffect("HEAVYIMPACT", collider.transform.position);
				boomTF = collider.transform;
				// On a kill, area damage at the hit point uses the board's missileAttackValue, and
				// the vehicle is recycled through the mediator.
				obMediator.HandleBombDied(boomTF.transform.position, obMediator.explodeRaduis, obMediator.board.missileAttackValue);
				obMediator.CollectVechileMan(boomTF.transform.parent.gameObject);
			}else{
				FxAudioSystem.Instance.PlayBoomEffect("HEAVYIMPACT_NOT_DESTORY", collider.transform.position);
			}

			// The missile is recycled on every layer 13 hit, whether it kills or not; other layers
			// are ignored.
			CollectMe();
		}
	}
	void CollectMe() {
		//回收
		obMediator.InstaniteObj.Remove(this.gameObject);
		ResourceManager.Instance.Push(this.gameObject);
	}
}
