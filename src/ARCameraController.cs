using UnityEngine;

// The AR camera (the boot scene's ARCamera under GameMgr). Once AddCameraObj has added its
// objects it turns with the phone: each frame its rotation is the gyroscope attitude in the
// engine's axes, with the pitch kept within the limits of SetPitchNew. GetFlowARCameraObj is a
// child that follows it, the parent of the guns the games hold in view.
public class ARCameraController : MonoBehaviour
{
    private const float DEFAULT_PITCH_MIN = -90f;
    private const float DEFAULT_PITCH_MAX = 90f;

    public static ARCameraController Instance { get; private set; }

    private float pitchMin = DEFAULT_PITCH_MIN;
    private float pitchMax = DEFAULT_PITCH_MAX;
    private bool isCameraAdded;
    private bool isWebCamActive;
    private Transform flowObj;
    private GameObject webCamObj;
    private bool hasLastHeading;
    private float lastHeading;
    private bool hasLastPitch;
    private float lastPitch;

    void Awake()
    {
        Instance = this;
        Input.gyro.enabled = true;
    }

    void Update()
    {
        if (isCameraAdded)
        {
            transform.rotation = GetCameraRotation();
        }
    }

    // Adds the camera's objects (the follower and the webcam background) and starts following the
    // gyroscope. Called once the hardware check has passed or the player chose to go on without it.
    public void AddCameraObj()
    {
        GetFlowARCameraObj();
        if (webCamObj == null)
        {
            webCamObj = new GameObject("WebCam");
            webCamObj.transform.SetParent(transform, false);
            webCamObj.SetActive(isWebCamActive);
        }
        isCameraAdded = true;
        transform.rotation = GetCameraRotation();
    }

    // Shows or hides the live camera picture behind the game.
    public void SetWebCamActive(bool isActive)
    {
        isWebCamActive = isActive;
        if (webCamObj != null)
        {
            webCamObj.SetActive(isActive);
        }
    }

    public Transform GetFlowARCameraObj()
    {
        if (flowObj == null)
        {
            flowObj = new GameObject("FlowARCameraObj").transform;
            flowObj.SetParent(transform, false);
        }
        return flowObj;
    }

    // Degrees the heading turned (positive to the right) since the previous call; 0 on the first.
    public float GetHeadingOffset()
    {
        float heading = GetCameraRotation().eulerAngles.y;
        float offset = hasLastHeading ? SignedAngle(heading - lastHeading) : 0f;
        hasLastHeading = true;
        lastHeading = heading;
        return offset;
    }

    // Degrees the pitch changed (positive downwards, as Euler x) since the previous call; 0 on the
    // first.
    public float GetPitchOffset()
    {
        float pitch = SignedAngle(GetCameraRotation().eulerAngles.x);
        float offset = hasLastPitch ? pitch - lastPitch : 0f;
        hasLastPitch = true;
        lastPitch = pitch;
        return offset;
    }

    public void SetPitchNew(float min, float max)
    {
        pitchMin = min;
        pitchMax = max;
    }

    public void SetDefaultPitch()
    {
        pitchMin = DEFAULT_PITCH_MIN;
        pitchMax = DEFAULT_PITCH_MAX;
    }

    private Quaternion GetCameraRotation()
    {
        Quaternion att = Input.gyro.attitude;
        Quaternion rotation = Quaternion.Euler(90f, 0f, 0f) * new Quaternion(att.x, att.y, -att.z, -att.w);
        Vector3 euler = rotation.eulerAngles;
        float pitch = SignedAngle(euler.x);
        float clamped = Mathf.Clamp(pitch, pitchMin, pitchMax);
        if (clamped != pitch)
        {
            rotation = Quaternion.Euler(clamped, euler.y, euler.z);
        }
        return rotation;
    }

    private static float SignedAngle(float angle)
    {
        angle %= 360f;
        if (angle > 180f)
        {
            angle -= 360f;
        }
        else if (angle < -180f)
        {
            angle += 360f;
        }
        return angle;
    }
}
