/*
 * Serves the notification interface: counting and paging notifications, marking them read or
 * unread, fetching a registration id, and registering or removing a device. Every method packs its
 * arguments and the token into an object array in declared order and asks the request builder for
 * the function keyed by its name and a static type array. It runs that function on Client and
 * casts the untyped result to its ApiResponse task. Four methods take only the token, so their
 * type lists are equal and the method name is all that tells them apart. Interface calls reach the
 * explicit implementations in the second half, which read their own copies of the type arrays.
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
        /// BrivilorCommonServicesGlobalApiIRefitNotificationService is the IRefitNotificationService
        /// implementation Refit returns. It counts, lists and marks notifications, and registers
        /// and removes devices. Each of its eight calls has a public and an explicit form.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::Brivilor.CommonRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        class BrivilorCommonServicesGlobalApiIRefitNotificationService
            : global::Brivilor.Common.Services.GlobalApi.IRefitNotificationService
        {
            /// <summary>
            /// Request builder shared by all sixteen method bodies; fixed at construction.
            /// </summary>
            private readonly IRequestBuilder requestBuilder;
            
            /// <inheritdoc />
            public BrivilorCommonServicesGlobalApiIRefitNotificationService(HttpClient client, IRequestBuilder requestBuilder)
            {
                // The client all notification and device requests go through; there is no null
                // check here.
                Client = client;
                // Private to the method bodies.
                this.requestBuilder = requestBuilder;
            }
            
            /// <inheritdoc />
            public HttpClient Client { get; }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<int>> GetNotifCount(global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The token is the only argument, so the array has a single slot.
                var ______arguments = new object[] { cancellationToken };
                // ______argumentTypes lists only CancellationToken, as do the arrays of
                // MarkAllAsRead, GetRegisterId and GetRegisterIdWithPns.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetNotifCount", ______argumentTypes);
                try
                {
                    // The content is an int, cast from the untyped task.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<int>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    // Exceptions from invoking or awaiting the function go back to the caller from
                    // here.
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::Brivilor.Common.Models.Brivilor.Notification>>> GetNotification(int page, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The page number is boxed as an int in slot zero. A call with page 2 gives [2,
                // token]; there is no range check here, so zero or negative pages are passed on as
                // they are.
                var ______arguments = new object[] { page, cancellationToken };
                // Keyed by "GetNotification" with (int, CancellationToken).
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetNotification", ______argumentTypes0);
                try
                {
                    // The content is an IEnumerable of Notification.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::Brivilor.Common.Models.Brivilor.Notification>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    // Paging failures reach the caller as exceptions from here.
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<object>> MarkAllAsRead(global::System.Threading.CancellationToken cancellationToken)
            {
                
                // One-slot array holding the token.
                var ______arguments = new object[] { cancellationToken };
                // Token-only key under "MarkAllAsRead".
                var ______func = requestBuilder.BuildRestResultFuncForMethod("MarkAllAsRead", ______argumentTypes1);
                try
                {
                    // The content type is object, so no model type is fixed for this response.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<object>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<object>> MarkAsRead(global::System.Guid IdNotification, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The notification id is boxed into slot zero.
                var ______arguments = new object[] { IdNotification, cancellationToken };
                // (Guid, CancellationToken) is shared with MarkAsUnRead; the names "MarkAsRead"
                // and "MarkAsUnRead" keep the two lookups apart.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("MarkAsRead", ______argumentTypes2);
                try
                {
                    // Untyped object content, like the other marking calls.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<object>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<object>> MarkAsUnRead(global::System.Guid IdNotification, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Same order as MarkAsRead: the notification id, then the token.
                var ______arguments = new object[] { IdNotification, cancellationToken };
                // Keyed by "MarkAsUnRead"; only the name differs from the MarkAsRead lookup.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("MarkAsUnRead", ______argumentTypes3);
                try
                {
                    // object content again.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<object>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<global::System.Guid>> GetRegisterId(global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The token is the only argument.
                var ______arguments = new object[] { cancellationToken };
                // Token-only key under "GetRegisterId".
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetRegisterId", ______argumentTypes4);
                try
                {
                    // The content type is a plain, non-nullable Guid.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Guid>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<global::System.Guid>> GetRegisterIdWithPns(global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Token only, like GetRegisterId.
                var ______arguments = new object[] { cancellationToken };
                // Keyed by "GetRegisterIdWithPns"; its token-only type list equals
                // GetRegisterId's, so the name is the only difference.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetRegisterIdWithPns", ______argumentTypes5);
                try
                {
                    // Same Guid content type as GetRegisterId.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Guid>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<object>> RegisterDevice(string RegistrationId, global::Brivilor.Common.Models.Brivilor.DeviceRegistration device, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Three slots: the registration id string, the device model, then the token.
                var ______arguments = new object[] { RegistrationId, device, cancellationToken };
                // ______argumentTypes6 is (string, DeviceRegistration, CancellationToken), the
                // only list in this class with a model type.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("RegisterDevice", ______argumentTypes6);
                try
                {
                    // Untyped object content.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<object>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    // Device registration failures go back to the caller from here.
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<object>> DeleteRegisterDevice(string RegistrationId, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The registration id string in slot zero and the token in slot one.
                var ______arguments = new object[] { RegistrationId, cancellationToken };
                // (string, CancellationToken) under "DeleteRegisterDevice", the only
                // string-plus-token list here.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("DeleteRegisterDevice", ______argumentTypes7);
                try
                {
                    // object content, as for the registration.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<object>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    // Exceptions from the removal go back to the caller.
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface callers reach GetNotifCount here. It reads ______argumentTypes8, a
            /// token-only list equal to ______argumentTypes.
            /// </summary>
            async Task<global::Refit.ApiResponse<int>> global::Brivilor.Common.Services.GlobalApi.IRefitNotificationService.GetNotifCount(global::System.Threading.CancellationToken cancellationToken)
            {
                
                // One slot, the token.
                var ______arguments = new object[] { cancellationToken };
                // Same name and type list as the public form, so both resolve the same request.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetNotifCount", ______argumentTypes8);
                try
                {
                    // int content, as in the public form.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<int>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for GetNotification, reading ______argumentTypes9, (int,
            /// CancellationToken).
            /// </summary>
            async Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::Brivilor.Common.Models.Brivilor.Notification>>> global::Brivilor.Common.Services.GlobalApi.IRefitNotificationService.GetNotification(int page, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The page stays in the first slot.
                var ______arguments = new object[] { page, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetNotification", ______argumentTypes9);
                try
                {
                    // IEnumerable of Notification, as in the public form.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::Brivilor.Common.Models.Brivilor.Notification>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for MarkAllAsRead, reading ______argumentTypes10.
            /// </summary>
            async Task<global::Refit.ApiResponse<object>> global::Brivilor.Common.Services.GlobalApi.IRefitNotificationService.MarkAllAsRead(global::System.Threading.CancellationToken cancellationToken)
            {
                
                var ______arguments = new object[] { cancellationToken };
                // A token-only key, like those of three other methods in this class.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("MarkAllAsRead", ______argumentTypes10);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<object>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for MarkAsRead, reading ______argumentTypes11.
            /// </summary>
            async Task<global::Refit.ApiResponse<object>> global::Brivilor.Common.Services.GlobalApi.IRefitNotificationService.MarkAsRead(global::System.Guid IdNotification, global::System.Threading.CancellationToken cancellationToken)
            {
                
                var ______arguments = new object[] { IdNotification, cancellationToken };
                // Same name and (Guid, CancellationToken) key as the public MarkAsRead.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("MarkAsRead", ______argumentTypes11);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<object>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for MarkAsUnRead, reading ______argumentTypes12.
            /// </summary>
            async Task<global::Refit.ApiResponse<object>> global::Brivilor.Common.Services.GlobalApi.IRefitNotificationService.MarkAsUnRead(global::System.Guid IdNotification, global::System.Threading.CancellationToken cancellationToken)
            {
                
                var ______arguments = new object[] { IdNotification, cancellationToken };
                // Only the name keeps this lookup apart from MarkAsRead's.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("MarkAsUnRead", ______argumentTypes12);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<object>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for GetRegisterId, reading ______argumentTypes13.
            /// </summary>
            async Task<global::Refit.ApiResponse<global::System.Guid>> global::Brivilor.Common.Services.GlobalApi.IRefitNotificationService.GetRegisterId(global::System.Threading.CancellationToken cancellationToken)
            {
                
                var ______arguments = new object[] { cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetRegisterId", ______argumentTypes13);
                try
                {
                    // Guid content, as in the public form.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Guid>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for GetRegisterIdWithPns, reading ______argumentTypes14.
            /// </summary>
            async Task<global::Refit.ApiResponse<global::System.Guid>> global::Brivilor.Common.Services.GlobalApi.IRefitNotificationService.GetRegisterIdWithPns(global::System.Threading.CancellationToken cancellationToken)
            {
                
                var ______arguments = new object[] { cancellationToken };
                // Token-only key under its own name.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetRegisterIdWithPns", ______argumentTypes14);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Guid>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for RegisterDevice, reading ______argumentTypes15, which
            /// repeats string, DeviceRegistration, CancellationToken.
            /// </summary>
            async Task<global::Refit.ApiResponse<object>> global::Brivilor.Common.Services.GlobalApi.IRefitNotificationService.RegisterDevice(string RegistrationId, global::Brivilor.Common.Models.Brivilor.DeviceRegistration device, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The registration id must stay before the device model, in the order the type
                // list gives.
                var ______arguments = new object[] { RegistrationId, device, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("RegisterDevice", ______argumentTypes15);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<object>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for DeleteRegisterDevice, reading ______argumentTypes16.
            /// </summary>
            async Task<global::Refit.ApiResponse<object>> global::Brivilor.Common.Services.GlobalApi.IRefitNotificationService.DeleteRegisterDevice(string RegistrationId, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Registration id then token, as in the public form.
                var ______arguments = new object[] { RegistrationId, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("DeleteRegisterDevice", ______argumentTypes16);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<object>>)______func(Client, ______arguments)!).ConfigureAwait(false);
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
                
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes0 = new global::System.Type[]
            {
                typeof(int),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes1 = new global::System.Type[]
            {
                
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes2 = new global::System.Type[]
            {
                typeof(global::System.Guid),
                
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
                
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes5 = new global::System.Type[]
            {
                
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes6 = new global::System.Type[]
            {
                typeof(string),
                typeof(global::Brivilor.Common.Models.Brivilor.DeviceRegistration),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes7 = new global::System.Type[]
            {
                typeof(string),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes8 = new global::System.Type[]
            {
                
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes9 = new global::System.Type[]
            {
                typeof(int),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes10 = new global::System.Type[]
            {
                
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes11 = new global::System.Type[]
            {
                typeof(global::System.Guid),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes12 = new global::System.Type[]
            {
                typeof(global::System.Guid),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes13 = new global::System.Type[]
            {
                
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes14 = new global::System.Type[]
            {
                
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes15 = new global::System.Type[]
            {
                typeof(string),
                typeof(global::Brivilor.Common.Models.Brivilor.DeviceRegistration),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes16 = new global::System.Type[]
            {
                typeof(string),
                
                typeof(global::System.Threading.CancellationToken),
            };
        }
    }
}
#pragma warning restore
