/*
 * Shows a contact form where the user picks a subject from a dialog and types a question, then
 * sends it through BrivilorContactViewModel. CreateViewModel seeds the view model with the
 * optional subject given to the constructor, RetrieveViews wires the send button and the subject
 * picker, and PrepareBindings ties both text fields to the view model. Send validates the bindings
 * and the view model, posts only when online, and on success clears the form once the confirmation
 * popup is dismissed.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Brivilor.Common.Extensions;
using Brivilor.Common.Models.Brivilor.Enum;
using Brivilor.Common.ViewModels.Detail;
using Brivilor.Core.Helpers;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Binders;
using Brivilor.Droid.Core.Extensions;
using Brivilor.Droid.Core.UI;
using Brivilor.Droid.Core.UI.Controls;
using Brivilor.Droid.Core.UI.Extensions;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Brivilor.Droid.Activities;

public class ContactBrivilorFragment : FragmentBase, ILoaderController
{
    private FontEditText _txbSubject;
    private FontEditText _txbQuestion;
    private LinearLayout _lblInfo;
    private View _loaderView;

    protected override int ResourceLayoutId => Resource.Layout.Fragment_ContactBrivilor;

    public bool ShouldShowLoader { get; set; }
    /// <summary>
    /// Looked up from the fragment's view on first access and cached in _loaderView after that.
    /// </summary>
    public View LoaderView => _loaderView ?? (_loaderView = View.FindViewById(Resource.Id.uc_LoaderView));

    public INavigationController NavigationController { get; }
    public EmailSubjectTypeEnums? Subject { get; }

    public BrivilorContactViewModel ViewModel { get; private set; }

    /// <summary>
    /// The subject is optional; SettingsFragment passes Desinscription from its unsubscribe row and
    /// nothing from its contact row.
    /// </summary>
    public ContactBrivilorFragment(INavigationController navigationController, EmailSubjectTypeEnums? subject = null)
    {
        this.Subject = subject;
        this.NavigationController = navigationController;
    }

    protected override void CreateViewModel()
    {
        this.ViewModel = BrivilorDroidApp.Current.CreateViewModel<BrivilorContactViewModel>();
        // Copying the preset subject into the view model lets the subject binder show it as text.
        this.ViewModel.Subject = this.Subject;
    }

    protected override void RetrieveViews(View rootView)
    {
        rootView.FindViewById<FontButton>(Resource.Id.btSend).Click += async (s, e) =>
        {
            await this.Send();
        };

        _txbSubject = rootView.FindViewById<FontEditText>(Resource.Id.txbSubject);
        // Not focusable but clickable, so a tap opens the picker instead of the keyboard and the
        // subject can only be one of the enum values.
        _txbSubject.Focusable = false;
        _txbSubject.Clickable = true;
        _txbSubject.Click += (s, e) =>
        {
            this.ShowSubjectPicker();
        };
        _txbQuestion = rootView.FindViewById<FontEditText>(Resource.Id.txbQuestion);
        _lblInfo = rootView.FindViewById<LinearLayout>(Resource.Id.lblInfo);
        // The info panel shows only for a Desinscription preset; ShowSubjectPicker sets it again
        // on each choice.
        _lblInfo.Visibility = this.Subject.HasValue && this.Subject.Value == EmailSubjectTypeEnums.Desinscription
            ? ViewStates.Visible
            : ViewStates.Gone;
    }

    protected override System.Collections.Generic.IEnumerable<IAndroidFieldBinder> PrepareBindings()
    {
        var subjectBinder = this.ViewModel.TextFieldBinder(_txbSubject, m => m.Subject);
        subjectBinder.ModelToStringConverter = value => value.HasValue ? value.Value.ToText() : null;
        // The field is display-only, so reading it back ignores the text and keeps the enum value
        // the picker stored; a null subject shows as null text.
        subjectBinder.StringToModelConverter = value => this.ViewModel.Subject;

        return
        [
            subjectBinder,
            this.ViewModel.TextFieldBinder(_txbQuestion, m => m.Question)
        ];
    }

    private void ShowSubjectPicker()
    {
        this.CloseKeyboard();
        var items = Enum.GetValues(typeof(EmailSubjectTypeEnums))
            .Cast<EmailSubjectTypeEnums>()
            .Select(p => new Common.Models.TextItem<EmailSubjectTypeEnums>
            {
                Text = p.ToText(),
                Item = p,
            })
            .ToArray();
        // strings keeps the order of items, so the tapped index e.Which selects the matching enum
        // value.
        var strings = items.Select(p => p.Text).ToArray();

        new AlertDialog.Builder(this.Context)
            .SetNegativeButton("Annuler", (EventHandler<DialogClickEventArgs>)null)
            .SetItems(strings, (s, e) =>
            {
                var item = items[e.Which];

                // The view model and the text are both set here; the binder's reverse converter
                // then returns this same value.
                this.ViewModel.Subject = item.Item;
                _txbSubject.Text = item.Text;

                _lblInfo.Visibility = item.Item == EmailSubjectTypeEnums.Desinscription
                    ? ViewStates.Visible
                    : ViewStates.Gone;
            })
            .Show();
    }

    private async Task Send()
    {
        // validated records that the loader was shown, so it is hidden only on that path; the
        // offline branch never shows it.
        var success = false;
        var validated = false;

        this.CloseKeyboard();

        if (this.ValidateBindings() && this.ViewModel.Validate())
        {
            if (BrivilorDroidApp.Current.IsOnline)
            {
                validated = true;

                this.ShowLoader();
                var response = await this.ViewModel.TrySendContact();
                // A null response or null Content counts as failure.
                success = response?.Content ?? false;

                if (!success)
                {
                    this.Activity.ShowErrorPopup("Une erreur est survenue");
                }
            }
            else
            {
                this.Activity.ShowConnectionRequiredAlert(true, true);
            }
        }

        if (success)
        {
            // The form is reset only when the popup is dismissed: view model first, then both
            // fields, then the binding validation marks.
            this.Activity.ShowSuccessPopup("Votre message a été envoyé !", dismissCallback: () =>
            {
                this.ViewModel.Reset();
                _txbSubject.Text = string.Empty;
                _txbQuestion.Text = string.Empty;
                this.ClearBindingsValidation();
            });
        }

        if (validated)
        {
            this.HideLoader();
        }
    }
}
