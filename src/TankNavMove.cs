/*
 * Loops through the areas of OBroadMiddle in Loop mode, starting from a random area. On each
 * arrival it plays the muzzle flash and sends PLAYERGTEHURT with myAttackVaule, then waits the
 * base 5 s. TurnAroundTKPao runs alongside and keeps turning child TK_PAO_Control toward the
 * Target object.
 */
using FluffyUnderware.Curvy;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class TankNavMove : NavMove {
    Transform _TK_PAO_Control;
    ParticleSystem TK_MuzzleTF;
    private Transform targetTranform;
    private GameObject birthPlaceObj;
    void Awake() {
        //随机设定出生位置
        birthPlaceObj = GameObject.Find("BirthPlace");
    }

    void OnEnable() {
        base.OnEnable();
        agent = transform.GetComponent<NavMeshAgent>();
        if (agent.isOnNavMesh) {
            agent.Stop();
        }
        OnboardTankRoadPointObjs = GameObject.Find("OBroadMiddle");
        areaIndex = UnityEngine.Random.Range(0, OnboardTankRoadPointObjs.transform.childCount);
        movetype = SelectType.Loop;
        _TK_PAO_Control = TransformHelper.GetChild(transform, "TK_PAO_Control");
        targetTranform = GameObject.Find("Target").transform;
        TK_MuzzleTF = TransformHelper.GetChild(transform, "TKMuzzle").GetComponent<ParticleSystem>();
        // Started by name so that OnDisable can stop it by name, since it never ends by itself.
        StartCoroutine("TurnAroundTKPao");
        StartCoroutine(Move());
    }

    /// <summary>
    /// The base OnEnable resets myAttackVaule to 0, so the damage sent is whatever was assigned
    /// after enabling.
    /// </summary>
    protected override void StopBehaviour() {
        TK_MuzzleTF.Play();
        Facadex.Instance.SendNotification("PLAYERGTEHURT", myAttackVaule);
    }

    private IEnumerator TurnAroundTKPao() {
        while (true) {
            // Aims along the direction from this object's position, not the turret's own position.
            // Every 0.02 s it closes 15% of the remaining rotation and snaps once the gap is under
            // 3 degrees.
            if (Quaternion.Angle(_TK_PAO_Control.rotation, Quaternion.LookRotation(targetTranform.position - transform.position)) < 3.0f) {
                _TK_PAO_Control.rotation = Quaternion.LookRotation(targetTranform.position - transform.position);
            } else {
                _TK_PAO_Control.rotation = Quaternion.Lerp(_TK_PAO_Control.rotation, Quaternion.LookRotation(targetTranform.position - transform.position), 0.15f);
            }
            yield return new WaitForSeconds(0.02f);
        }
    }

    protected void OnDisable() {
        base.OnDisable();
        StopCoroutine("TurnAroundTKPao");
    }



}
