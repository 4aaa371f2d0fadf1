/*
 * Drives the installer's main window on the Avalonia headless platform, pressing buttons by
 * raising Click and polling with Until while the install runs, against the update server TestSetup
 * starts on loopback and fills from ServerFolder. The install tests write to the real /opt/Schule
 * als Staat folder and the system shortcut, so each removes both in a finally block through
 * RemoveInstall. The failure test renames the Updater folder on the server so its requests answer
 * 404. The last two tests call UpdateService and the generated API client directly, without a
 * window.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.LogicalTree;
using Avalonia.Media;
using Avalonia.Themes.Fluent;
using Schule_als_Staat.ApiClient;
using Schule_als_Staat.Core.Data;
using Schule_als_Staat.Core.Services;
using Schule_als_Staat.Core.UI.SharedComponents;
using Schule_als_Staat.Core.Update;
using Schule_als_Staat.Installer;
using Xunit;
using static Schule_als_Staat.Tests.TestSetup;

namespace Schule_als_Staat.Tests;

/// <summary>
/// One test for each thing the program does. Fertigstellen, Enter and Beenden end the process, so no test calls them.
/// </summary>
public class JobTests
{
    [AvaloniaFact]
    public async Task Start_OpensMainWindowWithQuestionButtonIconAndCursor()
    {
        Assert.IsType<FluentTheme>(Application.Current!.Styles[0]);
        // App.MainWindow exists only because TestSetup.DesktopApp gives App a classic desktop
        // lifetime before its services register.
        var window = App.MainWindow;
        window.Show();
        // Loaded sets the cursor from arrow.cur.
        await Until(() => window.IsLoaded);

        Assert.Contains(window.GetLogicalDescendants().OfType<TextBlock>(),
            t => t.Text == "Wollen Sie die Schule als Staat Software installieren?");
        Assert.Equal("Installieren", window.FindControl<MenuButton>("InstallButton")!.Content);
        // The background is cast to a solid brush before its colour is compared, so any other
        // brush type makes the cast throw.
        Assert.Equal(Color.Parse("#FF213E54"), ((ISolidColorBrush)window.Background!).Color);
        Assert.NotNull(window.Icon);
        Assert.NotNull(window.Cursor);
    }

    [AvaloniaFact]
    public async Task Install_InstallsEveryAppThenEnablesFertigstellen()
    {
        var window = App.MainWindow;
        window.Show();
        try
        {
            // Click raises ClickEvent directly, with no pointer input, and the handler swaps the
            // window content for an InstallUserControl.
            Click(window.FindControl<Button>("InstallButton")!);
            var install = Assert.IsType<InstallUserControl>(window.Content);
            var done = install.FindControl<Button>("DoneButton")!;
            // DoneButton starts disabled, and its enabling is the signal the test waits on for the
            // end of the install.
            Assert.False(done.IsEnabled);

            await Until(() => done.IsEnabled);

            var bars = install.GetLogicalDescendants().OfType<AppUpdateProgressbarUserControl>().ToList();
            // Three bars, one per SaSAppE value, each showing the string for the Fertig status.
            Assert.Equal(3, bars.Count);
            Assert.All(bars, bar => Assert.Equal("Installiert", bar.FindControl<TextBlock>("StatusTextBlock")!.Text));
            foreach (var app in Enum.GetValues<SaSAppE>())
            {
                var name = SaSAppService.GetDisplayName(app);
                var installed = Directory.GetFiles(SaSAppService.GetLocalAppDirectoryPath(app));
                // Each app folder holds exactly the one file the server zipped, so nothing else,
                // such as the temp zip, may be left in it.
                Assert.Equal([Path.Combine(SaSAppService.GetLocalAppDirectoryPath(app), name + ".txt")], installed);
            }
            // The Exec line must quote the whole executable path, whose folder names contain
            // spaces.
            Assert.Contains("Exec=\"/opt/Schule als Staat/Schule als Staat/Schule als Staat.exe\"",
                File.ReadAllLines(Data.GetSchuleAlsStaatSystemShortCutPath()));
            // Enter reaches the install screen only through the focused Fertigstellen button.
            Assert.True(done.IsFocused);
        }
        finally
        {
            // Closing and removing the install even when an assert fails keeps later tests, which
            // share /opt, from starting with leftovers.
            window.Close();
            RemoveInstall();
        }
    }

    [AvaloniaFact]
    public async Task Failure_ShowsTheErrorAndRemovesTheInstall_RetryInstallsAgain()
    {
        var updaterFolder = Path.Combine(ServerFolder, "Updater");
        // With its folder renamed, the server finds no Updater directory and answers 404 for that
        // app only.
        Directory.Move(updaterFolder, updaterFolder + " off");
        // A shortcut written beforehand lets the test show that a failed install deletes it too.
        File.WriteAllText(Data.GetSchuleAlsStaatSystemShortCutPath(), "left from an earlier install");
        var window = App.MainWindow;
        window.Show();
        try
        {
            Click(window.FindControl<Button>("InstallButton")!);
            InstallationFailedUserControl? failed = null;
            // The assignment inside the condition keeps the found control for the asserts below.
            await Until(() => (failed = window.GetLogicalDescendants().OfType<InstallationFailedUserControl>().FirstOrDefault()) != null);

            // The 404 from the Updater download reaches the user in the error text.
            Assert.Contains("404", failed!.FindControl<TextBlock>("ExceptionTextBlock")!.Text);
            Assert.False(Directory.Exists(Data.GetLocalCoreDirectoryPath()));
            Assert.False(File.Exists(Data.GetSchuleAlsStaatSystemShortCutPath()));

            // Restoring the folder before Retry lets the second run download every app.
            Directory.Move(updaterFolder + " off", updaterFolder);
            Click(failed!.FindControl<Button>("RetryButton")!);
            var retry = Assert.IsType<InstallUserControl>(window.Content);
            await Until(() => retry.FindControl<Button>("DoneButton")!.IsEnabled);
            Assert.True(File.Exists(Path.Combine(SaSAppService.GetLocalAppDirectoryPath(SaSAppE.Updater), "Updater.txt")));
        }
        finally
        {
            // If an assert failed before the restore, the folder is still renamed and is moved
            // back here.
            if (!Directory.Exists(updaterFolder))
                Directory.Move(updaterFolder + " off", updaterFolder);
            window.Close();
            RemoveInstall();
        }
    }

    [Fact]
    public async Task InstallOneApp_UnpacksIntoTheGivenFolderAndReportsEachStep()
    {
        // Only the parent is a fresh temp folder; the Updater folder is created inside it below.
        var folder = Path.Combine(Directory.CreateTempSubdirectory().FullName, "Updater");
        var service = new SaSAppUpdateService(SaSAppE.Updater);
        var statuses = new List<UpdateService.UpdateStatusE>();
        var progress = new List<double>();
        service.OnUpdateStatusChanged += (_, status) => statuses.Add(status);
        service.OnDownloadProgressChanged += (_, e) => progress.Add(e.GetPercentage());
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "alt.txt"), "old install");

        // A download that fails keeps the old install; a good one replaces it.
        await Assert.ThrowsAsync<HttpRequestException>(() => UpdateService.InstallDateienAsync(
            $"{SasApiClient.BaseApiUrlStatic}/api/Update/DownloadAppAsync?app=99", folder, "Updater Temp.zip", 0, null, null));
        // app=99 is outside SaSAppE, so the server answers 404, InstallDateienAsync throws, and
        // alt.txt is still there.
        Assert.True(File.Exists(Path.Combine(folder, "alt.txt")));
        await service.InstallAppAsync(folder);

        // The statuses arrive in install order, each exactly once.
        Assert.Equal([UpdateService.UpdateStatusE.Vorbereiten, UpdateService.UpdateStatusE.DateienHerunterladen,
            UpdateService.UpdateStatusE.DateienInstallieren, UpdateService.UpdateStatusE.Fertig], statuses);
        Assert.Equal(1.0, progress.Last());
        // The good download replaced alt.txt with the one served file.
        Assert.Equal([Path.Combine(folder, "Updater.txt")], Directory.GetFiles(folder));
        Directory.Delete(Path.GetDirectoryName(folder)!, true);
    }

    [Fact]
    public async Task DownloadSize_IsTheLengthOfTheZipTheServerSendsForThatApp()
    {
        var app = (int)SaSAppE.Uninstaller;
        // The size comes from the generated client's GET, and the zip from a plain POST below.
        var size = await SasApiClientProvider.Client.Api.Update.GetTotalZipSizeForAppDownloadAsync.GetAsync(config =>
        {
            config.QueryParameters.App = app;
        });

        using var http = new HttpClient();
        var zip = await http.PostAsync($"{SasApiClient.BaseApiUrlStatic}/api/Update/DownloadAppAsync?app={app}", null);
        // The server zips the folder afresh on each request, so the reported size is compared with
        // a second, separately built zip.
        Assert.Equal((await zip.Content.ReadAsByteArrayAsync()).Length, size);
    }
}
