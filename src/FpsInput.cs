/*
 * Each LateUpdate reads the movement axes and keys and writes them as input fields onto the
 * FpsController on the same object.
 */
using UnityEngine;

public class FpsInput : MonoBehaviour
{
	FpsController motor;

	void Awake ()
	{
		motor = GetComponent<FpsController>();
	}


	void LateUpdate ()
	{
		Vector3 newDir = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
		Debug.Log(newDir);
		if (newDir != Vector3.zero)
		{
			// The vector is normalized and then scaled by its capped length squared. A half-pushed
			// stick of length 0.5 moves at 0.25, and any diagonal past 1 caps at 1.
			float directionLength = newDir.magnitude;
			newDir /= directionLength;
			directionLength = Mathf.Min(1, directionLength);
			directionLength = directionLength * directionLength;
			newDir = newDir * directionLength;
		}

		motor.inputMoveDirection = transform.rotation * newDir;
		motor.inputJump = Input.GetKeyDown (KeyCode.Space);
		motor.inputRun = Input.GetKey(KeyCode.LeftShift);
		motor.inputCrouch = Input.GetKeyDown(KeyCode.C);
		motor.inputProne = Input.GetKeyDown(KeyCode.LeftControl);
	}
}
