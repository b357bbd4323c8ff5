/*
 * Drives a two-step membership flow. ValidateCode checks the entered code and connectivity, looks
 * up the matching adherent and keeps it in Adherent. ValidateAdhesion then builds an Adhesion for
 * the current user, or for TargetUserId when UserIsTargetUser is false, and sends it. Both steps
 * return null on failed validation, offline state or any caught exception, which is logged;
 * otherwise they hand back the raw API response for the caller to inspect.
 */
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.Services.GlobalApi;
using Brivilor.Core;
using Brivilor.Core.Bindable;
using Brivilor.Core.Validation;
using Refit;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Brivilor.Common.ViewModels;

public class AddAdhesionViewModel : BaseViewModel
{
    /// <summary>
    ///     ZZZ99-ZZ999
    /// </summary>
    public const string AdhesionRegexPattern = "^[a-zA-Z0-9]{5}-[a-zA-Z0-9]{5}$";

    /// <summary>
    /// 5 + 1 + 5 = 11, the full length of any code that matches the pattern.
    /// </summary>
    public const int AdhesionCodeLength = 11;

    private AdherentService _adherentService;

    private IRefitProfileService _profileService;

    /// <summary>
    /// Runs once per type before first use, so the validation descriptor exists before any instance
    /// calls Validate.
    /// </summary>
    static AddAdhesionViewModel()
    {
        RegisterValidators();
    }

    public AddAdhesionViewModel(AdherentService adherentService, IRefitProfileService profileService)
    {
        _adherentService = adherentService;
        _profileService = profileService;
    }

    public string Code { get; set; }
    public Guid? TargetUserId { get; set; }
    public bool UserIsTargetUser { set; get; } = true;
    public Adherent Adherent { get; set; }

    public Task Initialize()
    {
        return Task.CompletedTask;
    }

    public async Task<ApiResponse<Adherent>?> ValidateCode()
    {
        try
        {
            if (Validate(true) == false)
                return null;

            if (App.Current.IsOnline == false)
            {
                App.Current.RaiseNetworkRequired();
                return null;
            }

            // Adherent
            var responseGetAdherent = await _adherentService.GetAdherentByCode(Code, TimeSpan.FromSeconds(10));
            // Adherent is set only on a success status and is reset to null otherwise, so a failed
            // lookup also blocks a later ValidateAdhesion. The response is still returned so the
            // caller can read its status.
            Adherent = responseGetAdherent?.IsSuccessStatusCode == true ? responseGetAdherent?.Content : null;

            return responseGetAdherent;
        }
        catch (Exception ex)
        {
            App.Current.LogError(ex);
        }

        return null;
    }

    public async Task<ApiResponse<Guid?>?> ValidateAdhesion()
    {
        try
        {
            // Requires a successful ValidateCode first, since the adhesion is built from the
            // looked-up adherent's Id.
            if (Adherent == null)
                return null;

            if (Validate(true) == false)
                return null;

            if (App.Current.IsOnline == false)
            {
                App.Current.RaiseNetworkRequired();
                return null;
            }

            var adhesion = new Adhesion
            {
                IdAdherent = Adherent.Id,
                IdUser = App.Current.User.Id,
                Valide = true
            };

            // TargetUserId is non-null at this point because of the validator: with Adherent set
            // and UserIsTargetUser false, the Validate call above rejects a missing TargetUserId.
            if (UserIsTargetUser == false) adhesion.IdProfil = TargetUserId!.Value;

            // Adhesion
            var responseAddAdhesion = await _adherentService.AddAdhesion(adhesion, TimeSpan.FromSeconds(10));

            return responseAddAdhesion;
        }
        catch (Exception ex)
        {
            App.Current.LogError(ex);
        }

        return null;
    }

    private static void RegisterValidators()
    {
        FluentValidation.CreateDescriptor<AddAdhesionViewModel>(descriptor =>
        {
            // TargetUserId is required only when another profile is chosen and an adherent is
            // already loaded, so while Adherent is null, the first-step validation ignores it.
            descriptor
                .AddRules(m => m.Code)
                .Required("Validation.Adhesion.Code.Required")
                .Regex(AdhesionRegexPattern, "Validation.Adhesion.Code.InvalidFormat")

                .AddRules(m => m.TargetUserId)
                .ConditionnalyRequired((p, v) => p.UserIsTargetUser == false && p.Adherent != null,
                    "Validation.Adhesion.User.Required");
        });
    }

    public bool ValidateCodeFormat(string code)
    {
        // Uses the same anchored pattern as the Code rule but works on any string and leaves the
        // view model's state and validation results untouched.
        return Regex.IsMatch(code, AdhesionRegexPattern);
    }
}
