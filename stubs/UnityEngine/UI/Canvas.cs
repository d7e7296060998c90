// Stand-in for the game engine's Canvas, as the scene sets it: a canvas drawn by a camera (Screen
// Space - Camera) is kept by the engine planeDistance in front of that camera, turned as it is,
// each frame after the scripts' Update.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public class Canvas : Behaviour
    {
        static readonly List<Canvas> canvases = new List<Canvas>();

        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;

        public Canvas()
        {
            if (canvases.Count == 0) EngineRuntime.AfterUpdate += PlaceAll;
            canvases.Add(this);
        }

        static void PlaceAll()
        {
            canvases.RemoveAll(c => c.destroyed);
            foreach (Canvas c in canvases)
            {
                if (c.renderMode != RenderMode.ScreenSpaceCamera || !c.worldCamera || !c.isActiveAndEnabled) continue;
                Transform cam = c.worldCamera.transform;
                c.transform.position = cam.position + cam.forward * c.planeDistance;
                c.transform.rotation = cam.rotation;
            }
        }
    }
}
