/*
 * Reads and writes two app preferences. One is a per-email flag recording that the first-launch
 * screen was shown. The other is a debug-tools switch under the key "dbg", which is removed rather
 * than stored as false.
 */
using Brivilor.Core;
using Brivilor.Core.Helpers;

namespace Brivilor.Common.Services;

public class PreferencesService
{
    public bool IsFirstLaunchScreenShown(string email = null)
    {
        email ??= App.Current.User?.Email;
        // When no email is available, from the argument or the current user, the screen counts as
        // already shown and the setter stores nothing.
        return string.IsNullOrEmpty(email) ||
               App.Current.PreferencesManager.GetValue<bool>($"FirstLaunchScreenLaunched:{email}", false);
    }

    public void SetIsFirstLaunchScreenShown(string email = null)
    {
        email ??= App.Current.User?.Email;
        if (!string.IsNullOrEmpty(email))
        {
            App.Current.PreferencesManager.SetValue($"FirstLaunchScreenLaunched:{email}", true);
        }
    }

    public bool ShowDebugTools()
    {
        var defaultValue = false;
        return App.Current.PreferencesManager.GetValue<bool>("dbg", defaultValue);
    }

    public void SetShowDebugTools(bool show)
    {
        if (show)
        {
            App.Current.PreferencesManager.SetValue("dbg", show);
        }
        else
        {
            App.Current.PreferencesManager.RemoveValue("dbg");
        }
    }
}
