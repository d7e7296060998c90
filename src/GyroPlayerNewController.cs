using UnityEngine;

// Gyroscope look for the 3-D player (or a turret): each frame its object turns by the heading the
// phone turned since the last frame (so other scripts may turn it too) and takes the phone's pitch
// within the SetPitch limits, with no roll. GetRotationY is the phone's pitch within the
// SetRotationPitch limits, for the camera; angles are the engine's Euler ones (pitch positive
// downwards).
public class GyroPlayerNewController : MonoBehaviour
{
    public static GyroPlayerNewController Instance { get; private set; }

    private float pitchMin = -90f;
    private float pitchMax = 90f;
    private float rotationPitchMin = -90f;
    private float rotationPitchMax = 90f;
    private float headingStart;
    private float pitchStart;
    private float yawStart;
    private float lastHeading;

    void Awake()
    {
        Instance = this;
        Input.gyro.enabled = true;
        Quaternion rotation = GetRotation();
        headingStart = rotation.eulerAngles.y;
        pitchStart = SignedAngle(rotation.eulerAngles.x);
        yawStart = transform.localEulerAngles.y;
    }

    void OnEnable()
    {
        lastHeading = GetRotation().eulerAngles.y;
    }

    void Update()
    {
        Quaternion rotation = GetRotation();
        float heading = rotation.eulerAngles.y;
        float yaw = transform.localEulerAngles.y + SignedAngle(heading - lastHeading);
        lastHeading = heading;
        float pitch = Mathf.Clamp(SignedAngle(rotation.eulerAngles.x), pitchMin, pitchMax);
        transform.localRotation = Quaternion.Euler(pitch, yaw, 0f);
    }

    // Limits of the pitch this object takes.
    public void SetPitch(float min, float max)
    {
        pitchMin = min;
        pitchMax = max;
    }

    // Limits of the pitch GetRotationY gives.
    public void SetRotationPitch(float min, float max)
    {
        rotationPitchMin = min;
        rotationPitchMax = max;
    }

    // The phone's rotation in the engine's axes.
    public Quaternion GetRotation()
    {
        Quaternion att = Input.gyro.attitude;
        return Quaternion.Euler(90f, 0f, 0f) * new Quaternion(att.x, att.y, -att.z, -att.w);
    }

    // The object's heading (yaw).
    public float GetRotationX()
    {
        return transform.localEulerAngles.y;
    }

    public float GetRotationY()
    {
        return Mathf.Clamp(SignedAngle(GetRotation().eulerAngles.x), rotationPitchMin, rotationPitchMax);
    }

    public float GetHeadingStart()
    {
        return headingStart;
    }

    public float GetPitchStart()
    {
        return pitchStart;
    }

    // The rotation this object has when the phone points at heading/pitch/roll: its start heading
    // turned by the phone's turn since the start, the pitch within the SetPitch limits.
    public Quaternion GetQuaternionFromHeadingPitchRollStart(float heading, float pitch, float roll)
    {
        return Quaternion.Euler(Mathf.Clamp(pitch, pitchMin, pitchMax), yawStart + SignedAngle(heading - headingStart), roll);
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
