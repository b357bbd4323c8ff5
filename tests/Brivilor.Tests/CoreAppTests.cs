/*
 * Checks that signing a user in writes the connected flag, the email and the serialized user to
 * preferences, and that signing out with null clears them. Also checks that a warning logged
 * through the app reaches a file under the data folder's Logs directory. A last test covers null
 * handling and numeric ordering in the alphanumeric comparer.
 */
using Brivilor.Core.Comparers;
using Brivilor.Core.Models.Authentication;
using Xunit;

namespace Brivilor.Tests;

[Collection("App")]
public class CoreAppTests
{
    [Fact]
    public async Task AppKeepsSignedInUserInPreferencesAndLogsWarningsToFile()
    {
        var app = TestApp.Start();
        app.SetCurrentUser(new User { Id = Guid.NewGuid(), Login = "lea@example.org" }, true);
        Assert.True(app.PreferencesManager.GetValue("UserConnected", false));
        Assert.Equal("lea@example.org", app.PreferencesManager.GetValue<string>("UserEmail"));
        Assert.Contains("lea@example.org", app.PreferencesManager.GetValue<string>("UserJson"));

        app.SetCurrentUser(null, true);
        Assert.False(app.PreferencesManager.GetValue("UserConnected", true));
        // Signing out deletes the email key, rather than leaving it blank.
        Assert.False(app.PreferencesManager.Exist("UserEmail"));

        var marker = "warning " + Guid.NewGuid();
        app.LogWarn(marker);
        var logs = Path.Combine(app.DataFolder, "Logs");
        // Polls up to 50 times at 100 ms, about 5 seconds, which allows for the log line being
        // written after LogWarn returns.
        for (var i = 0; i < 50 && !(Directory.Exists(logs) && Directory.GetFiles(logs).Any(f => ReadShared(f).Contains(marker))); i++)
            await Task.Delay(100);
        Assert.Contains(Directory.GetFiles(logs), f => ReadShared(f).Contains(marker));
    }

    [Fact]
    public void AlphanumComparerSortsNullsFirstAndLongNumbersByValue()
    {
        // Nulls sort first, and digit runs compare by value: 2 before 10, and 9 before
        // 20260000000001, a number beyond the int range.
        string[] values = ["Groupe 10", null, "Groupe 2", "Licence 20260000000001", "Licence 9", null];
        Assert.Equal([null, null, "Groupe 2", "Groupe 10", "Licence 9", "Licence 20260000000001"],
            values.OrderBy(v => v, new AlphanumComparatorFast()));
    }

    static string ReadShared(string path)
    {
        // FileShare.ReadWrite lets the test read a log file that the logger may still hold open
        // for writing.
        using var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
        return reader.ReadToEnd();
    }
}
