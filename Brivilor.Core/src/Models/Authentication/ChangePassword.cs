namespace Brivilor.Core.Models.Authentication;

/// <summary>
/// Body of the password change request.
/// </summary>
public class ChangePassword
{
    public string? UserId { get; set; }
    public string? OldPassword { get; set; }
    public string? NewPassword { get; set; }
    public string? ConfirmPassword { get; set; }
}
