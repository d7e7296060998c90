// Stand-in for the track asset's WaypointRenderer (draws a curve through waypoints; nothing is drawn here), written from the calls in src/WaypointeRendererBuilder.cs.
using UnityEngine;

public class WaypointRenderer : MonoBehaviour
{
    public void FindLineRenderer() { }
    public void InitalizeLists() { }
    public void FindChildrenAndWaypointAnchors() { }
    public void DrawQuadraticCurve() { }
}
