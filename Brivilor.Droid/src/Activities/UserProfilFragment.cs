/*
 * Shows and edits the user's profile. Civility, last and first name, birth date, phone and email
 * are bound to UserProfilViewModel, and the email field is disabled. Civility and birth date
 * cannot be typed: tapping them opens a list dialog or a date picker, which writes both the view
 * model and the field text. Loading runs Initialize in the background, then ReBindModel on the
 * main thread. Save validates the fields, checks the connection, calls TrySave and pops the
 * fragment once the success popup is dismissed.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Provider;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using System;
using System.Linq.Expressions;
using Java.Lang;
using Java.Text;
using Brivilor.Common.ViewModels;
using Brivilor.Core.Helpers;
using Brivilor.Droid.Core;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Binders;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.UI;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Droid.Core.UI.Extensions;

namespace Brivilor.Droid.Activities
{
    public class UserProfilFragment : FragmentBase, ILoaderController
    {
        protected override int ResourceLayoutId => Resource.Layout.user_profil_activity;

        private View _loaderView;

        public bool ShouldShowLoader { get; set; }
        public View LoaderView => _loaderView ?? (_loaderView = View.FindViewById(Resource.Id.loader));
        public INavigationController NavigationController { get; }

        public UserProfilViewModel ViewModel { get; private set; }

        public UserProfilFragment(INavigationController navigationController)
        {
            NavigationController = navigationController;
        }

        protected override void CreateViewModel()
        {
            ViewModel = BrivilorDroidApp.Current.CreateViewModel<UserProfilViewModel>();
        }

        protected override void RetrieveViews(View rootView)
        {
            rootView.FindViewById<FontButton>(Resource.Id.change_password_button).Click += async (s, e) => await Save();
            var civility = rootView.FindViewById<FontEditText>(Resource.Id.civility_edittext);
            // Not focusable, so tapping the field opens the civility picker instead of the
            // keyboard.
            civility.Focusable = false;
            civility.Clickable = true;
            civility.Click += (s, e) => ShowCivilityPicker();

            var birthDate = rootView.FindViewById<FontEditText>(Resource.Id.birthdate_edittext);
            // The same pattern as civility: a tap opens the date picker instead of letting the
            // user type.
            birthDate.Focusable = false;
            birthDate.Clickable = true;
            birthDate.Click += (s, e) => ShowBirthDatePicker();

            var email = rootView.FindViewById<FontEditText>(Resource.Id.email_edittext);
            // Disabled so the email cannot be changed here; it is still bound below, so its value
            // is displayed.
            email.Enabled = false;

            this.ShowLoader();
            TaskHelper.RunInBackground(async () =>
            {
                await ViewModel.Initialize();
                this.InvokeOnMainThread(() =>
                {
                    this.ReBindModel();
                    this.HideLoader();
                });
            });
        }

        protected override IEnumerable<IAndroidFieldBinder> PrepareBindings()
        {
            // These fields are looked up again from the fragment's View rather than kept in fields
            // as in RetrieveViews.
            var txbCivility = View.FindViewById<FontEditText>(Resource.Id.civility_edittext);
            var txbLastname = View.FindViewById<FontEditText>(Resource.Id.lastname_edittext);
            var txbFirstname = View.FindViewById<FontEditText>(Resource.Id.firstname_edittext);
            var txbBirthDate = View.FindViewById<FontEditText>(Resource.Id.birthdate_edittext);
            var txbPhone = View.FindViewById<FontEditText>(Resource.Id.phone_edittext);
            var txbEmail = View.FindViewById<FontEditText>(Resource.Id.email_edittext);

            var birthdateBinder = ViewModel.TextFieldBinder(txbBirthDate, m => m.BirthDate);
            // Parses text in dd/MM/yyyy using the current UI culture. For example, "05/03/1990"
            // gives 5 March 1990 marked as UTC, while empty or non-matching text gives null.
            birthdateBinder.StringToModelConverter = (str) =>
            {
                DateTime? result = null;
                if (!string.IsNullOrEmpty(str) && DateTime.TryParseExact(str, "dd/MM/yyyy", System.Globalization.CultureInfo.CurrentUICulture, System.Globalization.DateTimeStyles.None, out var date))
                {
                    // SpecifyKind only sets the Kind flag; the date and time values stay the same.
                    result = DateTime.SpecifyKind(date, DateTimeKind.Utc);
                }

                return result;
            };
            // A null date becomes null text, and any other date is written in the same dd/MM/yyyy
            // format the parser expects.
            birthdateBinder.ModelToStringConverter = (dt) => dt?.ToString("dd/MM/yyyy");

            return new IAndroidFieldBinder[]
            {
                ViewModel.TextFieldBinder(txbCivility, m => m.Civilite),
                ViewModel.TextFieldBinder(txbLastname, m => m.Lastname),
                ViewModel.TextFieldBinder(txbFirstname, m => m.Firstname),
                birthdateBinder,
                ViewModel.TextFieldBinder(txbPhone, m => m.PhoneNumber),
                ViewModel.TextFieldBinder(txbEmail, m => m.Email)
            };
        }

        private void ShowCivilityPicker()
        {
            this.CloseKeyboard();
            // The cancel button has no handler, so it only closes the dialog.
            var builder = new AlertDialog.Builder(this.Context).SetNegativeButton(@"Annuler", (EventHandler<DialogClickEventArgs>)null);
            builder.SetItems(ViewModel.Civilities, (s, e) =>
            {
                // e.Which is the index of the tapped entry in the same Civilities array given to
                // SetItems.
                ViewModel.Civilite = ViewModel.Civilities[e.Which];
                // The field text is set directly because choosing from the dialog does not go
                // through the binder.
                View.FindViewById<FontEditText>(Resource.Id.civility_edittext).Text = ViewModel.Civilite;
            })
            .Show();
        }

        private void ShowBirthDatePicker()
        {
            // The picker opens on today's date when no birth date is set.
            var birthDate = ViewModel.BirthDate ?? DateTime.Today;
            this.CloseKeyboard();
            var pickerDialog = new DatePickerDialog(this.Context, Resource.Style.DialogTheme, (s, e) =>
           {
               // The chosen date goes straight to the view model, and the field is updated in the
               // binder's dd/MM/yyyy format so that later parsing stays consistent.
               ViewModel.BirthDate = e.Date;
               View.FindViewById<FontEditText>(Resource.Id.birthdate_edittext).Text = ViewModel.BirthDate?.ToString("dd/MM/yyyy");
           }, birthDate.Year, birthDate.Month - 1, birthDate.Day);
            pickerDialog.SetTitle(@"Sélectionnez la date");
            // Limits the picker to dates up to now, so a future birth date cannot be chosen.
            pickerDialog.DatePicker.SetMaxDate(DateTime.Now);
            pickerDialog.Show();
        }

        private async Task Save()
        {
            bool canGoBack = false;
            bool validated = false;
            this.CloseKeyboard();
            // The && short-circuits, so ViewModel.Validate is skipped when a field binding fails
            // validation.
            if (this.ValidateBindings() && ViewModel.Validate())
            {
                if (BrivilorDroidApp.Current.IsOnline)
                {
                    // Set only on the path that shows the loader, so HideLoader at the end runs
                    // only when the loader was shown.
                    validated = true;
                    this.ShowLoader();
                    var response = await ViewModel.TrySave();
                    // A null response counts as a failure. The server's reason phrase is shown
                    // when there is one, and a generic message otherwise.
                    canGoBack = response?.IsSuccessStatusCode ?? false;
                    if (!canGoBack)
                    {
                        Activity.ShowErrorPopup(response?.ReasonPhrase ?? @"Une erreur est survenue");
                    }
                }
                else
                {
                    // When offline, no loader is shown and nothing is saved.
                    Activity.ShowConnectionRequiredAlert(true, true);
                }
            }

            if (canGoBack)
            {
                // Popping the fragment waits until the success popup is dismissed.
                Activity.ShowSuccessPopup(@"Vos informations ont été enregistrées", dismissCallback: () => NavigationController.PopFragment());
            }
            if(validated) this.HideLoader();
        }
    }
}
