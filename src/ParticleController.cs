/*
 * Plays a particle system and, after DestroyTime seconds, passes its GameObject to recycleEvent.
 */
using UnityEngine;
using System.Collections;

public class ParticleController : MonoBehaviour
{
    public RecycleDelegate recycleEvent;
    private float destroyTime;
    public float DestroyTime
    {
        get => destroyTime;
        set
        {
            destroyTime = value;
            // Builds one WaitForSeconds per value, which every Play reuses. If DestroyTime was
            // never set, wait is null and the coroutine waits only one frame.
            wait = new WaitForSeconds(destroyTime);
        }
            }
    WaitForSeconds wait;
    public delegate void RecycleDelegate(GameObject go);
    Color startColor;
    public Color StartColor {
        get => startColor;
        set
        {
            startColor = value;
            // MainModule is a struct that points at the system, so setting startColor on this copy
            // still changes the particle system.
            ParticleSystem.MainModule tempMain = this.GetComponent<ParticleSystem>().main;
            tempMain.startColor = startColor;
        }
    }
    public void Play()
    {
        this.GetComponent<ParticleSystem>().Play();
        StartCoroutine(Recycle());
    }
    IEnumerator Recycle()
    {
        yield return wait;
        // recycleEvent must be assigned before Play. Each Play starts its own coroutine, so
        // calling Play twice calls recycleEvent twice.
        recycleEvent(this.gameObject);
    }
}
