/*
 * Collects a partner's email, name and message, validates them, and sends an invitation through
 * the email service. The signed-in user's email and name are sent as the sender. Validators are
 * registered once in the static constructor, and Reset clears the three form fields.
 */
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.Services.GlobalApi;
using Brivilor.Core;
using Brivilor.Core.Bindable;
using Brivilor.Core.Validation;
using Refit;

namespace Brivilor.Common.ViewModels;

public class InvitAssoViewModel : BaseViewModel
{
    private IRefitEmailService emailService;

    public string EmailPartner { get; set; }
    public string NamePartner { get; set; }
    public string Message { get; set; }

    static InvitAssoViewModel()
    {
        RegisterValidators();
    }

    public InvitAssoViewModel(IRefitEmailService emailService)
    {
        this.emailService = emailService;
    }

    public async Task<ApiResponse<bool>> TrySendInvitation()
    {
        // Validate(true) runs the registered rules. If any rule fails, nothing is sent and null is
        // returned, the same value returned when sending throws.
        if (!Validate(true))
        {
            return null;
        }

        try
        {
            var invit = new InvitAssoModel
            {
                Email = App.Current.User.Email,
                Name = App.Current.User.Name,
                EmailPartner = EmailPartner,
                NamePartner = NamePartner,
                Message = Message,
            };
            var result = await emailService.InvitAsso(invit);

            // The event is logged after the call returns, whatever its status, and carries only
            // the user id.
            App.Current.LogAppCenter("[BrivilorContactViewModel][TrySendInvitation] Send invit asso", new Dictionary<string, string>
            {
                { "IdUser", App.Current.User.Id.ToString() }
            });

            return result;
        }
        catch (Exception ex)
        {
            App.Current.LogError(ex);
        }

        return null;
    }

    private static void RegisterValidators()
    {
        FluentValidation.CreateDescriptor<InvitAssoViewModel>(descriptor =>
        {
            // EmailPartner must be present and in a valid email format. NamePartner and Message
            // only need to be present.
            descriptor
                .AddRules(m => m.EmailPartner).Required("Validation.InvitAssoModel.EmailPartner.Required").Email("Validation.InvitAssoModel.EmailPartner.InvalidFormat")
                .AddRules(m => m.NamePartner).Required("Validation.InvitAssoModel.NamePartner.Required")
                .AddRules(m => m.Message).Required("Validation.InvitAssoModel.Message.Required");
        });
    }

    public void Reset()
    {
        EmailPartner = null;
        NamePartner = null;
        Message = null;
    }
}
