/*
 * Downloads a zip archive over HTTP into a temporary file inside the target directory, then
 * replaces that directory's contents with the archive's entries. InstallDateienAsync drives the
 * sequence: it opens the temporary file, has DateienVomServerStreamenAsync fill it while raising
 * progress events, deletes every other entry in the directory, extracts from the same still-open
 * stream, and finally closes and deletes the temporary file. All handlers are invoked with a null
 * sender.
 */
using System.IO.Compression;
using System.Net.Http.Json;

namespace Schule_als_Staat.Core.Update;

public static class UpdateService
{
    public enum UpdateStatusE
    {
        Vorbereiten,
        DateienHerunterladen,
        AlteDateienEntfernen,
        PrüfsummenBerechnen,
        PrüfsummenVergleichen,
        Patchen,
        DateienInstallieren,
        Fertig
    }

    /// <summary>
    /// Maps a status to German display text, which does not always match the member name:
    /// DateienHerunterladen gives "Dateien streamen" and Fertig gives "Installiert". A value
    /// outside the enum throws ArgumentOutOfRangeException.
    /// </summary>
    public static string GetUpdateStatusString(UpdateStatusE status)
    {
        return status switch
        {
            UpdateStatusE.Vorbereiten => "Vorbereiten",
            UpdateStatusE.DateienHerunterladen => "Dateien streamen",
            UpdateStatusE.AlteDateienEntfernen => "Alte Dateien entfernen",
            UpdateStatusE.PrüfsummenBerechnen => "Prüfsummen berechnen",
            UpdateStatusE.PrüfsummenVergleichen => "Prüfsummen vergleichen",
            UpdateStatusE.Patchen => "Patchen",
            UpdateStatusE.DateienInstallieren => "Dateien installieren",
            UpdateStatusE.Fertig => "Installiert",
            _ => throw new ArgumentOutOfRangeException(nameof(status))
        };
    }
    
    /// <summary>
    /// Streamt eine Zip-Datei vom Server in den übergebenen Stream.
    /// </summary>
    public static async Task DateienVomServerStreamenAsync(HttpRequestMessage httpRequestMessage, FileStream zipOutputStream, long expectedLengthInBytes, EventHandler<UpdateStatusE>? onUpdateStatusChangedEventHandler, EventHandler<OnDownloadProgressChangedEventArgs>? onDownloadProgressChangedEventHandler)
    {
        using var httpClient = new HttpClient();
        // An infinite timeout keeps a long download from being cancelled by HttpClient's default
        // timeout.
        httpClient.Timeout = Timeout.InfiniteTimeSpan;

        
        // ResponseHeadersRead makes SendAsync return once the headers arrive, so the body is read
        // in chunks rather than buffered in memory first.
        using var response = await httpClient.SendAsync(httpRequestMessage, HttpCompletionOption.ResponseHeadersRead);
        response.EnsureSuccessStatusCode();

        long totalBytesDownloaded = 0;
                
        await using var responseStream = await response.Content.ReadAsStreamAsync();
        var buffer = new byte[4096];
        int bytesRead;
        bool statusReported = false;
        // ReadAsync returns 0 at the end of the body. The download status is raised on the first
        // non-empty chunk, so an empty body never raises it.
        while ((bytesRead = await responseStream.ReadAsync(buffer, 0, buffer.Length)) > 0)
        {
            if(!statusReported)
            {
                onUpdateStatusChangedEventHandler?.Invoke(null, UpdateStatusE.DateienHerunterladen);
                statusReported = true;
            }
            
            await zipOutputStream.WriteAsync(buffer, 0, bytesRead);
            totalBytesDownloaded += bytesRead;

            // Progress is raised after every chunk of at most 4096 bytes. The total comes from the
            // caller's expected length, not from the response.
            onDownloadProgressChangedEventHandler?.Invoke(null, new OnDownloadProgressChangedEventArgs(totalBytesDownloaded, expectedLengthInBytes));
        }
    }

    public static async Task InstallDateienAsync(string streamFilesApiUrl, string fileDirectoryPath, string downloadedTempZipFileName, long expectedLengthInBytes
        , EventHandler<UpdateStatusE>? onUpdateStatusChangedEventHandler, EventHandler<OnDownloadProgressChangedEventArgs>? onDownloadProgressChangedEventHandler)
    {
        //Schritt 1: Installationspfad und API-Url initialisieren
        onUpdateStatusChangedEventHandler?.Invoke(null, UpdateStatusE.Vorbereiten);
        Directory.CreateDirectory(fileDirectoryPath);
        var httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, streamFilesApiUrl);

        //Schritt 2: Dateien herunterladen per Streaming
        var zipFileStreamPath = Path.Combine(fileDirectoryPath, downloadedTempZipFileName);
        await using var zipFileStream = new FileStream(zipFileStreamPath, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
        await DateienVomServerStreamenAsync(httpRequestMessage, zipFileStream, expectedLengthInBytes, onUpdateStatusChangedEventHandler, onDownloadProgressChangedEventHandler);

        //Schritt 3: Alte Dateien erst nach dem vollständigen Download entfernen, damit ein fehlgeschlagener Download die bisherige Installation nicht löscht.
        //Dann Dateien entpacken. Wir benutzen hier am Ende des Streams dann synchrone Methoden, da dieser Vorgang deutlich schneller ist.
        onUpdateStatusChangedEventHandler?.Invoke(null, UpdateStatusE.DateienInstallieren);
        // Skips the temporary zip so the open file is kept. Subdirectories are deleted
        // recursively.
        foreach (var alterEintrag in new DirectoryInfo(fileDirectoryPath).GetFileSystemInfos().Where(i => i.Name != downloadedTempZipFileName))
            if (alterEintrag is DirectoryInfo alterOrdner) alterOrdner.Delete(true); else alterEintrag.Delete();
        await Task.Run(() =>
        {
            // The overwrite flag is true, so extracted files replace same-named files that are
            // still present.
            ZipFile.ExtractToDirectory(zipFileStream, fileDirectoryPath, true);
        });

        // The stream was opened with FileShare.None, so it is closed before the file is deleted.
        zipFileStream.Close();
        File.Delete(zipFileStreamPath);
        
        onUpdateStatusChangedEventHandler?.Invoke(null, UpdateStatusE.Fertig);
    }
    
    public class OnDownloadProgressChangedEventArgs(long bytesDownloaded, long totalBytes) : EventArgs
    {
        /// <summary>
        /// The result is truncated toward zero. For example, 1,572,864 bytes is 1.5 MiB and is
        /// returned as 1.
        /// </summary>
        public long GetMbDownloaded() => (long)(bytesDownloaded / 1048576.00);
        public long GetMbTotal() => (long)(totalBytes/ 1048576.00);

        /// <summary>
        /// Returns a fraction from 0 to 1, not a percentage. For example, 512 of 2048 bytes gives
        /// 0.25. A total of 0 gives infinity or NaN.
        /// </summary>
        public double GetPercentage() => bytesDownloaded / (double) totalBytes;
    }
}
