using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Brivilor.Tests;

/// <summary>
/// A job run as a person would: a fresh server stand-in on the port the app's settings name
/// (127.0.0.1:5080), then the app started on the device stand-in with a clean data folder. Do()
/// sends one device command and returns the screen printed after it. Job tests share the "Jobs"
/// collection, so one session runs at a time.
/// </summary>
public sealed class AppSession : IDisposable
{
    public const string User = "claire.martin@example.com", Password = "Brivilor1!";

    public static readonly string Root = FindRoot();
    static readonly string Configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent!.Name;

    readonly Process _server;
    readonly string[] _deviceArgs;
    readonly StringBuilder _serverLog = new();
    Process _device = null!;
    BlockingCollection<string> _lines = null!;

    public string DataFolder { get; } = Path.Combine(Path.GetTempPath(), "brivilor-device-" + Guid.NewGuid().ToString("N"));

    /// <summary>The screen after the last command (the start screen at first).</summary>
    public string Screen { get; private set; }

    public AppSession(params string[] deviceArgs)
    {
        if (ServerAnswers())
            throw new InvalidOperationException("Port 5080 is taken: stop the server stand-in running there");
        _server = Run("Server", "--urls", "http://127.0.0.1:5080");
        _server.OutputDataReceived += (_, e) => { lock (_serverLog) _serverLog.AppendLine(e.Data); };
        _server.BeginOutputReadLine();
        WaitForServer();
        _deviceArgs = deviceArgs;
        StartDevice();
    }

    void StartDevice()
    {
        var lines = _lines = new BlockingCollection<string>();
        _device = Run("Device", ["--data", DataFolder, .. _deviceArgs]);
        _device.OutputDataReceived += (_, e) => { if (e.Data != null) lines.Add(e.Data); else lines.CompleteAdding(); };
        _device.BeginOutputReadLine();
        Screen = ReadScreen();
    }

    /// <summary>Quits the app and starts it again on the same data folder; returns the start screen.</summary>
    public string Restart()
    {
        _device.StandardInput.WriteLine("quit");
        if (!_device.WaitForExit(10000)) _device.Kill(true);
        _device.Dispose();
        StartDevice();
        return Screen;
    }

    /// <summary>A session signed in with the seeded user, past the first-launch tour and preferences.</summary>
    public static AppSession SignedIn(params string[] deviceArgs)
    {
        var session = new AppSession(deviceArgs);
        session.LogIn(User, Password);
        session.Do("tap closeButton");
        session.Do("tap btnSave");
        Assert.Contains("activity: MainActivity", session.Screen);
        return session;
    }

    public string LogIn(string email, string password)
    {
        Do("tap btnLogin");
        Do("type txbEmail " + email);
        Do("type txbPassword " + password);
        return Do("tap btnConnect");
    }

    public string Do(string command)
    {
        _device.StandardInput.WriteLine(command);
        return Screen = ReadScreen();
    }

    public string ServerLog
    {
        get { lock (_serverLog) return _serverLog.ToString(); }
    }

    /// <summary>The link of the last mail the server would have sent to this address.</summary>
    public string MailLink(string email) =>
        Regex.Matches(ServerLog, $@"MAIL to={Regex.Escape(email)} .*link=(\S+)").Last().Groups[1].Value;

    string ReadScreen()
    {
        var screen = new StringBuilder();
        while (_lines.TryTake(out var line, TimeSpan.FromMinutes(2)) && line != "$")
            screen.AppendLine(line);
        return screen.ToString();
    }

    static Process Run(string project, params string[] args)
    {
        var dll = Path.Combine(Root, "stubs", project, "bin", Configuration, "net10.0", project + ".dll");
        var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
        start.ArgumentList.Add(dll);
        foreach (var a in args) start.ArgumentList.Add(a);
        return Process.Start(start)!;
    }

    static bool ServerAnswers()
    {
        try
        {
            using var client = new TcpClient("127.0.0.1", 5080);
            return true;
        }
        catch (SocketException)
        {
            return false;
        }
    }

    static void WaitForServer()
    {
        for (var i = 0; i < 300 && !ServerAnswers(); i++)
            Thread.Sleep(100);
        if (!ServerAnswers())
            throw new TimeoutException("The server stand-in did not start");
    }

    static string FindRoot()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir!.FullName, "Brivilor.sln")))
            dir = dir.Parent;
        return dir.FullName;
    }

    public void Dispose()
    {
        foreach (var p in new[] { _device, _server })
        {
            try { p.Kill(true); p.WaitForExit(); } catch (InvalidOperationException) { }
            p.Dispose();
        }
        try { Directory.Delete(DataFolder, true); } catch (IOException) { }
    }
}

[CollectionDefinition("Jobs", DisableParallelization = true)]
public class JobsCollection
{
}
