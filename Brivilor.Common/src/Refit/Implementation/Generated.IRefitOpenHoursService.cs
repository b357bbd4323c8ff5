/*
 * Serves the opening-hours interface with one read for an entity. The public method and the
 * explicit implementation that interface callers reach both pack the entity id string and the
 * token, and both look up "GetOpenHours" with a (string, CancellationToken) type array. Each then
 * runs the function on Client and casts the result to an ApiResponse over a List of OpenHours.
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
        /// BrivilorCommonServicesGlobalApiIRefitOpenHoursService is the IRefitOpenHoursService
        /// implementation Refit returns. It has one read of an entity's opening hours.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::Brivilor.CommonRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        class BrivilorCommonServicesGlobalApiIRefitOpenHoursService
            : global::Brivilor.Common.Services.GlobalApi.IRefitOpenHoursService
        {
            /// <summary>
            /// Request builder for both method bodies; fixed at construction.
            /// </summary>
            private readonly IRequestBuilder requestBuilder;
            
            /// <inheritdoc />
            public BrivilorCommonServicesGlobalApiIRefitOpenHoursService(HttpClient client, IRequestBuilder requestBuilder)
            {
                // The client the read goes through, stored as given.
                Client = client;
                // Private to the method bodies.
                this.requestBuilder = requestBuilder;
            }
            
            /// <inheritdoc />
            public HttpClient Client { get; }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.OpenHours>>> GetOpenHours(string IdEntite, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The entity id is a string here, not a Guid, so any text, null included, goes
                // into slot zero unchecked.
                var ______arguments = new object[] { IdEntite, cancellationToken };
                // Keyed by "GetOpenHours" and (string, CancellationToken).
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetOpenHours", ______argumentTypes);
                try
                {
                    // The content is a List of OpenHours.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.OpenHours>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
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
            async Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.OpenHours>>> global::Brivilor.Common.Services.GlobalApi.IRefitOpenHoursService.GetOpenHours(string IdEntite, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Same order as the public form: id string, then token.
                var ______arguments = new object[] { IdEntite, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetOpenHours", ______argumentTypes0);
                try
                {
                    // Same List of OpenHours cast as the public form.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.OpenHours>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes = new global::System.Type[]
            {
                typeof(string),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes0 = new global::System.Type[]
            {
                typeof(string),
                
                typeof(global::System.Threading.CancellationToken),
            };
        }
    }
}
#pragma warning restore
