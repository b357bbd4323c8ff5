/*
 * Shows one page of search results as markers on a Google map, with a marker for the list's
 * reference position and a slide-up detail panel for the tapped result. OnCreateView builds the
 * MapView, and the map arrives later in OnMapReady, which subscribes to the list's events through
 * InitializeFrom and then either shows the loader or calls Rebuild. Rebuild redraws the page
 * chosen by the list controller's DisplayPageIndex and PageSize, and waits until the view is
 * visible before doing so. Selection is kept in SelectedItem and the _markers dictionary:
 * SetSelectedMarker swaps which marker is enlarged and feeds ShowDetail, whose buttons act on
 * SelectedItem. Host lifecycle calls are passed on to the MapView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Brivilor.Common.Models;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.Services.Medias;
using Brivilor.Common.ViewModels;
using Brivilor.Core.ViewModels.List;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.IconFonts;
using Brivilor.Droid.Core.Theme;
using Brivilor.Droid.Core.UI;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Droid.Extensions;
using Square.Picasso;
using Microsoft.Extensions.DependencyInjection;

namespace Brivilor.Droid.Activities
{
	public class SearchResultsMapFragment : Brivilor.Droid.Core.Activities.FragmentBase, ILoaderController, Android.Gms.Maps.IOnMapReadyCallback
	{
		#region Field(s)

		/// <summary>
		/// Links each drawn result to its marker, for the current page only. UpdateMarkerSize
		/// replaces the value under an existing key, so a result's marker Id changes once it has
		/// been selected or deselected.
		/// </summary>
		private Dictionary<SelectableItem<SearchResult>, Marker> _markers = new Dictionary<SelectableItem<SearchResult>, Marker>();
		/// <summary>
		/// Set when Rebuild is called while the view is hidden, so that OnViewDidAppeared redraws
		/// once the view is shown.
		/// </summary>
		private bool _rebuildOnShow;
        /// <summary>
        /// Rising counter used as the marker ZIndex, so the most recently created or resized marker
        /// draws on top. Rebuild resets it to 0, and the reference marker's ZIndex of 10000 keeps
        /// it above these.
        /// </summary>
        private int _zIndex;

        private View _loaderView;
		private MapView _mapView;
		/// <summary>
		/// Null until OnMapReady runs. Clear, Rebuild and CreateMarker use it without checking.
		/// </summary>
		private GoogleMap _map;


		// detail
		private View _detailView;
		private FontTextView _lblDetailTitle, _lblDetailAddress, _lblDetailActivities, _lblDetailDistance;
		private FontButton _btnDetailItinary, _btnDetailFavorite;

        /// <summary>
        /// Not stored in _markers, so it never resolves to a selectable result.
        /// </summary>
        private Marker _referencePositionMarker;

        private FontButton _btnCloseDetail;

        #endregion

        #region Props

        protected override int ResourceLayoutId => Resource.Layout.FragmentMapView;

        public bool ShouldShowLoader { get; set; }

        public View LoaderView => _loaderView ?? (_loaderView = View.FindViewById<View>(Resource.Id.ViewPagerLoader));

        public IMediaService MediaService { get; private set; }

        public SearchResultList List { get; set; }

        public SelectableItem<SearchResult> SelectedItem { get; set; }

        /// <summary>
        /// Page the markers were last drawn for. It is compared with the controller's page on
        /// reappearance to catch a page change made while the view was hidden.
        /// </summary>
        public int CurrentPage { get; private set; }

        #endregion

        #region Controller/DataSource

        protected override void CreateViewModel()
        {
            MediaService = BrivilorDroidApp.Current.ServiceProvider.GetRequiredService<IMediaService>();
        }

        #endregion

        #region Fragment Life Cycle

        /// <summary>
        /// Builds the MapView in code with compass, toolbar and rotation turned off but zoom
        /// controls kept. OnCreate receives the saved state before the map is requested or any
        /// lifecycle call is passed on.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View rootView = base.OnCreateView(inflater, container, savedInstanceState);

            GoogleMapOptions options = new GoogleMapOptions()
                .InvokeMapType(GoogleMap.MapTypeNormal)
                .InvokeAmbientEnabled(false)
                .InvokeCompassEnabled(false)
                .InvokeMapToolbarEnabled(false)
                .InvokeRotateGesturesEnabled(false)
                .InvokeZoomControlsEnabled(true);

            _mapView = new MapView(Context, options);
            _mapView.OnCreate(savedInstanceState);

            rootView.FindViewById<ViewGroup>(Resource.Id.ViewMapMap)
                .AddView(_mapView);

            return rootView;
        }

        /// <summary>
        /// Tapping the panel opens the place detail for SelectedItem, the itinerary button combines
        /// SelectedItem with the list's reference position, and the close button clears the
        /// selection. The map is requested last, and it comes back through OnMapReady.
        /// </summary>
        protected override void RetrieveViews(View rootView)
		{
            _detailView = rootView.FindViewById(Resource.Id.ViewMapDetail);
            _detailView.Clickable = true;
            _detailView.Click += (s, e) => { Activity.ShowPlaceDetail(SelectedItem?.Model); };

            _lblDetailTitle = rootView.FindViewById<FontTextView>(Resource.Id.LblMapDetailTitle);
            _lblDetailTitle.SetMaxLines(2);
            _lblDetailTitle.Ellipsize = TextUtils.TruncateAt.End;
            _lblDetailAddress = rootView.FindViewById<FontTextView>(Resource.Id.LblMapDetailAddress);
            _lblDetailActivities = rootView.FindViewById<FontTextView>(Resource.Id.LblMapDetailActivities);
            _lblDetailDistance = rootView.FindViewById<FontTextView>(Resource.Id.LblMapDetailDistance);
            _btnDetailItinary = rootView.FindViewById<FontButton>(Resource.Id.BtnMapDetailItinary);
            _btnDetailItinary.Click += (s, e) =>
            {
                Activity.ShowItinaryPopup(SelectedItem.Model, List.ReferencePosition, true, null, s as View);
            };
            _btnDetailFavorite = rootView.FindViewById<FontButton>(Resource.Id.BtnMapDetailFavorite);
            _btnDetailFavorite.Click += async (s, e) => await ToggleFavorite();

            _btnCloseDetail = rootView.FindViewById<FontButton>(Resource.Id.BtnCloseDetail);
            _btnCloseDetail.Click += (s, e) =>
            {
                SetSelectedMarker(null);
            };

            _mapView.GetMapAsync(this);
        }

        /// <summary>
        /// Redraws only if the map exists and either a rebuild was put off while hidden or the
        /// displayed page has changed since the last draw.
        /// </summary>
        public override void OnViewDidAppeared()
		{
			base.OnViewDidAppeared();

            if (_map != null && (_rebuildOnShow || CurrentPage != List.Controller.DisplayPageIndex))
            {
                Rebuild();
            }
		}

        #endregion

        #region MapView Callback

        public override void OnResume()
        {
            base.OnResume();

            // The null check covers calls made before OnCreateView has created the MapView.
            _mapView?.OnResume();
        }

        public override void OnPause()
        {
            base.OnPause();

            _mapView?.OnPause();
        }

        /// <summary>
        /// Marker taps go to SetSelectedMarker, a raw style resource is applied, and the panel is
        /// hidden without animation. A null ItemsCount is read as not loaded yet, so only the
        /// loader shows. The later IsLoading change then triggers Rebuild through
        /// OnListPropertyChanged.
        /// </summary>
        public void OnMapReady(GoogleMap map)
        {
            _map = map;
            _map.MarkerClick += (s, e) =>
            {
                SetSelectedMarker(e.Marker);
            };
            _map.SetMapStyle(MapStyleOptions.LoadRawResourceStyle(Context, Resource.Raw.map_style));

			HideDetail(false);

            InitializeFrom(List);

            if (List.ItemsCount == null)
            {
                SetIsLoading(true);
            }
            else
            {
                Rebuild();
            }
        }

        #endregion

        #region Initializing/Loading

        /// <summary>
        /// Stores the list even when the map isn't ready, which lets OnMapReady call this again
        /// with the same list. The camera centres on the reference position, or on fixed fallback
        /// coordinates, at zoom 11 with no tilt or bearing.
        /// </summary>
        public void InitializeFrom(Brivilor.Common.ViewModels.SearchResultList list)
        {
            List = list;

            if (_map == null || list == null)
            {
                return;
            }

            GpsPosition position = list.ReferencePosition ?? new GpsPosition { Latitude = 48.856614, Longitude = 2.3522219 };

			CameraUpdate location = CameraUpdateFactory.NewCameraPosition(new CameraPosition(new LatLng(position.Latitude, position.Longitude), 11.0f, 0.0f, 0.0f));

			_map.AnimateCamera(location);

			// watch changes in the collection and display on the map on after the item is loaded
			List.Items.CollectionChanged += OnListCollectionChanged;
			List.PropertyChanged += OnListPropertyChanged;
        }

        public void SetIsLoading(bool isLoading)
        {
            if (isLoading)
            {
                this.ShowLoader();
            }
			else
			{
                this.HideLoader();
            }
        }

        #endregion

        #region Display Results

        /// <summary>
        /// Removes every overlay on the map, including the reference marker, and forgets the
        /// selection. It does not hide the panel; Rebuild does that just after.
        /// </summary>
        public void Clear()
        {
            _map.Clear();
            _markers.Clear();
            _referencePositionMarker = null;

            SelectedItem = null;
        }

        /// <summary>
        /// Every call redraws the whole page from scratch, so the selection is lost.
        /// </summary>
        public void Rebuild()
        {
            if (!IsViewVisible)
            {
                _rebuildOnShow = true;
                return;
            }
            else
            {
                _rebuildOnShow = false;
            }

            CurrentPage = List.Controller.DisplayPageIndex;

            Clear();

            // A null model hides the detail panel.
            ShowDetail(null, true);

            GpsPosition position = List.ReferencePosition ?? new() { Latitude = 48.856614, Longitude = 2.3522219 };
            LatLng latLng = new LatLng(position.Latitude, position.Longitude);
			// Blue background, no border, white foreground. Passing false skips the centred
			// anchor, so this marker keeps the map's default anchor.
			Marker marker = CreateMarker(latLng, new IconInfo { FontIconClass = "mdi-map-marker" }, Resource.Color.blue, 0, Resource.Color.white, false);
			marker.ZIndex = 10000.0f;
			_referencePositionMarker = marker;
            _zIndex = 0;

            // DisplayPageIndex is treated as 1-based. For example, page 3 with PageSize 20 skips
            // 40 items and draws items 41 to 60.
            foreach (SelectableItem<SearchResult> searchresult in List.Items.Skip((List.Controller.DisplayPageIndex - 1) * List.Controller.PageSize).Take(List.Controller.PageSize).ToArray())
            {
				marker = CreateMarker(searchresult.Model);
				// A result without coordinates or a main icon gets no marker and no _markers
				// entry, so it cannot be selected from the map.
				if (marker != null)
				{
                    // Pre-increment gives the first result ZIndex 1, the next 2, and so on.
                    marker.ZIndex = (float)++_zIndex;
					_markers[searchresult] = marker;
				}
			}

			FitBounds();
		}

		/// <summary>
		/// Returns null when the address, either coordinate or the main icon is missing. The
		/// background colour comes from the icon's category, falling back to the default category
		/// colour. Size 32 is normal; UpdateMarkerSize asks for 50 when selected.
		/// </summary>
		private Marker CreateMarker(SearchResult model, int iconSize = 32)
		{
			if (model == null || model.Address == null || !model.Address.Latitude_Localisation.HasValue || !model.Address.Longitude_Localisation.HasValue)
			{
				return null;
			}

			// add location marker
			IconInfo icon = MediaService.GetMainIcon(model);
			if (icon == null)
			{
				return null;
			}

			int backgroundResourceId = AppTheme.GetCatIconColor(icon.CategoryClass, Resource.Color.defaultCatBackground);
			LatLng latLng = new LatLng(model.Address.Latitude_Localisation.Value, model.Address.Longitude_Localisation.Value);

			// add marker to map
			const int border = 2;
			return CreateMarker(latLng, icon, backgroundResourceId, border, iconSize: iconSize);
		}

		private Marker CreateMarker(LatLng coordinates, IconInfo icon, int backgroundColorResourceId, int borderWidth = 2, int? markerColorResourceId = default(int?), bool translateView = true, int iconSize = 32)
		{
			MarkerOptions markerOptions = new MarkerOptions();
			markerOptions.SetPosition(coordinates);
			markerOptions.SetIcon(CreateIconView(icon, backgroundColorResourceId, borderWidth, markerColorResourceId, iconSize));

			// Centres the round icon bitmap on the coordinate rather than hanging it above it.
			if (translateView)
			{
				markerOptions.Anchor(0.5f, 0.5f);
			}

			return _map.AddMarker(markerOptions);
		}

        private BitmapDescriptor CreateIconView(IconInfo icon, int backgroundColorResourceId, int borderWidth = 2, int? markerColorResourceId = default(int?), int iconSize = 32)
		{
			Bitmap bitmap = icon.CreateRoundImage(Context, backgroundColorResourceId, borderWidth, markerColorResourceId, iconSize);
			return BitmapDescriptorFactory.FromBitmap(bitmap);
		}

		/// <summary>
		/// Frames all result markers plus the reference marker with 50 px padding. When no result
		/// markers exist it returns early, leaving the camera where InitializeFrom placed it.
		/// </summary>
		public void FitBounds()
		{
			List<Marker> markers = _markers.Values.ToList();
			if (_referencePositionMarker != null)
			{
				markers.Add(_referencePositionMarker);
			}

            if (_markers.Count == 0)
            {
                return;
            }

			LatLngBounds.Builder builder = new LatLngBounds.Builder();

			foreach (Marker marker in markers)
			{
				builder = builder.Include(marker.Position);
			}

			CameraUpdate bounds = CameraUpdateFactory.NewLatLngBounds(builder.Build(), 50);
			_map.AnimateCamera(bounds);
		}

		/// <summary>
		/// Reacts only to IsLoading changes, and runs on the main thread because it touches views
		/// and the map. When loading ends it hides the loader and redraws.
		/// </summary>
		private void OnListPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (string.Equals(e.PropertyName, nameof(List.IsLoading)))
			{
				this.InvokeOnMainThread(() =>
				{
					SetIsLoading(List.IsLoading);
					if (!List.IsLoading)
					{
						Rebuild();
					}
				});
			}
		}

		/// <summary>
		/// Changes during loading are ignored, since the switch of IsLoading to false triggers one
		/// rebuild for all of them. Otherwise each change redraws the whole page.
		/// </summary>
		private void OnListCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (List.IsLoading)
			{
				return;
			}

			this.InvokeOnMainThread(() =>
			{
				Rebuild();
			});
		}

        #endregion

        #region Selected Items

        /// <summary>
        /// Ignores taps on the reference marker and on the marker already selected. Passing null
        /// deselects, except when there is no reference marker: both Ids are then null and compare
        /// equal, so the call returns early.
        /// </summary>
        public void SetSelectedMarker(Marker marker)
        {
            if (marker?.Id == _referencePositionMarker?.Id || SelectedItem != null && _markers.ContainsKey(SelectedItem) && marker?.Id == _markers[SelectedItem].Id)
            {
                return;
            }

            // Shrinks the previously selected marker back to normal size.
            if (SelectedItem != null)
            {
                Marker oldMarker = _markers[SelectedItem];
                if (oldMarker != null)
                {
                    UpdateMarkerSize(oldMarker, false);
                }
            }

            SelectableItem<SearchResult> selectedPlace = null;

            if (marker != null)
            {
				// The result is looked up before UpdateMarkerSize, because that call removes this
				// marker and swaps in a new one under the same key.
				selectedPlace = _markers.FirstOrDefault(p => p.Value.Id == marker.Id).Key;
				UpdateMarkerSize(marker, true);
			}

            SelectedItem = selectedPlace;

			ShowDetail(selectedPlace?.Model, true);
        }

        /// <summary>
        /// Resizes by removing the marker and recreating it at 50 or 32, with the next ZIndex so it
        /// draws on top, then stores the new marker under the same result. Markers not found in
        /// _markers, such as the reference marker, are left alone.
        /// </summary>
        private void UpdateMarkerSize(Marker marker, bool selected)
        {
			SelectableItem<SearchResult> selectedPlace = _markers.FirstOrDefault(p => p.Value.Id == marker.Id).Key;
			if (selectedPlace == null)
			{
				return;
			}

			marker.Remove();
            marker = CreateMarker(selectedPlace.Model, selected ? 50 : 32);
            marker.ZIndex = (float)++_zIndex;
            _markers[selectedPlace] = marker;
        }

		
        /// <summary>
        /// A null model hides the panel. Blank address parts are dropped before joining, so a
        /// missing zip code gives "Address_1, City".
        /// </summary>
        public void ShowDetail(SearchResult model, bool animated = true)
        {
            if (model == null)
            {
                HideDetail(animated);
                return;
            }

            BrivilorDroidApp.Current.LogDebug($"Showing detail for: {model?.Entite?.Name}");

            string[] addressArray = {
                model.Address?.Address_1,
                model.Address?.Zip_Code,
                model?.Address.City,
            };

            double distance = model?.Address_Distance ?? 0;

			_lblDetailTitle.Text = model?.Entite?.Name;
			_lblDetailAddress.Text = string.Join(", ", addressArray.Where(p => !string.IsNullOrWhiteSpace(p)).ToArray());
            _lblDetailActivities.DisplayIcons(model.Categories.Select(p => IconInfo.From(p)).ToArray());

            _btnDetailItinary.DisplayIcon("mdi-directions", "Itinéraire");
            // Hidden when a coordinate is missing or the distance is 0. A null Address_Distance
            // falls to 0 through the ?? above, so it is hidden too.
            _btnDetailItinary.Visibility = model?.Address?.Latitude_Localisation == null || model.Address.Longitude_Localisation == null || distance == 0 ? ViewStates.Gone : ViewStates.Visible;

            // N1 keeps one decimal, so 2.345 shows as "2.3km", with the current culture's decimal
            // separator.
            _lblDetailDistance.Visibility = distance == 0 ? ViewStates.Gone : ViewStates.Visible;
            if (distance > 0)
            {
                _lblDetailDistance.DisplayIcon("mdi-map-marker", $"{distance:N1}km");
            }

            _btnDetailFavorite.Selected = model.Favorite;
            _btnDetailFavorite.DisplayIcon(model.Favorite ? "{fas-heart}" : "{far-heart}");

            ImageView detailImageView = _detailView.FindViewById<ImageView>(Resource.Id.ImgMapDetail);
            IconInfo mainIcon = MediaService.GetMainIcon(model);
            if (mainIcon == null)
            {
                detailImageView.SetImageBitmap(null);
            }
            else
            {
                int categoryColorResource = AppTheme.GetCatIconColor(mainIcon.CategoryClass, Resource.Color.blue);
                int markerColorResource = Resource.Color.white;

                // Multi-colour icons fill the full dimension and single-colour ones get half: a
                // value of 48 gives 48 or 24.
                float px = UIExtensions.DpFromPx(Context, Context.Resources.GetDimension(Resource.Dimension.detail_cat_icon_size));
                int iconSizePx = (int)Math.Floor(mainIcon.IsMultiColorIcon ? px : px / 2);

                detailImageView.SetScaleType(ImageView.ScaleType.CenterInside);
                detailImageView.SetBackgroundResource(categoryColorResource);
                detailImageView.SetImageBitmap(mainIcon.ToBitmap(detailImageView.Context, foregroundColor: markerColorResource, iconSize: iconSizePx));
            }

			// load detail photo
			int size = (int)Context.Resources.GetDimension(Resource.Dimension.detail_cat_icon_size);
			string url = MediaService.GetMediaUrl(model, size, size);
			if (!string.IsNullOrEmpty(url))
			{
				PicassoBuilder.With(detailImageView.Context)
					.Load(url)
					.NoPlaceholder()
					.Into(detailImageView, () =>
					{
						detailImageView.SetScaleType(ImageView.ScaleType.FitCenter);
						detailImageView.SetBackgroundResource(Resource.Color.white);
					});
			}

            // The panel starts shifted down by its own measured height and slides up to 0 while it
            // fades in.
            _detailView.FadeIn(animated: animated,
                beforeAnimation: v =>
                {
                    _detailView.TranslationY = _detailView.MeasuredHeight;
                },
                configureAnimation: (anims, v) =>
				{
                    anims.Add(ObjectAnimator.OfFloat(_detailView, "TranslationY", 0));
                }
            );
        }

        /// <summary>
        /// Slides the panel down by its measured height while fading it out.
        /// </summary>
        public void HideDetail(bool animated = true)
        {
            _detailView.FadeOut(animated: animated,
                configureAnimation: (anims, v) =>
                {
                    anims.Add(ObjectAnimator.OfFloat(_detailView, "TranslationY", _detailView.MeasuredHeight));
                }
            );
        }

        /// <summary>
        /// Does nothing with no selection. The button always shows the model's Favorite value after
        /// the call, and a false result also shows an error popup.
        /// </summary>
        private async Task ToggleFavorite()
        {
            if (SelectedItem?.Model == null)
            {
                return;
            }

            var result = await List.Controller.ToggleFavorite(SelectedItem.Model);

            _btnDetailFavorite.Selected = SelectedItem.Model.Favorite;
            _btnDetailFavorite.DisplayIcon(SelectedItem.Model.Favorite ? "{fas-heart}" : "{far-heart}");

            if (!result)
            {
                Activity.ShowErrorPopup("Une erreur est survenue.");
            }
        }

        /// <summary>
        /// SetSelectedMarker(null) hides the panel through ShowDetail when it goes ahead. The
        /// explicit HideDetail covers the case where it returns early.
        /// </summary>
        public void CloseInfoWindow()
        {
            SetSelectedMarker(null);
            HideDetail(true);

        }

        #endregion

        #region System EventHandlers

        /// <summary>
        /// Passes the low-memory signal to the MapView before the base handler.
        /// </summary>
        public override void OnLowMemory()
        {
            _mapView?.OnLowMemory();

            base.OnLowMemory();
        }

        /// <summary>
        /// The MapView is destroyed before the base fragment tears down.
        /// </summary>
        public override void OnDestroy()
        {
            _mapView?.OnDestroy();

            base.OnDestroy();
        }

        #endregion
    }
}
