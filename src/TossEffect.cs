/*
 * Returns a particle effect to its pool once the ParticleSystem's main duration has passed,
 * passing false to Recycle where rings pass true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TossEffect : MonoBehaviour
{
    public void SetEffectUnable(BufferPoolContorller pool)
    {
        StartCoroutine(UnableToss(pool));
    }

    private IEnumerator UnableToss(BufferPoolContorller pool)
    {

        yield return new WaitForSeconds(this.gameObject.GetComponent<ParticleSystem>().main.duration);
        if (pool != null)
        {
            
            pool.Recycle(this.gameObject, false);
        }

    }
}
