/*
 * Keeps the main camera following a pivot child, and each physics step tilts that pivot about X by
 * the gyro's rotation value.
 */
using UnityEngine;

public class CM_PlayerController : MonoBehaviour {

    protected Transform cameraFollowX;
	// Use this for initialization
	void Start () {
        cameraFollowX = transform.Find("CameraFollowX");
        // The follow component is added and aimed only if the camera lacks one, so a later
        // controller does not retarget it.
        if (!Camera.main.GetComponent<CameraFollowFixUpdate>()) {
            Camera.main.gameObject.AddComponent<CameraFollowFixUpdate>();
            Camera.main.GetComponent<CameraFollowFixUpdate>().SetTarget(cameraFollowX, 0.65f, 0.1f, 3f);
        }
        GyroPlayerNewController.Instance.SetPitch(-0.3f, 0.3f);
        GyroPlayerNewController.Instance.SetRotationPitch(-75, 75f);
    }

    private void FixedUpdate() {
        cameraFollowX.eulerAngles = new Vector3(GyroPlayerNewController.Instance.GetRotationY(), cameraFollowX.eulerAngles.y, cameraFollowX.eulerAngles.z);
    }
}
