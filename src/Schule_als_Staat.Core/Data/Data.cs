/*
 * Builds the filesystem and registry locations where the installed application lives: the install
 * root, the uninstall registry key, the system-wide shortcut and the desktop shortcut. Every name
 * is taken from the display name of SaSAppE.Schule_als_Staat in SaSAppService, so renaming it
 * there moves all of these locations. Windows and Linux get separate branches, and any other
 * platform throws NotImplementedException. SaSAppService builds per-app paths on top of
 * GetLocalCoreDirectoryPath.
 */
using Schule_als_Staat.Core.Services;
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Schule_als_Staat.Core.Data
{
    public static class Data
    {
        public static string GetRegistryKeyPathForSystem()
        {
            // Relative key below the Uninstall list, ending in "Uninstall\Schule als Staat"; the
            // registry hive is not chosen here, and no platform check is made.
            return @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + SaSAppService.GetDisplayName(SaSAppE.Schule_als_Staat);
        }
        public static string GetLocalCoreDirectoryPath()
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Schule als Staat");
            }
            else if(RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                // Fixed absolute path on Linux; it contains spaces, so any shell command built
                // from it needs quoting.
                return @"/opt/Schule als Staat";
            }
            else
            {
                throw new NotImplementedException("Plattform wird nicht unterstützt");
            }
        }
        public static string GetSchuleAlsStaatSystemShortCutPath()
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                // CommonPrograms is the Start menu programs folder shared by all users, giving
                // "<CommonPrograms>\Schule als Staat.lnk".
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonPrograms), Services.SaSAppService.GetDisplayName(SaSAppE.Schule_als_Staat) + ".lnk");
            }
            else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                // Linux launcher entry in the system-wide applications directory, named like the
                // Windows shortcut but ending in .desktop.
                return $"/usr/share/applications/{Services.SaSAppService.GetDisplayName(SaSAppE.Schule_als_Staat)}.desktop";
            }
            else
            {
                throw new NotImplementedException("Plattform wird nicht unterstützt");
            }
        }
        public static string GetSchuleAlsStaatDesktopShortCutPath()
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), $"{Services.SaSAppService.GetDisplayName(SaSAppE.Schule_als_Staat)}.lnk");
            }
            else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), $"{Services.SaSAppService.GetDisplayName(SaSAppE.Schule_als_Staat)}.desktop");
            }
            else
            {
                throw new NotImplementedException("Plattform wird nicht unterstützt");
            }

        }


    }
}
