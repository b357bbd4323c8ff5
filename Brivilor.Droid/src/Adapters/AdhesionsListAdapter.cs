/*
 * Binds membership rows for an AdhesionsFragment: partner name, member name, sorted activity
 * names, partner icon and a delete button. The fragment supplies the media service used for icons
 * and carries out deletions, and the adapter holds it until disposal. OnCollectionChanged is
 * overridden to do nothing, so changes to the collection show only after Rebuild posts
 * NotifyDataSetChanged to the main thread.
 */
using System;
using System.Collections.ObjectModel;
using Brivilor.Droid.Activities;
using Brivilor.Droid.Core.Adapters;
using Brivilor.Common.Models.Brivilor;
using System.Collections.Specialized;
using System.Linq;
using Android.Widget;
using Android.Views;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.IconFonts;
using Brivilor.Droid.Core.Theme;
using Brivilor.Common.Services.Medias;
using Brivilor.Droid.Extensions;
using AndroidX.Fragment.App;

namespace Brivilor.Droid.Adapters
{
    public class AdhesionsListAdapter : ObservableCollectionAdapter<Adhesion>
    {
        public AdhesionsFragment Fragment { get; private set; }

        public AdhesionsListAdapter(AdhesionsFragment fragment, int resource, ObservableCollection<Adhesion> items) : base(fragment.Activity, resource, items)
        {
            this.Fragment = fragment;
        }

        protected override void PrepareView(Adhesion item, View view, int position, bool isNew)
        {
            view.FindViewById<FontTextView>(Resource.Id.name).Text = item.Partenaire?.Name;

            var txtNameOfMember = view.FindViewById<FontTextView>(Resource.Id.adhesion_nameofmember);
            // The member name is built from the profile's first and last names, skipping empty
            // ones. Without a profile, the current app user's name is shown instead.
            if (item?.Profil != null)
            {
                var profilAdherent = item.Profil;
                txtNameOfMember.Text = $@"Adhérent: {string.Join(" ", new[]
                {
                    profilAdherent?.FirstName,
                    profilAdherent?.LastName
                }.Where(p => !string.IsNullOrEmpty(p))
                    .ToArray())}";
            }
            else
            {
                txtNameOfMember.Text = $@"Adhérent: {BrivilorDroidApp.Current.User.Name}";
            }

            // A null activity list counts as zero. With more than one activity the label gets a
            // plural "s", and the names are sorted by Libeller and joined with spaces, e.g.
            // "Activités: Danse Judo".
            var activitiesCount = item.Adherent.Activites?.Count() ?? 0;

            if (activitiesCount > 0)
            {
                view.FindViewById<FontTextView>(Resource.Id.adhesion_activity).Text = $"Activité{(activitiesCount > 1 ? "s" : string.Empty)}: {string.Join(" ", item.Adherent.Activites.OrderBy(p => p.Libeller).Select(p => p.Libeller).ToArray())}";
            }
            else
            {
                view.FindViewById<FontTextView>(Resource.Id.adhesion_activity).Text = "L'adhérent n'est lié à aucune activité";
            }

            var btnDelete = view.FindViewById<FontButton>(Resource.Id.buttonDelete);
            // The tag holds the adhesion id rather than the position. The handler parses it back
            // to a Guid and looks it up in Items, so it finds the right item even if positions
            // have shifted.
            btnDelete.Tag = item.Id.ToString();
            
            // The handler is attached only on a newly created view, which gives one subscription
            // per button across reuses.
            if (isNew)
            {
                btnDelete.Click += OnBtnDeleteClicked;
            }

            var icon = view.FindViewById<ImageView>(Resource.Id.img_partenaire_icon);
            // The icon is drawn in two stages. First, a bitmap generated from the icon info is
            // placed on a category-coloured background. Then, if the partner has a media URL, that
            // image replaces it.
            var imgInfo = Fragment.MediaService.GetMainIcon(item.Partenaire);
            if (imgInfo == null)
            {
                icon.SetImageBitmap(null);
            }
            else
            {
                var strokeColor = Resource.Color.white;
                var backgroundColor = AppTheme.GetCatIconColor(imgInfo.CategoryClass, Resource.Color.primaryColor);

                var wrapperSize = Context.DpFromPx(Context.Resources.GetDimension(Resource.Dimension.detail_icone_height));
                // Multicolour icons fill the whole wrapper. Single-colour icons get half of it, so
                // the coloured background shows around the glyph.
                var imageSize = (int)Math.Floor(imgInfo.IsMultiColorIcon ? wrapperSize : wrapperSize / 2);
                icon.SetScaleType(ImageView.ScaleType.CenterInside);
                icon.SetBackgroundResource(backgroundColor);

                icon.SetImageBitmap(imgInfo.ToBitmap(Context, imageSize, strokeColor));
            }
            var size = (int)Context.Resources.GetDimension(Resource.Dimension.detail_icone_height);
            var url = Fragment.MediaService.GetMediaUrl(item.Partenaire, size, size);
            // NoPlaceholder leaves the generated icon visible until the download arrives. On
            // success, the callback switches to FitCenter and clears the coloured background
            // behind the photo.
            if (!string.IsNullOrEmpty(url))
            {
                PicassoBuilder.With(icon.Context)
                   .Load(url)
                   .NoPlaceholder()
                   .Into(icon, () =>
                   {
                       icon.SetScaleType(ImageView.ScaleType.FitCenter);
                       icon.SetBackgroundResource(Resource.Color.transparent);
                   });
            }
        }

        public void Rebuild()
        {
            Fragment.InvokeOnMainThread(() =>
            {
                NotifyDataSetChanged();
            });
        }

        /// <summary>
        /// Empty override: the base collection-change handling does not run here.
        /// </summary>
        protected override void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        void OnBtnDeleteClicked(object sender, EventArgs e)
        {
            // A missing or unparseable tag is ignored. If no item has the id, FirstOrDefault
            // passes null to DeleteAdhesion.
            var idAsString = (sender as View)?.Tag?.ToString();
            if (!string.IsNullOrEmpty(idAsString))
            {
                Guid id;
                if (Guid.TryParse(idAsString, out id))
                {
                    Fragment.DeleteAdhesion(Items.FirstOrDefault(p => p.Id == id));
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The fragment reference is cleared before the base disposal runs.
            Fragment = null;
            base.Dispose(disposing);
        }
    }
}
