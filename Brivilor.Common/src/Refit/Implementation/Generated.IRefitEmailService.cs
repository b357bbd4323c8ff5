/*
 * Serves the email interface with three sends: a contact message, a message of type EmailBrivilor
 * and an invitation. Each method puts its model and the token into an object array and fetches
 * from the request builder the function for its method name and type array. It runs that function
 * on Client and casts the result to an ApiResponse<bool> task. Interface calls go to the explicit
 * implementations at the bottom, which C# chooses over the public methods; each half has its own
 * copies of the type arrays.
 */
#pragma warning disable
using Brivilor.Common.Services.GlobalApi;
namespace Refit.Implementation
{
    using System;
    using System.Net.Http;
    using System.Text.Json;
    using System.Threading.Tasks;
    using global::Refit;
    
    internal static partial class Generated
    {
        /// <summary>
        /// BrivilorCommonServicesGlobalApiIRefitEmailService is the IRefitEmailService
        /// implementation Refit returns. Its three send calls each post one model and answer with a
        /// bool.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::Brivilor.CommonRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        class BrivilorCommonServicesGlobalApiIRefitEmailService
            : global::Brivilor.Common.Services.GlobalApi.IRefitEmailService
        {
            /// <summary>
            /// Request builder for all six method bodies, fixed at construction.
            /// </summary>
            private readonly IRequestBuilder requestBuilder;
            
            /// <inheritdoc />
            public BrivilorCommonServicesGlobalApiIRefitEmailService(HttpClient client, IRequestBuilder requestBuilder)
            {
                // The client all three sends go through; there is no null check here.
                Client = client;
                // Kept private to the method bodies.
                this.requestBuilder = requestBuilder;
            }
            
            /// <inheritdoc />
            public HttpClient Client { get; }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<bool>> ContactAsso(global::Brivilor.Common.Models.Brivilor.EmailContact Email, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The contact model and the token, in that order; the model goes into the array
                // whatever its contents.
                var ______arguments = new object[] { Email, cancellationToken };
                // All three methods name their parameter Email. The model types in the type arrays
                // (EmailContact, EmailBrivilor, InvitAssoModel) keep the lookups distinct.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("ContactAsso", ______argumentTypes);
                // The lookup above stays outside this try, so only invoking and awaiting the
                // function are covered.
                try
                {
                    // The content is a bool, the same for all three sends; the cast must name
                    // ApiResponse<bool> exactly.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<bool>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    // Exceptions from invoking or awaiting the request go back to the caller from
                    // here.
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<bool>> ContactBrivilor(global::Brivilor.Common.Models.Brivilor.EmailBrivilor Email, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // ______argumentTypes0 names EmailBrivilor. Passing an EmailContact model would not
                // find this method.
                var ______arguments = new object[] { Email, cancellationToken };
                // The builder is asked again on every call; the function it returns is used for
                // this one request only.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("ContactBrivilor", ______argumentTypes0);
                try
                {
                    // Same ApiResponse<bool> cast as ContactAsso.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<bool>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    // Failures of this send reach the caller as exceptions.
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<bool>> InvitAsso(global::Brivilor.Common.Models.Brivilor.InvitAssoModel Email, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The invitation model in slot zero, the token in slot one.
                var ______arguments = new object[] { Email, cancellationToken };
                // ______argumentTypes1 names InvitAssoModel, the third distinct model type among
                // the sends.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("InvitAsso", ______argumentTypes1);
                try
                {
                    // bool content, as for the other two sends.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<bool>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface callers reach ContactAsso here. The body reads ______argumentTypes2, which
            /// equals ______argumentTypes.
            /// </summary>
            async Task<global::Refit.ApiResponse<bool>> global::Brivilor.Common.Services.GlobalApi.IRefitEmailService.ContactAsso(global::Brivilor.Common.Models.Brivilor.EmailContact Email, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Same two-slot order as the public ContactAsso.
                var ______arguments = new object[] { Email, cancellationToken };
                // Same name and type list as the public form, so both resolve the same request.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("ContactAsso", ______argumentTypes2);
                try
                {
                    // bool content, as in the public form.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<bool>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// ______argumentTypes3 must keep EmailBrivilor to match the interface.
            /// </summary>
            async Task<global::Refit.ApiResponse<bool>> global::Brivilor.Common.Services.GlobalApi.IRefitEmailService.ContactBrivilor(global::Brivilor.Common.Models.Brivilor.EmailBrivilor Email, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The EmailBrivilor model and the token, in interface order.
                var ______arguments = new object[] { Email, cancellationToken };
                // Lookup by "ContactBrivilor", made before the try as in every method here.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("ContactBrivilor", ______argumentTypes3);
                try
                {
                    // bool content, as in the public ContactBrivilor.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<bool>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for InvitAsso, reading ______argumentTypes4, which names
            /// InvitAssoModel just as ______argumentTypes1 does.
            /// </summary>
            async Task<global::Refit.ApiResponse<bool>> global::Brivilor.Common.Services.GlobalApi.IRefitEmailService.InvitAsso(global::Brivilor.Common.Models.Brivilor.InvitAssoModel Email, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Same order as the public InvitAsso.
                var ______arguments = new object[] { Email, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("InvitAsso", ______argumentTypes4);
                try
                {
                    // bool content again.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<bool>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    // Exceptions leave the interface path the same way as the public one.
                    throw ex;
                }
            }
            
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes = new global::System.Type[]
            {
                typeof(global::Brivilor.Common.Models.Brivilor.EmailContact),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes0 = new global::System.Type[]
            {
                typeof(global::Brivilor.Common.Models.Brivilor.EmailBrivilor),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes1 = new global::System.Type[]
            {
                typeof(global::Brivilor.Common.Models.Brivilor.InvitAssoModel),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes2 = new global::System.Type[]
            {
                typeof(global::Brivilor.Common.Models.Brivilor.EmailContact),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes3 = new global::System.Type[]
            {
                typeof(global::Brivilor.Common.Models.Brivilor.EmailBrivilor),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes4 = new global::System.Type[]
            {
                typeof(global::Brivilor.Common.Models.Brivilor.InvitAssoModel),
                
                typeof(global::System.Threading.CancellationToken),
            };
        }
    }
}
#pragma warning restore
