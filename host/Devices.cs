// The phone's devices as the host gives them: the gun controller (through the Android plugin
// stand-in), the gyroscope's attitude, and the update server's answer.
using UnityEngine;

public static class Devices
{
    public static void Start(HostOptions options)
    {
        AndroidPlugin.GunController.ReceiverObject = SceneTable.RootName;
        AndroidPlugin.GunController.SwitchedOn = options.ControllerOn;
        AndroidPlugin.GunController.Install();
        UpdateServer.Notice = options.Notice;
        UpdateServer.Install();
    }

    public static void SetController(bool on) { AndroidPlugin.GunController.SetSwitchedOn(on); }

    public static void ControllerButton(string code, bool down)
    {
        switch (code.ToLowerInvariant())
        {
            case "trigger": code = "01"; break;
            case "leftup": code = "0c"; break;
            case "leftdown": code = "0d"; break;
            case "rightup": code = "0e"; break;
            case "rightdown": code = "0f"; break;
        }
        AndroidPlugin.GunController.Button(code, down);
    }

    // Sets the gyroscope's attitude so that the main camera looks at the point: the phone
    // (rotation = Euler(90, 0, 0) * (x, y, -z, -w) of the attitude) takes the pitch of the look
    // and turns by the heading the camera still lacks, so a view that follows the phone's turns
    // rather than its heading is turned as much as one that takes the phone's rotation.
    public static void AimAt(Vector3 target)
    {
        Camera cam = Camera.main;
        Vector3 from = cam != null ? cam.transform.position : Vector3.zero;
        Vector3 dir = target - from;
        if (dir.sqrMagnitude < 1e-8f) return;
        Vector3 look = Quaternion.LookRotation(dir).eulerAngles;
        Quaternion att = Input.gyro.attitude;
        float phoneYaw = (Quaternion.Euler(90f, 0f, 0f) * new Quaternion(att.x, att.y, -att.z, -att.w)).eulerAngles.y;
        float yaw = look.y + (cam != null ? phoneYaw - cam.transform.eulerAngles.y : 0f);
        Quaternion q = Quaternion.Inverse(Quaternion.Euler(90f, 0f, 0f)) * Quaternion.Euler(look.x, yaw, 0f);
        Input.gyro.attitude = new Quaternion(q.x, q.y, -q.z, -q.w);
    }
}
