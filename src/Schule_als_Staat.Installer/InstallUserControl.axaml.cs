/*
 * Drives the installer screen: it shows one labelled progress bar per app and installs every app
 * into a freshly created core directory. When the control loads, it wipes any previous install,
 * creates the directory, runs all app installs concurrently, registers uninstall data and creates
 * shortcuts in that order. If any step throws, it removes the directory and shortcut files and
 * swaps in a failure view. The Done button, enabled only after success, ends the process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Media;
using Schule_als_Staat.Core.Data;
using Schule_als_Staat.Core.Services;
using Schule_als_Staat.Core.UI.SharedComponents;
using Schule_als_Staat.Core.Update;
using Directory = System.IO.Directory;
using File = System.IO.File;

namespace Schule_als_Staat.Installer;

public partial class InstallUserControl : UserControl
{
    /// <summary>
    /// Holds one update service per app; installation later runs over exactly these entries.
    /// </summary>
    private readonly Dictionary<SaSAppE, SaSAppUpdateService> AppUpdateServiceDict = new();
    
    public InstallUserControl()
    {
        InitializeComponent();
        // Installation starts only once the control is in the visual tree, so the progress bars
        // built below already exist when the services report progress.
        Loaded += async (_, _) => { await SoftwarePaketInstallieren(); };
        
        foreach (var saSAppE in Enum.GetValues<SaSAppE>().ToList())
        {
            var displayName = SaSAppService.GetDisplayName(saSAppE);
            var updateService = new SaSAppUpdateService(saSAppE);
            var progressbar = new AppUpdateProgressbarUserControl();
            ProgressbarGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var textBlock = new TextBlock { Text = displayName, TextAlignment = TextAlignment.Left };
            Grid.SetColumn(progressbar, 1);
            // The row index is the enum's numeric value, so labels and bars match the added rows
            // only when the values run 0, 1, 2 and so on.
            Grid.SetRow(textBlock, (int)saSAppE);
            Grid.SetRow(progressbar, (int)saSAppE);
            ProgressbarGrid.Children.Add(textBlock);
            ProgressbarGrid.Children.Add(progressbar);
            // Wiring the service events to this row's bar is what lets each download update its
            // own progress bar.
            updateService.OnDownloadProgressChanged += progressbar.OnDownloadProgressChangedEventHandler;
            updateService.OnUpdateStatusChanged += progressbar.OnUpdateStatusChangedEventHandler;
            
            AppUpdateServiceDict.Add(saSAppE, updateService);
        }
    }

    private async Task SoftwarePaketInstallieren()
    {
        var path = Data.GetLocalCoreDirectoryPath();
        try
        {
            // Deleting the old directory first means a reinstall starts from an empty tree instead
            // of mixing in old files.
            if (Directory.Exists(path)) Directory.Delete(path, true);
            SetupCoreDirectory();

            // All apps install in parallel; WhenAll faults if any single install fails, which
            // sends control to the catch block.
            await Task.WhenAll(AppUpdateServiceDict.Select(kvp => kvp.Value.InstallAppAsync()).ToList());

            RegisterUninstallData();

            await CreateSystemwideShortcut();

            DoneButton.IsEnabled = true;
            DoneButton.Focus();
        }
        catch (Exception e)
        {
            // Undoes whatever the try block may have created, then replaces this view with the
            // failure control, which receives the exception.
            if (Directory.Exists(path)) Directory.Delete(path, true);
            var systemShortcutPath = Data.GetSchuleAlsStaatSystemShortCutPath();
            if(File.Exists(systemShortcutPath)) File.Delete(systemShortcutPath);
            var desktopShortcutPath = Data.GetSchuleAlsStaatDesktopShortCutPath();
            if(File.Exists(desktopShortcutPath)) File.Delete(desktopShortcutPath);
            
            Content = new InstallationFailedUserControl(e);
        }
    }

    private void SetupCoreDirectory()
    {
        var path = Data.GetLocalCoreDirectoryPath();
        
        Directory.CreateDirectory(path);
        
        if(RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            var dirInfo = new DirectoryInfo(path);
            // WorldSid grants the right to every user, so all accounts can run the installed apps.
            var userSid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            var acl = dirInfo.GetAccessControl();
            // The inherit flags make the read-and-execute right apply to every subfolder and file
            // created later, including the apps installed afterwards.
            acl.AddAccessRule(new FileSystemAccessRule(userSid, 
                FileSystemRights.ReadAndExecute,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                PropagationFlags.None,
                AccessControlType.Allow));
            dirInfo.SetAccessControl(acl);
        }
    }

    /// <summary>
    /// Exits with code 0 to report success to whatever launched the installer.
    /// </summary>
    private void DoneButton_OnClick(object sender, RoutedEventArgs e) => Environment.Exit(0);

    private async Task CreateSystemwideShortcut()
    {
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            // On Windows, the same target and working directory are saved twice: once at the
            // system shortcut path and once on the desktop.
            var systemShortcut = new WindowsShortcutFactory.WindowsShortcut()
            {
                Path = SaSAppService.GetLocalExecutableFilePath(SaSAppE.Schule_als_Staat),
                WorkingDirectory = SaSAppService.GetLocalAppDirectoryPath(SaSAppE.Schule_als_Staat),
            };
            systemShortcut.Save(Data.GetSchuleAlsStaatSystemShortCutPath());
            
            var desktopShortcut = new WindowsShortcutFactory.WindowsShortcut()
            {
                Path = SaSAppService.GetLocalExecutableFilePath(SaSAppE.Schule_als_Staat),
                WorkingDirectory = SaSAppService.GetLocalAppDirectoryPath(SaSAppE.Schule_als_Staat),
            };
            desktopShortcut.Save(Data.GetSchuleAlsStaatDesktopShortCutPath());
        }
        else if(RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
        {
            var name = SaSAppService.GetDisplayName(SaSAppE.Schule_als_Staat);
            var executablePath = SaSAppService.GetLocalExecutableFilePath(SaSAppE.Schule_als_Staat);
            var content = $"""
                           [Desktop Entry]
                           Name={name}
                           Exec="{executablePath}"
                           Type=Application
                           Categories=Utility;
                           """;
            // Writing under /usr/share/applications requires permission to write to that system
            // directory.
            var dir = "/usr/share/applications";
            var shortcutPath = $"/usr/share/applications/{name}.desktop";
            Directory.CreateDirectory(dir);
            await File.WriteAllTextAsync(shortcutPath, content);
            File.SetAttributes(shortcutPath, File.GetAttributes(shortcutPath) | FileAttributes.Normal);
        }
        else
        {
            // This throws on other platforms, and the caller catches it and rolls the install
            // back.
            throw new PlatformNotSupportedException();
        }
    }

    private void RegisterUninstallData()
    {
        if(RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            // Writing under LocalMachine needs administrator rights; the values record the display
            // name, install folder, uninstaller executable and icon.
            var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(Data.GetRegistryKeyPathForSystem());
            var name = SaSAppService.GetDisplayName(SaSAppE.Schule_als_Staat);
            var iconPath = SaSAppService.GetLocalExecutableFilePath(SaSAppE.Schule_als_Staat);
            var uninstallerPath = SaSAppService.GetLocalExecutableFilePath(SaSAppE.Uninstaller);
            
            key.SetValue("DisplayName", name);
            key.SetValue("Publisher", "Jan Beispiel");
            key.SetValue("InstallLocation", Data.GetLocalCoreDirectoryPath());
            key.SetValue("UninstallString", uninstallerPath);
            key.SetValue("DisplayIcon", iconPath);
            key.Close();
        }
        else if(RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
        {
            
        }
        else
        {
            throw new PlatformNotSupportedException();
        }
    }

    private void InputElement_OnKeyUp(object? sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter && DoneButton.IsEnabled)
        {
            // The handler ignores its arguments, so null is passed for the event args.
            DoneButton_OnClick(sender!, null!);
        }
    }
}
