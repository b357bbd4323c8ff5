/*
 * Serves the price interface with one read of an entity's prices. The public method and the
 * explicit implementation that interface callers reach both box the entity Guid and the token and
 * look up "GetPrice" with a (Guid, CancellationToken) type array. Each then runs the function on
 * Client and casts the result to an ApiResponse over a List of Price.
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
        /// BrivilorCommonServicesGlobalApiIRefitPriceService is the IRefitPriceService
        /// implementation Refit returns. It has one read of an entity's prices.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::Brivilor.CommonRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        class BrivilorCommonServicesGlobalApiIRefitPriceService
            : global::Brivilor.Common.Services.GlobalApi.IRefitPriceService
        {
            /// <summary>
            /// Request builder for both method bodies; set once.
            /// </summary>
            private readonly IRequestBuilder requestBuilder;
            
            /// <inheritdoc />
            public BrivilorCommonServicesGlobalApiIRefitPriceService(HttpClient client, IRequestBuilder requestBuilder)
            {
                // The client the price read goes through, stored without a null check.
                Client = client;
                // Private; only the method bodies read it.
                this.requestBuilder = requestBuilder;
            }
            
            /// <inheritdoc />
            public HttpClient Client { get; }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.Price>>> GetPrice(global::System.Guid idEntite, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The entity id is a boxed Guid in slot zero, unlike the string id taken by
                // GetOpenHours.
                var ______arguments = new object[] { idEntite, cancellationToken };
                // Keyed by "GetPrice" and (Guid, CancellationToken).
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetPrice", ______argumentTypes);
                try
                {
                    // The content is a List of Price.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.Price>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    // Exceptions from the call go back to the caller from here.
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point; it reads ______argumentTypes0, which equals
            /// ______argumentTypes.
            /// </summary>
            async Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.Price>>> global::Brivilor.Common.Services.GlobalApi.IRefitPriceService.GetPrice(global::System.Guid idEntite, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Same two-slot order as the public form.
                var ______arguments = new object[] { idEntite, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetPrice", ______argumentTypes0);
                try
                {
                    // List of Price, as in the public form.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.Price>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes = new global::System.Type[]
            {
                typeof(global::System.Guid),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes0 = new global::System.Type[]
            {
                typeof(global::System.Guid),
                
                typeof(global::System.Threading.CancellationToken),
            };
        }
    }
}
#pragma warning restore
