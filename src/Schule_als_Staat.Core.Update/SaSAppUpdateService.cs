using System.IO.Compression;
using Schule_als_Staat.ApiClient;
using Schule_als_Staat.Core.Services;

namespace Schule_als_Staat.Core.Update;

public class SaSAppUpdateService(SaSAppE appE)
{
    public event EventHandler<UpdateService.UpdateStatusE>? OnUpdateStatusChanged;
    public event EventHandler<UpdateService.OnDownloadProgressChangedEventArgs>? OnDownloadProgressChanged;

    /// <summary>
    /// Läd die aktuellste Zip-Datei des gewünschten <see cref="SaSAppE"/> herunter und installiert diese.
    /// Falls <paramref name="customDestinationDirectoryPath"/> angegeben wird, so wird dieser Pfad anstelle des
    /// Pfades des lokalen entsprechenden <see cref="SaSAppService.GetLocalAppDirectoryPath"/> verwendet.
    /// </summary>
    public async Task InstallAppAsync(string? customDestinationDirectoryPath = null)
    {
        //Schritt 1: Installationspfad und API-Url initialisieren
        var installDirectoryPath = customDestinationDirectoryPath ?? SaSAppService.GetLocalAppDirectoryPath(appE);
        var apiUrlPath = "api/Update/DownloadAppAsync";
        var apiUrl = $"{SasApiClient.BaseApiUrlStatic.TrimEnd('/')}/{apiUrlPath}?app={(int)appE}";

        //Schritt 2: Informationen zum Download vom Server holen
        var expectedLength = await SasApiClientProvider.Client.Api.Update.GetTotalZipSizeForAppDownloadAsync.GetAsync(config => { 
            config.QueryParameters.App = (int)appE;
        });
        
        //Schritt 3: Zip-Datei herunterladen, entpacken, löschen
        await UpdateService.InstallDateienAsync(apiUrl, installDirectoryPath, SaSAppService.GetTempZipFileName(appE), expectedLength!.Value, OnUpdateStatusChanged, OnDownloadProgressChanged);
    }
}
