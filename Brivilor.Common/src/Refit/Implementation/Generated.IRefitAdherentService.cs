/*
 * Serves the membership interface: reading a user's adhesions, reading a member by code, adding an
 * adhesion and deleting one. Every method boxes its arguments and fetches from the shared request
 * builder the function keyed by its own name and a static type array. It runs that function on
 * Client, casts the result to the declared ApiResponse type and awaits it. The interface is served
 * by the explicit implementations in the second half, which C# prefers over the public methods of
 * the same signature; both halves hold equal type arrays under different field names.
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
        /// BrivilorCommonServicesGlobalApiIRefitAdherentService is the IRefitAdherentService
        /// implementation Refit returns, for membership lookups, additions and removals. Each call
        /// builds its request from the shared builder and sends it through Client.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::Brivilor.CommonRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        class BrivilorCommonServicesGlobalApiIRefitAdherentService
            : global::Brivilor.Common.Services.GlobalApi.IRefitAdherentService
        {
            /// <summary>
            /// Request builder shared by all eight method bodies of this instance; set once and
            /// never replaced.
            /// </summary>
            private readonly IRequestBuilder requestBuilder;
            
            /// <inheritdoc />
            public BrivilorCommonServicesGlobalApiIRefitAdherentService(HttpClient client, IRequestBuilder requestBuilder)
            {
                // The client every membership request goes through, stored as given with no null
                // check.
                Client = client;
                // Kept private; only the method bodies call it.
                this.requestBuilder = requestBuilder;
            }
            
            /// <inheritdoc />
            public HttpClient Client { get; }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.Adhesion>>> GetAdhesionByUserId(global::System.Guid IdUser, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The user id is a Guid and is boxed into slot zero, with the token in slot one.
                var ______arguments = new object[] { IdUser, cancellationToken };
                // Keyed by "GetAdhesionByUserId" and (Guid, CancellationToken). DeleteAdhesion
                // uses the same type list, so the name alone separates the read from the delete.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetAdhesionByUserId", ______argumentTypes);
                try
                {
                    // The content is a List of Adhesion models, cast from the function's untyped
                    // task.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.Adhesion>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    // Exceptions from invoking or awaiting the function go back to the caller from
                    // here. A failed lookup never gets here, because the lookup runs before the
                    // try.
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.Adhesion>>> DeleteAdhesion(global::System.Guid IdAdhesion, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The adhesion id is boxed into slot zero and the token into slot one.
                var ______arguments = new object[] { IdAdhesion, cancellationToken };
                // Same (Guid, CancellationToken) shape as the read by user id; the name
                // "DeleteAdhesion" is what picks the delete request.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("DeleteAdhesion", ______argumentTypes0);
                try
                {
                    // The delete answers with a List of Adhesion, the same content type as the
                    // read by user id.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.Adhesion>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.Adherent>> GetAdherentByCode(string code, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The member code is a string and is packed as is, null or empty values included.
                var ______arguments = new object[] { code, cancellationToken };
                // ______argumentTypes1 is (string, CancellationToken), the only string-taking
                // lookup in this class.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetAdherentByCode", ______argumentTypes1);
                try
                {
                    // The content is one Adherent rather than a list.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.Adherent>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<global::System.Nullable<global::System.Guid>>> AddAdhesion(global::Brivilor.Common.Models.Brivilor.Adhesion adhesion, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The adhesion model to add takes slot zero and the token slot one.
                var ______arguments = new object[] { adhesion, cancellationToken };
                // Keyed by "AddAdhesion" and the Adhesion model type, so slot zero must hold an
                // Adhesion for the positions to line up.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("AddAdhesion", ______argumentTypes2);
                try
                {
                    // The content is a nullable Guid, so it can be null as well as hold an id;
                    // callers need HasValue before reading Value.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Nullable<global::System.Guid>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    // Exceptions from the add go back to the caller unchanged.
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface callers reach the user-id read here. Its body matches the public
            /// GetAdhesionByUserId except for ______argumentTypes3, which holds the same types as
            /// ______argumentTypes.
            /// </summary>
            async Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.Adhesion>>> global::Brivilor.Common.Services.GlobalApi.IRefitAdherentService.GetAdhesionByUserId(global::System.Guid IdUser, global::System.Threading.CancellationToken cancellationToken)
            {
                
                var ______arguments = new object[] { IdUser, cancellationToken };
                // Same name and type list as the public read, so both entry points resolve the
                // same request.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetAdhesionByUserId", ______argumentTypes3);
                try
                {
                    // List of Adhesion, as in the public form.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.Adhesion>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for DeleteAdhesion, reading ______argumentTypes4 instead of
            /// ______argumentTypes0.
            /// </summary>
            async Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.Adhesion>>> global::Brivilor.Common.Services.GlobalApi.IRefitAdherentService.DeleteAdhesion(global::System.Guid IdAdhesion, global::System.Threading.CancellationToken cancellationToken)
            {
                
                var ______arguments = new object[] { IdAdhesion, cancellationToken };
                // The Guid id and token again share their type list with the user-id read; the
                // name keeps them apart.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("DeleteAdhesion", ______argumentTypes4);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.Adhesion>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for GetAdherentByCode, reading ______argumentTypes5.
            /// </summary>
            async Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.Adherent>> global::Brivilor.Common.Services.GlobalApi.IRefitAdherentService.GetAdherentByCode(string code, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The code string stays in slot zero.
                var ______arguments = new object[] { code, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetAdherentByCode", ______argumentTypes5);
                try
                {
                    // One Adherent, as in the public form.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.Adherent>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for AddAdhesion, reading ______argumentTypes6, which names the
            /// Adhesion model just as ______argumentTypes2 does.
            /// </summary>
            async Task<global::Refit.ApiResponse<global::System.Nullable<global::System.Guid>>> global::Brivilor.Common.Services.GlobalApi.IRefitAdherentService.AddAdhesion(global::Brivilor.Common.Models.Brivilor.Adhesion adhesion, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Model first, token second, as the interface declares them.
                var ______arguments = new object[] { adhesion, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("AddAdhesion", ______argumentTypes6);
                try
                {
                    // Nullable Guid content, as in the public form.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Nullable<global::System.Guid>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    // Exceptions leave this path the same way as the public one.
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
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes1 = new global::System.Type[]
            {
                typeof(string),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes2 = new global::System.Type[]
            {
                typeof(global::Brivilor.Common.Models.Brivilor.Adhesion),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes3 = new global::System.Type[]
            {
                typeof(global::System.Guid),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes4 = new global::System.Type[]
            {
                typeof(global::System.Guid),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes5 = new global::System.Type[]
            {
                typeof(string),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes6 = new global::System.Type[]
            {
                typeof(global::Brivilor.Common.Models.Brivilor.Adhesion),
                
                typeof(global::System.Threading.CancellationToken),
            };
        }
    }
}
#pragma warning restore
