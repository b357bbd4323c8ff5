/*
 * Serves the news and events interface with three reads for one entity: its news, its events, and
 * both grouped. Each method boxes the entity Guid, a deletion flag where there is one, and the
 * token, then fetches from the request builder the function keyed by method name and type array.
 * It runs that function on Client and casts the result to the declared ApiResponse task. Interface
 * calls reach the explicit implementations; the public ones repeat the same bodies with separate,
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
        /// BrivilorCommonServicesGlobalApiIRefitNewsEventService is the IRefitNewsEventService
        /// implementation Refit returns, for an entity's news, events, or both grouped together.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::Brivilor.CommonRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        class BrivilorCommonServicesGlobalApiIRefitNewsEventService
            : global::Brivilor.Common.Services.GlobalApi.IRefitNewsEventService
        {
            /// <summary>
            /// Request builder shared by all six method bodies; fixed at construction.
            /// </summary>
            private readonly IRequestBuilder requestBuilder;
            
            /// <inheritdoc />
            public BrivilorCommonServicesGlobalApiIRefitNewsEventService(HttpClient client, IRequestBuilder requestBuilder)
            {
                // The client the three reads go through, stored without a null check.
                Client = client;
                // Private to the method bodies.
                this.requestBuilder = requestBuilder;
            }
            
            /// <inheritdoc />
            public HttpClient Client { get; }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.News>>> GetAllNews(global::System.Guid EntiteId, bool withDeleted, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // EntiteId in slot zero, withDeleted in slot one, the token in slot two.
                var ______arguments = new object[] { EntiteId, withDeleted, cancellationToken };
                // GetAllEvent uses the same (Guid, bool, CancellationToken) list, so the name
                // alone separates news from events.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetAllNews", ______argumentTypes);
                try
                {
                    // The content is a List of News.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.News>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    // Exceptions from the call go back to the caller from here.
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.Event>>> GetAllEvent(global::System.Guid EntiteId, bool withDeleted, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Same three-slot order as GetAllNews.
                var ______arguments = new object[] { EntiteId, withDeleted, cancellationToken };
                // Keyed by "GetAllEvent"; ______argumentTypes0 equals ______argumentTypes.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetAllEvent", ______argumentTypes0);
                try
                {
                    // The content is a List of Event, the one difference in result from
                    // GetAllNews.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.Event>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.GroupNewsEvents>> GetGroupNewsEvent(global::System.Guid EntiteId, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Only the entity id and the token; the grouped read has no deletion flag.
                var ______arguments = new object[] { EntiteId, cancellationToken };
                // (Guid, CancellationToken) differs from the three-entry lists of the other two
                // reads.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetGroupNewsEvent", ______argumentTypes1);
                try
                {
                    // The content is one GroupNewsEvents object rather than a list.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.GroupNewsEvents>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for GetAllNews, reading ______argumentTypes2.
            /// </summary>
            async Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.News>>> global::Brivilor.Common.Services.GlobalApi.IRefitNewsEventService.GetAllNews(global::System.Guid EntiteId, bool withDeleted, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Same order as the public form: entity id, flag, token.
                var ______arguments = new object[] { EntiteId, withDeleted, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetAllNews", ______argumentTypes2);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.News>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for GetAllEvent, reading ______argumentTypes3.
            /// </summary>
            async Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.Event>>> global::Brivilor.Common.Services.GlobalApi.IRefitNewsEventService.GetAllEvent(global::System.Guid EntiteId, bool withDeleted, global::System.Threading.CancellationToken cancellationToken)
            {
                
                var ______arguments = new object[] { EntiteId, withDeleted, cancellationToken };
                // Same key as the public GetAllEvent lookup.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetAllEvent", ______argumentTypes3);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.Event>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for GetGroupNewsEvent, reading ______argumentTypes4.
            /// </summary>
            async Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.GroupNewsEvents>> global::Brivilor.Common.Services.GlobalApi.IRefitNewsEventService.GetGroupNewsEvent(global::System.Guid EntiteId, global::System.Threading.CancellationToken cancellationToken)
            {
                
                var ______arguments = new object[] { EntiteId, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetGroupNewsEvent", ______argumentTypes4);
                try
                {
                    // GroupNewsEvents content, as in the public form.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.GroupNewsEvents>>)______func(Client, ______arguments)!).ConfigureAwait(false);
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
                typeof(global::System.Guid),
                typeof(bool),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes0 = new global::System.Type[]
            {
                typeof(global::System.Guid),
                typeof(bool),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes1 = new global::System.Type[]
            {
                typeof(global::System.Guid),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes2 = new global::System.Type[]
            {
                typeof(global::System.Guid),
                typeof(bool),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes3 = new global::System.Type[]
            {
                typeof(global::System.Guid),
                typeof(bool),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes4 = new global::System.Type[]
            {
                typeof(global::System.Guid),
                
                typeof(global::System.Threading.CancellationToken),
            };
        }
    }
}
#pragma warning restore
