/*
 * Tracks player health: the Hp setter raises maxHp to any larger value, and Hurt clamps hp at 0,
 * reports hp/maxHp through SHOW_HP and sends DEFEATED when it reaches zero.
 */
using UnityEngine;
using PureMVC.Interfaces;

public class zsPlayerController : MonoBehaviour
{
    // 血量——UI统一管理血量，这里只处理玩家的逻辑
    private float maxHp;           // 最大的血量
    private float hp;
    public float Hp { get { return hp; } set { hp = value; if (hp > maxHp) { maxHp = hp; } } }

    // 受伤害
    private void Hurt(float value)
    {
        hp -= value;
        if (hp <= 0)
        {
            hp = 0;
        }
        Facadex.Instance.SendNotification("SHOW_HP", (hp / maxHp));
        if (hp == 0)
        {
            Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.DEFEATED);
        }
    }
}
