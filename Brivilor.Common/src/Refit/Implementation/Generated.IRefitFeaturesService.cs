/*
 * Serves the features interface, whose single read takes no arguments. The public method and the
 * explicit implementation that interface callers reach both send an empty argument array and look
 * up "GetFeatures" with an empty type list. Both then run the function on Client and cast the
 * result to an ApiResponse over a List of FeaturesType.
 */
#pragma warning disable
using Brivilor.Common.Services.GlobalApi;
namespace Refit.Implementation
{
    using System;
    using System.Net.Http;
    using System.Text.Json;
    using System.Threading.Tasks;
    using System.Collections.Generic;
    using global::Refit;
    
    internal static partial class Generated
    {
        /// <summary>
        /// BrivilorCommonServicesGlobalApiIRefitFeaturesService is the IRefitFeaturesService
        /// implementation Refit returns. It has a single parameterless read.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::Brivilor.CommonRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        class BrivilorCommonServicesGlobalApiIRefitFeaturesService
            : global::Brivilor.Common.Services.GlobalApi.IRefitFeaturesService
        {
            /// <summary>
            /// Request builder for both method bodies, fixed at construction.
            /// </summary>
            private readonly IRequestBuilder requestBuilder;
            
            /// <inheritdoc />
            public BrivilorCommonServicesGlobalApiIRefitFeaturesService(HttpClient client, IRequestBuilder requestBuilder)
            {
                // The client the read goes through, stored without a null check.
                Client = client;
                // Private to the method bodies.
                this.requestBuilder = requestBuilder;
            }
            
            /// <inheritdoc />
            public HttpClient Client { get; }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.FeaturesType>>> GetFeatures()
            {
                
                // There is no parameter, not even a token, so the array is empty and the call runs
                // without a caller-supplied cancellation token.
                var ______arguments = new object[] {  };
                // Array.Empty<Type>() supplies the empty type list without a field of its own; the
                // name and the empty list together form the lookup key.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetFeatures", global::System.Array.Empty<global::System.Type>());
                // Only invoking and awaiting the function are inside this try.
                try
                {
                    // The content is a List of FeaturesType.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.FeaturesType>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    // Exceptions from the call go back to the caller from here.
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point; identical to the public GetFeatures, down to the empty type
            /// list.
            /// </summary>
            async Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.FeaturesType>>> global::Brivilor.Common.Services.GlobalApi.IRefitFeaturesService.GetFeatures()
            {
                
                // Empty again, because the interface method declares no parameters.
                var ______arguments = new object[] {  };
                // Same key as the public form, so both resolve the same request.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetFeatures", global::System.Array.Empty<global::System.Type>());
                try
                {
                    // Same cast as the public form.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.FeaturesType>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
        }
    }
}
#pragma warning restore
