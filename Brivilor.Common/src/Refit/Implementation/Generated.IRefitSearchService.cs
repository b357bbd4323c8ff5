/*
 * Serves the search interface with one paged query of thirteen arguments: a position, category and
 * feature id lists, schedule filters, a distance, paging and two flags. The public method and the
 * explicit implementation that interface callers reach both box all thirteen into an object array
 * in declared order and look up "GetPage" with an equal type list. Each then runs the function on
 * Client and casts the result to an ApiResponse over a List of SearchResult.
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
        /// BrivilorCommonServicesGlobalApiIRefitSearchService is the IRefitSearchService
        /// implementation Refit returns. It has one paged search with a public and an explicit
        /// form.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::Brivilor.CommonRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        class BrivilorCommonServicesGlobalApiIRefitSearchService
            : global::Brivilor.Common.Services.GlobalApi.IRefitSearchService
        {
            /// <summary>
            /// Request builder for both method bodies; fixed at construction.
            /// </summary>
            private readonly IRequestBuilder requestBuilder;
            
            /// <inheritdoc />
            public BrivilorCommonServicesGlobalApiIRefitSearchService(HttpClient client, IRequestBuilder requestBuilder)
            {
                // The client the search goes through, stored without a null check.
                Client = client;
                // Private; only the method bodies use it.
                this.requestBuilder = requestBuilder;
            }
            
            /// <inheritdoc />
            public HttpClient Client { get; }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.SearchResult>>> GetPage(double latitude, double longitude, global::Brivilor.Core.Helpers.RefitHelper.JsonStringList<global::System.Guid> categories, global::Brivilor.Core.Helpers.RefitHelper.JsonStringList<global::System.Guid> features, int scheduleDay, int scheduleStartTime, int scheduleEndTime, int distance, bool allCountry, int pageSize, int pageNumber, bool premium, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Thirteen slots in declared order: latitude 0, longitude 1, categories 2,
                // features 3, scheduleDay 4, scheduleStartTime 5, scheduleEndTime 6, distance 7,
                // allCountry 8, pageSize 9, pageNumber 10, premium 11, token 12. With pageSize 20
                // and pageNumber 3, slot nine holds 20 and slot ten holds 3.
                var ______arguments = new object[] { latitude, longitude, categories, features, scheduleDay, scheduleStartTime, scheduleEndTime, distance, allCountry, pageSize, pageNumber, premium, cancellationToken };
                // The key holds two doubles, two JsonStringList<Guid>, six ints and two bools, in
                // runs of the same type. Swapping categories and features, two schedule times, or
                // pageSize and pageNumber still matches the lookup; only the argument order keeps
                // each value in its place.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetPage", ______argumentTypes);
                try
                {
                    // The content is a List of SearchResult for the requested page.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.SearchResult>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    // Exceptions from the search go back to the caller from here.
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point; it reads ______argumentTypes0, a second copy of the same
            /// thirteen types.
            /// </summary>
            async Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.SearchResult>>> global::Brivilor.Common.Services.GlobalApi.IRefitSearchService.GetPage(double latitude, double longitude, global::Brivilor.Core.Helpers.RefitHelper.JsonStringList<global::System.Guid> categories, global::Brivilor.Core.Helpers.RefitHelper.JsonStringList<global::System.Guid> features, int scheduleDay, int scheduleStartTime, int scheduleEndTime, int distance, bool allCountry, int pageSize, int pageNumber, bool premium, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Same thirteen-slot order; an edit to one of the two arrays needs the same edit
                // to the other.
                var ______arguments = new object[] { latitude, longitude, categories, features, scheduleDay, scheduleStartTime, scheduleEndTime, distance, allCountry, pageSize, pageNumber, premium, cancellationToken };
                // Same name and type list as the public form, so both resolve the same request.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetPage", ______argumentTypes0);
                try
                {
                    // List of SearchResult, as in the public form.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.SearchResult>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes = new global::System.Type[]
            {
                typeof(double),
                typeof(double),
                typeof(global::Brivilor.Core.Helpers.RefitHelper.JsonStringList<global::System.Guid>),
                typeof(global::Brivilor.Core.Helpers.RefitHelper.JsonStringList<global::System.Guid>),
                typeof(int),
                typeof(int),
                typeof(int),
                typeof(int),
                typeof(bool),
                typeof(int),
                typeof(int),
                typeof(bool),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes0 = new global::System.Type[]
            {
                typeof(double),
                typeof(double),
                typeof(global::Brivilor.Core.Helpers.RefitHelper.JsonStringList<global::System.Guid>),
                typeof(global::Brivilor.Core.Helpers.RefitHelper.JsonStringList<global::System.Guid>),
                typeof(int),
                typeof(int),
                typeof(int),
                typeof(int),
                typeof(bool),
                typeof(int),
                typeof(int),
                typeof(bool),
                
                typeof(global::System.Threading.CancellationToken),
            };
        }
    }
}
#pragma warning restore
