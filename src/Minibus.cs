/*
 * Minibus enemy that takes bullet hits and reports each hit. When killed, it plays an explosion
 * sound, schedules its own removal and spawns the prefabs listed in manPrefabPaths around itself.
 * Each spawned object is sent along the scene's LeftPoints or RightPoints waypoints, chosen by
 * which side of the bus it stands on.
 */
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using System.Collections.Generic;

public class Minibus : MoveObject
{
    bool isDead;

    List<Vector3> leftPoints;
    List<Vector3> rightPoints;

    public List<string> manPrefabPaths;

    public override void Move()
    {
        base.Move();
        TType = DangerousAmbushProxy.TargetType.Minibus;
    }

    void OnCollisionEnter(Collision collision)
    {
        // Hits after death are ignored. The impact effect uses the first contact's point and
        // normal, damage comes from the bullet's attackValue, and the bullet is then sent for
        // destruction.
        if (!isDead && collision.transform.CompareTag("Bullet"))
        {
            ContactPoint contact = collision.contacts[0];
            Hurt(collision.transform.GetComponent<Bullet>().attackValue);

            FxAudioSystem.Instance.PlayEffect("PISTOLIMPACT", contact.point, Quaternion.LookRotation(contact.normal), 0.2f, 0.2f);
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("DANGEROUSAMBUSH_METALHIT"));

            Facadex.Instance.SendNotification("DESTROY_BULLET", collision.gameObject);
        }
    }

    public override void Hurt(float damage)
    {
        base.Hurt(damage);
        Facadex.Instance.SendNotification("SHOW_HP", this.gameObject);
    }

    public override void RouteEnd()
    {
        base.RouteEnd();
    }

    public override void Dead()
    {
        base.Dead();
        // Set right after base.Dead so that OnCollisionEnter stops counting hits from here on.
        isDead = true;

        // The timer id is kept in TimerId, and the callback requests this object's removal through
        // DESTROY_ENEMY.
        TimerId = Timer.Instance.AddScaleTimer(0, 1, 1.3f, (id) =>
        {
            Facadex.Instance.SendNotification("DESTROY_ENEMY", this.gameObject);
        }).Tid;
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("DANGEROUSAMBUSH_BOMB"));
        Bomb();
    }
    void Bomb()
    {
        // Waypoints are read from the scene at death time, in the child order of LeftPoints and
        // RightPoints. Each of these objects needs at least one child, or the index 0 lookups
        // below throw.
        leftPoints = new List<Vector3>();
        foreach(Transform child in GameObject.Find("LeftPoints").transform)
        {
            leftPoints.Add(child.position);
        }
        rightPoints = new List<Vector3>();
        foreach (Transform child in GameObject.Find("RightPoints").transform)
        {
            rightPoints.Add(child.position);
        }

        string path = "Prefab/Model/DangerousAmbush/";

        for (int i = 0; i < manPrefabPaths.Count; i++)
        {
            GameObject obj = Instantiate(Resources.Load<GameObject>(path + manPrefabPaths[i]), Battle_DangerousAmbushMgr.Instance.objPool);

            Facadex.Instance.SendNotification("ADD_OBJECT", obj);

            // Spreads the spawns around the bus in world x and z: i=0 at (+0.5, -0.5), i=1 at
            // (+0.5, +0.5), i=2 at (-0.5, -0.5) and i=3 at (-0.5, +0.5). Higher indices reuse the
            // -0.5 x column.
            float offsetX = i > 1 ? -0.5f:0.5f;
            float offsetZ = i % 2 > 0 ? 0.5f : -0.5f;
            obj.transform.position = new Vector3(this.transform.position.x + offsetX, this.transform.position.y, this.transform.position.z + offsetZ);

           
            MoveObject move = obj.GetComponent<MoveObject>();

            // A positive dot means the spawn lies toward the bus's local right axis, and those
            // spawns take LeftPoints. The rest, including a dot of exactly 0, take RightPoints.
            if(Vector3.Dot(this.transform.right, obj.transform.position - this.transform.position) > 0)
            {
                // Walks the points in order while the distance keeps falling. At the first rise,
                // the route starts one point back and runs to the end. For example, distances 5,
                // 3, 4 give a route from point 1. If the distance falls all the way to the last
                // point, the route is the last point alone.
                float dis = Vector3.Distance(leftPoints[0], obj.transform.position);
                for (int j = 1; j <= leftPoints.Count; j++)
                {
                    // Index Count stands past the end with float.MaxValue, so the final comparison
                    // always succeeds and a route is always built. Equal distances count as still
                    // falling.
                    float tempDis = j < leftPoints.Count ? Vector3.Distance(leftPoints[j], obj.transform.position) : float.MaxValue;
                    if(dis < tempDis)
                    {
                        for (int k = j - 1; k < leftPoints.Count; k++)
                        {
                            move.RouteNodes.Add(leftPoints[k]);
                        }
                        // Move is called only after the whole route has been appended to
                        // RouteNodes.
                        move.Move();                      
                        break;
                    }
                    else
                        dis = tempDis;
                }
            }
            else
            {
                // Same nearest-start search as the LeftPoints branch, run over RightPoints.
                float dis = Vector3.Distance(rightPoints[0], obj.transform.position);
                for (int j = 1; j <= rightPoints.Count; j++)
                {
                    float tempDis = j < rightPoints.Count ? Vector3.Distance(rightPoints[j], obj.transform.position) : float.MaxValue;
                    if (dis < tempDis)
                    {
                        for (int k = j - 1; k < rightPoints.Count; k++)
                        {
                            move.RouteNodes.Add(rightPoints[k]);
                        }
                        move.Move();
                        break;
                    }
                    else
                        dis = tempDis;
                }
            }

           
            
        }
    }
}
