/*
 * Adds nothing to Bullet; it is a distinct type for this mode's bullets.
 */
using UnityEngine;

public class SABullet : Bullet
{
    public SABullet()
    {
    }
}
