/*
 * Refit client for a user's memberships: list them by user, delete one, look up a member by invite
 * code, and create one. Every call sends the Bearer header.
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
    public interface IRefitAdherentService
    {
        [Headers("Authorization: Bearer")]
        [Get("/adhesion/user/{idUser}")]
        Task<ApiResponse<List<Adhesion>>> GetAdhesionByUserId(Guid IdUser, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// The delete reply is deserialized as a list of memberships, the same shape that
        /// GetAdhesionByUserId returns.
        /// </summary>
        [Headers("Authorization: Bearer")]
        [Delete("/adhesion/{IdAdhesion}")]
        Task<ApiResponse<List<Adhesion>>> DeleteAdhesion(Guid IdAdhesion, System.Threading.CancellationToken cancellationToken = default);
        [Headers("Authorization: Bearer")]
        [Get("/adherent/invite/{code}")]
        Task<ApiResponse<Adherent>> GetAdherentByCode(string code, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// The membership goes in the body, and the reply is a nullable Guid.
        /// </summary>
        [Headers("Authorization: Bearer")]
        [Post("/adhesion")]
        Task<ApiResponse<Guid?>> AddAdhesion([Body] Adhesion adhesion, System.Threading.CancellationToken cancellationToken = default);
    }
}
