/*
 * Casts a 1000-unit ray along this object's forward direction against layers 12, 13 and 14, then
 * reacts to the first hit according to attackWeaponType, which Awake sets to PISTOL. PISTOL and
 * EMMAGEE only play impact effects. MORTAR also removes what it hits on layer 13 and everything on
 * layer 12 within 5 units. MISSILE only writes a log line.
 */
using FluffyUnderware.Curvy;
using FluffyUnderware.DevTools.Extensions;
using UnityEngine;

public class RayShootEnemy : MonoBehaviour {
    private Ray ray = new Ray();
    LayerMask layer;
    RaycastHit hit;
    float distance;

    AttackWeaponType attackWeaponType;

    void Awake() {
        // Bit mask for layers 12, 13 and 14. Colliders on any other layer are ignored by the
        // raycasts.
        layer = (1 << 12) | (1 << 13) | (1 << 14);
        distance = 1000f;
        attackWeaponType = AttackWeaponType.PISTOL;
    }

    //敌人mesh上的代码
    public void DetectShooting() {
        switch (attackWeaponType) {
            case AttackWeaponType.PISTOL:
                // Only the first hit along the ray counts. Layer 13 plays PISTOLIMPACT, layer 14
                // plays LIGHTWEAPHONMISSING, and layer 12 plays nothing.
                if (Physics.Raycast(transform.position, transform.forward, out hit, distance, layer)) {
                    if (hit.transform.gameObject.layer == 13) {
                        FxAudioSystem.Instance.PlayBoomEffect("PISTOLIMPACT", hit.point);

                    } else if (hit.transform.gameObject.layer == 12) {

                    } else if (hit.transform.gameObject.layer == 14) {
                        FxAudioSystem.Instance.PlayBoomEffect("LIGHTWEAPHONMISSING", hit.point);
                    }
                }
                break;
            case AttackWeaponType.EMMAGEE:
                // Same as PISTOL, except that layer 13 plays MACHINEGUNIMPACT.
                if (Physics.Raycast(transform.position, transform.forward, out hit, distance, layer)) {
                    if (hit.transform.gameObject.layer == 13) {
                        FxAudioSystem.Instance.PlayBoomEffect("MACHINEGUNIMPACT", hit.point);
                    } else if (hit.transform.gameObject.layer == 12) {

                    } else if (hit.transform.gameObject.layer == 14) {
                        FxAudioSystem.Instance.PlayBoomEffect("LIGHTWEAPHONMISSING", hit.point);
                    }
                }
                break;
            case AttackWeaponType.MORTAR:
                if (Physics.Raycast(transform.position, transform.forward, out hit, distance, layer)) {
                    // For a layer 13 hit, the blast around the impact point is handled first. Then
                    // the hit object's NavMove and NavMeshAgent are removed with Destroy, and the
                    // object is passed to ResourceManager.Instance.Push.
                    if (hit.transform.gameObject.layer == 13) {
                        FxAudioSystem.Instance.PlayBoomEffect("HEAVYIMPACT", hit.point);
                        HandleBombDied(hit.point, 5f);
                        NavMove navMove = hit.transform.GetComponent<NavMove>();
                        navMove.Destroy();
                        UnityEngine.AI.NavMeshAgent navAgent = hit.transform.GetComponent<UnityEngine.AI.NavMeshAgent>();
                        navAgent.Destroy();
                        ResourceManager.Instance.Push(hit.transform.gameObject);

                    } else if (hit.transform.gameObject.layer == 12) {

                    } else if (hit.transform.gameObject.layer == 14) {
                        // A layer 14 hit still triggers the 5-unit blast on layer 12.
                        FxAudioSystem.Instance.PlayBoomEffect("HEAVYWEAPHONMISSING", hit.point);
                        HandleBombDied(hit.point, 5f);
                    }
                }
                break;
            case AttackWeaponType.MISSILE:
                Debug.Log("发射追踪导弹");
                break;

        }
    }

    /// <summary>
    /// Gathers layer 12 colliders within bombRadius of hitPoint. For each one, it calls Destroy on
    /// its EnemyMoveControler and passes its GameObject to ResourceManager.Instance.Push.
    /// </summary>
    private void HandleBombDied(Vector3 hitPoint, float bombRadius) {
        LayerMask layer = (1 << 12);//只检测和载人层
        Collider[] cols = Physics.OverlapSphere(hitPoint, bombRadius, layer);
        for (int i = 0; i < cols.Length; i++) {
            EnemyMoveControler enemy = cols[i].GetComponent<EnemyMoveControler>();
            enemy.Destroy();
            ResourceManager.Instance.Push(cols[i].gameObject);
        }
    }
}
