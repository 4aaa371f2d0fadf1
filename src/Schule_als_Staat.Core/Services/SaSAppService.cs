/*
 * Maps each SaSAppE member to a fixed display name and derives file names and install paths from
 * it. Every method goes through GetDisplayName, so a value outside the three named members throws
 * NotImplementedException. Paths nest as core directory, then display name, then display name plus
 * ".exe".
 */
using System;

namespace Schule_als_Staat.Core.Services
{
    public enum SaSAppE
    {
        /// <summary>
        /// Anwendung selbst
        /// </summary>
        Schule_als_Staat,
        Updater,
        Uninstaller
    }
    public static class SaSAppService
    {
        /// <summary>
        /// Gibt den Dateinamen mit Endung, welcher für die App zuständig ist
        /// </summary>
        /// <param name="app">App, welche aufgerufen werden soll</param>
        /// <returns>Dateiname innerhalb des Installationsordners</returns>
        public static string GetExeFileName(SaSAppE app)
        {
            // The ".exe" suffix is added on every platform, including Linux.
            return GetDisplayName(app) + ".exe";
        }
        public static string GetTempZipFileName(SaSAppE app)
        {
            // For example, Updater gives "Updater Temp.zip".
            return GetDisplayName(app) + " Temp.zip";
        }
        public static string GetDisplayName(SaSAppE app)
        {
            switch (app)
            {
                case SaSAppE.Schule_als_Staat:
                    return "Schule als Staat";
                case SaSAppE.Updater:
                    return "Updater";
                case SaSAppE.Uninstaller:
                    return "Uninstaller";
                default:
                    // Reached by cast values such as (SaSAppE)5.
                    throw new NotImplementedException();
            }
        }
        public static string GetLocalAppDirectoryPath(SaSAppE app)
        {
            return System.IO.Path.Combine(Data.Data.GetLocalCoreDirectoryPath(), GetDisplayName(app));
        }
        public static string GetLocalExecutableFilePath(SaSAppE app)
        {
            // For Updater on Windows this gives "<ProgramFiles>\Schule als
            // Staat\Updater\Updater.exe"; unsupported platforms throw through
            // Data.GetLocalCoreDirectoryPath.
            return System.IO.Path.Combine(GetLocalAppDirectoryPath(app), GetExeFileName(app));
        }
        
    }
}
