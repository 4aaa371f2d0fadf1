#pragma warning disable CS0618
using Schule_als_Staat.ApiClient;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
namespace Schule_als_Staat.ApiClient.Api.Update.GetTotalZipSizeForAppDownloadAsync {
    /// <summary>
    /// Builds and executes requests for operations under \api\Update\GetTotalZipSizeForAppDownloadAsync
    /// </summary>
    [GeneratedCode("Kiota", "1.0.0")]
    public partial class GetTotalZipSizeForAppDownloadAsyncRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Schule_als_Staat.ApiClient.Api.Update.GetTotalZipSizeForAppDownloadAsync.GetTotalZipSizeForAppDownloadAsyncRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url or the url-template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        #pragma warning disable CS8618
        public GetTotalZipSizeForAppDownloadAsyncRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/Update/GetTotalZipSizeForAppDownloadAsync{?app*}", pathParameters)
        #pragma warning restore CS8618
        {
        }
        /// <summary>
        /// Gets an item from the Schule_als_Staat.ApiClient.api.Update.GetTotalZipSizeForAppDownloadAsync collection
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<long?> GetAsync(Action<RequestConfiguration<GetTotalZipSizeForAppDownloadAsyncRequestBuilderGetQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            #pragma warning disable CS0612, CS0619
            return await this.RequestAdapter.SendPrimitiveAsync<long?>(requestInfo, default, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Gets an item from the Schule_als_Staat.ApiClient.api.Update.GetTotalZipSizeForAppDownloadAsync collection
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<GetTotalZipSizeForAppDownloadAsyncRequestBuilderGetQueryParameters>> requestConfiguration = default)
        {
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Get Items from the secure collection
        /// </summary>
        [GeneratedCode("Kiota", "1.0.0")]
        public partial class GetTotalZipSizeForAppDownloadAsyncRequestBuilderGetQueryParameters 
        {
            /// <summary>App enum for determining app and currently installed version</summary>
            [QueryParameter("app")]
            public int? App { get; set; }
        }
    }
}
#pragma warning restore CS0618
