/*
 * Navigation helpers for activities. Place detail and gallery screens start through an intent.
 * Their data is handed over afterwards, through a callback stored in
 * NavigationBridge.FinishedNavigating, which receives the page once navigation finishes. The
 * itinerary is not a new activity: it is a centred window inflated over the current screen.
 * FinishedNavigating holds a single callback, so starting a second navigation before the first
 * completes replaces the first one's setup.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Brivilor.Common.Models;
using Brivilor.Droid.Activities;
using Brivilor.Droid.Core.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using Brivilor.Common.Models.Brivilor.Enum;

namespace Brivilor.Droid.Extensions
{
    public static class ActivityExtensions
    {
        public static void ShowPlaceDetail(this Activity activity, SearchResult model, bool animated = true, Action<PlaceDetailActivity> completionHandler = null)
        {
            // model and model.Entite must be non-null, otherwise this throws before any navigation
            // starts.
            activity.ShowPlaceDetail(model.Entite.Id, animated, completionHandler);
        }

        public static void ShowPlaceDetail(this Activity activity, Guid entiteId, bool animated = true, Action<PlaceDetailActivity> completionHandler = null, NotificationType? fromNotificationType = null)
        {
            var intent = new Intent(activity, typeof(PlaceDetailActivity));
            // The callback is assigned before StartActivity, so it is already in place when the
            // new page reports itself.
            NavigationBridge.FinishedNavigating = navigatedPage =>
            {
                var placeDetailActivity = navigatedPage as PlaceDetailActivity;

                // If the page that finished navigating is some other type, nothing is set and
                // completionHandler receives null.
                if (placeDetailActivity != null)
                {
                    placeDetailActivity.IdEntite = entiteId;
                    placeDetailActivity.FromNotificationType = fromNotificationType;
                }

                completionHandler?.Invoke(placeDetailActivity);
            };

            activity.StartActivity(intent);
        }

        public static void ShowItinaryPopup(this Activity activity, SearchResult model, GpsPosition refencePosition, bool animated = true, Action<SearchItinaryActivity> completionHandler = null, View sourceView = null)
        {
            GpsPosition gpsPosition;
            // A destination is built only when both coordinates are present. For example, a
            // latitude with no longitude passes a null destination.
            if (model != null && model.Address?.Longitude_Localisation != null && model?.Address?.Latitude_Localisation != null)
            {
                gpsPosition = new GpsPosition()
                {
                    Latitude = model.Address.Latitude_Localisation.Value,
                    Longitude = model.Address.Longitude_Localisation.Value
                };
            }
            else gpsPosition = null;

            activity.ShowItinaryPopup(refencePosition, gpsPosition, animated, completionHandler, sourceView);
        }

        public static void ShowItinaryPopup(this Activity activity, GpsPosition from, GpsPosition to, bool animated = true, Action<SearchItinaryActivity> completionHandler = null, View sourceView = null)
        {
            var popupLayout = activity.LayoutInflater.Inflate(Resource.Layout.popup, null);

            // Sized to wrap its content, using the popup layout inflated just above as its view.
            var window = new SearchItinaryActivity(activity, popupLayout, ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            window.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.White));

            // Fermer la fenêtre contextuelle lorsque l'utilisateur appuie en dehors
            window.OutsideTouchable = true;
            window.Focusable = true;
            window.Elevation = 5;
            // The route is loaded into the window before it is shown.
            window.ShowItinary(from, to);
            // Centred over the activity's root content view, with no offset.
            window.ShowAtLocation(activity.FindViewById(Android.Resource.Id.Content), GravityFlags.Center, 0, 0);
        }

        public static void PresentGallery(this Activity activity, IEnumerable<string> imageUrls, int selectedIndex = 0, bool animated = true, Action<GalleryActivity> completionHandler = null)
        {
            var intent = new Intent(activity, typeof(GalleryActivity));
            NavigationBridge.FinishedNavigating = navigatedPage =>
            {
                var galleryActivity = navigatedPage as GalleryActivity;

                if (galleryActivity != null)
                    galleryActivity.Initialize(imageUrls, selectedIndex);

                completionHandler?.Invoke(galleryActivity);
            };

            activity.StartActivity(intent);
        }

        public static void ShowInvitAssoActivity(this Activity activity)
        {
            // Starts with no extras and no callback.
            var intent = new Intent(activity, typeof(InvitAssoActivity));
            activity.StartActivity(intent);
        }
    }
}
