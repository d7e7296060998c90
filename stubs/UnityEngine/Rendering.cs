// Stand-in for the game engine's rendering components (renderers, text meshes, lights), written
// from the calls in src/: they store their values only; nothing is drawn.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] shared;
        [NonSerialized] bool instanced;

        public bool enabled { get; set; } = true;
        /// <summary>
        /// Unity sets isVisible when some camera renders the renderer. With no cameras here, it is
        /// true whenever the renderer is enabled and its object is active in the hierarchy.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject != null && gameObject.activeInHierarchy; } }

        // A renderer starts with a blank material; one on a placeholder (whose materials the
        // missing prefab would have set) holds two, as the code indexes up to materials[1].
        Material[] Shared
        {
            get
            {
                if (shared == null)
                {
                    int n = gameObject != null && gameObject.PlaceholderTree ? 2 : 1;
                    shared = new Material[n];
                    for (int i = 0; i < n; i++) shared[i] = new Material { name = "Default-Material" };
                }
                return shared;
            }
        }

        // Reading material(s) gives this renderer its own copies the first time, as the engine does.
        void MakeOwn()
        {
            if (instanced) return;
            Material[] src = Shared;
            for (int i = 0; i < src.Length; i++)
            {
                if (src[i] == null) continue;
                var copy = new Material(src[i]);
                copy.name = src[i].name + " (Instance)";
                src[i] = copy;
            }
            instanced = true;
        }

        public Material sharedMaterial
        {
            get { Material[] m = Shared; return m.Length > 0 ? m[0] : null; }
            set { shared = new[] { value }; instanced = false; }
        }
        public Material[] sharedMaterials
        {
            get { return (Material[])Shared.Clone(); }
            set { shared = value == null ? new Material[0] : (Material[])value.Clone(); instanced = false; }
        }
        public Material material
        {
            get { MakeOwn(); Material[] m = Shared; return m.Length > 0 ? m[0] : null; }
            set { shared = new[] { value }; instanced = true; }
        }
        public Material[] materials
        {
            get { MakeOwn(); return (Material[])Shared.Clone(); }
            set { shared = value == null ? new Material[0] : (Material[])value.Clone(); instanced = true; }
        }
    }

    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];

        public int positionCount
        {
            get { return points.Length; }
            set { Array.Resize(ref points, Math.Max(0, value)); }
        }
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= points.Length) throw new IndexOutOfRangeException("LineRenderer.SetPosition index out of bounds");
            points[index] = position;
        }
        public Vector3 GetPosition(int index) { return points[index]; }
        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < positions.Length && i < points.Length; i++) points[i] = positions[i];
        }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
    }

    public class TrailRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
        public Color color { get; set; } = Color.white;
    }
}
