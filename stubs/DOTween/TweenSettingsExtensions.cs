// Stand-in for the DOTween tweening library's chained settings (SetEase, SetLoops, OnComplete...),
// written from the calls in src/. Each returns the tween; settings made before the tween first
// runs (the next frame) apply in full.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (!t.started) t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (!t.started) t.loopType = loopType;
            return t.SetLoops(loops);
        }

        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (!t.started) t.delay = delay; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independentUpdate = isIndependentUpdate; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { if (!t.started) t.isRelative = isRelative; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
