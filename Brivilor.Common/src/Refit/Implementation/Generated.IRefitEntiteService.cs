/*
 * Serves the entity interface with two reads: one entity by id, or several entities from a
 * JsonStringList of Guid ids. Each call boxes its id argument and two flags into an object array
 * and fetches from the request builder the function keyed by method name and type array. It runs
 * that function on Client and casts the untyped result to the declared ApiResponse task. Interface
 * calls reach the explicit pair at the end; the public pair does the same work with separate,
 * equal type arrays.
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
        /// BrivilorCommonServicesGlobalApiIRefitEntiteService is the IRefitEntiteService
        /// implementation Refit returns. It reads either one entity or a list of entities by id.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::Brivilor.CommonRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        class BrivilorCommonServicesGlobalApiIRefitEntiteService
            : global::Brivilor.Common.Services.GlobalApi.IRefitEntiteService
        {
            /// <summary>
            /// Request builder read by all four method bodies; fixed at construction.
            /// </summary>
            private readonly IRequestBuilder requestBuilder;
            
            /// <inheritdoc />
            public BrivilorCommonServicesGlobalApiIRefitEntiteService(HttpClient client, IRequestBuilder requestBuilder)
            {
                // The client both entity reads go through, stored as given.
                Client = client;
                // Private; only the method bodies use it.
                this.requestBuilder = requestBuilder;
            }
            
            /// <inheritdoc />
            public HttpClient Client { get; }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.Entite>>> GetListEntite(global::Brivilor.Core.Helpers.RefitHelper.JsonStringList<global::System.Guid> ListEntiteId, bool withDeleted, bool inactiveCategories, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Four slots: the id list, withDeleted, inactiveCategories, token. The list object
                // goes into slot zero as given; nothing here checks it for null or emptiness.
                var ______arguments = new object[] { ListEntiteId, withDeleted, inactiveCategories, cancellationToken };
                // The key starts with JsonStringList<Guid>, which separates it by type as well as
                // name from GetEntite's Guid-first key. The two trailing bools share a type, so a
                // swapped withDeleted and inactiveCategories still matches.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetListEntite", ______argumentTypes);
                try
                {
                    // The content is a List of Entite; both reads use the same element type.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.Entite>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    // Exceptions from the call go back to the caller from here.
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.Entite>> GetEntite(global::System.Guid idEntite, bool withDeleted, bool inactiveCategories, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The single id is a boxed Guid in slot zero, followed by the two flags and the
                // token.
                var ______arguments = new object[] { idEntite, withDeleted, inactiveCategories, cancellationToken };
                // ______argumentTypes0 is (Guid, bool, bool, CancellationToken).
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetEntite", ______argumentTypes0);
                try
                {
                    // One Entite, not a list.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.Entite>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface callers reach GetListEntite here. It reads ______argumentTypes1, which
            /// equals ______argumentTypes.
            /// </summary>
            async Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.Entite>>> global::Brivilor.Common.Services.GlobalApi.IRefitEntiteService.GetListEntite(global::Brivilor.Core.Helpers.RefitHelper.JsonStringList<global::System.Guid> ListEntiteId, bool withDeleted, bool inactiveCategories, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Same four-slot order as the public form.
                var ______arguments = new object[] { ListEntiteId, withDeleted, inactiveCategories, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetListEntite", ______argumentTypes1);
                try
                {
                    // List of Entite, as in the public form.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.Entite>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for GetEntite, reading ______argumentTypes2.
            /// </summary>
            async Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.Entite>> global::Brivilor.Common.Services.GlobalApi.IRefitEntiteService.GetEntite(global::System.Guid idEntite, bool withDeleted, bool inactiveCategories, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Same order; the flags keep their positions after the id.
                var ______arguments = new object[] { idEntite, withDeleted, inactiveCategories, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetEntite", ______argumentTypes2);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.Entite>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    // Exceptions leave this path as they do the public one.
                    throw ex;
                }
            }
            
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes = new global::System.Type[]
            {
                typeof(global::Brivilor.Core.Helpers.RefitHelper.JsonStringList<global::System.Guid>),
                typeof(bool),
                typeof(bool),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes0 = new global::System.Type[]
            {
                typeof(global::System.Guid),
                typeof(bool),
                typeof(bool),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes1 = new global::System.Type[]
            {
                typeof(global::Brivilor.Core.Helpers.RefitHelper.JsonStringList<global::System.Guid>),
                typeof(bool),
                typeof(bool),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes2 = new global::System.Type[]
            {
                typeof(global::System.Guid),
                typeof(bool),
                typeof(bool),
                
                typeof(global::System.Threading.CancellationToken),
            };
        }
    }
}
#pragma warning restore
