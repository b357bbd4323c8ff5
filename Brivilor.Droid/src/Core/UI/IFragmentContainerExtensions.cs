/*
 * Shows fragments inside a container's frame in two ways. ShowFragment keeps fragments added and
 * switches between them by fading views in and out. TransitionToFragment swaps the shown fragment
 * through back-stack transactions. The overloads differ only in where the activity and fragment
 * manager come from. The container's Fragments list supplies reusable instances, and
 * CurrentFragment decides what gets hidden and when a call does nothing.
 */
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using Android.Views.InputMethods;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Extensions;
using System;
using System.Linq;

namespace Brivilor.Droid.Core.UI
{
    public static class IFragmentContainerExtensions
	{
		public static T ShowFragment<T>(this FragmentActivityBase container, bool animated = true, Action<T> configureHandler = null, Action<T> completionHandler = null, int? transition = null, bool reUseFragment = true) where T : Fragment, new()
		{
			// Before the activity's view is visible, the request is queued in OnChangeActions and
			// null is returned. The caller gets no fragment until the queued call runs.
			if (container.IsViewVisible == false)
			{
				container.OnChangeActions.Add(() =>
				{
					container.ShowFragment<T>(animated, configureHandler, completionHandler, transition, reUseFragment);
				});

				return null;
			}

			T fragment = container.ShowFragment(container, container.SupportFragmentManager, animated, configureHandler, completionHandler, transition: transition, reUseFragment: reUseFragment);

			return fragment;
		}

		public static T ShowFragment<T>(this IFragmentContainer container, bool animated = true, Action<T> configureHandler = null, Action<T> completionHandler = null, int? transition = null, bool reUseFragment = true) where T : Fragment, new()
		{
			// A fragment container uses its host activity's fragment manager. A container that is
			// neither a fragment nor a fragment activity gets null.
			switch (container)
			{
				case Fragment fragmentContainer:
					return container.ShowFragment(fragmentContainer.Activity, fragmentContainer.Activity.SupportFragmentManager, animated, configureHandler, completionHandler, transition: transition, reUseFragment: reUseFragment);
				case FragmentActivity activityContainer:
					return container.ShowFragment(activityContainer, activityContainer.SupportFragmentManager, animated, configureHandler, completionHandler, transition: transition, reUseFragment: reUseFragment);
			}

			return null;
		}

		public static T ShowFragment<C, T>(this C container, bool animated = true, Action<T> configureHandler = null, Action<T> completionHandler = null, int? transition = null, bool reUseFragment = true) where T : Fragment, new() where C : Fragment, IFragmentContainer
		{
			T fragment = container.ShowFragment<T>(container.Activity, container.Activity.SupportFragmentManager, animated, configureHandler, completionHandler, transition: transition, reUseFragment: reUseFragment);

			return fragment;
		}

		public static T ShowFragment<T>(this IFragmentContainer container, FragmentActivity parentActivity, FragmentManager fragmentManager, bool animated = true, Action<T> configureHandler = null, Action<T> completionHandler = null, int? transition = null, bool reUseFragment = true) where T : Fragment, new()
		{
			// With reuse on, the first fragment of type T in Fragments is shown again. With it
			// off, a new instance is created each time and never registered, so it cannot be found
			// later.
			T fragment = (reUseFragment) ? container.Fragments?.OfType<T>()?.FirstOrDefault() : default;
			bool isNew = false;

			if (fragment == null)
			{
				fragment = new T();
				isNew = true;

				if (reUseFragment)
					container.Fragments?.Add(fragment);

				//実体生成ハンドラを実行する
				configureHandler?.Invoke(fragment);
			}

			// isNew tells the next step whether to add the fragment to the manager or only fade in
			// its view, so a reused fragment must already have a view.
			container.ShowFragment(parentActivity, fragment, fragmentManager, animated, () =>
			{
				completionHandler?.Invoke(fragment);
			}, transition: transition, isNew);

			return fragment;
		}


		public static void ShowFragment(this IFragmentContainer container, FragmentActivity parentActivity, Fragment fragment, FragmentManager fragmentManager, bool animated = true, Action completionHandler = null, int? transition = null, bool isNew = true)
		{
			// Showing the current fragment again does nothing, and its completion handler is not
			// called.
			if (fragment == container.CurrentFragment)
				return;

			if (fragment is FragmentBase fragmentBase && container is FragmentActivityBase fragmentActivityBase)
				fragmentBase.SetActivity(fragmentActivityBase);

			parentActivity.InvokeOnMainThread(() =>
			{
				// HideFragment gets no completion callback here, so the steps below do not wait
				// for the outgoing fade.
				container.HideFragment(parentActivity);

				Action a = () =>
				{
					container.CurrentFragment = fragment;
					container.OnFragmentChanged();

					completionHandler?.Invoke();
				};

				if (isNew)
				{
					FragmentTransaction transaction = fragmentManager.BeginTransaction();
					transaction.SetTransition(animated ? (transition ?? FragmentTransaction.TransitFragmentFade) : FragmentTransaction.TransitNone);

					// Fragments added here are never removed or put on the back stack; later calls
					// hide them by fading. Commit only schedules the transaction, so
					// CurrentFragment and the completion handler are updated before the fragment's
					// view exists.
					transaction.Add(container.ResourceIdFragmentContainer, fragment).DisallowAddToBackStack().Commit();

					a.Invoke();
				}
				else
				{
					fragment.View.FadeIn(a, animated);
					if (fragment is IViewContainer fvc)
						fvc.OnViewDidAppeared();
				}
			});
		}

		public static T TransitionToFragment<T>(this IFragmentContainer container, FragmentActivity parentActivity, FragmentManager fragmentManager, bool animated = true, Action<T> configureHandler = null, Action<T> completionHandler = null, int? transition = null, bool reUseFragment = true) where T : Fragment, new()
		{
			T fragment = (reUseFragment) ? container.Fragments?.OfType<T>()?.FirstOrDefault() : default;

			if (fragment == null)
			{
				fragment = new T();

				if (reUseFragment)
					container.Fragments?.Add(fragment);

				//実体生成ハンドラを実行する
				configureHandler?.Invoke(fragment);
			}

			if (fragment == container.CurrentFragment)
				return fragment;

			if (fragment is FragmentBase fragmentBase && container is FragmentActivityBase fragmentActivityBase)
				fragmentBase.SetActivity(fragmentActivityBase);

			// The first transition adds the fragment, and later ones replace the shown one; each
			// is pushed on the back stack. CurrentFragment changes right away.
			bool add = container.CurrentFragment == null;

			parentActivity.InvokeOnMainThread(() =>
			{
				FragmentTransaction transaction = fragmentManager.BeginTransaction();
				transaction.SetTransition(animated ? (transition ?? FragmentTransaction.TransitFragmentFade) : FragmentTransaction.TransitNone);

				if (add)
					transaction = transaction.Add(container.ResourceIdFragmentContainer, fragment);
				else
					transaction = transaction.Replace(container.ResourceIdFragmentContainer, fragment);

				transaction.AddToBackStack(null).Commit();

				container.CurrentFragment = fragment;
				container.OnFragmentChanged();

				completionHandler?.Invoke(fragment);
			});

			return fragment;
		}

		public static void HideFragment(this IFragmentContainer container, FragmentActivity parentActivity, Action onComplete = null)
		{
			//キーボードを閉じる
			if (parentActivity.CurrentFocus != null)
				((InputMethodManager)parentActivity.GetSystemService(Android.Content.Context.InputMethodService)).HideSoftInputFromWindow(parentActivity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);

			// Without a current view the callback runs at once, so callers get onComplete in both
			// cases.
			if (container.CurrentFragment?.View != null)
			{
				container.CurrentFragment.View.FadeOut(onComplete);
				if (container.CurrentFragment is IViewContainer fvc)
					fvc.OnViewDidDisappeared();
			}
			else
				onComplete?.Invoke();
		}
	}
}
