/*
 * Drives a spline-following walker that fills a love meter when Bullet-tagged triggers hit it and
 * that can be robbed and released. OnEnable resets the meter, collider and robber and caches child
 * transforms. Each hit raises loveIndex, pulses the gift icon and shifts the hud texture offset.
 * When loveIndex reaches loveTarget the collider turns off and notifications are sent. BeRob stops
 * the walker and shows the scare sign, and RobedDone resumes walking and resets the meter.
 */
using UnityEngine;
using DG.Tweening;
using FluffyUnderware.Curvy.Controllers;

public class WalkerController : SplineController {
	protected float loveTarget = 5f;

	public float LoveTarget
	{
		get
		{
			return loveTarget;
		}
		set
		{
			loveTarget = value;
		}
	}

	//受欢迎的程度
	public float LovePercent{
		get{
			// Fraction of the target reached, e.g. 3 hits with a target of 5 gives 0.6, and it
			// tops out at 1 because loveIndex is clamped on reaching the target.
			return loveIndex / LoveTarget;
		}
	}

	protected float param = 1f;
	protected float _walkSpeed;

	public float WalkSpeed {
		get { return Speed; }
		set { Speed = value; _anim.SetFloat("Speed_f",Speed); }
	}

	public float MoveSpeed
	{
		set
		{
			_anim.SetFloat("Speed_f",value);
		}
	}
	protected Animator _anim;

	//show scare sign
	Transform scareSign;

	//whether loved full with case
	protected bool loveFull;

	protected float loveIndex;

	//show love heart
	protected Transform hud;

	public  bool IsBeRobe  {
		get{
			return beRobing;
		}
	}
	//Are being robbed
	bool beRobing;

	Vector3 origalSca = Vector3.zero;

	protected Transform giftTag;

	[HideInInspector]
	public Transform pathTransform;

	public Transform CurRobber {
		get {
			return curRobber;
		}
		set 
		{
			curRobber = value;
			showRobber = curRobber;
		}
	}

	Transform curRobber;
	public Transform showRobber;
     
     

	protected override void OnEnable ()
	{
		base.OnEnable();
		GetComponent<Collider>().enabled = true;
		curRobber = null;

		showRobber = curRobber;

		if(giftTag == null)
		{
			giftTag = transform.Find("Hud/gift");
			origalSca = giftTag.localScale;
		}

		if (_anim == null) {
			_anim = GetComponent<Animator> ();
		}
		if (scareSign == null && transform.Find("Scare")) {
			scareSign = transform.Find ("Scare");
			scareSign.gameObject.SetActive (false);
			hud = transform.Find("Hud/hud");
		}
		hud.GetComponent<MeshRenderer> ().material.mainTextureOffset = new Vector2(1f,0f);
		loveFull = false;
		loveIndex = 0;
		beRobing = false;
	
	}
	void OnTriggerEnter(Collider other){
		if (other.transform.CompareTag ("Bullet") && !loveFull)
		{
			//计算受欢迎程度
			loveIndex ++;
            
			GetGift();
			//粒子效果
			Battle_ChristmasGiftMgr.Instance.PlayPar(1.4f,other.transform.position);
			FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("CS_HIT"));
			if(loveIndex >= loveTarget)
			{
				// With the collider off, no further hits count until RobedDone or OnEnable turns
				// it back on.
				GetComponent<Collider>().enabled = false;
				//人气爆棚
				loveIndex = loveTarget;
				//show heart
				Battle_ChristmasGiftMgr.Instance.ShowHeart(gameObject);
				Facadex.Instance.SendNotification("ADD_RICHPASSER",gameObject);
				loveFull = true;
				Facadex.Instance.SendNotification("ADD_OBJECT");
			}
			// The offset runs from 1 (empty) to 0 (full), e.g. with a target of 5 the second hit
			// sets x to 1 - 2/5 = 0.6.
			hud.GetComponent<MeshRenderer> ().material.mainTextureOffset = new Vector2(1f - loveIndex / loveTarget,0f);
		}
	}


	public void BeRob()
	{
		Stop();
		beRobing = true;
		_anim.SetFloat ("Speed_f", 0f);
		Debug.Log (transform.name + "BeRob!!");
		scareSign.gameObject.SetActive (true);
	}

	public void  RobedDone()
	{
		_anim.SetFloat ("Speed_f", Speed);
		beRobing = false;
		Play();
		scareSign.gameObject.SetActive (false);
		//重置人气条
		loveFull = false;
		loveIndex = 0;
		hud.GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(1f,0f);
		GetComponent<Collider>().enabled = true;

		curRobber = null;
		showRobber = curRobber;

		Debug.Log("Walker Be Rob Done!!"+ Speed);
	}

	public void Walk()
	{
		scareSign.gameObject.SetActive (false);
		_anim.SetFloat ("Speed_f", Speed);
		beRobing = false;
		Play();
	
	}
	protected void GetGift(){

		if(giftTag == null)
		{
			return;
		}
		// Killing running tweens and restoring the cached scale first stops rapid hits from
		// stacking the pulse; the icon grows to double size over 0.6s, then shrinks back over
		// 0.5s.
		giftTag.DOKill();
		giftTag.localScale = origalSca;
		giftTag.DOScale(origalSca * 2f,0.6f).OnComplete(()=>{
			giftTag.DOScale(origalSca,0.5f);
		});

	}
    /// <summary>
    /// Empty hook for subclasses to override.
    /// </summary>
    public virtual void Activate()
    {

    }
}
