/*
 * Turns the object from mouse input in LateUpdate or, on the single-axis settings, from heading
 * and pitch offsets taken from ARCameraController. Pitch accumulates in rotationY and is clamped
 * to ±80 degrees, which also holds values added by Recoil. Sensitivity is then reset from the
 * selected weapon's aim state, so it applies from the next frame.
 */
using UnityEngine;

public class UnetFpsMouseLook : MonoBehaviour {
	
	public enum RotationAxes {
		MouseXAndY = 0,
		MouseX = 1,
		MouseY = 2
	}
	public RotationAxes axes = RotationAxes.MouseXAndY;
	float sensitivity = 4.0f;
	float aimSensitivity = 2.0f;
	
	[HideInInspector] public float currentSensitivity = 0.0f;
	[HideInInspector] float sensitivityX = -0.1f;
	[HideInInspector] float sensitivityY = 2.0f;
	
	float minimumX = -360.0f;
	float maximumX = 360.0f;
	
	float minimumY = -80.0f;
	float maximumY = 80.0f;

	float rotationY = 0.0f;

	UnetFpsWeaponManager weapManager;
	UnetFpsWeaponScript weapScript;
	
	// Called when the script is first initialized
	void Awake () {
		
		weapManager = GameObject.Find ("WeaponManager").GetComponent<UnetFpsWeaponManager>();
	}
	
	// Called after all Update functions have been called
	void LateUpdate () {
		
		//Prevent weird mouse wheel glitch
		if(Time.timeScale < 0.01)
			return;
		
		// Assign & calc camera rotation
		if (axes == RotationAxes.MouseXAndY)
		{
			// Yaw builds on the current local Y angle and is not clamped, unlike pitch.
			float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX;

			rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);

			// Pitch is negated so that a positive Mouse Y tilts the view upward.
			transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
		}
		else if (axes == RotationAxes.MouseX)
		{
			transform.Rotate(0, ARCameraController.Instance.GetHeadingOffset(), 0);
		}
		else
		{
			rotationY += ARCameraController.Instance.GetPitchOffset();
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);

			transform.localEulerAngles = new Vector3(rotationY, transform.localEulerAngles.y, 0);
		}
		
		
		//Set correct sensitivity
		if(weapManager.SelectedWeapon)
			weapScript = weapManager.SelectedWeapon.GetComponent<UnetFpsWeaponScript>();
		if(weapScript && weapScript.aimed)
			currentSensitivity = aimSensitivity;
		else
			currentSensitivity = sensitivity;

		// Both axes get the same value: 2 while aimed, 4 otherwise; the starting -0.1 for X lasts
		// only the first frame.
		sensitivityX = currentSensitivity;
		sensitivityY = currentSensitivity;
	}

	//This method allows us to add wepon recoil to mouse look
	public void Recoil(float amount)
	{
		// Recoil goes into the pitch accumulator, so the next LateUpdate clamps it to the same
		// range.
		rotationY += amount;
	}
}
