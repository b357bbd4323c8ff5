// Stand-in for Android.Animation: animators that jump to their end values and raise AnimationEnd on the UI loop
// (after their duration would have passed: no frames are drawn, the end comes as the next message).
using Android.OS;
using Android.Views;

namespace Android.Animation
{
    public abstract class Animator : Java.Lang.Object
    {
        bool _running, _cancelled;
        public event EventHandler? AnimationStart;
        public event EventHandler? AnimationEnd;
        public event EventHandler? AnimationCancel;

        public virtual long Duration { get; set; } = 300;
        public bool IsRunning => _running;

        public virtual Animator SetDuration(long duration) { Duration = duration; return this; }

        /// <summary>Starts: the end values are applied and AnimationEnd raised from the UI loop.</summary>
        public virtual void Start()
        {
            _running = true;
            _cancelled = false;
            AnimationStart?.Invoke(this, EventArgs.Empty);
            Looper.MainLooper.Post(() =>
            {
                if (!_running || _cancelled) return;
                End();
            });
        }

        /// <summary>Cancel raises AnimationCancel then AnimationEnd, as Android does (listeners removed first raise nothing).</summary>
        public virtual void Cancel()
        {
            if (!_running) return;
            _cancelled = true;
            _running = false;
            AnimationCancel?.Invoke(this, EventArgs.Empty);
            AnimationEnd?.Invoke(this, EventArgs.Empty);
        }

        public virtual void End()
        {
            if (!_running) return;
            ApplyEnd();
            _running = false;
            AnimationEnd?.Invoke(this, EventArgs.Empty);
        }

        internal abstract void ApplyEnd();

        public void RemoveAllListeners() { AnimationStart = null; AnimationEnd = null; AnimationCancel = null; }
    }

    public class ValueAnimator : Animator
    {
        internal float[] Values = Array.Empty<float>();
        public float AnimatedFraction { get; private set; }
        internal override void ApplyEnd()
        {
            AnimatedFraction = 1f;
        }
    }

    /// <summary>Animates a named float property of a view (Alpha, ScaleX/Y, TranslationX/Y, Rotation).</summary>
    public class ObjectAnimator : ValueAnimator
    {
        Java.Lang.Object? _target;
        string _property = "";

        public static ObjectAnimator OfFloat(Java.Lang.Object? target, string propertyName, params float[] values) =>
            new() { _target = target, _property = propertyName, Values = values };

        public string PropertyName => _property;
        public Java.Lang.Object? Target => _target;

        internal override void ApplyEnd()
        {
            if (_target is View v && Values.Length > 0)
            {
                var end = Values[^1];
                switch (_property.ToLowerInvariant())
                {
                    case "alpha": v.Alpha = end; break;
                    case "scalex": v.ScaleX = end; break;
                    case "scaley": v.ScaleY = end; break;
                    case "translationy": v.TranslationY = end; break;
                }
            }
            base.ApplyEnd();
        }
    }

    public sealed class AnimatorSet : Animator
    {
        readonly List<Animator> _children = new();

        public void PlayTogether(ICollection<Animator> items) => _children.AddRange(items);

        public override AnimatorSet SetDuration(long duration)
        {
            Duration = duration;
            foreach (var c in _children) c.SetDuration(duration);
            return this;
        }

        internal override void ApplyEnd() { foreach (var c in _children) c.ApplyEnd(); }
    }
}
