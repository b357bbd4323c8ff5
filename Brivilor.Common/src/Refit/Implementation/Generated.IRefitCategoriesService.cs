/*
 * Serves the category interface with two reads: a flat list and a tree with a depth limit. Each
 * call boxes the two flags, and for the tree the depth as well, in parameter order. It then
 * fetches from the request builder the function for its method name and type array, runs it on
 * Client and casts the result to an ApiResponse over IEnumerable<Categorie>. The interface goes
 * through the explicit pair at the bottom; the public pair does the same work with its own, equal
 * type arrays.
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
        /// BrivilorCommonServicesGlobalApiIRefitCategoriesService is the IRefitCategoriesService
        /// implementation Refit returns. It offers two category reads, flat and with a depth limit,
        /// each with a public and an explicit form.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::Brivilor.CommonRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        class BrivilorCommonServicesGlobalApiIRefitCategoriesService
            : global::Brivilor.Common.Services.GlobalApi.IRefitCategoriesService
        {
            /// <summary>
            /// Shared request builder, read by all four method bodies and never reassigned.
            /// </summary>
            private readonly IRequestBuilder requestBuilder;
            
            /// <inheritdoc />
            public BrivilorCommonServicesGlobalApiIRefitCategoriesService(HttpClient client, IRequestBuilder requestBuilder)
            {
                // The client both category reads are sent through, stored without a null check.
                Client = client;
                // Only the method bodies use the builder; it is not exposed.
                this.requestBuilder = requestBuilder;
            }
            
            /// <inheritdoc />
            public HttpClient Client { get; }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::Brivilor.Common.Models.Brivilor.Categorie>>> GetAllFlat(bool withDeleted, bool allCat, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // withDeleted goes in slot zero, allCat in slot one and the token in slot two. A
                // call GetAllFlat(true, false, token) yields [true, false, token] with both flags
                // boxed.
                var ______arguments = new object[] { withDeleted, allCat, cancellationToken };
                // The key is (bool, bool, CancellationToken). Both flags are bool, so a caller who
                // swaps withDeleted and allCat still matches the lookup; only the order keeps
                // their meaning.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetAllFlat", ______argumentTypes);
                try
                {
                    // The content is an IEnumerable of Categorie, the same content type GetAll
                    // returns.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::Brivilor.Common.Models.Brivilor.Categorie>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    // Exceptions from the call or its task go back to the caller from here.
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::Brivilor.Common.Models.Brivilor.Categorie>>> GetAll(bool withDeleted, bool allCat, int limitdepth, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Four slots: withDeleted, allCat, limitdepth, token. GetAll(false, true, 2,
                // token) gives [false, true, 2, token], with the int boxed like the flags.
                var ______arguments = new object[] { withDeleted, allCat, limitdepth, cancellationToken };
                // The extra int in ______argumentTypes0 sets this lookup apart from GetAllFlat's
                // by type as well as by name.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetAll", ______argumentTypes0);
                try
                {
                    // Same content type as GetAllFlat; the depth is just another argument here and
                    // does not change the declared result type.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::Brivilor.Common.Models.Brivilor.Categorie>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface callers reach GetAllFlat here. It reads ______argumentTypes1, which equals
            /// ______argumentTypes, so both entry points share one lookup key.
            /// </summary>
            async Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::Brivilor.Common.Models.Brivilor.Categorie>>> global::Brivilor.Common.Services.GlobalApi.IRefitCategoriesService.GetAllFlat(bool withDeleted, bool allCat, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Same flag order as the public form.
                var ______arguments = new object[] { withDeleted, allCat, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetAllFlat", ______argumentTypes1);
                try
                {
                    // IEnumerable of Categorie, as in the public form.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::Brivilor.Common.Models.Brivilor.Categorie>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for GetAll, reading ______argumentTypes2, which equals
            /// ______argumentTypes0.
            /// </summary>
            async Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::Brivilor.Common.Models.Brivilor.Categorie>>> global::Brivilor.Common.Services.GlobalApi.IRefitCategoriesService.GetAll(bool withDeleted, bool allCat, int limitdepth, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Same four-slot order, with the depth after both flags.
                var ______arguments = new object[] { withDeleted, allCat, limitdepth, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetAll", ______argumentTypes2);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::Brivilor.Common.Models.Brivilor.Categorie>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    // Exceptions leave as in the public form.
                    throw ex;
                }
            }
            
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes = new global::System.Type[]
            {
                typeof(bool),
                typeof(bool),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes0 = new global::System.Type[]
            {
                typeof(bool),
                typeof(bool),
                typeof(int),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes1 = new global::System.Type[]
            {
                typeof(bool),
                typeof(bool),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes2 = new global::System.Type[]
            {
                typeof(bool),
                typeof(bool),
                typeof(int),
                
                typeof(global::System.Threading.CancellationToken),
            };
        }
    }
}
#pragma warning restore
