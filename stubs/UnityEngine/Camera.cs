// Stand-in for the game engine's Camera, written from the calls in src/: values stored, nothing
// drawn; the projection between world and screen is computed for real (screen origin at the
// bottom left, the screen size from Screen.width/height, z = distance along the camera's forward).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Cameras store their settings without drawing. Enabling one adds it to a static list that
    /// main searches in order. The projection turns a point into the camera's frame by the inverse
    /// rotation, divides by its depth when perspective, and places it in the viewport rectangle
    /// scaled to the screen.
    /// </summary>
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour, IEngineHook
    {
        static readonly List<Camera> enabledCameras = new List<Camera>();

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in enabledCameras)
                    if (c && c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        void IEngineHook.OnEngineEnable(bool enabled)
        {
            enabledCameras.Remove(this);
            if (enabled) enabledCameras.Add(this);
        }

        public float depth { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public int cullingMask { get; set; } = -1;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        float? aspectOverride;
        public float aspect
        {
            get { return aspectOverride ?? pixelRect.width / Math.Max(1f, pixelRect.height); }
            set { aspectOverride = value; }
        }

        public Rect pixelRect
        {
            get
            {
                Rect r = rect;
                return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height);
            }
        }

        // Half the view's height and width at distance 1 (perspective) or in total (orthographic).
        float HalfHeight { get { return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f); } }

        Vector3 ToScreen(Vector3 local)
        {
            float hh = HalfHeight, hw = hh * aspect;
            float scale = orthographic ? 1f : local.z;
            float nx = local.x / (scale * hw), ny = local.y / (scale * hh);
            Rect pr = pixelRect;
            return new Vector3(pr.x + (nx + 1f) * 0.5f * pr.width, pr.y + (ny + 1f) * 0.5f * pr.height, local.z);
        }

        Vector3 FromScreen(Vector3 screen)
        {
            Rect pr = pixelRect;
            float nx = (screen.x - pr.x) / pr.width * 2f - 1f, ny = (screen.y - pr.y) / pr.height * 2f - 1f;
            float hh = HalfHeight, hw = hh * aspect;
            float scale = orthographic ? 1f : screen.z;
            return new Vector3(nx * hw * scale, ny * hh * scale, screen.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            return ToScreen(Quaternion.Inverse(t.rotation) * (position - t.position));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Transform t = transform;
            return t.position + t.rotation * FromScreen(position);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Transform t = transform;
            position.z = nearClipPlane;
            Vector3 origin = ScreenToWorldPoint(position);
            Vector3 direction = orthographic ? t.forward : origin - t.position;
            return new Ray(origin, direction);
        }
    }
}
