/*
 * Returns a thrown ball to the pool when it lands on the bottle floor or when the timer set in
 * OnFlay fires, sleeping its Rigidbody first; hitting a bottle only plays a sound.
 */
using UnityEngine;

public class BallTrigger : MonoBehaviour
{
	private bool isTrue;
	public int tickId=1;

	private void OnCollisionEnter(Collision collision)
	{
		switch (collision.gameObject.tag)
		{
			case "BottleFloor":
				Timer.Instance.CancelTimer(tickId);
				if (!gameObject.GetComponent<Rigidbody>().IsSleeping())
				{
					gameObject.GetComponent<Rigidbody>().Sleep();
					ResourceManager.Instance.Push(gameObject);
				}
				break;
            case "Bottle":
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("PB_BOTTLEFALL"));
                break;
        }
	}

	public void OnFlay()
	{
		gameObject.GetComponent<BallTrigger>().tickId = Timer.Instance.AddScaleTimer(0, 1, 5, id =>
		{
			// isTrue is set in OnDestroy, so a timer that fires after destruction does nothing.
			if (!isTrue)
			{
				if (!gameObject.activeSelf)
				{
					return;
				}
				if (!gameObject.GetComponent<Rigidbody>().IsSleeping())
				{
					gameObject.GetComponent<Rigidbody>().Sleep();
					ResourceManager.Instance.Push(gameObject);
				}
			}
		}).Tid;
	}

	private void OnDestroy()
	{
		isTrue = true;
	}
}
