/*
 * Resets a password using a user id, a code and a new password typed twice. TryResetPassword
 * checks the registered rules first and sends nothing if any rule fails. It then passes UserId,
 * Code and Password to the authentication service and returns the response, or null when
 * validation fails or the call throws.
 */
using Brivilor.Common.Services.Authentication;
using Brivilor.Core;
using Brivilor.Core.Bindable;
using Brivilor.Core.Validation;
using Refit;

namespace Brivilor.Common.ViewModels;

public class PasswordResetViewModel : BaseViewModel
{
    private IRefitAuthent authentService;

    public string UserId { get; set; }
    public string Code { get; set; }
    public string Password { get; set; }
    public string PasswordConfirmation { get; set; }

    static PasswordResetViewModel()
    {
        RegisterValidators();
    }

    public PasswordResetViewModel(IRefitAuthent authentService)
    {
        this.authentService = authentService;
    }

    public async Task<ApiResponse<object>> TryResetPassword()
    {
        if (!Validate(true))
        {
            return null;
        }

        try
        {
            // UserId and Code have no validation rules, so they are sent exactly as the caller set
            // them.
            var result = await authentService.ValidationChangePassword(UserId, Code, Password);

            App.Current.LogAppCenter("[PasswordResetViewModel][TryResetPassword] Reset password", new Dictionary<string, string>
            {
                { "IdUser", UserId.ToString() }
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
        FluentValidation.CreateDescriptor<PasswordResetViewModel>(descriptor =>
        {
            // Password must be present and pass both the Length(6) check and the Password rule.
            // The confirmation must be present and equal Password, so a mismatch stops the
            // request.
            descriptor
                .AddRules(m => m.Password).Required("Validation.Users.Password.Required").Length(6, invalidMessage: "Validation.Users.Password.Length").Password("Validation.Users.Password.Invalid")
                .AddRules(m => m.PasswordConfirmation).Required("Validation.ChangePassword.PasswordConfirmation.Required").Compare(model => model.Password, invalidMessage: "Validation.ChangePassword.PasswordConfirmation.MustMatch");
        });
    }

    /// <summary>
    /// All four fields are cleared, including UserId and Code, so they must be set again before
    /// another reset.
    /// </summary>
    public void Reset()
    {
        UserId = null;
        Code = null;
        Password = null;
        PasswordConfirmation = null;
    }
}
