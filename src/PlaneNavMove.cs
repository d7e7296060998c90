/*
 * Moves through the areas of ObplaneroadMiddle in Random mode. On each arrival it turns child ZSJ
 * toward PlaneTarget, fires both muzzle flashes, and sends PLAYERGTEHURT with myAttackVaule. It
 * then turns ZSJ back to match its parent's forward direction.
 */
using FluffyUnderware.Curvy;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class PlaneNavMove : NavMove {
    private Transform targetTranform;

    Transform ZSJ;
    ParticleSystem MuzzleFlash_1;
    ParticleSystem MuzzleFlash_2;

    /// <summary>
    /// Reads and writes the same field as the base MyAttackValue.
    /// </summary>
    public float MyAttackValue {
        get {
            return myAttackVaule;
        }

        set {
            myAttackVaule = value;
        }
    }

    void OnEnable() {
        base.OnEnable();
        agent = transform.GetComponent<NavMeshAgent>();
        if (agent.isOnNavMesh) {
            agent.Stop();
        }
        OnboardTankRoadPointObjs = GameObject.Find("ObplaneroadMiddle");
        areaIndex = UnityEngine.Random.Range(0, OnboardTankRoadPointObjs.transform.childCount);
        // Random mode leaves waitingTime at the base 5 s and never sets isStopMe, so the next area
        // can equal the current one.
        movetype = SelectType.Random;
        ZSJ = TransformHelper.GetChild(transform, "ZSJ");
        MuzzleFlash_1 = TransformHelper.GetChild(transform, "MuzzleFlash_1").GetComponent<ParticleSystem>();
        MuzzleFlash_2 = TransformHelper.GetChild(transform, "MuzzleFlash_2").GetComponent<ParticleSystem>();
        targetTranform = GameObject.Find("PlaneTarget").transform;
        StartCoroutine(Move());
    }


    protected void InitMePosition() {
        Transform area = OnboardTankRoadPointObjs.transform.GetChild(areaIndex);
        Transform TF = area.GetChild(Random.Range(0, area.childCount));
        transform.position = TF.position;
    }

    protected IEnumerator TurnAroundZSJ() {
        int indextime = 0;
        // 50 steps of 0.05 s give about 2.5 s of aiming, then 1 s of firing and about 2.5 s of
        // turning back. That is about 6 s in all, so movement can resume after the 5 s wait while
        // ZSJ is still turning.
        while (indextime < 50) {
            indextime++;
            Turning(targetTranform.position - transform.position);
            yield return new WaitForSeconds(0.05f);
        }
        MuzzleFlash_1.Play();
        MuzzleFlash_2.Play();
        Facadex.Instance.SendNotification("PLAYERGTEHURT", myAttackVaule);
        yield return new WaitForSeconds(1f);
        MuzzleFlash_1.Stop();
        MuzzleFlash_2.Stop();

        //开始回正飞机
        indextime = 0;
        while (indextime < 50) {
            indextime++;
            Turning(ZSJ.parent.forward);
            yield return new WaitForSeconds(0.05f);
        }
    }

    private void Turning(Vector3 tarVector3) {
        // Closes 15% of the remaining rotation per call and snaps once the gap is under 3 degrees.
        // For example, a 90 degree gap becomes roughly 76.5 after one call.
        if (Quaternion.Angle(ZSJ.rotation, Quaternion.LookRotation(tarVector3)) < 3.0f) {
            ZSJ.rotation = Quaternion.LookRotation(tarVector3);
        } else {
            ZSJ.rotation = Quaternion.Lerp(ZSJ.rotation, Quaternion.LookRotation(tarVector3), 0.15f);
        }
    }

    protected override void StopBehaviour() {
        // Started by name so that OnDisable can stop it with the string overload of StopCoroutine.
        StartCoroutine("TurnAroundZSJ");
    }

    protected void OnDisable() {
        base.OnDisable();
        StopCoroutine("TurnAroundZSJ");
    }


}
