// Stand-in for the game engine's Canvas, as the boot scene uses it: a canvas drawn by a camera
// (Screen Space - Camera) is kept planeDistance in front of that camera and turned with it, so what
// it holds moves with the view. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public class Canvas : Behaviour, IEngineHook
    {
        static readonly List<Canvas> enabledCanvases = new List<Canvas>();

        static Canvas() { EngineRuntime.AfterUpdate += FollowCameras; }

        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;

        void IEngineHook.OnEngineEnable(bool enabled)
        {
            enabledCanvases.Remove(this);
            if (enabled) enabledCanvases.Add(this);
        }

        static void FollowCameras()
        {
            foreach (Canvas c in enabledCanvases.ToArray())
            {
                if (!c || c.renderMode != RenderMode.ScreenSpaceCamera || !c.worldCamera) continue;
                Transform cam = c.worldCamera.transform;
                c.transform.position = cam.position + cam.forward * c.planeDistance;
                c.transform.rotation = cam.rotation;
            }
        }
    }
}
