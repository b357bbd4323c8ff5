/*
 * Alpha fade-in and fade-out for one view or many, with an instant path when animated is false. An
 * animated fade builds one ObjectAnimator per view, lets callers add animators or prepare each
 * view, and plays them all together, for 250 ms by default. A static map from each running
 * AnimatorSet to its views lets StartAnimation cancel any earlier fade on the same views. The
 * latest fade therefore wins, and the cancelled fade's completion work never runs.
 */
using Android.Animation;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Widget;
using Android.Views;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brivilor.Droid.Core.Extensions
{
    public static class ViewExtensions
    {
        /// <summary>
        /// Shared by all fades. An entry is removed when its set ends normally or when a newer fade
        /// on an overlapping view replaces it.
        /// </summary>
        static Dictionary<AnimatorSet, IEnumerable<View>> _animations = new Dictionary<AnimatorSet, IEnumerable<View>>();

        public static void Fade(this View view, bool visible, Action completionHandler = null, bool animated = true, Action<View> beforeAnimation = null, Action<IList<Animator>, View> configureAnimation = null, long? duration = null)
        {
            if (visible)
            {
                view.FadeIn(completionHandler, animated, beforeAnimation, configureAnimation, duration);
            }
            else
            {
                view.FadeOut(completionHandler, animated, beforeAnimation, configureAnimation, duration);
            }
        }

        public static void FadeIn(this View view, Action completionHandler = null, bool animated = true, Action<View> beforeAnimation = null, Action<IList<Animator>, View> configureAnimation = null, long? duration = null)
        {
            if(view != null)
            {
                // A single view is wrapped in an array so both overloads share one code path; a
                // null view is ignored.
                new View[] { view }.FadeIn(completionHandler, animated, beforeAnimation, configureAnimation: configureAnimation, duration: duration);
            }
        }

        public static void FadeIn(this IEnumerable<View> views, Action completionHandler = null, bool animated = true, Action<View> beforeAnimation = null, Action<IList<Animator>, View> configureAnimation = null, long? duration = null)
        {
            if (!animated)
            {
                foreach(var v in views)
                {
                    v.Alpha = 1;
                    v.Visibility = ViewStates.Visible;
                    // In the instant path beforeAnimation runs after the change.
                    beforeAnimation?.Invoke(v);
                }
                completionHandler?.Invoke();
                return;
            }

            foreach (var view in views)
            {
                // Views become visible before animating so the alpha change can be seen.
                view.Visibility = ViewStates.Visible;
            }
    
            var animations = new List<Animator>();
            foreach (var v in views)
            {
                // With a single target value the animator starts from the view's current alpha. A
                // fade interrupted halfway resumes from there, and a view already at 1 shows no
                // visible fade.
                animations.Add(ObjectAnimator.OfFloat(v, "Alpha", new float[] { 1.0F }));

                // Called once per view with the shared list. Animators it appends play together
                // with the fades and take the same duration.
                configureAnimation?.Invoke(animations, v);

                beforeAnimation?.Invoke(v);
            }

            var animSet = new AnimatorSet();
            animSet.PlayTogether(animations);
            // The duration defaults to 250 ms and applies to every animator in the set.
            animSet.SetDuration(duration ?? 250);
            animSet.AnimationEnd += (s, e) =>
            {
                completionHandler?.Invoke();
            };

            StartAnimation(animSet, views);
        }

        public static void FadeOut(this View view, Action completionHandler = null, bool animated = true, Action<View> beforeAnimation = null, Action<IList<Animator>, View> configureAnimation = null, long? duration = null)
        {
            if (view != null)
            {
                // A null view is ignored, as in FadeIn.
                new View[] { view }.FadeOut(completionHandler, animated, beforeAnimation, configureAnimation: configureAnimation, duration: duration);
            }
        }

        public static void FadeOut(this IEnumerable<View> views, Action completionHandler = null, bool animated = true, Action<View> beforeAnimation = null, Action<IList<Animator>, View> configureAnimation = null, long? duration = null)
        {
            if (!animated)
            {
                foreach (var v in views)
                {
                    v.Alpha = 0;
                    v.Visibility = ViewStates.Gone;
                    beforeAnimation?.Invoke(v);
                }
                completionHandler?.Invoke();
                return;
            }

            var animations = new List<Animator>();
            foreach (var v in views)
            {
                // Views stay visible during the fade. They are set to Gone only at AnimationEnd,
                // after which they no longer take layout space.
                animations.Add(ObjectAnimator.OfFloat(v, "Alpha", new float[] { 0.0F }));

                configureAnimation?.Invoke(animations, v);

                beforeAnimation?.Invoke(v);
            }

            var animSet = new AnimatorSet();
            animSet.PlayTogether(animations);
            animSet.SetDuration(duration ?? 250);
            animSet.AnimationEnd += (s, e) =>
            {
                foreach (var v in views)
                {
                    v.Visibility = ViewStates.Gone;
                }
                completionHandler?.Invoke();
            };

            StartAnimation(animSet, views);
        }

        private static void StartAnimation(AnimatorSet animSet, IEnumerable<View> views)
        {
            // Any running set that shares at least one view with the new one has its listeners
            // removed and is then cancelled. Its completion handler and Gone step therefore never
            // run. For example, a FadeIn started during a FadeOut keeps the view from being hidden
            // at the end.
            foreach (var p in _animations.Where(p => p.Value.Any(x => views.Contains(x))).ToArray())
            {
                _animations.Remove(p.Key);
                p.Key.RemoveAllListeners();
                p.Key.Cancel();
            }

            // Removes the entry when this set ends normally; a superseded set was already removed
            // above.
            EventHandler animationEnd = (sender, e) => { _animations.Remove(animSet); };
            animSet.AnimationEnd += animationEnd;

            _animations[animSet] = views;
            animSet.Start();
        }
    }
}
