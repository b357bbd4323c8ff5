/*
 * Runs a screen where the user types an invitation code, has it checked by the view model, then
 * chooses whether the membership is for themself or for a family member, and confirms it. Panels
 * are faded in and out so only the current step shows. ShowCodeSelection sets the starting state
 * in OnCreate, ShowCodeResult follows each code check that reached the network, and the two target
 * buttons and the family picker decide when the save panel appears. Work awaited on the view model
 * comes back through InvokeOnMainThread before views are touched, and closing goes through
 * Finish(bool), which reports the outcome to OnClosed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Widget;
using Brivilor.Common.Models;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.ViewModels;
using Brivilor.Droid.Core.Binders;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.Helpers;
using Brivilor.Droid.Core.UI.Controls;
using Android.Content;
using Android.Content.PM;
using Brivilor.Core.Helpers;
using Android.Text;
using Brivilor.Droid.Core.UI.Extensions;
using Android.Views;
using Refit;
using Brivilor.Core.Validation;

namespace Brivilor.Droid.Activities
{
    /// <summary>
    /// The listed configuration changes are handled by the activity itself, so rotating or toggling
    /// the keyboard keeps this instance, its view model and the panel state instead of recreating
    /// them.
    /// </summary>
    [Activity(Theme = "@style/Theme.App", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.Keyboard, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class AddAdhesionActivity : Brivilor.Droid.Core.Activities.FragmentActivityBase, IFieldBinderContainer
    {
        private FontTextView lblTitle;
        private FontTextView lblResultPartenaire;
        private FontTextView lblResultName;
        private FontEditText txbUsername;
        private Android.Views.View pnlCodeSelection;
        private Android.Views.View pnlCodeResultSuccess;
        private Android.Views.View pnlCodeResultError;
        private Android.Views.View pnlUserSelection;
        private Android.Views.View pnlUserTypeSelection;
        private Android.Views.View pnlSave;
        public override int ResourceIdFragmentContainer => 0;
        protected override int ResourceLayoutId => Resource.Layout.activity_add_adhesion;
        protected override int ResourceIdLoaderView => Resource.Id.lblLoaderMessage;
        /// <summary>
        /// Holds only the code binder, set in OnCreate.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IAndroidFieldBinder> Bindings { get; set; }
        public Adhesion Adhesion { get; set; }
        public System.Action<Adhesion, System.Action<bool>> SaveAdhesion { get; set; }
        /// <summary>
        /// Called by Finish(bool) after the activity finishes, with true only when ValidateAdhesion
        /// succeeded.
        /// </summary>
        public System.Action<bool> OnClosed { get; set; }
        public AddAdhesionViewModel ViewModel { get; set; }
        /// <summary>
        /// Supplies the picker items and creates and saves new members; it is read without a null
        /// check, so it must be set before the username field is tapped.
        /// </summary>
        public UserFamilyViewModel FamillyViewModel { get; set; }

        #region Lifecycle

        public AddAdhesionActivity()
        {
            // Created in the constructor so the view model already exists when OnCreate binds the
            // code field to it.
            this.ViewModel = BrivilorDroidApp.Current.CreateViewModel<AddAdhesionViewModel>();
        }

        /// <summary>
        /// Closes the keyboard while the window is still up, then finishes, then notifies OnClosed.
        /// </summary>
        private void Finish(bool saved)
        {
            this.CloseKeyboard();
            this.Finish();
            this.OnClosed?.Invoke(saved);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            //Fetch UI Controls
            this.lblTitle = FindViewById<FontTextView>(Resource.Id.lblTitle);
            this.lblResultPartenaire = FindViewById<FontTextView>(Resource.Id.lblResultPartenaire);
            this.lblResultName = FindViewById<FontTextView>(Resource.Id.lblResultName);
            this.pnlCodeSelection = FindViewById(Resource.Id.pnlCodeSelection);
            this.pnlCodeResultSuccess = FindViewById(Resource.Id.pnlCodeResultSuccess);
            this.pnlCodeResultError = FindViewById(Resource.Id.pnlCodeResultError);
            this.pnlUserSelection = FindViewById(Resource.Id.pnlUserSelection);
            this.pnlUserTypeSelection = FindViewById(Resource.Id.pnlUserTypeSelection);
            this.pnlSave = FindViewById(Resource.Id.pnlSave);

            //Set Events
            this.FindViewById<Core.UI.Controls.FontButton>(Resource.Id.btnCancel).Click += (s, e) => this.Finish(false);
            // Click handlers return void, so the async save is awaited inside the lambda.
            this.FindViewById<Core.UI.Controls.FontButton>(Resource.Id.btnOk).Click += async (s, e) => await OnSaveClicked(s, e);
            FontEditText txbCode = this.FindViewById<FontEditText>(Resource.Id.txbCode);
            // Fires on every edit, including the text written back by the code converter, so
            // inserting the dash triggers another pass.
            txbCode.TextChanged += async (s, e) =>
            {
                // A code of exactly 11 characters starts validation even when ValidateCodeFormat
                // rejects it; the view model's rules then refuse it before any request is sent.
                if (this.ViewModel.ValidateCodeFormat(txbCode.Text) || txbCode.Text.Length == 11)
                {
                    this.ViewModel.Code = txbCode.Text;
                    await this.ValidateCode();
                }
            };

            this.txbUsername = this.FindViewById<FontEditText>(Resource.Id.txbUsername);
            // Not focusable but clickable, so a tap opens the family picker instead of the
            // keyboard.
            this.txbUsername.Focusable = false;
            this.txbUsername.Clickable = true;
            this.txbUsername.Click += (s, e) => { this.ShowFamilyMemberPicker(); };

            var btnForCurrentUser = this.FindViewById<Core.UI.Controls.FontButton>(Resource.Id.btnForCurrentUser);
            var btnForFamilyMember = this.FindViewById<Core.UI.Controls.FontButton>(Resource.Id.btnForFamilyMember);
            // No member needs choosing for the current user, so the member field is hidden at once
            // and the save panel is shown.
            btnForCurrentUser.Click += (s, e) =>
            {
                btnForCurrentUser.Selected = true;
                btnForFamilyMember.Selected = false;
                this.ViewModel.UserIsTargetUser = true;
                this.pnlUserSelection.FadeOut(animated: false);
                this.pnlSave.FadeIn();
            };
            // The save panel appears only if a member id is already set, for example one picked
            // before switching buttons.
            btnForFamilyMember.Click += (s, e) =>
            {
                btnForCurrentUser.Selected = false;
                btnForFamilyMember.Selected = true;
                this.ViewModel.UserIsTargetUser = false;
                this.pnlUserSelection.FadeIn();
                this.pnlSave.Fade(this.ViewModel.TargetUserId.HasValue);
            };

            var codeBinder = this.ViewModel.TextFieldBinder(txbCode, m => m.Code);
            codeBinder.StringToModelConverter = str =>
            {
                // Once 6 or more characters are typed without a dash, a dash goes in after the
                // fifth. For example "abcdef" becomes "abcde-f".
                if (!string.IsNullOrEmpty(str) && str.Length >= 6 && !str.Contains("-"))
                {
                    // Takes the first five characters, appends '-', then the rest.
                    str = new string(str.Take(5).Concat(new char[] { '-' }).Concat(str.Skip(5)).ToArray());
                    // Writes the dashed text back into the box and puts the cursor at the end so
                    // typing continues after the inserted dash.
                    this.InvokeOnMainThread(() => { txbCode.Text = str; txbCode.SetSelection(str.Length); });
                }
                // Every code is lowercased; a null input stays null.
                str = str?.ToLower();
                return str;
            };
            this.Bindings = new IAndroidFieldBinder[]
            {
                codeBinder
            };
            // Starts with only the code entry panel visible, without animation.
            this.ShowCodeSelection(false);

            // The loader covers Initialize; rebinding and hiding the loader then happen together
            // on the main thread.
            this.ShowLoader();
            TaskHelper.RunInBackground(async () =>
            {
                await this.ViewModel.Initialize();
                this.InvokeOnMainThread(() =>
                {
                    this.ReBindModel();
                    this.HideLoader();
                });
            });
        }

        private void ShowCodeSelection(bool animated)
        {
            this.lblTitle.Text = "Saisir le code d'invitation que vous avez reçu par email";
            this.pnlCodeSelection.FadeIn(animated: animated);
            this.pnlCodeResultSuccess.FadeOut(animated: animated);
            this.pnlCodeResultError.FadeOut(animated: animated);
            this.pnlUserSelection.FadeOut(animated: animated);
            this.pnlUserTypeSelection.FadeOut(animated: animated);
            this.pnlSave.FadeOut(animated: animated);
        }

        /// <summary>
        /// On success the code entry is hidden and the adherent's entity name and full name appear
        /// with the target buttons; on failure the entry stays and the error panel shows. The user
        /// and save panels are always hidden here, so the target must be chosen again after every
        /// check.
        /// </summary>
        private void ShowCodeResult(bool success, bool animated)
        {
            this.CloseKeyboard();
            this.lblTitle.Text = success ? "Choisissez le membre de votre famille concerné par cette adhésion." : "Saisir le code d'invitation que vous avez reçu par email";
            if (success)
            {
                this.lblResultPartenaire.Text = ViewModel.Adherent?.Entite?.Name ?? string.Empty;
                // A missing name part leaves a blank, for example FirstName "Ana" and a null
                // LastName give "Ana ".
                this.lblResultName.Text = $"{ViewModel.Adherent?.FirstName} {ViewModel.Adherent?.LastName}";
            }
            this.pnlCodeSelection.Fade(!success, animated: animated);
            this.pnlCodeResultSuccess.Fade(success, animated: animated);
            this.pnlCodeResultError.Fade(!success, animated: animated);
            this.pnlUserSelection.FadeOut(animated: animated);
            this.pnlUserTypeSelection.Fade(success, animated: animated);
            this.pnlSave.FadeOut(animated: animated);
        }

        private void ShowUserSelection(bool success, bool animated)
        {
            this.pnlCodeSelection.FadeOut(animated: animated);
            this.pnlCodeResultSuccess.FadeIn(animated: animated);
            this.pnlCodeResultError.FadeOut(animated: animated);
            this.pnlUserSelection.FadeIn(animated: animated);
            this.pnlUserTypeSelection.FadeIn(animated: animated);
            // The save panel shows only when a target id is set; it animates only when animated is
            // true and either the current user is the target or an id exists.
            this.pnlSave.Fade(this.ViewModel.TargetUserId.HasValue, animated: animated && (this.ViewModel.UserIsTargetUser || this.ViewModel.TargetUserId.HasValue));
        }

        private void ShowFamilyMemberPicker()
        {
            this.CloseKeyboard();

            // The first entry has text but no Item; OnFamillyMemberChanged treats that combination
            // as a request to create a new member.
            var items = new TextItem<UserProfil>[] { new TextItem<UserProfil>() { Text = "* Un nouveau membre *" } };

            if (this.FamillyViewModel.Items != null)
            {
                items = items.Concat(this.FamillyViewModel.Items.Select(p =>
                {
                    TextItem<UserProfil> item = new TextItem<UserProfil>();
                    // Joins only non-empty name parts, so FirstName "Ana" with an empty LastName
                    // gives "Ana".
                    item.Text = string.Join(" ", new string[] { p.FirstName, p.LastName }.Where(e => !String.IsNullOrEmpty(e)).ToArray());
                    item.Item = p;
                    return item;
                }).OrderBy(p => p.Text)).ToArray();
            }

            new AlertDialog.Builder(this)
                .SetNegativeButton("Annuler", delegate { })
                .SetItems(items.Select(p => p.Text).ToArray(), (s, e) =>
                {
                    var item = items[e.Which];
                    this.OnFamillyMemberChanged(item);
                })
                .Show();
        }

        private void OnFamillyMemberChanged(TextItem<UserProfil> item)
        {
            // An item with an Id is applied directly, and so is a null item or one with empty
            // text, which sets TargetUserId to null and hides the save panel. Only an entry
            // without an Id but with text goes on to create a member.
            if(item?.Item?.Id != null || string.IsNullOrEmpty(item?.Text))
            {
                ViewModel.TargetUserId = item?.Item?.Id;
                this.txbUsername.Text = item?.Text;
                pnlSave.Fade(ViewModel.TargetUserId.HasValue);
                return;
            }

            // Captured by the callbacks below and replaced by the saved result, so the redirect
            // reads the Id the save returned.
            UserProfil profil = FamillyViewModel.CreateFamilyMember();

            Action redirect = null;
            Action<bool> familyMemberSaved = null;
            Action<UserProfil, System.Action<bool>> executeSave = null;

            // Set before StartActivity so the hook is ready for the edit screen; it hands over the
            // new profile and two callbacks. Each `x = x ?? new` keeps the same delegate instance
            // if the hook runs more than once.
            NavigationBridge.FinishedNavigating = (activity) =>
            {
                (activity as EditFamilyMemberInfoActivity).UserProfil = profil;

                (activity as EditFamilyMemberInfoActivity).OnClosed = familyMemberSaved = familyMemberSaved ?? new Action<bool>(saved =>
                                {
                                    // Only a saved member is applied: its Id becomes the target,
                                    // its joined name fills the field and the save panel shows.
                                    if (saved)
                                    {
                                        this.InvokeOnMainThread(redirect = redirect ?? new Action(() =>
                                         {
                                             ViewModel.TargetUserId = profil.Id;
                                             this.txbUsername.Text = string.Join(" ", new string[] { profil.FirstName, profil.LastName }.Where(p => !string.IsNullOrEmpty(p)).ToArray());
                                             pnlSave.Fade(ViewModel.TargetUserId.HasValue);
                                         }));
                                    }
                                });
                (activity as EditFamilyMemberInfoActivity).ExecuteSave = executeSave = executeSave ?? new Action<UserProfil, System.Action<bool>>((member, callback) =>
                {
                    // The save runs off the UI thread; success needs IsSuccess, profil is replaced
                    // only by a non-null result, and the callback runs on the main thread.
                    TaskHelper.RunInBackground(async () =>
                    {
                        var it = await FamillyViewModel.SaveFamilyMember(member);
                        var success = it?.IsSuccess ?? false;
                        if (success && it.Result != null)
                        {
                            profil = it.Result;
                        }
                        this.InvokeOnMainThread(() => callback?.Invoke(success));
                    });
                });
            };

            Intent intent = new Intent(this, typeof(EditFamilyMemberInfoActivity));
            this.StartActivity(intent);
        }

        /// <summary>
        /// Clears both result panels first. The loader and a result panel appear only when a
        /// request was sent; if local validation fails or the device is offline, nothing else is
        /// shown apart from the connection alert.
        /// </summary>
        private async Task ValidateCode()
        {
            var showLoader = false;
            var success = false;

            this.CloseKeyboard();
            this.pnlCodeResultSuccess.FadeOut(animated: true);
            this.pnlCodeResultError.FadeOut(animated: true);
            if (this.ValidateBindings() && this.ViewModel.Validate(true))
            {
                if (BrivilorDroidApp.Current.IsOnline)
                {
                    this.ShowLoader();
                    showLoader = true;
                    var response = await this.ViewModel.ValidateCode();
                    // Counts as success only with a success status and non-null content.
                    success = response?.IsSuccessStatusCode == true && response?.Content != null;
                }
                else
                {
                    this.ShowConnectionRequiredAlert();
                }
            }

            if (showLoader)
            {
                this.HideLoader();
                this.ShowCodeResult(success, animated: true);
            }
        }

        /// <summary>
        /// Checks the binders, then the view model, then connectivity, before sending anything.
        /// </summary>
        private async Task OnSaveClicked(object sender, System.EventArgs e)
        {
            if (this.ValidateBindings())
            {
                if (this.ViewModel.Validate(true))
                {
                    if (BrivilorDroidApp.Current.IsOnline)
                    {
                        this.ShowLoader();
                        var showLoader = true;
                        var success = false;
                        //Finalize Adhesion
                        var result = await this.ViewModel.ValidateAdhesion();

                        success = result?.IsSuccessStatusCode == true && result?.Content != null;
                        if (!success)
                        {
                            this.ShowErrorPopup("Une erreur est survenue.");
                        }

                        if (showLoader && !success)
                        {
                            // On failure the loader is hidden so the user can retry after the
                            // error popup.
                            this.HideLoader();
                        }
                        if (success)
                        {
                            // On success the loader is left up because the activity closes and
                            // reports true.
                            this.Finish(true);
                        }
                    }
                    else
                    {
                        this.ShowConnectionRequiredAlert();
                    }
                }
            }
        }

        #endregion
    }
}
