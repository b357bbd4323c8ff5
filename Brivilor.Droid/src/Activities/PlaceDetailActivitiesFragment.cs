/*
 * Shows one partner's detail page: name, phone, contact address, an HTML description, link
 * buttons, a favourite toggle, logo and header images, a two-column activities grid and a small
 * static map. Everything is read from EntitieViewModel, which is assigned from outside, because
 * Initialize loads nothing. OnCreateView creates the lite MapView that RetrieveViews later asks
 * for a map, so the view must be created before RetrieveViews runs. OnMapReady stores the marker
 * position that the map container's tap handler reads. SetWebContent shares _loadIndex and
 * _cachedHeights across loads so that only the latest load updates the cached height.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Microsoft.Extensions.DependencyInjection;
using Brivilor.Common.Models;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.Models.Brivilor.Enum;
using Brivilor.Common.Services.Medias;
using Brivilor.Common.ViewModels.Detail;
using Brivilor.Core.Services;
using Brivilor.Droid.Adapters;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.IconFonts;
using Brivilor.Droid.Core.Theme;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Droid.Core.UI.Extensions;
using Brivilor.Droid.Extensions;
using AndroidX.RecyclerView.Widget;
using Android.Content;

namespace Brivilor.Droid.Activities
{
    public class PlaceDetailActivitiesFragment: FragmentBase, IDetailFragment, IOnMapReadyCallback
    {
        /// <summary>
        /// Created in OnCreateView; the lifecycle overrides forward to it with null-conditional
        /// calls, so they do nothing if no view was ever created.
        /// </summary>
        private MapView _mapView;

        /// <summary>
        /// Assigned only in OnMapReady; CreateMarker adds to it, so markers can only be placed
        /// after that callback.
        /// </summary>
        private GoogleMap _map;
        
        /// <summary>
        /// Stays null until OnMapReady has placed the marker.
        /// </summary>
        private Brivilor.Common.Models.GpsPosition _markerPosition;

        /// <summary>
        /// Bumped on every SetWebContent call; each load's callback captures its own value and
        /// ignores height reports once a newer load has started.
        /// </summary>
        private int _loadIndex;

        protected override int ResourceLayoutId => Resource.Layout.fragment_placedetail_activities;
        
        public EntitieViewModel EntitieViewModel { get; set; }
        
        public  ITranslationService TranslationService { get; }

        public Guid IdEntite { get; set; }
        
        /// <summary>
        /// Always true, whatever the view model holds.
        /// </summary>
        public bool HasData => true;

        /// <summary>
        /// Heights reported by the web client, keyed by the position passed to SetWebContent; this
        /// fragment only ever passes position 0.
        /// </summary>
        private Dictionary<int, int> _cachedHeights = new Dictionary<int, int>();
        /// <summary>
        /// GetRequiredService throws if no ITranslationService is registered, so construction fails
        /// rather than leaving the property null.
        /// </summary>
        public PlaceDetailActivitiesFragment()
        {
            TranslationService = BrivilorDroidApp
                .Current
                .ServiceProvider
                .GetRequiredService<ITranslationService>();
        }

        

        /// <summary>
        /// No data is fetched here and forceReload is ignored; the fragment renders whatever
        /// EntitieViewModel holds when RetrieveViews runs.
        /// </summary>
        public Task Initialize(bool forceReload)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// SetWebContent swaps _BODY_ for the description markup as-is, without escaping; the
        /// transparent body matches the transparent WebView background set after loading.
        /// </summary>
        private const string EventTemplate = @"
            <html>
                <head>
                    <meta charset='utf-8'>
                    <meta name='viewport' content='width=device-width, initial-scale=1'>
                    <title></title>
                    <style>
                        html, body { margin: 0; padding: 0; }
                        body {
                            font-size: 14px;
                            color: #333;
                            font-familly: 'HelveticaNeue';
                            background-color: transparent;
                        }
                        a { color: #333; text-decoration: none; }
                        p { margin: 0; padding: 0; }
                        .title { font-weight: bold; font-size: 18px; }
                        .content-section { margin-top: 1rem; }
                        .content-section .title { margin-top: 1rem; margin-bottom: 1rem; }
                    </style>
                </head>
                <body>
                    _BODY_
                </body>
            </html>
        ";
        /// <summary>
        /// Lite mode with every gesture off gives a static map image; interaction is replaced by
        /// the container click set up in RetrieveViews, which hands off to an external map app.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            var mapOptions = new GoogleMapOptions()
                .InvokeLiteMode(true)
                .InvokeAmbientEnabled(false)
                .InvokeCompassEnabled(false)
                .InvokeMapToolbarEnabled(false)
                .InvokeRotateGesturesEnabled(false)
                .InvokeZoomGesturesEnabled(false)
                .InvokeScrollGesturesEnabled(false)
                .InvokeTiltGesturesEnabled(false)
                .InvokeMaxZoomPreference(20)
                .InvokeMinZoomPreference(0)
                .InvokeMapType(GoogleMap.MapTypeNormal)
                .InvokeZoomControlsEnabled(false)
                .InvokeScrollGesturesEnabledDuringRotateOrZoom(false);
            

             
            _mapView = new MapView(Context, mapOptions);
            // MapView must receive OnCreate with the saved state before GetMapAsync or the other
            // lifecycle calls.
            _mapView.OnCreate(savedInstanceState);
            // The map is appended to fl_activities, the same container that RetrieveViews makes
            // clickable.
            var innerHTML = view.FindViewById<ViewGroup>(Resource.Id.fl_activities);
            innerHTML.AddView(_mapView);
            return view;
        }
        /// <summary>
        /// Partenaire and its Profil are dereferenced directly in several places, so both must be
        /// set before this runs.
        /// </summary>
        protected override void RetrieveViews(View rootView)
        {
            rootView.FindViewById<FontTextView>(Resource.Id.fl_name)
                .Text = EntitieViewModel.Partenaire.Name;
            // An empty or null phone number shows the fixed text "Non renseigné".
            rootView.FindViewById<FontTextView>(Resource.Id.item_place_phone)
                .DisplayIcon("mdi-phone", string.IsNullOrEmpty(EntitieViewModel.Partenaire.Profil.Phone_number) ? "Non renseigné" : EntitieViewModel.Partenaire.Profil.Phone_number);
            // Only the first address of type Contact is used; with no such address, or a null
            // Address list, the address row is hidden.
            var add = EntitieViewModel.Partenaire.Address?.FirstOrDefault(x => x.TypeAddress == AddressTypeEnum.Contact);
            var fullAddress = rootView.FindViewById<FontTextView>(Resource.Id.item_place_adress);
            fullAddress.DisplayIcon("fas-map-marker-alt", add?.FormatAddress());
            fullAddress.Visibility = add == null ? ViewStates.Gone : ViewStates.Visible;
            var web = rootView.FindViewById<WebView>(Resource.Id.item_place_body);
            // Falls back to a localized placeholder when there is no description; position 0 is
            // the key into _cachedHeights.
            if (string.IsNullOrEmpty(EntitieViewModel.Partenaire.Profil.Description))
            {
                SetWebContent(web, TranslationService.Localize("PlaceDetail.NoDescription.Label"), 0);
            }
            else
            {
                SetWebContent(web, EntitieViewModel.Partenaire.Profil.Description, 0);
            }
            
            var favoriteButton = rootView.FindViewById<FontButton>(Resource.Id.fbFavorite);
            favoriteButton.DisplayIcon(EntitieViewModel.IsFavorite ? "{fas-heart}" : "{far-heart}");
            // The async lambda awaits the toggle so the icon is refreshed only after the view
            // model reports the new state.
            favoriteButton.Click += async (s, e) => await ToggleFavorite(s as FontButton);

            var webSiteButton = rootView.FindViewById<FontButton>(Resource.Id.fbWebsite);
            // Each link button is disabled when its URL is empty; OpenLink also refuses empty
            // URLs, so a click never opens a blank address.
            webSiteButton.Enabled = !string.IsNullOrEmpty(EntitieViewModel.Partenaire.Profil?.Website_url);
            webSiteButton.Click += (s, e) => OpenLink(EntitieViewModel.Partenaire?.Profil?.Website_url);
            
            var fbButton = rootView.FindViewById<FontButton>(Resource.Id.fbFb);
            fbButton.Enabled = !string.IsNullOrEmpty(EntitieViewModel.Partenaire.Profil?.Fb_profil);
            fbButton.Click += (s, e) => OpenLink(EntitieViewModel.Partenaire?.Profil?.Fb_profil);
            
            var twitterButton = rootView.FindViewById<FontButton>(Resource.Id.fbTw);
            twitterButton.Enabled = !string.IsNullOrEmpty(EntitieViewModel.Partenaire.Profil?.Twitter_profil);
            twitterButton.Click += (s, e) => OpenLink(EntitieViewModel.Partenaire?.Profil?.Twitter_profil);
            
            var instagramButton = rootView.FindViewById<FontButton>(Resource.Id.fbInst);
            instagramButton.Enabled = !string.IsNullOrEmpty(EntitieViewModel.Partenaire.Profil?.Insta_profil);
            instagramButton.Click += (s, e) => OpenLink(EntitieViewModel.Partenaire?.Profil?.Insta_profil);
            
            var youtubeButton = rootView.FindViewById<FontButton>(Resource.Id.fbYoutube);
            youtubeButton.Enabled = !string.IsNullOrEmpty(EntitieViewModel.Partenaire.Profil?.Youtube_profil);
            youtubeButton.Click += (s, e) => OpenLink(EntitieViewModel.Partenaire?.Profil?.Youtube_profil);

            var btnOpenInvitation = rootView.FindViewById<FontButton>(Resource.Id.fbInvitation);
            btnOpenInvitation.Click += (s, e) => Activity.ShowInvitAssoActivity();
            
            var unavailable = rootView.FindViewById(Resource.Id.item_place_unavailable);
            // The unavailable banner is shown only when Partenaire.Available is false.
            unavailable.Visibility = EntitieViewModel.Partenaire.Available ? ViewStates.Gone : ViewStates.Visible;

            var btnInscription = rootView.FindViewById<FontButton>(Resource.Id.fbButtonInscription);
            // Unlike the social buttons, the registration button is hidden rather than disabled
            // when it has no link.
            btnInscription.Visibility = !string.IsNullOrEmpty(EntitieViewModel.Partenaire.Profil?.LienInscription) ? ViewStates.Visible : ViewStates.Gone;
            btnInscription.Click += (s, e) => OpenLink(EntitieViewModel.Partenaire?.Profil?.LienInscription);
            
            var placeImageLogoView = rootView.FindViewById<ImageView>(Resource.Id.place_card_imageview_logo);

            var placeImageContainerView = rootView.FindViewById<ImageView>(Resource.Id.place_card_imageview);
            
            // The main icon is chosen from the categories of all activities, flattened into one
            // array.
            var icon = EntitieViewModel.MediaService.GetMainIcon(EntitieViewModel.Partenaire.Activities.SelectMany(p => p.Categories).ToArray());
            if (icon is null)
            {
                placeImageLogoView.SetImageBitmap(null);
            }
            else
            {
                var circleColor = Resource.Color.core_main_bg;
                var circleBorderColor = AppTheme.GetCatIconColor(icon.CategoryClass, Resource.Color.core_main_purple); 
                var iconSize = Context.DpFromPx(Context.Resources.GetDimension(Resource.Dimension.size_icon_multicolor));
                // Monochrome icons are drawn at half size inside the circle: an iconSize of 48
                // gives a bitmap of 24, while a multicolour icon uses the full 48.
                var markerSize = (int)Math.Floor(!icon.IsMultiColorIcon ? iconSize / 2f : iconSize);
                placeImageLogoView.SetScaleType(ImageView.ScaleType.CenterInside);
                placeImageLogoView.SetBackgroundResource(circleBorderColor);
                placeImageLogoView.SetImageBitmap(icon.ToBitmap(Context, markerSize, circleColor));
                

            }
            
            // First media of type Logo; if the URL below comes back empty, the category icon drawn
            // above stays in place.
            var image = EntitieViewModel.Partenaire.Media != null ? EntitieViewModel.Partenaire.Media
                .Where(x => x.TypeMedia == MediaImageTypeEnum.Logo).FirstOrDefault() : null;
            
            var imageSize = (int)Context.Resources.GetDimension(Resource.Dimension.size_icon_multicolor);

            var iconUrl = EntitieViewModel.MediaService.GetMediaUrl(
                (image != null) ? image.IdMedia.ToString() : null, imageSize, imageSize);
            if (!string.IsNullOrEmpty(iconUrl))
            {
                // On a successful load, the scale type and background are reset so the logo is not
                // framed by the category-coloured circle.
                PicassoBuilder.With(placeImageLogoView.Context)
                    .Load(iconUrl)
                    .NoPlaceholder()
                    .Into(placeImageLogoView, () =>
                    {
                        placeImageLogoView.SetScaleType(ImageView.ScaleType.FitCenter);
                        placeImageLogoView.SetBackgroundResource(Resource.Color.transparent); //background 
                    }, null);
            }
            
            
            
            
            
            
            
            var width = Context.Resources.DisplayMetrics.WidthPixels;
            // Header height is a fixed 1:3.2 ratio of the screen width; for example, 1080 px wide
            // gives floor(337.5) = 337 px.
            var height = (int)Math.Floor(width / 3.2f);
            var largeImage = EntitieViewModel.Partenaire.Media !=null? EntitieViewModel.Partenaire.Media
                .Where(x => x.TypeMedia == MediaImageTypeEnum.Background).FirstOrDefault():null;
            placeImageContainerView.SetBackgroundResource(Resource.Color.core_main_purple); //background
            placeImageContainerView.SetRelativeLayoutParametersHeight(height);
            
            placeImageContainerView.SetScaleType(ImageView.ScaleType.CenterCrop);
            
            iconUrl = EntitieViewModel.MediaService.GetMediaUrl(
                    (largeImage != null) ? largeImage.IdMedia.ToString() : null, width, height);
            if (string.IsNullOrEmpty(iconUrl))
            {
                // Pas de visuel header : fallback sur la catégorie de la bonne adresse
                var mainActivity = EntitieViewModel.Partenaire.Activities
                    .OrderByDescending(p => p.Creation_Date)
                    .FirstOrDefault();

                var activityCats = mainActivity?.Categories
                    .OrderBy(p => p.NodeLevel)
                    .ToArray();

                // Finds the full category record for the first category id; with no activity or no
                // categories, the id is null and nothing matches.
                var bestCat = EntitieViewModel.AllCategories
                    .Where(x => x.Id == activityCats?.FirstOrDefault()?.Id)
                    .FirstOrDefault();

                if (bestCat != null)
                {
                    // The matched category's Background media id, or null when it has none; the
                    // returned URL may still be empty, in which case only the tint below shows.
                    var categoryImage =  EntitieViewModel.MediaService.GetMediaUrl(
                    bestCat.Media?.Where(p => p.TypeMedia == MediaImageTypeEnum.Background)?.FirstOrDefault()?.IdMedia.ToString(), width, height);
                    iconUrl = categoryImage;                   
                    // The tint comes from the category class, defaulting to core_bg_blue; the else
                    // branch applies the same rule using the activity's own category class.
                    placeImageContainerView.SetBackgroundResource(AppTheme.GetCatIconColor(bestCat.Class, Resource.Color.core_bg_blue)); //background
                }
                else
                {
                    placeImageContainerView.SetBackgroundResource(AppTheme.GetCatIconColor(activityCats?.FirstOrDefault()?.Class, Resource.Color.core_bg_blue)); //background
                }

                // FitCenter here so a category illustration is shown whole rather than cropped
                // like a partner photo.
                placeImageContainerView.SetScaleType(ImageView.ScaleType.FitCenter);
            }

            if (!string.IsNullOrEmpty(iconUrl))
            {
                PicassoBuilder.With(placeImageContainerView.Context)
                            .Load(iconUrl)
                            .NoPlaceholder()
                            .Into(placeImageContainerView, () => { }, null);
            }
            
            // Two columns; the span lookup asks the adapter how many columns each item spans.
            var adapter = new DetailActivitiesListAdapter(this, 2);
            var layoutManager = new GridFlowLayoutManager(Context!, 2);
            layoutManager.SetSpanSizeLookup(new GridFlowLayoutSpanSizeLookup(adapter));
            var recyclerView = rootView.FindViewById<RecyclerView>(Resource.Id.fa_recyclerview);
            recyclerView.SetLayoutManager(layoutManager);
            recyclerView.HasFixedSize = true;
            recyclerView.SetAdapter(adapter);
            adapter.Rebuild();
            
            
            
            // Triggers OnMapReady, which is where the map, marker and tap target get set up.
            _mapView.GetMapAsync(this);
            
            var openInApp = rootView.FindViewById(Resource.Id.fl_activities);
            openInApp.Clickable = true;
            // The position is known once the map is ready; a tap before that opens nothing.
            openInApp.Click += (s, e) => { if (_markerPosition != null) OpenMap(_markerPosition); };
            rootView.Visibility = ViewStates.Invisible;

        }

        /// <summary>
        /// Builds a geo URI with a query of lat,lng(label); the invariant culture keeps the decimal
        /// point, so 48.856614 is never written as 48,856614 under a French locale, and the name is
        /// URI-encoded so spaces or parentheses cannot break the query.
        /// </summary>
        private void OpenMap(GpsPosition position)
        {
            var culture = CultureInfo.InvariantCulture;
            var gmm = Android.Net.Uri.Parse( $"geo:0,0?q={position.Latitude.ToString(culture)},{position.Longitude.ToString(culture)}({Android.Net.Uri.Encode(EntitieViewModel.Partenaire.Name)})");
            var mapIntent = new Intent(Intent.ActionView, gmm);
            StartActivity(mapIntent);
        }

        /// <summary>
        /// Either coordinate falls back to the Paris values on its own when the contact address is
        /// missing or that coordinate is null.
        /// </summary>
        public void OnMapReady(GoogleMap map)
        {
            _map = map;
            var add = EntitieViewModel.Partenaire.Address?.FirstOrDefault(x => x.TypeAddress == AddressTypeEnum.Contact);
            var pos = new GpsPosition()
            {
                Latitude = add?.Latitude_Localisation ?? 48.856614, //City marker on Paris
                Longitude = add?.Longitude_Localisation ?? 2.3522219  //City marker on Paris
            };
            // Zoom 17 with no tilt or bearing, centred on the resolved position.
            var cameraPosition = CameraUpdateFactory.NewCameraPosition(new CameraPosition(
                new LatLng(pos.Latitude, pos.Longitude),
                17,
                0f, //the angle of the camera
                0f)); //the initial direction in degrees
            _map.AnimateCamera(cameraPosition);
            // The style is applied from a raw JSON resource bundled with the app.
            _map.SetMapStyle(MapStyleOptions.LoadRawResourceStyle(Context, Resource.Raw.map_style));

            CreateMarker(pos);
            // Set after the marker is added, so the container tap only opens a position that is
            // also shown on the map.
            _markerPosition = pos;
            
        }

        /// <summary>
        /// A purple circle icon, anchored at its centre so the circle sits exactly on the
        /// coordinate rather than above it.
        /// </summary>
        private Marker CreateMarker(Common.Models.GpsPosition position)
        {
            var markerColor = new IconInfo { FontIconClass = "mdi-circle" };
            var markerColorId = Resource.Color.core_purple;
            var markerOptions = new MarkerOptions();
            markerOptions.SetPosition(new LatLng(position.Latitude, position.Longitude));
            markerOptions.SetIcon(CreateIconView(markerColor, markerColorId));
            markerOptions.Anchor(0.5f, 0.5f);
            return _map.AddMarker(markerOptions);
        }

        /// <summary>
        /// Default 2 px border and 32 px size unless callers pass other values; CreateMarker relies
        /// on these defaults.
        /// </summary>
        private BitmapDescriptor CreateIconView(IconInfo icon, int backgroundColorResourceId, int borderWidth = 2, int? markerColorResourceId = null, int iconSize = 32)
        {
            return BitmapDescriptorFactory.FromBitmap(icon.CreateRoundImage(Context!, backgroundColorResourceId, borderWidth, markerColorResourceId, iconSize));
        }


        public override void OnResume()
        {
            base.OnResume();
            _mapView?.OnResume();
        }

        public override void OnPause()
        {
            base.OnPause();
            _mapView?.OnPause();
        }
        
        /// <summary>
        /// Returns false for an empty URL or when no installed app can handle it; the click
        /// handlers in this fragment discard the result.
        /// </summary>
        private bool OpenLink(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return false;
            }
            var browserIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
            try
            {
                StartActivity(browserIntent);
            }
            catch (ActivityNotFoundException)
            {
                return false;
            }

            return true;

        }

        /// <summary>
        /// The icon is redrawn from IsFavorite whether or not the toggle succeeded, so it always
        /// mirrors the view model; a false result also shows an error popup.
        /// </summary>
        private async Task ToggleFavorite(FontButton btn)
        {
            var result = await EntitieViewModel.ToggleFavorite();
            btn.DisplayIcon(EntitieViewModel.IsFavorite ? "{fas-heart}" : "{far-heart}");

            if (!result)
            {
                Activity.ShowErrorPopup("Une erreur est survenue.");
            }
        }
        
        public override void OnLowMemory()
        {
            // The MapView is notified before the base class, mirroring the framework's call.
            _mapView?.OnLowMemory();
            base.OnLowMemory();
        }

        public override void OnDestroy()
        {
            // Destroys the MapView before the base fragment tears down.
            _mapView?.OnDestroy();
            base.OnDestroy();
        }
        
        private void SetWebContent(WebView webView, string content, int position)
        {
            var html = EventTemplate.Replace("_BODY_", content);

            // Tag holds the position of the previous load; a change of position forces a redraw of
            // stale content.
            if (webView.Tag != null && (int)webView.Tag != position)
            {
                webView.Invalidate();
            }


            // With nothing cached the baseline is -2, so any other reported height gets stored.
            var height = _cachedHeights.ContainsKey(position)
                ? _cachedHeights[position]
                : -2;

            // Pre-increment, so the first load gets 1 and each later load a higher number than any
            // pending callback holds.
            var loadIndex = ++_loadIndex;

            webView.Tag = position;
            webView.SetWebViewClient(new CustomWebViewClient(webHeight =>
            {
                // A callback from a superseded load returns here without touching the cache.
                if (loadIndex != _loadIndex)
                {
                    return;
                }

                if (height != webHeight)
                {
                    _cachedHeights[position] = webHeight;
                }


            }));

            var settings = webView.Settings;
            settings.DefaultTextEncodingName = "utf-8";
            settings.JavaScriptEnabled = true;
            // With a null base URL, the markup is loaded as data with no origin, so relative links
            // in the description do not resolve.
            webView.LoadDataWithBaseURL(null, html, "text/html", "utf-8", null);
            // Set after loading so the page's transparent body shows the layout behind the
            // WebView.
            webView.SetBackgroundColor(Color.Transparent);
        }
    }
}
