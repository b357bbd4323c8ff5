using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.ApplicationModel;
using Brivilor.Common.Models;
using Brivilor.Common.Models.Brivilor.Enum;
using Brivilor.Common.Services;
using Brivilor.Common.Services.Medias;
using Brivilor.Common.ViewModels;
using Brivilor.Core;
using Brivilor.Core.Helpers;
using Brivilor.Core.Models.Authentication;
using Brivilor.Droid.Activities.Authentication;
using Brivilor.Droid.Activities.UserDefaultPreferences;
using Brivilor.Droid.Adapters;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.Helpers;
using Brivilor.Droid.Core.IconFonts;
using Brivilor.Droid.Core.Services;
using Brivilor.Droid.Core.UI;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Droid.Extensions;
using Brivilor.Droid.Notifications;
using System;
using System.Threading.Tasks;
using AndroidApp = Android.App.Application;

namespace Brivilor.Droid.Activities
{
	[Activity(MainLauncher = true,
		Label = "@string/app_name", Icon = "@drawable/ic_launcher", RoundIcon = "@drawable/ic_launcher_round",
		Theme = "@style/Theme.Launcher", LaunchMode = LaunchMode.SingleTask, WindowSoftInputMode = Android.Views.SoftInput.AdjustResize | Android.Views.SoftInput.StateHidden,
		ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]

	[IntentFilter(new[] { "ACTION_XE_APP_ACTION" }, Categories = new[] { Android.Content.Intent.CategoryDefault })]

	[IntentFilter(new[] { Android.Content.Intent.ActionView }, Categories = new[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable }, DataScheme = "http", DataHost = "app-links.example", AutoVerify = true, DataPathPrefix = "/*")]
	[IntentFilter(new[] { Android.Content.Intent.ActionView }, Categories = new[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable }, DataScheme = "https", DataHost = "app-links.example", AutoVerify = true, DataPathPrefix = "/*")]
	public class MainActivity : Brivilor.Droid.Core.Activities.MainActivityBase<SplashActivity, LoginActivityBrivilor>
	{
		#region Variables

		private bool _showNotifications;
		private bool _showMainScreenOnResume;

		private Android.Views.View _tabBar;

		FontButton _btnShowSearch;
		FontButton _btnShowFavorites;
		FontButton _btnShowNotifications;
		FontButton _btnShowSettings;
		NotificationsCountViewModel _notificationCountViewModel;

		#endregion Variables

		#region Properties

		public BrivilorViewModel ViewModel { get; private set; }

		private UserDefaultPreferences_Activity _userPreferenceActivity;

		#endregion

		#region Base Methods
		protected override int ResourceLayoutId => Resource.Layout.activity_main;

		protected override int ResourceIdLoaderView => Resource.Id.loaderView;

		public override int ResourceIdFragmentContainer => Resource.Id.mainContent;

		protected override int ResourceIdAlertPanel => Android.Resource.Id.Content;

		protected override void OnCreate(Bundle savedInstanceState)
		{
#if STAGE
			SetTheme(Resource.Style.Theme_Splash_Stage);
#else
			SetTheme(Resource.Style.Theme_Splash);
#endif

			Intent intent = Intent;

			base.OnCreate(savedInstanceState);

			Platform.Init(this, savedInstanceState);

			BrivilorDroidApp.Current.UserPreferenceCompleted += OnUserPreferenceCompleted;

			TaskHelper.RunSync(async () =>
			{
				await CheckIsOpenFromNotification(intent);
			});

			CheckDeepLink(intent);
		}

		protected override void OnResume()
		{
			base.OnResume();

			Platform.OnResume(this);

			if (_showMainScreenOnResume)
			{
				_showMainScreenOnResume = false;

				if (App.Current.IsAuthenticated)
				{
					ShowMainScreen(CurrentFragment != null);
				}
				else
				{
					ShowLoginScreen(true);
				}
			}
		}

		protected override void OnNewIntent(Intent intent)
		{
			base.OnNewIntent(intent);
			Platform.OnNewIntent(intent);

			TaskHelper.RunSync(async () =>
			{
				await CheckIsOpenFromNotification(intent);
			});

			CheckDeepLink(intent);
		}

		protected override void InitializeUI()
		{
			SetContentView(Resource.Layout.activity_main);

			AttachKeyboardListener();

			_tabBar = FindViewById(Resource.Id.tabbar);

			_btnShowSearch = FindViewById<FontButton>(Resource.Id.showSearch);
			_btnShowSearch.Click += (s, e) => ShowSearchActivity(true);
			_btnShowSearch.IconSize = _btnShowSearch.TextSize + 14;

			_btnShowFavorites = FindViewById<FontButton>(Resource.Id.showFavorites);
			_btnShowFavorites.Click += (s, e) => ShowClubsActivity(true);
			_btnShowFavorites.IconSize = _btnShowFavorites.TextSize + 14;

			_btnShowNotifications = FindViewById<FontButton>(Resource.Id.showNotifications);
			_btnShowNotifications.Click += (s, e) => ShowNotificationsActivity(true);
			_btnShowNotifications.IconSize = _btnShowNotifications.TextSize + 14;

			_btnShowSettings = FindViewById<FontButton>(Resource.Id.showSettings);
			_btnShowSettings.Click += (s, e) => ShowSettingsActivity(true);
			_btnShowSettings.IconSize = _btnShowSettings.TextSize + 14;

			ViewModel = App.Current.CreateViewModel<BrivilorViewModel>();

			_notificationCountViewModel = App.Current.CreateViewModel<NotificationsCountViewModel>();
			_notificationCountViewModel.UnreadNotificationsCountChanged += (s, e) =>
			{
				this.InvokeOnMainThread(() =>
				{
					UpdateNotificationsBadge(_notificationCountViewModel.UnreadNotificationsCount, true);
				});
			};

			UpdateNotificationsBadge(_notificationCountViewModel.UnreadNotificationsCount, false);

			if (App.Current.User == null)
			{
				ShowLoginScreen(false);
			}
			else
			{
				OnUserLoggedIn(null, App.Current.User);
			}
		}

		private void UpdateToolbar()
		{
			Type fragmentType = CurrentFragment?.GetType();
			_btnShowSearch.Selected = fragmentType == typeof(SearchResultsFragment);
			_btnShowFavorites.Selected = fragmentType == typeof(FavoritesFragment) || fragmentType == typeof(AdhesionsFragment) || fragmentType == typeof(ClubsFragment);
			_btnShowNotifications.Selected = fragmentType == typeof(NotificationsFragment);
			_btnShowSettings.Selected = fragmentType == typeof(SettingsNavigationFragment);
		}

		public void UpdateNotificationsBadge(int newNotifsCount, bool updateAppBadge)
		{
			bool hasNotifications = newNotifsCount > 0;

			FontTextView lblNotifCount = FindViewById<FontTextView>(Resource.Id.lblNotifCount);
			lblNotifCount.Text = newNotifsCount.ToString("N0");
			lblNotifCount.Visibility = hasNotifications ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;

			_btnShowNotifications.DisplayIcon(hasNotifications ? "far-envelope-open" : "far-envelope", System.Environment.NewLine + "Notifications");

			if (updateAppBadge)
			{
				NotificationHelper.UpdateAppBadge(this, newNotifsCount);
			}
		}

		private bool EnsureEmailConfirmed()
		{
			return App.Current.User?.EmailConfirmed ?? false;
		}

		private bool EnsurePublicAccount()
		{
			IUser user = App.Current.User;
			if (user == null)
			{
				return true;
			}
			return !user.IsProAccount();
		}

		private bool EnsureFirstLaunchScreenShown()
		{
			PreferencesService preferencesService = App.Current.ServiceProvider.GetRequiredService<PreferencesService>();
			return preferencesService.IsFirstLaunchScreenShown();
		}

		private void ShowMainScreen(bool animated)
		{
			if (!EnsureEmailConfirmed())
			{
				ShowEmailValidationRequiredActivity(animated);
				return;
			}

			if (!EnsurePublicAccount())
			{
				ShowProAccessDeniedActivity(animated);
				return;
			}

			if (!EnsureFirstLaunchScreenShown())
			{
				ShowFirstLaunchActivity(animated);
				return;
			}

			if (!Microsoft.Maui.Storage.Preferences.Get("UserPreferencesCompleted", false))
			{
				ShowPreferenceActivity(animated);
				return;
			}

			if (_showNotifications)
			{
				_showNotifications = false;

				ShowNotificationsActivity(animated);
			}
			else
			{
				ShowSearchActivity(animated);
			}
		}

		public void ShowSearchActivity(bool animated)
		{
			this.ShowFragment<SearchResultsFragment>(animated);
		}

		public void ShowClubsActivity(bool animated)
		{
			this.ShowFragment<ClubsFragment>(animated);
		}

		public void ShowNotificationsActivity(bool animated)
		{
			this.ShowFragment<NotificationsFragment>(animated);
		}

		public void ShowSettingsActivity(bool animated)
		{
			this.ShowFragment<SettingsNavigationFragment>(animated);
		}

		private void ShowEmailValidationRequiredActivity(bool animated)
		{
			Intent intent = new Intent(this, typeof(EmailValidationRequiredActivity));
			StartActivity(intent);
		}

		private void ShowProAccessDeniedActivity(bool animated)
		{
			Intent intent = new Intent(this, typeof(ProAccessDeniedActivity));
			StartActivity(intent);
		}

		private void ShowFirstLaunchActivity(bool animated)
		{
			Intent intent = new Intent(this, typeof(FirstLaunchActivity));
			NavigationBridge.FinishedNavigating = (activity) =>
			{
				_showMainScreenOnResume = true; // Only mark after the activity has opened
			};
			StartActivity(intent);

			PreferencesService preferencesService = App.Current.ServiceProvider.GetRequiredService<PreferencesService>();
			preferencesService.SetIsFirstLaunchScreenShown();
		}

		public void ShowPreferenceActivity(bool animated, Action callback = null)
		{
			Intent intent = new Intent(this, typeof(UserDefaultPreferences_Activity));
			NavigationBridge.FinishedNavigating = (activity) =>
			{
				_userPreferenceActivity = activity as UserDefaultPreferences_Activity;
				callback?.Invoke();
			};
			StartActivity(intent);
		}

		public override void OnFragmentChanged()
		{
			UpdateToolbar();
		}

		#endregion Base Methods

		#region Events

		protected override void OnUserLoggedIn(object sender, IUser user)
		{
			CloseLoginScreen();

			TaskHelper.RunInBackground(async () =>
			{
				await _notificationCountViewModel.LoadCount();
			});
			ShowMainScreen(CurrentFragment != null);
		}

		protected override void OnUserLoggedOut(object sender, IUser user)
		{
			string token = BrivilorDroidApp.Current.DeviceToken as string;
			if (token != null)
			{
				NotificationHelper.UnregisterNotificationToken(token, null);
			}

			NotificationHelper.UpdateAppBadge(this, 0);

			base.OnUserLoggedOut(sender, user);
		}

		protected void OnUserPreferenceCompleted(object sender, EventArgs e)
		{
			_userPreferenceActivity?.Finish();
			_userPreferenceActivity = null;
			ShowMainScreen(CurrentFragment != null);
		}

		public override void OnBackPressed()
		{
			if (CurrentFragment is FragmentBase fragment)
			{
				fragment.OnBackPressed();
			}
		}

		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
		{
			Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

			if (requestCode == 321)
			{
				LocationService locationService = BrivilorDroidApp.Current.ServiceProvider.GetRequiredService<ILocationService>() as LocationService;
				locationService.OnRequestPermissionsResult(requestCode, permissions, grantResults);
			}
		}

		#endregion

		#region Import Native

		protected override void OnShowKeyboard(int keyboardHeight)
		{
			base.OnShowKeyboard(keyboardHeight);
			_tabBar?.FadeOut();
		}

		protected override void OnHideKeyboard()
		{
			base.OnHideKeyboard();
			_tabBar?.FadeIn();
		}

		#endregion Import Native

		#region Notifications

		private async Task CheckIsOpenFromNotification(Intent intent)
		{
			string notifId = null;
			Bundle intentData = intent?.Extras;
			if (intentData != null && intentData.ContainsKey("notifId"))
			{
				notifId = intentData.GetString("notifId");
			}

			if (!string.IsNullOrEmpty(notifId))
			{
				NotificationHelper.ClearNotification(this, notifId);

				await Brivilor.Common.Services.Cache.CacheServiceExtensions.InvalidateAsync("GET_NOTIFICATIONS");
				await Brivilor.Common.Services.Cache.CacheServiceExtensions.InvalidateAsync("DETAIL_PAGE");

				if (CurrentFragment is NotificationsFragment notifications)
				{
					notifications.Refresh();
				}
				else if (CurrentFragment != null)
				{
					ShowNotificationsActivity(true);
				}
				else
				{
					_showNotifications = true;
				}
			}
		}

		#endregion

		#region Deep Links

		private void CheckDeepLink(Intent intent)
		{
			string dataString = intent?.DataString;
			if (!string.IsNullOrEmpty(dataString))
			{
				HandleDeepLink(new Uri(dataString));
			}
		}

		private bool HandleDeepLink(Uri url)
		{
			BrivilorDroidApp.Current.LogDebug("Handle Link: " + url.AbsolutePath);

			bool handled = false;
			if (url != null)
			{
				if (url.AbsolutePath.Equals("/confirmemail", StringComparison.InvariantCultureIgnoreCase) && !string.IsNullOrEmpty(url.Query))
				{
					var queryParams = UrlHelper.ParseQuery(url);
					if (queryParams.ContainsKey("USERID") && queryParams.ContainsKey("CODE"))
					{
						Android.App.Activity currentActivity = BrivilorDroidApp.Current.Activity ?? this;
						Intent intent = new Intent(currentActivity, typeof(EmailValidationPendingActivity));
						NavigationBridge.FinishedNavigating = (activity) =>
						{
							EmailValidationPendingActivity pendingActivity = activity as EmailValidationPendingActivity;
							pendingActivity.ViewModel.UserId = queryParams["USERID"];
							pendingActivity.ViewModel.Code = System.Net.WebUtility.UrlEncode(queryParams["CODE"]);
							CloseLoginScreen();
							_showMainScreenOnResume = CurrentFragment == null;
						};
						currentActivity.StartActivity(intent);
						handled = true;
					}
				}
				else if (url.AbsolutePath.Equals("/lostpassword", StringComparison.InvariantCultureIgnoreCase))
				{
					var queryParams = UrlHelper.ParseQuery(url);
					if (queryParams.ContainsKey("USERID") && queryParams.ContainsKey("CODE"))
					{
						Android.App.Activity currentActivity = BrivilorDroidApp.Current.Activity ?? this;
						Intent intent = new Intent(currentActivity, typeof(PasswordResetActivity));
						NavigationBridge.FinishedNavigating = (activity) =>
						{
							PasswordResetActivity resetActivity = activity as PasswordResetActivity;
							resetActivity.ViewModel.UserId = queryParams["USERID"];
							resetActivity.ViewModel.Code = System.Net.WebUtility.UrlEncode(queryParams["CODE"]);
							CloseLoginScreen();
							_showMainScreenOnResume = CurrentFragment == null;
						};
						currentActivity.StartActivity(intent);
						handled = true;
					}
				}
				else if (url.AbsolutePath.Equals("/debug", StringComparison.InvariantCultureIgnoreCase))
				{
					PreferencesService preferencesService = App.Current.ServiceProvider.GetRequiredService<PreferencesService>();
					preferencesService.SetShowDebugTools(true);
					handled = true;
				}
			}

			return handled;
		}

		#endregion
	}

	public class NotificationsFragment : FragmentBase, ILoaderController, IAlertContainer
	{
		#region Variables

		private bool _shouldReload;

		private bool _shouldRefresh;
		private int? _lastUnreadCount;

		FontButton _btnReadAll;

		Android.Views.View _noResultsView;

		Android.Views.View _loaderView;
		Android.Views.View _alertPanelContainer;

		#endregion Variables

		#region Properties

		public ListView ListView { get; private set; }

		public NotificationsViewModel ViewModel { get; private set; }

		public IMediaService MediaService { get; private set; }
		#endregion Properties

		#region Base Methods

		protected override int ResourceLayoutId => Resource.Layout.fragment_Notifications;

		public bool ShouldShowLoader { get; set; }

		public Android.Views.View LoaderView => _loaderView ?? (_loaderView = View.FindViewById<Android.Views.View>(Resource.Id.loaderView));

		public Android.Views.View AlertPanelContainer => _alertPanelContainer ?? (_alertPanelContainer = View.FindViewById<Android.Views.View>(Android.Resource.Id.Content));

		public NotificationsListAdapter ListAdapter { get; private set; }

		protected override void CreateViewModel()
		{
			ViewModel = App.Current.CreateViewModel<NotificationsViewModel>();
			ViewModel.Items.CollectionChanged += OnItemsCollectionChanged;

			MediaService = App.Current.ServiceProvider.GetRequiredService<IMediaService>();
		}

		protected override void RetrieveViews(Android.Views.View rootView)
		{
			_btnReadAll = rootView.FindViewById<FontButton>(Resource.Id.btnReadAll);
			_btnReadAll.Enabled = ViewModel.CountViewModel.UnreadNotificationsCount > 0;
			_btnReadAll.Click += async (s, e) =>
			{
				await MarkAllRead();
			};
			_noResultsView = rootView.FindViewById(Resource.Id.noResultsView);
			_noResultsView.FadeOut(null, false);

			ListView = rootView.FindViewById<ListView>(Resource.Id.listview);
			ListView.Adapter = ListAdapter = new NotificationsListAdapter(this, Resource.Layout.view_cell_notification, ViewModel.Items);
			ListView.ItemClick += (s, e) =>
			{
				OpenNotification(ListAdapter.Items[e.Position]);
			};

			this.ShowLoader(null, true, false, true);
			Refresh(false);
		}

		public override void OnViewDidAppeared()
		{
			base.OnViewDidAppeared();

			if (_shouldRefresh || (_lastUnreadCount.HasValue && _lastUnreadCount != ViewModel.CountViewModel.UnreadNotificationsCount))
			{
				Refresh();
			}
			_shouldRefresh = false;

			if (_shouldReload)
			{
				_shouldReload = false;
				ListAdapter.NotifyDataSetChanged();
			}
		}

		public override void OnViewDidDisappeared()
		{
			_lastUnreadCount = ViewModel.CountViewModel.UnreadNotificationsCount;
			base.OnViewDidDisappeared();
		}

		public void Refresh(bool showLoader = true)
		{
			if (View == null)
			{
				return;
			}

			if (showLoader)
			{
				this.ShowLoader(null, true, true, false);
			}

			TaskHelper.RunInBackground(async () =>
			{
				await ViewModel.Initialize();
				this.InvokeOnMainThread(() =>
				{
					bool hasResults = ViewModel.Items.Count > 0;
					if (!hasResults)
					{
						this.HideLoader();
					}
					_noResultsView.Fade(!hasResults);
				});
			});
		}

		#endregion Base Methods

		#region Events

		private void OnItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (!ViewModel.IsLoading)
			{
				this.InvokeOnMainThread(() =>
				{
					ListAdapter.Rebuild();
					_btnReadAll.Enabled = ViewModel.CountViewModel.UnreadNotificationsCount > 0;

					this.HideLoader();
				});
			}
		}

		#endregion

		#region Methods

		public void ToggleRead(Common.Models.Brivilor.Notification notification)
		{
			TaskHelper.RunInBackground(async () =>
			{
				if (notification.ReadDate == null)
				{
					await MarkRead(notification);
				}
				else
				{
					await MarkUnRead(notification);
				}
			});
		}

		public async Task MarkRead(Common.Models.Brivilor.Notification notification)
		{
			if (notification == null)
			{
				return;
			}

			bool success = await ViewModel.MarkRead(notification.Id);

			this.InvokeOnMainThread(() =>
			{
				if (success)
				{
					ListAdapter.NotifyDataSetChanged();
					_btnReadAll.Enabled = ViewModel.CountViewModel.UnreadNotificationsCount > 0;
				}
				else
				{
					this.ShowErrorPopup("Une erreur est survenue.");
				}
			});
		}

		public async Task MarkUnRead(Common.Models.Brivilor.Notification notification)
		{
			if (notification == null)
			{
				return;
			}

			bool success = await ViewModel.MarkUnRead(notification.Id);

			this.InvokeOnMainThread(() =>
			{
				if (success)
				{
					ListAdapter.NotifyDataSetChanged();
					_btnReadAll.Enabled = ViewModel.CountViewModel.UnreadNotificationsCount > 0;
				}
				else
				{
					this.ShowErrorPopup("Une erreur est survenue.");
				}
			});
		}

		public async Task MarkAllRead()
		{
			this.ShowLoader(null, true, true, false);

			bool success = await ViewModel.MarkAllRead();

			this.InvokeOnMainThread(() =>
			{
				if (success)
				{
					ListAdapter.NotifyDataSetChanged();
					_btnReadAll.Enabled = ViewModel.CountViewModel.UnreadNotificationsCount > 0;
				}
				else
				{
					this.ShowErrorPopup("Une erreur est survenue.");
				}

				this.HideLoader();
			});
		}

		public void OpenNotification(Common.Models.Brivilor.EntiteNotification item)
		{
			TaskHelper.RunInBackground(async () =>
			{
				bool isMarkRead = await ViewModel.MarkRead(item.Notification.Id);

				_shouldReload = isMarkRead;
				_lastUnreadCount = ViewModel.CountViewModel.UnreadNotificationsCount;
			});

			Activity.ShowPlaceDetail(item.Entite.Id, true, null, item.Notification.Type);
		}

		protected override void OnNetworkStatusChanged()
		{
			base.OnNetworkStatusChanged();

			if (App.Current.IsOnline && View != null)
			{
				if (ViewModel.ShouldReload)
				{
					if (IsViewVisible)
					{
						Refresh();
					}
					else
					{
						_shouldRefresh = true;
					}
				}
			}
		}

		#endregion Methods
	}
}
