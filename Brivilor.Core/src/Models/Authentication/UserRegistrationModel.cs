namespace Brivilor.Core.Models.Authentication;

/// <summary>
/// Body of the internal registration request.
/// </summary>
public class UserRegistrationModel
{
    public string? UserName { get; set; }
    public string? Password { get; set; }
    public string? ConfirmPassword { get; set; }
    public string? FirstName { get; set; }
    public string? LastName { get; set; }
    public string[]? Roles { get; set; }
}
