/*
 * Holds the player ship's health and applies damage from bullets that enter its trigger. Damage is
 * counted only while OnTrigger is set. Hurt lowers hp, clamps it at zero, announces defeat at
 * zero, and sends the new value for the HP bar. It also triggers a vibration.
 */
using UnityEngine;
using DG.Tweening;

public class SpacePlayerController : MonoBehaviour
{
    private static SpacePlayerController instance;
    [HideInInspector]
    public float MaxHp;
    /// <summary>
    /// 飞船血量
    /// </summary>
    private float hp;
    /// <summary>
    /// 是否碰撞怪物
    /// </summary>
    private bool onTrigger = true;

    private SpacePlayerController()
    {
        instance = this;
    }
    public static SpacePlayerController Instance
    {
        get
        {
            // Falls back to constructing an instance, whose constructor stores itself in instance.
            return instance ?? new SpacePlayerController();
        }
    }

    public bool OnTrigger { get => onTrigger; set => onTrigger = value; }

    /// <summary>
    /// 受伤
    /// </summary>
    /// <param name="hurtValue">伤害值</param>
    public void Hurt(float hurtValue)
    {
        hp -= hurtValue;
        // The defeat tip is sent on every hit that leaves hp at or below zero, not only on the
        // first one.
        if (hp <= 0)
        {
            hp = 0;
            Facadex.Instance.SendNotification("SHOWTIPS", PlaneFightingTips.DEFRATED);
        }
        Facadex.Instance.SendNotification("MODIFY_HP_VALUE", hp);//发通知生成血条
        FxAudioSystem.Instance.Vibrate();
    }
    
    /// <summary>
    /// Setting hp this way clamps it at zero but sends no notification and never announces defeat.
    /// </summary>
    public float Hp { get => hp; set {
            hp = value;
            if (hp < 0)
            {
                hp = 0;
            }
        }
    }

    

    /// <summary>
    /// 显示保护 关闭碰撞检测
    /// </summary>
    public void ShowProtect()
    {
        // This turns the ship's own collider from a trigger into a solid collider.
        this.transform.GetComponent<Collider>().isTrigger = false;
    }

    public void OnTriggerEnter(Collider other)
    {
        
        // A hit counts only if the other collider has a Bullet component; the damage taken is that
        // bullet's attackValue.
        if (other.GetComponent<Bullet>() && OnTrigger)
        {
            Hurt(other.GetComponent<Bullet>().attackValue);
        }
    }
}
