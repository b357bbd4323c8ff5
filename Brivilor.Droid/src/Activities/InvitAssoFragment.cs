/*
 * Collects a partner email, a partner name and a message, binds each field to an
 * InvitAssoViewModel property, and sends an invitation through the view model when the user
 * submits. Send checks the field bindings and view-model validation, then connectivity, shows the
 * loader while the request runs, and reports the outcome in a popup. On success the model, the
 * fields and their validation state are cleared. RetrieveViews must run before PrepareBindings,
 * because the binders use the field references it stores.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Brivilor.Common.ViewModels;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Binders;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.UI;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Droid.Core.UI.Extensions;
using System.Threading.Tasks;
using AndroidX.Fragment.App;

namespace Brivilor.Droid.Activities
{
    public class InvitAssoFragment : FragmentBase, ILoaderController
    {
		FontEditText? _txbAssoEmail;
		FontEditText? _txbAssoName;
		FontEditText? _txbQuestion;

        private Android.Views.View? _loaderView;

        protected override int ResourceLayoutId => Resource.Layout.fragment_inviting_asso;

        public bool ShouldShowLoader { get; set; }

        /// <summary>
        /// The loader view is looked up in the fragment's root view on first access and cached, so
        /// the root view must already exist by then.
        /// </summary>
        public Android.Views.View? LoaderView => _loaderView ?? (_loaderView = View.FindViewById(Resource.Id.loaderView));

        /// <summary>
        /// This is set only through the second constructor; the parameterless one leaves it null.
        /// </summary>
        public INavigationController? NavigationController { get; }

        public InvitAssoViewModel ViewModel { get; private set; }

        public InvitAssoFragment()
        {
        }

        public InvitAssoFragment(INavigationController? navigationController) : base()
        {
            NavigationController = navigationController;
        }

        protected override void CreateViewModel()
        {
            ViewModel = BrivilorDroidApp.Current.CreateViewModel<InvitAssoViewModel>();
        }

        protected override void RetrieveViews(View rootView)
        {
			var btnSubmit = rootView.FindViewById<FontButton>(Resource.Id.btnSubmit);
			btnSubmit.Click += async (s, e) => await Send();

			_txbAssoEmail = rootView.FindViewById<FontEditText>(Resource.Id.txbAssoEmail);
            _txbAssoName = rootView.FindViewById<FontEditText>(Resource.Id.txbAssoName);
			_txbQuestion = rootView.FindViewById<FontEditText>(Resource.Id.txbMessage);
        }

        protected override IEnumerable<IAndroidFieldBinder> PrepareBindings()
        {
			yield return ViewModel.TextFieldBinder(_txbAssoEmail, m => m.EmailPartner);
			yield return ViewModel.TextFieldBinder(_txbAssoName, m => m.NamePartner);
			yield return ViewModel.TextFieldBinder(_txbQuestion, m => m.Message);
		}

        private async Task Send()
        {
            bool isSuccess = false;
            bool validated = false;

            this.CloseKeyboard();

            // Because of the short-circuit &&, ViewModel.Validate(true) is skipped when the
            // binding validation fails.
            if (this.ValidateBindings() && ViewModel.Validate(true))
            {
                if (BrivilorDroidApp.Current.IsOnline)
                {
                    validated = true;

                    this.ShowLoader();
                    // A null result or a null Content counts as failure.
                    isSuccess = (await ViewModel.TrySendInvitation())?.Content ?? false;

                    if (!isSuccess)
                    {
						Activity.ShowErrorPopup("Une erreur est survenue");
					}
                }
                else
                {
                    Activity.ShowConnectionRequiredAlert();
                }
            }

			// The reset runs in the success popup's callback: the model, then the three fields,
			// then the binding validation state.
			if (isSuccess)
			{
				Activity.ShowSuccessPopup("Votre invitation a été envoyée !", null, false, true, null, () => {
					ViewModel.Reset();
					_txbAssoEmail.Text = string.Empty;
					_txbAssoName.Text = string.Empty;
					_txbQuestion.Text = string.Empty;
					this.ClearBindingsValidation();
				});
			}

			// validated is true only on the path that called ShowLoader, so the loader is hidden
			// only when it was shown, whether or not the send succeeded.
			if (validated)
			{
				this.HideLoader();
			}
		}
    }
}
