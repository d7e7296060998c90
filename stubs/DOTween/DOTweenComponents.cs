// Stand-in for the DOTween tweening library's scene components DOTweenAnimation and DOTweenPath,
// written from the calls in src/. No scene configures them here, so they hold no tween of their
// own unless one is given to `tween`; their methods never throw.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public Tween tween;

        public void DOPlay() { if (tween != null) tween.Play(); }
        public void DOPause() { if (tween != null) tween.Pause(); }

        public void DOTogglePause()
        {
            if (tween == null || !tween.active) return;
            tween.playing = !tween.playing;
        }

        public void DORestart(bool fromHere = false)
        {
            if (tween != null) tween.Restart();
        }
    }

    // Waypoints and duration of a path drawn in a scene; src reads them to build its own DOPath.
    public class DOTweenPath : MonoBehaviour
    {
        public List<Vector3> wps = new List<Vector3>();
        public float duration = 1f;
    }
}
