/*
 * Runs the settings screen: each row opens a child fragment through NavigationController, opens a
 * web page, logs out, resets local data, mails the logs or changes the profile picture.
 * RetrieveViews resolves the services and must run before InitializeUI, which uses MediaService to
 * load the header picture; OnViewDidAppeared redraws that header on every appearance after the
 * first. A picture change goes from the EditPicture dialog to ChoosePictureAsync with a camera or
 * picker delegate, shows the bytes at once, then uploads a reduced copy, links its id to the
 * account, refreshes the token and redraws the header.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using Brivilor.Common.Extensions;
using Brivilor.Common.Models.Brivilor.Enum;
using Brivilor.Common.Services.Authentication;
using Brivilor.Common.Services.Cache;
using Brivilor.Common.Services.Medias;
using Brivilor.Core;
using Brivilor.Core.Extensions;
using Brivilor.Core.Services.Authentication;
using Brivilor.Core.Services.Preference;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.IconFonts;
using Brivilor.Droid.Extensions;
using Brivilor.Droid.Helpers;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Storage;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.UI;
using Newtonsoft.Json;
using Refit;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Locations;
using AndroidX.Core.Content;
using Java.IO;
using Brivilor.Droid.Core;
using Brivilor.Droid.Core.UI.Controls;

namespace Brivilor.Droid.Activities
{
    public class SettingsFragment : FragmentBase, ILoaderController
    {
        /// <summary>
        /// False until the first appearance, because RetrieveViews already drew the header; after
        /// that each appearance redraws it from the current user.
        /// </summary>
        private bool _reloadOnShow;
        private View _loaderView;

        /// <summary>
        /// Request codes that OnActivityResult compares with requestCode to decide where the image
        /// comes from.
        /// </summary>
        public const int TAKE_PICTURE = 1;
        public const int PICK_IMAGE = 2;

        /// <summary>
        /// Receives the image bytes, or null for any failure or cancellation, from
        /// OnActivityResult.
        /// </summary>
        private Action<byte[]> _pickComplete;
        private Android.Net.Uri _pictureUri;

        protected override int ResourceLayoutId => Resource.Layout.Fragment_Settings;

        public Common.Services.Medias.IMediaService MediaService { get; private set; }
        public IRefitMediaService RefitMediaService { get; private set; }
        public IAuthenticationService AuthentificationService { get; private set; }
        public IRefitAuthent RefitAuthentificationService { get; private set; }
        public IPreferencesManager PreferencesManager { get; private set; }

        public INavigationController NavigationController { get; }
        public bool ShouldShowLoader { get; set; }
        /// <summary>
        /// Looked up from the fragment's view on first access and cached in _loaderView after that.
        /// </summary>
        public View LoaderView => _loaderView ?? (_loaderView = View.FindViewById(Resource.Id.uc_LoaderView));

        public SettingsFragment(INavigationController navigationController)
        {
            this.NavigationController = navigationController;
        }

        protected override void RetrieveViews(View rootView)
        {
            // Services are resolved here rather than in the constructor; InitializeUI at the end
            // of this method depends on MediaService being set.
            this.MediaService = BrivilorDroidApp.Current.ServiceProvider.GetRequiredService<Common.Services.Medias.IMediaService>();
            this.RefitMediaService = BrivilorDroidApp.Current.ServiceProvider.GetRequiredService<IRefitMediaService>();
            this.AuthentificationService = BrivilorDroidApp.Current.ServiceProvider.GetRequiredService<IAuthenticationService>();
            this.RefitAuthentificationService = BrivilorDroidApp.Current.ServiceProvider.GetRequiredService<IRefitAuthent>();
            this.PreferencesManager = BrivilorDroidApp.Current.ServiceProvider.GetRequiredService<IPreferencesManager>();

            rootView.FindViewById(Resource.Id.itemAccountInfo).Click += (s, e) => this.ShowUserInfos();
            rootView.FindViewById(Resource.Id.itemAccountPassword).Click += (s, e) => this.ShowUserPassword();
            rootView.FindViewById(Resource.Id.itemActivities).Click += (s, e) => this.ShowUserActivities();
            rootView.FindViewById(Resource.Id.itemAddresses).Click += (s, e) => this.ShowUserAddresses();
            rootView.FindViewById(Resource.Id.itemFamily).Click += (s, e) => this.ShowUserFamily();
            rootView.FindViewById(Resource.Id.item_cgu).Click += (s, e) => this.ShowCGU();
            rootView.FindViewById(Resource.Id.item_condition).Click += (s, e) => this.ShowMentionsLegales();
            rootView.FindViewById(Resource.Id.item_logout).Click += (s, e) => this.Logout();
            rootView.FindViewById(Resource.Id.item_reset).Click += async (s, e) => await this.Reset();
            rootView.FindViewById(Resource.Id.item_logs).Click += (s, e) => this.SendLogs();
            rootView.FindViewById(Resource.Id.item_edit_picture).Click += (s, e) => this.EditPicture();
            // The neutral placeholder stays visible unless InitializeUI finds a picture URL to
            // load over it.
            rootView.FindViewById<ImageView>(Resource.Id.img_user).SetImageResource(Resource.Drawable.profil_neutral);

            #region GESTIONS

            // The unsubscribe row opens the same contact form as item_contact, but with the
            // Desinscription subject preset.
            rootView.FindViewById(Resource.Id.item_desinscription).Click += (s, e) => this.SendDesinscription();
            rootView.FindViewById(Resource.Id.item_contact).Click += (s, e) => this.ShowContact();

            rootView.FindViewById(Resource.Id.item_invit_asso).Click += (s, e) => this.ShowInvitAsso();

            #endregion GESTIONS

            // The environment switch row is visible only when the preferences service reports
            // debug tools as enabled.
            rootView.FindViewById(Resource.Id.item_switch_env).Visibility = BrivilorDroidApp.Current.ServiceProvider.GetRequiredService<Common.Services.PreferencesService>().ShowDebugTools() ? ViewStates.Visible : ViewStates.Gone;

            this.InitializeUI();
        }

        private void InitializeUI()
        {
            var user = BrivilorDroidApp.Current.User;
            // Falls back from the name to the email, then to an empty string when there is no
            // user.
            this.View.FindViewById<FontTextView>(Resource.Id.txt_user_name).Text = user?.Name ?? user?.Email ?? string.Empty;
            var imageView = View.FindViewById<ImageView>(Resource.Id.img_user);

            // GetDimension returns pixels as a float, truncated here, and the same size is passed
            // as width and height for the media URL.
            var profilSize = (int)this.Context.Resources.GetDimension(Resource.Dimension.profil_size);
            var profilUrl = this.MediaService.GetMediaUrl(user?.Picture?.ToString(), profilSize, profilSize);

            // With no URL the image view keeps what it already shows.
            if (!string.IsNullOrEmpty(profilUrl))
            {
                PicassoBuilder.With(imageView.Context)
                    .Load(profilUrl)
                    .NoPlaceholder()
                    .Into(imageView);
            }
        }

        public override void OnViewDidAppeared()
        {
            base.OnViewDidAppeared();

            // Skipped on the first appearance, since RetrieveViews has just called InitializeUI.
            if (_reloadOnShow)
            {
                this.InitializeUI();
            }

            _reloadOnShow = true;
        }

        private void ShowWebView(string url)
        {
            // Hands the URL to an ActionView intent, so whichever installed app handles it opens
            // the page.
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
            StartActivity(intent);
        }

        public void ShowUserPassword()
        {
            var fragment = new UserPasswordFragment(this.NavigationController);
            // With no navigation controller the null-conditional call does nothing and no screen
            // opens.
            this.NavigationController?.PushFragment(fragment, "Changement de mot de passe");
        }

        public void ShowUserInfos()
        {
            var fragment = new UserProfilFragment(this.NavigationController);
            this.NavigationController?.PushFragment(fragment, "Mes informations");
        }

        public void ShowUserActivities()
        {
            var fragment = new UserActivitiesFragment(this.NavigationController);
            this.NavigationController?.PushFragment(fragment, "Mes activités");
        }

        public void ShowUserAddresses()
        {
            var fragment = new UserAddressesFragment(this.NavigationController);
            this.NavigationController?.PushFragment(fragment, "Mes adresses");
        }

        public void ShowUserFamily()
        {
            var fragment = new UserFamilyFragment(this.NavigationController);
            this.NavigationController?.PushFragment(fragment, "Ma famille");
        }

        public void ShowCGU()
        {
            this.ShowWebView("https://www.app-site.example/info/conditions_generales_d_utilisation");
        }

        public void ShowMentionsLegales()
        {
            this.ShowWebView("https://www.app-site.example/info/mention_legal");
        }

        public void ShowContact()
        {
            var fragment = new ContactBrivilorFragment(this.NavigationController);
            this.NavigationController?.PushFragment(fragment, "Contactez-nous");
        }

        public void ShowInvitAsso()
        {
            var fragment = new InvitAssoFragment(this.NavigationController);
            this.NavigationController?.PushFragment(fragment, "Inviter un partenaire");
        }

        public void Logout()
        {
            // Logging out sets the app's current user to null.
            BrivilorDroidApp.Current.SetCurrentUser(null, true);
        }

        /// <summary>
        /// Preferences are cleared first, then the cache invalidation is awaited, so Logout runs
        /// only after both stores are emptied.
        /// </summary>
        public async Task Reset()
        {
			// Clear SharedPreferences
			this.PreferencesManager.ClearAllValues();
			// Clear cache
			await CacheServiceExtensions.InvalidateAllAsync(true);

            this.Logout();
        }

		public void SendLogs()
		{
            try
            {
                // The log archive is written to a temporary file in the app's external Documents
                // folder; CreateTempFile makes the name unique between the logs prefix and the
                // .zip suffix.
                var bytesZip = BrivilorDroidApp.Current.GetLogsZip();

				var path = Activity.GetExternalFilesDir(Android.OS.Environment.DirectoryDocuments);
				Java.IO.File file = Java.IO.File.CreateTempFile("logs", ".zip", path);

				Java.IO.OutputStream outStream = new Java.IO.FileOutputStream(file);
				outStream.Write(bytesZip);

				// The file URI is logged and then attached to the mail as ExtraStream.
				var uri = Android.Net.Uri.FromFile(file);
				BrivilorDroidApp.Current.Log($"Zip generated at : {uri}", Microsoft.Extensions.Logging.LogLevel.Information);

				var deviceInfo = BrivilorDroidApp.Current.GetDeviceInfo();
				// The body is a separator line followed by the device info as indented JSON.
				var deviceInfoText = $"-- see attachments --{System.Environment.NewLine}{JsonConvert.SerializeObject(deviceInfo, Formatting.Indented)}";

				Intent email = new Android.Content.Intent(Android.Content.Intent.ActionSend);
                // The message/rfc822 type asks the chooser for apps that handle mail messages.
                email.SetType("message/rfc822");
                email.PutExtra(Android.Content.Intent.ExtraEmail, new string[] { "support@devstudio.example" });
				email.PutExtra(Android.Content.Intent.ExtraSubject, $"Logs Brivilor: {BrivilorDroidApp.Current.User?.Name}");
				email.PutExtra(Android.Content.Intent.ExtraText, deviceInfoText);
				email.PutExtra(Android.Content.Intent.ExtraStream, uri);

				// Only ActivityNotFoundException is caught, which leads to the toast; any other
				// exception from the steps above propagates to the caller.
				StartActivity(Android.Content.Intent.CreateChooser(email, "Send mail..."));
			}
			catch (Android.Content.ActivityNotFoundException)
			{
				Android.Widget.Toast.MakeText(Context, "There are no email clients installed.", ToastLength.Short).Show();
			}
		}

        /// <summary>
        /// Index 0 of items takes a photo and index 1 picks one from files, matching the e.Which
        /// checks below; the negative button only dismisses the dialog.
        /// </summary>
        public void EditPicture()
        {
            string[] items = {
                    "Prendre une photo",
                    "Fichiers / Bibliothèque d'images" };

            AlertDialog dialog = new AlertDialog.Builder(Context)
                .SetTitle("Sélectionnez l'emplacement")
                .SetNegativeButton("Annuler", (EventHandler<DialogClickEventArgs>)null)
                .SetItems(items, async (s, e) =>
                {
                    if (e.Which == 0)
                    {
                        await this.ChoosePictureAsync(OpenCameraAsync);
                    }
                    else if (e.Which == 1)
                    {
                        await this.ChoosePictureAsync(OpenImagePickerAsync);
                    }
                })
                .Show();
        }

        /// <summary>
        /// A null result from the delegate, such as a cancel or a missing camera, ends here with no
        /// preview and no upload.
        /// </summary>
        private async Task ChoosePictureAsync(Func<Task<byte[]>> getPicture)
        {
            var bytes = await getPicture();

            if (bytes != null)
            {
                // Display image
                this.InvokeOnMainThread(() => this.ApplyImage(bytes));

                // Resize image then upload
                var resizeBytes = ImageHelper.ReduceBitmap(bytes, 500, 500);
                // The reduced bytes, passed with 500 by 500 to ReduceBitmap, are what get
                // uploaded; the preview above uses the full bytes. The current user is
                // dereferenced directly, so a user must be set here.
                var idImage = (await this.RefitMediaService.UploadAvatar(
                    new ByteArrayPart(resizeBytes, "photo-profil.jpg", "image/jpg"), BrivilorDroidApp.Current.User.Id, MediaImageTypeEnum.Profil))?.Content;

                // A null response or null Content stops the flow, leaving the local preview in
                // place and the account unchanged.
                if (idImage != null)
                {
                    // Links the uploaded image id to the account; only a successful status code
                    // goes on to the token refresh.
                    var reponse = await this.RefitAuthentificationService.ChangeProfilImage(idImage.Value);

                    if (reponse?.IsSuccessStatusCode == true)
                    {
                        await this.AuthentificationService.RefreshToken(Brivilor.Core.App.Current.PreferencesManager);
                        // The header is redrawn from the server URL only after the token refresh
                        // has been awaited.
                        this.InvokeOnMainThread(() => this.InitializeUI());
                    }
                }
            }
        }

        /// <summary>
        /// Decodes the bytes and scales the bitmap down to the profil_size square before showing
        /// it.
        /// </summary>
        private void ApplyImage(byte[] bytes)
        {
            var profilSize = (int)this.Context.Resources.GetDimension(Resource.Dimension.profil_size);
            Bitmap img = BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length).ScaledToMaxSize(profilSize, profilSize);
            ImageView imgUser = this.View.FindViewById<ImageView>(Resource.Id.img_user);
            Activity.RunOnUiThread(() =>
            {
                // Clearing the drawable first drops whatever image was shown, and Invalidate
                // forces a redraw with the new bitmap.
                imgUser.SetImageDrawable(null);
                imgUser.SetImageBitmap(img);
                imgUser.Invalidate();
            });
        }

        private async Task<byte[]> OpenCameraAsync()
        {
            byte[] bytes = null;

            // When capture is unsupported an error popup appears and null is returned; a cancelled
            // capture also returns null.
            if (Microsoft.Maui.Media.MediaPicker.Default.IsCaptureSupported)
            {
                FileResult photo = await Microsoft.Maui.Media.MediaPicker.Default.CapturePhotoAsync();

                if (photo != null)
                {
                    using Stream sourceStream = await photo.OpenReadAsync();
                    using var memoryStream = new MemoryStream();
                    // The whole photo stream is copied into memory so the caller gets a complete
                    // byte array.
                    await sourceStream.CopyToAsync(memoryStream);
                    return memoryStream.ToArray();
                }
            }
            else
            {
                this.Activity.ShowErrorPopup("Caméra indisponible.");
            }

            return bytes;
        }

        private async Task<byte[]> OpenImagePickerAsync()
        {
            // Unlike the camera path there is no capability check; a cancelled pick returns null.
            FileResult photo = await Microsoft.Maui.Media.MediaPicker.Default.PickPhotoAsync();

            if (photo != null)
            {
                using Stream sourceStream = await photo.OpenReadAsync();
                using var memoryStream = new MemoryStream();
                await sourceStream.CopyToAsync(memoryStream);
                return memoryStream.ToArray();
            }

            return null;
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Every path calls _pickComplete once: null for a non-OK result, an unknown request
            // code, a missing data URI or any exception; otherwise the full bytes read from the
            // URI.
            try
            {
                Android.Net.Uri uri = null;
                if (requestCode == TAKE_PICTURE && resultCode == (int)Android.App.Result.Ok)
                {
                    // For a camera result the URI comes from _pictureUri, not from the returned
                    // intent.
                    uri = this._pictureUri;
                }
                else if (requestCode == PICK_IMAGE && resultCode == (int)Android.App.Result.Ok)
                {
                    if (data?.Data != null)
                    {
                        uri = data.Data;
                    }
                }

                if (uri == null)
                {
                    this._pickComplete?.Invoke(null);
                    return;
                }

                // ContentResolver opens both content and file URIs, and the stream is copied
                // completely before the callback runs.
                using (Stream stream = this.Context.ContentResolver.OpenInputStream(uri))
                {
                    using (var memory = new MemoryStream())
                    {
                        stream.CopyTo(memory);
                        byte[] aImageData = memory.ToArray();

                        this._pickComplete?.Invoke(aImageData);
                    }
                }
            }
            catch (Exception ex)
            {
                BrivilorDroidApp.Current.LogError(ex);
                this._pickComplete?.Invoke(null);
            }

        }

        private void SendDesinscription()
        {
            // Same as ShowContact, except the preset Desinscription subject preselects that
            // subject and shows the form's info panel.
            var fragment = new ContactBrivilorFragment(this.NavigationController, Common.Models.Brivilor.Enum.EmailSubjectTypeEnums.Desinscription);
            this.NavigationController?.PushFragment(fragment, "Contactez-nous");
        }
    }
}
