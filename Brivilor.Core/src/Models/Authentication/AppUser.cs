/*
 * Holds a user's fixed identifier and an optional, changeable login.
 */
namespace Brivilor.Core.Models.Authentication;

public class AppUser
{
    public string Id { get; }
    public string? Login { get; set; }

    public AppUser(string id)
    {
        Id = id;
    }
}
