/*
 * Holds the player's hit points and reports each change through Facadex notifications. Hurt
 * subtracts through the Hp setter.
 */
using UnityEngine;

public class PB_PlayerController : MonoBehaviour
{
    private float maxHp;
    private float hp;
    public float Hp
    {
        get
        {
            return hp;
        }
        set
        {
            hp = value;
            // While maxHp is 0, the first value above it becomes maxHp. Later values are capped at
            // maxHp.
            if (hp > maxHp)
            {
                if (maxHp == 0)
                {
                    maxHp = hp;
                }
                else
                {
                    hp = maxHp;
                }
            }
            // At or below 0, hp is clamped to 0 and only the DEFEATED tip is sent.
            if (hp <= 0)
            {
                hp = 0;
                if (hp == 0)
                {
                    Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.DEFEATED);
                    return;
                }
            }
            // Otherwise the remaining fraction is sent; for example, 30 of 100 gives 0.3.
            Facadex.Instance.SendNotification("SHOW_HP", hp / maxHp);
        }
    }

    private void Hurt(float value)
    {
        Hp -= value;
    }
}
