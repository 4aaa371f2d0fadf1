using System;

namespace Schule_als_Staat.ApiClient;

public partial class SasApiClient
{
    /// <summary>
    /// Base URL of the update server for the Kiota client and the zip download alike. The environment
    /// variable SAS_API_URL points it at another server, such as the stand-in in stubs/UpdateServer.
    /// </summary>
    public static string BaseApiUrlStatic =>
        Environment.GetEnvironmentVariable("SAS_API_URL") ?? "http://api.service.example:5000";
}
