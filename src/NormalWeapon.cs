using UnityEngine;

/// <summary>
/// 标准武器
/// </summary>
public class NormalWeapon : Weapon {

}
