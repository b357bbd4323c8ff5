/*
 * Fills the rows of a NotificationsFragment's list, one per entity notification, with its type,
 * date, text, read state and entity icon or image. Read toggling goes back to the fragment. Each
 * row's toggle button carries the notification id in its Tag, and one shared click handler finds
 * the matching item and calls Fragment.ToggleRead. Scrolling near the end of the list starts the
 * view model's next-page load in the background. The constructor subscribes the scroll handler,
 * and Dispose removes it and drops the fragment reference.
 */
using Java.Lang;
using System;
using Android.Views;
using Android.Widget;
using Android.Database;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Brivilor.Droid.Core.Adapters;
using Android.Webkit;
using Android.Text;
using Android.Content;
using Brivilor.Droid.Activities;
using Brivilor.Common.Models.Brivilor;
using Android.Graphics;
using Android.Graphics.Drawables;
using Brivilor.Droid.Core.IconFonts;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Common.Services.Medias;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Common.Models;
using Brivilor.Droid.Extensions;
using Brivilor.Droid.Core.Theme;
using Brivilor.Core.Helpers;
using Brivilor.Common.Models.Brivilor.Enum;

namespace Brivilor.Droid.Adapters
{
    public class NotificationsListAdapter : ObservableCollectionAdapter<EntiteNotification>
    {
        public NotificationsFragment Fragment { get; private set; }

        public NotificationsListAdapter(NotificationsFragment fragment, int resource, ObservableCollection<EntiteNotification> items)
            : base(fragment.Activity, resource, items)
        {
            Fragment = fragment;
            // Subscribed for the adapter's lifetime; Dispose unsubscribes it.
            Fragment.ListView.ScrollStateChanged += OnScrollStateChanged;
        }

        protected override void PrepareView(EntiteNotification item, View view, int position, bool isNew)
        {
            // A notification counts as read once it has a read date. Adherent-only notifications
            // get a lock icon before the type icon.
            var isRead = item.Notification?.ReadDate != null;
            var isPrivate = item.Notification?.Public == NotificationPublicType.Adherent;
            // Partner article and event notifications show the type label with the publish date as
            // dd/MM/yyyy; other types show the type label with their date text.
            var actionSimpleText = (item.Notification?.Type != NotificationType.NewArticleByPartner && item.Notification?.Type != NotificationType.NewEventByPartner)
                    ? string.Format("{0} - {1}", item.Notification?.Type.GetLibelle(), item.Notification?.TexteDate)
                    : string.Format("{0} - {1:dd/MM/yyyy}", item.Notification?.Type.GetLibelle(), item.Notification?.PublishDate);
            // Each icon name is wrapped in braces; the doubled braces are escapes in the
            // interpolated string.
            view.FindViewById<FontTextView>(Resource.Id.notifitem_item_action).DisplayIcon(
                $"{(isPrivate ? "{mdi-lock} " : string.Empty)}{{{item.Notification?.Type.GetIcon()}}}",
                text: actionSimpleText
            );
            view.FindViewById<FontTextView>(Resource.Id.notifitem_title).Text = item.Entite?.Name ?? string.Empty;
            view.FindViewById<FontTextView>(Resource.Id.notifitem_content).Text = item.Notification?.Content;

            var buttonToggleRead = view.FindViewById<FontButton>(Resource.Id.notifitem_toggle_read_button);
            buttonToggleRead.Selected = !isRead;
            // Stored as text so OnBtnToggleReadClicked can parse the Guid back at click time.
            buttonToggleRead.Tag = item.Notification.Id.ToString();
            // The handler is attached only when the row view is first created, so a reused view
            // never gets a second subscription. Because the id is read from the Tag at click time,
            // the handler follows whatever item the view now shows.
            if (isNew)
            {
                buttonToggleRead.Click += OnBtnToggleReadClicked;
            }

            view.FindViewById(Resource.Id.notifitem_is_new).Visibility = isRead ? ViewStates.Invisible : ViewStates.Visible;
            view.SetBackgroundResource(isRead ? Resource.Drawable.background_with_border_off : Resource.Drawable.background_with_border);

            var imageView = view.FindViewById<ImageView>(Resource.Id.notifitem_image);
            // With a main icon, a bitmap of it is drawn on the category colour. Single-colour
            // icons use half the logo size converted to dp, multi-colour icons the full size,
            // rounded down.
            var mainIcon = Fragment.MediaService.GetMainIcon(item.Entite);
            if (mainIcon == null)
            {
                imageView.SetImageBitmap(null);
            }
            else
            {
                var defaultColor = Resource.Color.icon01_light;
                var color = AppTheme.GetCatIconColor(mainIcon.CategoryClass, Resource.Color.icon00_tertiary_color);
                float sizeIconRef = Context.DpFromPx(((global::Android.Content.Context)Context).Resources.GetDimension(Resource.Dimension.logo_height));
                int sizeIcon = (int)System.Math.Floor(!mainIcon.IsMultiColorIcon ? sizeIconRef / 2 : sizeIconRef);
                imageView.SetScaleType(ImageView.ScaleType.CenterInside);
                imageView.SetBackgroundResource(color);
                imageView.SetImageBitmap(mainIcon.ToBitmap(Context, sizeIcon, defaultColor));
            }

            // When the entity has a media URL, the image is loaded over the icon. The callback
            // given to Into then switches to fit-center on the sample background.
            int px = (int)((global::Android.Content.Context)Context).Resources.GetDimension(Resource.Dimension.logo_height);
            string url = Fragment.MediaService.GetMediaUrl(item.Entite, px, px);
            if (!string.IsNullOrEmpty(url))
            {
                Context.With().Load(url).NoPlaceholder().Into(imageView, () =>
                {
                    imageView.SetScaleType(ImageView.ScaleType.FitCenter);
                    imageView.SetBackgroundResource(Resource.Drawable.icon_sample);
                }, null);
            }
        }

        /// <summary>
        /// Posts the change notification to the main thread, so it can be called from background
        /// work.
        /// </summary>
        public void Rebuild()
        {
            Fragment.InvokeOnMainThread(() => this.NotifyDataSetChanged());
        }

        /// <summary>
        /// Left empty, so collection change events cause no action here; Rebuild notifies the list
        /// instead.
        /// </summary>
        protected override void OnCollectionChanged(System.Object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        private void OnBtnToggleReadClicked(object sender, System.EventArgs e)
        {
            // A missing or unparsable tag is ignored. If no item matches the id, ToggleRead
            // receives null.
            Guid id;
            string idStr = (sender as View)?.Tag?.ToString();
            if (!string.IsNullOrEmpty(idStr) && Guid.TryParse(idStr, out id))
            {
                var foundItem = (from i in this.Items
                                 where i.Notification.Id == id
                                 select i).FirstOrDefault();

                Fragment.ToggleRead(foundItem?.Notification);
            }
        }

        private void OnScrollStateChanged(object sender, global::Android.Widget.AbsListView.ScrollStateChangedEventArgs e)
        {
            // Loads once the last visible position is within one page of the end. For example,
            // with 40 items, a page size of 20 and the last visible position at 25: 15 ≤ 20, so it
            // loads. No load starts while one is running or when no page remains.
            if (Items.Count - e.View.LastVisiblePosition <= Fragment.ViewModel.PageSize && !Fragment.ViewModel.IsLoading && Fragment.ViewModel.HasNextPage)
            {
                // Started in the background so the scroll callback returns at once.
                TaskHelper.RunInBackground(async () =>
                {
                    await Fragment.ViewModel.LoadNextPage();
                });
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribes before dropping the fragment, so the list view's event no longer
            // references this adapter.
            if (Fragment?.ListView != null)
            {
                Fragment.ListView.ScrollStateChanged -= OnScrollStateChanged;
            }
            Fragment = null;

            base.Dispose(disposing);
        }
    }
}
