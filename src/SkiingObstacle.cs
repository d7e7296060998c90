/*
 * Base for skiing obstacles: empty virtual Spawn, Destroy and Recover hooks for subclasses.
 */
using UnityEngine;

public abstract class SkiingObstacle : MonoBehaviour
{
    [HideInInspector]
    public Vector3 spawnPos;


    public virtual void Spawn(Vector3 pos)
    {

    }

    public virtual void Destroy()
    {
    }

    public virtual void Recover()
    {

    }
}
