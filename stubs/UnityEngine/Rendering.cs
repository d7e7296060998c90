// Stand-in for the game engine's rendering components: they store their values only.
namespace UnityEngine
{
    public class Renderer : Component { }
    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component { }
}
