/*
 * A spline-following fish with hit points. Damage subtracts from hp, shows the lost fraction of
 * maxHp as the X texture offset of the HUD mesh's material, and at hp <= 0 sends "DESTROY_ENEMY"
 * with this object.
 */
using UnityEngine;
using FluffyUnderware.Curvy.Controllers;
using DG.Tweening;
using PureMVC.Interfaces;

public class FishController : SplineController
{

	public enum FishType
    {
		Minim,
		Boss
    }

	#region 数值类
	float hp;
	float maxHp;

	public float MaxHp
	{
		get
		{
			return maxHp;
		}
	}

	public float Hp
	{
		get
		{
			return hp;
		}

		// Setting hp above maxHp also raises maxHp, so the first assignment defines the
		// full-health value.
		set
		{
			hp = value;
			if (hp > maxHp)
			{
				maxHp = hp;
			}
		}
	}

	int award;

	public int Award
	{
		get
		{
			return award;
		}

		set
		{
			award = value;
		}
	}

	#endregion

	public FishType fishType;

	Renderer rend;

	protected override void OnEnable()
	{
		base.OnEnable();
		if (rend == null)
		{
			var temp = transform.Find("Hud/hud");
			rend = temp.GetComponent<MeshRenderer>();
		}
		rend.material.SetTextureOffset("_MainTex", new Vector2(0, 0));
	}

	public void Damage(float d)
	{
		hp -= d;
		// For example, maxHp 100 and hp 25 give an offset of 0.75. The clamp keeps the offset
		// within 0–1 once hp goes negative.
		float HpMap = Mathf.Clamp01(1 - hp / maxHp);
		Vector2 v = new Vector2(HpMap, 0);
		rend.material.SetTextureOffset("_MainTex", v);
		if (hp <= 0)
		{
			Death();
		}
	}

	public void Death()
	{
		Facadex.Instance.SendNotification("DESTROY_ENEMY", gameObject);
	}

	public  void ClearSpline()
	{
		Stop();
		transform.rotation = Quaternion.identity;
		Reset();
	}

}
