/*
 * Each time the net is enabled, it grows from 0.2 to ScaleFactor over 0.5 s and immediately
 * damages every "Fish"-tagged collider within a radius of ScaleFactor. Damage and ScaleFactor must
 * therefore be set before the object is enabled.
 */
using UnityEngine;
using DG.Tweening;
using PureMVC.Interfaces;

public class FishNet : MonoBehaviour
{

	#region 数值类
	float _damage;
	public float Damage
	{
		get
		{
			return _damage;
		}

		set
		{
			_damage = value;
		}
	}

	float scaleFactor = 1;
	public float ScaleFactor
	{
		get
		{
			return scaleFactor;
		}

		set
		{
			scaleFactor = value;
		}
	}
	#endregion

	private void OnEnable()
	{
		Bomb();	
	}

	private void Bomb()
	{
		transform.localScale = Vector3.one * 0.2f;
		transform.DOScale(Vector3.one * scaleFactor, 0.5f).SetEase(Ease.InBounce);

		Collider[] colliders = Physics.OverlapSphere(transform.position, scaleFactor);
		for (int i = 0; i < colliders.Length; i++)
		{
			Transform tran = colliders[i].transform;
			if (tran.CompareTag("Fish"))
			{
				tran.GetComponent<FishController>().Damage(_damage);
			}
		}
	}

}
