// Stand-in for the phone's Android plugin and the Bluetooth gun controller: it answers the calls
// the scripts make through AndroidJavaObject with the callbacks the plugin sends back, by name,
// on a later frame, to the object that carries the plugin's receiver; and it sends the
// controller's buttons as the controller does ("fe-00-01-<code>-01|00" to OnKeyValue).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AndroidPlugin
{
    public static class GunController
    {
        static readonly List<(string method, string arg, int frame)> outbox = new List<(string, string, int)>();
        static bool hooked;

        // The object the plugin sends to (the boot scene's root), and the controller's state.
        public static string ReceiverObject = "GameMgr";
        public static bool SwitchedOn = true;
        public static bool PermissionGranted = true;
        public static readonly List<string> Calls = new List<string>();

        public static void Install()
        {
            if (hooked) return;
            hooked = true;
            AndroidJavaObject.CallHandler = OnCall;
            EngineRuntime.FrameEnd += Deliver;
        }

        static void OnCall(string method, object[] args)
        {
            Calls.Add(method);
            switch (method)
            {
                case "Authority":
                case "GpsAuthority":
                    Send(PermissionGranted ? "AuthorityGetSuccessfully" : "AuthorityGetFailed", PermissionGranted ? "" : "location_fail");
                    break;
                case "ToSearchBluetoothDevices":
                    if (SwitchedOn) Send("BluetoothConnectSuccessfully", "");
                    else Send("BluetoothSearchFailed", "search_fail");
                    break;
                case "ToBluetoothAuthentication":
                    if (SwitchedOn) Send("BluetoothAuthenticationSuccessfully", "");
                    else Send("BluetoothAuthenticationFailed", "ble_Authentication_fail");
                    break;
                case "AppQuit":
                    Application.Quit();
                    break;
            }
        }

        // The controller's buttons: 01 trigger, 0c-0f the four diagonal directions.
        public static void Button(string code, bool down)
        {
            Send("OnKeyValue", "fe-00-01-" + code + "-" + (down ? "01" : "00"));
        }

        // Switching the controller off mid-game is seen by the game as a disconnect.
        public static void SetSwitchedOn(bool on)
        {
            if (SwitchedOn && !on) Send("BluetoothDisconnect", "disconnect");
            SwitchedOn = on;
        }

        static void Send(string method, string arg) { outbox.Add((method, arg, Time.frameCount)); }

        // Callbacks reach the game on the frame after the call, as a message to the receiver.
        static void Deliver()
        {
            var pending = outbox.FindAll(m => m.frame < Time.frameCount);
            if (pending.Count == 0) return;
            outbox.RemoveAll(m => m.frame < Time.frameCount);
            GameObject receiver = GameObject.Find(ReceiverObject);
            if (receiver == null) return;
            foreach (var m in pending) receiver.SendMessage(m.method, m.arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
