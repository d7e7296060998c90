/*
 * Clearing skill whose Release runs only the base SpaceSkill behaviour.
 */
using UnityEngine;

/// <summary>
/// 消除技能
/// </summary>
public class SkillClear : SpaceSkill
{
    public override void Release()
    {
        base.Release();
    }
}
