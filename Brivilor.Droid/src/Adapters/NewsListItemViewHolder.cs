/*
 * Binds one row of a mixed news and event list. BindView picks an event or news preparer from the
 * runtime type of NewsItem.Object. Both preparers fill the same header fields. Only for the
 * selected row do they build HTML content, load it into the row's WebView and load a header image
 * sized from the screen width. For events, date, time, place, price and link sections are appended
 * after the event's own content. SetWebContent wraps the content in a fixed page template and
 * caches the page height reported by CustomWebViewClient under the row position. A per-holder load
 * counter lets only the latest load write its height.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Droid.Core.Adapters;
using Brivilor.Droid.Core.IconFonts;
using Brivilor.Common.Services.Medias;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Droid.Core.UI.Extensions;
using Android.Net.Http;
using Android.Content.Res;
using Brivilor.Droid.Extensions;

namespace Brivilor.Droid.Adapters
{
    public class NewsListItemViewHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder
    {
        /// <summary>
        /// False until the first BindView on this holder completes, so isNew is true only on that
        /// first bind.
        /// </summary>
        private bool _isBound = false;

        /// <summary>
        /// Increased by every SetWebContent call. A height callback compares its captured value
        /// with this field to learn whether a newer load has started since.
        /// </summary>
        private int _loadIndex = 0;

        /// <summary>
        /// Page that hosts the content: SetWebContent replaces the _BODY_ marker with the content
        /// string. Margins are zeroed and the background is transparent so the page sits flush
        /// inside the row.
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
                            font-size: 16px;
                            color: #333;
                            font-familly: 'HelveticaNeue';
                            background-color: transparent;
                        }
                        a { color: #333; text-decoration: none; }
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
        /// Body heights reported by the page script, keyed by adapter position. SetWebContent reads
        /// the entry back so an unchanged height is not rewritten.
        /// </summary>
        private Dictionary<int, int> _cachedHeights = new Dictionary<int, int>();

        public NewsListItemViewHolder(View itemView) : base(itemView) { }

        /// <summary>
        /// Runs on every bind, including reuse for a different item. The new click listener
        /// replaces the previous one and captures the current item. An Object that is neither Event
        /// nor News leaves the row with only the cleared background.
        /// </summary>
        public void BindView(NewsItem item, int position, bool isSelected, Action<NewsItem> onItemClick, IMediaService mediaService)
        {
            View view = ItemView;
            bool isNew = !_isBound;
            view.SetOnClickListener(new ClickListener(() => { onItemClick?.Invoke(item); }));

            // Clears any earlier background before a preparer sets the one for the selected or
            // unselected state.
            view.SetBackgroundResource(0);
            if (item.Object is Event)
            {
                PrepareEventView(item.Object as Event, view, position, isNew, isSelected, mediaService);
            }
            else if(item.Object is News)
            {
                PrepareNewsView(item.Object as News, view, position, isNew, isSelected, mediaService);
            }

            _isBound = true;
        }

        private void PrepareEventView(Event item, View view, int position, bool isNew, bool isSelected, IMediaService mediaService)
        {
            // The date shows one day as dd/MM/yyyy, or a range of two such dates when begin and
            // end fall on different calendar days.
            string dateFormatDisplay = "{0:dd/MM/yyyy}";
            if (item.BeginDate.Date != item.EndDate.Date)
            {
                dateFormatDisplay = "{0:dd/MM/yyyy} - {1:dd/MM/yyyy}";
            }

            view.FindViewById<FontTextView>(Resource.Id.newsitem_type_icon).DisplayIcon("mdi-calendar", "Événement");
            view.FindViewById<FontTextView>(Resource.Id.newsitem_title).Text = item.Titre;
            view.FindViewById<FontTextView>(Resource.Id.newsitem_date).Text = string.Format(dateFormatDisplay, item.BeginDate, item.EndDate);
            view.FindViewById<FontTextView>(Resource.Id.newsitem_chevron).DisplayIcon(isSelected ? "fas-chevron-down" : "fas-chevron-right");

            bool isAdherent = item.Adherent;
            view.FindViewById(Resource.Id.newsitem_adherent_banner).Visibility = isAdherent ? ViewStates.Visible : ViewStates.Gone;

            // HTML is built only for the selected row; unselected rows just hide the content area
            // further down.
            if (isSelected)
            {
                StringBuilder htmlBuilder = new StringBuilder(item.Contenu);

                string fromWord = "À partir de";
                // Times drop zero minutes: 9:00 shows as 09h and 9:30 as 09h:30. If begin and end
                // differ in hour or minute, the line is a range, e.g. 9:00 to 17:30 gives De 09h à
                // 17h:30. Otherwise it reads À partir de 09h.
                string dateTimeFormatDisplay = item.BeginDate.Minute != 0 ? "{0:HH}h:{0:mm}" : "{0:HH}h";
                if (item.BeginDate.Hour != item.EndDate.Hour || item.BeginDate.Minute != item.EndDate.Minute)
                {
                    fromWord = "De";
                    dateTimeFormatDisplay += (item.EndDate.Minute != 0 ? " à {1:HH}h:{1:mm}" : " à {1:HH}h");
                }

                htmlBuilder.AppendFormat("<div class='content-section'>");
                htmlBuilder.AppendFormat("<div class='title'>Date et horaires</div>");
                htmlBuilder.AppendFormat("<div>{0}</div>", string.Format(dateFormatDisplay, item.BeginDate, item.EndDate));
                htmlBuilder.AppendFormat("<div>{0} {1}</div>", fromWord, string.Format(dateTimeFormatDisplay, item.BeginDate, item.EndDate));
                htmlBuilder.AppendFormat("</div>");

                // Joins the non-blank parts of address, zip code and city with commas. The Lieu
                // section is skipped when all of them are blank, and the joined text is
                // HTML-encoded.
                string eventLocalization = string.Join(", ", new[] { item.Address, item.ZipCode, item.City }.Where(p => !string.IsNullOrWhiteSpace(p)).ToArray());
                if (!string.IsNullOrEmpty(eventLocalization))
                {
                    htmlBuilder.AppendFormat("<div class='content-section'>");
                    htmlBuilder.AppendFormat("<div class='title'>Lieu</div>");
                    htmlBuilder.AppendFormat("<div>{0}</div>", System.Net.WebUtility.HtmlEncode(eventLocalization));
                    htmlBuilder.AppendFormat("</div>");
                }

                // The extra section appears when there is a price or a non-blank URL. A price of 0
                // reads Gratuit. Other prices are formatted with no decimals and the current
                // culture's digit grouping.
                if (item.Price.HasValue || !string.IsNullOrWhiteSpace(item.Url))
                {
                    htmlBuilder.AppendFormat("<div class='content-section'>");
                    htmlBuilder.AppendFormat("<div class='title'>Informations complémentaires</div>");

                    if (item.Price.HasValue)
                    {
                        if (item.Price.Value == 0)
                        {
                            htmlBuilder.AppendFormat("<div>Prix : Gratuit</div>");
                        }
                        else
                        {
                            htmlBuilder.AppendFormat("<div>Prix : {0:N0} €</div>", item.Price.Value);
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(item.Url))
                    {
                        string encodedUrl = System.Net.WebUtility.HtmlEncode(item.Url);
                        // Only absolute http or https addresses become links; any other value is
                        // shown as encoded text.
                        if (IsWebLink(item.Url))
                        {
                            htmlBuilder.AppendFormat("<div>Site internet : <a href='{0}'>{0}</a></div>", encodedUrl);
                        }
                        else
                        {
                            htmlBuilder.AppendFormat("<div>Site internet : {0}</div>", encodedUrl);
                        }
                    }

                    htmlBuilder.AppendFormat("</div>");
                }

                var webView = view.FindViewById<WebView>(Resource.Id.newsitem_webview);
                SetWebContent(webView, htmlBuilder.ToString(), position);

                // The image height is 5/16 of the screen width, rounded up: 1080 px wide gives
                // 337.5, so 338 px. The same size is requested from the media service.
                int displayWidth = view.Context.Resources.DisplayMetrics.WidthPixels;
                int displayHeight = (int)Math.Ceiling(displayWidth * (5.0f / 16));
                var mediaUrl = mediaService.GetMediaUrl(item.MediaId?.ToString(), displayWidth, displayHeight);
                var imageView = view.FindViewById<ImageView>(Resource.Id.eventitem_image);
                imageView.SetRelativeLayoutParametersHeight(displayHeight);
                // With no media URL the image is hidden and its bitmap cleared, so a reused holder
                // does not keep the previous item's picture.
                imageView.Visibility = !string.IsNullOrEmpty(mediaUrl) ? ViewStates.Visible : ViewStates.Gone;
                if (!string.IsNullOrEmpty(mediaUrl))
                {
                    imageView.Context.With()
                        .Load(mediaUrl)
                        .NoPlaceholder()
                        .Into(imageView, () => { }, null);
                }
                else
                {
                    imageView.SetImageBitmap(null);
                }
            }

            // Runs on every bind. A row reused from a selected state gets its content hidden and
            // the bordered background back.
            view.FindViewById(Resource.Id.newsitem_content).Visibility = !isSelected ? ViewStates.Gone : ViewStates.Visible;
            int resId = isSelected ? Resource.Color.cardview_shadow : Resource.Drawable.background_with_border;
            view.SetBackgroundResource(resId);
        }

        /// <summary>
        /// Same header and selection handling as events, but the date is the publication date and
        /// the page holds the news content alone.
        /// </summary>
        private void PrepareNewsView(News item, View view, int position, bool isNew, bool isSelected, IMediaService mediaService)
        {
            view.FindViewById<FontTextView>(Resource.Id.newsitem_type_icon).DisplayIcon("mdi-newspaper", "Actualité");
            view.FindViewById<FontTextView>(Resource.Id.newsitem_title).Text = item.Titre;
            view.FindViewById<FontTextView>(Resource.Id.newsitem_date).Text = string.Format("{0:dd/MM/yyyy}", item.PublicationDate);
            view.FindViewById<FontTextView>(Resource.Id.newsitem_chevron).DisplayIcon(isSelected ? "fas-chevron-down" : "fas-chevron-right");

            bool isAdherent = item.Adherent;
            view.FindViewById(Resource.Id.newsitem_adherent_banner).Visibility = isAdherent ? ViewStates.Visible : ViewStates.Gone;

            if (isSelected)
            {
                var webView = view.FindViewById<WebView>(Resource.Id.newsitem_webview);
                SetWebContent(webView, item.Contenu, position);

                int displayWidth = view.Context.Resources.DisplayMetrics.WidthPixels;
                int displayHeight = (int)Math.Ceiling(displayWidth * (5.0f / 16));
                var mediaUrl = mediaService.GetMediaUrl(item.MediaId?.ToString(), displayWidth, displayHeight);
                var imageView = view.FindViewById<ImageView>(Resource.Id.eventitem_image);
                imageView.SetRelativeLayoutParametersHeight(displayHeight);
                imageView.Visibility = !string.IsNullOrEmpty(mediaUrl) ? ViewStates.Visible : ViewStates.Gone;
                if (!string.IsNullOrEmpty(mediaUrl))
                {
                    imageView.Context.With()
                        .Load(mediaUrl)
                        .NoPlaceholder()
                        .Into(imageView, () => { }, null);
                }
                else
                {
                    imageView.SetImageBitmap(null);
                }
            }

            view.FindViewById(Resource.Id.newsitem_content).Visibility = !isSelected ? ViewStates.Gone : ViewStates.Visible;
            int resId = isSelected ? Resource.Color.cardview_shadow : Resource.Drawable.background_with_border;
            view.SetBackgroundResource(resId);
        }

        /// <summary>
        /// True only when the trimmed text parses as an absolute URI with the http or https scheme;
        /// null or relative input gives false.
        /// </summary>
        private static bool IsWebLink(string url)
        {
            return Uri.TryCreate(url?.Trim(), UriKind.Absolute, out var uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// Loads the content into the WebView and arranges for the reported body height to be
        /// cached under this position.
        /// </summary>
        private void SetWebContent(WebView webView, string content, int position)
        {
            var data = EventTemplate.Replace("_BODY_", content);

            // when item is reused
            if (webView.Tag != null && (int)webView.Tag != position)
            {
                // A tag from another position means this WebView last showed a different row, so a
                // redraw is requested before the new page loads.
                webView.Invalidate();
            }

            // With nothing cached, the comparison value is -2, which a parsed scroll height or the
            // 0 from a failed parse will not equal, so the first report gets stored.
            int height = (_cachedHeights.ContainsKey(position)) ? _cachedHeights[position] : -2;
            // Each call takes a fresh index. The callback below captured this index and drops its
            // result once a later call has moved _loadIndex on, so a slow earlier page cannot
            // overwrite the height for the current one.
            int loadIndex = ++_loadIndex;

            webView.Tag = position;
            // A new client per load, so each callback is bound to its own position and load index.
            webView.SetWebViewClient(new CustomWebViewClient((webHeight) =>
            {
                if (loadIndex != _loadIndex)
                    return;

                // Writes only when the reported height differs from the one cached when this load
                // started.
                if (height != webHeight)
                {
                    _cachedHeights[position] = webHeight;
                }
            }));
            var webViewSettings = webView.Settings;
            webViewSettings.DefaultTextEncodingName = "utf-8";
            // JavaScript must be enabled for the client's EvaluateJavascript call to return the
            // body height.
            webViewSettings.JavaScriptEnabled = true;
            // Loaded as UTF-8 to match the charset declared in the template.
            webView.LoadDataWithBaseURL(null, data, "text/html", "utf-8", null);
            webView.SetBackgroundColor(Android.Graphics.Color.Transparent);
        }
    }

    /// <summary>
    /// The item handed to BindView; its Object is dispatched on by runtime type, Event or News.
    /// </summary>
    public class NewsItem
    {
        public DateTime ReferenceDate { get; set; }
        public object Object { get; set; }
    }
}
