/*
 * Drives through the areas of OBroadMiddle in Once mode, starting from a random area and visiting
 * moveAreaNum areas. On each arrival it sends CREATENEMYMAN with its own transform and then waits
 * 4 s.
 */
using FluffyUnderware.Curvy;
using UnityEngine;
using UnityEngine.AI;

public class PanzerNavMove : NavMove {
    private GameObject birthPlaceObj;

    protected override void StopBehaviour() {
        Facadex.Instance.SendNotification("CREATENEMYMAN", transform);
    }

    void OnEnable() {
        base.OnEnable();
        agent = transform.GetComponent<NavMeshAgent>();
        if (agent.isOnNavMesh) {
            agent.Stop();
        }
        OnboardTankRoadPointObjs = GameObject.Find("OBroadMiddle");
        isStopMe = false;
        movetype = SelectType.Once;
        areaIndex = UnityEngine.Random.Range(0, OnboardTankRoadPointObjs.transform.childCount);
        waitingTime = 4f;
        StartCoroutine(Move());
    }


    void Awake() {
        //随机设定出生位置
        birthPlaceObj = GameObject.Find("BirthPlace");
    }

    /// <summary>
    /// Reparents this object under BirthPlace and moves it to the local position of a random
    /// BirthPlace child.
    /// </summary>
    private void InitMePosition() {
        Transform child = birthPlaceObj.transform.GetChild(UnityEngine.Random.Range(0, birthPlaceObj.transform.childCount));
        transform.SetParent(birthPlaceObj.transform);
        transform.localPosition = child.localPosition;
    }
}
