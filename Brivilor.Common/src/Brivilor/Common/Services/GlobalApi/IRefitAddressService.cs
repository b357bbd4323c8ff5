/*
 * Refit client for the public address endpoints: distance between two points, place autocomplete,
 * the position of a place id, geocoding of an address string and reverse geocoding. None of these
 * calls declares an Authorization header.
 */
using Brivilor.Common.Models;
using Refit;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Brivilor.Common.Services.GlobalApi
{
    public interface IRefitAddressService
    {
        /// <summary>
        /// Only one origin and one destination are sent, yet the reply is deserialized as an array
        /// of DistanceResult.
        /// </summary>
        [Get("/public/Address/Distance?fromLat={originLatitude}&fromLng={originLongitude}&toLat={destinationLatitude}&toLng={destinationLongitude}")]
        Task<ApiResponse<DistanceResult[]>> GetDistances(double originLatitude, double originLongitude, double destinationLatitude, double destinationLongitude, CancellationToken cancellationToken = default);

        [Get("/public/Address/AutoCompletePlaces?input")]
        Task<ApiResponse<IEnumerable<AutoCompleteResult>>> AutoCompletePlaces(string input, CancellationToken cancellationToken = default);

        [Get("/public/Address/PlaceLocation?placeId")]
        Task<ApiResponse<GpsPosition>> GetPlacePosition(string placeId, CancellationToken cancellationToken = default);

        [Get("/public/Address/Coordinates?addressString")]
        Task<ApiResponse<Models.Brivilor.Address>> GetCoordinates(string addressString, CancellationToken cancellationToken = default);

        /// <summary>
        /// The route has no placeholders, so Latitude and Longitude are appended as query
        /// parameters under those exact names.
        /// </summary>
        [Get("/public/Address/AddressByCoordinates")]
        Task<ApiResponse<Models.Brivilor.ResultCoordinate>> GetAddressByCoordinates(double Latitude, double Longitude, CancellationToken cancellationToken = default);
    }
}
