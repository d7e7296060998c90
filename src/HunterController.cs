/*
 * Tracks player health, handles death and key pickup. The Hp setter reports the health ratio
 * through SHOW_HP. Dead disables control and weapons, plays the death animation and then shows the
 * DEFEATED tip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;

public class HunterController : MonoBehaviour
{
    // 模型
    public GameObject model;
    //  血量
    private float maxHp;

	private int hp;
	public int Hp
	{
		get { return hp; }
		set
		{
			hp = value;

			// maxHp follows the highest value ever assigned, so the first assignment sets full
			// health; setting 100 then 50 sends 0.5.
			if (hp > maxHp)
			{
				maxHp = hp;
			}

			if (hp <= 0)
			{
				hp = 0;
				Dead();
			}

			// Once dead, the setter stops reporting, so the bar stays at 0.
			if (!isDead)
				Facadex.Instance.SendNotification("SHOW_HP", hp / maxHp);
		}
	}

    //  玩家是否死亡
    private bool isDead;
    
    //  玩家死亡动画
    public void Dead()
    {
        // Guard keeps the notifications and animation to a single run.
        if (!isDead)
        {
			Facadex.Instance.SendNotification("SHOW_HP", hp / maxHp);
			StartCoroutine(Death());
            isDead = true;
			Facadex.Instance.SendNotification("PLAYER_DEAD");
        }
    }

    //  延时执行死亡协程
    IEnumerator Death()
    {
        transform.GetComponent<GyroPlayerNewController>().enabled = false;
        transform.Find("MainCamera/WeaponManager").gameObject.SetActive(false);
        transform.GetComponent<FpsController>().enabled = false;

        model.SetActive(true);
        model.GetComponent<Animation>().Play("infantry_death_B");
        // Waits the clip's full length so the tip appears after the animation ends.
        float t = model.GetComponent<Animation>()["infantry_death_B"].length;
        yield return new WaitForSeconds(t);
        Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.DEFEATED);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Matches by object name, not tag.
        if (other.transform.name == "GateKey")
        {
            Facadex.Instance.SendNotification("GET_KEY");
            other.gameObject.SetActive(false);
        }
    }
}
