// Stands in for the phone: starts the app (MainApplication, then the launcher activity) under the headless Android
// stand-in as Android would, prints the screen as text and takes a person's commands, one a line, from standard input.
// Usage: dotnet run --project stubs/Device -- [--data <folder>] [--gps <lat>,<lon>]   ("help" lists the commands)
using System.Globalization;
using Android.Runtime;
using Android.Views;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Media;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

const string Help = """
    screen                  print the screen again
    tap <id>[:n]            tap the view with this id (the n-th one shown, from 0)
    type <id>[:n] <text>    type text into a field
    item <id>[:n] <row>     click row <row> of a list
    end <id>[:n]            scroll a list to its end
    seek <id>[:n] <value>   move a seek bar
    swipe <id>[:n] <page>   swipe a pager to a page
    marker <index>          tap a map marker
    dialog <choice>         answer the open dialog: a button or item label, positive/negative/neutral, an index, yyyy-MM-dd, HH:mm, cancel
    back                    press back
    link <uri>              open a link (deep link, sign-in callback)
    push <notifId> [text]   deliver a push message to the app's Firebase service
    notification [index]    tap a posted notification (the last one by default)
    gps <lat>,<lon> | off   set the device's position
    deny <permission>       refuse a permission from now on (e.g. android.permission.ACCESS_FINE_LOCATION)
    offline | online        cut or bring back the network
    picture <file> | none   the picture the camera or gallery gives
    toasts | intents | notifications   what the app showed or sent to other apps
    wait <seconds>          wait for background work
    quit
    """;

string? data = null;
for (int i = 0; i + 1 < args.Length; i += 2)
{
    if (args[i] == "--data") data = Path.GetFullPath(args[i + 1]);
    else if (args[i] == "--gps") SetGps(args[i + 1]);
}
FileSystem.SetAppDataDirectory(data);
Host.DataDirectory = FileSystem.Current.AppDataDirectory;
Host.UnhandledException += e => Console.WriteLine("CRASH " + e);

var app = typeof(Brivilor.Droid.Resource).Assembly;
Host.CreateApplication(Host.FindApplicationType(app)!);
Host.Launch(Host.FindLauncherActivity(app)!);
var toastsSeen = 0;
Show(30, 2000);

string? line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    if (words[0] == "quit") break;
    Console.WriteLine("> " + line.Trim());
    try
    {
        var wait = 15;
        switch (words[0])
        {
            case "screen": break;
            case "tap": Host.Click(View(words[1])); break;
            case "type": Host.TypeText(View(words[1]), words.Length > 2 ? words[2] : ""); break;
            case "item": Host.ClickItem(View(words[1]), int.Parse(words[2])); break;
            case "end": Host.ScrollToEnd(View(words[1])); break;
            case "seek": Host.SetProgress((Android.Widget.SeekBar)View(words[1]), int.Parse(words[2])); break;
            case "swipe": Host.SwipeTo((AndroidX.ViewPager.Widget.ViewPager)View(words[1]), int.Parse(words[2])); break;
            case "marker":
                var map = Host.Views().Select(v => v.View).OfType<Android.Gms.Maps.MapView>().First();
                Check(Host.ClickMarker(map, int.Parse(words[1])), "no such marker"); break;
            case "dialog": Check(Host.AnswerDialog(line.Trim().Substring("dialog ".Length)), "no dialog takes that"); break;
            case "back": Host.PressBack(); break;
            case "link": Check(Host.OpenUri(words[1]), "no activity opens that link"); break;
            case "push": Host.DeliverPush(new Dictionary<string, string> { ["notifId"] = words[1] }, "Brivilor", words.Length > 2 ? words[2] : ""); break;
            case "notification": Check(Host.TapNotification(words.Length > 1 ? int.Parse(words[1]) : -1), "no notification"); break;
            case "gps": SetGps(words[1]); break;
            case "deny": Host.DeniedPermissions.Add(words[1]); break;
            case "offline": Connectivity.SetNetworkAccess(NetworkAccess.None); break;
            case "online": Connectivity.SetNetworkAccess(NetworkAccess.Internet); break;
            case "picture": MediaPicker.SetPhotoFile(words[1] == "none" ? null : Path.GetFullPath(words[1])); break;
            case "toasts": Print(Host.Toasts.Select(t => "toast: " + t)); continue;
            case "intents": Print(Host.ExternalIntents.Select(i => $"intent: {i.Action} {i.Data}")); continue;
            case "notifications": Print(Host.Notifications.Select(n => $"notification: {n}")); continue;
            case "wait": wait = int.Parse(words[1]); Thread.Sleep(wait * 1000); break;
            default: Print([Help]); continue;
        }
        Show(wait, 700);
    }
    catch (Exception e)
    {
        Print(["ERROR " + (e.InnerException ?? e).Message]);
    }
}
return Host.Errors.Count == 0 ? 0 : 1;

// The view with this id name, or its n-th shown copy ("recyclerView:1"): several layouts reuse ids.
static View View(string idName)
{
    var (name, n) = idName.Split(':') is [var a, var b] ? (a, int.Parse(b)) : (idName, 0);
    return Host.Views().Where(v => v.IdName == name).ElementAtOrDefault(n)?.View
        ?? throw new InvalidOperationException($"no view {idName} on the screen");
}

static void Print(IEnumerable<string> lines)
{
    foreach (var l in lines)
        Console.WriteLine(l);
    Console.WriteLine("$");
}

static void Check(bool done, string message)
{
    if (!done) throw new InvalidOperationException(message);
}

static void SetGps(string position)
{
    var p = position.Split(',');
    Geolocation.SetLastKnownLocation(position == "off" ? null
        : new Location(double.Parse(p[0], CultureInfo.InvariantCulture), double.Parse(p[1], CultureInfo.InvariantCulture)));
}

// Waits until the UI thread is idle, then prints the screen and the toasts shown since the last command, then the
// prompt "$" on a line of its own.
void Show(int seconds, int quietMillis)
{
    Host.WaitIdle(TimeSpan.FromSeconds(seconds), quietMillis);
    Console.Write(Host.DescribeScreen());
    foreach (var toast in Host.Toasts.Skip(toastsSeen).ToList())
        Console.WriteLine("toast: " + toast);
    toastsSeen = Host.Toasts.Count;
    Console.WriteLine("$");
}
