/*
 * Shows selectable categories as an indented tree. Each row has the category icon and name, is
 * indented by its depth, and shows a check mark on the right when selected.
 */
using System.Collections.ObjectModel;
using Android.App;
using Android.Views;
using Android.Widget;
using Brivilor.Droid.Core.Adapters;
using Brivilor.Core.ViewModels.List;
using Brivilor.Common.Models;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Droid.Core.IconFonts;
using Brivilor.Droid.Core.UI.Controls;

namespace Brivilor.Droid.Adapters
{
    public class CategoriesAdapter : ObservableCollectionAdapter<SelectableItem<Categorie>>
    {
        public CategoriesAdapter(Activity context, int resource, ObservableCollection<SelectableItem<Categorie>> items) : base(context, resource, items)
        {
        }

        protected override void PrepareView(SelectableItem<Categorie> item, View view, int position, bool isNew)
        {
            var txtbActivity = view.FindViewById<FontTextView>(Resource.Id.places_filters_item_text);
            // Level 1 gets no extra indent; each deeper level adds 15 pixels.
            var paddingLeft = (item.Model.NodeLevel - 1) * 15; //when chidren items, increase the padding

            txtbActivity.DisplayIcon(IconInfo.From(item.Model), item.Model.Name);

            // The indent is added to the right padding rather than the current left padding, so
            // rebinding a recycled row does not stack it. NodeLevel 3 with a right padding of 10
            // gives a left padding of 40.
            txtbActivity.SetPadding(txtbActivity.PaddingRight + paddingLeft, txtbActivity.PaddingTop, txtbActivity.PaddingRight, txtbActivity.PaddingBottom);

            SetSelection(item, txtbActivity);
        }

        private static void SetSelection(SelectableItem<Categorie> item, TextView txtbActivity)
        {
            // A resource id of 0 removes the check mark, so a recycled row that was selected is
            // cleared.
            txtbActivity.SetCompoundDrawablesWithIntrinsicBounds(0, 0, item.IsSelected ? Resource.Drawable.ic_done_black_24dp : 0, 0);
        }
    }
}
