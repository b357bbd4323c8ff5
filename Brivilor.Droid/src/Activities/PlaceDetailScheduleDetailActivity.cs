/*
 * Shows the detail screen for one schedule group, using the SchedulesGroup, Partenaire, Categorie
 * and MediaService properties that callers assign on the instance. OnCreate wires the three
 * buttons and then calls InitializeUI once. InitializeUI builds a single spannable text for
 * labelCours from address, date and feature sections, and renders the profile description as HTML
 * through SetWebContent. It also fills the header text, category icon, price label, button
 * visibility and header image. OpenLink opens the schedule and registration URLs, and
 * SetWebContent shares _loadIndex and _cachedHeights across calls so that only the newest load
 * records a height.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Webkit;
using Android.Widget;
using AndroidX.Core.Content;
using Fonts.Plugin;
using Brivilor.Common.Models;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.Models.Brivilor.Enum;
using Brivilor.Common.Services.Medias;
using Brivilor.Core.Comparers;
using Brivilor.Droid.Adapters;
using Brivilor.Droid.Core;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.Helpers;
using Brivilor.Droid.Core.IconFonts;
using Brivilor.Droid.Core.Theme;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Droid.Extensions;
using Environment = System.Environment;

namespace Brivilor.Droid.Activities
{
    [Activity(Theme = "@style/Theme.App", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public class PlaceDetailScheduleDetailActivity : FragmentActivityBase
    {
        /// <summary>
        /// HTML shell with one _BODY_ placeholder that SetWebContent replaces with the description;
        /// zero margins and a transparent body let the WebView, whose own background is also set
        /// transparent, blend into the screen.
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
        /// Assigned on the instance by the caller rather than read from the intent; InitializeUI
        /// does nothing if SchedulesGroup, Partenaire or Categorie is null, while a null
        /// MediaService only leads to the fallback header image.
        /// </summary>
        public SchedulesGroup SchedulesGroup { get; set; }
        public Entite Partenaire { get; set; }
        public Categorie Categorie { get; set; }
        public IMediaService MediaService { get; set; }

        public override int ResourceIdFragmentContainer => Resource.Id.fragment_container;
        protected override int ResourceLayoutId => Resource.Layout.activity_place_detail_schedule_detail;
        protected override int ResourceIdLoaderView => Resource.Id.layout_loader_full_container;

        #region Lifecycle
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // OpenLink returns false for a null or blank URL, so a tap does nothing then;
            // InitializeUI also hides each button when its URL is empty.
            FindViewById<FontButton>(Resource.Id.buttonScheduleSchedule).Click += (s, e) => OpenLink(SchedulesGroup.Profil?.UrlOnlineSchedule);
            FindViewById<FontButton>(Resource.Id.buttonScheduleRegister).Click += (s, e) => OpenLink(SchedulesGroup.Profil?.UrlInscriptionSchedule);
            FindViewById<FontButton>(Resource.Id.buttonBack).Click += (s, e) => Finish();

            InitializeUI();
        }
        #endregion

        #region Core

        public void InitializeUI()
        {
            // Guard: if any of the three required models is missing, no view is filled and the
            // layout keeps its defaults.
            if (Partenaire == null || SchedulesGroup == null || Categorie == null) return;

            //SchedulesGroup
            bool hasScheduleRRULE = SchedulesGroup.SchedulesRRULE?.Any(x => !x.IsEmpty()) == true;


            //details
            var labelCours = FindViewById<FontTextView>(Resource.Id.labelCours);
            // Accumulates the whole label; sections are appended in the order addresses, dates,
            // features, and the result is set on labelCours once at the end.
            var iconStringBuilder = new IconStringBuilder(labelCours);

            var labelColor = new Color(labelCours.CurrentTextColor);
            var labelSize = labelCours.TextSize;
            // Heading spacing is 12 dp converted to pixels and rounded up, e.g. 12 dp at density
            // 2.625 gives 31.5 px, stored as 32.
            var labelParagraphyStyle = new { LineSpacing = (int)Math.Ceiling(UIExtensions.PxFromDp(labelCours.Context, 12)) };
            // Section-heading style: 7.5% larger than the label's current text size, e.g. 40 px
            // becomes 43 px.
            var labelStyle = new
            {
                Font = Brivilor.Droid.Core.UI.Extensions.UIExtensions.GetDefaultFont(true),
                FontSize = labelSize * 1.075f,
                Color = labelColor,
                ParagraphStyle = labelParagraphyStyle
            };

            // 8 dp spacing used for feature-type titles and for the small gap between date
            // entries.
            var detailParagraphyStyle = new { LineSpacing = (int)Math.Ceiling(UIExtensions.PxFromDp(labelCours.Context, 8)) };
            var detailTitleStyle = new
            {
                Font = Brivilor.Droid.Core.UI.Extensions.UIExtensions.GetDefaultFont(false),
                FontSize = labelSize * 1.075f,
                Color = labelColor,
                ParagraphStyle = detailParagraphyStyle
            };
            // Plain style for individual values at the label's own size and colour.
            var detailValueStyle = new
            {
                Font = Brivilor.Droid.Core.UI.Extensions.UIExtensions.GetDefaultFont(false),
                FontSize = labelSize,
                Color = labelColor
            };

            //web content
            if (!string.IsNullOrEmpty(SchedulesGroup.Profil?.Description))
            {
                var webview = FindViewById<WebView>(Resource.Id.webview);
                // Only one WebView is used, so position 0 is the single key into the height cache;
                // the description is trimmed before insertion into the template.
                SetWebContent(webview, SchedulesGroup.Profil?.Description?.Trim(), 0);
            }

            //adresses
            if (SchedulesGroup.Address?.Any() == true)
            {
                // Addresses are listed only for in-person profiles; a null Online flag counts as
                // in person because only true skips the section.
                if (SchedulesGroup.Profil?.Online != true)
                {
                    iconStringBuilder.AppendText(Environment.NewLine);
                    iconStringBuilder.AppendText($"Lieu du cours{Environment.NewLine}",
                        labelStyle.Font, labelStyle.FontSize, labelStyle.Color, labelStyle.ParagraphStyle.LineSpacing);

                    foreach (var address in SchedulesGroup.Address)
                    {
                        // Each address becomes one line: two spaces of indent, a map-marker icon,
                        // the formatted address, then a newline.
                        iconStringBuilder.AppendText("  ",
                            detailValueStyle.Font, detailValueStyle.FontSize, detailValueStyle.Color);
                        iconStringBuilder.AppendIcon(IconFonts.FindIconForKey("mdi-map-marker"), detailValueStyle.FontSize, detailValueStyle.Color);
                        iconStringBuilder.AppendText(address.FormatAddress(),
                            detailValueStyle.Font, detailValueStyle.FontSize, detailValueStyle.Color);
                        iconStringBuilder.AppendText(Environment.NewLine);
                    }

                    iconStringBuilder.AppendText(Environment.NewLine);
                }
            }

            //dates
            var scheduleDetails = SchedulesGroup.SchedulesDetail?.OrderBy(p => p.NextOccurence())?.ToArray();
            // Details are sorted by NextOccurence ascending; a null SchedulesDetail makes the
            // whole chain null and the section is skipped.
            if (scheduleDetails?.Any() == true)
            {
                iconStringBuilder.AppendText(Environment.NewLine);
                iconStringBuilder.AppendText($"Dates et horaires{Environment.NewLine}",
                    labelStyle.Font, labelStyle.FontSize, labelStyle.Color, labelStyle.ParagraphStyle.LineSpacing);

                foreach (var p in scheduleDetails)
                {
                    // Each date gets its own builder so the size span set below covers only this
                    // entry's trailing gap.
                    var iconDate = new IconStringBuilder(labelCours);

                    var date = p.ToString();

                    iconDate.AppendText("  ",
                        detailValueStyle.Font, detailValueStyle.FontSize, detailValueStyle.Color);

                    iconDate.AppendIcon(IconFonts.FindIconForKey("mdi-calendar-clock"), detailValueStyle.FontSize, detailValueStyle.Color);
                    iconDate.AppendText($" {date}",
                        detailValueStyle.Font, detailValueStyle.FontSize, detailValueStyle.Color);
                    
                    iconDate.AppendText(Environment.NewLine);
                    // Every entry except the last gets an extra newline, and the span below
                    // shrinks that blank line to the 8 dp spacing in pixels instead of a full text
                    // line.
                    if (p != scheduleDetails.Last())
                    {
                        iconDate.AppendText(Environment.NewLine);
                        // The range starts Environment.NewLine.Length characters before the end
                        // and runs to the end, so it covers exactly the newline just appended.
                        iconDate.SetSpan(
                            new AbsoluteSizeSpan(detailTitleStyle.ParagraphStyle.LineSpacing),
                            iconDate.Length() - Environment.NewLine.Length,
                            iconDate.Length(),
                            SpanTypes.ExclusiveExclusive);
                    }

                    iconStringBuilder.Append(iconDate);
                }

                iconStringBuilder.AppendText(Environment.NewLine);
            }

            //features
            if (SchedulesGroup.FeaturesGroups?.Any() == true)
            {
                iconStringBuilder.AppendText(Environment.NewLine);
                iconStringBuilder.AppendText($"Informations{Environment.NewLine}",
                    labelStyle.Font, labelStyle.FontSize, labelStyle.Color, labelStyle.ParagraphStyle.LineSpacing);

                // Features are flattened out of their groups, regrouped by IdFeatureType and
                // ordered by the first feature's FeaturesType.Value using AlphanumComparatorFast.
                var featuresGroups = SchedulesGroup.FeaturesGroups.Select(p => p.Feature)
                    .GroupBy(p => p.IdFeatureType)
                    .OrderBy(p => p.First().FeaturesType.Value, new AlphanumComparatorFast())
                    .ToArray();

                foreach (var featureGroup in featuresGroups)
                {
                    var featureType = featureGroup.First().FeaturesType;

                    // The type title takes its DisplayText from the first feature of the group and
                    // is indented two spaces; the values below it are indented four.
                    iconStringBuilder.AppendText($"  {featureType.DisplayText}{Environment.NewLine}",
                        detailTitleStyle.Font, detailTitleStyle.FontSize, detailTitleStyle.Color, detailTitleStyle.ParagraphStyle.LineSpacing);

                    // Values inside a group are sorted with the same comparer used for the group
                    // order.
                    foreach (var feature in featureGroup.OrderBy(p => p.Value, new AlphanumComparatorFast()))
                    {
                        iconStringBuilder.AppendText($"    {feature.DisplayText}",
                            detailValueStyle.Font, detailValueStyle.FontSize, detailValueStyle.Color);
                        iconStringBuilder.AppendText(Environment.NewLine);
                    }

                    // A blank line separates groups, but none is added after the last group.
                    if (featureGroup != featuresGroups.Last())
                    {
                        iconStringBuilder.AppendText(Environment.NewLine);
                    }
                }
            }

            // The Spannable buffer type keeps the fonts, icons and size spans built above.
            labelCours.SetText(iconStringBuilder, TextView.BufferType.Spannable);

            //base
            FindViewById<FontTextView>(Resource.Id.textViewScheduleName).Text = SchedulesGroup.Profil?.Name;
            FindViewById<FontTextView>(Resource.Id.textViewScheduleOrganizerName).Text = Partenaire.Name;

            //Category icon
            FindViewById<FontTextView>(Resource.Id.layoutItemContainerIcon).DisplayIcon(IconInfo.From(Categorie), Categorie.Name, tintColor: Color.White);
            // Shows a video icon for online profiles and a location icon otherwise.
            FindViewById<FontTextView>(Resource.Id.labelPlace).DisplayIcon(SchedulesGroup.Profil?.Online == true ? "mdi-video" : "mdi-map-marker-radius");

            //price
            var txtPrice = FindViewById<FontTextView>(Resource.Id.textPrice);
            // A missing profile or price type falls into the free case; a Taxe price with
            // PriceValue 12 shows "12 €", and a null or non-positive PriceValue shows the generic
            // paid label.
            switch (SchedulesGroup.Profil?.Price ?? SchedulePriceTypeEnum.Free)
            {
                case SchedulePriceTypeEnum.Taxe:
                    // Lifted comparison: a null PriceValue compares as false, so it takes the else
                    // branch.
                    if (SchedulesGroup.Profil?.PriceValue > 0)
                    {
                        txtPrice.Text = $"{SchedulesGroup?.Profil?.PriceValue} €";
                    }
                    else
                    {
                        txtPrice.Text = "Payant";
                    }

                    break;
                case SchedulePriceTypeEnum.AtDiscretion:
                    txtPrice.Text = "Participation consciente";
                    break;
                default:
                    txtPrice.Text = "Gratuit";
                    break;
            }

            //online / In person
            FindViewById(Resource.Id.textViewOnline).Fade(SchedulesGroup.Profil?.Online ?? false);

            //background color
            var layoutItemContainerIcon = FindViewById(Resource.Id.layoutItemContainerIcon);
            // Rounded background for the category icon, coloured from the colour resource that
            // AppTheme maps to the category class, with a 7 dp corner radius.
            var drawableRedBg = new GradientDrawable();
            drawableRedBg.SetColor((int)new Color(ContextCompat.GetColor(layoutItemContainerIcon.Context, AppTheme.GetCatIconColor(Categorie.Class))));
            drawableRedBg.SetCornerRadius(UIExtensions.PxFromDp(layoutItemContainerIcon.Context, 7));
            layoutItemContainerIcon.SetBackgroundDrawable(drawableRedBg);

            //buttons
            FindViewById<FontButton>(Resource.Id.buttonScheduleSchedule).Fade(!string.IsNullOrEmpty(SchedulesGroup.Profil?.UrlOnlineSchedule));
            // Each action button is visible only when its URL is non-empty.
            FindViewById<FontButton>(Resource.Id.buttonScheduleRegister).Fade(!string.IsNullOrEmpty(SchedulesGroup.Profil?.UrlInscriptionSchedule));

            //image
            var mediaId = SchedulesGroup.Profil?.MediaId;
            var width = Resources.DisplayMetrics.WidthPixels;
            // Caps the image height at a 4:3 ratio of the screen width, e.g. a width of 1080 gives
            // 810 after flooring.
            var heightMax = (int)Math.Floor(width / 1.33333337f);

            // A null mediaId passes a null id, and a null MediaService yields a null URL; both
            // cases end with the fallback image below.
            var imageUrl = MediaService?.GetMediaUrl(mediaId.HasValue ? mediaId.Value.ToString() : null, width, heightMax);
            if (string.IsNullOrEmpty(imageUrl))
            {
                // Fallback header image used when no media URL could be built.
                imageUrl = "https://media.example/assets/images/sport-at-home.jpg";
            }

            var headerImageSeparator = FindViewById(Resource.Id.layoutHeaderImageSeparator);
            headerImageSeparator.Fade(!string.IsNullOrEmpty(imageUrl));

            var imageView = FindViewById<ImageView>(Resource.Id.imageView);
            if (!string.IsNullOrEmpty(imageUrl))
            {
                // Loads the image without a placeholder; the success callback is empty and no
                // error callback is given.
                PicassoBuilder.With(imageView.Context)
                    .Load(imageUrl)
                    .NoPlaceholder()
                    .Into(imageView,
                        () => { }, null);
            }
        }

        /// <summary>
        /// Trims the URL and sends an ACTION_VIEW intent; it returns false for empty input or when
        /// no installed app handles the intent, which raises ActivityNotFoundException. The click
        /// handlers ignore the result.
        /// </summary>
        private bool OpenLink(string url)
        {
            url = url?.Trim();
            if (string.IsNullOrEmpty(url)) return false;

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
        /// Maps a content position to the last height reported for it; -2 stands for no cached
        /// height.
        /// </summary>
        private readonly Dictionary<int, int> _cachedHeights = new();
        /// <summary>
        /// Incremented on each SetWebContent call; each height callback captures its own value and
        /// compares it with this one to drop reports from superseded loads.
        /// </summary>
        private int _loadIndex = 0;
        private void SetWebContent(WebView webView, string content, int position)
        {
            var text = EventTemplate.Replace("_BODY_", content);

            // Tag holds the position of the last load; when the WebView is reused for a different
            // position, it is invalidated before the new content is loaded.
            if (webView.Tag != null && (int)webView.Tag != position)
            {
                webView.Invalidate();
            }

            // For example, the first load of position 0 starts at -2; a callback reporting 300
            // stores 300, and a later callback also reporting 300 leaves the cache unchanged.
            var height = _cachedHeights.ContainsKey(position) ? _cachedHeights[position] : -2;

            var loadIndex = ++_loadIndex;
            webView.Tag = position;
            // The client calls back with a content height, which is cached only if this is still
            // the newest load and the height differs from the value read above.
            webView.SetWebViewClient(new CustomWebViewClient(webHeight =>
            {
                if (loadIndex != _loadIndex)
                {
                    // We're not the current load anymore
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

            // Loaded with a null base URL, so the description's relative links have no site to
            // resolve against.
            webView.LoadDataWithBaseURL(null, text, "text/html", "utf-8", null);
            // Transparent background so the template's transparent body shows the screen behind
            // it.
            webView.SetBackgroundColor(Color.Transparent);
        }
        #endregion
    }
}
