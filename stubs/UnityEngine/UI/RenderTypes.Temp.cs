// Temporary stand-ins for the rendering assets the UI refers to (Sprite, Texture), only so
// that this branch builds on its own; the rendering stand-in defines them, and this file goes when
// both are merged.
namespace UnityEngine
{
    public class Texture : Object { }
    public class Sprite : Object { }
}
