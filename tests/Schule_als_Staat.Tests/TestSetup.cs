using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Headless;
using Avalonia.Interactivity;
using Schule_als_Staat.Core.Data;
using Schule_als_Staat.Core.Services;
using Schule_als_Staat.Installer;
using UpdateServer;
using Xunit;

[assembly: AvaloniaTestApplication(typeof(Schule_als_Staat.Tests.TestSetup))]
// The install tests share /opt/Schule als Staat, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Schule_als_Staat.Tests;

public static class TestSetup
{
    /// <summary>The stand-in's folder: one subfolder per app, holding "&lt;name&gt;.txt".</summary>
    public static string ServerFolder { get; private set; } = "";

    /// <summary>The program's App, configured as Program.BuildAvaloniaApp does, on the headless platform.</summary>
    public static AppBuilder BuildAvaloniaApp() => AppBuilder.Configure<DesktopApp>()
        .UseHeadless(new AvaloniaHeadlessPlatformOptions())
        .WithInterFont()
        .LogToTrace();

    /// <summary>
    /// App with the lifetime that StartWithClassicDesktopLifetime gives it at start, so that App
    /// creates App.MainWindow.
    /// </summary>
    public class DesktopApp : App
    {
        public override void RegisterServices()
        {
            ApplicationLifetime = new ClassicDesktopStyleApplicationLifetime();
            base.RegisterServices();
        }
    }

    /// <summary>Starts the update server stand-in on 127.0.0.1 and points SAS_API_URL at it before any test runs.</summary>
    [ModuleInitializer]
    internal static void StartUpdateServer()
    {
        ServerFolder = Directory.CreateTempSubdirectory("sas-server").FullName;
        foreach (var app in Enum.GetValues<SaSAppE>())
        {
            var name = SaSAppService.GetDisplayName(app);
            Directory.CreateDirectory(Path.Combine(ServerFolder, name));
            File.WriteAllText(Path.Combine(ServerFolder, name, name + ".txt"), name);
        }
        var portFinder = new TcpListener(IPAddress.Loopback, 0);
        portFinder.Start();
        var url = $"http://127.0.0.1:{((IPEndPoint)portFinder.LocalEndpoint).Port}";
        portFinder.Stop();
        UpdateServerStub.Start(ServerFolder, url + "/");
        Environment.SetEnvironmentVariable("SAS_API_URL", url);
    }

    public static void Click(Button button) => button.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

    /// <summary>Lets the install run on the UI thread until the condition holds, for 30 seconds at most.</summary>
    public static async Task Until(Func<bool> condition)
    {
        for (var i = 0; i < 300 && !condition(); i++)
            await Task.Delay(100);
        Assert.True(condition());
    }

    public static void RemoveInstall()
    {
        if (Directory.Exists(Data.GetLocalCoreDirectoryPath()))
            Directory.Delete(Data.GetLocalCoreDirectoryPath(), true);
        File.Delete(Data.GetSchuleAlsStaatSystemShortCutPath());
    }
}
