/*
 * Refit client for contact emails: a message to an association, a message to the platform, and an
 * invitation to an association. Each call posts a JSON body with the Bearer header and gets a bool
 * back.
 */
using Brivilor.Common.Models.Brivilor;
using Refit;
using System.Threading;
using System.Threading.Tasks;

namespace Brivilor.Common.Services.GlobalApi
{
    public interface IRefitEmailService
    {
        [Headers("Authorization: Bearer", "Content-Type: application/json; charset=UTF-8")]
        [Post("/public/email/ContactAsso")]
        Task<ApiResponse<bool>> ContactAsso([Body(BodySerializationMethod.Serialized)] EmailContact Email, System.Threading.CancellationToken cancellationToken = default);


        /// <summary>
        /// The method name ContactBrivilor maps to the ContactAdmin route.
        /// </summary>
        [Headers("Authorization: Bearer", "Content-Type: application/json; charset=UTF-8")]
        [Post("/public/email/ContactAdmin")]
        Task<ApiResponse<bool>> ContactBrivilor([Body(BodySerializationMethod.Serialized)] EmailBrivilor Email, System.Threading.CancellationToken cancellationToken = default);

        [Headers("Authorization: Bearer", "Content-Type: application/json; charset=UTF-8")]
        [Post("/public/email/InvitAsso")]
        Task<ApiResponse<bool>> InvitAsso([Body(BodySerializationMethod.Serialized)] InvitAssoModel Email, System.Threading.CancellationToken cancellationToken = default);
    }
}
