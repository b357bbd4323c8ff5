/*
 * Edits an address in a form with name, street, zip and city fields. Address, SaveAddress and
 * OnClosed are set from outside. OnCreate binds the four text fields to the view model, loads the
 * view model from Address on a background task, and rebinds the fields on the main thread while a
 * loader is shown. On save, the bindings and the view model are validated and connectivity is
 * checked. The edits are then applied onto Address and handed to SaveAddress, whose callback
 * either closes the screen or shows an error.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.ViewModels;
using Brivilor.Core.Validation;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Binders;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.UI.Controls;
using BinderExt = Brivilor.Droid.Core.Binders.UIBinderExtensions;
using Task = System.Threading.Tasks.Task;
using UIExtensions = Brivilor.Droid.Core.UI.Extensions.UIExtensions;

namespace Brivilor.Droid.Activities
{
    [Activity(
        Theme = "@style/Theme.App",
        ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden,
        WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public class EditAddressActivity : FragmentActivityBase, IFieldBinderContainer
    {
        public override int ResourceIdFragmentContainer => 0;

        protected override int ResourceLayoutId => Resource.Layout.activity_address_edit;

        protected override int ResourceIdLoaderView => Resource.Id.layout_loader;

        public IEnumerable<IAndroidFieldBinder> Bindings { get; set; }

        public Address Address { get; set; }

        /// <summary>
        /// Save operation supplied by the caller. It receives the edited address and a completion
        /// callback that takes whether the save succeeded.
        /// </summary>
        public Action<Address, Action<bool>> SaveAddress { get; set; }

        /// <summary>
        /// Invoked after the activity finishes: true when it closes after a successful save, false
        /// when it is cancelled.
        /// </summary>
        public Action<bool> OnClosed { get; set; }

        public EditAddressViewModel ViewModel { get; }

        public EditAddressActivity()
        {
            // Built in the constructor so the view model already exists when OnCreate creates
            // bindings against it.
            ViewModel = BrivilorDroidApp.Current.CreateViewModel<EditAddressViewModel>();
        }

        /// <summary>
        /// Overload of Activity.Finish that also reports the outcome. The inner this.Finish() takes
        /// no arguments, so it resolves to the base method. OnClosed runs after the activity has
        /// been asked to finish.
        /// </summary>
        private void Finish(bool saved)
        {
            UIExtensions.CloseKeyboard(this);
            this.Finish();
            OnClosed?.Invoke(saved);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            FindViewById<FontButton>(Resource.Id.btn_address_cancel).Click += (s, e) => Finish(false);
            FindViewById<FontButton>(Resource.Id.btn_address_save).Click += OnSaveClicked;

            var etName = FindViewById<FontEditText>(Resource.Id.et_address_name);
            var etAddress = FindViewById<FontEditText>(Resource.Id.et_address_address);
            var etZip = FindViewById<FontEditText>(Resource.Id.et_address_zip);
            var etCity = FindViewById<FontEditText>(Resource.Id.et_address_city);

            // Each binder ties one edit text to a view model property. The set is exposed through
            // Bindings as this IFieldBinderContainer's collection.
            Bindings = new IAndroidFieldBinder[]
            {
                BinderExt.TextFieldBinder(ViewModel, etName, m => m.Name),
                BinderExt.TextFieldBinder(ViewModel, etAddress, m => m.Address),
                BinderExt.TextFieldBinder(ViewModel, etZip, m => m.ZipCode),
                BinderExt.TextFieldBinder(ViewModel, etCity, m => m.City)
            };

            // The loader stays visible until the background load completes and the fields are
            // refreshed.
            this.ShowLoader((string)null);

            Brivilor.Core.Helpers.TaskHelper.RunInBackground(async () =>
            {
                await ViewModel.Initialize(this.Address);

                // Initialize is awaited off the UI thread, so rebinding the views and hiding the
                // loader are sent back to the main thread.
                this.InvokeOnMainThread(() =>
                {
                    this.ReBindModel();

                    this.HideLoader();
                });
            });
        }

        private void OnSaveClicked(object sender, EventArgs e)
        {
            // Short-circuit: the view model is validated only after every field binding passes.
            if (this.ValidateBindings() && ViewModel.Validate())
            {
                if (BrivilorDroidApp.Current.IsOnline)
                {
                    this.ShowLoader();

                    // The edits are applied to the address passed in. The result goes to
                    // SaveAddress and is not persisted here.
                    var editedAddress = ViewModel.ApplyTo(this.Address);

                    this.SaveAddress?.Invoke(editedAddress, saved =>
                    {
                        // On success the loader is left up because the activity closes. On failure
                        // it is hidden so the form can be edited again.
                        if (saved)
                        {
                            this.Finish(true);
                        }
                        else
                        {
                            this.HideLoader();
                            this.ShowErrorPopup("Une erreur est survenue.");
                        }
                    });
                }
                else
                {
                    // When offline, nothing is applied or handed to SaveAddress.
                    this.ShowConnectionRequiredAlert();
                }
            }
        }
    }
}
