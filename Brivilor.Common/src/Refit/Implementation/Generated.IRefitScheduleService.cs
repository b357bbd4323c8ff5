/*
 * Serves the schedule interface, which returns schedule groups for one activity Guid or for a
 * JsonStringList of activity Guids. Each call boxes the id argument, an inactiveCategories flag
 * and the token in parameter order and fetches from the request builder the function keyed by
 * method name and type array. It runs that function on Client and casts the result to an
 * ApiResponse over a List of SchedulesGroup. Interface calls reach the explicit pair at the end;
 * the public pair reads separate, equal type arrays.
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
        /// BrivilorCommonServicesGlobalApiIRefitScheduleService is the IRefitScheduleService
        /// implementation Refit returns. It reads schedule groups for one activity or for a list of
        /// activities.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::Brivilor.CommonRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        class BrivilorCommonServicesGlobalApiIRefitScheduleService
            : global::Brivilor.Common.Services.GlobalApi.IRefitScheduleService
        {
            /// <summary>
            /// Request builder read by all four method bodies; fixed at construction.
            /// </summary>
            private readonly IRequestBuilder requestBuilder;
            
            /// <inheritdoc />
            public BrivilorCommonServicesGlobalApiIRefitScheduleService(HttpClient client, IRequestBuilder requestBuilder)
            {
                // The client both schedule reads go through, stored as given.
                Client = client;
                // Private to the method bodies.
                this.requestBuilder = requestBuilder;
            }
            
            /// <inheritdoc />
            public HttpClient Client { get; }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.SchedulesGroup>>> GetByActivitieId(global::System.Guid idActivitie, bool inactiveCategories, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // idActivitie boxed in slot zero, inactiveCategories in slot one, the token last.
                var ______arguments = new object[] { idActivitie, inactiveCategories, cancellationToken };
                // Keyed by "GetByActivitieId" with (Guid, bool, CancellationToken).
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetByActivitieId", ______argumentTypes);
                try
                {
                    // The content is a List of SchedulesGroup.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.SchedulesGroup>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    // Exceptions from the call go back to the caller from here.
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.SchedulesGroup>>> GetByListActivitieId(global::Brivilor.Core.Helpers.RefitHelper.JsonStringList<global::System.Guid> listIdActivitie, bool inactiveCategories, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The list of activity ids in slot zero as given, the flag in slot one; nothing
                // here checks the list for null or emptiness.
                var ______arguments = new object[] { listIdActivitie, inactiveCategories, cancellationToken };
                // The JsonStringList<Guid> at the head of ______argumentTypes0 separates this
                // lookup by type as well as by name.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetByListActivitieId", ______argumentTypes0);
                try
                {
                    // Same content type as the single-activity read.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.SchedulesGroup>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for GetByActivitieId, reading ______argumentTypes1.
            /// </summary>
            async Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.SchedulesGroup>>> global::Brivilor.Common.Services.GlobalApi.IRefitScheduleService.GetByActivitieId(global::System.Guid idActivitie, bool inactiveCategories, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Same order as the public form.
                var ______arguments = new object[] { idActivitie, inactiveCategories, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetByActivitieId", ______argumentTypes1);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.SchedulesGroup>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for GetByListActivitieId, reading ______argumentTypes2.
            /// </summary>
            async Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.SchedulesGroup>>> global::Brivilor.Common.Services.GlobalApi.IRefitScheduleService.GetByListActivitieId(global::Brivilor.Core.Helpers.RefitHelper.JsonStringList<global::System.Guid> listIdActivitie, bool inactiveCategories, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // List first, flag second, as in the public form.
                var ______arguments = new object[] { listIdActivitie, inactiveCategories, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetByListActivitieId", ______argumentTypes2);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.SchedulesGroup>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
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
                typeof(global::Brivilor.Core.Helpers.RefitHelper.JsonStringList<global::System.Guid>),
                typeof(bool),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes1 = new global::System.Type[]
            {
                typeof(global::System.Guid),
                typeof(bool),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes2 = new global::System.Type[]
            {
                typeof(global::Brivilor.Core.Helpers.RefitHelper.JsonStringList<global::System.Guid>),
                typeof(bool),
                
                typeof(global::System.Threading.CancellationToken),
            };
        }
    }
}
#pragma warning restore
