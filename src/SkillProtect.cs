/*
 * Shield skill whose Release runs only the base SpaceSkill behaviour.
 */
using UnityEngine;

/// <summary>
/// 保护罩技能
/// </summary>
public class SkillProtect : SpaceSkill
{
    public override void Release()
    {
        base.Release();
    }
}
