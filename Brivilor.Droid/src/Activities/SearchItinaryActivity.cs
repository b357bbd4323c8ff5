/*
 * Shows itinerary results between two GPS positions in a popup list. The constructor creates the
 * view model and attaches an ItinaryAdapter to the list view. Each ShowItinary call shows the
 * loader and fetches results in the background. It then rebuilds the adapter and hides the loader
 * on the UI thread.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using Brivilor.Common.Models;
using Brivilor.Common.ViewModels;
using Brivilor.Droid.Adapters;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Core.Helpers;

namespace Brivilor.Droid.Activities
{
    public class SearchItinaryActivity : PopupWindow
    {
        public Activity Context { get; }
        public SearchItinaryViewModel ViewModel { get; }
        public ItinaryAdapter ItinaryAdapter { get; private set; }
        
        private ListView _listView;
        private View _loaderView;

        public SearchItinaryActivity(Activity context, View contentView, int width, int height) : base(contentView, width, height)
        {
            Context = context;
            ViewModel = BrivilorDroidApp.Current.CreateViewModel<SearchItinaryViewModel>();

            InitializeView(contentView);
        }

        private void InitializeView(View view)
        {
            _listView = view.FindViewById<ListView>(Resource.Id.lv_activities);
            _listView.Adapter = ItinaryAdapter = new ItinaryAdapter(Context);
            _loaderView = view.FindViewById(Resource.Id.loader);
        }

        public void ShowItinary(GpsPosition from, GpsPosition to)
        {
            // If either position is missing, nothing happens and the loader is never shown.
            if (from == null || to == null) return;

            _loaderView.FadeIn(null, false);

            TaskHelper.RunInBackground(async () =>
            {
                var results = await ViewModel.GetItinary(from, to);
                
                // The adapter and the loader view must be touched on the UI thread, so the results
                // are handed back through the owning activity.
                Context.InvokeOnMainThread(() =>
                {
                    ItinaryAdapter.Rebuild(results);
                    _loaderView.FadeOut(null, true);
                });
            });

        }
    }
}
