/*
 * Shows one partner's detail as a vertical stack of section fragments inside a scroll view, with a
 * horizontal toolbar whose buttons jump to each section. OnCreate builds the seven sections, loads
 * the view model and each section in the background, then on the main thread adds only the
 * sections that have data. CheckInitComplete is called both after that load and on window focus,
 * and only proceeds once both a viewport height and added sections exist. It then stretches each
 * section to at least the viewport height and jumps to the first section. From then on, scroll
 * events decide the current section and the toolbar highlights its button, with button i paired to
 * AllFragments[i].
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Fragment = AndroidX.Fragment.App.Fragment;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.Models.Brivilor.Enum;
using Brivilor.Common.Services;
using Brivilor.Common.Services.Cache;
using Brivilor.Common.ViewModels.Detail;
using Brivilor.Core;
using Brivilor.Core.Helpers;
using Brivilor.Droid.Activities;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.Helpers;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Droid.Core.UI.Extensions;

namespace Brivilor.Droid.Activities
{
    [Activity(
    Theme = "@style/Theme.App",
    ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize,
    WindowSoftInputMode = SoftInput.AdjustResize)]
    public class PlaceDetailActivity : FragmentActivityBase
    {
        /// <summary>
        /// Every section is added into this container by CreateFragments.
        /// </summary>
        public override int ResourceIdFragmentContainer => Resource.Id.detailContainer;

        /// <summary>
        /// Declared in the same order as AllFragments; UpdateToolbar and ShowHideButtons pair
        /// button i with fragment i, so both orders must change together.
        /// </summary>
        private FontButton _btnActivity;
        private FontButton _btnSchedules;
        private FontButton _btnOffers;
        private FontButton _btnMedias;
        private FontButton _btnNews;
        private FontButton _btnOpenHours;
        private FontButton _btnContact;

        private ScrollView _scrollView;
        /// <summary>
        /// Scroll view height captured on window focus; stays zero until then, and
        /// CheckInitComplete does nothing while it is zero.
        /// </summary>
        private int _minFragmentHeight;

        protected override int ResourceLayoutId => Resource.Layout.placedetail;
        protected override int ResourceIdLoaderView => Resource.Id.loaderView;

        /// <summary>
        /// Read by the background load in OnCreate, both for the reload decision and to hand to
        /// every section fragment.
        /// </summary>
        public Guid IdEntite { get; set; }
        /// <summary>
        /// Chooses the first section in ShowFirstFragment; null or any other type falls back to the
        /// activities section.
        /// </summary>
        public NotificationType? FromNotificationType { get; set; }
        public EntitieViewModel ViewModel { get; }
        /// <summary>
        /// All seven sections in toolbar order, including those never added because they have no
        /// data; only indexes into this list map to buttons.
        /// </summary>
        public IList<Fragment> AllFragments { get; private set; }
        private HorizontalScrollView _toolbarScrollView;
        /// <summary>
        /// Destination of an animated scroll; while set, OnScrollChanged ignores sections passed on
        /// the way so the toolbar does not flicker through them.
        /// </summary>
        private FragmentBase _targetFragment;

        public PlaceDetailActivity()
        {
            // Created in the constructor so the view model exists before OnCreate starts the
            // background load.
            this.ViewModel = BrivilorDroidApp.Current.CreateViewModel<EntitieViewModel>();
        }

        protected override void OnCreate(global::Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            FindViewById<FontButton>(Resource.Id.btnCloseDetail).Click += delegate
            {
                this.Finish();
            };

            // Toolbar
            this._btnActivity = FindViewById<FontButton>(Resource.Id.btnActivity);
            this._btnActivity.Click += delegate { ShowActivities(); };
            this._btnSchedules = FindViewById<FontButton>(Resource.Id.btnInformation);
            this._btnSchedules.Click += delegate { ShowSchedules(); };
            this._btnOffers = FindViewById<FontButton>(Resource.Id.btnOffers);
            this._btnOffers.Click += delegate { ShowOffers(); };
            this._btnMedias = FindViewById<FontButton>(Resource.Id.btnMedias);
            this._btnMedias.Click += delegate { ShowMedias(); };
            this._btnNews = FindViewById<FontButton>(Resource.Id.btnNews);
            this._btnNews.Click += delegate { ShowNews(); };
            this._btnOpenHours = FindViewById<FontButton>(Resource.Id.btnOpenHours);
            this._btnOpenHours.Click += delegate { ShowOpenHours(); };
            this._btnContact = FindViewById<FontButton>(Resource.Id.btnContact);
            this._btnContact.Click += delegate { ShowContact(); };

            this._scrollView = FindViewById<ScrollView>(Resource.Id.scrollView);
            this._scrollView.ScrollChange += this.OnScrollChanged;
            this._toolbarScrollView = FindViewById<HorizontalScrollView>(Resource.Id.toolbarScrollView);

            // The loader stays up until CheckInitComplete has laid out and revealed the sections.
            this.ShowLoader();

            // Every section is created up front, but CreateFragments later adds only those with
            // data.
            AllFragments = new Fragment[] {
                new PlaceDetailActivitiesFragment(),
                new PlaceDetailScheduleFragment(),
                new PlaceDetailOfferFragment(),
                new PlaceDetailMediaFragment(),
                new PlaceDetailNewsFragment(),
                new PlaceDetailOpenHourFragment(),
                new PlaceDetailContactFragment()
            }.ToList();

            TaskHelper.RunInBackground(async () =>
            {
                // The key is per user; with no user, User?.Id interpolates as empty and the key is
                // just the prefix.
                var lastDetailKey = $"LastLoadedDetail_{App.Current.User?.Id}";
                var lastLoadedDetail = App.Current.PreferencesManager.GetValue(lastDetailKey, string.Empty);
                bool forceReload = false;

                // Opening a different entity than last time forces a reload and clears the
                // "DETAIL_PAGE" cache; reopening the same one reuses cached data. For example,
                // opening A, then A again, gives forceReload false, and then opening B gives true.
                if (!string.Equals(lastLoadedDetail, this.IdEntite.ToString()))
                {
                    forceReload = true;
                    App.Current.PreferencesManager.SetValue(lastDetailKey, this.IdEntite.ToString());

                    await CacheServiceExtensions.InvalidateAsync("DETAIL_PAGE");
                }

                // Must finish before the sections initialize, because they read Partenaire from
                // this shared view model in Initialize and HasData.
                await ViewModel.Initialize(this.IdEntite, forceReload);

                // Sections initialize one after another in list order; entries that are not
                // IDetailFragment get no data.
                foreach (var fragment in AllFragments)
                {
                    var detailFragment = fragment as IDetailFragment;

                    if (detailFragment != null)
                    {
                        detailFragment.IdEntite = this.IdEntite;
                        detailFragment.EntitieViewModel = this.ViewModel;

                        await detailFragment.Initialize(forceReload);
                    }
                }

                // Fragment transactions and dialogs must run on the UI thread.
                this.InvokeOnMainThread(() =>
                {
                    // A null Partenaire is treated as a failed load: the user sees an error popup
                    // and the activity closes when it is dismissed.
                    if (this.ViewModel?.Partenaire != null)
                    {
                        this.CreateFragments(AllFragments);

                        CheckInitComplete();
                    }
                    else
                    {
                        App.Current.LogWarn($"Error loading detail {this.IdEntite}");

                        this.ShowErrorPopup("Erreur de chargement", dismissCallback: () =>
                        {
                            this.Finish();
                        });
                    }
                });
            });
        }

        /// <summary>
        /// Runs whenever focus is gained or lost, and each time re-reads the scroll view height as
        /// the minimum section height so one section can fill the viewport. Sections whose view
        /// does not exist yet are skipped here and sized later in CheckInitComplete.
        /// </summary>
        public override void OnWindowFocusChanged(bool hasFocus)
        {
            base.OnWindowFocusChanged(hasFocus);

            this._minFragmentHeight = this._scrollView.Height;

            if (!IsFinishing)
            {
                foreach (var fragment in Fragments)
                {
                    fragment.View?.SetMinimumHeight(this._minFragmentHeight);
                }

                CheckInitComplete();
            }
        }

        /// <summary>
        /// Both the load callback and the focus change call this, and only the later of the two
        /// gets past the first check. Once a current section has been set, further calls do
        /// nothing.
        /// </summary>
        private void CheckInitComplete()
        {
            if (this._minFragmentHeight == 0 || Fragments.Count == 0)
            {
                return;
            }

            if (CurrentFragment == null && Fragments.Count > 0)
            {
                TaskHelper.RunInBackground(async () =>
                {
                    // wait for all fragment creation
                    while (Fragments.Any(p => p.View == null))
                    {
                        await Task.Delay(100);
                    }

                    // Checked again because another call may have completed layout during the
                    // wait.
                    if (CurrentFragment == null)
                    {
                        this.InvokeOnMainThread(async () =>
                        {
                            // wait for all fragment layouts
                            while (Fragments.Any(p => p.View.Height < this._minFragmentHeight))
                            {
                                await Task.Delay(100);

                                foreach (var fragment in Fragments)
                                {
                                    if (fragment.View.Height != 0 && fragment.View.Height < this._minFragmentHeight)
                                    {
                                        fragment.View.SetRelativeLayoutParametersHeight(this._minFragmentHeight);
                                    }
                                }
                            }

                            // Buttons are faded without animation before the first jump, so the
                            // toolbar is already final when the loader hides.
                            ShowHideButtons(animated: false);

                            // create and show first fragment
                            ShowFirstFragment(animated: false);

                            // Sections start invisible and are revealed only after they are sized
                            // and positioned.
                            foreach (var fragment in Fragments)
                            {
                                fragment.View.SetMinimumHeight(this._minFragmentHeight);
                                fragment.View.Visibility = ViewStates.Visible;
                            }

                            this.HideLoader();
                        });
                    }
                });
            }
        }

        public void ShowFirstFragment(bool animated)
        {
            if (this.FromNotificationType == NotificationType.NewArticleByPartner
                || this.FromNotificationType == NotificationType.NewEventByPartner)
            {
                this.ShowNews(animated);
            }
            else if (this.FromNotificationType == NotificationType.NewClassByPartner)
            {
                this.ShowSchedules(animated);
            }
            else
            {
                this.ShowActivities(animated);
            }
        }

        /// <summary>
        /// Adds, in AllFragments order, every entry that is not an IDetailFragment or that has
        /// data. The Fragments list therefore mirrors AllFragments minus empty sections, in the
        /// same order that OnScrollChanged relies on. Because the transaction is kept off the back
        /// stack, Back does not remove the sections.
        /// </summary>
        private void CreateFragments(IEnumerable<Fragment> fragments)
        {
            var fragmentTransaction = this.SupportFragmentManager.BeginTransaction();

            foreach (var fragment in fragments)
            {
                var detailFragment = fragment as IDetailFragment;

                if (detailFragment == null || detailFragment.HasData)
                {
                    Fragments.Add(fragment);

                    fragmentTransaction.Add(this.ResourceIdFragmentContainer, fragment);
                }
            }

            fragmentTransaction
                .DisallowAddToBackStack()
                .Commit();
        }

        /// <summary>
        /// Marks button i selected exactly when CurrentFragment is AllFragments[i]. The index comes
        /// from AllFragments, not Fragments, so buttons stay aligned even when sections are
        /// skipped: if contact is current, index 6 selects _btnContact. The selected button is
        /// scrolled into the toolbar's view if it is not visible.
        /// </summary>
        public void UpdateToolbar()
        {
            FontButton[] allButton = {
                this._btnActivity,
                this._btnSchedules,
                this._btnOffers,
                this._btnMedias,
                this._btnNews,
                this._btnOpenHours,
                this._btnContact
            };

            for (var i = 0; i < allButton.Length; i++)
            {
                var button = allButton[i];
                var selected = CurrentFragment != null && i == AllFragments.IndexOf(CurrentFragment);

                button.Selected = selected;

                if (selected && !IsVisibleInScrollView(button, this._toolbarScrollView))
                {
                    this._toolbarScrollView.SmoothScrollTo(button.Left, 0);
                }
            }
        }

        /// <summary>
        /// GetLocalVisibleRect fills scrollBounds with the button's visible area and returns
        /// whether any part of it is visible.
        /// </summary>
        bool IsVisibleInScrollView(View view, HorizontalScrollView scrollView)
        {
            var scrollBounds = new Rect();
            scrollView.GetHitRect(scrollBounds);

            return view.GetLocalVisibleRect(scrollBounds);
        }

        /// <summary>
        /// Fades each button in or out to match its section's HasData; entries that are not
        /// IDetailFragment leave their button unchanged.
        /// </summary>
        public void ShowHideButtons(bool animated = true)
        {
            FontButton[] allButton = {
                this._btnActivity,
                this._btnSchedules,
                this._btnOffers,
                this._btnMedias,
                this._btnNews,
                this._btnOpenHours,
                this._btnContact
            };

            for (var i = 0; i < AllFragments.Count; i++)
            {
                var detailFragment = AllFragments[i] as IDetailFragment;

                if (detailFragment != null)
                {
                    allButton[i].Fade(visible: detailFragment.HasData, animated: animated);
                }
            }
        }

        /// <summary>
        /// The button is selected at once for feedback; the next UpdateToolbar call recomputes
        /// every button from CurrentFragment.
        /// </summary>
        public void ShowActivities(bool animated = true)
        {
            this._btnActivity.Selected = true;
            ScrollToFragment<PlaceDetailActivitiesFragment>(animated);
        }

        public void ShowSchedules(bool animated = true)
        {
            this._btnSchedules.Selected = true;
            ScrollToFragment<PlaceDetailScheduleFragment>(animated);
        }

        public void ShowOffers(bool animated = true)
        {
            this._btnOffers.Selected = true;
            ScrollToFragment<PlaceDetailOfferFragment>(animated);
        }

        public void ShowMedias(bool animated = true)
        {
            this._btnMedias.Selected = true;
            ScrollToFragment<PlaceDetailMediaFragment>(animated);
        }

        public void ShowNews(bool animated = true)
        {
            this._btnNews.Selected = true;
            ScrollToFragment<PlaceDetailNewsFragment>(animated);
        }

        public void ShowOpenHours(bool animated = true)
        {
            this._btnOpenHours.Selected = true;
            ScrollToFragment<PlaceDetailOpenHourFragment>(animated);
        }

        public void ShowContact(bool animated = true)
        {
            this._btnContact.Selected = true;
            ScrollToFragment<PlaceDetailContactFragment>(animated);
        }

        /// <summary>
        /// Looks only among the added sections, so a section with no data gives null and nothing
        /// scrolls. The keyboard is closed first, since the contact section may hold focus.
        /// </summary>
        private void ScrollToFragment<T>(bool animated = true) where T : FragmentBase
        {
            var fragment = Fragments.OfType<T>().FirstOrDefault();

            this.CloseKeyboard();

            ScrollToFragment(fragment, animated);
        }

        /// <summary>
        /// An animated scroll records the target, unless it is already current, and leaves
        /// CurrentFragment to OnScrollChanged once the target reaches the top. A direct jump sets
        /// CurrentFragment and the toolbar immediately instead.
        /// </summary>
        private void ScrollToFragment(FragmentBase fragment, bool animated = true)
        {
            if (fragment == null)
            {
                return;
            }

            if (animated)
            {
                _targetFragment = fragment != CurrentFragment ? fragment : null;
                this._scrollView.SmoothScrollTo(0, fragment.View.Top);
            }
            else
            {
                this._scrollView.ScrollTo(0, fragment.View.Top);
            }

            if (!animated)
            {
                CurrentFragment = fragment;
                UpdateToolbar();
            }
        }

        // Viewport change detector and show toolbar
        private void OnScrollChanged(object sender, View.ScrollChangeEventArgs e)
        {
            foreach (var fragment in Fragments.Reverse())
            {
                if (fragment.View.Top <= e.ScrollY)
                {
                    if (CurrentFragment == fragment
                        || (_targetFragment != null && _targetFragment != fragment))
                    {
                        break;
                    }

                    _targetFragment = null;
                    CurrentFragment = fragment;
                    UpdateToolbar();
                    break;
                }
            }
        }
    }
}
