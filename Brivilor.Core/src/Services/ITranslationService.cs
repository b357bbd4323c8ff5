/*
 * Looks up localized text by key, optionally for a given language.
 */
namespace Brivilor.Core.Services {
    public interface ITranslationService {
        string Localize(string key, string language = null);
    }
}
