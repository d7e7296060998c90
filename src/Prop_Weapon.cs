/*
 * Tracks a firing cooldown for a weapon pickup. Update adds frame time until fireCold reaches
 * FireColdTime. OnFire only acts once that value is reached, then resets fireCold to zero.
 */
using UnityEngine;

public class Prop_Weapon : MonoBehaviour
{
    //开火的类型
    public enum FireType
    {
        Fire01 = 1,
        Fire02 = 2,
        Fire03 = 3
    }
    
    public float attackValue;
    
    /// <summary>
    /// 开火间隔时间
    /// </summary>
    public float FireColdTime;

    /// <summary>
    /// 开火类型
    /// </summary>
    public FireType fireType;

    private float fireCold;

    private void OnFire()
    {
        // With FireColdTime 0.5 at 60 fps, about 30 frames pass before another shot is allowed.
        if (fireCold >= FireColdTime)
        {
            switch (fireType)
            {
                case FireType.Fire01:
                    break;
                case FireType.Fire02:
                    break;
                case FireType.Fire03:
                    break;
            }
            fireCold = 0;
        }
    }
    
    void Update()
    {
        // Accumulation stops once the cooldown is reached, so fireCold stays near FireColdTime
        // instead of growing.
        if (fireCold < FireColdTime)
        {
            fireCold += Time.deltaTime;
        }
    }
}
