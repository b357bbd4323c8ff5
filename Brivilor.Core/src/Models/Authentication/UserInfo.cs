namespace Brivilor.Core.Models.Authentication;

/// <summary>
/// Body of the account update request.
/// </summary>
public class UserInfo
{
    public string? Gender { get; set; }
    public string? LastName { get; set; }
    public string? FirstName { get; set; }
    public string? UserEmail { get; set; }
    public DateTime? BirthDate { get; set; }
    public string? PhoneNumber { get; set; }
}
