/*
 * Spline-following fish; Death reports it via a DESTROY_ENEMY notification.
 */
using UnityEngine;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Controllers;
using PureMVC.Interfaces;

public class RiddleFishController : SplineController
{
	public void Damage(float d)
	{
	}

	public void Death()
	{
		Facadex.Instance.SendNotification("DESTROY_ENEMY", this.gameObject);
	}

	/// <summary>
	/// Stops the movement, clears the rotation and resets the controller before it is reused.
	/// </summary>
	public void ClearSpline(){
		Stop ();
		transform.rotation = Quaternion.identity;
		Reset ();
	}
}
