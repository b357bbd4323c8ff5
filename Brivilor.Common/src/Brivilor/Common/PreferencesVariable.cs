/*
 * Groups string constants shared across the app. They are setting keys whose values mostly repeat
 * their own names, covering location permission, search, preference-completion and first-launch
 * flags, plus fixed web, e-mail and host values used as link, send and image targets.
 */
namespace Brivilor.Common;

public class PreferencesVariable
{
    public const string UserAuthorizeLocalization = "UserAuthorizeLocalization";

    public const string UserAuthorizeLocalizationValidationDeniedCount =
        "UserAuthorizeLocalizationValidationDeniedCount";

    public const string SearchLocation = "SearchLocation";
    public const string SearchLocationAddress = "SearchLocationAddress";
    public const string SearchActivity = "SearchActivity";

    public const string UserPreferencesCompleted = "UserPreferencesCompleted";
    public const string UrlCGU = "https://www.app.example/info/conditions_generales_d_utilisation";
    public const string UrlMentionsLegales = "https://www.app.example/info/mention_legal";
    public const string UrlMyAsso = "https://www.app.example/offres-partenaire";
    public const string DebugLogsTargetEmail = "technique@app.example";
    public const string FirstLaunchScreenLaunched = "FirstLaunchScreenLaunched";
    /// <summary>
    /// Unlike the other keys, this value differs from the constant's name, so anything stored under
    /// this key is found under "dbg".
    /// </summary>
    public const string ShowDebugTools = "dbg";
    public const string DynamicLinkHostUrl = "links.app.example";

    public const string DefaultScheduleMediaUrl = "https://www.app.example/assets/images/sport-at-home.jpg";
}
