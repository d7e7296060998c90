/*
 * Recycles this particle effect into the given pool once one main duration of its ParticleSystem
 * has passed; with a null pool, nothing is recycled.
 */
using System.Collections;
using UnityEngine;

public class BulletBoomEffect : MonoBehaviour
{
    public void SetEffectUnable(BufferPoolContorller pool)
    {
        StartCoroutine(UnableToss(pool));
    }

    private IEnumerator UnableToss(BufferPoolContorller pool)
    {
        yield return new WaitForSeconds(gameObject.GetComponent<ParticleSystem>().main.duration);
        if (pool != null)
        {
            pool.Recycle(gameObject, false);
        }
    }
}
