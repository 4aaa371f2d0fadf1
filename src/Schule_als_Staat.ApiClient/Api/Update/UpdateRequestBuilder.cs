#pragma warning disable CS0618
using Schule_als_Staat.ApiClient.Api.Update.GetTotalZipSizeForAppDownloadAsync;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System.Collections.Generic;
using System.CodeDom.Compiler;
namespace Schule_als_Staat.ApiClient.Api.Update {
    /// <summary>
    /// Builds and executes requests for operations under \api\Update
    /// </summary>
    [GeneratedCode("Kiota", "1.0.0")]
    public partial class UpdateRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// The getTotalZipSizeForAppDownloadAsync property
        /// </summary>
        #pragma warning disable CS1591
        public global::Schule_als_Staat.ApiClient.Api.Update.GetTotalZipSizeForAppDownloadAsync.GetTotalZipSizeForAppDownloadAsyncRequestBuilder GetTotalZipSizeForAppDownloadAsync
        #pragma warning restore CS1591
        {
            get => new global::Schule_als_Staat.ApiClient.Api.Update.GetTotalZipSizeForAppDownloadAsync.GetTotalZipSizeForAppDownloadAsyncRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Schule_als_Staat.ApiClient.Api.Update.UpdateRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url or the url-template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        #pragma warning disable CS8618
        public UpdateRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/Update", pathParameters)
        #pragma warning restore CS8618
        {
        }
    }
}
#pragma warning restore CS0618
