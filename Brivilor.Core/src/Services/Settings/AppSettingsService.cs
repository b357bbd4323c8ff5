/*
 * Serves application settings merged from JSON resources embedded in each calling assembly.
 * Reading Settings finds the assembly of the code that read it through the stack. It loads and
 * merges that assembly's settings once per assembly name, then returns one shared instance. Values
 * are read by colon-separated paths, either as text through the indexer or bound to a class
 * through Get.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Brivilor.Core.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog.Core;

namespace Brivilor.Core.Services.Settings;

public class AppSettingsService
{
    private static JObject? _jsonSettings;
    private static readonly IList<string> _loadedAssemblySettings = new List<string>();

    private static AppSettingsService? _Settings;

    public static AppSettingsService Settings => CompleteSettings();

    private static AppSettingsService CompleteSettings()
    {
        _Settings ??= new AppSettingsService();

        // Frame 0 is CompleteSettings and frame 1 is the Settings getter, so frame 2 is the method
        // that read Settings; its assembly decides which settings file is loaded.
        var assembly = new StackFrame(2, false).GetMethod().DeclaringType.Assembly;

        var assemblyName = assembly.GetName().Name;
        // The load is waited on synchronously. A missing resource throws from LoadSettings and
        // reaches the caller wrapped in an AggregateException by Wait.
        if (!_loadedAssemblySettings.Contains(assemblyName))
            LoadSettings("settings", assembly)
                .Wait();


        return _Settings;
    }

    private static async Task LoadSettings(string settingsName, Assembly assembly)
    {
        var assemblyName = assembly.GetName().Name;
        var service = new SettingsReaderService();
        var json = await service.Read(settingsName, assembly);
        if (json == null)
            throw new Exception();

        MergeSettings(JObject.Parse(json));

        // The name is recorded only after a successful merge, so a failed load is tried again on
        // the next access.
        _loadedAssemblySettings.Add(assemblyName);
    }

    private static void MergeSettings(JObject newJsonSettings)
    {
        if (_jsonSettings == null)
        {
            _jsonSettings = newJsonSettings;

            return;
        }

        // When keys clash the newer file wins: matching top-level properties are removed, then all
        // new ones are added. Only the top level merges, and nested objects are replaced whole.
        var duplicates = newJsonSettings.Properties().Where(prop => _jsonSettings.Properties()
            .Any(oriProp => oriProp.Name == prop.Name)).ToList();
        if (duplicates.Count() > 0)
        {
            duplicates.ForEach(dup => _jsonSettings.Remove(dup.Name));
            newJsonSettings.Properties().ToList().ForEach(prop => _jsonSettings.Add(prop));
        }
        else
        {
            newJsonSettings.Properties().ToList().ForEach(dup => _jsonSettings.Add(dup));
        }
    }

    public C? Get<C>(string? name = null) where C : class
    {
        // Without a name, the key is the type's last dotted segment, so Demo.ApiSettings reads the
        // ApiSettings section.
        name ??= typeof(C).ToString().Split('.').Last();
        var section = GetNode(name);
        if (section == null)
            return default;

        return section.ToObject<C>();
    }


    public string? this[string name]
    {
        get
        {
            var item = GetNode(name);
            // A value token gives its bare text, and an object or array gives its JSON text.
            return item?.ToString();
        }
    }


    private JToken? GetNode(string name)
    {
        var currentName = string.Empty;
        try
        {
            // For "Api:Timeout" the walk reads Api, then Timeout. A missing last key returns null.
            // A missing middle key fails on the next lookup and is rethrown naming the key
            // reached.
            var strParts = name.Split(':');
            currentName = strParts[0];
            var section = _jsonSettings[currentName];

            for (var i = 1; i < strParts.Length; i++)
            {
                currentName = strParts[i];
                section = section[currentName];
            }

            return section;
        }
        catch (Exception ex)
        {
            throw new Exception($"Unable to retrieve settings [{name}] for key [{currentName}]", ex);
        }
    }
}
