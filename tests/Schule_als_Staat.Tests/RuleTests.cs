/*
 * Checks rules the installer's UI and paths depend on, with no server and no window shown: how the
 * progress bar reacts to status and progress events, the German status strings, and the names and
 * Linux paths derived from each app's display name. Values outside SaSAppE must throw rather than
 * yield a name or path.
 */
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Schule_als_Staat.Core.Data;
using Schule_als_Staat.Core.Services;
using Schule_als_Staat.Core.UI.SharedComponents;
using Schule_als_Staat.Core.Update;
using Xunit;
using Status = Schule_als_Staat.Core.Update.UpdateService.UpdateStatusE;

namespace Schule_als_Staat.Tests;

/// <summary>The rules the installer rests on.</summary>
public class RuleTests
{
    /// <summary>
    /// One megabyte as 2^20 bytes, so 3 * MB is displayed as 3MB.
    /// </summary>
    private const long MB = 1048576;

    [AvaloniaFact]
    public void ProgressBar_ShowsSizeAndPercentOnlyWhileDownloading()
    {
        var bar = new AppUpdateProgressbarUserControl();
        var status = bar.FindControl<TextBlock>("StatusTextBlock")!;
        var size = bar.FindControl<TextBlock>("DownloadSizeTextBlock")!;
        var percent = bar.FindControl<TextBlock>("DownloadPercentageTextBlock")!;
        var progressBar = bar.FindControl<ProgressBar>("AppProgressbar")!;

        // The handlers are called directly with a null sender, and DateienHerunterladen shows the
        // size and percentage fields.
        bar.OnUpdateStatusChangedEventHandler(null, Status.DateienHerunterladen);
        Assert.Equal("Dateien streamen", status.Text);
        Assert.True(size.IsVisible && percent.IsVisible);

        // 3 MB of 6 MB gives the fraction 0.5, shown as 50% and set as the bar value.
        bar.OnDownloadProgressChangedEventHandler(null, new UpdateService.OnDownloadProgressChangedEventArgs(3 * MB, 6 * MB));
        Assert.Equal(("3MB / 6MB", "50%", 0.5), (size.Text, percent.Text, progressBar.Value));

        // A total under 1 MB keeps the size text; the percentage is truncated.
        bar.OnDownloadProgressChangedEventHandler(null, new UpdateService.OnDownloadProgressChangedEventArgs(456, 1000));
        // 456 of 1000 bytes is 0.456: the bar takes it unrounded, the percentage shows 45, and the
        // size text keeps the earlier 3MB / 6MB.
        Assert.Equal(("3MB / 6MB", "45%", 0.456), (size.Text, percent.Text, progressBar.Value));

        // Fractions above 1 change nothing.
        bar.OnDownloadProgressChangedEventHandler(null, new UpdateService.OnDownloadProgressChangedEventArgs(2 * MB, MB));
        // 2 MB of 1 MB is a fraction of 2, which is ignored, so every field keeps the values from
        // the last valid report.
        Assert.Equal(("3MB / 6MB", "45%", 0.456), (size.Text, percent.Text, progressBar.Value));

        bar.OnUpdateStatusChangedEventHandler(null, Status.DateienInstallieren);
        Assert.False(size.IsVisible || percent.IsVisible);
        // The bar keeps the last download fraction while installing.
        Assert.Equal(0.456, progressBar.Value);

        // A new install starts the bar from zero.
        bar.OnUpdateStatusChangedEventHandler(null, Status.Vorbereiten);
        Assert.Equal(("Vorbereiten", 0.0), (status.Text, progressBar.Value));
        // Vorbereiten also hides the download fields again.
        Assert.False(size.IsVisible || percent.IsVisible);
    }

    [Fact]
    public void StatusStrings_NameEachInstallStepAndRefuseUnknownValues()
    {
        Assert.Equal(["Vorbereiten", "Dateien streamen", "Dateien installieren", "Installiert"],
            new[] { Status.Vorbereiten, Status.DateienHerunterladen, Status.DateienInstallieren, Status.Fertig }
                .Select(UpdateService.GetUpdateStatusString));
        // A value outside the four statuses throws ArgumentOutOfRangeException instead of
        // returning a string.
        Assert.Throws<ArgumentOutOfRangeException>(() => UpdateService.GetUpdateStatusString((Status)99));
    }

    [Fact]
    public void NamesAndLinuxPaths_DeriveFromTheDisplayName()
    {
        // The three display names, in enum order; the paths below are built from them.
        Assert.Equal(["Schule als Staat", "Updater", "Uninstaller"], Enum.GetValues<SaSAppE>().Select(SaSAppService.GetDisplayName));
        Assert.Equal("Updater Temp.zip", SaSAppService.GetTempZipFileName(SaSAppE.Updater));
        Assert.Equal("/opt/Schule als Staat", Data.GetLocalCoreDirectoryPath());
        Assert.Equal("/opt/Schule als Staat/Uninstaller", SaSAppService.GetLocalAppDirectoryPath(SaSAppE.Uninstaller));
        // The executable path nests the display name twice: the core folder, then the app folder,
        // then the name plus .exe.
        Assert.Equal("/opt/Schule als Staat/Schule als Staat/Schule als Staat.exe",
            SaSAppService.GetLocalExecutableFilePath(SaSAppE.Schule_als_Staat));
        Assert.Equal("/usr/share/applications/Schule als Staat.desktop", Data.GetSchuleAlsStaatSystemShortCutPath());
        Assert.Equal("Schule als Staat.desktop", Path.GetFileName(Data.GetSchuleAlsStaatDesktopShortCutPath()));
        Assert.EndsWith(@"\Uninstall\Schule als Staat", Data.GetRegistryKeyPathForSystem());
    }

    [Fact]
    public void ValuesOutsideSaSAppE_HaveNoNameAndNoPath()
    {
        // 3 is the first value after the three defined members.
        var outside = (SaSAppE)3;
        Assert.Throws<NotImplementedException>(() => SaSAppService.GetDisplayName(outside));
        Assert.Throws<NotImplementedException>(() => SaSAppService.GetLocalAppDirectoryPath(outside));
    }
}
