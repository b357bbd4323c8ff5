/*
 * Hosts two tabs, favorites and memberships, in one container and shows each tab's item count on
 * its button. On creation it shows the memberships fragment with its view hidden and passes a
 * completion action that then shows favorites, so both children are created and can report counts.
 * Each child is configured in the ShowFragment setup callback: header off, plus an
 * OnViewCreatedCallback that subscribes to its item collection so every change re-renders both
 * button labels. OnFragmentChanged recolors the buttons to mark the current tab.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using Brivilor.Droid.Adapters;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.UI;
using Brivilor.Droid.Core.UI.Controls;
using System;
using System.Collections.Generic;

namespace Brivilor.Droid.Activities
{
    public class ClubsFragment : FragmentBase, IFragmentContainer
    {
        FontButton _btnShowFavorites;
        FontButton _btnShowAdhesions;

        protected override int ResourceLayoutId => Resource.Layout.FragmentClubs;
        public int ResourceIdFragmentContainer => Resource.Id.clubsContainer;
        public FavoritesFragment FavoritesFragment { get; set; }
        public AdhesionsFragment AdhesionsFragment { get; set; }
        public Fragment CurrentFragment { get; set; }
        public IList<Fragment> Fragments { get; } = new List<Fragment>();

        protected override void RetrieveViews(View rootView)
        {
            _btnShowFavorites = rootView.FindViewById<FontButton>(Resource.Id.bntShowFavorites);
            _btnShowFavorites.Click += (s, e) => ShowFavorites(true);
            _btnShowAdhesions = rootView.FindViewById<FontButton>(Resource.Id.bntShowAdhesions);
            _btnShowAdhesions.Click += (s, e) => ShowAdhesions(true);

            // hideView is true only here, so the memberships view fades out as soon as it exists,
            // yet it still loads and feeds its count to the tab button.
            ShowAdhesions(false, f =>
                ShowFavorites(false), true);
        }

        public override void OnViewDidAppeared()
        {
            base.OnViewDidAppeared();

            // The shown tab appears with this screen, so a reload it deferred while hidden runs now.
            (CurrentFragment as IViewContainer)?.OnViewDidAppeared();
        }

        public void ShowFavorites(bool animated, Action<FavoritesFragment> onComplete = null)
        {
            this.ShowFragment(animated, (vc) =>
            {
                FavoritesFragment = vc;
                FavoritesFragment.ShowHeader = false;
                FavoritesFragment.OnViewCreatedCallback = () =>
                {
                    FavoritesFragment.ViewModel.List.Items.CollectionChanged += (s, e) =>
                    {
                        OnCountChanged();
                    };
                    // Called once right away so the label is correct before any collection change.
                    OnCountChanged();
                };
            }, onComplete);
        }

        public void ShowAdhesions(bool animated, Action<AdhesionsFragment> onComplete = null, bool hideView = false)
        {
            this.ShowFragment(animated, (vc) =>
            {
                AdhesionsFragment = vc;
                AdhesionsFragment.ShowHeader = false;
                AdhesionsFragment.OnViewCreatedCallback = () =>
                {
                    // hideView is captured from the call; taps on the memberships button use the
                    // default false and keep the view shown.
                    if (hideView)
                        AdhesionsFragment.View.FadeOut(null, false);

                    AdhesionsFragment.ViewModel.Items.CollectionChanged += (s, e) =>
                    {
                        OnCountChanged();
                    };
                    OnCountChanged();
                };
            }, onComplete);
        }

        void OnCountChanged()
        {
            // Collection events can arrive off the main thread, so label updates are posted to it.
            // Example: 2 favorites and no memberships fragment yet gives "Mes favoris (2)" and
            // "Mes adhésions (0)".
            this.InvokeOnMainThread(() =>
            {
                _btnShowFavorites.Text = $"Mes favoris ({this.FavoritesFragment?.ViewModel?.List?.ItemsCount ?? 0})";
                _btnShowAdhesions.Text = $"Mes adhésions ({this.AdhesionsFragment?.ViewModel?.Items.Count ?? 0})";
            });
        }

        void UpdateButtons()
        {
            // The current tab's button gets pink text and the other gray; CurrentFragment is
            // compared by reference with each child.
            _btnShowFavorites.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(Context,
               CurrentFragment == FavoritesFragment ? Resource.Color.pink : Resource.Color.gray_c9cbcd)));
            _btnShowAdhesions.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(Context,
               CurrentFragment == AdhesionsFragment ? Resource.Color.pink : Resource.Color.gray_c9cbcd)));
        }

        public void OnFragmentChanged()
        {
            UpdateButtons();
        }
    }
}
