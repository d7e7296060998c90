/*
 * Drives a walker that polls its distance to the object tagged Player and, while in range, sends
 * an ASK_ROB notification with itself as the payload. Rob then parks its current spline in tempCS,
 * steers the walker straight at a passer and, once within attack distance, runs the deferred
 * mEvent that starts the robbing animation and calls the victim's BeRob. KeepWalking and BackCS
 * restore the spline and walk it back to the nearest point on it. Bullet hits fill a love counter;
 * when it reaches loveTarget every coroutine stops and any chase or robbery is abandoned.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using FluffyUnderware.Curvy;

public class BadWalkerController : WalkerController {

	private Transform _curRobTarget;
	public Transform CurRobTarget
	{
		get
		{
			return _curRobTarget;
		}
		// Whatever value is assigned, the setter clears both _curRobTarget and showRobTarget.
		set
		{
			_curRobTarget = null;
			showRobTarget = _curRobTarget;
		}
	}

	/// <summary>
	/// Public mirror of _curRobTarget, updated wherever this class sets or clears the target.
	/// </summary>
	public  Transform showRobTarget;
	public Transform showSelf;

	/// <summary>
	/// CloseToTarget keeps moving until the distance to the target is at or below this value.
	/// </summary>
	[SerializeField]
	private float _attackDistance = 5f;
	public float AttackDistance
	{
		get
		{
			return _attackDistance;
		}
		set
		{
			_attackDistance = value;
		}
	}

	/// <summary>
	/// DetectDistance sends ASK_ROB while the player is at or within this distance.
	/// </summary>
	[SerializeField]
	private float _robDistance = 25f;
	public float RobDistance
	{
		get
		{
			return _robDistance;
		}
		set
		{
			_robDistance = value;
		}
	}

	[SerializeField]
	private float _closeSpeed=0.01f;
	private Vector3 tempVec;

	/// <summary>
	/// Built by Rob and invoked by CloseToTarget on arrival, so the Robbing state and the victim's
	/// BeRob come only after the approach ends.
	/// </summary>
	UnityAction mEvent;

	protected override void OnEnable()
	{
		_player = GameObject.FindWithTag("Player").transform;
		hud = transform.Find("Hud/hud");
		base.OnEnable();
	}

	public void Rob(GameObject passer)
	{
		// Polling stops for the whole chase; KeepWalking or BackCS's Play resume walking, and
		// KeepWalking restarts DetectDistance.
		StopCoroutine(detectDis);
		if (backSpline != null)
		{
			StopCoroutine(backSpline);
		}
		_curRobTarget = passer.transform;
		_curRobTarget.GetComponent<WalkerController>().CurRobber = this.transform;
		showRobTarget = _curRobTarget;
		mEvent = () =>
		{
			curState = State.Robbing;
			_anim.SetFloat("Speed_f",0f);
			_anim.SetBool("Rob", true);
			Debug.Log("开始抢劫!");
			_curRobTarget.GetComponent<WalkerController>().BeRob();
		};
		
		// tempCS keeps the spline so KeepWalking, BackCS and OnTriggerEnter can put it back after
		// Spline is cleared below.
		if (Spline != null)
		{
			tempCS = Spline;
		}
		
		Stop();
		Spline = null;
		closeTarget = StartCoroutine(CloseToTarget());

	}


	public override void Activate()
	{
		detectDis = StartCoroutine(DetectDistance());
		curState = State.Walking;
		_anim.SetBool("Rob", false);
		loveFull = false;
		loveIndex = 0;
		_curRobTarget = null;
		showRobTarget = _curRobTarget;
		showSelf = this.transform;
		Debug.Log("Activate");
	}

	private IEnumerator DetectDistance()
	{
		// ASK_ROB repeats every 0.4 s after a 0.2 s delay while the player stays in range, until
		// Rob or StopAllCoroutines ends this loop.
		yield return new WaitForSeconds(0.2f);
		while (true)
		{
			if (Vector3.Distance(_player.position, transform.position) <= _robDistance)
			{
				Facadex.Instance.SendNotification("ASK_ROB", this.gameObject);
			}
			yield return new WaitForSeconds(0.4f);
		}
		
	}

	private IEnumerator CloseToTarget()
	{
		Debug.Log("Close to Target-BadWalkerController " + _curRobTarget.name);
		curState = State.Closing;
		MoveSpeed = 2.1f;

		// The step is computed once. With _closeSpeed 0.01, distance 10 and deltaTime 0.02, t
		// grows by 0.00002 per frame; because each Lerp starts from the new position, the walker
		// covers a growing fraction of the remaining gap.
		float speed = _closeSpeed / Vector3.Distance(_curRobTarget.position, transform.position) * Time.deltaTime;


		float t = 0;
		Debug.Log(_curRobTarget == null);
		while (Vector3.Distance(_curRobTarget.position, transform.position) > _attackDistance)
		{
			t += speed;
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(_curRobTarget.position - transform.position), 1*Time.deltaTime);
			tempVec = Vector3.Lerp(transform.position, _curRobTarget.position, t);

			// Only x and z follow the target, so the walker keeps its own height.
			transform.position = new Vector3(tempVec.x, transform.position.y, tempVec.z);

			// If the victim is deactivated mid-chase, the walker gives up and returns to its
			// spline.
			if (!_curRobTarget.gameObject.activeSelf)
			{
				Debug.Log("行人移除！！！");
				KeepWalking();
				yield break;
			}
			yield return null;
		}
		mEvent();
	}

	public void StopChasing()
	{
		if (closeTarget != null)
		{
			StopCoroutine(closeTarget);
		}
	}

	public void KeepWalking()
	{
		curState = State.Walking;
		Debug.Log("KeepWalking !!!");
		Debug.Log("Spline is null: " + (Spline == null));
		if (Spline == null)
		{
			Spline = tempCS;
			backSpline = StartCoroutine(BackCS());
		}
		detectDis = StartCoroutine(DetectDistance());
	}


	IEnumerator BackCS()
	{
		if (Spline == null)
		{
			Spline = tempCS;
		}
		// The point is taken into the spline's local space for the nearest-point search, and the
		// interpolated result is turned back into world space.
		Vector3 posInTargetSpace = Spline.transform.InverseTransformPoint(transform.position);
		float nearestPointTF = Spline.GetNearestPointTF(posInTargetSpace);
		Vector3 nearestPos =Spline.transform.TransformPoint(Spline.Interpolate(nearestPointTF));
		float l = Vector3.Distance(nearestPos, transform.position);
		float v = 0.2f;
		// Same scheme as CloseToTarget: with a 4-unit gap and deltaTime 0.02, t is 0.001. The loop
		// ends within 1 unit of the spline.
		float t = v / l * Time.deltaTime;
		float i = 0;
		while (Vector3.Distance(nearestPos, transform.position) > 1f)
		{
			i += t;
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(nearestPos - transform.position), 1 * Time.deltaTime);
			tempVec = Vector3.Lerp(transform.position, nearestPos, i);
			transform.position = new Vector3(tempVec.x, transform.position.y, tempVec.z);
			yield return null;
		}
		// Resuming at the nearest point's TF makes the spline walk continue from where the walker
		// rejoined it.
		RelativePosition = nearestPointTF;
		curState = State.Walking;
		_anim.SetFloat("Speed_f", WalkSpeed);
		Play();
	}

	public void RobDone()
	{

		Debug.Log("RobDone RobDoneRobDoneRobDoneRobDone");
		// Once love is full, OnTriggerEnter has already released the victim, so the victim is not
		// notified again.
		if (loveFull)
		{
			Debug.Log("爱心已满，动画应该立刻停止，继续调用错误！！！");
			return;
		}
		_anim.SetBool("Rob", false);
		_anim.SetFloat("Speed_f", WalkSpeed);
		_curRobTarget.GetComponent<WalkerController>().RobedDone();
		Facadex.Instance.SendNotification("ROB_DONE",this.gameObject);
	}

	private enum State
	{
		Walking,
		Closing,
		Robbing
	}

	Transform _player;
	CurvySpline tempCS;
	Coroutine detectDis;
	Coroutine backSpline;
	Coroutine closeTarget;
	State curState;

	protected void OnTriggerEnter(Collider other)
    {
        if (other.transform.CompareTag("Bullet")&& !loveFull)
        {
            loveIndex++;
            GetGift();

			Battle_ChristmasGiftMgr.Instance.PlayPar(1.4f, other.transform.position);

			FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("CS_HIT"));

			if (loveIndex>= loveTarget)
            {
				Battle_ChristmasGiftMgr.Instance.ShowHeart(gameObject);

				// This also kills DetectDistance, and nothing on this path restarts it, so a fully
				// loved walker sends no more ASK_ROB.
				StopAllCoroutines();

				if (Spline == null)
				{
					Spline = tempCS;
					Debug.Log((tempCS == null) +" tempCS!");
				}
				loveIndex = loveTarget;
				loveFull = true;

				// While walking there is no victim to release; in the other two states the victim
				// is released and ADD_RICHPASSER is sent with it before returning to the spline.
				if (curState == State.Robbing)
				{
					Debug.Log("Robbing In : ");
					_anim.SetBool("Rob", false);
					_anim.SetFloat("Speed_f", WalkSpeed);
					_curRobTarget.GetComponent<WalkerController>().Walk();
					_curRobTarget.GetComponent<WalkerController>().CurRobber = null;
					Facadex.Instance.SendNotification("ADD_RICHPASSER", _curRobTarget.gameObject);
					backSpline = StartCoroutine(BackCS());
				}
				else if (curState == State.Walking)
				{
					Debug.Log("Walking In : ");
					
				}
				else if (curState == State.Closing)
				{
					Debug.Log("Closing In : ");
					_curRobTarget.GetComponent<WalkerController>().CurRobber = null;
					Facadex.Instance.SendNotification("ADD_RICHPASSER", _curRobTarget.gameObject);
					backSpline = StartCoroutine(BackCS());
				}
			}

			// The hud texture scrolls horizontally by 1 minus the ratio of loveIndex to
			// loveTarget.
			hud.GetComponent<MeshRenderer>().material.mainTextureOffset =new Vector2( 1-loveIndex / loveTarget, 0);
        }
    }


	protected override void OnDisable()
    {
		base.OnDisable();
        StopAllCoroutines();
    }

}
