/*
 * Checks that a fresh session with an empty data folder opens on the login screen with its login
 * button.
 */
using Xunit;
namespace Brivilor.Tests;

[Collection("Jobs")]
public class StartTests
{
    [Fact]
    public void On_a_clean_data_folder_the_app_starts_on_the_login_screen()
    {
        using var app = new AppSession();

        Assert.Contains("activity: LoginActivityBrivilor", app.Screen);
        Assert.Contains("btnLogin FontButton", app.Screen);
    }
}
