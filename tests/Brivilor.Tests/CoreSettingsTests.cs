/*
 * Checks that settings from two assemblies' JSON files are combined. A top-level key in the later
 * file replaces the earlier key whole, and its children are not merged. Also checks reading by
 * section, by colon path and by indexer.
 */
using Brivilor.Core.Configurations;
using Brivilor.Core.Services.Settings;
using Xunit;

namespace Brivilor.Tests;

[Collection("App")]
public class CoreSettingsTests
{
    [Fact]
    public void SettingsOfTwoAssembliesMergeLaterTopLevelKeyWhole()
    {
        // The app reads Brivilor.Core.settings.json first; this assembly's file is merged after it.
        var app = TestApp.Start();
        Assert.Equal("local-google-api-key", app.GoogleApiKeyAndroid);

        var hub = AppSettingsService.Settings.Get<NotificationHubAzureConfiguration>();
        Assert.Equal("tests", hub.NotificationHubName);
        // Null because this assembly's hub section replaced Core's section whole, so no field from
        // the earlier file is kept.
        Assert.Null(hub.listenConnectionString);
        Assert.Equal("tests", app.HubAzureConfiguration.NotificationHubName);
        Assert.Equal("local-appcenter-key", AppSettingsService.Settings.Get<string>("AppCenterKeyAndroid"));
    }

    [Fact]
    public void GetReadsSectionAndColonPath()
    {
        TestApp.Start();
        Assert.Equal("value", AppSettingsService.Settings.Get<Dictionary<string, string>>("Tests:Section")!["Key"]);
        Assert.Equal("value", AppSettingsService.Settings.Get<string>("Tests:Section:Key"));
        Assert.Equal("value", AppSettingsService.Settings["Tests:Section:Key"]);
        // A path that is not present gives null, not an exception.
        Assert.Null(AppSettingsService.Settings.Get<string>("Tests:Missing"));
    }
}
