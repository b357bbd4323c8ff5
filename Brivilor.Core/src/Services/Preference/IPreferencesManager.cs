/*
 * Typed key-value preference storage with a caller-supplied default on reads, plus removal,
 * existence checks and full clearing.
 */
namespace Brivilor.Core.Services.Preference {
    public interface IPreferencesManager {
        T GetValue<T>(string key, T defaultValue = default);
        void SetValue<T>(string key, T newValue);
        void RemoveValue(string key);
        bool Exist(string key);
        void ClearAllValues();
    }
}
