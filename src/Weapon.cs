using UnityEngine;

/// <summary>
/// 武器
/// </summary>
public class Weapon : MonoBehaviour
{
    /// <summary>
    /// 武器类型
    /// </summary>
    public string _typeName = string.Empty;

    /// <summary>
    /// 武器射击间隔
    /// </summary>
    protected float _bulletInterval = 0.0f;
    /// <summary>
    /// Read-only from outside; only subclasses can change the interval, which starts at zero.
    /// </summary>
    public float BulletIntervale { get => _bulletInterval; }
    /// <summary>
    /// 射击
    /// </summary>
    public virtual void Fire()
    {

    }
}
