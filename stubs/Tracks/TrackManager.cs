// Stand-in for the track asset's TrackManager (waypoint lights and sound levels; nothing is lit or played here), written from the calls in src/WaypointeRendererBuilder.cs.
using UnityEngine;

public class TrackManager : MonoBehaviour
{
    public void FindWayPoints() { }
    public void LightRangeUpdate() { }
    public void WaypointSoundLevel() { }
}
