// Stand-in for the game engine's physics, written from the calls in src/ (to be filled in).
namespace UnityEngine
{
    public class Collider : Component { }
    public class BoxCollider : Collider { }
    public class SphereCollider : Collider { }
    public class CapsuleCollider : Collider { }
    public class MeshCollider : Collider { }
}
