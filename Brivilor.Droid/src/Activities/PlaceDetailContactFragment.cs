/*
 * Contact form section of the place detail, shown only when the partner profile has an email.
 * Initialize gives the partner to a ContactDetailViewModel, and the text field is bound to its
 * Question. The send button validates both the bindings and the view model, requires a connection,
 * and sends. On failure it shows the reason; on success it clears the field, resets the view model
 * and confirms.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Views;
using AndroidX.Fragment.App;
using Brivilor.Common.ViewModels.Detail;
using Brivilor.Core.Validation;
using Brivilor.Droid.Activities;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Binders;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.UI;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Droid.Core.UI.Extensions;

namespace Brivilor.Droid.Activities
{
    public class PlaceDetailContactFragment : FragmentBase, IDetailFragment, ILoaderController
    {
        public Guid IdEntite { get; set; }
        public EntitieViewModel EntitieViewModel { get; set; }
        public ContactDetailViewModel ViewModel { get; }
        /// <summary>
        /// Decides whether the activity adds this section and shows its toolbar button.
        /// </summary>
        public bool HasData => !string.IsNullOrEmpty(EntitieViewModel?.Partenaire?.Profil?.Email);

        public bool ShouldShowLoader { get; set; }
        /// <summary>
        /// Looked up from the fragment's view on first access and cached, so it requires the view
        /// to exist.
        /// </summary>
        public View LoaderView => this._loaderView ?? (this._loaderView = View.FindViewById(Resource.Id.loaderView));

        private FontEditText _txbContact;
        private View _loaderView;

        protected override int ResourceLayoutId => Resource.Layout.placedetailContact;

        public PlaceDetailContactFragment()
        {
            this.ViewModel = BrivilorDroidApp.Current.CreateViewModel<ContactDetailViewModel>();
        }

        /// <summary>
        /// Runs after the activity has set EntitieViewModel, so the partner is available to copy.
        /// </summary>
        public Task Initialize(bool forceReload)
        {
            this.ViewModel.Asso = this.EntitieViewModel?.Partenaire;

            return Task.CompletedTask;
        }

        protected override void RetrieveViews(View rootView)
        {
            rootView.FindViewById<FontButton>(Resource.Id.btnContactSend).Click += async delegate
            {
                await TrySendContact();
            };

            this._txbContact = rootView.FindViewById<FontEditText>(Resource.Id.txbContact);

            // Hidden until the activity has sized and positioned all sections.
            rootView.Visibility = ViewStates.Invisible;
        }

        /// <summary>
        /// Ties the text field to Question, so ValidateBindings and the view model both see the
        /// typed text.
        /// </summary>
        protected override IEnumerable<IAndroidFieldBinder> PrepareBindings()
        {
            return new IAndroidFieldBinder[]
            {
                UIBinderExtensions.TextFieldBinder(this.ViewModel, this._txbContact, m => m.Question)
            };
        }

        #region Privates
        /// <summary>
        /// validated tracks whether the loader was shown, and success tracks whether the clean-up
        /// and confirmation run.
        /// </summary>
        private async Task TrySendContact()
        {
            var validated = false;
            var success = false;

            // The && stops early, so view model validation runs only after the field bindings
            // pass.
            if (IFieldBinderContainerExtensions.ValidateBindings(this) && ((ValidationContainer)this.ViewModel).Validate(force: true))
            {
                if (BrivilorDroidApp.Current.IsOnline)
                {
                    validated = true;
                    this.ShowLoader();

                    var sendContactresult = await this.ViewModel.TrySendContact();
                    // A null result or null Content counts as failure, and its ReasonPhrase,
                    // possibly null, is shown.
                    success = sendContactresult?.Content ?? false;

                    if (!success)
                    {
                        this.Activity.ShowErrorPopup(sendContactresult?.ReasonPhrase);
                    }
                }
                else
                {
                    this.Activity.ShowConnectionRequiredAlert();
                }
            }

            // The loader is hidden only when it was shown, which is only on the online path.
            if (validated)
            {
                this.HideLoader();
            }

            // On success, focus and text are cleared before Reset so the bound field and the view
            // model both start empty.
            if (success)
            {
                this.CloseKeyboard();

                if (this._txbContact.HasFocus)
                {
                    this._txbContact.ClearFocus();
                }

                this._txbContact.Text = string.Empty;
                this.ViewModel.Reset();

                this.Activity.ShowSuccessPopup("Votre message a été envoyé !");
            }
        }

        #endregion
    }
}
