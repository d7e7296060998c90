/*
 * Returns a pooled particle effect to its pool once the particle system's main duration has
 * passed.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 泡泡爆炸虚化效果
/// </summary>
public class BubbleBoomEffect : MonoBehaviour
{
    /// <summary>
    /// 炸弹粒子系统消失
    /// </summary>
    /// <param name="pool">缓存池子</param>
    public void SetEffectUnable(BufferPoolContorller pool)
    {
        StartCoroutine(UnableToss(pool));
    }

    /// <summary>
    /// 控制炸弹的消失
    /// </summary>
    /// <param name="pool">缓存池子</param>
    IEnumerator UnableToss(BufferPoolContorller pool)
    {
        // The duration is in seconds, and GetComponent needs a ParticleSystem on this same
        // GameObject. If the pool is null, the object is left as it is.
        yield return new WaitForSeconds(gameObject.GetComponent<ParticleSystem>().main.duration);
        if (pool != null)
        {
            pool.Recycle(gameObject, false);
        }
    }
}
