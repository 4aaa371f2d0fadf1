/*
 * Exposes one shared SasApiClient that sends requests without authentication, through an
 * HttpClient whose requests time out after one minute.
 */
using System;
using System.Net.Http;
using Microsoft.Kiota.Abstractions.Authentication;
using Microsoft.Kiota.Http.HttpClientLibrary;

namespace Schule_als_Staat.ApiClient;

public static class SasApiClientProvider
{
    private static HttpClient GetHttpClient()
    {
#pragma warning disable CA2000 // Dispose objects before losing scope
        var httpClient = new HttpClient()
#pragma warning restore CA2000 // Dispose objects before losing scope
        {
            Timeout = TimeSpan.FromMinutes(1)
        };
        return httpClient;
    }

    private static SasApiClient InitializeWithoutAuthToken()
    {
        var httpClient = GetHttpClient();
        
        // The adapter's BaseUrl fills the {+baseurl} placeholder at the start of every request
        // builder's URL template.
        var requestAdapter = new HttpClientRequestAdapter(
            new AnonymousAuthenticationProvider(),
            httpClient: httpClient)
        {
            BaseUrl = SasApiClient.BaseApiUrlStatic
        };
        return new SasApiClient(requestAdapter);
    }

    /// <summary>
    /// Built once by the static initializer, so every caller shares one client, adapter and
    /// HttpClient.
    /// </summary>
    public static SasApiClient Client { get; } = InitializeWithoutAuthToken();
}
