/*
 * Base skill with a name and an empty Release method that subclasses override.
 */
using UnityEngine;

public class SpaceSkill : MonoBehaviour
{
    /// <summary>
    /// 技能名字
    /// </summary>
    public string _skillName;
    public virtual void Release()
    {
    }
}
