using UnityEngine;

public class UnetFpsInput : MonoBehaviour {
	
	FpsController motor;
	
	
	/// Unity Functions
	void Awake () {
		motor = GetComponent<FpsController>();
	}
	
	void LateUpdate () {
		
	
		// Get the input vector from keyboard or analog stick
		Vector3 directionVector = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
		Debug.Log(directionVector);
		// Zero input skips this block, which would otherwise divide by a zero length. A stick
		// pushed halfway (length 0.5) ends at 0.25 after squaring, while full deflection stays at
		// 1.
		if (directionVector != Vector3.zero) {
			// Get the length of the directon vector and then normalize it
			// Dividing by the length is cheaper than normalizing when we already have the length anyway
			float directionLength = directionVector.magnitude;
			directionVector = directionVector / directionLength;
			
			// Make sure the length is no bigger than 1
			directionLength = Mathf.Min(1, directionLength);
			
			// Make the input vector more sensitive towards the extremes and less sensitive in the middle
			// This makes it easier to control slow speeds when using analog sticks
			directionLength = directionLength * directionLength;
			
			// Multiply the normalized direction vector by the modified length
			directionVector = directionVector * directionLength;
		}
		
		// Apply the direction to the CharacterMotor
		motor.inputMoveDirection = transform.rotation * directionVector;
		// Jump, crouch and prone are true only on the frame the key goes down; run stays true
		// while Shift is held.
		motor.inputJump = Input.GetKeyDown(KeyCode.Space);
		motor.inputRun = Input.GetKey(KeyCode.LeftShift);
		motor.inputCrouch = Input.GetKeyDown(KeyCode.C);
		motor.inputProne = Input.GetKeyDown(KeyCode.LeftControl);
	}
}
