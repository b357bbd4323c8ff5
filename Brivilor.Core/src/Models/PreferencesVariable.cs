namespace Brivilor.Core.Models;

/// <summary>
/// Liste des variables de type Preference (injecter)
/// </summary>
public class PreferencesVariable
{
    /// <summary>
    /// Preference keys shared by the library. Renaming a key orphans values that are already
    /// stored.
    /// </summary>
    public const string AppIdentifier = "AppIdentifier";
    public const string UserEmail = "UserEmail";
    public const string UserConnected = "UserConnected";
    public const string UserJson = "UserJson";
    public const string AccessToken = "AccessToken";
    public const string RefreshToken = "RefreshToken";
}
