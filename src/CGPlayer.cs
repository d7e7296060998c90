/*
 * Holds the player's health, treats the highest value ever set as the maximum, and reports changes
 * and defeat through notifications.
 */
using UnityEngine;

public class CGPlayer : MonoBehaviour
{
    float _hp; //玩家血量
    float _maxHp;
    public float HP
    {
        get
        {
            return _hp;
        }

        set
        {
            _hp = value;
            if (_hp > _maxHp)
            {
                _maxHp = _hp;
            }
            //血量
            Facadex.Instance.SendNotification("SHOW_HP", (_hp / _maxHp));
            if (_hp <= 0f)
            {
                Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.DEFEATED);
            }
        }
    }
}
