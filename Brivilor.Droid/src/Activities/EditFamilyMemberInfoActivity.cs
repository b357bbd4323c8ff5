/*
 * Edits a family member's first name, last name and birth date. The flow matches the address
 * editor: UserProfil, ExecuteSave and OnClosed are set from outside. OnCreate binds the fields,
 * loads the view model from UserProfil in the background, then rebinds on the main thread. Save
 * validates, checks connectivity, applies the edits and waits for the ExecuteSave callback. The
 * birth date field cannot be typed into: it is filled from a date picker and converted to and from
 * text with a fixed dd/MM/yyyy pattern.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using AndroidX.Fragment.App;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.ViewModels;
using Brivilor.Core.Validation;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Binders;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Droid.Core.UI.Extensions;
using BinderExt = Brivilor.Droid.Core.Binders.UIBinderExtensions;
using Task = System.Threading.Tasks.Task;
using UIExtensions = Brivilor.Droid.Core.UI.Extensions.UIExtensions;

namespace Brivilor.Droid.Activities
{
    [Activity(
        Theme = "@style/Theme.App",
        ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden,
        WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public class EditFamilyMemberInfoActivity : FragmentActivityBase, IFieldBinderContainer
    {
        public override int ResourceIdFragmentContainer => 0;

        protected override int ResourceLayoutId => Resource.Layout.fragment_edit_family_member_info;

        protected override int ResourceIdLoaderView => Resource.Id.layout_loader;
        
        public IEnumerable<IAndroidFieldBinder> Bindings { get; set; }

        public UserProfil UserProfil { get; set; }

        public Action<UserProfil, Action<bool>> ExecuteSave { get; set; }

        public Action<bool> OnClosed { get; set; }

        public EditFamilyMemberInfoViewModel ViewModel { get; }

        public EditFamilyMemberInfoActivity()
        {
            ViewModel = BrivilorDroidApp.Current.CreateViewModel<EditFamilyMemberInfoViewModel>();
        }

        /// <summary>
        /// Closes the keyboard and finishes the activity, then reports through OnClosed whether it
        /// closed after a save. The parameterless Finish() call goes to the base method.
        /// </summary>
        void Finish(bool saved)
        {
            UIExtensions.CloseKeyboard(this);
            Finish();
            OnClosed?.Invoke(saved);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            FindViewById<FontButton>(Resource.Id.btn_family_member_cancel).Click += (s, e) => this.Finish(false);
            FindViewById<FontButton>(Resource.Id.btn_family_member_save).Click += OnSaveClicked;

            var etFirstname = FindViewById<FontEditText>(Resource.Id.et_family_member_firstname);
            var etLastname = FindViewById<FontEditText>(Resource.Id.et_family_member_lastname);

            var etBirthdate = FindViewById<FontEditText>(Resource.Id.et_family_member_birthdate);
            // Not focusable, so a tap opens the date picker instead of the soft keyboard. The text
            // changes only through the picker.
            etBirthdate.Focusable = false;
            etBirthdate.Clickable = true;
            etBirthdate.Click += (s, e) => this.ShowBirthDatePicker();

            var bindBirthdate = BinderExt.TextFieldBinder(ViewModel, etBirthdate, m => m.BirthDate);
            // Parses the field text with the exact dd/MM/yyyy pattern. Empty or unparsable text
            // gives null instead of throwing. The parsed date is tagged as UTC without shifting
            // its value: "05/03/2010" becomes 5 March 2010 at 00:00 with Kind Utc.
            bindBirthdate.StringToModelConverter = (str) =>
            {
                DateTime? dtResult = null;

                if (!string.IsNullOrEmpty(str) && DateTime.TryParseExact(str, "dd/MM/yyyy", System.Globalization.CultureInfo.CurrentUICulture, System.Globalization.DateTimeStyles.None, out DateTime dt))
                    dtResult = DateTime.SpecifyKind(dt, DateTimeKind.Utc);

                return dtResult;
            };

            // Inverse of the parser above. It writes the same dd/MM/yyyy pattern so the text reads
            // back to the same date, and null maps to null.
            bindBirthdate.ModelToStringConverter = (dt) =>
            {
                if (dt == null)
                {
                    return null;
                }

                return dt.Value.ToString("dd/MM/yyyy");
            };

            this.Bindings = new IAndroidFieldBinder[]
            {
                BinderExt.TextFieldBinder(ViewModel, etFirstname, m => m.Firstname),
                BinderExt.TextFieldBinder(ViewModel, etLastname, m => m.Lastname),
                bindBirthdate
            };

            // The loader covers the form until the background initialization and rebinding finish.
            this.ShowLoader((string)null);

            Brivilor.Core.Helpers.TaskHelper.RunInBackground(async () =>
            {
                await ViewModel.Initialize(this.UserProfil);

                // The view model is loaded off the UI thread, so touching the views has to be sent
                // back to the main thread.
                this.InvokeOnMainThread(() =>
                {
                    this.ReBindModel();
                    this.HideLoader();
                });
            });
        }

        /// <summary>
        /// Opens a date picker seeded with the current birth date, or today when none is set. The
        /// picked date is written to both the view model and the field text.
        /// </summary>
        private void ShowBirthDatePicker()
        {
            var date = ViewModel.BirthDate ?? DateTime.Today;

            // Closed first so the keyboard does not sit under the dialog.
            UIExtensions.CloseKeyboard(this);

            // DatePickerDialog takes a zero-based month, hence date.Month - 1. For example, a
            // March date (Month 3) opens on month index 2. The callback sets the view model first
            // and then formats that value into the field with the same pattern the binder uses.
            var datePicker = new DatePickerDialog(this, Resource.Style.datePickerDialogTheme, (s, e) =>
            {
                ViewModel.BirthDate = e.Date;
                var etBirthdate = FindViewById<FontEditText>(Resource.Id.et_family_member_birthdate);
                etBirthdate.Text = ViewModel.BirthDate?.ToString("dd/MM/yyyy");

            }, date.Year, date.Month - 1, date.Day);

            datePicker.SetTitle("Sélectionnez la date");
            // Caps the picker at the current moment so no future birth date can be chosen.
            datePicker.DatePicker.SetMaxDate(DateTime.Now);
            datePicker.Show();
        }

        private void OnSaveClicked(object sender, EventArgs e)
        {
            // The view model is validated only if every field binding passed first.
            if (this.ValidateBindings() && ViewModel.Validate())
            {
                if (BrivilorDroidApp.Current.IsOnline)
                {
                    this.ShowLoader();

                    // The edits are applied to the profile passed in. ExecuteSave, not this
                    // activity, performs the save.
                    var userProfil = ViewModel.ApplyTo(this.UserProfil);

                    this.ExecuteSave?.Invoke(userProfil, saved =>
                    {
                        // On success the activity closes and reports true. On failure the loader
                        // is hidden and an error popup is shown, leaving the form open.
                        if (saved)
                            Finish(true);
                        else
                        {
                            this.HideLoader();
                            this.ShowErrorPopup("Une erreur est survenue.");
                        }
                    });
                }
                else
                {
                    this.ShowConnectionRequiredAlert();
                }
            }
        }
    }
}
