/*
 * Refit client for the signed-in user's profile data: favourite associations, favourite
 * categories, favourite addresses and family profiles. Every call sends the Bearer header, and
 * calls with a body also set a JSON content type. Association favourites take a string id and no
 * user in the route. Category and address favourites put the user id in the path, and favourite
 * addresses are added with no user id at all.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brivilor.Common.Models;
using Brivilor.Common.Models.Brivilor;
using Refit;
using Brivilor.Core.Helpers;
using System.Threading;

namespace Brivilor.Common.Services.GlobalApi
{
    public interface IRefitProfileService
    {
        [Headers("Authorization: Bearer")]
        [Get("/profile/FavoriteAssociations")]
        Task<ApiResponse<List<Guid>>> GetFavorite(System.Threading.CancellationToken cancellationToken = default);
        
        [Headers("Authorization: Bearer")]
        [Post("/profile/FavoriteAssociation/{IdEntite}")]
        Task<ApiResponse<object>> AddNewFavoriteAsso(string IdEntite, System.Threading.CancellationToken cancellationToken = default);

        [Headers("Authorization: Bearer")]
        [Delete("/profile/FavoriteAssociation/{IdEntite}")]
        Task<ApiResponse<object>> DeleteFavoriteAsso(string IdEntite, System.Threading.CancellationToken cancellationToken = default);

        [Headers("Authorization: Bearer")]
        [Get("/profile/FavoriteCategory/{idUser}")]
        Task<ApiResponse<List<Guid>>> GetFavoriteActivity(Guid idUser, System.Threading.CancellationToken cancellationToken = default);
        
        /// <summary>
        /// Parameters are declared category first, but the route puts idUser first. Refit binds
        /// placeholders by name, so argument order does not change the URL.
        /// </summary>
        [Headers("Authorization: Bearer")]
        [Post("/profile/FavoriteCategory/{idUser}/{idCategory}")]
        Task<ApiResponse<object>> AddNewFavoriteActivity(Guid idCategory, Guid idUser, System.Threading.CancellationToken cancellationToken = default);

        [Headers("Authorization: Bearer")]
        [Delete("/profile/FavoriteCategory/{idUser}/{idCategory}")]
        Task<ApiResponse<object>> DeleteFavoriteActivity(Guid idCategory, Guid idUser, System.Threading.CancellationToken cancellationToken = default);

        [Headers("Authorization: Bearer")]
        [Get("/profile/FavoritesAddresses/{idUser}")]
        Task<ApiResponse<List<Models.Brivilor.Address>>> GetFavoriteAddress(Guid idUser, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// The whole address goes in the JSON body, and unlike the read and delete calls, no user
        /// id is in the route.
        /// </summary>
        [Headers("Authorization: Bearer", "Content-Type: application/json; charset=UTF-8")]
        [Post("/profile/FavoriteAddress")]
        Task<ApiResponse<object>> AddNewFavoriteAddress([Body(BodySerializationMethod.Serialized)] Models.Brivilor.Address address, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// As with the category calls, arguments bind by name, so idAddress fills the second path
        /// segment.
        /// </summary>
        [Headers("Authorization: Bearer")]
        [Delete("/profile/FavoriteAddress/{idUser}/{idAddress}")]
        Task<ApiResponse<object>> DeleteFavoriteAddress(Guid idAddress, Guid idUser, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Without an id, this overload returns every family profile. The overload below takes a
        /// ProfileId and returns one relative.
        /// </summary>
        [Headers("Authorization: Bearer")]
        [Get("/family")]
        Task<ApiResponse<List<UserProfil>>> GetFamilyProfiles(System.Threading.CancellationToken cancellationToken = default);

        [Headers("Authorization: Bearer")]
        [Get("/family/relative/{ProfileId}")]
        Task<ApiResponse<UserProfil>> GetFamilyProfiles(Guid ProfileId, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletion uses the /profile route, not /family, and returns a bool.
        /// </summary>
        [Headers("Authorization: Bearer")]
        [Delete("/profile/{ProfileId}")]
        Task<ApiResponse<bool>> DeleteFamilyProfile(Guid ProfileId, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// POST creates a profile and PUT, below, updates one on the same /profile route. Both
        /// return a UserProfil.
        /// </summary>
        [Headers("Authorization: Bearer", "Content-Type: application/json; charset=UTF-8")]
        [Post("/profile")]
        Task<ApiResponse<UserProfil>> AddNewProfil([Body(BodySerializationMethod.Serialized)] UserProfil profils, System.Threading.CancellationToken cancellationToken = default);

        [Headers("Authorization: Bearer", "Content-Type: application/json; charset=UTF-8")]
        [Put("/profile")]
        Task<ApiResponse<UserProfil>> EditNewProfil([Body(BodySerializationMethod.Serialized)] UserProfil profils, System.Threading.CancellationToken cancellationToken = default);
    }
}
