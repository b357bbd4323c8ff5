/*
 * Turns calls on the address and distance interface into HTTP requests. Each method boxes its
 * arguments into an object array in parameter order and asks the request builder for the function
 * registered under the method name and a static parameter-type array. It runs that function with
 * Client and the array, then casts the untyped result to the expected ApiResponse task. The only
 * per-instance state is the client and the builder, both fixed at construction. Interface callers
 * land in the explicit implementations in the lower half, because C# maps an interface member to
 * its explicit implementation when one exists; the public methods serve only code typed as this
 * class.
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
        /// BrivilorCommonServicesGlobalApiIRefitAddressService is the IRefitAddressService
        /// implementation Refit returns. It covers five address and distance endpoints, each with a
        /// public and an explicit form. Every call goes through Client and the shared request
        /// builder.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::Brivilor.CommonRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        class BrivilorCommonServicesGlobalApiIRefitAddressService
            : global::Brivilor.Common.Services.GlobalApi.IRefitAddressService
        {
            /// <summary>
            /// Source of every request function this instance uses. It is readonly, so the
            /// constructor's choice holds for the object's whole life and all ten method bodies
            /// share it.
            /// </summary>
            private readonly IRequestBuilder requestBuilder;
            
            /// <inheritdoc />
            public BrivilorCommonServicesGlobalApiIRefitAddressService(HttpClient client, IRequestBuilder requestBuilder)
            {
                // Stored without a null check. Every request this instance makes goes out through
                // this one client, so its base address, default headers and message handlers apply
                // to all five endpoints alike.
                Client = client;
                // Unlike Client, the builder is not exposed; only the method bodies read it.
                this.requestBuilder = requestBuilder;
            }
            
            /// <inheritdoc />
            public HttpClient Client { get; }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.DistanceResult[]>> GetDistances(double originLatitude, double originLongitude, double destinationLatitude, double destinationLongitude, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Builds a five-slot array in parameter order: origin latitude, origin longitude,
                // destination latitude, destination longitude, token. A call with 48.85, 2.35,
                // 45.76 and 4.84 stores those four doubles, boxed, at indexes zero to three and
                // the token at index four.
                var ______arguments = new object[] { originLatitude, originLongitude, destinationLatitude, destinationLongitude, cancellationToken };
                // The lookup key is the name "GetDistances" plus four doubles and a
                // CancellationToken. All four coordinates share the type double, so the key cannot
                // notice an origin and a destination swapped by the caller; only the argument
                // order keeps them apart.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetDistances", ______argumentTypes);
                // The lookup on the line above sits outside this try, so a failure there reaches
                // the caller without passing through the catch below.
                try
                {
                    // Invokes the function with the shared client and the boxed arguments, then
                    // casts the returned object to a task of ApiResponse over a DistanceResult
                    // array. A task of any other result type would make the cast throw
                    // InvalidCastException. ConfigureAwait(false) lets the rest of the method
                    // resume on any thread rather than on the caller's synchronization context.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.DistanceResult[]>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    // Whatever the function or its task throws is passed on to the caller here, so
                    // such failures arrive as exceptions and not inside an ApiResponse.
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::Brivilor.Common.Models.AutoCompleteResult>>> AutoCompletePlaces(string input, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Two slots: the search text, stored as is even when null or empty, and the boxed
                // token. The array length stays two in every case, which keeps the positions
                // aligned with the type array.
                var ______arguments = new object[] { input, cancellationToken };
                // ______argumentTypes0 is string then CancellationToken. GetPlacePosition and
                // GetCoordinates use the same shape, so among those three lookups only the method
                // name picks the right request.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("AutoCompletePlaces", ______argumentTypes0);
                try
                {
                    // The cast names IEnumerable<AutoCompleteResult>, the same content type as the
                    // method's return, so the awaited value is returned without any conversion.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::Brivilor.Common.Models.AutoCompleteResult>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    // Exceptions from sending or reading the autocomplete request go back to the
                    // caller as the same exception object.
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.GpsPosition>> GetPlacePosition(string placeId, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The place identifier goes first and the token second, the order given by
                // ______argumentTypes1.
                var ______arguments = new object[] { placeId, cancellationToken };
                // Only the name "GetPlacePosition" separates this lookup from the other two that
                // take a string and a token.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetPlacePosition", ______argumentTypes1);
                try
                {
                    // The content is a single GpsPosition, not a list, so the response wraps one
                    // object.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.GpsPosition>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.Address>> GetCoordinates(string addressString, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The free-text address takes index zero and the token index one.
                var ______arguments = new object[] { addressString, cancellationToken };
                // ______argumentTypes2 has the same two entries as the arrays of the other
                // string-taking methods; the name "GetCoordinates" selects this endpoint.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetCoordinates", ______argumentTypes2);
                try
                {
                    // Awaited as an ApiResponse carrying one Brivilor Address model. That is a
                    // different content type from GetPlacePosition's GpsPosition, even though both
                    // calls start from a single string.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.Address>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.ResultCoordinate>> GetAddressByCoordinates(double Latitude, double Longitude, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Latitude at index zero, longitude at index one, token at index two. For 45.76
                // and 4.84 the array holds those values in that order.
                var ______arguments = new object[] { Latitude, Longitude, cancellationToken };
                // The key (double, double, CancellationToken) cannot tell latitude from longitude,
                // so a caller who swaps them still gets a matching request function.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetAddressByCoordinates", ______argumentTypes3);
                try
                {
                    // The content type is ResultCoordinate, restored by the cast from the untyped
                    // task.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.ResultCoordinate>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface callers reach GetDistances here rather than the public method above. The
            /// body repeats the public one but reads ______argumentTypes4, a second array holding
            /// the same four doubles and token. Editing one array without the other would make the
            /// two entry points look up different signatures.
            /// </summary>
            async Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.DistanceResult[]>> global::Brivilor.Common.Services.GlobalApi.IRefitAddressService.GetDistances(double originLatitude, double originLongitude, double destinationLatitude, double destinationLongitude, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Same five-slot order as the public form, which ______argumentTypes4 mirrors.
                var ______arguments = new object[] { originLatitude, originLongitude, destinationLatitude, destinationLongitude, cancellationToken };
                // Same method name and an equal type list as the public GetDistances, so both
                // paths ask the builder for the same request.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetDistances", ______argumentTypes4);
                try
                {
                    // The cast and ConfigureAwait(false) behave exactly as in the public form.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.DistanceResult[]>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for AutoCompletePlaces. It reads ______argumentTypes5 in place
            /// of ______argumentTypes0; the two arrays hold the same types.
            /// </summary>
            async Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::Brivilor.Common.Models.AutoCompleteResult>>> global::Brivilor.Common.Services.GlobalApi.IRefitAddressService.AutoCompletePlaces(string input, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The input text and the token, in the order the interface declares them.
                var ______arguments = new object[] { input, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("AutoCompletePlaces", ______argumentTypes5);
                try
                {
                    // Same IEnumerable<AutoCompleteResult> cast as the public form.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::Brivilor.Common.Models.AutoCompleteResult>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for GetPlacePosition. Its body differs from the public one
            /// only in reading ______argumentTypes6.
            /// </summary>
            async Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.GpsPosition>> global::Brivilor.Common.Services.GlobalApi.IRefitAddressService.GetPlacePosition(string placeId, global::System.Threading.CancellationToken cancellationToken)
            {
                
                var ______arguments = new object[] { placeId, cancellationToken };
                // Keyed by name and (string, CancellationToken), exactly like the public form's
                // lookup.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetPlacePosition", ______argumentTypes6);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.GpsPosition>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for GetCoordinates, reading ______argumentTypes7. A change to
            /// the interface's parameter list needs matching edits here, in the public body and in
            /// both type arrays.
            /// </summary>
            async Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.Address>> global::Brivilor.Common.Services.GlobalApi.IRefitAddressService.GetCoordinates(string addressString, global::System.Threading.CancellationToken cancellationToken)
            {
                
                var ______arguments = new object[] { addressString, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetCoordinates", ______argumentTypes7);
                try
                {
                    // Address content, as in the public form.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.Address>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for GetAddressByCoordinates, reading ______argumentTypes8.
            /// Latitude still comes before longitude.
            /// </summary>
            async Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.ResultCoordinate>> global::Brivilor.Common.Services.GlobalApi.IRefitAddressService.GetAddressByCoordinates(double Latitude, double Longitude, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Same three-slot order as the public form; a swap here would go unnoticed by the
                // type check.
                var ______arguments = new object[] { Latitude, Longitude, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetAddressByCoordinates", ______argumentTypes8);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.ResultCoordinate>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    // Exceptions leave the interface path through the same kind of catch as the
                    // public path, so callers see the same failures whichever entry point they
                    // use.
                    throw ex;
                }
            }
            
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes = new global::System.Type[]
            {
                typeof(double),
                typeof(double),
                typeof(double),
                typeof(double),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes0 = new global::System.Type[]
            {
                typeof(string),
                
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
                typeof(string),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes3 = new global::System.Type[]
            {
                typeof(double),
                typeof(double),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes4 = new global::System.Type[]
            {
                typeof(double),
                typeof(double),
                typeof(double),
                typeof(double),
                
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
                typeof(string),
                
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
                typeof(double),
                typeof(double),
                
                typeof(global::System.Threading.CancellationToken),
            };
        }
    }
}
#pragma warning restore
