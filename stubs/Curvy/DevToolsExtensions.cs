// Stand-in for the Curvy kit's DevTools Component.Destroy() extension, written from the calls in src/RayShootEnemy.cs.
using UnityEngine;

namespace FluffyUnderware.DevTools.Extensions
{
    public static class ComponentExt
    {
        public static void Destroy(this Component component) { Object.Destroy(component); }
    }
}
