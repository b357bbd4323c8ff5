/*
 * Holds a family member's first name, last name and birth date for editing. Initialize copies them
 * in from a UserProfil, and ApplyTo writes them back. The static constructor registers the three
 * required-field rules once per type, before any instance is built.
 */
using Brivilor.Common.Models.Brivilor;
using Brivilor.Core.Bindable;
using Brivilor.Core.Validation;

namespace Brivilor.Common.ViewModels;

public class EditFamilyMemberInfoViewModel : BaseViewModel
{
    public string? Firstname { get; set; }
    public string? Lastname { get; set; }
    public DateTime? BirthDate { get; set; }

    static EditFamilyMemberInfoViewModel()
    {
        RegisterValidators();
    }

    public Task Initialize(UserProfil profil)
    {
        // If profil is null, all three fields become null and will fail their required rules.
        Firstname = profil?.FirstName;
        Lastname = profil?.LastName;
        BirthDate = profil?.Birthday;

        return Task.CompletedTask;
    }

    private static void RegisterValidators()
    {
        FluentValidation.CreateDescriptor<EditFamilyMemberInfoViewModel>(descriptor =>
        {
            descriptor
                .AddRules(m => m.Firstname).Required("Validation.FamilyMember.Firstname.Required")
                .AddRules(m => m.Lastname).Required("Validation.FamilyMember.Lastname.Required")
                .AddRules(m => m.BirthDate).Required("Validation.FamilyMember.Birthday.Required");
        });
    }

    /// <summary>
    /// Changes the profil that is passed in and returns that same instance; no copy is made.
    /// </summary>
    public UserProfil ApplyTo(UserProfil profil)
    {
        profil.FirstName = Firstname;
        profil.LastName = Lastname;
        profil.Birthday = BirthDate;

        return profil;
    }
}
