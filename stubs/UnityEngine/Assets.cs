// Stand-in for the game engine's asset types (textures, sprites, materials, shaders, clips),
// written from the calls in src/: they hold their values and pixels; nothing is drawn or played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Assets hold plain data: a texture makes its white pixel array on first use and copies it on
    /// clone, a material keeps name-keyed property tables that its copy constructor and CloneAsset
    /// duplicate, and the format below is only recorded, since pixels are always held as Color
    /// values.
    /// </summary>
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    // A blank texture (a placeholder asset) is 256x256 and white.
    public class Texture : Object
    {
        protected int w = 256;
        protected int h = 256;
        public int width { get { return w; } }
        public int height { get { return h; } }
    }

    // Pixels are kept row by row from the bottom; reads outside the texture are clamped.
    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D() { }
        public Texture2D(int width, int height) { w = Math.Max(1, width); h = Math.Max(1, height); }
        /// <summary>
        /// The mipChain argument is ignored in this stub; Unity builds mipmap levels when it is
        /// true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { this.format = format; }

        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;

        Color[] Pixels
        {
            get
            {
                if (pixels == null)
                {
                    pixels = new Color[w * h];
                    for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white;
                }
                return pixels;
            }
        }

        /// <summary>
        /// Out-of-range coordinates are always clamped here, whereas Unity's GetPixel clamps or
        /// repeats by the texture's wrap mode, which defaults to repeat.
        /// </summary>
        int Index(int x, int y)
        {
            x = x < 0 ? 0 : x >= w ? w - 1 : x;
            y = y < 0 ? 0 : y >= h ? h - 1 : y;
            return y * w + x;
        }

        public Color GetPixel(int x, int y) { return Pixels[Index(x, y)]; }
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && x < w && y >= 0 && y < h) Pixels[y * w + x] = color; }
        public Color[] GetPixels() { return (Color[])Pixels.Clone(); }
        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length < w * h) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, Pixels, w * h);
        }

        // Nothing is rendered, so the screen read is a blank (black) area of the rectangle's size.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            Color[] p = Pixels;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int px = destX + x, py = destY + y;
                    if (px >= 0 && px < w && py >= 0 && py < h) p[py * w + px] = Color.black;
                }
        }

        public void Apply() { }
        public void Apply(bool updateMipmaps) { }

        internal override Object CloneAsset()
        {
            var copy = (Texture2D)base.CloneAsset();
            if (pixels != null) copy.pixels = (Color[])pixels.Clone();
            return copy;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 100f, 100f);
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader in this stub, unlike Unity, which returns null for a shader
        /// it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    // A material made without a source (a placeholder) holds a blank texture, as the missing
    // asset's material would have held its texture.
    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        public Material() { shader = new Shader { name = "Standard" }; mainTexture = new Texture2D(); }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            CopyFrom(source);
            name = source.name;
        }

        void CopyFrom(Material source)
        {
            shader = source.shader;
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
            textures = new Dictionary<string, Texture>(source.textures);
            offsets = new Dictionary<string, Vector2>(source.offsets);
            scales = new Dictionary<string, Vector2>(source.scales);
        }

        public Shader shader { get; set; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : Color.white; }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { return textures.TryGetValue(name, out Texture t) ? t : null; }
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { return offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero; }
        public void SetTextureScale(string name, Vector2 value) { scales[name] = value; }
        public Vector2 GetTextureScale(string name) { return scales.TryGetValue(name, out Vector2 v) ? v : Vector2.one; }

        internal override Object CloneAsset()
        {
            var copy = (Material)base.CloneAsset();
            copy.CopyFrom(this);
            return copy;
        }
    }

    // A placeholder clip lasts one second.
    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        // Functions called on the animated object as the clip plays past their times.
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
    }

    public class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
        // The state (the clip of that name) each bool parameter enters while it holds.
        public Dictionary<string, string> boolStates { get; set; } = new Dictionary<string, string>();
    }
}
