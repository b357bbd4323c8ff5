/*
 * Wraps the platform key-value Preferences store behind typed get and set calls plus remove,
 * exists and clear. Get and set dispatch on the generic type and support only string, int, bool,
 * double and long. Every operation logs through App.Current. Failures are logged, not rethrown, so
 * callers see the default value, false, or a call that does nothing.
 */
using System;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Storage;

namespace Brivilor.Core.Services.Preference;

public class PreferencesManager : IPreferencesManager
{
    /// <summary>
    /// Récupère la valeur associé a une clé de préférence
    /// Supporte les types CLR []string, int, bool, double, long]
    /// </summary>
    public T? GetValue<T>(string key, T? defaultValue = default)
    {
        try
        {
            // Each branch converts to the exact type that a Preferences.Get overload expects. The
            // boxed result is then cast back to T, which succeeds because T is that same type.
            if (typeof(T) == typeof(string))
            {
                var value = Preferences.Get(key, defaultValue as string);
                // The string branch logs only the key, while the numeric branches also log the
                // value read.
                App.Current.LogDebug($"[Preferences] Reading preference: {key}");

                return (T)(object)value!;
            }

            if (typeof(T) == typeof(int))
            {
                var value = Preferences.Get(key, Convert.ToInt32(defaultValue));
                App.Current.LogDebug($"[Preferences] Reading preference: {key} = {value}");

                return (T)(object)value;
            }

            if (typeof(T) == typeof(bool))
            {
                var value = Preferences.Get(key, Convert.ToBoolean(defaultValue));
                App.Current.LogDebug($"[Preferences] Reading preference: {key} = {value}");

                return (T)(object)value;
            }

            if (typeof(T) == typeof(double))
            {
                var value = Preferences.Get(key, Convert.ToDouble(defaultValue));
                App.Current.LogDebug($"[Preferences] Reading preference: {key} = {value}");

                return (T)(object)value;
            }

            if (typeof(T) == typeof(long))
            {
                var value = Preferences.Get(key, Convert.ToInt64(defaultValue));
                App.Current.LogDebug($"[Preferences] Reading preference: {key} = {value}");

                return (T)(object)value;
            }

            // An unsupported type throws here only to reach the catch below, which logs the error
            // and falls through to return the default.
            throw new InvalidOperationException($"Unsupported type {typeof(T)}");
        }
        catch (Exception ex)
        {
            App.Current.LogError(ex, $"[Preferences] Error reading preference: {key}", LogLevel.Error);
        }

        // Reached only after a caught error; the caller's default is returned unchanged.
        return defaultValue;
    }

    public void SetValue<T>(string key, T newValue)
    {
        try
        {
            if (typeof(T) == typeof(string))
            {
                Preferences.Set(key, newValue as string);
            }
            else if (typeof(T) == typeof(int))
            {
                Preferences.Set(key, Convert.ToInt32(newValue));
            }
            else if (typeof(T) == typeof(bool))
            {
                Preferences.Set(key, Convert.ToBoolean(newValue));
            }
            else if (typeof(T) == typeof(double))
            {
                Preferences.Set(key, Convert.ToDouble(newValue));
            }
            else if (typeof(T) == typeof(long))
            {
                Preferences.Set(key, Convert.ToInt64(newValue));
            }
            else
            {
                // Like reads, an unsupported type is logged by the catch and nothing is stored.
                throw new InvalidOperationException($"Unsupported type {typeof(T)}");
            }

            // Logged only when the write did not throw.
            App.Current.LogDebug($"[Preferences] Writing preference: {key}");
        }
        catch (Exception ex)
        {
            App.Current.LogError(ex, $"[Preferences] Error writing preference: {key}", LogLevel.Error);
        }
    }


    public void RemoveValue(string key)
    {
        try
        {
            // Removing a key that is absent is not treated as an error here.
            Preferences.Remove(key);

            App.Current.LogDebug($"[Preferences] Removing preference: {key}");
        }
        catch (Exception ex)
        {
            App.Current.LogError(ex, $"[Preferences] Error removing preference: {key}", LogLevel.Error);
        }
    }

    public bool Exist(string key)
    {
        try
        {
            var hasKey = Preferences.ContainsKey(key);

            App.Current.LogDebug($"[Preferences] Checking if preference exists: {key} = {hasKey}");
            return hasKey;
        }
        catch (Exception ex)
        {
            App.Current.LogError(ex, $"[Preferences] Error checking if preference exists: {key}", LogLevel.Error);

            // An error while checking is reported as the key being absent.
            return false;
        }
    }

    public void ClearAllValues()
    {
        try
        {
            // Clears every key in the store, not only those written through this class.
            Preferences.Clear();

            App.Current.LogDebug("[Preferences] Clearing all preferences");
        }
        catch (Exception ex)
        {
            App.Current.LogError(ex, "[Preferences] Error clearing all preferences", LogLevel.Error);
        }
    }
}
