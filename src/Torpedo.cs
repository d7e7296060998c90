/*
 * Runs a pooled bullet that grows on activation. On a collision with a "Fruit" object it passes
 * the first contact point to BombEvent, and then it recycles.
 */
using DG.Tweening;
using UnityEngine;

public class Torpedo : Bullet
{
    public DelegateBomb BombEvent;

    private float damage;

    private float scaleFactor = 3;

    public float Damage
    {
        get { return damage; }
        set { damage = value; }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Fruit"))
        {
            var v = collision.contacts[0].point;

            if (BombEvent != null)
            {
                BombEvent(v);
            }

        }

        // Recycling happens on every collision, whether or not the object was tagged "Fruit".
        Recycle();
    }

    /// <summary>
    /// 激活子弹
    /// </summary>
    public void Activate()
    {
        transform.DOKill();
        // The bullet starts at 0.1 scale and tweens to scaleFactor, 3 by default, over 0.5 s.
        // DOKill first stops any tween left running from an earlier use.
        transform.localScale = Vector3.one * 0.1f;
        transform.DOScale(Vector3.one * scaleFactor, 0.5f);
    }

    public delegate void DelegateBomb(Vector3 v);
}
