/*
 * Reads a settings JSON resource embedded in an assembly, preferring the current environment's
 * file over the default one. It returns the text, or null when neither resource exists or reading
 * fails.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Brivilor.Core.Helpers;

namespace Brivilor.Core.Services.Settings;

public class SettingsReaderService
{
    public async Task<string?> Read(string settingsName, Assembly assembly = null)
    {
        // Without an assembly, this service's own assembly is searched.
        if (assembly == null)
            assembly = GetType().Assembly;

        var assemblyName = assembly.GetName().Name;

        //
        // Chargement du fichier setting en fonction de l'environnement
        // ex: [settings.Development.json]
        //
        var currentEnv = EnvironmentHelper.Environment;

        var defaultSettingsName = $"{assemblyName}.{settingsName}.json";
        var environmentalSettingsName = $"{assemblyName}.{settingsName}.{currentEnv}.json";


        var manifestResourceNames = assembly.GetManifestResourceNames();
        // Names are compared case-insensitively. For assembly App, settings name settings and
        // environment Development, App.settings.Development.json is tried before
        // App.settings.json.
        var fileToLoad = manifestResourceNames.FirstOrDefault(file =>
                             string.Compare(file, environmentalSettingsName, true) == 0)
                         ?? manifestResourceNames.FirstOrDefault(file =>
                             string.Compare(file, defaultSettingsName, true) == 0);

        if (fileToLoad == null)
            return null;

        try
        {
            var stream = assembly.GetManifestResourceStream(fileToLoad);

            using (var reader = new StreamReader(stream))
            {
                return await reader.ReadToEndAsync();
            }
        }
        catch
        {
        }

        return null;
    }
}
